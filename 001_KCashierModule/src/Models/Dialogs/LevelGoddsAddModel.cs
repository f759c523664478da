/*
 * Bindable state for a paged list of PresetPriviewItemInfo entries with one selected entry.
 * CurPage, TotalPage and PageSize all start at 0 and are filled by the owner; nothing here cuts
 * ShowLevelGoodsList into pages or keeps CurrentLevelGood inside the shown list.
 * ShowLevelGoodsList also starts null, unlike the collections some other dialog models create up
 * front, so readers see no list until one is assigned.
 */
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class LevelGoddsAddModel : BaseModel
    {
        private ObservableCollection<PresetPriviewItemInfo> _showLevelGoodsList;

        public ObservableCollection<PresetPriviewItemInfo> ShowLevelGoodsList
        {
            get { return _showLevelGoodsList; }
            set { _showLevelGoodsList = value; OnPropertyChanged("ShowLevelGoodsList"); }
        }

        private int _curPage;

        public int CurPage
        {
            get { return _curPage; }
            set { _curPage = value; OnPropertyChanged("CurPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private PresetPriviewItemInfo _currentLevelGood;

        public PresetPriviewItemInfo CurrentLevelGood
        {
            get { return _currentLevelGood; }
            set { _currentLevelGood = value; OnPropertyChanged("CurrentLevelGood"); }
        }
    }
}
