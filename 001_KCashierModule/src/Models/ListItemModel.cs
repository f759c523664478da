/*
 * Holds one page of product tiles with its paging state, and swaps the arrow icon strings as the
 * page changes. Setting CurrentPage reads TotalPage to pick the right arrow, but setting TotalPage
 * changes no icon, so TotalPage has to be set first. Every icon comes from
 * Application.Current.Resources by key. Each key must exist, because a missing one gives null and
 * the ToString call would throw.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models
{
    public class ListItemModel : BaseModel
    {
        #region Model
        private ObservableCollection<Item> listItem;
        public ObservableCollection<Item> ListItem
        {
            get { return listItem; }
            set { listItem = value; OnPropertyChanged("ListItem"); }
        }

        private float width;
        public float Width
        {
            get { return width; }
            set { width = value; OnPropertyChanged("Width"); }
        }

        private float height;
        public float Height
        {
            get { return height; }
            set { height = value; OnPropertyChanged("Height"); }
        }

        private string barcode;
        public string Barcode
        {
            get { return barcode; }
            set { barcode = value; OnPropertyChanged("Barcode"); }
        }

        /// <summary>
        /// Starts as the text Hidden rather than as a Visibility value.
        /// </summary>
        private string visbile="Hidden";

        public string Visbile
        {
            get { return visbile; }
            set { visbile = value; OnPropertyChanged("Visbile"); }
        }
        /// <summary>
        /// 每页显示条数
        /// </summary>
        private int pageSize;

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; OnPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// 当前页码
        /// </summary>
        private int currentPage;

        public int CurrentPage
        {
            get { return currentPage; }
            set { 
                
                // Left arrow: page 1 or lower gets LeftIcon and any higher page gets LeftFullIcon;
                // for example, page 2 gets LeftFullIcon.
                if (value <= 1)
                {
                    LeftIcon = Application.Current.Resources["LeftIcon"].ToString();
                }
                else
                {
                    LeftIcon = Application.Current.Resources["LeftFullIcon"].ToString();
                }
                // Right arrow: with TotalPage 5, page 5 or beyond gets RightNullIcon and page 3
                // gets RightIcon; while TotalPage is 0, every page gets RightIcon.
                if (value >= TotalPage && TotalPage > 0)
                {
                    RightIcon = Application.Current.Resources["RightNullIcon"].ToString();
                }
                else
                {
                    RightIcon = Application.Current.Resources["RightIcon"].ToString();
                }
                // The field is stored after both icons, so the icon notifications arrive before
                // the CurrentPage notification.
                currentPage = value; 
                OnPropertyChanged("CurrentPage");
            }
        }
        /// <summary>
        /// 总页数
        /// </summary>
        private int totalPage;

        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private string leftIcon;
        public string LeftIcon
        {
            get { return leftIcon; }
            set { leftIcon = value; OnPropertyChanged("LeftIcon"); }
        }

        private string rightIcon;
        public string RightIcon
        {
            get { return rightIcon; }
            set { rightIcon = value; OnPropertyChanged("RightIcon"); }
        }

        #endregion

        /// <summary>
        /// Creates the tile collection so it is not null at the start, and shows both arrows in
        /// their page-available form until CurrentPage is first set.
        /// </summary>
        public ListItemModel()
        {
            ListItem=new ObservableCollection<Item>();
            LeftIcon = Application.Current.Resources["LeftFullIcon"].ToString();
            RightIcon = Application.Current.Resources["RightIcon"].ToString();
        }
    }
}
