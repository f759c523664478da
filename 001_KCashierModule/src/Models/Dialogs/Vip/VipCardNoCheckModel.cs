/*
 * Holds the bindable state of a member card-number check: the typed query, its error text, a
 * masked form, the found member number, and flags for the card-reader prompt and a wait indicator.
 * Each property setter raises OnPropertyChanged with its own name, and none validates or converts
 * its value.
 */
using K.Core.Models;
using K.Model.Responses;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipCardNoCheckModel : BaseModel
    {
        public VipCardNoCheckModel()
        {
        }

        /// <summary>
        /// A public field, not a property, defaulting to "0". WPF bindings cannot use fields as a
        /// source, and changes to it raise no notification.
        /// </summary>
        public string QueryOperator = "0";

        private bool isShowReadCard;
        private string queryTxt;
        private string queryTxtErr;
        private string queryMaskTxt;
        private string vipNo;

        public bool IsShowReadCard
        {
            get { return isShowReadCard; }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }

        public string QueryTxt
        {
            get { return queryTxt; }
            set
            {
                queryTxt = value;
                OnPropertyChanged("QueryTxt");
            }
        }

        public string QueryTxtErr
        {
            get { return queryTxtErr; }
            set
            {
                queryTxtErr = value;
                OnPropertyChanged("QueryTxtErr");
            }
        }

        public string QueryMaskTxt
        {
            get { return queryMaskTxt; }
            set
            {
                queryMaskTxt = value;
                OnPropertyChanged("QueryMaskTxt");
            }
        }

        public string VipNo
        {
            get { return vipNo; }
            set
            {
                vipNo = value;
                OnPropertyChanged("VipNo");
            }
        }

        /// <summary>
        /// Starts false, like IsShowReadCard, so no wait indicator shows until set.
        /// </summary>
        private bool isShowWait;

        public bool IsShowWait
        {
            get { return isShowWait; }
            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }
    }
}
