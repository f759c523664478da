/*
 * View model for a batch-selection dialog. It loads the full batch list on a background task and
 * keeps it in BatchSouceList. It then shows one page of PageSize items at a time in BatchList.
 * Arrow-key commands move BatchListIndex around a page laid out as two rows of two, and turn pages
 * through the view's pagination control at the edges. Starting an inventory opens a detail dialog,
 * and when that dialog closes this one closes too, passing on the detail dialog's result.
 */
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.CashierModule.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class BatchInventorySelectViewModel : BaseViewModel, IDialogAware
    {
        public string Title => "批次盘点/批次选择";

        /// <summary>
        /// Raised with null by CloseMethod and with the detail dialog's result by
        /// DetailDialog_ConfirmCall.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #region Property
        private bool _isLoadingShow;
        /// <summary>
        /// 显示标识
        /// </summary>
        public bool IsLoadingShow
        {
            get { return _isLoadingShow; }
            set
            {
                _isLoadingShow = value;
                OnPropertyChanged("IsLoadingShow");
            }
        }

        private bool _isTipShow;
        /// <summary>
        /// 是否显示提示信息
        /// </summary>
        public bool IsTipShow
        {
            get { return _isTipShow; }
            set
            {
                _isTipShow = value;
                OnPropertyChanged("IsTipShow");
            }
        }

        /// <summary>
        /// Starts as the no-data text; LoadMethod replaces it with the server's message when
        /// loading fails.
        /// </summary>
        private string _tipText = Lang.tip_no_data_available;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string TipText
        {
            get { return _tipText; }
            set
            {
                _tipText = value;
                OnPropertyChanged("TipText");
            }
        }

        /// <summary>
        /// Set only through SelectItemCmd; nothing here reads it back.
        /// </summary>
        private BatchListModel _batchListItem = new BatchListModel();
        public BatchListModel BatchListItem
        {
            get { return _batchListItem; }
            set {
                _batchListItem = value;
                OnPropertyChanged("BatchListItem");
            }
        }

        /// <summary>
        /// Position within the current page (BatchList), not within BatchSouceList; every load or
        /// page change resets it to 0.
        /// </summary>
        private int _batchListIndex;
        public int BatchListIndex
        {
            get { return _batchListIndex; }
            set { _batchListIndex = value;
                OnPropertyChanged("BatchListIndex");
            }
        }

        private int _currentPage = 1;
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        /// <summary>
        /// Computed in LoadMethod by rounding up; an empty source list gives 0.
        /// </summary>
        private int _totalPage = 1;
        /// <summary>
        /// 合计页
        /// </summary>
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }

        //显示数量
        private int _pageSize = 4;
        /// <summary>
        /// Keyboard navigation hard-codes indices 0 to 3 and steps of 2, which fits this default of
        /// four items per page in two columns.
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }
        private ObservableCollection<BatchListModel> _batchList;
        /// <summary>
        /// 批次列表
        /// </summary>
        public ObservableCollection<BatchListModel> BatchList
        {
            get { return _batchList; }
            set
            {
                _batchList = value;
                OnPropertyChanged("BatchList");
            }
        }
        #endregion

        #region Constructor
        public IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Holds every batch returned by the server; BatchList holds only the slice for the current
        /// page.
        /// </summary>
        public List<BatchListModel> BatchSouceList = new List<BatchListModel>();
        public BatchInventorySelectViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }
        #endregion

        #region ICommand
        /// <summary>
        /// Stored by LoadMethod; UpDownLeftRightItemMethod uses its pagination control, so a load
        /// must come before any navigation.
        /// </summary>
        private BatchInventorySelectView CurrentView;
        private void LoadMethod(BatchInventorySelectView obj)
        {
            CurrentView = obj;

            // Empties both lists first, so a failed request leaves nothing from a previous load on
            // screen.
            BatchSouceList?.Clear();
            BatchList?.Clear();
            IsLoadingShow = true;
            // The service call runs off the UI thread; results are applied through the dispatcher
            // because the properties it sets are bound.
            Task.Factory.StartNew(() => {
                //获取批次列表
                var result = dataService.Inventory_GetBatchList(GlobalClass.User.Token);
                System.Windows.Application.Current.Dispatcher.Invoke(() => {
                    IsLoadingShow = false;
                    if (result?.Code == CodeType.Success)
                    {
                        // A successful response with null Data is treated as an empty list.
                        BatchSouceList = result?.Data ?? new List<BatchListModel>();
                    }
                    else
                    {
                        // Uses the server's message if there is one, otherwise the default no-data
                        // text.
                        TipText = string.IsNullOrEmpty(result?.Message) ? Lang.tip_no_data_available : result?.Message;
                        IsTipShow = true;
                    }

                    //重置分页
                    CurrentPage = 1;
                    // Ceiling division, e.g. 9 batches with PageSize 4 gives (9 + 3) / 4 = 3
                    // pages.
                    TotalPage = (BatchSouceList.Count + PageSize - 1) / PageSize;
                    // Page 1 skips 0 items and takes at most PageSize.
                    BatchList = new ObservableCollection<BatchListModel>(BatchSouceList?.Skip((CurrentPage - 1) * PageSize).Take(PageSize));
                    BatchListIndex = 0;
                    // The tip shows whenever the first page is empty, whether the request
                    // succeeded or failed.
                    if (BatchList?.Count > 0)
                    {
                        IsTipShow = false;
                    }
                    else
                    {
                        IsTipShow = true;
                    }
                }); }
            );
        }
        /// <summary>
        /// Closes with a null result, unlike the close that follows a finished detail dialog.
        /// </summary>
        private void CloseMethod() {
            RequestClose?.Invoke(null);
        }
        /// <summary>
        /// obj.Info is a 1-based page number; e.g. page 3 with PageSize 4 skips 8 items and takes
        /// up to 4.
        /// </summary>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            BatchList = new ObservableCollection<BatchListModel>(BatchSouceList?.Skip((obj.Info - 1) * PageSize).Take(PageSize));
            BatchListIndex = 0;
        }

        /// <summary>
        /// Up and down move by 2 (one row), left and right by 1 within a row; at an edge with no
        /// target the pager turns the page if one exists in that direction. Example: at index 1,
        /// "up" gives -1, so it goes to the previous page if PageIndex &gt; 1. At index 0, "right"
        /// moves to 1 only when the page holds at least two items. Unrecognised strings do nothing.
        /// </summary>
        private void UpDownLeftRightItemMethod(string operate)
        {
            var count = BatchList.Count;
            switch (operate)
            {
                case "up": //Up
                    if (BatchListIndex - 2 >= 0)
                    {
                        BatchListIndex = BatchListIndex - 2;
                    }
                    else if (BatchListIndex == 0 || BatchListIndex == 1)
                    {
                        if (CurrentView.pagination.PageIndex > 1)
                        {
                            CurrentView.pagination.LeftBtn_Click(null, null);
                        }
                    }
                    break;
                case "down": //Down
                    // The target must exist on this page; e.g. index 1 with 3 items gives 3 > 2,
                    // and since 1 is not in the bottom row nothing happens.
                    if (BatchListIndex + 2 <= count - 1)
                    {
                        BatchListIndex = BatchListIndex + 2;
                    }
                    else if (BatchListIndex == 2 || BatchListIndex == 3)
                    {
                        if (CurrentView.pagination.PageIndex < TotalPage)
                        {
                            CurrentView.pagination.RightBtn_Click(null, null);
                        }
                    }
                    break;
                case "left": //Left
                    // Only moves from the right column (1 or 3) to the left one; from 0 or 2 the
                    // result is -1 or 1, so the else branch turns back a page.
                    if (BatchListIndex - 1 == 0 || BatchListIndex - 1 == 2)
                    {
                        if (BatchListIndex - 1 <= count - 1)
                        {
                            BatchListIndex = BatchListIndex - 1;
                        }
                    }
                    else
                    {
                        //当前页码处于最左边上下页交换
                        if (BatchListIndex == 0 || BatchListIndex == 2)
                        {
                            if (CurrentView.pagination.PageIndex > 1)
                            {
                                CurrentView.pagination.LeftBtn_Click(null, null);
                            }
                        }
                    }
                    break;
                case "right": //Right
                    // Only moves from the left column (0 or 2); e.g. index 2 on a page of 3 items
                    // would target 3, which is past the end, so it stays.
                    if (BatchListIndex + 1 == 1 || BatchListIndex + 1 == 3)
                    {
                        if (BatchListIndex + 1 <= count - 1)
                        {
                            BatchListIndex = BatchListIndex + 1;
                        }
                    }
                    else
                    {
                        //当前页码处于最右边上下页交换
                        if (BatchListIndex == 1 || BatchListIndex == 3)
                        {
                            if (CurrentView.pagination.PageIndex < TotalPage)
                            {
                                CurrentView.pagination.RightBtn_Click(null, null);
                            }
                        }
                    }
                    break;
            }
        }
        private void SelectItemMethod(BatchListModel obj)
        {
            BatchListItem = obj;
        }
        /// <summary>
        /// Runs the start request synchronously on the calling thread; an empty batch number does
        /// nothing.
        /// </summary>
        private void StartInventoryMethod(string barch_no)
        {
            if (string.IsNullOrEmpty(barch_no))
                return;
            var result = dataService.Inventory_Start(GlobalClass.User.Token, barch_no);
            if (result != null && result.Code == CodeType.Success)//成功
            {
                var viewName = "";
                // The global UI flag chooses which detail view is opened; both receive the new
                // order number as the "orderno" parameter.
                if (GlobalClass.IsNewUI)
                {
                    viewName = typeof(V2BatchInventoryDetailView).Name;
                }
                else
                {
                    viewName = typeof(BatchInventoryDetailView).Name;
                }

                // When the detail dialog closes, DetailDialog_ConfirmCall closes this dialog too and
                // passes on the detail dialog's result.
                dialogService.ShowDialog(viewName, new DialogParameters($"orderno={result.Data.order_no}"), DetailDialog_ConfirmCall);
            }
            else
            {
                // Falls back to the timeout text when the response or its message is missing, and
                // shows it in a non-modal warning dialog.
                string message = (string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result?.Message);
                dialogService.Show("InfoDialog",
                    new DialogParameters($"icontype={IconTypes.warn}&message={message}"), null);
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// The Lazy is created inside the getter, so each read of this and the other command
        /// properties builds a new command.
        /// </summary>
        public DelegateCommand<BatchInventorySelectView> LoadCommand => new Lazy<DelegateCommand<BatchInventorySelectView>>(() =>
            new DelegateCommand<BatchInventorySelectView>(LoadMethod)).Value;
        public DelegateCommand CloseCommand => new Lazy<DelegateCommand>(() =>
            new DelegateCommand(CloseMethod)).Value;
        public DelegateCommand<string> StartInventoryCmd => new Lazy<DelegateCommand<string>>(() =>
            new DelegateCommand<string>(StartInventoryMethod)).Value;
        public DelegateCommand<string> UpDownLeftRightItemCmd => new Lazy<DelegateCommand<string>>(() =>
            new DelegateCommand<string>(UpDownLeftRightItemMethod)).Value;
        public DelegateCommand<BatchListModel> SelectItemCmd => new Lazy<DelegateCommand<BatchListModel>>(() =>
            new DelegateCommand<BatchListModel>(SelectItemMethod)).Value;

        //page
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
           new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod)).Value;
        #endregion

        #region BaseMethod
        /// <summary>
        /// The dialog can always be closed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Incoming dialog parameters are ignored; all data comes from LoadCommand.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        /// <summary>
        /// Callback for the detail dialog opened in StartInventoryMethod; forwards its result as
        /// this dialog's result.
        /// </summary>
        private void DetailDialog_ConfirmCall(IDialogResult dr)
        {
            RequestClose?.Invoke(dr);
        }
        #endregion
    }
}
