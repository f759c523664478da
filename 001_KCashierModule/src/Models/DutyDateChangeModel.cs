/*
 * Holds the input state for changing a duty date: year, month and day as separate strings, a
 * combined DutyDate string, per-part error flags, an overall error flag with a tip text, and a
 * region height. The model performs no parsing or validation, so the flags only change when
 * something assigns them.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class DutyDateChangeModel : BaseModel
    {
        private int _regionHeight;

        public int RegionHeight
        {
            get { return _regionHeight; }
            set { _regionHeight = value; OnPropertyChanged("RegionHeight"); }
        }

        private string _year;

        public string Year
        {
            get { return _year; }
            set { _year = value; OnPropertyChanged("Year"); }
        }

        private string _month;

        public string Month
        {
            get { return _month; }
            set { _month = value; OnPropertyChanged("Month"); }
        }

        private string _day;

        public string Day
        {
            get { return _day; }
            set { _day = value; OnPropertyChanged("Day"); }
        }

        /// <summary>
        /// DutyDate is stored independently, and setting Year, Month or Day does not rebuild it. A
        /// caller that edits the parts must assign DutyDate as well.
        /// </summary>
        private string _dutyDate;

        public string DutyDate
        {
            get { return _dutyDate; }
            set { _dutyDate = value; OnPropertyChanged("DutyDate"); }
        }

        private bool _isYearError;

        public bool IsYearError
        {
            get { return _isYearError; }
            set { _isYearError = value; OnPropertyChanged("IsYearError"); }
        }

        private bool _isMonthError;

        public bool IsMonthError
        {
            get { return _isMonthError; }
            set { _isMonthError = value; OnPropertyChanged("IsMonthError"); }
        }

        private bool _isDayError;

        public bool IsDayError
        {
            get { return _isDayError; }
            set { _isDayError = value; OnPropertyChanged("IsDayError"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// IsError is not derived from IsYearError, IsMonthError or IsDayError, so setting all
        /// three to false leaves it unchanged.
        /// </summary>
        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }
    }
}
