/*
 * Code-behind for a tabbed printer settings control. Each tab's preview mouse-down handler first
 * runs the CheckData_ guards for the other tabs. A guard asks the view model to show a prompt when
 * its tab is selected and has changes. A false answer cancels the tab switch. Otherwise the
 * handler selects the tab and lets the view model load or register that tab's data. The file also
 * sizes the serial-port drop-downs, swaps the save panel for a virtual keyboard and keeps USB
 * printer choices exclusive.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    public partial class PrintView : UserControl
    {
        /// <summary>
        /// Cached from DataContext in this_Loaded and used by every handler; it stays null if the
        /// DataContext is not a PrintViewModel.
        /// </summary>
        private PrintViewModel vm;
        public PrintView()
        {
            InitializeComponent();
            // IsLoad is set back to false here and set to true again by the small-ticket tab
            // handler.
            this.Unloaded += (s, e) => vm.IsLoad = false;
        }
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化VM
            if (this.DataContext is PrintViewModel vm)
            {
                // The pattern variable shadows this field, so the field has to be written through
                // this.
                this.vm = vm;
            }

            load.Visibility = Visibility.Hidden;
            // The drop-down limits below subtract fixed offsets from this height. For example, a
            // height of 600 gives 396 for the port and baud rate lists, 262 for data bits, 272 for
            // check bits and 148 for stop bits.
            var tabItemFlowDoc = this.tabControl.ActualHeight; //获取TabControl的实际可用高度

            combox_Port.MaxDropDownHeight = tabItemFlowDoc - 204;
            combox_Baudrate.MaxDropDownHeight = tabItemFlowDoc - 204;
            combox_Databit.MaxDropDownHeight = tabItemFlowDoc - 338;
            combox_Checkbit.MaxDropDownHeight = tabItemFlowDoc - 328;
            combox_Stopbit.MaxDropDownHeight = tabItemFlowDoc - 452;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // GetWindow returns null when the control is not hosted in a window, and the ?.
                // then skips the close.
                Window.GetWindow(this)?.Close();
            }
            base.OnKeyDown(e);
        }
        private void TextBoxEx_GotFocus(object sender, RoutedEventArgs e)
        {
            // The keyboard takes the place of the save panel only when the view model has the
            // virtual keyboard turned on.
            if (vm?.IsOpenVirtualKeyboard == true)
            {
                savegrid.Visibility = Visibility.Hidden;
                keyboard.Visibility = Visibility.Visible;
            }
        }
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            load.Visibility = Visibility.Visible;
            // The "Usb" argument is passed to the view model's search command, with the load
            // indicator shown before the call and hidden after it.
            vm.SearchCommand.Execute("Usb");
            load.Visibility = Visibility.Hidden;
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            var source = ((FrameworkElement)e.Source).DataContext;
            if (source is UsbPrint usb)
            {
                // This clears the Check flag on every printer whose Name differs from the toggled
                // one, so one name stays checked. Entries that share that name are left unchanged.
                var ls = vm.PrintModel.UsbPrintList.Where(x => x.Name != usb.Name).ToList();
                if (ls != null)
                {
                    ls.ForEach(x => x.Check = false);
                }
            }
        }

        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each click toggles between keyboard and save panel and swaps the icon to match. A
            // Collapsed keyboard matches neither case, so nothing changes.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Hidden;
                    savegrid.Visibility = Visibility.Visible;
                    break;

                case Visibility.Hidden:
                    // Showing the keyboard again still depends on the setting, while hiding it
                    // never does.
                    if (vm?.IsOpenVirtualKeyboard == true)
                    {
                        keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        savegrid.Visibility = Visibility.Hidden;
                        keyboard.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Each CheckData_ method returns true when its tab is not selected or shows no change.
        /// Otherwise it returns whatever ShowTips answers, and a false answer blocks the tab
        /// switch.
        /// </summary>
        private bool CheckData_Small()
        {
            var result = true;
            if (this.tabtictik.IsSelected)
            {

                if (this.tabtictik.Content is SmallTicketSettingView smallTicketView)
                {
                    if (smallTicketView.DataContext is SmallTicketSettingViewModel smallTicketViewModel)
                    {
                        if (smallTicketViewModel.HasChanged())
                        {
                            result = vm.ShowTips();
                        }
                    }
                }
            }
            return result;
        }
        private bool CheckData_interval()
        {
            var result = true;
            if (this.tabinterval.IsSelected)
            {
                // For this tab the change test is CheckUsbPrint_interval rather than a HasChanged
                // method.
                if (vm.CheckUsbPrint_interval())
                {
                    result = vm.ShowTips();
                }
            }
            return result;
        }
        private bool CheckData_PrintCom()
        {
            var result = true;
            if (this.tabprintcom.IsSelected)
            {
                if (vm.HasChanged_PrintCom())
                {
                    result = vm.ShowTips();
                }
            }
            return result;
        }
        private bool CheckData_Titck()
        {
            var result = true;
            if (this.tabtill.IsSelected)
            {
                if (this.tabtill.Content is TillView process)
                {
                    if (process.DataContext is TillViewModel processVM)
                    {
                        if (processVM.HasChanged())
                        {
                            result = vm.ShowTips();
                        }
                    }
                }
            }
            return result;
        }
        private bool CheckData_Printsett()
        {
            var result = true;
            if (this.tabprintsett.IsSelected)
            {
                // The print settings tab uses HasChanged_PrintInterval as its change test.
                if (vm.HasChanged_PrintInterval())
                {
                    result = vm.ShowTips();
                }
            }
            return result;
        }
        private void tabtictik_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is set before the guards run, so it stays true even when the switch is
            // cancelled.
            vm.IsLoad = true;
            if (e.Source is TabItem)
            {
                //检查其他Tab点击是否发生了改变操作
                if (!CheckData_interval() || !CheckData_PrintCom() || !CheckData_Titck() || !CheckData_Printsett())
                {
                    // Marking the preview event handled stops the TabItem from taking the click,
                    // so the current tab stays selected.
                    e.Handled = true;
                    return;
                }
                // The tab is selected here so that the IsSelected test below already sees the new
                // tab before its data loads.
                if (e.Source is TabItem item) item.IsSelected = true;

                if (this.tabtictik.IsSelected)
                {
                    if (this.tabtictik.Content is SmallTicketSettingView smallTicketView)
                    {
                        if (smallTicketView.DataContext is SmallTicketSettingViewModel smallTicketViewModel)
                        {
                            // The small-ticket view model receives its own view when it loads
                            // data.
                            smallTicketViewModel.LoadData(smallTicketView);
                        }
                    }
                }


            }
        }
        private void tabinterval_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                //检查其他Tab点击是否发生了改变操作
                if (!CheckData_Small() || !CheckData_PrintCom() || !CheckData_Titck() || !CheckData_Printsett())
                {
                    e.Handled = true;
                    return;
                }
                if (e.Source is TabItem item)
                {
                    item.IsSelected = true;
                    // The view model reloads only when the tab item's DataContext is a
                    // PrintViewModel.
                    if (item.DataContext is PrintViewModel pvm) pvm.LoadData();
                }
                // Registration runs after the guards pass and the tab is selected.
                vm.RegistPrintInter();
            }
        }
        private void tabtill_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                //检查其他Tab点击是否发生了改变操作
                if (!CheckData_Small() || !CheckData_interval() || !CheckData_PrintCom() || !CheckData_Printsett())
                {
                    e.Handled = true;
                    return;
                }
                if (e.Source is TabItem item) item.IsSelected = true;
            }
        }
        private void tabprintcom_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                //检查其他Tab点击是否发生了改变操作
                if (!CheckData_Small() || !CheckData_interval() || !CheckData_Titck() || !CheckData_Printsett())
                {
                    e.Handled = true;
                    return;
                }
                if (e.Source is TabItem item)
                {
                    item.IsSelected = true;
                    if (item.DataContext is PrintViewModel pvm) pvm.LoadData();
                }
                // This mirrors the interval tab: reload first, then RegistPrintCom once the tab is
                // active.
                vm.RegistPrintCom();
            }
        }
        private void tabprintsett_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                //检查其他Tab点击是否发生了改变操作
                if (!CheckData_Small() || !CheckData_interval() || !CheckData_PrintCom() || !CheckData_Titck())
                {
                    e.Handled = true;
                    return;
                }
                if (e.Source is TabItem item) item.IsSelected = true;
                // Unlike the interval and port tabs, this tab does not call LoadData before it
                // registers.
                vm.RegistPrintSett();
            }
        }
    }
}
