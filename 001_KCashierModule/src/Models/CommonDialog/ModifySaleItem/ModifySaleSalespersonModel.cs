/*
 * Holds the view state for a salesperson list when a sale item is modified: paging counters, a
 * search string, list visibility, the selected Saleman, the displayed list and a separate source
 * list. Every notifying setter stores its value and then calls the inherited OnPropertyChanged
 * without comparing it to the old value, so assigning the same value still notifies bound views.
 * No paging or filtering is computed here; callers set all of these values.
 */
using K.CashierModule.Models.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleSalespersonModel : ModifySaleModel
    {
        /// <summary>
        /// Both page counters start at 1 rather than 0 until a caller assigns them.
        /// </summary>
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
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        private int _totalPage = 1;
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
            }
        }

        /// <summary>
        /// Defaults to nine records per page; the setter accepts any int, including zero or
        /// negatives, without checks.
        /// </summary>
        private int _pageSize = 9;
        /// <summary>
        /// 每页记录数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                OnPropertyChanged(nameof(PageSize));
            }
        }


        /// <summary>
        /// Null, not an empty string, until the first assignment.
        /// </summary>
        private string _searchStr;
        /// <summary>
        /// 查询字符串
        /// </summary>
        public string SearchStr
        {
            get { return _searchStr; }
            set
            {
                _searchStr = value;
                OnPropertyChanged(nameof(SearchStr));
            }
        }

        private bool _showList = true;
        /// <summary>
        /// 是否显示列表
        /// </summary>
        public bool ShowList
        {
            get { return _showList; }
            set
            {
                _showList = value;
                OnPropertyChanged(nameof(ShowList));
            }
        }

        /// <summary>
        /// Null until a caller assigns a selection.
        /// </summary>
        private Saleman _currentItem;
        /// <summary>
        /// 当前选中项
        /// </summary>
        public Saleman CurrentItem
        {
            get { return _currentItem; }
            set
            {
                _currentItem = value;
                // Raised with a literal property name rather than nameof, so renaming the property
                // means updating this string by hand.
                OnPropertyChanged("CurrentItem");
            }
        }



        /// <summary>
        /// Replacing this collection raises a SalemanList notification, while SouceSalemanList
        /// below is a plain auto-property that raises none.
        /// </summary>
        private ObservableCollection<Saleman> _salemanList;
        /// <summary>
        /// 售货员列表
        /// </summary>
        public ObservableCollection<Saleman> SalemanList
        {
            get { return _salemanList; }
            set
            {
                _salemanList = value;
                OnPropertyChanged(nameof(SalemanList));
            }
        }
        /// <summary>
        /// 源数据用于搜索过滤
        /// </summary>
        public List<Saleman> SouceSalemanList { get; set; }
    }
}
