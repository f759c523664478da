/*
 * Drives the VipQueryShortView dialog mostly through quick keys. Once it loads with a
 * VipQueryShortViewModel, it registers close, confirm and read actions with QuickKeyManager, and
 * every previewed key press is offered to that manager first. Confirming runs the OK command and,
 * if the model then holds error text, gives the text box an error style. Editing the text clears
 * the error and restores the normal style.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using K.Core.Definition;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipQueryShortView.xaml 的交互逻辑
    /// </summary>
    public partial class VipQueryShortView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded when DataContext is a VipQueryShortViewModel, and null
        /// otherwise; handlers check it before running commands.
        /// </summary>
        VipQueryShortViewModel vm;

        public VipQueryShortView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The lookup uses this view's type and the key's integer value; a true result marks
            // the key handled, but the base handler still runs.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
    
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VipQueryShortViewModel vm = DataContext as VipQueryShortViewModel;
            if (vm != null)
            {
                AutoControl.Apply(grid);
                this.Focusable = true;
                this.vm = vm;
                txt.Focus();
                // Quick-key actions are registered only when a view model was found.
                loadAction();
            }
        }
        private void loadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipQueryShortView_Close, delegate { vm?.CloseCommand.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipQueryShortView_Ok, delegate 
            {
                if (vm != null)
                {
                    vm.OkCommand.Execute();
                    if(!string.IsNullOrEmpty(vm.VipQueryShortModel.TxtErr))
                        txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle_Error"];
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipQueryShortView_Read, delegate { btnread_Click(null, null); });
        }
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm?.VipQueryShortModel?.TxtErr))
            {
                vm.VipQueryShortModel.TxtErr = "";
                txt.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
            }
            // Keeps the caret at the end of the text after each change.
            txt.SelectionStart = txt.Text.Length;
        }
        private void btnread_Click(object sender, RoutedEventArgs e)
        {
            // The IsEnabled check stops the read quick key from acting while the button is
            // disabled.
            if (vm != null && btnread.IsEnabled)
                vm.ReadCommand.Execute();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm?.CloseCommand.Execute();
        }
    }
}
