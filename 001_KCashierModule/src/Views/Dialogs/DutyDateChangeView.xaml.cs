/*
 * Drives a three-field duty date entry (year, month, day) in a dialog, and validates each field
 * against the view model's DutyDateChangeModel before focus may move on. Enter, F1–F3, mouse
 * clicks and focus changes all go through CheckYear, CheckMonth and CheckDay. On failure these
 * call ShowError, which sets the tip text, raises the field's error flag and pulls focus back to
 * the bad field. PreEdit remembers which field to re-check when another box gains focus, and
 * typing in a box clears its error flag.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// DutyDateChangeView.xaml 的交互逻辑
    /// </summary>
    public partial class DutyDateChangeView : UserControl
    {
        /// <summary>
        /// Set in Loaded from DataContext; it stays null if the context is another type, and the
        /// null-guarded handlers then do nothing.
        /// </summary>
        private DutyDateChangeViewModel vm;
        /// <summary>
        /// The field whose check runs when another box gains focus. The GotFocus handlers write it
        /// after a passing check, and ShowError writes it on failure.
        /// </summary>
        private EditType PreEdit { get; set; }

        public DutyDateChangeView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            AutoControl.Apply(conent);
            if (this.DataContext is DutyDateChangeViewModel obj)
                vm = obj;
        }

        /// <summary>
        /// F1, F2 and F3 jump to year, month and day, Return steps forward and Escape closes. The
        /// key is not marked handled, so it still reaches the focused box and the base handler.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F1: TxtYearClick(); break;
                case Key.F2: TxtMonthClick(); break;
                case Key.F3: TxtDayClick(); break;
                case Key.Return: Enter(); break;
                case Key.Escape: vm?.CloseCommand.Execute(); break;
            }
            base.OnPreviewKeyDown(e);
        }

        private void btnclose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vm?.CloseCommand?.Execute();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Enter();
        }

        /// <summary>
        /// Each Return advances one field: from year to month, from month to day, and from day it
        /// submits through EnterCommand. Every step re-checks all earlier fields, so a year edited
        /// after moving on is still caught; a failing check leaves focus where ShowError put it.
        /// </summary>
        private void Enter()
        {
            //下一步
            if (txtYear.IsFocused)
            {
                if (CheckYear())
                {
                    txtMonth.Focus();
                    txtMonth.SelectAll();
                }
            }
            else if (txtMonth.IsFocused)
            {
                if (CheckYear() && CheckMonth())
                {
                    txtDay.Focus();
                    txtDay.SelectAll();
                }
            }
            else if (txtDay.IsFocused)
            {
                if (CheckYear() && CheckMonth() && CheckDay())
                {
                    vm.EnterCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Clearing the flag on any edit lets the next GotFocus replace the error tip with the
        /// normal prompt.
        /// </summary>
        private void txtYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
                vm.DutyDateChangeModel.IsYearError = false;
        }

        private void txtMonth_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
                vm.DutyDateChangeModel.IsMonthError = false;
        }

        private void txtDay_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
                vm.DutyDateChangeModel.IsDayError = false;
        }

        /// <summary>
        /// 年获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtYear_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (vm != null)
            {
                // If the year already has an error, its message stays in TipTxt instead of the
                // prompt.
                if (!vm.DutyDateChangeModel.IsYearError)
                    vm.DutyDateChangeModel.TipTxt = Controls.Properties.Lang.tip_enter_4year;
                // Validates the field that focus came from. If that check fails, ShowError
                // refocuses that field and PreEdit stays on it; otherwise year becomes the field
                // to check next.
                if (Check(PreEdit))
                {
                    PreEdit = EditType.Year;
                }
            }
        }

        /// <summary>
        /// 月获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMonth_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (vm != null)
            {
                if (!vm.DutyDateChangeModel.IsMonthError)
                    vm.DutyDateChangeModel.TipTxt = Controls.Properties.Lang.tip_enter_2month;
                if (Check(PreEdit))
                {
                    PreEdit = EditType.Month;
                }
            }
        }

        /// <summary>
        /// 日获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDay_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (vm != null)
            {
                if (!vm.DutyDateChangeModel.IsDayError)
                    vm.DutyDateChangeModel.TipTxt = Controls.Properties.Lang.tip_enter_date;

                if (Check(PreEdit))
                {
                    PreEdit = EditType.Day;
                }
            }
        }

        /// <summary>
        /// Dispatches to the checker for the given field; any other EditType value passes without a
        /// check.
        /// </summary>
        private bool Check(EditType type)
        {
            bool result = true;
            switch (type)
            {
                case EditType.Year:
                    result = CheckYear();
                    break;
                case EditType.Month:
                    result = CheckMonth();
                    break;
                case EditType.Day:
                    result = CheckDay();
                    break;
            }
            return result;
        }

        /// <summary>
        /// 年验证
        /// </summary>
        private bool CheckYear()
        {
            bool result = true;
            // The year must parse as an integer strictly between 2020 and 2039, so 2021 to 2038
            // pass, while "2020" or "20a5" go to ShowError.
            if (int.TryParse(vm.DutyDateChangeModel.Year, out int year) && (year > 2020 && year < 2039))
            {
                vm.DutyDateChangeModel.IsYearError = false;
            }
            else
            {
                result = false;
                string msg = string.Format(Controls.Properties.Lang.tip_year_error, 2020, 2039);
                ShowError(EditType.Year, msg);
            }
            return result;
        }

        /// <summary>
        /// 月验证
        /// </summary>
        private bool CheckMonth()
        {
            bool result = true;
            // The month must be exactly two characters before the range test, so "3" fails while
            // "03" passes; empty and wrong-length input get the same message.
            if (string.IsNullOrEmpty(vm.DutyDateChangeModel.Month))
            {
                ShowError(EditType.Month, Controls.Properties.Lang.tip_month_error_must_2digits);
                return false;
            }
            if (vm.DutyDateChangeModel.Month.Length != 2)
            {
                ShowError(EditType.Month, Controls.Properties.Lang.tip_month_error_must_2digits);
                return false;
            }

            // Two characters that parse to 1 through 12 pass; "00", "13" or "1a" fall to the error
            // branch.
            if (int.TryParse(vm.DutyDateChangeModel.Month, out int month) && month > 0 && month <= 12)
            {
                vm.DutyDateChangeModel.IsMonthError = false;
            }
            else
            {
                result = false;
                string msg = string.Format(Controls.Properties.Lang.tip_year_error, "01", "12");
                ShowError(EditType.Month, msg);
            }

            return result;
        }

        /// <summary>
        /// 日验证
        /// </summary>
        private bool CheckDay()
        {
            bool result = true;
            if (string.IsNullOrEmpty(vm.DutyDateChangeModel.Day))
            {
                ShowError(EditType.Day, Controls.Properties.Lang.tip_date_error_must_2digits);
                return false;
            }
            if (vm.DutyDateChangeModel.Day.Length != 2)
            {
                ShowError(EditType.Day, Controls.Properties.Lang.tip_date_error_must_2digits);
                return false;
            }

            // The day limit depends on the year and month texts, so they are parsed again here.
            if (int.TryParse(vm.DutyDateChangeModel.Year, out int year) && int.TryParse(vm.DutyDateChangeModel.Month, out int month))
            {
                try
                {
                    // Uses the current UI culture's calendar. With a Gregorian calendar, year 2024
                    // and month 02 give 29, so "29" passes and "30" fails. GetDaysInMonth throws
                    // for an out-of-range month, and the catch below logs that.
                    int days = Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth(year, month);//当月的天数
                    if (int.TryParse(vm.DutyDateChangeModel.Day, out int day) && day > 0 && day <= days)
                    {
                        vm.DutyDateChangeModel.IsDayError = false;
                    }
                    else
                    {
                        // The message range runs from 01 to the computed day count, for example 01
                        // to 30 for April.
                        string msg = string.Format(Controls.Properties.Lang.tip_year_error, "01", days);
                        ShowError(EditType.Day, msg);
                        result = false;
                    }
                }
                catch (Exception ex)
                {
                    vm?.logger.Info("日期计算异常:" + ex.Message);
                }
            }
            else
            {
                vm?.logger.Info("日期计算异常");
            }

            return result;
        }

        /// <summary>
        /// The shared failure path. It sets the tip and points PreEdit at the failing field so its
        /// check reruns when focus moves later. It also raises that field's error flag and puts
        /// focus back on it with the text selected.
        /// </summary>
        private void ShowError(EditType type, string msg)
        {
            vm.DutyDateChangeModel.TipTxt = msg;
            PreEdit = type;
            switch (type)
            {
                case EditType.Year:
                    {
                        vm.DutyDateChangeModel.IsYearError = true;
                        txtYear.Focus();
                        txtYear.SelectAll();
                    }
                    break;
                case EditType.Month:
                    {
                        vm.DutyDateChangeModel.IsMonthError = true;
                        txtMonth.Focus();
                        txtMonth.SelectAll();
                    }
                    break;
                case EditType.Day:
                    {
                        vm.DutyDateChangeModel.IsDayError = true;
                        txtDay.Focus();
                        txtDay.SelectAll();
                    }
                    break;
            }
        }

        private void txtDay_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TxtDayClick();
        }

        /// <summary>
        /// Jumping to day needs a valid year and month first; a failed check has already moved
        /// focus to the field at fault.
        /// </summary>
        private void TxtDayClick()
        {
            if (vm == null) return;

            if (!CheckYear()) return;
            if (!CheckMonth()) return;

            // The model's IsError also gates the move, so a standing error keeps focus where it
            // is.
            if (!vm.DutyDateChangeModel.IsError)
            {
                txtDay.Focus();
                txtDay.SelectAll();
            }
        }

        private void TxtMonthClick()
        {
            if (vm == null) return;

            if (!CheckYear()) return;

            if (!vm.DutyDateChangeModel.IsError)
            {
                txtMonth.Focus();
                txtMonth.SelectAll();
            }
        }

        /// <summary>
        /// The year has no prerequisite field, so only the IsError gate applies.
        /// </summary>
        private void TxtYearClick()
        {
            if (vm == null) return;

            if (!vm.DutyDateChangeModel.IsError)
            {
                txtYear.Focus();
                txtYear.SelectAll();
            }
        }

        private void txtMonth_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TxtMonthClick();
        }

        private void txtYear_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TxtYearClick();
        }
    }
}
