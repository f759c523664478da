/*
 * Collects a code for this pay way and hands it to a wait dialog that carries out the payment.
 * Focus decides what Enter does: in the amount box it validates the amount and moves to the code
 * box, and in the code box it calls Pay. Pay classifies the code with OrderInput and then opens
 * PayWaitDialog. That dialog's result either closes this view through CloseMethod or, when a typed
 * code fails, shows a tip and returns focus for another try. LoadCmd must have run before Enter,
 * because Enter reads CurrentView.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class XddPayDialogViewModel : BasePayViewModel
    {
        private readonly INfcService _nfcService;
        private XddPayDialog CurrentView;

        public bool IsPayError { get; set; }
        public XddPayDialogModel XddPayDialogModel { get; set; }
        /// <summary>
        /// Each read creates a new command that stores the view and focuses the code box.
        /// </summary>
        public DelegateCommand<XddPayDialog> LoadCmd => new Lazy<DelegateCommand<XddPayDialog>>(() =>
        {
            return new DelegateCommand<XddPayDialog>(LoadMethod);
        }).Value;

        public XddPayDialogViewModel(IContainerExtension containerExtension)
          : base(containerExtension)
        {
            XddPayDialogModel = new XddPayDialogModel();
            _nfcService = containerExtension.Resolve<INfcService>();
            // A payment failure reported through the base callback only makes the tip visible.
            PayFailCallBack = new Action<object>((x) =>
            {
                XddPayDialogModel.IsShowTip = true;
            });
        }
        private void LoadMethod(XddPayDialog obj)
        {
            CurrentView = obj;
            CurrentView.inputTxt.Focus();
            CurrentView.inputTxt.SelectAll();
        }

        /// <summary>
        /// Opens the wait dialog only when the NFC reader is open, passing code type 2.1 and the
        /// NFC flag.
        /// </summary>
        private void CallNfc()
        {
            if (_nfcService.IsOpen())
            {
                ShowPayDialog("2.1", "1");
            }
        }

        /// <summary>
        /// Passes the input, owed amount, amount to pay, code type, scene, pay number and NFC flag
        /// to PayWaitDialog as a query string.
        /// </summary>
        private void ShowPayDialog(string assist, string isNfc)
        {
            dialogService.ShowDialog("PayWaitDialog",
                new DialogParameters($"input={XddPayDialogModel.Input}&amt={XddPayDialogModel.OweAmt}&payamt={XddPayDialogModel.PayRealAmt}&codetype={assist}&inputview=payment&scene={XddPayDialogModel.Scene}&payno={XddPayDialogModel.PayNo}&isNfc={isNfc}"),
                    dr =>
                    {
                        // A No result carries a JSON Response, and SaveError or Fail count as a
                        // failed payment. Any other code under No, and any other result, closes
                        // this view with the wait dialog's result.
                        if (dr.Result == ButtonResult.No)
                        {
                            Response<PayDataModel> result = JsonConvert.DeserializeObject<Response<PayDataModel>>(dr.Parameters.GetValue<string>("result"));
                            if (result != null && result.Code == CodeType.SaveError || result != null && result.Code == CodeType.Fail) //支付失败
                            {
                                IsPayError = true;
                                // A failed NFC payment closes this view; a typed code shows the
                                // message and keeps the dialog open for a retry.
                                if (isNfc == "1")
                                {
                                    CloseMethod(dr);
                                    return;
                                }
                                XddPayDialogModel.TipTxt = result?.Message;
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_pay_fail}&message={result?.Message}&text={Lang.bt_understand}"), null);
                                CurrentView.inputTxt.Focus();
                                CurrentView.inputTxt.SelectAll();
                            }
                            else
                            {
                                CloseMethod(dr);
                            }
                        }
                        else
                        {
                            CloseMethod(dr);
                        }
                    });
        }

        /// <summary>
        /// Stores the result and tells the host window to close with it.
        /// </summary>
        private void CloseMethod(IDialogResult dialogResult)
        {
            DialogResult = dialogResult;
            WindowClose?.Invoke(dialogResult);
        }
        /// <summary>
        /// Always returns false; this view closes only through CloseMethod after the wait dialog.
        /// </summary>
        public override bool Enter(Action func)
        {
            Closeaction = func;
            // The amount to pay must parse, be above 0 and be no more than the owed amount. For
            // example, with 50 owed, an entry of 60 fails, and an entry of 50 passes and moves
            // focus to the code box.
            if (CurrentView.realPayTxt.IsFocused)
            {
                //校验可付金额
                if (string.IsNullOrWhiteSpace(XddPayDialogModel?.PayRealAmt) || !double.TryParse(XddPayDialogModel?.PayRealAmt, out var calcutePayAmtNum) || !double.TryParse(XddPayDialogModel?.OweAmt, out var oweNum) || calcutePayAmtNum <= 0 || calcutePayAmtNum > oweNum)
                {
                    XddPayDialogModel.ErrorPayAmt = true;
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                    CurrentView.realPayTxt.Focus();
                    CurrentView.realPayTxt.SelectAll();
                }
                else
                {
                    CurrentView.inputTxt.Focus();
                    CurrentView.inputTxt.SelectAll();
                }
            }
            else if (CurrentView.inputTxt.IsFocused)
            {
                // An empty code shows the same amount error tip and keeps focus in the code box.
                if (string.IsNullOrWhiteSpace(XddPayDialogModel.Input))
                {
                    XddPayDialogModel.IsShowTip = true;
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                    CurrentView.inputTxt.Focus();
                    CurrentView.inputTxt.SelectAll();
                }
                else
                {
                    Pay();
                }
            }
            return false;
        }
        /// <summary>
        /// Sends the code with scene 50.2 and way 0 to OrderInput on the calling thread. On
        /// success, the returned Assist value becomes the code type passed to the wait dialog.
        /// </summary>
        private void Pay()
        {
            InputModel model = new InputModel();
            model.token = GlobalClass.User.Token;
            model.code = XddPayDialogModel.Input;
            model.scene = "50.2";
            model.way = "0";

            Response<InputDataModel> response = dataService.OrderInput(model);
            if (response != null && response.Code == CodeType.Success)
            {
                ShowPayDialog(response.Data.Assist, "0");
            }
            else
            {
                // The literal {!} is removed from the message before it is shown.
                XddPayDialogModel.TipTxt = response?.Message?.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_pay_fail}&message={XddPayDialogModel.TipTxt}&text={Lang.bt_understand}"), null);
                XddPayDialogModel.IsShowTip = true;
                CurrentView.inputTxt.Focus();
                CurrentView.inputTxt.SelectAll();
            }
        }

        #region 重写基类方法
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            XddPayDialogModel = BasePayModel.Adapt<XddPayDialogModel>();
            // ower, showpayamt and payamt are optional; a showpayamt of 1 shows the pay amount
            // box.
            if (navigationContext.Parameters.TryGetValue<string>("ower", out string ower))
            {
                XddPayDialogModel.OweAmt = ower;
            }
            if (navigationContext.Parameters.TryGetValue<string>("showpayamt", out string showpayamt))
            {
                XddPayDialogModel.IsShowPayRealAmt = (showpayamt == "1");
            }
            if (navigationContext.Parameters.TryGetValue<string>("payamt", out string payamt))
            {
                XddPayDialogModel.PayRealAmt = payamt;
            }
        }
        #endregion
    }
}
