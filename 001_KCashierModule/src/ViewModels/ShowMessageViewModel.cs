/*
 * Drives a modal prompt dialog: OnDialogOpened reads named dialog parameters into bindable text,
 * alignment, icon and button properties, and stores three optional callbacks that gate closing.
 * The OK, cancel and close commands raise RequestClose with a Yes, No or Cancel result. The OK
 * path runs the save callback first, and the cancel path runs either the save or the close
 * callback depending on IsSaveError. Keyboard shortcuts work in two steps: the constructor maps
 * fixed shortcut identifiers to command calls, and on open each QuickKey passed in re-keys one of
 * those actions by its key value. A CloseViewEvent subscription lets another view close the dialog
 * with Yes.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// Implements IDialogAware so the dialog host can pass parameters through OnDialogOpened and
    /// ask CanCloseDialog before closing.
    /// </summary>
    public class ShowMessageViewModel : BaseViewModel, IDialogAware
    {
        #region Property
        /// <summary>
        /// Fixed window title, independent of the TitleText parameter shown in the dialog body.
        /// </summary>
        public string Title
        {
            get
            {
                return "保存提示";
            }


        }
        /// <summary>
        /// Raised by every closing path in this class; the subscriber receives the chosen
        /// ButtonResult.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Set from the "reversal" parameter. When true, a cancel with a non-empty argument closes
        /// with Yes, and the exit-key hint is taken from the OK key instead of the cancel key.
        /// </summary>
        public bool reversal = false;
        /// <summary>
        /// Raw "icontype" parameter; only "1" and "2" change the icon, everything else keeps the
        /// warning icon.
        /// </summary>
        public string iconType { get; set; }
        /// <summary>
        /// Consulted by CanCloseDialog; when null, closing is allowed.
        /// </summary>
        private Func<bool> _canCloseFunc;
        /// <summary>
        /// Run by OkMethod, and by CancelMethod when IsSaveError is set; returning false keeps the
        /// dialog open. It must also be non-null for the VipFullPay close event to act.
        /// </summary>
        private Func<bool> _saveFunc;
        /// <summary>
        /// Run by CancelMethod when IsSaveError is false; returning false keeps the dialog open.
        /// </summary>
        private Func<bool> _closeFunc;


        private string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged(nameof(TitleText));
            }
        }


        /// <summary>
        /// Kept as a string for binding; "28" stays unless a non-empty "fontsize" parameter
        /// replaces it.
        /// </summary>
        private string _fontSize = "28";
        public string FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                OnPropertyChanged(nameof(FontSize));
            }
        }

        private string _saveKeyTxt;
        public string SaveKeyTxt
        {
            get { return _saveKeyTxt; }
            set
            {
                _saveKeyTxt = value;
                OnPropertyChanged(nameof(SaveKeyTxt));
            }
        }

        private string existKeyTxt;
        public string ExistKeyTxt
        {
            get { return existKeyTxt; }
            set
            {
                existKeyTxt = value;
                OnPropertyChanged(nameof(ExistKeyTxt));
            }
        }


        private string _okKeyTxt;
        public string OkKeyTxt
        {
            get { return _okKeyTxt; }
            set
            {
                _okKeyTxt = value;
                OnPropertyChanged(nameof(OkKeyTxt));
            }
        }

        private string _cancelKeyTxt;
        public string CancelKeyTxt
        {
            get { return _cancelKeyTxt; }
            set
            {
                _cancelKeyTxt = value;
                OnPropertyChanged(nameof(CancelKeyTxt));
            }
        }

        private string _tipMsg;
        public string TipMsg
        {
            get { return _tipMsg; }
            set
            {
                _tipMsg = value;
                OnPropertyChanged(nameof(TipMsg));
            }
        }

        /// <summary>
        /// True when the title equals the localized save-fail text or "saveerror" is "1". It
        /// switches the cancel guard from _closeFunc to _saveFunc.
        /// </summary>
        private bool _isSaveError = false;
        public bool IsSaveError
        {
            get { return _isSaveError; }
            set
            {
                _isSaveError = value;
                OnPropertyChanged(nameof(IsSaveError));
            }
        }

        private HorizontalAlignment _btnOkHorizontalAlignment = HorizontalAlignment.Center;
        public HorizontalAlignment BtnOkHorizontalAlignment
        {
            get { return _btnOkHorizontalAlignment; }
            set
            {
                _btnOkHorizontalAlignment = value;
                OnPropertyChanged(nameof(BtnOkHorizontalAlignment));
            }
        }




        /// <summary>
        /// Starts as the localized understand text and becomes the OK text when "isshowcancelbtn"
        /// is "1". "oktext" is applied later, so it overrides both.
        /// </summary>
        private string _btnOKTxt = K.Controls.Properties.Lang.bt_understand;
        public string BtnOKTxt
        {
            get { return _btnOKTxt; }
            set
            {
                _btnOKTxt = value;
                OnPropertyChanged(nameof(BtnOKTxt));
            }
        }


        private bool _showIcon;



        public bool ShowIcon
        {
            get { return _showIcon; }
            set { _showIcon = value; OnPropertyChanged(nameof(ShowIcon)); }
        }


        private bool _showCloseIcon;
        public bool ShowCloseIcon
        {
            get { return _showCloseIcon; }
            set { _showCloseIcon = value; OnPropertyChanged(nameof(ShowCloseIcon)); }
        }



        /// <summary>
        /// Default kept unless a non-empty "savetext" parameter is passed.
        /// </summary>
        private string saveText = "保存";
        public string SaveText
        {
            get { return saveText; }
            set { saveText = value; OnPropertyChanged(nameof(SaveText)); }
        }




        /// <summary>
        /// Default kept unless a non-empty "canceltext" parameter is passed.
        /// </summary>
        private string cancelText = "返回";
        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; OnPropertyChanged(nameof(CancelText)); }
        }

        private HorizontalAlignment _textHorizontalAlignment;

        public HorizontalAlignment TextHorizontalAlignment
        {
            get { return _textHorizontalAlignment; }
            set { _textHorizontalAlignment = value; OnPropertyChanged(nameof(TextHorizontalAlignment)); }
        }

        private TextAlignment _msgTextAlignment;

        public TextAlignment MsgTextAlignment
        {
            get { return _msgTextAlignment; }
            set { _msgTextAlignment = value; OnPropertyChanged(nameof(MsgTextAlignment)); }
        }

        private HorizontalAlignment _btnHorizontalAlignment = HorizontalAlignment.Right;

        public HorizontalAlignment BtnHorizontalAlignment
        {
            get { return _btnHorizontalAlignment; }
            set { _btnHorizontalAlignment = value; OnPropertyChanged(nameof(BtnHorizontalAlignment)); }
        }

        private VerticalAlignment _textVerticalAlignment;

        public VerticalAlignment TextVerticalAlignment
        {
            get { return _textVerticalAlignment; }
            set { _textVerticalAlignment = value; OnPropertyChanged(nameof(TextVerticalAlignment)); }
        }

        private bool _showTimerButton;
        public bool ShowTimerButton
        {
            get { return _showTimerButton; }
            set { _showTimerButton = value; OnPropertyChanged(nameof(ShowTimerButton)); }
        }

        private ImageSource _tipsIcon;
        public ImageSource TipsIcon
        {
            get { return _tipsIcon; }
            set { _tipsIcon = value; OnPropertyChanged(nameof(TipsIcon)); }
        }





        private string _pageNum;
        public string PageNum
        {
            get { return _pageNum; }
            set { _pageNum = value; OnPropertyChanged(nameof(PageNum)); }
        }

        private string _goodsNum;
        public string GoodsNum
        {
            get { return _goodsNum; }
            set { _goodsNum = value; OnPropertyChanged(nameof(GoodsNum)); }
        }



        private string icon;


        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        private IconTypes _iconType;

        /// <summary>
        /// Setting IconType also sets Icon to the enum value's description, so the view can bind
        /// either one.
        /// </summary>
        public IconTypes IconType
        {
            get { return _iconType; }
            set
            {
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                _iconType = value;
                OnPropertyChanged(nameof(IconType));
            }
        }


        #endregion

        #region 命令
        public DelegateCommand<string> CancelCmd { get; set; }

        public DelegateCommand OkCmd { get; set; }

        public DelegateCommand CloseCmd { get; set; }
        #endregion


        /// <summary>
        /// Maps QuickKeyDefined identifiers to actions; AddKeyAction fills it once in the
        /// constructor.
        /// </summary>
        public Dictionary<string, Action> QuickKeyActionDictionary = new Dictionary<string, Action>();
        /// <summary>
        /// Maps real key values to actions for this dialog and is filled from okKey, cancelKey and
        /// saveKey on open. When two keys share a value, the later one (cancel, then save)
        /// overwrites the earlier.
        /// </summary>
        public Dictionary<int, Action> QuickKeyValueDictionary = new Dictionary<int, Action>();

        /// <summary>
        /// Holds the subscription token for each subscribed event, keyed by the event instance.
        /// </summary>
        Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public ShowMessageViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            CancelCmd = new DelegateCommand<string>(CancelMethod);
            OkCmd = new DelegateCommand(OkMethod);
            CloseCmd = new DelegateCommand(CloseMethod);


            // Lets any part of the program close this dialog by publishing a view name; Close
            // decides whether the name applies.
            var token = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((s) =>
            {
                Close(s);
            });
            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), token);


            // Fills the identifier map before OnDialogOpened looks identifiers up in it.
            AddKeyAction();
        }

        /// <summary>
        /// Close-icon path: closes with Cancel without running any callback.
        /// </summary>
        private void CloseMethod()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// Only the "VipFullPay" name closes, and only when a save callback was given. It closes
        /// with Yes without calling _saveFunc.
        /// </summary>
        private void Close(string view)
        {
            if (view.Equals("VipFullPay") && _saveFunc != null)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
        }

        /// <summary>
        /// The save callback decides: false keeps the dialog open. With no callback, the dialog
        /// closes with Yes at once.
        /// </summary>
        private void OkMethod()
        {
            if (_saveFunc != null && !_saveFunc())
            {
                return;
            }
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        /// <summary>
        /// Example: IsSaveError is true and _saveFunc returns true; with pars "x" and reversal true
        /// the result is Yes, while with pars null, as sent by the keyboard shortcuts, the result
        /// is No.
        /// </summary>
        public void CancelMethod(string pars)
        {
            var checkfunc = IsSaveError ? _saveFunc : _closeFunc;
            if (checkfunc != null && !checkfunc())
            {
                return;
            }


            if (!string.IsNullOrEmpty(pars) && reversal)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }

        /// <summary>
        /// Lets the caller veto any close through its callback; without one, every close is
        /// allowed.
        /// </summary>
        public bool CanCloseDialog()
        {
            if (_canCloseFunc != null)
            {
                return _canCloseFunc();
            }
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Each parameter is read on its own. A null or empty string leaves the current value of
        /// its property, except TitleText, TipMsg, PageNum and GoodsNum, which are assigned
        /// directly.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // "text" takes priority; "title" is read only when "text" is null or empty.
            TitleText = parameters.GetValue<string>("text");

            if (string.IsNullOrEmpty(TitleText))
            {
                TitleText = parameters.GetValue<string>("title");
            }

            // Example: a title equal to the localized save-fail tip sets IsSaveError. "saveerror"
            // = "1" can also set it later, but it cannot clear it.
            if (!string.IsNullOrEmpty(TitleText) && TitleText == K.Controls.Properties.Lang.tip_save_fail)
            {
                IsSaveError = true;
            }
            else
            {
                IsSaveError = false;
            }



            TipMsg = parameters.GetValue<string>("msg");

            // Only "center" changes the alignment; any other value keeps the current
            // MsgTextAlignment.
            var msgAlignment = parameters.GetValue<string>("msgAlignment");
            if (!string.IsNullOrEmpty(msgAlignment) && msgAlignment == "center")
            {
                MsgTextAlignment = TextAlignment.Center;
            }

            var savetext = parameters.GetValue<string>("savetext");
            if (!string.IsNullOrEmpty(savetext))
            {
                SaveText = savetext;
            }


            var canceltext = parameters.GetValue<string>("canceltext");
            if (!string.IsNullOrEmpty(canceltext))
            {
                CancelText = canceltext;
            }



            reversal = parameters.GetValue<bool>("reversal");


            // "1" maps to success, "2" to fail, and anything else, including a missing value, to
            // warn; ToEnum then turns the word into an IconTypes value.
            string iconTypeStr = "warn";
            iconType = parameters.GetValue<string>("icontype");
            if (!string.IsNullOrEmpty(iconType))
            {
                if (iconType == "1")
                {
                    iconTypeStr = "success";
                }
                else if (iconType == "2")
                {
                    iconTypeStr = "fail";
                }
            }
          


            IconType = iconTypeStr.ToEnum<IconTypes>();


           


          

            var alignment = parameters.GetValue<string>("alignment");
            // Both text alignments are reset to center on every open; only "top" moves the text
            // up.
            TextHorizontalAlignment = HorizontalAlignment.Center;
            TextVerticalAlignment = VerticalAlignment.Center;
            if (!string.IsNullOrEmpty(alignment) && alignment == "top")
            {
                TextVerticalAlignment = VerticalAlignment.Top;
            }


            // Only "stretch" changes the button alignment; otherwise the default Right stays.
            var balignment = parameters.GetValue<string>("balignment");
            if (!string.IsNullOrEmpty(balignment) && balignment == "stretch")
            {
                BtnHorizontalAlignment = HorizontalAlignment.Stretch;
            }


            var saveerror = parameters.GetValue<string>("saveerror");
            if (!string.IsNullOrEmpty(saveerror) && saveerror == "1")
            {
                IsSaveError = true;
            }

            // Moves the OK button right and gives it the OK text, making room for a cancel button.
            var isshowcancelbtn = parameters.GetValue<string>("isshowcancelbtn");
            if (!string.IsNullOrEmpty(isshowcancelbtn) && isshowcancelbtn == "1")
            {
                BtnOkHorizontalAlignment = HorizontalAlignment.Right;
                BtnOKTxt = K.Controls.Properties.Lang.bt_ok;
            }


            // Only "1" shows the timer button; nothing here hides it again.
            var sshowtime = parameters.GetValue<string>("showtime");
            if (!string.IsNullOrEmpty(sshowtime) && sshowtime == "1")
            {
                ShowTimerButton = true;
            }

            var oktext = parameters.GetValue<string>("oktext");
            if (!string.IsNullOrEmpty(oktext))
            {
                BtnOKTxt = oktext;
            }

            var fontsize = parameters.GetValue<string>("fontsize");
            if (!string.IsNullOrEmpty(fontsize))
            {
                FontSize = fontsize;
            }

            PageNum = parameters.GetValue<string>("pagenum");
            GoodsNum = parameters.GetValue<string>("goodsnum");

            var closeIcon = parameters.GetValue<string>("closeIcon");
            if (!string.IsNullOrEmpty(closeIcon) && closeIcon == "1")
            {
                ShowCloseIcon = true;
            }


            // For each key passed, its name is shown and the matching identifier's action is bound
            // to its key value.
            var okKey = parameters.GetValue<QuickKey>("okKey");
            if (okKey != null)
            {
                OkKeyTxt = okKey.KeyName;

                if (QuickKeyActionDictionary.TryGetValue(QuickKeyDefined.ShowMessageView_Ok, out Action act))
                {
                    QuickKeyValueDictionary[okKey.KeyValue] = act;
                }


                // When the save text spans lines and shortcuts are on, the key name goes before
                // the last line break. Example: "Save\r\nDraft" with key "F5" becomes "Save
                // F5\r\nDraft", and OkKeyTxt is then cleared so the name is not shown twice.
                if (SaveText.Contains("\r\n") && IsOpenShortKey && !string.IsNullOrEmpty(OkKeyTxt))
                {
                    //在保存按钮后添加快捷键提示
                    SaveText = savetext.Insert(savetext.LastIndexOf("\r\n"), " " + OkKeyTxt);
                    OkKeyTxt = "";
                }
            }

            var cancelKey = parameters.GetValue<QuickKey>("cancelKey");
            if (cancelKey != null)
            {
                CancelKeyTxt = cancelKey.KeyName;

                if (QuickKeyActionDictionary.TryGetValue(QuickKeyDefined.ShowMessageView_Cancel, out Action act))
                {
                    QuickKeyValueDictionary[cancelKey.KeyValue] = act;
                }
            }


            var saveKey = parameters.GetValue<QuickKey>("saveKey");
            if (saveKey != null)
            {
                SaveKeyTxt = saveKey.KeyName;

                if (QuickKeyActionDictionary.TryGetValue(QuickKeyDefined.ShowMessageView_Save, out Action act))
                {
                    QuickKeyValueDictionary[saveKey.KeyValue] = act;
                }
            }


            // The exit hint follows the OK key when reversal is set, otherwise the cancel key. It
            // falls back to "Esc" when empty, which includes an OK key name cleared above.
            ExistKeyTxt = reversal ? OkKeyTxt : CancelKeyTxt;
            if (string.IsNullOrEmpty(ExistKeyTxt))
            {
                ExistKeyTxt = "Esc";
            }
            // The callbacks are read last, so none of them can run during the property updates
            // above.
            _canCloseFunc = parameters.GetValue<Func<bool>>("canCloseFunc");
            _saveFunc = parameters.GetValue<Func<bool>>("saveFunc");
            _closeFunc = parameters.GetValue<Func<bool>>("closeFunc");
        }

        /// <summary>
        /// The OK identifier runs OkCmd. The Cancel and Save identifiers both run CancelCmd with a
        /// null argument, so a shortcut never takes the reversal Yes branch.
        /// </summary>
        private void AddKeyAction()
        {
            QuickKeyActionDictionary[QuickKeyDefined.ShowMessageView_Ok] = () => { OkCmd.Execute(); };
            QuickKeyActionDictionary[QuickKeyDefined.ShowMessageView_Cancel] = () => { CancelCmd.Execute(null); };
            QuickKeyActionDictionary[QuickKeyDefined.ShowMessageView_Save] = () => { CancelCmd.Execute(null); };
        }
    }
}
