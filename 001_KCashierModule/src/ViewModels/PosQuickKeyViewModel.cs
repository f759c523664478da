/*
 * Backs a screen for editing hotkey templates. It loads the template list and the chosen
 * template's function groups from IDataService, then shows four observable groups. The user picks
 * a function and presses a key, and the key is checked against the allowed codes and other
 * bindings before it is written. Apply asks the service to activate the checked template and
 * pushes it to QuickKeyManager. Save hands the serialized template to a dialog. Change tracking
 * compares the JSON from GetSaveSettingData with the OldData baseline taken after a load or apply.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace K.CashierModule.ViewModels
{

    /// <summary>
    /// CurSelectTemp and CurSelectHotkey must both be set before UpdateQuickKey does anything.
    /// LoadData or SelectTemp sets the template, and SelectHotkey sets the function.
    /// </summary>
    public class PosQuickKeyViewModel : BaseViewModel, INavigationAware
    {
        #region 变量
        /// <summary>
        /// 菜单类型
        /// </summary>
        private string ItemOperateStr = "ItemOperate";
        private string OrderOperateStr = "OrderOperate";
        private string OtherOperateStr = "OtherOperate";
        private string PayOperateStr = "PayOperate";
        private string HotKeyItemOpertateStr = "HotKeyItemOperate";

        /// <summary>
        /// Holds the same item objects as the four DataModel collections, so IsCheck and Hotkey
        /// edits made through the view show up here too. UpdateHotkey relies on that to find the
        /// checked entry.
        /// </summary>
        private List<HotKeyInfoModel> allHotKeyList = new List<HotKeyInfoModel>();   // 全部快捷键
        /// <summary>
        /// Same as allHotKeyList but without the HotKeyItemOperate group. A hotkey already held
        /// here always blocks reuse, while item slots only block when they have a bound Code.
        /// </summary>
        private List<HotKeyInfoModel> allFunHotKeyList = new List<HotKeyInfoModel>();   // 全部功能快捷键
        /// <summary>
        /// The full template list, of which only the first FirstTempPageCount entries are shown. It
        /// is reset on every GetHotkeyTempList call, so references taken before a reload point at
        /// discarded objects.
        /// </summary>
        private List<HotKeyInfoModel> AllTempList;// 所有模板
        /// <summary>
        /// Set from the last GetHotkey response. Its Functions are both the source of the displayed
        /// groups and the target that GetSaveSettingData writes back into.
        /// </summary>
        private HotKeyFuncsModel CurSelectTemp;// 当前选中模板
        private HotKeyInfoModel CurSelectHotkey;// 当前选中的快捷键
        /// <summary>
        /// Shared with QuickKeyManager. Keys are integer key codes compared with (int)Key, and
        /// values are the display text stored in Hotkey.
        /// </summary>
        private Dictionary<int, string> AllowKeyCodeDic;// 支持输入的keycode键
        /// <summary>
        /// Used only to name a rejected key in the warning from UpdateQuickKey. Several codes map
        /// to the same label.
        /// </summary>
        private Dictionary<int, string> convertKeyCodeToStrDic;// 关键字code转文字

        private IRegionManager regionManager;
        private IDialogService dialogService;
        private readonly IDataService dataService;
        /// <summary>
        /// Null when no template is loaded, so HasChanged sees null against null as unchanged.
        /// </summary>
        private string OldData;
        #endregion
        public PosQuickKeyModel DataModel { get; set; }
        #region 命令
        /// <summary>
        /// 模版点击事件
        /// </summary>
        public DelegateCommand<object> SelectTempCommand { get; set; }

        /// <summary>
        /// 重置事件
        /// </summary>
        public DelegateCommand ResetCommand { get; set; }

        /// <summary>
        /// 更多模铂按钮
        /// </summary>
        public DelegateCommand MoreTempCommand { get; set; }

        /// <summary>
        /// 功能快捷键点击事件
        /// </summary>
        public DelegateCommand<object> SelectHotkeyCommand { get; set; }

        /// <summary>
        /// 应用点击事件
        /// </summary>
        public DelegateCommand ApplyCommand { get; set; }

        /// <summary>
        /// 保存按钮
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        #endregion

        #region 构造
        /// <summary>
        /// eventAggregator comes from the base class. The two lookup tables are filled here, so key
        /// handling needs no further setup.
        /// </summary>
        public PosQuickKeyViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new PosQuickKeyModel();
            regionManager = containerExtension.Resolve<IRegionManager>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            SelectTempCommand = new DelegateCommand<object>(SelectTemp);
            ResetCommand = new DelegateCommand(Reset);
            MoreTempCommand = new DelegateCommand(MoreTemp);
            SelectHotkeyCommand = new DelegateCommand<object>(SelectHotkey);
            ApplyCommand = new DelegateCommand(Apply);
            SaveCommand = new DelegateCommand(Save);
            InitAllowKeyList();
            InitConvertKeyCode();
        }

        /// <summary>
        /// 初始化可输入按键代码
        /// </summary>
        private void InitAllowKeyList()
        {
            // Takes the manager's dictionary reference directly, so lookups see whatever
            // QuickKeyManager holds.
            AllowKeyCodeDic = QuickKeyManager.Instance.AllKeyCodeDic;
        }

        /// <summary>
        /// 初始化按键代码转文字
        /// </summary>
        private void InitConvertKeyCode()
        {
            convertKeyCodeToStrDic = new Dictionary<int, string>();
            convertKeyCodeToStrDic.Add(155, "Caps Lock");
            convertKeyCodeToStrDic.Add(116, "Shift");
            convertKeyCodeToStrDic.Add(117, "Shift");
            convertKeyCodeToStrDic.Add(118, "Ctrl");
            convertKeyCodeToStrDic.Add(119, "Ctrl");
            convertKeyCodeToStrDic.Add(120, "Alt");
            convertKeyCodeToStrDic.Add(121, "Alt");
            convertKeyCodeToStrDic.Add(3, "Tab");
        }


        /// <summary>
        /// 获取当前模板快捷键列表
        /// </summary>
        private void UpdateHotkeyList(Response<HotKeyFuncsModel> result)
        {
            List<HotKeyInfoModel> items = new List<HotKeyInfoModel>();
            List<HotKeyInfoModel> orders = new List<HotKeyInfoModel>();
            List<HotKeyInfoModel> others = new List<HotKeyInfoModel>();
            List<HotKeyInfoModel> hotKeyItems = new List<HotKeyInfoModel>();
            // The shared lists are emptied first so a failed load leaves them empty instead of
            // stale.
            allHotKeyList.Clear();
            allFunHotKeyList.Clear();
            if (result != null && result.Code == CodeType.Success)
            {
                items = GetHotkeyInfoByType(result.Data?.Functions, ItemOperateStr);
                orders = GetHotkeyInfoByType(result.Data?.Functions, OrderOperateStr);
                others = GetHotkeyInfoByType(result.Data?.Functions, OtherOperateStr);
                hotKeyItems = GetHotkeyInfoByType(result.Data?.Functions, HotKeyItemOpertateStr);
                allHotKeyList.AddRange(items);
                allHotKeyList.AddRange(orders);
                allHotKeyList.AddRange(others);
                allHotKeyList.AddRange(hotKeyItems);
                allFunHotKeyList.AddRange(items);
                allFunHotKeyList.AddRange(orders);
                allFunHotKeyList.AddRange(others);
            }
            else
            {
                SetMsg(result?.Message);
            }
            // New collections are created on every call, so check marks on earlier objects are
            // dropped. On failure all four groups become empty.
            DataModel.ItemOperate = new ObservableCollection<HotKeyInfoModel>(items);
            DataModel.OrderOperate = new ObservableCollection<HotKeyInfoModel>(orders);
            DataModel.OtherOperate = new ObservableCollection<HotKeyInfoModel>(others);
            DataModel.HotKeyOperate = new ObservableCollection<HotKeyInfoModel>(hotKeyItems);
        }

        /// <summary>
        /// An empty tempNo sends a request without a template number. Apply relies on this to
        /// reload after activation. Returns "" on success and otherwise the server message, which
        /// may be null; callers treat empty as success.
        /// </summary>
        private string GetCurrentHotkey(string tempNo = "")
        {
            var request = new HotKeyRequestModel()
            {
                token = GlobalClass.User.Token,
                no = tempNo
            };
            var result = dataService.GetHotkey(request);
            UpdateHotkeyList(result);
            // result.Data is taken without checking Code, so a failed load (or no reply) leaves
            // CurSelectTemp set to whatever Data holds, possibly null. Apply is re-enabled because
            // the lists now match the server copy.
            CurSelectTemp = result?.Data;
            // 清空当前选中
            CurSelectHotkey = null;
            // 应用按钮为可用状态
            SetApplyBtnProperty(true);
            // The result is judged by Code only; SetMsg ignores a null message from the caller
            // side.
            if (result != null && result.Code == CodeType.Success)
            {
                return "";
            }
            return result?.Message;
        }

        /// <summary>
        /// Returns true only on a Success code. LoadData stops there otherwise, leaving the current
        /// template untouched.
        /// </summary>
        private bool GetHotkeyTempList()
        {
            AllTempList = new List<HotKeyInfoModel>();
            Response<HotKeySetting> response = dataService.GetHotkeyList(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success)
            {
                // If Data is null the list becomes null, which the later null checks and the ??
                // fallback absorb.
                AllTempList = response.Data?.Data.Adapt<List<HotKeyInfoModel>>();
                if (AllTempList != null && AllTempList.Count > 0)
                {
                    AllTempList.FirstOrDefault().IsCheck = true;
                    AllTempList.LastOrDefault().IsShowLine = false;
                }
                // Example: with 8 templates and FirstTempPageCount 5, only 5 are shown and the
                // more button becomes visible.
                DataModel.ShowMoreTempBtn = AllTempList != null && AllTempList.Count > DataModel.FirstTempPageCount ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                SetMsg(response?.Message);
            }
            // A server message is shown even when the call succeeded.
            if (!string.IsNullOrEmpty(response?.Data?.server_msg))
            {
                SetMsg(response?.Data?.server_msg);
            }
            // The last visible entry loses its separator line even when more entries are hidden
            // behind the button.
            DataModel.HotKeyTempList = new ObservableCollection<HotKeyInfoModel>((AllTempList ?? new List<HotKeyInfoModel>()).Take(DataModel.FirstTempPageCount));
            var lastTemp = DataModel.HotKeyTempList.LastOrDefault();
            if (lastTemp != null)
            {
                lastTemp.IsShowLine = false;
            }
            return response?.Code == CodeType.Success;
        }

        /// <summary>
        /// isFirstLoad pushes the loaded template into QuickKeyManager and publishes
        /// PosQuickKeySave. Later reloads from MoreTemp and Save pass false, because they publish
        /// on their own or only refresh the list.
        /// </summary>
        public void LoadData(bool isFirstLoad = true)
        {
            if (!GetHotkeyTempList()) return;
            string rslt = GetCurrentHotkey();
            if (!string.IsNullOrEmpty(rslt))
            {
                SetMsg(rslt);
            }
            // CurSelectTemp is the template fetched with an empty number, not necessarily the
            // entry checked in the list.
            if (isFirstLoad && CurSelectTemp != null)
            {
                QuickKeyManager.Instance.UpdateQuickKey(CurSelectTemp);
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosQuickKeySave.ToString());
            }
            // The baseline is taken last, after CurSelectTemp has been replaced, so HasChanged
            // compares against what was just loaded.
            OldData = GetSaveSettingData();
        }

        /// <summary>
        /// Calling this rewrites CurSelectTemp.Functions from the current lists as a side effect of
        /// GetSaveSettingData.
        /// </summary>
        public bool HasChanged()
        {
            bool hasChanged = false;
            string newData = GetSaveSettingData();
            if (OldData != newData)
            {
                hasChanged = true;
            }
            return hasChanged;
        }


        /// <summary>
        /// 选中模板
        /// </summary>
        /// <param name="obj"></param>
        private void SelectTemp(object obj)
        {
            if (obj is HotKeyInfoModel model)
            {
                // 清空模板选中
                DataModel.HotKeyTempList.ForEach(o => o.IsCheck = false);
                // 清空当选中
                ClearCheck();
                // Separators are hidden on the item just before the checked one and shown on the
                // others. Example with three templates and index 1 checked: index 0 is first set
                // to true, then the check at index 1 sets it back to false, and index 2 stays true
                // until the last-item rule below sets it to false.
                model.IsCheck = true;
                for (int i = 0; i < DataModel.HotKeyTempList.Count; i++)
                {
                    if (DataModel.HotKeyTempList[i].IsCheck)
                    {
                        if (i - 1 >= 0)
                        {
                            DataModel.HotKeyTempList[i - 1].IsShowLine = false;
                        }
                    }
                    else
                    {
                        DataModel.HotKeyTempList[i].IsShowLine = true;
                    }
                }
                // Loading the template replaces all four groups, so the ClearCheck above acted on
                // collections that are now discarded.
                DataModel.HotKeyTempList.LastOrDefault().IsShowLine = false;
                GetCurrentHotkey(model.No);
            }
        }

        /// <summary>
        /// 重置按键
        /// </summary>
        private void Reset()
        {
            // Reloads the selected template from the server, dropping any unsaved key edits. A
            // null template sends a null number.
            string rslt = GetCurrentHotkey(CurSelectTemp?.No);
            if (string.IsNullOrEmpty(rslt))
            {
                SetMsg(Lang.tip_reset_template_suc, IconTypes.success);
            }
            else
            {
                SetMsg(rslt);
            }
        }

        /// <summary>
        /// The dialog returns either a chosen template number in "result" or a deletion flag.
        /// </summary>
        private void MoreTemp()
        {
            HotKeyInfoModel tmp = DataModel?.HotKeyTempList?.FirstOrDefault(p => p.IsCheck);
            dialogService.ShowDialog(nameof(Setting_MoreTemplateHotKeyView), new DialogParameters($"no={tmp?.No}"), dr =>
            {
                if (dr.Result == ButtonResult.OK)
                {
                    // The lookup is made before LoadData, so select belongs to the list that
                    // LoadData is about to replace.
                    HotKeyInfoModel select = AllTempList?.FirstOrDefault(o => o.No == dr.Parameters.GetValue<string>("result"));
                    if (select != null)
                    {
                        // Reloads the list and the template without republishing to
                        // QuickKeyManager.
                        LoadData(false);
                        // The entry with the same No is taken out of the fresh list and select is
                        // put at index 0. This makes a template from beyond the first page appear
                        // among the visible ones.
                        var itemToRemove = AllTempList.Where(x => x.No == select.No).FirstOrDefault();
                        if (itemToRemove != null)
                        {
                            AllTempList.Remove(itemToRemove);
                            AllTempList.Insert(0, select);
                        }
                        DataModel.HotKeyTempList = new ObservableCollection<HotKeyInfoModel>(AllTempList.Take(DataModel.FirstTempPageCount));
                        // SelectTemp checks the template and loads its hotkeys, which sets
                        // CurSelectTemp. Pre then uses that to mark the matching entry in
                        // AllTempList.
                        SelectTemp(select);
                        Pre();
                    }
                    else
                    {
                        // A deletion is followed by a full first load, so QuickKeyManager and
                        // listeners get the new current template.
                        if (dr.Parameters.GetValue<bool>("isDelSucces"))
                        {
                            LoadData(true);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Syncs the check and separator flags of the whole AllTempList with CurSelectTemp. It does
        /// nothing when no entry has that No.
        /// </summary>
        private void Pre()
        {
            var model = AllTempList.FirstOrDefault(o => o.No == CurSelectTemp?.No);
            if (model != null)
            {
                foreach (var item in AllTempList)
                {
                    item.IsCheck = false;
                    item.IsShowLine = true;
                }
                AllTempList.LastOrDefault().IsShowLine = false;
                model.IsCheck = true;
            }
        }

        /// <summary>
        /// 功能快捷键列表点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void SelectHotkey(object obj)
        {
            // Any entry can be selected for key input. Only unbound entries of the item group also
            // open the item picker.
            if (obj is HotKeyInfoModel hi)
            {
                // 清空选中状态
                ClearCheck();

                hi.IsCheck = true;
                CurSelectHotkey = hi;
                // The item picker is opened only when the slot's hotkey is not already used by
                // another entry with a different No. On a clash the selection is cancelled.
                if (string.IsNullOrEmpty(hi.Code) && DataModel.HotKeyOperate.Contains(hi))
                {
                    var haveModel = allHotKeyList.FirstOrDefault(o => o.No != hi.No && o.Hotkey == hi.Hotkey);
                    if (haveModel != null)
                    {
                        SetMsg($"{Lang.tip_current_shortcut}【{hi.Hotkey}】{Lang.tip_and}【{haveModel.Name}】{Lang.tip_set_shortcut_keys_conflict_reset}");
                        hi.IsCheck = false;
                    }
                    else
                    {
                        // The dialog is modeless, so the callback can run after other selections.
                        // It writes into the captured hi.
                        dialogService.Show(nameof(PresetItemDialog), new DialogParameters("scene=1"), (dr) =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                var name = dr.Parameters.GetValue<string>("value");
                                var itemkey = dr.Parameters.GetValue<string>("itemkey");
                                // An empty key is stored as null rather than "", and KeyHasChanged
                                // compares Code directly.
                                hi.Code = string.IsNullOrEmpty(itemkey) ? null : itemkey;
                                hi.Name = name;
                                // A new binding is an unsaved edit, so Apply is disabled until
                                // Save or a reload.
                                SetApplyBtnProperty(false);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// 应用快捷键
        /// </summary>
        private void Apply()
        {
            // The template sent is the one checked in the visible list, which can differ from
            // CurSelectTemp.
            string tip = Lang.tip_apply_suc;
            HotKeyRequestModel req = new HotKeyRequestModel()
            {
                token = GlobalClass.User.Token,
                no = DataModel.HotKeyTempList.FirstOrDefault(o => o.IsCheck)?.No
            };
            var result = dataService.ApplyHotkey(req);
            if (result != null && result.Code == CodeType.Success)
            {
                // Reloads with an empty number so CurSelectTemp holds the server's copy before it
                // is pushed to QuickKeyManager. The baseline is then reset to that copy.
                GetCurrentHotkey();
                QuickKeyManager.Instance.UpdateQuickKey(CurSelectTemp);
                SetMsg(tip, IconTypes.success);
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosQuickKeySave.ToString());
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                OldData = GetSaveSettingData();
            }
            else
            {
                SetMsg(result?.Message);
            }
        }

        /// <summary>
        /// 保存按钮
        /// </summary>
        private void Save()
        {
            // Nothing to save until a template has been loaded.
            if (CurSelectTemp == null)
            {
                return;
            }
            // Example: a Name of "12_Front" gives "12". A name without an underscore falls back to
            // the PosId configuration value.
            var no = CurSelectTemp.Name.Contains("_") ? CurSelectTemp.Name.Split('_')[0] : ConfigHelper.ReadValue("PosId");
            // Both values travel inside a parameter string that uses '&' between pairs, so literal
            // '&' is replaced with "~#".
            no = no.Replace("&", "~#");
            var settingJson = GetSaveSettingData();
            settingJson = settingJson.Replace("&", "~#");
            dialogService.ShowDialog(nameof(Setting_SaveTemplateHotKeyView), new DialogParameters($"oldno={no}&settingjson={settingJson}"), dr =>
            {
                if (dr.Result == ButtonResult.OK)
                {
                    var selecttype = dr.Parameters.GetValue<string>("selecttype");
                    var editname = dr.Parameters.GetValue<string>("editname");
                    CurSelectTemp.Name = editname;
                    // selecttype "1" picks the shared-to-server message, and any other value picks
                    // the local-save message.
                    var tip = $"[{editname}]{(selecttype == "1" ? Lang.tip_shared_server_suc : Lang.tip_save_local_suc)}";
                    QuickKeyManager.Instance.UpdateQuickKey(CurSelectTemp);
                    SetMsg(tip, IconTypes.success);
                    eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.PosQuickKeySave.ToString());
                    // Reloading without publishing again, then enabling Apply because the saved
                    // data is now the stored state.
                    LoadData(false);
                    SetApplyBtnProperty(true);
                }
            });

        }

        /// <summary>
        /// This method has a side effect: it writes the current UI lists back into
        /// CurSelectTemp.Functions before serializing. The result is used both for saving and as
        /// the baseline for HasChanged. With no template loaded it returns null; a loaded template
        /// needs its Functions to be non-null.
        /// </summary>
        private string GetSaveSettingData()
        {
            if (CurSelectTemp == null)
            {
                return null;
            }
            // Each group is matched by the same No strings that UpdateHotkeyList uses. A group
            // that is absent keeps its old Children.
            var oModel = CurSelectTemp.Functions.FirstOrDefault(o => o.No == ItemOperateStr);
            if (oModel != null)
            {
                oModel.Children = DataModel.ItemOperate.Adapt<List<HotKeyInfo>>();
            }
            var orderModel = CurSelectTemp.Functions.FirstOrDefault(o => o.No == OrderOperateStr);
            if (orderModel != null)
            {
                orderModel.Children = DataModel.OrderOperate.Adapt<List<HotKeyInfo>>();
            }
            var otherModel = CurSelectTemp.Functions.FirstOrDefault(o => o.No == OtherOperateStr);
            if (otherModel != null)
            {
                otherModel.Children = DataModel.OtherOperate.Adapt<List<HotKeyInfo>>();
            }
            var ghotModel = CurSelectTemp.Functions.FirstOrDefault(o => o.No == HotKeyItemOpertateStr);
            if (ghotModel != null)
            {
                ghotModel.Children = DataModel.HotKeyOperate.Adapt<List<HotKeyInfo>>();
            }
            return JsonConvert.SerializeObject(CurSelectTemp);
        }
        /// <summary>
        /// Compares CurSelectTemp's stored Children with the UI lists by No. It checks Hotkey for
        /// the three function groups and Code for the item group. Example: a stored ItemOperate
        /// child with Hotkey "F5" whose UI entry now shows "F6" returns true. Entries present only
        /// in the UI are not checked, and each of the four groups must exist in Functions.
        /// </summary>
        private bool KeyHasChanged()
        {
            // 功能是否有更改
            if (CurSelectTemp.Functions.FirstOrDefault(o => o.No == ItemOperateStr).Children.Any(o => DataModel.ItemOperate.FirstOrDefault(t => t.No == o.No && t.Hotkey != o.Hotkey) != null))
            {
                return true;
            }
            // 结算页面是否有修改
            if (CurSelectTemp.Functions.FirstOrDefault(o => o.No == OrderOperateStr).Children.Any(o => DataModel.OrderOperate.FirstOrDefault(t => t.No == o.No && t.Hotkey != o.Hotkey) != null))
            {
                return true;
            }
            // 其他功能是否有修改
            if (CurSelectTemp.Functions.FirstOrDefault(o => o.No == OtherOperateStr).Children.Any(o => DataModel.OtherOperate.FirstOrDefault(t => t.No == o.No && t.Hotkey != o.Hotkey) != null))
            {
                return true;
            }
            // 快捷商品是否有修改
            if (CurSelectTemp.Functions.FirstOrDefault(o => o.No == HotKeyItemOpertateStr).Children.Any(o => DataModel.HotKeyOperate.FirstOrDefault(t => t.No == o.No && t.Code != o.Code) != null))
            {
                // Item slots count as changed only when their bound Code differs. A different
                // hotkey there does not matter.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置应用按钮可用
        /// </summary>
        /// <param name="isEnable"></param>
        private void SetApplyBtnProperty(bool isEnable)
        {
            // Writes only on an actual change of state. Callers pass !changed, so Apply is enabled
            // only when the lists match the stored template.
            if (!isEnable)
            {
                if (DataModel.ApplyBtnEnabled)
                {
                    DataModel.ApplyBtnEnabled = false;
                }
            }
            else
            {
                if (!DataModel.ApplyBtnEnabled)
                {
                    DataModel.ApplyBtnEnabled = true;
                }
            }
        }

        /// <summary>
        /// Empty or null messages are dropped, so callers can pass result?.Message directly. The
        /// fail icon is the default.
        /// </summary>
        private void SetMsg(string msg, IconTypes type = IconTypes.fail)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                eventAggregator.GetEvent<SettingMsgExEvent>().Publish(new SettingTipsInfo()
                {
                    Msg = msg,
                    IconType = type
                });
            }
        }

        /// <summary>
        /// 根据类型获取快捷按键信息
        /// </summary>
        /// <param name="clsInfo"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private List<HotKeyInfoModel> GetHotkeyInfoByType(List<HotKeyClsInfo> clsInfo, string type)
        {
            // A missing Functions list or group gives an empty list, so callers never get null.
            List<HotKeyInfoModel> list = new List<HotKeyInfoModel>();
            if (clsInfo != null)
            {
                var model = clsInfo.FirstOrDefault(o => o.No == type);
                if (model != null)
                {
                    list = model.Children.Adapt<List<HotKeyInfoModel>>();
                }
            }
            return list;
        }

        /// <summary>
        /// 清空选中状态
        /// </summary>
        private void ClearCheck()
        {
            // These items are the same objects as in allHotKeyList, so after this call
            // UpdateHotkey's IsCheck search finds only the newly selected entry.
            DataModel.ItemOperate.ForEach(o => o.IsCheck = false);
            DataModel.OrderOperate.ForEach(o => o.IsCheck = false);
            DataModel.OtherOperate.ForEach(o => o.IsCheck = false);
            DataModel.HotKeyOperate.ForEach(o => o.IsCheck = false);
        }



        /// <summary>
        /// 修改按钮快捷键
        /// </summary>
        /// <param name="code"></param>
        private void UpdateHotkey(int code)
        {
            // The first checked entry of the combined list is the target, and without one nothing
            // changes.
            HotKeyInfoModel model = allHotKeyList.FirstOrDefault(o => o.IsCheck);
            if (model != null)
            {
                // Code 2 clears the binding: the item Code for item-group entries, and the Hotkey
                // for all others.
                if (code == 2)
                {
                    if (DataModel.HotKeyOperate.Contains(model))
                    {
                        model.Code = "";
                    }
                    else
                    {
                        // Non-clear codes on item-group entries are refused with a fixed message,
                        // because their hotkey is not edited here.
                        model.Hotkey = "";
                    }
                }
                else if (DataModel.HotKeyOperate.Contains(model))
                {
                    SetMsg("商品条码不允许输入");
                }
                else
                {
                    // Two conflict sources are checked. Any function entry using the key blocks
                    // it. An item entry using it blocks only when it has a bound Code, so empty
                    // item slots can be overwritten.
                    var hot = AllowKeyCodeDic[code];
                    var haveModel = allFunHotKeyList.FirstOrDefault(o => o.No != model.No && o.Hotkey == hot);
                    var haveHot = allHotKeyList.FirstOrDefault(o => o.No != model.No && o.Hotkey == hot);
                    if (haveModel != null || (haveHot != null && !string.IsNullOrEmpty(haveHot.Code)))
                    {
                        // When haveModel is set, haveHot is also set, because the function list is
                        // a subset of the combined list. The name shown is that of haveHot, which
                        // is the first match in the combined list.
                        var name = haveHot.Name;
                        if (string.IsNullOrEmpty(haveHot.Name))
                        {
                            name = Lang.label_hot_key_goods;
                        }
                        SetMsg($"【{model.Name}】{Lang.tip_set_the_shortcut_key}【{hot}】{Lang.tip_and}【{name}】{Lang.tip_set_shortcut_keys_conflict_reset}");
                    }
                    else
                    {
                        model.Hotkey = AllowKeyCodeDic[code];
                    }
                }
                // Runs after every attempt, including refused ones, so Apply reflects the current
                // lists.
                var changed = KeyHasChanged();
                SetApplyBtnProperty(!changed);
            }
        }

        /// <summary>
        /// 设置快捷键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool UpdateQuickKey(Key key)
        {
            // Returns true whenever the key was passed on to UpdateHotkey, even if that method
            // then refused it for a conflict.
            bool changed = false;
            if (CurSelectTemp == null || CurSelectHotkey == null)
            {
                return false;
            }
            int keyCode = (int)key;
            // F1 to F3 are refused even when they appear in the allowed table.
            if (AllowKeyCodeDic.ContainsKey(keyCode) && keyCode != (int)Key.F1 && keyCode != (int)Key.F2 && keyCode != (int)Key.F3)
            {
                changed = true;
                UpdateHotkey(keyCode);
            }
            else
            {
                // A key outside the table is named by convertKeyCodeToStrDic when it is listed
                // there, and otherwise by a generic label.
                var tip = Lang.label_shortcut_key;
                if (convertKeyCodeToStrDic.ContainsKey(keyCode))
                {
                    tip = convertKeyCodeToStrDic[keyCode];
                }
                SetMsg(string.Format(Lang.tip_unable_key_change, tip));
            }
            return changed;
        }

        /// <summary>
        /// The navigation hooks load nothing, so data only arrives through LoadData.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
        /// <summary>
        /// Always reports this instance as a navigation target.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion
    }
}
