/*
 * Extends RechargeSuccessModel with the display state shown after a paid membership is opened: an
 * icon, a title, the expiry time and its description, a list of preferential lines and titled
 * detail sections. Setters raise OnPropertyChanged under the property's name. PaidType and
 * plus_preferential are plain auto-properties that raise nothing.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class PaidVipSuccessModel : RechargeSuccessModel
    {
        public string PaidType { get; set; }


        /// <summary>
        /// Read from the OpenSuccess application resource when the instance is built and kept as
        /// its ToString text. A missing key gives null, and construction then throws.
        /// </summary>
        private string paidTypeIcon = Application.Current.Resources["OpenSuccess"].ToString();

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
        /// The default title is a literal string here, not a Lang resource.
        /// </summary>
        private string title = "开通成功";
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private ObservableCollection<PaidDetailItemInfo> childList = new ObservableCollection<PaidDetailItemInfo>();

        public ObservableCollection<PaidDetailItemInfo> ChildList
        {
            get { return childList; }
            set
            {
                childList = value;
                OnPropertyChanged("ChildList");
            }
        }

        private string plus_expired_time;

        public string Plus_expired_time
        {
            get { return plus_expired_time; }
            set
            {
                plus_expired_time = value;
                OnPropertyChanged("Plus_expired_time");
            }
        }


        private string plus_expired_time_desc;

        public string Plus_expired_time_desc
        {
            get { return plus_expired_time_desc; }
            set
            {
                plus_expired_time_desc = value;
                OnPropertyChanged("Plus_expired_time_desc");
            }
        }

        public string plus_preferential { get; set; }

        /// <summary>
        /// Starts null, unlike ChildList, so bindings see no list until one is assigned. Nothing
        /// here fills it from plus_preferential.
        /// </summary>
        private ObservableCollection<string> plus_preferentialList;

        public ObservableCollection<string> Plus_preferentialList
        {
            get { return plus_preferentialList; }
            set
            {
                plus_preferentialList = value;
                OnPropertyChanged("Plus_preferentialList");
            }
        }

        /// <summary>
        /// Starts at 0 and is not computed anywhere in this class.
        /// </summary>
        private double singleWidth = 0;

        public double SingleWidth
        {
            get { return singleWidth; }
            set
            {
                singleWidth = value;
                OnPropertyChanged("SingleWidth");
            }
        }
    }
}
