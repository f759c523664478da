/*
 * Lets the user choose between two exchange types held in vm.DataModel.TypeList and identified by
 * Index, where 0 runs GoodsCommand and any other index runs CashCommand. Loaded stores the view
 * model and registers close, confirm, up and down actions with QuickKeyManager under
 * ExchangeTypeView keys. OnPreviewKeyDown sends every key through QuickKeyManager with this view's
 * type, so keys act only through those registered actions. A click or touch on an entry selects it
 * and then runs its command after a short delay. The close image and the button close the host
 * window.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Core;
using K.Core.Definition;
using K.Core.Tools;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// 换货窗体
    /// </summary>
    public partial class ExchangeTypeView : UserControl
    {
        /// <summary>
        /// Null until Loaded finds an ExchangeTypeViewModel; SelectType checks it before using it.
        /// </summary>
        private ExchangeTypeViewModel vm;

        public ExchangeTypeView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            var data = this.DataContext as ExchangeTypeViewModel;
            if (data != null)
            {
                this.Focusable = true;
                // Focus is placed inside this control so key presses tunnel through its
                // OnPreviewKeyDown.
                this.itemList.Focus();
                this.vm = data;
                // Actions are registered only when a view model exists, because the confirm action
                // reads vm.
                AddKeyAction();
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectType(sender);
        }

        private void Border_TouchDown(object sender, TouchEventArgs e)
        {
            this.SelectType(sender);
            // Marking the touch handled stops WPF from promoting it to a mouse event, which would
            // run Border_MouseDown and select a second time.
            e.Handled = true;
        }

        private void Grid_TouchDown(object sender, TouchEventArgs e)
        {
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void Image_TouchDown(object sender, TouchEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The key is passed as its integer value together with this view's type; every key is
            // marked handled, so none reaches child controls afterwards.
            QuickKeyManager.Instance.Exec(this.GetType(), System.Convert.ToInt32(e.Key));
            e.Handled = true;
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeTypeView_Close, new System.Action(() =>
            {
                Window.GetWindow(this)?.Close();
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeTypeView_Ok, new System.Action(() =>
            {
                // Confirm acts on the first selected entry and does nothing when none is selected;
                // Index 0 runs GoodsCommand and any other index runs CashCommand.
                var type = vm?.DataModel.TypeList.FirstOrDefault(o => o.IsSelect);
                if (type != null)
                {
                    if (type.Index == 0)
                    {
                        vm.GoodsCommand?.Execute();
                    }
                    else
                    {
                        vm.CashCommand?.Execute();
                    }
                }
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeTypeView_Up, new System.Action(() =>
            {
            }));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeTypeView_Down, new System.Action(() =>
            {
            }));
        }

        private void SelectType(object sender)
        {
            if (vm != null)
            {
                var model = (sender as FrameworkElement).DataContext;
                var modelType = model as ExchangeTypeData;
                if (modelType != null)
                {
                    // An Index 1 entry cannot be picked by mouse or touch: it returns before the
                    // selection is cleared, so the current choice stays.
                    if (modelType.Index == 1)
                    {
                        return;
                    }
                    // All flags are cleared before the clicked entry is set, leaving one IsSelect
                    // true so the confirm key's FirstOrDefault finds this entry.
                    CommHelper.ForEach(vm.DataModel.TypeList, o => { o.IsSelect = false; });
                    modelType.IsSelect = true;

                    // A worker waits about 50 ms, then Dispatcher.Invoke runs the command on the
                    // UI thread, so SelectType returns at once and the new selection can be drawn
                    // first.
                    Task.Factory.StartNew(() =>
                    {
                        TaskEx.Delay(50).Wait();
                        Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Index 1 has already returned above, so here the else branch runs
                            // CashCommand only for indexes other than 0 and 1.
                            if (modelType.Index == 0)
                            {
                                vm.GoodsCommand?.Execute();
                            }
                            else
                            {
                                vm.CashCommand?.Execute();
                            }
                        }));
                    });
                }
            }
        }

        private void UpdateType(string keyStr)
        {
            // Expects both indexes 0 and 1 in the list; otherwise this throws a
            // NullReferenceException. If no item is selected, the key does nothing.
            var data = vm.DataModel.TypeList.FirstOrDefault(o => o.IsSelect);
            if (data == null)
            {
                return;
            }
            // "up" moves the selection from 1 to 0 and "down" from 0 to 1; any other key or
            // starting index changes nothing, so there is no wrap-around.
            if (keyStr == "up")
            {
                if (data.Index == 1)
                {
                    data.IsSelect = false;
                    vm.DataModel.TypeList.FirstOrDefault(o => o.Index == 0).IsSelect = true;
                    return;
                }
            }
            else if (keyStr == "down")
            {
                if (data.Index == 0)
                {
                    data.IsSelect = false;
                    vm.DataModel.TypeList.FirstOrDefault(o => o.Index == 1).IsSelect = true;
                    return;
                }
            }
        }
    }
}
