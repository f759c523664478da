/*
 * Two WPF dialog views send keyboard input through the shared QuickKeyManager singleton. Each view
 * registers actions under QuickKeyDefined keys when it loads. Its OnPreviewKeyDown then passes
 * keys to QuickKeyManager.Exec along with its own type, and marks the event handled when Exec
 * reports a match. The paid VIP view takes its view model from DataContext, runs its load command,
 * and moves the selection and pages of the plan list through that view model's commands and the
 * listpage control. The order exchange details view sends arrow and Escape keys straight to its
 * view model and buffers up to two typed digits as a quick-key code.
 */
namespace K.CashierModule.Views.Dialogs.Recharge
{
    using J.Core.Commands;
    using K.CashierModule.Models.Dialogs.Vip;
    using K.CashierModule.ViewModels.Dialogs.Recharge;
    using K.Controls.Controls;
    using K.Core.Common;
    using K.Core.Definition;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// PaidVipView.xaml 的交互逻辑
    /// </summary>


    public partial class PaidVipView : UserControl
    {
        /// <summary>
        /// Stays null until UserControl_Loaded finds a PaidVipViewModel in DataContext, which is
        /// why most handlers call through it with ?.
        /// </summary>
        private PaidVipViewModel vm;
        /// <summary>
        /// Time of the previous key in the query box; txtVipQuery_KeyDown measures the gap between
        /// keystrokes against it.
        /// </summary>
        private DateTime txtQueryTime = DateTime.Now;

        public PaidVipView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations report Key.System with the real key in SystemKey, so the real key
            // is used for the lookup.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;

            // The lookup is keyed by this view's type, and unmatched keys carry on to normal
            // handling.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null))
            {
                e.Handled = true;
            }
        }

