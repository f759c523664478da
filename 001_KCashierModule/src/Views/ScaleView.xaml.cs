/*
 * Code-behind for a scale settings panel that hands most of its work to a ScaleViewModel taken
 * from DataContext. Loading caches that view model in vm, loads its data and hooks two toggle
 * click handlers, which unloading unhooks. Tab clicks are intercepted in the preview phase: the
 * three unsaved-change checks run first, and only if all pass is the clicked tab selected and the
 * view model refreshed. Visibility changes on the scale and business grids copy saved serial
 * settings from ConfigHelper into ScaleModel and set tip flags. A key button shows or hides an
 * on-screen keyboard row.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.Models;
using K.Core.Common;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Model.Requests;

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO.Ports;
using K.Controls.Controls.Helper;
using K.CashierModule.Views;
using K.CashierModule;
using System.Windows.Threading;

namespace K.CashierModule.Views
{
    /// <summary>
    /// Interaction logic for ScaleView.xaml
    /// </summary>
    public partial class ScaleView : UserControl
    {
        /// <summary>
        /// Cached view model set in this_Loaded; most handlers below read it directly, so they rely
        /// on Loaded having run with a ScaleViewModel DataContext.
        /// </summary>
        ScaleViewModel vm;
        public ScaleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the scale type chosen in cbscaletype to SelectCommand; nothing happens when
        /// DataContext is not a ScaleViewModel.
        /// </summary>
        private void ComboBoxEx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext is ScaleViewModel)
            {
                object _selectedvalue = cbscaletype.SelectedValue;
                (this.DataContext as ScaleViewModel).SelectCommand.Execute(_selectedvalue);
            }
        }

        /// <summary>
        /// Caches and loads the view model and fetches weigh info, then subscribes the toggle
        /// handlers that this_Unloaded removes, so subscriptions do not pile up across load and
        /// unload cycles.
        /// </summary>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ScaleViewModel)
            {
                vm = this.DataContext as ScaleViewModel;
                vm.LoadData();
            }
            vm.GetWeighInfo();

            toggContineWeight.Click += ToggContineWeight_Click;
            toggunit.Click += Toggunit_Click;
        }

        private void Toggunit_Click(object sender, RoutedEventArgs e)
        {
            ShowShiJinTips();
        }

        /// <summary>
        /// Sets ShowShijinTips true only when Devicetype equals Lang.label_none, ScaleTypeTxt is
        /// empty or also label_none, and IsShijin is set; every other combination clears it. For
        /// example, IsShijin true with a named scale type selected gives false.
        /// </summary>
        private void ShowShiJinTips()
        {
            if (vm.ScaleModel.Devicetype == Lang.label_none)
            {
                if (string.IsNullOrEmpty(vm.ScaleModel.ScaleTypeTxt) || vm.ScaleModel.ScaleTypeTxt == Lang.label_none)
                {
                    if (vm.ScaleModel.IsShijin)
                    {
                        vm.ScaleModel.ShowShijinTips = true;
                        return;
                    }
                }
            }
            vm.ScaleModel.ShowShijinTips = false;
        }

        /// <summary>
        /// Return while command has focus acts like clicking it and toggles the keyboard; the key
        /// still goes on to the base handler.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return && command.IsFocused)
            {
                this.key_PreviewMouseLeftButtonUp(null, null);
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Runs ShowContinueWeightTipsCommand only when the toggle has just become checked;
        /// unchecking does nothing here.
        /// </summary>
        private void ToggContineWeight_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ScaleViewModel)
            {
                if (toggContineWeight.IsChecked.Value)
                {
                    (this.DataContext as ScaleViewModel).ShowContinueWeightTipsCommand.Execute();
                }
            }
        }

        private void this_Unloaded(object sender, RoutedEventArgs e)
        {
            toggContineWeight.Click -= ToggContineWeight_Click;
            toggunit.Click -= Toggunit_Click;
        }

        /// <summary>
        /// Runs when the scale grid shows or hides; it does nothing until tabcontrol has loaded.
        /// </summary>
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!tabcontrol.IsLoaded)
                return;

            // With tab index 1 active and the grid visible, the type saved under SacleType is
            // looked up in ScaleTypeList. On a match it is marked checked, its name is shown, and
            // the saved Com, BaudRate, DataBits, Parity and StopBits strings are copied into
            // ScaleModel.
            if (tabcontrol.SelectedIndex == 1)
            {
                if (gridScale.Visibility == Visibility.Visible)
                {
                    string configScaleType = ConfigHelper.ReadValue("SacleType");
                    // ?.Count > 0 is false for a null list, so a missing list or a blank saved
                    // type skips the restore.
                    if (vm.ScaleModel.ScaleTypeList?.Count > 0 && !string.IsNullOrWhiteSpace(configScaleType))
                    {
                        var oldScale = vm.ScaleModel.ScaleTypeList.Where(x => x.ScaleType == configScaleType).FirstOrDefault();
                        if (oldScale != null)
                        {
                            oldScale.Check = true;
                            vm.ScaleModel.ScaleTypeTxt = oldScale?.ScaleName;
                            vm.ScaleModel.Com = ConfigHelper.ReadValue("SacleCom");
                            vm.ScaleModel.BaudRate = ConfigHelper.ReadValue("SacleBaundRate");
                            vm.ScaleModel.DataBits = ConfigHelper.ReadValue("SacleDataBits");
                            vm.ScaleModel.Parity = ConfigHelper.ReadValue("SacleParity");
                            vm.ScaleModel.StopBits = ConfigHelper.ReadValue("SacleStopBits");
                        }
                        else
                        {
                            vm.ScaleModel.ScaleTypeTxt = vm.ScaleModel.ScaleTypeTxt;
                        }
                    }
                }
            }

            // This runs whether the grid is showing or hiding, and refreshes the tip flag whenever
            // tab index 2 is current.
            if (tabcontrol.SelectedIndex == 2)
            {
                ShowShiJinTips();
            }
        }

        /// <summary>
        /// When the business grid becomes visible under tab index 2, the weight and round-up tips
        /// follow IsContinueWeight and IsRoundUp only if no SacleType is saved; once a type is
        /// saved, both tips are hidden.
        /// </summary>
        private void gridBusiSetting_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!tabcontrol.IsLoaded)
                return;

            if (tabcontrol.SelectedIndex == 2)
            {
                if (gridBusiSetting.Visibility == Visibility.Visible)
                {
                    if (string.IsNullOrEmpty(ConfigHelper.ReadValue("SacleType")))
                    {
                        if (vm.ScaleModel.IsContinueWeight)
                        {
                            vm.ScaleModel.ShowWeightMsg = true;
                        }
                        else
                        {
                            vm.ScaleModel.ShowWeightMsg = false;
                        }
                        if (vm.ScaleModel.IsRoundUp)
                        {
                            vm.ScaleModel.ShowRoundUpTips = true;
                        }
                        else
                        {
                            vm.ScaleModel.ShowRoundUpTips = false;
                        }
                    }
                    else
                    {
                        vm.ScaleModel.ShowWeightMsg = false;
                        vm.ScaleModel.ShowRoundUpTips = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when tabOnebody is current, HasChanged_Buisness_Pricing reports edits
        /// and the ShowTips prompt returns false; in every other case the tab switch may go ahead.
        /// </summary>
        private bool CheckData_Onebody()
        {
            bool canbeSelect = true;
            if (this.DataContext is ScaleViewModel)
            {
                if (tabOnebody.IsSelected)
                {
                    //检测是否有改变数据
                    if ((this.DataContext as ScaleViewModel).HasChanged_Buisness_Pricing())
                    {
                        canbeSelect = (DataContext as ScaleViewModel).ShowTips();
                    }
                }
            }
            return canbeSelect;
        }
        /// <summary>
        /// Same pattern for tabValuation, with HasChanged_Save as the change test.
        /// </summary>
        private bool CheckData_Valuation()
        {
            bool canbeSelect = true;
            if (this.DataContext is ScaleViewModel)
            {
                if (tabValuation.IsSelected)
                {
                    //检测是否有改变数据
                    if ((this.DataContext as ScaleViewModel).HasChanged_Save())
                    {
                        canbeSelect = (DataContext as ScaleViewModel).ShowTips();
                    }
                }
            }
            return canbeSelect;
        }
        /// <summary>
        /// Same pattern for tabBusiness, with HasChanged_Buisness as the change test.
        /// </summary>
        private bool CheckData_Business()
        {
            bool canbeSelect = true;
            if (this.DataContext is ScaleViewModel)
            {
                if (tabBusiness.IsSelected)
                {
                    //检测是否有改变数据
                    if ((this.DataContext as ScaleViewModel).HasChanged_Buisness())
                    {
                        canbeSelect = (DataContext as ScaleViewModel).ShowTips();
                    }
                }
            }
            return canbeSelect;
        }
        /// <summary>
        /// Clicks whose Source is not a TabItem pass through untouched. Only the check for the
        /// currently selected tab can prompt, so the &amp;&amp; chain shows at most one prompt. A
        /// failed check marks the event handled, which blocks the click and leaves the tab
        /// unselected. On success the tab is selected and ResistScaleModel runs.
        /// </summary>
        private void tabOnebody_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                if (CheckData_Onebody() && CheckData_Valuation() && CheckData_Business())
                {
                    TabItem tab = e.Source as TabItem;
                    if (tab != null)
                        tab.IsSelected = true;
                }
                else
                {
                    e.Handled = true;
                    return;
                }
                vm.ResistScaleModel();
            }

        }

        /// <summary>
        /// Same guard as tabOnebody. On success it also collapses keyRow to height 0, shows the
        /// KeyBoardUpIcon and reveals savebtn, so this tab always opens with the keyboard hidden.
        /// </summary>
        private void tabValuation_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                if (CheckData_Onebody() && CheckData_Valuation() && CheckData_Business())
                {
                    TabItem tab = e.Source as TabItem;
                    if (tab != null)
                    {
                        tab.IsSelected = true;
                        keyRow.Height = new GridLength(0);
                        keyboardbg.Source = (System.Windows.Media.ImageSource)Application.Current.Resources["KeyBoardUpIcon"];

                        keyboard.Visibility = Visibility.Collapsed;
                        savebtn.Visibility = Visibility.Visible;
                    }

                }
                else
                {
                    e.Handled = true;
                    return;
                }

                vm.ResistScaleModel();
            }
        }

        /// <summary>
        /// Same guard. After selecting the tab it fetches weigh info again and refreshes
        /// ShowShijinTips, instead of calling ResistScaleModel.
        /// </summary>
        private void tabBusiness_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem)
            {
                if (CheckData_Onebody() && CheckData_Valuation() && CheckData_Business())
                {
                    TabItem tab = e.Source as TabItem;
                    if (tab != null)
                        tab.IsSelected = true;
                }
                else
                {
                    e.Handled = true;
                    return;
                }

                vm.GetWeighInfo();
                ShowShiJinTips();
            }
        }

        /// <summary>
        /// Toggles the on-screen keyboard based on its current visibility and ignores both
        /// arguments, so callers pass null. Hiding sets keyRow to 0, shows savebtn and scrolls to
        /// the top. Showing needs IsOpenVirtualKeyboard to be true (treated as false when vm is
        /// null); it sets keyRow to 520 and scrolls to the bottom. Both branches refocus command so
        /// that Return keeps toggling through OnPreviewKeyDown.
        /// </summary>
        private void key_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    keyRow.Height = new GridLength(0);
                    keyboardbg.Source = (System.Windows.Media.ImageSource)Application.Current.Resources["KeyBoardUpIcon"];

                    keyboard.Visibility = Visibility.Collapsed;
                    savebtn.Visibility = Visibility.Visible;
                    scrolls.ScrollToTop();
                    command.Focus();
                    break;
                case Visibility.Collapsed:
                    if (vm?.IsOpenVirtualKeyboard ?? false)
                    {
                        keyRow.Height = new GridLength(520);
                        keyboardbg.Source = (System.Windows.Media.ImageSource)Application.Current.Resources["KeyBoardDownIcon"];

                        keyboard.Visibility = Visibility.Visible;
                        savebtn.Visibility = Visibility.Collapsed;
                        scrolls.ScrollToBottom();
                        command.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Clicking command toggles the keyboard the same way the Return key does.
        /// </summary>
        private void command_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.key_PreviewMouseLeftButtonUp(null, null);
        }
    }
}
