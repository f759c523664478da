/*
 * Holds the state of a points-to-balance transfer dialog: the member looked up, card number, rule
 * text, points going out and balance coming in, plus flags for keyboard, error, member info,
 * completion and waiting. Two setters carry logic. RolloutIntegral feeds IntegralAdd and
 * TransferinAmount feeds AccountBalanceAdd, each turning text that parses to a positive number
 * into that number's string form and anything else into null. The other setters only store and
 * raise a change notice.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.Integraldump
{
    public class IntegraldumpModel:BaseModel
    {
        private QueryVip _vip;
        /// <summary>
        /// 会员信息
        /// </summary>
        public QueryVip Vip
        {
            get { return _vip; }
            set
            {
                _vip = value;
                this.OnPropertyChanged("Vip");
            }
        }

        private bool _showKeyborder;
        /// <summary>
        /// 是否显示键盘
        /// </summary>
        public bool ShowKeyborder
        {
            get { return _showKeyborder; }
            set
            {
                _showKeyborder = value;
                this.OnPropertyChanged("ShowKeyborder");
            }
        }

        private bool _isError;
        /// <summary>
        /// 是否出错
        /// </summary>
        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                this.OnPropertyChanged("IsError");
            }
        }

        private string _rolloutIntegral;
        /// <summary>
        /// 转出积分
        /// </summary>
        public string RolloutIntegral
        {
            get { return _rolloutIntegral; }
            set
            {
                _rolloutIntegral = value;
                // The text is parsed with double.TryParse, and only a result above zero counts.
                // With '.' as the decimal point, "50" gives IntegralAdd "50" and "12.50" gives
                // "12.5", while "0", "-3", "" or null give null, because TryParse returns false on
                // null or empty text without throwing.
                double integral = 0;
                if (double.TryParse(_rolloutIntegral,out integral) && integral > 0)
                {
                    IntegralAdd = integral.ToString();
                }
                else
                {
                    // Clearing to null keeps an earlier positive amount from lingering once the
                    // input turns invalid or empty.
                    IntegralAdd = null;
                }
                // IntegralAdd's notice fires before RolloutIntegral's own, because the derived
                // value is set first.
                this.OnPropertyChanged("RolloutIntegral");
            }
        }

        private string _transferinAmount;
        /// <summary>
        /// 转入余额
        /// </summary>
        public string TransferinAmount
        {
            get { return _transferinAmount; }
            set
            {
                _transferinAmount = value;
                double amt = 0;
                // This follows the same rule as RolloutIntegral. Text that parses to a number
                // above zero becomes AccountBalanceAdd in that number's string form, and anything
                // else clears it to null.
                if (double.TryParse(_transferinAmount, out amt) && amt > 0)
                {
                    AccountBalanceAdd = amt.ToString();
                }
                else
                {
                    AccountBalanceAdd = null;
                }
            this.OnPropertyChanged("TransferinAmount");
            }
        }

        private string _dumpRule;
        /// <summary>
        /// 兑换规则
        /// </summary>
        public string DumpRule
        {
            get { return _dumpRule; }
            set
            {
                _dumpRule = value;
                this.OnPropertyChanged("DumpRule");
            }
        }

        private string _vipNumber;
        /// <summary>
        /// 卡号
        /// </summary>
        public string VipNumber
        {
            get { return _vipNumber; }
            set
            {
                _vipNumber = value;
                this.OnPropertyChanged("VipNumber");
            }
        }

        private string _accountBalanceAdd;
        /// <summary>
        /// 增加账户余额
        /// </summary>
        public string AccountBalanceAdd
        {
            get { return _accountBalanceAdd; }
            set
            {
                _accountBalanceAdd = value;
                this.OnPropertyChanged("AccountBalanceAdd");
            }
        }

        private string _integralAdd;
        /// <summary>
        /// 增加积分
        /// </summary>
        public string IntegralAdd
        {
            get { return _integralAdd; }
            set
            {
                _integralAdd = value;
                this.OnPropertyChanged("IntegralAdd");
            }
        }

        private string _msg;
        /// <summary>
        /// 错误描述
        /// </summary>
        public string Msg
        {
            get { return _msg; }
            set
            {
                _msg = value;
                this.OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// Default button label comes from the shared Lang resources, read when the model is built.
        /// </summary>
        private string _btnOKStr = K.Controls.Properties.Lang.tip_enter_the_transfer_credit; 
        /// <summary>
        /// btn-ok标语
        /// </summary>
        public string BtnOKStr
        {
            get { return _btnOKStr; }
            set
            {
                _btnOKStr = value;
                this.OnPropertyChanged("BtnOKStr");
            }
        }

        private bool _showVipInfo;

        public bool ShowVipInfo
        {
            get { return _showVipInfo; }
            set { _showVipInfo = value; this.OnPropertyChanged("ShowVipInfo"); }
        }

        /// <summary>
        /// IsComplete and IsShowWait both start false and are independent; setting one does not
        /// change the other.
        /// </summary>
        private bool _isComplete;
        /// <summary>
        /// 是否显示完成标志
        /// </summary>
        public bool IsComplete
        {
            get { return _isComplete; }
            set
            {
                _isComplete = value;
                this.OnPropertyChanged("IsComplete");
            }
        }

        private bool _isShowWait;
        /// <summary>
        /// IsShowWait
        /// </summary>
        public bool IsShowWait
        {
            get { return _isShowWait; }
            set
            {
                _isShowWait = value;
                this.OnPropertyChanged("IsShowWait");
            }
        }

    }
}
