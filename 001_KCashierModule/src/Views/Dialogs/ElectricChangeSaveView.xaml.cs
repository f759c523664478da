/*
 * Lets the user pick one entry from the view model's Amount_list with the Left and Right keys or
 * with radio buttons. The matching item is kept checked, CurrentIndex is kept in step, and
 * AfterBalance shows the Balance_list value at the same position. Return runs OKCommand, Escape
 * runs CloseCommand, and clicking the image closes the host window. On Loaded the control picks up
 * the view model and takes keyboard focus so the key handler receives input.
 */
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// ElectricChangeSaveView.xaml 的交互逻辑
    /// </summary>
    public partial class ElectricChangeSaveView : UserControl
    {
        /// <summary>
        /// Null until Loaded finds an ElectricChangeSaveViewModel in DataContext.
        /// </summary>
        ElectricChangeSaveViewModel vm;

        public ElectricChangeSaveView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    //向左移动
                    SetCheck("left");
                    break;
                case Key.Right:
                    //向右移动
                    SetCheck("right");
                    break;
                case Key.Return:
                    //ok
                    vm?.OKCommand.Execute();
                    break;
                case Key.Escape:
                    //关闭
                    vm?.CloseCommand.Execute();
                    break;
            }
        }

        /// <summary>
        /// CurrentIndex and each item's Index are strings, so the choice is matched by text. An
        /// unparsable CurrentIndex leaves the selection and the balance as they are.
        /// </summary>
        private void SetCheck(string operation)
        {
            string index = string.Empty;
            if (int.TryParse(vm.ModelData.CurrentIndex, out int current))
            {
                if (operation == "left")
                {
                    // Left stops at the first item: from "0" the index stays "0".
                    current = --current;
                    index = current >= 0 ? current.ToString() : "0";
                }
                else if (operation == "right")
                {
                    current = ++current;
                    // Right stops at the last position: with four items, from "3" the index stays
                    // "3".
                    index = current <= vm.ModelData.Amount_list?.Count - 1 ? current.ToString() : vm.ModelData.Amount_list?.Count - 1 + "";
                }
            }
            else
            {
                return;
            }

            //list check=true
            for (int i = 0; i < vm.ModelData.Amount_list?.Count; i++)
            {
                // Only the item whose Index text equals the new index is checked and all others
                // are cleared, so a single item stays selected.
                if (vm.ModelData.Amount_list[i].Index == index)
                {
                    vm.ModelData.Amount_list[i].Check = true;
                }
                else
                {
                    vm.ModelData.Amount_list[i].Check = false;
                }
            }

            vm.ModelData.CurrentIndex = index;
            // Balance_list is read at the same position, so it must line up with Amount_list for
            // AfterBalance to match the chosen item.
            vm.ModelData.AfterBalance = vm.ModelData.Balance_list[Convert.ToInt32(vm.ModelData.CurrentIndex)].ToString();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ElectricChangeSaveViewModel obj)
            {
                vm = obj;
                // Taking focus here lets Left, Right, Return and Escape reach OnPreviewKeyDown
                // without a click first.
                this.Focusable = true;
                this.Focus();
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton radioButton)
            {
                //list check=true
                for (int i = 0; i < vm.ModelData.Amount_list?.Count; i++)
                {
                    // Each radio button's Tag carries an item's Index text, matched the same way
                    // as in SetCheck.
                    if (vm.ModelData.Amount_list[i].Index == radioButton.Tag.ToString())
                    {
                        vm.ModelData.Amount_list[i].Check = true;
                    }
                    else
                    {
                        vm.ModelData.Amount_list[i].Check = false;
                    }
                }

                vm.ModelData.CurrentIndex = radioButton.Tag.ToString();
                vm.ModelData.AfterBalance = vm.ModelData.Balance_list[Convert.ToInt32(vm.ModelData.CurrentIndex)].ToString();
            }
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
