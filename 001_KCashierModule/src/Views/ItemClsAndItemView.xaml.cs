/*
 * Drives a WPF user control that lists item classes and items. It turns key releases, scans,
 * clicks and layout changes into commands on an ItemClsAndItemViewModel. The constructor binds the
 * on-screen keyboard's text box to the model's QueryStr, so each typed character is already in the
 * model when ScanSuccess reads it. ScanSuccess is called back by a ScanCodesHelper and chooses
 * between a scan lookup, a text query and a quick-key operation. Loading sets the view model's
 * EventOperator, wires the keyboard actions once, registers quick keys and finally runs the view
 * model's LoadCommand with this control.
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
using System.Windows.Data;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ItemClsAndItemView.xaml 的交互逻辑
    /// </summary>
    public partial class ItemClsAndItemView : UserControl
    {
        /// <summary>
        /// Taken from DataContext at construction and again on load; the handlers dereference it
        /// directly.
        /// </summary>
        private ItemClsAndItemViewModel _vm;
        private readonly ScanCodesHelper _codesHelper;
        /// <summary>
        /// Keeps the keyboard subscriptions to one set across repeated Loaded events.
        /// </summary>
        private bool _keyActionsWired;
        public ItemClsAndItemView()
        {
            InitializeComponent();
            // The helper must exist before any key arrives, since ScanSuccess is its callback. The
            // binding below is skipped when keycontrol's Content is not a Panel or holds no
            // TextBox.
            _codesHelper = new ScanCodesHelper(ScanSuccess);
            // The keyboard's query box is bound to the text the panel's query reads.
            (keycontrol.Content as Panel)?.Children.OfType<TextBox>().FirstOrDefault()?.SetBinding(TextBox.TextProperty, new Binding("ClsAndItemModel.QueryStr") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            _vm = (ItemClsAndItemViewModel)this.DataContext;
        }
        private void ScanSuccess(Key key)
        {
            // The binding that updates on PropertyChanged keeps QueryStr current with each
            // keystroke. A null value is treated as empty.
            var str = _vm.ClsAndItemModel.QueryStr ?? string.Empty;
            if (str.IsNullOrEmpty()
                && key != Key.Back)
            {

                return;
            }
            // Only Enter commits the input. Held Shift converts the collected code first, and the
            // result is stored back so the command reads the converted text.
            if (key == Key.Return)
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                {
                    str = _codesHelper.ConvertShiftCode(str);
                }
                _vm.ClsAndItemModel.QueryStr = str;
                // The order of the checks matters. Strict scan mode sends more than four digits,
                // or 13 or more characters of any kind, to the scan lookup. Without strict mode
                // only 13 or more digits qualify. Everything else becomes an untyped query.
                if (_codesHelper.IsScanStrictMode() && str.All(char.IsDigit) && str.Length > 4)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                if (_codesHelper.IsScanStrictMode() && str.Length >= 13)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                if (str.All(char.IsDigit) && str.Length >= 13)
                {
                    Input();
                    _codesHelper.Reset();
                    return;
                }
                // For example, "abc" on Enter outside strict mode lands here. The helper is reset
                // on every Enter path.
                Query(null);
                _codesHelper.Reset();
                return;
            }
            // Incremental search runs only when is_input_search is "1". Backspace always
            // re-queries, while other keys need at least two characters, must not be function keys
            // and must not be a scan in progress.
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

                // Once Backspace has emptied the text, the helper's collected keys are cleared
                // too.
                if (str.IsNullOrEmpty() && key == Key.Back)
                {
                    _codesHelper.Reset();
                }
            }
            // Reached only for non-Enter keys. The numeric Key value is looked up among the
            // quick-key operations of this view type.
            Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));
        }
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // SystemKey holds the real key when Alt is involved.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            OnCustomerKeyDown(key);
        }
        /// <summary>
        /// Both this control's key releases and the keys forwarded by keycontrol enter the helper
        /// here.
        /// </summary>
        private void OnCustomerKeyDown(Key key)
        {
            _codesHelper.AnalysisKey(key);
        }
        /// <summary>
        /// Logs the collected keys, their intervals and the strict-scan flag, then starts a query
        /// of the given type.
        /// </summary>
        private void Query(string type)
        {
            _vm.logger.Info("输入数据:" + string.Join(",", _codesHelper.GetResult()) + ",输入框数据" + _vm.ClsAndItemModel.QueryStr);
            _vm.logger.Info("输入间隔:" + string.Join(",", _codesHelper.GetDurations()));
            _vm.logger.Info($"是否为扫码:{_codesHelper.IsScanStrictMode()}");
            _vm?.StartQueryCommand.Execute(type);
        }
        /// <summary>
        /// After the same logging, the scan command runs with true and keycontrol gets focus back
        /// for the next scan.
        /// </summary>
        private void Input()
        {
            _vm.logger.Info("输入数据:" + string.Join(",", _codesHelper.GetResult()) + ",输入框数据" + _vm.ClsAndItemModel.QueryStr);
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
                // Replaced on every load. Its commands are: "query" and "focuse" focus the input,
                // "focuseclear" focuses and clears it, "updateui" reruns InitUI, and
                // "datatemplate" swaps the item template.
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
                         // Invoke makes the template change on the control's own thread.
                         this.Dispatcher.Invoke(() =>
                         {
                             // The model's ItemTemplate string is used as a key into this
                             // control's Resources.
                             preitem.ItemTemplate = (DataTemplate)this.Resources[vm.ClsAndItemModel.ItemTemplate];
                         });
                     }
                 };


                // Adding these lambdas again on a second load would execute each command twice per
                // key.
                if (!_keyActionsWired)
                {
                    _keyActionsWired = true;
                    keycontrol.UpAction += () => { _vm?.ItemUpCommand.Execute(); };
                    keycontrol.DownAction += () => { _vm?.ItemDownCommand.Execute(); };
                    keycontrol.CloseAction += () => { if (_vm?.ClsAndItemModel.IsQuery ?? false) { _vm.ReturnCommand?.Execute(); } };
                    keycontrol.TxtChangeAction += () => { txt_TextChanged(null, null); };
                    keycontrol.OnCustomKeyDownAction += (p) => { OnCustomerKeyDown(p); };
                }
                // The quick keys are registered before LoadCommand runs, and this happens on every
                // load.
                LoadAction();
                // The view model gets this control as its parameter after all wiring is done.
                vm.LoadCommand.Execute(this);
                vm.logger.Info("ItemClsAndItemViewModel_Loaded完成");
            }
        }

        /// <summary>
        /// Without a view model nothing is sized. The column and picture sizes wait until
        /// clsControl reports a width, while the keyboard is sized from the list grid on every
        /// call.
        /// </summary>
        private void InitUI()
        {
            if (_vm == null)
            {
                return;
            }
            if (clsControl.ActualWidth > 0)
            {
                // The column count comes from label_column, plus one when ShowAllCls is non-zero;
                // for example "4" with ShowAllCls 1 gives 5.
                var labelcolumn = _vm.ClsAndItemModel.ShowAllCls == 0 ? int.Parse(GlobalClass.Config.label_column) : int.Parse(GlobalClass.Config.label_column) + 1;
                // The width left in the title row after the query box, the right panel and all
                // margins is split over those columns. If it drops below zero, clsControl's own
                // width is used instead.
                var colwidth = (bdTitle.ActualWidth - bdQuery.ActualWidth) - bdQuery.Margin.Left - bdQuery.Margin.Right - dpRight.ActualWidth - bdPageCls.Margin.Left - bdPageCls.Margin.Right;
                _vm.ActualWidth = bdTitle.ActualWidth;
                if (colwidth < 0)
                {
                    colwidth = clsControl.ActualWidth;
                }
                _vm.ClsAndItemModel.SingleClsWidth = (float)colwidth / labelcolumn;
                // The end-tab slots are label_column plus two, so a 600 wide panel with
                // label_column "4" gives 100 each.
                _vm.ClsAndItemModel.EndTabItemWidth = endTabPanel.ActualWidth / (int.Parse(GlobalClass.Config.label_column) + 2);

                // The new width is copied into each class on the current page.
                foreach (var cls in _vm.SinglePageItemClsList)
                {
                    cls.With = _vm.ClsAndItemModel.SingleClsWidth;
                }
                if (int.TryParse(GlobalClass.Config.label_column, out var colint))
                {
                    // With three columns the picture is 4:3 at the title width less 40, and the
                    // buttons are fixed at 250.
                    if (colint == 3)
                    {
                        _vm.ClsAndItemModel.TakePicWidth = bdTitle.ActualWidth - 40;
                        _vm.ClsAndItemModel.TakePicHeight = _vm.ClsAndItemModel.TakePicWidth / 4 * 3;
                        Btn_Cancel.Width = 250;
                        Btn_Save.Width = 250;

                    }
                    else
                    {
                        // Otherwise 263 is taken off the grid height and the width follows at 4:3,
                        // so 563 gives 300 by 400.
                        _vm.ClsAndItemModel.TakePicHeight = gridItemList.ActualHeight - 31 - 112 - 120;
                        _vm.ClsAndItemModel.TakePicWidth = _vm.ClsAndItemModel.TakePicHeight / 3 * 4;
                    }
                }
            }
            _vm?.CalcKeyboardSize(gridItemList.ActualWidth, gridItemList.ActualHeight);
        }

        /// <summary>
        /// A size change reruns InitUI after the base handling.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InitUI();
        }

        /// <summary>
        /// Both lambdas are dispatched to the application's UI thread. Esc only returns from an
        /// active query.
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
        /// Also called through keycontrol's text-change action with null sender and arguments. An
        /// empty or whitespace-only query restores the default preview through RefreshPreItem.
        /// </summary>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            _vm?.SetQueryText();
            if (string.IsNullOrWhiteSpace(_vm.ClsAndItemModel.QueryStr))
            {
                _vm?.RefreshPreItem("0", "", "", true);
            }
        }

        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _vm?.SetQueryText();
        }

        /// <summary>
        /// A class click first leaves any active query and resets EndCurrentIndex to 0. It selects
        /// the class and then reapplies the template, whose key the selection may have changed.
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
        /// Clicks are ignored while the picture panel shows. Edit mode ends unless the clicked Item
        /// is the one being edited. The helper is reset after the selection.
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

        /// <summary>
        /// A right-click on an Item opens ShowEditAiStudy for it.
        /// </summary>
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
        /// An end-tab click also leaves query mode first, but EndCurrentIndex is left unchanged.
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
        /// The wheel delta moves the first inner ScrollViewer sideways, so a delta of -120 at
        /// offset 0 moves to 120.
        /// </summary>
        private void endTabList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var sc = ControlsSearchHelper.GetChildObject<ScrollViewer>(sender as ItemsControl, null);
            if (sc != null)
            {
                sc.ScrollToHorizontalOffset(sc.HorizontalOffset - e.Delta);
            }
        }

        /// <summary>
        /// The clicked element's DataContext goes to DeleteItemCommand.
        /// </summary>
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
        /// Raised only during Image_PreviewMouseLeftButtonDown, and picicon's delete is skipped
        /// while it is set.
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

        /// <summary>
        /// Applies the taken picture through ApplyPicCommand.
        /// </summary>
        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            _vm.logger.Debug("item_PreviewMouseLeftButtonUp");

            if (sender is FrameworkElement fe)
            {
                _vm.ApplyPicCommand.Execute();
            }
        }

        /// <summary>
        /// Layout is refreshed before the picture panel opens for the item. The keyboard is hidden
        /// if a query is showing, edit mode is set, and the retake command runs. The flag is always
        /// cleared in the finally block.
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
