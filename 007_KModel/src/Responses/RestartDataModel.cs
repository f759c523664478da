/*
 * Prompt returned on restart: a title, a message and the button text, plus the trade date held as
 * a string.
 */
namespace K.Model.Responses
{
    public class RestartDataModel
    {
        public string title { get; set; }
        public string message { get; set; }
        public string ok { get; set; }
        public string trade_date { get; set; }
    }
}
