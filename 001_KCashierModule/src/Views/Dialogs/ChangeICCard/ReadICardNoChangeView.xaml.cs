/*
 * Hooks a card-change dialog's keyboard shortcuts and its change-card button to commands on its
 * view model. On load it takes the view model from the DataContext, applies AutoControl to the
 * grid, focuses itself, runs LoadCommand and registers four quick-key actions. Later key presses
 * reach those actions through OnKeyDown and QuickKeyManager. The button and two of the shortcuts
 * work on the card number and IsChangeEvent before running ChangeICsCommand.
 */
using K.CashierModule.ViewModels.Dialogs.ChangeICCard;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Definition;

namespace K.CashierModule.Views.Dialogs.ChangeICCard
{
    /// <summary>
    /// ReadICardNoChangeView.xaml 的交互逻辑
    /// </summary>
    public partial class ReadICardNoChangeView : UserControl
    {
        ReadICardNoChangeViewModel vm;
        public ReadICardNoChangeView()
        {
            InitializeComponent();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System, so the real key is taken from SystemKey
            // before the lookup.
            var key = (e.Key == Key.System ? e.SystemKey : e.Key);
            // The manager looks up an action registered for this view type and key code, and the
            // event is marked handled only when it ran one.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // Everything below, including the shortcut registration, runs only when the
            // DataContext is this view model; otherwise the field stays null.
            if (this.DataContext is ReadICardNoChangeViewModel vm)
            {
                this.vm = vm;
                AutoControl.Apply(this.grid);
                this.Focusable = true;
                this.Focus();
                if(this.vm != null)
                {
                    vm.LoadCommand.Execute();
                }

                loadAction();
            }
        }
        private void btnChangeCard_Click(object sender, RoutedEventArgs e)
        {
            this.vm.IsChangeEvent = true;     //是否ENTER触发了读卡事件
            vm?.ChangeICsCommand.Execute();
        }

        private void loadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardNoChangeView_Close,
                () =>
                {      
                    vm?.CloseCommand.Execute();
                });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardNoChangeView_Change,
                () =>
                {
                    vm?.ChangeCommand.Execute();
                });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardNoChangeView_ChangeReadIC,
            () =>
            {
                this.vm.IsChangeEvent = true;     //是否ENTER触发了读卡事件
                vm?.ChangeICsCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReadICardNoChangeView_ChangeICsEnter,
            () =>
            {
                //是否可以点击更换卡,不能点击更换时，此次操作为enter键读卡
                if(!this.vm.DataModel.IsShowChangeBtn)
                {
                    //回车时数据清空
                    this.vm.DataModel.ICCardNo = "";
                    // IsChangeEvent is left unchanged on this path, unlike the button and the
                    // ChangeReadIC shortcut.
                    vm?.ChangeICsCommand.Execute();
                }                
            });
        }
    }
}
