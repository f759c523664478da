/*
 * Adapts the custom payment dialog to a payment-code flow with an optional NFC path. pay sends the
 * typed code to OrderInput and, on success, opens PayWaitDialog with the returned Assist code
 * type. LoadData instead opens PayWaitDialog at once when the NFC service is open. Both paths
 * share ShowPayDialog, whose callback parses the result, sets IsPayError on a cancelled or failed
 * order, and closes this dialog. IsPayError is reset on each open and makes a close without a
 * result report No.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class XddPayViewModel : CustomPayViewModel
    {
        public bool IsPayError { get; set; }
        //INfcService
        private readonly INfcService _nfcService;
        /// <summary>
        /// Stored only by CallNfc and invoked only on an NFC payment error.
        /// </summary>
        private Action _payErrAction;

        public XddPayViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            _nfcService= containerExtension.Resolve<INfcService>();
        }


        public override void pay(bool? isScan)
        {
            // Sends the typed input with fixed scene and way values. On failure, the response
            // message with any "{!}" marker removed goes into a fail TipsDialog, and this dialog
            // stays open.
            K.Model.Requests.InputModel model = new K.Model.Requests.InputModel();
            model.token = GlobalClass.User.Token;
            //输入内容(卡号、条码)
            model.code = CustomPayModel.Input;
            //输入标签
            model.scene = "50.2";
            model.way = "0";
            Response<InputDataModel> response = dataService.OrderInput(model);
            if (response != null && response.Code == CodeType.Success)
            {
                ShowPayDialog(response.Data.Assist, "0");
            }
            else
            {
                string message = response?.Message?.Replace("{!}", "");
                CommonShow("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + message + "&text=" + Lang.bt_understand));
            }
        }
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // Runs the base setup first, so the captions and the emptied pattern string set below
            // replace the values the base assigned.
            base.OnDialogOpened(parameters);
            CustomPayModel.ActualPayName = Lang.label_payment_code;
            CustomPayModel.TxtWaterMark = Lang.tip_scan_code_or_enter_payment_code;
            CustomPayModel.TxtRegexStr = "";
            IsPayError = false;
        }
        public void LoadData(Action payErrAction)
        {
            CallNfc(payErrAction);
        }

        public override void Close(IDialogResult dr)
        {
            // Only a null result is replaced; a result passed in explicitly is kept even after an
            // error.
            if (IsPayError && dr == null)
            {
                dr = new DialogResult(ButtonResult.No, new DialogParameters());
            }
            base.Close(dr);
        }

        /// <summary>
        /// 拉起NFC读卡
        /// </summary>
        private void CallNfc(Action payErrAction)
        {
            // When the NFC service is not open, nothing happens and payErrAction is not stored.
            if (_nfcService.IsOpen())
            {
                _payErrAction = payErrAction;
                ShowPayDialog("2.1","1");
            }
        }

        private void ShowPayDialog(string assist,string isNfc)
        {
            // The parameters are joined into a query-style string; isNfc "1" marks the NFC path
            // and "0" the scan path.
            dialogService.ShowDialog("PayWaitDialog", new DialogParameters("input=" + CustomPayModel.Input + "&amt=" + CustomPayModel.OweAmt + "&codetype=" + assist + "&inputview=payment&scene=" + Scene+ "&payno=" + CustomPayModel.PayNo + "&isNfc=" + isNfc), dr =>
            {
                if (dr.Result == ButtonResult.OK)
                {
                    // Each "~#" in the returned text is replaced with "&" before it is parsed as a
                    // Response<PayDataModel>.
                    Response<PayDataModel> result = JsonConvert.DeserializeObject<Response<PayDataModel>>(dr.Parameters.GetValue<string>("result").Replace("~#", "&"));
                    // Because && binds tighter than ||, this means a non-null result whose Code is
                    // OrderCancel or Fail.
                    if (result != null && result.Code == CodeType.OrderCancel || result != null && result.Code == CodeType.Fail)
                    {
                        IsPayError = true;
                        // On the NFC path the caller's error action runs and the dialog closes
                        // with No, passing on the wait dialog's parameters. The scan path shows a
                        // fail tip and leaves the dialog open for another try.
                        if (isNfc == "1")
                        {
                            _payErrAction?.Invoke();
                            Close(new DialogResult(ButtonResult.No, dr.Parameters));
                            return;
                        }
                        CommonShow("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result?.Message + "&text=" + Lang.bt_understand));

                        return;
                    }
                    // Any other OK result closes this dialog with the wait dialog's own result.
                    Close(dr);
                    return;
                }

                // A non-OK outcome from the wait dialog also closes this dialog with that same
                // result.
                Close(dr);
            });
        }

    }
}
