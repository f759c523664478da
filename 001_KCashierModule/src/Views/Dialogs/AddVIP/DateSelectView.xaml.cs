/*
 * Runs a date entry dialog that pairs a tumbler picker with year, month and day text boxes. Each
 * picker change copies the selected names into the boxes with their unit suffix removed. Clicking
 * a picker column or pressing F1 to F3 focuses the matching box. Typing a full year or month moves
 * focus forward and clears error flags. Enter checks the boxes against the view model's lists and
 * the real length of the month, and then sends the date to OKCmd. The picker handlers are attached
 * in Self_Loaded and removed in Self_Unloaded.
 */
using K.CashierModule.ViewModels.Dialogs.AddVIP;
using K.Controls.Controls;
using K.Controls.Controls.DatePicker;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.AddVIP
{
    /// <summary>
    /// DateSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class DateSelectView : UserControl
    {
        /// <summary>
        /// This is set only in Self_Loaded when the DataContext is a DateSelectViewModel, and it
        /// stays null otherwise.
        /// </summary>
        private DateSelectViewModel vm;

        public DateSelectView()
        {
            InitializeComponent();
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is DateSelectViewModel viewModel)
            {
                vm = viewModel;
                AutoControl.Apply(grid);
                //滚轴选择
                pickerDate.ChangeAction += UpdateDate;
                // Both picker subscriptions are removed in Self_Unloaded, so loading again does
                // not stack duplicate handlers.
                pickerDate.ClickItemAction += ClickDateChange;
                // The picker gets the model's type string and its month and day lists. In
                // Settlement mode, Btn_Save_Click reads those lists back from the picker.
                pickerDate.typeStr = viewModel?.TypeStr;
                pickerDate.months = viewModel?.months;
                pickerDate.days = viewModel?.days;
                // This fills the three boxes from the current tumbler selections before any user
                // input.
                UpdateDate();

                // With shortcut keys on, focus starts in the year box. Otherwise the control
                // itself is made focusable and takes focus, so key presses pass through its
                // OnPreviewKeyDown.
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
        /// The picker item's text is checked for the year suffix, then the month suffix, then the
        /// day suffix, and the first match picks the box to focus. A box that already has focus is
        /// left alone, so its selection is kept.
        /// </summary>
        private void ClickDateChange(string p)
        {
            if (p.Contains("年"))
            {
                if (!textYear.IsFocused)
                    textYear_PreviewMouseLeftButtonUp(textYear, null);
                return;
            }
            if (p.Contains("月"))
            {
                if (!textMonths.IsFocused)
                    textYear_PreviewMouseLeftButtonUp(textMonths, null);
                return;
            }
            if (p.Contains("日"))
            {
                if (!textDay.IsFocused)
                {
                    textYear_PreviewMouseLeftButtonUp(textDay, null);
                    return;
                }
            }
        }

        private void UpdateDate()
        {
            // The tumblers are read in order as year, month and day. For example, a selected year
            // named "2024年" puts "2024" in the year box.
            if (vm?.DateTimeTumblers?.Count >= 3)
            {
                textYear.Text = (vm.DateTimeTumblers[0].SelectedValue as DataEx).Name?.Replace("年", "");
                textMonths.Text = (vm.DateTimeTumblers[1].SelectedValue as DataEx)?.Name?.Replace("月", "");
                textDay.Text = (vm.DateTimeTumblers[2].SelectedValue as DataEx)?.Name?.Replace("日", "");

                // Reselecting the focused box's text lets the next typed digits replace the value
                // that came from the picker.
                if (textYear.IsFocused)
                    textYear.SelectAll();
                if (textMonths.IsFocused)
                    textMonths.SelectAll();
                if (textDay.IsFocused)
                    textDay.SelectAll();
            }
        }

        /// <summary>
        /// Escape runs the return command, and Enter runs the same validation as the save button.
        /// The base handler is not called.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                textYear_PreviewMouseLeftButtonUp(textYear, null);
            }
            if (e.Key == Key.F2)
            {
                textYear_PreviewMouseLeftButtonUp(textMonths, null);
            }
            if (e.Key == Key.F3)
            {
                textYear_PreviewMouseLeftButtonUp(textDay, null);
            }
            if (e.Key == Key.Escape)
            {
                vm?.ReturnCmd.Execute();
            }
            if (e.Key == Key.Return)
            {
                Btn_Save_Click(null, null);
            }
        }

        /// <summary>
        /// This is the shared focus helper, also called directly with a box and null event args.
        /// The sender must be a CommonTextBox.
        /// </summary>
        private void textYear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CommonTextBox txt = sender as CommonTextBox;
            txt.Focus();
            txt.SelectAll();
        }

        #region txt_TextChanged
        /// <summary>
        /// This holds the year text before the latest change. Its length tells a typed fourth digit
        /// apart from a whole value set at once.
        /// </summary>
        private string oldYearStr;
        private void textYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit clears the year error, so the branches below only decide where focus goes
            // next.
            if (vm?.ShowYearError == true) vm.ShowYearError = false;
            // With four digits present, focus goes first to a month box flagged in error, then to
            // a day box flagged in error. Otherwise it advances to the month box only when the
            // fourth digit was just typed, as in "202" becoming "2024".
            if (textYear.Text.Length == 4)
            {
                if (vm?.ShowYearError == false)
                {
                    if (vm?.ShowMonthsError == true)
                    {
                        textYear_PreviewMouseLeftButtonUp(textMonths, null);
                    }
                    else if (vm?.ShowDayError == true)
                    {
                        textYear_PreviewMouseLeftButtonUp(textDay, null);
                    }
                    else if (textYear.IsFocused && oldYearStr.Length == 3)//输入了4个之后焦点切到下一个文本框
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

        /// <summary>
        /// This works like oldYearStr: going from one to two characters, as in "1" becoming "12",
        /// moves focus to the day box.
        /// </summary>
        private string oldMonthStr;
        private void textMonths_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.ShowMonthsError == true) vm.ShowMonthsError = false;
            if (textMonths.Text.Length == 2)
            {
                if (vm?.ShowMonthsError == false)
                {
                    if (vm?.ShowDayError == true)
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

        /// <summary>
        /// The day box only clears its error flag and never moves focus by itself.
        /// </summary>
        private void textDay_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.ShowDayError == true) vm.ShowDayError = false;
        }
        #endregion

        /// <summary>
        /// 保存
        /// </summary>
        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // This stays true until a check fails. The first failing check also takes focus, and
            // later ones only set their error flags.
            bool issuccessful = true;

            // A single-digit month or day gets a leading zero ("3" becomes "03"), so the
            // comparisons below and the final string use the two-digit form.
            if (textMonths.Text.Length == 1)
            {
                textMonths.Text = "0" + textMonths.Text;
            }
            if (textDay.Text.Length == 1)
            {
                textDay.Text = "0" + textDay.Text;
            }

            // In Settlement mode, the lists used for checking are replaced with copies of the
            // picker's current month and day lists.
            if (vm?.TypeStr == "Settlement")
            {
                vm.months = pickerDate.months.ToList();
                vm.days = pickerDate.days.ToList();
            }

            // The year must equal a name in the model's year list once the suffix is removed.
            if (vm?.years.FirstOrDefault(p => p.Name.Replace("年", "") == textYear.Text) == null)
            {
                issuccessful = false;
                vm.ShowYearError = true;
                textYear_PreviewMouseLeftButtonUp(textYear, null);
            }

            if (vm?.months.FirstOrDefault(p => p.Name.Replace("月", "") == textMonths.Text) == null)
            {
                if (issuccessful)
                    textYear_PreviewMouseLeftButtonUp(textMonths, null);
                issuccessful = false;
                vm.ShowMonthsError = true;
            }

            // The day is checked even after earlier failures, so one attempt can flag all three
            // boxes.
            if (vm?.days.FirstOrDefault(p => p.Name.Replace("日", "") == textDay.Text) == null)
            {
                if (issuccessful)
                    textYear_PreviewMouseLeftButtonUp(textDay, null);
                issuccessful = false;
                vm.ShowDayError = true;
            }
            else if (issuccessful)
            {
                if (vm?.days.FirstOrDefault(p => p.Name.Replace("日", "") == textDay.Text) != null)
                {
                    //获取一个月的实际天数
                    int days = Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(Convert.ToInt32(textYear.Text), Convert.ToInt32(textMonths.Text));
                    // A listed day must also fit the month in the current UI culture's calendar.
                    // With a Gregorian calendar, year 2023 and month 02 give 28 days, so day 29 is
                    // flagged.
                    if (!int.TryParse(textDay.Text, out int temp) || temp > days)
                    {
                        if (issuccessful)
                            textYear_PreviewMouseLeftButtonUp(textDay, null);
                        issuccessful = false;
                        vm.ShowDayError = true;
                    }
                }
            }

            // Only a fully valid entry reaches OKCmd, as year, month and day joined by slashes,
            // such as "2024/03/05".
            if (issuccessful)
                vm?.OKCmd.Execute($"{ textYear.Text}/{ textMonths.Text}/{ textDay.Text}");
        }
    }
}
