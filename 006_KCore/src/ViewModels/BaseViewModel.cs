/*
 * Serves as the common base for view models. It implements property-change notification, copies
 * shared settings from GlobalClass, resolves the event aggregator, logger and dialog service from
 * the container, and adapts layout and font sizes to the screen and language. The constructor runs
 * in a fixed order: copy the global flags, resolve services, build the key command, load the
 * quick-key map, choose the small or full layout from the screen ratio, then apply per-language
 * font sizes through ReSetLang. Key commands and quick-key names both go through
 * QuickKeyManager.Instance, and ShowMessage wraps the dialog service for the message dialog.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace K.Core.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        private bool isOcr;

        private bool _isSamllRes;

        private bool _isWhiteTheme;

        /// <summary>
        /// These starting values (2 rows, 2 columns, sizes 32 and 40) match the full-layout branch
        /// of the constructor, which overwrites them in either case.
        /// </summary>
        private int _vipRows = 2;

        private int _vipColumns = 2;

        private double _txtFontSize = 32.0;

        private double _txtHotkeyFontSize = 40.0;

        /// <summary>
        /// Read from GlobalClass once, when the instance is created; a later change to the global
        /// value is not seen unless the property is set.
        /// </summary>
        private string _currencySymbol = GlobalClass.CurrencySymbol;

        private bool isOpenShortKey;

        private bool isOpenVirtualKeyboard;

        private bool isTouchMode;

        private bool isShowProxy;

        private bool isKeyControlChecked;

        /// <summary>
        /// Maps each key of QuickKeyManager.Instance.KeyDic to that entry's KeyName. LoadQuickKey
        /// and UpdateQuickKey rebuild it.
        /// </summary>
        private Dictionary<string, string> quickDic = new Dictionary<string, string>();

        /// <summary>
        /// These public fields are set in the constructor and are open to derived classes.
        /// DialogService is resolved only after the quick keys are loaded and the creation is
        /// logged.
        /// </summary>
        public IEventAggregator eventAggregator;

        public IContainerExtension containerExtension;

        public ILogger logger;

        public IDialogService DialogService;

        /// <summary>
        /// Each property below stores its field and raises PropertyChanged with its own name, even
        /// when the new value equals the old one.
        /// </summary>
        public bool IsOcr
        {
            get
            {
                return isOcr;
            }
            set
            {
                isOcr = value;
                OnPropertyChanged("IsOcr");
            }
        }

        public bool IsSamllRes
        {
            get
            {
                return _isSamllRes;
            }
            set
            {
                _isSamllRes = value;
                OnPropertyChanged("IsSamllRes");
            }
        }

        public bool IsWhiteTheme
        {
            get
            {
                return _isWhiteTheme;
            }
            set
            {
                _isWhiteTheme = value;
                OnPropertyChanged("IsWhiteTheme");
            }
        }

        public int VipRows
        {
            get
            {
                return _vipRows;
            }
            set
            {
                _vipRows = value;
                OnPropertyChanged("VipRows");
            }
        }

        public int VipColumns
        {
            get
            {
                return _vipColumns;
            }
            set
            {
                _vipColumns = value;
                OnPropertyChanged("VipColumns");
            }
        }

        public double TxtFontSize
        {
            get
            {
                return _txtFontSize;
            }
            set
            {
                _txtFontSize = value;
                OnPropertyChanged("TxtFontSize");
            }
        }

        public double TxtHotkeyFontSize
        {
            get
            {
                return _txtHotkeyFontSize;
            }
            set
            {
                _txtHotkeyFontSize = value;
                OnPropertyChanged("TxtHotkeyFontSize");
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return _currencySymbol;
            }
            set
            {
                _currencySymbol = value;
                OnPropertyChanged("CurrencySymbol");
            }
        }

        public bool IsOpenShortKey
        {
            get
            {
                return isOpenShortKey;
            }
            set
            {
                isOpenShortKey = value;
                OnPropertyChanged("IsOpenShortKey");
            }
        }

        public bool IsOpenVirtualKeyboard
        {
            get
            {
                return isOpenVirtualKeyboard;
            }
            set
            {
                isOpenVirtualKeyboard = value;
                OnPropertyChanged("IsOpenVirtualKeyboard");
            }
        }

        public bool IsTouchMode
        {
            get
            {
                return isTouchMode;
            }
            set
            {
                isTouchMode = value;
                OnPropertyChanged("IsTouchMode");
            }
        }

        public bool IsShowProxy
        {
            get
            {
                return isShowProxy;
            }
            set
            {
                isShowProxy = value;
                OnPropertyChanged("IsShowProxy");
            }
        }

        public bool IsKeyControlChecked
        {
            get
            {
                return isKeyControlChecked;
            }
            set
            {
                isKeyControlChecked = value;
                OnPropertyChanged("IsKeyControlChecked");
            }
        }

        /// <summary>
        /// Replacing the dictionary raises a notification, but adding entries to it in place does
        /// not, so UpdateQuickKey builds a new one before assigning it.
        /// </summary>
        public Dictionary<string, string> QuickDic
        {
            get
            {
                return quickDic;
            }
            set
            {
                quickDic = value;
                OnPropertyChanged("QuickDic");
            }
        }

        /// <summary>
        /// The command parameter is passed through Key to QuickKeyManager together with this view
        /// model's runtime type.
        /// </summary>
        public DelegateCommand<object> KeyCommand
        {
            get;
            set;
        }

        /// <summary>
        /// The font sizes below are plain auto-properties that raise no notification of their own.
        /// ReSetLang sets each one from its attribute and raises PropertyChanged for it. The
        /// initializer value holds only until then, and it stays if the language is neither zh nor
        /// en.
        /// </summary>
        [LangFontSize(22.0, 18.0)]
        public double FontSize22
        {
            get;
            set;
        } = 22.0;

        [LangFontSize(24.0, 24.0)]
        public double FontSize24N
        {
            get;
            set;
        } = 24.0;

        [LangFontSize(26.0, 22.0)]
        public double FontSize26
        {
            get;
            set;
        } = 26.0;

        [LangFontSize(28.0, 24.0)]
        public double FontSize28
        {
            get;
            set;
        } = 28.0;

        [LangFontSize(28.0, 28.0)]
        public double FontSize28N
        {
            get;
            set;
        } = 28.0;

        [LangFontSize(32.0, 28.0)]
        public double FontSize32
        {
            get;
            set;
        } = 32.0;

        [LangFontSize(32.0, 32.0)]
        public double FontSize32N
        {
            get;
            set;
        } = 32.0;

        [LangFontSize(36.0, 36.0)]
        public double FontSize36N
        {
            get;
            set;
        } = 36.0;

        [LangFontSize(40.0, 32.0)]
        public double FontSize40
        {
            get;
            set;
        } = 40.0;

        [LangFontSize(40.0, 40.0)]
        public double FontSize40N
        {
            get;
            set;
        } = 40.0;

        [LangFontSize(48.0, 40.0)]
        public double FontSize48
        {
            get;
            set;
        } = 48.0;

        [LangFontSize(48.0, 48.0)]
        public double FontSize48N
        {
            get;
            set;
        } = 48.0;

        /// <summary>
        /// Starts at 52, the attribute's small size, while the attribute's full size is 72;
        /// ReSetLang decides which one is used.
        /// </summary>
        [LangFontSize(72.0, 52.0)]
        public double FontSize72
        {
            get;
            set;
        } = 52.0;

        [LangFontSize(70.0, 70.0)]
        public double FontSize70N
        {
            get;
            set;
        } = 70.0;

        [LangFontSize(72.0, 72.0)]
        public double FontSize72N
        {
            get;
            set;
        } = 72.0;

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel(IContainerExtension containerExtension)
        {
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
            IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
            IsShowProxy = GlobalClass.IsShowProxy;
            IsOcr = GlobalClass.IsOcr;
            // This is a case-sensitive match: a theme name that contains "White" anywhere selects
            // the white theme, and a null or blank name gives false.
            IsWhiteTheme = (!string.IsNullOrWhiteSpace(GlobalClass.CurrentTheme) && GlobalClass.CurrentTheme.Contains("White"));
            this.containerExtension = containerExtension;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
            logger = containerExtension.Resolve<ILogger>();
            KeyCommand = new DelegateCommand<object>(Key);
            LoadQuickKey();
            // Unless a derived class overrides ToString, this logs the runtime type name, which
            // shows which view model was created.
            logger.Info("viewmodel加载:" + ToString());
            DialogService = containerExtension.Resolve<IDialogService>();
            // Any screen outside the ratio window gets the small layout: three rows of one column
            // and smaller text, 28 and 32 instead of 32 and 40.
            if (!Is1920x1080())
            {
                IsSamllRes = true;
                VipRows = 3;
                VipColumns = 1;
                TxtFontSize = 28.0;
                TxtHotkeyFontSize = 32.0;
            }
            else
            {
                IsSamllRes = false;
                VipRows = 2;
                VipColumns = 2;
                TxtFontSize = 32.0;
                TxtHotkeyFontSize = 40.0;
            }
            // Runs last, so the font sizes reflect both the resolution check and the current
            // GlobalClass.Lang. Calling it again applies the sizes for whatever language is
            // current then.
            ReSetLang();
        }

        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null check avoids a NullReferenceException when no handler is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The body is empty, so disposing releases nothing here.
        /// </summary>
        public void Dispose()
        {
        }

        protected void ReSetLang()
        {
            // Reflects over BaseViewModel itself rather than GetType(), so only the attributed
            // properties declared here are resized. A derived class's own attributed properties
            // are left as they are.
            PropertyInfo[] properties = typeof(BaseViewModel).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo[] array = properties;
            foreach (PropertyInfo propertyInfo in array)
            {
                object[] customAttributes = propertyInfo.GetCustomAttributes(typeof(LangFontSizeAttribute), inherit: false);
                if (customAttributes.Length == 0)
                {
                    continue;
                }
                LangFontSizeAttribute langFontSizeAttribute = (LangFontSizeAttribute)customAttributes[0];
                // Example: FontSize40 carries (40, 32). zh gives 40 when the ratio check passes
                // and 32 otherwise; en gives 36 and 28.8.
                switch (GlobalClass.Lang)
                {
                    case Langs.zh:
                        if (!Is1920x1080())
                        {
                            propertyInfo.SetValue(this, langFontSizeAttribute.SmallSize, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(this, langFontSizeAttribute.Size, null);
                        }
                        break;
                    case Langs.en:
                        if (!Is1920x1080())
                        {
                            propertyInfo.SetValue(this, langFontSizeAttribute.SmallSize * 0.9, null);
                        }
                        else
                        {
                            propertyInfo.SetValue(this, langFontSizeAttribute.Size * 0.9, null);
                        }
                        break;
                }
                // Raised for every attributed property, including when the language matched no
                // case and the value was left unchanged.
                OnPropertyChanged(propertyInfo.Name);
            }
        }

        private bool Is1920x1080()
        {
            // Checks the width-to-height quotient, not the pixel count. Any value strictly between
            // 1.77 and 1.79 passes, so 1.778 returns true and 1.333 returns false.
            double num = GlobalClass.ScreenWidth / GlobalClass.ScreenHeight;
            if (num > 1.7700000000000001 && num < 1.79)
            {
                return true;
            }
            return false;
        }

        private void LoadQuickKey()
        {
            // Assigning first raises QuickDic's notification while the dictionary is still empty;
            // the entries added afterwards raise none.
            QuickDic = new Dictionary<string, string>();
            foreach (KeyValuePair<string, QuickKey> item in QuickKeyManager.Instance.KeyDic)
            {
                QuickDic.Add(item.Key, item.Value.KeyName);
            }
        }

        protected void UpdateQuickKey()
        {
            // Filling a new dictionary before the single assignment means bindings are notified
            // once and see every entry.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<string, QuickKey> item in QuickKeyManager.Instance.KeyDic)
            {
                dictionary.Add(item.Key, item.Value.KeyName);
            }
            QuickDic = dictionary;
        }

        private void Key(object str)
        {
            // Convert.ToInt32 accepts a numeric string or a boxed number and turns null into 0;
            // non-numeric text throws. GetType() passes the concrete view model type to the
            // manager.
            QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(str), null);
        }

        public void ShowMessage(string message, string title, string bttext)
        {
            // A null or empty message is replaced with a fixed fallback text, and this overload
            // discards the dialog result.
            if (string.IsNullOrEmpty(message))
            {
                message = "未知错误";
            }
            ShowMessage(new ShowMessageParam(title, message, bttext, null, false, true));
        }

        public IDialogResult ShowMessage(ShowMessageParam param)
        {
            DialogParameters dialogParameters = new DialogParameters();
            dialogParameters.Add("title", param.Title);
            dialogParameters.Add("msg", param.Message);
            // These keys are common to both dialog styles; closeIcon is sent as the string "1" or
            // "0".
            dialogParameters.Add("alignment", "center");
            dialogParameters.Add("closeIcon", param.IsShowClose ? "1" : "0");
            // Save-style dialogs send SaveText under both oktext and keytext, along with SaveFunc
            // and SaveKey. Otherwise the ok/cancel texts, callbacks and keys are sent, with OkFunc
            // under saveFunc and CancelFunc under closeFunc.
            if (param.IsSaveType)
            {
                dialogParameters.Add("saveerror", "1");
                dialogParameters.Add("oktext", param.SaveText);
                dialogParameters.Add("keytext", param.SaveText);
                dialogParameters.Add("saveFunc", param.SaveFunc);
                dialogParameters.Add("saveKey", param.SaveKey);
            }
            else
            {
                dialogParameters.Add("savetext", param.OkText);
                dialogParameters.Add("canceltext", param.CancelText);
                dialogParameters.Add("reversal", param.IsReversal);
                dialogParameters.Add("saveFunc", param.OkFunc);
                dialogParameters.Add("closeFunc", param.CancelFunc);
                dialogParameters.Add("okKey", param.OkKey);
                dialogParameters.Add("cancelKey", param.CancelKey);
            }
            // Starts as an empty DialogResult that the callback replaces. The method returns
            // whatever the variable holds once ShowDialog returns.
            IDialogResult dialogResult = new DialogResult();
            DialogService.ShowDialog("ShowMessageView", dialogParameters, delegate (IDialogResult result)
            {
                dialogResult = result;
            });
            return dialogResult;
        }
    }
}
