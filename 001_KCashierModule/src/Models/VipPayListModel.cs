/*
 * Holds a discount list view: an editable input; payable, discount, received and special-item
 * point totals as strings; and a list of PayVipPayDetailModel entries. IsEdit and IsCoupon are
 * tied together so that IsCoupon can be true only while IsEdit is true.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 优惠列表
    /// </summary>
    public class VipPayListModel : BaseModel
    {
        /// <summary>
        /// 是否是优惠券
        /// </summary>
        private bool isCoupon;
        public bool IsCoupon
        {
            get => isCoupon;
            set
            {
                // Checks IsEdit at the moment of assignment: when IsEdit is false, setting
                // IsCoupon to true stores false instead, yet the IsCoupon notification is still
                // raised.
                if (IsEdit)
                {
                    isCoupon = value;
                }
                else
                {
                    isCoupon = false;
                }
                OnPropertyChanged("IsCoupon");

            }
        }
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        private bool isEdit;
        public bool IsEdit
        {
            get => isEdit;
            set
            {
                // isEdit is stored before IsCoupon is cleared, so the IsCoupon setter sees the new
                // value. Example: with IsEdit and IsCoupon both true, setting IsEdit to false
                // makes IsCoupon false, and setting IsEdit back to true does not restore it.
                isEdit = value;
                if (!value)
                    IsCoupon = false;
                OnPropertyChanged("IsEdit");
            }
        }
        /// <summary>
        /// 输入
        /// </summary>
        private string inputTxt;
        public string InputTxt
        {
            get => inputTxt;
            set { inputTxt = value; OnPropertyChanged("InputTxt"); }
        }
        /// <summary>
        /// 应付金额
        /// </summary>
        private string totalAmt;
        public string TotalAmt
        {
            get => totalAmt;
            set { totalAmt = value; OnPropertyChanged("TotalAmt"); }
        }
        /// <summary>
        /// 优惠
        /// </summary>
        private string disAmt;
        public string DisAmt
        {
            get => disAmt;
            set { disAmt = value; OnPropertyChanged("DisAmt"); }
        }
        /// <summary>
        /// 实收
        /// </summary>
        private string sumAmt;
        public string SumAmt
        {
            get => sumAmt;
            set { sumAmt = value; OnPropertyChanged("SumAmt"); }
        }

        /// <summary>
        /// 特殊商品积分支出合计
        /// </summary>
        private string specSumAmt;
        public string SpecSumAmt
        {
            get => specSumAmt;
            set { specSumAmt = value; OnPropertyChanged("SpecSumAmt"); }
        }
        
        /// <summary>
        /// 申请列表
        /// </summary>
        private ObservableCollection<PayVipPayDetailModel> payList = new ObservableCollection<PayVipPayDetailModel>();
        /// <summary>
        /// Starts as an empty collection, so items can be added without assigning PayList first;
        /// the setter accepts any replacement, including null.
        /// </summary>
        public ObservableCollection<PayVipPayDetailModel> PayList
        {
            get => payList;
            set { payList = value; OnPropertyChanged("PayList"); }
        }
    }
}
