/*
 * Order search filter: startTime, endTiem, smallNum and memberNum, all as strings, plus a token.
 */
namespace K.Model.Requests
{
    public class QueryOrderModel
    {
        public string startTime { get; set; }
        public string endTiem { get; set; }
        public string smallNum { get; set; }
        public string memberNum { get; set; }
        public string token { get; set; }

    }
}
