/*
 * A bindable list entry with Code, Name, an ImgOddOrEven string and a selection flag, each setter
 * calling OnPropertyChanged with its own name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class StoreProjectList : BaseModel
    {
        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _imgOddOrEven;

        public string ImgOddOrEven
        {
            get { return _imgOddOrEven; }
            set { _imgOddOrEven = value; OnPropertyChanged("ImgOddOrEven"); }
        }
    
        /// <summary>
        /// Each item holds its own flag. Nothing here clears the flag on other items, so the code
        /// that sets it must keep single selection.
        /// </summary>
        private bool _isSelectStore;
        /// <summary>
        /// 当前选中的项目
        /// </summary>
        public bool IsSelectStore
        {
            get { return _isSelectStore; }
            set { _isSelectStore = value; OnPropertyChanged("IsSelectStore"); }
        }
    }
}
