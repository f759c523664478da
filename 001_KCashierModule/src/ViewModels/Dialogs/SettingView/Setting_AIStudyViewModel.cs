/*
 * Lists downloadable AI learning data for one device type and starts a download of the entry the
 * user checks. OnDialogOpened stores the "id" parameter as DeviceType, which both the list request
 * and the download request send, so it must run before LoadData or OK. LoadData is not called by
 * this class; it fetches on a background task, adds rows through the UI dispatcher, then shows an
 * empty-state text or preselects the first row. OK checks the selected row's device type, requests
 * the download synchronously and reports the outcome in a "PosSaveView" dialog.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.SettingView;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class Setting_AIStudyViewModel : BaseViewModel, IDialogAware
    {
        private readonly IDataService _dataService;
        private readonly IDialogService _dialogService;

        #region 绑定

        public Setting_AIStudyModel AIStudyModel
        {
            get { return aIStudyModel; }
            set { aIStudyModel = value; OnPropertyChanged(nameof(AIStudyModel)); }
        }

        public Visibility ShowLoadingVis
        {
            get { return showLoadingVis; }
            set
            {
                showLoadingVis = value;
                OnPropertyChanged(nameof(ShowLoadingVis));
            }
        }

        #endregion

        /// <summary>
        /// Backing property for AIStudyModel; assigning it directly raises no change notification.
        /// </summary>
        private Setting_AIStudyModel aIStudyModel { get; set; }
        private Visibility showLoadingVis = Visibility.Collapsed;
        #region 指令

        public DelegateCommand OKCmd { get; set; }

        public DelegateCommand CloseCmd { get; set; }

        #endregion

        /// <summary>
        /// Null until OnDialogOpened copies the "id" parameter into it.
        /// </summary>
        private string DeviceType;

        #region 构造函数
        public Setting_AIStudyViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            _dataService = containerExtension.Resolve<IDataService>();
            _dialogService = containerExtension.Resolve<IDialogService>();

            OKCmd = new DelegateCommand(OK);
            CloseCmd = new DelegateCommand(Close);
        }
        #endregion

        #region 方法


        /// <summary>
        /// A fresh model is created on each call, so rows from an earlier load are discarded and
        /// the loading indicator stays visible until the request returns.
        /// </summary>
        public void LoadData()
        {
            AIStudyModel = new Setting_AIStudyModel();
            ShowLoadingVis = Visibility.Visible;
            // The service call runs off the calling thread; only the row additions are marshalled
            // through Application.Current.Dispatcher.
            Task.Factory.StartNew(() =>
            {
                Response<AiDownLoadModel> repose = null;
                try
                {
                    repose = _dataService.SettingAIDownloadList(DeviceType);
                }
                catch (Exception)
                {
                    // Any exception from the service is handled like a failed response and ends in
                    // the empty-state branch.
                    repose = null;
                }
                // The indicator is hidden before rows are added, whether the request succeeded or
                // not.
                ShowLoadingVis = Visibility.Collapsed;
                // repose.Data is used without a null check, so null Data throws inside the task.
                if (repose != null && repose.Code == CodeType.Success)
                {
                    foreach (var item in repose.Data.list)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            AIStudyModel.Learnings.Add(new StudyData() { Index = item.id, BranchIdAndPosId = item.branch_no + " " + item.branch_name, PosId = item.pos_no + "(" + item.devices_type + ")", DevicesType = item.devices_type, FilePath = item.file_path });
                        });
                    }
                }
                // Count is zero when the request threw, returned a non-success code, or returned
                // an empty list.
                if (AIStudyModel.Learnings.Count <= 0)
                {
                    AIStudyModel.IsShowData = true;
                    AIStudyModel.ContentText = "只存储、展示近24h内上传的3条学习数据，请先上传以后再进行下载操作！";
                }
                else
                {
                    AIStudyModel.ContentText = "( 只存储、展示近24h内上传的3条学习数据，选择以后，系统将进行静默下载 )";
                    // The first row is checked so that OK has a selection without user input.
                    AIStudyModel.Learnings.FirstOrDefault().Check = true;
                    // With 3 rows IsShowBottonThickness becomes true; with 1 or 2 it keeps its
                    // default.
                    if (AIStudyModel.Learnings.Count >= 3)
                    {
                        AIStudyModel.IsShowBottonThickness = true;
                    }
                }
            });

        }

        private void OK()
        {
            // With no rows, OK behaves exactly like Close.
            if (AIStudyModel.Learnings.Count <= 0)
            {
                Close();
                return;
            }

            // Takes the first checked row; if none is checked the method does nothing and the
            // dialog stays open.
            StudyData studyData = AIStudyModel.Learnings.Where(x => x.Check == true).FirstOrDefault();
            if (studyData != null)
            {
                // Only a device type equal to "windows" in any letter case can be downloaded; any
                // other shows a message and keeps the dialog open.
                if (studyData.DevicesType.ToLower() != "windows")
                {
                    string contentText = "当前学习数据不支持下载";
                    _dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=提示&msg={contentText}&alignment=center&saveerror=1&oktext=确定&closeIcon=1"), dr => { });
                    return;

                }
                Response<AiDownLoadModel> response = _dataService.SettingAIDownload(studyData.FilePath, DeviceType);
                if (response.Code == CodeType.Success)
                {
                    // A remaining_time of "0" means the download already finished; any other value
                    // is shown as the expected wait inside the message.
                    string content = response.Data.remaining_time == "0" ? "下载学习数据成功！" : $"创建下载任务成功！预计{response.Data.remaining_time}以后下载成功。\r\n下载成功以后，请重新登录，\r\n系统将为您导入下载的学习数据！";
                    // On success the dialog closes before the result dialog opens; on failure it
                    // stays open behind the error message.
                    Close();
                    _dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=提示&msg={content}&alignment=center&saveerror=1&oktext=确定&closeIcon=1"), dr => { });


                }
                else
                {
                    _dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=提示&msg={response.Message}&alignment=center&saveerror=1&oktext=确定&closeIcon=1"), null);
                }
            }
        }


        private void Close()
        {
            // Closes with a null dialog result, so the caller cannot tell OK from Close by the
            // result.
            RequestClose?.Invoke(null);
        }
        #endregion

        #region 重写Prism

        public string Title => "";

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
            DeviceType = parameters.GetValue<string>("id");
        }
        #endregion
    }
}
