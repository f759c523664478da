/*
 * Carries a gift-coupon panel's state in three parts. The first is the typed code. The second is
 * the coupon number and goods details filled in afterwards. The third is a loading flag, a detail
 * flag and tip text. The model runs no query and enforces no order. If ShowDetail is left true
 * while VoucherNo changes, the stored details still belong to the earlier code until they are
 * reset.
 */
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Workbench
{
    /// <summary>
    /// 工作台礼品券兑换面板的数据
    /// </summary>
    public class GiftCouponModel : BaseModel
    {
        private bool _isShowLoading;
        /// <summary>
        /// 查询中
        /// </summary>
        public bool IsShowLoading
        {
            get { return _isShowLoading; }
            set { _isShowLoading = value; OnPropertyChanged("IsShowLoading"); }
        }

        private string _voucherNo;
        /// <summary>
        /// 输入的券码
        /// </summary>
        public string VoucherNo
        {
            get { return _voucherNo; }
            set { _voucherNo = value; OnPropertyChanged("VoucherNo"); }
        }

        /// <summary>
        /// Kept apart from VoucherNo, so editing the input neither clears nor updates this number.
        /// </summary>
        private string _couponNo;
        /// <summary>
        /// 查询返回的券号，兑换时使用
        /// </summary>
        public string CouponNo
        {
            get { return _couponNo; }
            set { _couponNo = value; OnPropertyChanged("CouponNo"); }
        }

        private string _barCode;
        /// <summary>
        /// 商品条码
        /// </summary>
        public string BarCode
        {
            get { return _barCode; }
            set { _barCode = value; OnPropertyChanged("BarCode"); }
        }

        /// <summary>
        /// EndTime is a string, not a DateTime, and no date check happens here.
        /// </summary>
        private string _endTime;
        /// <summary>
        /// 有效期
        /// </summary>
        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; OnPropertyChanged("EndTime"); }
        }

        private string _voucherType;
        /// <summary>
        /// 券类型名称
        /// </summary>
        public string VoucherType
        {
            get { return _voucherType; }
            set { _voucherType = value; OnPropertyChanged("VoucherType"); }
        }

        private string _productName;
        /// <summary>
        /// 商品/券名称
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged("ProductName"); }
        }

        /// <summary>
        /// Starts false, which is the not-yet-queried state. Returning the panel to that state
        /// means setting this back to false along with the detail fields.
        /// </summary>
        private bool _showDetail;
        /// <summary>
        /// 已查询到券信息，下一次确定为兑换
        /// </summary>
        public bool ShowDetail
        {
            get { return _showDetail; }
            set { _showDetail = value; OnPropertyChanged("ShowDetail"); }
        }

        private string _tipTxt;
        /// <summary>
        /// 提示文字
        /// </summary>
        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
    }
}
