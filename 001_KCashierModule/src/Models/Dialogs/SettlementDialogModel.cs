/*
 * Holds the bindable state for a settlement and shift report dialog: sales rows, payment, member
 * recharge and staff lists, plus paging, layout and message-box fields. Nearly every setter stores
 * its value and then raises OnPropertyChanged with the property's name, so a bound view refreshes
 * on each assignment. Three paged sections (sales, member recharge and staff) share the four arrow
 * icon strings loaded in the constructor. Setting a section's current page picks a dim or live
 * left and right arrow from that page and the section's total. Field initializers and the
 * constructor read Application.Current.Resources, so the object can only be built inside a running
 * WPF application that holds those keys.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using K.Model.Responses;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class SettlementDialogModel : BaseModel
    {
        private string title;
        /// <summary>
        /// 标题栏名称
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 类型：Main：主界面，Dialog：弹窗，Edit修改弹窗
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Starts as an empty collection rather than null, so a bound list shows nothing until rows
        /// arrive. Adding rows is announced by the collection's own change events, while replacing
        /// the whole collection goes through this setter and raises DailySettlement.
        /// </summary>
        private ObservableCollection<SettlementDutyModel> dailySettlement = new ObservableCollection<SettlementDutyModel>();
        /// <summary>
        /// 结算销售数据
        /// </summary>
        public ObservableCollection<SettlementDutyModel> DailySettlement
        {
            get { return dailySettlement; }
            set
            {
                dailySettlement = value;
                OnPropertyChanged("DailySettlement");

            }
        }
        /// <summary>
        /// Starts as a new instance, so bindings to its members resolve from the start instead of
        /// hitting a null source.
        /// </summary>
        private SettlementDutyModel dutySettlement = new SettlementDutyModel();
        /// <summary>
        /// 结班销售数据
        /// </summary>
        public SettlementDutyModel DutySettlement
        {
            get { return dutySettlement; }
            set
            {
                dutySettlement = value;
                OnPropertyChanged("DutySettlement");

            }
        }
        


        private bool showPage;
        /// <summary>
        /// 是否显示翻页箭头
        /// </summary>
        public bool ShowPage
        {
            get { return showPage; }
            set
            {
                showPage = value;
                OnPropertyChanged("ShowPage");
            }
        }
        private int curPage;
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurPage
        {
            get { return curPage; }
            set
            {
                curPage = value;
                OnPropertyChanged("CurPage");
            }
        }
        private int totalPage;
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }

        /// <summary>
        /// The four arrow image strings shared by the paged sections. Each current-page setter
        /// copies one of them into its own section's arrow properties. The Null pair is chosen when
        /// the page can't move further that way, and the Full pair when it can.
        /// </summary>
        string _LeftNullIcon;
        string _LeftFullIcon;
        string _RightNullIcon;
        string _RightFullIcon;

        /// <summary>
        /// Runs after the field initializers, which already read LeftIcon and RightIcon for the
        /// starting arrows. The left dim arrow loads the same LeftIcon key and the right live arrow
        /// loads the same RightIcon key, so every section starts looking like page one of several.
        /// If a key is missing, the indexer yields null and ToString() throws during construction.
        /// </summary>
        public SettlementDialogModel()
        {
            _LeftNullIcon = Application.Current.Resources["LeftIcon"].ToString();
            _LeftFullIcon = Application.Current.Resources["LeftFullIcon"].ToString();
            _RightNullIcon = Application.Current.Resources["RightNullIcon"].ToString();
            _RightFullIcon = Application.Current.Resources["RightIcon"].ToString();
        }


        private bool showSalePage;
        /// <summary>
        /// 销售部分是否显示翻页箭头
        /// </summary>
        public bool ShowSalePage
        {
            get { return showSalePage; }
            set
            {
                showSalePage = value;
                OnPropertyChanged("ShowSalePage");
            }
        }
        /// <summary>
        /// Initialised from the same key as _LeftNullIcon, so before any page is set the sales left
        /// arrow already shows the state that CurSalePage would choose for page 1.
        /// </summary>
        private string leftIcon = Application.Current.Resources["LeftIcon"].ToString();
        /// <summary>
        /// 左箭头
        /// </summary>
        public string LeftIcon
        {
            get { return leftIcon; }
            set
            {
                leftIcon = value;
                OnPropertyChanged("LeftIcon");
            }
        }

        /// <summary>
        /// Initialised from the same key as _RightFullIcon. It switches to the dim icon only after
        /// CurSalePage reaches a positive TotalSalePage.
        /// </summary>
        private string rightIcon = Application.Current.Resources["RightIcon"].ToString();
        /// <summary>
        /// 右箭头
        /// </summary>
        public string RightIcon
        {
            get { return rightIcon; }
            set
            {
                rightIcon = value;
                OnPropertyChanged("RightIcon");
            }

        }

        private int curSalePage;
        /// <summary>
        /// 销售部分当前页
        /// </summary>
        public int CurSalePage
        {
            get { return curSalePage; }
            set
            {
                // Page 1 or lower, including 0 and negative values, dims the left arrow; any page
                // from 2 up makes it live.
                if (value <= 1)
                {
                    LeftIcon = _LeftNullIcon;
                }
                else
                {
                    LeftIcon = _LeftFullIcon;
                }

                // This compares against TotalSalePage, so set the sales total before the page
                // for the right arrow to dim on the last page.
                if (value >= TotalSalePage && TotalSalePage > 0)
                {
                    RightIcon = _RightNullIcon;
                }
                else
                {
                    RightIcon = _RightFullIcon;
                }
                // The arrows are updated before the page is stored and announced, so listeners on
                // CurSalePage already see matching icons. Example with TotalSalePage 3: page 1
                // gives a dim left and live right, page 2 gives both live, and page 3 gives a live
                // left and dim right. With TotalSalePage 0 the right arrow stays live on every
                // page. The value is stored as given, with no clamping to 1..TotalSalePage.
                curSalePage = value;
                OnPropertyChanged("CurSalePage");
            }
        }
        /// <summary>
        /// Setting the total alone doesn't refresh the arrows; they are recomputed only when
        /// CurSalePage is next assigned.
        /// </summary>
        private int totalSalePage;
        /// <summary>
        /// 销售部分总页数
        /// </summary>
        public int TotalSalePage
        {
            get { return totalSalePage; }
            set
            {
                totalSalePage = value;
                OnPropertyChanged("TotalSalePage");
            }
        }
        /// <summary>
        /// Defaults to 8 rows per sales page. Nothing in this class derives TotalSalePage from it,
        /// so the code that pages the data must set both. For example, 20 rows at 8 per page fill
        /// pages of 8, 8 and 4, which is a total of 3.
        /// </summary>
        private int pageSaleSize = 8;
        /// <summary>
        /// 销售部分每页展示数量
        /// </summary>
        public int PageSaleSize
        {
            get { return pageSaleSize; }
            set
            {
                pageSaleSize = value;
                OnPropertyChanged("PageSaleSize");
            }
        }
        private ObservableCollection<PayList> payInLists = new ObservableCollection<PayList>();
        /// <summary>
        /// 内部员工收现金额
        /// </summary>
        public ObservableCollection<PayList> PayInLists
        {
            get { return payInLists; }
            set
            {
                payInLists = value;
                OnPropertyChanged("PayInLists");
            }
        }

        private ObservableCollection<PayList> payLists = new ObservableCollection<PayList>();
        /// <summary>
        /// 支付方式
        /// </summary>
        public ObservableCollection<PayList> PayLists
        {
            get { return payLists; }
            set
            {
                payLists = value;
                OnPropertyChanged("PayLists");
            }

        }


        private bool showVipRechargePage;
        /// <summary>
        /// 会员充值是否显示翻页箭头
        /// </summary>
        public bool ShowVipRechargePage
        {
            get { return showVipRechargePage; }
            set
            {
                showVipRechargePage = value;
                OnPropertyChanged("ShowVipRechargePage");
            }
        }
        /// <summary>
        /// Separate from the sales arrows, so each section dims independently. It starts from the
        /// same key as _LeftNullIcon, matching page 1.
        /// </summary>
        private string leftVipIcon = Application.Current.Resources["LeftIcon"].ToString();
        /// <summary>
        /// 左箭头
        /// </summary>
        public string LeftVipIcon
        {
            get { return leftVipIcon; }
            set
            {
                leftVipIcon = value;
                OnPropertyChanged("LeftVipIcon");
            }
        }

        /// <summary>
        /// Starts from the same key as _RightFullIcon, so it stays live until CurVipRechargePage
        /// reaches a positive TotalVipRechargePage.
        /// </summary>
        private string rightVipIcon = Application.Current.Resources["RightIcon"].ToString();
        /// <summary>
        /// 右箭头
        /// </summary>
        public string RightVipIcon
        {
            get { return rightVipIcon; }
            set
            {
                rightVipIcon = value;
                OnPropertyChanged("RightVipIcon");
            }

        }

        private ObservableCollection<PayList> vipInList = new ObservableCollection<PayList>();
        /// <summary>
        /// 会员充值
        /// </summary>
        public ObservableCollection<PayList> VipInList
        {
            get { return vipInList; }
            set
            {
                vipInList = value;
                OnPropertyChanged("VipInList");
            }
        }

        private int curVipRechargePage;
        /// <summary>
        /// 会员充值当前页
        /// </summary>
        public int CurVipRechargePage
        {
            get { return curVipRechargePage; }
            set
            {
                // Same rules as CurSalePage, but it compares against TotalVipRechargePage and
                // writes LeftVipIcon and RightVipIcon. Set the total first, because the right
                // arrow compares against whatever total is current at this moment.
                if (value <= 1)
                {
                    LeftVipIcon = _LeftNullIcon;
                }
                else
                {
                    LeftVipIcon = _LeftFullIcon;
                }

                // Example at the default 2 entries per page: 5 entries give 3 pages, and page 3
                // dims the right arrow. If the total is still 0, the right arrow stays live.
                if (value >= TotalVipRechargePage && TotalVipRechargePage > 0)
                {
                    RightVipIcon = _RightNullIcon;
                }
                else
                {
                    RightVipIcon = _RightFullIcon;
                }
                curVipRechargePage = value;
                OnPropertyChanged("CurVipRechargePage");
            }
        }

        /// <summary>
        /// Assigning the total doesn't touch the arrows; only the next CurVipRechargePage
        /// assignment recomputes them.
        /// </summary>
        private int totalVipRechargePage;
        /// <summary>
        /// 会员充值总页数
        /// </summary>
        public int TotalVipRechargePage
        {
            get { return totalVipRechargePage; }
            set
            {
                totalVipRechargePage = value;
                OnPropertyChanged("TotalVipRechargePage");
            }
        }

        /// <summary>
        /// Defaults to 2 entries per member-recharge page. As with the sales section, the matching
        /// total page count is not computed here.
        /// </summary>
        private int pageVipRechargeSize = 2;
        /// <summary>
        /// 会员充值每页展示数量
        /// </summary>
        public int PageVipRechargeSize
        {
            get { return pageVipRechargeSize; }
            set
            {
                pageVipRechargeSize = value;
                OnPropertyChanged("PageVipRechargeSize");
            }
        }

        private double vipSpWidth = 395;
        /// <summary>
        /// 会员充值权重
        /// </summary>
        public double VipSpWidth
        {
            get { return vipSpWidth; }
            set
            {
                vipSpWidth = value;
                OnPropertyChanged("VipSpWidth");
            }
        }

        private double columDefaultWidth = 120;
        /// <summary>
        /// 列默认宽度
        /// </summary>
        public double ColumDefaultWidth
        {
            get { return columDefaultWidth; }
            set
            {
                columDefaultWidth = value;
                OnPropertyChanged("ColumDefaultWidth");
            }
        }

        /// <summary>
        /// Left and right margins of 30 around a 60-wide name add up to 30 + 60 + 30 = 120, the
        /// same as ColumDefaultWidth. Changing one of these three values breaks that match unless
        /// the others follow.
        /// </summary>
        private Thickness columNameMargin = new Thickness(30, 0, 30, 0);
        /// <summary>
        /// 栏目名称边距
        /// </summary>
        public Thickness ColumNameMargin
        {
            get { return columNameMargin; }
            set
            {
                columNameMargin = value;
                OnPropertyChanged("ColumNameMargin");
            }
        }

        private double columNameWidth = 60;
        /// <summary>
        /// 栏目名称宽度
        /// </summary>
        public double ColumNameWidth
        {
            get { return columNameWidth; }
            set
            {
                columNameWidth = value;
                OnPropertyChanged("ColumNameWidth");
            }
        }

        /// <summary>
        /// Starts at 40. No setter in this class changes it when a paging flag changes, so the view
        /// shows whatever size the caller last assigned.
        /// </summary>
        private double fontSize40_28 = 40;
        /// <summary>
        /// 字体大小 有翻页按钮时字体：40，无翻页按钮：28
        /// </summary>
        public double FontSize40_28
        {
            get { return fontSize40_28; }
            set
            {
                fontSize40_28 = value;
                OnPropertyChanged("FontSize40_28");
            }
        }

        private double fontSize36_28 = 40;
        /// <summary>
        /// 字体大小 有翻页按钮时字体：36，无翻页按钮：28
        /// </summary>
        public double FontSize36_28
        {
            get { return fontSize36_28; }
            set
            {
                fontSize36_28 = value;
                OnPropertyChanged("FontSize36_28");
            }
        }

        private double fontSize36_20 = 40;
        /// <summary>
        /// 字体大小 有翻页按钮时字体：36，无翻页按钮：20
        /// </summary>
        public double FontSize36_20
        {
            get { return fontSize36_20; }
            set
            {
                fontSize36_20 = value;
                OnPropertyChanged("FontSize36_20");
            }
        }

        private bool showVipAll;
        /// <summary>
        /// 会员充值是否显示查看全部
        /// </summary>
        public bool ShowVipAll
        {
            get { return showVipAll; }
            set
            {
                showVipAll = value;
                OnPropertyChanged("ShowVipAll");
            }
        }

        private bool isShowAllVipInfo;
        /// <summary>
        /// 反显全部会员充值信息调整
        /// </summary>
        public bool IsShowAllVipInfo
        {
            get { return isShowAllVipInfo; }
            set
            {
                isShowAllVipInfo = value;
                OnPropertyChanged("IsShowAllVipInfo");
            }
        }

        private string vipRechargeTitle = "会员充值-全部信息";
        /// <summary>
        /// 会员充值标题
        /// </summary>
        public string VipRechargeTitle
        {
            get { return vipRechargeTitle; }
            set
            {
                vipRechargeTitle = value;
                OnPropertyChanged("VipRechargeTitle");
            }
        }
        /// <summary>
        /// Holds VipRechargeInfo rows, a different element type from the PayList collections
        /// VipInList and VipList, so the two kinds of list can't be swapped into each other's
        /// bindings.
        /// </summary>
        private ObservableCollection<VipRechargeInfo> showVipRechargeList = new ObservableCollection<VipRechargeInfo>();
        /// <summary>
        /// 根据是否显示全部信息显示集合
        /// </summary>
        public ObservableCollection<VipRechargeInfo> ShowVipRechargeList
        {
            get { return showVipRechargeList; }
            set
            {
                showVipRechargeList = value;
                OnPropertyChanged("ShowVipRechargeList");
            }
        }

        private ObservableCollection<PayList> vipList = new ObservableCollection<PayList>();
        /// <summary>
        /// 会员充值
        /// </summary>
        public ObservableCollection<PayList> VipList
        {
            get { return vipList; }
            set
            {
                vipList = value;
                OnPropertyChanged("VipList");
            }

        }


        
        /// <summary>
        /// Staff-section arrows, kept apart from the sales and member-recharge arrows. They start
        /// from the same keys as _LeftNullIcon and _RightFullIcon, matching page 1 of several.
        /// </summary>
        private string leftExInIcon = Application.Current.Resources["LeftIcon"].ToString();
        /// <summary>
        /// 左箭头
        /// </summary>
        public string LeftExInIcon
        {
            get { return leftExInIcon; }
            set
            {
                leftExInIcon = value;
                OnPropertyChanged("LeftExInIcon");
            }
        }

        private string rightExInIcon = Application.Current.Resources["RightIcon"].ToString();
        /// <summary>
        /// 右箭头
        /// </summary>
        public string RightExInIcon
        {
            get { return rightExInIcon; }
            set
            {
                rightExInIcon = value;
                OnPropertyChanged("RightExInIcon");
            }

        }

        private bool showExInPage;
        /// <summary>
        /// 内部员工是否显示翻页箭头
        /// </summary>
        public bool ShowExInPage
        {
            get { return showExInPage; }
            set
            {
                showExInPage = value;
                OnPropertyChanged("ShowExInPage");
            }
        }
        private int curExInPage;
        /// <summary>
        /// 内部员工当前页
        /// </summary>
        public int CurExInPage
        {
            get { return curExInPage; }
            set
            {
                // Same rules as the other current-page setters. Page 1 or lower dims the left
                // arrow.
                if (value <= 1)
                {
                    LeftExInIcon = _LeftNullIcon;
                }
                else
                {
                    LeftExInIcon = _LeftFullIcon;
                }

                // The right arrow dims only when the page is at or past a positive TotalExInPage.
                // For example, with a total of 2, pages 2 and 3 both dim it, and with a total of 0
                // it never dims. The icons change before curExInPage is stored and announced.
                if (value >= TotalExInPage && TotalExInPage > 0)
                {
                    RightExInIcon = _RightNullIcon;
                }
                else
                {
                    RightExInIcon = _RightFullIcon;
                }
                curExInPage = value;
                OnPropertyChanged("CurExInPage");
            }
        }
        /// <summary>
        /// Changing the total doesn't refresh the staff arrows until CurExInPage is assigned again,
        /// so set the total before the page.
        /// </summary>
        private int totalExInPage;
        /// <summary>
        /// 内部员工总页数
        /// </summary>
        public int TotalExInPage
        {
            get { return totalExInPage; }
            set
            {
                totalExInPage = value;
                OnPropertyChanged("TotalExInPage");
            }
        }
        /// <summary>
        /// Defaults to 2 rows per staff page. TotalExInPage is set independently of it.
        /// </summary>
        private int pageExInSize = 2;
        /// <summary>
        /// 内部员工每页展示数量
        /// </summary>
        public int PageExInSize
        {
            get { return pageExInSize; }
            set
            {
                pageExInSize = value;
                OnPropertyChanged("PageExInSize");
            }
        }

        private ObservableCollection<PayList> exInList = new ObservableCollection<PayList>();
        /// <summary>
        /// 内部员工
        /// </summary>
        public ObservableCollection<PayList> ExInList
        {
            get { return exInList; }
            set
            {
                exInList = value;
                OnPropertyChanged("ExInList");
            }

        }

        private ObservableCollection<PayList> exList = new ObservableCollection<PayList>();
        /// <summary>
        /// 内部员工
        /// </summary>
        public ObservableCollection<PayList> ExList
        {
            get { return exList; }
            set
            {
                exList = value;
                OnPropertyChanged("ExList");
            }

        }

        /// <summary>
        /// Operator rows, each carrying its own Check flag. Selection lives on the rows, not in
        /// this model.
        /// </summary>
        private ObservableCollection<Oper> operList = new ObservableCollection<Oper>();
        /// <summary>
        /// 操作员数据
        /// </summary>
        public ObservableCollection<Oper> OperList
        {
            get { return operList; }
            set
            {
                operList = value;
                OnPropertyChanged("OperList");
            }
        }

        private bool isShowOper;
        /// <summary>
        /// 是否显示操作员信息
        /// </summary>
        public bool IsShowOper
        {
            get { return isShowOper; }
            set
            {
                isShowOper = value;
                OnPropertyChanged("IsShowOper");
            }
        }
        private double payWidth;
        /// <summary>
        /// 支付方式宽度
        /// </summary>
        public double PayWidth
        {
            get { return payWidth; }
            set
            {
                payWidth = value;
                OnPropertyChanged("PayWidth");
            }

        }
        private double payHeight;
        /// <summary>
        /// 支付方式高度
        /// </summary>
        public double PayHeight
        {
            get { return payHeight; }
            set
            {
                payHeight = value;
                OnPropertyChanged("PayHeight");
            }
        }

        private bool showDetail;
        /// <summary>
        /// 是否显示支付明细
        /// </summary>
        public bool ShowDetail
        {
            get { return showDetail; }
            set
            {
                showDetail = value;
                OnPropertyChanged("ShowDetail");
            }
        }
        private string detailPayName;
        /// <summary>
        /// 支付明细下支付方式名称
        /// </summary>
        public string DetailPayName
        {
            get { return detailPayName; }
            set
            {
                detailPayName = value;
                OnPropertyChanged("DetailPayName");
            }
        }
        /// <summary>
        /// Stored as preformatted text. The subtraction is done wherever the value is produced, not
        /// in this property.
        /// </summary>
        private string detailSumAmt;
        /// <summary>
        /// 支付明细下支付净额 = 总额 - 退货
        /// </summary>
        public string DetailSumAmt
        {
            get { return detailSumAmt; }
            set
            {
                detailSumAmt = value;
                OnPropertyChanged("DetailSumAmt");
            }
        }
        private string detailTotalAmt;
        /// <summary>
        /// 支付明细下支付 总额
        /// </summary>
        public string DetailTotalAmt
        {
            get { return detailTotalAmt; }
            set
            {
                detailTotalAmt = value;
                OnPropertyChanged("DetailTotalAmt");
            }
        }
        private bool isShowDateQKey;
        /// <summary>
        /// 是否显示时间切换按键
        /// </summary>
        public bool IsShowDateQKey
        {
            get { return isShowDateQKey; }
            set
            {
                isShowDateQKey = value;
                OnPropertyChanged("IsShowDateQKey");
            }
        }

        private bool isShowWait;
        /// <summary>
        /// 是否显示等待
        /// </summary>
        public bool IsShowWait
        {
            get { return isShowWait; }
            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }
        /// <summary>
        /// Starts as a relative pack path into a referenced assembly's Images folder and stays so
        /// until IconType is assigned.
        /// </summary>
        string icon = "/TelsaTia.CashierModule;component/Images/warnicon.png";
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        IconTypes iconType;
        /// <summary>
        /// 提示消息枚举
        /// </summary>
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                // Icon takes whatever description text EnumHelper returns for the new value. It is
                // set before iconType is stored, so the Icon notification fires ahead of the
                // IconType notification.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                iconType = value;
                OnPropertyChanged("IconType");
            }
        }
        bool isShow;
        public bool IsShow
        {
            get { return isShow; }
            set { isShow = value; OnPropertyChanged("IsShow"); }
        }
        string message;
        /// <summary>
        /// 消息体
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }


        bool isShowRefundCard;
        /// <summary>
        /// 退卡才显示
        /// </summary>
        public bool IsShowRefundCard
        {
            get { return isShowRefundCard; }
            set
            {
                isShowRefundCard = value;
                OnPropertyChanged("IsShowRefundCard");
            }
        }

        bool isShowRechargeNum;
        /// <summary>
        /// 充值才显示
        /// </summary>
        public bool IsShowRechargeNum
        {
            get { return isShowRechargeNum; }
            set
            {
                isShowRechargeNum = value;
                OnPropertyChanged("IsShowRechargeNum");
            }
        }

        bool isShowCreditNum;
        /// <summary>
        /// 挂售才显示
        /// </summary>
        public bool IsShowCreditNum
        {
            get { return isShowCreditNum; }
            set
            {
                isShowCreditNum = value;
                OnPropertyChanged("IsShowCreditNum");
            }
        }
    }

    /// <summary>
    /// A selectable operator row. Each property except Index raises its own change notification.
    /// </summary>
    public class Oper : BaseModel
    {
        /// <summary>
        /// A plain auto-property with no change notification, so a bound view reads it once and a
        /// later reassignment won't refresh the display.
        /// </summary>
        public int Index { get; set; }
        private string no;
        /// <summary>
        /// 编码
        /// </summary>
        public string No
        {
            get { return no; }
            set
            {
                no = value;
                OnPropertyChanged("No");
            }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string key;
        /// <summary>
        /// 主键
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                OnPropertyChanged("Key");
            }
        }

        private bool check;
        /// <summary>
        /// 选中标识
        /// </summary>
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
    }

    /// <summary>
    /// Row type for ShowVipRechargeList. Its three members are plain auto-properties kept as text,
    /// so they must be filled before the row is bound, because later changes raise no notification.
    /// </summary>
    public class VipRechargeInfo : BaseModel
    {
        public string TextName { get; set; }
        public string TotalNum { get; set; }
        public string TotalAmt { get; set; }

    }
}
