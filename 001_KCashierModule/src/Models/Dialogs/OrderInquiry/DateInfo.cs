/*
 * One selectable date option for order inquiry, with an id, a display name and a check flag that
 * each raise a change notice; Row is a plain auto-property with no notice.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    /// <summary>
    /// 日期
    /// </summary>
    public class DateInfo : BaseModel
    {
        public int Row { set; get; }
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
        /// <summary>
        /// 日期名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Check starts false; nothing here makes checks exclusive, so single selection across a
        /// list is left to the caller.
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
