/*
 * Code-behind that keeps a sale item's unit price and total amount in step. Editing the price
 * recomputes the amount from the quantity, and editing the amount recomputes the price. Each
 * handler acts only while its own box has focus. This stops the other box, whose text the handler
 * rewrites, from feeding the change back.
 */
#region Using Directives

using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using System;
using System.Windows;
using System.Windows.Controls;

#endregion Using Directives

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem;

public partial class ModifySalePriceView : UserControl
{
    private ModifySalePriceViewModel vm;

    public ModifySalePriceView()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is ModifySalePriceViewModel vmodelbase)
        {
            vm = vmodelbase;

            // 默认单价取焦点

            txtPrice.Focus();

            txtPrice.SelectAll();
        }
    }

    private void txtprice_TextChanged(object sender, TextChangedEventArgs e)
    {
        // When this handler writes Amt, txtAmt raises TextChanged, but txtAmt is not focused, so
        // the price is not recomputed from the amount.
        if (vm != null && txtPrice.IsFocused)
        {
            vm.DataModel.IsError = false;

            // The error flag is cleared even when the text does not parse. In that case Amt is
            // left unchanged.
            if (decimal.TryParse(vm.DataModel.Item.Price, out decimal price))
            {
                decimal qty = Convert.ToDecimal(vm.DataModel.Item.Qty);

                // The quantity may be negative, for example price 6.25 and quantity -4 give
                // Abs(-25.00), which is "25.00". The format always keeps one integer digit and two
                // decimals.
                vm.DataModel.Item.Amt = Math.Abs(price * qty).ToString("#0.00");
            }
        }
    }

    private void txtamt_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (vm != null && txtAmt.IsFocused)
        {
            // This mirrors the price handler. The amount error is cleared first, and text that
            // does not parse leaves Price as it was.
            vm.DataModel.IsError_Amt = false;

            if (decimal.TryParse(vm.DataModel.Item.Amt, out decimal amt))
            {
                decimal qty = Convert.ToDecimal(vm.DataModel.Item.Qty);

                // Amount divided by quantity gives the unit price, e.g. 25.00 / 4 = 6.25. A zero
                // quantity leaves the price as it was.
                if (qty != 0)
                {
                    vm.DataModel.Item.Price = Math.Abs(amt / qty).ToString("#0.00");
                }
            }
        }
    }
}
