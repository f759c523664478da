/*
 * Holds an allowance dialog's state for one SaleItem: tip texts, a confirm flag, a scene string,
 * and the raw Input. Its amounts are all kept as display strings: owed, waiting, discount, summed
 * discount and dibs. No parsing or arithmetic happens here, so callers convert the amount strings
 * themselves and write results back through the setters. Each setter raises OnPropertyChanged with
 * its own name.
 */
using K.CashierModule.Models;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleAllowanceModel : BaseModel
    {
        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// CanComfirm starts false until something sets it.
        /// </summary>
        private bool _canComfirm;

        public bool CanComfirm
        {
            get { return _canComfirm; }
            set { _canComfirm = value; OnPropertyChanged("CanComfirm"); }
        }

        private string _scene;

        /// <summary>
        /// The property is lower-case scene, unlike Scene in ModifySaleBargainModel, so a binding
        /// path written for one model will not match the other.
        /// </summary>
        public string scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("scene"); }
        }

        private string _sumDiscountLabel;

        public string SumDiscountLabel
        {
            get { return _sumDiscountLabel; }
            set { _sumDiscountLabel = value; OnPropertyChanged("SumDiscountLabel"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        private string _sumDiscountAmt;

        public string SumDiscountAmt
        {
            get { return _sumDiscountAmt; }
            set { _sumDiscountAmt = value; OnPropertyChanged("SumDiscountAmt"); }
        }

        private string _discountAmt;

        public string DiscountAmt
        {
            get { return _discountAmt; }
            set { _discountAmt = value; OnPropertyChanged("DiscountAmt"); }
        }

        private string _tipDiscount;

        public string TipDiscount
        {
            get { return _tipDiscount; }
            set { _tipDiscount = value; OnPropertyChanged("TipDiscount"); }
        }

        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private string _waitAmt;

        public string WaitAmt
        {
            get { return _waitAmt; }
            set { _waitAmt = value; OnPropertyChanged("WaitAmt"); }
        }

        private string _dibsAmt;

        public string DibsAmt
        {
            get { return _dibsAmt; }
            set { _dibsAmt = value; OnPropertyChanged("DibsAmt"); }
        }

        /// <summary>
        /// Input is the raw entered text, kept apart from DiscountAmt and neither checked nor
        /// converted by this model.
        /// </summary>
        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }
    }
}
