namespace K.CashierModule.Views.Dialogs.Recharge
{
    using K.CashierModule.ViewModels.Dialogs.Recharge;
    using K.Controls.Controls;
    using K.Core.Definition;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    public partial class PaidVipDetailView : UserControl
    {
        private PaidVipDetailViewModel vm;

        public PaidVipDetailView()
        {
            this.InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            object dataContext = this.DataContext;
            PaidVipDetailViewModel vm = dataContext as PaidVipDetailViewModel;
            if (vm != null)
            {
                this.vm = vm;
                this.vm.LoadCommand.Execute(this);
                grid.UpdateLayout();
                AdjustUI();

                Focusable = true;
                Focus();

                // 添加快捷键操作
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaidVipDetailView_Close, () => 
                {
                    vm?.CloseCommand.Execute();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaidVipDetailView_Ok, () => 
                {
                    vm?.OkCommand.Execute();
                });
            }
        }
        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.vm?.CloseCommand.Execute();
            e.Handled = true;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            AdjustUI();
            base.OnRenderSizeChanged(sizeInfo);
        }

        private void AdjustUI()
        {
            if (this.vm != null && this.vm.DataModel != null && this.itemList.ItemsSource != null)
            {
                this.vm.DataModel.SingleWidth = ((this.itemList.ActualWidth - (16 * this.vm.DataModel.ChildList.Count)) / this.vm.DataModel.ChildList.Count) - 1;
            }
        }
    }
}
