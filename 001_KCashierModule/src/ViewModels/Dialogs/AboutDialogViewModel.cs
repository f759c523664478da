/*
 * Shows the about dialog. The constructor resolves the data service, builds the version text and
 * the upload command, and then calls LoadData. LoadData requests the about data with the current
 * user's token and copies it into AboutDialogModel for the view to bind to. The upload command
 * runs on a background task, sends the log file through the data service and only logs the
 * outcome, so no result reaches the view. The dialog-aware members do nothing except allow the
 * dialog to close.
 */
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using K.Controls.Controls.Helper;
using J.Core.Commands;
using J.Core.Ioc;
using K.Core.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class AboutDialogViewModel : BaseViewModel,IDialogAware
    {
        /// <summary>
        /// Resolved once in the constructor. LoadData and the upload task both use it, so it must
        /// be assigned before LoadData runs.
        /// </summary>
        private IDataService dataService;

        public AboutDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            AboutDialogModel = new AboutDialogModel();
            // The current year fills the localized format string, so this text depends on the
            // local clock and not on any server data.
            VersionMsg = string.Format(K.Controls.Properties.Lang.tip_version_info3, DateTime.Now.Date.Year);
            UploadCommand = new DelegateCommand(UploadLog);
            // Runs on the constructing thread, so construction waits for the about request. The
            // model must already exist because LoadData writes into it.
            LoadData();
        }
        #region ---属性
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return $"关于"; }
        }
        #endregion
        #region ----命令处理 ----
        private void UploadLog()
        {
            //  直接上传日志
            Task.Factory.StartNew(() =>
            {
                try
                {
                    this.logger.Info("开始上传日志");

                    // The path is fixed relative to the application base directory, so a log
                    // written anywhere else is not uploaded.
                    var LogFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs\\nlog.txt");
                    var result = this.dataService.Upload(LogFilePath);

                    // On success the localized success tip is logged. Otherwise the server message
                    // is logged, or null when result itself is null.
                    string msg = (result != null && result.Code == CodeType.Success) ? K.Controls.Properties.Lang.tip_log_upload_succeeds : result?.Message;

                    this.logger.Info(msg);
                }
                catch (Exception e)
                {
                    // The exception is caught inside the task, so a failed upload only produces a
                    // log line and never reaches the UI.
                    this.logger.Info($"上传日志错误:{e.Message}");
                }
            });
        }
        #endregion
        #region --- IDialogAware ----
        /// <summary>
        /// 是否允许关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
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
        }
        /// <summary>
        /// 关闭时调用
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion
        public AboutDialogModel AboutDialogModel { get; set; }
        public string VersionMsg { get; set; }
        public DelegateCommand UploadCommand { get; set; }
        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        private void LoadData()
        {
            //获取数据
            HouseListModel req = new HouseListModel { token = GlobalClass.User.Token, scene = "0" };
            var resp = dataService.About(req);
            // When the response is null or not successful, the model keeps its default values and
            // no icon is resolved.
            if (resp != null && resp.Code == CodeType.Success)
            {
                //获取数据关于弹窗显示数据

                AboutDialogModel.Erp_name = resp.Data?.erp_name;
                AboutDialogModel.Erp_no = resp.Data?.erp_no;

                AboutDialogModel.Front_version = resp.Data?.front_version;
                // Environment and server version are joined inside parentheses. With null Data
                // both parts become empty, giving "()".
                AboutDialogModel.Serve_version = "(" + resp.Data?.env + resp.Data?.serve_version + ")";
                AboutDialogModel.Version = resp.Data?.version;

                AboutDialogModel.Company_no = resp.Data?.company_no;
                AboutDialogModel.Company_name = resp.Data?.company_name;

                // Branch and operator are shown as "number/name". A missing part leaves only the
                // separator, so null Data gives "/".
                AboutDialogModel.Branch_name = resp.Data?.branch_no + "/" + resp.Data?.branch_name;
                AboutDialogModel.Mac_no = resp.Data?.mac_no;
                AboutDialogModel.Oper_name = resp.Data?.oper_no + "/" + resp.Data?.oper_name;
                AboutDialogModel.Server_name = resp.Data?.server_name;
                // Only the exact string "1" counts as online. Null, empty or any other value shows
                // the offline label.
                AboutDialogModel.Server_online = (string.IsNullOrEmpty(resp.Data?.server_online) || resp.Data?.server_online != "1") ? K.Controls.Properties.Lang.label_Offline : K.Controls.Properties.Lang.label_online;

                // The icon is chosen from the ERP number through the shared resource helper, not
                // through SetIconStr below.
                AboutDialogModel.IconStr = ResourceHelper.GetImageIconByType("about", AboutDialogModel.Erp_no);
                logger?.Info("---------关于图标:" + AboutDialogModel.IconStr);
            }
        }
        /// <summary>
        /// Unsubscribes each token stored in eventDic. No dialog-close hook in this class calls it,
        /// so the owner has to invoke it.
        /// </summary>
        public void UnLoadData()
        {
            //  取消订阅
            if (this.eventDic != null)
            {
                foreach (var eventbase in eventDic.Keys)
                {
                    eventbase.Unsubscribe(this.eventDic[eventbase]);
                }
            }
        }

        /// <summary>
        /// Maps a known ERP number to an icon path. Any value that matches no case, including null,
        /// returns the empty string.
        /// </summary>
        private string SetIconStr(string erpno)
        {
            string icon = string.Empty;
            switch (erpno)
            {
                case "kmadv":
                    icon = "/K.Controls;component/Images/Black/yushang.png";
                    break;
                case "yuding":
                    icon = "/K.Controls;component/Images/Black/yuding.png";
                    break;
                case "yunfan":
                    icon = Application.Current.Resources["YunFanIcon"].ToString();
                    break;
                case "ZY":
                    icon = "/K.Controls;component/Images/Black/zy.png";
                    break;
                case "zhihaijing":
                    icon = "/K.Controls;component/Images/Black/erpicon4.png";
                    break;
                default:
                    break;
            }
            return icon;
        }

        /// <summary>
        /// 消息提示
        /// </summary>
        private void Message(string str)
        {

        }
    }
}
