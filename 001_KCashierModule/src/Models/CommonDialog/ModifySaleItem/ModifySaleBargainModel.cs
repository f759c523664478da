/*
 * Holds a bargain dialog's state as strings: a scene, the owed amount, the typed input, a tip
 * text, a preferential amount and an input placeholder. Every setter assigns and then calls
 * OnPropertyChanged. Nothing here relates the values to each other, so keeping PreferentialAmount
 * consistent with OweAmt and Input falls to the caller.
 */
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleBargainModel : BaseModel
    {
        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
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

        /// <summary>
        /// Kept as text like the other amounts; no numeric check happens on assignment.
        /// </summary>
        private string _preferentialAmount;

        public string PreferentialAmount
        {
            get { return _preferentialAmount; }
            set { _preferentialAmount = value; OnPropertyChanged("PreferentialAmount"); }
        }

        private string _placeholder;

        public string Placeholder
        {
            get { return _placeholder; }
            set { _placeholder = value; OnPropertyChanged("Placeholder"); }
        }
    }
}
