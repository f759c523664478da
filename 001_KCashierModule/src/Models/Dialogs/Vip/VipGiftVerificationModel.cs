/*
 * Extends CustomPayModel with the state of a member gift-coupon picker. It holds flags for the
 * page, message, button and tip, a loading visibility, the coupon amount with a derived label, the
 * member number, paging values and two VipGift collections: one for every coupon the member holds
 * and one for those currently usable. Setters store the value and raise OnPropertyChanged under
 * the property's name, and the CouponAmt setter also rewrites ShowCouponAmtText. Nothing here
 * keeps the two collections or the paging values in step.
 */
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipGiftVerificationModel : CustomPayModel
    {
        public VipGiftVerificationModel()
        {
        }

        /// <summary>
        /// ShowPage, IsShowMsg and IsShowBtn all start false, so the page, message and button stay
        /// hidden until set.
        /// </summary>
        private bool showPage = false;

        public bool ShowPage
        {
            get { return showPage; }
            set
            {
                showPage = value;
                OnPropertyChanged("ShowPage");
            }
        }

        private bool isShowMsg = false;

        public bool IsShowMsg
        {
            get { return isShowMsg; }
            set
            {
                isShowMsg = value;
                OnPropertyChanged("IsShowMsg");
            }
        }

        private bool isShowBtn = false;

        public bool IsShowBtn
        {
            get { return isShowBtn; }
            set
            {
                isShowBtn = value;
                OnPropertyChanged("IsShowBtn");
            }
        }

        /// <summary>
        /// Starts false. The property is written on one line but behaves like the others, storing
        /// the value and raising ShowTip.
        /// </summary>
        private bool _showTip;
        /// <summary>
        /// true：显示优惠提示
        /// </summary>
        public bool ShowTip { get => _showTip; set { _showTip = value; OnPropertyChanged("ShowTip"); } }

        /// <summary>
        /// Starts Collapsed, so no loading indicator shows until something sets it to Visible.
        /// </summary>
        private Visibility showLoadingVis = Visibility.Collapsed;
        //只有 加载中 下为Visibility.Visible
        public Visibility ShowLoadingVis
        {
            get { return showLoadingVis; }
            set
            {
                showLoadingVis = value;
                OnPropertyChanged("ShowLoadingVis");
            }
        }
        private string couponAmt;

        /// <summary>
        /// 优惠券面额
        /// 方法体中
        /// ShowCouponAmtText = GlobalClass.CurrencySymbol + couponAmt + " 确定";
        /// </summary>
        public string CouponAmt
        {
            get { return couponAmt; }
            set
            {
                couponAmt = value;
                // The derived label is the currency symbol, then the amount, then a fixed suffix.
                // With a symbol "$" and an amount "20" it becomes "$20 确定", and a null amount
                // leaves just the symbol and suffix. ShowCouponAmtText is raised before CouponAmt,
                // and any direct write to ShowCouponAmtText is replaced at the next CouponAmt
                // assignment.
                ShowCouponAmtText = GlobalClass.CurrencySymbol + couponAmt + " 确定";
                OnPropertyChanged("CouponAmt");
            }
        }

        private string _showCouponAmtText;

        /// <summary>
        /// 与CouponAmt绑定
        /// 方便界面绑定展示提示文本
        /// </summary>
        public string ShowCouponAmtText
        {
            get { return _showCouponAmtText; }
            set
            {
                _showCouponAmtText = value;
                OnPropertyChanged("ShowCouponAmtText");
            }
        }

        private string vipNo;

        public string VipNo
        {
            get { return vipNo; }
            set
            {
                vipNo = value;
                OnPropertyChanged("VipNo");
            }
        }

        /// <summary>
        /// PageSize defaults to 8, while PageCount and PageIndex start at 0. Nothing here derives
        /// PageCount from the lists; for example, 17 coupons at 8 per page would need PageCount set
        /// to 3.
        /// </summary>
        private int pageSize = 8;

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }

        private int pageCount;

        public int PageCount
        {
            get { return pageCount; }
            set
            {
                pageCount = value;
                OnPropertyChanged("PageCount");
            }
        }

        /// <summary>
        /// PageIndex is not checked against PageCount, so any integer, including a negative one, is
        /// stored.
        /// </summary>
        private int pageIndex;

        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                pageIndex = value;
                OnPropertyChanged("PageIndex");
            }
        }

        /// <summary>
        /// Starts empty. CurVipGiftList is a separate collection, so removing a coupon from one
        /// does not affect the other.
        /// </summary>
        private ObservableCollection<VipGift> vipGiftList = new ObservableCollection<VipGift>();

        /// <summary>
        /// 会员所持所有礼券
        /// </summary>
        public ObservableCollection<VipGift> VipGiftList
        {
            get { return vipGiftList; }
            set
            {
                vipGiftList = value;
                OnPropertyChanged("VipGiftList");
            }
        }


        private ObservableCollection<VipGift> curVipGiftList = new ObservableCollection<VipGift>();

        /// <summary>
        /// 当前会员所持有可用优惠券
        /// </summary>
        public ObservableCollection<VipGift> CurVipGiftList
        {
            get { return curVipGiftList; }
            set
            {
                curVipGiftList = value;
                OnPropertyChanged("CurVipGiftList");
            }
        }
    }

    /// <summary>
    /// One coupon row: index, type, number, amount, validity and discount as strings, plus two
    /// separate bool flags, IsChecked and Check, that this class never ties together.
    /// </summary>
    public class VipGift : BaseModel
    {
        private string index;

        public string Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        private string giftType;

        public string GiftType
        {
            get { return giftType; }
            set
            {
                giftType = value;
                OnPropertyChanged("GiftType");
            }
        }

        private string couponNo;

        public string CouponNo
        {
            get { return couponNo; }
            set
            {
                couponNo = value;
                OnPropertyChanged("CouponNo");
            }
        }

        private string amt;

        public string Amt
        {
            get { return amt; }
            set
            {
                amt = value;
                OnPropertyChanged("Amt");
            }
        }

        private string validity;

        public string Validity
        {
            get { return validity; }
            set
            {
                validity = value;
                OnPropertyChanged("Validity");
            }
        }

        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private string discount;

        public string Discount
        {
            get { return discount; }
            set
            {
                discount = value;
                OnPropertyChanged("Discount");
            }
        }

        private bool check;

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
}
