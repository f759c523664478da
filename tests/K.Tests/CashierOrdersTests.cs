using K.CashierModule.Models.Dialogs.OrderInquiry;
using System.Linq;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.CashierModule, orders after the sale: the order detail windows (retail, store, recharge,
    /// exchange, refund card) page the goods and the payment rows of the order they show.
    /// </summary>
    public class CashierOrdersTests
    {
        [Fact]
        public void DetailPagesAreCountedUpAndStayInRange()
        {
            var model = new OrderDetailsModel { PageListSize = 5, PagePaySize = 6 };
            var goods = Enumerable.Range(1, 11).Select(i => (object)("item" + i)).ToList();
            var pays = Enumerable.Range(1, 6).Select(i => (object)("pay" + i)).ToList();

            model.SetData(goods, pays);

            Assert.Equal(3, model.TotalListPage);
            Assert.Equal(1, model.TotalPayPage);
            Assert.Equal(new object[] { "item1", "item2", "item3", "item4", "item5" }, model.Items);

            model.ShowItemPage(3);
            Assert.Equal(new object[] { "item11" }, model.Items);

            // Past the last page nothing changes.
            model.ShowItemPage(4);
            Assert.Equal(3, model.CurrentListPage);
            Assert.Equal(new object[] { "item11" }, model.Items);
        }

        [Fact]
        public void AnOrderWithoutGoodsStillHasOnePage()
        {
            var model = new OrderDetailsModel();

            model.SetData(null, null);

            Assert.Equal(1, model.TotalListPage);
            Assert.Equal(1, model.TotalPayPage);
            Assert.Empty(model.Items);
        }
    }
}
