/*
 * Shows a paged list of packing boxes for an item code and returns the chosen box number to the
 * opener. OnDialogOpened stores the code, LoadCmd fetches the full box list from
 * dataService.GetBoxList and computes the page count, and PageUpdatedCmd slices the held list into
 * the visible page. Selecting a box closes the dialog with its box_no under "boxno", while the
 * return command closes with an empty "boxno". Both use ButtonResult.Yes, so the opener can tell
 * them apart only by that value.
 */
using J.Core.Ioc;
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using System;
using System.Collections.ObjectModel;
using K.Service;
using K.Model.Responses;
using K.Core.Extensions;
using System.Linq;
using K.Controls.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PackingBoxViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        public string Title => Controls.Properties.Lang.label_box_selection;
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Full result of the last successful load; ShowBoxList holds only the current page of it.
        /// </summary>
        private ObservableCollection<BoxModel> BoxList;
        private string _itemCode;
        /// <summary>
        /// Nine boxes per page unless PageSize is changed; it drives both the page count and the
        /// slicing.
        /// </summary>
        private int _pageSize = 9;
        private int _curPage = 1;
        private int _totalPage = 1;
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                OnPropertyChanged(nameof(PageSize));
            }
        }
        public int CurPage
        {
            get { return _curPage; }
            set
            {
                _curPage = value;
                OnPropertyChanged(nameof(CurPage));
            }
        }
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged(nameof(TotalPage));
            }
        }

        private ObservableCollection<BoxModel> _showBoxList;

        public ObservableCollection<BoxModel> ShowBoxList
        {
            get { return _showBoxList; }
            set
            {
                _showBoxList = value;
                OnPropertyChanged(nameof(ShowBoxList));
            }
        }
        private BoxModel _currentBox;

        public BoxModel CurrentBox
        {
            get { return _currentBox; }
            set
            {
                _currentBox = value;
                OnPropertyChanged(nameof(CurrentBox));
            }
        }

        /// <summary>
        /// 加载commond
        /// </summary>
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }
        public DelegateCommand BoxListSelectCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd { get; set; }

        public PackingBoxViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            BoxListSelectCmd = new DelegateCommand(BoxListSelectMethod);
            PageUpdatedCmd = new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
            BoxList = new ObservableCollection<BoxModel>();
            ShowBoxList = new ObservableCollection<BoxModel>();
        }

        private void LoadMethod()
        {
            // Resets to page 1 before fetching, so a reload starts at the first page; on a failed
            // fetch TotalPage stays 1 and the previous lists are kept.
            CurPage = 1;
            TotalPage = 1;
            var res = dataService.GetBoxList(_itemCode);
            if (res.Code == CodeType.Success)
            {
                BoxList = new ObservableCollection<BoxModel>(res.Data.box_list);
                // Ceiling division: 20 boxes with PageSize 9 give (20 + 8) / 9 = 3 pages, and an
                // empty list gives 0.
                TotalPage = (BoxList.Count + PageSize - 1) / PageSize;

                // Page N starts at item (N - 1) * PageSize, so page 1 takes items 0 to 8.
                ShowBoxList = new ObservableCollection<BoxModel>(BoxList?.Skip((CurPage - 1) * PageSize).Take(PageSize).ToList());
            }
        }


        private void CloseMethod()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"boxno=")));
        }

        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Uses the page number in obj.Info rather than CurPage, and CurPage is not updated
            // here; with 20 boxes, page 3 skips 18 and shows the last 2.
            ShowBoxList = new ObservableCollection<BoxModel>(BoxList?.Skip((obj.Info - 1) * PageSize).Take(PageSize).ToList());

        }

        private void BoxListSelectMethod()
        {
            // Relies on CurrentBox holding the box the user picked when this command runs.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"boxno=" + CurrentBox.box_no)));
        }

        public bool CanCloseDialog() => true;
        public void OnDialogClosed() { }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Only stores the code; nothing is fetched until LoadCmd runs.
            _itemCode = parameters.GetValue<string>("code");
        }
    }
}
