/*
 * Holds the bindable state of the take-order dialog: the unhandled and handled title objects,
 * choice lists for platform, order state, refund state and print type, the order list, paging
 * numbers, and many flags and message texts. Almost every member is a field-backed property whose
 * setter assigns the field and then calls OnPropertyChanged with its own name. IsAutoPrint is the
 * exception with side effects: it also sets PrintName and copies the flag into
 * GlobalClass.IsAutoPrint. Most collections and both title objects are created at construction, so
 * they start empty rather than null, while OrderStatusList starts null.
 */
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class TakeOrderDialogModel : BaseModel
    {
        /// <summary>
        /// 未接单数量
        /// </summary>
        public TakeOrderTitle UnHandleTitle
        {
            get
            {
                return unHandleTitle;
            }

            set
            {
                unHandleTitle = value;
                OnPropertyChanged("UnHandleTitle");
            }
        }

        /// <summary>
        /// 已接单数量
        /// </summary>
        public TakeOrderTitle HandleTitle
        {
            get
            {
                return handleTitle;
            }

            set
            {
                handleTitle = value;
                OnPropertyChanged("HandleTitle");
            }
        }

        /// <summary>
        /// 商品备注
        /// </summary>
        public string WarkTxt
        {
            get
            {
                return warkTxt;
            }
            set
            {
                warkTxt = value;
                OnPropertyChanged("WarkTxt");
            }
        }



        /// <summary>
        /// 商品码查询选择查询框是否可见
        /// </summary>
        public bool OrderGoodsNoVis
        {
            get
            {
                return _orderGoodsNoVis;
            }
            set
            {
                _orderGoodsNoVis = value;
                OnPropertyChanged("OrderGoodsNoVis");
            }
        }
        /// <summary>
        /// _orderGoodsNoVis and _orderStatusListVis both start false. Neither setter changes the
        /// other flag or IsGoodsNoQuery.
        /// </summary>
        bool _orderGoodsNoVis = false;


        /// <summary>
        /// 门店查询选择查询框是否可见
        /// </summary>
        public bool OrderStatusListVis
        {
            get
            {
                return _orderStatusListVis;
            }
            set
            {
                _orderStatusListVis = value;
                OnPropertyChanged("OrderStatusListVis");
            }
        }
        bool _orderStatusListVis = false;

        /// <summary>
        /// Searchstatus is a plain string with no link to OrderStatusList. Setting it does not
        /// select an item in that list, and changing the list does not update it.
        /// </summary>
        public string Searchstatus
        {

            get
            {
                return _searchstatus;
            }
            set
            {
                _searchstatus = value;
                OnPropertyChanged("Searchstatus");
            }
        }
        string _searchstatus;


        public ObservableCollection<TakeOrderState> OrderStatusList
        {
            get
            {
                return _orderStatusList;

            }
            set
            {
                _orderStatusList = value;
                OnPropertyChanged("OrderStatusList");
            }
        }

        /// <summary>
        /// _orderStatusList has no initializer, so OrderStatusList is null until a caller assigns a
        /// collection. Code that enumerates it before then must check for null.
        /// </summary>
        ObservableCollection<TakeOrderState> _orderStatusList;


        /// <summary>
        /// TakeOrderPlatform, TakeOrderState, TakeRefundOrderState and TakePrintType share the
        /// TaskOrderEntry element type. Their backing lists are created empty further down.
        /// Replacing a list through its setter raises a notification, while filling it in place
        /// relies on the collection's own events.
        /// </summary>
        public ObservableCollection<TaskOrderEntry> TakeOrderPlatform
        {
            get
            {
                return takeOrderPlatform;
            }
            set
            {
                takeOrderPlatform = value;
                OnPropertyChanged("TakeOrderPlatform");
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public ObservableCollection<TaskOrderEntry> TakeOrderState
        {
            get
            {
                return takeOrderState;
            }
            set
            {
                takeOrderState = value;
                OnPropertyChanged("TakeOrderState");
            }
        }
        public ObservableCollection<TaskOrderEntry> TakeRefundOrderState
        {
            get
            {
                return takeRefundOrderState;
            }
            set
            {
                takeRefundOrderState = value;
                OnPropertyChanged("TakeRefundOrderState");
            }
        }

        /// <summary>
        /// 打印方式
        /// </summary>
        public ObservableCollection<TaskOrderEntry> TakePrintType
        {
            get
            {
                return takePrintType;
            }
            set
            {
                takePrintType = value;
                OnPropertyChanged("TakePrintType");
            }
        }

        /// <summary>
        /// Uses AsyncObervableCollection rather than ObservableCollection. The backing list is
        /// created at construction, so it is non-null until something assigns null.
        /// </summary>
        public AsyncObervableCollection<TakeOrderInfo> TakeOrderList
        {
            get
            {
                return takeOrderList;
            }
            set
            {
                takeOrderList = value;
                OnPropertyChanged("TakeOrderList");
            }
        }

        /// <summary>
        /// UntreatedNumber is a string, so the caller formats any count before setting it.
        /// </summary>
        public string UntreatedNumber
        {
            get
            {
                return untreatedNumber;
            }
            set
            {
                untreatedNumber = value;
                OnPropertyChanged("UntreatedNumber");
            }
        }
        public string Txt
        {
            get
            {
                return txt;
            }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }
        public string GoodsTxt
        {
            get
            {
                return goodsTxt;
            }
            set
            {
                goodsTxt = value;
                OnPropertyChanged("GoodsTxt");
            }
        }
        /// <summary>
        /// IsGoodsNoQuery is independent of OrderGoodsNoVis, and neither setter changes the other.
        /// </summary>
        public bool IsGoodsNoQuery
        {
            get
            {
                return isGoodsNoQuery;
            }
            set
            {
                isGoodsNoQuery = value;
                OnPropertyChanged("IsGoodsNoQuery");
            }
        }
        public bool IsPrint
        {
            get
            {
                return isPrint;
            }
            set
            {
                isPrint = value;
                OnPropertyChanged("IsPrint");
            }
        }

        public bool IsShowShadow
        {
            get
            {
                return isshowshadow;
            }
            set
            {
                isshowshadow = value;
                OnPropertyChanged("IsShowShadow");
            }
        }
        public bool IsNewOrder
        {
            get
            {
                return isNewOrder;
            }
            set
            {
                isNewOrder = value;
                OnPropertyChanged("IsNewOrder");
            }
        }
        public bool IsShowCatalogue
        {
            get
            {
                return isShowCatalogue;
            }
            set
            {
                isShowCatalogue = value;
                OnPropertyChanged("IsShowCatalogue");
            }
        }

        /// <summary>
        /// IsShowMsg and Msg are set separately. Assigning Msg does not turn IsShowMsg on, so
        /// callers set both.
        /// </summary>
        public bool IsShowMsg
        {
            get
            {
                return isShowMsg;
            }
            set
            {
                isShowMsg = value;
                OnPropertyChanged("IsShowMsg");
            }
        }
        public string Msg
        {
            get
            {
                return msg;
            }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }
        public bool IsShowMore
        {
            get
            {
                return isShowMore;
            }
            set
            {
                isShowMore = value;
                OnPropertyChanged("IsShowMore");
            }
        }
        public bool IsShowTip
        {
            get
            {
                return isShowTip;
            }
            set
            {
                isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }
        public string ShowAddress
        {
            get
            {
                return showAddress;
            }
            set
            {
                showAddress = value;
                OnPropertyChanged("ShowAddress");
            }
        }
        public bool IsShowPage
        {
            get
            {
                return isShowPage;
            }
            set
            {
                isShowPage = value;
                OnPropertyChanged("IsShowPage");
            }
        }
        /// <summary>
        /// CurPage and TotalPage both start at 0 and are set independently. Neither setter compares
        /// the two, so keeping CurPage within TotalPage is left to callers.
        /// </summary>
        public int CurPage
        {
            get
            {
                return curPage;
            }
            set
            {
                curPage = value;
                OnPropertyChanged("CurPage");
            }
        }
        public int TotalPage
        {
            get
            {
                return totalPage;
            }
            set
            {
                totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }
        /// <summary>
        /// RefreshBtnStr starts with the fixed label from _refreshBtnStr's initializer and changes
        /// only when a caller assigns another.
        /// </summary>
        public string RefreshBtnStr
        {
            get
            {
                return _refreshBtnStr;
            }
            set
            {
                _refreshBtnStr = value;
                OnPropertyChanged("RefreshBtnStr");
            }
        }

        public bool IsShowWait
        {
            get
            {
                return isShowWait;
            }
            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }
        public bool IsShortPlatform
        {
            get
            {
                return isShortPlatform;
            }
            set
            {
                isShortPlatform = value;
                OnPropertyChanged("IsShortPlatform");
            }
        }


        /// <summary>
        /// Both title objects are built at construction, so UnHandleTitle and HandleTitle are
        /// non-null from the start. Replacing one raises a notification, but whether edits to its
        /// members notify depends on TakeOrderTitle.
        /// </summary>
        private TakeOrderTitle unHandleTitle = new TakeOrderTitle();
        private TakeOrderTitle handleTitle = new TakeOrderTitle();
        /// <summary>
        /// warkTxt starts as an empty string, while txt, goodsTxt, msg and the other text fields
        /// start null.
        /// </summary>
        private string warkTxt = "";

        /// <summary>
        /// The setter writes PrintName first, then copies the value into GlobalClass.IsAutoPrint,
        /// and only then raises its own notification. So a PrintName handler runs before the shared
        /// flag is updated. Because isAutoPrint's default of false is not assigned through this
        /// setter, GlobalClass.IsAutoPrint is untouched and PrintName stays null until the first
        /// assignment.
        /// </summary>
        public bool IsAutoPrint
        {
            get { return isAutoPrint; }
            set
            {
                isAutoPrint = value;
                if (isAutoPrint)
                {
                    PrintName = "自动打印";
                }
                else
                {
                    PrintName = "自动打印";
                }
                // The shared copy is written on every assignment, even when the value is
                // unchanged, so it always matches the latest value set here.
                GlobalClass.IsAutoPrint = isAutoPrint;
                OnPropertyChanged("IsAutoPrint");
            }
        }

        public string PrintName
        {
            get
            {
                return printName;

            }
            set
            {
                printName = value;
                OnPropertyChanged("PrintName");
            }
        }


        private ObservableCollection<TaskOrderEntry> takeOrderPlatform = new ObservableCollection<TaskOrderEntry>();
        private ObservableCollection<TaskOrderEntry> takeOrderState = new ObservableCollection<TaskOrderEntry>();

        private ObservableCollection<TaskOrderEntry> takeRefundOrderState = new ObservableCollection<TaskOrderEntry>();

        private ObservableCollection<TaskOrderEntry> takePrintType = new ObservableCollection<TaskOrderEntry>();
        private AsyncObervableCollection<TakeOrderInfo> takeOrderList = new AsyncObervableCollection<TakeOrderInfo>();
        private string untreatedNumber;
        private string txt;
        private string goodsTxt;
        private bool isGoodsNoQuery;
        private bool isPrint;
        private bool isshowshadow;
        private bool isNewOrder;
        private bool isShowCatalogue;
        private string _refreshBtnStr = "刷新";
        private bool isShowMsg;
        private string msg;
        private bool isShowMore;
        private bool isShowTip;
        private string showAddress;
        private bool isShowPage;
        private int curPage;
        private int totalPage;
        private bool isShowWait;

        public bool IsShowPlanStateEx
        {
            get { return isShowPlanStateEx; }
            set
            {
                isShowPlanStateEx = value;
                OnPropertyChanged("IsShowPlanStateEx");
            }
        }

        /// <summary>
        /// PlanStateHeight is a double that starts at 0 and has no bounds check.
        /// </summary>
        public double PlanStateHeight
        {
            get { return planStateHeight; }
            set
            {
                planStateHeight = value;
                OnPropertyChanged("PlanStateHeight");
            }
        }

        public bool IsShowScrollViewer
        {
            get { return isshowscrollviewer; }
            set
            {
                isshowscrollviewer = value;
                OnPropertyChanged("IsShowScrollViewer");
            }
        }

        /// <summary>
        /// isShortPlatform starts true, while every other bool field in this class starts false.
        /// </summary>
        bool isShortPlatform = true;
        private bool isAutoPrint;
        private string printName;
        private bool isShowPlanStateEx;
        private double planStateHeight;
        private bool isshowscrollviewer;
        /// <summary>
        /// Oper uses expression-bodied accessors but follows the same store-then-notify pattern as
        /// the other properties. Its TaskOrderOper list starts empty.
        /// </summary>
        public ObservableCollection<TaskOrderOper> Oper { get => oper; set { oper =value; OnPropertyChanged("Oper"); } }
      
        private ObservableCollection<TaskOrderOper> oper = new ObservableCollection<Models.Dialogs.Take.TaskOrderOper>();
    }
}
