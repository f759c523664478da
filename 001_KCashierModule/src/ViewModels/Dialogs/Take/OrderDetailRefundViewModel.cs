/*
 * Lets the user pick one of two refund types and returns the choice to the opener. OnDialogOpened
 * preselects from the incoming refund_type, and OkCommand returns refund_type "2" when IsOriginal
 * is set, otherwise "1".
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using System;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    /// <summary>
    /// 外卖退款方式：退款（refund_type 1）或原路退回（refund_type 2），确定后返回给打开方
    /// </summary>
    public class OrderDetailRefundViewModel : BaseViewModel, IDialogAware
    {
        public event Action<IDialogResult> RequestClose;

        public string Title => "退款方式";

        private bool isOriginal;
        /// <summary>
        /// 原路退回
        /// </summary>
        public bool IsOriginal
        {
            get { return isOriginal; }
            // Raises the change so that the preselection made in OnDialogOpened reaches the view.
            set { isOriginal = value; OnPropertyChanged(); }
        }

        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public OrderDetailRefundViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            OkCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters("refund_type=" + (IsOriginal ? "2" : "1")))));
            // Cancel returns no parameters, so the opener gets no refund_type.
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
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
            // Any value other than "2", including a missing one, leaves type "1" selected.
            IsOriginal = parameters.GetValue<string>("refund_type") == "2";
        }
    }
}
