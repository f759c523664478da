using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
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
    }
}
