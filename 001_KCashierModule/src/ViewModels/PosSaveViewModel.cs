/*
 * View model for a save-confirmation dialog in the cashier module. OnDialogOpened reads optional
 * string parameters to set the title, messages, button texts, key hints, alignments and icon. It
 * also stores three optional callbacks, canCloseFunc, saveFunc and closeFunc. SaveCmd and CloseCmd
 * run the matching callback first and raise RequestClose only when the callback returns true or is
 * not set; the Yes or No result tells the caller which path closed the dialog. A CloseViewEvent
 * subscription made in the constructor can also close it with Yes. Because the callbacks are only
 * set during OnDialogOpened, commands fired before that close the dialog without running any
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Service;

namespace K.CashierModule.ViewModels
{
    public class PosSaveViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        /// <summary>
        /// When true, CloseMethod called with a non-empty argument reports Yes instead of No.
        /// OnDialogOpened sets it from the "reversal" parameter.
        /// </summary>
        public bool reversal;
        public string Title
        {
            get
            {
                return "保存提示";
            }
        }

        #region property defined.

        //弹框关闭
        private Func<bool> _canCloseFunc;
        /// <summary>
        /// Raised with ButtonResult.Yes from SaveMethod, Close and the reversal path of
        /// CloseMethod, and with ButtonResult.No from the normal close path.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Gate for saving. SaveMethod runs it, CloseMethod runs it instead of _closeFunc while
        /// IsSaveError is true, and Close only reacts to the "VipFullPay" event when it is set.
        /// </summary>
        private Func<bool> _saveFunc;
        /// <summary>
        /// Run by CloseMethod while IsSaveError is false. A false result keeps the dialog open.
        /// </summary>
        private Func<bool> _closeFunc;



        private string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        private string _fontSize = "28";
        public string FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        private string keyTxt = "Enter";
        public string KeyTxt
        {
            get { return keyTxt; }
            set
            {
                keyTxt = value;
                OnPropertyChanged("KeyTxt");
            }
        }


        private string _tipMsg;
        /// <summary>
        /// 主消息
        /// </summary>
        public string TipMsg
        {
            get { return _tipMsg; }
            set
            {
                _tipMsg = value;
                OnPropertyChanged("TipMsg");
            }
        }


        /// <summary>
        /// Chooses which callback CloseMethod runs. OnDialogOpened sets it when the title equals
        /// the save-fail text or the "saveerror" parameter is "1".
        /// </summary>
        private bool _isSaveError;
        public bool IsSaveError
        {
            get { return _isSaveError; }
            set
            {
                _isSaveError = value;
                OnPropertyChanged("IsSaveError");
            }
        }


        private bool isMark;
        public bool IsMark
        {
            get { return isMark; }
            set
            {
                isMark = value;
                OnPropertyChanged("IsMark");
            }
        }

        private string frontMsg;
        /// <summary>
        /// 前消息
        /// </summary>
        public string FrontMsg
        {
            get { return frontMsg; }
            set
            {
                frontMsg = value;
                OnPropertyChanged("FrontMsg");
            }
        }

        private string spcMsg;
        /// <summary>
        /// 辨别消息
        /// </summary>
        public string SpcMsg
        {
            get { return spcMsg; }
            set
            {
                spcMsg = value;
                OnPropertyChanged("SpcMsg");
            }
        }

        private string afterMsg;
        /// <summary>
        /// 后消息
        /// </summary>
        public string AfterMsg
        {
            get { return afterMsg; }
            set
            {
                afterMsg = value;
                OnPropertyChanged("AfterMsg");
            }
        }

        private HorizontalAlignment _btnOkHorizontalAlignment = HorizontalAlignment.Center;
        public HorizontalAlignment BtnOkHorizontalAlignment
        {
            get { return _btnOkHorizontalAlignment; }
            set
            {
                _btnOkHorizontalAlignment = value;
                OnPropertyChanged("BtnOkHorizontalAlignment");
            }
        }

        /// <summary>
        /// Default label for the OK button. The "isshowcancelbtn" parameter can replace it with the
        /// OK text, and a later "oktext" parameter overrides either.
        /// </summary>
        private string _btnOKTxt = Controls.Properties.Lang.bt_understand;
        public string BtnOKTxt
        {
            get { return _btnOKTxt; }
            set
            {
                _btnOKTxt = value;
                OnPropertyChanged("BtnOKTxt");
            }
        }


        private bool _showCloseIcon;
        public bool ShowCloseIcon
        {
            get { return _showCloseIcon; }
            set
            {
                _showCloseIcon = value;
                OnPropertyChanged("ShowCloseIcon");
            }
        }

        private string saveText = Controls.Properties.Lang.bt_save;
        public string SaveText
        {
            get { return saveText; }
            set
            {
                saveText = value;
                OnPropertyChanged("SaveText");
            }
        }

        private string cancelText = Controls.Properties.Lang.bt_back;
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }


        private string cancelKey = "Esc";
        public string CancelKey
        {
            get { return cancelKey; }
            set
            {
                cancelKey = value;
                OnPropertyChanged("CancelKey");
            }
        }

        private string saveKey = "Enter";
        public string SaveKey
        {
            get { return saveKey; }
            set
            {
                saveKey = value;
                OnPropertyChanged("SaveKey");
            }
        }

        private HorizontalAlignment _textHorizontalAlignment;
        public HorizontalAlignment TextHorizontalAlignment
        {
            get { return _textHorizontalAlignment; }
            set
            {
                _textHorizontalAlignment = value;
                OnPropertyChanged("TextHorizontalAlignment");
            }
        }

        private TextAlignment _msgTextAlignment;
        public TextAlignment MsgTextAlignment
        {
            get { return _msgTextAlignment; }
            set
            {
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
                _textVerticalAlignment = value;
                OnPropertyChanged("TextVerticalAlignment");
            }
        }

        private bool _showTimerButton;
        public bool ShowTimerButton
        {
            get { return _showTimerButton; }
            set
            {
                _showTimerButton = value;
                OnPropertyChanged("ShowTimerButton");
            }
        }

        /// <summary>
        /// Only written through the IconType setter, so it always holds the description of the
        /// current IconType value.
        /// </summary>
        private string icon;

        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private IconTypes iconType;
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                // Icon is derived from the enum's description before the enum itself is stored, so
                // bindings on Icon see the new value first.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        private string _pageNum;
        public string PageNum
        {
            get { return _pageNum; }
            set
            {
                _pageNum = value;
                OnPropertyChanged("PageNum");
            }
        }

        private string _goodsNum;
        public string GoodsNum
        {
            get { return _goodsNum; }
            set
            {
                _goodsNum = value;
                OnPropertyChanged("GoodsNum");
            }
        }

        private string deleteInfoTip;
        public string DeleteInfoTip
        {
            get { return deleteInfoTip; }
            set
            {
                deleteInfoTip = value;
                OnPropertyChanged("DeleteInfoTip");
            }
        }

        public DelegateCommand<string> CloseCmd { get; set; }
        public DelegateCommand SaveCmd { get; set; }

        #endregion
        /// <summary>
        /// Holds subscription tokens created by this instance, keyed by event.
        /// </summary>
        Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public PosSaveViewModel(IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService) : base(containerExtension)
        {
            this.dataService = dataService;
            CloseCmd = new DelegateCommand<string>(CloseMethod);
            SaveCmd = new DelegateCommand(SaveMethod);
            // Forwards every CloseViewEvent payload to Close. The returned token is kept in
            // eventDic.
            var closeToken = eventAggregator.GetEvent<CloseViewEvent>().Subscribe(s =>
            {
                Close(s);
            });
            eventDic.Add(eventAggregator.GetEvent<ModifySaleItemEvent>(), closeToken);
        }

        /// <summary>
        /// Closes with Yes only for the "VipFullPay" view name and only while a save callback is
        /// set. Any other name, or no save callback, leaves the dialog open.
        /// </summary>
        private void Close(string view)
        {
            if (view.Equals("VipFullPay") && _saveFunc != null)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
        }
        /// <summary>
        /// When the save callback returns false, the method returns early and the dialog stays
        /// open, for example after a failed save. With no callback set, it closes with Yes straight
        /// away.
        /// </summary>
        private void SaveMethod()
        {
            if (_saveFunc != null)
            {
                if (!_saveFunc())
                {
                    return;
                }
            }
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        /// <summary>
        /// Example: IsSaveError is true, _saveFunc returns true, pars is "x" and reversal is false.
        /// The callback passes, the reversal check fails, and the dialog closes with No. With
        /// reversal true, the same call closes with Yes.
        /// </summary>
        public void CloseMethod(string pars)
        {
            // In save-error mode the close button retries the save callback instead of running the
            // close callback.
            var func = IsSaveError ? _saveFunc : _closeFunc;
            if (func != null)
            {
                bool onOff = func(); ;
                if (!onOff)
                {
                    return;
                }
            }
            // A null or empty pars always leads to No, whatever reversal holds.
            if (!string.IsNullOrEmpty(pars) && reversal)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                return;
            }

            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        /// <summary>
        /// With no canCloseFunc supplied, the dialog may always close. Otherwise the callback
        /// decides each time.
        /// </summary>
        public bool CanCloseDialog()
        {
            return _canCloseFunc == null ? true : _canCloseFunc();
        }

        public void OnDialogClosed() { }

        /// <summary>
        /// Each parameter is optional. A null or empty value leaves the current property value in
        /// place, except for the few properties that are assigned unconditionally below.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            TitleText = parameters.GetValue<string>("text");
            // IsSaveError is recomputed on every open from the title, so a new title that is not
            // the save-fail text resets it to false. The "saveerror" parameter checked later can
            // still turn it back on.
            if (!string.IsNullOrEmpty(TitleText) && TitleText == Controls.Properties.Lang.tip_save_fail)
            {
                IsSaveError = true;
            }
            else
            {
                IsSaveError = false;
            }


            TipMsg = parameters.GetValue<string>("msg");
            // Only "center" is recognised. Any other value leaves MsgTextAlignment at its current
            // value.
            string msgAlignment = parameters.GetValue<string>("msgAlignment");
            if (!string.IsNullOrEmpty(msgAlignment))
            {
                if (msgAlignment == "center")
                {
                    MsgTextAlignment = TextAlignment.Center;
                }
            }

            string savetext = parameters.GetValue<string>("savetext");
            if (!string.IsNullOrEmpty(savetext))
            {
                SaveText = savetext;
            }

            // The local variable hides the saveKey field, so this assignment goes through the
            // SaveKey property and raises its change notification.
            string saveKey = parameters.GetValue<string>("saveKey");
            if (!string.IsNullOrEmpty(saveKey))
            {
                SaveKey = saveKey;
            }

            string canceltext = parameters.GetValue<string>("canceltext");
            if (!string.IsNullOrEmpty(canceltext))
            {
                CancelText = canceltext;
            }

            string cancelKey = parameters.GetValue<string>("cancelKey");
            if (!string.IsNullOrEmpty(cancelKey))
            {
                CancelKey = cancelKey;
            }

            // Any non-empty value turns reversal on, including "0" or "false". The content of the
            // string is not checked.
            string revers = parameters.GetValue<string>("reversal");
            if (!string.IsNullOrEmpty(revers))
            {
                reversal = true;
            }



            // Example: icontype "1" gives "success", any other non-empty value such as "2" gives
            // "fail", and a missing value keeps "warn". The chosen name is converted to IconTypes,
            // whose setter also updates Icon.
            string icontype = parameters.GetValue<string>("icontype");
            string type = "warn";
            if (!string.IsNullOrEmpty(icontype))
            {
                if (icontype == "1")
                    type = "success";
                else
                    type = "fail";
            }
            IconType = EnumHelper.ToEnum<IconTypes>(type);


            string alignment = parameters.GetValue<string>("alignment");
            // Both text alignments are reset to centre on every open. Only "top" then changes the
            // vertical alignment, and the horizontal alignment stays centred.
            TextHorizontalAlignment = HorizontalAlignment.Center;
            TextVerticalAlignment = VerticalAlignment.Center;
            if (!string.IsNullOrEmpty(alignment))
            {
                if (alignment == "top")
                {
                    TextVerticalAlignment = VerticalAlignment.Top;
                }
            }

            // Only "stretch" changes the button alignment. Otherwise it keeps its current value,
            // which starts as Right.
            string balignment = parameters.GetValue<string>("balignment");
            if (!string.IsNullOrEmpty(balignment))
            {
                if (balignment == "stretch")
                {
                    BtnHorizontalAlignment = HorizontalAlignment.Stretch;
                }
            }

            // This check can only turn save-error mode on. It never clears the value derived from
            // the title.
            string saveerror = parameters.GetValue<string>("saveerror");
            if (!string.IsNullOrEmpty(saveerror))
            {
                if (saveerror == "1")
                {
                    IsSaveError = true;
                }
            }
            // With "1", the OK button moves to the right and shows the OK text instead of the
            // default label. This presumably leaves room for a cancel button.
            string isshowcancelbtn = parameters.GetValue<string>("isshowcancelbtn");
            if (!string.IsNullOrEmpty(isshowcancelbtn))
            {
                if (isshowcancelbtn == "1")
                {
                    BtnOkHorizontalAlignment = HorizontalAlignment.Right;
                    BtnOKTxt = Controls.Properties.Lang.bt_ok;
                }
            }

            string showtime = parameters.GetValue<string>("showtime");
            if (!string.IsNullOrEmpty(showtime))
            {
                if (showtime == "1")
                    this.ShowTimerButton = true;

            }

            string keytxt = parameters.GetValue<string>("keytxt");
            if (!string.IsNullOrEmpty(keytxt))
            {
                KeyTxt = keytxt;
            }

            // Applied after the isshowcancelbtn block, so an explicit OK text wins over the label
            // set there.
            string oktext = parameters.GetValue<string>("oktext");
            if (!string.IsNullOrEmpty(oktext))
            {
                BtnOKTxt = oktext;
            }

            string fontsize = parameters.GetValue<string>("fontsize");
            if (!string.IsNullOrEmpty(fontsize))
            {
                FontSize = fontsize;
            }
            // Assigned without an emptiness check, so an absent value replaces whatever these
            // properties held before.
            PageNum = parameters.GetValue<string>("pagenum");
            GoodsNum = parameters.GetValue<string>("goodsnum");

            string closeIcon = parameters.GetValue<string>("closeIcon");
            if (!string.IsNullOrEmpty(closeIcon))
            {
                if (closeIcon == "1")
                {
                    ShowCloseIcon = true;
                }
            }


            // The three message parts are only read when ismark is "1". Otherwise FrontMsg, SpcMsg
            // and AfterMsg keep their previous values.
            string isMark = parameters.GetValue<string>("ismark");
            if (!string.IsNullOrEmpty(isMark))
            {
                if (isMark == "1")
                {
                    IsMark = true;
                    FrontMsg = parameters.GetValue<string>("frontmsg");
                    SpcMsg = parameters.GetValue<string>("spcmsg");
                    AfterMsg = parameters.GetValue<string>("aftermsg");
                }
            }
            // The callbacks are read last and assigned without checks, so each one becomes
            // whatever GetValue returns for its key. SaveMethod, CloseMethod, Close and
            // CanCloseDialog then use these values.
            _canCloseFunc = parameters.GetValue<Func<bool>>("canCloseFunc");
            _saveFunc = parameters.GetValue<Func<bool>>("saveFunc");
            _closeFunc = parameters.GetValue<Func<bool>>("closeFunc");

        }
    }
}
