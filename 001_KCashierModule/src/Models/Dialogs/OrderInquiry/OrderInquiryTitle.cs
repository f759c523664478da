/*
 * Describes one category title of the order inquiry dialog: id, name, shortcut key, a quantity as
 * text and a check flag, each raising a change notice when set.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class OrderInquiryTitle : BaseModel
    {
        private string id;
        /// <summary>
        /// id
        /// </summary>
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                this.OnPropertyChanged("Id");
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private string shortKey;
        public string ShortKey
        {
            get { return shortKey; }
            set
            {
                shortKey = value;
                this.OnPropertyChanged("ShortKey");
            }
        }

        /// <summary>
        /// Quantity is text, so a count such as "12" is stored and shown as given without parsing.
        /// </summary>
        private string qty;
        /// <summary>
        /// qty
        /// </summary>
        public string Qty
        {
            get { return qty; }
            set
            {
                qty = value;
                this.OnPropertyChanged("Qty");
            }
        }

        /// <summary>
        /// Check starts false; nothing here unchecks the other titles when one is checked.
        /// </summary>
        private bool check;
        /// <summary>
        /// check
        /// </summary>
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                this.OnPropertyChanged("Check");
            }
        }
    }
}
