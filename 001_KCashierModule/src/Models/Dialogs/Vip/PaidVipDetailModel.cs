/*
 * Holds the bindable state of a paid-membership detail dialog: a title, plan price and duration
 * texts, an error message with its show flag, a total-amount description, a width value, the
 * confirm button's enabled flag and colors, and a list of detail sections. Each section is a
 * PaidDetailItemInfo with a heading and a list of description lines. Every property setter stores
 * the value and then raises OnPropertyChanged with the property's own name, so bound views
 * refresh. PlanId and RechargeType are plain auto-properties and raise nothing. No setter checks
 * or converts its value.
 */
using K.Controls.Properties;
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class PaidVipDetailModel : BaseModel
    {
        /// <summary>
        /// Starts from the localized label, which is read once when the instance is built; assign
        /// Title afterwards to change it.
        /// </summary>
        private string title = Lang.label_open_a_paid_membership;

        /// <summary>
        /// Changing PlanId or RechargeType after a view is bound will not refresh the view, since
        /// neither has change notification.
        /// </summary>
        public string PlanId { get; set; }
        public string RechargeType { get; set; }

        /// <summary>
        /// ShowMsg and ErrorMsg are independent: setting ErrorMsg does not show it, and hiding the
        /// message does not clear the text.
        /// </summary>
        private bool showMsg = false;
        private string errorMsg = "";
        private string sumAmtDesc = "";

        /// <summary>
        /// Starts as an empty collection rather than null, so items can be added at once. Adding
        /// items notifies through the collection's own events, while assigning a new collection
        /// raises ChildList.
        /// </summary>
        private ObservableCollection<PaidDetailItemInfo> childList = new ObservableCollection<PaidDetailItemInfo>();

        private double singleWidth = 0;
        private string paidTypeIcon;
        private string price;
        private string org_price;
        private string duration;
        private string durationDesc;
        private string price_per_day;

        /// <summary>
        /// Starts false, so the confirm button stays disabled until something sets it.
        /// </summary>
        private bool enterEnabled = false;
        /// <summary>
        /// Both colors are read from application resources when the instance is created and kept as
        /// the resource object's ToString text. Application.Current must exist and the keys must be
        /// present, because a missing key gives null and ToString then throws.
        /// </summary>
        private string enterBackBrush = Application.Current.Resources["RechargeEnterDefaultBackBrush"].ToString();
        private string enterForBrush = Application.Current.Resources["RechargeEnterDefaultForBrush"].ToString();


        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public bool ShowMsg
        {
            get { return showMsg; }
            set
            {
                showMsg = value;
                OnPropertyChanged("ShowMsg");
            }
        }

        public string ErrorMsg
        {
            get { return errorMsg; }
            set
            {
                errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        public string SumAmtDesc
        {
            get { return sumAmtDesc; }
            set
            {
                sumAmtDesc = value;
                OnPropertyChanged("SumAmtDesc");
            }
        }


        public ObservableCollection<PaidDetailItemInfo> ChildList
        {
            get { return childList; }
            set
            {
                childList = value;
                OnPropertyChanged("ChildList");
            }
        }


        public double SingleWidth
        {
            get { return singleWidth; }
            set
            {
                singleWidth = value;
                OnPropertyChanged("SingleWidth");
            }
        }

        /// <summary>
        /// 会员类型Icon
        /// </summary>
        public string PaidTypeIcon
        {
            get { return paidTypeIcon; }
            set
            {
                paidTypeIcon = value;
                OnPropertyChanged("PaidTypeIcon");
            }
        }

        /// <summary>
        /// 现价
        /// </summary>
        public string Price
        {
            get { return price; }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }
        /// <summary>
        /// 原价
        /// </summary>
        public string Org_price
        {
            get { return org_price; }
            set
            {
                org_price = value;
                OnPropertyChanged("Org_price");
            }
        }

        /// <summary>
        /// 会员有效期(整数月)
        /// </summary>
        public string Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        /// <summary>
        /// 会员有效期(描述)
        /// </summary>
        public string DurationDesc
        {
            get { return durationDesc; }
            set
            {
                durationDesc = value;
                OnPropertyChanged("DurationDesc");
            }
        }

        /// <summary>
        /// 折合日价
        /// </summary>
        public string Price_per_day
        {
            get { return price_per_day; }
            set
            {
                price_per_day = value;
                OnPropertyChanged("Price_per_day");
            }
        }

        /// <summary>
        /// 开通按钮可用
        /// </summary>
        public bool EnterEnabled
        {
            get { return enterEnabled; }
            set
            {
                enterEnabled = value;
                OnPropertyChanged("EnterEnabled");
            }
        }

        public string EnterBackBrush
        {
            get { return enterBackBrush; }
            set
            {
                enterBackBrush = value;
                OnPropertyChanged("EnterBackBrush");
            }
        }

        public string EnterForBrush
        {
            get { return enterForBrush; }
            set
            {
                enterForBrush = value;
                OnPropertyChanged("EnterForBrush");
            }
        }
    }



    /// <summary>
    /// One titled section of detail text, also used by the success model's ChildList. DescList
    /// starts as an empty collection, and its own change events update bound lists when lines are
    /// added.
    /// </summary>
    public class PaidDetailItemInfo : BaseModel
    {
        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private ObservableCollection<string> descList = new ObservableCollection<string>();

        public ObservableCollection<string> DescList
        {
            get { return descList; }
            set
            {
                descList = value;
                OnPropertyChanged("DescList");
            }
        }
    }
}
