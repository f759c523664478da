/*
 * Confirms an offline payment. The staff password typed into the dialog is checked first, and only
 * after that is the order paid in a background task whose outcome becomes the dialog's close
 * result. OnDialogOpened supplies the amount, scene, order code and calling view. LoadCmd has to
 * run before Enter, because the view it passes in is used to refocus the password box after
 * failures. A result that closes the dialog carries the whole response as JSON under "result".
 * Save and payment failures leave the dialog open with a tip dialog so the password can be entered
 * again.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 弹出框--确认是否用线下支付的ViewModel
    /// </summary>
    public class ManualConfirmDialogViewModel : BaseViewModel, IDialogAware
    {
        #region 字段

        private IDataService dataService;
        private IDialogService dialogService;
        private IVoiceService voiceService;
        /// <summary>
        /// Name of the view that opened this dialog. When it is "cashier", a FailPayAndClosePayPage
        /// result closes with Retry instead of No.
        /// </summary>
        private string Inputview;

        #endregion

        #region 属性
      

        public ManualConfirmDialogModel ManualConfirmDialogModel { get; set; }

        public event Action<IDialogResult> RequestClose;
        #endregion

        #region 构造
        public ManualConfirmDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            ManualConfirmDialogModel = new ManualConfirmDialogModel();
        }

        #endregion

        #region 页面指令和方法

        private ManualConfirmDialog currentView;

        public string Title
        {
            get { return string.Empty; }
        }

        public DelegateCommand<ManualConfirmDialog> LoadCmd
        {
            get
            {
                // The Lazy is created inside the getter, so each read of the property builds a new
                // command bound to LoadMethod.
                return new Lazy<DelegateCommand<ManualConfirmDialog>>(() => new DelegateCommand<ManualConfirmDialog>(LoadMethod)).Value;
            }
        }

        public DelegateCommand EnterCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() => new DelegateCommand(Enter)).Value;
            }
        }

        public DelegateCommand CloseCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() => new DelegateCommand(Close)).Value;
            }
        }
        /// <summary>
        /// 加载TextBox
        /// </summary>
        public void LoadMethod(ManualConfirmDialog view)
        {
            // Kept so Enter, ShowPayFail and VilidPassWord can move focus back to the password
            // box.
            currentView = view;
            currentView.txt.Focus();
            currentView.txt.SelectAll();
        }

        /// <summary>
        /// 输入密码回车事件
        /// </summary>
        public void Enter()
        {
            //验证员工账号和密码
            if (VilidPassWord())
            {
                // The password check above runs on the UI thread; the payment call then runs off
                // it while the loading indicator is shown.
                ManualConfirmDialogModel.ShowLoadingVis = true;
                Task.Factory.StartNew(() =>
                {
                    var result = dataService.OrderPay(new PayModel()
                    {
                        token = GlobalClass.User.Token,
                        operate = "3.2",
                        code = ManualConfirmDialogModel.Code,
                        scene = ManualConfirmDialogModel.Scene
                    });

                    // Cleared here on the normal path and again in the continuation, so a call
                    // that throws also hides the indicator.
                    ManualConfirmDialogModel.ShowLoadingVis = false;
                    // Handling the result touches the dialog and the view, so it is marshalled
                    // back to the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        //线下支付返回处理
                        string json = JsonConvert.SerializeObject(result);
                        // Parameter strings in this code join key=value pairs with "&", so every
                        // "&" inside the JSON is swapped for "~#" to keep the whole response in
                        // the single result value. Reading the JSON back needs the reverse
                        // replacement.
                        json = json.Replace("&", "~#");
                        // Success closes with Yes, and the codes after it choose between No, Retry
                        // or staying open. A null result matches none of them and falls through to
                        // ShowPayFail with a null message.
                        if (result?.Code == CodeType.Success)
                        {
                            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={json}")));
                        }
                        else if (result?.Code == CodeType.FailPayWaitInputPassword)
                        {
                            RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={json}")));
                        }
                        else if (result?.Code == CodeType.FailPayAndClosePayPage)
                        {
                            //支付成功但保存账户失败，需关闭支付界面
                            RequestClose?.Invoke(new DialogResult(!string.IsNullOrEmpty(Inputview) && Inputview == "cashier" ? ButtonResult.Retry : ButtonResult.No, new DialogParameters($"result={json}")));
                        }
                        else if (result?.Code == CodeType.OnViewClosePayTimeOut || result?.Code == CodeType.UserCancelPay || result?.Code == CodeType.PayCodeIsOrderConfirmCode || result?.Code == CodeType.Unpaid || result?.Code == CodeType.AllCancelOperateFail || result?.Code == CodeType.OrderHasClosed)
                        {
                            // These timeout, cancel, unpaid and closed-order codes play the
                            // OperateSuccess voice cue and close with No, passing the response on.
                            voiceService.Speaking(VoiceEnum.OperateSuccess);
                            RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={json}")));
                        }
                        else if (result?.Code == CodeType.SavingAccountFail)
                        {
                            // The account save failed: the dialog stays open, shows the service
                            // message in a tip dialog and refocuses the password box, leaving
                            // TipTxt unchanged.
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail" +
                                                                                        $"&title={Lang.label_order_saving_fail}" +
                                                                                        $"&message={result?.Message}" +
                                                                                        $"&text={Lang.bt_understand}" +
                                                                                        $"&EnterKeyText=Enter"), null);
                            currentView.txt.Focus();
                            currentView.txt.SelectAll();
                        }
                        else
                        {
                            // Any other code is reported as a payment failure, and the dialog
                            // stays open for another try.
                            ShowPayFail(result?.Message);
                        }
                    }));
                }).ContinueWith((t) =>
                {
                    ManualConfirmDialogModel.ShowLoadingVis = false;
                    // Only a faulted task shows an error here; the base exception's message goes
                    // through the same ShowPayFail path on the UI thread.
                    if (t.IsFaulted)
                    {
                        string errorMessage = t.Exception?.GetBaseException().Message;
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowPayFail(errorMessage)));
                    }
                });
            }
        }

        /// <summary>
        /// Shows a failed payment with its message, which also stays as the tip, and puts the
        /// cursor back in the password box for another try.
        /// </summary>
        private void ShowPayFail(string message)
        {
            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail" +
                                                                        $"&title={Lang.label_pay_fail}" +
                                                                        $"&message={message}" +
                                                                        $"&text={Lang.bt_understand}" +
                                                                        $"&EnterKeyText=Enter"), null);
            ManualConfirmDialogModel.TipTxt = message;
            currentView.txt.Focus();
            currentView.txt.SelectAll();
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Close()
        {
            // None separates a plain cancel from the Yes, No and Retry outcomes of the payment
            // path.
            RequestClose?.Invoke(new DialogResult(ButtonResult.None));
        }

        /// <summary>
        /// 验证员工账号和密码
        /// </summary>
        /// <returns></returns>
        private bool VilidPassWord()
        {
            var isPass = false;
            // Runs synchronously on the UI thread before any payment work starts.
            var result = dataService.ValidPassword(GlobalClass.User.Token, currentView?.txt?.PasswordText);
            if (result.Code == CodeType.Success)
            {
                isPass = true;
            }
            else
            {
                //弹出提示框
                ManualConfirmDialogModel.TipTxt = result?.Message;
                // A failed check shows the service message inline as TipTxt, with no tip dialog,
                // and leaves the dialog open.
                currentView.txt.Focus();
                currentView.txt.SelectAll();
            }
            return isPass;
        }

        #endregion

        #region 弹窗
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// 加载参数
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // All four values are read by key. Amt is not used by this class's logic, while Scene
            // and Code go into the OrderPay request.
            ManualConfirmDialogModel.Amt = parameters.GetValue<string>("amount");
            ManualConfirmDialogModel.Scene = parameters.GetValue<string>("scene");
            ManualConfirmDialogModel.Code = parameters.GetValue<string>("code");
            Inputview = parameters.GetValue<string>("inputview");
        }
        #endregion

    }
}
