/*
 * Drives the dialog that lists shareable cashier settings, lets the user pick one and applies it.
 * LoadData fetches the list on a background task using the merchant code and scan flag, then fills
 * the collection on the UI dispatcher. Check keeps at most one row selected and gates IsEnabled.
 * UserShareSetting fetches the chosen setting's detail, saves it locally and triggers a re-login.
 * Both background operations share ShowLoading: while it is set, UserShareSetting does nothing,
 * and each task's continuation clears it. Closing with ButtonResult.Yes and result=close tells the
 * opener to close as well.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using K.Core.ViewModels;
using J.Core.Ioc;
using K.Service;
using J.Wpf.Services.Dialogs;
using J.Core.Commands;
using K.CashierModule.Models;
using K.CashierModule.Helpers;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Responses;
using K.Controls.Properties;
using System.Windows;
using ShareSettingListModel = K.CashierModule.Models.ShareSettingListModel;

namespace K.CashierModule.ViewModels
{
    public class ShareSettingListViewModel:BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        IDialogService dialogService;
        public ShareSettingListModel ShareSettingListModel { get; set; }
        public DelegateCommand<object> CheckCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand UserShareSettingCommand { get; set; }
        public Action FocusAction { get; set; }
        /// <summary>
        /// Set once any load returns at least one row and never cleared, so a later empty result
        /// reads as a search that matched nothing rather than a merchant with no shared settings.
        /// </summary>
        bool hasShareSettingData = false;
        public ShareSettingListViewModel(IContainerExtension containerExtension) :base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            ShareSettingListModel = new ShareSettingListModel();
            CheckCommand = new DelegateCommand<object>(Check);
            QueryCommand = new DelegateCommand(Query);
            CloseCommand = new DelegateCommand(Close);
            UserShareSettingCommand = new DelegateCommand(UserShareSetting);
        }

        private void Close()
        {
            RequestClose?.Invoke(null);
        }

        private void Query()
        {
            LoadData();
        }

        public void LoadData()
        {
            // A new collection is created on the calling thread before the task starts, so rows
            // from the previous query disappear at once and the dispatcher callback below adds
            // into this new instance.
            ShareSettingListModel.ShareSettingList = new ObservableCollection<ShareSettingInfo>();

            // The service receives the source as a string flag: "1" when the code came from a
            // scan, "0" when it was typed.
            string way = ShareSettingListModel.IsScan ? "1" : "0";
            ShareSettingListModel.ShowLoading = true;

            Task.Factory.StartNew(() =>
            {
                var result = dataService.ShareSettingList(ShareSettingListModel.Code,way);

                ShareSettingListModel.ShowLoading = false;
                if (result.Code == CodeType.Success)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        foreach (var item in result.Data)
                        {
                            ShareSettingListModel.ShareSettingList.Add(new ShareSettingInfo() { Id = item.id });
                        }

                        //只存在一条数据，而且有输入商家编号时，选中第一条记录
                        if (ShareSettingListModel.ShareSettingList.Count == 1 && !string.IsNullOrEmpty(ShareSettingListModel.Code))
                        {
                            var item = ShareSettingListModel.ShareSettingList.FirstOrDefault();
                            // For a scanned lookup, the code box is overwritten with the matched
                            // setting's Id, so the field shows the Id rather than the scanned
                            // text.
                            if (ShareSettingListModel.IsScan)
                            {
                                ShareSettingListModel.Code = item.Id;
                            }

                            item.Check = true;
                            ShareSettingListModel.IsEnabled = true;
                            FocusAction?.Invoke();
                        }

                        if (ShareSettingListModel.ShareSettingList.Count > 0)
                        {
                            hasShareSettingData = true;
                            ShareSettingListModel.ShowMessage = false;
                        }
                        else
                        {
                            ShareSettingListModel.ShowMessage = true;
                            // Example: a first query returns 3 rows and sets the flag, so a later
                            // query returning 0 rows shows tip_no_data_available; if every query
                            // so far returned 0 rows, the merchant-level message is shown instead.
                            ShareSettingListModel.Message = hasShareSettingData ? Lang.tip_no_data_available : Lang.tip_current_merchant_no_sharing_settings;
                        }
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(()=> {
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg=" + result.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Lang.bt_ok));
                    });
                }
            }).ContinueWith(t=> {
                // The continuation runs whether the task succeeded or threw, so the spinner is
                // always cleared, and the scan flag is reset so the next query counts as typed
                // unless a new scan sets it again.
                ShareSettingListModel.ShowLoading = false;
                ShareSettingListModel.IsScan = false;
            });
        }

        /// <summary>
        /// Makes the clicked row the only selected one: every row is unchecked first, then the
        /// argument is checked only if it is a ShareSettingInfo, so any other argument just clears
        /// the selection and leaves IsEnabled false.
        /// </summary>
        private void Check(object obj)
        {
            ShareSettingListModel.ShareSettingList.ForEach(x => { x.Check = false; });
            if(obj is ShareSettingInfo setting)
            {
                setting.Check = true;
            }

            ShareSettingListModel.IsEnabled = ShareSettingListModel.ShareSettingList.Any(x => x.Check);
        }

        #region 使用商户分享设置
        private void UserShareSetting()
        {
            // Returns early while any load or apply is running, since both LoadData and this
            // method raise ShowLoading.
            if (ShareSettingListModel.ShowLoading)
            {
                return;
            }

            ShareSettingListModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                // Check and the single-row auto-select in LoadData each leave at most one row
                // checked, so this picks the user's selection.
                var check = ShareSettingListModel.ShareSettingList.FirstOrDefault(x => x.Check);
                var result = dataService.ShareSettingDetail(check.Id);
                ShareSettingListModel.ShowLoading = false;
                if (result.Code == CodeType.Success)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string message = $"【{check.Id}】" + Lang.tip_suc_set_the_application_log_in_again;
                        // The apply steps run in this dialog's callback, so nothing is written
                        // until the user responds to the confirmation.
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg=" + message+ "&saveerror=1&isshowcancelbtn=1&oktext=" + Lang.bt_ok), res =>
                        {
                            try
                            {
                                // The steps are ordered: the detail is saved as the local settings
                                // file, then the restart flag and practice mode are set, devices
                                // are closed, and finally the re-login event is published with
                                // user id and password joined by "#`"; if any step throws, the
                                // rest are skipped.
                                SettingHelper.WriteJsonFile(Newtonsoft.Json.JsonConvert.SerializeObject(result.Data));
                                GlobalClass.IsReStart = true;

                                //重置收银台为正式模式
                                Controls.Tools.ResoucesHelper.SetPracticeVal("False");

                                //关闭全部设备
                                containerExtension.Resolve<DeviceHelper>().CloseAllDevice();

                                //重新登录
                                eventAggregator.GetEvent<Core.Events.ResetEvent>().Publish(GlobalClass.UserId + "#`" + GlobalClass.Password);
                            }
                            catch (Exception ex)
                            {
                                // Any failure while applying is shown to the user here; the dialog
                                // still closes even if the apply steps did not all finish.
                                GC.Collect();
                                dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg=" + ex.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Lang.bt_ok));
                            }
                        });

                        //弹窗关闭后，关闭分享设置弹窗
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=close")));
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => {
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg=" + result.Message + "&alignment=center&saveerror=1&isshowcancelbtn=1&oktext=" + Lang.bt_ok));
                    });
                }
            }).ContinueWith(t => {
                ShareSettingListModel.ShowLoading = false;
            });
        }
        #endregion

        public string Title => Lang.label_use_a_setting;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Always returns true, so the dialog can be closed at any time, even while a load or apply
        /// is still running.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            return;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            return;
        }
    }
}
