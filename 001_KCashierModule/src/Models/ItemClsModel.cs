/*
 * Holds paging state for a list of ItemCls entries: a full list, a page slice and the numbers that
 * describe paging, with each setter raising OnPropertyChanged under its own name. No paging
 * arithmetic happens here, so whoever sets PageSize, TotalPage and CurrentPage keeps them
 * consistent with the collections.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class ItemClsModel : BaseModel
    {
        /// <summary>
        /// Null until assigned, unlike EndTabList, which starts empty.
        /// </summary>
        private ObservableCollection<ItemCls> _endTabList_Pagination;

        public ObservableCollection<ItemCls> EndTabList_Pagination
        {
            get { return _endTabList_Pagination; }
            set { _endTabList_Pagination = value; OnPropertyChanged("EndTabList_Pagination"); }
        }

        /// <summary>
        /// Created empty, so callers may add to it directly; replacing it raises EndTabList's
        /// change, while adding items raises the collection's own events.
        /// </summary>
        private ObservableCollection<ItemCls> _endTabList = new ObservableCollection<ItemCls>();

        public ObservableCollection<ItemCls> EndTabList
        {
            get { return _endTabList; }
            set { _endTabList = value; OnPropertyChanged("EndTabList"); }
        }

        private ObservableCollection<ItemCls> _listItemCls;

        public ObservableCollection<ItemCls> ListItemCls
        {
            get { return _listItemCls; }
            set { _listItemCls = value; OnPropertyChanged("ListItemCls"); }
        }

        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private float _with;

        public float With
        {
            get { return _with; }
            set { _with = value; OnPropertyChanged("With"); }
        }
    }
}
