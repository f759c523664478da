namespace K.CashierModule.Views.Dialogs.Recharge
{
    using K.CashierModule.ViewModels.Dialogs.Recharge;
    using K.Controls.Controls;
    using K.Core.Definition;
    using Microsoft.Expression.Interactivity.Core;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    public class PaidVipDetailView : UserControl, IComponentConnector
    {
        internal Grid grid;
        internal Border bdDesc;
        internal ItemsControl itemList;
        private bool _contentLoaded;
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
        [GeneratedCode("PresentationBuildTasks", "9.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/TelsaTia.CashierModule;V2.0.5.0;component/views/dialogs/recharge/paidvipdetailview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "9.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    {
                        ((PaidVipDetailView)target).Loaded += new RoutedEventHandler(this.UserControl_Loaded);
                        break;
                    }
                case 2:
                    {
                        this.grid = (Grid)target;
                        break;
                    }
                case 3:
                    {
                        ((StackPanel)target).MouseLeftButtonUp += new MouseButtonEventHandler(this.StackPanel_MouseLeftButtonUp);
                        break;
                    }
                case 4:
                    {
                        this.bdDesc = (Border)target;
                        break;
                    }
                case 5:
                    {
                        this.itemList = (ItemsControl)target;
                        break;
                    }
                default:
                    {
                        this._contentLoaded = true;
                        break;
                    }
            }
        }
    }
}
