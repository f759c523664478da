namespace K.CashierModule.Views.Dialogs.Recharge
{
    using K.CashierModule.ViewModels.Dialogs.Recharge;
    using K.Controls.Controls;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using K.Core.Definition;

    public partial class PaidVipSuccessView : UserControl
    {
        private PaidVipSuccessViewModel vm;

        public PaidVipSuccessView()
        {
            this.InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(this.GetType(), (int)e.Key))
            {
                e.Handled = true;
            }
        }

        private void AddKeyAction()
        {
            //打印
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaidVipSuccessView_Print, () =>
            {
                vm?.PrintBillCommand.Execute();
            });
            //返回
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaidVipSuccessView_Return, ReturnKeyAction);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            PaidVipSuccessViewModel vm = this.DataContext as PaidVipSuccessViewModel;
            if (vm != null)
            {
                this.vm = vm;
                this.vm.LoadData();
                this.grid.UpdateLayout();
                this.AdjustUI();

                Focusable = true;
                Focus();

                AddKeyAction();
            }
        }
        private void AdjustUI()
        {
            if (this.vm != null && this.vm.DataModel != null && this.itemList.ItemsSource != null)
            {
                this.vm.DataModel.SingleWidth = ((this.itemList.ActualWidth - (16 * this.vm.DataModel.ChildList.Count)) / this.vm.DataModel.ChildList.Count) - 1;
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.vm.Close();
            e.Handled = true;
        }

        private void btnBill_Click(object sender, RoutedEventArgs e)
        {
            this.vm?.PrintBillCommand.Execute();
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            this.vm?.ContinueCommand.Execute();
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void ReturnKeyAction()
        {
            if (vm?.DataModel?.ShowTimerBtn == System.Windows.Visibility.Visible)
            {
                vm?.ReturnPageCmd.Execute();
            }
            else
            {
                vm?.ContinueCommand.Execute();
            }
        }
    }
}
