/*
 * Holds bindable state for a paged UnionPayList of DataBaseModel items, along with the selected
 * code, input text, an IsNew marker and parameter tip text. Each setter stores the value and calls
 * OnPropertyChanged with its name.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class UnionPayModel : BaseModel
    {
        private string _selectCode;

        public string SelectCode
        {
            get { return _selectCode; }
            set { _selectCode = value; OnPropertyChanged("SelectCode"); }
        }

        private int _currentListPage;

        public int CurrentListPage
        {
            get { return _currentListPage; }
            set { _currentListPage = value; OnPropertyChanged("CurrentListPage"); }
        }

        private int _pageListSize;

        public int PageListSize
        {
            get { return _pageListSize; }
            set { _pageListSize = value; OnPropertyChanged("PageListSize"); }
        }

        /// <summary>
        /// Has no initializer, so it is null until assigned. The paging ints default to 0 and are
        /// not applied to this list here.
        /// </summary>
        private ObservableCollection<DataBaseModel> _unionPayList;

        public ObservableCollection<DataBaseModel> UnionPayList
        {
            get { return _unionPayList; }
            set { _unionPayList = value; OnPropertyChanged("UnionPayList"); }
        }

        private string _txt;

        public string Txt
        {
            get { return _txt; }
            set { _txt = value; OnPropertyChanged("Txt"); }
        }

        /// <summary>
        /// IsNew is a string, not a bool, so callers compare text rather than test a flag.
        /// </summary>
        private string _isNew;

        public string IsNew
        {
            get { return _isNew; }
            set { _isNew = value; OnPropertyChanged("IsNew"); }
        }

        private string _tipTxt;

        /// <summary>
        /// 参数说明提示
        /// </summary>
        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
    }
}
