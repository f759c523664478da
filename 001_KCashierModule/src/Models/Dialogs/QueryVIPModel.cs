/*
 * Holds the state of a query dialog for QueryVip records as bindable properties. This covers the
 * full result list and a separate visible list, the chosen record in Vip, coupons with their own
 * paging, the query text, and flags that show or hide the list, detail, messages, buttons and
 * keyboard. Most setters store the value and pass the property's name to OnPropertyChanged from
 * BaseModel. The auto-properties and public fields, such as Sence, Scene, IC_amount and
 * QueryOperator, raise nothing. Two setters do more: IsSmallResolution recomputes layout values,
 * and Code copies itself into QueryText.
 */
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Models;
using Mapster;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Models.Dialogs
{
    public class QueryVipModel : BaseModel
    {
        private bool isworkbench;

        public bool IsWorkbench
        {
            get { return isworkbench; }
            set { isworkbench = value; OnPropertyChanged("IsWorkbench"); }
        }
        /// <summary>
        /// BtnCloseWidth starts at 249 as in the item-query model, but BtnCloseMargin here starts
        /// at zero on every side rather than with a 249 left offset.
        /// </summary>
        private double _btnCloseWidth = 249;
        public double BtnCloseWidth
        {
            get { return _btnCloseWidth; }
            set { _btnCloseWidth = value; OnPropertyChanged("BtnCloseWidth"); }
        }

        private Thickness _btnCloseMargin = new Thickness(0);
        public Thickness BtnCloseMargin
        {
            get { return _btnCloseMargin; }
            set { _btnCloseMargin = value; OnPropertyChanged("BtnCloseMargin"); }
        }

        /// <summary>
        /// Vips and CurrentVips are separate collections, and nothing here fills CurrentVips from
        /// Vips. CurrentVips stays null until a caller assigns a collection to it.
        /// </summary>
        private ObservableCollection<QueryVip> vips;

        public ObservableCollection<QueryVip> Vips
        {
            get { return vips; }
            set
            {
                vips = value;
                OnPropertyChanged("Vips");
            }
        }

        private ObservableCollection<QueryVip> currentVips;

        public ObservableCollection<QueryVip> CurrentVips
        {
            get { return currentVips; }
            set
            {
                currentVips = value;
                OnPropertyChanged("CurrentVips");
            }
        }

        /// <summary>
        /// Coupons starts null, unlike Vips, which the constructor fills, so code reading Coupons
        /// before it is assigned must allow for null.
        /// </summary>
        private ObservableCollection<CouponsModel> coupons;

        public ObservableCollection<CouponsModel> Coupons
        {
            get { return coupons; }
            set
            {
                coupons = value;
                OnPropertyChanged("Coupons");
            }
        }
        /// <summary>
        /// Sence and Scene are two distinct properties: Scene starts as "0" while Sence starts
        /// null. Neither raises a notice, and the same holds for IsQuery, IsVipQuickIdentify and
        /// PlusType.
        /// </summary>
        public string Sence { get; set; }
        public bool IsQuery { get; set; }
        public bool IsVipQuickIdentify { get; set; }
        public string PlusType { get; set; }
        /// <summary>
        /// NotifyType starts as the text "0" rather than null, and IsShowButton starts true, so a
        /// new model has both set before any caller touches them.
        /// </summary>
        private string notifyType = "0";

        public string NotifyType
        {
            get { return notifyType; }
            set { notifyType = value; OnPropertyChanged("NotifyType"); }
        }
        private bool isShowButton = true;

        public bool IsShowButton
        {
            get { return isShowButton; }
            set { isShowButton = value; OnPropertyChanged("IsShowButton"); }
        }


        private bool isKeyControlChecked;

        public bool IsKeyControlChecked
        {
            get { return isKeyControlChecked; }
            set
            {
                isKeyControlChecked = value;
                OnPropertyChanged("IsKeyControlChecked");
            }
        }
        /// <summary>
        /// The field defaults match the non-small case without Lao scaling: Orientation's default
        /// Horizontal, 2 columns, and fonts 26 and 28. An instance whose IsSmallResolution is never
        /// set therefore keeps unscaled fonts even under Lao.
        /// </summary>
        private bool isSmallResolution;

        public bool IsSmallResolution
        {
            get { return isSmallResolution; }
            set
            {
                isSmallResolution = value;
                OnPropertyChanged("IsSmallResolution");
                // Worked example: setting true gives Vertical, 1 column, DesFontSize 20 and
                // NumFontSize 22, or 18 and 19.8 under Lao. Setting false gives Horizontal, 2
                // columns, 26 and 28, or 23.4 and 25.2 under Lao.
                IconOrientation = isSmallResolution ? Orientation.Vertical : Orientation.Horizontal;
                RightColumns = isSmallResolution ? 1 : 2;
                DesFontSize = isSmallResolution ? 20 : 26;
                NumFontSize = isSmallResolution ? 22 : 28;
                // The fonts are reset to 20/22 or 26/28 before this check on every set, so
                // assigning IsSmallResolution repeatedly never compounds the 0.9 factor.
                if (GlobalClass.Lang == Langs.Lao)
                {
                    // The multiplication goes through the property setters, so under Lao each font
                    // property is written twice and raises two notices per set.
                    DesFontSize *= 0.9;
                    NumFontSize *= 0.9;
                }
            }
        }
        private Orientation _iconOrientation;

        public Orientation IconOrientation
        {
            get { return _iconOrientation; }
            set { _iconOrientation = value; OnPropertyChanged("IconOrientation"); }
        }

        private int rightColumns = 2;

        public int RightColumns
        {
            get { return rightColumns; }
            set
            {
                rightColumns = value;
                OnPropertyChanged("RightColumns");
            }
        }

        private double desFontSize = 26;

        public double DesFontSize
        {
            get { return desFontSize; }
            set
            {
                desFontSize = value;
                OnPropertyChanged("DesFontSize");
            }
        }

        private double numFontSize = 28;

        public double NumFontSize
        {
            get { return numFontSize; }
            set
            {
                numFontSize = value;
                OnPropertyChanged("NumFontSize");
            }
        }

        /// <summary>
        /// LeftBtnFontSize stays at 28 because the IsSmallResolution setter does not touch it.
        /// </summary>
        private double leftBtnFontSize = 28;

        public double LeftBtnFontSize
        {
            get { return leftBtnFontSize; }
            set
            {
                leftBtnFontSize = value;
                OnPropertyChanged("LeftBtnFontSize");
            }
        }

        private bool _exactChange = false;

        public bool ExactChange
        {
            get { return _exactChange; }
            set { _exactChange = value; OnPropertyChanged("ExactChange"); }
        }

        /// <summary>
        /// IC_amount, QueryOperator, IsQueryError and IsQueryFuncMode are public fields rather than
        /// properties. Assigning them raises no notice, so views bound to them do not refresh.
        /// </summary>
        public string IC_amount;

        private string queryText = string.Empty;

        public string QueryText
        {
            get { return queryText; }
            set { queryText = value; OnPropertyChanged("QueryText"); }
        }

        public string QueryOperator = "0";

        public string Scene { get; set; } = "0";

        public string Code_type { get; set; } = "";
        private string code;

        /// <summary>
        /// Setting Code also sets QueryText, which raises the QueryText notice before the Code
        /// notice. For example, Code = "123" leaves QueryText as "123". Setting QueryText directly
        /// leaves Code unchanged.
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                QueryText = code;
                OnPropertyChanged("Code");
            }
        }
        private int prePage = 1;

        public int PrePage
        {
            get { return prePage; }
            set
            {
                prePage = value;
                OnPropertyChanged("PrePage");
            }
        }
        /// <summary>
        /// List paging starts at PageSize 5, PrePage 1 and CurrentPage 1, while TotalPage starts at
        /// 0. Nothing derives TotalPage: for example, 12 records at 5 per page span 3 pages, which
        /// the caller assigns.
        /// </summary>
        private int pageSize = 5;

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }

        private int currentPage = 1;

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int totalPage;

        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private bool isShowPage;

        public bool IsShowPage
        {
            get { return isShowPage; }
            set { isShowPage = value; OnPropertyChanged("IsShowPage"); }
        }

        /// <summary>
        /// Coupon paging is kept apart from record paging. CouponsPageSize starts at 4, while
        /// CurrentCouponsPage and TotalCouponsPage start at 0, not 1 as CurrentPage does.
        /// </summary>
        private int couponsPageSize = 4;

        public int CouponsPageSize
        {
            get { return couponsPageSize; }
            set
            {
                couponsPageSize = value;
                OnPropertyChanged("CouponsPageSize");
            }
        }

        private int currentCouponsPage;

        public int CurrentCouponsPage
        {
            get { return currentCouponsPage; }
            set { currentCouponsPage = value; OnPropertyChanged("CurrentCouponsPage"); }
        }

        private int totalCouponsPage;

        public int TotalCouponsPage
        {
            get { return totalCouponsPage; }
            set { totalCouponsPage = value; OnPropertyChanged("TotalCouponsPage"); }
        }

        private bool isShowCouponsPage;

        public bool IsShowCouponsPage
        {
            get { return isShowCouponsPage; }
            set { isShowCouponsPage = value; OnPropertyChanged("IsShowCouponsPage"); }
        }

        /// <summary>
        /// TicketRows starts at 2, and nothing here ties it to CouponsPageSize. Changing one does
        /// not change the other.
        /// </summary>
        private int _ticketRows = 2;
        public int TicketRows
        {
            get { return _ticketRows; }
            set { _ticketRows = value; OnPropertyChanged("TicketRows"); }
        }
        private QueryVip vip;

        public QueryVip Vip
        {
            get { return vip; }
            set
            {
                vip = value;
                OnPropertyChanged("Vip");
            }
        }

        private bool isPage;

        public bool IsPage
        {
            get { return isPage; }
            set { isPage = value; OnPropertyChanged("IsPage"); }
        }

        private bool showTip = false;

        public bool ShowTip
        {
            get { return showTip; }
            set
            {
                showTip = value;
                OnPropertyChanged("ShowTip");
            }
        }

        private string tipTxt;

        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// QueryVipMsg, CancelText and EnterText take their first text from
        /// K.Controls.Properties.Lang when the instance is built. The strings are stored then and
        /// stay until the properties are set again.
        /// </summary>
        private string queryVipMsg = K.Controls.Properties.Lang.tip_no_member_information_available;

        public string QueryVipMsg
        {
            get { return queryVipMsg; }
            set { queryVipMsg = value; OnPropertyChanged("QueryVipMsg"); }
        }

        private bool isShowList;

        public bool IsShowList
        {
            get { return isShowList; }
            set
            {
                isShowList = value;
                OnPropertyChanged("IsShowList");
            }
        }

        private bool isShowDetail;

        public bool IsShowDetail
        {
            get { return isShowDetail; }
            set { isShowDetail = value; OnPropertyChanged("IsShowDetail"); }
        }
        public bool IsQueryError;

        private bool isShowMessage;

        public bool IsShowMessage
        {
            get { return isShowMessage; }
            set { isShowMessage = value; OnPropertyChanged("IsShowMessage"); }
        }

        private bool isShowTwoRowsButton;

        public bool IsShowTwoRowsButton
        {
            get { return isShowTwoRowsButton; }
            set { isShowTwoRowsButton = value; OnPropertyChanged("IsShowTwoRowsButton"); }
        }

        /// <summary>
        /// IsAddVIPFlow starts false and IsModifyVIPFlow starts true. The two are independent
        /// fields, so setting one does not clear the other.
        /// </summary>
        private bool _isAddVIPFlow;

        public bool IsAddVIPFlow
        {
            get { return _isAddVIPFlow; }
            set { _isAddVIPFlow = value; OnPropertyChanged("IsAddVIPFlow"); }
        }
        private bool _isModifyVIPFlow = true;

        public bool IsModifyVIPFlow
        {
            get { return _isModifyVIPFlow; }
            set { _isModifyVIPFlow = value; OnPropertyChanged("IsModifyVIPFlow"); }
        }

        private string _addVIPFlowStr;

        public string AddVIPFlowStr
        {
            get { return _addVIPFlowStr; }
            set { _addVIPFlowStr = value; OnPropertyChanged("AddVIPFlowStr"); }
        }

        private bool isShowEnter = true;

        public bool IsShowEnter
        {
            get { return isShowEnter; }
            set
            {
                isShowEnter = value;
                OnPropertyChanged("IsShowEnter");
            }
        }

        private bool _isShowRecharge;

        public bool IsShowRecharge
        {
            get { return _isShowRecharge; }
            set { _isShowRecharge = value; OnPropertyChanged("IsShowRecharge"); }
        }
        private bool _isShowModify;

        public bool IsShowModify
        {
            get { return _isShowModify; }
            set { _isShowModify = value; OnPropertyChanged("IsShowModify"); }
        }
        private bool _isShowRenewal;

        public bool IsShowRenewal
        {
            get { return _isShowRenewal; }
            set { _isShowRenewal = value; OnPropertyChanged("IsShowRenewal"); }
        }

        private bool isShowAdd;

        public bool IsShowAdd
        {
            get { return isShowAdd; }
            set { isShowAdd = value; OnPropertyChanged("IsShowAdd"); }
        }

        private string _plusName;

        public string PlusName
        {
            get { return _plusName; }
            set { _plusName = value; OnPropertyChanged("PlusName"); }
        }

        private string cancelText = K.Controls.Properties.Lang.bt_cancel_payment;

        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; OnPropertyChanged("CancelText"); }
        }
        private string enterText = K.Controls.Properties.Lang.bt_sure_payment;

        public string EnterText
        {
            get { return enterText; }
            set { enterText = value; OnPropertyChanged("EnterText"); }
        }
        private int closeShowPostion;

        public int CloseShowPostion
        {
            get { return closeShowPostion; }
            set { closeShowPostion = value; OnPropertyChanged("CloseShowPostion"); }
        }
        private bool vipQuickPay;

        public bool VipQuickPay
        {
            get { return vipQuickPay; }
            set { vipQuickPay = value; OnPropertyChanged("VipQuickPay"); }
        }
        private bool isShowWait;

        public bool IsShowWait
        {
            get { return isShowWait; }
            set { isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }
        private bool showKeyborder = true;

        public bool ShowKeyborder
        {
            get
            {
                return showKeyborder;
            }
            set { showKeyborder = value; OnPropertyChanged("ShowKeyborder"); }
        }
        /// <summary>
        /// ShowMesg and ShowList use Visibility and start Hidden, which in WPF keeps the element's
        /// layout space, unlike Collapsed. The other show flags in this model are bools.
        /// </summary>
        private Visibility showMesg = Visibility.Hidden;

        public Visibility ShowMesg
        {
            get
            {
                return showMesg;
            }
            // The notice is raised as "ShowMesg", matching the property name, so a binding on
            // ShowMesg refreshes when it changes.
            set { showMesg = value; OnPropertyChanged("ShowMesg"); }
        }
        private Visibility showList = Visibility.Hidden;

        public Visibility ShowList
        {
            get
            {
                return showList;
            }
            set { showList = value; OnPropertyChanged("ShowList"); }
        }
        /// <summary>
        /// ShowReadCard, like ShowKeyborder and IsShowEnter, starts true, so these parts are on for
        /// a new model until turned off.
        /// </summary>
        private bool showReadCard = true;

        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                OnPropertyChanged("ShowReadCard");
            }
        }

        public bool IsQueryFuncMode;
        private bool isShowStoreIcon;

        public bool IsShowStoreIcon
        {
            get { return isShowStoreIcon; }
            set { isShowStoreIcon = value; OnPropertyChanged("IsShowStoreIcon"); }
        }
        public string ShowStoreIconMsg { get; set; }
        /// <summary>
        /// The backing field isVipBill is public. Writing it directly changes the value without the
        /// notice that the IsVipBill setter raises.
        /// </summary>
        public bool isVipBill = false;

        public bool IsVipBill
        {
            get { return isVipBill; }
            set { isVipBill = value; OnPropertyChanged("IsVipBill"); }
        }

        /// <summary>
        /// Only Vips is filled here, with an AsyncObervableCollection; CurrentVips, Coupons and Vip
        /// remain null until assigned.
        /// </summary>
        public QueryVipModel()
        {
            Vips = new AsyncObervableCollection<QueryVip>();
        }
    }
}
