using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class OrderQueryUploadModel : BaseModel
    {
        private string _count;

        public string count
        {
            get { return _count; }
            set { _count = value; OnPropertyChanged("count"); }
        }

        private string _total_num;

        public string total_num
        {
            get { return _total_num; }
            set { _total_num = value; OnPropertyChanged("total_num"); }
        }

        private string _percent;

        public string percent
        {
            get { return _percent; }
            set { _percent = value; OnPropertyChanged("percent"); }
        }
    }
}
