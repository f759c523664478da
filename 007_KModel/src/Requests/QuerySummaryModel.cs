/*
 * Summary query with a token, an operation code named openate, and the current time as text.
 */
namespace K.Model.Requests
{
    public class QuerySummaryModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string openate { get; set; }

        //当前时间
        public string currentTime { get; set; }
    }
}
