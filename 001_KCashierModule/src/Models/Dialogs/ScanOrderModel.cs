/*
 * Holds the bindable state of an order-scan dialog: the order number, the typed input, the
 * instruction text and a loading flag, each raising a change notification when set.
 */
using K.Controls.Properties;
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class ScanOrderModel : BaseModel
    {
        private string orderNo;

        public string OrderNo
        {
            get { return orderNo; }
            set { orderNo = value; OnPropertyChanged("OrderNo"); }
        }

        /// <summary>
        /// Starts with the localized operation instruction so the dialog shows guidance before any
        /// text is assigned.
        /// </summary>
        private string operatorText = Lang.label_operation_instruction;

        public string OperatorText
        {
            get { return operatorText; }
            set { operatorText = value; OnPropertyChanged("OperatorText"); }
        }
        private string input;

        public string Input
        {
            get { return input; }
            set { input = value; OnPropertyChanged("Input"); }
        }

        private bool showLoadingVis;

        public bool ShowLoadingVis
        {
            get { return showLoadingVis; }
            set { showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

    }

}
