/*
 * Changes this terminal's machine number. The new code, an authorizing user and a password are
 * taken from ModifyPosModel and sent to the data service on a worker thread, and the reply is
 * handled back on the UI thread. A success reply goes through SaveSuccess, as does a warning reply
 * followed by a confirmed authorization. SaveSuccess stores the returned code under PosId and
 * shows a success dialog. Other replies become dialogs, and the merchant value arrives as a
 * navigation parameter.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Events;
using K.CashierModule.Models;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System.Configuration;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ModifyPosViewModel : BaseViewModel, INavigationAware
    {
        private IDialogService dialogService;//界面打开关闭服务
        private IDataService dataService;//数据服务

        public ModifyPosModel ModifyPosModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }//关闭按钮
        public DelegateCommand SaveCommand { get; set; }//保存按钮

        public ModifyPosViewModel(IContainerExtension containerExtension )
            : base(containerExtension)
        {
           dialogService = containerExtension.Resolve<IDialogService>();
           dataService = containerExtension.Resolve<IDataService>();

            ModifyPosModel = new ModifyPosModel();
            CloseCommand = new DelegateCommand(close);
            SaveCommand = new DelegateCommand(save);

            // Button visibility is copied once, at construction, from the base class's
            // IsOpenShortKey, so later changes to that value are not reflected here.
            ModifyPosModel.IsShowButton = IsOpenShortKey;
        }

        /// <summary>
        /// 退出按钮
        /// </summary>
        private void close()
        {
            // Closing is done by broadcast: this view model holds no reference to its view, and
            // the CloseViewEvent listener acts on the "TipsDialog" payload.
            eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog");
        }

        /// <summary>
        /// 保存机号设置
        /// </summary>
        private void save()
        {
            // An empty new code never reaches the server; it falls to the else branch and shows
            // the enter-code tip.
            if (!string.IsNullOrEmpty(ModifyPosModel.NewPosCode))
            {
                // IsShowWait also acts as a busy flag: while a request is in flight further Save
                // clicks are ignored, and it is cleared on the UI thread only when the reply
                // arrives.
                if (!ModifyPosModel.IsShowWait)
                {
                    ModifyPosModel.IsShowWait = true;
                    // The service call runs on a thread-pool task; everything that touches the
                    // model or dialogs afterwards goes through the dispatcher.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        var model = new PosCodeModel { token = GlobalClass.User.Token, code = ModifyPosModel.NewPosCode, auth_user_code = ModifyPosModel.User, auth_user_password = ModifyPosModel.Pwd };
                        var result = dataService.SavePosCodeEx(model);
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            ModifyPosModel.IsShowWait = false;

                            #region 权限处理
                            if (result != null && result.Code == CodeType.Success)
                            {
                                SaveSuccess(result);
                            }
                            else  if (result != null && result.Code == CodeType.Waring)
                            {
                                // The text parameter carries two button captions separated by '#';
                                // choosing the second one (Yes) leads to authorization.
                                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_channel_occupancy}&message={Lang.tip_current_pos_code_occupy1}{model.code}{Lang.tip_current_pos_code_occupy2}&text={Lang.bt_cancel}#{Lang.bt_to_authorize}"), (dr) =>
                                {
                                    if (dr.Result == ButtonResult.Yes)
                                    {
                                        // Authorization receives the type and name from the
                                        // warning reply and the requested code as its value. Only
                                        // a Yes saves, using the pos_code from that same first
                                        // reply.
                                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={result.Data?.auth_type}&value={ModifyPosModel.NewPosCode}&name={result.Data?.auth_name}"), (drs) =>
                                        {
                                            if (drs.Result == ButtonResult.Yes)
                                            {
                                                SaveSuccess(result);
                                            }
                                        });
                                    }
                                });
                            }
                            else  if (result != null && result.Code == CodeType.Again)
                            {
                                // Shows the server message with cancel and continue-registration
                                // captions.
                                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_register_again}&message={result?.Message}&text={Lang.bt_cancel}#{Lang.bt_register_continue}"), (o) =>
                                {
                                    var r = o.Result;
                                });
                            }
                            else
                            {
                                // Any other result, including null (no reply from the server),
                                // lands here.
                                SetTopTips(IconTypes.fail, result?.Message);
                            }
                            #endregion
                        });
                    });
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, Lang.tip_enter_pos_code);
            }
        }

        /// <summary>
        /// 设置提示信息，显示在右上
        /// </summary>
        /// <param name="iconType"></param>
        /// <param name="msg"></param>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Dispatcher.Invoke runs the body at once when already on the UI thread, and otherwise
            // blocks the caller until the UI thread has shown the info dialog.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }

        private void SaveSuccess(Response<PosCodeDataModel> result)
        {
            // Updates the executable's own config file. If it has no PosId entry the file is left
            // unchanged, but the section refresh and the ConfigHelper write below still run.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationElement key = config.AppSettings.Settings["PosId"];
            if (key != null)
            {
                key.Value = result.Data.pos_code;
                config.Save(ConfigurationSaveMode.Modified);//保存配置
            }
            // 刷新本地的<appSettings>属性节(如果不刷新的话，在使用ConfigurationManager.APPSettings["PosID"]可能会出现错误)  
            ConfigurationManager.RefreshSection("appSettings");
            // The code is also stored through ConfigHelper, so both stores hold the new machine
            // number after a save.
            ConfigHelper.WriteValue("PosId", result.Data.pos_code);//初始化机台号

            string title = Lang.label_modify_suc;
            string msg = Lang.label_pos_no_ + result.Data.pos_code;
            string oks = Lang.label_go_to_cashier;
            // The success dialog is modal; when it closes, whatever the button, CloseViewEvent is
            // published with "TipsDialog#true".
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=success&title={title}&message={msg}&text={oks}&logo=true"), (dr) =>
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish($"TipsDialog#true");
            });
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var e = navigationContext.Parameters.GetValue<string>("merchant");
            ModifyPosModel.Merchant = e.ToString();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

    }
}
