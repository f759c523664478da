/*
 * Bindable state for a dialog that shows WorkModel entries in columns: the list, the selected
 * entry, a column count, and flags for adding and saving. ItemColumns starts at 0 and CurrentRadio
 * at null, and neither follows WorkList, so the owner sets the column count and keeps the
 * selection among the entries. CanAdd and IsSaveBtnEnabled are stored flags only; nothing here
 * recomputes them when WorkList changes.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class MoreDialogModel : BaseModel
    {
        private ObservableCollection<WorkModel> _workList;

        public ObservableCollection<WorkModel> WorkList
        {
            get { return _workList; }
            set { _workList = value; OnPropertyChanged("WorkList"); }
        }

        private WorkModel _currentRadio;

        public WorkModel CurrentRadio
        {
            get { return _currentRadio; }
            set { _currentRadio = value; OnPropertyChanged("CurrentRadio"); }
        }

        private int _itemColumns;

        public int ItemColumns
        {
            get { return _itemColumns; }
            set { _itemColumns = value; OnPropertyChanged("ItemColumns"); }
        }

        private bool _canAdd;

        public bool CanAdd
        {
            get { return _canAdd; }
            set { _canAdd = value; OnPropertyChanged("CanAdd"); }
        }

        private bool _isSaveBtnEnabled;

        public bool IsSaveBtnEnabled
        {
            get { return _isSaveBtnEnabled; }
            set { _isSaveBtnEnabled = value; OnPropertyChanged("IsSaveBtnEnabled"); }
        }
    }
}
