/*
 * Runs a voucher redemption dialog driven by VoucherViewModel. On load it takes the view model
 * from DataContext, moves focus to the code box, selects the initial voucher channel, registers
 * shortcut actions with QuickKeyManager and subscribes to the view model's UI-update and focus
 * callbacks, which are removed again on unload. Key presses are passed to QuickKeyManager, which
 * runs the action registered for this view type. Choosing a channel, by shortcut or by clicking an
 * item, calls LoadMethod and then checks one PayWay in ListChildPayItem and copies its pay_no into
 * the data model. The single action button either queries a code or, once the step allows it,
 * submits payment.
 */
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// VoucherView.xaml 的交互逻辑
    /// </summary>
    public partial class VoucherView : UserControl
    {

        /// <summary>
        /// Set in Loaded from DataContext; the Unloaded handler and most event handlers check it
        /// for null.
        /// </summary>
        VoucherViewModel vm;
        public VoucherView()
        {
            InitializeComponent();
            this.Unloaded += (o, s) =>
            {
                if (vm != null)
                {
                    vm.OnUpdateUI -= UpdateUI;
                    vm.FoucuseAction -= Foucuse;
                }
            };
        }
        #region 页面事件
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            var model = this.DataContext as VoucherViewModel;
            if (model != null)
            {
                vm = model;
            }

            // The code box is focused at Background priority, so the request runs after
            // higher-priority dispatcher work such as layout, once the box can take focus.
            this.Focus();
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                txtCode.Focus();
            }));
            // With no argument, the first child pay item is selected when the channel tabs are
            // shown.
            UpdateTuanGouQuanUI();
            AddKeyAction();

            // These subscriptions are balanced by the removals in the Unloaded handler.
            vm.OnUpdateUI += UpdateUI;
            vm.FoucuseAction += Foucuse;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Exec receives this view's type and the key as an integer. When it reports that it
            // ran an action, the event is marked handled, so the focused child control does not
            // also process the key.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// 快捷键设置
        /// </summary>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // The same lookup is done when a key is released.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// 快捷键
        /// </summary>
        private void AddKeyAction()
        {
            //关闭
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_Close, () =>
            {
                // Shortcut actions reuse the click handlers with null arguments;
                // ButtonUserControl_Click checks e for null before marking it handled.
                ButtonUserControl_Click(null, null);
            });
            //查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_Query, () =>
            {
                // The query and confirm shortcuts both call btn_Click, which decides between
                // checking the code and paying based on CurStepStatus.
                btn_Click(null, null);
            });
            // 确定
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_Ok, () =>
            {
                btn_Click(null, null);
            });
            //抖音
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_DouYin, () =>
            {
                // The shortcut is ignored when the list has no item with this pay_no. For example,
                // if the list holds only "31.1" and "31.3", the key mapped to "31.2" does nothing.
                var payifo = vm.DataModel.ListChildPayItem.Find((f) => f.pay_no == "31.1");
                if (payifo == null) return;
                // LoadMethod receives the code box; UpdateTuanGouQuanUI then checks the chosen
                // item and clears VoucherNo.
                vm.LoadMethod(txtCode);
                UpdateTuanGouQuanUI("31.1");
            });
            //心美大
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_XinMeiDa, () =>
            {
                var payifo = vm.DataModel.ListChildPayItem.Find((f) => f.pay_no == "31.2");
                if (payifo == null) return;
                vm.LoadMethod(txtCode);
                UpdateTuanGouQuanUI("31.2");
            });
            //口碑
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_KouBei, () =>
            {
                var payifo = vm.DataModel.ListChildPayItem.Find((f) => f.pay_no == "31.3");
                if (payifo == null) return;
                vm.LoadMethod(txtCode);
                UpdateTuanGouQuanUI("31.3");
            });
            //快手
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherView_KuaiShou, () =>
            {
                var payifo = vm.DataModel.ListChildPayItem.Find((f) => f.pay_no == "31.4");
                if (payifo == null) return;
                vm.LoadMethod(txtCode);
                UpdateTuanGouQuanUI("31.4");
            });
        }
        #endregion

        /// <summary>
        /// 抖音券时选中金额文本
        /// </summary>
        private void UpdateUI()
        {
            // The amount box is selected only when the pay type is PayType.Tiktok; for other pay
            // types the update request leaves the selection alone.
            if (vm.PayNoType == PayType.Tiktok)
            {
                txtTiktokNum.SelectAll();
            }
        }
        /// <summary>
        /// 查询券
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Presses are ignored while the loading indicator is visible, so a second press
                // during a request starts nothing.
                if (vm != null && vm.DataModel?.ShowLoding != Visibility.Visible)
                {
                    // In the CanCommite step the button pays instead of querying, but only on the
                    // paper, Tiktok or exchange pages. On any other page in that step, a press
                    // only refocuses the code box.
                    if (vm.DataModel.CurStepStatus == ManagerGiftStepStatus.CanCommite)//甩卡兑换
                    {
                        if (vm.DataModel.IsPaperPage || vm.DataModel.IsTiktokPage || vm.DataModel.IsExchangePage)
                        {
                            vm.PayCommand.Execute(false);
                        }
                    }
                    else
                    {
                        vm.CheckCommond.Execute();
                    }
                    // Refocusing and selecting all lets the next typed or scanned code replace the
                    // previous one.
                    txtCode.Focus();
                    txtCode.SelectAll();
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            // The close is logged even when the window stays open because loading is in progress.
            vm?.logger?.Info("抖音券---关闭");
            // The dialog cannot be closed while loading is visible, including through the close
            // shortcut.
            if (vm?.DataModel?.ShowLoding != Visibility.Visible)
            {
                Window.GetWindow(this)?.Close();
                // e is null when this handler is called from the shortcut.
                if (e != null)
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// 设置抖音券核销页面的焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCode_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Focus moves only when Visibility is Visible, so hiding the box does not pull focus
            // into it.
            if (txtCode.Visibility == Visibility.Visible)
            {
                txtCode.Focus();
            }
        }
        /// <summary>
        /// 设置抖音券的金额页面的焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTiktokNum_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // As with the code box, focus is taken only when the amount box becomes visible.
            if (txtTiktokNum.Visibility == Visibility.Visible)
            {
                txtTiktokNum.Focus();
            }
        }
        /// <summary>
        /// 抖音券金额变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTiktokNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Every edit to the amount calls SetTiktokProperty(false) on the view model.
            vm?.SetTiktokProperty(false);
        }
        /// <summary>
        /// 券类型选项的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bditemtype_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the PayWay it displays; elements bound to
            // anything else are ignored.
            var bd = sender as FrameworkElement;
            if (bd != null)
            {
                var item = bd.DataContext as PayWay;
                if (item != null)
                {
                    // Same sequence as the channel shortcuts: LoadMethod first, then the selection
                    // update.
                    vm.LoadMethod(txtCode);
                    UpdateTuanGouQuanUI(item.pay_no);
                }
            }
        }
        /// <summary>
        /// 根据类型显示对应的UI
        /// </summary>
        private void UpdateTuanGouQuanUI(string SelectType = "")
        {
            if (vm != null)
            {
                // Channel selection applies only when there are child pay items and the tab strip
                // is shown; otherwise control falls through to the plain title below.
                if (vm.DataModel?.ListChildPayItem?.Count > 0 && vm.DataModel.IsShowTiktokTab)
                {
                    // All Check flags are cleared first, so at most one item is checked
                    // afterwards. If SelectType matches nothing, every item stays unchecked and
                    // SelectType and PayNo keep their previous values.
                    vm.DataModel.ListChildPayItem.ForEach(x => x.Check = false);
                    // This instance is always replaced, because Find or FirstOrDefault runs next
                    // and either can return null.
                    PayWay payWay = new PayWay();
                    if (!string.IsNullOrEmpty(SelectType))
                    {
                        payWay = vm.DataModel.ListChildPayItem.Find(f => f.pay_no == SelectType);
                    }
                    else
                    {
                        payWay = vm.DataModel.ListChildPayItem.FirstOrDefault();
                    }
                    if (payWay != null)
                    {
                        vm.DataModel.SelectType = payWay.pay_no;
                        // For example, Title "A" and pay_name "B" give VoucherTitle "A/B".
                        vm.DataModel.VoucherTitle = vm.DataModel.Title + "/" + payWay.pay_name;
                        vm.DataModel.PayNo = payWay.pay_no;
                        payWay.Check = true;
                        // VoucherNo is cleared so a code entered for another channel is not
                        // carried over.
                        vm.DataModel.VoucherNo = "";
                    }

                    txtCode.Focus();
                    txtCode.SelectAll();
                    // Returning here skips the plain-title assignment below.
                    return;
                }
            }
            // Without channel tabs, the title carries no channel name.
            vm.DataModel.VoucherTitle = vm.DataModel.Title;
        }
        /// <summary>
        /// 异步执行将当前页面重新设置为最新的焦点页面
        /// </summary>
        private void Foucuse()
        {
            // Deferred at Background priority, like the initial focus in Loaded, so the grid takes
            // focus after pending higher-priority dispatcher work and the dialog's key handlers
            // receive keystrokes again.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                grid.Focus();
            }));
        }
    }
}
