/*
 * Lists orders for reprinting and lets the operator print, search and read a card from the
 * keyboard. UserControl_Loaded takes the ReprintViewModel from DataContext, loads data, shows
 * either the order list or the empty message, and registers quick-key actions with
 * QuickKeyManager. Query runs the view model's QueryCommand on a background task, then switches
 * list, message and keyboard visibility on the dispatcher according to the order count. Function
 * keys print the order at a position on the current page through PrintIndex, and a card read fills
 * the search text and then calls Query. The vm field is set only in UserControl_Loaded, so
 * handlers that use it depend on Loaded having run.
 */
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Core.IniConfig;
using K.Core.Tools;
using K.Model;
using K.CashierModule.ViewModels;
using K.Service.PrintService;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows.Media;
using K.Controls.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// 订单查询
    /// </summary>
    public partial class ReprintView : UserControl
    {
        /// <summary>
        /// Stays null when DataContext is not a ReprintViewModel; Query then returns at once.
        /// </summary>
        private ReprintViewModel vm;
    
        public ReprintView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // WPF reports Key.System for keys pressed with Alt and puts the real key in SystemKey,
            // so unwrapping it lets those presses match the quick-key table.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // The key's enum value and this view's type select the action; when one ran, the event
            // is marked handled so the focused control does not process the key too.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    
        private void Query()
        {
            if (vm == null)
            {
                return;
            }
           
            // Results, keyboard and list are hidden while the query runs, and IsShowWait stays
            // true until the dispatcher callback below clears it.
            message.Visibility = Visibility.Hidden;
            keyboard.Visibility = Visibility.Hidden;
            listpage.Visibility = Visibility.Hidden;
            vm.ReprintModel.IsShowWait = true;
            // QueryCommand runs off the UI thread, so every control change after it goes back
            // through Dispatcher.Invoke, since WPF controls may only be touched on their owning
            // thread.
            Task.Factory.StartNew(() =>
            {
                vm.QueryCommand.Execute();
                this.Dispatcher.Invoke(() =>
                {
                    vm.ReprintModel.IsShowWait = false;

                    // Selecting the search text lets the next entry overwrite it.
                    txt.SelectAll();
                    // 无订单数据
                    if (vm?.ReprintModel.ReprintOrders.Count == 0)
                    {
                        // ItemsSource is cleared so the pager no longer shows orders from an
                        // earlier search.
                        listpage.ItemsSource = null;
                        message.Visibility = Visibility.Visible;
                        listpage.Visibility = Visibility.Hidden;
                        msgbg.Visibility = Visibility.Visible;
                        maxdateinfo.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        message.Visibility = Visibility.Hidden;
                        listpage.ItemsSource = vm.ReprintModel.ReprintOrders;
                        listpage.Visibility = Visibility.Visible;
                        maxdateinfo.Visibility = Visibility.Hidden;
                    }

                    // The keyboard always ends hidden with the up icon, the state that
                    // keyboardbg_MouseDown treats as closed.
                    keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Hidden;
                });
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            object objdata = this.DataContext;
            // This local shadows the field; it is copied into the field and is also the instance
            // captured by the quick-key closures below.
            ReprintViewModel vm = objdata as ReprintViewModel;
            if (vm != null)
            {
                this.vm = vm;
                vm.LoadData();
                // The order count is read as soon as LoadData returns.
                if (vm.ReprintModel.ReprintOrders.Count == 0)
                {
                    message.Visibility = Visibility.Visible;
                    msgbg.Visibility = Visibility.Hidden;
                    maxdateinfo.Visibility = Visibility.Visible;
                }
                else
                {
                    // With orders present, ItemsSource is bound after a 100 ms wait on a
                    // background task, while the visibility changes below run at once, before that
                    // binding.
                    Task.Factory.StartNew(() =>
                    {
                        TaskEx.Delay(100).Wait();
                        this.Dispatcher.Invoke(() =>
                        {
                            listpage.ItemsSource = vm.ReprintModel.ReprintOrders;
                        });
                    });
                    maxdateinfo.Visibility = Visibility.Hidden;
                    message.Visibility = Visibility.Hidden;
                    msgbg.Visibility = Visibility.Visible;
                }

                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                keyboard.Visibility = Visibility.Hidden;
                txt.Focus();
                // The automatic read on load passes no showMsg, so card messages are not
                // displayed.
                if (GlobalClass.IsContinueReadCard)
                {
                    ReadCard();
                }

                // ShowReadCard gates btnReadCard_Click, so the read-card key does nothing without
                // card hardware.
                this.vm.ReprintModel.ShowReadCard = GlobalClass.HasCard;
                // Closing first calls the card service's CloseAfter, then closes the hosting
                // window if there is one.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_Close, () =>
                {
                    vm?.cardService?.CloseAfter();
                    Window.GetWindow(this)?.Close();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_Query, () =>
                {
                    Query();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_UpPage, () =>
                {
                    listpage.UpAction();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_DownPage, () =>
                 {
                     listpage.DownAction();
                 });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_OrderQuery, () =>
                {
                    if (btnorder.Visibility == Visibility.Visible)
                    {
                        vm?.JumpCommand.Execute();
                    }
                    e.Handled = true;
                });
                // F1 serves two roles: when the order-query key is configured as "F1" in QuickDic
                // and the order button is visible it jumps to order query, otherwise it prints the
                // first row of the current page.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF1, () =>
                {
                    if (vm.QuickDic[QuickKeyDefined.ReprintView_OrderQuery] == "F1")
                    {
                        if (btnorder.Visibility == Visibility.Visible)
                        {
                            vm?.JumpCommand.Execute();
                            return;
                        }
                    }
                    PrintIndex(0);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF2, () =>
                {
                    PrintIndex(1);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF3, () =>
                {
                    PrintIndex(2);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF4, () =>
                {
                    PrintIndex(3);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF5, () =>
                {
                    PrintIndex(4);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF6, () =>
                {
                    PrintIndex(5);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_PrintF7, () =>
                {
                    PrintIndex(6);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_ReadCard, () =>
                {
                    btnReadCard_Click(null, null);
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReprintView_OrderQuery, () =>
                {
                    if (btnorder.Visibility == Visibility.Visible)
                        vm?.JumpCommand.Execute();
                });
            }
            // The close canvas is shown only when shortcut keys are off.
            canvasQuerryClose.Visibility = GlobalClass.IsOpenShortKey ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// Maps a function key's row on the current page to an index in ReprintOrders, treating
        /// CurPage as starting at 1: page 2, page size 7, fIndex 2 gives (2-1)*7+2 = 9. Indices at
        /// or past the order count are ignored, so keys for empty rows on the last page do nothing.
        /// </summary>
        private void PrintIndex(int fIndex )
        {
            int index = (listpage.CurPage - 1) * listpage.PageSize + fIndex;
            if (vm?.ReprintModel.ReprintOrders.Count > index)
            {
                vm?.PrintCommand.Execute(vm?.ReprintModel.ReprintOrders[index]);
            }
        }

        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            ReprintViewModel vm = this.DataContext as ReprintViewModel;
            if (vm != null)
            {
                // The clicked button sits inside a list row, so its DataContext is the order item
                // that PrintCommand receives.
                object objdata = ((FrameworkElement)sender).DataContext;
                vm.PrintCommand.Execute(objdata);
            }
        }
    
        private void keyboardbg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A keyboard that is Collapsed matches neither branch and is left unchanged.
            if (keyboard.Visibility == Visibility.Visible)
            {
                ControlShowOrClear("1", false);
            }
            else if (keyboard.Visibility == Visibility.Hidden)
            {
                ControlShowOrClear("0", false);
            }
        }

        private void clearimage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the keyboard if it is enabled and empties the search text.
            ControlShowOrClear("0", true);
        }

        /// <summary>
        /// Type "0" replaces the list with the virtual keyboard, but only when
        /// IsOpenVirtualKeyboard is true; any other value hides the keyboard and shows the list.
        /// The order count then overrides this: with no orders the message is shown and the list
        /// stays hidden even for "1".
        /// </summary>
        private void ControlShowOrClear(string type, bool isClearTxt)
        {
            if (type == "0")
            {
                if (this.vm?.IsOpenVirtualKeyboard == true)
                {
                    listpage.Visibility = Visibility.Hidden;
                    keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                }
            }
            else
            {

                listpage.Visibility = Visibility.Visible;
                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                keyboard.Visibility = Visibility.Hidden;
            }
    
            ReprintViewModel vm = this.DataContext as ReprintViewModel;
            if (vm != null)
            {
                if (vm.ReprintModel.ReprintOrders.Count > 0)
                {
                    message.Visibility = Visibility.Hidden;
                }
                else
                {
                    message.Visibility = Visibility.Visible;
                    listpage.Visibility = Visibility.Hidden;
                }
            }
            if (isClearTxt)
            {
                txt.Text = "";
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(txt.Text))
            {
                // The clear icon is visible only while there is text to clear.
                clearimage.Visibility = Visibility.Hidden;
            }
            else
            {
                clearimage.Visibility = Visibility.Visible;
            }
        }

        private void txt_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the search box opens the virtual keyboard.
            ControlShowOrClear("0", false);
        }
    
        private void title_Click(object sender, RoutedEventArgs e)
        {
            // With card hardware, the title breaks off the card operation instead of closing the
            // window.
            if (GlobalClass.HasCard)
            {
                vm.cardService?.BreakOperate();
            }
            else
            {
                Window.GetWindow(this)?.Close();
            }
        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            if (vm.ReprintModel.ShowReadCard)
            {
                ReadCard(true);
            }
        }

        /// <summary>
        /// The card callback's work is passed to the UI thread with Dispatcher.Invoke. "result"
        /// becomes the search text and CardMode is refreshed from IniCardConfig; a "message" is
        /// shown only when showMsg is true. A non-empty result then runs Query, which hides that
        /// message again at its start.
        /// </summary>
        private void ReadCard(bool showMsg = false)
        {
            try
            {
                // Exceptions thrown while starting the read are caught and dropped.
                vm.cardService.Read((t) =>
                {
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            if (t != null && t.ContainsKey("result"))
                            {
                                vm.ReprintModel.Txt = t["result"];
                                vm.ReprintModel.CardMode = IniCardConfig.GetCardOperate();
                                var message = t.ContainsKey("message") ? t["message"] : "";
                                if (!string.IsNullOrEmpty(message) && showMsg)
                                {
                                    keyboard.Visibility = Visibility.Hidden;
                                    listpage.ItemsSource = null;
                                    this.message.Visibility = Visibility.Visible;
                                    msgtxt.Text = message;
                                    listpage.Visibility = Visibility.Hidden;
                                    msgbg.Visibility = Visibility.Visible;
                                    maxdateinfo.Visibility = Visibility.Visible;
                                }
                                if (!string.IsNullOrEmpty(vm.ReprintModel.Txt))
                                {
                                    Query();
                                }
                            }
                        });
                    }
                });
            }
            catch (Exception )
            {
            }
        }
    }
}
