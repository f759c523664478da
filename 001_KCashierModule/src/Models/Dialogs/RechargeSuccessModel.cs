/*
 * Carries the values shown after a member recharge succeeds. The added points, balances and counts
 * arrive as preformatted strings, while the title, subtitle, button text, brush and visibility
 * flags notify the view when changed. Defaults come from localized resources and from the
 * application's resource dictionary when an instance is created, so an instance can only be built
 * while a WPF Application with those entries is running. The plain auto-properties raise no
 * notification, so they must be filled before the view binds.
 */
using System.Windows;
using System.Windows.Media;
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class RechargeSuccessModel : BaseModel
    {
        /// <summary>
        /// showGiftBalance starts as Visible, the default of the Visibility enum, unlike the two
        /// timer-button visibilities below, which start Collapsed.
        /// </summary>
        private bool _isBackChange;
        private Visibility showGiftBalance;
        private QueryVip vip;
        public string Vip_must_set_password { get; set; }

        public string Currency_code { get; set; }

        public string IntegralAdd { get; set; }

        public string RechargeBalanceAdd { get; set; }

        public string GiftBalanceAdd { get; set; }

        /// <summary>
        /// Starts as "0.00" so the view shows a zero amount when no value is assigned.
        /// </summary>
        public string Recharge_dibs_amt { get; set; } = "0.00";

        public string PouponNum { get; set; }

        public string GrowupValue { get; set; }

        private string _title = Controls.Properties.Lang.label_member_recharge;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        private string _smallTitle = Controls.Properties.Lang.label_recharge_suc;

        public string SmallTitle
        {
            get
            {
                return _smallTitle;
            }
            set
            {
                _smallTitle = value;
                OnPropertyChanged("SmallTitle");
            }
        }
        /// <summary>
        /// Looked up by key and cast when the instance is created; later changes to the application
        /// resource are not picked up unless this property is set again.
        /// </summary>
        private Brush _backChangeBrush = (Brush)System.Windows.Application.Current.Resources["F1C87FFBrush"];

        public Brush BackChangeBrush
        {
            get
            {
                return _backChangeBrush;
            }
            set
            {
                _backChangeBrush = value;
                OnPropertyChanged("BackChangeBrush");
            }
        }

        public bool IsBackChange
        {
            get
            {
                return _isBackChange;
            }
            set
            {
                _isBackChange = value;
                OnPropertyChanged("IsBackChange");
            }
        }

        private string _timeBtnText = Controls.Properties.Lang.bt_back;

        public string TimeBtnText
        {
            get
            {
                return _timeBtnText;
            }
            set
            {
                _timeBtnText = value;
                OnPropertyChanged("TimeBtnText");
            }
        }

        public Visibility ShowGiftBalance
        {
            get
            {
                return showGiftBalance;
            }

            set
            {
                showGiftBalance = value;
                OnPropertyChanged("ShowGiftBalance");
            }
        }

        private Visibility _showTimerBtn = Visibility.Collapsed;

        public Visibility ShowTimerBtn
        {
            get
            {
                return _showTimerBtn;
            }
            set
            {
                _showTimerBtn = value;
                OnPropertyChanged("ShowTimerBtn");
            }
        }

        /// <summary>
        /// TimerShow defaults to true while both timer-button visibilities default to Collapsed;
        /// the model does not tie these three together, so callers set each one.
        /// </summary>
        private bool timerShow = true;

        public bool TimerShow
        {
            get
            {
                return timerShow;
            }

            set
            {
                timerShow = value;
                OnPropertyChanged("TimerShow");
            }
        }

        private Visibility timerBtnShow = Visibility.Collapsed;

        public Visibility TimerBtnShow
        {
            get
            {
                return timerBtnShow;
            }

            set
            {
                timerBtnShow = value;
                OnPropertyChanged("TimerBtnShow");
            }
        }

        public QueryVip Vip
        {
            get
            {
                return vip;
            }

            set
            {
                vip = value;
                OnPropertyChanged("Vip");
            }
        }

        /// <summary>
        /// Plain flag with no change notification; a view bound to it will not refresh if it is
        /// changed after binding.
        /// </summary>
        public bool IsVipFullPay { get; set; }

    }

}
