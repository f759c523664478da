/*
 * Holds the state of a data sync for binding: a progress number, a status message and the last
 * sync time as text. Each setter stores the value and raises PropertyChanged with the property's
 * name only when the value differs, so listeners hear only real changes.
 */
using System;
using System.ComponentModel;

namespace K.LoginModule.Models
{
    public class DataSyncModel : INotifyPropertyChanged
    {
        private double _percent;

        public double Percent
        {
            get => _percent;
            set
            {
                // Plain == on doubles means NaN never equals itself, so assigning NaN raises the
                // event every time; no range is enforced on the progress value.
                if (_percent == value)
                    return;
                _percent = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Percent)));
            }
        }

        private string _msg;

        public string Msg
        {
            get => _msg;
            set
            {
                if (string.Equals(_msg, value))
                    return;
                _msg = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Msg)));
            }
        }

        private string _lastDataSyncTime;

        public string LastDataSyncTime
        {
            get => _lastDataSyncTime;
            set
            {
                if (string.Equals(_lastDataSyncTime, value))
                    return;
                _lastDataSyncTime = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastDataSyncTime)));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
