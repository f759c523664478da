/*
 * Shows a return-success dialog that closes itself. Opening it starts a background task that waits
 * two seconds and then raises RequestClose with OK on the UI dispatcher. Nothing is loaded, and
 * closing is never vetoed.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;

using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;

using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System.Threading.Tasks;
using System.Windows;

using ButtonResult = J.Wpf.Services.Dialogs.ButtonResult;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class RefundPaySuccessDialogViewModel : BaseViewModel, IDialogAware
    {
        public string Title => "退货成功";

        public RefundPaySuccessDialogViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
        }

        public event Action<IDialogResult> RequestClose;


        private void LoadData()
        {
            // The wait blocks a pool thread rather than the UI thread. The null-conditional invoke
            // does nothing if no close handler is attached.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(2000 ).Wait();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                });
            });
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
            LoadData();
        }
    }
}
