/*
 * Holds serial-port print settings for binding: a selected port, baud rate, data bits, parity and
 * stop bits, each paired with a collection of choices. Every selected value and every choice is a
 * string, so no parsing or range checking happens here. Each setter stores the value and then
 * raises change notification through the base model, and that notification is what refreshes bound
 * views.
 */
using System.Collections.ObjectModel;
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ComPrintModel : BaseModel
    {
        /// <summary>
        /// Choice lists start as empty collections rather than null, so a bound list can enumerate
        /// them before anything fills them. Adding or removing items is announced by the collection
        /// itself; replacing the whole collection goes through the setter below.
        /// </summary>
        private ObservableCollection<string> comList = new ObservableCollection<string>();
        /// <summary>
        /// Selected port name; null until assigned, and never checked against ComList.
        /// </summary>
        private string com;
        private ObservableCollection<string> baudRateList = new ObservableCollection<string>();
        private ObservableCollection<string> dataBitsList = new ObservableCollection<string>();
        private ObservableCollection<string> parityList = new ObservableCollection<string>();
        private ObservableCollection<string> stopBitsList = new ObservableCollection<string>();
        /// <summary>
        /// Selected values stay null until assigned and need not be members of their matching
        /// lists.
        /// </summary>
        private string baudRate;
        private string dataBits;
        private string parity;
        private string stopBits;

        public ObservableCollection<string> ComList
        {
            get
            {
                return comList;

            }
            set
            {
                comList = value;
                // The literal passed here must match the property name exactly or bound views
                // never refresh, so renaming a property means renaming its string too.
                OnPropertyChanged("ComList");
            }
        }


        public string Com
        {
            get
            {
                return com;
            }
            set
            {
                com = value;
                OnPropertyChanged("Com");
            }
        }
        public string BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
                OnPropertyChanged("BaudRate");
            }
        }

        public ObservableCollection<string> BaudRateList
        {
            get
            {
                return baudRateList;
            }
            set
            {
                baudRateList = value;
                OnPropertyChanged("BaudRateList");
            }
        }
        public string DataBits
        {
            get
            {
                return dataBits;
            }
            set
            {
                dataBits = value;
                OnPropertyChanged("DataBits");
            }
        }

        public ObservableCollection<string> DataBitsList
        {
            get
            {
                return dataBitsList;
            }
            set
            {
                dataBitsList = value;
                OnPropertyChanged("DataBitsList");
            }
        }
        public string Parity
        {
            get
            {
                return parity;
            }
            set
            {
                parity = value;
                OnPropertyChanged("Parity");
            }
        }

        public ObservableCollection<string> ParityList
        {
            get
            {
                return parityList;
            }
            set
            {
                parityList = value;
                OnPropertyChanged("ParityList");
            }
        }
        public string StopBits
        {
            get
            {
                return stopBits;
            }
            set
            {
                stopBits = value;
                OnPropertyChanged("StopBits");
            }
        }

        public ObservableCollection<string> StopBitsList
        {
            get
            {
                return stopBitsList;
            }
            set
            {
                stopBitsList = value;
                OnPropertyChanged("StopBitsList");
            }
        }
    }
}
