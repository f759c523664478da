using K.CashierModule.Models.Dialogs;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class CustomPayDialogModel : BaseModel
    {
        private bool _isShowTip;

        public bool IsShowTip
        {
            get { return _isShowTip; }
            set { _isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string _isReturn;

        public string IsReturn
        {
            get { return _isReturn; }
            set { _isReturn = value; OnPropertyChanged("IsReturn"); }
        }

        private string _hasOrder;

        public string HasOrder
        {
            get { return _hasOrder; }
            set { _hasOrder = value; OnPropertyChanged("HasOrder"); }
        }

        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        private string _orderId;

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; OnPropertyChanged("OrderId"); }
        }

        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private PayWay _payWay;

        public PayWay PayWay
        {
            get { return _payWay; }
            set { _payWay = value; OnPropertyChanged("PayWay"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }
    }
}
