/*
 * Connects the exchange-quantity view to its view model. On load it calls LoadData and focuses the
 * entry box with its text selected, and each edit re-validates the quantity and reports the result
 * through UpdateUI. The period keys are swallowed before they reach the box, so typed quantities
 * never contain a decimal point.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.Pay;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Controls.Properties;
using static System.Collections.Generic.Dictionary<string, string>;
using K.Service.Dtos;
using K.Controls.Controls;

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// ModifySaleExchangeView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleExchangeView : UserControl
    {
        public ModifySaleExchangeView()
        {
            InitializeComponent();
        }
        private ModifySaleExchangeViewModel vm;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ModifySaleExchangeViewModel vm)
            {
                this.vm = vm;
                vm.LoadData();
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            txt.SelectionStart = txt.Text.Length;
            double number = -1;
            // Checks the model's Number, not txt.Text: an empty value, an unparsable value or one
            // not above zero gives the conversion error. With a limit of 10, "0" and "abc" fail
            // here, "12" passes on to the limit check and fails there, and "5" clears the tip.
            if (string.IsNullOrEmpty(vm?.DataModel.Number) || !double.TryParse(vm?.DataModel.Number, out number) || number <= 0)
            {
                vm?.UpdateUI(true, Lang.tip_convertible_num_error);
            }
            else
            {
                double limitnum = 0.0;
                // If Exchange_limit does not parse, the limit check is skipped and the quantity is
                // accepted.
                if (double.TryParse(vm?.DataModel.Number, out number) && double.TryParse(vm?.DataModel.Exchange_limit, out limitnum) && number > limitnum)
                {
                    vm?.UpdateUI(true, string.Format(Lang.tip_convertible_exceed, vm.DataModel.Exchange_limit));
                }
                else
                {
                    vm?.UpdateUI(false, "");
                }
            }
            if (string.IsNullOrEmpty(txt.Text) && vm != null)
            {
                // Once the box is emptied, the font size goes back to 24.
                vm.DataModel.TxtFontSize = 24;
            }
        }

        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
            {
                e.Handled = true;
            }
        }
    }
}
