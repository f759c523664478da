/*
 * View-model data for a discount breakdown: a total amount, a list of summary groups that each
 * carry their own list of detail lines, and a tip text with an error flag. Amounts are held as
 * strings, so any formatting happens before they are set. Every property setter raises a change
 * notice through BaseModel, and each constructor that owns a collection fills it with an empty
 * one, so bound lists start empty instead of null.
 */
using System.Collections.ObjectModel;
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class CashierDiscountDetailModel : BaseModel
    {
        private string _totalAmt;
        private ObservableCollection<DiscountSumInfo> _discountSumList;
        /// <summary>
        /// TipTxt and ShowErrorMsg are independent: setting one does not change the other.
        /// </summary>
        private string _tipTxt;
        private bool _showErrorMsg;

        /// <summary>
        /// Goes through the property setter, so a change notice for DiscountSumList is already
        /// raised during construction.
        /// </summary>
        public CashierDiscountDetailModel()
        {
            DiscountSumList = new ObservableCollection<DiscountSumInfo>();
        }

        public string TotalAmt
        {
            get => _totalAmt;
            set
            {
                _totalAmt = value;
                OnPropertyChanged(nameof(TotalAmt));
            }
        }

        public ObservableCollection<DiscountSumInfo> DiscountSumList
        {
            get => _discountSumList;
            set
            {
                _discountSumList = value;
                OnPropertyChanged(nameof(DiscountSumList));
            }
        }

        public string TipTxt
        {
            get => _tipTxt;
            set
            {
                _tipTxt = value;
                OnPropertyChanged(nameof(TipTxt));
            }
        }

        public bool ShowErrorMsg
        {
            get => _showErrorMsg;
            set
            {
                _showErrorMsg = value;
                OnPropertyChanged(nameof(ShowErrorMsg));
            }
        }
    }

    /// <summary>
    /// 促销优惠汇总信息
    /// </summary>
    public class DiscountSumInfo : BaseModel
    {
        private string sumName;
        private string sumAmount;
        /// <summary>
        /// Replacing the collection raises DiscountDetailInfo; adding to the existing one is
        /// reported only by the collection's own change events.
        /// </summary>
        private ObservableCollection<DiscountDetailInfo> discountDetailInfo;

        public DiscountSumInfo()
        {
            DiscountDetailInfo = new ObservableCollection<DiscountDetailInfo>();
        }

        /// <summary>
        /// 汇总名称
        /// </summary>
        public string SumName
        {
            get { return sumName; }
            set { sumName = value; OnPropertyChanged(nameof(SumName)); }
        }

        /// <summary>
        /// 汇总金额
        /// </summary>
        public string SumAmount
        {
            get { return sumAmount; }
            set { sumAmount = value; OnPropertyChanged(nameof(SumAmount)); }
        }

        /// <summary>
        /// 明细信息
        /// </summary>
        public ObservableCollection<DiscountDetailInfo> DiscountDetailInfo
        {
            get { return discountDetailInfo; }
            set { discountDetailInfo = value; OnPropertyChanged(nameof(DiscountDetailInfo)); }
        }
    }

    /// <summary>
    /// 明细信息
    /// </summary>
    public class DiscountDetailInfo : BaseModel
    {
        private string detailName;
        /// <summary>
        /// Like SumAmount, a preformatted string; nothing here checks that a group's details add up
        /// to its sum.
        /// </summary>
        private string detailAmount;

        /// <summary>
        /// 明细名称
        /// </summary>
        public string DetailName
        {
            get { return detailName; }
            set { detailName = value; OnPropertyChanged(nameof(DetailName)); }
        }

        /// <summary>
        /// 明细金额
        /// </summary>
        public string DetailAmount
        {
            get { return detailAmount; }
            set { detailAmount = value; OnPropertyChanged(nameof(DetailAmount)); }
        }
    }
}
