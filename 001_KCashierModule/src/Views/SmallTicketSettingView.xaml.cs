/*
 * Code-behind for a receipt-ticket print settings view. When the view loads, it sizes its controls
 * by the primary screen's aspect ratio and keeps the DataContext view model in a field. It can
 * then run the view model's load command, attach its selection handlers and set CanLoadTemplate.
 * Almost every handler returns early until that flag is set, and most copy a control value into
 * vm.TicketModel before calling UpdatePreUICommand to redraw the preview. Unloading detaches the
 * handlers attached at load and clears the flag again, so each load and unload cycle starts the
 * same way.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using K.Core.Common;
using K.Controls.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using K.Controls.Controls.Helper;

namespace K.CashierModule.Views
{
    public partial class SmallTicketSettingView : UserControl
    {
        /// <summary>
        /// Set only in cv_Loaded, so it stays null until the first load with a
        /// SmallTicketSettingViewModel DataContext; handlers test it before touching the model.
        /// </summary>
        private SmallTicketSettingViewModel vm;
        public SmallTicketSettingView()
        {
            InitializeComponent();
            Unloaded += SmallTicketSettingView_Unloaded;
        }
        /// <summary>
        /// Removes exactly the five handlers cv_Loaded adds, so a later load does not stack a
        /// second copy of each. Clearing CanLoadTemplate makes the XAML-wired handlers ignore
        /// events while the view is away.
        /// </summary>
        private void SmallTicketSettingView_Unloaded(object sender, RoutedEventArgs e)
        {
            cbtemplate.SelectionChanged -= ComboBox_SelectionChanged;
            printZero.SelectionChanged -= printZero_SelectionChanged;
            printbBranchName.SelectionChanged -= printbBranchName_SelectionChanged;
            dropnullcount.SelectValueChanged -= DropCtrlChanged;
            droptype.SelectValueChanged -= DropCtrlChanged;
            if (vm != null)
            {
                vm.CanLoadTemplate = false;
            }

        }

        private void cv_Loaded(object sender, RoutedEventArgs e)
        {
            // A local that shadows the field; the field is assigned from it only after the layout
            // is set.
            var vm = DataContext as SmallTicketSettingViewModel;
            if (vm != null)
            {
                double screenW = SystemParameters.PrimaryScreenWidth; //屏幕分辨率的宽
                double screenH = SystemParameters.PrimaryScreenHeight;  //屏幕分辨率的长
                double dw = screenW / screenH;
                // Picks the layout by width/height ratio. For example, 1920/1080 = 1.777 and
                // 1366/768 = 1.779 fall inside the range and get the wide single-row layout.
                // 1280/1024 = 1.25 and 1920/1200 = 1.6 fall outside it and get the taller stacked
                // layout below.
                if (dw > 1.77 && dw < 1.79)
                {
                    templaterow.Height = new GridLength(120);

                    cbtemplate.Width = 548;

                    droptype.ShowSize = 2;
                    restbtn.Margin = new Thickness(0, 0, 0, 0);

                    droptype.Width = 672;
                    droptype.ComWidth = 296;
                    // In the wide layout, Chinese text gets a narrower blank-row dropdown than
                    // other languages.
                    if (K.Core.Common.GlobalClass.Lang == Langs.zh)
                    {
                        dropnullcount.Width = 572;
                    }
                    else
                    {
                        dropnullcount.Width = 672;
                    }
                    // The same ratio test also sets a width on the view model, 185 here and 100 in
                    // the other layout.
                    vm.RdWidth = 185;

                    tbdesc.MaxWidth = 500;
                }
                else
                {
                    templaterow.Height = new GridLength(220);

                    cbtemplate.Width = 445;
                    droptype.ShowSize = 1;
                    restbtn.Margin = new Thickness(130, 20, 0, 0);

                    droptype.Width = 420;
                    droptype.ComWidth = 296;
                    if (K.Core.Common.GlobalClass.Lang == Langs.zh)
                    {
                        // On the narrow layout, Chinese shows the blank-row dropdown with ShowSize
                        // 2 in a 280-wide box, while other languages use ShowSize 3 in 420.
                        dropnullcount.ComWidth = 150;
                        dropnullcount.Width = 280;
                        dropnullcount.ShowSize = 2;

                    }
                    else
                    {
                        dropnullcount.Width = 420;
                        dropnullcount.ShowSize = 3;

                    }

                    vm.RdWidth = 100;

                    tbdesc.MaxWidth = 280;
                }
                this.vm = vm;
                //解决多次切换shell page乱的问题
                if (!(this.Parent is FrameworkElement fe && fe.DataContext is PrintViewModel ctrlPrivew && ctrlPrivew.IsLoad))
                {
                    // LoadCommand receives cv and is skipped when the parent element's DataContext
                    // is a PrintViewModel whose IsLoad is already true.
                    vm.LoadCommand.Execute(cv);
                }
                // Handlers are attached only after LoadCommand returns, so selection changes it
                // raises synchronously while filling the controls do not reach them.
                cbtemplate.SelectionChanged += ComboBox_SelectionChanged;
                printZero.SelectionChanged += printZero_SelectionChanged;
                printbBranchName.SelectionChanged += printbBranchName_SelectionChanged;
                dropnullcount.SelectValueChanged += DropCtrlChanged;
                droptype.SelectValueChanged += DropCtrlChanged;
                // Set last, which opens the CanLoadTemplate gate for all handlers once layout,
                // load and wiring are done.
                this.vm.CanLoadTemplate = true;
            }


        }
        /// <summary>
        /// Shared by both dropdowns, so a change in either rereads both current values. The width
        /// label becomes CharWidth by dropping "mm", as in "80mm" to "80". The two labelled 58mm
        /// and 50mm entries are then overwritten with fixed values.
        /// </summary>
        private void DropCtrlChanged(object data)
        {
            if (vm != null)
            {
                vm.TicketModel.PrintWidthText = droptype.ComValue;
                vm.TicketModel.CharWidth = vm.TicketModel.PrintWidthText.Replace("mm", "");
                if (vm.TicketModel.PrintWidthText == "58mm(30个字符)")
                {
                    vm.TicketModel.CharWidth = "58.30";
                }
                if (vm.TicketModel.PrintWidthText == "50mm(26个字符)")
                {
                    vm.TicketModel.CharWidth = "50";
                }
                int result;
                // A blank-row value that does not parse as an integer leaves the previous
                // NullRowCount in place.
                if (int.TryParse(dropnullcount.ComValue, out result))
                {
                    vm.TicketModel.NullRowCount = result;
                }
                // SetGrid runs before the preview update so the preview draws with the new width.
                vm.SetGrid();
                vm?.UpdatePreUICommand.Execute();

            }
        }

        private void tgbtPrice_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            if (!tgbtPrice.IsChecked.Value)
                tgbtPreferential.IsChecked = false; vm?.UpdatePreUICommand.Execute();
        }

        /// <summary>
        /// Code and encode printing cannot both be on. Checking code clears IsPrintEncode, and if
        /// neither remains on, the composite option is hidden and switched off. SetGrid and the
        /// preview run before this adjustment.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm?.SetGrid();
            vm?.UpdatePreUICommand.Execute();
            if (vm?.TicketModel?.IsPrintCode == true)
            {
                vm.TicketModel.ShowCompositePrint = true;
                vm.TicketModel.IsPrintEncode = false;
                vm.TicketModel.CompositePrintStr = K.Controls.Properties.Lang.label_barcode_name_combination_print;
            }
            else if (vm?.TicketModel?.IsPrintEncode == true)
            {
                vm.TicketModel.ShowCompositePrint = true;
                vm.TicketModel.CompositePrintStr = K.Controls.Properties.Lang.label_code_name_combination_print;
            }
            else
            {
                vm.TicketModel.ShowCompositePrint = false;
                vm.TicketModel.IsCompositePrint = false;
            }
        }

        /// <summary>
        /// The radio button's Content must be integer text, because int.Parse throws on anything
        /// else; the number becomes PrintCount.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            var rb = sender as RadioButton;
            if (rb != null)
            {
                rb.IsChecked = true;
                vm.TicketModel.PrintCount = int.Parse(rb.Content.ToString());
                vm?.UpdatePreUICommand.Execute();
            }
        }
        /// <summary>
        /// Same as RadioButton_Checked, but the parsed Content sets NullRowCount instead.
        /// </summary>
        private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            var rb = sender as RadioButton;
            if (rb != null)
            {
                rb.IsChecked = true;
                vm.TicketModel.NullRowCount = int.Parse(rb.Content.ToString());
                vm?.UpdatePreUICommand.Execute();
            }

        }

        private void tgbtPreferential_Click(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm?.UpdatePreUICommand.Execute();
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            if (vm != null)
            {
                if (sender is RadioButton rb)
                {
                    // The button's Tag names the print type and must be non-null for ToString.
                    vm.SelectPrintType(rb.Tag.ToString());
                    vm.UpdatePreUICommand.Execute();
                }
            }
        }

        /// <summary>
        /// SelectedValue is cast to string, so the template ComboBox's values must be strings.
        /// RefreshData and SetApplyProperty(true) run even when nothing is selected.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            if (cbtemplate.SelectedItem != null)
            {
                vm.TicketModel.TicketTemplateText = cbtemplate.SelectedItem.ToString();
                vm.TicketModel.PrintTemplateId = (System.String)cbtemplate.SelectedValue;
            }
            vm.RefreshData();
            vm.SetApplyProperty(true);
        }

        private void rbImgPrintLocation_Click(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm.UpdateSpliteCtrl("PrintCountList");
            vm.UpdatePreUICommand.Execute();
        }

        private void rbPringImg_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm.UpdateSpliteCtrl("OrderImage");
            vm.UpdatePreUICommand.Execute();
        }

        private void bImgPrintLocation_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm.UpdatePreUICommand.Execute();
        }

        /// <summary>
        /// Mirror of ToggleButton_Checked: turning encode on clears IsPrintCode and picks the
        /// code-name combination label.
        /// </summary>
        private void tgbtEncode_Checked(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm?.UpdatePreUICommand.Execute();
            if (vm?.TicketModel?.IsPrintEncode == true)
            {
                vm.TicketModel.ShowCompositePrint = true;
                vm.TicketModel.IsPrintCode = false;
                vm.TicketModel.CompositePrintStr = K.Controls.Properties.Lang.label_code_name_combination_print;
            }
            else if (vm?.TicketModel?.IsPrintCode == true)
            {
                vm.TicketModel.ShowCompositePrint = true;
                vm.TicketModel.CompositePrintStr = K.Controls.Properties.Lang.label_barcode_name_combination_print;
            }
            else
            {
                vm.TicketModel.ShowCompositePrint = false;
                vm.TicketModel.IsCompositePrint = false;
            }
        }


        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            vm?.SetGrid();
            vm?.UpdatePreUICommand.Execute();
        }
        /// <summary>
        /// Not gated by CanLoadTemplate. ShowAllTemplate reports a flag through the callback, and
        /// that flag decides whether later template selections reach ComboBox_SelectionChanged.
        /// </summary>
        private void cbtemplate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            vm?.ShowAllTemplate(flag =>
            {
                if (flag)
                {
                    cbtemplate.SelectionChanged += ComboBox_SelectionChanged;
                }
                else
                {
                    cbtemplate.SelectionChanged -= ComboBox_SelectionChanged;
                }
            });
        }

        private void printZero_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            // Only a ComBoBoxEntity selection changes PrintZero; the preview is refreshed either
            // way.
            var entity = printZero.SelectedItem as ComBoBoxEntity;
            if (entity != null) vm.TicketModel.PrintZero = entity.Value;
            vm?.UpdatePreUICommand.Execute();
        }
        private void printbBranchName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm == null || !vm.CanLoadTemplate) return;
            var entity = printbBranchName.SelectedItem as ComBoBoxEntity;
            if (entity != null) vm.TicketModel.PrintbBranchName = entity.Value;
            vm?.UpdatePreUICommand.Execute();
        }

        private void check_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox cb)
            {
                if (cb.DataContext is Customize model)
                {
                    // Unchecked and indeterminate both map to size "1". The row model is updated
                    // even while the gate is closed, and only the preview refresh waits for
                    // CanLoadTemplate.
                    model.Size = cb.IsChecked == true ? "2" : "1";
                    if (vm?.CanLoadTemplate == true)
                    {
                        vm?.UpdatePreUICommand.Execute();
                    }
                }
            }
        }

        private void restbtn1_Click(object sender, RoutedEventArgs e)
        {
            vm.AddCustomticketCmd.Execute();
            scroll.ScrollToBottom();
            // At ContextIdle, the new row's boxes have been laid out, so the visual-tree search
            // can find them. A focused box that is not last passes focus to the next one. A
            // focused last box keeps it. With no box focused, the loop reaches the last index and
            // focuses that one. For example, with 3 boxes and focus on box 0, box 1 gets focus;
            // with none focused, box 2 does.
            Dispatcher.BeginInvoke(
                    DispatcherPriority.ContextIdle, new Action(delegate
                    {
                        var bWColumns = ControlsSearchHelper.FindVisualChildren<BorderTextBox>(list).ToList();
                        var dCount = bWColumns.Count();

                        for (int i = 0; i < dCount; i++)
                        {
                            if (bWColumns[i].IsFocused)
                            {
                                if (i + 1 < dCount)
                                {
                                    bWColumns[i + 1].Focus();
                                    bWColumns[i + 1].SelectAll();
                                    return;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (i + 1 == dCount)
                                {
                                    bWColumns[i].Focus();
                                    bWColumns[i].SelectAll();
                                }

                            }
                        }

                    }));
        }

        private void ticketHeaderFooter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox cb)
            {
                if (cb.DataContext is Customize model)
                {
                    var en = cb.SelectedItem as ComBoBoxEntity;
                    if (en != null)
                    {
                        // The selected entry's Key, not its display text, is stored as the row's
                        // TicketType.
                        model.TicketType = en.Key;
                        if (vm?.CanLoadTemplate == true)
                        {
                            vm?.UpdatePreUICommand.Execute();
                        }
                    }
                }
            }
        }

        private void text_LostFocus(object sender, RoutedEventArgs e)
        {
            if (vm?.CanLoadTemplate == true)
            {
                vm?.UpdatePreUICommand.Execute();
            }
        }

        private void CustomToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The command receives ScrollToBottom as a callback. Focus is set later at
            // ContextIdle, after the list has rebuilt its boxes.
            vm?.SwitchCustomticketCmd.Execute(new Action(scroll.ScrollToBottom));
            Dispatcher.BeginInvoke(
            DispatcherPriority.ContextIdle, new Action(delegate
            {
                var listFindVisualChild = ControlsSearchHelper.FindVisualChildren<BorderTextBox>(list).ToList();

                // With custom header and footer on and no box focused, the first box takes focus.
                // When the list has no boxes, nothing takes focus.
                if (vm.TicketModel.Iscustomticketheaderfooter && listFindVisualChild != null && listFindVisualChild.Count > 0)
                {
                    if (listFindVisualChild.All(x => !x.IsFocused))
                    {
                        listFindVisualChild[0]?.Focus();
                        listFindVisualChild[0]?.SelectAll();
                    }
                }
            }));
        }

        /// <summary>
        /// Marking the event handled stops WPF from bouncing the window when a touch pan reaches
        /// the end of the scroll range.
        /// </summary>
        private void scroll_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
