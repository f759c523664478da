/*
 * Runs a general message dialog. OnDialogOpened copies string parameters into bindable properties
 * for the title, message, button text, message alignment, icon and close icon. The save command
 * closes the dialog through RequestClose with Yes and the close command with No, and the caller
 * receives that result in its ShowDialog callback. InitViewModel's failed QR scan opens this
 * dialog to show the service message. Properties that OnDialogOpened does not set keep the
 * defaults declared in this class.
 */
using System;
using System.Windows;
using System.Windows.Media;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;


namespace K.SystemInitModule.ViewModels
{
    public class MessageDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        private string _titleText;

        public string TitleText
        {
            get { return _titleText; }
            set
            {
                if (string.Equals(_titleText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        /// <summary>
        /// Held as a string. A WPF binding converts text such as "28" to a font size.
        /// </summary>
        private string _fontSize = "28";

        public string FontSize
        {
            get { return _fontSize; }
            set
            {
                if (string.Equals(_fontSize, value, StringComparison.Ordinal))
                {
                    return;
                }

                _fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        private string keyTxt;

        public string KeyTxt
        {
            get { return keyTxt; }
            set
            {
                if (string.Equals(keyTxt, value, StringComparison.Ordinal))
                {
                    return;
                }

                keyTxt = value;
                OnPropertyChanged("KeyTxt");
            }
        }

        private string _tipMsg;

        public string TipMsg
        {
            get { return _tipMsg; }
            set
            {
                if (string.Equals(_tipMsg, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tipMsg = value;
                OnPropertyChanged("TipMsg");
            }
        }

        private bool _isSaveError;

        public bool IsSaveError
        {
            get { return _isSaveError; }
            set
            {
                if (_isSaveError == value)
                {
                    return;
                }

                _isSaveError = value;
                OnPropertyChanged("IsSaveError");
            }
        }

        /// <summary>
        /// The OK button is centred by default, while BtnHorizontalAlignment defaults to the right.
        /// </summary>
        private HorizontalAlignment _btnOkHorizontalAlignment = HorizontalAlignment.Center;

        public HorizontalAlignment BtnOkHorizontalAlignment
        {
            get { return _btnOkHorizontalAlignment; }
            set
            {
                if (_btnOkHorizontalAlignment == value)
                {
                    return;
                }

                _btnOkHorizontalAlignment = value;
                OnPropertyChanged("BtnOkHorizontalAlignment");
            }
        }

        private string _btnOKTxt;

        public string BtnOKTxt
        {
            get { return _btnOKTxt; }
            set
            {
                if (string.Equals(_btnOKTxt, value, StringComparison.Ordinal))
                {
                    return;
                }

                _btnOKTxt = value;
                OnPropertyChanged("BtnOKTxt");
            }
        }

        private bool _showIcon;

        public bool ShowIcon
        {
            get { return _showIcon; }
            set
            {
                if (_showIcon == value)
                {
                    return;
                }

                _showIcon = value;
                OnPropertyChanged("ShowIcon");
            }
        }

        private bool _showCloseIcon;

        public bool ShowCloseIcon
        {
            get { return _showCloseIcon; }
            set
            {
                if (_showCloseIcon == value)
                {
                    return;
                }

                _showCloseIcon = value;
                OnPropertyChanged("ShowCloseIcon");
            }
        }

        private string saveText;

        public string SaveText
        {
            get { return saveText; }
            set
            {
                if (string.Equals(saveText, value, StringComparison.Ordinal))
                {
                    return;
                }

                saveText = value;
                OnPropertyChanged("SaveText");
            }
        }

        private string cancelText;

        public string CancelText
        {
            get { return cancelText; }
            set
            {
                if (string.Equals(cancelText, value, StringComparison.Ordinal))
                {
                    return;
                }

                cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }

        /// <summary>
        /// With no initializer this starts at Left, the enum's zero value. TextVerticalAlignment
        /// likewise starts at Top.
        /// </summary>
        private HorizontalAlignment _textHorizontalAlignment;

        public HorizontalAlignment TextHorizontalAlignment
        {
            get { return _textHorizontalAlignment; }
            set
            {
                if (_textHorizontalAlignment == value)
                {
                    return;
                }

                _textHorizontalAlignment = value;
                OnPropertyChanged("TextHorizontalAlignment");
            }
        }

        /// <summary>
        /// Stays Left unless the dialog is opened with alignment=center.
        /// </summary>
        private TextAlignment _msgTextAlignment;

        public TextAlignment MsgTextAlignment
        {
            get { return _msgTextAlignment; }
            set
            {
                if (_msgTextAlignment == value)
                {
                    return;
                }

                _msgTextAlignment = value;
                OnPropertyChanged("MsgTextAlignment");
            }
        }


        private HorizontalAlignment _btnHorizontalAlignment = HorizontalAlignment.Right;

        public HorizontalAlignment BtnHorizontalAlignment
        {
            get { return _btnHorizontalAlignment; }
            set
            {
                if (_btnHorizontalAlignment == value)
                {
                    return;
                }

                _btnHorizontalAlignment = value;
                OnPropertyChanged("BtnHorizontalAlignment");
            }
        }

        private VerticalAlignment _textVerticalAlignment;

        public VerticalAlignment TextVerticalAlignment
        {
            get { return _textVerticalAlignment; }
            set
            {
                if (_textVerticalAlignment == value)
                {
                    return;
                }

                _textVerticalAlignment = value;
                OnPropertyChanged("TextVerticalAlignment");
            }
        }

        /// <summary>
        /// Filled from application resources in OnDialogOpened, according to the icontype
        /// parameter.
        /// </summary>
        private ImageSource _tipsIcon;

        public ImageSource TipsIcon
        {
            get { return _tipsIcon; }
            set
            {
                if (Equals(_tipsIcon, value))
                    return;
                _tipsIcon = value;
                OnPropertyChanged("TipsIcon");
            }
        }

        private string _pageNum;

        public string PageNum
        {
            get { return _pageNum; }
            set
            {
                if (string.Equals(_pageNum, value, StringComparison.Ordinal))
                {
                    return;
                }

                _pageNum = value;
                OnPropertyChanged("PageNum");
            }
        }

        private DelegateCommand _closeCmd;

        public DelegateCommand CloseCmd
        {
            get { return _closeCmd; }
            set
            {
                if (Equals(_closeCmd, value))
                {
                    return;
                }

                _closeCmd = value;
                OnPropertyChanged("CloseCmd");
            }
        }

        private DelegateCommand _saveCmd;

        public DelegateCommand SaveCmd
        {
            get { return _saveCmd; }
            set
            {
                if (Equals(_saveCmd, value))
                {
                    return;
                }

                _saveCmd = value;
                OnPropertyChanged("SaveCmd");
            }
        }

        /// <summary>
        /// Both commands are created once here. Their setters raise change notices, but this class
        /// never replaces them.
        /// </summary>
        public MessageDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CloseCmd = new DelegateCommand(CloseMethod);
            SaveCmd = new DelegateCommand(SaveMethod);
        }

        /// <summary>
        /// Reports Yes to the caller's ShowDialog callback. With no subscriber on RequestClose, the
        /// null-conditional call does nothing and the dialog stays open.
        /// </summary>
        private void SaveMethod()
        {
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        /// <summary>
        /// Reports No, so a caller can tell a close apart from the save button.
        /// </summary>
        public void CloseMethod()
        {
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        /// <summary>
        /// The host's window title stays empty. The visible heading comes from TitleText.
        /// </summary>
        public string Title
        {
            get { return ""; }
        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Closing is never vetoed, so either command ends the dialog at once.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Holds the raw icontype parameter, which OnDialogOpened compares with "2" to choose the
        /// icon.
        /// </summary>
        private string _iconType;

        public string iconType
        {
            get { return _iconType; }
            set
            {
                if (string.Equals(_iconType, value, StringComparison.Ordinal))
                {
                    return;
                }

                _iconType = value;
                OnPropertyChanged("iconType");
            }
        }

        /// <summary>
        /// Example: InitViewModel passes icontype=warn, a title, alignment=center, save set to the
        /// OK label, and msg. That sets TitleText, TipMsg, SaveText and centred message text,
        /// leaves CancelText untouched, and keeps the success icon.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            TitleText = parameters.GetValue<string>("title");
            TipMsg = parameters.GetValue<string>("msg");
            
            // cancel and save overwrite the button text only when non-empty. A missing value
            // leaves the current text, which is null on a new instance.
            var cancel = parameters.GetValue<string>("cancel");
            if (!string.IsNullOrEmpty(cancel))
            {
                CancelText = cancel;
            }
            var save = parameters.GetValue<string>("save");
            if (!string.IsNullOrEmpty(save))
            {
                SaveText = save;
            }
            var alg = parameters.GetValue<string>("alignment");
            // Only "center" is recognised. Any other value keeps the current message alignment.
            if (!string.IsNullOrEmpty(alg) && alg == "center")
            {
                MsgTextAlignment = TextAlignment.Center;
            }
            iconType = parameters.GetValue<string>("icontype");

            // The success icon is the default. Only icontype "2" switches to the failure icon, so
            // "warn" also shows the success icon.
            TipsIcon = (ImageSource) Application.Current.Resources["SuccessMsgIcon"];
            if (iconType == "2")
            {
                TipsIcon = (ImageSource) Application.Current.Resources["FailSmallIcon"];
            }

            // Only "1" shows the close icon. Nothing here sets it back to false.
            var closeIcon = parameters.GetValue<string>("closeIcon");
            if (!string.IsNullOrEmpty(closeIcon) && closeIcon == "1")
            {
                ShowCloseIcon = true;
            }
        }
    }
}
