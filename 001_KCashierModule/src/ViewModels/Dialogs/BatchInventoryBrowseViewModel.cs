/*
 * Lists inventory batches for a chosen day range in two tabs, drafts (status 1) and completed
 * (status 2), and lets the user open, start or reprint them. Each Request_ method fetches the
 * whole list for one status into a source list and builds an observable slice of the first page.
 * PageUpdatedMethod re-slices when the pager moves, and UpDownLeftRightItemMethod moves the
 * selection over a two-by-two grid of at most four items. Start and add actions open detail
 * dialogs whose "result" string goes to InventoryDetailOver, which decides what to refetch.
 * LoadMethod must run first, because it stores the view whose pagination control the navigation
 * and reprint code read.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class BatchInventoryBrowseViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Sent to the server as its integer value, so Today is 0, Yesterday 1, Sevendays 2 and
        /// Thirtydays 3; DayCheckMethod expects its string parameter to hold one of these numbers.
        /// </summary>
        public enum DayEnum
        {
            Today,
            Yesterday,
            Sevendays,
            Thirtydays
        }
        /// <summary>
        /// Sent as the status argument of Inventory_GetList: "1" fetches drafts and "2" fetches
        /// completed batches.
        /// </summary>
        private enum StatusEnum
        {
            Draft=1,
            Complete=2
        }
        #region 属性
        public string Title => "批次盘点";

        public IDataService dataService;
        public IDialogService dialogService;

        /// <summary>
        /// The day range every refresh uses; LoadMethod, DayCheckMethod and InventoryDetailOver set
        /// it, and SelectedMethod reads it.
        /// </summary>
        public DayEnum CurrentDays;
        /// <summary>
        /// Set by LoadMethod; UpDownLeftRightItemMethod and the "99" reprint branch read its
        /// pagination control, so they need the load command to have run first.
        /// </summary>
        private BatchInventoryBrowseView CurrentView;

        public event Action<IDialogResult> RequestClose;

        private bool _isTodayCheck = true;
        public bool IsTodayCheck
        {
            get => _isTodayCheck;
            set
            {
                _isTodayCheck = value;
                OnPropertyChanged(nameof(IsTodayCheck));
            }
        }

        private bool _isCheckDraft;
        public bool IsCheckDraft
        {
            get => _isCheckDraft;
            set
            {
                _isCheckDraft = value;
                OnPropertyChanged(nameof(IsCheckDraft));
            }
        }

        private bool _isCheckComplete;
        public bool IsCheckComplete
        {
            get => _isCheckComplete;
            set
            {
                _isCheckComplete = value;
                OnPropertyChanged(nameof(IsCheckComplete));
            }
        }

        /// <summary>
        /// Overwritten with sub_count by whichever list was fetched last, and becomes null when a
        /// successful response carries no Data.
        /// </summary>
        private string _failureCount = "0";
        public string FailureCount
        {
            get => _failureCount;
            set
            {
                _failureCount = value;
                OnPropertyChanged(nameof(FailureCount));
            }
        }

        /// <summary>
        /// Turned on when a fetch fails or the current page slice is empty, and off only when a
        /// fetch leaves a non-empty slice.
        /// </summary>
        private bool _isTipShow;
        public bool IsTipShow
        {
            get => _isTipShow;
            set
            {
                _isTipShow = value;
                OnPropertyChanged(nameof(IsTipShow));
            }
        }

        private string _tipText = Lang.tip_no_data_available;
        public string TipText
        {
            get => _tipText;
            set
            {
                _tipText = value;
                OnPropertyChanged(nameof(TipText));
            }
        }

        /// <summary>
        /// Position within the current page slice, not within the whole source list; each fetch and
        /// each page change resets it to 0.
        /// </summary>
        private int _draftListIndex;
        public int DraftListIndex
        {
            get => _draftListIndex;
            set
            {
                _draftListIndex = value;
                OnPropertyChanged(nameof(DraftListIndex));
            }
        }

        private InventoryInfoModel _draftSelectItem;
        public InventoryInfoModel DraftSelectItem
        {
            get => _draftSelectItem;
            set
            {
                _draftSelectItem = value;
                OnPropertyChanged(nameof(DraftSelectItem));
            }
        }

        private int _completeListIndex;
        public int CompleteListIndex
        {
            get => _completeListIndex;
            set
            {
                _completeListIndex = value;
                OnPropertyChanged(nameof(CompleteListIndex));
            }
        }

        private InventoryInfoModel _completeSelectItem;
        public InventoryInfoModel CompleteSelectItem
        {
            get => _completeSelectItem;
            set
            {
                _completeSelectItem = value;
                OnPropertyChanged(nameof(CompleteSelectItem));
            }
        }

        private Visibility _loadingVis = Visibility.Collapsed;
        public Visibility LoadingVis
        {
            get => _loadingVis;
            set
            {
                _loadingVis = value;
                OnPropertyChanged(nameof(LoadingVis));
            }
        }

        private int _currentPage = 1;
        public int CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        private int _totalPage = 1;
        public int TotalPage
        {
            get => _totalPage;
            set
            {
                _totalPage = value;
                OnPropertyChanged(nameof(TotalPage));
            }
        }

        /// <summary>
        /// UpDownLeftRightItemMethod assumes positions 0 to 3 in two columns (0 1 on top, 2 3
        /// below), so its moves only line up with a page size of 4.
        /// </summary>
        private int _pageSize = 4;
        public int PageSize
        {
            get => _pageSize;
            set
            {
                _pageSize = value;
                OnPropertyChanged(nameof(PageSize));
            }
        }
        /// <summary>
        /// Hold the full fetched results; DraftList and CompleteList hold only one page of them.
        /// Page p holds items (p-1)*PageSize up to p*PageSize-1.
        /// </summary>
        public List<InventoryInfoModel> DraftSouceList = new List<InventoryInfoModel>();
        public List<InventoryInfoModel> CompleteSouceList = new List<InventoryInfoModel>();
        private ObservableCollection<InventoryInfoModel> _draftList;
        public ObservableCollection<InventoryInfoModel> DraftList
        {
            get => _draftList;
            set
            {
                _draftList = value;
                OnPropertyChanged(nameof(DraftList));
            }
        }

        private ObservableCollection<InventoryInfoModel> _completeList;
        public ObservableCollection<InventoryInfoModel> CompleteList
        {
            get => _completeList;
            set
            {
                _completeList = value;
                OnPropertyChanged(nameof(CompleteList));
            }
        }

        #endregion
        #region 命令
        /// <summary>
        /// Each read of one of these properties builds a new DelegateCommand around the same
        /// handler method.
        /// </summary>
        public DelegateCommand<BatchInventoryBrowseView> LoadCommand => new Lazy<DelegateCommand<BatchInventoryBrowseView>>(() => { return new DelegateCommand<BatchInventoryBrowseView>(LoadMethod); }).Value;

        public DelegateCommand CloseCommand => new Lazy<DelegateCommand>(() => { return new DelegateCommand(CloseMethod); }).Value;

        public DelegateCommand SelectedCommand => new Lazy<DelegateCommand>(() => { return new DelegateCommand(SelectedMethod); }).Value;

        public DelegateCommand AddInventoryCmd => new Lazy<DelegateCommand>(() => { return new DelegateCommand(AddInventoryMethod); }).Value;

        public DelegateCommand<string> UpDownLeftRightItemCmd => new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(UpDownLeftRightItemMethod); }).Value;

        public DelegateCommand<string> DayCheckCmd => new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(DayCheckMethod); }).Value;

        public DelegateCommand<string> BtnOperationCmd => new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(BtnOperationMethod); }).Value;

        public DelegateCommand<InventoryInfoModel> SelectDraftItemCmd => new Lazy<DelegateCommand<InventoryInfoModel>>(() => { return new DelegateCommand<InventoryInfoModel>(SelectDraftItemMethod); }).Value;

        public DelegateCommand<InventoryInfoModel> SelectCompleteItemCmd => new Lazy<DelegateCommand<InventoryInfoModel>>(() => { return new DelegateCommand<InventoryInfoModel>(SelectCompleteItemMethod); }).Value;

        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => { return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod); }).Value;
        #endregion
        #region Construction
        /// <summary>
        /// Both services are resolved once here and used by every fetch and dialog call below.
        /// </summary>
        public BatchInventoryBrowseViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }
        #endregion
        #region 接口方法 
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Parameters are ignored; data is loaded when the view fires LoadCommand and passes itself
        /// in.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        #endregion

        #region 命令方法
        /// <summary>
        /// Opens on today's drafts. If the first draft page is empty it checks the completed tab
        /// and fetches completed batches. If that page is empty too, the draft flag is set again so
        /// the draft tab is the one shown.
        /// </summary>
        private void LoadMethod(BatchInventoryBrowseView obj)
        {
            CurrentView = obj;
            CurrentDays = DayEnum.Today;
            GlobalClass.CurPageBusiness = BusinessType.Inventory;
            IsCheckDraft = true;
            Request_DraftList(DayEnum.Today);
            if (DraftList?.Count == 0)
            {
                IsCheckComplete = true;
                Request_CompleteList(DayEnum.Today);
                if (CompleteList?.Count == 0)
                {
                    IsCheckDraft = true;
                }
            }
        }
        /// <summary>
        /// Index layout per page is 0 1 / 2 3. A move that stays on the page writes the new index.
        /// A move off an edge presses the pager's previous or next button when such a page exists;
        /// otherwise nothing changes. Example: down from 0 on a page of 2 items fails the index+2
        /// &lt;= 1 test, and because 0 is not a bottom-row position the page does not change
        /// either.
        /// </summary>
        private void UpDownLeftRightItemMethod(string operate)
        {
            int index, maxCount;
            if (IsCheckDraft)
            {
                index = DraftListIndex;
                maxCount = DraftList.Count;// 当前列表的条数
            }
            else
            {
                index = CompleteListIndex;
                maxCount = CompleteList.Count;// 当前列表的条数
            }
            // Stays true when the selection leaves the page or cannot move, so the stored index is
            // written only for moves inside the page.
            var IsExitBll = true;
            switch (operate)
            {
                case "up":
                    // Example: from 3, 3-2=1 moves to the top-right item; from 0 or 1 the only
                    // option is the previous page.
                    if(index - 2 >= 0)
                    {
                        index = index - 2;
                        IsExitBll = false;
                    }
                    else
                    {
                        if (index == 0 || index == 1)
                        {
                            if (CurrentView.pagination.PageIndex > 1)
                            {
                                CurrentView.pagination.LeftBtn_Click(null, null);
                            }
                        }
                    }
                    break;
                case "down":
                    // Needs the target to exist on this page: from 1 on a page of 3 items, 1+2=3 >
                    // 2, so the selection stays, and because 1 is a top-row position the pager is
                    // not pressed.
                    if(index + 2 <= maxCount - 1)
                    {
                        index = index + 2;
                        IsExitBll = false;
                    }
                    else
                    {
                        // Uses TotalPage, which holds the page count of whichever list was fetched
                        // last.
                        if((index == 2 || index == 3) && CurrentView.pagination.PageIndex<TotalPage)
                        {
                            CurrentView.pagination.RightBtn_Click(null, null);
                        }
                    }
                    break;
                case "left":
                    // Only 1→0 and 3→2 count as moves within the page; from 0 or 2 the left key
                    // means previous page.
                    if ((index - 1 == 0 || index - 1 == 2) && index - 1 <= maxCount - 1)
                    {
                        index = index - 1;
                        IsExitBll = false;
                    }
                    else
                    {
                        if ((index == 0 || index == 2) && CurrentView.pagination.PageIndex > 1)
                        {
                            CurrentView.pagination.LeftBtn_Click(null, null);
                        }       
                    }
                    break;
                case "right":
                    // Only 0→1 and 2→3 count as moves within the page, and only if that item is on
                    // the page; from 1 or 3 the right key means next page.
                    if ((index + 1 == 1 || index + 1 == 3) && index + 1 <= maxCount - 1)
                    {
                        index = index + 1;
                        IsExitBll = false;
                    }
                    else
                    {
                        if( (index == 1 || index == 3) && CurrentView.pagination.PageIndex < TotalPage)
                        {
                            CurrentView.pagination.RightBtn_Click(null, null);
                        }
                    }
                    break;
            }
            if (!IsExitBll)
            {
                if (IsCheckDraft)
                {
                    DraftListIndex = index;
                }
                else
                {
                    CompleteListIndex = index;
                }
            }
        }
        /// <summary>
        /// obj.Info is the new 1-based page number. Example: Info 3 with PageSize 4 skips 8 items
        /// and takes items 8 to 11. When the draft flag is set and drafts exist, only drafts are
        /// re-sliced; otherwise control falls through to the completed list. CurrentPage is not
        /// updated here.
        /// </summary>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            if(IsCheckDraft)
            {
                if(DraftSouceList?.Count>0)
                {
                    DraftList = new ObservableCollection<InventoryInfoModel>(DraftSouceList?.Skip((obj.Info - 1) * PageSize).Take(PageSize));
                    DraftListIndex = 0;
                    return;
                }
            }
            if (IsCheckComplete)
            {
                if (CompleteSouceList?.Count > 0)
                {
                    CompleteList= new ObservableCollection<InventoryInfoModel>(CompleteSouceList?.Skip((obj.Info - 1) * PageSize).Take(PageSize));
                    CompleteListIndex = 0;
                }
            }
        }
        private void SelectDraftItemMethod(InventoryInfoModel obj)
        {
            DraftSelectItem = obj;
        }
        private void SelectCompleteItemMethod(InventoryInfoModel obj)
        {
            CompleteSelectItem = obj;
        }
        /// <summary>
        /// 获取草稿批次盘点列表接口
        /// </summary>
        private void Request_DraftList(DayEnum dayEnum = DayEnum.Today)
        {
            // Clearing first means a failed request leaves an empty list, so the tip text shows
            // instead of stale rows.
            DraftSouceList?.Clear();
            DraftList?.Clear();
            var response = dataService.Inventory_GetList(GlobalClass.User.Token, ((int)StatusEnum.Draft).ToString(), ((int)dayEnum).ToString());
            if (response != null && response.Code == CodeType.Success)
            {
                FailureCount = response.Data?.sub_count;
                DraftSouceList = response.Data?.list ?? new List<InventoryInfoModel>();
            }
            else
            {
                // Falls back to the localized no-data text when the server gives no message.
                TipText = string.IsNullOrEmpty(response?.Message) ? Lang.tip_no_data_available : response?.Message;
                IsTipShow = true;
            }
            CurrentPage = 1;
            // Ceiling division: 9 items give (9+3)/4 = 3 pages, 8 give 2, and 0 items give 0.
            TotalPage = (DraftSouceList.Count + PageSize - 1) / PageSize;
            DraftList = new ObservableCollection<InventoryInfoModel>(DraftSouceList?.Skip((CurrentPage - 1) * PageSize).Take(PageSize));
            DraftListIndex = 0;
            // Shows the tip whenever the first page is empty, even after a successful response.
            if (DraftList?.Count <= 0)
            {
                IsTipShow = true;
            }
            else
            {
                IsTipShow = false;
            }
        }
        /// <summary>
        /// 获取完成批次盘点列表接口
        /// </summary>
        private void Request_CompleteList(DayEnum dayEnum = DayEnum.Today)
        {
            CompleteSouceList?.Clear();
            CompleteList?.Clear();
            // Same steps as Request_DraftList, with status 2 and the completed collections and
            // index.
            var response = dataService.Inventory_GetList(GlobalClass.User.Token, ((int)StatusEnum.Complete).ToString(), ((int)dayEnum).ToString());
            if (response != null && response.Code == CodeType.Success)
            {
                FailureCount = response.Data?.sub_count;
                CompleteSouceList = response.Data?.list ?? new List<InventoryInfoModel>();
            }
            else
            {
                TipText = string.IsNullOrEmpty(response?.Message) ? Lang.tip_no_data_available : response?.Message;
                IsTipShow = true;
            }
            CurrentPage = 1;
            TotalPage = (CompleteSouceList.Count + PageSize - 1) / PageSize;
            CompleteList = new ObservableCollection<InventoryInfoModel>(CompleteSouceList?.Skip((CurrentPage - 1) * PageSize).Take(PageSize));
            CompleteListIndex = 0;
            if (CompleteList?.Count <= 0)
            {
                IsTipShow = true;
            }
            else
            {
                IsTipShow = false;
            }
        }
        /// <summary>
        /// Refetches only the tab whose flag is set, with drafts first when both flags are true,
        /// using CurrentDays.
        /// </summary>
        public void SelectedMethod()
        {
            if (IsCheckDraft)
            {
                Request_DraftList(CurrentDays);
            }
            else if (IsCheckComplete)
            {
                Request_CompleteList(CurrentDays);
            }
        }
        private void DayCheckMethod(string obj)
        {
            // Convert.ToInt32 throws on a non-numeric parameter; a number outside 0 to 3 is cast
            // without error and sent as is.
            CurrentDays = (DayEnum)Convert.ToInt32(obj);
            SelectedMethod();
        }
        /// <summary>
        /// obj is the batch order number. The inventory is started on the server with an empty
        /// second argument. On success the detail dialog opens modally with that order number,
        /// choosing the new or classic view by GlobalClass.IsNewUI, and its "result" is handled
        /// when it closes. On failure an info dialog shows the server message with a fail icon.
        /// </summary>
        private void BtnOperationMethod(string obj)
        {
            var response = dataService.Inventory_Start(GlobalClass.User.Token, "", obj);
            if (response != null && response.Code == CodeType.Success)
            {
                string strDialogName = string.Empty;
                if (GlobalClass.IsNewUI)
                {
                    strDialogName=typeof(V2BatchInventoryDetailView).Name;
                }
                else
                {
                    strDialogName=typeof(BatchInventoryDetailView).Name;
                }
                dialogService.ShowDialog(strDialogName, new DialogParameters($"orderno={obj}"), dr =>
                {
                    var result = dr.Parameters.GetValue<string>("result");
                    InventoryDetailOver(result);
                });
            }
            else
            {
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, response?.Message)), null);
            }
        }
        /// <summary>
        /// Opens the batch selection dialog and sends its "result" through the same handling as the
        /// detail dialog.
        /// </summary>
        private void AddInventoryMethod()
        {
            dialogService.ShowDialog(typeof(BatchInventorySelectView).Name, dr =>
            {
                var result = dr.Parameters.GetValue<string>("result");
                InventoryDetailOver(result);
            });
        }
        /// <summary>
        /// "1" refreshes today's drafts. "2" refreshes both lists for today. "99" updates the print
        /// count after a reprint. Any other value, or a result that is not a string, changes
        /// nothing.
        /// </summary>
        private void InventoryDetailOver(object obj)
        {
            if (obj is string str)
            {
                if (str == "1")
                {
                    IsTodayCheck = true;
                    CurrentDays = DayEnum.Today;
                    // SelectedMethod tests the draft flag first, so setting it here makes that
                    // call refetch drafts.
                    IsCheckDraft = true;
                    SelectedMethod();
                }
                else if (str == "2")
                {
                    IsTodayCheck = true;
                    CurrentDays = DayEnum.Today;
                    IsCheckComplete = true;
                    //草稿和已完成列表都刷新处理
                    Request_DraftList(CurrentDays);
                    // Fetched last, so TotalPage, FailureCount and IsTipShow reflect the completed
                    // list after this branch.
                    Request_CompleteList(CurrentDays);
                }
                else if (str == "99")
                {
                    // 已完成打印成功
                    //先给对象+1 然后直接给已完成列表重新赋值
                    var cSource = CompleteSouceList.FirstOrDefault(P => P.order_no == CompleteSelectItem?.order_no);
                    if (cSource != null)
                    {
                        // Computed from the selected item's count: "2" becomes "3", and a null
                        // count becomes "1" because Convert.ToInt32 of a null string returns 0.
                        cSource.print_count = (Convert.ToInt32(CompleteSelectItem?.print_count) + 1).ToString();
                    }
                    // The completed list is rebuilt from the current page slice of the source
                    // list, so paging still applies after a print.
                    CompleteList = new ObservableCollection<InventoryInfoModel>(CompleteSouceList.Skip((CurrentView.pagination.PageIndex - 1) * PageSize).Take(PageSize));
                    // The order number is saved first because the selection is cleared on the next
                    // lines.
                    var selectOrderNo = CompleteSelectItem?.order_no;
                    // 清空重选最新数据
                    CompleteSelectItem= null;
                    CompleteSelectItem= CompleteList.FirstOrDefault(o => o.order_no == selectOrderNo);
                }
            }
        }

        /// <summary>
        /// Reads the highlighted draft row, whatever tab is checked, and shows its fail_msg in a
        /// tips dialog; rows with an empty message show nothing.
        /// </summary>
        public void ShowError()
        {
            if (DraftList?.Count > 0)
            {
                var item = DraftList[DraftListIndex];
                if (item != null)
                {
                    if (!string.IsNullOrEmpty(item?.fail_msg))
                    {
                        var msg = item?.fail_msg;
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_commit_fail}&EnterKeyText=Enter&message={msg}&text={Lang.bt_understand}"), null);
                    }
                }
            }
        }
        /// <summary>
        /// Undoes the business type that LoadMethod set, then closes with a null dialog result.
        /// </summary>
        private void CloseMethod()
        {
            GlobalClass.CurPageBusiness = BusinessType.None;
            RequestClose?.Invoke(null);
        }

        #endregion
    }
}
