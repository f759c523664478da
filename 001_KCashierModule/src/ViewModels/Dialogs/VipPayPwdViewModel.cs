/*
 * Shows a member payment-password dialog and hands either a server-checked result or the raw
 * entered code back to the opener. OnDialogOpened must run first: it reads the owed amount, member
 * number, scene and custom-pay flag from the dialog parameters, and Ok depends on the scene and
 * flag it stores. Ok either closes at once with the entered code, or checks the code on a worker
 * thread through dataService. It then returns to the UI thread to close with the serialized
 * response or to show the error state. Cancel closes with a null result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using VipPayPwdModel = K.CashierModule.Models.Dialogs.VipPayPwdModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class VipPayPwdViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private readonly IDialogService dialogService;
        public VipPayPwdModel VipPayPwdModel { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// Raised on the UI thread after a failed password check, once the tip text and red brushes
        /// have been set.
        /// </summary>
        public Action OnCheckError;

        public VipPayPwdViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            VipPayPwdModel = new VipPayPwdModel();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CancelCommand = new DelegateCommand(Cancel);
            OkCommand = new DelegateCommand(Ok);
            // The dialog is 50 units shorter when the virtual keyboard flag is on (326 against
            // 376).
            VipPayPwdModel.Height = IsOpenVirtualKeyboard?326:376;
        }


        public void LoadData()
        {
        }

        private void Ok()
        {
            // ShowWait stays true from the start of a request until the UI-thread callback, so
            // repeated OK presses during a check are ignored.
            if (VipPayPwdModel.ShowWait)
                return;
            // In custom-pay mode the code is not checked here; CustomPayPwdOk returns it to the
            // opener as paypwd.
            if (_iscustompay)
            {
                CustomPayPwdOk();
                return;
            }
            var model = new K.Model.Requests.VipPayPwdModel
            {
                token = GlobalClass.User.Token,
                vip_no = VipPayPwdModel.VipNo,
                code = VipPayPwdModel.Code,
                scene = VipPayPwdModel.CurScene
            };
            VipPayPwdModel.ShowWait = true;
            Task.Factory.StartNew(() =>
            {

                var result = dataService.VipPayPassword(model);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    VipPayPwdModel.ShowWait = false;
                    if (result?.Code == CodeType.Success)
                    {
                        VipPayPwdModel.ShowTip = false;
                        // DialogParameters is built from a key=value string, so the whole JSON
                        // travels as the single result value, and any & in it is sent as ~#.
                        var json = JsonConvert.SerializeObject(result);
                        //万一 校验密码返回的数据中有&会导致解析失败
                        json = json.Replace("&", "~#");
                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK,
                           new DialogParameters($"result={json}")));
                    }
                    else
                    {
                        VipPayPwdModel.ShowTip = true;
                        VipPayPwdModel.TipTxt = result?.Message;
                        VipPayPwdModel.TextForegroundBrush = Application.Current.Resources["CommonRedBrush"].ToString();
                        //输入的红色
                        VipPayPwdModel.TextSelectBrush = Application.Current.Resources["CommonRedBrush"].ToString();
                        //选中时的红色
                        OnCheckError?.Invoke();
                    }
                }));
            });
        }

        public void CustomPayPwdOk()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"paypwd={VipPayPwdModel.Code}")));
        }

        private void Cancel()
        {
            RequestClose?.Invoke(null);
        }

        public string Title => "会员支付密码";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        private bool _iscustompay = false;//是否自定义支付方法
        public void OnDialogOpened(IDialogParameters parameters)
        {
            VipPayPwdModel.OweAmt = parameters.GetValue<string>("amt");
            VipPayPwdModel.VipNo = parameters.GetValue<string>("vipno");
            string scene = parameters.GetValue<string>("scene_str");
            logger.Info("校验密码页面中，当前场景值为：" + scene);
            // Scene mapping: 0 stays 0, 2 and 4 both become 1, and anything else, including a
            // missing value, becomes an empty string that Ok sends as scene.
            if (scene == "0")
            {
                VipPayPwdModel.CurScene = "0";
            }
            else if (scene == "2" || scene == "4")
            {
                VipPayPwdModel.CurScene = "1";
            }
            else
            {
                logger.Info("VipPayPwd校验密码页面中，当前场景值不等于0或2");
                VipPayPwdModel.CurScene = "";
            }
            _iscustompay = parameters.GetValue<bool>("iscustompay");
        }
    }
}
