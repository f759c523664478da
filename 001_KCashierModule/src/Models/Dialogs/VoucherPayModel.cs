/*
 * Extends CustomPayModel with the bindable state of a voucher redemption dialog: input styling,
 * loading and error display, flags for check, exchange, paper and tiktok pages, the scanned
 * voucher's product details, quantity fields and layout sizes. Most setters store the value and
 * raise OnPropertyChanged, while CurStepStatus and SingleAmount are plain auto-properties. Several
 * style fields read Application.Current.Resources while the object is constructed, so it must be
 * created inside a running WPF application that holds those keys. Which page flag is set, and in
 * which combination, is decided by the code that drives the dialog.
 */
using K.Core.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs
{
    public class VoucherPayModel : CustomPayModel
    {
        /// <summary>
        /// 当前控件的 状态  None
        /// </summary>
        public ManagerGiftStepStatus CurStepStatus { get; set; }

        /// <summary>
        /// 单金码 提货   单金额
        /// </summary>
        public string SingleAmount { get; set; }

        #region 各个控件的 样式属性绑定
        /// <summary>
        /// Starts null with no resource default, so a bound border gets no brush until one is
        /// assigned.
        /// </summary>
        private Brush _textBorderBrush;
        /// <summary>
        /// 控件边框颜色
        /// </summary>
        public Brush TextBorderBrush
        {
            get { return _textBorderBrush; }
            set { _textBorderBrush = value; OnPropertyChanged("TextBorderBrush"); }
        }


        private Brush _textSelectBrush;
        /// <summary>
        /// 选中获焦颜色
        /// </summary>
        public Brush TextSelectBrush
        {
            get { return _textSelectBrush; }
            set { _textSelectBrush = value; OnPropertyChanged("TextSelectBrush"); }
        }

        /// <summary>
        /// A direct cast, so the resource must be a Brush or construction throws
        /// InvalidCastException. TextQtyForBrush below reads the same key but keeps only its
        /// ToString() text.
        /// </summary>
        private Brush _textBrush = (Brush)Application.Current.Resources["MangerGiftTxtCodeForBrush"];
        /// <summary>
        /// 文字和占位符颜色
        /// </summary>
        public Brush TextBrush
        {
            get { return _textBrush; }
            set { _textBrush = value; OnPropertyChanged("TextBrush"); }
        }
        #endregion

        #region 自定义提示框属性
        private string _tipText;
        /// <summary>
        /// 提示框文本
        /// </summary>
        public string TipText
        {
            get { return _tipText; }
            set { _tipText = value; OnPropertyChanged("TipText"); }
        }
        #endregion

        private double _tabHeight;
        /// <summary>
        /// 选项卡 高度
        /// </summary>
        public double TabHeight
        {
            get { return _tabHeight; }
            set { _tabHeight = value; OnPropertyChanged("TabHeight"); }
        }

        private bool _isShowTiktokTab;
        /// <summary>
        /// 显示tiktok选项卡
        /// </summary>
        public bool IsShowTiktokTab
        {
            get { return _isShowTiktokTab; }
            set { _isShowTiktokTab = value; OnPropertyChanged("IsShowTiktokTab"); }
        }

        private string _voucherNo;
        /// <summary>
        /// 兑换码
        /// </summary>
        public string VoucherNo
        {
            get { return _voucherNo; }
            set { _voucherNo = value; OnPropertyChanged("VoucherNo"); }
        }
        
        
        /// <summary>
        /// Typed as string with no initializer, so it starts null until a caller assigns it.
        /// </summary>
        private string _isconfirm;
        /// <summary>
        /// 是否调用接口
        /// </summary>
        public string Isconfirm
        {
            get { return _isconfirm; }
            set { _isconfirm = value; OnPropertyChanged("Isconfirm"); }
        }

        private bool _isLoading;
        /// <summary>
        /// 是否显示loading
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; OnPropertyChanged("IsLoading"); }
        }


        /// <summary>
        /// Starts at 5. Nothing in this class counts it down; it changes only when assigned.
        /// </summary>
        private int _waitTime=5;
        /// <summary>
        /// 兑换等待时间
        /// </summary>
        public int WaitTime
        {
            get { return _waitTime; }
            set { _waitTime = value; OnPropertyChanged("WaitTime"); }
        }

        private string _errorTxt;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrorTxt
        {
            get { return _errorTxt; }
            set { _errorTxt = value; OnPropertyChanged("ErrorTxt"); }
        }     
        
        
        /// <summary>
        /// A Visibility field with no initializer defaults to Visible, the enum's zero value. This
        /// loading area and the error box below therefore show until they are set to Collapsed or
        /// Hidden. It is also independent of IsLoading, so setting one doesn't change the other.
        /// </summary>
        private Visibility _showLoding;
        /// <summary>
        /// 显示loading
        /// </summary>
        public Visibility ShowLoding
        {
            get { return _showLoding; }
            set { _showLoding = value; OnPropertyChanged("ShowLoding"); }
        }     
        
        private Visibility _isShowError;
        /// <summary>
        /// 显示错误提示
        /// </summary>
        public Visibility IsShowError
        {
            get { return _isShowError; }
            set { _isShowError = value; OnPropertyChanged("IsShowError"); }
        }

        /// <summary>
        /// These page flags are independent bools, and nothing here makes setting one clear the
        /// others. Keeping only one page on is up to the caller.
        /// </summary>
        private bool _isCheckPage;
        /// <summary>
        /// 显示券验证
        /// </summary>
        public bool IsCheckPage
        {
            get { return _isCheckPage; }
            set { _isCheckPage = value; OnPropertyChanged("IsCheckPage"); }
        }
        
        private bool _isExchangePage;
        /// <summary>
        /// 显示券核验提货结果
        /// </summary>
        public bool IsExchangePage
        {
            get { return _isExchangePage; }
            set { _isExchangePage = value; OnPropertyChanged("IsExchangePage"); }
        }

        private string _voucherType;
        /// <summary>
        /// 券类型
        /// </summary>
        public string VoucherType
        {
            get { return _voucherType; }
            set { _voucherType = value; OnPropertyChanged("VoucherType"); }
        }

        private string _productName;
        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged("ProductName"); }
        }

        
        private string _barCode;
        /// <summary>
        /// 编码
        /// </summary>
        public string BarCode
        {
            get { return _barCode; }
            set { _barCode = value; OnPropertyChanged("BarCode"); }
        }
        
        private string _endTime;
        /// <summary>
        /// 截止时间
        /// </summary>
        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; OnPropertyChanged("EndTime"); }
        }

        /// <summary>
        /// Price and unit are stored as display text; no numeric value is kept alongside them.
        /// </summary>
        private string _retail_Price;
        /// <summary>
        /// 单价
        /// </summary>
        public string Retail_Price
        {
            get { return _retail_Price; }
            set { _retail_Price = value; OnPropertyChanged("Retail_Price"); }
        }


        private string _retail_Unit;
        /// <summary>
        /// 单位 
        /// </summary>
        public string Retail_Unit
        {
            get { return _retail_Unit; }
            set { _retail_Unit = value; OnPropertyChanged("Retail_Unit"); }
        }

        
        private string _couponMold;
        /// <summary>
        /// 优惠券类型
        /// </summary>
        public string CouponMold
        {
            get { return _couponMold; }
            set { _couponMold = value; }
        }

        
        private string _couponNo;
        /// <summary>
        /// 优惠券编号
        /// </summary>
        public string CouponNo
        {
            get { return _couponNo; }
            set { _couponNo = value; OnPropertyChanged("CouponNo"); }
        }
        
        private string _couponDeductionMoney;
        /// <summary>
        /// 抵扣金额
        /// </summary>
        public string CouponDeductionMoney 
        {
            get { return _couponDeductionMoney; }
            set { _couponDeductionMoney = value; OnPropertyChanged("CouponDeductionMoney"); }
        }

        private bool _isPaperPage;
        /// <summary>
        /// 显示纸质券页面
        /// </summary>
        public bool IsPaperPage
        {
            get { return _isPaperPage; }
            set { _isPaperPage = value; OnPropertyChanged("IsPaperPage"); }
        }
        
        private bool _isTiktokPage;
        /// <summary>
        /// 显示tiktok页面
        /// </summary>
        public bool IsTiktokPage
        {
            get { return _isTiktokPage; }
            set { _isTiktokPage = value; OnPropertyChanged("IsTiktokPage"); }
        }


        /// <summary>
        /// Both quantities are strings, so comparing the checked count against the requested count
        /// needs parsing by the caller.
        /// </summary>
        private string curQty;
        /// <summary>
        /// 当前已验数量
        /// </summary>
        public string CurQty
        {
            get { return curQty; }
            set { curQty = value; OnPropertyChanged("CurQty"); }
        }

        private string qty;
        /// <summary>
        /// 兑换数量
        /// </summary>
        public string Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }





        /// <summary>
        /// Stores the resource's ToString() text, unlike the Brush-typed properties above. Each of
        /// these keys must exist at construction.
        /// </summary>
        string textQtyBorderBrush = Application.Current.Resources["MainBtnBackBrush"].ToString();
        /// <summary>
        /// 兑换数量文本框边框色
        /// </summary>
        public string TextQtyBorderBrush
        {
            get { return textQtyBorderBrush; }
            set { textQtyBorderBrush = value; OnPropertyChanged("TextQtyBorderBrush"); }
        }

        string textQtySelectBrush = Application.Current.Resources["TxtFoucsForBrush"].ToString();
        /// <summary>
        /// 兑换数量文本框 获焦边框色
        /// </summary>
        public string TextQtySelectBrush
        {
            get { return textQtySelectBrush; }
            set { textQtySelectBrush = value; OnPropertyChanged("TextQtySelectBrush"); }
        }

        string textQtyForBrush = Application.Current.Resources["MangerGiftTxtCodeForBrush"].ToString();
        /// <summary>
        /// 兑换数量文字 和 占位符前景色
        /// </summary>
        public string TextQtyForBrush
        {
            get { return textQtyForBrush; }
            set { textQtyForBrush = value; OnPropertyChanged("TextQtyForBrush"); }
        }
        


        /// <summary>
        /// The page type starts as the text "0". Other values have no meaning defined in this
        /// class.
        /// </summary>
        string selectType = "0";
        /// <summary>
        /// 页面类型
        /// </summary>
        public string SelectType
        {
            get { return selectType; }
            set { selectType = value; OnPropertyChanged("SelectType"); }
        }

        
        /// <summary>
        /// 当前页面的标题
        /// </summary>
        string voucherTitle;

        /// <summary>
        /// 当前页面的标题
        /// </summary>
        public string VoucherTitle
        {
            get { return voucherTitle; }
            set { voucherTitle = value; OnPropertyChanged("VoucherTitle"); }
        }


        /// <summary>
        /// 单码多值的对象 单码多值 1
        /// </summary>
        List<PayWay> listChildPayItem = new List<PayWay>();

        /// <summary>
        /// A List rather than an ObservableCollection, so adding or removing items raises nothing.
        /// A bound view refreshes only when a new list is assigned through this setter.
        /// </summary>
        public List<PayWay> ListChildPayItem
        {
            get { return listChildPayItem; }
            set { listChildPayItem = value; OnPropertyChanged("ListChildPayItem"); }
        }

        #region 当前整个内容区域的高度


        /// <summary>
        /// 当前内容区域的高度
        /// </summary>
        double contentHeight = 500;

        /// <summary>
        /// Starts at 500 and changes only when assigned.
        /// </summary>
        public double ContentHeight
        {
            get { return contentHeight; }
            set { contentHeight = value; OnPropertyChanged("ContentHeight"); }
        }


        /// <summary>
        /// Sized as 0.6 star. If the grid's other star rows add up to 1.4*, this row gets 0.6 / 2.0
        /// = 30% of the star space. Assigning an Auto or pixel GridLength changes its sizing mode.
        /// </summary>
        System.Windows.GridLength gridRow4Height = new GridLength(0.6, GridUnitType.Star);
        /// <summary>
        /// 设置 开始数量的 Height
        /// </summary>
        public GridLength GridRow4Height
        {
            get { return gridRow4Height; }
            set { gridRow4Height = value; OnPropertyChanged("GridRow4Height"); }
        }


        #endregion


        #region 团购背景色

        /// <summary>
        /// Text of the resource taken once at construction, not a live reference to the resource.
        /// </summary>
        string tuanGouBackground = Application.Current.Resources["RechargePageBackBrush"].ToString();
        /// <summary>
        /// 团购背景色
        /// </summary>
        public string TuanGouBackground
        {
            get { return tuanGouBackground; }
            set { tuanGouBackground = value; OnPropertyChanged("TuanGouBackground"); }
        }
        #endregion

        #region 兑换码最下面的 Panel的 边距
        /// <summary>
        /// When bound to a Margin, WPF's thickness conversion reads "0,15,42,0" as left 0, top 15,
        /// right 42 and bottom 0.
        /// </summary>
        string codeNameMargin = "0,15,42,0";
        /// <summary>
        /// 兑换码及其标题前面的距离
        /// </summary>
        public string CodeNameMargin
        {
            get { return codeNameMargin; }
            set { codeNameMargin = value; OnPropertyChanged("CodeNameMargin"); }
        }

        /// <summary>
        /// A single "0" sets all four sides to 0 when converted to a Thickness.
        /// </summary>
        string codeMargin = "0";
        /// <summary>
        /// 兑换码前面的距离
        /// </summary>
        public string CodeMargin
        {
            get { return codeMargin; }
            set { codeMargin = value; OnPropertyChanged("CodeMargin"); }
        }
        #endregion








    }


}
