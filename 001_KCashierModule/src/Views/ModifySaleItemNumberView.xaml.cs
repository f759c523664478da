/*
 * Code-behind for a quantity-entry control shown inside the sale item edit window. On load, it
 * copies the item and the disable-button flag from the window's view model into its own view
 * model, defaults an empty number to "1" when buttons are disabled, and lays out the keypad
 * depending on whether decimals are controlled. Key presses go to a scan helper. Enter from that
 * helper, or the confirm button, runs ConfirmCommand with the helper's IsScan result, then
 * refocuses the text box.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifySaleItemNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleItemNumberView : UserControl
    {
        ModifySaleItemNumberViewModel vm;
        private readonly ScanCodesHelper _scanCodeHelper;
        public ModifySaleItemNumberView()
        {
            _scanCodeHelper = new ScanCodesHelper(ScanSuccess);
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading runs only when the host window's DataContext is a ModifySaleItemViewModel
            // and this control's DataContext is the number view model; otherwise nothing loads and
            // vm stays null.
            if (Window.GetWindow(this)?.DataContext is ModifySaleItemViewModel ModifySaleItemViewModel)
            {
                if (this.DataContext is ModifySaleItemNumberViewModel numberViewModel)
                {
                    numberViewModel.LoadData(ModifySaleItemViewModel.ModifySaleItemModel.Item);
                    vm = numberViewModel;
                    numberViewModel.NumberModel.IsDisableBtn = ModifySaleItemViewModel.ModifySaleItemModel.IsDisableBtn;
                    if (numberViewModel.NumberModel.IsDisableBtn && string.IsNullOrEmpty(numberViewModel.NumberModel.Number))
                    {
                        numberViewModel.NumberModel.Number = "1";
                    }
                    // Focus and select-all are queued at Background priority so they run after the
                    // current load work completes.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (System.Action)(() =>
                    {
                        txt.Focus();
                        txt.SelectAll();
                    }));
                    // 是否显示小数点
                    if (vm.NumberModel.IsControlDecimal)
                    {
                        // With decimals controlled, the decimal key is hidden and zero spans 3
                        // columns to fill its space.
                        dian.Visibility = Visibility.Collapsed;
                        zero.SetValue(Grid.ColumnSpanProperty, 3);
                    }
                    else
                    {
                        dian.Visibility = Visibility.Visible;
                        zero.SetValue(Grid.ColumnSpanProperty, 1);
                    }
                }
            }

        }
        private void ScanSuccess(Key key)
        {
            if (key == Key.Enter)
            {
                // Null arguments are passed because Button_Click reads neither sender nor event
                // args.
                Button_Click(null, null);
            }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _scanCodeHelper.AnalysisKey(e.Key);
            // Enter is marked handled after the helper has seen it, so it does not route further.
            if (e.Key == Key.Enter) { e.Handled = true; }
            base.OnKeyDown(e);
        }
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the caret at the end after every text change.
            txt.SelectionStart = txt.Text.Length;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ModifySaleItemNumberViewModel numberViewModel)
            {
                var isScan = _scanCodeHelper.IsScan();
                // Reset after reading IsScan so the next confirmation starts with a fresh state.
                _scanCodeHelper.Reset();
                numberViewModel.ConfirmCommand.Execute(isScan);
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void popup_Opened(object sender, System.EventArgs e)
        {
            txt.Focus();
            txt.SelectAll();
        }

        private void dian_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reacts only to a collapse; becoming visible again leaves zero's span unchanged.
            if (dian.Visibility == Visibility.Collapsed)
            {
                zero.SetValue(Grid.ColumnSpanProperty, 2);
            }
        }
    }

}
