/*
 * Runs the gift coupon input panel. When it loads with a GiftCouponViewModel as its DataContext,
 * it keeps that model, asks it to load its data, and focuses the input box with all text selected.
 * After that, every edit clears the model's tip text.
 */
using K.CashierModule.ViewModels.CommonDialog.Workbench;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.CommonDialog.Workbench
{
    /// <summary>
    /// GiftCouponView.xaml 的交互逻辑
    /// </summary>
    public partial class GiftCouponView : UserControl
    {
        private GiftCouponViewModel vm;
        public GiftCouponView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is GiftCouponViewModel viewModel)
            {
                vm = viewModel;
                viewModel.LoadData();
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // vm is set only in UserControl_Loaded, so edits made before the view loads leave the
            // tip text alone.
            if (vm != null)
            {
                vm.DataModel.TipTxt = "";
            }
        }
    }
}
