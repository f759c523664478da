/*
 * Holds bindable cash-drawer settings: a list of port names with the chosen Port, interval and
 * command option lists with their chosen values, and a print flag. Each setter stores the value
 * and calls OnPropertyChanged with the property's name.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class TillModel : BaseModel
    {
        /// <summary>
        /// Unlike IntervalList and CommandList, this list has no initializer, so it is null until
        /// assigned.
        /// </summary>
        private ObservableCollection<string> _comList;

        public ObservableCollection<string> ComList
        {
            get { return _comList; }
            set { _comList = value; OnPropertyChanged("ComList"); }
        }

        private string _port;

        public string Port
        {
            get { return _port; }
            set { _port = value; OnPropertyChanged("Port"); }
        }

        private bool _isPrintCash;

        public bool IsPrintCash
        {
            get { return _isPrintCash; }
            set { _isPrintCash = value; OnPropertyChanged("IsPrintCash"); }
        }

        private ObservableCollection<string> _intervalList = new ObservableCollection<string>();

        public ObservableCollection<string> IntervalList
        {
            get { return _intervalList; }
            set { _intervalList = value; OnPropertyChanged("IntervalList"); }
        }

        private ObservableCollection<string> _commandList = new ObservableCollection<string>();

        public ObservableCollection<string> CommandList
        {
            get { return _commandList; }
            set { _commandList = value; OnPropertyChanged("CommandList"); }
        }

        /// <summary>
        /// Port, CashboxInterval and Command are free strings; none is checked to be an entry of
        /// its option list.
        /// </summary>
        private string _cashboxInterval;

        public string CashboxInterval
        {
            get { return _cashboxInterval; }
            set { _cashboxInterval = value; OnPropertyChanged("CashboxInterval"); }
        }

        private string _command;

        public string Command
        {
            get { return _command; }
            set { _command = value; OnPropertyChanged("Command"); }
        }
    }
}
