/*
 * Handles keyboard input for the recharge payment dialog. It tells hotkeys apart from
 * barcode-scanner input and routes each to the view model. Every key that OnPreviewKeyDown lets
 * through goes to a ScanCodesHelper, which was built with ScanSuccess as its callback. ScanSuccess
 * then confirms payment on Return, answers a pay-failure quick key, picks a pay way, or runs a
 * registered quick key. When the view model's IsScanDelay is on, these actions are deferred to a
 * short-lived thread that waits 30–50 ms and, back on the UI thread, drops the action if more keys
 * arrived. _tempTxt holds the last accepted amount text so handlers can restore the text box after
 * a key is handled.
 */
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RechargePaymentView.xaml 的交互逻辑
    /// </summary>
    public partial class RechargePaymentView : UserControl
    {

        /// <summary>
        /// Taken from DataContext in UserControl_Loaded; it stays null until then.
        /// </summary>
        private RechargePaymentViewModel _vm;
        /// <summary>
        /// Records incoming keys and their timing, read through GetResult, GetDurations and IsScan,
        /// and cleared with Reset once an action runs.
        /// </summary>
        private readonly ScanCodesHelper _codesHelper;

        public RechargePaymentView()
        {
            InitializeComponent();
            // The helper is given ScanSuccess as the callback through which keys reach this view.
            _codesHelper = new ScanCodesHelper(ScanSuccess);
        }
        /// <summary>
        /// Last text in txt that was accepted, meaning it matches RegexStr or any text when no
        /// pattern is set; it is written back into txt after quick keys and pay-way selection, and
        /// refreshed after each payment.
        /// </summary>
        private string _tempTxt = "";
        /// <summary>
        /// Dispatches one key reported by the scan helper. Return pays and returns early, and a
        /// matching pay-fail quick key also returns early. A pay-way key and a registered quick key
        /// are checked independently, so a key matching both runs both.
        /// </summary>
        private void ScanSuccess(Key key)
        {
            //回车为触发结算
            if (key == Key.Return)
            {
                // With Shift held, the text is rewritten through the helper's Shift conversion
                // before paying.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    txt.Text = _codesHelper.ConvertShiftCode(txt.Text);
                }
                // Result of the helper's strict scan check on the keys so far; it is passed on to
                // PayCommand as "1" or "0".
                var isScan = _codesHelper.IsScanStrictMode();
                if (_vm.IsScanDelay)
                {
                    // No recorded timings means Return came without a burst of keys before it, so
                    // payment is deferred to see whether scanner keys follow; with timings it pays
                    // at once.
                    if (_codesHelper.GetDurations().Count == 0)
                    {
                        PayConfirmDelay();
                    }
                    else
                    {
                        PayConfirm(isScan);
                    }

                }
                else
                {
                    PayConfirm(isScan);
                }

                return;
            }



            //支付失败，保存快捷键控制
            if (!string.IsNullOrEmpty(_vm.PaymentModel?.PayFailMessage) && !string.IsNullOrEmpty(_vm.PaymentModel?.PayFailQuickkey))
            {
                // The configured key is trimmed and upper-cased before being compared with the Key
                // name, e.g. " f2 " becomes "F2" and matches Key.F2.
                var flag = _vm.PaymentModel.PayFailQuickkey.Trim().ToUpper().Equals(key.ToString());
                if (flag)
                {
                    _vm?.logger.Info($"触发移动支付快捷确认,按键{key}");
                    _vm?.UserPaySuccesCmd.Execute();
                    txt.Focus();
                    txt.SelectAll();
                    _codesHelper.Reset();
                    return;
                }
            }

            // Pay ways are matched by their quick_key, trimmed and upper-cased, against the
            // upper-cased key name.
            var payWay = _vm.listPayWay.FirstOrDefault(x => x.quick_key.Trim().ToUpper().Equals(key.ToString().ToUpper()));
            if (payWay != null)
            {

                if (_vm.IsScanDelay)
                {
                    // A key that is neither letter nor digit, arriving with nothing recorded,
                    // cannot be part of a scan, so it acts at once. Otherwise the helper's current
                    // keys are captured and the choice is deferred.
                    if (!key.IsLetterOrDigit() && _codesHelper.GetResult().Count == 0)
                    {
                        SelectPayWay(payWay);
                    }
                    else
                    {
                        SelectPayWayDelay(key, payWay, _codesHelper.GetResult());
                    }
                }
                else
                {
                    SelectPayWay(payWay);
                }
            }
            //为快捷键
            if (QuickKeyManager.Instance.Exists(GetType(), Convert.ToInt32(key), null))
            {
                if (_vm.IsScanDelay)
                {
                    if (!key.IsLetterOrDigit() && _codesHelper.GetResult().Count == 0)
                    {
                        QuickKeyInvoke(key);
                    }
                    else
                    {
                        QuickKeyInvokeDelay(key, _codesHelper.GetResult());
                    }
                }
                else
                {
                    QuickKeyInvoke(key);
                }
            }
        }

        /// <summary>
        /// Deferred quick key: after 50 ms it compares the helper's keys with the snapshot taken
        /// when the key came in. It runs the action only if nothing else arrived and the helper
        /// does not report a scan.
        /// </summary>
        private void QuickKeyInvokeDelay(Key key, List<string> scanResult)
        {
            var thread = new Thread(() =>
            {
                // Example: snapshot [A] for key A; if a scanner sends B within the 50 ms, the last
                // key is B and the count is 2, so the quick key is dropped.
                Thread.Sleep(50);
                // Helper state and controls are touched only on the UI thread, through
                // Dispatcher.Invoke.
                Dispatcher?.Invoke(() =>
                {

                    var scanResult2 = _codesHelper.GetResult();
                    var lastOrDefault = scanResult2.LastOrDefault();
                    _vm.logger.Info($"延迟触发接收到快捷键:{key}," +
                    $"上次按键:{lastOrDefault}," +
                    $"本次扫码结果:{string.Join(",", scanResult2)}" +
                    $"上次扫码结果:{string.Join(",", scanResult)}");
                    if (lastOrDefault != key.ToString() || scanResult2.Count != scanResult.Count)
                    {
                        return;
                    }
                    if (_codesHelper.IsScan())
                    {

                        return;
                    }
                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info("接收按键:" + string.Join(",", _codesHelper.GetResult()));
                        _vm.logger.Info("按键间隔:" + string.Join(",", _codesHelper.GetDurations()));
                    }
                    
                    QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null);
                    txt.Text = _tempTxt;
                    txt.Focus();
                    _codesHelper.Reset();
                });


            });
            thread.Start();
        }

        /// <summary>
        /// Immediate quick key: runs the action, restores the accepted text and refocuses txt. Left
        /// and Right keep the current selection, while other keys select all so the next typing
        /// replaces the amount.
        /// </summary>
        private void QuickKeyInvoke(Key key)
        {
            QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null);
            _vm?.logger.Info($"触发快捷键,按键{key}");
            txt.Text = _tempTxt;
            txt.Focus();
            switch (key)
            {
                case Key.Left:

                    break;
                case Key.Right:
                    break;
                default:
                    txt.SelectAll();
                    break;
            }
            _codesHelper.Reset();
        }

        /// <summary>
        /// Deferred Return: after 30 ms it pays with isScan false only if the helper has recorded
        /// no keys meanwhile. Any recorded key means a scan is under way, and the Return is
        /// dropped.
        /// </summary>
        private void PayConfirmDelay()
        {
            _vm.logger.Info("延迟触发结算");
            var thread = new Thread(() =>
            {
                Thread.Sleep(30);

                Dispatcher?.Invoke(() =>
                {
                    var scanResult = _codesHelper.GetResult();

                    _vm.logger.Info("延迟触发结算扫码结果:" + string.Join(",", scanResult));
                    if (scanResult.Count != 0) return;

                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info("延迟触发结算接收按键:" + string.Join(",", _codesHelper.GetResult()));
                        _vm.logger.Info("延迟触发结算按键间隔:" + string.Join(",", _codesHelper.GetDurations()));
                    }
                    PayConfirm(false);
                    txt.Text = _tempTxt;
                    txt.Focus();
                    _codesHelper.Reset();
                });


            });
            thread.Start();
        }

        /// <summary>
        /// Deferred pay-way key: it uses the same wait and snapshot comparison as
        /// QuickKeyInvokeDelay, but with 30 ms, before selecting.
        /// </summary>
        private void SelectPayWayDelay(Key key, PayWay payWay, ICollection<string> scanResult)
        {
            var thread = new Thread(() =>
            {
                Thread.Sleep(30);

                Dispatcher?.Invoke(() =>
                {

                    var scanResult2 = _codesHelper.GetResult();
                    var lastOrDefault = scanResult2.LastOrDefault();
                    _vm.logger.Info($"延迟触发接收到快捷键:{key}," +
                    $"上次按键:{lastOrDefault}," +
                    $"本次扫码结果:{string.Join(",", scanResult2)}" +
                    $"上次扫码结果:{string.Join(",", scanResult)}");
                    if (lastOrDefault != key.ToString() || scanResult2.Count != scanResult.Count)
                    {
                        return;
                    }
                    if (_codesHelper.IsScan())
                    {

                        return;
                    }
                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info("接收按键:" + string.Join(",", _codesHelper.GetResult()));
                        _vm.logger.Info("按键间隔:" + string.Join(",", _codesHelper.GetDurations()));
                    }
                   
                    txt.Text = _tempTxt;
                    txt.SelectionStart = txt.Text.Length;
                    _vm.selectPayWay(payWay);
                    // Once any payment line exists, the default pay description is hidden.
                    if (_vm.PaymentModel.PayList.Count > 0)
                    {
                        _vm.PaymentModel.IsShowDefaultPayDesc = false;
                    }
                    txt.Focus();
                    txt.SelectAll();
                    _codesHelper.Reset();

                });


            });
            thread.Start();
        }

        /// <summary>
        /// Selects a pay way at once. It restores the accepted text with the caret at its end, lets
        /// the view model apply the pay way, then refocuses and selects all.
        /// </summary>
        private void SelectPayWay(PayWay payWay)
        {
            txt.Text = _tempTxt;
            txt.SelectionStart = txt.Text.Length;
            _vm.selectPayWay(payWay);
            if (_vm.PaymentModel.PayList.Count > 0)
            {
                _vm.PaymentModel.IsShowDefaultPayDesc = false;
            }
            txt.Focus();
            txt.SelectAll();
            _codesHelper.Reset();

        }

        /// <summary>
        /// While ShowWait is set, keys are swallowed. While ShowLoadingVis is set, they pass
        /// through untouched and never reach the helper.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (_vm?.PaymentModel?.ShowWait == true)
            {
                e.Handled = true;
                return;
            }
            if (_vm?.PaymentModel?.ShowLoadingVis == true)
            {
                return;
            }
            // Alt combinations report Key.System, so the real key comes from SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Left || key == Key.Right)
            {
                // Left and Right page the pay-way list instead of going to the scan helper.
                paywaybg.Pagination_PreviewKeyUp(null, e);
                return;
            }
            _codesHelper.AnalysisKey(key);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Binds each quick-key id of this view to its action, which QuickKeyManager runs via Exec.
        /// EditPay and EditComplete both execute EditCommand but are guarded in opposite ways by
        /// IsEdit, so each acts only in one state.
        /// </summary>
        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_Close, () =>
            {
                _vm?.CloseCommand.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_EditPay, () =>
            {
                if (!_vm.PaymentModel.IsEdit)
                {
                    _vm?.EditCommand?.Execute();
                }

            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_EditComplete, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    _vm?.EditCommand?.Execute();
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_DelPay, () =>
            {
                _vm?.DeleteCommand?.Execute(_vm.PaymentModel.SelectPayListItem);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_Up, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    if (_vm.PaymentModel.PayList?.Count > 0)
                    {
                        // The direction is passed through hotOperate, set just before
                        // UpDownItemCmd runs.
                        _vm.hotOperate = "up";
                        _vm.UpDownItemCmd.Execute();
                    }
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargePaymentView_Down, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    if (_vm.PaymentModel.PayList?.Count > 0)
                    {
                        _vm.hotOperate = "down";
                        _vm.UpDownItemCmd.Execute();
                    }
                }
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (DataContext is RechargePaymentViewModel vm)
            {
                _vm = vm;
                // txt takes the height already laid out for stack.
                txt.Height = stack.ActualHeight;


                txt.Focus();
                txt.SelectAll();

                // A negative amount or a return-type session switches the captions to the return
                // wording.
                if (vm.IsNegative || GlobalClass.IsReturnType)
                {
                    waitpaytxt.Text = Lang.label_should_return;
                    paidpaytxt.Text = Lang.label_returned;
                }
                else
                {
                    waitpaytxt.Text = Lang.label_receivable;
                    paidpaytxt.Text = Lang.label_paid;
                }

                AddKeyAction();
                // A starting text of "0" is treated as empty, so a later restore does not bring
                // back the zero.
                if (!string.IsNullOrEmpty(txt.Text) && txt.Text != "0")
                    _tempTxt = txt.Text;
                else
                    _tempTxt = "";
                if (_vm != null)
                {
                    // A scanType setting of "1" turns off deferred handling; any other value
                    // leaves it on.
                    var scanType = ConfigHelper.ReadValue("scanType");
                    _vm.IsScanDelay = scanType != "1";
                }

            }

        }

        /// <summary>
        /// Sends PayCommand with "1" when the keys were judged a scan and "0" otherwise. It then
        /// selects the text and stores it in _tempTxt as the new accepted value before clearing the
        /// helper.
        /// </summary>
        private void PayConfirm(bool isScan)
        {
            if (DataContext is RechargePaymentViewModel vm)
            {
                _vm.logger.Info("接收按键:" + string.Join(",", _codesHelper.GetResult()) + ",当前文本" + txt.Text);
                _vm.logger.Info($"按键间隔:{string.Join(",", _codesHelper.GetDurations())},是否扫码{isScan}");
                var str = isScan ? "1" : "0";
                vm.PayCommand.Execute(str);
                txt.Focus();
                txt.SelectAll();
                _tempTxt = txt.Text;
                _codesHelper.Reset();
            }
        }

        /// <summary>
        /// Keeps _tempTxt in step with txt. When a pattern is set, only text that matches RegexStr
        /// is taken, and non-matching text leaves the previous value.
        /// </summary>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(_vm?.PaymentModel?.RegexStr))
            {
                _tempTxt = txt.Text;
                return;
            }
            if (Regex.IsMatch(txt.Text, _vm?.PaymentModel?.RegexStr))
            {
                _tempTxt = txt.Text;
            }

        }

        /// <summary>
        /// Blocks typed characters that would make the amount fail RegexStr. Scan strict mode and
        /// an empty pattern skip the check.
        /// </summary>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_codesHelper.IsScanStrictMode())
            {
                return;
            }
            if (string.IsNullOrEmpty(_vm?.PaymentModel?.RegexStr))
            {
                return;
            }
            var str = txt.Text;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                str = _codesHelper.ConvertShiftCode(txt.Text);
            }
            var input = e.Text;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                input = _codesHelper.ConvertShiftCode(e.Text);
            }
            // When all text is selected, the input replaces it, so only the new characters are
            // tested. E.g. txt "12" fully selected with input "3" tests "3"; otherwise it tests
            // "123". The candidate is always built by appending at the end.
            if (txt.SelectedText.Length == txt.Text.Length)
            {
                str = "";
            }
            if (!Regex.IsMatch(str + input, _vm?.PaymentModel?.RegexStr))
            {
                e.Handled = true;
            }
            return;

        }

        /// <summary>
        /// A click on a pay-way element selects the pay way bound as its DataContext and returns
        /// focus to the amount box.
        /// </summary>
        private void bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (_vm != null)
            {
                if (e.Source is FrameworkElement element)
                {
                    _vm.selectPayWay(element.DataContext);
                    txt.Focus();
                    txt.SelectAll();
                }

            }
        }
    }
}
