/*
 * Drives the payment dialog's keyboard, scanner and amount-box input. OnPreviewKeyDown feeds each
 * key to ScanCodesHelper, which calls back ScanSuccess to tell barcode scans apart from typed
 * shortcuts. Enter confirms payment through PayCommand with a "1"/"0" scan flag. Other keys pick a
 * payment way, an order discount or a registered quick-key action. When IsScanDelay is on (config
 * scanType other than "1"), these actions move to a short-lived thread that sleeps 30 or 50 ms. It
 * then rechecks the helper's results on the dispatcher and drops the action if more keys arrived.
 * _tempTxt keeps the last accepted amount text so shortcuts can restore the box.
 */
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// PaymentView.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentView : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded, when DataContext is a PaymentViewModel.
        /// </summary>
        private PaymentViewModel _vm;
        /// <summary>
        /// Last accepted text of txt. It is set on load, after PayConfirm, and by txt_TextChanged
        /// when the text fits RegexStr or no regex is set. It is written back into txt after
        /// shortcuts and pay-way selection.
        /// </summary>
        private string _tempTxt = "";
        /// <summary>
        /// Receives every analysed key and calls ScanSuccess. Its result list and key-interval
        /// durations are what the delayed paths compare against.
        /// </summary>
        private readonly ScanCodesHelper _codesHelper;

        public PaymentView()
        {
            InitializeComponent();
            _codesHelper = new ScanCodesHelper(ScanSuccess);
        }

        /// <summary>
        /// 扫码
        /// </summary>
        /// <param name="key"></param>
        private void ScanSuccess(Key key)
        {
            if (key == Key.Return)
            {
                //Shift 修饰符
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    // With Shift held, the box text is mapped through ConvertShiftCode before
                    // confirming.
                    txt.Text = _codesHelper.ConvertShiftCode(txt.Text);
                }

                var isScan = _codesHelper.IsScanStrictMode();

                //延迟 触发
                if (_vm.IsScanDelay)
                {
                    // In delay mode, an Enter with no recorded intervals came alone, so
                    // confirmation waits to see whether scanner characters follow. Otherwise it
                    // confirms now with the strict-mode scan flag.
                    if (_codesHelper.GetDurations().Count == 0)
                    {
                        PayConfirmDelay();
                        return;
                    }
                    PayConfirm(isScan);
                    return;
                }
                //不延迟 主动触发
                PayConfirm(isScan);
                return;
            }

            //快捷确认支付成功 快捷键
            if (!string.IsNullOrEmpty(_vm.PaymentModel?.PayFailMessage))
            {
                // Checked only while a pay-fail message is shown. The configured key, trimmed and
                // upper-cased, must equal the key name exactly.
                if (!string.IsNullOrEmpty(_vm.PaymentModel?.PayFailQuickkey) && (_vm.PaymentModel.PayFailQuickkey.Trim().ToUpper().Equals(key.ToString())))
                {
                    //确认支付成功
                    _vm?.logger.Info($"触发移动支付快捷确认,按键{key}");
                    _vm?.UserPaySuccesCmd.Execute();
                    txt.Focus();
                    txt.SelectAll();
                    _codesHelper.Reset();
                    return;
                }
            }

            //选择支付方式 快捷键
            var payWay = _vm.listPayWay.FirstOrDefault(x => x.quick_key.Trim().ToUpper().Equals(key.ToString().ToUpper()));
            if (payWay != null)
            {
                //延迟 触发
                if (_vm.IsScanDelay)
                {
                    //如果第一次是单个按键 并且没有收到结果 说明不是扫码
                    if (!key.IsLetterOrDigit() && _codesHelper.GetResult().Count == 0)
                    {
                        // For example, F3 pressed with nothing recorded yet runs at once. A letter
                        // or digit, or a key arriving after other results, is deferred.
                        SelectPayWay(payWay);
                    }
                    else
                    {
                        SelectPayWayDelay(key, payWay, _codesHelper.GetResult());
                    }
                }
                else
                {
                    //不延迟 主动触发
                    SelectPayWay(payWay);
                }
            }
            else
            {
                // Tried only when no payment way matched. A matching discount runs at once, even
                // in delay mode.
                var discountInfo = _vm.PaymentModel.OrderDiscounts?.FirstOrDefault(x => x.QuickKey.Trim().ToUpper().Equals(key.ToString().ToUpper()));
                if (discountInfo != null)
                {
                    _vm.OrderOperateCommand.Execute(discountInfo);
                }
            }

            //订单快捷操作 快捷键
            if (QuickKeyManager.Instance.Exists(GetType(), Convert.ToInt32(key), null))
            {
                //延迟 触发
                if (_vm.IsScanDelay)
                {
                    //如果第一次是单个按键 并且没有收到结果 说明不是扫码
                    if (!key.IsLetterOrDigit() && _codesHelper.GetResult().Count == 0)
                    {
                        QuickKeyInvoke(key);
                    }
                    else
                    {
                        QuickKeyInvokeDelay(key, _codesHelper.GetResult());
                    }
                    return;
                }

                //不延迟 主动触发
                QuickKeyInvoke(key);
            }
        }

        /// <summary>
        /// scanResult is what GetResult returned when the key arrived. After 50 ms the shortcut
        /// runs only if the last result is still this key, the count is unchanged and the helper
        /// does not judge the sequence a scan.
        /// </summary>
        private void QuickKeyInvokeDelay(Key key, List<string> scanResult)
        {
            var t = new Thread(() =>
            {
                //延迟 查询扫码结果
                Thread.Sleep(50);
                // Work is marshalled back to the UI thread because txt and the helper belong to
                // it.
                Dispatcher.Invoke(delegate
                {
                    var currentResult = _codesHelper.GetResult();
                    var lastKey = currentResult.LastOrDefault();
                    _vm.logger.Info($"延迟触发接收到快捷键:{key.ToString()},上次按键:{lastKey},本次扫码结果:{string.Join(",", currentResult)}" +
                                    $"上次扫码结果:{string.Join(",", scanResult)}");
                    //本次触发时的按键 和 结果 应该一致 不触发
                    if (lastKey != key.ToString() || currentResult.Count != scanResult.Count)
                    {
                        return;
                    }

                    if (_codesHelper.IsScan())
                    {
                        return;
                    }

                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info($"接收按键:{string.Join(",", _codesHelper.GetResult())}");
                        _vm.logger.Info($"按键间隔:{string.Join(",", _codesHelper.GetDurations())}");
                    }
                    QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null);
                    // Puts back the last accepted amount text after the shortcut runs.
                    txt.Text = _tempTxt;
                    txt.Focus();
                    _codesHelper.Reset();
                });
            });
            t.Start();
        }

        /// <summary>
        /// Immediate shortcut path. Left and Right keep the caret. Any other key selects all text
        /// so the next input replaces it.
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
                case Key.Right:
                    break;
                default:
                    txt.SelectAll();
                    break;
            }
            _codesHelper.Reset();
        }

        /// <summary>
        /// Waits 30 ms after a lone Enter. If any key result has been recorded by then, the Enter
        /// is taken as part of a scan and nothing happens. Otherwise payment is confirmed as a
        /// manual entry.
        /// </summary>
        private void PayConfirmDelay()
        {
            _vm.logger.Info("延迟触发结算");
            var t = new Thread(() =>
            {
                //延迟 查询扫码结果
                Thread.Sleep(30);

                Dispatcher.Invoke(delegate
                {
                    var scanResult = _codesHelper.GetResult();
                    _vm.logger.Info($"延迟触发结算扫码结果:{string.Join(",", scanResult)}");
                    if (scanResult.Count != 0)
                    {
                        return;
                    }

                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info($"延迟触发结算接收按键:{string.Join(",", _codesHelper.GetResult())}");
                        _vm.logger.Info($"延迟触发结算按键间隔:{string.Join(",", _codesHelper.GetDurations())}");
                    }
                    PayConfirm(false);
                    txt.Text = _tempTxt;
                    txt.Focus();
                    _codesHelper.Reset();
                });
            });
            t.Start();
        }

        /// <summary>
        /// 延迟 触发 支付方式选择
        /// </summary>
        /// <param name="key"></param>
        /// <param name="payWay"></param>
        /// <param name="scanResult"></param>
        private void SelectPayWayDelay(Key key, PayWay payWay, ICollection<string> scanResult)
        {
            var t = new Thread(() =>
            {
                //延迟 查询扫码结果
                Thread.Sleep(30);

                Dispatcher.Invoke(delegate
                {
                    var currentResult = _codesHelper.GetResult();
                    var lastKey = currentResult.LastOrDefault();
                    _vm.logger.Info($"延迟触发接收到快捷键:{key}," + $"上次按键:{lastKey},本次扫码结果:{string.Join(",", currentResult)}" +
                                    $"上次扫码结果:{string.Join(",", scanResult)}");
                    //本次触发时的按键 和 结果 应该一致 不触发
                    if (lastKey != key.ToString() || currentResult.Count != scanResult.Count)
                    {
                        return;
                    }

                    if (_codesHelper.IsScan())
                    {
                        return;
                    }

                    if (_codesHelper.GetResult().Count > 1)
                    {
                        _vm.logger.Info($"接收按键:{string.Join(",", _codesHelper.GetResult())}");
                        _vm.logger.Info($"按键间隔:{string.Join(",", _codesHelper.GetDurations())}");
                    }

                    txt.Text = _tempTxt;
                    // Moves the caret to the end of the restored text.
                    txt.SelectionStart = txt.Text.Length;
                    _vm.selectPayWay(payWay);
                    // The default payment description is hidden once at least one payment line
                    // exists.
                    if (_vm.PaymentModel.PayList.Count > 0)
                    {
                        _vm.PaymentModel.IsShowDefaultPayDesc = false;
                    }
                    txt.Focus();
                    txt.SelectAll();
                    _codesHelper.Reset();
                });
            });
            t.Start();
        }

        /// <summary>
        /// Immediate pay-way selection: restores the text, applies the way, then resets the helper.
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
        /// 键盘监听
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While ShowWait is set, every key is swallowed.
            if (_vm?.PaymentModel?.ShowWait == true)
            {
                e.Handled = true;
                return;
            }

            // While loading, keys are left unhandled and are not fed to the scan helper.
            if (_vm?.PaymentModel?.ShowLoadingVis == true)
            {
                return;
            }

            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Left and Right page the payment-way list and skip scan analysis.
            if (key == Key.Left || key == Key.Right)
            {
                paywaybg.Pagination_PreviewKeyUp(null, e);
                return;
            }
            // May synchronously call ScanSuccess.
            _codesHelper.AnalysisKey(key);
            if (key == Key.Escape)
            {
                // Escape is marked handled so it stops here.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// 加载快捷按键
        /// </summary>
        private void AddKeyAction()
        {
            // Registered on each load. The lambdas read _vm when the key fires, not when they are
            // registered.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_Close, () =>
            {
                //退出详情
                _vm?.CloseCommand.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_Close, () =>
            {
                //退出详情
                _vm?.CloseCommand.Execute();
            });

            // EditPay enters edit mode and EditComplete leaves it, both through the same
            // EditCommand, each guarded by the current IsEdit value.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_EditPay, () =>
            {
                if (!_vm.PaymentModel.IsEdit)
                {
                    _vm?.EditCommand?.Execute();
                    return;
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_EditComplete, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    _vm?.EditCommand?.Execute();
                    return;
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_DelPay, () =>
            {
                _vm?.DeleteCommand?.Execute(_vm.PaymentModel.SelectPayListItem);
            });
            // Up and Down act only in edit mode with a non-empty payment list. hotOperate tells
            // UpDownItemCmd which direction to move.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_Up, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    if (_vm.PaymentModel.PayList?.Count > 0)
                    {
                        _vm.hotOperate = "up"; 
                        _vm.UpDownItemCmd.Execute();
                    }
                    return;
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PaymentView_Down, () =>
            {
                if (_vm.PaymentModel.IsEdit)
                {
                    if (_vm.PaymentModel.PayList?.Count > 0)
                    {
                        _vm.hotOperate = "down";
                        _vm.UpDownItemCmd.Execute();
                    }
                    return;
                }
            });
        }
        #region 本地方法
        /// <summary>
        /// The order is: bind the view model, load its view and data, focus the box, set the labels
        /// for return or sale mode, then register shortcuts.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is PaymentViewModel context)
            {
                _vm = context;
                context.LoadView(this);
                // The text box height is matched to the stack panel.
                txt.Height = stack.ActualHeight;
                context.SubVipPay();
                context.LoadData(true, true);
                txt.Focus();
                txt.SelectAll();
                if (GlobalClass.IsReturnType)
                {
                    waitpaytxt.Text = Controls.Properties.Lang.label_should_return;
                    paidpaytxt.Text = Controls.Properties.Lang.label_returned;
                }
                else
                {
                    waitpaytxt.Text = Controls.Properties.Lang.label_receivable;
                    paidpaytxt.Text = Controls.Properties.Lang.label_paid;
                }
                AddKeyAction();
                // An initial "0" or empty amount is stored as "", so restoring it clears the box.
                if (!string.IsNullOrEmpty(txt.Text) && txt.Text != "0")
                {
                    _tempTxt = txt.Text;
                }
                else
                {
                    _tempTxt = "";
                }

                _vm?.VipFullMobilePay();

                //扫码模式变更
                if (_vm is not null)
                {
                    // A scanType of "1" means immediate mode. Any other value enables delayed scan
                    // handling.
                    _vm.IsScanDelay = ConfigHelper.ReadValue("scanType") != "1";
                }
            }
        }
        /// <summary>
        /// Unsubscribes the view model's events and hides the VIP loading indicator when the view
        /// leaves.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                _vm.UnSubscribeEvent();
                _vm.PaymentModel.ShowVipPayLoadVis = false;
            }
        }

        /// <summary>
        /// Sends "1" for a scan and "0" for manual entry to PayCommand. It then reselects the box
        /// text and records it as the accepted text.
        /// </summary>
        private void PayConfirm(bool isScan)
        {
            if (this.DataContext is PaymentViewModel context)
            {
                context.logger.Info($"接收按键:{string.Join(",", _codesHelper.GetResult())},当前文本" + txt.Text);
                context.logger.Info($"按键间隔:{string.Join(",", _codesHelper.GetDurations())},是否扫码{isScan}");
                var scanStr = isScan ? "1" : "0";
                context.PayCommand.Execute(scanStr);
                txt.Focus();
                txt.SelectAll();
                _tempTxt = txt.Text;
                _codesHelper.Reset();
            }
        }

        /// <summary>
        /// Clicking a payment-way item selects the way bound to the clicked element's DataContext.
        /// </summary>
        private void bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_vm is not null)
            {
                if (e.Source is FrameworkElement fe)
                {
                    _vm?.logger?.Info("测试2:");
                    _vm.selectPayWay(fe.DataContext);
                    txt.Focus();
                    txt.SelectAll();
                }
            }
        }

        /// <summary>
        /// Without RegexStr every text is accepted. With it, text that does not match leaves
        /// _tempTxt unchanged.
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
        /// Checks input before it reaches the box. Strict scan mode lets everything through.
        /// Otherwise the would-be text must match RegexStr. For example, with "12" fully selected,
        /// typing "5" tests "5" rather than "125".
        /// </summary>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (_codesHelper.IsScanStrictMode())
            {
                return;
            }

            var sourceText = txt.Text;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                sourceText = _codesHelper.ConvertShiftCode(txt.Text);
            }

            var eventText = e.Text;
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                eventText = _codesHelper.ConvertShiftCode(e.Text);
            }

            // Fully selected text is about to be replaced, so it is dropped from the check.
            if (txt.SelectedText.Length == txt.Text.Length)
            {
                sourceText = "";
            }

            var regexStr = _vm?.PaymentModel?.RegexStr;
            if (string.IsNullOrEmpty(regexStr))
            {
                return;
            }

            if (!Regex.IsMatch(sourceText + eventText, regexStr))
            {
                e.Handled = true;
            }
        }
        #endregion
        /// <summary>
        /// VIP支付方式 查询倒计时 完成
        /// </summary>
        private void LoadingSecondsCtrl_SecondsCompelete(object sender, EventArgs e)
        {
            if (_vm is not null)
            {
                _vm.PaymentModel.ShowVipPayLoadVis = false;
            }
        }
    }
}
