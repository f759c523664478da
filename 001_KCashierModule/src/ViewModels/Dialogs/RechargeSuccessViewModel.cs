/*
 * Shows the result of a member recharge or back-charge and decides how the dialog closes.
 * OnDialogOpened reads the dialog parameters and parses the JSON in "result" through GetData into
 * a fresh DataModel. It then sets the timer and back-charge display and may start a receipt print
 * in the background. LoadData, when the response requires a payment password, shows a notice
 * followed by the password dialog. It keeps repeating that pair while the user answers No. The
 * commands and Close end the dialog with OK, Yes or No, so the caller can tell a return from a
 * continued recharge.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.ViewModels.Dialogs
{
#pragma warning disable CS0108
#pragma warning disable CS0162
    public class RechargeSuccessViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;
        IDataService dataService;
        public RechargeSuccessViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            PrintBillCommand = new DelegateCommand(Print);
            ContinueCommand = new DelegateCommand(ContinueRecharge);
            TimerEndCmd = new DelegateCommand<FunctionEventArgs<bool>>(TimerEndMethod);
            ReturnPageCmd = new DelegateCommand(ReturnPage);
            DataModel = new RechargeSuccessModel();
        }
        /// <summary>
        /// Always closes with OK, whatever IsVipFullPay says, unlike Close.
        /// </summary>
        private void ReturnPage()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }
        /// <summary>
        /// Raw payment data kept from the last GetData call; the background receipt print in
        /// OnDialogOpened reads it, and it stays null until a non-empty result has been parsed.
        /// </summary>
        private PayDataModel _PayDataMode;
        public string Title
        {
            get
            {
                return "会员充值";
            }
        }
        private RechargeSuccessModel _dataModel;
        /// <summary>
        /// 充值结果（打开时按应答换新，通知界面）
        /// </summary>
        public RechargeSuccessModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; OnPropertyChanged(nameof(DataModel)); }
        }

        public event Action<IDialogResult> RequestClose;

        public DelegateCommand PrintBillCommand { get; set; }
        public DelegateCommand ContinueCommand { get; set; }
        public DelegateCommand ReturnPageCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<bool>> TimerEndCmd { get; set; }

        /// <summary>
        /// Closes only when the countdown reports Info as true; a false Info leaves the dialog
        /// open.
        /// </summary>
        private void TimerEndMethod(FunctionEventArgs<bool> obj)
        {
            if (obj.Info)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
        }

        /// <summary>
        /// The outcome depends on IsVipFullPay, which OnDialogOpened sets: a full VIP payment
        /// closes with OK and any other case with No.
        /// </summary>
        public void Close()
        {
            if (DataModel.IsVipFullPay)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }
        /// <summary>
        /// Does nothing unless the parsed response's vip_must_set_password is exactly the string
        /// "1".
        /// </summary>
        public void LoadData()
        {
            if (DataModel.Vip_must_set_password == "1")
            {
                ShowMsgMethid();
            }
        }

        /// <summary>
        /// Asks the service for reprint data with the current user's token and prints only on a
        /// non-null response whose Code is Success; any other result does nothing.
        /// </summary>
        private void Print()
        {
            var res = dataService.RechargeReprint(GlobalClass.User.Token);
            if (res != null && res.Code == CodeType.Success)
            {
                containerExtension.Resolve<Print>().PrintRepeatRecharge(res.Data);
            }
        }
        /// <summary>
        /// Yes tells the caller the cashier wants another recharge, as distinct from the OK and No
        /// closes.
        /// </summary>
        private void ContinueRecharge()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        private void ShowMsgMethid()
        {
            string b = Lang.tip_recharge_suc_set_pssword;
            // The parameters are sent as a query-style string built from localized texts; the
            // empty callback means the notice's answer is ignored and the password dialog always
            // follows it.
            dialogService.ShowDialog("PosSaveView", new DialogParameters($@"text={Lang.label_tips}&msg={b}&balignment=stretch&alignment=center&saveerror=1&oktext={Lang.bt_ok}&MsgTextAlignment=center"), (dr) =>
            {
            });

            OpenModifyPasswordMethod();
        }

        private void OpenModifyPasswordMethod()
        {
            ButtonResult setResult;
            try
            {
                // Default used if the callback has not set a result by the time ShowDialog
                // returns, which leads into the Yes branch.
                setResult = ButtonResult.Yes;
                dialogService.ShowDialog("BaseDialog", new DialogParameters(
                    $@"viewname={nameof(ModifyPayPasswordView)}&value={DataModel?.Vip?.VipNo}&haspwd={DataModel?.Vip?.IsHasPwd}&userid={DataModel?.Vip?.UserId}"), (re) =>
                    {
                        setResult = re.Result;
                        if (re.Result == ButtonResult.Yes)
                        {
                            // Marks the member as having a password so later password dialogs get
                            // haspwd=true.
                            DataModel.Vip.IsHasPwd = true;
                        }
                    });

                if (setResult == ButtonResult.Yes)
                {
                    // The dialog closes itself here only when the countdown is hidden.
                    // OnDialogOpened hides it for must-set-password responses, so without this
                    // step nothing would end the dialog.
                    if (!DataModel.TimerShow)
                    {
                        Close();
                    }
                }
                else if (setResult == ButtonResult.No)
                {
                    //继续之前的弹窗提示
                    ShowMsgMethid();
                }
            }
            catch (Exception ex)
            {
                logger.Info("错误信息：" + ex.Message);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            bool isTimer = parameters.GetValue<bool>("showtimer");
            string result = parameters.GetValue<string>("result");
            //全额支付
            bool isVipFullPay = parameters.GetValue<bool>("isVipFullPay");

            // With no result, DataModel keeps the empty model from the constructor, and the
            // password steps in LoadData stay off.
            if (!string.IsNullOrEmpty(result))
            {
                result = CommHelper.ReplaceOrRestoreExceptionString(result, false);//反向替换为特殊字符
                GetData(result);
                // A mandatory password replaces the countdown, so the password flow decides when
                // to close.
                if (DataModel.Vip_must_set_password == "1" & isTimer)
                {
                    DataModel.TimerShow = false;
                }
            }
            var isprint = parameters.GetValue<bool>("isprint");
            if (isprint)
            {
                // Printing runs on a separate task so opening the dialog does not wait for the
                // printer.
                Task.Factory.StartNew(() =>
                {
                    containerExtension.Resolve<Print>().PrintRetail(_PayDataMode, false, false, false);
                });
            }

            DataModel.IsBackChange = parameters.GetValue<bool>("isbackchange");
            DataModel.ShowTimerBtn = isTimer ? Visibility.Visible : Visibility.Collapsed;
            // Example: showtimer=true with a must-set password gives ShowTimerBtn Visible but
            // TimerBtnShow Collapsed; with showtimer=false both are Collapsed.
            if (DataModel.ShowTimerBtn == Visibility.Visible && !DataModel.TimerShow)
            {
                DataModel.TimerBtnShow = Visibility.Collapsed;
            }
            else
            {
                DataModel.TimerBtnShow = DataModel.ShowTimerBtn;
            }

            // A back-charge forces the timer button visible, overriding the earlier choice, and
            // uses a brush chosen by GlobalClass.IsFresh.
            if (DataModel.IsBackChange)
            {
                DataModel.Title = Lang.bt_member_backcharging;
                DataModel.SmallTitle = Lang.label_successful_refilling;
                DataModel.TimeBtnText = Lang.bt_ok;
                if (GlobalClass.IsFresh)
                {
                    DataModel.BackChangeBrush = (Brush)Application.Current.Resources["CommonRedBrush"];
                }
                else
                {
                    DataModel.BackChangeBrush = (Brush)Application.Current.Resources["F3CC254_Brush"];
                }
                DataModel.TimerBtnShow = Visibility.Visible;
            }
            DataModel.IsVipFullPay = isVipFullPay;

            // Published on every open, whatever the parameters hold.
            eventAggregator.GetEvent<CloseViewEvent>().Publish("VipFullPay");
        }
        private void GetData(string value)
        {
            var data = JsonConvert.DeserializeObject<Response<PayDataModel>>(value);
            _PayDataMode = data.Data;
            // A new model replaces the old one, so values set in earlier opens do not carry over,
            // and the setter notifies the view.
            DataModel = new RechargeSuccessModel();
            DataModel.Vip = new Models.Dialogs.QueryVip()
            {
                VipNo = data.Data?.vip?.vip_no,
                Name = data.Data?.vip?.vip_name,
                Telephone = data.Data?.vip?.telephone,
                CardNumber = data.Data?.vip?.card_number,
                Integral = data.Data?.vip?.curr_integral,

                TotalCouponCountStr = data.Data.vip?.curr_coupons_count,

                AccountBalance = data.Data?.vip?.curr_balance,

            };
            DataModel.Vip.CategoryName = data.Data?.vip?.category_name;
            // Example: "a,b" becomes ["a","b"]; a null or empty value gives an empty list, not
            // null.
            DataModel.Vip.Preferential = string.IsNullOrEmpty(data.Data?.vip?.preferential) ? new List<string>() : data.Data?.vip?.preferential.Split(',').ToList();
            DataModel.GiftBalanceAdd = data.Data?.vip?.gift_amount;
            DataModel.Vip.ChangeBalance = data.Data?.vip?.curr_e_change_amount;
            DataModel.IntegralAdd = data.Data?.vip?.integral;
            DataModel.RechargeBalanceAdd = data.Data?.vip?.recharge_amount;
            DataModel.GrowupValue = data.Data?.vip?.growth;
            DataModel.PouponNum = data.Data?.vip?.coupons_count;
            DataModel.Vip.RechargeBalance = data.Data?.vip?.curr_recharge_amount;
            DataModel.Vip.GiftBalance = data.Data?.vip?.curr_gift_amount;
            // Example: "0.00" parses to 0 and hides the gift balance, and so does an empty value.
            // "12.5" keeps it shown, and so does any text that fails to parse.
            if (string.IsNullOrEmpty(DataModel.Vip.GiftBalance) || (double.TryParse(DataModel.Vip.GiftBalance, out double res) && res == 0))
            {
                DataModel.ShowGiftBalance = Visibility.Collapsed;
            }
            DataModel.Vip_must_set_password = data.Data?.vip_must_set_password;
            DataModel.Vip.UserId = data.Data?.vip?.user_id;
            // An empty change amount is shown as "0.00".
            DataModel.Recharge_dibs_amt = string.IsNullOrEmpty(data.Data.change_amt) ? "0.00" : data.Data.change_amt;
            DataModel.Currency_code = data.Data.currency_code;
        }
    }
#pragma warning restore CS0162
#pragma warning restore CS0108
}
