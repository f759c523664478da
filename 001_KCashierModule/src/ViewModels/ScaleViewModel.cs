/*
 * Backs the cashier's scale settings page. It lists the device types reported by the weigh service
 * and lets the user pick one of two kinds of device. One is an all-in-one PC scale, chosen through
 * Devicetype. The other is a separate pricing scale with serial-port settings, chosen from
 * ScaleTypeList. Both choices are written through ConfigHelper to the same SacleType key, so
 * saving one replaces the other. LoadData must run first: it fills the lists, reads the stored
 * configuration and takes the Old* snapshot that the change checks compare against and that
 * ResistScaleModel restores. Weighing business options go to and from the server through
 * IDataService.SettingWeight, and the two device saves close the scale connection and publish
 * CommonEvent messages for other screens.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Weight;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Documents;
using Response = K.Model.Responses.Response;

namespace K.CashierModule.ViewModels;

public class ScaleViewModel : BaseViewModel
{
    public IWeighService weighService;
    public IAiService aiService;
    public IDialogService dialogService;
    IDataService dataService;
    /// <summary>
    /// Busy flag shared by Save and AllInOneSave. Each save sets it at the start and clears it at
    /// the end, so a call made while a save is running returns at once.
    /// </summary>
    bool _isSuccess;
    /// <summary>
    /// Set by the AI settings dialog callback just before it calls AllInOneSave; AllInOneSave reads
    /// it to skip its success message and then clears it.
    /// </summary>
    bool isAIJump;

    public ScaleModel ScaleModel { get; set; }
    public DelegateCommand<object> SelectCommand { get; set; }
    public DelegateCommand<object> SaveCommand { get; set; }
    public DelegateCommand SaveBusinessCommand { get; set; }


    public DelegateCommand ShowContinueWeightTipsCommand { get; set; }

    public DelegateCommand AllinoneSaveCommand { get; set; }

    public DelegateCommand AISettingCmd { get; set; }   
    public DelegateCommand AnimationShowTipCmd { get; set; }    

    /// <summary>
    /// Snapshot of the last loaded or saved values. OldOneType holds the all-in-one display name;
    /// OldPricingType and the port fields hold the pricing-scale selection. The HasChanged_* and
    /// PageChanged_Save checks compare the page against these fields, and ResistScaleModel copies
    /// them back.
    /// </summary>
    string OldOneType = string.Empty, OldPricingType = string.Empty,
        OldCom = string.Empty, OldPricingType_Regist = string.Empty, OldCom_Regist = string.Empty,
        OldBaudRate = string.Empty, OldDataBits = string.Empty,
        OldParity = string.Empty, OldStopBits = string.Empty;

    /// <summary>
    /// Services are resolved from the container and each command is bound to a private handler.
    /// ScaleModel starts empty, so nothing is listed until LoadData runs.
    /// </summary>
    public ScaleViewModel(IContainerExtension containerExtension) : base(containerExtension)
    {
        weighService = containerExtension.Resolve<IWeighService>();
        aiService = containerExtension.Resolve<IAiService>();
        dialogService = containerExtension.Resolve<IDialogService>();
        dataService = containerExtension.Resolve<IDataService>();

        ScaleModel = new ScaleModel();
        SelectCommand = new DelegateCommand<object>(Select);
        SaveCommand = new DelegateCommand<object>(Save);
        SaveBusinessCommand = new DelegateCommand(SaveBuisness);
        ShowContinueWeightTipsCommand = new DelegateCommand(ShowContinueWeightTips);
        AllinoneSaveCommand = new DelegateCommand(AllInOneSave);    
        AISettingCmd = new DelegateCommand(AISettingMethod);
        AnimationShowTipCmd = new DelegateCommand(AnimationShowTipMethod);  
    }

    /// <summary>
    /// Fills every list and reads the stored configuration into ScaleModel, then records the Old*
    /// snapshot. Calling it again rebuilds both type lists from scratch.
    /// </summary>
    public void LoadData()
    {
        var list = weighService.GetDeviceTypes();

        // IsPcScale splits the device types. PC types feed TypeList, the all-in-one choice, and
        // all other types feed ScaleTypeList, the serial pricing-scale choice.
        var listPcType = list.Where(x => x.IsPcScale()).ToList();
        var listPadType = list.Where(x => !x.IsPcScale()).ToList();

        ScaleModel.ComList = new ObservableCollection<string>(CommHelper.GetComList());
        ScaleModel.BaudRateList = new ObservableCollection<string>(new List<string>
        {
            "300","600","1200","2400","4800","9600","19200","38400","43000","56000","57600","115200"
        });
        ScaleModel.DataBitsList = new ObservableCollection<string>(new List<string>
        {
            "1","2","3","4","5","6","7","8"
        });
        ScaleModel.StopBitsList = new ObservableCollection<string>(new List<string>
        {
            "0","1","2","3"
        });
        ScaleModel.ParityList = new ObservableCollection<string>(new List<string>
        {
            "None","0","1","2","3","4"
        });

        // Port defaults shown until a stored pricing scale overrides them below, or until Select
        // finds default arguments for the chosen type.
        ScaleModel.BaudRate = "9600";
        ScaleModel.DataBits = "8";
        ScaleModel.Parity = "1";
        ScaleModel.StopBits = "0";

        ScaleModel.TypeList.Clear();
        // Each type list begins with a "none" entry whose ScaleType is empty. With nothing stored,
        // the else branch below calls Select("") and lands on this entry.
        ScaleModel.TypeList.Add(new ScaleInfo
        {
            ScaleName = Controls.Properties.Lang.label_none,
            ScaleType = "",
        });
        foreach (var item in listPcType)
        {
            ScaleModel.TypeList.Add(new ScaleInfo
            {
                ScaleName = item.ScaleName,
                ScaleType = item.ScaleNo,
            });
        }
        ScaleModel.ScaleTypeList.Clear();
        ScaleModel.ScaleTypeList.Add(new ScaleInfo
        {
            ScaleName = Controls.Properties.Lang.label_none,
            ScaleType = "",
        });
        foreach (var item in listPadType)
        {
            ScaleModel.ScaleTypeList.Add(new ScaleInfo
            {
                ScaleName = item.ScaleName,
                ScaleType = item.ScaleNo,
            });
        }
        // SacleType holds a ScaleNo. It is looked up in the PC list here and in the other list
        // below. When there is no PC match, Devicetype shows the "none" label.
        var configScaleType = ConfigHelper.ReadValue("SacleType");
        var scale = listPcType.FirstOrDefault(x => x.ScaleNo == configScaleType);
        if (scale != null)
        {
            ScaleModel.Devicetype = scale.ScaleName;
        }
        else
        {
            ScaleModel.Devicetype = Controls.Properties.Lang.label_none;
        }
        OldOneType = ScaleModel.Devicetype;


        // A stored pricing scale is marked checked, and its port settings are read back from the
        // config keys Save wrote. For example, a stored ScaleNo found only in listPadType checks
        // that row, while Devicetype stays "none".
        if (listPadType.FirstOrDefault(x => x.ScaleNo == configScaleType) != null)
        {
            var info = ScaleModel.ScaleTypeList.FirstOrDefault(x => x.ScaleType == configScaleType);
            if (info != null)
            {
                info.Check = true;
                ScaleModel.ScaleTypeTxt = info?.ScaleName;

                // The stored port name is upper-cased, so "com3" shows as "COM3".
                ScaleModel.Com = ConfigHelper.ReadValue("SacleCom").ToUpper();
                ScaleModel.BaudRate = ConfigHelper.ReadValue("SacleBaundRate");
                ScaleModel.DataBits = ConfigHelper.ReadValue("SacleDataBits");
                ScaleModel.Parity = ConfigHelper.ReadValue("SacleParity");
                ScaleModel.StopBits = ConfigHelper.ReadValue("SacleStopBits");
            }
            else
            {
                ScaleModel.ScaleTypeTxt = Controls.Properties.Lang.label_none;
            }

            OldPricingType = ScaleModel.ScaleTypeTxt;
            this.OldPricingType_Regist = ScaleModel.ScaleTypeTxt;
            OldCom = ScaleModel.Com;
            OldBaudRate = ScaleModel.BaudRate;
            OldDataBits = ScaleModel.DataBits;
            OldParity = ScaleModel.Parity;
            OldStopBits = ScaleModel.StopBits;
        }
        else
        {
            // Select with the "none" entry's empty ScaleType checks that entry. It keeps the port
            // defaults above unless GetDeviceDefArgs returns arguments for an empty type.
            Select(ScaleModel.ScaleTypeList.First().ScaleType);
            OldPricingType = ScaleModel.ScaleTypeTxt;
            // OldCom_Regist is filled only on this path, where no serial scale is configured;
            // OldPricingType_Regist is filled on both paths. ResistScaleModel and AllInOneSave
            // restore from them.
            this.OldPricingType_Regist = ScaleModel.ScaleTypeTxt;
            OldCom = ScaleModel.Com;
            this.OldCom_Regist = ScaleModel.Com;
            OldBaudRate = ScaleModel.BaudRate;
            OldDataBits = ScaleModel.DataBits;
            OldParity = ScaleModel.Parity;
            OldStopBits = ScaleModel.StopBits;
        }
        IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
    }
    /// <summary>
    /// Only when no scale type is stored, the continuous-weighing and round-up hints are made to
    /// follow their switches. With a stored type the hint flags are left as they are.
    /// </summary>
    public void ResistBussins()
    {
        if (string.IsNullOrEmpty(ConfigHelper.ReadValue("SacleType")))
        {
            if (ScaleModel.IsContinueWeight)
            {
                ScaleModel.ShowWeightMsg = true;
            }
            else
            {
                ScaleModel.ShowWeightMsg = false;
            }

            if (ScaleModel.IsRoundUp)
            {
                ScaleModel.ShowRoundUpTips = true;
            }
            else
            {
                ScaleModel.ShowRoundUpTips = false;
            }
        }
    }
    /// <summary>
    /// Puts the pricing-scale text, port fields and all-in-one name back to the snapshot.
    /// ScaleTypeTxt comes from OldPricingType_Regist rather than OldPricingType. Check flags in
    /// ScaleTypeList are not touched.
    /// </summary>
    public void ResistScaleModel()
    {
        ScaleModel.ScaleTypeTxt = OldPricingType_Regist;
        ScaleModel.Com = OldCom;
        ScaleModel.BaudRate = OldBaudRate;
        ScaleModel.DataBits = OldDataBits;
        ScaleModel.Parity = OldParity;
        ScaleModel.StopBits = OldStopBits;
        ScaleModel.Devicetype = OldOneType;
    }

    /// <summary>
    /// Reads the weighing options from the server into ScaleModel. When the response is missing or
    /// not a success, ScaleModel keeps its current values.
    /// </summary>
    public void GetWeighInfo()
    {
        var req = new SettingWeightModel();
        req.token = GlobalClass.User.Token;
        // Sent with operate "100" and no req_data; SaveBuisness writes with operate "200" and a
        // JSON body.
        req.operate = "100";
        var res = dataService.SettingWeight(req);
        if (res != null && res.Code == CodeType.Success)
        {
            // The server sends flags as strings. Only "1" turns the first two switches and
            // IsShijin on; any other value, or null, turns them off.
            this.ScaleModel.IsContinueWeight = res?.Data?.is_continuous_weighing == "1";
            this.ScaleModel.IsRoundUp = res?.Data?.is_round_up == "1";
            // This flag is set the other way round: it is true when the server sends "0".
            this.ScaleModel.ContinuousWeighingDisable = res?.Data?.continuous_weighing_disable == "0";
            this.ScaleModel.IsShijin = res?.Data?.is_kg_switch == "1";
            // An empty or missing frequency leaves the value already shown.
            if (!string.IsNullOrEmpty(res?.Data?.weigh_frequency))
            {
                this.ScaleModel.Frequency = res?.Data?.weigh_frequency;
            }
        }
    }

    /// <summary>
    /// Once the AI settings dialog closes, whatever its result, the weighing options are reloaded.
    /// If the AI service reports a scale type, the all-in-one choice is set from it and saved at
    /// once.
    /// </summary>
    private void AISettingMethod()
    {
        dialogService.ShowDialog(nameof(Setting_AIView), null, dr =>
        {
            isAIJump = true;
            GetWeighInfo();

            // Matching ignores case, comparing the lower-cased type with each TypeList ScaleType.
            // If nothing matches, Devicetype becomes null and AllInOneSave takes its last branch,
            // where no device is found.
            var data = aiService.GetScaleType()?.ToLower();
            if (!string.IsNullOrWhiteSpace(data))
            {
                ScaleModel.Devicetype = ScaleModel.TypeList.FirstOrDefault(p => p.ScaleType.ToLower() == data)?.ScaleName;
                AllInOneSave();
            }
        });
    }

    /// <summary>
    /// Only raises the tip flag; the view bound to ScaleModel decides how the tip is shown.
    /// </summary>
    private void AnimationShowTipMethod()
    {
        ScaleModel.ShowTip_IsShijin= true;
    }


    /// <summary>
    /// Raises the overload-alarm tip flag on ScaleModel; nothing here clears it.
    /// </summary>
    public void FuZaiAlarmShowTipMethod()
    {
        ScaleModel.ShowFuZaiAlarmTips = true;
    }
    /// <summary>
    /// obj is a ScaleType string from ScaleTypeList. Null or an unknown type changes nothing.
    /// </summary>
    private void Select(object obj)
    {
        if (obj == null)
        {
            return;
        }

        var config = ScaleModel.ScaleTypeList.FirstOrDefault(x => x.ScaleType == obj.ToString());
        if (config == null)
        {
            return;
        }
        // Works like a radio group: every entry is unchecked and then only the chosen one is
        // checked. Save later reads the checked entry.
        foreach (var i in ScaleModel.ScaleTypeList)
        {
            i.Check = false;
        }
        config.Check = true;
        // Port fields take the device's default arguments. When none exist, the check has still
        // moved but the port fields keep their old values.
        var pInfo = weighService.GetDeviceDefArgs(config.ScaleType);
        if (pInfo == null)
        {
            return;
        }
        ScaleModel.Com = pInfo.Com;
        ScaleModel.BaudRate = pInfo.BaudRate;
        ScaleModel.DataBits = pInfo.DataBits;
        ScaleModel.Parity = pInfo.Parity;
        ScaleModel.StopBits = pInfo.StopBits;
    }
    /// <summary>
    /// Writes the checked pricing scale and its port settings to config. Nothing is saved if no
    /// entry is checked.
    /// </summary>
    private void Save(object obj)
    {
        if (_isSuccess)
        {
            return;
        }
        var scale = ScaleModel.ScaleTypeList.FirstOrDefault(x => x.Check);
        if (scale != null)
        {
            _isSuccess = true;
            // Both device kinds share SacleType, so saving a pricing scale drops any all-in-one
            // choice. Devicetype and OldOneType both move to "none" to match.
            ScaleModel.Devicetype = Controls.Properties.Lang.label_none;
            ConfigHelper.WriteValue("SacleType", scale.ScaleType);

            ConfigHelper.WriteValue("SacleCom", ScaleModel.Com);
            ConfigHelper.WriteValue("SacleBaundRate", ScaleModel.BaudRate);
            ConfigHelper.WriteValue("SacleDataBits", ScaleModel.DataBits);
            ConfigHelper.WriteValue("SacleParity", ScaleModel.Parity);
            ConfigHelper.WriteValue("SacleStopBits", ScaleModel.StopBits);

            eventAggregator.GetEvent<SettingMessageEvent>().Publish(Controls.Properties.Lang.tip_save_suc);

            OldOneType = Controls.Properties.Lang.label_none;
            // The snapshot keeps the entry's display name, because the change checks compare it
            // against ScaleTypeTxt.
            var oldo =ScaleModel.ScaleTypeList.FirstOrDefault(x => x.ScaleType == scale.ScaleType);
            OldPricingType = oldo.ScaleName;
            OldCom = ScaleModel.Com;
            OldBaudRate = ScaleModel.BaudRate;
            OldDataBits = ScaleModel.DataBits;
            OldParity = ScaleModel.Parity;
            OldStopBits = ScaleModel.StopBits;

            // Closes the current scale connection; the sale screens open it again with the new settings.
            weighService.Close();
            // UpdateWeightSetting is published after Close, so listeners reload settings that are
            // already written to config.
            eventAggregator.GetEvent<CommonEvent>().Publish($"{EventsType.UpdateWeightSetting}");
            eventAggregator.GetEvent<CommonEvent>().Publish($"{EventsType.RefreshPrintListEvent}");
            _isSuccess = false;
        }
    }
    /// <summary>
    /// Returns true when any pricing-scale field differs from the snapshot. Before comparing, it
    /// normalises the values and writes the normalised Old* values back into the fields.
    /// </summary>
    public bool HasChanged_Save()
    {
        bool HasChanged = false;
        // Null, blank and the "none" label all count as the same value. For example, an OldCom of
        // null and a Com of "" both become "none", so no change is reported.
        if (string.IsNullOrWhiteSpace(OldPricingType) || (!string.IsNullOrWhiteSpace(OldPricingType) && OldPricingType == Controls.Properties.Lang.label_none))
        {
            OldPricingType = Controls.Properties.Lang.label_none;
        }
        string ScaleModelScaleTypeTxt;
        ScaleModelScaleTypeTxt = ScaleModel.ScaleTypeTxt;
        string ScaleModelCom = ScaleModel.Com;
        string ScaleModelBaudRate = ScaleModel.BaudRate;
        string ScaleModelDataBits = ScaleModel.DataBits;
        string ScaleModelParity = ScaleModel.Parity;
        string ScaleModelStopBits = ScaleModel.StopBits;
        if (string.IsNullOrWhiteSpace(ScaleModelScaleTypeTxt) || (!string.IsNullOrWhiteSpace(ScaleModelScaleTypeTxt) && ScaleModelScaleTypeTxt == Controls.Properties.Lang.label_none))
        {
            ScaleModelScaleTypeTxt = Controls.Properties.Lang.label_none;
        }
        if (string.IsNullOrWhiteSpace(OldCom) || (!string.IsNullOrWhiteSpace(OldCom) && OldCom == Controls.Properties.Lang.label_none))
        {
            OldCom = Controls.Properties.Lang.label_none;
        }
        if (string.IsNullOrWhiteSpace(ScaleModelCom) || (!string.IsNullOrWhiteSpace(ScaleModelCom) && ScaleModelCom == Controls.Properties.Lang.label_none))
        {
            ScaleModelCom = Controls.Properties.Lang.label_none;
        }
        // Blank port values become "", so null and whitespace compare equal to an empty string.
        if (string.IsNullOrWhiteSpace(ScaleModelBaudRate))
        {
            ScaleModelBaudRate = "";
        }
        if (string.IsNullOrWhiteSpace(OldBaudRate))
        {
            OldBaudRate = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelDataBits))
        {
            ScaleModelDataBits = "";
        }
        if (string.IsNullOrWhiteSpace(OldDataBits))
        {
            OldDataBits = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelParity))
        {
            ScaleModelParity = "";
        }
        if (string.IsNullOrWhiteSpace(OldParity))
        {
            OldParity = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelStopBits))
        {
            ScaleModelStopBits = "";
        }
        if (string.IsNullOrWhiteSpace(OldStopBits))
        {
            OldStopBits = "";
        }      
        // Any one of the six fields differing is enough for a true result.
        if (OldPricingType != ScaleModelScaleTypeTxt ||
            OldCom != ScaleModelCom ||
            OldBaudRate != ScaleModelBaudRate ||
            OldDataBits != ScaleModelDataBits ||
            OldParity != ScaleModelParity ||
            OldStopBits != ScaleModelStopBits)
        {
            HasChanged = true;
        }
        return HasChanged;
    }

    /// <summary>
    /// Same comparison as HasChanged_Save, with one extra rule for OldPricingType.
    /// </summary>
    public bool PageChanged_Save()
    {
        bool HasChanged = false;

        if (string.IsNullOrWhiteSpace(OldPricingType) || (!string.IsNullOrWhiteSpace(OldPricingType) && OldPricingType == Controls.Properties.Lang.label_none))
        {
            OldPricingType = Controls.Properties.Lang.label_none;
        }
        else if (ScaleModel.ScaleTypeList.Where(x=>x.ScaleName== OldPricingType).FirstOrDefault()== null)
        {
            OldPricingType = Controls.Properties.Lang.label_none;
        }
        string ScaleModelScaleTypeTxt;
        ScaleModelScaleTypeTxt = ScaleModel.ScaleTypeTxt;
        string ScaleModelCom = ScaleModel.Com;
        string ScaleModelBaudRate = ScaleModel.BaudRate;
        string ScaleModelDataBits = ScaleModel.DataBits;
        string ScaleModelParity = ScaleModel.Parity;
        string ScaleModelStopBits = ScaleModel.StopBits;
        if (string.IsNullOrWhiteSpace(ScaleModelScaleTypeTxt) || (!string.IsNullOrWhiteSpace(ScaleModelScaleTypeTxt) && ScaleModelScaleTypeTxt == Controls.Properties.Lang.label_none))
        {
            ScaleModelScaleTypeTxt = Controls.Properties.Lang.label_none;
        }
        if (string.IsNullOrWhiteSpace(OldCom) || (!string.IsNullOrWhiteSpace(OldCom) && OldCom == Controls.Properties.Lang.label_none))
        {
            OldCom = Controls.Properties.Lang.label_none;
        }
        if (string.IsNullOrWhiteSpace(ScaleModelCom) || (!string.IsNullOrWhiteSpace(ScaleModelCom) && ScaleModelCom == Controls.Properties.Lang.label_none))
        {
            ScaleModelCom = Controls.Properties.Lang.label_none;
        }
        if (string.IsNullOrWhiteSpace(ScaleModelBaudRate))
        {
            ScaleModelBaudRate = "";
        }
        if (string.IsNullOrWhiteSpace(OldBaudRate))
        {
            OldBaudRate = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelDataBits))
        {
            ScaleModelDataBits = "";
        }
        if (string.IsNullOrWhiteSpace(OldDataBits))
        {
            OldDataBits = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelParity))
        {
            ScaleModelParity = "";
        }
        if (string.IsNullOrWhiteSpace(OldParity))
        {
            OldParity = "";
        }
        if (string.IsNullOrWhiteSpace(ScaleModelStopBits))
        {
            ScaleModelStopBits = "";
        }
        if (string.IsNullOrWhiteSpace(OldStopBits))
        {
            OldStopBits = "";
        }

        if (OldPricingType != ScaleModelScaleTypeTxt ||
            OldCom != ScaleModelCom ||
            OldBaudRate != ScaleModelBaudRate ||
            OldDataBits != ScaleModelDataBits ||
            OldParity != ScaleModelParity ||
            OldStopBits != ScaleModelStopBits)
        {
            HasChanged = true;
        }
        return HasChanged;
    }
    /// <summary>
    /// Compares the business switches and frequency with the copy in GlobalClass.Setting that
    /// SaveBuisness updates. When Setting or Weigh is null, each switch compares against false and
    /// Frequency against null.
    /// </summary>
    public bool HasChanged_Buisness()
    {
        bool HasChanged = false;
        if (ScaleModel.IsContinueWeight != (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1") ||
            ScaleModel.IsRoundUp != (GlobalClass.Setting?.Weigh?.is_round_up == "1") ||
             ScaleModel.IsShijin != (GlobalClass.Setting?.Weigh?.is_kg_switch == "1") ||
             ScaleModel.Frequency != GlobalClass.Setting?.Weigh?.weigh_frequency)

        {
            HasChanged = true;
        }
        return HasChanged;
    }
    /// <summary>
    /// Compares only the all-in-one choice with OldOneType; null, blank and the "none" label are
    /// treated as equal.
    /// </summary>
    public bool HasChanged_Buisness_Pricing()
    {
        bool HasChanged = false;
        if (string.IsNullOrWhiteSpace(OldOneType) || (!string.IsNullOrWhiteSpace(OldOneType) && OldOneType == Controls.Properties.Lang.label_none))
        {
            OldOneType = Controls.Properties.Lang.label_none;
        }
        string ScaleModelescaleTypeTxt;
        ScaleModelescaleTypeTxt = ScaleModel.Devicetype;
        if (string.IsNullOrWhiteSpace(ScaleModelescaleTypeTxt) || (!string.IsNullOrWhiteSpace(ScaleModelescaleTypeTxt) && ScaleModelescaleTypeTxt == Controls.Properties.Lang.label_none))
        {
            ScaleModelescaleTypeTxt = Controls.Properties.Lang.label_none;
        }
        if (OldOneType != ScaleModelescaleTypeTxt)
        {
            HasChanged = true;
        }
        return HasChanged;
    }

    /// <summary>
    /// 一体机保存
    /// </summary>
    private void AllInOneSave()
    {
        // Returns at once if a device save is already running; the flag is cleared at the end.
        if (_isSuccess)
        {
            return;
        }

        _isSuccess = true;
        // Choosing "none" resets the printer to USB, clears the drawer port and empties every
        // scale key. That also removes any stored pricing scale, because both kinds share these
        // keys.
        if (!string.IsNullOrEmpty(ScaleModel.Devicetype) && ScaleModel.Devicetype == Controls.Properties.Lang.label_none)
        {
            ConfigHelper.WriteValue("PrintType", "Usb");
            // SetPrint is called after PrintType is written, so it reads the new type; a Print
            // that cannot be resolved is skipped.
            containerExtension.Resolve<Print>()?.SetPrint();

            ConfigHelper.WriteValue("BoxPort", "");
            OldOneType = Controls.Properties.Lang.label_none;
            OldPricingType = Controls.Properties.Lang.label_none;
            OldCom = ScaleModel.Com;
            OldBaudRate = ScaleModel.BaudRate;
            OldDataBits = ScaleModel.DataBits;
            OldParity = ScaleModel.Parity;
            OldStopBits = ScaleModel.StopBits;
            // The snapshot above copies the current port fields, while the config keys are emptied
            // here.
            ConfigHelper.WriteValue("SacleType", "");
            ConfigHelper.WriteValue("SacleCom", "");
            ConfigHelper.WriteValue("SacleBaundRate", "");
            ConfigHelper.WriteValue("SacleDataBits", "");
            ConfigHelper.WriteValue("SacleParity", "");
            ConfigHelper.WriteValue("SacleStopBits", "");
        }
        else if (ScaleModel.Devicetype == "辉宏一体机HR3X")
        {
            // This one model name gets a fixed printer, cash drawer and serial configuration, and
            // none of these values are taken from the weigh service.
            ConfigHelper.WriteValue("PrintType", "HUI");
            ConfigHelper.WriteValue("PrintName", "Huihong");
            containerExtension.Resolve<Print>()?.SetPrint();

            ConfigHelper.WriteValue("BoxPort", "HUI");
            ConfigHelper.WriteValue("BoxCommand", "27,112,0,10,200");
            ConfigHelper.WriteValue("SacleType", "Huihong_HR3X");
            ConfigHelper.WriteValue("SacleCom", "COM2");
            ConfigHelper.WriteValue("SacleBaundRate", "9600");
            ConfigHelper.WriteValue("SacleDataBits", "8");
            ConfigHelper.WriteValue("SacleParity", "1");
            ConfigHelper.WriteValue("SacleStopBits", "0");

            // As in the other branches, OldOneType holds the display name, which
            // HasChanged_Buisness_Pricing compares against Devicetype.
            OldOneType = ScaleModel.Devicetype;
            OldPricingType = Controls.Properties.Lang.label_none;
            OldCom = "COM2";
            OldBaudRate = "9600";
            OldDataBits = "8";
            OldParity = "1";
            OldStopBits = "0";
        }
        else
        {
            // The device is looked up by display name across all device types, not only PC ones.
            var scale = weighService.GetDeviceTypes().FirstOrDefault(x => x.ScaleName == ScaleModel.Devicetype);
            if (scale != null)
            {
                var pInfo = weighService.GetDeviceDefArgs(scale.ScaleNo);
                if (pInfo != null)
                {
                    ScaleModel.Com = pInfo.Com;
                    ScaleModel.BaudRate = pInfo.BaudRate;
                    ScaleModel.DataBits = pInfo.DataBits;
                    ScaleModel.Parity = pInfo.Parity;
                    ScaleModel.StopBits = pInfo.StopBits;
                }
                else
                {
                    // Fallback port settings used when the service has no default arguments for
                    // the device.
                    ScaleModel.Com = "Com1";
                    ScaleModel.BaudRate = "9600";
                    ScaleModel.DataBits = "8";
                    ScaleModel.Parity = "1";
                    ScaleModel.StopBits = "0";
                }
            }
            // PrintType is written only for devices that report print support; otherwise the
            // earlier printer setting stays in config.
            if (scale?.IsSupportPrint == true)
            {
                ConfigHelper.WriteValue("PrintType", "Whole");
                containerExtension.Resolve<Print>()?.SetPrint();
            }
            ConfigHelper.WriteValue("BoxPort", "");
            ConfigHelper.WriteValue("BoxCommand", "27,112,0,96,96");

            OldOneType = ScaleModel.Devicetype;
            // The pricing-scale snapshot returns to the value LoadData recorded.
            OldPricingType = OldPricingType_Regist;
            OldCom = ScaleModel.Com;
            OldBaudRate = ScaleModel.BaudRate;
            OldDataBits = ScaleModel.DataBits;
            OldParity = ScaleModel.Parity;
            OldStopBits = ScaleModel.StopBits;
            // If no device matched, scale is null and null is written for SacleType, while the
            // port fields keep their current values.
            ConfigHelper.WriteValue("SacleType", scale?.ScaleNo);
            ConfigHelper.WriteValue("SacleCom", ScaleModel.Com);
            ConfigHelper.WriteValue("SacleBaundRate", ScaleModel.BaudRate);
            ConfigHelper.WriteValue("SacleDataBits", ScaleModel.DataBits);
            ConfigHelper.WriteValue("SacleParity", ScaleModel.Parity);
            ConfigHelper.WriteValue("SacleStopBits", ScaleModel.StopBits);
        }
        // The success message is skipped when the save came from the AI dialog; isAIJump is then
        // cleared for the next save.
        if (!isAIJump)
        {
            eventAggregator.GetEvent<SettingMessageEvent>().Publish(Controls.Properties.Lang.tip_save_suc);
        }
        isAIJump = false;
        // As in Save, the connection is closed before UpdateWeightSetting and
        // RefreshPrintListEvent are published.
        weighService.Close();
        eventAggregator.GetEvent<CommonEvent>().Publish($"{EventsType.UpdateWeightSetting}");
        eventAggregator.GetEvent<CommonEvent>().Publish($"{EventsType.RefreshPrintListEvent}");
        _isSuccess = false;
    }


    /// <summary>
    /// Saves the weighing business options to the server. If no scale type is stored and continuous
    /// weighing or round-up is on, only the hints are shown and nothing is sent. A save tells open
    /// sale screens through WeightBusinessChanged.
    /// </summary>
    private void SaveBuisness()
    {
        // isContinue is set only when no scale type is stored and a switch that needs a scale is
        // on; the method then just shows the hint.
        bool isContinue = false;
        if (string.IsNullOrEmpty(ConfigHelper.ReadValue("SacleType")))
        {
            if (ScaleModel.IsContinueWeight)
            {
                ScaleModel.ShowWeightMsg = true;
                isContinue = true;
            }
            else
            {
                ScaleModel.ShowWeightMsg = false;
            }
            if (ScaleModel.IsRoundUp)
            {
                ScaleModel.ShowRoundUpTips = true;
                isContinue = true;
            }
            else
            {
                ScaleModel.ShowRoundUpTips = false;
            }
        }
        if (isContinue)
        {
            return;
        }
        else
        {
            ScaleModel.ShowWeightMsg = false;
            ScaleModel.ShowRoundUpTips = false;

            ScaleModel.ShowShijinTips = false;
            ScaleModel.ShowFuzaiTips = false;

            // Operate "200" carries the options as a JSON string in req_data, with every flag sent
            // as "1" or "0".
            var sendDatas = new SettingWeightModel();
            sendDatas.token = GlobalClass.User.Token;
            sendDatas.operate = "200";
            var sendDatas2 = new SettingWeightInfoModel();
            sendDatas2.is_continuous_weighing = ScaleModel.IsContinueWeight ? "1" : "0";
            sendDatas2.is_round_up = ScaleModel.IsRoundUp ? "1" : "0";
            sendDatas2.is_kg_switch = ScaleModel.IsShijin ? "1" : "0";
            sendDatas2.weigh_frequency = ScaleModel.Frequency;
            sendDatas.req_data = JsonConvert.SerializeObject(sendDatas2);
            var res = dataService.SettingWeight(sendDatas);
            if (res != null && res.Code == CodeType.Success)
            {
                // After a success, the global settings copy is created if missing and updated.
                // HasChanged_Buisness reads that copy, and round-up is also written to the order
                // settings.
                if (GlobalClass.Setting == null)
                    GlobalClass.Setting = new SettingModel();
                if (GlobalClass.Setting.Weigh == null)
                    GlobalClass.Setting.Weigh = new SettingWeightInfoModel();
                GlobalClass.Setting.Weigh.is_continuous_weighing = sendDatas2.is_continuous_weighing;
                GlobalClass.Setting.Weigh.is_round_up = sendDatas2.is_round_up;
                GlobalClass.Setting.order.is_open_round_up = sendDatas2.is_round_up;
                GlobalClass.Setting.Weigh.is_kg_switch = sendDatas2.is_kg_switch;
                GlobalClass.Setting.Weigh.weigh_frequency = sendDatas2.weigh_frequency;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Controls.Properties.Lang.tip_save_suc);
                eventAggregator.GetEvent<CommonEvent>().Publish($"{EventsType.WeightBusinessChanged}");
            }
            else
            {
                // On failure the server's message is shown; it is null when no response came back.
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(res?.Message);
            }

            // The kg-switch tip is shown only when neither an all-in-one nor a pricing scale is
            // selected and the kg switch is on; otherwise it is cleared.
            if (ScaleModel.Devicetype == Controls.Properties.Lang.label_none)
            {
                if (string.IsNullOrEmpty(ScaleModel.ScaleTypeTxt) || ScaleModel.ScaleTypeTxt == Controls.Properties.Lang.label_none)
                {
                    if (ScaleModel.IsShijin)
                    {
                        ScaleModel.ShowShijinTips = true;
                        return;
                    }
                }
            }
            ScaleModel.ShowShijinTips = false;
        }
    }

    /// <summary>
    /// Opens the save-reminder dialog. The callback sets isClose to false for Yes (go save) and to
    /// true for any other result, and the method returns whatever isClose holds when ShowDialog
    /// returns.
    /// </summary>
    public bool ShowTips(object obj = null)
    {
        bool isClose = false;
        dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Controls.Properties.Lang.label_save_reminder}&msg={ Controls.Properties.Lang.tip_save_reminder_warning}&savetext={ Controls.Properties.Lang.bt_go_save}&canceltext={ Controls.Properties.Lang.bt_do_not_save}&reversal=1"), dr =>
        {
            if (dr.Result == ButtonResult.Yes)
            {
                isClose = false;
            }
            else
            {
                isClose = true;
            } 
           
        });

        return isClose;
    }

    /// <summary>
    /// Shows the continuous-weighing warning with a single acknowledge button and no callback.
    /// </summary>
    private void ShowContinueWeightTips()
    {
        dialogService?.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={Controls.Properties.Lang.tip_continuous_weight_warning}&text={Controls.Properties.Lang.bt_understand}"), null);
    }
    private void GetBluetoothPrintList()
    { 
    
    }
}
