/*
 * Runs a two-step bank-card pay dialog: the cashier confirms an amount, then enters a code.
 * OnNavigatedTo builds BankPayDialogModel from the base model plus this dialog's own parameters,
 * and LoadCmd stores the view and focuses the code box. Enter acts on whichever box has focus. For
 * pay number "50.2" it calls Pay, which asks dataService.UnionpayInput and opens PayWaitDialog,
 * whose callback either flags an error or passes the result to CloseMethod. For any other pay
 * number it packs amount and code into a Yes result and publishes one of three input-finished
 * events.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using Mapster;
using K.Model.Requests;
using J.Core.Events;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class BankPayDialogViewModel : BasePayViewModel
    {
        /// <summary>
        /// Set only by LoadMethod; Enter, Pay and the wait-dialog callback all dereference it, so
        /// LoadCmd must run before any of them.
        /// </summary>
        private BankPayDialog CurrentView;
        public bool IsPaying { get; set; }

        public bool IsPayError { get; set; }

        public BankPayDialogModel BankPayDialogModel { get; set; }

        /// <summary>
        /// Each get builds a new command bound to LoadMethod; the command parameter is the dialog
        /// view.
        /// </summary>
        public DelegateCommand<BankPayDialog> LoadCmd
        {
            get => new Lazy<DelegateCommand<BankPayDialog>>(() =>
            {
                return new DelegateCommand<BankPayDialog>(LoadMethod);
            }).Value;
        }

        public BankPayDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
        }

        public void LoadMethod(BankPayDialog obj)
        {
            CurrentView = obj;
            this.CurrentView.txt.Focus();
            this.CurrentView.txt.SelectAll();
        }

        public override object GetDialogResult()
        {
            return base.GetDialogResult();
        }

        /// <summary>
        /// Stores the action so CloseMethod can run it later. If neither box has focus nothing
        /// happens, and every path returns false, so the dialog closes only through Closeaction.
        /// </summary>
        public override bool Enter(Action action)
        {
            Closeaction = action;
            if (CurrentView.realPayTxt.IsFocused)
            {
                // The amount must parse, be above zero and not exceed the owed amount; e.g. 50 owed
                // rejects 60 and accepts 50.
                if (string.IsNullOrWhiteSpace(BankPayDialogModel?.PayRealAmt) || double.TryParse(BankPayDialogModel?.PayRealAmt, out var amt) == false || double.TryParse(BankPayDialogModel?.OweAmt, out var wamt) == false || amt <= 0 || amt > wamt)
                {
                    // ErrorPayAmt marks the amount box. After the tip dialog, focus returns to the
                    // amount box with its text selected so the cashier can retype without moving
                    // on to the code.
                    BankPayDialogModel.ErrorPayAmt = true;
                    DialogParameters paramet1 = new DialogParameters();
                    paramet1.Add("icontype", "fail");
                    paramet1.Add("title", Controls.Properties.Lang.tip_modify_fail);
                    paramet1.Add("message", Controls.Properties.Lang.label_payamount_error);
                    paramet1.Add("text", Controls.Properties.Lang.bt_understand);
                    paramet1.Add("EnterKeyText", "Esc");
                    dialogService.ShowDialog("TipsDialog", paramet1, null);
                    this.CurrentView.realPayTxt.Focus();
                    this.CurrentView.realPayTxt.SelectAll();
                }
                else
                {
                    this.CurrentView.txt.Focus();
                    this.CurrentView.txt.SelectAll();
                }
            }
            else if (CurrentView.txt.IsFocused)
            {
                // BankPayDialogModel is used without a null check here, so OnNavigatedTo must have
                // run before Enter.
                if (string.IsNullOrWhiteSpace(BankPayDialogModel.Input))
                {
                    BankPayDialogModel.IsError = true;
                    DialogParameters paramet1 = new DialogParameters();
                    paramet1.Add("icontype", "fail");
                    paramet1.Add("title", Controls.Properties.Lang.tip_modify_fail);
                    paramet1.Add("message", Controls.Properties.Lang.label_input_code);
                    paramet1.Add("text", Controls.Properties.Lang.bt_understand);
                    paramet1.Add("EnterKeyText", "Esc");
                    dialogService.ShowDialog("TipsDialog", paramet1, null);
                    this.CurrentView.txt.Focus();
                    this.CurrentView.txt.SelectAll();
                    return false;
                }
                //银联支付
                if (BankPayDialogModel.PayNo == "50.2")
                {
                    Pay();
                }
                else
                {
                    logger?.Info($@"amout：{BankPayDialogModel?.PayRealAmt}，code：{BankPayDialogModel?.Input}");
                    // The JSON string is passed as the "result" parameter, together with the
                    // PayWay and both callbacks, so the listener can report success or failure
                    // back to this dialog.
                    var resultstr = JsonConvert.SerializeObject(new PayModel()
                    {
                        amount = BankPayDialogModel?.PayRealAmt,
                        code = BankPayDialogModel?.Input
                    });
                    DialogParameters paramet = new DialogParameters($"result={resultstr}");
                    paramet.Add("PayWay", BankPayDialogModel.PayWay);
                    paramet.Add("paySuccessCallback", WindowClose);
                    paramet.Add("payFailCallback", PayFailCallBack);
                    DialogResult = new DialogResult(ButtonResult.Yes, paramet);
                    // A refund event is raised whenever IsReturn and HasOrder are both "1",
                    // whatever the Scene. Otherwise Scene "1" selects the recharge event and any
                    // other scene the plain pay event. For example, Scene "1", IsReturn "1" and
                    // HasOrder "0" publish RechargePayInputFinishEvent.
                    if (BankPayDialogModel.Scene == "1")
                    {
                        if (BankPayDialogModel.IsReturn == "1" && BankPayDialogModel.HasOrder == "1")
                        {
                            this.eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                        }
                        else
                        {
                            eventAggregator.GetEvent<RechargePayInputFinishEvent>().Publish(DialogResult as DialogResult);
                        }

                    }
                    else
                    {
                        if (BankPayDialogModel.IsReturn == "1" && BankPayDialogModel.HasOrder == "1")
                        {
                            eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                        }
                        else
                        {
                            this.eventAggregator.GetEvent<PayInputFinishEvent>().Publish(DialogResult as DialogResult);
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Makes at most one server call at a time. A success opens the wait dialog, and a failure
        /// shows the cleaned server message and marks the code box. Exceptions are only logged.
        /// </summary>
        private void Pay()
        {
            logger.Info($"银联支付触发:{IsPaying}");
            if (IsPaying)
            {
                logger.Info("银联正在支付中，不允许重复支付");
                return;
            }

            // IsPayError is set by PayWaitDialog_ConfirmCall after a pending or exception outcome.
            // While it is set, Pay only reselects the code text.
            if (IsPayError)
            {
                logger.Info("支付异常，不允许支付");
                CurrentView.txt.SelectAll();
                return;
            }

            try
            {
                logger.Info($"银联支付开始:{IsPaying}");
                // IsPaying is set before the service call and cleared in finally on every exit,
                // including the early return after a failure tip and any caught exception.
                IsPaying = true;
                var paymentRes = dataService.UnionpayInput(BankPayDialogModel.Input);
                if (paymentRes.Code == CodeType.Success)
                {
                    //调起支付
                    dialogService.ShowDialog("PayWaitDialog", new DialogParameters($"input={BankPayDialogModel.Input}&payamt={BankPayDialogModel.PayRealAmt}&amt={BankPayDialogModel.OweAmt}&codetype={paymentRes.Data.assist}&inputview=payment&scene={BankPayDialogModel.Scene}&payno={BankPayDialogModel.PayNo}"), PayWaitDialog_ConfirmCall);
                }
                else
                {
                    // "{!}" markers are removed from the server message before it is shown.
                    var msg = paymentRes.Message.Replace("{!}", "");
                    BankPayDialogModel.IsError = true;
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_pay_fail}&message={msg}&text={Controls.Properties.Lang.bt_understand}"), null);
                    CurrentView.txt.Focus();
                    CurrentView.txt.SelectAll();
                    return;
                }
            }
            catch (Exception ex)
            {
                logger.Info($"银联支付异常,{ex.Message}");
            }
            finally
            {
                IsPaying = false;
                logger.Info("银联支付结束");
            }
        }

        /// <summary>
        /// Adopts the incoming result. If a pay error was recorded and no result came back, it
        /// substitutes a No result with empty parameters. It then runs the Closeaction saved by
        /// Enter.
        /// </summary>
        private void CloseMethod(IDialogResult dialogResult)
        {
            DialogResult = dialogResult;
            if (IsPayError && dialogResult == null)
            {
                DialogResult = new DialogResult(ButtonResult.No, new DialogParameters());
            }

            Closeaction?.Invoke();
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // The base call above must fill BasePayModel first, because Adapt copies it into a new
            // BankPayDialogModel. The values set below then override or extend that copy.
            BankPayDialogModel = BasePayModel.Adapt<BankPayDialogModel>();
            string ower;
            if (navigationContext.Parameters.TryGetValue<string>("ower", out ower))
            {
                BankPayDialogModel.OweAmt = ower;
            }

            string IsShowPayRealAmt;
            if (navigationContext.Parameters.TryGetValue<string>("showpayamt", out IsShowPayRealAmt))
            {
                // Only the exact value "1" shows the paid-amount box. Any other value hides it,
                // and a missing key leaves the model's default.
                BankPayDialogModel.IsShowPayRealAmt = IsShowPayRealAmt == "1";
            }

            string payAmt;
            if (navigationContext.Parameters.TryGetValue<string>("payamt", out payAmt))
            {
                BankPayDialogModel.PayRealAmt = payAmt;
            }
        }

        /// <summary>
        /// A No result carries a JSON response in "result", with "~#" turned back into "&amp;"
        /// before it is parsed. PendingPayment or Exception codes mark the error and block further
        /// Pay calls. Any other code on No, and every non-No result, goes to CloseMethod.
        /// </summary>
        private void PayWaitDialog_ConfirmCall(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.No)
            {
                var paramr = dr.Parameters.GetValue<string>("result").Replace("~#", "&");
                var response = JsonConvert.DeserializeObject<Response<PayDataModel>>(paramr);
                if (response.Code == CodeType.PendingPayment || response.Code == CodeType.Exception)
                {
                    BankPayDialogModel.IsError = true;
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_pay_fail}&message={response?.Message}&text={Controls.Properties.Lang.bt_understand}"), null);
                    IsPayError = true;
                    CurrentView.txt.Focus();
                    CurrentView.txt.SelectAll();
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

        }
    }
}