        private void AddKeyAction()
        {
            // Each action reads vm when its key is pressed, not when it is registered.
            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.PaidVipView_Close, () =>
                {
                    vm?.CloseCommand.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.PaidVipView_Pay, () =>
                {
                    vm?.PayCommand.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.PaidVipView_Up, () =>
                {
                    PageItem(Key.Up);
                    txtVipQuery.Focus();
                });

            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.PaidVipView_Down, () =>
                {
                    PageItem(Key.Down);
                    txtVipQuery.Focus();
                });

            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.PaidVipView_Detail, () =>
                {

                    // Opens details of the first checked plan; if none is checked, FirstOrDefault
                    // passes null to the command.
                    vm?.ShowDetailCommand.Execute(vm.DataModel.PaidTypeList.FirstOrDefault(o => o.Check));
                    this.Focus();
                    txtVipQuery.Focus();
                });

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            if ((this.DataContext as PaidVipViewModel) is PaidVipViewModel model)
            {
                vm = model;
                // The view passes itself to the load command before its quick keys are registered.
                vm.LoadCommand.Execute(this);
                AddKeyAction();

                // With continuous card reading on, a card is read only when no VIP code is set
                // yet.
                if (GlobalClass.IsContinueReadCard)
                {
                    // 读取会员号信息
                    if (string.IsNullOrEmpty(model?.DataModel?.VipCode))
                    {
                        ReadCard();
                    }
                }

                // ShowReadCard is forced off here, so the check below always passes and the
                // selection canvas margin is reset to zero.
                vm.DataModel.ShowReadCard = false;
                // 调整界面布局
                if (!vm.DataModel.ShowReadCard)
                {
                    this.canvasSelect.Margin = new Thickness(0);
                }

                // Keyboard focus on the control lets OnPreviewKeyDown see keys for the quick-key
                // lookup.
                this.Focusable = true;
                this.Focus();
            }
        }

        private void Init()
        {
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void txt_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.vm != null)
            {
                // While IsJump is set, clicking the query box does nothing.
                if(this.vm.DataModel.IsJump)
                {
                    return;
                }
            }

            this.vm.DataModel.ShowTip = false;
            vm?.ShowQueryVipCommand.Execute();
            txtVipQuery.Focus();
            // With all text selected, the next input replaces the previous query.
            txtVipQuery.SelectAll();
        }

        private void btnDetail_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the list item whose details are shown.
            vm?.ShowDetailCommand.Execute((sender as FrameworkElement).DataContext);
            this.Focus();
            txtVipQuery.Focus();
        }

        private void PageItem(Key key)
        {

            // The checked item is the current position; nothing happens when no item is checked.
            PlusDataInfoModel select =
            vm.DataModel.PaidTypeList.FirstOrDefault(o => o.Check);
            if (select == null)
            {
                return;
            }

            // Row is 1-based, so subtracting one gives the list index, and dividing by PageSize
            // gives its zero-based page; CurPage is compared as 1-based.
            int selectIndex = Convert.ToInt32 (select.Row) - 1;
            int pageIndex = selectIndex / listpage.PageSize;
            bool isChanged = false;
            var count = vm.DataModel.PaidTypeList.Count;
            if (key == Key.Up && selectIndex >= 0)
            {
                // If the selection lies off the page now shown, Up selects the last item of the
                // shown page instead; e.g. PageSize 5, CurPage 3, 12 items: 3*5-1 = 14 is clamped
                // to 11.
                if (pageIndex + 1 != listpage.CurPage)
                {
                    pageIndex = listpage.CurPage - 1;
                    selectIndex = listpage.CurPage * listpage.PageSize - 1;
                    if (selectIndex >= count)
                    {
                        selectIndex = count - 1;
                    }
                }
                else if (selectIndex > 0)
                {
                    // At index 0 nothing changes, and the same item is selected again below.
                    selectIndex--;
                    isChanged = true;
                }
            }

            if (key == Key.Down && (selectIndex + 1) <= vm.DataModel.PaidTypeList.Count)
            {

                // Down with the selection off the shown page picks that page's first item, e.g.
                // CurPage 2 with PageSize 5 gives index 5.
                if (pageIndex + 1 != listpage.CurPage)
                {
                    pageIndex = listpage.CurPage - 1;
                    selectIndex = pageIndex * listpage.PageSize;
                }

                else if (selectIndex + 1 < vm.DataModel.PaidTypeList.Count)
                {
                    selectIndex++;
                    isChanged = true;
                }
            }

            if (isChanged)
            {
                // The page flips only when a step crosses a boundary: PageSize 5, Row 6 gives
                // index 5 on page 1; Up moves to 4, whose page 0 is below 1, so UpAction runs.
                var i = selectIndex / listpage.PageSize;

                if (key == Key.Down && i > pageIndex)
                {

                    listpage.DownAction();
                    txtVipQuery.Focus();
                }
                if (key == Key.Up && i < pageIndex)
                {
                    listpage.UpAction();
                    txtVipQuery.Focus();
                }
            }

            // The selection always goes through SelectCommand, even when the index did not change.
            vm.SelectCommand.Execute(vm.DataModel.PaidTypeList[selectIndex]);

        }

        private void bdPage_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void txtVipQuery_KeyDown(object sender, KeyEventArgs e)
        {
            // An empty box restarts the timer and sets QueryOperator back to "0".
            if (string.IsNullOrEmpty(this.txtVipQuery.Text))
            {
                this.txtQueryTime = DateTime.Now;
                vm.DataModel.QueryOperator = "0";
                return;
            }

            DateTime currentTime = DateTime.Now;

            // A key less than 80 ms after the previous one sets QueryOperator to "3"; slower keys
            // don't reset it, so it stays "3" until the box is emptied.
            if (currentTime.Subtract(this.txtQueryTime).TotalMilliseconds < 80)
            {
                vm.DataModel.QueryOperator = "3";
            }

            this.txtQueryTime = currentTime;
        }

        private void btn_Recharge_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ReadCard()
        {
        }

        private void bd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm?.SelectCommand.Execute((sender as FrameworkElement).DataContext);
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            // With a card present and the read-card panel shown, this button interrupts the card
            // service instead of closing the dialog.
            if (GlobalClass.HasCard && vm.DataModel.ShowReadCard)
            {
                vm.cardService.BreakOperate();
                return;
            }
            else
            {
                vm?.CloseCommand.Execute();
            }

        }
    }
}
namespace K.CashierModule.Views.Dialogs.OrderInquiry
{
    using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
    using K.Controls.Controls;
    using K.Core.Definition;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    public partial class OrderExChangeOrderDetailsView : System.Windows.Controls.UserControl
    {
        private OrderExChangeOrderDetailsViewModel vm;
        /// <summary>
        /// Digits held in codeValue; cleared at two, after a match, or on any non-digit key.
        /// </summary>
        private int InputCount;
        private string codeValue = "";
        public OrderExChangeOrderDetailsView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            int keyValue = Convert.ToInt32(e.Key);
            // 156 is Key.System in WPF; for Alt combinations the real key is in SystemKey.
            if (keyValue == 156)
            {
                keyValue = Convert.ToInt32(e.SystemKey);
            }

            // Escape and the arrow keys go straight to view model commands and are marked handled
            // before any quick-key lookup.
            if (e.Key == Key.Escape)
            {
                vm?.CloseCmd.Execute();
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Up)
            {

                vm?.PageCmd.Execute("up");
                e.Handled = true;
                return;

            }

            if (e.Key == Key.Down)
            {

                vm?.PageCmd.Execute("down");
                e.Handled = true;
                return;

            }

            if (e.Key == Key.Left)
            {

                vm?.PagePayCmd.Execute("left");
                e.Handled = true;
                return;

            }

            if (e.Key == Key.Right)
            {

                vm?.PagePayCmd.Execute("right");
                e.Handled = true;
                return;
            }

            // Key.D0 to Key.D9 are 34 to 43 in WPF's Key enum; for these and the NumPad keys, the
            // last character of the key name is the digit.
            if (e.Key.ToString().Contains("NumPad") || (keyValue >= 34 && keyValue <= 43))
            {
                string code = e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
                int temp = 0;
                if (Int32.TryParse(code, out temp))
                {
                    codeValue += code;
                    InputCount++;
                }
                else
                {
                    codeValue = "";
                    InputCount = 0;
                }

                // After every digit the buffer is tried as a code with key value 0; e.g. pressing
                // 1 then 2 tries "1" and then "12", after which the buffer is cleared either way.
                if (QuickKeyManager.Instance.Exec(this.GetType(), 0, codeValue))
                {
                    codeValue = "";
                    InputCount = 0;
                }

                if (InputCount == 2)
                {
                    codeValue = "";
                    InputCount = 0;
                }

                // Digit keys return without setting Handled, so they still reach the focused
                // control.
                return;
            }

            if (QuickKeyManager.Instance.Exec(this.GetType(), keyValue, null))
            {
                e.Handled = true;
            }

            // Any other key, matched or not, throws away a partly typed code.
            codeValue = "";
            InputCount = 0;
        }

        private void mainCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if ((this.DataContext as OrderExChangeOrderDetailsViewModel) is OrderExChangeOrderDetailsViewModel model)
            {
                vm = model;
                LoadAction();
            }
            // Focus is taken even when DataContext holds no matching view model.
            this.Focus();
        }

        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate
                (QuickKeyDefined.OrderExChangeOrderDetailsView_Reprint, () =>
                {
                    vm?.RepeatExChangeOrderPrintCmd.Execute();
                });
        }
    }
}
