using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.ExChangeGoods;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Service;
using NLog;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.CashierModule, sale screen: the quantity a cashier may type when changing a cart line
    /// (ModifySaleItemNumberView checks each keystroke against the model's NumRegexStr).
    /// </summary>
    public class CashierSaleTests
    {
        [Theory]
        [InlineData("1234", true)]
        [InlineData("12.", true)]
        [InlineData("1.125", true)]
        [InlineData("12345", false)]
        [InlineData("1.1234", false)]
        [InlineData("-1", false)]
        [InlineData("", false)]
        public void QuantityInputAllowsFourDigitsAndThreeDecimals(string typed, bool accepted)
        {
            var model = new ModifySaleItemNumberModel();

            Assert.Equal(accepted, Regex.IsMatch(typed, model.NumRegexStr));
        }

        /// <summary>
        /// The gift / trade-in dialog the sale opens for a promotion: only scene "1" is the gift flow; any other
        /// scene is a trade-in, whose price tip and confirm button say so.
        /// </summary>
        [Theory]
        [InlineData("1", true)]
        [InlineData("0", false)]
        [InlineData(null, false)]
        public void GiveDialogLabelsFollowTheScene(string scene, bool gift)
        {
            var model = new GiveDialogModel { Scene = scene };

            Assert.False(string.IsNullOrEmpty(model.PriceTip));
            Assert.Equal(gift ? Lang.label_complimentary_price : Lang.label_trade_in_price, model.PriceTip);
            Assert.Equal(gift ? Lang.bt_confirm_gift : Lang.bt_confirm_replace, model.BtnText);
        }

        /// <summary>
        /// The code box of that dialog narrows only on a small screen in English.
        /// </summary>
        [Theory]
        [InlineData(true, Langs.en, 420)]
        [InlineData(true, Langs.zh, 496)]
        [InlineData(false, Langs.en, 496)]
        public void GiveDialogCodeBoxNarrowsOnlyOnSmallEnglishScreens(bool small, Langs lang, double width)
        {
            var before = GlobalClass.Lang;
            try
            {
                GlobalClass.Lang = lang;
                var model = new GiveDialogModel { IsSmallResolution = small };

                Assert.Equal(width, model.TextBoxWidth);
            }
            finally
            {
                GlobalClass.Lang = before;
            }
        }

        /// <summary>
        /// The change dialog a multi-currency payment opens: when the default currency the server names is not in
        /// the change list, the first currency of the list is chosen and named.
        /// </summary>
        [Fact]
        public void ChangeDialogWithoutItsDefaultCurrencyChoosesTheFirst()
        {
            var before = QuickKeyManager.Instance;
            try
            {
                QuickKeyManager.Instance = new QuickKeyManager();
                var container = new UnityContainerExtension();
                container.RegisterSingleton<IEventAggregator, EventAggregator>();
                container.RegisterInstance<ILogger>(LogManager.CreateNullLogger());
                container.RegisterInstance<IDataService>(new DataService.DataService());
                container.RegisterSingleton<IDialogService, DialogService>();
                var vm = new MultiCurrencyChangeViewModel(container);
                vm.OnDialogOpened(new DialogParameters("default_currency_no=9&value=[{\"currency_no\":\"1\",\"currency_name\":\"US dollar\",\"currency_code\":\"USD\"}]&scene=0"));

                vm.LoadData();

                Assert.Equal("1", vm.DataModel.Cur_info.currency_no);
                Assert.Equal("US dollar USD", vm.DataModel.Default_currency_name);
            }
            finally
            {
                QuickKeyManager.Instance = before;
            }
        }

        /// <summary>
        /// An outgoing line of a goods exchange keeps its code, quantity and amount through JSON, with its type "1".
        /// </summary>
        [Fact]
        public void ExchangeOutLineKeepsItsData()
        {
            var line = JsonConvert.DeserializeObject<CashOutGoodsInfo>("{\"Item_code\":\"6901\",\"Qty\":\"2\",\"Amt\":\"7.00\"}");

            Assert.Equal("{\"Item_type\":\"1\",\"Item_code\":\"6901\",\"Name\":null,\"Item_no\":null,\"Price\":null,\"Factor_qty\":null,\"Qty\":\"2\",\"Amt\":\"7.00\"}",
                JsonConvert.SerializeObject(line));
        }
    }
}
