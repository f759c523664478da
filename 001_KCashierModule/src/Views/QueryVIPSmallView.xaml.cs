/*
 * Runs a compact member lookup for the cashier. The lookup has two entry boxes: txt in the plain
 * layout, and txt1 with a soft keyboard when DataModel.IsShowVipData is set. It also offers card
 * reading and a pageable result list, and all shared state lives in the DataModel of
 * QueryVIPSmallViewModel. Every key passes through OnPreviewKeyDown into CodesHelper, whose
 * callback ScanSucces either finishes a scanned code or forwards the key to QuickKeyManager, where
 * loadAction registered this view's shortcuts. QueryText prepares QueryTxt and QueryOperator
 * before the view model's EnterCommand runs the search, and Read feeds card data into that same
 * path. Results come back through OnQueryTextError into QueryTextErrorUI.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using K.CashierModule.Helpers;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Tools;

namespace K.CashierModule.Views
{
    /// <summary>
    /// QueryVIPSmallView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryVIPSmallView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded when the DataContext has the expected type; until then it
        /// is null, and several handlers below use it without a null check.
        /// </summary>
        private QueryVIPSmallViewModel vm;
        public ScanCodesHelper CodesHelper;

        public QueryVIPSmallView()
        {
            InitializeComponent();
            // Created in the constructor so OnPreviewKeyDown can use it before Loaded; ScanSucces
            // is handed to the helper as its callback.
            CodesHelper = new ScanCodesHelper(ScanSucces);
        }
        private void ScanSucces(Key key)
        {
            // A scan ended by Return is prepared with card-string cutting enabled and submitted at
            // once. The keystroke record is then reset, and the early return keeps that Return
            // away from the Enter shortcut.
            if (CodesHelper.IsScan() && key == Key.Return)
            {
                QueryText(true);
                vm?.EnterCommand.Execute();
                CodesHelper.Reset();
                return;
            }
            // Any other key is looked up by this view's type and its integer key code, which
            // reaches the handlers that loadAction registered.
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));

            //清空文本后，清空键盘记录
            if (key == Key.Back && string.IsNullOrEmpty(txt.Text))
            {
                // Once backspacing has emptied the box, the recorded keystrokes no longer match
                // its content, so they are dropped.
                CodesHelper.Reset();
                return;
            }
            if (key == Key.Return)
            {
                // A typed Return still ran its shortcut above; resetting afterwards lets the next
                // scan start from an empty record.
                CodesHelper.Reset();
            }
        }

        #region 依赖属性

        /// <summary>
        /// 只要把一个提供的DependencyProperty作为参数
        /// 使用静态方法DependencyProperty.Register就可以返回一个使用CLR属性包装的DependencyProperty
        /// </summary>
        public static DependencyProperty TxtErrProperty = DependencyProperty.Register(
            "TxtErr", typeof(string), typeof(QueryVIPSmallView),
            //DependencyProperty.Register的完本是：Register(String, Type, Type, PropertyMetadata)
            //前四个参数指定属性名称、属性类型、所有者类型和属性元数据，第五个参数(重载)用来指定属性值验证回调函数。如果是重载函数调用可以省略属性元数据
            new PropertyMetadata(TxtErrChange));

        //属性值发生变化时候触发
        public static void TxtErrChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A non-empty error selects the whole entry so the next input replaces the rejected
            // text; clearing the error leaves the selection alone.
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                if (d is QueryVIPSmallView view)
                {
                    view.txt.SelectAll();
                }
            }
        }

        public string TxtErr
        {
            //把DependencyProperty类型的属性值按CLR属性类型返回并赋值给CLR属性
            get => (string)GetValue(TxtErrProperty);
            //把CLR属性的类型值封套为DependencyProperty类型后赋值给DependencyProperty
            set => SetValue(TxtErrProperty, value);
        }

        #endregion 

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations, and F10, arrive as Key.System with the real key in SystemKey, so
            // that key is used for both the analysis and the F10 test.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Every key is recorded here before the base class or any child control handles it.
            CodesHelper.AnalysisKey(key);
            //防止F10按键激活菜单
            if (key == Key.F10)
            {
                // Marking F10 handled stops it from activating the window menu.
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is QueryVIPSmallViewModel viewModel)
            {
                vm = viewModel;

                AutoControl.Apply(grid);

                txt.Focusable = true;

                // Errors and list updates raised by the view model are turned into UI changes by
                // QueryTextErrorUI.
                viewModel.OnQueryTextError += QueryTextErrorUI;

                txt.Focus();

                //ViewModel加载数据
                viewModel.LoadData(this);

                // Query text already present after loading is prepared straight away without
                // cutting; EnterCommand is not run here.
                if (!string.IsNullOrEmpty(vm.DataModel.QueryTxt)) { QueryText(); }
                // With no preset text and the global continuous-read flag on, a card read starts
                // as soon as the view loads.
                if (string.IsNullOrEmpty(vm.DataModel.QueryTxt) && GlobalClass.IsContinueReadCard) { Read(); }
            }
            // Shortcuts are registered on every Loaded, whatever the DataContext type.
            loadAction();
        }

        private void btnread_Click(object sender, RoutedEventArgs e)
        {
            if (vm.DataModel.IsShowReadCard)
            {
                Read();
            }
        }

        //输入框字符串改变
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                // The error is cleared in three places. Clearing the card service's open error
                // keeps Read from reporting a stale failure on the next attempt.
                if (!string.IsNullOrEmpty(vm?.DataModel?.QueryTxtErr))
                {
                    vm.DataModel.QueryTxtErr = "";
                    TxtErr = "";
                    vm.cardService.OpenErrorMsg = "";
                }
                // Keeps the caret at the end so typing continues to append.
                txt.SelectionStart = txt.Text.Length;
                vm.isQueryTxtChanged = true;
            }
        }

        #region 快捷键注册

        private void loadAction()
        {
            // Only this handler and Enter check vm for null; Read, Up and Down dereference it
            // directly.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_Close, () => { if (vm != null) { vm.CloseCommand.Execute(); } });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_Read, () => { if (vm.DataModel.IsShowReadCard) { Read(); } });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_Enter, () =>
             {
                 // With more than one result: a hidden list means the query is rerun, and a
                 // visible list with IsShowEnter confirms the highlighted entry. For example, 3
                 // results, ShowList Visible and IsShowEnter true run SelectOKCommand only.
                 if (vm?.DataModel?.Vips?.Count > 1)
                 {
                     if (vm.DataModel.ShowList != Visibility.Visible)
                     {
                         QueryText();
                         vm?.EnterCommand.Execute();
                     }
                     else if (vm.DataModel.IsShowEnter)
                     {
                         vm?.SelectOKCommand.Execute();
                     }
                     TextFocus();
                 }
                 else
                 {
                     // With zero or one result, the VIP layout prepares its entry with cutting
                     // enabled before EnterCommand; the plain layout submits as it stands.
                     if (vm.DataModel.IsShowVipData)
                     {
                         QueryText(true);
                     }
                     vm?.EnterCommand.Execute();
                 }
             });
            // hotOperate must be set before UpDownVipCommand runs, since it carries the direction
            // as the string "up" or "down".
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_Up, () => { vm.hotOperate = "up"; vm.UpDownVipCommand.Execute(); TextFocus(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_Down, () => { vm.hotOperate = "down"; vm.UpDownVipCommand.Execute(); TextFocus(); });
            // Reuses the mouse handler for the keyboard switch; that handler ignores its sender
            // and event arguments, so nulls are passed.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVIPSmallView_KeyborderSwitch, () => { ImageKeyborder_MouseDown_1(null, null); });
        }

        #endregion 快捷键注册

        //提示错误
        void QueryTextErrorUI(string typeStr)
        {
            // Only "err" and "showlistdata" are acted on; any other value changes nothing.
            if (typeStr == "err")
            {
                TxtErr = vm.DataModel.QueryTxtErr;
            }
            else if (typeStr == "showlistdata")
            {
                // An empty result hides the list and shows the message only when there is text and
                // the soft keyboard is collapsed.
                if (vm.DataModel.Vips?.Count == 0)
                {
                    //有提示消息且软键盘隐藏时，显示提示消息
                    if (!string.IsNullOrEmpty(vm.DataModel.QueryVipMsg) && vm.DataModel.ShowKeyborder == Visibility.Collapsed)
                    {
                        message.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        message.Visibility = Visibility.Hidden;
                    }
                    vm.DataModel.ShowList = Visibility.Collapsed;
                }
                else
                {
                    message.Visibility = Visibility.Hidden;
                    vm.DataModel.ShowList = Visibility.Visible;
                    // Paging is offered only when there is more than one page, and every new
                    // result starts at page 1; for example, TotalPage 3 gives IsPage true.
                    vm.DataModel.IsPage = vm.DataModel.TotalPage > 1;
                    vm.DataModel.CurrentPage = 1;
                }
                // Both result branches close the soft keyboard and return focus to the active box.
                vm.DataModel.ShowKeyboard = false;
                vm.DataModel.ShowKeyborder = Visibility.Collapsed;
                TextFocus();
            }
        }

        //检索
        void QueryText(bool isCutStr = false)
        {
            // Logs the raw keystrokes, their intervals and the scan verdict together with both
            // boxes, so odd scanner input can be traced afterwards.
            vm.logger.Info("输入数据:" + string.Join(",", CodesHelper.GetResult()) + ",输入框数据：小界面" + txt.Text + ",大界面：" + txt1.Text);
            vm.logger.Info("输入间隔:" + string.Join(",", CodesHelper.GetDurations()));
            vm.logger.Info(string.Format("是否为扫码:{0}", CodesHelper.IsScan()));
            if (vm.DataModel.IsShowVipData)
            {
                // The VIP layout keeps its entry in Code, so it is copied into QueryTxt first.
                vm.DataModel.QueryTxt = vm.DataModel.Code;
            }
            // QueryText keeps the text as entered; the card-string handling below may rewrite
            // QueryTxt.
            vm.DataModel.QueryText = vm.DataModel.QueryTxt;
            if (string.IsNullOrEmpty(vm.DataModel.QueryTxt))
            {
                // An empty query always sets operator "0"; a non-empty one keeps its previous
                // operator unless a rule below changes it.
                vm.DataModel.QueryOperator = "0";
            }
            else
            {
                // Operator "3" needs the helper to report a scan and the small box to hold at
                // least two characters.
                if (CodesHelper.IsScan() && !string.IsNullOrEmpty(txt.Text) && txt.Text.Length > 1)
                {
                    vm.DataModel.QueryOperator = "3";
                }
                // Cutting applies only when the caller asked for it, the query was scanned ("3"),
                // and the card config wants the string handled; it then becomes operator "1".
                if (isCutStr && vm.DataModel.QueryOperator == "3" && K.Core.IniConfig.IniCardConfig.NeedHandleCardString())
                {
                    vm.DataModel.QueryTxt = K.Core.IniConfig.IniCardConfig.HandleCardString(vm.DataModel.QueryTxt);
                    vm.DataModel.QueryOperator = "1";
                }
                else if (K.Core.IniConfig.IniCardConfig.NeedHandleCardString_NoEnter())
                {
                    // The start/end test reads the text before HandleCardString_NoEnter rewrites
                    // it, so the order of these two steps matters.
                    if (K.Core.IniConfig.IniCardConfig.NeedStartEnd_NoEnter(vm.DataModel.QueryTxt))
                    {
                        vm.DataModel.QueryOperator = "1";
                    }
                    vm.DataModel.QueryTxt = K.Core.IniConfig.IniCardConfig.HandleCardString_NoEnter(vm.DataModel.QueryTxt);
                }
                // Only a non-empty query hides the message, collapses the soft keyboard and
                // refocuses.
                message.Visibility = Visibility.Hidden;
                vm.DataModel.ShowKeyborder = Visibility.Collapsed;
                TextFocus();
            }
        }

        //读卡
        void Read()
        {
            try
            {
                // A failure left by opening the card device is shown instead of reading and then
                // cleared, so the next press tries to read again.
                if (!string.IsNullOrEmpty(vm.cardService.OpenErrorMsg))
                {
                    vm.DataModel.QueryTxtErr = vm.cardService.OpenErrorMsg;
                    vm.cardService.OpenErrorMsg = "";
                    return;
                }

                // The result callback is marshalled onto the application dispatcher before it
                // touches DataModel or controls.
                vm.cardService.Read(t =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // A null result, or one without a "result" key, changes nothing.
                        if (t != null && t.ContainsKey("result"))
                        {
                            //赋值填充查询文本框
                            if (!vm.DataModel.IsShowVipData)
                            {
                                // The card value goes into whichever field the current layout
                                // reads from: QueryTxt for the plain layout, Code for the VIP
                                // layout.
                                vm.DataModel.QueryTxt = t["result"];
                            }
                            else
                            {
                                vm.DataModel.Code = t["result"];
                            }
                            var error = t.ContainsKey("message") ? t["message"] : "";
                            vm.DataModel.QueryOperator = K.Core.IniConfig.IniCardConfig.GetCardOperate();
                            // A card message cancels the lookup and resets the operator to "0".
                            // The VIP layout shows the message in its message area, while the
                            // plain layout shows it as the entry error.
                            if (!string.IsNullOrEmpty(error))
                            {
                                if (vm.DataModel.IsShowVipData)
                                {
                                    vm.DataModel.QueryVipMsg = error;
                                    message.Visibility = Visibility.Visible;
                                    vm.DataModel.ShowList = Visibility.Collapsed;
                                    vm.DataModel.ShowKeyborder = Visibility.Collapsed;
                                    TextFocus();
                                }
                                else
                                {
                                    vm.DataModel.QueryTxtErr = error;
                                }
                                vm.DataModel.QueryOperator = "0";
                                return;
                            }
                            //走查询并回车
                            if (!string.IsNullOrEmpty(vm.DataModel.QueryTxt))
                            {
                                // The read value is prepared without cutting, and EnterCommand
                                // runs only if preparing it left no entry error.
                                QueryText();
                                if (string.IsNullOrWhiteSpace(vm.DataModel.QueryTxtErr))
                                {
                                    vm?.EnterCommand.Execute();
                                }
                            }
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees no message from this catch.
                vm.logger?.Error("读卡方法报错：" + ex.Message);
            }
        }

        void TextFocus()
        {
            // Goes through the dispatcher so the background task in item_MouseDown can call it.
            this.Dispatcher.Invoke(() =>
            {
                // Trims and selects all in whichever box the layout shows, so the next scan or
                // keystroke replaces the old text.
                if (!vm.DataModel.IsShowVipData)
                {
                    txt.Text = txt.Text.Trim();
                    txt.Focus();
                    txt.SelectAll();
                }
                else
                {
                    txt1.Text = txt1.Text.Trim();
                    txt1.Focus();
                    txt1.SelectAll();
                }
            });
        }

        #region 软键盘输入View前台操作

        private void txt1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.DataModel.ShowKeyborder == Visibility.Collapsed)
            {
                // Typing into txt1 while the soft keyboard is collapsed opens it without clearing
                // or selecting the text.
                ControlShowOrClear("0", false, false);
            }
            message.Visibility = Visibility.Hidden;
        }

        //显示软键盘输入
        private void txt1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            vm?.KeyborderOperater(true);
        }

        //切换软键盘显示
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the keyboard: it passes true only when the keyboard is currently collapsed.
            vm?.KeyborderOperater(vm?.DataModel?.ShowKeyborder == Visibility.Collapsed);
            txt1.Focus();
            txt1.SelectAll();
        }

        //显示软键盘输入
        private void ImageKeyborder_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            vm?.KeyborderOperater(vm?.DataModel?.ShowKeyborder == Visibility.Collapsed);
            txt1.Focus();
            txt1.SelectAll();
        }

        //查询结果项鼠标左键点击选择
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((e.Source is FrameworkElement frameworkElement))
            {
                // The clicked element's DataContext is the result item that SelectCommand
                // receives.
                var item = frameworkElement.DataContext;

                //通过Vm操作联动
                vm.SelectCommand.Execute(item);
                TextFocus();
                // After a 200 ms pause on a worker thread the selection is confirmed, so a single
                // click both highlights and accepts. SelectOKCommand therefore runs off the UI
                // thread.
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(200).Wait();
                    vm.SelectOKCommand.Execute();
                    TextFocus();
                });
            }
        }

        #endregion 软键盘输入View前台操作

        //控制显示搜索框、软键盘显示与否
        private void ControlShowOrClear(string type, bool isClearTxt, bool isSelectTextALL)
        {
            // Type "0" shows the soft keyboard; any other value hides it.
            if (type == "0")
            {
                vm.DataModel.ShowKeyboard = true;
                vm.DataModel.ShowKeyborder = Visibility.Visible;
            }
            else
            {
                vm.DataModel.ShowKeyboard = false;
                vm.DataModel.ShowKeyborder = Visibility.Collapsed;
            }

            // A single result never shows the list, and several show it only for type "1". For
            // example, 3 results with type "0" leave the list collapsed.
            if (vm.DataModel.Vips?.Count > 0)
            {
                if (vm.DataModel.Vips?.Count == 1)
                {
                    vm.DataModel.ShowList = Visibility.Collapsed;
                }
                else
                {
                    vm.DataModel.ShowList = type == "1" ? Visibility.Visible : Visibility.Collapsed;
                }
                message.Visibility = Visibility.Hidden;
            }
            else
            {
                //有提示消息且软键盘隐藏时，显示提示消息
                if (!string.IsNullOrEmpty(vm.DataModel.QueryVipMsg) && vm.DataModel.ShowKeyborder == Visibility.Collapsed)
                {
                    message.Visibility = Visibility.Visible;
                }
                else
                {
                    message.Visibility = Visibility.Hidden;
                }
                vm.DataModel.ShowList = Visibility.Collapsed;
            }

            if (isClearTxt)
            {
                txt1.Text = "";
            }
            // The text is trimmed even when it is not cleared.
            txt1.Text = txt1.Text.Trim();
            txt1.Focus();
            if (isSelectTextALL)
            {
                txt1.SelectAll();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            vm.CloseCommand.Execute();
        }

        private void txt1_ClearText(object sender, RoutedEventArgs e)
        {
            // Reopens the soft keyboard and empties txt1 so input starts over.
            vm?.KeyborderOperater(true);
            txt1.Text = "";
            txt1.Focus();
            txt.SelectAll();
        }
    }
}
