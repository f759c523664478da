/*
 * Holds the input state of a whole-order allowance view: the amount still to offset, the typed
 * input, an error flag and message, the offset amount, a tip flag and text, and a scene code.
 * Amounts are strings, and nothing here parses, validates or relates them. Every setter except
 * scene's calls OnPropertyChanged with its property name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class WholeAllowanceModel : BaseModel
    {
        /// <summary>
        /// 待抵金额
        /// </summary>
        private string waitAmt;
        public string WaitAmt
        {
            get => waitAmt;
            set { waitAmt = value; OnPropertyChanged("WaitAmt"); }
        }
        /// <summary>
        /// 输入框
        /// </summary>
        private string input;
        /// <summary>
        /// Setting Input does not touch IsShowerr or ErrMsg; the error display is set separately.
        /// </summary>
        public string Input
        {
            get => input;
            set
            {
                input = value; OnPropertyChanged("Input");
            }
        }
        /// <summary>
        /// 错误显示
        /// </summary>
        private bool isShowErr;
        /// <summary>
        /// The property is IsShowerr while the field is isShowErr; the notification uses the
        /// property's spelling, which is the one bindings must match.
        /// </summary>
        public bool IsShowerr
        {
            get => isShowErr;
            set
            {
                isShowErr = value; OnPropertyChanged("IsShowerr");
            }
        }

        /// <summary>
        /// 错误消息
        /// </summary>
        private string errMsg;

        public string ErrMsg
        {
            get => errMsg;
            set
            {
                errMsg = value; OnPropertyChanged("ErrMsg");
            }
        }

        /// <summary>
        /// 抵货金额
        /// </summary>
        private string dibsAmt;
        public string DibsAmt
        {
            get => dibsAmt;
            set
            {
                dibsAmt = value; OnPropertyChanged("DibsAmt");
            }
        }
        /// <summary>
        /// 是否显示提示
        /// </summary>
        private bool isShowTip;
        public bool IsShowTip
        {
            get => isShowTip;
            set { isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        /// <summary>
        /// 提示文字
        /// </summary>
        private string tipTxt;
        public string TipTxt
        {
            get => tipTxt;
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
        /// <summary>
        /// 场景：1：整单折扣 2：金额折让
        /// </summary>
        public string scene { get; set; }
    }
}
