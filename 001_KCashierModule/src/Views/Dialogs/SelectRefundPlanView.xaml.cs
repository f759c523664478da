/*
 * Code-behind for a dialog that chooses between two refund plans in DataModel.PlanList, identified
 * by Index 0 and 1 and marked by IsSelect. Up and Down move the selection, Enter or a click on a
 * plan confirms through SelectReturnPlanCommand, and Escape runs CloseCommand. Loaded stores the
 * view model and takes keyboard focus so that OnPreviewKeyDown receives input.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Tools;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.Models.Dialogs;



namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// 退货选择方案
    /// </summary>
    public partial class SelectRefundPlanView : UserControl
    {
        private SelectRefundPlanViewModel vm;
        public SelectRefundPlanView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {

            if(e.Key == Key.Up)
            {
                UpdateType("up");
            }else if(e.Key == Key.Down)
            {
                UpdateType("down");
            }else if(e.Key == Key.Enter)
            {
                vm.SelectReturnPlanCommand.Execute();
            }
            else if (e.Key == Key.Escape)
            {
                vm.CloseCommand.Execute();
            }
            // Every key is marked handled, including ones not listed, so no key reaches child
            // controls or the base handler while this view has focus.
            e.Handled = true;
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is SelectRefundPlanViewModel viewmodel)
            {
                this.Focusable = true;
                this.Focus();
                vm = viewmodel;
            }
        }

        /// <summary>
        /// 通过键盘选择
        /// </summary>
        /// <param name="keyStr"></param>
        private void UpdateType(string keyStr)
        {
            // Moves only between Index 0 and 1. With Index 1 selected, up selects Index 0. Up on
            // Index 0 or down on Index 1 changes nothing, and the method returns early when no
            // plan is selected.
            var item = vm.DataModel.PlanList.FirstOrDefault(o => o.IsSelect);
            if (item == null)
            {
                return;
            }
            if(keyStr == "up")
            {
                if(item.Index == 1)
                {
                    item.IsSelect = false;
                    vm.DataModel.PlanList.FirstOrDefault(o => o.Index == 0).IsSelect = true;
                }
            }else if(keyStr == "down")
            {
                if(item.Index == 0)
                {
                    item.IsSelect = false;
                    vm.DataModel.PlanList.FirstOrDefault(o => o.Index == 1).IsSelect = true;
                }
            }
        }

        /// <summary>
        /// Hooked to a plan border's mouse-up. It clears every plan's IsSelect before selecting the
        /// clicked one, so exactly one plan is selected when the command runs.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                var item = (sender as FrameworkElement).DataContext as ReturnPlanData;
                if (item != null)
                {
                    vm.DataModel.PlanList.ForEach(o =>
                    {
                        o.IsSelect = false;
                    });
                    item.IsSelect = true;
                    vm.SelectReturnPlanCommand.Execute();
                }

            }
        }
    }

}
