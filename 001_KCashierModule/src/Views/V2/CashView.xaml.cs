/*
 * Code-behind for the cashier screen that turns keyboard input into barcode or text entry, a goods
 * search, or a quick-key command. Key events from OnPreviewKeyDown, OnPreviewKeyUp and the
 * keycontrol go to a ScanCodesHelper, which is given ScanSuccess as its callback. ScanSuccess then
 * routes by mode: the keyboard query panel (PreKeyControlScanSuccess, then Input or Query), the
 * query text box (EnterOperator), or a quick key (InvokeQuickKey, either directly or after
 * QuickKeyInvokeDelay). loadAction registers with QuickKeyManager the action for each quick-key
 * ID, and most of these forward to commands or workbench dialogs on the CashViewModel. The view
 * model is taken from DataContext in Self_Loaded, so the key and click handlers depend on that
 * having run. The remaining handlers cover mouse and drag input: horizontal tab scrolling, leaving
 * pre-query or AI edit modes on outside clicks, and the draggable takeout and member fast-pay
 * balls, where a short drag counts as a click.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.V2;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Extensions;
using K.Core.Tools;
using Microsoft.Expression.Interactivity.Layout;

namespace K.CashierModule.Views.V2
{
    /// <summary>
    /// CashView.xaml 的交互逻辑
    /// </summary>
    public partial class CashView : System.Windows.Controls.UserControl, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Set once, when the control is built. The settle quick key compares it with the current
        /// time and sends "1" when less than 200 ms have passed, otherwise "0".
        /// </summary>
        private DateTime txtFirstQueryTime = DateTime.Now;

        /// <summary>
        /// Assigned in Self_Loaded only when DataContext is a CashViewModel. Many handlers
        /// dereference it without a null check, so they expect Loaded to have run with that
        /// DataContext.
        /// </summary>
        private CashViewModel vm;

        /// <summary>
        /// Collects key presses and their timings. It decides whether a key run looks like scanner
        /// input and reports finished input through ScanSuccess.
        /// </summary>
        readonly ScanCodesHelper _codeHelper;

        /// <summary>
        /// _syncLock guards _lastQuickKeyDateTime. Together they drop quick-key invocations that
        /// arrive less than 50 ms after the previous attempt.
        /// </summary>
        private readonly object _syncLock = new object();
        private DateTime _lastQuickKeyDateTime = DateTime.MinValue;

        /// <summary>
        /// Maps the shifted digit-row symbols back to their digits; ConvertStrToNum uses it when
        /// Shift is held at submit time.
        /// </summary>
        private Dictionary<string, string> strToNumDic;

        /// <summary>
        /// Time the fast-pay ball's drag began. VipFastPay_DragFinished compares it with dragTime
        /// to tell a click from a drag.
        /// </summary>
        private DateTime VipFastPayClickTime;

        private bool _keyActionsAttached;

        public CashView()
        {
            InitializeComponent();
            // The helper calls ScanSuccess with a key once it has classified input, so ScanSuccess
            // is the single place where keyboard input is routed.
            _codeHelper = new ScanCodesHelper(ScanSuccess);
            // Tapped buttons do not take the keyboard focus, so it stays on the query box and the
            // next scan's digits and Enter still reach the screen.
            PreviewGotKeyboardFocus += (s, e) => { if (e.NewFocus is ButtonBase) e.Handled = true; };
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is CashViewModel thisvm)
            {
                // If DataContext is not a CashViewModel, any earlier vm is kept, or vm stays null
                // on a first load.
                this.vm = thisvm;
            }
            // Focusing the query box first means digits typed or scanned right after loading land
            // in it.
            this.txtQuery.Focus();
            // Rebuilding the dictionary on each load replaces the old instance, so the Add calls
            // never hit duplicate keys.
            InitDic();
            // Runs on every Loaded, unlike the keycontrol subscriptions below, so the quick-key
            // actions are registered again each time the view loads.
            loadAction();
            // These handlers are added on the first Loaded event only, so a control that is loaded
            // again keeps a single subscription.
            if (_keyActionsAttached)
            {
                return;
            }
            _keyActionsAttached = true;
            keycontrol.UpAction += () =>
            {
                // "P" and "N" ask the view model for the previous and next page of the keyboard
                // pre-goods list.
                vm.Keyboard_PreGoodsListPageUpdatedCmd.Execute("P");
            };
            keycontrol.DownAction += () =>
            {
                vm.Keyboard_PreGoodsListPageUpdatedCmd.Execute("N");
            };
            keycontrol.CloseAction += () =>
            {
                vm?.ExitPreQueryMethod();
            };
            keycontrol.ClearAction += () =>
            {
                // The helper's record is cleared only when it is in strict scan mode; otherwise
                // the clear action leaves it as is.
                if (_codeHelper.IsScanStrictMode())
                {
                    vm.logger.Info("初始化扫码标志");
                    _codeHelper.Reset();
                }
            };
            keycontrol.TxtChangeAction += () =>
            {
                // Once the key query text becomes empty or whitespace while the panel is open, the
                // current tab's goods list is reloaded.
                if (vm?.DataModel?.ShowKeyQuery == true && string.IsNullOrWhiteSpace(vm.DataModel.KeyQueryStr))
                {
                    vm?.RefreshCurrentTabGoodsData_Query(true, false, "", true);
                }
            };
            // Keys the keycontrol handles itself still reach the scan helper through this hook.
            keycontrol.OnCustomKeyDownAction += key =>_codeHelper.AnalysisKey(key);
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // While the payment loading overlay is shown, key-down input is not passed to the scan
            // helper or to the base handler.
            if (vm?.DataModel.ShowPayLoadingVis == Visibility.Visible)
            {
                return;
            }

            // Alt combinations arrive as Key.System and IME-composed keys as Key.ImeProcessed, so
            // the real key is taken from SystemKey or ImeProcessedKey before any test.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : key;

            if (key == Key.LWin || key == Key.RWin || key == Key.LeftAlt || key == Key.RightAlt)
            {
                // Pressing a Windows or Alt key clears the global IsActive flag.
                GlobalClass.IsActive = false;
            }

            // Keys are given to the helper on key-down only when the keyboard query panel is
            // hidden. When it is shown, OnPreviewKeyUp gives them on key-up, so each physical key
            // is analysed once per mode.
            if (!vm.DataModel.ShowKeyQuery)
            {
                _codeHelper.AnalysisKey(key);
            }
                
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Here only SystemKey is unwrapped; IME-processed keys reach the helper as
            // Key.ImeProcessed.
            if (vm.DataModel.ShowKeyQuery)
            {
                _codeHelper.AnalysisKey(key);
            }
        }

        private void ScanSuccess(Key key)
        {
            // With the keyboard query panel open, every key goes to PreKeyControlScanSuccess and
            // none of the text-box or quick-key routing below runs.
            if (vm.DataModel.ShowKeyQuery)
            {
                PreKeyControlScanSuccess(key);
                return;
            }
            // Checked before the loading test; whether the query box holds text decides between
            // submitting it and treating Return as a quick key.
            bool isInputNull = string.IsNullOrEmpty(txtQuery.Text.Trim());
            // While the main loading overlay is visible, keys reported by the helper are ignored.
            if (vm.DataModel.ShowLoadingVis == Visibility.Visible)
            {
                return;
            }
            if (key == Key.Return && !isInputNull) //输入模式
            {
                // The received keys and their timings are logged before EnterOperator submits the
                // text and the helper is reset, which erases them.
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                // Edit mode is turned off before EnterOperator runs, so its own check at the end
                // finds it already false.
                this.vm.DataModel.IsQueryEditMode = false;
                this.EnterOperator();
                this.ClearInputTxt();
                // The reset makes the next scan start from an empty record. The text clearing from
                // ClearInputTxt is queued and runs after this handler returns.
                this._codeHelper.Reset();
                this.vm.ExistAIEditCmd.Execute(null);
               
                return;
            }
            else if (key == Key.Return && isInputNull)  //操作模式
            {
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                // Return with an empty query box is treated as the Return quick key, so it goes
                // through the 50 ms throttle and QuickKeyManager.
                this.InvokeQuickKey(key);
                return;
            }
            else
            {
                //输入模式
                if (vm.DataModel.IsQueryEditMode)
                {
                    // In edit mode only Escape (clears the box and helper) and Tab (moves focus to
                    // the view) are acted on; other keys just go on into the text box.
                    if (key == Key.Escape) //清空
                    {
                        ClearInputTxt();
                        _codeHelper.Reset();
                    }
                    else if (key == Key.Tab)
                    {
                        this.Focus();
                    }
                   
                }
                else //操作模式
                {
                    // Shift+8, Shift+= and the / key are mapped to the keypad operator keys, so
                    // both keyboards hit the same quick keys.
                    var mappingKey = GetOperateKey(key);
                    if (!vm.DataModel.IsQueryEditMode)
                    {
                        if (IsNumberKey(mappingKey))  //如果是输入模式
                        {
                            // A digit in operate mode does not submit anything. ShowInputTxt may
                            // switch to edit mode after a short delay if the keys do not look like
                            // a scan.
                            ShowInputTxt(key);
                        }
                        else
                        {
                            // The Key enum's integer value serves as the quick-key code. Keys with
                            // no entry registered for this view do nothing, except that Tab still
                            // moves focus.
                            if (!QuickKeyManager.Instance.Exists(this.GetType(), Convert.ToInt32(mappingKey)))
                            {
                                if (mappingKey == Key.Tab)
                                {
                                    this.Focus();
                                }
                                return;
                            }

                            // Immediate invocation needs a key that is not a letter or digit, no
                            // keys recorded by the helper, and no paging key or Space. Anything
                            // else waits in QuickKeyInvokeDelay, so a key that ends a fast scan is
                            // not taken for a shortcut.
                            if (!Util.IsLetterOrDigit(mappingKey) &&
                                _codeHelper.GetResult().Count == 0
                                && mappingKey != Key.Down
                                && mappingKey != Key.Next
                                &&mappingKey != Key.Prior 
                                && key!=Key.Space)
                            {
                                /**
                                     * C- 级联下跳响应时间太长
                                     * PgDown或者PgUp翻页，会往写入down 或者next ，所以需要单独处理
                                     */
                                InvokeQuickKey(mappingKey);
                            }
                            else
                            {
                                // The current helper result is passed as a snapshot; after the
                                // delay it is compared with the helper's result to see whether
                                // more keys arrived.
                                QuickKeyInvokeDelay(mappingKey, _codeHelper.GetResult());
                            }
                        }
                    }
                }
            }
        }
        private void PreKeyControlScanSuccess(Key key)
        {
            // A null query string is treated as empty. An empty string is ignored unless the key
            // is Back, which can have just emptied the box.
            var val = vm.DataModel.KeyQueryStr ?? string.Empty;
            if (val.IsNullOrEmpty() && key != Key.Back)
            {
                return;
            }
            if (key == Key.Return)
            {
                // With Shift held at Return, the helper converts shifted symbols in the query
                // string back to plain characters before it is stored.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    val = _codeHelper.ConvertShiftCode(val);
                }
                vm.DataModel.KeyQueryStr = val;
                // Strict scan mode with more than four digits is taken as a code and sent through
                // Input. For example "12345" from a scanner is input, while the same text typed by
                // hand falls through to Query.
                if (_codeHelper.IsScanStrictMode() && val.All(Char.IsDigit) && val.Length > 4)
                {
                    Input();
                    _codeHelper.Reset();
                    return;
                }
                // 经过分析Return以前的按键。可以判断出为扫码器输入信号。
                if (_codeHelper.IsScanStrictMode() && val.Length >= 13) 
                {
                    Input();
                    _codeHelper.Reset();
                    return;
                }
                // 2025-4-15增加条码较长时模糊搜索   数字长度大于等于13，走条码输入 或者为可视称
                if (val.All(Char.IsDigit) && val.Length >= 13)  
                {
                    Input();
                    _codeHelper.Reset();
                    return;
                }
                Query();
                _codeHelper.Reset();
            }
            else
            {
                // Search-as-you-type runs only when the is_input_search setting is exactly "1";
                // otherwise non-Return keys only update the string.
                if (GlobalClass.Config.is_input_search == "1")
                {
                    // Backspace always refreshes the live search. Other keys do so only when they
                    // are not function keys, the string has at least two characters, and the input
                    // is not a strict scan.
                    if (key == Key.Back)
                    {
                        Query("1");
                    }
                    else if (!Util.IsFunctionKey(key) && val.Length >= 2 && !_codeHelper.IsScanStrictMode())
                    {
                        Query("1");
                    }
                    // When backspacing empties the string, the helper is reset so the next keys
                    // start a new sequence.
                    if (val.IsNullOrEmpty()  && key == Key.Back)
                    {
                        _codeHelper.Reset();
                    }
                }
            }
        }
        private void Query(string type = "0")
        {
            // The mode string is "0" for a search started by Return and "1" for a live search as
            // the user types; the page is reset to 1 before each query.
            vm.DataModel.CurrentMode = type;
            vm.logger.Info("输入数据:" + string.Join(",", _codeHelper.GetResult()) + ",输入框数据" + vm.DataModel.KeyQueryStr);
            vm.logger.Info("输入间隔:" + string.Join(",", _codeHelper.GetDurations()));
            vm.logger.Info($"是否为扫码:{_codeHelper.IsScanStrictMode()}");
            vm.DataModel.CurrentPage_PreGoods_Keyboard = 1;
            vm.ExecutePreGoodsKeyboardQuery();
        }
        private void Input()
        {
            vm.logger.Info("输入数据:" + string.Join(",", _codeHelper.GetResult()) + ",输入框数据"+ vm.DataModel.KeyQueryStr);
            vm.logger.Info("输入间隔:" + string.Join(",", _codeHelper.GetDurations()));
            vm.logger.Info($"是否为扫码:{_codeHelper.IsScanStrictMode()}");
            // The second field says whether the helper saw strict scan input ("1") or not ("0").
            // The third field is always "1". For example, a scanned "6901234567892" becomes
            // "6901234567892#`1#`1".
            string isContinue = _codeHelper.IsScanStrictMode() ? "1" : "0";
            //2024.7.18新增：如果有称超联动且是反向收货模式则不需要弹框，直接判定为1
            var iscontinue = "1";
            vm.DataModel.CurrentMode = "0";
            vm?.InputCmd.Execute(vm.DataModel.KeyQueryStr + "#`" + isContinue + "#`" + iscontinue);
            // Focus goes back to the keycontrol so the next scan or keystroke reaches the keyboard
            // query panel.
            keycontrol.FocusEx();
        }

        private void EnterOperator()
        {
            if (this.vm == null)
            {
                return;
            }
            // Settings and more-operations panels are closed before submitting, so they do not
            // stay open over the result of the input.
            if (this.vm.DataModel.IsShowSetting)
            {
                this.vm.DataModel.IsShowSetting = false;
            }
            if (this.vm.DataModel.IsShowMoreOperate)
            {
                this.vm.DataModel.IsShowMoreOperate = false;
            }
            this.vm.logger.Info("当前输入框内容1：" + txtQuery.Text);
            // 转换字符
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                vm.logger.Info("开始数据转化:" + txtQuery.Text);
                this.txtQuery.Text = ConvertStrToNum();
                vm.logger.Info("结束数据转化:" + txtQuery.Text);
            }
            // Here the looser IsScan check sets the flag, not IsScanStrictMode as in Input.
            string isScanStr = _codeHelper.IsScan() ? "1" : "0";
            //2024.7.18新增：如果有称超联动且是反向收货模式则不需要弹框，直接判定为1
            var iscontinue = "1";
            // The command string has the form text#`scan#`1. For example, a typed "123" gives
            // "123#`0#`1".
            this.vm?.InputCmd.Execute(this.txtQuery.Text + "#`"+ isScanStr + "#`" + iscontinue);
            this.txtQuery.Text = "";
            this.vm.logger.Info("当前输入框内容2:" + txtQuery.Text);
            if (this.vm.DataModel.IsQueryEditMode)
            {
                this.vm.DataModel.IsQueryEditMode = false;
            }
        }

        /// <summary>
        /// 延时触发快捷键
        /// </summary>
        /// <param name="key"></param>
        private void QuickKeyInvokeDelay(Key key, List<string> scanResult)
        {
            // A separate thread sleeps so that the UI thread is never blocked. The decision itself
            // runs through Dispatcher.Invoke on the UI thread, where the scan helper is updated.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                //防止部分扫把枪输入回车与数字之间有间隔非常近导致判断错误
                Thread.Sleep(30);
                // 此处检测的时候最好使用主线程调用，因为扫码检测是主线程的
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //防止中间输入过程中命中快捷键名
                    var currentResult = _codeHelper.GetResult();
                    // The last recorded key name is compared with this key's name to check that
                    // the shortcut key is still the latest key seen.
                    var lastKey = currentResult.LastOrDefault();
                    vm.logger.Info("延迟触发接收到快捷键:" + key.ToString() + ",上次按键:" + lastKey + ",本次扫码结果:" + string.Join(",", currentResult) + "上次扫码结果:" + string.Join(",", scanResult));
                    // A paging key or Space, with nothing recorded before or after, goes straight
                    // to invocation without the "same last key" test.
                    if ((key == Key.Down || key == Key.Next || key == Key.Prior ||key==Key.Space) && lastKey == null && currentResult.Count== 0 && scanResult.Count == 0)
                    {

                        //不做任何判断走导演快捷键
                    }
                    else
                    {
                        // If another key arrived during the 30 ms, either the last key differs or
                        // the count of recorded keys changed. The shortcut is then dropped,
                        // because it was part of a longer input.
                        if (lastKey != key.ToString() || currentResult.Count != scanResult.Count)
                        {
                            return;
                        }
                    }
                    // If, after the delay, the helper judges the recorded keys to be a scan, the
                    // key is not treated as a shortcut.
                    if (this._codeHelper.IsScan())
                    {
                        return;
                    }
                    // Key logs are written only when more than one key was recorded; a lone
                    // shortcut key is not logged here.
                    if (this._codeHelper.GetResult().Count > 1)
                    {
                        vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                        vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                    }
                    this.InvokeQuickKey(key);
                }));
            });
            thread.Start();
        }

        private void InvokeQuickKey(Key key)
        {
            //防止快捷键按住不停的
            lock (_syncLock)
            {
                // Only the milliseconds component of the interval is logged, so a gap of 2.3 s is
                // shown as 300.
                TimeSpan ts = DateTime.Now - _lastQuickKeyDateTime;
                vm.logger.Info($"快捷键执行间隔{ts.Milliseconds}");
                // The timestamp is updated even when the call is dropped. A key held down with
                // auto-repeat every 30 ms therefore keeps being dropped after its first run,
                // because each repeat is under 50 ms from the last attempt.
                if (ts < TimeSpan.FromMilliseconds(50))
                {
                    _lastQuickKeyDateTime = DateTime.Now;
                    return;
                }
                _lastQuickKeyDateTime = DateTime.Now;
                // When QuickKeyManager reports that it ran an action, AI edit mode is exited and
                // the more-operations panel is closed.
                if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
                {
                    // 退出AI识别编辑模式
                    this.vm.ExistAIEditCmd.Execute(null);
                    vm.DataModel.IsShowMoreOperate = false;
                }
                // The box and the helper are cleared whether or not an action ran, so stray keys
                // do not carry over into the next input.
                ClearInputTxt();
                _codeHelper.Reset();
            }
        }
        private void ShowInputTxt(Key key)
        {
            // Digits that are already recognised as a scan never open the text box.
            if (_codeHelper.IsScan())
            {
                return;
            }

            TaskExHelper.Run(
                () =>
                {
                    this.vm.logger.Info("开始延迟显示文本框,当前键值输入:" + key.ToString());
                    // The 100 ms wait runs on a worker thread. The check after it runs on the UI
                    // thread, because the helper and the view model are updated there.
                    Thread.Sleep(100);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Edit mode is shown only if the helper still does not call the input a
                        // scan and still holds keys. A fast scanner burst is usually classified
                        // within 100 ms, so it does not open the box.
                        if (_codeHelper.IsScan() == false && _codeHelper.GetResult().Any())
                        {
                            this.vm.DataModel.IsQueryEditMode = true;
                            this.vm.logger.Info("显示文本框,当前键值输入:" + key.ToString());
                        }
                    }));
                }, null);
        }
        private void ClearInputTxt()
        {
            // BeginInvoke queues the reset, so it runs after the current key handler returns. Code
            // that reads txtQuery.Text later in the same handler still sees the old text.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.vm.DataModel.IsQueryEditMode = false;
                this.txtQuery.Text = "";
            }));
        }

        /// <summary>
        /// 判断是否为数字键
        /// </summary>
        /// <param name="curKey"></param>
        /// <returns></returns>
        private bool IsNumberKey(Key curKey)
        {
            bool result = false;
            var iKey = (int)curKey;
            // These are the WPF Key values for D0 to D9 and NumPad0 to NumPad9, so both the digit
            // row and the keypad count.
            if ((iKey >= 34 && iKey <= 43) || (iKey >= 74 && iKey <= 83)) //当输入为数字和小写键盘的时候
            {
                result = true;
            }
            return result;
        }
        private Key GetOperateKey(Key key)
        {
            Key val = key;
            switch (val)
            {
                // Shift+8 on the main keyboard types "*", so it maps to the keypad Multiply key.
                // Without Shift it stays D8 and counts as a digit.
                case Key.D8:
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        return Key.Multiply;
                    }
                    break;
                // Shift with the = key types "+", so it maps to Add. Without Shift the key is
                // returned unchanged.
                case Key.OemPlus:
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        return Key.Add;
                    }
                    break;
                // The / key maps to Divide whether or not Shift is held.
                case Key.Oem2:
                    return Key.Divide;
            }
            return key;
        }
        private string ConvertStrToNum()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (!string.IsNullOrEmpty(txtQuery.Text))
            {
                string strValue = txtQuery.Text;
                for (int i = 0; i < strValue.Length; i++)
                {
                    string currentVal = strValue[i].ToString();
                    // Only a leading '#' is kept. Any later '#' becomes "3", so "#@!#" becomes
                    // "#213".
                    if (i == 0 && currentVal == "#")
                    {
                        stringBuilder.Append(currentVal);
                        continue;
                    }
                    // Characters with no entry, such as letters or existing digits, are copied
                    // unchanged.
                    var newVal = this.strToNumDic.ContainsKey(currentVal) ? this.strToNumDic[currentVal] : currentVal;
                    stringBuilder.Append(newVal);
                }
            }
            return stringBuilder.ToString();
        }
        private void InitDic()
        {
            // Each symbol maps to the digit that shares its key on a US-layout digit row, from "!"
            // for 1 through ")" for 0.
            strToNumDic = new Dictionary<string, string>();
            strToNumDic.Add("!", "1");
            strToNumDic.Add("@", "2");
            strToNumDic.Add("#", "3");
            strToNumDic.Add("$", "4");
            strToNumDic.Add("%", "5");
            strToNumDic.Add("^", "6");
            strToNumDic.Add("&", "7");
            strToNumDic.Add("*", "8");
            strToNumDic.Add("(", "9");
            strToNumDic.Add(")", "0");
        }

        private void loadAction()
        {
            #region 退出系统
            // Precedence order: in return or pre-pack mode the view closes with "return".
            // Otherwise an open settings menu exits, an open more-operations panel closes, and if
            // nothing is open the settings menu opens.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Close, () =>
            {
                if (vm.DataModel.IsReturnType || GlobalClass.IsPrePackType)
                {
                    this.vm.CloseCmd.Execute("return");
                    return;
                }
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("exit");
                    return;
                }
                if (vm.DataModel.IsShowMoreOperate)
                {
                    this.vm.ClosePopMoreCmd.Execute();
                    return;
                }
                this.vm.SettingCmd.Execute();
            });
            #endregion

            #region 结算
            // Settle closes open menus first. Text in the query box while in edit mode is
            // submitted as input; otherwise the key starts payment.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Ok, () =>
            {
                #region MyRegion
                //切换界面的话隐藏菜单
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.DataModel.IsShowSetting = false;
                }
                if (vm.DataModel.IsShowMoreOperate)
                {
                    vm.DataModel.IsShowMoreOperate = false;
                }
                if (!string.IsNullOrEmpty(this.txtQuery.Text?.Trim()) && this.vm.DataModel.IsQueryEditMode)
                {
                    this.vm.logger.Info("当前输入框内容：" + txtQuery.Text);
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        this.vm.logger.Info("开始数据转化:" + txtQuery.Text);
                        this.txtQuery.Text = ConvertStrToNum();
                        this.vm.logger.Info("结束数据转化:" + txtQuery.Text);
                    }
                    // The flag is "1" only when under 200 ms have passed since txtFirstQueryTime;
                    // it is appended as "text#`flag". This string carries two fields, unlike the
                    // three-field form EnterOperator builds.
                    string str = (DateTime.Now.Subtract(this.txtFirstQueryTime).TotalMilliseconds < 200.0 ? "1" : "0");
                    string val = this.txtQuery.Text + "#`" + str;
                    this.vm?.InputCmd.Execute(val);
                    this.txtQuery.Text = "";
                }
                else
                {
                    this.vm?.PaymentCmd.Execute();
                }
                // Edit mode always ends after settle, whether the key submitted text or started
                // payment.
                if (this.vm.DataModel.IsQueryEditMode)
                {
                    this.vm.DataModel.IsQueryEditMode = false;
                }
                #endregion
            });
            #endregion

            #region 上下商品
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Up, () =>
            {
                this.vm.UpGoodsItemCmd.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Down, () =>
            {
                this.vm.DownGoodsItemCmd.Execute();
            });
            #endregion
            #region 修改密码，退出班次
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_UpdatePwd, () =>
            {
                #region MyRegion
                // The same key means change password when the settings menu is open, and opens the
                // web view when IsShowWeb is set; otherwise it does nothing.
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("modify");
                    return;
                }
                if (vm.DataModel.IsShowWeb)
                {
                    this.vm?.WebCmd.Execute();
                    return;
                }
                #endregion
            });
            #endregion
            #region 交接班
            // The shift-leave, re-login, top-minimize, setting and about keys act only while the
            // settings menu is open, each sending its own menu code.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ShiftLeave, () =>
            {
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("leave");
                }
            });
            #endregion
            #region 重新登录
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ReLogin, () =>
            {
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("signout");
                }
            });
            #endregion
            #region 最小化
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_TopMinimize, () =>
            {
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("mix");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Minimize, () =>
            {
                // Minimize acts on the application's main window at once, whatever panel is open.
                Application.Current.MainWindow.WindowState = System.Windows.WindowState.Minimized;
            });
            #endregion
            #region 设置
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Setting, () =>
            {
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("setting");
                }
            });
            #endregion
            #region 关于
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_About, () =>
            {
                if (vm.DataModel.IsShowSetting)
                {
                    this.vm.SelectMenuCmd.Execute("about");
                }
            });
            #endregion
            #region 手工单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Hand, () =>
            {
                vm?.HandOrderCmd.Execute();
            });
            #endregion
            #region 查询商品
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_QueryItem, () =>
            {
                vm?.QueryItemCmd.Execute();
               
            });
            #endregion
            #region 更多操作
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_More, () =>
            {
                vm?.MoreCmd.Execute();
            });
            #endregion
            #region 版本更新
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Upgrade, () =>
            {
                vm?.UpdateCmd.Execute();
            });
            #endregion
            #region 改数量
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_UpdateNumber, () =>
            {
                // Line edits pass the GoodsEditEnum member name as a string to the same
                // EditGoodsCmd.
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.UpdateNumber.ToString());
            });
            #endregion
            //返回删行
            #region 删行
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_DeleteItem, () =>
            {
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.DeleteItem.ToString());
            });
            #endregion
            #region 赠送
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_GiveItem, () =>
            {
                // In pre-pack mode the give, sales-man and exchange keys do nothing.
                if (GlobalClass.IsPrePackType)
                {
                    return;
                }
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.GiveItem.ToString());
            });
            #endregion
            #region 改价
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_UpdatePrice, () =>
            {
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.UpdatePrice.ToString());
            });
            #endregion
            #region 改金额
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_UpdateAmount, () =>
            {
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.UpdateAmt.ToString());
            });
            #endregion
            #region 折扣
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Discount, () =>
            {
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.Discount.ToString());
            });
            #endregion
            #region 营销员
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_SalesMan, () =>
            {
                if (GlobalClass.IsPrePackType)
                {
                    return;
                }
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.SalesMan.ToString());
            });
            #endregion
            #region 换货
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Exchange, () =>
            {
                if (GlobalClass.IsPrePackType)
                {
                    return;
                }
                this.vm.EditGoodsCmd.Execute(GoodsEditEnum.Exchange.ToString());
            });
            #endregion
            #region 挂单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderDelete, () =>
            {
                // Each workbench key opens its WorkBenchEnum entry with the same "0" argument.
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.WholeCancel, "0");
            });
            #endregion
            #region 提单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderDis, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.WholeDiscount, "0");
            });
            #endregion
            #region 整单折上折
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderDiscount, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.OrderDiscount, "0");
            });
            #endregion
            #region 退换货
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderReturn, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ReturnGoods, "0");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderReprint, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.RepeatPrint, "0");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Vip, () =>
            {
                vm?.VipQueryCmd.Execute();
            });
            #endregion
            #region 查询会员
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipQuery, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.QueryVip, "0");
            });
            #endregion
            #region 会员充值
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipRecharge, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.OpenRecharge, "0");
            });
            #endregion
            #region 交班
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_SettleDuty, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ClassShift, "0");
            });
            #endregion
            #region 日结
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_SettleDay, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.DayShift, "0");
            });
            #endregion
            #region 批次盘点
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_BatchInventory, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.OpenInventory, "0");
            });
            #endregion
            #region 银联签到
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_UnionPay, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.UnionPay, "0");
            });
            #endregion
            #region 钱箱
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_CashBox, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.OpenTherCash, "0");
            });
            #endregion
            #region 外卖
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_TakeOut, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.TakeOut, "0");
            });
            #endregion
            #region 打印
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ClosePrint, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.PrinterStatus, "0");
            });
            #endregion
            #region 去皮
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Shelling, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.Shelling, "0");
            });
            #endregion
            #region 清零
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ClearZero, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ClearZero, "0");
            });
            #endregion
            #region 订单查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderQuery, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.OrderQuery, "0");
            });
            #endregion
            #region 查看折扣
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_CheckDiscounts, () =>
            {
                vm?.ShowDiscountsCmd.Execute();
            });
            #endregion
            #region 赠送小票
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_GiftCoupon, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.GiftCoupon, "0");
            });
            #endregion
            #region 热键
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemAdd, () =>
            {
                // Hot keys look up the value configured for their own ID. The value is sent as
                // input tagged "#`2" and the action returns true. When no value is configured
                // nothing is sent and it returns false.
                string add = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemAdd);
                if (!string.IsNullOrEmpty(add))
                {
                    vm?.InputCmd.Execute(add + "#`2");
                    return true;
                }
                return false;
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemSub, () =>
            {
                string sub = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemSub);
                if (!string.IsNullOrEmpty(sub))
                {
                    vm?.InputCmd.Execute(sub + "#`2");
                    return true;
                }
                return false;
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemMultiply, () =>
            {
                string mul = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemMultiply);
                if (!string.IsNullOrEmpty(mul))
                {
                    vm?.InputCmd.Execute(mul + "#`2");
                    return true;
                }
                return false;
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemDivide, () =>
            {
                string div = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemDivide);
                if (!string.IsNullOrEmpty(div))
                {
                    vm?.InputCmd.Execute(div + "#`2");
                    return true;
                }
                return false;
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemPageUp, () =>
            {
                string pgup = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemPageUp);
                if (!string.IsNullOrEmpty(pgup))
                {
                    vm?.InputCmd.Execute(pgup + "#`2");
                    return true;
                }
                return false;
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_HotKeyItemPageDown, () =>
            {
                string pgd = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashView_HotKeyItemPageDown);
                if (!string.IsNullOrEmpty(pgd))
                {
                    vm?.InputCmd.Execute(pgd + "#`2");
                    return true;
                }
                return false;
            });
            #endregion
            #region 操作练习
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Practice, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.Practice, "0");
            });
            #endregion
            #region 会员赊销
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipCreditSettle, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.VipCreditSettleMethod, "0");
            });
            #endregion
            #region 会员积分余额
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipIntegralBalance, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.IntegralDumpMethod, "0");
            });
            #endregion
            #region 付款记账
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_PayIn, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.PayIn, "0");
            });
            #endregion
            #region 会员注册
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipRegister, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.VipRegister, "0");
            });
            #endregion
            #region 门店查找
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Store, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.StorePay, "0");
            });
            #endregion
            #region 会员开卡
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipOpenCard, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.VipOpenCard, "0");
            });
            #endregion
            #region 会员调整积分余额
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipAdjustIntegral, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.VipAdjustIntegral, "0");
            });
            #endregion
            #region 收银员配置
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_Cashs, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.Cashs, "0");
            });
            #endregion
            #region 一卡通开关
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ICCardToggle, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ChangeICards, "0");
            });
            #endregion
            #region 价签打印
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_PriceTag, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.PriceTag, "0");
            });
            #endregion
            //重称快捷键
            #region 重计重量
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ReWeight, () =>
            {
                vm?.OpenWorkbenchMethod(WorkBenchEnum.ReWeight, "0");
            });
            #endregion
            #region 订单备注
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_OrderRemark, () =>
            {
                vm?.OpenWorkbenchMethod(WorkBenchEnum.OrderRemark, "0");
            });
            #endregion
            #region 会员信息
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipModify, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ModifyVipInfo, "0");
            });
            #endregion
            #region 卡券核销
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_ChangeCard, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.ReplaceCard, "0");
            });
            #endregion
            #region 卡券退回
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_RefundCard, () =>
            {
                this.vm.OpenWorkbenchMethod(WorkBenchEnum.RefundCard, "0");
            });
            #endregion
            #region 会员快捷支付
            // Fast pay is registered only when it is enabled and a key is configured. The early
            // return in pre-pack mode skips just this registration, because it is the last block.
            if (GlobalClass.IsVipFastPay && !string.IsNullOrEmpty(GlobalClass.VipFastPayKey))
            {
                if (GlobalClass.IsPrePackType)
                {
                    return;
                }
                // The view model's fast-pay key is refreshed before the action is registered.
                vm?.UpdateVipFastPayKey();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashView_VipFastPay, () =>
                {
                    vm?.VipFastPayCmd.Execute();
                    return true;
                });
            }
            #endregion
        }

        #region Ui Events
        private void TabList_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // The ScrollViewer inside the sending ListBox is found; when there is none, or the
            // wheel delta is zero, normal handling goes on.
            var scrollViewer = (sender as System.Windows.Controls.ListBox)?.GetChildObject<ScrollViewer>();
            if (scrollViewer != null && e.Delta != 0)
            {
                //向左向右滚动  
                e.Handled = true;//把滚动事件由原来的上下滚动变成左右滚动。

                // The delta uses integer division. One notch of +120 moves the offset left by 2
                // units, and -240 moves it right by 4. Any delta smaller than 120 in magnitude
                // gives 0 and does not scroll.
                double x = scrollViewer.HorizontalOffset - e.Delta / 120 * 2;
                scrollViewer.ScrollToHorizontalOffset(x);//控制水平滚动  
            }
        }

        private void Btn_toggleAllTab_Click(object sender, RoutedEventArgs e)
        {
            // Toggling the all-tabs button always leaves pre-query mode. Only the checked state
            // also syncs the paginated tab and recalculates item heights.
            this.vm?.ExitPreQueryMethod();
            if (Btn_toggleAllTab.IsChecked.GetValueOrDefault())
            {
                vm.DataModel.PaginationCurrentItem = vm.DataModel.CurrentTabItem;
                vm?.CalculatePreGoodsItemHeight();
                return;
            }
        }

        private void QueryButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty Item is sent to the pre-goods selection command.
            this.vm?.SelectPreGoodsItemCmd.Execute(new Item());
        }

        #region 拿货提示
        DateTime ClickTime;
        /// <summary>
        /// Measured in ticks of 100 ns, so 1,500,000 ticks is 150 ms. A drag that ends sooner
        /// counts as a click.
        /// </summary>
        const int dragTime = 1500000;

        void MouseDragElementBehavior_DragBegun(object sender, System.Windows.Input.MouseEventArgs e)
        {
            e.Handled = true;
            ClickTime = DateTime.Now;
        }

        void MouseDragElementBehavior_DragFinished(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // A release after more than 150 ms is a real drag, and the ball stays where the drag
            // behavior left it.
            if ((DateTime.Now - ClickTime).Ticks < dragTime)
            {
                if (sender == null)
                {
                    return;
                }


                var takeball = sender as MouseDragElementBehavior;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The takeGrid visibility is toggled. The new ball is created with the toggled
                    // value as its border state, so each click flips between the two ball layouts.
                    var grid = this.canvas.GetChildObject<System.Windows.Controls.Grid>("takeGrid");
                    if (grid != null)
                    {
                        grid.Visibility = grid.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                        var left = takeball.X;
                        var top = takeball.Y;
                        //先清空，点击的时候直接闪烁
                        canvas.Children?.Clear();
                        var ball = CreateTakoutBall(left, top, grid.Visibility);
                        canvas.Children?.Add(ball);
                        var b = System.Windows.Interactivity.Interaction.GetBehaviors(ball).FirstOrDefault() as MouseDragElementBehavior;
                        if (b != null)
                        {
                            // The new behavior's X is set after the ball is on the canvas, so the
                            // horizontal position carries over. The vertical position goes through
                            // BallY.
                            b.X = left;
                        }
                    }
                }));
            }
        }

        private TakeoutBall CreateTakoutBall(double x, double y, Visibility vis)
        {
            var ball = new TakeoutBall();
            var b = new MouseDragElementBehavior();
            // The ball cannot be dragged outside its parent canvas. The same begin and finish
            // handlers are attached, so recreated balls keep click detection.
            b.ConstrainToParentBounds = true;
            b.DragBegun += new MouseEventHandler(MouseDragElementBehavior_DragBegun);
            b.DragFinished += new MouseEventHandler(MouseDragElementBehavior_DragFinished);
            System.Windows.Interactivity.Interaction.GetBehaviors(ball).Add(b);
            #region 绑定取货已加工属性
            TakeoutBall takeoutBall3 = ball;
            DependencyProperty processedNumProperty = TakeoutBall.ProcessedNumProperty;
            System.Windows.Data.Binding binding1 = new System.Windows.Data.Binding();
            // Every binding uses vm.DataModel as its source, so vm must be set before a ball is
            // created.
            binding1.Source = vm.DataModel;
            binding1.Path = new PropertyPath("ProcessedCount");
            binding1.Mode = BindingMode.OneWay;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            takeoutBall3.SetBinding(processedNumProperty, binding1);
            #endregion
            #region 绑定取货待取属性
            TakeoutBall takeoutBall4 = ball;
            DependencyProperty PickupNumProperty = TakeoutBall.PickupNumProperty;
            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding();
            binding2.Source = vm.DataModel;
            binding2.Path = new PropertyPath("PickupCount");
            binding2.Mode = BindingMode.OneWay; 
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            takeoutBall4.SetBinding(PickupNumProperty, binding2);
            #endregion
            #region 绑定是否正在叫号中
            TakeoutBall takeoutBall5 = ball;
            DependencyProperty isPrintingProperty = TakeoutBall.IsPrintingProperty;
            System.Windows.Data.Binding binding3 = new System.Windows.Data.Binding();
            binding3.Source = vm.DataModel;
            binding3.Path = new PropertyPath("IsPrint");
            // This binding is two-way, so the ball can write a new printing state back to IsPrint.
            binding3.Mode = BindingMode.TwoWay;
            binding3.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            takeoutBall5.SetBinding(isPrintingProperty, binding3);
            #endregion
            #region 绑定叫号状态
            TakeoutBall takeoutBall2 = ball;
            DependencyProperty switchStrProperty = TakeoutBall.SwitchStrProperty;
            System.Windows.Data.Binding binding5 = new System.Windows.Data.Binding();
            binding5.Source = vm.DataModel;
            binding5.Path = new PropertyPath("PrintStr");
            binding5.Mode = BindingMode.OneWay;
            binding5.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            takeoutBall2.SetBinding(switchStrProperty, binding5);
            // 打印开关同 XAML 里的外卖球，点它执行 TogleBtnCheckCmd
            ball.PrintCommand = vm.TogleBtnCheckCmd;
            #endregion
            TakeoutBall takeoutBall1 = ball;
            DependencyProperty visibilityProperty = UIElement.VisibilityProperty;
            System.Windows.Data.Binding binding4 = new System.Windows.Data.Binding();
            binding4.Source = vm.DataModel;
            // The ball's own Visibility follows TakeoutBallShow, apart from the border state set
            // from vis.
            binding4.Path = new PropertyPath("TakeoutBallShow");
            binding4.Mode = BindingMode.OneWay;
            binding4.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            takeoutBall1.SetBinding(visibilityProperty, binding4);
            ball.BorderVis = vis;
            // BorderVisTwo, TakeoutBallWillShow_new and the global flag are all derived from vis:
            // BorderVisTwo and TakeoutBallWillShow_new are its opposite, and the global flag is
            // true only when vis is Visible.
            ball.BorderVisTwo  = (vis == System.Windows.Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
            vm.DataModel.TakeoutBallWillShow = vis;
            vm.DataModel.TakeoutBallWillShow_new = (vis == System.Windows.Visibility.Visible) ?Visibility.Collapsed : Visibility.Visible;
            GlobalClass.TakeoutBallWillShow = (vis == Visibility.Visible);
            ball.BallY = y;
            ball.ClickStatused += new EventHandler<FunctionEventArgs<string>>(Ball_ClickStatused);
            return ball;
        }

        private void Ball_ClickStatused(object sender, FunctionEventArgs<string> e)
        {
            // The status string from the ball's event args goes to TakeShowCmd.
            this.vm?.TakeShowCmd.Execute(e);
        }

        #endregion
        /// <summary>
        /// 快捷菜单
        /// </summary>
        private void QuickMenuButton_Click(object sender, RoutedEventArgs e)
        {
            // The "HotMenuMore" entry anchors the more-operations popup to the clicked button
            // before showing it. Every other menu number goes to FunsMethod.
            if (sender is Button btn && btn.DataContext is QuickMenuPreviewModel preModel)
            {
                switch (preModel.No)
                {
                    case "HotMenuMore":
                        this.morePop.PlacementTarget = btn;
                        this.vm?.ShowMoreOperateMethod();
                        break;
                    default:
                        this.vm?.FunsMethod(preModel.No);
                        break;
                }
            }
        }
        #endregion

        #region 取消预点击商品
        private void this_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var itemsControl = sender as System.Windows.FrameworkElement; 
            // A press anywhere outside an AI goods item or its picture leaves AI edit mode.
            if (!GetElementFromPoint(itemsControl, e.GetPosition(itemsControl)))
            {
                this.vm.ExistAIEditCmd.Execute(null);
            }
        }

        /// <summary>
        /// 元素集合在制定点实际的元素
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool GetElementFromPoint(System.Windows.FrameworkElement itemsControl, Point point)
        {
            // The hit element can be a Run inside text, which is not a FrameworkElement. Its
            // parent is then used so that the walk up the visual tree can start.
            IInputElement element = itemsControl.InputHitTest(point);
            FrameworkElement obj = (element as FrameworkElement);
            if (obj == null)
            {
                Run run = element as Run;
                if (run != null)
                {
                    obj = run.Parent as FrameworkElement;
                }
            }
            // The walk goes up the visual tree until it reaches an element named aiItem or takepic
            // (true), the control itself or the root (false).
            while (obj != null)
            {
                if (obj == itemsControl)
                {
                    return false;
                }

                if (obj.Name == "aiItem" || obj.Name == "takepic")
                {
                    return true;
                }

                if (VisualTreeHelper.GetParent(obj) is FrameworkElement parentElement)
                {
                    obj = parentElement;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }


        /// <summary>
        /// AI罗列的商品小图标被点击到临时购物车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aiItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //点的是删除按钮就不做选择
            if ((e.OriginalSource is Border border && border.Tag?.ToString() == "tackpic") ||
                (e.OriginalSource is Path icon && icon.Tag?.ToString() == "tackpic"))
            {
                return;
            }
            var item = sender as Border;
            if (item?.DataContext!=null)
            {
                // The clicked border's data item is added through the AI pre-goods selection
                // command.
                this.vm.SelectPreAIGoodsItemCmd.Execute(item.DataContext);
            }
        }

        #endregion
        /// <summary>
        /// 会员快捷支付拖动滚动条
        /// </summary>
        private void VipFastPay_DragBegun(object sender, System.Windows.Input.MouseEventArgs e)
        {
            e.Handled = true;
            VipFastPayClickTime = DateTime.Now;
        }
        /// <summary>
        /// 会员快捷支付拖动结束滚动条
        /// </summary>
        private void VipFastPay_DragFinished(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            MouseDragElementBehavior vipFastPay = sender as MouseDragElementBehavior;
            if(vipFastPay == null)
            {
                return;
            }
            var x = 0.0;
            var y = 0.0;
            // The behavior's X and Y are the ball's position; a null sender was already rejected
            // above.
            var ball_x = vipFastPay?.X ?? 0.0;
            var ball_y = vipFastPay?.Y ?? 0.0;
            //分辨率固定情况下仍需要计算可用宽度，不能通过这个绝对值判断。

            if (this.ActualWidth != 0)
            {
                // x is the ball's distance from the right edge, less 120 scaled to screen units,
                // converted back to this control's width. With screen and control both 1920 wide
                // and ball_x 1500, x is 300. With a 960-wide control, x is 1920-1500-240 = 180,
                // then 180/1920*960 = 90.
                x = SystemParameters.PrimaryScreenWidth - ball_x - 120.0 / this.ActualWidth * SystemParameters.PrimaryScreenWidth;
                x = x / SystemParameters.PrimaryScreenWidth * this.ActualWidth;
            }
            if (this.ActualHeight != 0)
            {
                // y is computed the same way from the bottom edge. A zero actual size leaves the
                // value at 0, and 0 is still written.
                y = SystemParameters.PrimaryScreenHeight - ball_y - 120.0 / this.ActualHeight * SystemParameters.PrimaryScreenHeight;
                y = y / SystemParameters.PrimaryScreenHeight * this.ActualHeight;
            }

            vm.logger.Info($"会员快捷支付悬浮球位置计算值，x:{x}, y:{y}, ball：{ball_x}-{ball_y}, PrimaryScreenWidth:{SystemParameters.PrimaryScreenWidth}, @this.ActualWidth:{this.ActualWidth}, PrimaryScreenHeight:{SystemParameters.PrimaryScreenHeight}, @this.ActualHeight:{this.ActualHeight}");

            if (!double.IsNaN(x))
            {
                // The position is saved after every drag, including the short ones that also count
                // as a click below.
                ConfigHelper.WriteValue("VipFastpayX", x.ToString());
            }
            if (!double.IsNaN(y))
            {
                ConfigHelper.WriteValue("VipFastpayY", y.ToString());
            }
            // A release within 150 ms of the drag start counts as a click and starts member fast
            // pay.
            if ((DateTime.Now - VipFastPayClickTime).Ticks < dragTime)
            {
                vm?.VipFastPayCmd.Execute();
            }
        }

        private object GetElementFromPoint(ListBox itemsControl, Point point)
        {
            // The walk goes up from the hit element until an element maps to a list item, or the
            // ListBox itself is reached.
            for (UIElement r = itemsControl.InputHitTest(point) as UIElement; r != null; r = (UIElement)VisualTreeHelper.GetParent(r))
            {
                if (r == itemsControl)
                {
                    return null;
                }

                // ItemFromContainer returns DependencyProperty.UnsetValue for elements that are
                // not item containers, so the first real container gives the clicked data item.
                object resultnull = itemsControl.ItemContainerGenerator.ItemFromContainer(r);
                if (!resultnull.Equals(DependencyProperty.UnsetValue))
                {
                    return resultnull;
                }
            }
            return null;
        }

        private void clickBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on this border clears the query box and leaves pre-query mode.
            this.ClearInputTxt();
            this.vm?.ExitPreQueryMethod();
        }

        private void goodsListbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBox itemsControl = sender as ListBox;
            // A click on empty list space, not on an item, leaves pre-query mode; a click on an
            // item keeps it.
            if (GetElementFromPoint(itemsControl, e.GetPosition(itemsControl)) == null)
            {
                this.vm?.ExitPreQueryMethod();
            }
            // Any click in the list ends text edit mode and clears the box.
            if (this.vm.DataModel.IsQueryEditMode)
            {
                ClearInputTxt();
            }
        }
    }
}
