/*
 * Shows the order sync upload list in one of three tabs, paged on the client side. RequestData
 * fetches the list for a tab code and computes percentages for the in-progress tab. It keeps the
 * full list in Old_UpdateList and shows pages of PageShowCount rows through UpdateList. An event
 * subscribed in the constructor pushes progress into the visible rows, and CloseMethod removes
 * that subscription. OnDialogOpened stores openType before LoadCmd uses it to choose the first
 * tab.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs.OrderInquiry;
using K.CashierModule.Views.Dialogs.OrderInquiry;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    public class OrderUploadDialogViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        IDataService dataService;
        /// <summary>
        /// Maps each subscribed event to its token so that CloseMethod can unsubscribe it.
        /// </summary>
        Dictionary<EventBase, SubscriptionToken> eventDic;
        public OrderUploadDialog View;
        private string _currentCheck;
        private string _tipText = K.Controls.Properties.Lang.tip_no_data_available;
        private int _totalPage = 1;
        /// <summary>
        /// Each page shows 7 rows. This value drives both slicing and the page count.
        /// </summary>
        private int _pageShowCount = 7;
        private bool _isSyncIng = true;
        private bool _isTipShow;
        private int _currentPage;
        private Visibility _pageVis;
        private bool _isSyncError;
        private bool _isSyncSucces;
        private List<OrderQueryUploadModel> _old_UpdateList;
        private ObservableCollection<OrderQueryUploadModel> _updateList;

        #endregion
        #region 属性
        public string Title
        {
            get
            {
                return K.Controls.Properties.Lang.label_sync_upload_list;
            }
        }
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// CurrentCheck raises no change notification. It only records which tab code the loaded
        /// data belongs to.
        /// </summary>
        public string CurrentCheck
        {
            get { return _currentCheck; }
            set { _currentCheck = value; }
        }


        public bool IsTipShow
        {
            get { return _isTipShow; }
            set
            {
                _isTipShow = value;
                OnPropertyChanged(nameof(IsTipShow));
            }
        }
        public string TipText
        {
            get
            {
                return _tipText;
            }
            set
            {
                _tipText = value;
                OnPropertyChanged(nameof(TipText));
            }
        }
        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                // The value is clamped to the range 1..TotalPage. For example, with 3 pages,
                // setting 0 gives 1 and setting 4 gives 3. Paging past either end therefore stays
                // in range.
                if (_currentPage <= 1)
                {
                    _currentPage = 1;
                }
                else if (_currentPage > TotalPage)
                {
                    _currentPage = TotalPage;
                }
                OnPropertyChanged(nameof(CurrentPage));
            }
        }
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged(nameof(TotalPage));
                // The pager shows only when there is more than one page.
                if (_totalPage > 1)
                {
                    PageVis = Visibility.Visible;
                }
                else
                {
                    PageVis = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 每页显示数据长度
        /// </summary>
        public int PageShowCount
        {
            get { return _pageShowCount; }
            set { _pageShowCount = value; }
        }
        public Visibility PageVis
        {
            get
            {
                return _pageVis;
            }
            set
            {
                _pageVis = value;
                OnPropertyChanged(nameof(PageVis));
            }
        }
        public bool IsSyncIng
        {
            get
            {
                return _isSyncIng;
            }
            set
            {
                _isSyncIng = value;
                OnPropertyChanged(nameof(IsSyncIng));
            }
        }

        public bool IsSyncError
        {
            get
            {
                return _isSyncError;
            }
            set
            {
                _isSyncError = value;
                OnPropertyChanged(nameof(IsSyncError));
            }
        }
        public bool IsSyncSucces
        {
            get
            {
                return _isSyncSucces;
            }
            set
            {
                _isSyncSucces = value;
                OnPropertyChanged(nameof(IsSyncSucces));
            }
        }

        /// <summary>
        /// 全部数据
        /// </summary>
        public List<OrderQueryUploadModel> Old_UpdateList
        {
            get { return _old_UpdateList; }
            set
            {
                _old_UpdateList = value;
            }
        }
        /// <summary>
        /// 分页数据
        /// </summary>
        public ObservableCollection<OrderQueryUploadModel> UpdateList
        {
            get { return _updateList; }
            set
            {
                _updateList = value;
                OnPropertyChanged(nameof(UpdateList));
            }
        }

        #endregion
        #region 命令
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand LoadCmd { get; set; }
        /// <summary>
        /// 退出命令
        /// </summary>
        public DelegateCommand CloseCmd{ get; set; }
        /// <summary>
        /// 翻页命令
        /// </summary>
        public DelegateCommand<string> PageChangeCmd{ get; set; }
        /// <summary>
        /// 切换状态命令
        /// </summary>
        public DelegateCommand<string> ChangeStatusCmd { get; set; }
        #endregion

        public OrderUploadDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            eventDic = new Dictionary<EventBase, SubscriptionToken>();
            // The handler runs for every RefreshOrderQueryEvent until CloseMethod removes it.
            var c = eventAggregator.GetEvent<RefreshOrderQueryEvent>().Subscribe(x =>
            {
                RefreshData(x);
            });
            eventDic.Add(eventAggregator.GetEvent<RefreshOrderQueryEvent>(), c);

            LoadCmd = new DelegateCommand(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
            PageChangeCmd = new DelegateCommand<string>(PageChangeMethod);
            ChangeStatusCmd = new DelegateCommand<string>(ChangeStatusMethod);
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void LoadMethod()
        {
            // The opener's type picks the first tab: "1" (just started syncing) the in-progress
            // list, "0" (the sync record) the finished uploads.
            RequestData(openType == "0" ? "1" : "2");
        }

        /// <summary>
        /// 打开方式：0 同步记录，1 开始同步
        /// </summary>
        private string openType;
        /// <summary>
        /// 退出
        /// </summary>
        private void CloseMethod()
        {
            // Each stored token is released so that the event no longer refreshes this closed
            // dialog.
            if (eventDic != null)
            {
                foreach (var eve in eventDic.Keys)
                {
                    eve.Unsubscribe(eventDic[eve]);
                }
            }
            RequestClose?.Invoke(null);
        }
        /// <summary>
        /// 翻页
        /// </summary>
        /// <param name="obj"></param>
        private void PageChangeMethod(string obj)
        {
            // Any value other than "up" moves forward. The CurrentPage setter clamps the result.
            if (obj== "up")
            {
                CurrentPage -= 1;
            }
            else
            {
                CurrentPage += 1;
            }
            if (Old_UpdateList?.Count > 0)
            {
                // Rows are sliced again from the full list. For example, page 3 with 15 rows skips
                // 14 and takes 1.
                UpdateList = new ObservableCollection<OrderQueryUploadModel>(Old_UpdateList.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList());
            }
        }
        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="obj"></param>
        public void ChangeStatusMethod(string obj)
        {
            RequestData(obj);    
        }
        
        /// <summary>
        /// 请求数据
        /// </summary>
        /// <param name="type"></param>
        private void RequestData(string type)
        {
            // Code "2" raises IsSyncIng, "0" raises IsSyncError and "1" raises IsSyncSucces. The
            // other flags are not reset here, and unknown codes still fetch data.
            switch (type)
            {
                case "2":
                    CurrentCheck = "2";
                    IsSyncIng = true;
                    break;
                case "0":
                    CurrentCheck = "0";
                    IsSyncError = true;
                    break;
                case "1":
                    CurrentCheck = "1";
                    IsSyncSucces = true;
                    break;
                default:
                    break;
            }
            // View is dereferenced here, so it must be set before the first load.
            View.ShowReason();

            // Both lists are cleared first. A failed request therefore leaves the tab empty and
            // shows the tip instead of stale rows.
            Old_UpdateList?.Clear();
            UpdateList?.Clear();
            var result = dataService.GetSyncList(GlobalClass.User.Token, type);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                // Mapster maps the response rows into the model list.
                Old_UpdateList = result?.Data.list.Adapt<List<OrderQueryUploadModel>>(); 
                if (!string.IsNullOrEmpty(CurrentCheck) && CurrentCheck == "2")
                {
                    for (int i = 0; i < Old_UpdateList?.Count; i++)
                    {
                        // Empty count or total is treated as 0.
                        double count = string.IsNullOrEmpty(Old_UpdateList[i].count) ? 0 : Convert.ToDouble(Old_UpdateList[i].count);
                        double total_num = string.IsNullOrEmpty(Old_UpdateList[i].total_num) ? 0 : Convert.ToDouble(Old_UpdateList[i].total_num);
                        if (total_num == 0)
                        {
                            Old_UpdateList[i].percent = "0";
                        }
                        else
                        {
                            // The percent is count/total*100 rounded to a whole number. Math.Round
                            // rounds halves to even, so 3 of 8 (37.5) gives "38" and 1 of 8 (12.5)
                            // gives "12". A zero total gives "0" to avoid dividing by zero.
                            Old_UpdateList[i].percent = Math.Round(count / total_num * 100).ToString();
                        }
                    }
                }
            }
            // CurrentPage is set while TotalPage is still the old value. Because 1 is the lower
            // clamp, it stays 1 either way.
            CurrentPage = 1;
            TotalPage = 1;
            if (Old_UpdateList?.Count > 0)
            {
                IsTipShow = false;
                UpdateList = new ObservableCollection<OrderQueryUploadModel>(Old_UpdateList.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList());
                // This is ceiling division. For example, (15 + 7 - 1) / 7 = 3 pages.
                TotalPage = (Old_UpdateList.Count + PageShowCount - 1) / PageShowCount;
            }
            else
            {
                // The server message is shown when there is one. Otherwise the standard no-data
                // text is shown.
                TipText = string.IsNullOrEmpty(result?.Message) ? K.Controls.Properties.Lang.tip_no_data_available : result.Message; 
                IsTipShow = true;
            }
        }
        
        /// <summary>
        /// 刷新进度
        /// </summary>
        /// <param name="obj"></param>
        private void RefreshData(object obj)
        {
            // The payload is read as JSON from its ToString() and must include Finished, Total and
            // Status.
            var resultData = JsonConvert.DeserializeObject<QrderQuerySocketModel>(obj.ToString());
            if (resultData != null)
            {
                // Progress applies only while the loaded list is the code "2" tab.
                if (CurrentCheck == "2")
                {
                    for (int i = 0; i < UpdateList?.Count; i++)
                    {
                        // Every visible row gets the same Finished and Total values, and its
                        // percent is computed as in RequestData.
                        UpdateList[i].count = resultData.Finished.ToString();
                        UpdateList[i].total_num = resultData.Total.ToString();
                        double count = string.IsNullOrEmpty(UpdateList[i].count) ? 0 : Convert.ToDouble(UpdateList[i].count);
                        double total_num = string.IsNullOrEmpty(UpdateList[i].total_num) ? 0 : Convert.ToDouble(UpdateList[i].total_num);
                        if (total_num == 0)
                        {
                            UpdateList[i].percent = "0";
                        }
                        else
                        {
                            UpdateList[i].percent = Math.Round(count / total_num * 100).ToString();
                        }
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Any Status other than 2 empties the visible rows and shows the no-data
                        // tip. This is done on the UI thread because the collection is bound.
                        if (resultData.Status != 2)
                        {
                            UpdateList?.Clear();
                            TipText = K.Controls.Properties.Lang.tip_no_data_available;
                            IsTipShow = true;
                        }
                    });
                }
            }
        }
        #region 接口
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The "type" parameter is stored here, when the dialog opens, for LoadMethod to use
            // later.
            openType = parameters?.GetValue<string>("type");
        }
        #endregion
    }
}
