/*
 * Routes keyboard, scanner and mouse input of a WPF user control into its ItemClsAndItemViewModel,
 * and sizes the control's panels from their measured layout. Every key release goes to a
 * ScanCodesHelper, which calls back ScanSuccess. ScanSuccess reads the model's QueryStr and
 * chooses a scan lookup, a text query or a registered quick-key operation. The view model is only
 * usable once UserControl_Loaded has taken it from DataContext, set its EventOperator callback,
 * wired the on-screen keyboard actions and registered the Ok and Esc quick keys. InitUI reruns on
 * load, on every render-size change and when the view model sends "updateui".
 */
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Extensions;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ItemClsAndItemView.xaml 的交互逻辑
    /// </summary>
    public partial class ItemClsAndItemView : UserControl
    {
        /// <summary>
        /// Reassigned in UserControl_Loaded whenever DataContext holds an ItemClsAndItemViewModel;
        /// every handler below reads the view model through this field.
        /// </summary>
        private ItemClsAndItemViewModel _vm;
        /// <summary>
        /// Collects key releases and reports them through GetResult, GetDurations and
        /// IsScanStrictMode; Reset clears what it gathered so the next input starts fresh.
        /// </summary>
        private readonly ScanCodesHelper _codesHelper;
        /// <summary>
        /// Set on the first load so that a later Loaded event does not subscribe the keyboard
        /// actions again, which would run each command twice.
        /// </summary>
        private bool _keyActionsWired;
        public ItemClsAndItemView()
        {
            InitializeComponent();
            _codesHelper = new ScanCodesHelper(ScanSuccess);
            // Only the value taken from DataContext at construction is held here until the control
            // loads.
            _vm = (ItemClsAndItemViewModel)this.DataContext;
        }
        /// <summary>
        /// The helper passes only the key it reports; the text to act on is always taken from the
        /// model's QueryStr.
        /// </summary>
        private void ScanSuccess(Key key)
        {
            var str = _vm.ClsAndItemModel.QueryStr ?? string.Empty;
            // With an empty query every key except Backspace is ignored, including Enter and quick
            // keys.
            if (str.IsNullOrEmpty()
                && key != Key.Back)
            {

                return;
            }
            if (key == Key.Return)
            {
                // When Shift is held with Enter, ConvertShiftCode rewrites the collected text, and
                // the result is written back to the model before any matching.
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    str = _codesHelper.ConvertShiftCode(str);
                }
                _vm.ClsAndItemModel.QueryStr = str;
                // Goes to the scan lookup when strict scan mode holds more than four digits, such
                // as "12345".
                if (_codesHelper.IsScanStrictMode() && str.All(char.IsDigit) && str.Length > 4)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                // In strict scan mode, any text of 13 or more characters is also treated as a
                // scanned code.
                if (_codesHelper.IsScanStrictMode() && str.Length >= 13)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                // Outside strict mode only all-digit text of at least 13 characters counts as a
                // code, e.g. "1234567890123"; "123456789012" falls through to a plain query.
                if (str.All(char.IsDigit) && str.Length >= 13)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                // Any other Enter runs an untyped query; each Enter branch resets the helper
                // before returning.
                Query(null);
                _codesHelper.Reset();
                return;
            }
            // Search while typing is on only when the config value is "1". Backspace always
            // re-queries, and other non-function keys re-query once two characters are present and
            // the input is not judged a scan.
            if (GlobalClass.Config.is_input_search == "1")
            {
                if (key == Key.Back)
                {
                    Query("1");
                }
                else if (!K.Controls.Tools.Util.IsFunctionKey(key) && str.Length >= 2 && !_codesHelper.IsScanStrictMode())
                {
                    Query("1");
                }

                if (str.IsNullOrEmpty() && key == Key.Back)
                {
                    _codesHelper.Reset();
                }
            }
            // Non-Enter keys are then offered to the quick-key operations registered for this view
            // type, keyed by the numeric Key value.
            Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));
        }
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System, so the real key is read from SystemKey; the
            // helper is fed on key release, not on key press.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            OnCustomerKeyDown(key);
        }
        private void OnCustomerKeyDown(Key key)
        {
            _codesHelper.AnalysisKey(key);
        }
        /// <summary>
        /// Logs the helper's keys, intervals and scan flag, then runs StartQueryCommand with type:
        /// null on Enter, "1" while typing.
        /// </summary>
        private  void Query(string type)
        {
            _vm.logger.Info("输入数据:" + string.Join(",", _codesHelper.GetResult())+",输入框数据"+_vm.ClsAndItemModel.QueryStr);
            _vm.logger.Info("输入间隔:" + string.Join(",", _codesHelper.GetDurations()));
            _vm.logger.Info($"是否为扫码:{_codesHelper.IsScanStrictMode()}");
            _vm?.StartQueryCommand.Execute(type);
        }
        /// <summary>
        /// Same logging, then the scan command with true; focus returns to keycontrol so the next
        /// scan is captured there.
        /// </summary>
        private  void Input()
        {
            _vm.logger.Info("输入数据:" + string.Join(",", _codesHelper.GetResult())+",输入框数据"+_vm.ClsAndItemModel.QueryStr);
            _vm.logger.Info("输入间隔:" + string.Join(",", _codesHelper.GetDurations()));
            _vm.logger.Info($"是否为扫码:{_codesHelper.IsScanStrictMode()}");
            _vm?.ScaneQueryCommand.Execute(true);
            keycontrol.FocusEx();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ItemClsAndItemViewModel vm)
            {
                _vm = vm;
                vm.logger.Info("ItemClsAndItemViewModel_Loaded开始");
                InitUI();
                // Assigned rather than added, so a later load replaces the callback. The view
                // model sends string commands that move focus, clear the input, rerun InitUI or
                // swap the item template.
                vm.EventOperator = (s) =>
                {

                    if (s == "query")
                    {
                        this.Focusable = true;
                        this.Focus();
                        keycontrol.FocusEx();
                    }
                    else if (s == "focuse")
                    {
                        keycontrol.FocusEx();
                    }
                    else if (s == "focuseclear")
                    {
                        keycontrol.FocusAndClear();
                    }
                    else if (s == "initkeyboard")
                    {


                    }
                    else if (s == "updateui")
                    {
                        InitUI();
                    }
                    else if (s == "datatemplate")
                    {
                        // Dispatcher.Invoke runs the swap on the control's own thread, whichever
                        // thread sends the request.
                        this.Dispatcher.Invoke(() =>
                        {
                            preitem.ItemTemplate = (DataTemplate)this.Resources[vm.ClsAndItemModel.ItemTemplate];
                        });
                    }
                };

                // Arrow, close, text-change and raw key events of keycontrol are forwarded. The
                // close action only returns while a query is showing.
                if (!_keyActionsWired)
                {
                    _keyActionsWired = true;
                    keycontrol.UpAction += () => { _vm?.ItemUpCommand.Execute(); };
                    keycontrol.DownAction += () => { _vm?.ItemDownCommand.Execute(); };
                    keycontrol.CloseAction += () => { if (_vm?.ClsAndItemModel.IsQuery ?? false) { _vm.ReturnCommand?.Execute(); } };
                    keycontrol.TxtChangeAction += () => { txt_TextChanged(null, null); };
                    keycontrol.OnCustomKeyDownAction += (p) => { OnCustomerKeyDown(p); };
                }
                LoadAction();
                vm.logger.Info("ItemClsAndItemViewModel_Loaded完成");
            }
        }

        /// <summary>
        /// The widths come from ActualWidth values, so they are only computed after clsControl has
        /// been laid out. The keyboard size is recalculated either way.
        /// </summary>
        private void InitUI()
        {
            if (_vm == null)
            {
                return;
            }
            if (clsControl.ActualWidth > 0)
            {
                // label_column must parse as an integer. A non-zero ShowAllCls counts one extra
                // column, e.g. "5" becomes 6.
                var labelcolumn = _vm.ClsAndItemModel.ShowAllCls == 0 ? int.Parse(GlobalClass.Config.label_column) : int.Parse(GlobalClass.Config.label_column) +1;
                // Free width for the class row: with a title width of 1000, a query box of 300,
                // its margins 10 and 10, a right panel of 80 and no page margins, this gives 600,
                // or 100 per class over 6 columns. A negative result falls back to clsControl's
                // width.
                var colwidth = (bdTitle.ActualWidth - bdQuery.ActualWidth) - bdQuery.Margin.Left - bdQuery.Margin.Right-dpRight.ActualWidth-bdPageCls.Margin.Left-bdPageCls.Margin.Right;
                _vm.ActualWidth = bdTitle.ActualWidth  ;
                if (colwidth < 0)
                {
                    colwidth = clsControl.ActualWidth;
                }
                _vm.ClsAndItemModel.SingleClsWidth = (float)colwidth  / labelcolumn;
                // The end tabs share endTabPanel over label_column plus two slots, e.g. 700 / (5 +
                // 2) = 100.
                _vm.ClsAndItemModel.EndTabItemWidth = endTabPanel.ActualWidth / (int.Parse(GlobalClass.Config.label_column) + 2);

                foreach (var cls in _vm.SinglePageItemClsList)
                {
                    cls.With = _vm.ClsAndItemModel.SingleClsWidth;
                }
                if (int.TryParse(GlobalClass.Config.label_column, out var colint))
                {
                    // With three columns the picture area is the title width less 40 at a 4:3
                    // ratio, e.g. 840 gives 800 by 600.
                    if (colint == 3)
                    {
                        _vm.ClsAndItemModel.TakePicWidth = bdTitle.ActualWidth-40;
                        _vm.ClsAndItemModel.TakePicHeight = _vm.ClsAndItemModel.TakePicWidth / 4 * 3;
                        Btn_Cancel.Width = 250;
                        Btn_Save.Width = 250;

                    }
                    else
                    {
                        // Otherwise the height is the list grid height less 263, e.g. 863 gives
                        // 600 high and 800 wide.
                        _vm.ClsAndItemModel.TakePicHeight = gridItemList.ActualHeight - 31 - 112 - 120;
                        _vm.ClsAndItemModel.TakePicWidth = _vm.ClsAndItemModel.TakePicHeight / 3 * 4;
                    }
                }
            }
            _vm?.CalcKeyboardSize(gridItemList.ActualWidth, gridItemList.ActualHeight);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InitUI();
        }

        /// <summary>
        /// Both operations go through the application dispatcher. Ok runs an untyped query, and Esc
        /// returns only while a query is showing.
        /// </summary>
        private void LoadAction()
        {
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.ItemClsAndItemView_Ok, () =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _vm?.StartQueryCommand.Execute(null);
                });
            });

            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.ItemClsAndItemView_Esc, () =>
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (_vm?.ClsAndItemModel.IsQuery ?? false)
                    {
                        _vm?.ReturnCommand.Execute();
                    }
                });
            });
        }

        /// <summary>
        /// keycontrol's text-change action also calls this, with null arguments. A blank or
        /// whitespace-only query then reloads the preview items with "0" and empty filters.
        /// </summary>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            _vm?.SetQueryText();
            if(string.IsNullOrWhiteSpace(_vm.ClsAndItemModel.QueryStr ))
            {
                _vm?.RefreshPreItem("0", "", "",true);
            }
        }

        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _vm?.SetQueryText();
        }

        /// <summary>
        /// Query mode is left first and EndCurrentIndex is reset to 0. The template is reapplied
        /// after selection because selecting can change the ItemTemplate key.
        /// </summary>
        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {
                if (fe.DataContext is ItemCls itemCls)
                {
                    if (_vm?.ClsAndItemModel.IsQuery ?? false)
                    {
                        _vm?.ReturnCommand.Execute();
                    }
                    _vm.ClsAndItemModel.EndCurrentIndex = 0;
                    _vm?.SelectItemClsCommand.Execute(itemCls);
                    preitem.ItemTemplate = (DataTemplate)this.Resources[_vm.ClsAndItemModel.ItemTemplate];
                }
            }

        }

        /// <summary>
        /// 点击键盘上的按钮时调用，保证焦点回到扫码框，以便继续处理扫码事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            keycontrol.FocusEx();
        }

        /// <summary>
        /// Ignored while the picture panel is visible. Unless the item is an Item already in edit
        /// mode, editing is ended before the selection. The helper is reset so that earlier keys do
        /// not join the next input.
        /// </summary>
        private void item_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_vm.ClsAndItemModel.ShowTakePic == System.Windows.Visibility.Visible)
            {
                return;
            }
            _vm.logger.Debug("item_PreviewMouseLeftButtonUp");
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {
                if (!(fe.DataContext is Item item1 && item1.Edit))
                {
                    _vm.ExistEditCommand.Execute();
                }
                _vm?.SelectItemCommand.Execute(fe.DataContext);
                _codesHelper.Reset();
            }
        }

        private void item_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {

                if (fe.DataContext is Models.Item item)
                {
                    _vm.logger.Debug("item_PreviewMouseRightButtonUp");
                    _vm.ShowEditAiStudy(item);

                }
            }
        }
        /// <summary>
        /// Works like a class click but selects an end tab and leaves EndCurrentIndex as it is.
        /// </summary>
        private void border_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {
                if (fe.DataContext is ItemCls itemCls)
                {
                    if (_vm?.ClsAndItemModel.IsQuery ?? false)
                    {
                        _vm?.ReturnCommand.Execute();
                    }
                    _vm?.SelectEndTabItemCommand.Execute(itemCls);
                    preitem.ItemTemplate = (DataTemplate)this.Resources[_vm.ClsAndItemModel.ItemTemplate];
                }
            }
        }

        /// <summary>
        /// Turns the vertical wheel into horizontal scrolling: a delta of 120 at offset 300 moves
        /// to 180, so wheel-up scrolls left.
        /// </summary>
        private void endTabList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var sc = ControlsSearchHelper.GetChildObject<ScrollViewer>(sender as ItemsControl, null);
            if(sc != null)
            {
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset - e.Delta);
            }
        }

        private void itemicon_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _vm.logger.Debug("item_PreviewMouseLeftButtonUp");
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {
                _vm.DeleteItemCommand.Execute(fe.DataContext);
            }
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// True only while Image_PreviewMouseLeftButtonDown is running; picicon's handler skips
        /// deletion during that time.
        /// </summary>
        bool takepicFlag = false;
        private void picicon_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (takepicFlag)
            {
                return;
            }
            _vm.logger.Debug("item_PreviewMouseLeftButtonUp");
            if ((sender as FrameworkElement) is FrameworkElement fe)
            {
                _vm.DeleteItemCommand.Execute(fe.DataContext);
            }
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            _vm.logger.Debug("item_PreviewMouseLeftButtonUp");

            if(sender is FrameworkElement fe)
            {
                _vm.ApplyPicCommand.Execute();
            }
        }

        /// <summary>
        /// InitUI runs first so the picture panel matches the current layout. The item is then
        /// stored, the panel shown, the keyboard hidden during a query, and a retake is started.
        /// The finally block clears the flag even if a command throws.
        /// </summary>
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            takepicFlag = true;
            try
            {
                if ((sender as FrameworkElement) is FrameworkElement fe)
                {
                    if (fe.DataContext is Models.Item item)
                    {
                        InitUI();
                        _vm.ClsAndItemModel.TakePicitem = item;
                        _vm.ClsAndItemModel.ShowTakePic = Visibility.Visible;
                        if (_vm?.ClsAndItemModel.IsQuery ?? false)
                        {
                            _vm.HidKeyborder();
                        }
                        _vm.IsEdit = true;
                        _vm.ReTakePicCommand.Execute();
                    }
                }
            }
            finally
            {
                takepicFlag = false;
            }
        }
    }
}
