/*
 * Runs a manual confirmation dialog: the entered code is sent with the user token and scene
 * through IDataService.OrderPay on a worker task, and the response is then handled on the UI
 * dispatcher. The handler either closes the dialog with a serialized result or shows follow-up
 * dialogs. OnDialogOpened must run before Save so that scene, payway and inputview are set.
 * LoadData must supply the view before any failure branch refocuses its text box. A ConfirmOrder
 * response chains a confirmation prompt into ManualConfirmDialog, or into a re-scan request when
 * the prompt is declined.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using K.Controls.Properties;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ScanOrderDialogViewModel : BaseViewModel, IDialogAware
    {
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;
        private readonly IVoiceService voiceService;
        /// <summary>
        /// 展示视图
        /// </summary>
        private string _scene;
        /// <summary>
        /// Set from the "payway" dialog parameter; a value starting with "50" switches the operate
        /// code sent by Save.
        /// </summary>
        private string payway;

        /// <summary>
        /// 页面输入来源：cashier--结算页面;
        /// </summary>
        private string Inputview;
        /// <summary>
        /// 当前所在窗口
        /// </summary>
        private ScanOrderDialog currentView;
        /// <summary>
        /// Bound by the view; holds the typed input, the loading flag and the operator hint text.
        /// </summary>
        public ScanOrderModel ScanOrderModel { get; set; }

        /// <summary>
        /// 保存指令
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 引导指令
        /// </summary>
        public DelegateCommand GuideCommand { get; set; }
        /// <summary>
        /// 关闭指令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        public string Title => "手动确认";

        /// <summary>
        /// Only resolves services and wires commands; dialog parameters and the view arrive later
        /// through OnDialogOpened and LoadData.
        /// </summary>
        public ScanOrderDialogViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            ScanOrderModel = new ScanOrderModel();
            SaveCommand = new DelegateCommand(Save);
            GuideCommand = new DelegateCommand(Guide);
            CloseCommand = new DelegateCommand(Close);
        }
        /// <summary>
        /// Every close path goes through this event; the null-conditional invoke makes a close
        /// request do nothing when no handler is attached.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 加载编辑信息
        /// </summary>
        public void LoadData(ScanOrderDialog scanOrderDialog)
        {
            // Kept so that failure branches can refocus the input box and select its text for the
            // next scan.
            currentView = scanOrderDialog;
            if (IsOpenShortKey)
            {
                ScanOrderModel.OperatorText = Lang.label_operation_instruction + "F5";
            }
        }

        //保存
        private void Save()
        {
            // The flag is cleared twice: inside the task after OrderPay returns, and in
            // ContinueWith, which also runs if the task faults.
            ScanOrderModel.ShowLoadingVis = true;

            Task.Factory.StartNew(() =>
            {
                // A null Input yields a null code rather than an exception.
                var code = ScanOrderModel.Input?.Trim();
                var model = new PayModel();
                model.token = GlobalClass.User.Token;
                // Example: payway "501" gives operate "50.6"; a null or other payway keeps "2.6".
                model.operate = "2.6";
                if (payway != null && payway.StartsWith("50"))
                {
                    model.operate = "50.6";
                }
                model.code = code;
                model.scene = _scene;
                // Blocking service call, made on the worker thread so that the UI stays
                // responsive.
                var result = dataService.OrderPay(model);
                ScanOrderModel.ShowLoadingVis = false;
                string value = JsonConvert.SerializeObject(result);
                // DialogParameters here are built from "key=value&key=value" strings, so any '&'
                // inside the JSON would split it; for example "a&b" is sent as "a~#b".
                value = value.Replace("&", "~#");
                // BeginInvoke queues the branches on the UI thread and returns at once, so the
                // task and its ContinueWith can finish before any branch runs.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (result != null && result.Code == CodeType.Success)
                    {
                        // A null result is handled by the next branch; the later branches read
                        // result.Code directly.
                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters("result=" + value)));
                    }
                    else if (result == null)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_pay_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                        currentView.txt.Focus();
                        currentView.txt.SelectAll();
                    }
                    else if (result.Code == CodeType.SpecialCode1)
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + value)));
                    }
                    else if (result.Code == CodeType.IsPayedCustomOrder)
                    {
                        // Only an inputview of "cashier" yields ImportOrder; any other value,
                        // including null, yields Yes.
                        RequestClose?.Invoke(new DialogResult(!string.IsNullOrEmpty(Inputview) && Inputview == "cashier" ? ButtonResult.ImportOrder : ButtonResult.Yes, new DialogParameters("result=" + value)));
                    }
                    else if (result.Code == CodeType.TradeBalanceInsufficient
                    || result.Code == CodeType.TotalBalanceInsufficient
                    || result.Code == CodeType.ToPayAmountEmpty
                    || result.Code == CodeType.TradeSuccessIsPayed
                    || result.Code == CodeType.BalanceQueryRecharge
                    || result.Code == CodeType.LossOfSignal){
                        // Announces the failure by voice, then closes with Yes so the caller can
                        // read the serialized code.
                        voiceService.Speaking(VoiceEnum.PaymentFail);
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + value)));
                    }
                    else if (result.Code == CodeType.SaveOrderFail)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_order_saving_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                        currentView.txt.Focus();
                        currentView.txt.SelectAll();
                    }
                    else if (result.Code == CodeType.ConfirmOrder)
                    {
                        // These three parts are shown with the payment-code label placed between
                        // them.
                        string firstMessage = "你输入的单号系统判定为";
                        string keywordMessage = Lang.label_payment_code;
                        string lastMessage = "，请确认是否继续进行人工确认成功？";
                        //显示弹窗
                        dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=疑似付款码&ismark=1&frontmsg={firstMessage}&spcmsg={keywordMessage}&aftermsg={lastMessage}&alignment=center&savetext=确定成功&canceltext=重新扫码&saveKey=F5&cancelKey=Esc"), dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                // Passes the amount from result.Data together with the same scene,
                                // code and input source, so the manual dialog works on the same
                                // order.
                                dialogService.ShowDialog("ManualConfirmDialog", new DialogParameters("amount=" + result.Data.amount + "&scene=" + _scene + "&code=" + model.code + "&inputview=" + Inputview), idr =>
                                {
                                    // None means the manual dialog was dismissed without a result,
                                    // so this dialog stays open for another scan.
                                    if (idr.Result == ButtonResult.None)
                                    {
                                        currentView.txt.Focus();
                                        currentView.txt.SelectAll();
                                    }
                                    else
                                    {
                                        var r = idr.Parameters.GetValue<string>("result");
                                        // Escaped the same way as the direct result, because it is
                                        // re-embedded in a parameter string.
                                        r = r.Replace("&", "~#");
                                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={r}")));
                                    }
                                });
                            }
                            else
                            {
                                // Any answer other than Yes asks the service to re-scan this code.
                                ReScanCode(model.code);
                            }
                        });

                    }
                    else
                    {
                        // Catch-all for every other code: the failure tip shows the service
                        // message.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_pay_fail}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                        currentView.txt.Focus();
                        currentView.txt.SelectAll();
                    }
                }));
            }).ContinueWith(t =>
            {
                ScanOrderModel.ShowLoadingVis = false;
            });

        }

        //重新扫码
        private void ReScanCode(string code)
        {
            // Sends operate "3.1" with the previous code and scene. It runs synchronously on the
            // thread that invoked the dialog callback. Both outcomes return focus to the input; a
            // failure also shows a tip closed with Esc.
            PayModel paymodel = new PayModel();
            paymodel.token = GlobalClass.User.Token;
            paymodel.operate = "3.1";
            paymodel.code = code;
            paymodel.scene = _scene;
            var result1 = dataService.OrderPay(paymodel);
            if (result1 != null && result1.Code == CodeType.Success)
            {
                currentView.txt.Focus();
                currentView.txt.SelectAll();
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_pay_fail}&message={result1?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                currentView.txt.Focus();
                currentView.txt.SelectAll();
            }
        }

        //微信引导
        private void Guide()
        {
            // Opens the guide dialog with no result callback, so this dialog's state is unchanged.
            dialogService.Show(nameof(TipsExDialog), new DialogParameters("navigation=WXGuide"), null);
        }

        //退出
        private void Close()
        {
            // Closes with Cancel and no parameters, unlike the result-carrying closes in Save.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Read each time the dialog opens; Save and the manual-confirm hand-off use these
            // values.
            Inputview = parameters.GetValue<string>("inputview");
            _scene = parameters.GetValue<string>("scene");
            payway = parameters.GetValue<string>("payway");
        }

    }
}
