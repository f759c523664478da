/*
 * Holds bindable values for showing a shareable QR code: loading, QR-visibility and expiry flags,
 * string fields for an ID, the code text and upload and expiry times, and a WPF ImageSource for
 * the picture. Each setter stores its value and then calls OnPropertyChanged with the property's
 * name as a string literal. There is no equality check, so reassigning the same value still
 * notifies.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ShareSettingModel : BaseModel
    {
        private bool _showLoading;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        private bool _isShowQrCode;

        public bool IsShowQrCode
        {
            get { return _isShowQrCode; }
            set { _isShowQrCode = value; OnPropertyChanged("IsShowQrCode"); }
        }

        private bool _isExpire;

        public bool IsExpire
        {
            get { return _isExpire; }
            set { _isExpire = value; OnPropertyChanged("IsExpire"); }
        }

        private string _iD;

        public string ID
        {
            get { return _iD; }
            set { _iD = value; OnPropertyChanged("ID"); }
        }

        private string _qrCode;

        public string QrCode
        {
            get { return _qrCode; }
            set { _qrCode = value; OnPropertyChanged("QrCode"); }
        }

        private string _uploadTime;

        public string UploadTime
        {
            get { return _uploadTime; }
            set { _uploadTime = value; OnPropertyChanged("UploadTime"); }
        }

        private string _expireTime;

        public string ExpireTime
        {
            get { return _expireTime; }
            set { _expireTime = value; OnPropertyChanged("ExpireTime"); }
        }

        /// <summary>
        /// Kept apart from the QrCode string. This class does not derive one from the other, so
        /// whoever sets one must also set the other.
        /// </summary>
        private System.Windows.Media.ImageSource _qrCodeImg;

        public System.Windows.Media.ImageSource QrCodeImg
        {
            get { return _qrCodeImg; }
            set { _qrCodeImg = value; OnPropertyChanged("QrCodeImg"); }
        }
    }
}
