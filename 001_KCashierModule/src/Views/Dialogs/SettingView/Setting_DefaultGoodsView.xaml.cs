/*
 * Code-behind for a settings view of preset goods and tabs: it reorders the tab and goods lists by
 * drag and drop, and keeps their multi-selections in step while the view model is in edit mode. On
 * Loaded it takes the view model from DataContext, and every later handler reads lists and flags
 * through it. Each drop handler moves the dragged item inside the view model's TabList, EndTabList
 * or GoodsList, then passes the new order to SetPreSetting with a code per list: "300" for tabs,
 * "301" for end tabs, "200" for goods. The selection handlers set each other off through the
 * controls, and the _isClick flag tells the tab handler whether a change came from the goods list.
 */
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using K.CashierModule.Models.SettingView;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// Interaction logic for Setting_DefaultGoodsView.xaml
    /// </summary>
    public partial class Setting_DefaultGoodsView : UserControl
    {
        public Setting_DefaultGoodsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set only in UserControl_Loaded; handlers that use vm without a null check depend on
        /// Loaded having run with a matching DataContext.
        /// </summary>
        Setting_DefaultGoodsViewModel vm;
        /// <summary>
        /// Binds to the view model only when DataContext is a Setting_DefaultGoodsViewModel;
        /// otherwise vm keeps its earlier value and no subscription is made.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var ov = this.DataContext as Setting_DefaultGoodsViewModel;
            if (ov != null)
            {
                vm = ov;
                grid.Apply();
                // Lets the view model ask the view to select or clear goods, because SelectedItems
                // belongs to the ListBox rather than to the model.
                vm.RefreshSelect += RefreshSelect;
            }
        }

        /// <summary>
        /// 全选或清空商品
        /// </summary>
        /// <param name="type"></param>
        private void RefreshSelect(String type)
        {
            // "0" selects every goods item and "1" clears the selection. Any other string changes
            // nothing. Both branches then call UpDeleteTextShow so the view model's delete text
            // follows the new selection.
            if (type == "0")
            {
                goodsList.SelectAll();
                vm.UpDeleteTextShow();
            }

            if (type == "1")
            {
                goodsList.SelectedItems.Clear();
                vm.UpDeleteTextShow();
            }
        }

        #region 交换选择区顺序

        /// <summary>
        /// Turns vertical wheel motion into horizontal scrolling of the tab strip, and marks the
        /// event handled so the parent does not scroll as well.
        /// </summary>
        private void tabList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = ((ListBox)sender).GetChildObject<ScrollViewer>(null);
            if (scrollViewer != null && e.Delta != 0)
            {
                e.Handled = true;
                // Integer division: a Delta of 120 gives 120/120*2 = 2, so the offset drops by 2.
                // A Delta of -240 gives -4, so it rises by 4. A Delta of 60 gives 0 and nothing
                // moves. Wheel up scrolls left.
                double d = scrollViewer.HorizontalOffset - e.Delta / 120 * 2;
                scrollViewer.ScrollToHorizontalOffset(d);
            }
        }

        /// <summary>
        /// Starts a drag only while the left button is down, and only from the item that is already
        /// selected, so a press on an unselected item just selects it first.
        /// </summary>
        private void tabList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // In edit mode this list feeds the multi-selection handlers below, so no drag
                // starts then. ERP management also blocks reordering, but only for this list.
                if (vm?.DataModel?.IsEditMode == true || vm?.DataModel?.IsErpManagement == true) return;

                Point clickPoint = e.GetPosition(tabList);
                var result = VisualTreeHelper.HitTest(tabList, clickPoint);
                if (result == null) return;
                var listBoxItem = result.VisualHit.FindVisualParent<ListBoxItem>();
                if (listBoxItem == null || listBoxItem.Content != tabList.SelectedItem) return;
                // The DataObject carries the model instance itself, so the drop handler can find
                // it in the list by reference.
                var dragData = new DataObject(listBoxItem.Content as Setting_PreTabinfoModel);
                DragDrop.DoDragDrop(tabList, dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Moves the dragged tab next to the tab under the pointer. Example with [A,B,C,D]:
        /// dragging A onto C removes A to give [B,C,D]; C is then at 1, so A goes in at 2, giving
        /// [B,C,A,D]. Dragging D onto B gives [A,D,B,C]. A forward drop lands after the target and
        /// a backward drop lands before it.
        /// </summary>
        private void tabList_Drop(object sender, DragEventArgs e)
        {
            Point clickPoint = e.GetPosition(tabList);
            var result = VisualTreeHelper.HitTest(tabList, clickPoint);
            if (result == null) return;
            var dragData = (Setting_PreTabinfoModel)e.Data.GetData(typeof(Setting_PreTabinfoModel));
            // Data of another type or a tab with an empty tab_no is ignored, and so is a drop onto
            // the dragged tab itself.
            if (dragData == null || string.IsNullOrEmpty(dragData.tab_no)) return;

            var parent = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (parent == null) return;
            var dropData = parent.Content as Setting_PreTabinfoModel;
            if (dropData == dragData || dropData == null || string.IsNullOrEmpty(dropData.tab_no)) return;
            // Positions are read from the ListBox items, but the move is applied to
            // vm.DataModel.TabList, so this assumes the list shows that collection in its own
            // order. A dragged item that is not found (-1) ends the drop.
            int dragDataIndex = tabList.Items.IndexOf(dragData);
            if (dragDataIndex < 0) return;
            int dropDataIndex = tabList.Items.IndexOf(dropData);
            if (dragDataIndex < dropDataIndex)
            {
                if (vm?.DataModel?.TabList != null)
                {
                    // Remove must come before Insert, and the target index is looked up again
                    // after removal because removing an earlier item shifts the target down by
                    // one.
                    vm.DataModel.TabList.Remove(dragData);
                    vm.DataModel.TabList.Insert(vm.DataModel.TabList.IndexOf(dropData) + 1, dragData);
                }
            }
            else if (dragDataIndex > dropDataIndex)
            {
                if (vm.DataModel.TabList != null)
                {
                    vm.DataModel.TabList.Remove(dragData);
                    vm.DataModel.TabList.Insert(vm.DataModel.TabList.IndexOf(dropData), dragData);
                }
            }
            // Persists the tab order under code "300". It runs even when both indices are equal
            // and nothing moved.
            vm?.SetPreSetting("300", vm?.GetAfterSortListInfo_Tab(), null);
        }

        /// <summary>
        /// Same drag start as the tab list, but only edit mode blocks it; ERP management does not.
        /// </summary>
        private void endTabList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (vm?.DataModel?.IsEditMode == true) return;

                Point clickPoint = e.GetPosition(endTabList);
                var result = VisualTreeHelper.HitTest(endTabList, clickPoint);
                if (result == null) return;
                var listBoxItem = result.VisualHit.FindVisualParent<ListBoxItem>();
                if (listBoxItem == null || listBoxItem.Content != endTabList.SelectedItem) return;
                var dragData = new DataObject(listBoxItem.Content as Setting_PreTabinfoModel);
                DragDrop.DoDragDrop(endTabList, dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Applies the same rule as tabList_Drop to EndTabList: a forward drop lands after the
        /// target, a backward drop before it.
        /// </summary>
        private void endTabList_Drop(object sender, DragEventArgs e)
        {
            Point clickPoint = e.GetPosition(endTabList);
            var result = VisualTreeHelper.HitTest(endTabList, clickPoint);
            if (result == null) return;
            var dragData = (Setting_PreTabinfoModel)e.Data.GetData(typeof(Setting_PreTabinfoModel));
            if (dragData == null || string.IsNullOrEmpty(dragData.tab_no)) return;

            var parent = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (parent == null) return;
            var dropData = parent.Content as Setting_PreTabinfoModel;
            if (dropData == dragData || dropData == null || string.IsNullOrEmpty(dropData.tab_no)) return;
            int dragDataIndex = endTabList.Items.IndexOf(dragData);
            if (dragDataIndex < 0) return;
            int dropDataIndex = endTabList.Items.IndexOf(dropData);
            if (dragDataIndex < dropDataIndex)
            {
                if (vm?.DataModel?.EndTabList != null)
                {
                    vm.DataModel.EndTabList.Remove(dragData);
                    vm.DataModel.EndTabList.Insert(vm.DataModel.EndTabList.IndexOf(dropData) + 1, dragData);
                }
            }
            else if (dragDataIndex > dropDataIndex)
            {
                if (vm.DataModel.EndTabList != null)
                {
                    vm.DataModel.EndTabList.Remove(dragData);
                    vm.DataModel.EndTabList.Insert(vm.DataModel.EndTabList.IndexOf(dropData), dragData);
                }
            }

            // End-tab order is saved under "301" together with the tab_no of the current tab in
            // TabList, or null when no tab is current.
            vm?.SetPreSetting("301", vm?.GetAfterSortListInfo_EndTab(), vm?.DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
        }

        /// <summary>
        /// Goods can be dragged only while the current tab is "pos_preset"; the goods of other tabs
        /// are not reordered here.
        /// </summary>
        private void goodsList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (vm?.DataModel?.IsEditMode == true) return;
                if (vm.DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no != "pos_preset") return;
                Point clickPoint = e.GetPosition(goodsList);
                var result = VisualTreeHelper.HitTest(goodsList, clickPoint);
                if (result == null) return;
                var listBoxItem = result.VisualHit.FindVisualParent<ListBoxItem>();
                if (listBoxItem == null || listBoxItem.Content != goodsList.SelectedItem) return;
                var dragData = new DataObject(listBoxItem.Content as Setting_PreGoodsModel);
                DragDrop.DoDragDrop(goodsList, dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Moves goods within GoodsList the same way the tab drops move tabs, but checks Code
        /// instead of tab_no.
        /// </summary>
        private void goodsList_Drop(object sender, DragEventArgs e)
        {
            Point clickPoint = e.GetPosition(goodsList);
            var result = VisualTreeHelper.HitTest(goodsList, clickPoint);
            if (result == null) return;
            var dragData = (Setting_PreGoodsModel)e.Data.GetData(typeof(Setting_PreGoodsModel));
            if (dragData == null || string.IsNullOrEmpty(dragData.Code)) return;

            var parent = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (parent == null) return;
            var dropData = parent.Content as Setting_PreGoodsModel;
            if (dropData == dragData || dropData == null || string.IsNullOrEmpty(dropData.Code)) return;
            int dragDataIndex = goodsList.Items.IndexOf(dragData);
            int dropDataIndex = goodsList.Items.IndexOf(dropData);
            if (dragDataIndex < dropDataIndex)
            {
                if (vm?.DataModel?.GoodsList != null)
                {
                    vm.DataModel.GoodsList.Remove(dragData);
                    vm.DataModel.GoodsList.Insert(vm.DataModel.GoodsList.IndexOf(dropData) + 1, dragData);
                }
            }
            else if (dragDataIndex > dropDataIndex)
            {
                if (vm.DataModel.GoodsList != null)
                {
                    vm.DataModel.GoodsList.Remove(dragData);
                    vm.DataModel.GoodsList.Insert(vm.DataModel.GoodsList.IndexOf(dropData), dragData);
                }
            }
            // Saves the goods order under "200".
            vm?.SetPreSetting("200", vm?.GetAfterSortListInfo_Goods(), null);
        }

        /// <summary>
        /// Drags on the expanded tab list follow the same edit-mode rule as the end tab list.
        /// </summary>
        private void expandTabList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (vm?.DataModel?.IsEditMode == true) return;

                Point clickPoint = e.GetPosition(expandTabList);
                var result = VisualTreeHelper.HitTest(expandTabList, clickPoint);
                if (result == null) return;
                var listBoxItem = result.VisualHit.FindVisualParent<ListBoxItem>();
                if (listBoxItem == null || listBoxItem.Content != expandTabList.SelectedItem) return;
                var dragData = new DataObject(listBoxItem.Content as Setting_PreTabinfoModel);
                DragDrop.DoDragDrop(expandTabList, dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Reorders vm.DataModel.TabList, the same collection tabList_Drop changes, and saves with
        /// the same "300" code, so both views of the tabs share one order.
        /// </summary>
        private void expandTabList_Drop(object sender, DragEventArgs e)
        {
            Point clickPoint = e.GetPosition(expandTabList);
            var result = VisualTreeHelper.HitTest(expandTabList, clickPoint);
            if (result == null) return;
            var dragData = (Setting_PreTabinfoModel)e.Data.GetData(typeof(Setting_PreTabinfoModel));
            if (dragData == null || string.IsNullOrEmpty(dragData.tab_no)) return;

            var parent = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (parent == null) return;
            var dropData = parent.Content as Setting_PreTabinfoModel;
            if (dropData == dragData || dropData == null || string.IsNullOrEmpty(dropData.tab_no)) return;
            int dragDataIndex = expandTabList.Items.IndexOf(dragData);
            if (dragDataIndex < 0) return;
            int dropDataIndex = expandTabList.Items.IndexOf(dropData);
            if (dragDataIndex < dropDataIndex)
            {
                if (vm?.DataModel?.TabList != null)
                {
                    vm.DataModel.TabList.Remove(dragData);
                    vm.DataModel.TabList.Insert(vm.DataModel.TabList.IndexOf(dropData) + 1, dragData);
                }
            }
            else if (dragDataIndex > dropDataIndex)
            {
                if (vm.DataModel.TabList != null)
                {
                    vm.DataModel.TabList.Remove(dragData);
                    vm.DataModel.TabList.Insert(vm.DataModel.TabList.IndexOf(dropData), dragData);
                }
            }
            vm?.SetPreSetting("300", vm?.GetAfterSortListInfo_Tab(), null);
        }

        #endregion

        /// <summary>
        /// Set by goodsList_SelectionChanged just before it changes the tab selection, so that
        /// tabList_SelectionChanged does not select all or clear the goods in reply; that handler
        /// resets it.
        /// </summary>
        private bool _isClick;
        /// <summary>
        /// When false, tabList_SelectionChanged copies single tab selections into expandTabList.
        /// </summary>
        private bool _isExpand;

        #region 同步操作(ListBox)

        /// <summary>
        /// Runs only in edit mode with a multi-select tab list, and only for changes of exactly one
        /// item; SelectAll and other bulk changes fall through both branches. Adding the current
        /// editable tab ("pos_preset" or can_edit "1") selects all its goods, and removing it
        /// clears them.
        /// </summary>
        private void tabList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.DataModel?.IsEditMode == true && tabList.SelectionMode != SelectionMode.Single)
            {
                if (e.AddedItems.Count == 1)
                {
                    var currentTabNo = vm.DataModel?.TabList?.FirstOrDefault(x => x.IsCurrent)?.tab_no;
                    var model = e.AddedItems[0] as Setting_PreTabinfoModel;
                    if (!_isExpand) expandTabList.SelectedItems.Add(model);
                    // When _isClick is true the goods list caused this add, which it makes only
                    // once every goods item is already selected, so no select-all is needed.
                    if ((model.tab_no == "pos_preset" || model.can_edit == "1") && !_isClick && currentTabNo == model.tab_no)
                    {
                        goodsList.SelectAll();
                    }
                }
                else if (e.RemovedItems.Count == 1)
                {
                    var currentTabNo = vm.DataModel?.TabList?.FirstOrDefault(x => x.IsCurrent)?.tab_no;
                    var model = e.RemovedItems[0] as Setting_PreTabinfoModel;
                    if (!_isExpand) expandTabList.SelectedItems.Remove(model);
                    if (model.tab_no == "pos_preset" || model.can_edit == "1")
                    {
                        // Example: with the current tab selected, the user unselects one of its 5
                        // goods. The goods handler removes the tab with _isClick true, so the
                        // other 4 goods stay selected here instead of being cleared.
                        if (!_isClick && currentTabNo == model.tab_no)
                        {
                            goodsList.SelectedItems.Clear();
                        }
                    }
                }
                // Cleared after every change handled in edit mode, so the flag covers only the one
                // change it was set for.
                _isClick = false;
            }
        }

        /// <summary>
        /// Keeps the current tab selected exactly when all its goods are: selecting the last
        /// unselected goods item selects the tab, and unselecting any goods item unselects it.
        /// </summary>
        private void goodsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.DataModel?.IsEditMode == true && goodsList.SelectionMode != SelectionMode.Single)
            {
                var model = vm.DataModel?.TabList?.FirstOrDefault(x => x.IsCurrent);
                if (e.AddedItems.Count == 1)
                {
                    // Example: with 5 goods, selecting the fifth makes SelectedItems.Count 5,
                    // equal to Items.Count 5, so the current tab is added.
                    if (!tabList.SelectedItems.Contains(model) && goodsList.SelectedItems.Count == goodsList.Items.Count)
                    {
                        _isClick = true;
                        tabList.SelectedItems.Add(model);
                    }
                }
                else if (e.RemovedItems.Count == 1)
                {
                    if (tabList.SelectedItems.Contains(model))
                    {
                        _isClick = true;
                        tabList.SelectedItems.Remove(model);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors one-item changes from the expanded tab list into tabList. That in turn runs
        /// tabList_SelectionChanged, with its select-all or clear of the goods for the current tab.
        /// </summary>
        private void expandTabList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.DataModel?.IsEditMode == true && expandTabList.SelectionMode != SelectionMode.Single)
            {
                if (e.AddedItems.Count == 1)
                {
                    var model = e.AddedItems[0] as Setting_PreTabinfoModel;
                    tabList.SelectedItems.Add(model);
                }
                else if (e.RemovedItems.Count == 1)
                {
                    var model = e.RemovedItems[0] as Setting_PreTabinfoModel;
                    tabList.SelectedItems.Remove(model);
                }
            }
        }
        #endregion

        /// <summary>
        /// Shows or hides the second-level category row. When ClassifyChecked is true, the row
        /// becomes 64 high and goodsList switches to the two-sort style. Otherwise the row
        /// collapses to 0 and the plain style returns. Both styles come from this control's own
        /// Resources.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (vm?.DataModel.ClassifyChecked == true)
            {
                twoSortRow.Height = new GridLength(64);
                goodsList.Style = (Style)Resources["GoodsListBoxStyle_ShowTwoSort"];
            }
            else
            {
                twoSortRow.Height = new GridLength(0);
                goodsList.Style = (Style)Resources["GoodsListBoxStyle"];
            }
        }

        /// <summary>
        /// Drag start for the expanded end-tab list, blocked only in edit mode.
        /// </summary>
        private void expandTabListEnd_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (vm?.DataModel?.IsEditMode == true) return;

                Point clickPoint = e.GetPosition(expandTabListEnd);
                var result = VisualTreeHelper.HitTest(expandTabListEnd, clickPoint);
                if (result == null) return;
                var listBoxItem = result.VisualHit.FindVisualParent<ListBoxItem>();
                if (listBoxItem == null || listBoxItem.Content != expandTabListEnd.SelectedItem) return;
                var dragData = new DataObject(listBoxItem.Content as Setting_PreTabinfoModel);
                DragDrop.DoDragDrop(expandTabListEnd, dragData, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Reorders EndTabList the same way endTabList_Drop does and saves under "301" with the
        /// current tab_no, so both end-tab lists share one order.
        /// </summary>
        private void expandTabListEnd_Drop(object sender, DragEventArgs e)
        {
            Point clickPoint = e.GetPosition(expandTabListEnd);
            var result = VisualTreeHelper.HitTest(expandTabListEnd, clickPoint);
            if (result == null) return;
            var dragData = (Setting_PreTabinfoModel)e.Data.GetData(typeof(Setting_PreTabinfoModel));
            if (dragData == null || string.IsNullOrEmpty(dragData.tab_no)) return;

            var parent = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (parent == null) return;
            var dropData = parent.Content as Setting_PreTabinfoModel;
            if (dropData == dragData || dropData == null || string.IsNullOrEmpty(dropData.tab_no)) return;
            int dragDataIndex = expandTabListEnd.Items.IndexOf(dragData);
            if (dragDataIndex < 0) return;
            int dropDataIndex = expandTabListEnd.Items.IndexOf(dropData);
            if (dragDataIndex < dropDataIndex)
            {
                if (vm?.DataModel?.EndTabList != null)
                {
                    vm.DataModel.EndTabList.Remove(dragData);
                    vm.DataModel.EndTabList.Insert(vm.DataModel.EndTabList.IndexOf(dropData) + 1, dragData);
                }
            }
            else if (dragDataIndex > dropDataIndex)
            {
                if (vm.DataModel.EndTabList != null)
                {
                    vm.DataModel.EndTabList.Remove(dragData);
                    vm.DataModel.EndTabList.Insert(vm.DataModel.EndTabList.IndexOf(dropData), dragData);
                }
            }
            vm?.SetPreSetting("301", vm?.GetAfterSortListInfo_EndTab(), vm?.DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
        }
    }
}
