/*
 * Backs the dialog shown when a payment times out, where the cashier can query the result, confirm
 * failure, or confirm success by hand. OnDialogOpened stores the inputview, scene and payway
 * parameters, and every later action reuses them. payway picks the operate-code family ("2.x", or
 * "50.x" when it starts with "50"), scene goes into each request, and inputview decides whether
 * some outcomes close with Retry rather than No. Handlers serialize the OrderPay response to JSON
 * and replace "&" with "~#" so the JSON does not split the "&"-separated DialogParameters string.
 * It then closes under the key "result". IsWait blocks overlapping actions while a query is in
 * flight.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Threading.Tasks;
using System.Windows;
using K.Core.ViewModels;
using K.Core.Common;
using Newtonsoft.Json;
using Definition = K.Core.Definition;

namespace K.CashierModule.ViewModels.Dialogs
{
        /// <summary>
        /// 超时弹窗viewmodel
        /// </summary>
        public class PayTimeoutDialogViewModel : BaseViewModel, IDialogAware
        {
                /// <summary>
                /// The three services are resolved once in the constructor and used by every
                /// handler.
                /// </summary>
                private IDataService dataService;
                private IDialogService dialogService;
                private IVoiceService voiceService;
                /// <summary>
                /// Set from the "inputview" parameter. Only the exact value "cashier" turns the
                /// Out2 outcome, and the success outcome of a manual failure, into Retry; null,
                /// empty or any other value gives No.
                /// </summary>
                private string Inputview;
                /// <summary>
                /// Set from the "payway" parameter. A null value, or one not starting with "50",
                /// keeps the "2.x" operate codes.
                /// </summary>
                private string payway;
                /// <summary>
                /// Only ManualQueryPay sets this to true, and it clears it on the UI thread after
                /// handling the response. While it is true, ManualPayFail and ManualPaySuccess
                /// return at once and further queries are ignored.
                /// </summary>
                private bool isWait;
                private bool _showLodaing;
                /// <summary>
                /// Set from the "scene" parameter and passed unchanged into every PayModel and into
                /// ScanOrderDialog.
                /// </summary>
                private string _scene;
                /// <summary>
                /// 是否等待
                /// </summary>
                public bool IsWait
                {
                        get { return isWait; }
                        set { isWait = value; OnPropertyChanged("IsWait"); }
                }

                /// <summary>
                /// Raised at the start of ManualPayFail. It is lowered when the response lands in
                /// the Success, ManualFail or Fail branch, or in the final branch for any other
                /// code.
                /// </summary>
                public bool ShowLodaing
                {
                        get { return _showLodaing; }
                        set { _showLodaing = value; OnPropertyChanged("ShowLodaing"); }
                }

                public event Action<IDialogResult> RequestClose;

                /// <summary>
                /// 手动查询支付结果
                /// </summary>
                public DelegateCommand ManualQueryPayCommand { get; set; }

                /// <summary>
                ///  手动确认支付失败
                /// </summary>
                public DelegateCommand ManualPayFailCommand { get; set; }

                /// <summary>
                /// 手动确认支付成功
                /// </summary>
                public DelegateCommand ManualPaySuccessCommand { get; set; }

                public DelegateCommand VoiceCommand { get; set; }

                public string Title => K.Controls.Properties.Lang.tip_pay_outTime;

                /// <summary>
                /// Resolves the services from the container and wires each command to its private
                /// handler. None of the commands has a can-execute check; the handlers guard
                /// themselves with IsWait.
                /// </summary>
                public PayTimeoutDialogViewModel(IContainerExtension containerExtension)
                        : base(containerExtension)
                {
                        dataService = containerExtension.Resolve<IDataService>();
                        dialogService = containerExtension.Resolve<IDialogService>();
                        voiceService = containerExtension.Resolve<IVoiceService>();
                        ManualQueryPayCommand = new DelegateCommand(ManualQueryPay);
                        ManualPayFailCommand = new DelegateCommand(ManualPayFail);
                        ManualPaySuccessCommand = new DelegateCommand(ManualPaySuccess);
                        VoiceCommand = new DelegateCommand(Voice);
                }


                private void Voice()
                {
                        // The ?. skips the prompt when voiceService is null.
                        voiceService?.Speaking(VoiceEnum.ManualConfirm);
                }

                private void ManualQueryPay()
                {
                        // The check and the set both happen on the calling thread. The flag is
                        // reset only inside the dispatcher callback, so repeated presses while the
                        // request runs are ignored.
                        if (!IsWait)
                        {
                                IsWait = true;
                                // OrderPay runs on a worker thread. Everything that touches voice,
                                // dialogs, RequestClose or IsWait is done back on the dispatcher.
                                Task.Factory.StartNew(() =>
                                {
                                        PayModel model = new PayModel();
                                        model.token = GlobalClass.User.Token;
                                        // Example: payway "5012" sends "50.5", while payway "01"
                                        // or null sends "2.5".
                                        model.operate = "2.5";
                                        if (payway != null && payway.StartsWith("50"))
                                        {
                                                model.operate = "50.5";
                                        }
                                        model.scene = _scene;
                                        var result = dataService.OrderPay(model);
                                        string value = Newtonsoft.Json.JsonConvert.SerializeObject(result);
                                        // The escaped JSON goes into the "result" parameter of
                                        // whichever close happens below.
                                        value = value.Replace("&", "~#");
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                                // Success closes with Yes. Out1 or Out closes with
                                                // No. Out2 closes with No or Retry depending on
                                                // inputview. Any other code keeps the dialog open
                                                // and shows a failure tip.
                                                if (result.Code == CodeType.Success)
                                                {
                                                        voiceService.Speaking(VoiceEnum.ManualPaySuccess);
                                                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={value}")));
                                                }
                                                else if (result.Code == CodeType.Out1 || result?.Code == CodeType.Out) //END支付超时也自动关闭
                                                {
                                                        RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={value}")));
                                                }
                                                else if (result.Code == CodeType.Out2) //END支付结果未知继续等待超时也自动关闭
                                                {
                                                        // Example: inputview "cashier" closes with Retry,
                                                        // while inputview "member" or null closes with No.
                                                        RequestClose?.Invoke(new DialogResult(string.IsNullOrEmpty(Inputview)|| Inputview != "cashier" ? ButtonResult.No : ButtonResult.Retry, new DialogParameters($"result={value}")));
                                                }
                                                else
                                                {
                                                        voiceService.Speaking(VoiceEnum.ManaulPayFailTip);
                                                        // The dialog stays open so the cashier can try
                                                        // another action. No callback is passed, so
                                                        // dismissing the tip does nothing more.
                                                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={ result?.Message}&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                                                
                                                }
                                                // The flag is cleared only after the response has
                                                // been handled on the UI thread, so a new action
                                                // cannot start while the result is still being
                                                // processed.
                                                IsWait = false;
                                        }));
                                });
                        }
                }

                /// <summary>
                /// 手动支付失败
                /// </summary>
                private void ManualPayFail()
                {
                        // Refuses to run while a query from ManualQueryPay is still outstanding.
                        if (IsWait)
                        {
                                return;
                        }
                        // Unlike the query, this request runs OrderPay directly on the calling
                        // thread, so the handler waits for the response.
                        ShowLodaing = true;
                        PayModel model = new PayModel();
                        model.token = GlobalClass.User.Token;
                        // Failure-confirmation code: "2.7", or "50.7" when payway starts with
                        // "50".
                        model.operate = "2.7";
                        if (payway != null && payway.StartsWith("50"))
                        {
                                model.operate = "50.7";
                        }
                        model.scene = _scene;
                        var response = dataService.OrderPay(model);
                        string value = Newtonsoft.Json.JsonConvert.SerializeObject(response);
                        value = value.Replace("&", "~#");
                        // The server accepted the failure, so the dialog closes with No, or with
                        // Retry for the "cashier" inputview. A voice prompt plays first.
                        if (response.Code == CodeType.Success)
                        {
                                ShowLodaing = false;

                                voiceService.Speaking(VoiceEnum.ManaulPayFailTip);
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                        RequestClose?.Invoke(new DialogResult((string.IsNullOrEmpty(Inputview) || Inputview != "cashier" ? ButtonResult.No : ButtonResult.Retry), new DialogParameters($"result={value}")));
                                }));

                        }
                        else if (response.Code == CodeType.Out1)
                        {
                                //END支付结果未知继续等待超时支付失败也自动关闭
                                RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={value}")));
                        }
                        else if (response.Code == CodeType.Out2)
                        {
                                //END支付结果未知继续等待超时支付失败也自动关闭
                                RequestClose?.Invoke(new DialogResult(string.IsNullOrEmpty(Inputview) || Inputview != "cashier" ? ButtonResult.No : ButtonResult.Retry, new DialogParameters($"result={value}")));
                        }
                        else if (response.Code == CodeType.ManualFail)
                        {
                                // ManualFail means the server asks for a second confirmation. The
                                // tip shows the server-supplied title and message. If the cashier
                                // answers Yes, the same model is sent again with the next operate
                                // code.
                                ShowLodaing = false;
                                voiceService.Speaking(VoiceEnum.ManaulPayFailTip);
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=success&title={response.Data?.title}&message={response.Data?.Message}&text={K.Controls.Properties.Lang.bt_ok}"), dr =>
                                {
                                        if (dr.Result == ButtonResult.Yes)
                                        {
                                                // The model keeps its token and scene; only operate
                                                // changes, to "2.8" or "50.8".
                                                model.operate = "2.8";
                                                if (payway != null && payway.StartsWith("50"))
                                                {
                                                        model.operate = "50.8";
                                                }
                                                var manualresponse = dataService.OrderPay(model);
                                                string valueManual = Newtonsoft.Json.JsonConvert.SerializeObject(manualresponse);
                                                valueManual = valueManual.Replace("&", "~#");
                                                // Success closes with No, whatever inputview is. Out
                                                // plays the failure prompt and closes with No. Any
                                                // other code leaves the timeout dialog open.
                                                if (manualresponse.Code == CodeType.Success)
                                                {
                                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                                        {
                                                                RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={valueManual}")));
                                                        }));
                                                }
                                                else if (manualresponse != null && manualresponse.Code == CodeType.Out)
                                                {
                                                        //END支付结果未知继续等待超时支付失败也自动关闭
                                                        voiceService.Speaking(VoiceEnum.ManaulPayFailTip);
                                                        RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={valueManual}")));
                                                }
                                        }

                                });
                        }
                        else if (response.Code == CodeType.Fail)
                        {
                                // A general failure shows the server message in a tip. The timeout
                                // dialog stays open.
                                ShowLodaing = false;
                                //系统错误，联系客服
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={ response?.Message}&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                        }
                        else
                        {
                                // Any other code only clears the loading flag, so the dialog stays
                                // open and the cashier can choose again.
                                ShowLodaing = false;
                        }
                }

                /// <summary>
                /// 手动支付成功
                /// </summary>
                private void ManualPaySuccess()
                {
                        // Refuses to run while a query from ManualQueryPay is still outstanding.
                        if (IsWait)
                        {
                                return;
                        }

                        // Hands confirmation to ScanOrderDialog and forwards the stored inputview,
                        // scene and payway. The values are joined into the parameter string as
                        // they are.
                        dialogService.ShowDialog(nameof(Views.Dialogs.ScanOrderDialog), new DialogParameters("inputview=" + Inputview + "&scene=" + _scene + "&payway=" + payway), o =>
                        {
                                // None means ScanOrderDialog closed without a decision, so this
                                // dialog stays open. Any other result is forwarded unchanged,
                                // along with that dialog's "result" string.
                                if (o.Result != ButtonResult.None)
                                {
                                        string value = o.Parameters.GetValue<string>("result");
                                        // The string is escaped again before it is wrapped into
                                        // this dialog's own "&"-separated parameters.
                                        value = value.Replace("&", "~#");
                                        RequestClose?.Invoke(new DialogResult(o.Result, new DialogParameters("result=" + value)));
                                }
                        });

                }

                /// <summary>
                /// 设置快捷键，从主界面获取已保存的快捷键。
                /// </summary>
                public void SetOperQuickKey()
                {
                        //取出公共快捷键字典设置到当前字典上
                        var dic = base.QuickDic;
                        //管理款人工收银失败快捷键
                        if (!string.IsNullOrWhiteSpace(dic[Definition.QuickKeyDefined.CashierView_PayFail]))
                        {
                                // For the failure, success and query actions: when the cashier
                                // view's QuickDic entry is non-blank, its QuickKeyManager KeyName,
                                // KeyValue and KeyCode are copied onto this dialog's matching
                                // entry. The upper-cased name goes into dic as well.
                                dic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail] = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayFail].KeyName.ToUpper();
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyName = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayFail].KeyName;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyValue = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayFail].KeyValue;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyCode = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayFail].KeyCode;

                        }
                        else
                        {
                                // The failure action alone has a fallback. When the cashier key is
                                // blank, it gets the fixed name "F2", KeyValue 91 and an empty
                                // KeyCode.
                                dic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail] = "F2";
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyName = "F2";
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyValue = 91;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PayFail].KeyCode = "";

                        }
                        //管理款人工收银成功快捷键
                        if (!string.IsNullOrWhiteSpace(dic[Definition.QuickKeyDefined.CashierView_PaySuccess]))
                        {
                                // There is no fallback for success here. A blank cashier key
                                // leaves this dialog's existing entry as it was.
                                dic[Definition.QuickKeyDefined.PayTimeoutDialog_PaySuccess] = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PaySuccess].KeyName.ToUpper();
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PaySuccess].KeyName = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PaySuccess].KeyName;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PaySuccess].KeyValue = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PaySuccess].KeyValue;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_PaySuccess].KeyCode = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PaySuccess].KeyCode;
                        }
                        //查询支付快捷键
                        if (!string.IsNullOrWhiteSpace(dic[Definition.QuickKeyDefined.CashierView_PayQuery]))
                        {
                                // The query key follows the same copy rule, also without a
                                // fallback.
                                dic[Definition.QuickKeyDefined.PayTimeoutDialog_QueryPay] = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayQuery].KeyName.ToUpper();
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_QueryPay].KeyName = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayQuery].KeyName;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_QueryPay].KeyValue = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayQuery].KeyValue;
                                Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.PayTimeoutDialog_QueryPay].KeyCode = Definition.QuickKeyManager.Instance.KeyDic[Definition.QuickKeyDefined.CashierView_PayQuery].KeyCode;
                        }
                        //更新当前弹窗快捷键字典
                        base.QuickDic = dic;
                }


                /// <summary>
                /// 是否可以关闭
                /// </summary>
                /// <returns></returns>
                public bool CanCloseDialog()
                {
                        // Always allows closing, so no RequestClose raised by the handlers is
                        // vetoed.
                        return true;
                }

                /// <summary>
                /// 关闭时触发
                /// </summary>
                public void OnDialogClosed()
                {
                }

                /// <summary>
                /// 打开时触发
                /// </summary>
                /// <param name="parameters"></param>
                public void OnDialogOpened(IDialogParameters parameters)
                {
                        // These fields must be set before any command runs, because every handler
                        // reads them to build requests or choose the close result.
                        Inputview = parameters.GetValue<string>("inputview");
                        _scene = parameters.GetValue<string>("scene");
                        payway = parameters.GetValue<string>("payway");
                }
        }
}
