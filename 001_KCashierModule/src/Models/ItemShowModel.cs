/*
 * Carries the bindable display values for one shown item: two int widths and three strings for a
 * mask text, a mask price and the text. Every setter stores the value and raises OnPropertyChanged
 * with the matching name, even when the value is unchanged.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ItemShowModel : BaseModel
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

        private string _maskTxt;

        public string MaskTxt
        {
            get { return _maskTxt; }
            set { _maskTxt = value; OnPropertyChanged("MaskTxt"); }
        }

        private string _maskPrice;

        public string MaskPrice
        {
            get { return _maskPrice; }
            set { _maskPrice = value; OnPropertyChanged("MaskPrice"); }
        }

        private string _text;

        public string Text
        {
            get { return _text; }
            set { _text = value; OnPropertyChanged("Text"); }
        }
    }
}
