/*
 * Code-behind for a dialog offering two card-entry choices: the item with Index 0 runs the view
 * model's ScanICardCommand, and any other item runs InputICardCommand. Loaded keeps the view model
 * only when the DataContext is a ChangeICardTypeViewModel; only then does it take focus and
 * register the quick-key actions. Every key press is passed to QuickKeyManager with this view's
 * type. Up and Down move the selection between Index 0 and 1, and Ok runs the command for the
 * selected item. A mouse click selects an item and then runs its command about 50 ms later on the
 * UI thread.
 */
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.ViewModels;
using K.Core.Definition;
using K.Core.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ChangeICardTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeICardTypeView : UserControl
    {
        /// <summary>
        /// Stays null until Loaded finds a matching DataContext; the quick-key actions and
        /// SelectType read it.
        /// </summary>
        private ChangeICardTypeViewModel vm;
        public ChangeICardTypeView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // This local shadows the field, and the field is set only when the cast succeeds.
            ChangeICardTypeViewModel vm = this.DataContext as ChangeICardTypeViewModel;
            if (vm != null)
            {
                // The control must be focusable and hold focus for key presses to reach
                // OnPreviewKeyDown.
                this.Focusable = true;
                this.Focus();
                this.vm = vm;
                AddKeyAction();
            }
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            win.Close();
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectType(sender);
        }

        //快捷键
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The key's integer value and this view's type select the registered action; marking
            // every key handled stops it from reaching child controls.
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null);
            e.Handled = true;
        }

        private void AddKeyAction()
        {
            // Actions are registered under QuickKeyDefined ids, and QuickKeyManager maps keys to
            // them.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeICardTypeView_Close, () =>
            {
                Window win = Window.GetWindow(this);
                win?.Close();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeICardTypeView_Ok, () =>
            {
                // Uses the first selected item and does nothing if none is selected; unlike a
                // mouse click, the command runs at once.
                var data = vm?.DataModel.TypeList.FirstOrDefault(o => o.IsSelect);
                if (data != null)
                {
                    if (data.Index == 0)
                    {
                        vm.ScanICardCommand?.Execute();
                    }
                    else
                    {
                        vm.InputICardCommand?.Execute();
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeICardTypeView_Up, () =>
            {
                UpdateType("up");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ChangeICardTypeView_Down, () =>
            {
                UpdateType("down");
            });

        }

        private void SelectType(object sender)
        {
            if (vm != null)
            {
                // The clicked Border's DataContext is the list item it displays.
                var obj = (sender as FrameworkElement).DataContext;
                if (obj is ChangeICardTypeData data)
                {
                    // Clearing every item before setting the clicked one leaves exactly one
                    // selected, which the Ok and Up/Down actions rely on.
                    vm.DataModel.TypeList.ForEach(o => o.IsSelect = false);
                    data.IsSelect = true;
                    // The wait runs on a background task, and the command then runs on the UI
                    // thread after the new selection has been applied.
                    Task.Factory.StartNew(() =>
                    {
                        TaskEx.Delay(50).Wait();
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (data.Index == 0)
                            {
                                vm.ScanICardCommand?.Execute();
                            }
                            else
                            {
                                vm.InputICardCommand?.Execute();
                            }
                        }));
                    });

                }
            }
        }

        private void UpdateType(string keyStr)
        {
            // Assumes exactly one selected item and items with Index 0 and 1; if none is selected,
            // the key does nothing.
            var data = vm.DataModel.TypeList.FirstOrDefault(o => o.IsSelect);
            if (data == null)
            {
                return;
            }
            // There is no wrap-around. For example, with Index 1 selected, "up" selects Index 0.
            // With Index 0 selected, "up" changes nothing.
            if (keyStr == "up")
            {
                if (data.Index == 1)
                {
                    data.IsSelect = false;
                    vm.DataModel.TypeList.FirstOrDefault(o => o.Index == 0).IsSelect = true;
                }
            }
            else if (keyStr == "down")
            {
                if (data.Index == 0)
                {
                    data.IsSelect = false;
                    vm.DataModel.TypeList.FirstOrDefault(o => o.Index == 1).IsSelect = true;
                }
            }
        }
    }
}
