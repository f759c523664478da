/*
 * Backs the cashier settings page. LoadData sends operate code "100" through IDataService.SetPos,
 * copies the returned flags and strings onto PosModel, and keeps the returned ShowData as OldData,
 * the baseline for change detection. Save rebuilds a ShowData from PosModel through GetShowData
 * and sends it with operate code "200". On success it pushes the values into GlobalClass, local
 * config keys and aggregator events, then reloads. HasChanged compares the JSON of both snapshots,
 * so the dialogs that save on their own (preset items, Xdd, quick menu) also patch OldData.
 * Language and POS code changes end in SetReStart, which needs load to have captured a parent
 * element whose DataContext is a SettingDialogViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using SetPosModel = K.Model.Requests.SetPosModel;
using ShowData = K.Model.Responses.ShowData;


namespace K.CashierModule.ViewModels
{
    public     class PosViewModel : BaseViewModel
    {
        public IDialogService dialogService;
        private IDataService dataService;
        private IRegionManager regionManager;
        private IVoiceService voiceService;
        /// <summary>
        /// Parent of the loaded view, captured in load. ChangedTheme and SetReStart read its
        /// DataContext as the owning SettingDialogViewModel; while it is null, both do nothing.
        /// </summary>
        private FrameworkElement fe;
        private PosView currentView;
        /// <summary>
        /// Snapshot of the server settings from the last successful LoadData. HasChanged and Save
        /// compare against it, and the sub-dialog callbacks patch it so that their own saves do not
        /// count as pending edits.
        /// </summary>
        private ShowData OldData;
        /// <summary>
        /// IsSlide as it was at load time, so Save can tell whether the slide option was switched
        /// on since then.
        /// </summary>
        private bool OldSlider;
        /// <summary>
        /// Raw cart font size code ("0", "1", "2" or whatever the server sent), stored by
        /// FontSizeChangeMethod and sent back as cart_font_size by GetShowData.
        /// </summary>
        private string CurrentCashFontSize;
        public PosModel PosModel { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand ShowPreItemCommand { get; set; }
        public DelegateCommand UploadPreItemCommand { get; set; }
        public DelegateCommand<string> AnimationShowTipCmd { get; set; }
        public DelegateCommand ItemMergeShowTipCmd { get; set; }
        public DelegateCommand UpdatePosCommand { get; set; }
        public DelegateCommand<object> LoadCommand { get; set; }
        public DelegateCommand TestVoiceCmd { get; set; }
        public DelegateCommand LaunchVoiceCmd { get; set; }
        public DelegateCommand XddCommand { get; set; }
        public DelegateCommand QuickMenuSettingCommand { get; set; }
        /// <summary>
        /// Each read of this property builds a new command bound to FontSizeChangeMethod; the Lazy
        /// wrapper is created and read in the same expression.
        /// </summary>
        public DelegateCommand<string> FontSizeChangeCmd => new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(FontSizeChangeMethod)).Value;

        public PosViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            PosModel = new PosModel();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            SaveCommand = new DelegateCommand(Save);
            ShowPreItemCommand = new DelegateCommand(showPreItem);
            UploadPreItemCommand = new DelegateCommand(UploadPreItem);
            AnimationShowTipCmd = new DelegateCommand<string>(AnimationShowTipMethod);
            ItemMergeShowTipCmd = new DelegateCommand(ItemMergeShowTipMethod);
            UpdatePosCommand = new DelegateCommand(updatePos);
            LoadCommand = new DelegateCommand<object>(load);
            TestVoiceCmd =new DelegateCommand(TestVoiceMethod);
            LaunchVoiceCmd=new DelegateCommand(LaunchVoiceMethod);
            XddCommand = new DelegateCommand(showXdd);
            QuickMenuSettingCommand = new DelegateCommand(QuickMenuSetting);

            // Baseline until LoadData succeeds, so HasChanged has something to compare against
            // even if the first load fails.
            OldData = new ShowData();
            // The keys "zh" and "en" are the values held in LangsName, written to the "Langs"
            // config key and used to build a CultureInfo in SetReStart.
            PosModel.LangList = new ObservableCollection<ComBoBoxEntity>();
            PosModel.LangList.Add(new ComBoBoxEntity() { Key = "zh", Value = "简体中文" });
            PosModel.LangList.Add(new ComBoBoxEntity() { Key = "en", Value = "English" });
    
      
        }

        /// <summary>
        /// Receives the view element from the view's load command. The parent is kept only when the
        /// argument is a FrameworkElement with a non-null FrameworkElement parent. The view itself
        /// is kept only when it is a PosView, so QuickMenuSetting can refocus it later.
        /// </summary>
        private void load(object obj)
        {
            if (obj is FrameworkElement f && f.Parent != null)
            {
                if (f.Parent is FrameworkElement parentFe)
                {
                    fe = parentFe;
                }
            }

            if (obj is PosView pv)
            {
                currentView = pv;
            }
            PosModel.ShowCashFontSize = GlobalClass.IsNewUI;
        }

        /// <summary>
        /// Local override: when the "HiddenAnimation" config value is exactly "1", the cashier
        /// animation is turned off whatever the server sent. Save clears this key, so the override
        /// lasts only until the next successful save.
        /// </summary>
        private void UpdateSettingByLocalInfo()
        {
            string isHasAnimation = K.Controls.Controls.Helper.ConfigHelper.ReadValue("HiddenAnimation");
            if (!string.IsNullOrEmpty(isHasAnimation)&&isHasAnimation=="1")
            {
                PosModel.IsCashAnimation = false;
            }
        }

        public void LoadData()
        {
            // A fresh load means the preset items shown match the server again.
            PosModel.HasPreItemChanged=false;
            // POS code editing is enabled only when the function set exists and pos_code_mode is
            // "1". A null Funcs, or any other value, disables it.
            if(!string.IsNullOrEmpty(GlobalClass.Funcs?.pos_code_mode)&&GlobalClass.Funcs.pos_code_mode=="1")
            {
                PosModel.IsPosnumberEnabled = true;
            }
            else
      
            {
                PosModel.IsPosnumberEnabled = false;
            }

            // The slide and shutdown options are kept only in local config, not on the server. Any
            // value other than "1", including a missing key, reads as false.
            PosModel.IsSlide = ConfigHelper.ReadValue("IsOpenSlide") == "1" ? true : false;
            OldSlider = PosModel.IsSlide;
            // Local takeout state, used as the value if the server call fails; a successful
            // response overwrites it.
            PosModel.IsTake = GlobalClass.TakeoutBallShow ? "1" : "0";
            PosModel.IsShutdown = ConfigHelper.ReadValue("IsShutdown") == "1" ? true : false;

            var request = new SetPosModel();
            request.token = GlobalClass.User.Token;
            request.operate = "100";
            var response = dataService.SetPos(request);
            if (response != null && response.Code == CodeType.Success)
            {
                // OldData becomes the same object as the server's show_data, so later writes to
                // OldData change that response object, not a copy.
                OldData = response?.Data?.show_data;
                
                PosModel.IsTake = response?.Data?.show_data?.is_takeout;
                PosModel.Txt = response?.Data?.show_data?.pos_code;
                PosModel.LangsName = response?.Data?.show_data?.lang;
                PosModel.IsProxy = response?.Data?.show_data?.is_proxy == "1" ? true : false;
                PosModel.PreItemColCount = response?.Data?.show_data?.label_column;
                PosModel.OldPreItemColCount = PosModel.PreItemColCount;
                PosModel.ShowPreItem = response?.Data?.is_preset_item_show == "1" ? true : false;
                PosModel.HasPreItem = response?.Data?.preset_item_exist == "1" ? true : false;
                PosModel.IsShowXdd = response?.Data?.is_xdd_pay_show =="1" ? true : false;
                PosModel.IsCheckXdd = response?.Data?.show_data?.is_xdd_pay_open =="1" ? true : false;
                PosModel.IsCashAnimation = response?.Data?.show_data?.is_cashier_animation == "1";
                PosModel.IsInputSearch = response?.Data?.show_data?.is_input_search == "1" ? true : false;
                PosModel.IsEnblendBranchPreItem = response?.Data?.is_fresh_preset_disable == "1" ? true : false;
                // This flag is inverted against the server value: it is true when
                // is_show_preset_item_disable is "0".
                PosModel.IsShowPresetItemDisable = response?.Data?.is_show_preset_item_disable == "0" ? true : false;
                // Called after IsCashAnimation is set from the server so that the local
                // "HiddenAnimation" override wins.
                UpdateSettingByLocalInfo();
                PosModel.IsItemMerge = response?.Data?.show_data?.is_merge_same_rows == "1";
                PosModel.IsShowManualConfirm = response?.Data?.show_data?.xdd_confirm_success_query == "1";
                PosModel.IsShowTwoManualConfirm = response?.Data?.show_data?.xdd_second_success_confirm == "1";
                PosModel.IsShowProxy = response?.Data?.is_proxy_show == "1";
                PosModel.IsStoreidShow = response?.Data?.is_storeid_show == "1";
                PosModel.IsCheckPreItem = response?.Data?.show_data.is_show_preset_item == "1";
                PosModel.InterfaceShowPreItem = PosModel.IsCheckPreItem;
                PosModel.IsPluCodeValid = response?.Data?.show_data.is_plu_code_valid =="1" ? true : false;
                PosModel.IsLaunchVoice = response?.Data?.show_data.is_voice_broadcast == "1" ? true : false;
                PosModel.IsKgDisplay = response?.Data?.show_data.is_kg_switch_display == "1" ? true : false;
                PosModel.IsUsernameDisplay= response?.Data?.show_data.is_show_sale_man_name == "1" ? true : false;
                PosModel.IsCheckSale= response?.Data?.show_data.is_show_sale_man_name_switch == "1" ? true : false;
                PosModel.Isclientsetpresetitem= response?.Data?.is_client_set_preset_item;
                // Starts or stops voice playback right away to match the server flag, before the
                // user saves anything.
                voiceService?.Launch(PosModel.IsLaunchVoice);
                PosModel.PreItemQty = response?.Data?.preset_item_count;
                PosModel.IsShowDoubleScreen = response.Data?.show_data.is_dual_screen == "1" ? true : false;
                // Selects one font size radio. A missing or unknown cart_font_size falls back to
                // Standard, the same as "0".
                switch (response.Data?.show_data.cart_font_size)
                {
                    case "0":
                        PosModel.RadioRadius_Standard = true; break;
                    case "1":
                        PosModel.RadioRadius_Large = true; break;
                    case "2":
                        PosModel.RadioRadius_ExtraLarge = true; break;
                    default:
                        PosModel.RadioRadius_Standard = true; break;

                }
                // Also stores the raw code in CurrentCashFontSize, so an unknown server value is
                // sent back unchanged on save.
                FontSizeChangeMethod(response.Data?.show_data.cart_font_size);
                PosModel.IsHotMenuShow = response?.Data?.is_hot_menu_show == "1";
                // operation_mode_list is a comma-separated list of keys. Each key is looked up in
                // OperateModeList and unknown keys are dropped. For example, "A,B,Z" with only A
                // and B known yields two entries, in that order.
                PosModel.OperateModes.Clear();
                if (!string.IsNullOrEmpty(response.Data?.operation_mode_list))
                {
                    foreach (var mode in response.Data?.operation_mode_list.Split(',').ToList())
                    {
                        var mod = PosModel.OperateModeList.FirstOrDefault(x => x.Key == mode);
                        if (mod != null)
                        {
                            PosModel.OperateModes.Add(mod);
                        }
                    }
                }
                // The saved mode key is shown by its display name. An unknown key leaves
                // OperateModeName null; a null key leaves the previous name untouched.
                var opratemode = response.Data?.show_data.operation_mode;
                if (opratemode!=null)
                {
                    PosModel.OperateModeName = PosModel.OperateModeList.FirstOrDefault(x=>x.Key== opratemode)?.Value;
                }
                OldData.is_show_preset_item = response?.Data?.show_data.is_show_preset_item;

                // The preset settings button and panel show only when preset items are both
                // offered and switched on. When the client may set preset items itself
                // (Isclientsetpresetitem "1"), the button is shown; otherwise the inline panel is
                // shown.
                if (PosModel.ShowPreItem&&PosModel.IsCheckPreItem)
                {
                    if (PosModel.Isclientsetpresetitem == "1")
                    {
					    PosModel.ShowPreSettingBtn = true; 	
                        PosModel.ShowPreSettingPanel = false;
			        }
			        else
			        {
					    PosModel.ShowPreSettingBtn = false;
                        PosModel.ShowPreSettingPanel = true;
			        }
                }
                else
                {
                    PosModel.ShowPreSettingBtn = false;
                    PosModel.ShowPreSettingPanel = false;
                }
                
                // Net effect: the preset tips show exactly when no preset items exist. When items
                // exist, the tips stay hidden whether or not a column count was returned.
                if (string.IsNullOrEmpty(PosModel.PreItemColCount) && PosModel.HasPreItem)
                {
                    PosModel.ShowPreTips = false;
                }
                else
                {
                    PosModel.ShowPreTips = PosModel.HasPreItem ? false : true;
                }

                // Keeps the global label column count in step with what the server returned,
                // including null.
                GlobalClass.Config.label_column = PosModel.PreItemColCount;
            }
        }

        /// <summary>
        /// Reports unsaved edits by comparing the JSON of OldData with a snapshot built from
        /// PosModel. GetShowData always emits "0" or "1", but the server may have left some flags
        /// empty, so those fields in OldData are first set to "0". For example, a null
        /// is_input_search on the server with the box unticked gives "0" on both sides and no
        /// change. This method mutates OldData.
        /// </summary>
        public bool HasChanged()
        {
            bool result = false;
            var chgModel = GetShowData();

            // GetShowData never sets xdd_pay_setting, so it is cleared on the baseline to keep it
            // out of the comparison.
            OldData.xdd_pay_setting = null;

            if(string.IsNullOrWhiteSpace(OldData.is_input_search))
            {
                OldData.is_input_search = "0";
            }
            if(string.IsNullOrEmpty(OldData.is_kg_switch_display)){
                OldData.is_kg_switch_display = "0";
            }
            if(string.IsNullOrEmpty(OldData.xdd_confirm_success_query))
            {
                OldData.xdd_confirm_success_query = "0";
            }
            if (string.IsNullOrEmpty(OldData.xdd_second_success_confirm))
            {
                OldData.xdd_second_success_confirm = "0";
            }
            if(string.IsNullOrWhiteSpace(chgModel.is_input_search))
            {
                chgModel.is_input_search = "0";
            }
            // Both sides are the same ShowData type, so their properties serialize in the same
            // order and a string comparison is enough.
            var newStr = JsonConvert.SerializeObject(chgModel);
            if (JsonConvert.SerializeObject(OldData) != newStr)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Builds the request payload from the current UI state. Booleans become "1" or "0". The
        /// font size comes from CurrentCashFontSize rather than the radio buttons. The operation
        /// mode display name is mapped back to its key, and it is null if the name is not in
        /// OperateModeList.
        /// </summary>
        private ShowData GetShowData()
        {
            return new ShowData
            {
                is_takeout = PosModel.IsTake,
                pos_code = PosModel.Txt,
                is_proxy = PosModel.IsProxy ? "1" : "0",
                label_column = PosModel.PreItemColCount,
                lang = PosModel.LangsName,
                is_show_preset_item = PosModel.IsCheckPreItem ? "1" : "0",
                is_dual_screen = PosModel.IsShowDoubleScreen ? "1" : "0",
                is_xdd_pay_open = PosModel.IsCheckXdd ? "1" : "0",
                is_cashier_animation =PosModel.IsCashAnimation?"1":"0",
                is_merge_same_rows = PosModel.IsItemMerge ? "1" : "0",
                xdd_confirm_success_query = PosModel.IsShowManualConfirm ? "1":"0",
                xdd_second_success_confirm = PosModel.IsShowTwoManualConfirm ? "1" : "0",
                is_input_search= PosModel.IsInputSearch ? "1" : "0",
                is_plu_code_valid= PosModel.IsPluCodeValid?"1" : "0",
                is_voice_broadcast= PosModel.IsLaunchVoice? "1" : "0",
                is_kg_switch_display= PosModel.IsKgDisplay ? "1" : "0",
                cart_font_size=CurrentCashFontSize,
                is_show_sale_man_name= PosModel.IsUsernameDisplay ? "1" : "0",
                is_show_sale_man_name_switch = PosModel.IsCheckSale ? "1" : "0",
                operation_mode=PosModel.OperateModeList.FirstOrDefault(x=>x.Value==PosModel.OperateModeName)?.Key
                

            };

        }

        private void Save()
        {
            // An empty POS code is rejected locally with a failure message, and no request is
            // sent.
            if (string.IsNullOrEmpty(PosModel.Txt))
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_failed);
                return;
            }
            // Stays true unless the theme dialog below runs. SetSaveLang later uses it to decide
            // whether to show its own language tip.
            bool istip = true;
           // Only when switching from Chinese to English on the old UI: a tip explains the theme
           // change, then its callback applies NewBlackTheme through ChangedTheme and clears
           // istip.
           if (GlobalClass.Lang==Langs.zh&&PosModel.LangsName=="en"&&!GlobalClass.IsNewUI)
            {
                   dialogService.ShowDialog("TipsDialog",
                            new DialogParameters($"icontype=warn&title={Lang.label_operate_reminder}&message={string.Format(Lang.tip_lang_change2,PosModel.LangList.FirstOrDefault(f => f.Key == PosModel.LangsName)?.Value,Lang.label_dark_blue)}&text={Lang.bt_understand}"),
                    (dr) =>
                    {                                                  
                            SettingHelper.InitTheme(ChangedTheme,SettingHelper.Themes["NewBlackTheme"]);
                            istip = false;                             
                    });               
            }

            // The same SetPos call as LoadData, but with operate code "200" and the serialized
            // snapshot in req_data.
            var request = new SetPosModel();
            request.token = GlobalClass.User.Token;
            request.operate = "200";
            var jsonModel = GetShowData();
            var d = JsonConvert.SerializeObject(jsonModel);
            request.req_data = d;
            var response = dataService.SetPos(request);
            if (response != null && response.Code == CodeType.Success)
            {
                
                // Applies the mode locally only after the server accepted it. An empty or
                // unparseable key is ignored.
                SetOprateMode(jsonModel.operation_mode);
                // Must run before the "PosId" config key is overwritten below, because it compares
                // the stored code with the new one.
                ShowPreItemTips();
                // True only for an off-to-on change. For example, off at load and on now gives
                // true; on at load and still on gives false.
                GlobalClass.IsSliderReStart = !OldSlider && PosModel.IsSlide;
                ConfigHelper.WriteValue("IsOpenSlide", PosModel.IsSlide ? "1" : "0");
                ConfigHelper.WriteValue("IsShutdown", PosModel.IsShutdown ? "1" : "0");
                ConfigHelper.WriteValue("PosId", PosModel.Txt);
                ConfigHelper.WriteValue("IsLaunchVoice", PosModel.IsLaunchVoice?"1" : "0");
                GlobalClass.Config.is_dual_screen = jsonModel.is_dual_screen;
                if (PosModel.IsShowDoubleScreen)
                {
                    eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("1");
                }
                else
                {
                    eventAggregator.GetEvent<DoubleScreenShowEvent>().Publish("0");
                }

                GlobalClass.User.Pos_Id = PosModel.Txt;
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosIdChanged.ToString());
                // Takeout flags are copied to the globals and broadcast so the takeout ball and
                // auto print follow the new setting.
                if (!(OldData.is_takeout == "1" && PosModel.IsTake == "1"))
                {
                    GlobalClass.TakeoutBallWillShow = PosModel.IsTake == "1" ? true : false;
                }
                GlobalClass.TakeoutBallShow = PosModel.IsTake == "1" ? true : false;
                GlobalClass.TakeoutBallWillShow = PosModel.IsTake == "1" ? true : false;
                GlobalClass.IsAutoPrint = PosModel.IsTake == "1" ? true : false;
                GlobalClass.IsCashAnimation = PosModel.IsCashAnimation;
                GlobalClass.Config.is_input_search = jsonModel.is_input_search;
                GlobalClass.Config.cart_font_size = jsonModel.cart_font_size;
                // Saving hands the animation setting back to the server value by removing the
                // local "HiddenAnimation" override.
                if (!string.IsNullOrEmpty(ConfigHelper.ReadValue("HiddenAnimation")))
                {
                    ConfigHelper.WriteValue("HiddenAnimation", null);
                }
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosSettingSave.ToString());
                eventAggregator.GetEvent<TakeBallStatusEvent>().Publish(jsonModel.is_takeout);
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(response?.Message);
                // If no column count was set before, the preset tips are shown. An empty count is
                // then replaced by "3" in both the model and the global config.
                if(string.IsNullOrEmpty(PosModel.OldPreItemColCount))
                {
                    PosModel.ShowPreTips = true;
                }
                if(string.IsNullOrEmpty(PosModel.PreItemColCount))
                {
                    PosModel.PreItemColCount = "3";
                }
                PosModel.OldPreItemColCount = PosModel.PreItemColCount;
                GlobalClass.Config.label_column = PosModel.PreItemColCount;
                
                // A language change goes through SetSaveLang, which may restart the session. The
                // reload and cart refresh below are skipped on that path.
                if (PosModel.LangsName != OldData.lang)
                {
                    SetSaveLang(istip);
                    return;
                }
                // Reloading refreshes OldData, so HasChanged compares against what the server now
                // holds.
                LoadData();
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); 
            }
            else
            {
                // The POS code is in use elsewhere. The first dialog offers cancel or authorize.
                // On authorize, UserAuthDialog runs for the new code, and on its success the code
                // and takeout state are applied locally without sending the settings again.
                if (response?.Code == CodeType.ShopEditIsOccupied)
                {
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_channel_occupancy}&message={Lang.tip_current_pos_code_occupy1}{jsonModel.pos_code}{Lang.tip_current_pos_code_occupy2}&text={Lang.bt_cancel}#{Lang.bt_to_authorize}"),(dr)=>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            dialogService.Show("UserAuthDialog", new DialogParameters($"posid={PosModel.Txt}"),
                                (drs) =>
                                {
                                    if (drs.Result == ButtonResult.Yes)
                                    {
                                        ConfigHelper.WriteValue("PosId", PosModel.Txt);
                                        GlobalClass.User.Pos_Id = PosModel.Txt;
                                        eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosIdChanged.ToString());
                                        GlobalClass.TakeoutBallShow = PosModel.IsTake == "1" ? true : false;
                                        GlobalClass.TakeoutBallWillShow = PosModel.IsTake == "1" ? true : false;
                                        GlobalClass.IsAutoPrint = PosModel.IsTake == "1" ? true : false;
                                        eventAggregator.GetEvent<TakeBallStatusEvent>().Publish(jsonModel.is_takeout);
                                        eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_suc);
                                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                                    }
                                });
                        }
                    });
                }
                else
                {
                    // Any other failure shows the server message, or an empty message when there
                    // is no response or message.
                    eventAggregator.GetEvent<SettingMessageEvent>().Publish(response?.Message??"");
                }
               
            }
        }
        /// <summary>
        /// Stores the new language on the server. On success it restarts with the language applied,
        /// preceded by a tip unless the theme tip was already shown during Save. On failure nothing
        /// happens and the dialog stays open.
        /// </summary>
        private void SetSaveLang(bool istip)
        {
            var responseLang = dataService.SetLangs(PosModel.LangsName);
            if (responseLang.Code == CodeType.Success)
            {
                if(istip)
                {
                   dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_operate_reminder}&EnterKeyText=Enter&message={Lang.tip_lang_change}&text={Lang.bt_understand}"), (dr) => { SetReStart(true); });
                }
                else
                {
                    SetReStart(true);
                }
            }
        }

        /// <summary>
        /// Passed to SettingHelper.InitTheme as a callback. The theme is saved only when the
        /// captured parent's DataContext is a SettingDialogViewModel.
        /// </summary>
        public void ChangedTheme(string curTheme)
        {
            var dcou = fe?.DataContext as SettingDialogViewModel;
            dcou?.SaveTheme(curTheme);
        }
        /// <summary>
        /// Does nothing unless the owning SettingDialogViewModel was captured. With isSetLang it
        /// persists the language, switches resources and sets the localization culture. It then
        /// marks a restart, resets the practice flag, publishes ResetEvent with the user id and
        /// password joined by "#`", and closes the dialog.
        /// </summary>
        private  void SetReStart(bool isSetLang=false)
        {
            var dcou = fe?.DataContext as SettingDialogViewModel;
            if (dcou!=null)
            {
               
                    if (isSetLang)
                    {
                        ConfigHelper.WriteValue("Langs", PosModel.LangsName);
                        ResourceHelper.Instance.SetLang(PosModel.LangsName);
                        LangProvider.Culture = new CultureInfo(PosModel.LangsName);
                    }

                GlobalClass.IsReStart = true;//重启标记
                ResoucesHelper.SetPracticeVal("False");
                eventAggregator.GetEvent<ResetEvent>().Publish(GlobalClass.UserId + "#`" + GlobalClass.Password);
                dcou.CloseEx();
            }
        }

        /// <summary>
        /// Enum.TryParse accepts either a member name or a numeric string. A null or unknown key
        /// changes nothing; a parsed mode is stored globally, written to config by its enum name
        /// and broadcast.
        /// </summary>
        private void SetOprateMode(string oprate_mode)
        {
            if(Enum.TryParse(oprate_mode, out OperateModeEnum result))
            {
                GlobalClass.OperateMode = result;
                ConfigHelper.WriteValue("OperateMode", GlobalClass.OperateMode.ToString());
                eventAggregator.GetEvent<SetPosOperateModeEvent>().Publish(result);
            }
           
        }

        /// <summary>
        /// Opens the preset items dialog. On OK, the column count and input search flag are read
        /// back from GlobalClass.Config and copied into OldData, so these values, already saved
        /// there, do not show up as unsaved in HasChanged.
        /// </summary>
        private void showPreItem()
        {
            dialogService.ShowDialog(nameof(Setting_DefaultGoodsView),
                (dr) =>
                {
                    if (dr != null && dr?.Result == ButtonResult.OK)
                    {
                        PosModel.IsCheckPreItem = true;
                        PosModel.InterfaceShowPreItem = true;
                        PosModel.PreItemColCount = GlobalClass.Config.label_column;
                        PosModel.IsInputSearch = GlobalClass.Config.is_input_search == "1";
                        OldData.is_show_preset_item = "1";
                        OldData.label_column = PosModel.PreItemColCount;
                        OldData.is_input_search = GlobalClass.Config.is_input_search;
                        eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_preset_item_saved_suc);
                    }
                    // The cart is refreshed whenever preset items are shown, even when the dialog
                    // was cancelled.
                    if (PosModel.InterfaceShowPreItem)
                    {
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    }
                    


                });
        }

        /// <summary>
        /// On OK the Xdd payment is marked as both shown and on. OldData is patched to match, so
        /// HasChanged does not report it.
        /// </summary>
        private void showXdd()
        {
            dialogService.ShowDialog(nameof(Setting_XddView),
                (dr) =>
                {
                    if (dr != null && dr?.Result == ButtonResult.OK)
                    {
                        PosModel.IsCheckXdd = true;
                        PosModel.IsShowXdd = true;
                        OldData.is_xdd_pay_open = "1";
                        eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_money_setting_saved_suc);
                    }
                });
        }

        /// <summary>
        /// The preset tips are shown when the POS code differs from the one stored in config. They
        /// are also shown when no code was stored and no preset items exist. For example, a stored
        /// "A01" and a new "A02" show the tips.
        /// </summary>
        private void ShowPreItemTips()
        {
            var oldpos = ConfigHelper.ReadValue("PosId");
            if ((string.IsNullOrEmpty(oldpos) && !PosModel.HasPreItem) || oldpos !=PosModel.Txt)
            {
                PosModel.ShowPreTips = true;
            }
        }

        /// <summary>
        /// Uploads preset items for the current user token and reports the server result. A missing
        /// response or message gives an empty message.
        /// </summary>
        private void UploadPreItem()
        {
            var response = dataService.UploadPreItem(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_upload_suc);
            }
            else
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(response?.Message??"");
            }
        }

        private void ItemMergeShowTipMethod()
        {
            PosModel.ShowTip_ItemMerge = true;
        }

        /// <summary>
        /// Maps the command parameter to the tip flag it opens. Any other string, including null,
        /// opens the animation tip.
        /// </summary>
        private void AnimationShowTipMethod(string str)
        {
            switch (str)
            {
                case "Pre":
                    PosModel.ShowTip_Pre = true;
                    break;
                case "Xdd":
                    PosModel.ShowTip_Xdd = true;
                    break;
                case "Kg":
                    PosModel.ShowTip_KgDisplay = true;
                    break;
                case "Operate":
                    PosModel.ShowTip_OperateDisplay = true;
                    break;
                case "InputSeach":
                    PosModel.ShowTip_InputSeach = true;
                    break;
                case "Manual":
                    PosModel.ShowTip_ManualConfirm = true;
                    break;
                case "TwoM":
                    PosModel.ShowTip_TwoManualConfirm = true;
                    break;
                case "Username":
                    PosModel.ShowTip_UsernameDisplay = true;
                    break;
                default:
                    PosModel.ShowTip_Animation = true;
                    break;
            }
        }

        /// <summary>
        /// Two-step POS code change: a confirmation dialog, then ModifyPosView inside BaseDialog,
        /// seeded with the current code as merchant. Only when both return Yes does SetReStart run,
        /// without a language change.
        /// </summary>
        private void updatePos()
        {
            var msgtitle = Lang.tip_modify_pos_code;
            var mapspcmsg = Lang.tip_clear;
            var msg = Lang.tip_modify_pos_code_warning_text;
            dialogService.ShowDialog("PosSaveView",
                new DialogParameters($"text={Lang.label_change_the_POS_machine_code}&ismark=1&frontmsg={msgtitle}&spcmsg={mapspcmsg}&aftermsg={msg}&alignment=center&savetext={Lang.bt_ok}&canceltext={Lang.bt_cancel}&saveKey=Esc&cancelKey=Enter&reversal=1"),
                (dr) =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            var pos = PosModel.Txt;
                            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(ModifyPosView)}&merchant={pos}"), (drs) =>
                              {
                                  if (drs.Result == ButtonResult.Yes)
                                  {
                                      SetReStart();
                                  }
                              });
                        }
                    });
        }


        /// <summary>
        /// Plays a test broadcast of "0.01" with the TurnOn and BroadCast flags. If voice is not
        /// launched, it shows a tip instead.
        /// </summary>
        private void TestVoiceMethod()
        {
            if (!voiceService.IsLaunch() )
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={ Lang.tip_mobile_voice_test}&message={Lang.tip_voice_not_turned_on}&text={Lang.bt_cancel}"), dr => { });
                return;
            }
            voiceService?.Speaking("0.01", VoiceEnum.TurnOn|VoiceEnum.BroadCast);


        }

        /// <summary>
        /// Runs when the voice switch is toggled. If the voice resources are missing, it shows a
        /// tip and unticks the switch; otherwise it starts or stops voice to match the new
        /// IsLaunchVoice value.
        /// </summary>
        private void LaunchVoiceMethod()
        {
            if (voiceService == null) return;


            if (!voiceService.Check())
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={ Lang.tip_mobile_voice_init}&message={Lang.tip_voice_resource_not_exist}&text={Lang.bt_cancel}"), dr => { });
                PosModel.IsLaunchVoice = false;
                return;
            }

            voiceService.Launch(PosModel.IsLaunchVoice);


        }

        /// <summary>
        /// The mode key is resolved before the dialog opens, so the callback applies the mode that
        /// was selected when the menu opened. On Yes the mode is applied and recorded in OldData,
        /// the cart is refreshed, a success message is shown and focus returns to the view.
        /// </summary>
        private void QuickMenuSetting()
        {
            var operatemode = PosModel.OperateModeList.FirstOrDefault(x => x.Value == PosModel.OperateModeName)?.Key;
            dialogService.ShowDialog(nameof(QuickMenuView), new DialogParameters($"operatemode={operatemode}"),
                dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        SetOprateMode(operatemode);
                        OldData.operation_mode = operatemode;
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        var dialogParameters = new DialogParameters($"icontype={IconTypes.success}&message={Lang.tip_save_suc}！");
                        dialogService.Show("InfoDialog", dialogParameters, null);
                        currentView?.Focus();
                    }
                });


        }


        /// <summary>
        /// Maps the font size code to a cash font size and to which scope row is visible. "0" gives
        /// 28 with two lines, "1" gives 32 with neither, and "2" gives 36 with one line. Any other
        /// value looks like "0" but keeps its raw code in CurrentCashFontSize.
        /// </summary>
        private void FontSizeChangeMethod(string obj)
        {
            CurrentCashFontSize =obj;
            switch(obj){
                case "0": PosModel.Cash_FontSize = 28.0;PosModel.OneLineScopeShow=false;PosModel.TwoLineScopeShow = true;break;
                case "1": PosModel.Cash_FontSize = 32.0; PosModel.OneLineScopeShow = false; PosModel.TwoLineScopeShow = false; break;
                case "2": PosModel.Cash_FontSize = 36.0; PosModel.OneLineScopeShow = true;PosModel.TwoLineScopeShow = false; break;
                default: PosModel.Cash_FontSize = 28.0; PosModel.OneLineScopeShow = false; PosModel.TwoLineScopeShow = true; break;
            }
            
        }
    }
}
