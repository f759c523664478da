/*
 * Carries a voucher payment dialog's state in three groups. The first is the typed input and tip
 * text. The second is the payment number and scene. The third is the voucher or coupon details:
 * type, product, bar code, end time, retail price and unit, coupon mold, number and deduction
 * money. It derives from BaseModel, not BasePayModel, so PayNo and Scene are declared here and
 * there is no PayWay. All amounts and dates are kept as strings, and parsing is left to the code
 * that uses them. IsPaper and ShowDetail are plain flags that start false.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class VoucherPayDialogModel : BaseModel
    {
        /// <summary>
        /// A WPF Thickness, which is a struct, so it starts as zero margins. One side cannot be
        /// changed through this property. Assign a whole new Thickness so the setter runs and the
        /// change is announced.
        /// </summary>
        private Thickness _margin;

        public Thickness Margin
        {
            get { return _margin; }
            set { _margin = value; OnPropertyChanged("Margin"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private string _voucherType;

        public string VoucherType
        {
            get { return _voucherType; }
            set { _voucherType = value; OnPropertyChanged("VoucherType"); }
        }

        private string _productName;

        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; OnPropertyChanged("ProductName"); }
        }

        private string _barCode;

        public string BarCode
        {
            get { return _barCode; }
            set { _barCode = value; OnPropertyChanged("BarCode"); }
        }

        private string _endTime;

        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; OnPropertyChanged("EndTime"); }
        }

        private string _retail_Price;

        public string Retail_Price
        {
            get { return _retail_Price; }
            set { _retail_Price = value; OnPropertyChanged("Retail_Price"); }
        }

        private string _retail_Unit;

        public string Retail_Unit
        {
            get { return _retail_Unit; }
            set { _retail_Unit = value; OnPropertyChanged("Retail_Unit"); }
        }

        private string _couponMold;

        public string CouponMold
        {
            get { return _couponMold; }
            set { _couponMold = value; OnPropertyChanged("CouponMold"); }
        }

        /// <summary>
        /// CouponNo, CouponMold and CouponDeductionMoney are set independently of BarCode and
        /// ProductName. The model keeps no link between any of the voucher fields.
        /// </summary>
        private string _couponNo;

        public string CouponNo
        {
            get { return _couponNo; }
            set { _couponNo = value; OnPropertyChanged("CouponNo"); }
        }

        private string _couponDeductionMoney;

        public string CouponDeductionMoney
        {
            get { return _couponDeductionMoney; }
            set { _couponDeductionMoney = value; OnPropertyChanged("CouponDeductionMoney"); }
        }

        private bool _isPaper;

        public bool IsPaper
        {
            get { return _isPaper; }
            set { _isPaper = value; OnPropertyChanged("IsPaper"); }
        }

        private bool _showDetail;

        public bool ShowDetail
        {
            get { return _showDetail; }
            set { _showDetail = value; OnPropertyChanged("ShowDetail"); }
        }
    }
}
