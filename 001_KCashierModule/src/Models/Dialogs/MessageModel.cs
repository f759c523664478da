/*
 * Bindable state for a paged message list: current and total page, a PageSize that starts at 10,
 * and a Messages collection created empty. The page counters start at 0 and are not derived from
 * Messages.Count, so the loader sets them; for example 23 messages at 10 per page need 3 pages.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class MessageModel : BaseModel
    {
        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private ObservableCollection<MessageInfo> _messages = new ObservableCollection<MessageInfo>();

        public ObservableCollection<MessageInfo> Messages
        {
            get { return _messages; }
            set { _messages = value; OnPropertyChanged("Messages"); }
        }

        private int _pageSize = 10;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }
    }
}
