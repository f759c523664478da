/*
 * Backs a confirmation prompt for a takeout order. OnDialogOpened reads the prompt text, an
 * operation code and an order id from the dialog parameters, and the commands decide how the
 * dialog closes. With an order id, confirming asks the data service to change the order's state
 * using that operation code. It then publishes RefreshTakeEvent and closes on success, or shows a
 * warning dialog and stays open on failure. Without an order id, confirming just closes with Yes
 * and leaves the action to the caller, while cancelling closes with No.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class TakeTipsViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;

        public string Title => "提示";
        public event Action<IDialogResult> RequestClose;

        private String _tipStr;
        public String TipStr
        {
            get { return _tipStr; }
            set
            {
                _tipStr = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Operate and OrderId raise no change notification, unlike TipStr; they are only read in
        /// ConfirmMethod.
        /// </summary>
        private String _operate;
        public String Operate
        {
            get { return _operate; }
            set
            {
                _operate = value;
            }
        }

        private String _orderId;
        public String OrderId
        {
            get { return _orderId; }
            set
            {
                _orderId = value;
            }
        }

        public DelegateCommand UnloadCmd { get; set; }
        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand ConfirmCmd { get; set; }

        public TakeTipsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            UnloadCmd = new DelegateCommand(UnloadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
            ConfirmCmd = new DelegateCommand(ConfirmMethod);
        }

        /// <summary>
        /// Resets everything OnDialogOpened filled in; clearing OrderId matters because
        /// ConfirmMethod branches on it.
        /// </summary>
        private void UnloadMethod()
        {
            TipStr = null;
            OrderId = null;
            Operate = null;
        }

        private void CloseMethod()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        private void ConfirmMethod()
        {
            // An empty or null order id makes this a plain yes/no prompt: no service call is made
            // and the caller receives Yes.
            if (!string.IsNullOrEmpty(OrderId))
            {
                var result = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, OrderId, Operate);

                if (result != null && result.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<RefreshTakeEvent>().Publish();
                    // Closes with a null result rather than Yes, so a caller waiting for Yes gets
                    // no result on this path.
                    RequestClose?.Invoke(null);
                }
                else
                {
                    // A null response or one without a message falls back to a fixed text; the
                    // dialog stays open so the user can confirm again.
                    var message = string.IsNullOrEmpty(result?.Message) ? "订单状态流转失败，请查看后台" : result?.Message;

                    string activeDialog = "TipsDialog";
                    IDialogParameters param = new DialogParameters("icontype=warn&title=&message=" + message + "&text=我知道了");
                    dialogService.ShowDialog(activeDialog, param, null);
                }
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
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
            TipStr = parameters.GetValue<string>("tipStr");
            Operate = parameters.GetValue<string>("operate");
            OrderId = parameters.GetValue<string>("orderid");
        }
    }
}
