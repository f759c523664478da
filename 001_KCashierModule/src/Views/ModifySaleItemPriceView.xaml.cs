/*
 * Lets the cashier change a sale item's unit price or its line amount, keeping the two consistent
 * through the item quantity. Only one of the two text boxes is enabled and highlighted at a time.
 * Clicking a region or pressing Left or Right switches between them. Editing the active box
 * recomputes the other from Qty, and ChangeName records which field was edited last. Enter or the
 * button runs ConfirmCommand. On load the price box is active unless the host model's IsAmt flag
 * selects the amount box.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using K.Core.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifySaleItemPriceView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleItemPriceView : UserControl
    {
        public ModifySaleItemPriceView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ModifySaleItemViewModel viewModel = (Window.GetWindow(this)?.DataContext) as ModifySaleItemViewModel;
            if (viewModel != null)
            {
                ModifySaleItemPriceViewModel vm = this.DataContext as ModifySaleItemPriceViewModel;
                if (vm != null)
                {
                    vm.LoadData(viewModel.ModifySaleItemModel.Item);
                    // The price region is activated first so both boxes get their styles; the
                    // amount region may then take over.
                    PriceRegion_PreviewMouseLeftButtonUp(null, null);
                    vm.IsOpenShortKey = GlobalClass.IsOpenShortKey;
                    if (viewModel.ModifySaleItemModel.IsAmt)
                    {
                        AmtRegion_PreviewMouseLeftButtonUp(null, null);
                    }
                    else
                    {
                        this.PriceTxt.Focus();
                        this.PriceTxt.SelectAll();
                    }
                }
            }
        }

        private void PriceTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the caret at the end after every change.
            PriceTxt.SelectionStart = PriceTxt.Text.Length;

            ModifySaleItemPriceViewModel vm = this.DataContext as ModifySaleItemPriceViewModel;
            if (vm == null)
                return;
            // Only user edits in the focused box recompute; programmatic updates to the other,
            // disabled box do not start a loop back.
            if (!PriceTxt.IsFocused)
                return;
            decimal price = 0;
            // A failed parse gives 0, so Amt becomes "0.00".
            decimal.TryParse(vm.SaleItemPriceModel.Price, out price);
            // Amount is price times quantity, e.g. price 12.5 and Qty 3 give "37.50".
            vm.SaleItemPriceModel.Amt = (price * vm.SaleItemPriceModel.Qty).ToString("#0.00");
            // Tells the view model the price was the field edited last.
            vm.ChangeName = "Price";
        }

        private void AmtTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            AmtTxt.SelectionStart = AmtTxt.Text.Length;

            ModifySaleItemPriceViewModel vm = this.DataContext as ModifySaleItemPriceViewModel;
            if (vm == null)
                return;
            if (!AmtTxt.IsFocused)
                return;
            decimal val = 1;
            // TryParse overwrites the initial 1 with 0 when parsing fails.
            decimal.TryParse(vm.SaleItemPriceModel.Amt, out val);
            // Price is amount divided by quantity, rounded to two places, e.g. amount 10 and Qty 3
            // give "3.33".
            vm.SaleItemPriceModel.Price = (val / vm.SaleItemPriceModel.Qty).ToString("0.00");
            vm.ChangeName = "Amt";
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handled in the preview phase so the arrow keys switch fields instead of moving the
            // caret in the text box.
            if (e.Key == Key.Left)
            {
                PriceRegion_PreviewMouseLeftButtonUp(null, null);
                e.Handled = true;
            }
            else if (e.Key == Key.Right)
            {
                AmtRegion_PreviewMouseLeftButtonUp(null, null);
                e.Handled = true;
            }
            if (e.Key == Key.Return)
            {
                Button_Click(null, null);
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ModifySaleItemPriceViewModel vm = this.DataContext as ModifySaleItemPriceViewModel;
            if (vm != null)
            {
                // After confirming, the box that still has focus gets its text reselected so the
                // next entry replaces it.
                vm.ConfirmCommand.Execute();
                if (PriceTxt.IsFocused)
                {
                    PriceTxt.Focus();
                    PriceTxt.SelectAll();
                }
                if (AmtTxt.IsFocused)
                {
                    AmtTxt.Focus();
                    AmtTxt.SelectAll();
                }
            }
        }

        private void popup_Opened(object sender, EventArgs e)
        {

        }

        private void PriceRegion_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Enables price and disables amount, so only price edits reach PriceTxt_TextChanged.
            this.PriceTxt.IsEnabled = true;
            this.AmtTxt.IsEnabled = false;
            this.PriceTxt.BorderThickness = new Thickness(2);
            this.AmtTxt.BorderThickness = new Thickness(0);
            // Brushes come from application resources: the active box gets the focus colors and
            // the inactive one the default colors.
            this.PriceTxt.Foreground = (Brush)Application.Current.Resources["ModifyTxtForBrush"];
            this.AmtTxt.Foreground = (Brush)Application.Current.Resources["ModifyTxtDefBrush"];
            this.PriceTxt.Background = (Brush)Application.Current.Resources["BlockSecondBackBrush"];
            this.AmtTxt.Background = (Brush)Application.Current.Resources["TxtBackBrush"];
            this.PriceTxt.Focus();
            this.PriceTxt.SelectAll();
        }

        private void AmtRegion_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Mirror of the price region: amount becomes the editable, highlighted box and
            // receives focus with its text selected.
            this.PriceTxt.IsEnabled = false;
            this.AmtTxt.IsEnabled = true;
            this.PriceTxt.BorderThickness = new Thickness(0);
            this.AmtTxt.BorderThickness = new Thickness(2);
            this.PriceTxt.Foreground = (Brush)Application.Current.Resources["ModifyTxtDefBrush"];
            this.AmtTxt.Foreground = (Brush)Application.Current.Resources["ModifyTxtForBrush"];
            this.AmtTxt.Background = (Brush)Application.Current.Resources["BlockSecondBackBrush"];
            this.PriceTxt.Background = (Brush)Application.Current.Resources["TxtBackBrush"];
            this.AmtTxt.Focus();
            this.AmtTxt.SelectAll();
        }
    }
}
