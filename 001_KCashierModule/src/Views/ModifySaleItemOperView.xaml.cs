/*
 * Lets the cashier pick or type the salesperson (operator) for a sale item. On load, the control
 * takes the item from the hosting window's ModifySaleItemViewModel, hands it to its own
 * ModifySaleItemOperViewModel, sizes the salesperson tiles, and wires the masked input box's
 * callbacks. The operator grid and the on-screen keyboard share the same area and take turns being
 * visible. Clicking a tile copies its number into the input box. Confirming by button or Enter
 * runs SearchCommand first and SaveCommand only if no error message came back. Paging and arrow
 * images drive UpCommand and DownCommand.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifySaleItemOperView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleItemOperView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded after both data contexts are found; the other handlers
        /// check it for null before use, except btn_Click.
        /// </summary>
        ModifySaleItemOperViewModel vm = null;

        public ModifySaleItemOperView()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter confirms through the same path as the confirm button.
            if (e.Key == Key.Enter)
            {
                btn_Click(null, null);
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The hosting window's data context supplies the sale item being edited; if it is
            // another type, nothing is wired up.
            ModifySaleItemViewModel viewModel = (Window.GetWindow(this)?.DataContext) as ModifySaleItemViewModel;
            if (viewModel != null)
            {
                ModifySaleItemOperViewModel vm = this.DataContext as ModifySaleItemOperViewModel;
                if (vm != null)
                {
                    vm.LoadData(viewModel.ModifySaleItemModel.Item);
                    this.vm = vm;
                    // Splits the list area into three tile widths after a 36-pixel allowance, e.g.
                    // width 636 gives tiles of 200.
                    if (this.itemList.ActualWidth > 0)
                        vm.ModifySaleItemOperModel.BorderW = (itemList.ActualWidth - 36) / 3;
                    // Splits the height into four rows after a 48-pixel allowance, e.g. height 448
                    // gives tiles of 100.
                    if (this.itemList.ActualHeight > 0)
                        vm.ModifySaleItemOperModel.BorderH = (itemList.ActualHeight - 48) / 4;
                    // Any typing brings up the keyboard and hides the tile grid.
                    this.masktb.TextChangeAction = (s) =>
                    {
                        this.keyboard.Visibility = System.Windows.Visibility.Visible;
                        this.opergrid.Visibility = System.Windows.Visibility.Hidden;
                    };

                    // Toggles between grid and keyboard: the keyboard takes the grid's current
                    // visibility and the grid gets the opposite, e.g. grid Visible makes keyboard
                    // Visible and grid Hidden; a Collapsed grid changes only the keyboard.
                    this.masktb.MouseDownAction = () =>
                    {
                        this.masktb.IsEdit = true;
                        this.keyboard.Visibility = this.opergrid.Visibility;
                        if (this.keyboard.Visibility == Visibility.Visible)
                            this.opergrid.Visibility = Visibility.Hidden;
                        else if (this.keyboard.Visibility == Visibility.Hidden)
                            this.opergrid.Visibility = Visibility.Visible;
                    };

                    // Same toggle as MouseDownAction, triggered through the box's message
                    // callback.
                    this.masktb.MsgAction = () =>
                    {
                        this.masktb.IsEdit = true;
                        this.keyboard.Visibility = this.opergrid.Visibility;
                        if (this.keyboard.Visibility == Visibility.Visible)
                            this.opergrid.Visibility = Visibility.Hidden;
                        else if (this.keyboard.Visibility == Visibility.Hidden)
                            this.opergrid.Visibility = Visibility.Visible;
                    };

                    // Starts with the item's current salesperson number, the dian key hidden, zero
                    // spanning three columns, and the tile grid showing.
                    this.masktb.Txt = viewModel.ModifySaleItemModel.Item.SalesNo;
                    this.masktb.IsEdit = true;
                    this.dian.Visibility = System.Windows.Visibility.Hidden;
                    this.zero.SetValue(Grid.ColumnSpanProperty, 3);
                    this.keyboard.Visibility = System.Windows.Visibility.Hidden;
                    this.opergrid.Visibility = System.Windows.Visibility.Visible;

                    // Lets the view model report errors through the inline tip instead of a
                    // dialog.
                    vm.ShowErrorTip = ShowErrorTip;
                }
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.vm != null)
            {
                FrameworkElement element = sender as FrameworkElement;
                if (element != null && element.Tag != null)
                {
                    // The image's Tag picks the direction: "left" pages up, "right" pages down.
                    if (element.Tag.ToString() == "left")
                        this.vm.UpCommand?.Execute();
                    if (element.Tag.ToString() == "right")
                        this.vm.DownCommand?.Execute();
                }
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // An empty box is rejected only when the model says a salesperson is mandatory.
            if (this.vm.ModifySaleItemOperModel.IsMastInputSaleman && string.IsNullOrEmpty(this.masktb.Txt))
            {
                ShowErrorTip("请输入营业员！");
                return;
            }
            this.vm.SearchCommand?.Execute(this.masktb.Txt);
            // ErrorMsg is read right after SearchCommand runs with the entered text; if it is
            // non-empty, a warning dialog shows it, the box stays editable, and nothing is saved.
            if (!string.IsNullOrEmpty(this.vm.ModifySaleItemOperModel.ErrorMsg))
            {
                this.vm.dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={this.vm.ModifySaleItemOperModel.ErrorMsg}&text=我知道了"), null);
                this.masktb.IsEdit = true;
                return;
            }
            // On success the box shows the resolved operator and is locked before saving.
            this.masktb.Txt = this.vm.ModifySaleItemOperModel.InputOper;
            this.masktb.IsEdit = false;
            this.vm.SaveCommand?.Execute();
        }

        private void Pagination_PageUpdated(object sender, K.Controls.Tools.FunctionEventArgs<int> e)
        {
            if (this.vm != null)
            {
                // Moves by one page per event whatever the distance, e.g. a jump from page 2 to 5
                // runs DownCommand once; an equal page does nothing.
                if (e.Info > this.vm.ModifySaleItemOperModel.CurPage)
                    this.vm.DownCommand?.Execute();
                else if (e.Info < this.vm.ModifySaleItemOperModel.CurPage)
                    this.vm.UpCommand?.Execute();
            }
        }

        private void bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.vm != null)
            {
                FrameworkElement bd = sender as FrameworkElement;
                if (bd != null)
                {
                    Saleman man = bd.DataContext as Saleman;
                    if (man != null)
                    {
                        // Single selection: every salesperson is unchecked before the clicked one
                        // is checked.
                        foreach (var item in this.vm.ModifySaleItemOperModel.ListSaleMan)
                        {
                            item.Check = false;
                        }
                        man.Check = true;
                        // Puts the clicked salesperson's number in the input box; saving still
                        // needs a confirm.
                        this.masktb.Txt = man.No;
                    }
                }
            }
        }

        private void masktb_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Touching the input box dismisses any error tip.
            this.focusTip.Visibility = Visibility.Hidden;
        }

        private void ShowErrorTip(string msg)
        {
            // Besides showing the message, this flags the box so it displays its tip state.
            this.focusTip.Visibility = Visibility.Visible;
            this.focusTip.Text = msg;
            this.masktb.IsShowTip = true;
        }
    }
}
