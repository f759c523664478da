/*
 * Runs a WPF payment-amount dialog whose logic lives in an XddPayViewModel taken from DataContext.
 * On Loaded the view binds to that model, subscribes text edits to its clear command, registers
 * confirm and close quick keys, and asks the model to load data. Key presses reach QuickKeyManager
 * first, and confirm executes the model's pay command, then refocuses the amount box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// 线上支付，外卖支付界面
    /// </summary>
    public partial class XddPayView : UserControl
    {
        /// <summary>
        /// Set only in Loaded, so handlers that use it without a null check depend on Loaded
        /// running first.
        /// </summary>
        private XddPayViewModel _vm;
        public XddPayView()
        {
            InitializeComponent();
        }
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // The shared quick-key table gets first claim on each key; a handled key is marked
            // Handled, but the base handler still runs.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null)) { e.Handled = true; }
            base.OnKeyDown(e);
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.XddPayView_Ok, () => { btn_Click(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.XddPayView_Close, () => { _vm.Close(null); });
        }

        /// <summary>
        /// 完成弹出
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_vm != null)
                {
                    _vm.PayCommand.Execute(false);
                    this.txt.Focus();
                    // After a failed payment the whole amount is selected, so the next typing
                    // replaces it.
                    if (_vm.IsPayError)
                    {
                        this.txt.SelectAll();
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            var vm = DataContext as XddPayViewModel;
            // If DataContext is another type, nothing is wired: no text handler, no quick keys.
            if (vm != null)
            {
                _vm = vm;
                this.txt.Focus();
                txt.TextChanged += Txt_TextChanged;
                if (vm.CustomPayModel.IsReturn)
                {
                    this.txt.WaterMark = "请输入实际退款金额";
                }
                // SelectAll is passed as a callback so the model can refocus and reselect the
                // amount after loading.
                _vm.LoadData(SelectAll);
                this.txt.Focus();
                this.txt.SelectionStart = this.txt.Text.Length;
                txt.SelectAll();
                AddKeyAction();
            }
        }

        /// <summary>
        /// 文本内容改变
        /// </summary>

        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Fires on every edit, including text the model sets after subscription.
            _vm.TextClearCommond.Execute();
        }

        /// <summary>
        /// 鼠标关闭
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _vm.Close(null);
        }

        private void SelectAll()
        {
            this.txt.Focus();
            this.txt.SelectionStart = this.txt.Text.Length;
            txt.SelectAll();
        }
    }
}
