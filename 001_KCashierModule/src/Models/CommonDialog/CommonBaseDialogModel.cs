/*
 * Carries settings shared by common dialogs: virtual keyboard visibility, region height and
 * vertical alignment, a right title check state, a button swap flag with its text, and a numeric
 * flag. Every setter assigns first and then calls OnPropertyChanged with a literal name, so the
 * call happens even when the new value equals the old one.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.CommonDialog
{
    public class CommonBaseDialogModel : BaseModel
    {
        private bool _isShowVirtualKeyboard;

        public bool IsShowVirtualKeyboard
        {
            get { return _isShowVirtualKeyboard; }
            set { _isShowVirtualKeyboard = value; OnPropertyChanged("IsShowVirtualKeyboard"); }
        }

        private int _regionHeight;

        public int RegionHeight
        {
            get { return _regionHeight; }
            set { _regionHeight = value; OnPropertyChanged("RegionHeight"); }
        }

        private bool _isRightTitleChecked;

        public bool IsRightTitleChecked
        {
            get { return _isRightTitleChecked; }
            set { _isRightTitleChecked = value; OnPropertyChanged("IsRightTitleChecked"); }
        }

        private bool _isChangeButton;

        public bool IsChangeButton
        {
            get { return _isChangeButton; }
            set { _isChangeButton = value; OnPropertyChanged("IsChangeButton"); }
        }

        private string _chageButtonText;

        /// <summary>
        /// The literal passed to OnPropertyChanged matches this exact spelling; nameof is not used,
        /// so renaming the property means changing the string too.
        /// </summary>
        public string ChageButtonText
        {
            get { return _chageButtonText; }
            set { _chageButtonText = value; OnPropertyChanged("ChageButtonText"); }
        }

        private bool _isNumber;

        public bool IsNumber
        {
            get { return _isNumber; }
            set { _isNumber = value; OnPropertyChanged("IsNumber"); }
        }

        /// <summary>
        /// Starts as VerticalAlignment.Top, the enum's zero value, until another alignment is
        /// assigned.
        /// </summary>
        private VerticalAlignment _regionVerticalAlignment;

        public VerticalAlignment RegionVerticalAlignment
        {
            get { return _regionVerticalAlignment; }
            set { _regionVerticalAlignment = value; OnPropertyChanged("RegionVerticalAlignment"); }
        }
    }
}
