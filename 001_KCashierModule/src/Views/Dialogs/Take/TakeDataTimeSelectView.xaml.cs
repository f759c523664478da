/*
 * A WPF dialog view that lets the user enter a year, month and day in three text boxes kept in
 * step with a three-column date picker whose selections live in the view model's DateTimeTumblers.
 * When the picker changes, UpdateDate copies the selected names into the boxes. Typing a full year
 * or month moves focus onward, and F1 to F3, Escape and Return give keyboard control. Saving pads
 * the month and day, checks each part against the picker's values, the optional startday and
 * endday bounds and the month's real length, sets the matching error flags and focuses a failing
 * field; only when every check passes is the date handed to OKCmd. The view model must be the
 * DataContext at load time, or no handlers are attached.
 */
using K.CashierModule.ViewModels.Dialogs.Take;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// TakeDataTimeSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class TakeDataTimeSelectView : UserControl
    {
        /// <summary>
        /// Set only in Self_Loaded, and only when the DataContext is a TakeDataTimeSelectViewModel;
        /// UpdateDate and the save path use it directly.
        /// </summary>
        private TakeDataTimeSelectViewModel vm;
        /// <summary>
        /// Year text as of the previous TextChanged, so auto-advance fires only when the fourth
        /// digit is typed (length 3 to 4), not when UpdateDate swaps "2023" for "2024".
        /// </summary>
        string oldYearStr = "";
        string oldMonthStr = "";
        public TakeDataTimeSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picker handlers attached here are detached in Self_Unloaded; UpdateDate runs once so
        /// the boxes show the picker's initial selection before focus is set.
        /// </summary>
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            TakeDataTimeSelectViewModel viewModel = this.DataContext as TakeDataTimeSelectViewModel;
            if (viewModel != null)
            {
                this.vm = viewModel;
                Controls.Controls.AutoControl.Apply(grid);
                pickerDate.ChangeAction += UpdateDate;
                pickerDate.ClickItemAction += ClickDateChange;
                UpdateDate();
                // With the shortcut mode on, the year box gets focus with its text selected so
                // typing replaces it; otherwise the control itself takes focus so OnPreviewKeyDown
                // still sees key presses.
                if (viewModel?.IsOpenShortKey == true)
                {
                    textYear.Focus();
                    textYear.SelectAll();
                }
                else
                {
                    Focusable = true;
                    Focus();
                }
            }
        }
        private void Self_Unloaded(object sender, RoutedEventArgs e)
        {
            pickerDate.ChangeAction -= UpdateDate;
            pickerDate.ClickItemAction -= ClickDateChange;
        }
        /// <summary>
        /// The clicked item's text carries a unit character (年, 月 or 日), which picks the box to
        /// focus; an already focused box is left alone.
        /// </summary>
        private void ClickDateChange(string p)
        {

            if (p.Contains("年"))
            {
                if (!textYear.IsFocused)
                {
                    textYear_PreviewMouseLeftButtonUp(textYear, null);
                }
            }
            else if (p.Contains("月"))
            {
                if (!textMonths.IsFocused)
                {
                    textYear_PreviewMouseLeftButtonUp(textMonths, null);
                }
            }
            else if (p.Contains("日"))
            {
                if (!textDay.IsFocused)
                {
                    textYear_PreviewMouseLeftButtonUp(textDay, null);
                }
            }
        }
        private void UpdateDate()
        {
            // Tumblers are read by position: 0 year, 1 month, 2 day; the unit suffix is stripped,
            // so "2024年" shows as "2024".
            if (vm.DateTimeTumblers!=null&& vm.DateTimeTumblers.Count>=3)
            {
                textYear.Text = (vm.DateTimeTumblers[0].SelectedValue as Controls.Controls.DatePicker.DataEx).Name?.Replace("年", "");
                textMonths.Text = (vm.DateTimeTumblers[1].SelectedValue as Controls.Controls.DatePicker.DataEx)?.Name?.Replace("月", "");
                textDay.Text = (vm.DateTimeTumblers[2].SelectedValue as Controls.Controls.DatePicker.DataEx)?.Name?.Replace("日", "");
                // Reselects the focused box's text so the next keystroke overwrites the value that
                // was just copied in.
                if (textYear.IsFocused)
                {
                    textYear.SelectAll();
                }
                if (textMonths.IsFocused)
                {
                    textMonths.SelectAll();
                }
                if (textDay.IsFocused)
                {
                    textDay.SelectAll();
                }
            }
        }
        /// <summary>
        /// Return runs the same validation as the save button, with null sender and args.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                textYear_PreviewMouseLeftButtonUp(textYear, null);
            }
            else if (e.Key == Key.F2)
            {
                textYear_PreviewMouseLeftButtonUp(textMonths, null);
            }
            else if (e.Key == Key.F3)
            {
                textYear_PreviewMouseLeftButtonUp(textDay, null);
            }
            else if (e.Key == Key.Escape)
            {
                vm?.ReturnCmd.Execute();
            }
            else if (e.Key == Key.Return)
            {
                Btn_Save_Click(null, null);
            }
        }
        /// <summary>
        /// Shared focus helper used for all three boxes, not just the year; it ignores its event
        /// args, so callers pass null.
        /// </summary>
        private void textYear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Controls.Controls.CommonTextBox textBox = sender as Controls.Controls.CommonTextBox;
            textBox.Focus();
            textBox.SelectAll();
        }
        private void textYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit clears the year error flag before the length check below runs.
            if (vm?.ShowYearError ?? false)
            {
                vm.ShowYearError = false;
            }

            // A pending month or day error takes priority, so a fixed year sends the user straight
            // to the field still in error.
            if (textYear.Text.Length == 4)
            {
                if (vm?.ShowYearError == false)
                {
                    if (vm?.ShowMonthsError ?? false)
                    {
                        textYear_PreviewMouseLeftButtonUp(textMonths, null);
                    }
                    else if (vm?.ShowDayError ?? false)
                    {
                        textYear_PreviewMouseLeftButtonUp(textDay, null);
                    }
                    else if (textYear.IsFocused && oldYearStr.Length == 3)
                    {
                        textYear_PreviewMouseLeftButtonUp(textMonths, null);
                    }
                    else if (textMonths.IsFocused && oldYearStr.Length == 1)
                    {
                        textYear_PreviewMouseLeftButtonUp(textDay, null);
                    }
                }
            }
            oldYearStr = textYear.Text;

        }

        private void textMonths_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.ShowMonthsError ?? false)
            {
                vm.ShowMonthsError = false;
            }
            // Typing the second month digit (length 1 to 2) moves focus to the day box, unless a
            // day error already pulled it there.
            if (textMonths.Text.Length == 2)
            {
                if (vm?.ShowMonthsError == false)
                {
                    if (vm?.ShowDayError ?? false)
                    {
                        textYear_PreviewMouseLeftButtonUp(textDay, null);
                    }
                    else if (textMonths.IsFocused && oldMonthStr.Length == 1)
                    {
                        textYear_PreviewMouseLeftButtonUp(textDay, null);
                    }
                }
            }
            oldMonthStr = textMonths.Text;
        }

        private void textDay_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.ShowDayError ?? false)
            {
                vm.ShowDayError = false;
            }
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // Stays true only while every check passes; the first failing check moves focus, and
            // later failures only set their error flags.
            bool IsOpen = true;
            // Pads a single digit, so 3 becomes 03, before the text is compared with the picker's
            // names and parsed.
            if (textMonths.Text.Length == 1)
            {
                textMonths.Text = "0" + textMonths.Text;
            }
            if (textDay.Text.Length == 1)
            {
                textDay.Text = "0" + textDay.Text;
            }
            if (vm?.DateTimeTumblers[0].Values.FirstOrDefault(p => p.Name.Replace("年", "") == textYear.Text) == null)
            {
                IsOpen = false;
                vm.ShowYearError = true;
                textYear_PreviewMouseLeftButtonUp(textYear, null);
            }
            if (vm?.DateTimeTumblers[1].Values.FirstOrDefault(p => p.Name.Replace("月", "") == textMonths.Text) == null)
            {
                if (IsOpen)
                {
                    textYear_PreviewMouseLeftButtonUp(textMonths, null);
                }
                IsOpen = false;
                vm.ShowMonthsError = true;
            }
            // startday and endday are optional bounds; with startday 2024/01/10, an input of
            // 2024/01/05 fails. The day error flag is raised, but focus goes to the month box.
            if (!string.IsNullOrEmpty(vm?.startday))
            {
                if (DateTime.TryParse(textYear.Text + "/" + textMonths.Text + "/" + textDay.Text, out DateTime inputStart) && Convert.ToDateTime(vm?.startday) > inputStart)
                {
                    if (IsOpen)
                    {
                        textYear_PreviewMouseLeftButtonUp(textMonths, null);
                    }
                    IsOpen = false;
                    vm.ShowDayError = true;
                }
            }
            if (!string.IsNullOrEmpty(vm?.endday))
            {
                if (DateTime.TryParse(textYear.Text + "/" + textMonths.Text + "/" + textDay.Text, out DateTime inputEnd) && inputEnd > Convert.ToDateTime(vm?.endday))
                {
                    if (IsOpen)
                    {
                        textYear_PreviewMouseLeftButtonUp(textMonths, null);
                    }
                    IsOpen = false;
                    vm.ShowDayError = true;
                }
            }
            // The day must match one of the day tumbler's values after its 日 suffix is removed.
            if (vm?.DateTimeTumblers[2].Values.FirstOrDefault(p => p.Name.Replace("日", "") == textDay.Text) == null)
            {
                if (IsOpen)
                {
                    textYear_PreviewMouseLeftButtonUp(textDay, null);
                }
                IsOpen = false;
                vm.ShowDayError = true;
            }
            else
            {
                // Also checks the day against the month's real length from the current UI
                // culture's calendar, so 2023/02/30 fails because February 2023 has 28 days.
                if (IsOpen && vm?.days.FirstOrDefault(p => p.Name.Replace("日", "") == textDay.Text) != null)
                {
                    int currMonthDays = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(Convert.ToInt32(textYear.Text), Convert.ToInt32(textMonths.Text));
                    if (!int.TryParse(textDay.Text, out int dayInt) || dayInt > currMonthDays)
                    {
                        if (IsOpen)
                        {
                            textYear_PreviewMouseLeftButtonUp(textDay, null);
                        }
                        IsOpen = false;
                        vm.ShowDayError = true;
                    }
                }
            }

            // OKCmd receives the parts joined with slashes, for example "2024/03/05".
            if (IsOpen)
            {
                vm?.OKCmd.Execute(textYear.Text + "/" + textMonths.Text + "/" + textDay.Text);
            }
        }
    }
}
