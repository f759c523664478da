/*
 * Describes one function button: its number, name, hotkey text and open flag, a WPF Geometry for
 * its icon, the icon's orientation and a collection of child ItemFuncInfo entries. Each setter
 * stores the value and calls OnPropertyChanged with the property name.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs
{
    public class WorkModel : BaseModel
    {
        private string _no;

        public string No
        {
            get { return _no; }
            set { _no = value; OnPropertyChanged("No"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _hotkey;

        public string Hotkey
        {
            get { return _hotkey; }
            set { _hotkey = value; OnPropertyChanged("Hotkey"); }
        }

        /// <summary>
        /// Is_open is a string, not a bool, so callers compare text values, and nothing here
        /// restricts what text it holds.
        /// </summary>
        private string _is_open;

        public string Is_open
        {
            get { return _is_open; }
            set { _is_open = value; OnPropertyChanged("Is_open"); }
        }

        private Geometry _btnGeometry;

        public Geometry BtnGeometry
        {
            get { return _btnGeometry; }
            set { _btnGeometry = value; OnPropertyChanged("BtnGeometry"); }
        }

        /// <summary>
        /// Defaults to Orientation.Horizontal, the enum's zero value, until assigned.
        /// </summary>
        private Orientation _iconOrientation;

        public Orientation IconOrientation
        {
            get { return _iconOrientation; }
            set { _iconOrientation = value; OnPropertyChanged("IconOrientation"); }
        }

        /// <summary>
        /// Starts empty, so Children is not null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<ItemFuncInfo> _children = new ObservableCollection<ItemFuncInfo>();

        public ObservableCollection<ItemFuncInfo> Children
        {
            get { return _children; }
            set { _children = value; OnPropertyChanged("Children"); }
        }
    }
}
