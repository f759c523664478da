/*
 * Request to save a message: token, message type and subtype, and its content text.
 */
namespace K.Model.Requests
{
    public class MessageSaveModel
    {
        //token标识
        public string token { get; set; }

        //消息类型
        public string msg_type { get; set; }

        //msg_sub_type
        public string msg_sub_type { get; set; }

        //content
        public string content { get; set; }
    }
}
