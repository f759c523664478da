/*
 * Plain data holders made only of settable string properties, with no logic: print, voice, refresh
 * and pending-count values, a broadcast message with file and picture paths, and a message-status
 * pair.
 */
namespace K.CashierModule.Models
{
    public class TakeModel
    {
        public string prints { get; set; }
        public string voices { get; set; }
        public string refresh { get; set; }
        /// <summary>
        /// The counts are strings, so callers must parse them before doing arithmetic.
        /// </summary>
        public string untreated_count { get; set; }
        public string wait_self_shipping_count { get; set; }

    }

    /// <summary>
    /// 广播
    /// </summary>
    public class MessageInfo
    {
        public string msg_type { get; set; }
        public string msg_sub_type { get; set; }
        public string content { get; set; }
        public string file_path { get; set; }
        public string pic_file_path { get; set; }
        public string id { get; set; }
    }

    public class VideoSupModel
    {
        public string message { get; set; }
        public string status { get; set; }
    }

}
