/*
 * Shows a searchable, paged list of VIP categories, built from Models.Warehouse items, and lets
 * the user pick one by keyboard or mouse. On load it focuses the search box and asks the view
 * model to load data. The oldStr field, shared by the Enter key and the search button, remembers
 * the text of the last query. When the text differs from oldStr, a new query runs. When it is
 * unchanged, the currently checked item is confirmed through CheckCmd. Up and Down move the Check
 * flag between rows and switch pages at the page edges. Escape runs ReturnCmd.
 */
using K.CashierModule.ViewModels.Dialogs.AddVIP;
using K.Controls.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.AddVIP
{
    /// <summary>
    /// VipClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class VIPClassifyView : UserControl
    {
        private VIPClassifyViewModel vm;
        /// <summary>
        /// 记录上一次的筛选条件
        /// </summary>
        string oldStr = string.Empty;
        public VIPClassifyView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // F10 arrives as Key.System, so the real key is read from SystemKey.
            if (e.Key == Key.System && e.SystemKey == Key.F10)
            {
                this.txtseach.Focus();
                this.txtseach.SelectAll();

                this.vm.IsKeyControlChecked = false;
            }
            else if (e.Key == Key.Return)
            {
                // For example, with oldStr empty, typing "gold" and pressing Enter runs a query.
                // Pressing Enter again with "gold" unchanged confirms the checked item.
                if (this.txtseach.IsFocused&&oldStr!=this.txtseach.Text)
                {
                    this.vm.IsKeyControlChecked = true;
                    oldStr = this.txtseach.Text;
                    this.vm.QueryCmd.Execute();
                    this.txtseach.Focus();
                    this.txtseach.SelectAll();
                }
                else if(oldStr==this.txtseach.Text)
                {
                    Models.Warehouse vip = this.vm.VIPTypeList.FirstOrDefault(p => p.Check);
                    if (vip != null)
                    {
                        this.vm?.CheckCmd.Execute(vip);
                    }
                }
                

                // Enter is always marked handled here, even when neither branch ran.
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.vm.ReturnCmd.Execute();
                e.Handled = true;
            }
            else if (e.Key == Key.Down ||
                e.Key == Key.Up)
            {
                //如果查询列表为空时，不进行上下键按下操作
                if (this.vm?.VIPTypeList?.Count > 0)
                {
                    // ToLower turns Key.Down and Key.Up into "down" and "up", the strings JumpItem
                    // expects. These keys are not marked handled.
                    JumpItem(e.Key.ToString().ToLower());
                }
            }
        }
        /// <summary>
        /// 上下键执行切行
        /// </summary>
        /// <param name="direction"></param>
        private void JumpItem(string direction)
        {
            // Moves only from an item already checked; with none checked the key does nothing.
            Models.Warehouse check = this.vm.VipTypes.FirstOrDefault(x => x.Check);
            if (check == null)
                return;

            if (direction == "up")
            {
                // Row is bounded by 1 and VIPTypeList.Count for the whole list, and by the first
                // and last Row in VipTypes for the current page.
                if (check.Row > 1)
                {
                    if (check.Row > this.vm.VipTypes.FirstOrDefault().Row)
                    {
                        check.Check = false;
                        this.vm.VipTypes.FirstOrDefault(x => x.Row == (check.Row - 1)).Check = true;
                    }
                    else
                    {
                        
                        this.vm.UpPageCommand.Execute("0");
                    }
                }
            }
            else if (direction == "down")
            {
                // For example, with 25 items in VIPTypeList and rows 11 to 20 in VipTypes: checked
                // row 20 fails 20 < 20, so DownPageCommand runs; checked row 15 moves to row 16.
                if (check.Row < this.vm.VIPTypeList.Count)
                {
                    if (check.Row < this.vm.VipTypes.LastOrDefault().Row)
                    {
                        check.Check = false;
                        this.vm.VipTypes.FirstOrDefault(x => x.Row == (check.Row + 1)).Check = true;
                    }
                    else
                    {
                        
                        this.vm.DownPageCommand.Execute();
                    }
                }
            }

        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            this.txtseach.Focus();
            this.txtseach.SelectAll();

            // this.vm is set only when the DataContext is a VIPClassifyViewModel; otherwise it
            // stays null.
            if (DataContext is VIPClassifyViewModel vm)
            {
                this.vm = vm;
                vm.LoadData();
            }


        }

        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (e.Source is Border border)
            {
                // The clicked border's DataContext is the list item, which is confirmed directly
                // without checking oldStr.
                if (border.DataContext is Models.Warehouse vipType)
                {
                    this.vm?.CheckCmd.Execute(vipType);
                }
            }
        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            // Repeats the Enter-key logic, so the button and Enter follow the same
            // query-or-confirm rule.
            if (this.txtseach.IsFocused && oldStr != this.txtseach.Text)
            {
                this.vm.IsKeyControlChecked = true;
                oldStr = this.txtseach.Text;
                this.vm.QueryCmd.Execute();
                this.txtseach.Focus();
                this.txtseach.SelectAll();
            }
            else if (oldStr == this.txtseach.Text)
            {
                Models.Warehouse vip = this.vm.VIPTypeList.FirstOrDefault(p => p.Check);
                if (vip != null)
                {
                    this.vm?.CheckCmd.Execute(vip);
                }
            }
        }

        private void clear_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
