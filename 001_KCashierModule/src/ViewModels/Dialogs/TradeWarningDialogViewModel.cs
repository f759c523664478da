/*
 * Warns about an abnormal shift date and offers two choices. The cashier command closes with OK
 * and the re-login command closes with No, so callers branch on the ButtonResult. OnDialogOpened
 * splits the message at a "{***}" marker into a main text and a detail text.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.ViewModels;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class TradeWarningDialogViewModel : BaseViewModel, IDialogAware
    {
        public DelegateCommand CashierCommand { get; set; }
        public DelegateCommand ReLoginCommand { get; set; }
        public WarningDialogModel TradeWarningDialogModel { get; set; }
        public TradeWarningDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TradeWarningDialogModel = new WarningDialogModel();
            CashierCommand = new DelegateCommand(LoginCashier);
            ReLoginCommand = new DelegateCommand(ReLogin);
        }
        void LoginCashier()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        void ReLogin()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        public string Title => "当班日期异常";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            TradeWarningDialogModel.Title = parameters.GetValue<string>("title");
            string msg = parameters.GetValue<string>("message");
            // For "Date mismatch{***}detail", Msg is "Date mismatch" and ErrorMsg is "detail".
            // When the marker starts the message, Msg is empty and ErrorMsg is the whole message
            // with the marker removed.
            if (!string.IsNullOrWhiteSpace(msg) && msg.Contains("{***}"))
            {
                string str1 = msg.Substring(0, msg.IndexOf("{***}"));
                TradeWarningDialogModel.Msg = str1;
                TradeWarningDialogModel.ErrorMsg = (str1.Length == 0 ? msg : msg.Replace(str1, "")).Replace("{***}", "");
            }
            else
            {
                // Without a marker, ErrorMsg keeps whatever value it already had.
                TradeWarningDialogModel.Msg = msg;
            }
        }


    }
}
