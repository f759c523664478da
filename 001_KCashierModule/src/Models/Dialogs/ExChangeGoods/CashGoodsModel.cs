/*
 * Holds the state of a paged goods picker in the exchange dialog: a title and prompt text, the
 * list of CashGoodsItemInfo entries, the row in focus, and page counters with enable flags for the
 * up and down buttons. The class only stores these values and raises change notices. It does not
 * compute pages, slice Items or toggle the buttons itself, so callers keep CurrentGoodsListPage,
 * TotalGoodsListPage and the two enable flags consistent with Items and PageGoodsListSize.
 */
using K.Core.Models;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    public class CashGoodsModel : BaseModel
    {
        /// <summary>
        /// Default dialog title; the Title setter below replaces it and raises a change notice.
        /// </summary>
        private string title = "兑换商品";
        /// <summary>
        /// Auto-property with no change notice, unlike the rest of the class, so changing it later
        /// does not notify anything bound to it.
        /// </summary>
        public string Index { set; get; }

        private string txt;
        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                this.OnPropertyChanged("Txt");
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.OnPropertyChanged("Title");
            }
        }

        private bool isShowGoodsListPage = false;
        public bool IsShowGoodsListPage
        {
            get { return isShowGoodsListPage; }
            set
            {
                isShowGoodsListPage = value;
                this.OnPropertyChanged("IsShowGoodsListPage");
            }
        }

        private int currentGoodsListPage;
        /// <summary>
        /// 当前商品列表页
        /// </summary>
        public int CurrentGoodsListPage
        {
            get { return currentGoodsListPage; }
            set
            {
                currentGoodsListPage = value;
                this.OnPropertyChanged("CurrentGoodsListPage");
            }
        }

        private int totalGoodsListPage;
        /// <summary>
        /// 总商品列表页
        /// </summary>
        public int TotalGoodsListPage
        {
            get { return totalGoodsListPage; }
            set
            {
                totalGoodsListPage = value;
                this.OnPropertyChanged("TotalGoodsListPage");
            }
        }

        /// <summary>
        /// Page size starts at 9 entries. For example, 20 entries at this size would need 3 pages,
        /// but that division is left to the caller, since nothing here derives TotalGoodsListPage.
        /// </summary>
        private int pageGoodsListSize = 9;
        /// <summary>
        /// 页面选择商品数量
        /// </summary>
        public int PageGoodsListSize
        {
            get { return pageGoodsListSize; }
            set
            {
                pageGoodsListSize = value;
                this.OnPropertyChanged("PageGoodsListSize");
            }
        }
        /// <summary>
        /// 向上按钮
        /// </summary>
        private bool _isUpBtnEnabled;
        /// <summary>
        /// Both button flags start false, so both buttons begin disabled until a caller enables
        /// them.
        /// </summary>
        public bool IsUpBtnEnabled
        {
            get { return _isUpBtnEnabled; }
            set
            {
                _isUpBtnEnabled = value;
                this.OnPropertyChanged("IsUpBtnEnabled");
            }
        }
        /// <summary>
        /// 向下按钮
        /// </summary>
        private bool _isDownBtnEnabled;
        public bool IsDownBtnEnabled
        {
            get { return _isDownBtnEnabled; }
            set
            {
                _isDownBtnEnabled = value;
                this.OnPropertyChanged("IsDownBtnEnabled");
            }
        }

        private string msg;
        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                this.OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// The setter swaps the whole collection and announces Items; adding or removing inside the
        /// current collection is reported by ObservableCollection itself, not by this setter.
        /// </summary>
        private ObservableCollection<CashGoodsItemInfo> items;
        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<CashGoodsItemInfo> Items
        {
            get { return items; }
            set
            {
                items = value;
                this.OnPropertyChanged("Items");
            }
        }

        private CashGoodsItemInfo item;
        /// <summary>
        /// 行数据
        /// </summary>
        public CashGoodsItemInfo Item
        {
            get { return item; }
            set
            {
                item = value;
                this.OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Creates an empty Items collection so callers can add entries at once without a null
        /// check; Item, Index and the text fields stay null.
        /// </summary>
        public CashGoodsModel()
        {
            Items = new ObservableCollection<CashGoodsItemInfo>();
        }
    }
}
