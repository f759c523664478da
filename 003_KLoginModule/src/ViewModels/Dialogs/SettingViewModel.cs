/*
 * Backs a server-settings dialog that edits a server host and port, tests them with a ping and
 * saves them only after a ping succeeds. The constructor resolves its services and loads the saved
 * "ServerAddress" into SetServerModel, splitting it into host and port. Test pings the entered
 * address and reports the result. Down validates the port, pings on a worker task, then writes the
 * config and closes the dialog on the UI thread. Every user-facing message goes through
 * SetTopTips, which marshals to the dispatcher so it can be called from the worker task.
 */
using System;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.LoginModule.Models.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System.Threading.Tasks;
using System.Windows;

namespace K.LoginModule.ViewModels.Dialogs
{
    public class SettingViewModel : BaseViewModel, IDialogAware
    {
        private IRegionManager regionManager;
        private IDataService dataService;
        private IDialogService dialogService;

        private string versionMsg;
        public string VersionMsg
        {
            get => versionMsg;
            set
            {
                // Ordinal comparison skips change notification when the same text is assigned
                // again.
                if (string.Equals(versionMsg, value, StringComparison.Ordinal))
                    return;

                versionMsg = value;
                OnPropertyChanged(nameof(VersionMsg));
            }
        }

        /// <summary>
        /// Starts false and becomes true only when LoadData finds a saved address containing a
        /// host:port separator.
        /// </summary>
        bool _btnIsEnabled;
        public bool BtnIsEnabled
        {
            get => _btnIsEnabled;
            set
            {
                if (_btnIsEnabled == value)
                    return;

                _btnIsEnabled = value;
                OnPropertyChanged(nameof(BtnIsEnabled));
            }
        }

        private SetServerModel setServerModel;
        public SetServerModel SetServerModel
        {
            get => setServerModel;
            set
            {
                if (Equals(setServerModel, value))
                    return;

                setServerModel = value;
                OnPropertyChanged(nameof(SetServerModel));
            }
        }

        private DelegateCommand upCommand;
        public DelegateCommand UpCommand
        {
            get => upCommand;
            set
            {
                if (Equals(upCommand, value))
                    return;

                upCommand = value;
                OnPropertyChanged(nameof(UpCommand));
            }
        }

        private DelegateCommand downCommand;
        public DelegateCommand DownCommand
        {
            get => downCommand;
            set
            {
                if (Equals(downCommand, value))
                    return;

                downCommand = value;
                OnPropertyChanged(nameof(DownCommand));
            }
        }

        private DelegateCommand testCommand;
        public DelegateCommand TestCommand
        {
            get => testCommand;
            set
            {
                if (Equals(testCommand, value))
                    return;

                testCommand = value;
                OnPropertyChanged(nameof(TestCommand));
            }
        }
        public string Title => "设置";

        public SettingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // The localized version text is formatted with the current calendar year as its
            // argument.
            VersionMsg = string.Format(Lang.tip_version_info3, DateTime.Now.Date.Year);

            regionManager = containerExtension.Resolve<IRegionManager>();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();

            // The model must exist before LoadData runs, because LoadData writes straight into its
            // Server and Port.
            SetServerModel = new SetServerModel();

            DownCommand = new DelegateCommand(Down);
            UpCommand = new DelegateCommand(Up);
            TestCommand = new DelegateCommand(Test);

            LoadData();
        }

        /// <summary>
        /// Splits the saved address at its last colon. If the saved value ends in ":8080", Port
        /// becomes "8080" and Server gets everything before that colon. When there is no colon, or
        /// the colon is the first character, the model keeps its defaults and BtnIsEnabled stays
        /// false.
        /// </summary>
        private void LoadData()
        {
            BtnIsEnabled = false;

            var serverAddress = ConfigHelper.ReadValue("ServerAddress");

            if(!string.IsNullOrEmpty(serverAddress))
            {
                var li =  serverAddress.LastIndexOf(":");
                if(li > 0)
                {
                    SetServerModel.Server = serverAddress.Substring(0,li);

                    if (!string.IsNullOrEmpty(SetServerModel.Server))
                        SetServerModel.Server = SetServerModel.Server.Replace(SetServerModel.PreServerStr, "");

                    SetServerModel.Port = serverAddress.Substring(li+1);
                    BtnIsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the full host by putting PreServerStr before the trimmed Server text. It does
        /// not include the port, so callers append ":" and the port themselves.
        /// </summary>
        private string GetServerAddress()
        {
            return SetServerModel.PreServerStr + SetServerModel.Server.Trim();
        }

        /// <summary>
        /// Shows the shared "InfoDialog" and passes the icon type and message as a query-style
        /// parameter string. Dispatcher.Invoke makes this usable from Down's background task.
        /// </summary>
        private  void SetTopTips(IconTypes iconType, string msg)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog",
                    new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }

        /// <summary>
        /// Pings the entered address and shows a success or failure tip. It runs on the calling
        /// thread and saves nothing, so the config is unchanged whatever the result.
        /// </summary>
        private void Test()
        {
            PingModel model = new PingModel();
            model.server_type = "2";
            model.server_name = GetServerAddress() + ":" + SetServerModel.Port;

            Response<object> response = dataService.Ping(model, 500) ;
            string msg = string.Empty;
            // A null response is treated the same as a non-success code.
            if (response != null && response.Code == CodeType.Success)
            {
                msg = Lang.tip_connect_suc;
                SetTopTips(IconTypes.success, msg);
            }
            else
            {
                msg = Lang.tip_connection_failed_check_network_try_again;
                SetTopTips(IconTypes.fail, msg);
            }
        }

        private void Up()
        {
            // Closes with a null result, so the caller gets no button result.
            RequestClose?.Invoke(null);
        }

        private void Down()
        {
            // Only emptiness is checked here. The host text is not validated before the ping.
            if (string.IsNullOrEmpty(SetServerModel.Port))
            {
                SetTopTips(IconTypes.fail, Lang.tip_input_interface_init_port);
                return;
            }
            // IsWait is raised before the task starts. On both the failure and success paths it is
            // cleared right after the ping returns.
            SetServerModel.IsWait = true;
            Task.Factory.StartNew(() =>
               {
                   TaskEx.Delay(100).Wait();
                   PingModel model = new PingModel();
                   model.server_type = "2";
                   model.server_name =  GetServerAddress() + ":" + SetServerModel.Port.Trim();

                   // The ping blocks this worker task rather than the UI thread. Its second
                   // argument is 0 here, unlike Test, which passes 500.
                   Response<object> response = dataService.Ping(model, 0);
                   SetServerModel.IsWait = false;
                   if (response == null || response.Code != CodeType.Success)
                   {
                       SetTopTips(IconTypes.fail, Lang.tip_connection_failed_check_network_try_again);
                       return;
                   }

                   // The config writes and the close request run on the UI thread. The three keys
                   // are written before the dialog closes with Yes.
                   Application.Current.Dispatcher.Invoke(() =>
                   {
                       // The combined "host:port" stored here is the value LoadData splits when
                       // the dialog opens next time.
                       ConfigHelper.WriteValue("ServerAddress", model.server_name);
                       ConfigHelper.WriteValue("ServerType", model.server_type);
                       ConfigHelper.WriteValue("ServerPort", SetServerModel.Port);
                       RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                   });

               });
        }

        #region 窗体相关事件
        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        #endregion
    }
}
