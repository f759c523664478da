/*
 * Holds one bindable row for a take-order dialog: an id, a name, a quantity kept as a string, a
 * check state, and the state of a numeric keyboard tied to that row. Each property wraps a private
 * field and calls OnPropertyChanged with its own name on every set. Txt and Qty are separate, so
 * keyboard text reaches Qty only if other code copies it.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class TakeOrderTitle : BaseModel
    {
        private string id;
        /// <summary>
        /// 订单号
        /// </summary>
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }
        private string name;
        /// <summary>
        /// 选择操作
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private string qty;

        public string Qty
        {
            get { return qty; }
            set
            {
                qty = value;
                OnPropertyChanged("Qty");
            }
        }
        private bool check;
        /// <summary>
        /// 勾选状态
        /// </summary>
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
        private bool isShowKeyboard;
        /// <summary>
        /// 显示数字键盘
        /// </summary>
        public bool IsShowKeyboard
        {
            get { return isShowKeyboard; }
            set
            {
                isShowKeyboard = value;
                OnPropertyChanged("IsShowKeyboard");
            }
        }
        /// <summary>
        /// 键盘上的文本
        /// </summary>
        private string txt;

        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }
        /// <summary>
        /// 数字键盘是否能够赋值
        /// </summary>
        private bool isClear;

        /// <summary>
        /// IsClear is only a flag. Setting it does not clear Txt, so acting on it is left to the
        /// code that handles the keyboard.
        /// </summary>
        public bool IsClear
        {
            get { return isClear; }
            set { isClear = value; OnPropertyChanged("IsClear"); }
        }
    }
}
