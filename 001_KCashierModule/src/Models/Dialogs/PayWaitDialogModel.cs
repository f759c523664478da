/*
 * Bindable state for a payment waiting dialog. It holds whether the dialog can be cancelled, the
 * PayResult once available, wait time, code type, PayType, title, input, amounts, payment number
 * and the ShowUnionPayIcon visibility. Setters call OnPropertyChanged with literal property names.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class PayWaitDialogModel : BaseModel
    {
        private bool _canCancel;

        public bool CanCancel
        {
            get { return _canCancel; }
            set { _canCancel = value; OnPropertyChanged("CanCancel"); }
        }

        /// <summary>
        /// Null until a result is assigned, so readers must check it before using Type or Message.
        /// </summary>
        private PayResult _payResult;

        public PayResult PayResult
        {
            get { return _payResult; }
            set { _payResult = value; OnPropertyChanged("PayResult"); }
        }

        /// <summary>
        /// An int starting at 0; no countdown runs in this class, and it changes only when
        /// assigned.
        /// </summary>
        private int _waitTime;

        public int WaitTime
        {
            get { return _waitTime; }
            set { _waitTime = value; OnPropertyChanged("WaitTime"); }
        }

        private string _codeType;

        public string CodeType
        {
            get { return _codeType; }
            set { _codeType = value; OnPropertyChanged("CodeType"); }
        }

        /// <summary>
        /// Defaults to PayType.RMB, the enum's first member, until assigned.
        /// </summary>
        private PayType _payType;

        public PayType PayType
        {
            get { return _payType; }
            set { _payType = value; OnPropertyChanged("PayType"); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        /// <summary>
        /// Amt and PayAmt are separate strings; nothing here relates them.
        /// </summary>
        private string _amt;

        public string Amt
        {
            get { return _amt; }
            set { _amt = value; OnPropertyChanged("Amt"); }
        }

        private string _payAmt;

        public string PayAmt
        {
            get { return _payAmt; }
            set { _payAmt = value; OnPropertyChanged("PayAmt"); }
        }

        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        /// <summary>
        /// Starts Collapsed rather than the Visibility default of Visible, so the icon stays hidden
        /// until set.
        /// </summary>
        private Visibility _showUnionPayIcon = Visibility.Collapsed;

        public Visibility ShowUnionPayIcon
        {
            get { return _showUnionPayIcon; }
            set { _showUnionPayIcon = value; OnPropertyChanged("ShowUnionPayIcon"); }
        }
    }
}
