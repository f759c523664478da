/*
 * Holds the bindable state of the cashier screen on BaseModel. This covers the sale list and
 * totals, member details and quick-pay choices, weight readings, several paged lists of goods and
 * tabs with their page counters, font sizes and layout measures, and a summary of the previous
 * order. Each setter stores its value and calls OnPropertyChanged with its own property name, with
 * no equality check, so an unchanged value still notifies. No property is derived from another, so
 * callers keep counters, indexes and lists in step. InitResource refreshes two member icons from
 * the application resources.
 */
using K.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace K.CashierModule.Models
{
    /// <summary>
    /// Names that differ only in case or by a suffix, such as CurrentDate, Currentdate and
    /// CurrentdateTime, or isVipFastPay and IsVipQuickPay, are distinct members. A binding path
    /// must match the exact spelling.
    /// </summary>
    public class CashierModel : BaseModel
    {
        /// <summary>
        /// Created empty with the model, so it is not null unless null is assigned. Items added or
        /// removed go through the collection, not this setter.
        /// </summary>
        private ObservableCollection<SaleItem> _saleItemList = new ObservableCollection<SaleItem>();

        public ObservableCollection<SaleItem> SaleItemList
        {
            get { return _saleItemList; }
            set { _saleItemList = value; OnPropertyChanged("SaleItemList"); }
        }

        /// <summary>
        /// Total is text set by callers. It is neither summed from SaleItemList nor linked to
        /// OriginalTotalPrice.
        /// </summary>
        private string _total;

        public string Total
        {
            get { return _total; }
            set { _total = value; OnPropertyChanged("Total"); }
        }

        /// <summary>
        /// HoldNumber, HoldCount and IsShowHoldNumber are set separately, and nothing here keeps
        /// them consistent.
        /// </summary>
        private string _holdNumber;

        public string HoldNumber
        {
            get { return _holdNumber; }
            set { _holdNumber = value; OnPropertyChanged("HoldNumber"); }
        }

        private bool _isHanding;

        public bool IsHanding
        {
            get { return _isHanding; }
            set { _isHanding = value; OnPropertyChanged("IsHanding"); }
        }

        private bool _hasVip;

        public bool HasVip
        {
            get { return _hasVip; }
            set { _hasVip = value; OnPropertyChanged("HasVip"); }
        }

        private bool _isShowSetting;

        public bool IsShowSetting
        {
            get { return _isShowSetting; }
            set { _isShowSetting = value; OnPropertyChanged("IsShowSetting"); }
        }

        /// <summary>
        /// Starts as Collapsed, so the element takes no layout space until it is made visible.
        /// </summary>
        private Visibility _takeoutBallShow = Visibility.Collapsed;

        public Visibility TakeoutBallShow
        {
            get { return _takeoutBallShow; }
            set { _takeoutBallShow = value; OnPropertyChanged("TakeoutBallShow"); }
        }

        /// <summary>
        /// Also starts as Collapsed.
        /// </summary>
        private Visibility _takeoutBallWillShow = Visibility.Collapsed;

        public Visibility TakeoutBallWillShow
        {
            get { return _takeoutBallWillShow; }
            set { _takeoutBallWillShow = value; OnPropertyChanged("TakeoutBallWillShow"); }
        }

        /// <summary>
        /// There is no initializer, so this starts as Visibility.Visible, the enum's zero value,
        /// unlike the two Collapsed properties above.
        /// </summary>
        private Visibility _takeoutBallWillShow_new;

        public Visibility TakeoutBallWillShow_new
        {
            get { return _takeoutBallWillShow_new; }
            set { _takeoutBallWillShow_new = value; OnPropertyChanged("TakeoutBallWillShow_new"); }
        }

        private double _takeoutBall_Y;

        /// <summary>
        /// TakeoutBall_Y is a double, while TakeOutBallCanvasBottom, spelled with a capital O, is a
        /// separate int.
        /// </summary>
        public double TakeoutBall_Y
        {
            get { return _takeoutBall_Y; }
            set { _takeoutBall_Y = value; OnPropertyChanged("TakeoutBall_Y"); }
        }

        private string _printStr = "自动打印";

        /// <summary>
        /// 外卖球打印开关的文字（与任务栏的外卖球相同）
        /// </summary>
        public string PrintStr
        {
            get { return _printStr; }
            set { _printStr = value; OnPropertyChanged("PrintStr"); }
        }

        private bool _isPrint;

        /// <summary>
        /// IsPrint starts false while PrintStr starts with its caption text; changing one does not
        /// change the other.
        /// </summary>
        public bool IsPrint
        {
            get { return _isPrint; }
            set { _isPrint = value; OnPropertyChanged("IsPrint"); }
        }

        private string _processedCount;

        /// <summary>
        /// ProcessedCount, PickupCount and MessageCount are text and start null, so any number
        /// formatting is done before assignment.
        /// </summary>
        public string ProcessedCount
        {
            get { return _processedCount; }
            set { _processedCount = value; OnPropertyChanged("ProcessedCount"); }
        }

        private string _pickupCount;

        public string PickupCount
        {
            get { return _pickupCount; }
            set { _pickupCount = value; OnPropertyChanged("PickupCount"); }
        }

        private string _messageCount;

        public string MessageCount
        {
            get { return _messageCount; }
            set { _messageCount = value; OnPropertyChanged("MessageCount"); }
        }

        private bool _isOnline;

        /// <summary>
        /// IsOnline and HasUpdate start false until callers set them.
        /// </summary>
        public bool IsOnline
        {
            get { return _isOnline; }
            set { _isOnline = value; OnPropertyChanged("IsOnline"); }
        }

        private bool _hasUpdate;

        public bool HasUpdate
        {
            get { return _hasUpdate; }
            set { _hasUpdate = value; OnPropertyChanged("HasUpdate"); }
        }

        private bool _isReturnType;

        public bool IsReturnType
        {
            get { return _isReturnType; }
            set { _isReturnType = value; OnPropertyChanged("IsReturnType"); }
        }

        private Visibility _showPayLoadingVis = Visibility.Collapsed;

        /// <summary>
        /// Starts as Collapsed. ShowLoadingVis further down is a separate Visibility that also
        /// starts Collapsed.
        /// </summary>
        public Visibility ShowPayLoadingVis
        {
            get { return _showPayLoadingVis; }
            set { _showPayLoadingVis = value; OnPropertyChanged("ShowPayLoadingVis"); }
        }

        private bool _isVipFastPay;

        /// <summary>
        /// The name is lowercase, and the notification uses the same lowercase string. It is a
        /// different member from IsVipQuickPay and from the Visibility property IsShowVipFastPay.
        /// </summary>
        public bool isVipFastPay
        {
            get { return _isVipFastPay; }
            set { _isVipFastPay = value; OnPropertyChanged("isVipFastPay"); }
        }

        private decimal _originalTotalPrice;

        /// <summary>
        /// This is the only decimal amount in the class. Total and Amount are strings, so comparing
        /// them with this value needs parsing by the caller.
        /// </summary>
        public decimal OriginalTotalPrice
        {
            get { return _originalTotalPrice; }
            set { _originalTotalPrice = value; OnPropertyChanged("OriginalTotalPrice"); }
        }

        private bool _roundChecked;

        /// <summary>
        /// RoundChecked and RoundVis start false and are independent flags.
        /// </summary>
        public bool RoundChecked
        {
            get { return _roundChecked; }
            set { _roundChecked = value; OnPropertyChanged("RoundChecked"); }
        }

        private Action _getFocusedAction;

        /// <summary>
        /// Only the delegate is stored. It stays null until assigned, and setting it does not call
        /// it.
        /// </summary>
        public Action GetFocusedAction
        {
            get { return _getFocusedAction; }
            set { _getFocusedAction = value; OnPropertyChanged("GetFocusedAction"); }
        }

        private ObservableCollection<KeyValue> _topSetting = new ObservableCollection<KeyValue>();

        /// <summary>
        /// TopSetting and BottomSetting start as empty collections for callers to fill.
        /// </summary>
        public ObservableCollection<KeyValue> TopSetting
        {
            get { return _topSetting; }
            set { _topSetting = value; OnPropertyChanged("TopSetting"); }
        }

        private ObservableCollection<KeyValue> _bottomSetting = new ObservableCollection<KeyValue>();

        public ObservableCollection<KeyValue> BottomSetting
        {
            get { return _bottomSetting; }
            set { _bottomSetting = value; OnPropertyChanged("BottomSetting"); }
        }

        private bool _isShow;

        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; OnPropertyChanged("IsShow"); }
        }

        private string _vipText1;

        /// <summary>
        /// VipText1 to VipText3 are three separate strings, each with its own notification.
        /// </summary>
        public string VipText1
        {
            get { return _vipText1; }
            set { _vipText1 = value; OnPropertyChanged("VipText1"); }
        }

        private string _vipText2;

        public string VipText2
        {
            get { return _vipText2; }
            set { _vipText2 = value; OnPropertyChanged("VipText2"); }
        }

        private string _vipText3;

        public string VipText3
        {
            get { return _vipText3; }
            set { _vipText3 = value; OnPropertyChanged("VipText3"); }
        }

        private string _vipMCodeIcon;

        public string VipMCodeIcon
        {
            get { return _vipMCodeIcon; }
            set { _vipMCodeIcon = value; OnPropertyChanged("VipMCodeIcon"); }
        }

        private double _vipFontSize;

        /// <summary>
        /// VipFontSize is a double and VipImgSize an int; both start at 0.
        /// </summary>
        public double VipFontSize
        {
            get { return _vipFontSize; }
            set { _vipFontSize = value; OnPropertyChanged("VipFontSize"); }
        }

        private int _vipImgSize;

        public int VipImgSize
        {
            get { return _vipImgSize; }
            set { _vipImgSize = value; OnPropertyChanged("VipImgSize"); }
        }

        private string _vipSelectIcon;

        /// <summary>
        /// VipSelectIcon and SelectVipIcon are two different properties; InitResource updates only
        /// SelectVipIcon.
        /// </summary>
        public string VipSelectIcon
        {
            get { return _vipSelectIcon; }
            set { _vipSelectIcon = value; OnPropertyChanged("VipSelectIcon"); }
        }

        private string _defaultVipIcon;

        /// <summary>
        /// Filled by InitResource from the DefaultVipIcon resource key.
        /// </summary>
        public string DefaultVipIcon
        {
            get { return _defaultVipIcon; }
            set { _defaultVipIcon = value; OnPropertyChanged("DefaultVipIcon"); }
        }

        private string _vipNo;

        public string VipNo
        {
            get { return _vipNo; }
            set { _vipNo = value; OnPropertyChanged("VipNo"); }
        }

        private bool _isVipQuickPay;

        public bool IsVipQuickPay
        {
            get { return _isVipQuickPay; }
            set { _isVipQuickPay = value; OnPropertyChanged("IsVipQuickPay"); }
        }

        private Thickness _vipImageMargin;

        /// <summary>
        /// Thickness is a struct, so its sides cannot be changed through the getter. Assign a whole
        /// new Thickness to store a change and raise the notification.
        /// </summary>
        public Thickness VipImageMargin
        {
            get { return _vipImageMargin; }
            set { _vipImageMargin = value; OnPropertyChanged("VipImageMargin"); }
        }

        private double _vipWidth;

        public double VipWidth
        {
            get { return _vipWidth; }
            set { _vipWidth = value; OnPropertyChanged("VipWidth"); }
        }

        private string _selectVipIcon;

        public string SelectVipIcon
        {
            get { return _selectVipIcon; }
            set { _selectVipIcon = value; OnPropertyChanged("SelectVipIcon"); }
        }

        private string _amount;

        public string Amount
        {
            get { return _amount; }
            set { _amount = value; OnPropertyChanged("Amount"); }
        }

        private string _imageTitleIcon1;

        public string ImageTitleIcon1
        {
            get { return _imageTitleIcon1; }
            set { _imageTitleIcon1 = value; OnPropertyChanged("ImageTitleIcon1"); }
        }

        private SaleItem _currentGoods;

        /// <summary>
        /// CurrentGoods and CurrentGoodsIndex are stored apart, so changing one does not move the
        /// other.
        /// </summary>
        public SaleItem CurrentGoods
        {
            get { return _currentGoods; }
            set { _currentGoods = value; OnPropertyChanged("CurrentGoods"); }
        }

        private bool _isEnable = true;

        /// <summary>
        /// This is the only bool in the class that starts true.
        /// </summary>
        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; OnPropertyChanged("IsEnable"); }
        }

        private string _currentdateTime;

        /// <summary>
        /// This is one of three date strings with near-identical names. CurrentdateTime,
        /// Currentdate and CurrentDate each notify under their own exact spelling.
        /// </summary>
        public string CurrentdateTime
        {
            get { return _currentdateTime; }
            set { _currentdateTime = value; OnPropertyChanged("CurrentdateTime"); }
        }

        private SolidColorBrush _stableBg;

        /// <summary>
        /// StableBg and TotalFor take only a SolidColorBrush, while TotalForeground, NumberForBrush
        /// and the previous-order brushes accept any Brush.
        /// </summary>
        public SolidColorBrush StableBg
        {
            get { return _stableBg; }
            set { _stableBg = value; OnPropertyChanged("StableBg"); }
        }

        private string _weightUnit;

        /// <summary>
        /// WeightUnit and WeightUnit_Tare are separate strings, so the two unit texts can differ.
        /// </summary>
        public string WeightUnit
        {
            get { return _weightUnit; }
            set { _weightUnit = value; OnPropertyChanged("WeightUnit"); }
        }

        private string _weight;

        /// <summary>
        /// Weight and TareWeight are text, so parsing and formatting belong to the caller.
        /// </summary>
        public string Weight
        {
            get { return _weight; }
            set { _weight = value; OnPropertyChanged("Weight"); }
        }

        private string _tareWeight;

        public string TareWeight
        {
            get { return _tareWeight; }
            set { _tareWeight = value; OnPropertyChanged("TareWeight"); }
        }

        private bool _isShowWeb;

        public bool IsShowWeb
        {
            get { return _isShowWeb; }
            set { _isShowWeb = value; OnPropertyChanged("IsShowWeb"); }
        }

        private bool _showDiscount;

        /// <summary>
        /// ShowDiscount, IsShowDis and IsShowDisAmt are three separate flags.
        /// </summary>
        public bool ShowDiscount
        {
            get { return _showDiscount; }
            set { _showDiscount = value; OnPropertyChanged("ShowDiscount"); }
        }

        private Visibility _isShowVipFastPay = Visibility.Collapsed;

        /// <summary>
        /// This is a Visibility rather than a bool, and it starts as Collapsed.
        /// </summary>
        public Visibility IsShowVipFastPay
        {
            get { return _isShowVipFastPay; }
            set { _isShowVipFastPay = value; OnPropertyChanged("IsShowVipFastPay"); }
        }

        private string _branchIdAndPosId;

        public string BranchIdAndPosId
        {
            get { return _branchIdAndPosId; }
            set { _branchIdAndPosId = value; OnPropertyChanged("BranchIdAndPosId"); }
        }

        private string _poscode;

        public string Poscode
        {
            get { return _poscode; }
            set { _poscode = value; OnPropertyChanged("Poscode"); }
        }

        private bool _isShowWeight;

        public bool IsShowWeight
        {
            get { return _isShowWeight; }
            set { _isShowWeight = value; OnPropertyChanged("IsShowWeight"); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        private double _payBtnWidth;

        public double PayBtnWidth
        {
            get { return _payBtnWidth; }
            set { _payBtnWidth = value; OnPropertyChanged("PayBtnWidth"); }
        }

        private int _maskUnitFontSize;

        /// <summary>
        /// MaskUnitFontSize and MaskPriceFontSize are ints that stay at 0 until a caller sets them.
        /// </summary>
        public int MaskUnitFontSize
        {
            get { return _maskUnitFontSize; }
            set { _maskUnitFontSize = value; OnPropertyChanged("MaskUnitFontSize"); }
        }

        private int _maskPriceFontSize;

        public int MaskPriceFontSize
        {
            get { return _maskPriceFontSize; }
            set { _maskPriceFontSize = value; OnPropertyChanged("MaskPriceFontSize"); }
        }

        private string _weightUnit_Tare;

        public string WeightUnit_Tare
        {
            get { return _weightUnit_Tare; }
            set { _weightUnit_Tare = value; OnPropertyChanged("WeightUnit_Tare"); }
        }

        private Visibility _showLoadingVis = Visibility.Collapsed;

        public Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set { _showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

        private string _currentWeek;

        public string CurrentWeek
        {
            get { return _currentWeek; }
            set { _currentWeek = value; OnPropertyChanged("CurrentWeek"); }
        }

        private string _currentdate;

        public string Currentdate
        {
            get { return _currentdate; }
            set { _currentdate = value; OnPropertyChanged("Currentdate"); }
        }

        private bool _isTextBoxChangeBorder;

        public bool IsTextBoxChangeBorder
        {
            get { return _isTextBoxChangeBorder; }
            set { _isTextBoxChangeBorder = value; OnPropertyChanged("IsTextBoxChangeBorder"); }
        }

        private bool _isFreshGoods;

        public bool IsFreshGoods
        {
            get { return _isFreshGoods; }
            set { _isFreshGoods = value; OnPropertyChanged("IsFreshGoods"); }
        }

        private int _allTabSize;

        public int AllTabSize
        {
            get { return _allTabSize; }
            set { _allTabSize = value; OnPropertyChanged("AllTabSize"); }
        }

        private bool _goodsListBtnEnabled;

        public bool GoodsListBtnEnabled
        {
            get { return _goodsListBtnEnabled; }
            set { _goodsListBtnEnabled = value; OnPropertyChanged("GoodsListBtnEnabled"); }
        }

        private bool _isShowMoreOperate;

        public bool IsShowMoreOperate
        {
            get { return _isShowMoreOperate; }
            set { _isShowMoreOperate = value; OnPropertyChanged("IsShowMoreOperate"); }
        }

        private bool _showKeyQuery;

        public bool ShowKeyQuery
        {
            get { return _showKeyQuery; }
            set { _showKeyQuery = value; OnPropertyChanged("ShowKeyQuery"); }
        }

        private int _currentGoodsIndex;

        /// <summary>
        /// Starts at 0, which is also a valid first index, so a value of 0 alone does not show that
        /// a row was chosen.
        /// </summary>
        public int CurrentGoodsIndex
        {
            get { return _currentGoodsIndex; }
            set { _currentGoodsIndex = value; OnPropertyChanged("CurrentGoodsIndex"); }
        }

        private ObservableCollection<QuickMenuPreviewModel> _hotMenuList = new ObservableCollection<QuickMenuPreviewModel>();

        /// <summary>
        /// HotMenuList and MoreQuickOperates start empty and hold different element types.
        /// </summary>
        public ObservableCollection<QuickMenuPreviewModel> HotMenuList
        {
            get { return _hotMenuList; }
            set { _hotMenuList = value; OnPropertyChanged("HotMenuList"); }
        }

        private ObservableCollection<QuickMenuInfoModel> _moreQuickOperates = new ObservableCollection<QuickMenuInfoModel>();

        public ObservableCollection<QuickMenuInfoModel> MoreQuickOperates
        {
            get { return _moreQuickOperates; }
            set { _moreQuickOperates = value; OnPropertyChanged("MoreQuickOperates"); }
        }

        private int _pageSize_Goods;

        /// <summary>
        /// PageSize_Goods, CurrentPage_Goods and TotalPage_Goods start at 0 and are not validated,
        /// so callers must keep the current page within the total.
        /// </summary>
        public int PageSize_Goods
        {
            get { return _pageSize_Goods; }
            set { _pageSize_Goods = value; OnPropertyChanged("PageSize_Goods"); }
        }

        private int _currentPage_Goods;

        public int CurrentPage_Goods
        {
            get { return _currentPage_Goods; }
            set { _currentPage_Goods = value; OnPropertyChanged("CurrentPage_Goods"); }
        }

        private int _totalPage_Goods;

        public int TotalPage_Goods
        {
            get { return _totalPage_Goods; }
            set { _totalPage_Goods = value; OnPropertyChanged("TotalPage_Goods"); }
        }

        private bool _isShowGoodsListPagination;

        /// <summary>
        /// IsShowGoodsListPagination, IsUpBtnEnabled and IsDownBtnEnabled are stored flags and are
        /// not computed from the page numbers above.
        /// </summary>
        public bool IsShowGoodsListPagination
        {
            get { return _isShowGoodsListPagination; }
            set { _isShowGoodsListPagination = value; OnPropertyChanged("IsShowGoodsListPagination"); }
        }

        private bool _isUpBtnEnabled;

        public bool IsUpBtnEnabled
        {
            get { return _isUpBtnEnabled; }
            set { _isUpBtnEnabled = value; OnPropertyChanged("IsUpBtnEnabled"); }
        }

        private bool _isDownBtnEnabled;

        public bool IsDownBtnEnabled
        {
            get { return _isDownBtnEnabled; }
            set { _isDownBtnEnabled = value; OnPropertyChanged("IsDownBtnEnabled"); }
        }

        private string _maskTxt;

        /// <summary>
        /// MaskTxt and MaskPrice are plain strings, independent of the mask font sizes.
        /// </summary>
        public string MaskTxt
        {
            get { return _maskTxt; }
            set { _maskTxt = value; OnPropertyChanged("MaskTxt"); }
        }

        private string _maskPrice;

        public string MaskPrice
        {
            get { return _maskPrice; }
            set { _maskPrice = value; OnPropertyChanged("MaskPrice"); }
        }

        private string _subTitle;

        public string SubTitle
        {
            get { return _subTitle; }
            set { _subTitle = value; OnPropertyChanged("SubTitle"); }
        }

        private string _number;

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        private string _currentDate;

        public string CurrentDate
        {
            get { return _currentDate; }
            set { _currentDate = value; OnPropertyChanged("CurrentDate"); }
        }

        private bool _isShowDefaultImg;

        public bool IsShowDefaultImg
        {
            get { return _isShowDefaultImg; }
            set { _isShowDefaultImg = value; OnPropertyChanged("IsShowDefaultImg"); }
        }

        private string _payBtnText;

        public string PayBtnText
        {
            get { return _payBtnText; }
            set { _payBtnText = value; OnPropertyChanged("PayBtnText"); }
        }

        private bool _isQueryEditMode;

        public bool IsQueryEditMode
        {
            get { return _isQueryEditMode; }
            set { _isQueryEditMode = value; OnPropertyChanged("IsQueryEditMode"); }
        }

        private bool _hasPreGoods;

        public bool HasPreGoods
        {
            get { return _hasPreGoods; }
            set { _hasPreGoods = value; OnPropertyChanged("HasPreGoods"); }
        }

        private bool _showRightGoodsInfo;

        public bool ShowRightGoodsInfo
        {
            get { return _showRightGoodsInfo; }
            set { _showRightGoodsInfo = value; OnPropertyChanged("ShowRightGoodsInfo"); }
        }

        private bool _showDownGoodsInfo;

        public bool ShowDownGoodsInfo
        {
            get { return _showDownGoodsInfo; }
            set { _showDownGoodsInfo = value; OnPropertyChanged("ShowDownGoodsInfo"); }
        }

        private int _prePanelWidth;

        public int PrePanelWidth
        {
            get { return _prePanelWidth; }
            set { _prePanelWidth = value; OnPropertyChanged("PrePanelWidth"); }
        }

        private string _currentBackImg;

        public string CurrentBackImg
        {
            get { return _currentBackImg; }
            set { _currentBackImg = value; OnPropertyChanged("CurrentBackImg"); }
        }

        private int _goodsList_ItemHeight;

        public int GoodsList_ItemHeight
        {
            get { return _goodsList_ItemHeight; }
            set { _goodsList_ItemHeight = value; OnPropertyChanged("GoodsList_ItemHeight"); }
        }

        private int _downGoodsInfoHeight;

        public int DownGoodsInfoHeight
        {
            get { return _downGoodsInfoHeight; }
            set { _downGoodsInfoHeight = value; OnPropertyChanged("DownGoodsInfoHeight"); }
        }

        private int _goodsList_FontSize20;

        /// <summary>
        /// The number in each of these font-size names is not used by the code. Every one is an int
        /// that starts at 0 and takes whatever size a caller assigns.
        /// </summary>
        public int GoodsList_FontSize20
        {
            get { return _goodsList_FontSize20; }
            set { _goodsList_FontSize20 = value; OnPropertyChanged("GoodsList_FontSize20"); }
        }

        private int _goodsList_FontSize24;

        public int GoodsList_FontSize24
        {
            get { return _goodsList_FontSize24; }
            set { _goodsList_FontSize24 = value; OnPropertyChanged("GoodsList_FontSize24"); }
        }

        private int _goodsList_FontSize28;

        public int GoodsList_FontSize28
        {
            get { return _goodsList_FontSize28; }
            set { _goodsList_FontSize28 = value; OnPropertyChanged("GoodsList_FontSize28"); }
        }

        private int _goodsList_FontSize30;

        public int GoodsList_FontSize30
        {
            get { return _goodsList_FontSize30; }
            set { _goodsList_FontSize30 = value; OnPropertyChanged("GoodsList_FontSize30"); }
        }

        private int _goodsList_FontSize32;

        public int GoodsList_FontSize32
        {
            get { return _goodsList_FontSize32; }
            set { _goodsList_FontSize32 = value; OnPropertyChanged("GoodsList_FontSize32"); }
        }

        private int _goodsList_BigTotal_FontSize32;

        public int GoodsList_BigTotal_FontSize32
        {
            get { return _goodsList_BigTotal_FontSize32; }
            set { _goodsList_BigTotal_FontSize32 = value; OnPropertyChanged("GoodsList_BigTotal_FontSize32"); }
        }

        private int _goodsList_BigTotal_FontSize48;

        public int GoodsList_BigTotal_FontSize48
        {
            get { return _goodsList_BigTotal_FontSize48; }
            set { _goodsList_BigTotal_FontSize48 = value; OnPropertyChanged("GoodsList_BigTotal_FontSize48"); }
        }

        private int _goodsList_SmallTotal_FontSize28;

        public int GoodsList_SmallTotal_FontSize28
        {
            get { return _goodsList_SmallTotal_FontSize28; }
            set { _goodsList_SmallTotal_FontSize28 = value; OnPropertyChanged("GoodsList_SmallTotal_FontSize28"); }
        }

        private int _goodsList_SmallTotal_FontSize32;

        public int GoodsList_SmallTotal_FontSize32
        {
            get { return _goodsList_SmallTotal_FontSize32; }
            set { _goodsList_SmallTotal_FontSize32 = value; OnPropertyChanged("GoodsList_SmallTotal_FontSize32"); }
        }

        private int _payTotalSize;

        public int PayTotalSize
        {
            get { return _payTotalSize; }
            set { _payTotalSize = value; OnPropertyChanged("PayTotalSize"); }
        }

        private int _hotMenuBtn_FontSize21;

        public int HotMenuBtn_FontSize21
        {
            get { return _hotMenuBtn_FontSize21; }
            set { _hotMenuBtn_FontSize21 = value; OnPropertyChanged("HotMenuBtn_FontSize21"); }
        }

        private int _hotMenuBtn_FontSize24;

        public int HotMenuBtn_FontSize24
        {
            get { return _hotMenuBtn_FontSize24; }
            set { _hotMenuBtn_FontSize24 = value; OnPropertyChanged("HotMenuBtn_FontSize24"); }
        }

        private bool _showPreImg;

        public bool ShowPreImg
        {
            get { return _showPreImg; }
            set { _showPreImg = value; OnPropertyChanged("ShowPreImg"); }
        }

        private bool _showEndTabList;

        public bool ShowEndTabList
        {
            get { return _showEndTabList; }
            set { _showEndTabList = value; OnPropertyChanged("ShowEndTabList"); }
        }

        private bool _isSmallResolution;

        /// <summary>
        /// IsSmallResolution and IsSmallFont are separate flags; neither changes the font-size
        /// properties here.
        /// </summary>
        public bool IsSmallResolution
        {
            get { return _isSmallResolution; }
            set { _isSmallResolution = value; OnPropertyChanged("IsSmallResolution"); }
        }

        private ObservableCollection<TabDataModel> _tabList = new ObservableCollection<TabDataModel>();

        /// <summary>
        /// TabList starts empty. CurrentTabItem and CurrentTabIndex are stored separately, so
        /// setting one does not update the other.
        /// </summary>
        public ObservableCollection<TabDataModel> TabList
        {
            get { return _tabList; }
            set { _tabList = value; OnPropertyChanged("TabList"); }
        }

        private TabDataModel _currentTabItem;

        public TabDataModel CurrentTabItem
        {
            get { return _currentTabItem; }
            set { _currentTabItem = value; OnPropertyChanged("CurrentTabItem"); }
        }

        private int _currentPage_PreGoods;

        /// <summary>
        /// Pre-goods paging uses two counter pairs: this one with TotalPage_PreGoods, and the
        /// _Keyboard pair. All four start at 0.
        /// </summary>
        public int CurrentPage_PreGoods
        {
            get { return _currentPage_PreGoods; }
            set { _currentPage_PreGoods = value; OnPropertyChanged("CurrentPage_PreGoods"); }
        }

        private TabDataModel _currentEndTabItem;

        public TabDataModel CurrentEndTabItem
        {
            get { return _currentEndTabItem; }
            set { _currentEndTabItem = value; OnPropertyChanged("CurrentEndTabItem"); }
        }

        private bool _isTabAllCheck;

        public bool IsTabAllCheck
        {
            get { return _isTabAllCheck; }
            set { _isTabAllCheck = value; OnPropertyChanged("IsTabAllCheck"); }
        }

        private int _currentTabIndex;

        public int CurrentTabIndex
        {
            get { return _currentTabIndex; }
            set { _currentTabIndex = value; OnPropertyChanged("CurrentTabIndex"); }
        }

        private ObservableCollection<Item> _preGoodsList = new ObservableCollection<Item>();

        /// <summary>
        /// PreGoodsList and PreGoodsAIList start empty and hold Item, while SaleItemList holds
        /// SaleItem.
        /// </summary>
        public ObservableCollection<Item> PreGoodsList
        {
            get { return _preGoodsList; }
            set { _preGoodsList = value; OnPropertyChanged("PreGoodsList"); }
        }

        private bool _showPage;

        public bool ShowPage
        {
            get { return _showPage; }
            set { _showPage = value; OnPropertyChanged("ShowPage"); }
        }

        private ObservableCollection<TabDataModel> _endTabList;

        /// <summary>
        /// There is no initializer, so EndTabList starts null, unlike AllEndTabList. Code reading
        /// it before assignment must allow for null.
        /// </summary>
        public ObservableCollection<TabDataModel> EndTabList
        {
            get { return _endTabList; }
            set { _endTabList = value; OnPropertyChanged("EndTabList"); }
        }

        private int _currentEndTabIndex;

        public int CurrentEndTabIndex
        {
            get { return _currentEndTabIndex; }
            set { _currentEndTabIndex = value; OnPropertyChanged("CurrentEndTabIndex"); }
        }

        private Item _currentPreGoodsItem;

        public Item CurrentPreGoodsItem
        {
            get { return _currentPreGoodsItem; }
            set { _currentPreGoodsItem = value; OnPropertyChanged("CurrentPreGoodsItem"); }
        }

        private bool _hasLevelgood;

        public bool HasLevelgood
        {
            get { return _hasLevelgood; }
            set { _hasLevelgood = value; OnPropertyChanged("HasLevelgood"); }
        }

        private int _pageSize_AllTabList;

        /// <summary>
        /// The AllTabList page size, current page and total page are plain ints starting at 0, with
        /// no bounds kept here.
        /// </summary>
        public int PageSize_AllTabList
        {
            get { return _pageSize_AllTabList; }
            set { _pageSize_AllTabList = value; OnPropertyChanged("PageSize_AllTabList"); }
        }

        private int _currentPage_AllTabList;

        public int CurrentPage_AllTabList
        {
            get { return _currentPage_AllTabList; }
            set { _currentPage_AllTabList = value; OnPropertyChanged("CurrentPage_AllTabList"); }
        }

        private int _totalPage_AllTabList;

        public int TotalPage_AllTabList
        {
            get { return _totalPage_AllTabList; }
            set { _totalPage_AllTabList = value; OnPropertyChanged("TotalPage_AllTabList"); }
        }

        private ObservableCollection<TabDataModel> _paginationTabList;

        /// <summary>
        /// PaginationTabList also starts null. PaginationCurrentItem is its selection, stored
        /// separately.
        /// </summary>
        public ObservableCollection<TabDataModel> PaginationTabList
        {
            get { return _paginationTabList; }
            set { _paginationTabList = value; OnPropertyChanged("PaginationTabList"); }
        }

        private bool _isShowTabAll;

        public bool IsShowTabAll
        {
            get { return _isShowTabAll; }
            set { _isShowTabAll = value; OnPropertyChanged("IsShowTabAll"); }
        }

        private int _tabItemCount;

        public int TabItemCount
        {
            get { return _tabItemCount; }
            set { _tabItemCount = value; OnPropertyChanged("TabItemCount"); }
        }

        private ObservableCollection<TabDataModel> _allEndTabList = new ObservableCollection<TabDataModel>();

        public ObservableCollection<TabDataModel> AllEndTabList
        {
            get { return _allEndTabList; }
            set { _allEndTabList = value; OnPropertyChanged("AllEndTabList"); }
        }

        private int _pageSize_End;

        /// <summary>
        /// PageSize_End and EndListItemColumns are independent ints; the number of rows per page is
        /// not computed here.
        /// </summary>
        public int PageSize_End
        {
            get { return _pageSize_End; }
            set { _pageSize_End = value; OnPropertyChanged("PageSize_End"); }
        }

        private int _endListItemColumns;

        public int EndListItemColumns
        {
            get { return _endListItemColumns; }
            set { _endListItemColumns = value; OnPropertyChanged("EndListItemColumns"); }
        }

        private int _currentPage_End;

        public int CurrentPage_End
        {
            get { return _currentPage_End; }
            set { _currentPage_End = value; OnPropertyChanged("CurrentPage_End"); }
        }

        private int _totalPage_End;

        public int TotalPage_End
        {
            get { return _totalPage_End; }
            set { _totalPage_End = value; OnPropertyChanged("TotalPage_End"); }
        }

        private double _preGoodsItemHeight;

        /// <summary>
        /// PreGoodsItemHeight is a double, while GoodsList_ItemHeight is an int.
        /// </summary>
        public double PreGoodsItemHeight
        {
            get { return _preGoodsItemHeight; }
            set { _preGoodsItemHeight = value; OnPropertyChanged("PreGoodsItemHeight"); }
        }

        private int _totalPage_PreGoods;

        public int TotalPage_PreGoods
        {
            get { return _totalPage_PreGoods; }
            set { _totalPage_PreGoods = value; OnPropertyChanged("TotalPage_PreGoods"); }
        }

        private bool _showPage_Keyboard;

        public bool ShowPage_Keyboard
        {
            get { return _showPage_Keyboard; }
            set { _showPage_Keyboard = value; OnPropertyChanged("ShowPage_Keyboard"); }
        }

        private bool _isPreUpBtnEnabled;

        public bool IsPreUpBtnEnabled
        {
            get { return _isPreUpBtnEnabled; }
            set { _isPreUpBtnEnabled = value; OnPropertyChanged("IsPreUpBtnEnabled"); }
        }

        private bool _isPreDownBtnEnabled;

        public bool IsPreDownBtnEnabled
        {
            get { return _isPreDownBtnEnabled; }
            set { _isPreDownBtnEnabled = value; OnPropertyChanged("IsPreDownBtnEnabled"); }
        }

        private string _preLeftBtnImg;

        public string PreLeftBtnImg
        {
            get { return _preLeftBtnImg; }
            set { _preLeftBtnImg = value; OnPropertyChanged("PreLeftBtnImg"); }
        }

        private string _preRightBtnImg;

        public string PreRightBtnImg
        {
            get { return _preRightBtnImg; }
            set { _preRightBtnImg = value; OnPropertyChanged("PreRightBtnImg"); }
        }

        private string _keyQueryErrorMsg;

        /// <summary>
        /// KeyQueryErrorMsg and KeyQueryStr start null, not "".
        /// </summary>
        public string KeyQueryErrorMsg
        {
            get { return _keyQueryErrorMsg; }
            set { _keyQueryErrorMsg = value; OnPropertyChanged("KeyQueryErrorMsg"); }
        }

        private string _keyQueryStr;

        public string KeyQueryStr
        {
            get { return _keyQueryStr; }
            set { _keyQueryStr = value; OnPropertyChanged("KeyQueryStr"); }
        }

        private string _currentMode;

        /// <summary>
        /// CurrentMode is free text; no set of allowed values is enforced here.
        /// </summary>
        public string CurrentMode
        {
            get { return _currentMode; }
            set { _currentMode = value; OnPropertyChanged("CurrentMode"); }
        }

        private int _currentPage_PreGoods_Keyboard;

        public int CurrentPage_PreGoods_Keyboard
        {
            get { return _currentPage_PreGoods_Keyboard; }
            set { _currentPage_PreGoods_Keyboard = value; OnPropertyChanged("CurrentPage_PreGoods_Keyboard"); }
        }

        private int _totalPage_PreGoods_Keyboard;

        public int TotalPage_PreGoods_Keyboard
        {
            get { return _totalPage_PreGoods_Keyboard; }
            set { _totalPage_PreGoods_Keyboard = value; OnPropertyChanged("TotalPage_PreGoods_Keyboard"); }
        }

        private string _preKeyboardLeftBtnImg;

        public string PreKeyboardLeftBtnImg
        {
            get { return _preKeyboardLeftBtnImg; }
            set { _preKeyboardLeftBtnImg = value; OnPropertyChanged("PreKeyboardLeftBtnImg"); }
        }

        private string _preKeyboardRightBtnImg;

        public string PreKeyboardRightBtnImg
        {
            get { return _preKeyboardRightBtnImg; }
            set { _preKeyboardRightBtnImg = value; OnPropertyChanged("PreKeyboardRightBtnImg"); }
        }

        private TabDataModel _paginationCurrentItem;

        public TabDataModel PaginationCurrentItem
        {
            get { return _paginationCurrentItem; }
            set { _paginationCurrentItem = value; OnPropertyChanged("PaginationCurrentItem"); }
        }

        private Thickness _totalMargin;

        /// <summary>
        /// Like the other Thickness properties, assign a new value rather than trying to change one
        /// side.
        /// </summary>
        public Thickness TotalMargin
        {
            get { return _totalMargin; }
            set { _totalMargin = value; OnPropertyChanged("TotalMargin"); }
        }

        private int _preGoodsRow;

        /// <summary>
        /// PreGoodsRow and PreGoodsColumns, and their AI counterparts, are ints starting at 0 that
        /// nothing here derives from list sizes.
        /// </summary>
        public int PreGoodsRow
        {
            get { return _preGoodsRow; }
            set { _preGoodsRow = value; OnPropertyChanged("PreGoodsRow"); }
        }

        private int _preGoodsColumns;

        public int PreGoodsColumns
        {
            get { return _preGoodsColumns; }
            set { _preGoodsColumns = value; OnPropertyChanged("PreGoodsColumns"); }
        }

        private double _preGoodsItemWidth;

        public double PreGoodsItemWidth
        {
            get { return _preGoodsItemWidth; }
            set { _preGoodsItemWidth = value; OnPropertyChanged("PreGoodsItemWidth"); }
        }

        private double _tabListitemWidth;

        public double TabListitemWidth
        {
            get { return _tabListitemWidth; }
            set { _tabListitemWidth = value; OnPropertyChanged("TabListitemWidth"); }
        }

        private double _tabListitemHeight;

        public double TabListitemHeight
        {
            get { return _tabListitemHeight; }
            set { _tabListitemHeight = value; OnPropertyChanged("TabListitemHeight"); }
        }

        private int _showKeyHeight;

        public int ShowKeyHeight
        {
            get { return _showKeyHeight; }
            set { _showKeyHeight = value; OnPropertyChanged("ShowKeyHeight"); }
        }

        private string _showPreImg_RowStr;

        /// <summary>
        /// ShowPreImg_RowStr is a string, separate from the bool ShowPreImg.
        /// </summary>
        public string ShowPreImg_RowStr
        {
            get { return _showPreImg_RowStr; }
            set { _showPreImg_RowStr = value; OnPropertyChanged("ShowPreImg_RowStr"); }
        }

        private bool _isSmallFont;

        public bool IsSmallFont
        {
            get { return _isSmallFont; }
            set { _isSmallFont = value; OnPropertyChanged("IsSmallFont"); }
        }

        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; OnPropertyChanged("IsEdit"); }
        }

        private bool _isShowAIItems;

        public bool IsShowAIItems
        {
            get { return _isShowAIItems; }
            set { _isShowAIItems = value; OnPropertyChanged("IsShowAIItems"); }
        }

        private ObservableCollection<Item> _preGoodsAIList = new ObservableCollection<Item>();

        public ObservableCollection<Item> PreGoodsAIList
        {
            get { return _preGoodsAIList; }
            set { _preGoodsAIList = value; OnPropertyChanged("PreGoodsAIList"); }
        }

        private bool _isShowAIPic;

        public bool IsShowAIPic
        {
            get { return _isShowAIPic; }
            set { _isShowAIPic = value; OnPropertyChanged("IsShowAIPic"); }
        }

        private int _preGoodsAIRow;

        public int PreGoodsAIRow
        {
            get { return _preGoodsAIRow; }
            set { _preGoodsAIRow = value; OnPropertyChanged("PreGoodsAIRow"); }
        }

        private int _preGoodsAIColumns;

        public int PreGoodsAIColumns
        {
            get { return _preGoodsAIColumns; }
            set { _preGoodsAIColumns = value; OnPropertyChanged("PreGoodsAIColumns"); }
        }

        private bool _showTakePic;

        public bool ShowTakePic
        {
            get { return _showTakePic; }
            set { _showTakePic = value; OnPropertyChanged("ShowTakePic"); }
        }

        private Item _takePicitem;

        /// <summary>
        /// TakePicitem is null until a caller sets it.
        /// </summary>
        public Item TakePicitem
        {
            get { return _takePicitem; }
            set { _takePicitem = value; OnPropertyChanged("TakePicitem"); }
        }

        private string _cameraMessage;

        public string CameraMessage
        {
            get { return _cameraMessage; }
            set { _cameraMessage = value; OnPropertyChanged("CameraMessage"); }
        }

        private string _holdCount;

        public string HoldCount
        {
            get { return _holdCount; }
            set { _holdCount = value; OnPropertyChanged("HoldCount"); }
        }

        private string _remark;

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; OnPropertyChanged("Remark"); }
        }

        private bool _isMastInputSaleman;

        public bool IsMastInputSaleman
        {
            get { return _isMastInputSaleman; }
            set { _isMastInputSaleman = value; OnPropertyChanged("IsMastInputSaleman"); }
        }

        private Item _currentPreGoodsAIItem;

        public Item CurrentPreGoodsAIItem
        {
            get { return _currentPreGoodsAIItem; }
            set { _currentPreGoodsAIItem = value; OnPropertyChanged("CurrentPreGoodsAIItem"); }
        }

        private Effect _textBoxEffect;

        /// <summary>
        /// A null value, the starting one, leaves the bound element without an effect.
        /// </summary>
        public Effect TextBoxEffect
        {
            get { return _textBoxEffect; }
            set { _textBoxEffect = value; OnPropertyChanged("TextBoxEffect"); }
        }

        private int _popBtnSize;

        public int PopBtnSize
        {
            get { return _popBtnSize; }
            set { _popBtnSize = value; OnPropertyChanged("PopBtnSize"); }
        }

        private int _popBtnHotkeySize;

        public int PopBtnHotkeySize
        {
            get { return _popBtnHotkeySize; }
            set { _popBtnHotkeySize = value; OnPropertyChanged("PopBtnHotkeySize"); }
        }

        private int _paySuccesInfoSize;

        public int PaySuccesInfoSize
        {
            get { return _paySuccesInfoSize; }
            set { _paySuccesInfoSize = value; OnPropertyChanged("PaySuccesInfoSize"); }
        }

        private int _weightTextFontSize;

        public int WeightTextFontSize
        {
            get { return _weightTextFontSize; }
            set { _weightTextFontSize = value; OnPropertyChanged("WeightTextFontSize"); }
        }

        private int _weightFontSize;

        public int WeightFontSize
        {
            get { return _weightFontSize; }
            set { _weightFontSize = value; OnPropertyChanged("WeightFontSize"); }
        }

        private Thickness _weightMargin;

        public Thickness WeightMargin
        {
            get { return _weightMargin; }
            set { _weightMargin = value; OnPropertyChanged("WeightMargin"); }
        }

        private bool _isShowVipPayQuickKey;

        public bool IsShowVipPayQuickKey
        {
            get { return _isShowVipPayQuickKey; }
            set { _isShowVipPayQuickKey = value; OnPropertyChanged("IsShowVipPayQuickKey"); }
        }

        private string _vipFastPayKey;

        /// <summary>
        /// VipFastPayKey is text, and VipFastpayX and VipFastpayY are doubles. Note the lower-case
        /// p in the last two names.
        /// </summary>
        public string VipFastPayKey
        {
            get { return _vipFastPayKey; }
            set { _vipFastPayKey = value; OnPropertyChanged("VipFastPayKey"); }
        }

        private double _vipFastpayX;

        public double VipFastpayX
        {
            get { return _vipFastpayX; }
            set { _vipFastpayX = value; OnPropertyChanged("VipFastpayX"); }
        }

        private double _vipFastpayY;

        public double VipFastpayY
        {
            get { return _vipFastpayY; }
            set { _vipFastpayY = value; OnPropertyChanged("VipFastpayY"); }
        }

        private string _barCode49Digit;

        /// <summary>
        /// BarCode49Digit is a plain string; its length is not checked here.
        /// </summary>
        public string BarCode49Digit
        {
            get { return _barCode49Digit; }
            set { _barCode49Digit = value; OnPropertyChanged("BarCode49Digit"); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private bool _isShowDisAmt;

        public bool IsShowDisAmt
        {
            get { return _isShowDisAmt; }
            set { _isShowDisAmt = value; OnPropertyChanged("IsShowDisAmt"); }
        }

        private string _disAmt;

        public string DisAmt
        {
            get { return _disAmt; }
            set { _disAmt = value; OnPropertyChanged("DisAmt"); }
        }

        private bool _isShowDis;

        public bool IsShowDis
        {
            get { return _isShowDis; }
            set { _isShowDis = value; OnPropertyChanged("IsShowDis"); }
        }

        private bool _isPrePackType;

        public bool IsPrePackType
        {
            get { return _isPrePackType; }
            set { _isPrePackType = value; OnPropertyChanged("IsPrePackType"); }
        }

        private string _orderID;

        public string OrderID
        {
            get { return _orderID; }
            set { _orderID = value; OnPropertyChanged("OrderID"); }
        }

        private Brush _totalForeground;

        public Brush TotalForeground
        {
            get { return _totalForeground; }
            set { _totalForeground = value; OnPropertyChanged("TotalForeground"); }
        }

        private string _lastOrderPreviousCurrency;

        /// <summary>
        /// The LastOrder values and their titles are separate strings, set independently by
        /// callers.
        /// </summary>
        public string LastOrderPreviousCurrency
        {
            get { return _lastOrderPreviousCurrency; }
            set { _lastOrderPreviousCurrency = value; OnPropertyChanged("LastOrderPreviousCurrency"); }
        }

        private string _lastOrderPreviousAmt;

        public string LastOrderPreviousAmt
        {
            get { return _lastOrderPreviousAmt; }
            set { _lastOrderPreviousAmt = value; OnPropertyChanged("LastOrderPreviousAmt"); }
        }

        private string _lastOrderSumAmt;

        public string LastOrderSumAmt
        {
            get { return _lastOrderSumAmt; }
            set { _lastOrderSumAmt = value; OnPropertyChanged("LastOrderSumAmt"); }
        }

        private string _lastOrderTotalAmt;

        public string LastOrderTotalAmt
        {
            get { return _lastOrderTotalAmt; }
            set { _lastOrderTotalAmt = value; OnPropertyChanged("LastOrderTotalAmt"); }
        }

        private string _lastOrderTotalQty;

        public string LastOrderTotalQty
        {
            get { return _lastOrderTotalQty; }
            set { _lastOrderTotalQty = value; OnPropertyChanged("LastOrderTotalQty"); }
        }

        private string _lastOrderTotalAmt_Title;

        public string LastOrderTotalAmt_Title
        {
            get { return _lastOrderTotalAmt_Title; }
            set { _lastOrderTotalAmt_Title = value; OnPropertyChanged("LastOrderTotalAmt_Title"); }
        }

        private string _lastOrderSumAmt_Title;

        public string LastOrderSumAmt_Title
        {
            get { return _lastOrderSumAmt_Title; }
            set { _lastOrderSumAmt_Title = value; OnPropertyChanged("LastOrderSumAmt_Title"); }
        }

        private string _lastOrderTitle;

        public string LastOrderTitle
        {
            get { return _lastOrderTitle; }
            set { _lastOrderTitle = value; OnPropertyChanged("LastOrderTitle"); }
        }

        private Brush _previousInfoBrush;

        public Brush PreviousInfoBrush
        {
            get { return _previousInfoBrush; }
            set { _previousInfoBrush = value; OnPropertyChanged("PreviousInfoBrush"); }
        }

        private Brush _previousInfoTbBrush;

        public Brush PreviousInfoTbBrush
        {
            get { return _previousInfoTbBrush; }
            set { _previousInfoTbBrush = value; OnPropertyChanged("PreviousInfoTbBrush"); }
        }

        private Brush _previousTitleBrush;

        public Brush PreviousTitleBrush
        {
            get { return _previousTitleBrush; }
            set { _previousTitleBrush = value; OnPropertyChanged("PreviousTitleBrush"); }
        }

        private bool _aIAstConnected;

        public bool AIAstConnected
        {
            get { return _aIAstConnected; }
            set { _aIAstConnected = value; OnPropertyChanged("AIAstConnected"); }
        }

        private bool _hasAIAstItem;

        public bool HasAIAstItem
        {
            get { return _hasAIAstItem; }
            set { _hasAIAstItem = value; OnPropertyChanged("HasAIAstItem"); }
        }

        private string _preMoreBtnFooter;

        public string PreMoreBtnFooter
        {
            get { return _preMoreBtnFooter; }
            set { _preMoreBtnFooter = value; OnPropertyChanged("PreMoreBtnFooter"); }
        }

        private List<ClickMore> _settingSateItems = new List<ClickMore>();

        /// <summary>
        /// This is a List, not an ObservableCollection, so adding items raises no notification.
        /// Assign a new list to notify.
        /// </summary>
        public List<ClickMore> SettingSateItems
        {
            get { return _settingSateItems; }
            set { _settingSateItems = value; OnPropertyChanged("SettingSateItems"); }
        }

        private string _vipName;

        /// <summary>
        /// The member detail values are text and start null.
        /// </summary>
        public string VipName
        {
            get { return _vipName; }
            set { _vipName = value; OnPropertyChanged("VipName"); }
        }

        private string _vipPhone;

        public string VipPhone
        {
            get { return _vipPhone; }
            set { _vipPhone = value; OnPropertyChanged("VipPhone"); }
        }

        private string _vipPoints;

        public string VipPoints
        {
            get { return _vipPoints; }
            set { _vipPoints = value; OnPropertyChanged("VipPoints"); }
        }

        private string _vipLooseChange;

        public string VipLooseChange
        {
            get { return _vipLooseChange; }
            set { _vipLooseChange = value; OnPropertyChanged("VipLooseChange"); }
        }

        private string _vipCouponNum;

        public string VipCouponNum
        {
            get { return _vipCouponNum; }
            set { _vipCouponNum = value; OnPropertyChanged("VipCouponNum"); }
        }

        private string _vipStoredValue;

        public string VipStoredValue
        {
            get { return _vipStoredValue; }
            set { _vipStoredValue = value; OnPropertyChanged("VipStoredValue"); }
        }

        private bool _roundVis;

        public bool RoundVis
        {
            get { return _roundVis; }
            set { _roundVis = value; OnPropertyChanged("RoundVis"); }
        }

        private bool _isShowContinueWeight;

        public bool IsShowContinueWeight
        {
            get { return _isShowContinueWeight; }
            set { _isShowContinueWeight = value; OnPropertyChanged("IsShowContinueWeight"); }
        }

        private string _enterName;

        public string EnterName
        {
            get { return _enterName; }
            set { _enterName = value; OnPropertyChanged("EnterName"); }
        }

        private bool _isShowEsc;

        public bool IsShowEsc
        {
            get { return _isShowEsc; }
            set { _isShowEsc = value; OnPropertyChanged("IsShowEsc"); }
        }

        private bool _isShowHoldNumber;

        public bool IsShowHoldNumber
        {
            get { return _isShowHoldNumber; }
            set { _isShowHoldNumber = value; OnPropertyChanged("IsShowHoldNumber"); }
        }

        private SolidColorBrush _totalFor;

        public SolidColorBrush TotalFor
        {
            get { return _totalFor; }
            set { _totalFor = value; OnPropertyChanged("TotalFor"); }
        }

        private Brush _numberForBrush;

        public Brush NumberForBrush
        {
            get { return _numberForBrush; }
            set { _numberForBrush = value; OnPropertyChanged("NumberForBrush"); }
        }

        private int _takeOutBallCanvasBottom;

        public int TakeOutBallCanvasBottom
        {
            get { return _takeOutBallCanvasBottom; }
            set { _takeOutBallCanvasBottom = value; OnPropertyChanged("TakeOutBallCanvasBottom"); }
        }

        private int _txtQueryShowWidth;

        public int TxtQueryShowWidth
        {
            get { return _txtQueryShowWidth; }
            set { _txtQueryShowWidth = value; OnPropertyChanged("TxtQueryShowWidth"); }
        }

        private Geometry _wifiGeometry;

        public Geometry WifiGeometry
        {
            get { return _wifiGeometry; }
            set { _wifiGeometry = value; OnPropertyChanged("WifiGeometry"); }
        }

        private HandOppayment _selectHandOppayment;

        /// <summary>
        /// 会员快捷支付选中的支付方式
        /// </summary>
        public HandOppayment SelectHandOppayment
        {
            get { return _selectHandOppayment; }
            set { _selectHandOppayment = value; OnPropertyChanged("SelectHandOppayment"); }
        }

        /// <summary>
        /// 按当前皮肤重新读取会员图标资源
        /// </summary>
        public void InitResource()
        {
            // Application.Current must exist when this runs. Each value is the ToString text of
            // the resource under that key, or null when the lookup gives null. Call it after the
            // skin's resources are loaded so the icons match the skin.
            DefaultVipIcon = Application.Current.Resources["DefaultVipIcon"]?.ToString();
            SelectVipIcon = Application.Current.Resources["SelectVipIcon"]?.ToString();
        }
    }

    /// <summary>
    /// 支付方式（编码、名称）
    /// </summary>
    public class HandOppayment
    {
        /// <summary>
        /// A plain data holder whose properties raise no change notification, unlike CashierModel.
        /// </summary>
        public string id { get; set; }

        public string name { get; set; }
    }
}
