/*
 * Code-behind for a currency picker driven by shortcut keys that treats the currency list as rows
 * of three. On load it applies AutoControl to the grid, takes the CurrencySelectViewModel from the
 * DataContext, focuses the list and registers six QuickKeyManager actions: close, confirm and the
 * four arrow directions. Each key press is offered to QuickKeyManager for this view type first.
 * The arrow actions move DataModel.Current_CurrencyIndex and then copy the item at that index into
 * SelectedCurrency. Close and confirm run the view model's CloseCommand and OkCommand.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using System;
    using System.Linq;
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Controls.Controls;
    using K.Controls.Properties;
    using K.Core.Definition;
    using J.Wpf.Services.Dialogs;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;

    /// <summary>币种选择</summary>
    public partial class CurrencySelectView : UserControl
    {
        private CurrencySelectViewModel vm = null;

        /// <summary>构造</summary>
        public CurrencySelectView() => this.InitializeComponent();

        /// <summary>拦截按键</summary>
        /// <param name="e">键盘参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Exec is keyed by this control's type and the key's integer value. When it reports
            // the key as consumed, the event is marked handled so controls further down, such as
            // the list box, don't act on it as well.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null))
            {
                e.Handled = true;
            }

            // The base handler runs whether or not a shortcut consumed the key.
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if (this.DataContext is CurrencySelectViewModel model)
            {
                this.vm = model;
                // Focusable is switched on before Focus is called, because WPF will not focus an
                // element that is not focusable.
                this.lbCurrency.Focusable = true;
                this.lbCurrency.Focus();
            }

            // The actions are registered even when the DataContext is not the expected view model;
            // in that case the close and confirm handlers find vm null and do nothing.
            this.LoadAction();
        }

        private void LoadAction()
        {
            // The actions call the click handlers with null arguments, which is harmless because
            // those handlers never read sender or args.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Close, delegate ()
            {
                this.btnClose_Click(null, null);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Enter, delegate ()
            {
                this.btnok_Click(null, null);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Up, delegate ()
            {
                this.SelectCurrency(Key.Up);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Down, delegate ()
            {
                this.SelectCurrency(Key.Down);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Left, delegate ()
            {
                this.SelectCurrency(Key.Left);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CurrencySelectView_Right, delegate ()
            {
                this.SelectCurrency(Key.Right);
            });
        }

        /// <summary>
        /// Up and Down step by three and Left and Right by one, and any move that would leave the
        /// list is refused. For example, with 7 currencies at index 5: Down is refused (8 &gt; 6),
        /// Up moves to 2, Right moves to 6, and a further Right is refused.
        /// </summary>
        private void SelectCurrency(Key _key)
        {
            // An empty list returns early, since no index change is possible.
            if (this.vm?.DataModel?.CurrencyList?.Count <= 0)
            {
                return;
            }

            switch (_key)
            {
                case Key.Up:
                    if (this.vm.DataModel.Current_CurrencyIndex - 3 >= 0)
                    {
                        this.vm.DataModel.Current_CurrencyIndex -= 3;
                    }
                    break;
                case Key.Down:
                    // The bound is Count - 1, the last valid index, so Down never moves past the
                    // final item.
                    if (this.vm.DataModel.Current_CurrencyIndex + 3 <= this.vm?.DataModel?.CurrencyList?.Count - 1)
                    {
                        this.vm.DataModel.Current_CurrencyIndex += 3;
                    }
                    break;
                case Key.Left:
                    if (this.vm.DataModel.Current_CurrencyIndex - 1 >= 0)
                    {
                        this.vm.DataModel.Current_CurrencyIndex -= 1;
                    }
                    break;
                case Key.Right:
                    if (this.vm.DataModel.Current_CurrencyIndex + 1 <= this.vm?.DataModel?.CurrencyList?.Count - 1)
                    {
                        this.vm.DataModel.Current_CurrencyIndex += 1;
                    }
                    break;
            }

            // The item is copied again even when the index did not move, keeping SelectedCurrency
            // in step with Current_CurrencyIndex; a negative index leaves the selection unchanged.
            if (this.vm.DataModel.CurrencyList.Any() && (this.vm.DataModel.Current_CurrencyIndex >= 0))
            {
                this.vm.DataModel.SelectedCurrency = this.vm.DataModel.CurrencyList[this.vm.DataModel.Current_CurrencyIndex];
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.CloseCommand.Execute();
            }
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.OkCommand.Execute();
            }
        }
    }
}
