/*
 * View model for a date dialog built from three tumbler columns (years, months, days) that returns
 * a date string to the caller. OnDialogOpened splits the incoming "date" on '/' and fills any
 * missing part with today's value. It then builds the year list (100 years back through the
 * current year), the months 01–12 and the days 01–31, and wraps each list in a TumblerData. Only
 * after that does it set SelectYear, SelectMonths and SelectDay, whose setters find the matching
 * label and move that column's SelectedValueIndex. OKCmd closes with Yes and the string the view
 * passes in, and ReturnCmd closes with a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using J.Core.Commands;
using K.Controls.Controls.DatePicker;
using K.Controls.Properties;
using K.Core.ViewModels;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.Dialogs.AddVIP
{
    public class DateSelectViewModel : BaseViewModel, IDialogAware
    {
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand<string> OKCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }

        private DateTime? _endTime;
        public DateTime? EndTime
        {
            get => _endTime;
            set
            {
                _endTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }
        private int _maxDays;
        public int MaxDays
        {
            get => _maxDays;
            set
            {
                _maxDays = value;
                OnPropertyChanged(nameof(MaxDays));
            }
        }
        private string _selectYear;
        public string SelectYear
        {
            get => _selectYear;
            set
            {
                _selectYear = value;
                // The tumbler moves only once DateTimeTumblers holds the three columns. Before
                // OnDialogOpened builds them, the setter just stores the string.
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    TumblerData data = DateTimeTumblers[0];
                    if (data != null)
                    {
                        // The lookup matches the full label, so "2001" finds the entry "2001年". A
                        // year outside the list, or an entry whose IsVisual is not true, leaves
                        // the selection unchanged.
                        DataEx year = years.Where(x => x.Name == _selectYear + "年")?.FirstOrDefault();
                        if (year != null && year.IsVisual == true)
                        {
                            data.SelectedValueIndex = year.Index;
                        }
                    }
                }
                OnPropertyChanged(nameof(SelectYear));
            }
        }
        /// <summary>
        /// Year entries in the order they are added. Each entry's Index equals its position, and
        /// that Index is written back as the selected index.
        /// </summary>
        public List<DataEx> years = new List<DataEx>();
        private string _selectMonths;
        public string SelectMonths
        {
            get => _selectMonths;
            set
            {
                _selectMonths = value;
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    TumblerData data = DateTimeTumblers[1];
                    if (data != null)
                    {
                        DataEx month = null;
                        // Single-digit months are zero-padded to match the d2 labels: "3" looks
                        // for "03月", while "12" matches "12月" directly.
                        if (_selectMonths.Length == 1)
                        {
                            month = months.Where(x => x.Name == "0" + _selectMonths + "月")?.FirstOrDefault();
                        }
                        else
                        {
                            month = months.Where(x => x.Name == _selectMonths + "月")?.FirstOrDefault();
                        }

                        if (month != null && month.IsVisual == true)
                        {
                            data.SelectedValueIndex = month.Index;
                        }
                    }
                }
                OnPropertyChanged(nameof(SelectMonths));
            }
        }
        public List<DataEx> months = new List<DataEx>();
        private string _selectDay;
        public string SelectDay
        {
            get => _selectDay;
            set
            {
                _selectDay = value;
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    TumblerData data = DateTimeTumblers[2];
                    if (data != null)
                    {
                        DataEx day = null;
                        // Days get the same padding as months: "5" looks for "05日". The Index
                        // found is the day minus one.
                        if (_selectDay.Length == 1)
                        {
                            day = days.Where(x => x.Name == "0" + _selectDay + "日").FirstOrDefault();
                        }
                        else
                        {
                            day = days.Where(x => x.Name == _selectDay + "日").FirstOrDefault();
                        }

                        if (day != null && day.IsVisual == true)
                        {
                            data.SelectedValueIndex = day.Index;
                        }
                    }
                }
                OnPropertyChanged(nameof(SelectDay));
            }
        }
        public List<DataEx> days = new List<DataEx>();
        private bool _showYearError;
        public bool ShowYearError
        {
            get => _showYearError;
            set
            {
                _showYearError = value;
                OnPropertyChanged(nameof(ShowYearError));
            }
        }
        private bool _showMonthsError;
        public bool ShowMonthsError
        {
            get => _showMonthsError;
            set
            {
                _showMonthsError = value;
                OnPropertyChanged(nameof(ShowMonthsError));
            }
        }
        private bool _showDayError;
        public bool ShowDayError
        {
            get => _showDayError;
            set
            {
                _showDayError = value;
                OnPropertyChanged(nameof(ShowDayError));
            }
        }
        private List<TumblerData> _dateTimeTumblers;
        public List<TumblerData> DateTimeTumblers
        {
            get => _dateTimeTumblers;
            set
            {
                _dateTimeTumblers = value;
                OnPropertyChanged(nameof(DateTimeTumblers));
            }
        }
        private string titleName;
        /// <summary>
        /// The window title is the fixed localized select-date label. TitleName is the separate,
        /// per-call heading.
        /// </summary>
        public string Title => Lang.label_select_date;

        private string _typeStr;

        public event Action<IDialogResult> RequestClose;

        public string TitleName
        {
            get => titleName;
            set
            {
                titleName = value;
                OnPropertyChanged(nameof(TitleName));
            }
        }

        public string TypeStr
        {
            get => _typeStr;
            set
            {
                _typeStr = value;
                OnPropertyChanged(nameof(TypeStr));
            }
        }

        /// <summary>
        /// Default cancel text. OnDialogOpened replaces it with Lang.bt_back for the "Settlement"
        /// type.
        /// </summary>
        private string btnCancelText = "取消";
        /// <summary>
        /// 返回按钮文本提示Text
        /// </summary>
        public string BtnCancelText
        {
            get { return btnCancelText; }
            set
            {
                btnCancelText = value;
                OnPropertyChanged(nameof(BtnCancelText));
            }
        }

        public DateSelectViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            LoadCmd = new DelegateCommand(LoadMethod);
            OKCmd = new DelegateCommand<string>(OKMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
        }

        /// <summary>
        /// Run on view load. It hides all three validation flags; nothing in this class sets them
        /// back to true.
        /// </summary>
        private void LoadMethod()
        {
            ShowYearError = false;
            ShowMonthsError = false;
            ShowDayError = false;
        }

        private void OKMethod(string dateResult)
        {
            // The caller receives ButtonResult.Yes and a "result" parameter built from a
            // query-style string holding the text the view passed as the command argument.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={dateResult}")));
        }

        private void CloseMethod()
        {
            // Cancelling gives the caller a null result instead of a DialogResult.
            RequestClose?.Invoke(null);
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            string typeStr = parameters.GetValue<string>("typeStr");
            TypeStr = typeStr;
            // Expects "year/month/day". For example, "1990/3/" gives year 1990, month 3 and
            // today's day, and any input that does not split into exactly three parts falls back
            // to today for all three.
            string[] dates = parameters.GetValue<string>("date")?.Split('/');
            string year = "", months = "", day = "";
            if (dates != null && dates.Length == 3)
            {
                year = !string.IsNullOrWhiteSpace(dates[0]) ? dates[0] : DateTime.Now.Year.ToString();
                months = !string.IsNullOrWhiteSpace(dates[1]) ? dates[1] : DateTime.Now.Month.ToString();
                day = !string.IsNullOrWhiteSpace(dates[2]) ? dates[2] : DateTime.Now.Day.ToString();
            }
            else
            {
                year = DateTime.Now.Year.ToString();
                months = DateTime.Now.Month.ToString();
                day = DateTime.Now.Day.ToString();
            }
            int nowYears = DateTime.Now.Year;
            // The year column runs from nowYears-100 through nowYears inclusive, which is 101
            // entries with index 0 the oldest.
            int startYear = nowYears - 100;
            if (typeStr == "Settlement")
            {
                // Only "Settlement" sets MaxDays, to the whole number of days in the last 100
                // years, and EndTime to now. Every other type leaves MaxDays as it was and clears
                // EndTime.
                MaxDays = (int)(DateTime.Now - DateTime.Now.AddYears(-100)).TotalDays;
                EndTime = DateTime.Now;
            }
            else
            {
                EndTime = null;
            }
            DateTimeTumblers = new List<TumblerData>();
            int count = 0;
            // These loops append to the years, months and days fields rather than assigning new
            // lists.
            for (int i = startYear; i <= nowYears; i++)
            {
                years.Add(new DataEx() { Index = count, Name = $"{i}年" });
                count++;
            }
            for (int i = 1; i <= 12; i++)
            {
                this.months.Add(new DataEx() { Index = i - 1, Name = $"{i.ToString("d2")}月" });
            }
            for (int i = 1; i <= 31; i++)
            {
                // All 31 days are listed whatever month is chosen.
                days.Add(new DataEx() { Index = i - 1, Name = $"{i.ToString("d2")}日" });
            }
            DateTimeTumblers.Add(new TumblerData(years, -1, ""));
            DateTimeTumblers.Add(new TumblerData(this.months, -1, ""));
            DateTimeTumblers.Add(new TumblerData(days, -1, ""));

            // This must come after the tumblers are added, because the Select* setters move
            // SelectedValueIndex only when at least three columns exist.
            SelectYear = year;
            SelectMonths = months;
            SelectDay = day;
            TitleName = parameters.GetValue<string>("title");
            // A missing or empty "title" parameter falls back to the member-birthday label.
            if (string.IsNullOrEmpty(TitleName))
            {
                TitleName = Lang.label_member_birthday;
            }
            if(typeStr == "Settlement")
            {
                BtnCancelText = Lang.bt_back;
            }
        }
    }
}
