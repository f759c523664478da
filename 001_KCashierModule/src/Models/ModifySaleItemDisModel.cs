/*
 * Bindable state for changing a sale item's discount: the original and discounted prices as
 * decimals, the rate as text, the SaleItem being changed, and two separate tip flags with their
 * messages.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ModifySaleItemDisModel : BaseModel
    {
        private decimal orgPrice;

        public decimal OrgPrice
        {
            get { return orgPrice; }
            set { orgPrice = value; OnPropertyChanged("OrgPrice"); }
        }

        private decimal disPrice;

        public decimal DisPrice
        {
            get { return disPrice; }
            set { disPrice = value; OnPropertyChanged("DisPrice"); }
        }

        /// <summary>
        /// The rate is text, unlike the two decimal prices, so it has to be parsed before use.
        /// </summary>
        private string disRate;

        public string DisRate
        {
            get { return disRate; }
            set { disRate = value; OnPropertyChanged("DisRate"); }
        }

        /// <summary>
        /// Plain auto property with no notification, so assigning another item does not refresh
        /// bindings.
        /// </summary>
        public SaleItem Item { get; set; }

        private bool isTip;

        public bool IsTip
        {
            get { return isTip; }
            set { isTip = value; OnPropertyChanged("IsTip"); }
        }

        private string tipMsg;

        public string TipMsg
        {
            get { return tipMsg; }
            set { tipMsg = value; OnPropertyChanged("TipMsg"); }
        }

        /// <summary>
        /// A second flag and message pair, separate from IsTip and TipMsg, so two tips can be shown
        /// or hidden independently.
        /// </summary>
        private bool isModifySaleTip;

        public bool IsModifySaleTip
        {
            get { return isModifySaleTip; }
            set { isModifySaleTip = value; OnPropertyChanged("IsModifySaleTip"); }
        }

        private string tipModifySaleMsg;

        public string TipModifySaleMsg
        {
            get { return tipModifySaleMsg; }
            set { tipModifySaleMsg = value; OnPropertyChanged("TipModifySaleMsg"); }
        }


    }
}
