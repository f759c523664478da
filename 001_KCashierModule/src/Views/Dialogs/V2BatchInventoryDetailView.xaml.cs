/*
 * Turns keyboard and barcode-scanner input in a batch inventory detail dialog into searches, item
 * entries or registered quick-key actions on its view model. Key events reach the ScanCodesHelper
 * from OnPreviewKeyDown, OnPreviewKeyUp or the key control, and the helper calls back into
 * ScanSuccess. From there, input takes one of two paths. When ShowKeyQuery is set it goes through
 * PreKeyControlScanSuccess to Query or Input. Otherwise it goes to the text box (EnterOperator,
 * ShowInputTxt) or to quick keys, which loadAction registers with QuickKeyManager and
 * InvokeQuickKey runs. The view model is taken from DataContext on load, and most methods use it
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Tools;
using K.Core.Extensions;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Tools;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using System.Text;
using K.CashierModule.Helpers;

namespace K.CashierModule.Views.Dialogs
{
    public partial class V2BatchInventoryDetailView : UserControl
    {
        private DateTime txtFirstQueryTime = DateTime.Now;
        /// <summary>
        /// Maps shifted digit-row symbols back to digits; InitDic fills it and ConvertStrToNum
        /// reads it.
        /// </summary>
        private Dictionary<string, string> strToNumDic;
        /// <summary>
        /// Time of the last quick-key attempt, read and written only inside the _syncLock block of
        /// InvokeQuickKey; starting at MinValue means the first key is never treated as a repeat.
        /// </summary>
        private DateTime _lastQuickKeyDateTime = DateTime.MinValue;
        private readonly object _syncLock = new object();
        /// <summary>
        /// Collects keystrokes and their timings and calls ScanSuccess for each analysed key; the
        /// other methods ask it whether input looked like a scan and reset it once input has been
        /// consumed.
        /// </summary>
        private readonly ScanCodesHelper _codeHelper;
        /// <summary>
        /// Set from DataContext in Self_Loaded; if DataContext is another type, the previous value
        /// is kept.
        /// </summary>
        private V2BatchInventoryDetailViewModel vm;
        private bool _handlersAttached;
        public V2BatchInventoryDetailView()
        {
            InitializeComponent();
            // Passing ScanSuccess as the callback brings every key the helper analyses back into
            // this view.
            _codeHelper = new ScanCodesHelper(ScanSuccess);
        }
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            // Taking focus lets the preview key handlers below receive keys as soon as the view
            // appears.
            Focus();
            if (this.DataContext is V2BatchInventoryDetailViewModel dataModel)
            {
                vm = dataModel;
            }
            // The symbol dictionary and quick-key actions are rebuilt on every load, unlike the
            // key control handlers after the flag check.
            InitDic();
            loadAction();
            if (_handlersAttached)
            {
                return;
            }
            _handlersAttached = true;
            // These handlers are added only on the first load, so loading the view again does not
            // add them a second time.
            keycontrol.UpAction += () =>
            {
                // "P" here and "N" in the down action page the on-screen keyboard results, using
                // the same letters as the Up and Down quick keys.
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
                // The collected keys are only reset in strict scan mode; otherwise Clear leaves
                // the helper as it is.
                if (_codeHelper.IsScanStrictMode())
                {
                    vm.logger.Info("初始化扫码标志");
                    //清理已扫描的结果
                    _codeHelper.Reset();
                }
            };

            keycontrol.TxtChangeAction += () =>
            {
                // Once the keyboard query is showing and its text has been emptied, the current
                // tab's goods list is refreshed with the query flag set.
                if (vm?.DataModel?.ShowKeyQuery == true && string.IsNullOrWhiteSpace(vm.DataModel.KeyQueryStr))
                {
                    vm?.RefreshCurrentTabGoodsData_Query(true, false, "", _queryStr: true);
                }
            };

            keycontrol.OnCustomKeyDownAction += (Key key) =>
            {
                // Keys from the on-screen key control go into the same helper as physical keys, so
                // both end up in ScanSuccess.
                _codeHelper.AnalysisKey(key);
            };
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations report Key.System and IME input reports ImeProcessed, so the real
            // key is unwrapped before it is analysed.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : key;
            // Pressing a Windows or Alt key clears the global IsActive flag.
            if (key is Key.LWin or Key.RWin or Key.LeftAlt or Key.RightAlt)
            {
                GlobalClass.IsActive = false;
            }
            // Key-down is analysed only while the keyboard query is hidden, and key-up only while
            // it is shown, so each key reaches the helper once.
            if (!vm.DataModel.ShowKeyQuery)
            {
                _codeHelper.AnalysisKey(key);
            }
            base.OnPreviewKeyDown(e);
        }
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : key;
            if (vm.DataModel.ShowKeyQuery)
            {
                _codeHelper.AnalysisKey(key);
            }
        }

        private void ScanSuccess(Key key)
        {
            // 显示键盘时，以键盘输入为主
            if (vm.DataModel.ShowKeyQuery)
            {
                PreKeyControlScanSuccess(key);
                return;
            }

            // 非全键模式
            bool querynonull = txtQuery.Text.Trim().IsNullOrEmpty();
            // Keys are dropped while the loading overlay is visible.
            if (vm.DataModel.ShowLoadingVis == Visibility.Visible)
            {
                return;
            }
            // Enter with text submits the box content and resets the collected keys.
            if (key == Key.Return && !querynonull)
            {
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                vm.DataModel.IsQueryEditMode = false;
                EnterOperator();
                //清理已扫描的结果
                ClearInputTxt();
                _codeHelper.Reset();
                return;
            }
            else if (key == Key.Return && querynonull)
            {
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                InvokeQuickKey(key);
                return;
            }
            else if (vm.DataModel.IsQueryEditMode)
            {
                if (key == Key.Escape)
                {
                    ClearInputTxt();
                    //清理已扫描的结果
                    _codeHelper.Reset();
                }
                else if (key == Key.Tab)
                {
                    Focus();
                }
                //如果已经在编辑数量，应该不执行操作快捷键
                return;
            }
            // Shifted keys are mapped to operator keys before they are looked up as quick keys.
            Key newKey = GetOperateKey(key);
            // Digits open the edit box after a delay instead of running a quick key; the original
            // key is passed on.
            if (!vm.DataModel.IsQueryEditMode && IsNumberKey(newKey))/*数字键*/
            {
                ShowInputTxt(key);
                return;
            }
            else
            {
                // Keys with no registered action are ignored, except that Tab refocuses the view.
                if (!QuickKeyManager.Instance.Exists(GetType(), Convert.ToInt32(newKey)))
                {
                    if (newKey == Key.Tab)
                    {
                        Focus();
                    }
                    return;
                }
                // A non-letter, non-digit key that arrives with nothing collected runs at once,
                // unless it is a paging key or Space; other keys go through the delay so that a
                // scan still in progress can suppress them.
                if (!newKey.IsLetterOrDigit() && _codeHelper.GetResult().Count == 0 && newKey != Key.Down
                                               && newKey != Key.Next && newKey != Key.Prior && key != Key.Space)
                {
                    InvokeQuickKey(newKey);
                    return;
                }
            }
            //延迟执行操作快捷键
            QuickKeyInvokeDelay(newKey, _codeHelper.GetResult());
        }
        /// <summary>
        /// Example: "#@!" becomes "#21", because only a leading '#' is kept; a later '#' becomes
        /// "3", and characters not in the dictionary pass through unchanged.
        /// </summary>
        private string ConvertStrToNum()
        {
            StringBuilder strbder = new StringBuilder();
            if (!string.IsNullOrEmpty(txtQuery.Text))
            {
                string orginStr = txtQuery.Text;
                for (int i = 0; i < orginStr.Length; i++)
                {
                    string key = orginStr[i].ToString();
                    if (i == 0 && key == "#")
                    {
                        strbder.Append(key);
                        continue;
                    }
                    string chgkey = strToNumDic.ContainsKey(key) ? strToNumDic[key] : key;
                    strbder.Append(chgkey);
                }
            }
            return strbder.ToString();
        }
        /// <summary>
        /// 快捷操作延迟执行方法
        /// </summary>
        /// <param name="key"></param>
        private void QuickKeyInvokeDelay(Key key, List<string> scanResult)
        {
            Thread th = new Thread(() =>
            {
                Thread.Sleep(30);
                Dispatcher.Invoke(() =>
                {
                    var lastResult = _codeHelper.GetResult();
                    var lastKey = lastResult.LastOrDefault();
                    vm.logger.Info($"延迟触发接收到快捷键:{key},上次按键:{lastKey},本次扫码结果:" + string.Join(",", lastResult) +
                                   $"上次扫码结果:" + string.Join(",", scanResult));
                    // Down, Next and Prior run when nothing was collected either before or after
                    // the wait; any other case needs the last collected entry to equal this key's
                    // name and the count to equal scanResult's count.
                    if (key is not (Key.Down or Key.Next or Key.Prior) || lastKey != null || lastResult.Count != 0 || scanResult.Count != 0)
                    {
                        if (lastKey != key.ToString() || lastResult.Count != scanResult.Count)
                            return;
                    }

                    // If the helper now classifies the input as a scan, the keystroke belonged to
                    // a barcode and is not run as a shortcut.
                    if (_codeHelper.IsScan())
                    {
                        //如果是扫码的，则不再执行键盘按键
                        return;
                    }

                    if (_codeHelper.GetResult().Count > 1)
                    {
                        vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                        vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                    }
                    InvokeQuickKey(key);
                });
            });
            th.Start();
        }

        /// <summary>
        /// 触发快捷键操作
        /// </summary>
        /// <param name="key"></param>
        private void InvokeQuickKey(Key key)
        {
            lock (_syncLock)
            {
                TimeSpan timestamp = DateTime.Now - _lastQuickKeyDateTime;
                vm.logger.Info($"快捷键执行间隔{timestamp.Milliseconds}");
                if (timestamp < TimeSpan.FromMilliseconds(50))
                {
                    _lastQuickKeyDateTime = DateTime.Now;
                    return;
                }
                _lastQuickKeyDateTime = DateTime.Now;
                //快捷操作执行,无指定业务类型
                if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
                {
                    vm.DataModel.IsShowMoreOperate = false;
                }
                // The input box and collected keys are cleared whether or not an action ran.
                ClearInputTxt();
                _codeHelper.Reset();
            }
        }

        /// <summary>
        /// 数据输入方法
        /// </summary>
        private void EnterOperator()
        {
            if (vm == null) return;
            if (vm.DataModel.IsShowSetting)
            {
                vm.DataModel.IsShowSetting = false;
            }
            if (vm.DataModel.IsShowMoreOperate)
            {
                vm.DataModel.IsShowMoreOperate = false;
            }
            vm.logger.Info("当前输入框内容1：" + txtQuery.Text);
            // 区分大写，如果是大写，进行转化
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                vm.logger.Info("开始数据转化:" + txtQuery.Text);
                txtQuery.Text = ConvertStrToNum();
                vm.logger.Info("结束数据转化:" + txtQuery.Text);
            }
            var isScan = _codeHelper.IsScan() ? "1" : "0";
            vm?.InputCmd.Execute(txtQuery.Text + "#`" + isScan);
            txtQuery.Text = "";
            vm.logger.Info("当前输入框内容2:" + txtQuery.Text);
            if (vm.DataModel.IsQueryEditMode)
            {
                vm.DataModel.IsQueryEditMode = false;
            }
        }

        /// <summary>
        /// 检索
        /// </summary>
        /// <param name="key"></param>
        private void PreKeyControlScanSuccess(Key key)
        {
            string queryStr = vm.DataModel.KeyQueryStr;
            // An empty query is ignored unless the key is Backspace; this also keeps Enter from
            // submitting an empty string.
            if (queryStr.IsNullOrEmpty() && key != Key.Back)
            {
                return;
            }
            if (key == Key.Return)
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    queryStr = _codeHelper.ConvertShiftCode(queryStr);
                }
                vm.DataModel.KeyQueryStr = queryStr;
                //激光模式下：扫码超过4个输入的直接当作键盘输入的条码输入
                if (_codeHelper.IsScanStrictMode() && queryStr.All(char.IsDigit) && queryStr.Length > 4)
                {
                    Input();
                    _codeHelper.Reset();
                }
                else
                {
                    if (queryStr.All(char.IsDigit) && queryStr.Length >= 13)
                    {
                        Input();
                        _codeHelper.Reset();
                    }
                    else
                    {
                        Query();
                        _codeHelper.Reset();
                    }
                }
            }
            else
            {
                // With live search configured, Backspace always re-queries in mode "1", and other
                // keys re-query once there are 2 or more characters and the input is not a strict
                // scan.
                if (GlobalClass.Config.is_input_search == "1")
                {
                    if (key == Key.Back)
                    {
                        Query("1");
                    }
                    // 2字符并且是键盘输入
                    else if (!key.IsFunctionKey() && queryStr.Length >= 2 && !_codeHelper.IsScanStrictMode())
                    {
                        Query("1");
                    }
                    // Backspacing the query to empty resets the helper so the next input starts
                    // fresh.
                    if (queryStr.IsNullOrEmpty() && key == Key.Back)
                    {
                        // 清空重启
                        _codeHelper.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void Query(string type = "0")
        {
            //扫码则进行扫码逻辑
            // 1 搜索逻辑进行扫码、键盘输入转化为字符串拼接
            vm.DataModel.CurrentMode = type;
            vm.logger.Info("输入数据:" + string.Join(",", _codeHelper.GetResult()) + ",输入框数据" + vm.DataModel.KeyQueryStr);
            vm.logger.Info("输入间隔:" + string.Join(",", _codeHelper.GetDurations()));
            vm.logger.Info($"是否为扫码:{_codeHelper.IsScanStrictMode()}");
            vm.DataModel.CurrentPage_PreGoods_Keyboard = 1;
            vm.ExecutePreGoodsKeyboardQuery();     // 2 执行检索
        }

        /// <summary>
        /// 输入
        /// </summary>
        private void Input()
        {
            vm.logger.Info("输入数据:" + string.Join(",", _codeHelper.GetResult()) + ",输入框数据" + vm.DataModel.KeyQueryStr);
            vm.logger.Info("输入间隔:" + string.Join(",", _codeHelper.GetDurations()));
            vm.logger.Info($"是否为扫码:{_codeHelper.IsScanStrictMode()}");
            var isscan = _codeHelper.IsScanStrictMode() ? "1" : "0";
            vm.DataModel.CurrentMode = "0";
            vm?.InputCmd.Execute(vm.DataModel.KeyQueryStr + "#`" + isscan);

            keycontrol.FocusEx();
            vm.DataModel.KeyQueryStr = null;
        }
        private void InitDic()
        {
            // A new dictionary is created on each load, so the Add calls never hit duplicate keys.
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

        /// <summary>
        /// 获得操作键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private Key GetOperateKey(Key key)
        {
            switch (key)
            {
                case Key.D8:
                    {
                        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                        {
                            return Key.Multiply;
                        }
                        break;
                    }
                case Key.OemPlus:
                    {
                        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                        {
                            return Key.Add;
                        }
                        break;
                    }
                case Key.Oem2:
                    {
                        return Key.Divide;
                    }
                default:
                    break;
            }
            return key;
        }

        private bool IsNumberKey(Key curKey)
        {
            bool isNumber = false;
            int keyValue = (int)curKey;
            // The result is true when the key's integer value lies in either inclusive range, for
            // example 34 or 83, but not 44.
            if (keyValue >= 34 && keyValue <= 43 || keyValue >= 74 && keyValue <= 83)
            {
                isNumber = true;
            }
            return isNumber;
        }

        /// <summary>
        /// 显示输入文本框 
        /// </summary>
        /// <param name="key"></param>
        private void ShowInputTxt(Key key)
        {

            // After 100 ms, the box opens only if the input still doesn't look like a scan and
            // keys were collected, so a fast scanner burst never opens it.
            if (_codeHelper.IsScan()) return;

            //先显示编辑框
            TaskExHelper.Run(() =>
            {
                vm.logger.Info("开始延迟显示文本框,当前键值输入:" + key);
                Thread.Sleep(100);
                Dispatcher.Invoke(() =>
                {
                    if (!_codeHelper.IsScan() && _codeHelper.GetResult().Any())
                    {
                        vm.DataModel.IsQueryEditMode = true;
                        vm.logger.Info("显示文本框,当前键值输入:" + key);
                    }
                });
            });
        }
        /// <summary>
        /// 清空输入文本框 
        /// </summary>
        private void ClearInputTxt()
        {
            // Turning off edit mode and emptying the text box together returns the view to
            // quick-key handling.
            vm.DataModel.IsQueryEditMode = false;
            txtQuery.Text = "";
        }

        private void loadAction()
        {
            // The actions are stored under QuickKeyDefined identifiers; InvokeQuickKey runs them
            // through Exec with this view's type.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_Close, () =>
            {
                //编辑状态关闭编辑状态
                if (vm.DataModel.IsQueryEditMode)
                {
                    ClearInputTxt();
                    return;
                }
                vm?.CloseCmd.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_Sure, () =>
            {
                // Sure does nothing unless the query item is shown and no loading is in progress.
                if (!vm.ShowQueryItem || vm.DataModel.ShowLoadingVis == Visibility.Visible)
                {
                    return;
                }
                EnterOperator();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_QueryItem, () =>
            {
                vm?.QueryItemCmd.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_UpdateNumber, () =>
            {
                // When State is "2", the number and delete edits are skipped.
                if (vm.State != "2")
                {
                    vm?.EditGoodsCmd.Execute(GoodsEditEnum.UpdateNumber.ToString());
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_DeleteItem, () =>
            {
                if (vm.State != "2")
                {
                    vm?.EditGoodsCmd.Execute(GoodsEditEnum.DeleteItem.ToString());
                }

            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_Up, () =>
            {
                vm.GoodsPageUpdatedCmd.Execute("P");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_Down, () =>
            {
                vm.GoodsPageUpdatedCmd.Execute("N");
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_OrderDelete, () =>
            {
                vm.DeleOrderCmd.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.V2BatchInventoryDetailView_Complete, () =>
            {
                vm.CompleteCmd.Execute();
            });
        }

        private void TabList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = ((ItemsControl)sender).GetChildObject<ScrollViewer>();
            if (scrollViewer != null && e.Delta != 0)
            {
                e.Handled = true;
                // Example: a Delta of 120 moves the offset 2 to the left and -240 moves it 4 to
                // the right; with integer division, a Delta under 120 in size moves nothing but is
                // still marked handled.
                var newOffset = scrollViewer.HorizontalOffset - (e.Delta / 120 * 2);
                scrollViewer.ScrollToHorizontalOffset(newOffset);
            }
        }

        private void Btn_toggleAllTab_Click(object sender, RoutedEventArgs e)
        {
            vm?.ExitPreQueryMethod();
            // When the toggle is checked, the pagination is pointed at the current tab and item
            // heights are recalculated.
            if (Btn_toggleAllTab.IsChecked == true)
            {
                vm.DataModel.PaginationCurrentItem = vm.DataModel.CurrentTabItem;
                vm?.CalculatePreGoodsItemHeight();
            }
        }

        private void clickBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ClearInputTxt();
            vm?.ExitPreQueryMethod();
        }

        private void goodsListbox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on empty space in the list, not on an item, leaves the pre-query; the edit
            // box is closed either way.
            if (GetElementFromPoint((ListBox)sender, e.GetPosition((ListBox)sender)) == null)
            {
                vm?.ExitPreQueryMethod();
            }
            if (vm.DataModel.IsQueryEditMode)
            {
                ClearInputTxt();
            }
        }

        private object GetElementFromPoint(ListBox itemsControl, Point point)
        {
            // Walks up the visual tree from the element under the point until it finds an item
            // container or reaches the list itself, which means empty space.
            var element = itemsControl.InputHitTest(point) as UIElement;

            while (element != null)
            {
                if (element == itemsControl)
                    return null;

                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);

                // ItemFromContainer gives UnsetValue for elements that are not item containers, so
                // the walk moves on to the parent.
                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item;

                element = (UIElement)VisualTreeHelper.GetParent(element);
            }

            return null;
        }

        private void QuickMenuButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                Models.QuickMenuPreviewModel quickMenuModel = btn.DataContext as Models.QuickMenuPreviewModel;
                if (quickMenuModel != null)
                {
                    // "HotMenuMore" opens the more-operations popup anchored to the clicked
                    // button; any other number is passed to FunsMethod.
                    if (quickMenuModel.No == "HotMenuMore")
                    {
                        morePop.PlacementTarget = btn;
                        vm?.ShowMoreOperateMethod();
                    }
                    else
                    {
                        vm?.FunsMethod(quickMenuModel.No);
                    }
                }
            }
        }
    }
}
