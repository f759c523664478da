/*
 * Describes one group of payment options for binding: a name, code, check state and row, with its
 * own list of UnionPayArg entries and a keyboard icon. Every setter stores the value and then
 * raises change notification.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    public class DataBaseModel : BaseModel
    {
        public DataBaseModel()
        {
            // The list starts empty rather than null and is announced through the setter.
            this.UnionPayArg = new ObservableCollection<UnionPayArg>();
        }

        /// <summary>
        /// Read from application resources at construction, so each instance needs a running WPF
        /// application with this key present.
        /// </summary>
        private ImageSource _keyIcon = (ImageSource)System.Windows.Application.Current.Resources["KeyBoardUpIcon"];
        public ImageSource KeyIcon
        {
            get { return _keyIcon; }
            set
            {
                _keyIcon = value;
                OnPropertyChanged("KeyIcon");
            }
        }

		private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

		private bool check;
        public bool Check
        {
            get
            {
                return check;
            }
            set
            {
                check = value;
                this.OnPropertyChanged("Check");
            }
        }

		private string code;
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
                this.OnPropertyChanged("Code");
            }
        }
        /// <summary>
        /// Row is an int stored as given; nothing here checks its range.
        /// </summary>
        private int row;
        public int Row
        {
            get { return row; }
            set { row = value; this.OnPropertyChanged("Row"); }
        }
        private ObservableCollection<UnionPayArg> unionPayArg;

        public ObservableCollection<UnionPayArg> UnionPayArg
        {
            get
            {
                return unionPayArg;
            }
            set
            {
                unionPayArg = value;
                this.OnPropertyChanged("UnionPayArg");
            }
        }
    }
}
