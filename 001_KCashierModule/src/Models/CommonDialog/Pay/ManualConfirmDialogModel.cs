/*
 * Holds a manual confirmation dialog's state: a loading flag, a code, a scene, tip text, an amount
 * and the typed input. It derives from BaseModel directly, not from BasePayModel. It therefore
 * declares its own Scene and has no PayWay, PayNo or other shared payment fields.
 */
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class ManualConfirmDialogModel : BaseModel
    {
        private bool _showLoadingVis;

        public bool ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set { _showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// The amount is text, and nothing here parses or checks it.
        /// </summary>
        private string _amt;

        public string Amt
        {
            get { return _amt; }
            set { _amt = value; OnPropertyChanged("Amt"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }
    }
}
