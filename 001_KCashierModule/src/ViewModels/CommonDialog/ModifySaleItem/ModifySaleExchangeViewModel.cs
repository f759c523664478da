/*
 * Lets the cashier redeem a sale item with points. OnNavigatedTo reads the item and the exchange
 * terms from two navigation parameters. LoadData sets the layout defaults and copies the terms
 * onto the model. It prefills the quantity only when the item is already an exchange, and shows
 * the price button when that quantity is positive. Enter submits the quantity with operate "8" and
 * refreshes the cart on success. UpdateUI sets the button enable state, the button text and the
 * input brushes for both the valid and the error state, and both LoadData and Enter rely on it.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.Core.Common;
using K.Core.Events;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// 积分兑换
    /// </summary>
    public class ModifySaleExchangeViewModel : CommonViewModel
    {
        /// <summary>
        /// Holds the item, the exchange terms, the typed quantity and every display property
        /// UpdateUI sets.
        /// </summary>
        public ModifySaleExchangeModel DataModel { get; set; }

        public ModifySaleExchangeViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new ModifySaleExchangeModel();
        }

        public override void LoadData()
        {
            // Starting layout: small text and a 327-wide right column, changed later by UpdateUI
            // and by the cash check.
            DataModel.TxtFontSize = 24;
            DataModel.RightWidth = 327;
            DataModel.TxtMargin = "0";
            // The quantity is prefilled from Qty only when the item is already marked as an
            // exchange; otherwise it starts blank. Item must be set by navigation before this
            // runs.
            DataModel.Number = DataModel.Item.SaleOperatorType == EnumSaleOperatorType.Exchange ? DataModel.Item.Qty : "";

            if (DataModel.ExchangeInfo != null)
            {
                DataModel.Can_exchange_integral = DataModel.ExchangeInfo.can_exchange_integral;
                DataModel.Exchange_enddate = DataModel.ExchangeInfo.exchange_enddate;
                DataModel.Exchange_limit = DataModel.ExchangeInfo.exchange_limit;
                DataModel.Exchange_need_integral = DataModel.ExchangeInfo.exchange_need_integral;
                DataModel.Exchange_stock = DataModel.ExchangeInfo.exchange_stock;
                DataModel.Exchange_need_amt = DataModel.ExchangeInfo.exchange_need_amt;
                // When the exchange also needs cash, the right column narrows from 327 to 251 and
                // the text shifts left by 35.
                if (!string.IsNullOrEmpty(DataModel.Exchange_need_amt))
                {
                    DataModel.RightWidth =251;
                    DataModel.TxtMargin = "-35,0,0,0";
                }
            }

            // A blank, non-numeric or zero quantity skips UpdateUI, leaving the button state as
            // the model holds it.
            if (double.TryParse(DataModel.Number, out double number) && number > 0)
            {
                UpdateUI(false, "");
            }
            this.logger.Info($"右侧列宽{DataModel.RightWidth}");
        }

        public override bool Enter(Action action)
        {
            // The button is enabled only by UpdateUI(false, ...), so Enter does nothing after an
            // error until the state is valid again.
            if (!DataModel.BtnEnabled)
            {
                return false;
            }
            OperateModel request = new OperateModel();
            request.token = GlobalClass.User.Token;
            request.operate = "8";
            request.code = DataModel.Number.ToString();
            var dataJson = dataService.OrderOperate(request);

            if (dataJson.Code == CodeType.Success)
            {
                // On success the valid state is redrawn for the same quantity before the cart
                // refresh is published.
                UpdateUI(false, "");
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                return true;
            }
            // Any other code disables the button and shows the server message in error colours.
            UpdateUI(true, dataJson?.Message);
            return false;
        }

        public void UpdateUI(bool isError, string msg)
        {
            // Both branches switch to the large 56-point text, replacing the 24 set in LoadData.
            DataModel.TxtFontSize = 56;
            if (isError)
            {
                DataModel.BtnEnabled = false;
                DataModel.BtnText = Controls.Properties.Lang.bt_exchange;

                DataModel.TipTxt = msg;

                // Error colours are used only when there is a message; UpdateUI(true, "") disables
                // the button but keeps the default brushes.
                if (!string.IsNullOrEmpty(msg))
                {
                    DataModel.TxtBordeBrush = ModifySaleExchangeModel.ErrorBrush;
                    DataModel.TxtForBrush = ModifySaleExchangeModel.ErrorBrush;
                    DataModel.TxtSelectionBrush = ModifySaleExchangeModel.ErrorSelectBrush;
                }
                else
                {
                    DataModel.TxtBordeBrush = ModifySaleExchangeModel.DefaultTxtBorderBrush;
                    DataModel.TxtForBrush = ModifySaleExchangeModel.DefaultTxtForBrush;
                    DataModel.TxtSelectionBrush = ModifySaleExchangeModel.DefaultTxtSelectionBrush;
                }
            }
            else
            {
                // An unreadable points cost counts as 0. The quantity, however, must be numeric
                // text here, because double.Parse is used on it.
                _ = double.TryParse(DataModel.Exchange_need_integral, out double exchange_need_integralDou);
                DataModel.BtnEnabled = true;

                if (string.IsNullOrWhiteSpace(DataModel.Exchange_need_amt))
                {
                    // The text is points times quantity: a cost of 100 with quantity 2 shows 200
                    // and the label, plus " Enter" when shortcut keys are on.
                    DataModel.BtnText = $"{exchange_need_integralDou * double.Parse(DataModel.Number)}{Controls.Properties.Lang.tip_maximum_deduction2} {Controls.Properties.Lang.bt_exchange}{(IsOpenShortKey ? " Enter" : "")}";
                }
                else
                {
                    // With cash, each part is multiplied by the quantity: 100 points and 5 cash at
                    // quantity 2 show (200 points + 10 yuan).
                    DataModel.BtnText = $"({exchange_need_integralDou * double.Parse(DataModel.Number)}{Controls.Properties.Lang.tip_maximum_deduction2}+{double.Parse(DataModel.Number) * double.Parse(DataModel.Exchange_need_amt)}{Controls.Properties.Lang.label_yuan}) {Controls.Properties.Lang.bt_exchange}{(IsOpenShortKey ? " Enter" : "")}";
                }

                if (!string.IsNullOrEmpty(DataModel.TipTxt))
                {
                    DataModel.TipTxt = "";
                }
                // The brushes are reset only when the border is not already the default, so a
                // previous error's colours are cleared.
                if (DataModel.TxtBordeBrush != ModifySaleExchangeModel.DefaultTxtBorderBrush)
                {
                    DataModel.TxtBordeBrush = ModifySaleExchangeModel.DefaultTxtBorderBrush;
                    DataModel.TxtForBrush = ModifySaleExchangeModel.DefaultTxtForBrush;
                    DataModel.TxtSelectionBrush = ModifySaleExchangeModel.DefaultTxtSelectionBrush;
                }

            }
        }

        public override void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            //接收参数：商品项数据
            string s = CommomHelper.ParseParam2(navigationContext);
            if (!string.IsNullOrEmpty(s))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(s);
            }
            //接收参数：兑换信息数据
            string s1 = CommomHelper.ParseParam3(navigationContext);
            if (!string.IsNullOrEmpty(s1))
            {
                DataModel.ExchangeInfo = JsonConvert.DeserializeObject<ExchangeInfoModel>(s1);
            }
        }
    }
}
