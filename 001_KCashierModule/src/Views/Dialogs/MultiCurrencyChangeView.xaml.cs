/*
 * Code-behind for a multi-currency change dialog. On load it applies AutoControl to the grid and
 * keeps the MultiCurrencyChangeViewModel found in DataContext. It then focuses txt, asks the view
 * model to load its data, and registers three quick-key actions: close, confirm and select. Every
 * key pressed while the control has focus is passed as its integer Key value to QuickKeyManager
 * for this view's type, which runs the matching registered action. The confirm and select actions
 * reuse the button and mouse handlers with null arguments, so those handlers read nothing from
 * their parameters.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// MultiCurrencyChangeView.xaml 的交互逻辑
    /// </summary>
    public partial class MultiCurrencyChangeView : UserControl
    {
        public MultiCurrencyChangeView()
        {
            InitializeComponent();
        }

        MultiCurrencyChangeViewModel vm;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The key is looked up by its numeric enum value together with this control's runtime
            // type.
            QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key));
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (DataContext is MultiCurrencyChangeViewModel viewModel)
            {
                    vm = viewModel;
                    Focusable = true;
                    txt.Focus();
                viewModel.LoadData();
            }
            LoadAction();
        }


        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.MultiCurrencyChangeView_Close, () =>
            {
                // vm is set only in UserControl_Loaded, so a quick key that arrives earlier does
                // nothing.
                if (vm != null)
                {
                    vm.CloseCommand.Execute();
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.MultiCurrencyChangeView_Enter, () =>
            {
                btnok_Click(null, null);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.MultiCurrencyChangeView_SelectTab, () =>
            {
                txt_PreviewMouseLeftButtonDown(null, null);
            });
        }

        private void txt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // DataModel.Cur_info is passed as the command parameter; with no view model
                // stored, the click does nothing.
                vm.SelectCommand.Execute(vm.DataModel.Cur_info);
            }
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                vm.OkCommand.Execute();
            }
        }
    }
}
