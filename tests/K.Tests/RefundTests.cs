using K.CashierModule.Models;
using K.Model.Responses;
using Mapster;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.CashierModule, refund by receipt: the order the server sends (Return op 300) is mapped onto the refund query's
    /// OrderBill the way RefundQueryViewModel.SelectItemMethod does, under the shell's case-blind Mapster setting.
    /// </summary>
    public class RefundTests
    {
        [Fact]
        public void RefundQueryBillKeepsLineNamesAndPays()
        {
            var config = new TypeAdapterConfig();
            config.Default.NameMatchingStrategy(NameMatchingStrategy.IgnoreCase);
            var reply = new RefundOrderBillModel
            {
                order_id = "1",
                details = new List<RefundOrderBillDetallsModel> { new RefundOrderBillDetallsModel { line_id = "2", code = "690", name = "方便面", qty = "3", price = "4.50", amt = "13.50" } },
                pays = new List<RefundOrderBillPaysModel> { new RefundOrderBillPaysModel { pay_no = "05", pay_name = "现金", pay_amt = "20.00" } }
            };

            var bill = reply.Adapt<OrderBill>(config);

            var line = bill.Details.Single();
            Assert.Equal(new[] { "2", "方便面", "3", "4.50", "13.50" }, new[] { line.line_id, line.name, line.Qty, line.price, line.amt });
            Assert.Equal("20.00", bill.Pays.Single().pay_amt);
            Assert.Equal("现金", bill.Pays.Single().pay_name);
        }
    }
}
