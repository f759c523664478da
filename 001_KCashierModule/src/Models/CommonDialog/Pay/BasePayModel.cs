/*
 * Holds the payment state that several payment dialog models share: the chosen PayWay, a payment
 * number, a scene string, an order id and two display names. Each setter stores the value and then
 * calls OnPropertyChanged with the property's name as a string literal. It does this on every
 * assignment, even when the value is unchanged. Renaming a property therefore means updating that
 * literal as well. Subclasses add their own fields on top of these.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class BasePayModel : BaseModel
    {
        private PayWay _payWay;

        public PayWay PayWay
        {
            get { return _payWay; }
            set { _payWay = value; OnPropertyChanged("PayWay"); }
        }

        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private string _orderId;

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; OnPropertyChanged("OrderId"); }
        }

        /// <summary>
        /// IsReturn and HasOrder are strings, not bools, so callers test them by comparing text.
        /// Both are null until first set.
        /// </summary>
        private string _isReturn;

        public string IsReturn
        {
            get { return _isReturn; }
            set { _isReturn = value; OnPropertyChanged("IsReturn"); }
        }

        private string _needPayName;

        public string NeedPayName
        {
            get { return _needPayName; }
            set { _needPayName = value; OnPropertyChanged("NeedPayName"); }
        }

        private string _actualPayName;

        public string ActualPayName
        {
            get { return _actualPayName; }
            set { _actualPayName = value; OnPropertyChanged("ActualPayName"); }
        }

        private string _hasOrder;

        public string HasOrder
        {
            get { return _hasOrder; }
            set { _hasOrder = value; OnPropertyChanged("HasOrder"); }
        }
    }
}
