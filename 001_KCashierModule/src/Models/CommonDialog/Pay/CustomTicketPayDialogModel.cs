/*
 * Extends the shared payment state for a dialog that takes an input and a ticket number. It adds
 * tip text, a font size, a read-only flag and a focus flag. Like the base, each setter stores the
 * value and then notifies under the literal property name. The model checks nothing itself; it
 * only carries values between the dialog code and whatever reads these properties.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class CustomTicketPayDialogModel : BasePayModel
    {
        private bool _isShowTip;

        public bool IsShowTip
        {
            get { return _isShowTip; }
            set { _isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        /// <summary>
        /// An int that stays 0 until the dialog code assigns a size.
        /// </summary>
        private int _fontSize;

        public int FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; OnPropertyChanged("FontSize"); }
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

        private bool _isReadOnly;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; OnPropertyChanged("IsReadOnly"); }
        }

        /// <summary>
        /// TicketNoTbName and TicketNoTbMarkName are plain strings kept beside TicketNo. Nothing
        /// here ties either of them to the ticket number.
        /// </summary>
        private string _ticketNoTbName;

        public string TicketNoTbName
        {
            get { return _ticketNoTbName; }
            set { _ticketNoTbName = value; OnPropertyChanged("TicketNoTbName"); }
        }

        private string _ticketNo;

        public string TicketNo
        {
            get { return _ticketNo; }
            set { _ticketNo = value; OnPropertyChanged("TicketNo"); }
        }

        private string _ticketNoTbMarkName;

        public string TicketNoTbMarkName
        {
            get { return _ticketNoTbMarkName; }
            set { _ticketNoTbMarkName = value; OnPropertyChanged("TicketNoTbMarkName"); }
        }

        /// <summary>
        /// Notifies on every assignment, so setting true twice in a row still raises two
        /// notifications.
        /// </summary>
        private bool _isticketFoucus;

        public bool IsticketFoucus
        {
            get { return _isticketFoucus; }
            set { _isticketFoucus = value; OnPropertyChanged("IsticketFoucus"); }
        }
    }
}
