/*
 * Holds layout and font settings for a grid of Item tiles together with the items themselves, as a
 * BaseModel whose every property setter stores the value and then passes the property's own name
 * to OnPropertyChanged. No property is computed from another: Width, MarWidth, SingleWidth and
 * SingleHeight are independent, so a caller that changes one must set any related one itself.
 */
using K.CashierModule.Models;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class PreItemEditModel : BaseModel
    {
        private int _width;

        public int Width
        {
            get { return _width; }
            set { _width = value; OnPropertyChanged("Width"); }
        }

        private int _marWidth;

        public int MarWidth
        {
            get { return _marWidth; }
            set { _marWidth = value; OnPropertyChanged("MarWidth"); }
        }

        /// <summary>
        /// Starts as null, so readers must check for null until a list is assigned. Adding items to
        /// an assigned ObservableCollection raises that collection's own events without going
        /// through this setter.
        /// </summary>
        private ObservableCollection<Item> _listItem;

        public ObservableCollection<Item> ListItem
        {
            get { return _listItem; }
            set { _listItem = value; OnPropertyChanged("ListItem"); }
        }

        private double _singleWidth;

        public double SingleWidth
        {
            get { return _singleWidth; }
            set { _singleWidth = value; OnPropertyChanged("SingleWidth"); }
        }

        private double _singleHeight;

        public double SingleHeight
        {
            get { return _singleHeight; }
            set { _singleHeight = value; OnPropertyChanged("SingleHeight"); }
        }

        private int _nameFontSize;

        public int NameFontSize
        {
            get { return _nameFontSize; }
            set { _nameFontSize = value; OnPropertyChanged("NameFontSize"); }
        }

        private int _codeFontSize;

        public int CodeFontSize
        {
            get { return _codeFontSize; }
            set { _codeFontSize = value; OnPropertyChanged("CodeFontSize"); }
        }

        private int _priceFontSize;

        public int PriceFontSize
        {
            get { return _priceFontSize; }
            set { _priceFontSize = value; OnPropertyChanged("PriceFontSize"); }
        }

        private int _priceDecFontSize;

        public int PriceDecFontSize
        {
            get { return _priceDecFontSize; }
            set { _priceDecFontSize = value; OnPropertyChanged("PriceDecFontSize"); }
        }
    }
}
