/*
 * One customizable receipt line, holding its type, size and text as strings. Each setter notifies
 * under the literal property name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 小票自定义页眉页脚的一行（对应 CustomTicket 的 ticket_type/size/content）
    /// </summary>
    public class Customize : BaseModel
    {
        private string _ticketType;
        /// <summary>
        /// 类型（页眉/页脚）
        /// </summary>
        public string TicketType
        {
            get { return _ticketType; }
            set { _ticketType = value; OnPropertyChanged("TicketType"); }
        }

        /// <summary>
        /// Size stays a string. Any value other than the two documented ones is stored as-is,
        /// because nothing here checks it.
        /// </summary>
        private string _size;
        /// <summary>
        /// 字号："1" 普通，"2" 放大
        /// </summary>
        public string Size
        {
            get { return _size; }
            set { _size = value; OnPropertyChanged("Size"); }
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
    }
}
