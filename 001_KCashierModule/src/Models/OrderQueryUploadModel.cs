/*
 * Holds the progress of an order sync upload as text fields: a line id, a sync time, a total, a
 * count, a percentage, a message and a reason, each raising a change notice. Nothing here computes
 * percent from count and total_num; for example, count "3" of total_num "12" does not become "25"
 * by itself.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class OrderQueryUploadModel : BaseModel
    {
        private string _line_id;
        public string line_id { get { return _line_id; } set { _line_id = value; this.OnPropertyChanged("line_id"); } }
        private string _sync_time;
        public string sync_time { get { return _sync_time; } set { _sync_time = value; this.OnPropertyChanged("sync_time"); } }
        private string _total_num;
        public string total_num { get { return _total_num; } set { _total_num = value; this.OnPropertyChanged("total_num"); } }
        private string _count;
        public string count { get { return _count; } set { _count = value; this.OnPropertyChanged("count"); } }
        private string _percent;
        public string percent { get { return _percent; } set { _percent = value; this.OnPropertyChanged("percent"); } }
        private string _message;
        public string message { get { return _message; } set { _message = value; this.OnPropertyChanged("message"); } }
        private string _reason;
        public string reason { get { return _reason; } set { _reason = value; this.OnPropertyChanged("reason"); } }
    }
}
