/*
 * Extends ReturnTypeData with one image path string, notifying through the OnPropertyChanged it
 * inherits.
 */
namespace K.CashierModule.Models
{
    public class ExchangeTypeData : ReturnTypeData
    {
        private string _selectImage;

        public string SelectImage
        {
            get { return _selectImage; }
            set { _selectImage = value; OnPropertyChanged("SelectImage"); }
        }
    }
}
