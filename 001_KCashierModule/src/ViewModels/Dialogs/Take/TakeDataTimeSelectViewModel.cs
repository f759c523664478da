/*
 * Drives a dialog for picking one date on three tumbler columns (year, month and day), either as a
 * start date or an end date. On opening, it reads a mode flag and a slash-separated date, fills
 * any missing part from today, and builds the three column lists. It then assigns SelectYear,
 * SelectMonths and SelectDay, whose setters move each tumbler to the matching entry. OKCmd closes
 * with ButtonResult.Yes and the chosen text, while ReturnCmd closes with a null result. The
 * tumbler list must exist before the selection properties are assigned; until then the setters
 * only store and announce the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.DatePicker;
using K.Core.ViewModels;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class TakeDataTimeSelectViewModel:BaseViewModel,IDialogAware
    {
        #region 字段
        /// <summary>
        /// On opening, StareTime is set to 60 days before now and EndTime to now; nothing else in
        /// this class reads either value.
        /// </summary>
        private System.DateTime _stareTime;
        private System.DateTime _endTime;

        private string _selectYear;
        private string _selectMonths;
        private string _selectDay;

        private bool _showYearError;
        private bool _showMonthsError;
        private bool _showDayError;
        private string _showDayText;

        /// <summary>
        /// Display items for the year, month and day columns. Each entry's Index equals its
        /// position in its list, and the selection setters write that Index into the tumbler's
        /// SelectedValueIndex.
        /// </summary>
        public List<DataEx> years = new List<DataEx>();
        public List<DataEx> months = new List<DataEx>();
        public List<DataEx> days = new List<DataEx>();

        private List<TumblerData> _dateTimeTumblers;

        public string newyear = "";
        public string newmonth = "";
        public string newday = "";
        public string startday = "";
        public string endday = "";
        #endregion


        #region 属性
        public string Title { get { return "选择日期"; } }

        public event Action<IDialogResult> RequestClose;

        public System.DateTime StareTime
        {
            get { return _stareTime; }
            set { _stareTime = value; this.OnPropertyChanged("StareTime"); }
        }

        public System.DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; this.OnPropertyChanged("EndTime"); }
        }

        public String SelectYear
        {
            get { return _selectYear; }
            set
            {
                // The value is stored and announced even when no tumbler moves. It is matched as
                // "<value>年", so "2024" finds the "2024年" entry. The first tumbler moves only when
                // that entry exists and its IsVisual flag is set.
                _selectYear = value;
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    var data = DateTimeTumblers[0];
                    if (data != null)
                    {
                        var dataEx = years.Where(x => x.Name == _selectYear + "年").FirstOrDefault();
                        if (dataEx != null && dataEx.IsVisual)
                        {
                            data.SelectedValueIndex = dataEx.Index;
                        }
                    }
                }
                this.OnPropertyChanged("SelectYear");
            }
        }

        public String SelectMonths
        {
            get { return _selectMonths; }
            set
            {
                _selectMonths = value;
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    var data = DateTimeTumblers[1];
                    if (data != null)
                    {
                        DataEx dataEx = null;
                        // A single-digit month is padded to match the list names, so "3" becomes
                        // "03月" at index 2. "03" and "12" are matched unchanged.
                        if (_selectMonths.Length == 1)
                        {
                            dataEx = months.Where(x => x.Name == "0" + _selectMonths + "月").FirstOrDefault();
                        }
                        else
                        {
                            dataEx = months.Where(x => x.Name == _selectMonths + "月").FirstOrDefault();
                        }

                        if (dataEx != null && dataEx.IsVisual)
                        {
                            data.SelectedValueIndex = dataEx.Index;
                        }
                    }
                }
                this.OnPropertyChanged("SelectMonths");
            }
        }

        public String SelectDay
        {
            get { return _selectDay; }
            set
            {
                _selectDay = value;
                if (DateTimeTumblers != null && DateTimeTumblers.Count >= 3)
                {
                    var data = DateTimeTumblers[2];
                    if (data != null)
                    {
                        DataEx dataEx = null;
                        // Days are padded in the same way, so "5" matches "05日" at index 4. With a
                        // null day the else branch looks for "日", which matches nothing, and the
                        // tumbler stays put.
                        if (_selectDay?.Length == 1)
                        {
                            dataEx = days.Where(x => x.Name == "0" + _selectDay + "日").FirstOrDefault();
                        }
                        else
                        {
                            dataEx = days.Where(x => x.Name == _selectDay + "日").FirstOrDefault();
                        }
                        if (dataEx != null && dataEx.IsVisual)
                        {
                            data.SelectedValueIndex = dataEx.Index;
                        }
                    }
                }
                this.OnPropertyChanged("SelectDay");
            }
        }

        public bool ShowYearError
        {
            get { return _showYearError; }
            set
            {
                _showYearError = value;
                this.OnPropertyChanged("ShowYearError");
            }
        }

        public bool ShowMonthsError
        {
            get { return _showMonthsError; }
            set
            {
                _showMonthsError = value;
                this.OnPropertyChanged("ShowMonthsError");
            }
        }

        public bool ShowDayError
        {
            get { return _showDayError; }
            set
            {
                _showDayError = value;
                this.OnPropertyChanged("ShowDayError");
            }
        }

        public string ShowDayText
        {
            get { return _showDayText; }
            set
            {
                _showDayText = value;
                this.OnPropertyChanged("ShowDayText");
            }
        }


        /// <summary>
        /// Holds the columns in a fixed order: year at 0, month at 1 and day at 2. The selection
        /// setters rely on this order and do nothing to the tumblers when fewer than three columns
        /// exist.
        /// </summary>
        public List<TumblerData> DateTimeTumblers
        {
            get { return _dateTimeTumblers; }
            set
            {
                _dateTimeTumblers = value;
                this.OnPropertyChanged("DateTimeTumblers");
            }
        }

        #endregion


        #region 命令
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand<string> OKCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }


        public TakeDataTimeSelectViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            // The view binds to these commands. OKCmd receives the chosen date text from the view
            // as its parameter.
            this.LoadCmd = new DelegateCommand(LoadMethod);
            this.OKCmd = new DelegateCommand<string>(OKMethod);
            this.ReturnCmd = new DelegateCommand(CloseMethod);
        }

        #endregion

        /// <summary>
        /// 页面加载完成时执行
        /// </summary>
        void LoadMethod()
        {
            // Clears the three error flags each time the page loads; nothing in this class sets
            // them to true.
            ShowYearError = false;
            ShowMonthsError = false;
            ShowDayError = false;
        }

        void OKMethod(string dateResult)
        {
            // The picked text is passed as a "result=" string, and the dialog closes with
            // ButtonResult.Yes so the caller can tell it apart from a cancel.
            DialogParameters dialogParameters = new DialogParameters("result=" + dateResult);
            DialogResult dialogResult = new DialogResult(ButtonResult.Yes, dialogParameters);
            RequestClose?.Invoke(dialogResult);
        }

        void CloseMethod()
        {
            // A cancel closes the dialog with a null result instead of a DialogResult.
            RequestClose?.Invoke(null);
        }

        public bool CanCloseDialog()
        {
            // The dialog can always be closed, with no check on the selection.
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Logs the three raw parameters, under the keys exactly as the code reads them, before
            // any parsing.
            logger.Info("外卖时间选择页面为：" + parameters.GetValue<string>("date"));
            logger.Info("外卖时间选择页面为：" + parameters.GetValue<string>("statrdate"));
            logger.Info("外卖时间选择页面为：" + parameters.GetValue<string>("enddata"));
            string year = "";
            string month = "";
            string day = "";
            string str = parameters.GetValue<string>("date");
            // Splits "year/month/day" on '/'. A missing parameter leaves the array null, and that
            // null reaches the today fallback below.
            var startDateStr = parameters.GetValue<string>("statrdate")?.Split('/');
            var endDateStr = parameters.GetValue<string>("enddata")?.Split('/');

            // Only the exact string "0" selects start-date mode; any other value, including a
            // missing one, selects end-date mode.
            if (str == "0")
            {
                ShowDayText = "开始时间";
                // Only a "year/month/day" string with exactly three parts is used; each blank part
                // falls back to today's value. If the parameter is absent the split result is null
                // and today's date is used.
                if (startDateStr?.Length == 3)
                {
                    year = !string.IsNullOrWhiteSpace(startDateStr[0]) ? startDateStr[0] : System.DateTime.Now.Year.ToString();
                    // Fallback months and days are formatted as two digits, such as "07", which
                    // matches the padded list names directly.
                    month = !string.IsNullOrWhiteSpace(startDateStr[1]) ? startDateStr[1] : System.DateTime.Now.Month.ToString("d2");
                    day = !string.IsNullOrWhiteSpace(startDateStr[2]) ? startDateStr[2] : System.DateTime.Now.Day.ToString("d2");
                }
                else
                {
                    year = System.DateTime.Now.Year.ToString();
                    month = System.DateTime.Now.Month.ToString("d2");
                    day = System.DateTime.Now.Day.ToString("d2");
                }
            }
            else
            {
                ShowDayText = "结束时间";
                // Applies the same three-part rule as the start branch, but to the "enddata"
                // parameter.
                if (endDateStr?.Length == 3)
                {
                    year = !string.IsNullOrWhiteSpace(endDateStr[0]) ? endDateStr[0] : System.DateTime.Now.Year.ToString();
                    month = !string.IsNullOrWhiteSpace(endDateStr[1]) ? endDateStr[1] : System.DateTime.Now.Month.ToString("d2");
                    day = !string.IsNullOrWhiteSpace(endDateStr[2]) ? endDateStr[2] : System.DateTime.Now.Day.ToString("d2");
                }
                else
                {
                    year = System.DateTime.Now.Year.ToString();
                    month = System.DateTime.Now.Month.ToString("d2");
                    day = System.DateTime.Now.Day.ToString("d2");
                }
            }
            DateTime currentDate = DateTime.Now;//获取当前时间 yyyy-mm-dd hh:mm:ss
            // The selectable window runs from 60 days back up to now, and its start year decides
            // how many year entries exist.
            DateTime twomonth = currentDate.AddDays(-60);
            this.StareTime = twomonth;
            this.EndTime = currentDate;

            int cyear = currentDate.Year;
            int yyear = twomonth.Year;

            DateTimeTumblers = new List<TumblerData>();

            // The year of 60 days ago always takes index 0. The current year is added at index 1
            // only when the window crosses a new year, as when the dialog opens in January;
            // otherwise there is a single entry.
            years.Add(new DataEx { Index = 0, Name = yyear + "年" });
            if (cyear != yyear)
            {
                years.Add(new DataEx { Index = 1, Name = cyear + "年" });
            }
            // There are always 12 months and 31 days, whatever year or month is selected, so day
            // entries past a month's end are still listed.
            for (int i = 1; i <= 12; i++)
            {
                months.Add(new DataEx { Index = i - 1, Name = string.Format("{0:d2}", i) + "月" });
            }
            for (int i = 1; i <= 31; i++)
            {
                days.Add(new DataEx { Index = i - 1, Name = string.Format("{0:d2}", i) + "日" });
            }
            // The columns are added in year, month, day order to match the indices the selection
            // setters read.
            this.DateTimeTumblers.Add(new TumblerData(years, -1, ""));
            this.DateTimeTumblers.Add(new TumblerData(months, -1, ""));
            this.DateTimeTumblers.Add(new TumblerData(days, -1, ""));

            // These assignments must come after the tumblers are built; each setter looks up its
            // list and moves its column to the parsed or fallback value.
            this.SelectYear = year;
            this.SelectMonths = month;
            this.SelectDay = day;
        }
    }
}
