/*
 * Discount detail view whose Esc and OK quick keys both run the view model's close command; key
 * presses go to QuickKeyManager before normal handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using K.CashierModule.ViewModels;


using K.Core.Definition;
namespace K.CashierModule.Views
{
    /// <summary>
    /// CashierDiscountDetail.xaml 的交互逻辑
    /// </summary>
    public partial class CashierDiscountDetail : UserControl
    {
        /// <summary>
        /// Set on Loaded; stays null when the data context is not a CashierDiscountDetailViewModel,
        /// so both quick keys then do nothing.
        /// </summary>
        CashierDiscountDetailViewModel VM;
        public CashierDiscountDetail()
        {
            InitializeComponent();
        }      
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            // Taking focus lets this control receive the key presses that drive the quick keys.
            Focusable = true;
            Focus();

            CashierDiscountDetailViewModel viewModel = this.DataContext as CashierDiscountDetailViewModel;

            if (viewModel!=null)
            {
                VM = viewModel;
            }
          
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierDiscountDetail_Esc, () =>
                {
                    VM?.CloseCmd.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierDiscountDetail_Ok, () =>
                {
                    VM?.CloseCmd.Execute();
                });

        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Marks the key handled when QuickKeyManager ran an action for this type and key.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
