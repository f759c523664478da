/*
 * Holds bindable state for a paged list of StoreProjectList items: the list, paging numbers, a
 * message with its visibility, and item size and alignment for layout. Each setter stores its
 * value and calls OnPropertyChanged with the property's name.
 */
using K.Core.Models;
using System.Collections.Generic;
using System.Windows;

namespace K.CashierModule.Models
{
    public class StoreRevenueModel : BaseModel
    {
        /// <summary>
        /// This is a List rather than an ObservableCollection, so adding or removing items in place
        /// raises no notification; only assigning a new list through the setter does.
        /// </summary>
        private List<StoreProjectList> _storeProject_List = new List<StoreProjectList>();

        public List<StoreProjectList> StoreProject_List
        {
            get { return _storeProject_List; }
            set { _storeProject_List = value; OnPropertyChanged("StoreProject_List"); }
        }

        private int _rowsCount;

        public int RowsCount
        {
            get { return _rowsCount; }
            set { _rowsCount = value; OnPropertyChanged("RowsCount"); }
        }

        /// <summary>
        /// Starts Collapsed, and setting Msg does not change it; the two are set separately.
        /// </summary>
        private Visibility _messAgeVis = Visibility.Collapsed;

        public Visibility MessAgeVis
        {
            get { return _messAgeVis; }
            set { _messAgeVis = value; OnPropertyChanged("MessAgeVis"); }
        }

        /// <summary>
        /// PageSize, CurrentPage and TotalPage default to 0 and are not checked against each other
        /// or against RowsCount. CurrentPage may therefore exceed TotalPage unless the caller
        /// prevents it.
        /// </summary>
        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private HorizontalAlignment _listHorizontalAlignment;

        public HorizontalAlignment ListHorizontalAlignment
        {
            get { return _listHorizontalAlignment; }
            set { _listHorizontalAlignment = value; OnPropertyChanged("ListHorizontalAlignment"); }
        }

        private string _msg;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; OnPropertyChanged("Msg"); }
        }

        private double _itemWidth;

        public double ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; OnPropertyChanged("ItemWidth"); }
        }

        private int _itemHeight;

        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; OnPropertyChanged("ItemHeight"); }
        }
    }
}
