/*
 * Shows the payment-wait dialog. When PayWaitHideEvent fires, it puts a loading overlay on the
 * dialog's window. The cancel image and the registered cancel quick key both run the view model's
 * CancelCommand. Loaded registers that key and takes focus so OnPreviewKeyDown receives keys.
 */
using J.Core.Events;
using J.Core.Ioc;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using System;
using System.Windows;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// PayWaitDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PayWaitDialog 
    {
        public PayWaitDialog(IContainerExtension containerExtension)
        {
            InitializeComponent();
            // The handler is marshalled to the application dispatcher and does nothing once the
            // view is no longer in a window.
            containerExtension.Resolve<IEventAggregator>().GetEvent<PayWaitHideEvent>()
                .Subscribe(x =>
                 {
                     Application.Current.Dispatcher.Invoke(()=>
                     {
                         if (Window.GetWindow(this) == null)
                         {
                             return;
                         }
                         ShowLoadingView.ShowLoading(Window.GetWindow(this), "正在请求中...");
                     });
                 });
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Keys that match a registered quick-key action are marked handled.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayWaitDialog_Cancel, () =>
            {
                Image_PreviewMouseLeftButtonUp(null,null);
            });
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            this.Focusable = true;
            this.Focus();
            // Focus is requested again at Background priority, after pending layout work, in case
            // the first request comes too early.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                this.Focus();
            }));
            AddKeyAction();
        }

        private void Sptitle_LayoutUpdated(object sender, EventArgs e)
        {
            // The title panel width is the title text width plus the gridep width plus 40. For
            // example, 120 and 24 give 184.
            sptitle.Width = this.tbtilte.ActualWidth + gridep.ActualWidth + 40;
        }

        private void tbtilte_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            
        }

        private void StackPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var vm = this.DataContext as PayWaitDialogViewModel;
            if (vm != null)
            {
                vm.CancelCommand.Execute();
            }
        }
    }
}
