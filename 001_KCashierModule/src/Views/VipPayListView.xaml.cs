/*
 * Code-behind for a member payment list that routes keyboard shortcuts, button clicks and mouse
 * releases to commands on a VipPayListViewModel. The view model is taken from DataContext only
 * when the control loads, so until then every handler does nothing. Edit state is held both in
 * VipPayListModel.IsEdit and in each PayList entry's IsEdit, and the handlers read it to decide
 * whether to save, cancel or close the hosting window, and to switch the cancel button's text.
 * When the control unloads, the captured view model gets UnLoadData.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Model.Dialogs;
using K.Service;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    /// <summary>
    /// VipPayListView.xaml 的交互逻辑
    /// </summary>
    public partial class VipPayListView : UserControl
    {
        /// <summary>
        /// Null until UserControl_Loaded finds a VipPayListViewModel in DataContext; each handler
        /// below checks it first.
        /// </summary>
        private VipPayListViewModel vm;

        public VipPayListView()
        {
            InitializeComponent();
            // Cleanup runs only if a view model was captured; a control that never loaded skips
            // it.
            Unloaded += (o, s) =>
            {
                if (vm != null)
                {
                    vm.UnLoadData();
                }
            };
        }

        /// <summary>
        /// Keys map to the same handlers as the buttons, called with null sender and args since
        /// those handlers never read them; the base handler still runs afterwards for every key.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm != null)
            {
                switch (e.Key)
                {
                    case Key.X:
                        tbedit_PreviewMouseLeftButtonUp(null, null);
                        break;

                    // Up, Down and Enter act only in edit mode, saving with a direction string
                    // that SaveCommand receives.
                    case Key.Up: //上键
                        if (vm.VipPayListModel.IsEdit)
                        {
                            vm.SaveCommand.Execute("up");
                            // After the save, the first entry still flagged as editing has its
                            // flag set again; if none is flagged nothing happens.
                            PayVipPayDetailModel item1 = vm.VipPayListModel.PayList.Where(x => x.IsEdit).FirstOrDefault();
                            if (item1 != null) item1.IsEdit = true;
                        }
                        break;
                    case Key.Down: //下
                        if (vm.VipPayListModel.IsEdit)
                        {
                            vm.SaveCommand.Execute("down");
                            PayVipPayDetailModel item2 = vm.VipPayListModel.PayList.Where(x => x.IsEdit).FirstOrDefault();
                            if (item2 != null)
                            {
                                item2.IsEdit = true;
                                // Whenever an entry is still in edit after saving "down", this
                                // also marks the second row as editing, when PayList has one.
                                if (vm.VipPayListModel.PayList.Count > 1)
                                    vm.VipPayListModel.PayList[1].IsEdit = true;
                            }
                        }
                        break;

                    case Key.Enter:
                        if (vm.VipPayListModel.IsEdit)
                        {
                            // Enter saves in the same direction as Down but does not touch any
                            // row's flag afterwards.
                            vm.SaveCommand.Execute("down");
                        }
                        break;

                    case Key.Escape:
                        btnCancel_Click(null, null);
                        break;

                    case Key.F11://绑定F11收款
                        btnOK_Click(null, null);
                        break;

                    case Key.Delete://绑定Delete键
                        bddis_PreviewMouseLeftButtonUp(null, null);
                        break;
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 供收银页面调用的编辑属性
        /// </summary>
        public bool Edit
        {
            get
            {
                // Reports false rather than throwing when no view model has been captured yet.
                return vm != null ? vm.VipPayListModel.IsEdit : false;
            }
            set
            {
                if (vm != null)
                {
                    // The assigned value is not read: any assignment, true or false, opens edit
                    // mode exactly as the X key does.
                    tbedit_PreviewMouseLeftButtonUp(null, null);
                }
            }
        }

        #region 界面事件

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is VipPayListViewModel v)
            {
                vm = v;
                // Making the control focusable and focusing it lets OnPreviewKeyDown receive the
                // shortcuts.
                Focusable = true;
                Focus();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // In edit mode Cancel leaves editing and restores the cancel-payment caption;
                // otherwise it closes the window hosting this control.
                if (vm.VipPayListModel.IsEdit)
                {
                    vm.CancelCommand.Execute();
                    btnCancel.Text = Controls.Properties.Lang.bt_cancel_payment;
                }
                else
                {
                    Window.GetWindow(this)?.Close();
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                if (vm.VipPayListModel.IsEdit)
                {
                    // Pending edits are saved with an empty direction first, so payment runs on
                    // the saved values; PayCommand is skipped if null.
                    vm.SaveCommand.Execute("");
                }
                vm.PayCommand?.Execute();
            }
        }

        private void FindVisualChild()
        {
            // Every TextBoxEx under the list whose item is editing gets focus and selected text;
            // with several matches the last one found keeps focus.
            var items = FindVisualChild<TextBoxEx>(list);
            foreach (var item in items)
            {
                if (item.DataContext is PayVipPayDetailModel temp && temp.IsEdit)
                {
                    item.Focus();
                    item.SelectAll();
                }
            }
        }

        /// <summary>
        /// 查找控件的子代元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first walk that also descends into matches, so a T nested inside another T is
            // found, with each parent listed before its descendants; any exception yields null
            // instead of a list.
            try
            {
                List<T> tempList = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        tempList.Add((T)child);
                        var childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            tempList.AddRange(childOfChildren);
                        }
                    }
                    else
                    {
                        var childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null)
                        {
                            tempList.AddRange(childOfChildren);
                        };
                    }
                }
                return tempList;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        private void tbamt_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is TextBox txt)
            {
                // Runs on both enabling and disabling, focusing and selecting the box each time.
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void tbedit_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Edit mode needs at least one entry; with an empty list nothing opens.
            if (vm != null && vm.VipPayListModel.PayList.Count > 0)
            {
                // The dialog is looked up by the type name of VipPayListEditDialog; answering Yes
                // closes the window hosting this control.
                vm.dialogService.Show(typeof(VipPayListEditDialog).Name, new DialogParameters(""), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        Window.GetWindow(this)?.Close();
                    }
                });
                vm.EditCommand.Execute();
                // The cancel button now shows the leave-edit caption, which btnCancel_Click swaps
                // back when cancelling.
                btnCancel.Text = Controls.Properties.Lang.bt_out_edit;
            }
        }

        private void bddis_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // After deletion the first remaining entry is put into edit; if the list is now
                // empty no row is flagged.
                vm.DelCommand?.Execute();
                if (vm.VipPayListModel.PayList.Count > 0)
                {
                    vm.VipPayListModel.PayList[0].IsEdit = true;
                }
            }
        }

        #endregion
    }
}
