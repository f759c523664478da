/*
 * Bindable state for a member-payment dialog. It holds the title, payment code, amount owed and
 * member number, and a collection of PayVipPayDetailModel rows. It also holds flags for details,
 * balance, editing, the edit button, recharge and coupon refresh, plus the sum, special-price sum,
 * discount and final amounts and a reason text. Every setter stores the value and calls
 * OnPropertyChanged with the property name as a literal string. Amounts are kept as text, and no
 * property is computed from another here.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 会员支付数据模型
    /// </summary>
    public class PayVipModel : BaseModel
    {
        private string _title;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private string _payNo;

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        /// <summary>
        /// Owed amount as text; nothing here parses it or compares it with TotalAmt.
        /// </summary>
        private string _oweAmt;

        /// <summary>
        /// 待付金额
        /// </summary>
        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        private string _vipNo;

        /// <summary>
        /// 会员号
        /// </summary>
        public string VipNo
        {
            get { return _vipNo; }
            set { _vipNo = value; OnPropertyChanged("VipNo"); }
        }

        /// <summary>
        /// Starts empty rather than null. HasPayDetail is not derived from this collection's count,
        /// so code that fills or clears PayDetails must set HasPayDetail itself.
        /// </summary>
        private ObservableCollection<PayVipPayDetailModel> _payDetails = new ObservableCollection<PayVipPayDetailModel>();

        /// <summary>
        /// 会员支付明细
        /// </summary>
        public ObservableCollection<PayVipPayDetailModel> PayDetails
        {
            get { return _payDetails; }
            set { _payDetails = value; OnPropertyChanged("PayDetails"); }
        }

        private bool _hasPayDetail;

        /// <summary>
        /// 是否有支付明细
        /// </summary>
        public bool HasPayDetail
        {
            get { return _hasPayDetail; }
            set { _hasPayDetail = value; OnPropertyChanged("HasPayDetail"); }
        }

        /// <summary>
        /// Set independently of PayDetails; this class never computes it from the rows' balances.
        /// </summary>
        private bool _noBalance;

        /// <summary>
        /// 有可用余额支付明细
        /// </summary>
        public bool NoBalance
        {
            get { return _noBalance; }
            set { _noBalance = value; OnPropertyChanged("NoBalance"); }
        }

        /// <summary>
        /// IsEdit and ShowEditBtn are separate flags, so showing the edit button does not by itself
        /// enter edit mode.
        /// </summary>
        private bool _isEdit;

        /// <summary>
        /// 是否编辑状态
        /// </summary>
        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; OnPropertyChanged("IsEdit"); }
        }

        private bool _showEditBtn;

        /// <summary>
        /// 是否显示编辑按钮
        /// </summary>
        public bool ShowEditBtn
        {
            get { return _showEditBtn; }
            set { _showEditBtn = value; OnPropertyChanged("ShowEditBtn"); }
        }

        private bool _isShowRecharge;

        /// <summary>
        /// 是否显示充值
        /// </summary>
        public bool IsShowRecharge
        {
            get { return _isShowRecharge; }
            set { _isShowRecharge = value; OnPropertyChanged("IsShowRecharge"); }
        }

        /// <summary>
        /// A plain flag with no action of its own here; setting it stores the value and calls
        /// OnPropertyChanged like any other property.
        /// </summary>
        private bool _refreshCoupons;

        /// <summary>
        /// 是否刷新优惠券
        /// </summary>
        public bool RefreshCoupons
        {
            get { return _refreshCoupons; }
            set { _refreshCoupons = value; OnPropertyChanged("RefreshCoupons"); }
        }

        /// <summary>
        /// SumAmt, SpecSumAmt, DisAmt and TotalAmt are four independent strings; nothing here
        /// checks, for example, that TotalAmt equals SumAmt minus DisAmt.
        /// </summary>
        private string _sumAmt;

        /// <summary>
        /// 合计金额
        /// </summary>
        public string SumAmt
        {
            get { return _sumAmt; }
            set { _sumAmt = value; OnPropertyChanged("SumAmt"); }
        }

        private string _specSumAmt;

        /// <summary>
        /// 特价合计金额
        /// </summary>
        public string SpecSumAmt
        {
            get { return _specSumAmt; }
            set { _specSumAmt = value; OnPropertyChanged("SpecSumAmt"); }
        }

        private string _disAmt;

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string DisAmt
        {
            get { return _disAmt; }
            set { _disAmt = value; OnPropertyChanged("DisAmt"); }
        }

        private string _totalAmt;

        /// <summary>
        /// 支付金额
        /// </summary>
        public string TotalAmt
        {
            get { return _totalAmt; }
            set { _totalAmt = value; OnPropertyChanged("TotalAmt"); }
        }

        /// <summary>
        /// Null until set, as are all string properties in this class.
        /// </summary>
        private string _tipText;

        /// <summary>
        /// 不可用原因
        /// </summary>
        public string TipText
        {
            get { return _tipText; }
            set { _tipText = value; OnPropertyChanged("TipText"); }
        }
    }
}
