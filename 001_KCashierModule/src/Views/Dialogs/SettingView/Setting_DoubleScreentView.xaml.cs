/*
 * Code-behind for the dual-screen settings view. On load it runs the view model's load command,
 * and three combo box items ask the view model to load dual-screen info with the codes "0", "1" or
 * "2". The image list can be reordered by drag and drop. Mouse move on the selected item starts a
 * move drag that carries its ImageFileModel. Drop moves that item to the target's position in both
 * the view model's ImgList and its parallel ImgArray of paths, keeping the two lists in the same
 * order. Three escape buttons act as the cancel button only while they are visible.
 */
using K.Controls.Controls;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 双屏
    /// </summary>
    public partial class Setting_DoubleScreentView :UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded; the handlers use null-conditional calls, so events before
        /// then do nothing.
        /// </summary>
        Setting_DoubleScreentViewModel vm = null;

        public Setting_DoubleScreentView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();


            if (this.DataContext is Setting_DoubleScreentViewModel vm)
            {
                this.vm = vm;
                vm.LoadCmd.Execute();
            }
        }

        private void ComboBoxItem_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm?.LoadDualscreenInfo("0");
        }
        private void ComboBoxItem_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            vm?.LoadDualscreenInfo("1");
        }
        private void ComboBoxItem_PreviewMouseLeftButtonUp_2(object sender, MouseButtonEventArgs e)
        {
            vm?.LoadDualscreenInfo("2");
        }
        /// <summary>
        /// 拖拽图片  源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moves that start on a Button are ignored, so pressing a button inside an item does
            // not begin a drag.
            if (e.OriginalSource is Button)
            {
                return;
            }
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // 通过坐标点来确定：拖拽的数据源
                Point point = e.GetPosition(imglist);
                HitTestResult result = VisualTreeHelper.HitTest(imglist, point);
                if (result == null)
                    return;
                // 可能拖拽还是ListBoxItem，也有可能是按钮ImageButton
                ListBoxItem item = result.VisualHit.FindVisualParent<ListBoxItem>();
                // A drag starts only from the currently selected item; a hit outside any
                // ListBoxItem is ignored.
                if (item == null || item.Content != imglist.SelectedItem)
                    return;
                DataObject data = new DataObject(item.Content as ImageFileModel);         // 准备数据
                // DoDragDrop blocks until the drop completes or is cancelled, and ListBox_Drop
                // runs during that call.
                DragDrop.DoDragDrop(imglist, data, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// 拖拽图片   目标
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            Point point = e.GetPosition(imglist);
            HitTestResult result = VisualTreeHelper.HitTest(imglist, point);
            if (result == null)
                return;

            // The payload is looked up by its type, which matches how the DataObject was built in
            // ListBox_PreviewMouseMove.
            if (!(e.Data.GetData(typeof(ImageFileModel)) is ImageFileModel sourceObj))      //源对象
            {
                return;
            }
            // Items with an empty ImgPath are front-end placeholders and can never be moved.
            if (string.IsNullOrEmpty(sourceObj.ImgPath))//这里主要为了区分前台的图片，是否是后台的图片   前台的图片是空白的
            {
                return;
            }

            ListBoxItem item = result.VisualHit.FindVisualParent<ListBoxItem>();
            if (item == null)
            {
                return;
            }
            var targetObj = item.Content as ImageFileModel;                             // 目标对象
            // Dropping an item on itself, or on content that is not an ImageFileModel, changes
            // nothing.
            if (targetObj == sourceObj || targetObj == null)
            {
                return;
            }
            // Placeholders cannot serve as drop targets either.
            if (string.IsNullOrEmpty(targetObj.ImgPath))
            {
                return;
            }


            // Both indexes are read from the displayed items before anything changes, and are used
            // only to choose the direction; equal indexes do nothing.
            var sourceObjIndex = imglist.Items.IndexOf(sourceObj);                                      // 源对象在ListBox中的位置                
            var targetObjIndex = imglist.Items.IndexOf(targetObj);                                      // 目标对象在ListBox中的位置

            // Moving down, for example dragging A onto C in [A,B,C,D]: removing A gives [B,C,D], C
            // is now at index 1, and inserting at 2 gives [B,C,A,D], so the source lands after the
            // target.
            if (sourceObjIndex < targetObjIndex)
            {
                if (vm?.ImgList != null)
                {
                    vm?.ImgList.Remove(sourceObj);
                    vm?.ImgList.Insert(vm.ImgList.IndexOf(targetObj) + 1, sourceObj);

                    //-因为显示这么麻烦， 所以这里同步更新1个ImgArray
                    vm?.ImgArray.Remove(sourceObj.ImgPath);
                    // ImgArray repeats the same remove-then-insert by path so it keeps ImgList's
                    // order; if two items share a path, IndexOf uses the first match.
                    vm?.ImgArray.Insert(vm.ImgArray.IndexOf(targetObj.ImgPath) + 1, sourceObj.ImgPath);
                }
            }
            else if (sourceObjIndex > targetObjIndex)
            {
                // Moving up, for example dragging D onto B in [A,B,C,D]: removing D gives [A,B,C],
                // B is at index 1, and inserting there gives [A,D,B,C], so the source lands before
                // the target.
                if (vm?.ImgList != null)
                {
                    vm?.ImgList.Remove(sourceObj);
                    vm?.ImgList.Insert(vm.ImgList.IndexOf(targetObj), sourceObj);

                    //-因为显示这么麻烦， 所以这里同步更新1个ImgArray
                    vm?.ImgArray.Remove(sourceObj.ImgPath);
                    vm?.ImgArray.Insert(vm.ImgArray.IndexOf(targetObj.ImgPath), sourceObj.ImgPath);
                }
            }
        }

        private void btnEscImg_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A button with IsCancel set is clicked by Escape, so the flag follows visibility and
            // a hidden button never takes Escape.
            if (this.btnEscImg.Visibility == Visibility.Visible)
            {
                this.btnEscImg.IsCancel = true;
            }
            else
            {
                this.btnEscImg.IsCancel = false;
            }
        }

        private void btnEscMiniImg_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same visibility rule as btnEscImg.
            if (this.btnEscMiniImg.Visibility == Visibility.Visible)
            {
                this.btnEscMiniImg.IsCancel = true;
            }
            else
            {
                this.btnEscMiniImg.IsCancel = false;
            }
        }

        private void btnEscSet_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Same visibility rule as btnEscImg.
            if (this.btnEscSet.Visibility == Visibility.Visible)
            {
                this.btnEscSet.IsCancel = true;
            }
            else
            {
                this.btnEscSet.IsCancel = false;
            }
        }
    }
}
