/*
 * Holds the state of the paid-membership plan chooser: PaidVipModel extends RechargeModel, sets
 * RechargeType to "3" when constructed, and keeps a list of PlusDataInfoModel plan entries with
 * flags for a load error and a jump. Each plan entry carries its identifiers, name, prices and
 * total text as strings, plus selection and last-item flags. It also holds two NameCheck
 * collections for benefits and gifts, where each item pairs a name with a check flag. Setters
 * store the value and raise OnPropertyChanged under the property's name.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class PaidVipModel : RechargeModel
    {
        public PaidVipModel()
        {
            // Overrides the inherited RechargeType at construction, so any reader of this model
            // sees "3" unless something reassigns it.
            RechargeType = "3";
        }

        private bool isJump = false;

        public bool IsJump
        {
            get { return isJump; }
            set
            {
                isJump = value;
                OnPropertyChanged("IsJump");
            }
        }


        /// <summary>
        /// Starts empty rather than null. Replacing it raises PaidTypeList, while adding items
        /// relies on the collection's own events.
        /// </summary>
        private ObservableCollection<PlusDataInfoModel> paidTypeList = new ObservableCollection<PlusDataInfoModel>();

        public ObservableCollection<PlusDataInfoModel> PaidTypeList
        {
            get { return paidTypeList; }
            set
            {
                paidTypeList = value;
                OnPropertyChanged("PaidTypeList");
            }
        }

        /// <summary>
        /// Starts true, so the error state shows until something sets it to false.
        /// </summary>
        private bool isListError = true;

        public bool IsListError
        {
            get { return isListError; }
            set
            {
                isListError = value;
                OnPropertyChanged("IsListError");
            }
        }
    }


    /// <summary>
    /// A name with a bindable check flag, used for the benefit and gift lines of a plan entry.
    /// </summary>
    public class NameCheck : BaseModel
    {
        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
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

    public class PlusDataInfoModel : BaseModel
    {
        public PlusDataInfoModel()
        {
        }

        private string row;

        public string Row
        {
            get { return row; }
            set
            {
                row = value;
                OnPropertyChanged("Row");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// is_select and Is_disable are strings without change notification, so setting them after
        /// binding does not update a view. They are separate from the bool Check below.
        /// </summary>
        public string is_select { get; set; }

        public string Is_disable { get; set; }

        private string plan_id;

        public string Plan_id
        {
            get { return plan_id; }
            set
            {
                plan_id = value;
                OnPropertyChanged("Plan_id");
            }
        }

        private string plan_name;

        public string Plan_name
        {
            get { return plan_name; }
            set
            {
                plan_name = value;
                OnPropertyChanged("Plan_name");
            }
        }

        private string price;

        public string Price
        {
            get { return price; }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }

        private string org_price;

        public string Org_price
        {
            get { return org_price; }
            set
            {
                org_price = value;
                OnPropertyChanged("Org_price");
            }
        }

        private string sum_amt_desc;

        public string Sum_amt_desc
        {
            get { return sum_amt_desc; }
            set
            {
                sum_amt_desc = value;
                OnPropertyChanged("Sum_amt_desc");
            }
        }

        /// <summary>
        /// Benefits and Gifts start as empty collections, so a plan with none still binds to an
        /// empty list instead of null.
        /// </summary>
        private ObservableCollection<NameCheck> benefits = new ObservableCollection<NameCheck>();

        public ObservableCollection<NameCheck> Benefits
        {
            get { return benefits; }
            set
            {
                benefits = value;
                OnPropertyChanged("Benefits");
            }
        }

        private ObservableCollection<NameCheck> gifts = new ObservableCollection<NameCheck>();

        public ObservableCollection<NameCheck> Gifts
        {
            get { return gifts; }
            set
            {
                gifts = value;
                OnPropertyChanged("Gifts");
            }
        }


        private bool check = false;

        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }

        /// <summary>
        /// IsLast defaults to false, and nothing in this class sets it from the entry's position in
        /// the list.
        /// </summary>
        private bool isLast = false;

        public bool IsLast
        {
            get { return isLast; }
            set
            {
                isLast = value;
                OnPropertyChanged("IsLast");
            }
        }
    }
}
