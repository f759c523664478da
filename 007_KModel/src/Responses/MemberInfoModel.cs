/*
 * Describes one page of messages: the current and total page numbers are kept as strings, and each
 * MessageInfo in the list carries its text fields as strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class MessageInfoModel
    {
        public string current_page { get; set; }
        public string total_page { get; set; }
        public List<MessageInfo> list { get; set; }
        /// <summary>
        /// The constructor creates an empty list, so a new instance starts with list empty rather
        /// than null.
        /// </summary>
        public MessageInfoModel()
        {
            list = new List<MessageInfo>();
        }
    }

    public class MessageInfo
    {
        public string id { get; set; }
        public string msg_type { get; set; }
        public string msg_sub_type { get; set; }
        public string content { get; set; }
        public string file_path { get; set; }
        public string pic_file_path { get; set; }
        public string time { get; set; }
        public string status { get; set; }
    }
}
