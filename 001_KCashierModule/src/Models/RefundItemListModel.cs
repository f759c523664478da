/*
 * Holds the view state for picking goods to refund from an order: the order's goods lines, the
 * currently chosen line, the lines queued for refund, totals and amounts as strings, order-list
 * paging and the enabled state of the scroll and confirm buttons. Most properties store the value
 * and call OnPropertyChanged with their own name; OrderId, Index and LineId are plain
 * auto-properties that raise nothing. The one derived value is IsbtnRefundEnabled, which the
 * RefundCurrGoods setter recomputes from the new collection's count.
 */
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core;
using K.Core.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Models
{
    public class RefundItemListModel : BaseModel
    {

        #region Fields
        /// <summary>
        /// Left at the Orientation default, Horizontal, until assigned.
        /// </summary>
        private Orientation _goodsListOrientation;
        private bool _isUpBtnEnabled;
        private bool _isDownBtnEnabled;
        private bool _isUpBtnEnabled_Detail;
        private bool _isDownBtnEnabled_Detail;
        /// <summary>
        /// _currentGood, orderGoods and refundCurrGoods all start as new empty objects, so readers
        /// get non-null values until a caller assigns null.
        /// </summary>
        private OrderGoods _currentGood = new OrderGoods();
        private ObservableCollection<OrderGoods> orderGoods = new ObservableCollection<OrderGoods>();
        private string txt;
        private bool isWholeOrder;
        private string totalAmt;
        private string totalQty;
        private ObservableCollection<RefundCurrGood> refundCurrGoods = new ObservableCollection<RefundCurrGood>();
        private string is_default_max_qty;
        public string OrderId { get; set; }
        private string curAmt;
        private bool isEdit;
        /// <summary>
        /// Five rows per order-list page by default; currentOrderListPage and totalOrderListPage
        /// start at 0, while RefundQueryModel uses 7 rows and 1-based page defaults.
        /// </summary>
        private int pageOrderListSize = 5;
        /// <summary>
        /// Starts false, which matches the initially empty refundCurrGoods; the RefundCurrGoods
        /// setter keeps the two in step only on reassignment.
        /// </summary>
        private bool isbtnRefundEnabled;
        private bool isShowTip;
        private string tipTxt;
        private bool isShowOrderListPage;
        private int currentOrderListPage;
        private int totalOrderListPage;
        #endregion

        #region Properties
        public Orientation GoodsListOrientation
        {
            get { return _goodsListOrientation; }
            set
            {
                _goodsListOrientation = value;
                OnPropertyChanged("GoodsListOrientation");
            }
        }

        public bool IsUpBtnEnabled
        {
            get { return _isUpBtnEnabled; }
            set
            {
                _isUpBtnEnabled = value;
                OnPropertyChanged("IsUpBtnEnabled");
            }
        }

        public bool IsDownBtnEnabled
        {
            get { return _isDownBtnEnabled; }
            set
            {
                _isDownBtnEnabled = value;
                OnPropertyChanged("IsDownBtnEnabled");
            }
        }

        public bool IsUpBtnEnabled_Detail
        {
            get { return _isUpBtnEnabled_Detail; }
            set
            {
                _isUpBtnEnabled_Detail = value;
                OnPropertyChanged("IsUpBtnEnabled_Detail");
            }
        }

        public bool IsDownBtnEnabled_Detail
        {
            get { return _isDownBtnEnabled_Detail; }
            set
            {
                _isDownBtnEnabled_Detail = value;
                OnPropertyChanged("IsDownBtnEnabled_Detail");
            }
        }
        /// <summary>
        /// Unlike the Txt in RefundQueryModel and QueryDialogModel, this setter touches no card
        /// mode, as this model has no CardMode.
        /// </summary>
        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }

        public bool IsWholeOrder
        {
            get { return isWholeOrder; }
            set
            {
                isWholeOrder = value;
                OnPropertyChanged("IsWholeOrder");
            }
        }
        /// <summary>
        /// TotalAmt, TotalQty and CurAmt hold already formatted strings; nothing here computes them
        /// from OrderGoods or RefundCurrGoods, so they change only when assigned.
        /// </summary>
        public string TotalAmt
        {
            get { return totalAmt; }
            set
            {
                totalAmt = value;
                OnPropertyChanged("TotalAmt");
            }
        }
        public string TotalQty
        {
            get { return totalQty; }
            set
            {
                totalQty = value;
                OnPropertyChanged("TotalQty");
            }
        }
        /// <summary>
        /// Kept separately from each RefundCurrGood's own Is_default_max_qty; setting one does not
        /// update the other.
        /// </summary>
        public string Is_default_max_qty
        {
            get { return is_default_max_qty; }
            set
            {
                is_default_max_qty = value;
                OnPropertyChanged("Is_default_max_qty");
            }
        }

        public string CurAmt
        {
            get { return curAmt; }
            set
            {
                curAmt = value;
                OnPropertyChanged("CurAmt");
            }
        }
        public bool IsEdit
        {
            get { return isEdit; }
            set
            {
                isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }

        /// <summary>
        /// Index and LineId are plain strings with no change notification; writes to them do not
        /// call OnPropertyChanged.
        /// </summary>
        public string Index { get; set; }
        public string LineId { get; set; }

        /// <summary>
        /// 当前商品明细
        /// </summary>
        public OrderGoods CurrentGood
        {
            get { return _currentGood; }
            set
            {
                _currentGood = value;
                OnPropertyChanged("CurrentGood");
            }
        }

        /// <summary>
        /// 商品明细集合
        /// </summary>
        public ObservableCollection<OrderGoods> OrderGoods
        {
            get { return orderGoods; }
            set
            {
                orderGoods = value;
                OnPropertyChanged("OrderGoods");
            }
        }

        /// <summary>
        /// 当前点击的商品
        /// </summary>
        public ObservableCollection<RefundCurrGood> RefundCurrGoods
        {
            get { return refundCurrGoods; }
            set
            {
                refundCurrGoods = value;
                OnPropertyChanged("RefundCurrGoods");
                // Derives the confirm flag from the new collection: one or more items enable it,
                // an empty collection gives false, and a null one makes the lifted comparison null
                // > 0, which is also false. The flag is set after the RefundCurrGoods
                // notification, and adding or removing items in the existing collection does not
                // re-run this, so callers that mutate it in place must set IsbtnRefundEnabled
                // themselves.
                IsbtnRefundEnabled = refundCurrGoods?.Count > 0;
            }
        }

        /// <summary>
        /// 确认退货
        /// </summary>
        public bool IsbtnRefundEnabled
        {
            get { return isbtnRefundEnabled; }
            set
            {
                isbtnRefundEnabled = value;
                OnPropertyChanged("IsbtnRefundEnabled");
            }
        }

        public bool IsShowTip
        {
            get { return isShowTip; }
            set
            {
                isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        public bool IsShowOrderListPage
        {
            get
            {
                return isShowOrderListPage;
            }

            set
            {
                isShowOrderListPage = value;
                OnPropertyChanged("IsShowOrderListPage");
            }
        }

        public int CurrentOrderListPage
        {
            get
            {
                return currentOrderListPage;
            }

            set
            {
                currentOrderListPage = value;
                OnPropertyChanged("CurrentOrderListPage");
            }
        }

        public int TotalOrderListPage
        {
            get
            {
                return totalOrderListPage;
            }

            set
            {
                totalOrderListPage = value;
                OnPropertyChanged("TotalOrderListPage");
            }
        }



        /// <summary>
        /// 订单列表分页条数
        /// </summary>
        public int PageOrderListSize
        {
            get { return pageOrderListSize; }
            set
            {
                pageOrderListSize = value;
                OnPropertyChanged("PageOrderListSize");
            }
        }
        #endregion
    }
}
