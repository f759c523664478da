/*
 * Plain data types with no change notices: one carries a status, total and finished counts and a
 * message, the other a waiting sync count as text.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class QrderQuerySocketModel
    {
        public int Status { get; set; }
        public int Total { get; set; }
        public int Finished { get; set; }
        public string Message { get; set; }
    }

    public class QrderQueryStateSocketModel
    {
        public string wait_sync_count { get; set; }
    }
}
