/*
 * One entry of the return type choices held by RefundTypeModel.TypeList: a selection flag, an
 * index, a display name and a default image string. IsSelect is stored per entry, so keeping only
 * one entry selected is up to the caller.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ReturnTypeData : BaseModel
    {
        private bool _isSelect;

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; OnPropertyChanged("IsSelect"); }
        }

        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _defaultImage;

        public string DefaultImage
        {
            get { return _defaultImage; }
            set { _defaultImage = value; OnPropertyChanged("DefaultImage"); }
        }
    }
}
