/*
 * Runs the first-run setup screen, where the user picks the interface language and a keyboard or
 * touch operating mode, or applies a shared settings bundle read from a scanned QR code. Changing
 * the language and parsing a QR code both run on background tasks. Each task first polls until
 * GlobalClass.ServiceRun is true, then calls the data service, and shows any dialog back on the UI
 * dispatcher. Applying a confirmed scan takes five steps in order: it switches the theme, stores
 * the settings globally and as JSON on disk, applies the language, sets the operating mode, and
 * may navigate on at once. Entering the view discards earlier shared settings, forces the initial
 * theme and restores the saved operating mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.Controls;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Models;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.SystemInitModule.Models;
using K.SystemInitModule.Views;
using Newtonsoft.Json;
using NLog;
using LangProvider = K.Controls.Properties.LangProvider;
using Lang = K.Controls.Properties.Lang;
using SystemParameters = System.Windows.SystemParameters;

namespace K.SystemInitModule.ViewModels
{
    public class InitViewModel : BaseViewModel, INavigationAware
    {
        public IDataService dataService;
        private IRegionManager regionManager;
        public IDialogService dialogService;
        InitView CurrentView;
        private InitModel _dataModel;

        /// <summary>
        /// The setter also raises change notices for InitCommand and SelectLangCmd, so bound
        /// controls read those commands again whenever the model object is replaced.
        /// </summary>
        public InitModel DataModel
        {
            get { return _dataModel; }
            set
            {
                if (Equals(_dataModel, value))
                {
                    return;
                }

                _dataModel = value;
                OnPropertyChanged("InitCommand");
                OnPropertyChanged("SelectLangCmd");
                OnPropertyChanged("DataModel");
            }
        }


        /// <summary>
        /// Starts at -1 cast to the enum, so any mode assigned later that is not -1 counts as a
        /// change and runs the setter's side effects.
        /// </summary>
        OperateModeEnum operateMode = (OperateModeEnum)(-1);

        public OperateModeEnum OperateMode
        {
            get { return operateMode; }
            set
            {
                if (operateMode != value)
                {
                    operateMode = value;
                    OnPropertyChanged("OperateMode");
                    // Keyboard and touch set DataModel's two mode flags as opposites and mark a
                    // mode as chosen, which Init checks. They also turn the virtual keyboard and
                    // the shortcut keys on and off in opposite directions.
                    switch (operateMode)
                    {
                        case OperateModeEnum.KeyboardMode:
                            DataModel.IsTouchMode = false;
                            DataModel.IsKeyboardMode = true;
                            DataModel.IsChoseOperateMode = true;
                            IsOpenVirtualKeyboard = false;
                            base.IsOpenShortKey = true;
                            break;
                        case OperateModeEnum.TouchMode:
                            DataModel.IsTouchMode = true;
                            DataModel.IsKeyboardMode = false;
                            DataModel.IsChoseOperateMode = true;
                            IsOpenVirtualKeyboard = true;
                            base.IsOpenShortKey = false;
                            break;
                        // Any other value, such as None, leaves the DataModel flags untouched but
                        // is still published and saved below.
                        default:

                            break;
                    }

                    GlobalClass.OperateMode = operateMode;
                    // ToString stores the enum name, which OnNavigatedTo reads back with
                    // Enum.TryParse.
                    ConfigHelper.WriteValue("OperateMode", GlobalClass.OperateMode.ToString());
                }
            }
        }

        private ObservableCollection<ComBoBoxEntity> _langList = new ObservableCollection<ComBoBoxEntity>();

        public ObservableCollection<ComBoBoxEntity> LangList
        {
            get { return _langList; }
            set
            {
                if (Equals(_langList, value))
                    return;
                _langList = value;
                OnPropertyChanged("LangList");
            }
        }

        /// <summary>
        /// Holds a language key such as "zh" or "en". SetLangs, the Langs config key,
        /// ResourceHelper and CultureInfo all receive this key unchanged.
        /// </summary>
        private string _langsName;

        public string LangsName
        {
            get { return _langsName; }
            set
            {
                if (string.Equals(_langsName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _langsName = value;
                OnPropertyChanged("LoadCmd");
                OnPropertyChanged("SelectLangCmd");
                OnPropertyChanged("LangsName");
            }
        }

        /// <summary>
        /// The default equals the non-English value set by SetFontsize. English switches it to 40.
        /// </summary>
        private double _fontSize_50_40 = 50;

        public double FontSize_50_40
        {
            get { return _fontSize_50_40; }
            set
            {
                if (_fontSize_50_40 == value)
                {
                    return;
                }

                _fontSize_50_40 = value;
                OnPropertyChanged("FontSize_50_40");
            }
        }
        
        private double _fontSize_48_40 = 48;

        public double FontSize_48_40
        {
            get { return _fontSize_48_40; }
            set
            {
                if (_fontSize_48_40 == value)
                {
                    return;
                }

                _fontSize_48_40 = value;
                OnPropertyChanged("FontSize_48_40");
            }
        }

        private double _fontSize_32_28 = 32;

        public double FontSize_32_28
        {
            get { return _fontSize_32_28; }
            set
            {
                if (_fontSize_32_28 == value)
                {
                    return;
                }

                _fontSize_32_28 = value;
                OnPropertyChanged("FontSize_32_28");
            }
        }

        /// <summary>
        /// The default equals the non-English width. English uses 547, or 230 on screens 1024 units
        /// wide or narrower.
        /// </summary>
        private double _operModelWidth = 550;

        public double OperModelWidth
        {
            get { return _operModelWidth; }
            set
            {
                if (_operModelWidth == value)
                {
                    return;
                }

                _operModelWidth = value;
                OnPropertyChanged("OperModelWidth");
            }
        }



        /// <summary>
        /// The view passes itself as the command parameter, so LoadMethod can keep it and size
        /// fonts for the current language.
        /// </summary>
        public DelegateCommand<InitView> LoadCmd
        {
            get
            {
                return new Lazy<DelegateCommand<InitView>>(() =>
                    new DelegateCommand<InitView>(LoadMethod)).Value;
            }
        }

        public DelegateCommand<string> InitCommand
        {
            get { return new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(Init)).Value; }
        }

        public DelegateCommand SelectLangCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                    new DelegateCommand(SelectLangMethod)).Value;
            }
        }

        /// <summary>
        /// The two list entries use the same keys that SetFontsize and SelectLangMethod expect in
        /// LangsName.
        /// </summary>
        public InitViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            DataModel = new InitModel();
            LangList = new ObservableCollection<ComBoBoxEntity>();
            LangList.Add(new ComBoBoxEntity { Key = "zh", Value = "简体中文", });
            LangList.Add(new ComBoBoxEntity { Key = "en", Value = "English", });
        }
        private void LoadMethod(InitView obj)
        {
            CurrentView = obj;
            // Seeds the selection from the global language's string form. SetFontsize compares
            // this string with the name of Langs.en.
            LangsName = GlobalClass.Lang.ToString();
            SetFontsize();
        }
        /// <summary>
        /// Example: with "en" on a screen 1024 wide, the width becomes 230 and the fonts 40/26/26.
        /// With "en" at 1920 they are 547 and 40/40/28. Any other language gets 550 and 50/48/32.
        /// </summary>
        private void SetFontsize()
        {
            if (LangsName == Langs.en.ToString())
            {
                FontSize_50_40 = 40;
                // PrimaryScreenWidth is measured in WPF device-independent units, not raw pixels.
                if (SystemParameters.PrimaryScreenWidth <= 1024)
                {
                    OperModelWidth = 230;
                    FontSize_48_40 = 26;
                    FontSize_32_28 = 26;
                }
                else
                {
                    OperModelWidth = 547;
                    FontSize_48_40 = 40;
                    FontSize_32_28 = 28;
                }
            }
            else
            {
                OperModelWidth = 550;
                FontSize_50_40 = 50;
                FontSize_48_40 = 48;
                FontSize_32_28 = 32;
            }
        }
        /// <summary>
        /// str is the command parameter. "0" requires an operating mode to be chosen first and
        /// shows a warning if none is. Any other value, such as the "1" passed by
        /// QrcodeScanScucess, navigates straight away.
        /// </summary>
        private void Init(string str)
        {
            if (str == "0" && !DataModel.IsChoseOperateMode)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_tips}&message={Lang.tip_select_operation_mode}&text={Lang.bt_ok}"), dr => { return; });
                return;
            }
            // Navigation is sent through the UI dispatcher because Init can also be reached from a
            // dialog callback.
            Application.Current.Dispatcher.Invoke(() =>
            {
                regionManager.RequestNavigate("MainViewRegion", nameof(SetTypeView));
            });
        }

        /// <summary>
        /// Shows the loading overlay, then applies LangsName on a pool thread once the service is
        /// running. The ContinueWith below clears the overlay.
        /// </summary>
        private void SelectLangMethod()
        {
            DataModel.LoadStr = Lang.tip_loading___;
            DataModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                // Blocks this pool thread, checking every 50 ms, until the background service
                // reports it is running. There is no timeout.
                while (true)
                {
                    if (GlobalClass.ServiceRun)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
                // An empty or null selection skips the service call. The overlay is still cleared
                // by the continuation.
                if (!string.IsNullOrEmpty(LangsName))
                {
                    var res = dataService.SetLangs(LangsName);
                    DataModel.ShowLoading = false;
                   
                    if (res.Code == CodeType.Success)
                    {
                        SetFontsize();
                        // When IsReinitialize is "1", the language is applied for this session but
                        // is not written to config.
                        if (ConfigHelper.ReadValue("IsReinitialize") != "1")
                        {
                            ConfigHelper.WriteValue("Langs", LangsName);
                        }
                        // Switches the resource strings and the culture that the Lang properties
                        // read, so later localized text uses the new language.
                        ResourceHelper.Instance.SetLang(LangsName);
                        LangProvider.Culture = new CultureInfo(LangsName);
                    }
                }
            }).ContinueWith(t =>
            {
                // A continuation without options runs whether the task completed or threw, so the
                // overlay is cleared in both cases.
                DataModel.ShowLoading = false;
            });
        }
        /// <summary>
        /// Takes raw scanned text. Applying the result waits for the user to confirm in a dialog.
        /// </summary>
        public void QrcodeScan(string code)
        {
            DataModel.LoadStr = Lang.tip_parsing_settings___;
            DataModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    if (GlobalClass.ServiceRun)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
                {
                    var result = dataService.ShareQrcodeScan(code);
                    DataModel.ShowLoading = false;

                    if (result.Code == CodeType.Success)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var infoMsg = result.Data.id + Lang.tip_parsing_suc_confirm_apply_template;
                            // The message starts with the parsed settings' id. Only a Yes result
                            // applies the settings. Cancel leaves everything unchanged.
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_tips}&message={infoMsg}&text={Lang.bt_cancel}#{Lang.bt_ok}"), dr =>
                            {
                                if (dr.Result == ButtonResult.Yes)
                                {
                                    QrcodeScanScucess(result);
                                }
                            });
                        });
                    }
                    else
                    {

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // On failure, MessageDialog shows the service message.
                            // MessageDialogViewModel.OnDialogOpened reads title, alignment, save,
                            // icontype and msg from this string.
                            dialogService.ShowDialog(nameof(MessageDialog),
                                new DialogParameters(
                                    $"icontype=warn&title={Lang.label_tips}&alignment=center&save={Lang.bt_ok}&EnterKeyText=Enter&msg={result.Message}"), null);
                        });
                    }
                }
            }).ContinueWith(t =>
            {
                DataModel.ShowLoading = false;
            });
        }

        /// <summary>
        /// Runs on the UI thread from the confirm dialog's callback. The theme is switched before
        /// the settings are stored and the language is applied.
        /// </summary>
        private void QrcodeScanScucess(Response<ShareSettingDataModel> result)
        {
            QrcodeScanInitTheme(result.Data);
            //存储设置
            GlobalClass.ShareSetting = result.Data;
            var jsonStr = JsonConvert.SerializeObject(result.Data);
            // Saved next to the executable. OnNavigatedTo deletes this file the next time the
            // screen is entered.
            File.WriteAllText(ShareFile, jsonStr, System.Text.Encoding.Default);
            LangsName = result.Data.lang;
            // Returns at once and applies the language in the background, so the operating mode
            // below can be set before the language change finishes.
            SelectLangMethod();
            // A missing or empty operation_mode falls back to "2". TryParse accepts either an enum
            // name or a numeric string.
            if (Enum.TryParse<OperateModeEnum>(string.IsNullOrEmpty(result.Data?.operation_mode) ? "2" : result.Data.operation_mode, out var type))
            {
                OperateMode = type;
                // None means no mode needs choosing, so Init("1") moves on at once and skips the
                // "0" check.
                if (OperateMode == OperateModeEnum.None)
                {
                    Init("1");
                }
            }

        }
        static readonly string ShareFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shareSetting.json");

        /// <summary>
        /// theme_type takes priority. Otherwise the theme comes from front_common_setting. If
        /// neither holds a name, the theme is left as it is.
        /// </summary>
        private void QrcodeScanInitTheme(ShareSettingDataModel data)
        {
            if (!string.IsNullOrEmpty(data.theme_type))
            {
                SettingHelper.InitTheme(ChangeTheme, data.theme_type);
            }
            else
            {
                var commonSetting = SettingHelper.GetCommonSetting(data?.front_common_setting);
                if (!string.IsNullOrEmpty(commonSetting?.theme))
                {
                    SettingHelper.InitTheme(ChangeTheme, commonSetting.theme);
                }
            }
        }
        /// <summary>
        /// Example: an unknown name such as "X" falls back to the first entry in
        /// ThemeManager.AppThemes.
        /// </summary>
        private void ChangeTheme(string name)
        {
            var themes = ThemeManager.AppThemes;
            // Finds the current theme dictionary by the text "Theme" in its source URI and removes
            // it before adding the new one, so themes are replaced rather than stacked.
            var resourceDictionary = Application.Current.Resources.MergedDictionaries
                .Where(x => x.Source != null)
                .FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
            var theme = themes.Where(x => x.Name == name).FirstOrDefault();
            if (theme == null)
            {
                theme = themes.FirstOrDefault();
            }
            Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(theme.Resources);
        }
        /// <summary>
        /// The theme forced whenever this screen is entered.
        /// </summary>
        static readonly string InitTheme = "NewBlackTheme";
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            //从设置界面进来，清空分享的设置
            GlobalClass.ShareSetting = new ShareSettingDataModel();
            if (File.Exists(ShareFile))
            {
                File.Delete(ShareFile);
            }
           

            var currentThemeKey = ConfigHelper.ReadValue("Theme");

            // The theme dictionaries are reloaded only when the stored key differs from the
            // initial theme.
            if (currentThemeKey != InitTheme)
            {
                ChangeTheme(InitTheme);
                ConfigHelper.WriteValue("Theme", InitTheme);
                GlobalClass.CurrentTheme = InitTheme;
            }
            // A missing or unparsable stored value leaves the current mode, so the setter's side
            // effects do not run.
            if (Enum.TryParse<OperateModeEnum>(ConfigHelper.ReadValue("OperateMode"), out var type))
            {
                OperateMode = type;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
