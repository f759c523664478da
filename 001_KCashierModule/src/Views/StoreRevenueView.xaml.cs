/*
 * Shows stores as a paged grid of tiles and lets the cashier pick one by keyboard or mouse,
 * handing the chosen store to the view model's next command. On Loaded the view takes its view
 * model from DataContext, binds the arrow quick keys to SelectReason and sizes the tiles. Arrow
 * moves go through QuickKeyManager, which calls SelectReason; that method keeps the selection in
 * the IsSelectStore flags of the current page's list and turns pages through the pagination
 * control at the edges. Escape and the close buttons run CloseCommand.
 */
using J.Core.Ioc;
using K.CashierModule.Models;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// StoreRevenueView.xaml 的交互逻辑
    /// </summary>
    public partial class StoreRevenueView : UserControl
    {
        
        public StoreRevenueView(IContainerExtension containerExtension)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until Loaded finds a StoreRevenueViewModel in DataContext.
        /// </summary>
        private ViewModels.StoreRevenueViewModel vm;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape and Enter are acted on before the quick-key lookup, so they run whether or
            // not QuickKeyManager also handles the key.
            if (e.Key == Key.Escape)
            {
                vm?.CloseCommand?.Execute();
            }
            if (e.Key == Key.Enter)
            {
                // FirstOrDefault gives null when no store is flagged, and that null is what goes
                // to BtnNextCommand.
                var SelectedStore = vm.StoreRevenueModel.StoreProject_List.FirstOrDefault(x => x.IsSelectStore);
                vm?.BtnNextCommand.Execute(SelectedStore);
            }
            // The key's enum value, as an integer, is looked up against this view type; only a key
            // QuickKeyManager reports as handled stops further routing.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
                e.Handled = true;

            base.OnPreviewKeyDown(e);
        }



        #region 加载
        int CurrentIndex;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.StoreRevenueViewModel storeRevenueViewModel)
            {
                AutoControl.Apply(grid);
                vm = storeRevenueViewModel;
                this.Focusable = true;
                this.Focus();
            }
            // These run on every Loaded, whether or not DataContext held the view model.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.StoreRevenueView_Up, () => SelectReason(Key.Up));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.StoreRevenueView_Down, () => SelectReason(Key.Down));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.StoreRevenueView_Left, () => SelectReason(Key.Left));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.StoreRevenueView_Right, () => SelectReason(Key.Right));
            ReSize();
        }
        #endregion
        #region 尺寸变化
        private void ReSize()
        {
            // Example: grid.Width 1400 and RowsCount 4 give (1400 - 280 - 40 * 3) / 4 = 250 per
            // tile, the 40 being the gap between neighbouring tiles. It is worked out only on
            // Loaded.
            vm.StoreRevenueModel.ItemWidth = ((grid.Width - 180 - 100) - 40 * (vm.StoreRevenueModel.RowsCount - 1)) / vm.StoreRevenueModel.RowsCount;
            vm.StoreRevenueModel.ItemHeight = 280;
        }
        #endregion

        #region 键盘选择
        /// <summary>
        /// Tiles per row; the index steps and edge checks below depend on it.
        /// </summary>
        const int columns_max = 4;

        /// <summary>
        /// 选择门店
        /// </summary>
        /// <param name="_key">方向</param>
        private void SelectReason(Key _key)
        {
            // Stops when either list is empty; a null list gives false here and does not stop it.
            if (vm.AllStoreProjectList?.Count <= 0 || vm.StoreRevenueModel.StoreProject_List?.Count <= 0)
            {
                return;
            }

            bool IsChangePage = false;
            // One-based position of the selected tile, or 0 when none is selected.
            int CurrentIndex = vm.StoreRevenueModel.StoreProject_List.FindIndex(p => p.IsSelectStore) + 1;


            // Every flag is cleared first, so on a page change no tile stays selected.
            vm.StoreRevenueModel.StoreProject_List.ForEach(p =>
            {
                p.IsSelectStore = false;
            });


            switch (_key)
            {

                case Key.Up:
                    {
                        // Example: 6 moves up to 2; from 3 on a page after the first, the previous
                        // page is shown instead.
                        if (CurrentIndex - columns_max > 0)
                        {
                            CurrentIndex -= columns_max;
                        }
                        else
                        {
                            if (CurrentIndex - columns_max <= 0 && pagination.PageIndex != 1)
                            {
                                IsChangePage = true;
                                pagination.LeftBtn_Click(null, null);
                            }
                        }
                    }
                    break;
                case Key.Down:
                    {
                        // Example with 8 tiles: 3 moves down to 7, while 5 would reach 9 and calls
                        // for the next page when there is more than one page.
                        if (CurrentIndex + columns_max <= vm.StoreRevenueModel.StoreProject_List?.Count)
                        {
                            CurrentIndex += columns_max;
                        }
                        else
                        {
                            if (CurrentIndex + columns_max > vm.StoreRevenueModel.StoreProject_List?.Count && vm.StoreRevenueModel.TotalPage > 1)
                            {
                                IsChangePage = true;
                                pagination.RightBtn_Click(null, null);
                            }
                        }
                    }
                    break;
                case Key.Left:
                    {
                        // Only the first column of the first two rows (positions 1 and 5) turns
                        // back a page; elsewhere, or on page 1, the selection steps left unless it
                        // is already at 1.
                        if (CurrentIndex == 1 || CurrentIndex == columns_max + 1)
                        {
                            if (pagination.PageIndex != 1)
                            {
                                IsChangePage = true;
                                pagination.LeftBtn_Click(null, null);
                                break;
                            }
                        }

                        if (CurrentIndex - 1 >= 1)
                        {
                            CurrentIndex--;
                        }
                    }
                    break;
                case Key.Right:
                    {
                        // Positions 4 and 8 end the first two rows; there the next page is shown
                        // unless this is the last one.
                        if (CurrentIndex == columns_max || CurrentIndex == columns_max * 2)
                        {
                            if (pagination.PageIndex != vm.StoreRevenueModel.TotalPage)
                            {
                                IsChangePage = true;
                                pagination.RightBtn_Click(null, null);
                                break;
                            }
                        }
                        if (CurrentIndex + 1 <= vm.StoreRevenueModel.StoreProject_List?.Count)
                        {
                            CurrentIndex++;
                        }
                    }
                    break;
                default:
                    break;
            }

            if (IsChangePage)
            {
                return;
            }

            // Reached with 0 when nothing was selected and the key did not move it, e.g. Up on
            // page 1, so the first tile gets selected.
            if (CurrentIndex < 1)
            {
                CurrentIndex = 1;
            }
            vm.StoreRevenueModel.StoreProject_List[CurrentIndex - 1].IsSelectStore = true;




        }
        #endregion

       
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            vm?.CloseCommand?.Execute();
        }

        private void storeborder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // The clicked element's DataContext is the store tile's item.
                var storeProjectList = (sender as FrameworkElement).DataContext as StoreProjectList;
                if (storeProjectList!=null)
                {
                    foreach (var item in vm.StoreRevenueModel.StoreProject_List)
                    {
                        // Matching is by Code, so every item sharing that Code gets selected.
                        if (item.Code==storeProjectList.Code)
                        {
                            item.IsSelectStore = true;
                        }else
                        {
                            item.IsSelectStore= false;
                        }
                    }
                    vm?.BtnNextCommand.Execute(storeProjectList);
                }
            }
        }

        private void btn_ErrMessage(object sender, RoutedEventArgs e)
        {
           this.vm.CloseCommand?.Execute();
        }
    }
}
