/*
 * Waiting dialog shown while a stored-value charge is processed. A DispatcherTimer ticks once a
 * second on the UI thread and lowers DataModel.Second by one. When the count reaches zero or
 * below, the timer stops and the dialog closes itself with OK. The timer starts when the dialog
 * opens and is also stopped when it closes.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.ViewModels;
using System;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 储值处理中的等待窗口：每秒倒数一次，到 0 时关闭
    /// </summary>
    public class RechargeLoadingViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Created once in the constructor, so every open of this instance reuses the same timer
        /// and handler.
        /// </summary>
        private DispatcherTimer timer;

        public RechargeLoadingModel DataModel { get; set; }

        public string Title => "正在加载...";

        public event Action<IDialogResult> RequestClose;

        public RechargeLoadingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new RechargeLoadingModel();
            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (s, e) =>
            {
                // Example: if Second is 3 at open, the ticks give 2, 1, 0, and the third tick
                // closes the dialog after about three seconds. A value of 0 or less at open closes
                // it on the first tick.
                DataModel.Second--;
                if (DataModel.Second <= 0)
                {
                    timer.Stop();
                    RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                }
            };
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Stopping here keeps the timer from ticking or closing again after the dialog was
            // closed some other way.
            timer.Stop();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            timer.Start();
        }
    }
}
