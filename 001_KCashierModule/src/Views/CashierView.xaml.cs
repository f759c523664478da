/*
 * Runs the cashier screen's keyboard and mouse front end. Key presses seen in preview are fed to a
 * ScanCodesHelper whose callback is ScanSuccess, and that method decides whether a key is part of
 * a barcode scan, manual entry in the query box, or a shortcut registered with QuickKeyManager in
 * loadAction. Scanned or typed codes end in EnterOperator, which sends a "#`"-joined payload to
 * the view model's EnterCommand. Shortcuts run through InvokeQuickKey, which serialises and
 * debounces them. The view model is assigned only in UserControl_Loaded, so handlers that
 * dereference vm without a check need the control to have loaded first.
 */
using J.Wpf.Services.Dialogs;
using Microsoft.Expression.Interactivity.Layout;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    public partial class CashierView : UserControl
    {
        /// <summary>
        /// View model taken from DataContext in UserControl_Loaded; it is null until then, and
        /// several handlers below use it without a null check.
        /// </summary>
        private CashierViewModel vm;
        /// <summary>
        /// Set by txtQuery_PreviewKeyDown when consecutive keys in the query box arrive less than
        /// 100 ms apart; the 200 ms delayed task there reads it and keeps edit mode closed when it
        /// is set.
        /// </summary>
        private bool isScaneMode = false;
        private bool isFirstLoad;
        /// <summary>
        /// Symbol-to-digit map built by InitDic and read by ConvertStrToNum; it stays null until
        /// InitDic runs during loading.
        /// </summary>
        private Dictionary<string, string> strToNumDic;
        /// <summary>
        /// Receives each analysed key from OnPreviewKeyDown through AnalysisKey and was built with
        /// ScanSuccess as its callback; IsScan, GetResult, GetDurations and Reset are how this
        /// class reads and discards the keys it has gathered.
        /// </summary>
        private readonly ScanCodesHelper _codeHelper;
        /// <summary>
        /// Cleared on every preview key down and set once Enter or a shortcut has been handled;
        /// OnPreviewKeyUp then empties the query box, so a character typed by the triggering key
        /// does not remain.
        /// </summary>
        private bool _isQuickKeyInvoke = false;
        /// <summary>
        /// Time of the latest keystroke in the query box; a gap under 100 ms to the next keystroke
        /// switches on scan mode.
        /// </summary>
        private DateTime txtQueryTime = DateTime.Now;
        /// <summary>
        /// Time of the first keystroke into an empty query box; the Ok shortcut treats input
        /// submitted within 200 ms of it as scanned and silences the announcement.
        /// </summary>
        private DateTime txtFirstQueryTime = DateTime.Now;
        private string scanFlag = "0";
        /// <summary>
        /// Taken by InvokeQuickKey, which is reached directly from key handling and through
        /// Dispatcher.Invoke from the delay threads; it guards the debounce timestamp.
        /// </summary>
        private readonly object _syncLock = new object();
        /// <summary>
        /// Starts at MinValue, so the first shortcut can never fall inside the 50 ms window.
        /// </summary>
        private DateTime _lastQuickKeyDateTime = DateTime.MinValue;

        public CashierView()
        {
            InitializeComponent();
            // Handing ScanSuccess to the helper means the decisions in ScanSuccess follow the
            // helper's analysis of each key passed in by OnPreviewKeyDown.
            _codeHelper = new ScanCodesHelper(ScanSuccess);
            // 点过的按钮不拿键盘焦点：焦点留在查询框，下一次扫码的数字和回车照样进来
            PreviewGotKeyboardFocus += (s, e) => { if (e.NewFocus is System.Windows.Controls.Primitives.ButtonBase) e.Handled = true; };
        }

        /// <summary>
        /// 防止标签修改的快捷按键。
        /// 由于标签修改文本框初始化获取焦点时会进行全选，所以随后的输入会将之删掉，
        /// 标签修改文本框改为本控件之前可以使用的预防措施。
        /// </summary>
        private void HideAndClearInputTxt()
        {
            // Edit mode is switched off at once, while the text clearing in ClearInputTxt is
            // queued on the dispatcher and runs after the current handler returns.
            HideInputTxt();
            ClearInputTxt();
        }

        private void HideInputTxt()
        {
            // Only the model flag changes here; the text in txtQuery is left as it is, which is
            // why HideAndClearInputTxt also calls ClearInputTxt.
            vm.CashierModel.IsQueryEditMode = false;
        }

        private void ShowInputTxt(Key key)
        {
            // While the helper reports a scan in progress the box stays hidden, so scanned digits
            // are not shown as manual typing.
            if (_codeHelper.IsScan())
            {
                return;
            }
            // The wait happens off the UI thread so key handling returns at once; after 100 ms the
            // check is repeated on the UI thread, giving a fast key sequence time to be recognised
            // as a scan.
            TaskExHelper.Run(() =>
            {
                vm.logger.Info("开始延迟显示文本框,当前键值输入:" + key.ToString());
                System.Threading.Thread.Sleep(100);
                Dispatcher.Invoke(() =>
                {
                    // Edit mode opens only if the keys were not classified as a scan and the
                    // helper still holds at least one key; a Reset in the meantime, for example by
                    // a shortcut, leaves the box hidden.
                    if (!_codeHelper.IsScan() && _codeHelper.GetResult().Any())
                    {
                        vm.CashierModel.IsQueryEditMode = true;
                        vm.logger.Info("显示文本框,当前键值输入:" + key.ToString());
                    }
                });
            });
        }

        private void ClearInputTxt()
        {
            // Queued with BeginInvoke so it runs after the current key processing has finished;
            // setting the flag also makes the next OnPreviewKeyUp empty the box once more.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                vm.CashierModel.IsQueryEditMode = false;
                txtQuery.Text = "";
                _isQuickKeyInvoke = true;  //不加这句会造成扫码与钱箱打开等快捷键的冲撞问题
            }));
        }

        /// <summary>
        /// Branches: Enter with text submits the query; Enter on an empty box is looked up as a
        /// shortcut like any other key; in edit mode only Escape and Tab are acted on; otherwise a
        /// digit may open the query box and any other key is checked against QuickKeyManager's
        /// table for this view type.
        /// </summary>
        private void ScanSuccess(Key key)
        {
            // Taken before the loading check so both Enter branches decide on the same snapshot;
            // text made only of spaces counts as empty.
            bool isNullOrEmpty = txtQuery.Text.Trim().IsNullOrEmpty();

            // While the loading overlay is visible, ScanSuccess does nothing with any key, Enter
            // included.
            if (vm.CashierModel.ShowLoadingVis == Visibility.Visible) return;

            // Submit path: the box is hidden first, EnterOperator sends and clears the text, the
            // helper is reset so the next scan starts with an empty key list, and AiEditEvent is
            // published.
            if (key == Key.Enter && !isNullOrEmpty)
            {
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                HideInputTxt();
                EnterOperator();
                _isQuickKeyInvoke = true;  //不加这句会造成扫码与钱箱打开等快捷键的冲撞问题
                _codeHelper.Reset();
                ExistAiEdit();
            }
            else if (key == Key.Enter & isNullOrEmpty)
            {
                vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                // The key is Enter itself, so whatever is mapped to Enter for this view runs,
                // subject to the 50 ms debounce.
                InvokeQuickKey(key); //快捷键执行      //如果文本框无值得情况,回车执行快捷按键
            }
            else if (vm.CashierModel.IsQueryEditMode)
            {
                // Escape leaves edit mode, empties the box and discards the collected keys; Tab
                // moves focus from the box to the control.
                if (key == Key.Escape)
                {
                    HideAndClearInputTxt();
                    _codeHelper.Reset();
                }
                else if (key == Key.Tab)
                {
                    Focus();
                }
            }
            else
            {
                //快捷建值转换:用于处理小数字键盘输入按键与实际数字键盘的不一致问题
                var operateKey = GetOperateKey(key);
                //输入值为数值,且为数值键盘是不会触发快捷按键
                if (!vm.CashierModel.IsQueryEditMode && IsNumberKey(operateKey))
                {
                    // Returns here whether or not ShowInputTxt later reveals the box, so a digit
                    // outside edit mode never reaches the shortcut lookup.
                    ShowInputTxt(key);
                    return;
                }

                //键盘无映射快捷键
                if (!QuickKeyManager.Instance.Exists(GetType(), Convert.ToInt32(operateKey), null))
                {
                    // Keys with no mapping are dropped; Tab still moves focus to the control
                    // before returning.
                    if (operateKey == Key.Tab)
                    {
                        Focus();
                        return;
                    }
                    return;
                }

                //扫描方式为键值对,所有值都是数字
                if (!Util.IsLetterOrDigit(operateKey) && _codeHelper.GetResult().Count == 0 && operateKey != Key.Down && operateKey != Key.Next
                    && operateKey != Key.Prior && key != Key.Space)
                {
                    // Mapped keys that Util.IsLetterOrDigit rejects run at once when the helper
                    // holds no keys, except Down, PageDown (Next), PageUp (Prior) and Space, which
                    // take the delayed path below like letters and digits.
                    InvokeQuickKey(operateKey);
                    return;
                }
                //扫描方式带单字符,处理单字符与数字重复，如删除('-')，修改条码(‘q’),合计("#")等
                QuickKeyInvokeDelay(operateKey, _codeHelper.GetResult());
            }
        }

        /// <summary>
        /// Runs the shortcut 30 ms later on the UI thread from a dedicated thread; unlike
        /// QuickKeyInvokeDelay it checks nothing about the helper before invoking.
        /// </summary>
        private void QuickKeyInvoke(Key key, List<string> scanResult)
        {

            Thread thread = new Thread(() =>
            {
                System.Threading.Thread.Sleep(30);
                Dispatcher.Invoke(() =>
                {
                    InvokeQuickKey(key);
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Defers a shortcut whose key could also belong to a scan. It receives the helper's key
        /// list from the moment the key arrived, waits 30 ms on a new thread, then on the UI thread
        /// re-reads the list and runs the shortcut only if the checks below pass and no scan is in
        /// progress.
        /// </summary>
        private void QuickKeyInvokeDelay(Key key, List<string> scanResult)
        {
            Thread thread = new Thread(() =>
            {
                System.Threading.Thread.Sleep(30);
                Dispatcher.Invoke(() =>
                {
                    List<string> newScanResult = _codeHelper.GetResult();
                    string lastDataStr = newScanResult.LastOrDefault();
                    vm.logger.Info("延迟触发接收到快捷键:" + key.ToString() + ",上次按键:" + lastDataStr + ",本次扫码结果:" + string.Join(",", newScanResult) + "上次扫码结果:" + string.Join(",", scanResult));

                    // The comparison uses the helper's last entry against this key's name and the
                    // count of the re-read list against the count of the list passed in; a
                    // mismatch in either drops the shortcut. The comparison is skipped only for
                    // Down, PageDown, PageUp and Space when there is no last entry and both lists
                    // are empty.
                    if (key != Key.Down && key != Key.Next && key != Key.Prior && key != Key.Space || lastDataStr != null
                         || newScanResult.Count != 0 || scanResult.Count != 0)
                    {
                        if (lastDataStr != key.ToString() || newScanResult.Count != scanResult.Count)
                        {
                            return;
                        }
                    }

                    //扫码动作内不触发快捷键
                    if (_codeHelper.IsScan())
                    {
                        return;
                    }
                    // When more than one key was collected, the keys and their timings are written
                    // to the log before the shortcut runs.
                    if (_codeHelper.GetResult().Count > 1)
                    {
                        vm.logger.Info("接收按键:" + string.Join(",", _codeHelper.GetResult()));
                        vm.logger.Info("按键间隔:" + string.Join(",", _codeHelper.GetDurations()));
                    }
                    InvokeQuickKey(key);
                });
            });
            thread.Start();
        }

        /// <summary>
        /// Single entry point for executing shortcuts. Under _syncLock it drops any call within 50
        /// ms of the previous one, runs the mapped action through QuickKeyManager.Exec, publishes
        /// AiEditEvent when Exec returns true, and after every call that was not dropped hides and
        /// clears the box and resets the helper.
        /// </summary>
        private void InvokeQuickKey(Key key)
        {
            //在回车输入或按下winlock键 后等待快捷键被屏蔽
            lock (_syncLock)
            {
                var currtime = DateTime.Now;
                var msecs = (currtime - _lastQuickKeyDateTime);
                vm.logger.Info($"快捷键执行间隔{msecs.Milliseconds }");
                //50毫秒间无效
                if (msecs < TimeSpan.FromMilliseconds(50))
                {
                    // A dropped call still moves the timestamp, so a steady burst keeps being
                    // dropped: calls at 0, 40 and 80 ms run only the first, since 40 and then 80 −
                    // 40 = 40 are both under 50.
                    _lastQuickKeyDateTime = DateTime.Now;
                    return;
                }
                _lastQuickKeyDateTime = DateTime.Now;
                // The lookup uses this view's type and the integer value of the Key; true means a
                // mapped action ran.
                if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null))
                {
                    ExistAiEdit();
                }
                // Also runs when Exec returns false, so a shortcut attempt that gets past the
                // debounce ends with the box hidden and the collected keys discarded.
                HideAndClearInputTxt();
                _codeHelper.Reset();
            }
        }

        /// <summary>
        /// Turns main-keyboard characters into the numeric-keypad keys that shortcuts are mapped
        /// to: Shift+8 ('*' on a US layout) becomes Multiply, Shift with the OemPlus key becomes
        /// Add, and Oem2 becomes Divide with or without Shift. Every other key passes through
        /// unchanged.
        /// </summary>
        private Key GetOperateKey(Key key)
        {
            switch (key)
            {
                case Key.D8:
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        return Key.Multiply;
                    }
                    break;
                case Key.OemPlus:
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        return Key.Add;
                    }
                    break;
                case Key.Oem2:
                    return Key.Divide;
            }
            return key;
        }

        #region 快捷按键与事件
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Any left click on the control closes the settings panel before normal handling
            // continues.
            if (vm.CashierModel.IsShowSetting)
            {
                vm.CashierModel.IsShowSetting = false;
            }
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While the payment overlay shows, keys skip the helper entirely; before loading, vm
            // is null, the comparison is false and keys are processed.
            if (vm?.CashierModel.ShowPayLoadingVis == Visibility.Visible) return;

            // Reset on each key down so OnPreviewKeyUp clears the box only when this keystroke
            // itself triggered an action.
            _isQuickKeyInvoke = false;  //防止误操作快捷键

            // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.LWin || key == Key.RWin || key == Key.LeftAlt || key == Key.RightAlt)
            {
                // A Windows or Alt key marks the application inactive in GlobalClass.
                GlobalClass.IsActive = false;
            }
            // In category query mode keys are not fed to the helper, so neither scans nor
            // shortcuts are recognised through ScanSuccess.
            if (!IsItemQueryMode())
            {
                //扫描方式为回车键,以及按键映射的处理
                _codeHelper.AnalysisKey(key);
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Outside category query mode, clears the box on key up after a shortcut or Enter,
            // removing any character the TextBox received from that keystroke.
            if (!IsItemQueryMode() && _isQuickKeyInvoke)
            {
                txtQuery.Text = "";
            }
            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// 是否是类别商品查询状态
        /// </summary>
        /// <returns></returns>
        private bool IsItemQueryMode()
        {
            // Returns false when the item panel, its view model or its model is missing.
            bool isQuery = false;
            ItemClsAndItemViewModel itemVM = itemShow?.clsAndItem?.DataContext as ItemClsAndItemViewModel;
            if (itemVM != null && itemVM.ClsAndItemModel != null)
            {
                isQuery = itemVM.ClsAndItemModel.IsQuery;
            }
            return isQuery;
        }

        /// <summary>
        /// 修改商品
        /// </summary>
        /// <param name="key"></param>
        private void ModifyItemByQuickKey(Key key)
        {
            //过滤操作快速按键的条件
            if (vm?.CashierModel?.IsHanding ?? false) { return; }
            // Opens ModifySaleItemView for the first checked cart line, the key letter naming the
            // edit (loadAction passes Q, P, A, O, Y and D). Nothing happens while IsHanding is
            // set.
            var curCheckedSaleItem = vm?.CashierModel?.SaleItemList.Where(x => x.IsCheck).FirstOrDefault(); //修改商品获取选中项
            if (curCheckedSaleItem?.SaleOperatorType == EnumSaleOperatorType.Exchange && key != Key.I && key != Key.D)
            {
                vm?.UpdateWeightSetting(EventsType.ExChangeMethod.ToString());
                return;
            }
            var jsonInfo = "";
            // D first asks the view model for exchange data; a null result stops the method before
            // any dialog.
            if (key == Key.D) //换货
            {
                var result = vm.CheckExchangeItem();
                if (result == null) { return; } //没有找到商品的情况不弹框
                jsonInfo = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(result), true);
            }
            // Without a checked line no dialog opens, even after D has built its exchange data.
            if (curCheckedSaleItem != null)
            {
                if (vm.CashierModel.IsShowSetting)
                {
                    vm.CashierModel.IsShowSetting = false;
                }

                // isAmt is "1" only for the amount edit (A) and empty for every other key.
                string isAmt = key == Key.A ? "1" : "";
                var json = JsonConvert.SerializeObject(curCheckedSaleItem);
                json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
                // Parameters travel as one query-style string, for row 3 and key P:
                // "row=3&type=p&json=…&info=&isAmt=". Both JSON strings pass through
                // ReplaceOrRestoreExceptionString first, and closing the dialog returns focus
                // through GetFocusEvent.
                vm.dialogService.ShowDialog(typeof(ModifySaleItemView).Name, new DialogParameters($"row={curCheckedSaleItem.Row}&type={key.ToString().ToLower()}&json={json}&info={jsonInfo}&isAmt={isAmt}"), dr =>
                {
                    GetFocusEvent();
                });
            }
        }

        /// <summary>
        /// Wires the control to its view model once DataContext is a CashierViewModel; if it is
        /// not, only IsAwaydDutyLogin is reset. vm is assigned first because the shortcut actions
        /// registered in loadAction and the focus callbacks read it.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is CashierViewModel model)
            {
                model.logger.Info("UserControl_Loaded开始");
                
                vm = model;
                Focusable = true;
                Focus();
                txtQuery.Focus();

                // Lets the view model return focus to the query box, or to the category quantity
                // box, through GetFocusEvent.
                vm.CashierModel.GetFocusedAction = new Action(GetFocusEvent);

                Window wn = Window.GetWindow(this);
                if (wn != null)
                {
                    // Closing the hosting window goes through Wn_Closing, which can cancel it.
                    wn.Closing += Wn_Closing;
                }
                // Order: BeginLoad, shortcut registration, symbol map, item panel hook, then
                // AfterLoad and the scale login update.
                vm?.BeginLoad();
                loadAction();
                isFirstLoad = true;

                InitDic();

                ItemClsAndItemViewModel itemVM = itemShow?.clsAndItem?.DataContext as ItemClsAndItemViewModel;
                if (itemVM != null && itemVM.ClsAndItemModel != null)
                {
                    // When the item panel fires OnPreAction, the query box regains focus on the UI
                    // thread through the application dispatcher if it had lost it.
                    itemVM.OnPreAction = new Action(() =>
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (!txtQuery.IsFocused)
                            {
                                txtQuery.Focus();
                            }
                        });
                    });
                }

                vm?.AfterLoad();
                vm?.UpdateWeightSetting(EventsType.GetScaleLogin.ToString());
                // The takeout ball sits 250 + 130 = 380 above the bottom of the primary screen,
                // which is 700 on a 1080-pixel screen.
                model.CashierModel.TakeoutBall_Y = System.Windows.SystemParameters.PrimaryScreenHeight - 250 - 130;
                // The member fast-pay ball is placed by right and bottom margins taken from the
                // saved VipFastpayX and VipFastpayY written by VipFastPay_DragFinished; a value
                // that fails either test falls back to 320 and 410.
                if (double.TryParse(model.VipFastpayX.ToString(), out _) && double.TryParse(model.VipFastpayY.ToString(), out _))
                {
                    if (!double.IsNaN(model.VipFastpayX) && !double.IsNaN(model.VipFastpayY))
                    {
                        vipfastpaygrid.Margin = new Thickness(0, 0, model.VipFastpayX, model.VipFastpayY);
                    }
                    else
                    {
                        vipfastpaygrid.Margin = new Thickness(0, 0, 320, 410);
                    }
                }
                else
                {
                    vipfastpaygrid.Margin = new Thickness(0, 0, 320, 410);
                }

                //用于处理会员商品设置标签文本框时的宽度问题
                ItemShowViewModel showVM = itemShow?.DataContext as ItemShowViewModel;
                if (showVM != null)
                {
                    // ItemShowViewModel calls SetTxtQueryProperty when its layout changes, so the
                    // query box follows the label columns.
                    showVM.OnUIChanged = new Action<bool>(SetTxtQueryProperty);
                }

                
                //实列化页面后如果存在上次值则初始化赋值
                model.RefreshCart(GlobalClass.CasherInitData);
                // At 1920×1080 the pay column is 670 wide and the takeout ball canvas sits 55 from
                // the bottom; any other resolution gets 500 and 260.
                if (AutoControl.Is1920x1080())
                {
                    columnpay.Width = new GridLength(670);
                    model.CashierModel.TakeOutBallCanvasBottom = 55;
                }
                else
                {
                    columnpay.Width = new GridLength(500);
                    model.CashierModel.TakeOutBallCanvasBottom = 260;
                }

                // Screens no larger than 1024×768 in both dimensions get weight fonts of 38 and 16
                // instead of 48 and 24.
                if (SystemParameters.PrimaryScreenWidth <= 1024 && SystemParameters.PrimaryScreenHeight <= 768)
                {
                    model.CashierModel.WeightFontSize = 38;
                    model.CashierModel.WeightTextFontSize = 16;
                }
                else
                {
                    model.CashierModel.WeightFontSize = 48;
                    model.CashierModel.WeightTextFontSize = 24;
                }

                // Member billing is initialised only when AfterLoginValid leaves IsAfterLoginValid
                // false.
                model.AfterLoginValid();
                if (!model.IsAfterLoginValid)
                {
                    model?.InitVipBilling();
                }
            }

            // Runs whether or not DataContext matched.
            GlobalClass.IsAwaydDutyLogin = false;
        }

        /// <summary>
        /// Positions the query box over the label area. The width starts at 640; when
        /// GlobalClass.HasPreItem is set and both label settings are present, the box is
        /// left-aligned with a computed margin; otherwise it is centred with a top margin of 30.
        /// The decision reads GlobalClass.HasPreItem.
        /// </summary>
        private void SetTxtQueryProperty(bool hasPreItem)
        {
            if (vm == null)
            {
                return;
            }

            vm.CashierModel.TxtQueryShowWidth = 640;
            if (GlobalClass.HasPreItem && !String.IsNullOrEmpty(GlobalClass.Config.label_column) && !String.IsNullOrEmpty(GlobalClass.Config.label_width))
            {
                // Both settings must be integers; int.Parse throws otherwise.
                int label_column = int.Parse(GlobalClass.Config.label_column);
                int labelwidth = label_column * int.Parse(GlobalClass.Config.label_width);
                // Seven or more label columns shrink the box to 545.
                if (label_column >= 7)
                {
                    vm.CashierModel.TxtQueryShowWidth = 545;
                }
                // Example: ActualWidth 1920 and 8 columns of 100 give labels of 800 and width 545,
                // so margin_left = (1920 − 800) / 2 − 272.5 − 8 = 279.5.
                double margin_left = (this.@this.ActualWidth - labelwidth) / 2 - vm.CashierModel.TxtQueryShowWidth / 2 - 8; //8为textbox的padding值
                double margin_right = 0;
                // When the labels leave too little room the box gets 5 on each side and shrinks to
                // the remainder: ActualWidth 1024 with 8 × 120 = 960 gives margin_left −248.5,
                // then width = 1024 − 960 − 10 − 15 = 39. A result of zero or less keeps the
                // earlier width.
                if (margin_left < 0)
                {
                    margin_left = 5;
                    margin_right = 5;
                    int maybeWidth = (int) (this.@this.ActualWidth - labelwidth - margin_left - margin_right - 15);  //15为textbox的width与padding的和
                    if (maybeWidth > 0)
                    {
                        vm.CashierModel.TxtQueryShowWidth = maybeWidth;
                    }
                }
                this.bdTxtQuery.HorizontalAlignment = HorizontalAlignment.Left;
                this.bdTxtQuery.Margin = new Thickness(margin_left, 30, margin_right, 0);
            }
            else
            {
                this.bdTxtQuery.HorizontalAlignment = HorizontalAlignment.Center;
                this.bdTxtQuery.Margin = new Thickness(0, 30, 0, 0);
            }
        }

        private void InitDic()
        {
            // Maps the shifted digit-row symbols of a US keyboard back to their digits, '!' to "1"
            // through ')' to "0"; a new dictionary is built on each load, so the Add calls never
            // meet an existing key.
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

        private void EnterOperator()
        {
            // Submits the query box. When Shift is held the text first goes through
            // ConvertStrToNum, turning shifted symbols back into digits.
            if (vm == null) return;
            if (vm.CashierModel.IsShowSetting)
            {
                vm.CashierModel.IsShowSetting = false;
            }
            vm.logger.Info("当前输入框内容1：" + txtQuery.Text);
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                vm.logger.Info("开始数据转化:" + txtQuery.Text);
                txtQuery.Text = ConvertStrToNum();
                vm.logger.Info("结束数据转化:" + txtQuery.Text);
            }
            string isScan = (_codeHelper.IsScan() ? "1" : "0");   //扫条码二开时,需要将扫描键值转成大写，其它情况下传0
            //是否需要播报;0:播报,1:不播报
            string isNotPlay = "1";
            // The payload joins text, scan flag and play flag with "#`": a scanned "6901234567890"
            // gives "6901234567890#`1#`1". The play flag is fixed at "1" here.
            string json = (txtQuery.Text + "#`" + isScan + "#`" + isNotPlay);
            vm?.EnterCommand.Execute(json);
            // Emptied right after Execute, so the next scan starts with an empty box.
            txtQuery.Text = "";
            vm.logger.Info("当前输入框内容2:" + txtQuery.Text);
            if (vm.CashierModel.IsQueryEditMode)
            {
                vm.CashierModel.IsQueryEditMode = false;
            }
        }

        /// <summary>
        /// Registers each shortcut's action with QuickKeyManager under its QuickKeyDefined id; the
        /// manager resolves them when ScanSuccess and InvokeQuickKey ask by this view's type and a
        /// key code. Entries built as Func&lt;bool&gt; return whether they acted, several only
        /// while the settings panel is open; Action entries return nothing.
        /// </summary>
        private void loadAction()
        {
            //关闭
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Close, new Action(() =>
            {
                //退货模式
                if (vm.CashierModel.IsReturnType || GlobalClass.IsPrePackType)
                {
                    // In return mode or pre-pack mode, Close only leaves that mode.
                    vm.ExitReturnCommand.Execute();
                    return;
                }

                // Otherwise a first Close opens the settings panel and a second picks its "退出"
                // entry; entries are matched by display text, so a missing entry passes null to
                // the command.
                if (vm.CashierModel.IsShowSetting)
                {
                    var curItem = vm.CashierModel.BottomSetting.Where(x => x.Key == "退出").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(curItem);
                }
                else
                {
                    vm.CashierModel.IsShowSetting = true;
                }
            }));
            //结算-确定
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Ok, new Action(() =>
            {
                //弹出视图消失
                if (vm.CashierModel.IsShowSetting)
                {
                    vm.CashierModel.IsShowSetting = false;
                }

                // Ok submits the query box when edit mode holds text and starts payment otherwise;
                // edit mode ends either way.
                if (!string.IsNullOrWhiteSpace(txtQuery.Text?.Trim()) && vm.CashierModel.IsQueryEditMode)
                {
                    vm.logger.Info("当前输入框内容：" + txtQuery.Text);
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        vm.logger.Info("开始数据转化:" + txtQuery.Text);
                        txtQuery.Text = ConvertStrToNum();
                        vm.logger.Info("结束数据转化:" + txtQuery.Text);
                    }

                    // Typed input is announced ("0"); text submitted within 200 ms of its first
                    // key is treated as scanned and silenced ("1"), e.g. first key at t and Ok at
                    // t + 150 ms gives "1". This payload has two parts, not the three built in
                    // EnterOperator.
                    string isNotPlay = "0";
                    //txtFirstQueryTime:用于判断是否需要播报
                    if ((DateTime.Now.Subtract(txtFirstQueryTime)).TotalMilliseconds < 200)
                    {
                        isNotPlay = "1";
                    }
                    string json = txtQuery.Text + "#`" + isNotPlay;
                    vm?.EnterCommand.Execute(json); //快捷按键确认在购物车获取焦点时与之前一样
                    txtQuery.Text = "";
                }
                else
                {
                    vm?.PaymentCommand.Execute();
                }
                if (vm.CashierModel.IsQueryEditMode)
                {
                    vm.CashierModel.IsQueryEditMode = false;
                }
            }));

           
            //修改密码
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_UpdatePwd, new Func<bool>(() =>
            {
                // Returns true only when it selected the password entry on the open panel or, with
                // the web option shown, ran WebCommand.
                if (vm.CashierModel.IsShowSetting)
                {
                    var item = vm.CashierModel.TopSetting
                                           .Where(x => x.Key == "修改密码").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(item);
                    return true;
                }
                else if (vm.CashierModel.IsShowWeb)
                {
                    vm?.WebCommand.Execute();
                    return true;
                }
                return false;
            }));
            //班中离机
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ShiftLeave, new Func<bool>(() =>
            {
                // The shift-leave, re-login and top-minimise entries below follow the same
                // pattern: act on the open panel by display text, return false when it is closed.
                if (vm.CashierModel.IsShowSetting)
                {
                    var item = vm.CashierModel.TopSetting
                                                 .Where(x => x.Key == "班中离机").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(item);
                    return true;
                }
                return false;
            }));
            //重新登录
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ReLogin, new Func<bool>(() =>
            {
                if (vm.CashierModel.IsShowSetting)
                {
                    var item = vm.CashierModel.TopSetting
                                           .Where(x => x.Key == "身份注销").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(item);
                    return true;
                }
                return false;
            }));
            //最小化
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_TopMinimize, new Func<bool>(() =>
            {
                if (vm.CashierModel.IsShowSetting)
                {
                    var item = vm.CashierModel.TopSetting
                                           .Where(x => x.Key == "最小化").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(item);
                    return true;
                }
                return false;

            }));
            //设置
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Setting, new Func<bool>(() =>
            {
                // Setting and About look in the bottom panel rather than the top one.
                if (vm.CashierModel.IsShowSetting)
                {
                    var keyValueModel = vm.CashierModel.BottomSetting.Where(x => x.Key == "设置").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(keyValueModel);
                    return true;
                }
                return false;
            }));


            //关于
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_About, new Func<bool>(() =>
            {
                if (vm.CashierModel.IsShowSetting)
                {
                    var keyValueModel = vm.CashierModel.BottomSetting.Where(x => x.Key == "关于").FirstOrDefault();
                    vm.SelectSettingCommand.Execute(keyValueModel);
                    return true;
                }
                return false;
            }));

            //挂单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Hand, new Action(() =>
            {
                vm?.HandOrderCommand.Execute();
            }));
            //类别查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_QueryItem, new Action(() =>
            {
                vm?.QueryItemCommand.Execute();
            }));
            //更多
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_More, new Action(() =>
            {
                vm?.MoreCommand.Execute();
            }));


            //升级
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Upgrade, new Action(() =>
            {
                vm?.UpdateCommand.Execute();
            }));
            //登录
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Login, new Action(() =>
            {
                if (vm.CashierModel.IsShowWeb)
                {
                    vm?.WebCommand.Execute();
                }
            }));
            //修改数量
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_UpdateNumber, new Action(() =>
            {
                // Each cart-edit shortcut passes a letter to ModifyItemByQuickKey; the lowercased
                // letter becomes the dialog's type parameter.
                ModifyItemByQuickKey(Key.Q);
            }));
            //删除商品
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_DeleteItem, new Action(DeleteCheckedItem));
            //赠品处理
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_GiveItem, new Action(() =>
            {
                //[预售单]不允许进行赠品方式
                if (GlobalClass.IsPrePackType) { return; }
                // Gift, salesman change and exchange all return early in pre-pack mode.
                vm?.GiveItemCommand.Execute();
            }));
            //修改价格
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_UpdatePrice, new Action(() =>
            {
                ModifyItemByQuickKey(Key.P);
            }));
            //修改金额
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_UpdateAmount, new Action(() =>
            {
                ModifyItemByQuickKey(Key.A);
            }));
            //商品折扣
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Discount, new Action(() =>
            {
                ModifyItemByQuickKey(Key.O);
            }));
            //更换营业员
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_SalesMan, new Action(() =>
            {
                //[预售单]不允许修改营业员
                if (GlobalClass.IsPrePackType) { return; }
                ModifyItemByQuickKey(Key.Y);
            }));
            //更换商品(换货)
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Exchange, new Action(() =>
            {
                //[预售单]不允许换货
                if (GlobalClass.IsPrePackType) { return; }
                ModifyItemByQuickKey(Key.D);
            }));
            //快捷支付
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Vip, new Action(() =>
            {
                vm?.VipCommand.Execute();
            }));
            //上一个商品
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Up, new Action(() =>
            {
                vm.UpItemCommand.Execute();
            }));
            //下一个商品
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Down, new Action(() =>
            {
                vm.DownItemCommand.Execute();
            }));
            //订单删除
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderDelete, new Action(() =>
            {
                vm.DeleOrderCommand.Execute();
            }));
            //订单优惠
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderDis, new Action(() =>
            {
                // Both order-level discounts pass "0" to their commands.
                vm.WholeAllowanceCommand.Execute("0");
            }));

            //订单折扣
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderDiscount, new Action(() =>
            {
                vm.WholeDiscountCommand.Execute("0");
            }));
            //订单退货
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderReturn, new Action(() =>
            {
                vm?.RefundMethod();
            }));
            //重新打印
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderReprint, new Action(() =>
            {
                vm?.logger?.Info("销售首页-重打印");
                vm?.ReprintMethod();
            }));
            //会员查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipQuery, new Action(() =>
            {
                vm?.logger?.Info("销售首页-会员查询");
                vm?.GrantVIPQueryMethod();
            }));
            //会员充值
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipRecharge, new Action(() =>
            {
                vm?.RechargeMethod();
            }));
            //结算
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_SettleDuty, new Action(() =>
            {
                // Shift and daily settlement share one method, told apart by "class" and "day".
                vm?.SettleDutyDailyMethod("class");
            }));

            //日结
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_SettleDay, new Action(() =>
            {
                vm?.SettleDutyDailyMethod("day");
            }));
            //盘点录入
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_BatchInventory, new Action(() =>
            {
                vm?.InventoryMethod();
            }));
            //智能助手
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_UnionPay, new Action(() =>
            {
                vm?.UnionAssistantPayMethod();
            }));
            //开钱箱
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_CashBox, new Action(() =>
            {
                vm?.logger?.Info("开钱箱设置");
                vm?.OpenCashBoxMethod();
            }));
            //提货凭证
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_TakeOut, new Action(() =>
            {
                vm?.TakeOutMethod();
            }));
           
            //开封条打印
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ClosePrint, new Action(() =>
            {
                vm?.OpenClosePrintMethod();
            }));
            //去皮
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Shelling, new Action(() =>
            {
                vm.SendTareMethod();
                vm?.logger.Info("销售首页-设置去皮");
            }));
            //清零
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ClearZero, new Action(() =>
            {
                vm.ClearZeroMethod();//清零
                vm?.logger.Info("销售首页-设置清零");
            }));
           
            //订单查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderQuery, new Action(() =>
            {
                vm?.logger?.Info("销售首页-订单查询");
                vm?.OrderQueryMethod();
            }));
            //查看优惠按钮
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_CheckDiscounts, new Action(() =>
            {
                vm?.ShowDiscountsCmd.Execute();
            }));
            //购物金
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_GiftCoupon, new Action(() =>
            {

                vm?.GiftCouponCommand.Execute();

            }));
            //热门按键
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemAdd, new Func<bool>(() =>
            {
                // The hot-key entries fetch the value stored for their own id and send it through
                // EnterCommand with the flag "#`2", the same command a scan uses; an empty value
                // returns false.
                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemAdd);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }

                return false;

            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemSub, new Func<bool>(() =>
            {

                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemSub);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }

                return false;
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemMultiply, new Func<bool>(() =>
            {

                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemMultiply);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }

                return false;
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemDivide, new Func<bool>(() =>
            {

                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemDivide);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }
                return false;

            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemPageUp, new Func<bool>(() =>
            {

                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemPageUp);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }
                return false;
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_HotKeyItemPageDown, new Func<bool>(() =>
            {
                var findvalue = QuickKeyManager.Instance.FindQuickKeyVaule(QuickKeyDefined.CashierView_HotKeyItemPageDown);
                if (!string.IsNullOrEmpty(findvalue))
                {
                    vm?.EnterCommand.Execute(findvalue + "#`2");
                    return true;
                }
                return false;
            }));
            //练习
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Practice, new Action(() =>
            {
                vm?.PracticeCommand.Execute();
            }));
           
            //会员信用结算
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipCreditSettle, new Action(() =>
            {
                vm?.VipCreditSettleCommand.Execute();
            }));
            //离线积分统计
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipIntegralBalance, new Action(() =>
            {
                vm?.IntegralDumpCmd.Execute();
            }));
            //缴款
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_PayIn, new Action(() =>
            {
                vm?.logger?.Info("销售首页-缴款");
                vm?.AccountsPayableMethod();
            }));
            //会员登记
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipRegister, new Action(() =>
            {
                vm?.AddVIPCommand.Execute();
            }));
            //储值支付
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Store, new Action(() =>
            {
                vm?.StorePayCommand.Execute();
            }));
            //最小化
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Minimize, new Action(() =>
            {
                // Minimises the application's main window directly, without the view model.
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
            }));
            //会员开卡
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipOpenCard, new Action(() =>
            {
                vm?.VipOpenCardCommand.Execute();
            }));
            //会员积分调整
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipAdjustIntegral, new Action(() =>
            {
                vm?.VipAdjustIntegralCommand.Execute();
            }));
            //授信还款
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_Cashs, new Action(() =>
            {
                vm?.CashsMethod();
            }));

            //IC卡启用与禁用,绑定或解绑
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ICCardToggle, new Action(() =>
            {
                vm?.ChangeICardsMethod();
            }));
            //标签修改
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_PriceTag, new Action(() =>
            {
                vm?.PriceTagMethod();
            }));
            //一键询价
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ReWeight, new Action(() =>
            {
                vm?.ReWeight();
            }));
            //订单备注
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_OrderRemark, new Action(() =>
            {
                vm?.OrderRemarkMethod();
            }));
          
            //会员修改
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipModify, new Action(() =>
            {
                vm?.VipModifyCommand.Execute();
            }));
            //会员换卡
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_ChangeCard, new Action(() =>
            {
                vm?.VipChangeCardCommand.Execute();
            }));
            //会员退卡
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_RefundCard, new Action(() =>
            {
                vm?.VipRefundCardCommand.Execute();
            }));

            // The fast-pay shortcut is registered only with fast pay enabled and a key configured,
            // and never in pre-pack mode; that return ends registration, which is already complete
            // by then.
            if (GlobalClass.IsVipFastPay && !String.IsNullOrEmpty(GlobalClass.VipFastPayKey))
            {
                if (GlobalClass.IsPrePackType) { return; }
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashierView_VipFastPay, new Func<bool>(() =>
                {
                    vm?.VipFastPayCommand.Execute();
                    return true;
                }));
            }
            return;
        }
        #endregion ////

        /// <summary>
        /// Restores keyboard focus after dialogs. Outside category query mode the control and then
        /// txtQuery take focus; in query mode focus goes to the first TextBoxEx named "txt" in the
        /// visual tree, if there is one.
        /// </summary>
        private void GetFocusEvent()
        {
            if (!this.IsItemQueryMode())  //不是类别模式时获取焦点
            {
                Focusable = true;
                Focus();
                txtQuery.Focus();
            }
            else    //如果是类别商品，直接发送焦点到选中的数量输入框
            {
                Focusable = true;
                Focus();
                // FindVisualChild returns null when the walk throws, hence the null check.
                var findTxtList = this.FindVisualChild<TextBoxEx>(this);
                if (findTxtList != null && findTxtList.Count > 0)
                {
                    var txtItem = findTxtList.Where(x => x.Name == "txt").FirstOrDefault();
                    txtItem?.Focus();
                }
            }
        }

        /// <summary>
        /// Runs before the hosting window closes. verify(true, true, "退出") returning false cancels
        /// closing; otherwise the data service is stopped and Environment.Exit(0) ends the whole
        /// process instead of letting the window finish closing.
        /// </summary>
        private void Wn_Closing(object sender, CancelEventArgs e)
        {
            if (!vm.verify(true, true, "退出"))
            {
                e.Cancel = true; return;
            }
            vm.dataService.UserStop();
            Environment.Exit(0);
        }

        #region ItemText输入框事件
        /// <summary>
        /// Accepts only D0–D9 (Key values 34–43) and NumPad0–NumPad9 (74–83); shifted symbols do
        /// not count as digits here.
        /// </summary>
        private bool IsNumberKey(Key curKey)
        {
            bool isNumber = false;
            int keyint = (int)curKey;
            //键盘敲击
            if ((34 <= keyint && keyint <= 43) || (74 <= keyint && keyint <= 83))
            {
                isNumber = true;
            }
            return isNumber;
        }

        /// <summary>
        /// Switches to edit mode when a digit arrives outside it, first dropping non-digit
        /// characters at the start of the box: "q12" becomes "12", and text with no digit at all is
        /// emptied.
        /// </summary>
        private void ShowQueryEdit(Key curKey)
        {
            //如果模式不是商品搜索模式且输入数字类型
            if (!vm.CashierModel.IsQueryEditMode && IsNumberKey(curKey))
            {
                string text = txtQuery.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    int deleteNum = 0;
                    for (int i = 0; i < text.Length; i++)
                    {
                        var str = text[i].ToString();
                        if (int.TryParse(str, out int n))
                        {
                            break;
                        }
                        deleteNum++;
                    }
                    txtQuery.Text = text.Remove(0, deleteNum);
                }

                vm.CashierModel.IsQueryEditMode = true;
                txtQuery.Focus();
            }
        }
        #endregion ////

        #region 输入框清空
        private void imageClear_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // Empties the box but leaves edit mode as it is.
                txtQuery.Text = "";
            }
        }
        #endregion ////

        #region 设置弹出框
        private void grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // The clicked grid's DataContext is taken as the setting entry to run, and the
                // click is marked handled.
                vm.SelectSettingCommand.Execute((sender as Grid).DataContext);
                e.Handled = true;
            }
        }
        #endregion

        #region TextBox输入框
        /// <summary>
        /// Active only when shortcuts are enabled; tells scans from typing by timing. The first key
        /// into an empty box records times and, for a digit outside edit mode, schedules a check
        /// 200 ms later; each later key within 100 ms of the previous one sets scan mode, and a
        /// slower one goes to ShowQueryEdit. Example: keys 10 ms apart set isScaneMode before the
        /// check, so edit mode stays off; a single typed "5" opens the box after 200 ms.
        /// </summary>
        private void txtQuery_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (GlobalClass.IsOpenShortKey)
            {
                if (string.IsNullOrEmpty(txtQuery.Text))
                {
                    vm.logger.Info("txt第一次按键:" + e.Key.ToString());
                    txtFirstQueryTime = DateTime.Now;
                    txtQueryTime = DateTime.Now;
                    if (IsNumberKey(e.Key) && !vm.CashierModel.IsQueryEditMode)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            TaskEx.Delay(200).Wait();
                            Dispatcher.Invoke(() =>
                            {
                                if (!(isScaneMode) && !string.IsNullOrEmpty(txtQuery.Text))
                                {
                                    vm.CashierModel.IsQueryEditMode = true;
                                    txtQuery.Focus();
                                }
                            });
                        });
                    }
                    // Reset after scheduling; the delayed task reads the flag only when it runs,
                    // so faster keys arriving meanwhile can still set it.
                    isScaneMode = false;
                }
                else
                {
                    DateTime nowT = DateTime.Now;
                    if (nowT.Subtract(txtQueryTime).TotalMilliseconds < 100)
                    {
                        isScaneMode = true;
                    }
                    else
                    {
                        ShowQueryEdit(e.Key);
                    }

                    txtQueryTime = nowT;
                }
            }
        }

        private string ConvertStrToNum()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(txtQuery.Text))
            {
                for (int i = 0; i < txtQuery.Text.Length; i++)
                {
                    var str = txtQuery.Text[i].ToString();
                    if (i == 0 && str == "#")
                    {
                        sb.Append(str);
                    }
                    else
                    {
                        var result = strToNumDic.ContainsKey(str) ? strToNumDic[str] : str;
                        sb.Append(result);
                    }
                }
            }
            return sb.ToString();
        }
        #endregion ////


        #region 悬浮框

        private DateTime ClickTime;
        /// <summary>
        /// A tick is 100 ns, so 1,500,000 ticks is 150 ms; a drag that ends sooner counts as a
        /// click.
        /// </summary>
        private const int dragTime = 1500000;
        private void MouseDragElementBehavior_DragBegun(object sender, MouseEventArgs e)
        {
            // Marking the press handled keeps it from other handlers; the start time feeds the
            // click test in DragFinished.
            e.Handled = true;
            ClickTime = DateTime.Now;
            var behaivior = sender as MouseDragElementBehavior;
            if (!double.IsNaN(behaivior.Y))
            {
                if (!double.IsNaN(behaivior.X))
                {

                }
            }
        }

        private void MouseDragElementBehavior_DragFinished(object sender, MouseEventArgs e)
        {
            // A short drag toggles the takeGrid panel and rebuilds the ball in place: the canvas
            // is emptied and CreateTakoutBall makes a new ball at the old position whose borders
            // follow the new panel visibility. Longer drags leave the ball where it was dropped.
            if (((DateTime.Now) - ClickTime).Ticks < dragTime)
            {
                if (sender == null)
                {
                    return;
                }
                var isShow = false;
                var takeball = sender as MouseDragElementBehavior;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Grid takeGrid = ControlsSearchHelper.GetChildObject<Grid>(this.canvas, "takeGrid");
                    if (takeGrid != null)
                    {
                        takeGrid.Visibility = takeGrid.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                        if (takeGrid.Visibility == Visibility.Visible)
                        {
                            isShow = true;
                        }
                        double Xpostion = takeball.X;
                        double Ypostion = takeball.Y;

                        //销毁并重新创建
                        canvas.Children?.Clear();
                        var fuzhuangball = CreateTakoutBall(Xpostion, Ypostion, takeGrid.Visibility);

                        canvas.Children?.Add(fuzhuangball);
                        //重新赋值，上次位置记录
                        var fuzhuangbehaivior = Interaction.GetBehaviors(fuzhuangball).FirstOrDefault() as MouseDragElementBehavior;
                        if (fuzhuangbehaivior != null)
                        {
                            // Only X is copied onto the new behaviour; Y is handed over as BallY
                            // inside CreateTakoutBall.
                            fuzhuangbehaivior.X = Xpostion;
                        }
                    }
                });
            }
        }


        private TakeoutBall CreateTakoutBall(double x, double y, Visibility vis)
        {
            // Builds a ball that can be dragged within its parent, bound one-way to CashierModel's
            // counts, print text and visibility, and two-way to IsPrint so its print toggle writes
            // back; it reuses the same drag handlers.
            TakeoutBall ballone = new TakeoutBall();
            MouseDragElementBehavior behaivior = new MouseDragElementBehavior
            {
                ConstrainToParentBounds = true,
            };
            behaivior.DragBegun += MouseDragElementBehavior_DragBegun;
            behaivior.DragFinished += MouseDragElementBehavior_DragFinished;
            Interaction.GetBehaviors(ballone).Add(behaivior);

            ballone.SetBinding(TakeoutBall.ProcessedNumProperty, new Binding()
            {
                Source = vm.CashierModel,
                Path = new PropertyPath("ProcessedCount"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ballone.SetBinding(TakeoutBall.PickupNumProperty, new Binding()
            {
                Source = vm.CashierModel,
                Path = new PropertyPath("PickupCount"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ballone.SetBinding(TakeoutBall.IsPrintingProperty, new Binding()
            {
                Source = vm.CashierModel,
                Path = new PropertyPath("IsPrint"),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ballone.SetBinding(TakeoutBall.SwitchStrProperty, new Binding()
            {
                Source = vm.CashierModel,
                Path = new PropertyPath("PrintStr"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ballone.SetBinding(TakeoutBall.VisibilityProperty, new Binding()
            {
                Source = vm.CashierModel,
                Path = new PropertyPath("TakeoutBallShow"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            ballone.BorderVis = vis;
            // The two borders are opposite: a visible panel shows BorderVis and hides
            // BorderVisTwo, and GlobalClass.TakeoutBallWillShow records which state applies.
            ballone.BorderVisTwo = vis == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            GlobalClass.TakeoutBallWillShow = vis == Visibility.Visible;
            ballone.BallY = y;

            ballone.ClickStatused += Ball_ClickStatused;
            ballone.PrintCommand = vm?.TogleBtnCheckCommand;

            return ballone;
        }



        private void Ball_ClickStatused(object sender, FunctionEventArgs<string> e)
        {
            // Forwards the ball's click arguments to TakeShowCommand unchanged.
            vm?.TakeShowCommand.Execute(e);
        }

        #endregion 悬浮框  


        #region 点击控件隐藏文本框
        private void bdTxtQuery_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.HideAndClearInputTxt();
        }
        #endregion ////点击控件隐藏文本框

        #region 点击控件隐藏文本框并收起键盘
        private void top_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.HideAndClearInputTxt();
            if (vm != null)
            {
                vm.eventAggregator.GetEvent<HideKeybordEvent>().Publish();
            }
        }
        #endregion ////点击控件隐藏文本框

        #region 查找某个控件
        /// <summary>
		/// 递归查找指定控件中某类型的所有元素并返回一个List列表
		/// </summary>
		/// <typeparam name="T">指定的元素类型</typeparam>
		/// <param name="obj"></param>
		/// <returns></returns>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first walk collecting every descendant of type T, including matches nested
            // inside other matches; obj itself is not included. An exception anywhere in a call
            // returns null for that call, and a null from a nested call is skipped.
            try
            {
                List<T> childList = new List<T>();
                int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        childList.Add((T)child);
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            childList.AddRange(childOfChildren);
                        }
                    }
                    else
                    {
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            childList.AddRange(childOfChildren);
                        }
                    }
                }
                return childList;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion 查找某个控件

        #region 区域内退出编辑
        private bool GetElementFromPoint(FrameworkElement itemsControl, Point point)
        {
            //外围控件
            IInputElement element = itemsControl.InputHitTest(point);
            FrameworkElement frameworkElement = element as FrameworkElement;

            if (frameworkElement == null)
            {
                // A hit on a Run inside text is not a FrameworkElement, so the walk starts from
                // its parent.
                var runIE = element as System.Windows.Documents.Run;
                if (runIE != null)
                {
                    frameworkElement = runIE.Parent as FrameworkElement;
                }
            }
            while (frameworkElement != null)
            {
                if (frameworkElement == itemsControl)
                {
                    return false;
                }

                if (frameworkElement.Name == "itemAI" || frameworkElement.Name == "takepic")
                {
                    return true;
                }
                else
                {
                    var p = VisualTreeHelper.GetParent(frameworkElement) as FrameworkElement;
                    if (p != null)
                    {
                        frameworkElement = p;
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            return false;
        }

        private void this_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks outside the AI item and photo areas end AI editing through ExistAiEdit.
            if (!GetElementFromPoint(sender as FrameworkElement, e.GetPosition(sender as FrameworkElement)))
            {
                this.ExistAiEdit();
            }
        }
        #endregion 区域内退出编辑

        #region 退出编辑

        private void ExistAiEdit()
        {
            // Publishes AiEditEvent with no payload.
            vm.eventAggregator.GetEvent<AiEditEvent>().Publish();
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion 退出编辑

        #region 会员快捷支付球

        private DateTime VipFastPayClickTime;
        private void VipFastPay_DragBegun(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            VipFastPayClickTime = DateTime.Now;
        }

        /// <summary>
        /// Saves the fast-pay ball position as right and bottom margins for the next start, then
        /// treats a press shorter than 150 ms as a click that runs VipFastPayCommand. Example:
        /// screen and control both 1920 wide and ball_x 100 give x = 1920 − 100 − 120 = 1700,
        /// scaled by 1920 / 1920 and saved as "1700".
        /// </summary>
        private void VipFastPay_DragFinished(object sender, MouseEventArgs e)
        {
            //悬浮球支付，记录悬浮球最后位置，保持下次登录的时候显示上一次的位置
            if (sender == null)
            {
                return;
            }
            MouseDragElementBehavior itemsControlBehaivior = sender as MouseDragElementBehavior;
            if (itemsControlBehaivior == null)
            {
                return;
            }
            double x = 0;
            double y = 0;
            double ball_x = itemsControlBehaivior?.X ?? 0;
            double ball_y = itemsControlBehaivior?.Y ?? 0;
            // A zero width or height leaves that value at 0, which is then written.
            if (this.@this.ActualWidth != 0)
            {
                x = (System.Windows.SystemParameters.PrimaryScreenWidth) - ball_x - 120 / this.@this.ActualWidth * System.Windows.SystemParameters.PrimaryScreenWidth;
                x = x / System.Windows.SystemParameters.PrimaryScreenWidth * this.@this.ActualWidth;
            }
            if (this.@this.ActualHeight != 0)
            {
                y = (System.Windows.SystemParameters.PrimaryScreenHeight) - ball_y - 120 / this.@this.ActualHeight * System.Windows.SystemParameters.PrimaryScreenHeight;
                y = y / System.Windows.SystemParameters.PrimaryScreenHeight * this.@this.ActualHeight;
            }
            vm.logger.Info($"会员快捷支付悬浮球位置计算值，x:{x}, y:{y}, ball：{ball_x}-{ball_y}, PrimaryScreenWidth:{System.Windows.SystemParameters.PrimaryScreenWidth}, @this.ActualWidth:{this.@this.ActualWidth}, PrimaryScreenHeight:{System.Windows.SystemParameters.PrimaryScreenHeight}, @this.ActualHeight:{this.@this.ActualHeight}");
            // NaN values are not written, so the previous setting stays and loading keeps using
            // it.
            if (!double.IsNaN(x))
            {
                ConfigHelper.WriteValue("VipFastpayX", x + "");
            }
            if (!double.IsNaN(y))
            {
                ConfigHelper.WriteValue("VipFastpayY", y + "");
            }
            if (((DateTime.Now) - VipFastPayClickTime).Ticks < dragTime)
            {
                vm?.VipFastPayCommand.Execute();
            }
        }
        #endregion 会员快捷支付球         

        private void DeleteCheckedItem()
        {
            // Deletes only when a checked line exists; DeleteItemCommand takes no argument, so the
            // view model chooses the line itself.
            SaleItem saleItem = vm?.CashierModel?.SaleItemList?.ToList().Find(c => c.IsCheck);
            if (saleItem == null) { return; }//如果没有选择商品，直接返回
            vm?.DeleteItemCommand.Execute();
        }
    }
}
