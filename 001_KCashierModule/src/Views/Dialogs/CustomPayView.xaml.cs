/*
 * Code-behind for a payment-amount dialog that separates scanner input from typed keys and maps
 * shortcut keys to actions. Every key goes through ScanCodesHelper, which calls back ScanSuccess.
 * ScanSuccess records whether the input looked like a scan and passes the key to QuickKeyManager,
 * where Loaded has registered the OK and close actions. Clicking OK hands a scan flag to the view
 * model's pay command. While ErrorData is set, that flag is the one saved earlier rather than a
 * fresh reading. Loaded must run first, because it caches the view model that the other handlers
 * use.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs
{
    public partial class CustomPayView
    {
        /// <summary>
        /// Cached from DataContext in UserControl_Loaded; ScanSuccess, btn_Click and
        /// Txt_TextChanged all read it.
        /// </summary>
        private CustomPayViewModel vm;
        private readonly ScanCodesHelper _codeHelper;
        /// <summary>
        /// Updated only while ErrorData is false, so it keeps the last pre-error reading for
        /// btn_Click.
        /// </summary>
        private bool _isPreScan = false;

        public CustomPayView()
        {
            InitializeComponent();
            // ScanSuccess is the callback the helper invokes from AnalysisKey.
            _codeHelper = new ScanCodesHelper(ScanSuccess);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            _codeHelper.AnalysisKey(e.Key);
            base.OnKeyDown(e);
        }

        private void ScanSuccess(Key key)
        {
            if (!vm.ErrorData)
            {
                _isPreScan = _codeHelper.IsScan();
            }
            // The key's int value is used to look up an action registered for this view type; on a
            // match, the helper state is reset so the next input starts fresh.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null))
            {
                //按键匹配成功之后清除状态
                _codeHelper.Reset();
            }
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CustomPayView_Ok, () =>
            {
                // The OK shortcut reuses the click handler with null arguments, so it follows the
                // same pay path as the button.
                btn_Click(null, null);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CustomPayView_Close, () =>
            {
                Window.GetWindow(this)?.Close();
            });
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
            // Handled stops the mouse event from routing further.
            e.Handled = true;
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm != null)
                {
                    // Example: a scanned amount is rejected and ErrorData becomes set; _isPreScan
                    // still holds true, so paying again reports the input as scanned.
                    var isscan = vm.ErrorData ? _isPreScan : _codeHelper.IsScan();
                    vm.PayCommand.Execute(isscan);
                    txt.Focus();
                    if (vm.ErrorData)
                    {
                        // Selecting all after an error lets the next entry replace the rejected
                        // text.
                        txt.SelectAll();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            // This local shadows the field and is copied into it below.
            var vm = DataContext as CustomPayViewModel;
            if (vm != null)
            {
                this.vm = vm;
                txt.Focus();
                // From here on, every text change, whether typed or scanned, runs the view model's
                // clear command.
                txt.TextChanged += Txt_TextChanged;
                if (vm.CustomPayModel.IsReturn)
                {
                    txt.WaterMark = "请输入实际退款金额";
                }

                vm.LoadData();
                txt.Focus();
                // The caret is moved to the end and the text is then fully selected, so the first
                // keystroke replaces the loaded value.
                txt.SelectionStart = txt.Text.Length;  //将游标置于最后一位
                txt.SelectAll(); //全选
                AddKeyAction();
            }
        }

        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TextClearCommond.Execute();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
            e.Handled = true;
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
