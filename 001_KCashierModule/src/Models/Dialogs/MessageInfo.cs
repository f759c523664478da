/*
 * One entry of MessageModel.Messages, with ID, type, sub-type, content, time and status all kept
 * as strings. Each setter stores its value and calls OnPropertyChanged with the property name.
 * Time and Status are never parsed here, so sorting by time or filtering by status works on text,
 * and any format rules come from the code that fills the entry.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 消息列表中的一条消息
    /// </summary>
    public class MessageInfo : BaseModel
    {
        /// <summary>
        /// Named Index but holding the message ID; it is a string, not a position in Messages.
        /// </summary>
        private string _index;

        /// <summary>
        /// 消息ID
        /// </summary>
        public string Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private string _msgType;

        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType
        {
            get { return _msgType; }
            set { _msgType = value; OnPropertyChanged("MsgType"); }
        }

        private string _msgSubType;

        /// <summary>
        /// 消息子类型
        /// </summary>
        public string MsgSubType
        {
            get { return _msgSubType; }
            set { _msgSubType = value; OnPropertyChanged("MsgSubType"); }
        }

        private string _content;

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value; OnPropertyChanged("Content"); }
        }

        private string _time;

        /// <summary>
        /// 时间
        /// </summary>
        public string Time
        {
            get { return _time; }
            set { _time = value; OnPropertyChanged("Time"); }
        }

        private string _status;

        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }
    }
}
