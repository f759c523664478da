/*
 * Drives the preset-goods settings dialog: it loads the stored preview settings, the first-level
 * tabs, the second-level tabs and the goods of the current tabs from IDataService, and mirrors
 * them into DataModel for binding. Loading runs in a fixed order. LoadMethod must run first
 * because later steps touch the view it stores. GetTabList sets the current tab, GetEndTabList
 * uses it, and GetGoodsList uses both. Every setting change, deletion, save and close goes through
 * SetPreSetting, which sends an operate code and value to the server. Depending on the reply, it
 * may show a follow-up dialog, reload the lists or close the dialog with RequestClose.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.SettingView;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// View model for the preset-goods dialog. The dialog service talks to it through IDialogAware,
    /// and its commands are bound from Setting_DefaultGoodsView.
    /// </summary>
    public class Setting_DefaultGoodsViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        IDialogService dialogService;
        /// <summary>
        /// View passed in by LoadCmd. GetSettingInfo, the selection handlers, EditMethod and
        /// CalculateWidth read or change its controls, so they need LoadMethod to have run first.
        /// </summary>
        Setting_DefaultGoodsView _currentView;
        /// <summary>
        /// Reset to empty in LoadMethod and returned as the "result" parameter each time the dialog
        /// closes through RequestClose.
        /// </summary>
        string HasPreItemChanged;
        /// <summary>
        /// Optional callback. GetGoodsList calls it with the caller's type string once a non-empty
        /// goods list has been added, but only when that string is not empty.
        /// </summary>
        public Action<string> RefreshSelect;
        /// <summary>
        /// Column count from the stored label_column setting, or the count last chosen by
        /// CalculateWidth.
        /// </summary>
        int _currentColumn = 0;
        /// <summary>
        /// Counter for goods requests. Each GetGoodsList call increments it, and a background
        /// result is applied only if its id is still the latest one.
        /// </summary>
        int _goodsRequestId = 0;
        #region Ui Binding
        public string Title => "预设商品设置";
        public event Action<IDialogResult> RequestClose;
        public Setting_DefaultGoodsModel DataModel { get; set; }
        /// <summary>
        /// Like every command property here, each get builds a new DelegateCommand wrapping the
        /// matching method.
        /// </summary>
        public DelegateCommand<Setting_DefaultGoodsView> LoadCmd => new(_view => LoadMethod(_view));
        public DelegateCommand<string> EditCmd => new(obj => EditMethod(obj));
        public DelegateCommand<string> ColumnCheckCmd => new(obj => ColumnCheckMethod(obj));
        public DelegateCommand<string> ScopeCheckCmd => new(obj => ScopeCheckMethod(obj));
        public DelegateCommand<string> SettingChangeCmd => new(obj => SettingChangeMethod(obj));
        public DelegateCommand<Setting_PreTabinfoModel> ListSelectCmd => new(_selectItem => ListSelectMethod(_selectItem));
        public DelegateCommand<Setting_PreTabinfoModel> EndListSelectCmd => new(_selectItem => EndListSelectMethod(_selectItem));
        public DelegateCommand ReturnCmd => new(() => CloseMethod());
        public DelegateCommand SaveCmd => new(() => SaveMethod());
        public DelegateCommand DeleteCmd => new(() => DeleteMethod());
        public DelegateCommand AddPreGoodsCmd => new(() => AddPreGoodsMethod());
        public DelegateCommand ShowTipCmd => new(() => ShowTipMethod());
        public DelegateCommand ShowImgTipCmd => new(() => ShowImgTipMethod());
        public DelegateCommand GoodsListSelectCmd => new(() => GoodsListSelectMethod());
        #endregion
        #region Comcommand
        /// <summary>
        /// Tab number that EditMethod switches to when edit mode opens on a tab whose can_edit is
        /// not "1".
        /// </summary>
        string _preTabNo = "pos_preset";
        public Setting_DefaultGoodsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new Setting_DefaultGoodsModel();
            DataModel.IsShowSmallFont = GlobalClass.IsNewUI;
        }
        /// <summary>
        /// Sizes the layout for the language and screen, clears the lists, then runs the four
        /// loaders in dependency order. GetSettingInfo needs _currentView, so the view must be
        /// stored before it runs.
        /// </summary>
        private void LoadMethod(Setting_DefaultGoodsView _view)
        {
            _currentView = _view;
            // English labels get fixed sizes for the tab, toggle and radio buttons.
            if (GlobalClass.Lang == Langs.en)
            {
                DataModel.AllTabSize = 18;
                DataModel.TogBtnSize = 21;
                DataModel.RadioBtnSize = 22;
            }
            // New UI: the column radio labels and the visible column choices depend on screen
            // size. Example: at 1366x768 the first branch labels them "5" and "6". At 1600x900 the
            // second branch labels the middle choice "4" and hides the seventh. At exactly 800
            // wide, both the fifth and seventh choices are hidden.
            if (GlobalClass.IsNewUI)
            {
                if (SystemParameters.PrimaryScreenWidth >= 1920 || (SystemParameters.PrimaryScreenWidth == 1366 && SystemParameters.PrimaryScreenHeight == 768) || (SystemParameters.PrimaryScreenWidth == 1280 && SystemParameters.PrimaryScreenHeight == 800))
                {
                    DataModel.RadioContent5 = "5";
                    DataModel.RadioContent7 = "6";
                }
                else if (SystemParameters.PrimaryScreenWidth < 1920 && SystemParameters.PrimaryScreenWidth > 800)
                {
                    DataModel.RadioContent5 = "4";
                    DataModel.Column7Vis = false;
                }
                else if (SystemParameters.PrimaryScreenWidth == 800)
                {
                    DataModel.Column7Vis = false;
                    DataModel.Column5Vis = false;
                }
                // Narrow screens up to 1024 wide also shrink the right region and several widths.
                // A 1024x768 screen takes the second branch above and also this one.
                if (SystemParameters.PrimaryScreenWidth <= 1024)
                {
                    DataModel.RightRegionWidth = 386;
                    DataModel.WeighMaxWidth = 250;
                    DataModel.RadiusWidth = 108.67;
                    DataModel.LeftTopText2Width = 180;
                    DataModel.LeftTopButtonWidth = 180;
                    if (GlobalClass.Lang == Langs.en)
                    {
                        DataModel.LeftTopText3Width = 330;
                    }
                }
            }
            else
            {
                // Old UI always labels the choices 5 and 7, and at 1024 or less it hides the
                // seventh and narrows the columns.
                DataModel.RadioContent5 = "5";
                DataModel.RadioContent7 = "7";
                if (SystemParameters.PrimaryScreenWidth <= 1024)
                {

                    DataModel.RightRegionWidth = 386;
                    DataModel.ColumnWidth = 163;
                    DataModel.Column7Vis = false;
                    DataModel.WeighMaxWidth = 250;
                    DataModel.RadiusWidth = 108.67;
                }
            }
            HasPreItemChanged = string.Empty;
            // Fresh collections, so nothing from a previous opening remains. Both current indexes
            // start at the first tab.
            DataModel.TabList = new ObservableCollection<Setting_PreTabinfoModel>();
            DataModel.EndTabList = new ObservableCollection<Setting_PreTabinfoModel>();
            DataModel.GoodsList = new ObservableCollection<Setting_PreGoodsModel>();
            DataModel.FirstCurrentIndex = 0;
            DataModel.EndCurrentIndex = 0;
            GetSettingInfo();
            GetTabList();
            GetEndTabList(DataModel.Current_Tab);
            // The second-level tab passed here is whichever entry GetEndTabList just marked
            // current, or null when there are none.
            GetGoodsList(DataModel.Current_Tab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no, "");
        }
        /// <summary>
        /// 获取预览设置信息
        /// </summary>
        private void GetSettingInfo()
        {
            // Synchronous server call. On success, each string flag is mapped onto a DataModel
            // checkbox or radio button, where "1" means checked. On failure, only a top tip is
            // shown and DataModel is left unchanged.
            var _result = dataService.GetPresetItemPreviewSetting(GlobalClass.User.Token);
            if (_result is not null && _result.Code == CodeType.Success)
            {
                DataModel.IsErpManagement = _result?.Data?.preset_item_erp_management == "1";
                // "4" and "5" both select the middle radio, and "6" and "7" both select the right
                // one, because their labels vary with screen size. Any other value leaves every
                // column radio untouched.
                switch (_result.Data?.label_column)
                {
                    case "3":
                        DataModel.RadioCheck_3 = true;
                        DataModel.OneLineShow = false;
                        if (DataModel.Column7Vis)
                        {
                            DataModel.TwoLineShow = true;
                        };
                        break;
                    case "4":
                    case "5":
                        DataModel.RadioCheck_5 = true;
                        DataModel.OneLineShow = false;
                        DataModel.TwoLineShow = false;
                        break;
                    case "6":
                    case "7":
                        DataModel.RadioCheck_7 = true;
                        DataModel.OneLineShow = true;
                        DataModel.TwoLineShow = false;
                        break;
                }
                // Scope "0", "1" and "2" each pick one radio and one pair of indicator lines.
                // Other values change nothing.
                switch (_result.Data?.preset_item_scope)
                {
                    case "0":
                        DataModel.RadioRadius_Store = true;
                        DataModel.OneLineScopeShow = false;
                        DataModel.TwoLineScopeShow = false;
                        break;
                    case "1":
                        DataModel.RadioRadius_POS = true;
                        DataModel.OneLineScopeShow = false;
                        DataModel.TwoLineScopeShow = true;
                        break;
                    case "2":
                        DataModel.RadioRadius_Merchant = true;
                        DataModel.OneLineScopeShow = true;
                        DataModel.TwoLineScopeShow = false;
                        break;
                }
                // Stores the numeric column count. A non-numeric value keeps the previous
                // _currentColumn.
                if (int.TryParse(_result?.Data?.label_column, out var _num))
                    _currentColumn = _num;

                // The *_disable fields are inverted: "0" means the control is enabled, and any
                // other value, including a missing one, disables it.
                DataModel.RadioRadiusIsEnabled = _result.Data?.preset_item_scope_disable == "0";
                DataModel.WeighIsEnabled = _result.Data?.is_fresh_preset_disable == "0";

                // The image option is shown only when the server sent the field at all. Whether it
                // is checked then depends on the value being "1".
                DataModel.ShowPreImg = !string.IsNullOrWhiteSpace(_result?.Data?.is_show_item_image);
                DataModel.PreImgChecked = _result.Data?.is_show_item_image == "1";
                DataModel.PreSmallFontChecked = _result.Data?.is_show_small_font == "1";
                DataModel.WeighIsChecked = _result.Data?.is_fresh_preset == "1";
                DataModel.InputSearchIsChecked = _result.Data?.is_input_search == "1";
                DataModel.SaleIsChecked = _result.Data?.is_sale_preset == "1";
                DataModel.ClassifyChecked = _result.Data?.is_preset_item_secondary == "1";
                DataModel.PresetItemKeyboardIsChecked = _result.Data?.is_preset_item_keyboard == "1";
                // Second-level classification on gives the second tab row a height of 64 and
                // switches the goods list to the style that leaves room for it. Off collapses the
                // row to 0.
                if (DataModel.ClassifyChecked)
                {
                    _currentView.twoSortRow.Height = new GridLength(64);
                    _currentView.goodsList.Style = (Style)_currentView.Resources["GoodsListBoxStyle_ShowTwoSort"];
                }
                else
                {
                    _currentView.twoSortRow.Height = new GridLength(0);
                    _currentView.goodsList.Style = (Style)_currentView.Resources["GoodsListBoxStyle"];
                }
            }
            else
            {
                SetTopTips(_result?.Message);
            }
        }
        /// <summary>
        /// 获取商品列表
        /// </summary>
        /// <param name="isedit">商品列表长按编辑按钮是否操作商品编辑框</param>
        private void GetGoodsList(string tabno, bool isedit = false, string tab_end = "", string type = "")
        {
            // A blank first-level tab loads nothing and leaves the current list and loading state
            // as they are.
            if (string.IsNullOrWhiteSpace(tabno))
                return;
            DataModel.ShowLoading = true;
            // Clearing happens on the UI thread before the background fetch. Results are added
            // later through BeginInvoke, and only the results of the latest call are kept.
            DataModel.GoodsList?.Clear();
            // Example: call A takes id 1 and call B takes id 2. If A's reply arrives after B
            // started, 1 != 2 and A's items are dropped, so a fast tab switch never shows goods of
            // the previous tab.
            var _requestId = ++_goodsRequestId;
            // The fetch runs off the UI thread. All changes to DataModel happen inside the
            // dispatched callback.
            TaskExHelper.Run(() =>
            {
                var _result = dataService.GetPresetItemPreviewItemList(GlobalClass.User.Token, tabno, tab_end);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (_requestId != _goodsRequestId)
                        return;
                    DataModel.ShowLoading = false;
                    if (_result is not null && _result.Code == CodeType.Success)
                    {
                        // More than 200 goods raises the scroll viewer minimum height to 100.
                        // Otherwise it is 30.
                        if (_result?.Data?.List?.Count > 200)
                        {
                            DataModel.ScrollViewerMinHeight = 100;
                        }
                        else
                        {
                            DataModel.ScrollViewerMinHeight = 30;
                        }

                        // Each server item becomes a Setting_PreGoodsModel whose IsEdit comes from
                        // the caller, so lists loaded during edit mode arrive already editable.
                        if (_result.Data?.List?.Count > 0)
                        {
                            foreach (var item in _result.Data.List)
                            {
                                DataModel.GoodsList.Add(new Setting_PreGoodsModel()
                                {
                                    Name = item.Name,
                                    Code = item.Code,
                                    Short_Code = item.Short_Code,
                                    Sale_Price = item.Sale_Price,
                                    Unit = item.Unit,
                                    IsEdit = isedit
                                });
                            }
                            // RefreshSelect and the font recalculation run only when at least one
                            // item was added.
                            if (type != "" && RefreshSelect != null)
                            {
                                RefreshSelect(type);
                            }
                            ReCalcFontSize();
                        }
                    }
                    else
                    {
                        SetTopTips(_result?.Message);
                    }
                }));
            });
        }
        /// <summary>
        /// New UI only. When small font is on, names wider than 312 at size 26 drop to size 20 so
        /// they fit on two lines. Without small font, every name stays at 26.
        /// </summary>
        private void ReCalcFontSize()
        {
            if (GlobalClass.IsNewUI)
            {
                foreach (var _item in DataModel.GoodsList)
                {
                    var _isTwoLine = false;
                    if (DataModel.PreSmallFontChecked)
                    {
                        _isTwoLine = TextBoxHelper.GetTextDisplayWidth(_item.Name, 26) > 312;
                    }
                    _item.NameFont = _isTwoLine ? 20 : 26;
                }
            }
        }
        /// <summary>
        /// 切换当前预设分类
        /// </summary>
        /// <param name="_selectItem"></param>
        public void ListSelectMethod(Setting_PreTabinfoModel _selectItem)
        {
            // Preview mode marks the tapped tab as the only current one, resets the second-level
            // index and reloads both dependent lists. In edit mode, or for a null item, the tap
            // only updates the delete counts.
            if (!DataModel.IsEditMode && _selectItem != null)
            {
                //预览模式
                DataModel.TabList.ForEach(p => p.IsCurrent = false);
                _selectItem.IsCurrent = true;
                DataModel.FirstCurrentIndex = DataModel.TabList.IndexOf(_selectItem);
                DataModel.EndCurrentIndex = 0;
                GetEndTabList(_selectItem?.tab_no);
                GetGoodsList(_selectItem?.tab_no, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no, "");
                // If the tap came from the expanded tab panel, the item is scrolled into view in
                // the strip and the panel is collapsed.
                if (DataModel.ExpandTabIsChecked)
                {
                    _currentView.tabList.ScrollIntoView(_selectItem);
                    DataModel.ExpandTabIsChecked = false;
                }
            }
            else
            {
                //编辑模式
                UpDeleteTextShow();
            }
        }

        /// <summary>
        /// Same switch as ListSelectMethod, but it skips the edit-mode check, loads goods as
        /// editable, and passes type on so RefreshSelect fires after loading.
        /// </summary>
        public void ListSelect(Setting_PreTabinfoModel _selectItem, string type)
        {
            if (_selectItem != null)
            {
                //预览模式
                DataModel.TabList.ForEach(p => p.IsCurrent = false);
                _selectItem.IsCurrent = true;
                DataModel.FirstCurrentIndex = DataModel.TabList.IndexOf(_selectItem);
                DataModel.EndCurrentIndex = 0;
                GetEndTabList(_selectItem?.tab_no);
                GetGoodsList(_selectItem?.tab_no, true, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no, type);
                if (DataModel.ExpandTabIsChecked)
                {
                    _currentView.tabList.ScrollIntoView(_selectItem);
                    DataModel.ExpandTabIsChecked = false;
                }
            }
        }
        /// <summary>
        /// 切换二级分类
        /// </summary>
        /// <param name="_selectItem"></param>
        private void EndListSelectMethod(Setting_PreTabinfoModel _selectItem)
        {
            // Only in preview mode. The first-level tab is whichever is current, and no type is
            // passed, so RefreshSelect is not called.
            if (!DataModel.IsEditMode && _selectItem != null)
            {
                DataModel.EndTabList.ForEach(p => p.IsCurrent = false);
                _selectItem.IsCurrent = true;
                DataModel.EndCurrentIndex = DataModel.EndTabList.IndexOf(_selectItem);
                GetGoodsList(DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no, false, _selectItem?.tab_no);
                if (DataModel.ExpandTab_Two_IsChecked)
                {
                    _currentView.endTabList.ScrollIntoView(_selectItem);
                    DataModel.ExpandTab_Two_IsChecked = false;
                }
            }
        }
        /// <summary>
        /// 商品多选
        /// </summary>
        private void GoodsListSelectMethod()
        {
            // In edit mode, every change in goods selection updates the delete counters.
            if (DataModel.IsEditMode)
            {
                UpDeleteTextShow();
            }
        }

        /// <summary>
        /// Counts come from the multi-select state of the view's lists. Any selected tab or goods
        /// item shows the delete button instead of the hint text.
        /// </summary>
        public void UpDeleteTextShow()
        {
            DataModel.PageNum = _currentView.tabList.SelectedItems.Count;
            DataModel.GoodsNum = _currentView.goodsList.SelectedItems.Count;
            if (DataModel.GoodsNum > 0 || DataModel.PageNum > 0)
            {
                DataModel.DeleteVis = true;
                DataModel.DeleteTextVis = false;
            }
            else
            {
                DataModel.DeleteVis = false;
                DataModel.DeleteTextVis = true;
            }
        }
        private string GetDeleteInfo()
        {
            List<Setting_PreTabinfoModel> _selectList = new();
            var _tabitem = DataModel.TabList.FirstOrDefault(x => x.IsCurrent);
            // Comma-joined codes of the selected goods, which all belong to the current
            // first-level tab.
            var codes = string.Join(",", _currentView.goodsList.SelectedItems?.Cast<Setting_PreGoodsModel>().Select(p => p.Code)?.ToList());
            // Each selected tab is listed with empty codes.
            foreach (Setting_PreTabinfoModel selectitem in _currentView.tabList.SelectedItems)
            {
                _selectList.Add(new Setting_PreTabinfoModel()
                {
                    tab_no = selectitem.tab_no,
                    codes = string.Empty
                });
            }
            // Example: tabs A and B selected, plus goods 001 and 002 in current tab C, gives
            // entries A:"", B:"", C:"001,002".
            if (!string.IsNullOrWhiteSpace(codes))
            {
                _selectList.Add(new Setting_PreTabinfoModel()
                {
                    tab_no = _tabitem.tab_no,
                    codes = codes
                });
            }
            return JsonConvert.SerializeObject(_selectList);
        }
        /// <summary>
        /// 获取现在的预设分类顺序
        /// </summary>
        /// <returns></returns>
        public string GetAfterSortListInfo_Tab()
        {
            // Serialises the first-level tabs in their current list order, each with empty codes.
            List<Setting_PreTabinfoModel> _applyList = new();
            foreach (var item in DataModel.TabList)
            {
                _applyList.Add(new Setting_PreTabinfoModel()
                {
                    tab_no = item.tab_no,
                    codes = string.Empty
                });
            }
            return JsonConvert.SerializeObject(_applyList);
        }
        /// <summary>
        /// 获取现在的二级预设分类顺序
        /// </summary>
        /// <returns></returns>
        public string GetAfterSortListInfo_EndTab()
        {
            // Same as the first-level version, for the second-level tabs.
            List<Setting_PreTabinfoModel> _applyList = new();
            foreach (var item in DataModel.EndTabList)
            {
                _applyList.Add(new Setting_PreTabinfoModel()
                {
                    tab_no = item.tab_no,
                    codes = string.Empty
                });
            }
            return JsonConvert.SerializeObject(_applyList);
        }
        /// <summary>
        /// 获取现在的预设商品顺序
        /// </summary>
        /// <returns></returns>
        public string GetAfterSortListInfo_Goods()
        {
            List<Setting_PreTabinfoModel> _applyList = new();
            // All goods codes of the list, in their displayed order, as one comma-joined string.
            var codes = string.Join(",", DataModel.GoodsList?.Select(p => p.Code)?.ToList());
            var _tabitem = DataModel.TabList.FirstOrDefault(p => p.IsCurrent);
            // With no current tab, the result is an empty JSON array.
            if (_tabitem != null)
            {
                _applyList.Add(new Setting_PreTabinfoModel()
                {
                    tab_no = _tabitem.tab_no,
                    codes = codes
                });
            }
            return JsonConvert.SerializeObject(_applyList);
        }
        #region 预设设置区
        /// <summary>
        /// 切换预设范围
        /// </summary>
        /// <param name="obj"></param>
        /// <summary>
        /// 一级分类
        /// </summary>
        private void GetTabList()
        {
            // On failure or when there are no tabs, TabList stays empty and Current_Tab keeps its
            // old value.
            var _result = dataService.GetPresetItemPreviewTabList(GlobalClass.User.Token);
            DataModel.TabList = new ObservableCollection<Setting_PreTabinfoModel>();
            if (_result is not null && _result.Code == CodeType.Success && _result.Data?.Tabs != null)
            {
                // The server names the current tab; without one the first tab is current.
                var _current = string.IsNullOrWhiteSpace(_result.Data.current_tab) ? _result.Data.Tabs.FirstOrDefault()?.tab_no : _result.Data.current_tab;
                foreach (var item in _result.Data.Tabs)
                {
                    DataModel.TabList.Add(new Setting_PreTabinfoModel() { tab_no = item.tab_no, tab_name = item.tab_name, can_edit = item.can_edit, IsCurrent = item.tab_no == _current, IsEdit = DataModel.IsEditMode });
                }
                DataModel.Current_Tab = _current;
                // IndexOf returns -1 when no tab matched the server's current tab. Math.Max turns
                // that into 0, and an empty list also yields 0.
                DataModel.FirstCurrentIndex = Math.Max(0, DataModel.TabList.IndexOf(DataModel.TabList.FirstOrDefault(p => p.IsCurrent)));
            }
        }
        /// <summary>
        /// 二级分类，第 EndCurrentIndex 个为当前
        /// </summary>
        private void GetEndTabList(string tabno)
        {
            // The list is replaced before the blank check, so a blank tab number leaves an empty
            // second-level list.
            DataModel.EndTabList = new ObservableCollection<Setting_PreTabinfoModel>();
            if (string.IsNullOrWhiteSpace(tabno))
                return;
            var _result = dataService.GetPresetItemPreviewEndtab(GlobalClass.User.Token, tabno);
            if (_result is not null && _result.Code == CodeType.Success && _result.Data?.Tabs != null)
            {
                foreach (var item in _result.Data.Tabs)
                {
                    DataModel.EndTabList.Add(new Setting_PreTabinfoModel() { tab_no = item.tab_no, tab_name = item.tab_name, can_edit = item.can_edit });
                }
                if (DataModel.EndTabList.Count > 0)
                {
                    // Keeps the requested index if it is in range. Otherwise it falls back to the
                    // first entry. Example: index 3 with two entries becomes 0.
                    if (DataModel.EndCurrentIndex < 0 || DataModel.EndCurrentIndex >= DataModel.EndTabList.Count)
                        DataModel.EndCurrentIndex = 0;
                    DataModel.EndTabList[DataModel.EndCurrentIndex].IsCurrent = true;
                }
            }
        }
        /// <summary>
        /// 每行显示的列数
        /// </summary>
        private void ColumnCheckMethod(string obj)
        {
            // Updates the indicator lines at once, before the server call. "3" shows the second
            // line only when the seventh column choice is visible.
            switch (obj)
            {
                case "3":
                    DataModel.OneLineShow = false;
                    DataModel.TwoLineShow = DataModel.Column7Vis;
                    break;
                case "4":
                case "5":
                    DataModel.OneLineShow = false;
                    DataModel.TwoLineShow = false;
                    break;
                case "6":
                case "7":
                    DataModel.OneLineShow = true;
                    DataModel.TwoLineShow = false;
                    break;
            }
            // As with the scope, a failure reloads the stored setting.
            if (!SetPreSetting("101", obj))
            {
                GetSettingInfo();
            }
        }
        private void ScopeCheckMethod(string obj)
        {
            switch (obj)
            {
                case "0":
                    DataModel.OneLineScopeShow = false;
                    DataModel.TwoLineScopeShow = false;
                    break;
                case "1":
                    DataModel.OneLineScopeShow = false;
                    DataModel.TwoLineScopeShow = true;
                    break;
                case "2":
                    DataModel.OneLineScopeShow = true;
                    DataModel.TwoLineScopeShow = false;
                    break;
            }
            // Sends the scope with code "104". SetPreSetting may then ask for confirmation and
            // reload everything.
            SetPreSetting("104", obj);
        }
        /// <summary>
        /// 预设商品添加
        /// </summary>
        private void AddPreGoodsMethod()
        {
            // The full TabList is serialised so the new-item dialog can offer the same tabs.
            string tablisstr = JsonConvert.SerializeObject(DataModel.TabList);
            // The tab list and current tab are passed as named dialog parameters.
            var _dialogParams = new DialogParameters();
            _dialogParams.Add("tablist", tablisstr);
            _dialogParams.Add("currentTab", DataModel.Current_Tab);
            // The callback runs however the dialog closed. It leaves edit mode and reloads tabs,
            // second-level tabs and goods from the first positions.
            dialogService.ShowDialog(nameof(PresetItemNewDialog), _dialogParams,
                _dr =>
                {
                    if (DataModel.IsEditMode)
                    {
                        EditMethod("close");
                    }
                    DataModel.FirstCurrentIndex = 0;
                    DataModel.EndCurrentIndex = 0;
                    GetTabList();//WPF进行了双向数据绑定，因此不需要再指定一级分类Tab为当前选中项
                    var _curtab = DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no;
                    GetEndTabList(_curtab);
                    GetGoodsList(_curtab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no, "");
                }
            );
        }
        /// <summary>
        /// 编辑预设相关
        /// </summary>
        /// <param name="obj"></param>
        private void EditMethod(string obj)
        {
            // Collapses the expanded tab panel whether edit mode is opening or closing.
            DataModel.ExpandTabIsChecked = false;
            // Only "open" enters edit mode. Any other value leaves it.
            if (obj == "open")
            {
                var _presetTabItem = DataModel.TabList.FirstOrDefault(p => p.tab_no == _preTabNo);
                var _curTabItem = DataModel.TabList.FirstOrDefault(p => p.IsCurrent);
                var _curEndTabItem = DataModel.EndTabList.FirstOrDefault(p => p.IsCurrent);
                // A current tab with can_edit "1", or no preset tab in the list, keeps the current
                // tab and makes its goods editable in place.
                if (_curTabItem?.can_edit == "1" || _presetTabItem == null)
                {
                    DataModel.GoodsList.ForEach(p => p.IsEdit = true);
                }
                else
                {
                    // Otherwise current moves to the preset tab, which is scrolled into view and
                    // reloaded with editable goods.
                    _curTabItem.IsCurrent = false;
                    _presetTabItem.IsCurrent = true;
                    _currentView.tabList.ScrollIntoView(_presetTabItem);
                    DataModel.EndCurrentIndex = 0;
                    GetEndTabList(_presetTabItem?.tab_no);
                    GetGoodsList(_presetTabItem?.tab_no, true, _presetTabItem?.tab_no);
                }
                // Taps reach the goods list only on the preset tab or on a tab with can_edit "1".
                if (DataModel.TabList.FirstOrDefault(p => p.IsCurrent)?.tab_no != _preTabNo)
                {
                    if (DataModel.TabList.FirstOrDefault(p => p.IsCurrent)?.can_edit != "1")
                    {
                        DataModel.GoodsListIsHitTestVisible = false;

                    }
                    else
                    {
                        DataModel.GoodsListIsHitTestVisible = true;
                    }
                }
                else
                {
                    DataModel.GoodsListIsHitTestVisible = true;
                }
                // Multiple selection is used for marking tabs and goods for deletion. All old
                // selections are cleared so the counters start at zero.
                DataModel.ListSelectMode = System.Windows.Controls.SelectionMode.Multiple;
                _currentView.tabList.SelectedItems?.Clear();
                _currentView.goodsList.SelectedItems?.Clear();
                _currentView.expandTabList.SelectedItems?.Clear();
                DataModel.IsEditMode = true;
                DataModel.DeleteTextVis = true;
                DataModel.TabList.ForEach(p => p.IsEdit = true);
            }
            else
            {
                // Leaving edit mode hides the delete controls, zeroes the counters, makes
                // everything non-editable and goes back to single selection.
                DataModel.DeleteVis = false;
                DataModel.DeleteTextVis = false;
                DataModel.PageNum = 0;
                DataModel.GoodsNum = 0;
                DataModel.IsEditMode = false;
                DataModel.GoodsListIsHitTestVisible = true;
                DataModel.TabList.ForEach(p => p.IsEdit = false);
                DataModel.GoodsList.ForEach(p => p.IsEdit = false);
                DataModel.ListSelectMode = System.Windows.Controls.SelectionMode.Single;
            }
        }
        /// <summary>
        /// 设置保存
        /// </summary>
        /// <param name="obj"></param>
        private void SettingChangeMethod(string obj)
        {
            // Each code sends its checkbox state as "1" or "0". Codes not listed send a null
            // value.
            string value = null;
            switch (obj)
            {
                case "102":
                    value = DataModel.WeighIsChecked ? "1" : "0";
                    break;
                case "103":
                    value = DataModel.InputSearchIsChecked ? "1" : "0";
                    break;
                case "105":
                    value = DataModel.SaleIsChecked ? "1" : "0";
                    break;
                case "107":
                    value = DataModel.ClassifyChecked ? "1" : "0";
                    break;
                case "108":
                    value = DataModel.PresetItemKeyboardIsChecked ? "1" : "0";
                    break;
                case "109":
                    value = DataModel.PreImgChecked ? "1" : "0";
                    break;
                case "110":
                    value = DataModel.PreSmallFontChecked ? "1" : "0";
                    break;
            }
            SetPreSetting(obj, value);
        }
        /// <summary>
        /// 设置预览相关
        /// </summary>
        /// <param name="operate"></param>
        /// <param name="value"></param>
        /// <param name="tab_no"></param>
        /// <returns></returns>
        public bool SetPreSetting(string operate, string value = null, string tab_no = null)
        {
            // Blocking call on the calling thread. SaveMethod runs it from a background task,
            // which is why some branches marshal to the dispatcher.
            DataModel.ShowLoading = true;
            bool _result = false;
            var result = dataService.GetPresetItemPreviewOperate(GlobalClass.User.Token, operate, value, tab_no);
            DataModel.ShowLoading = false;
            // Returns true only on a successful reply. Follow-up actions depend on the operate
            // code.
            if (result is not null && result.Code == CodeType.Success)
            {
                _result = true;
                switch (operate)
                {
                    // After a scope change, a non-empty change_msg asks for confirmation. Yes
                    // sends "600" and, if that succeeds, reloads the settings and all three lists
                    // from the first positions.
                    case "104":
                        if (!string.IsNullOrWhiteSpace(result.Data?.change_msg))
                        {
                            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={result.Data?.change_msg}&alignment=center&savetext={Lang.bt_ok}&canceltext={Lang.bt_cancel}"),
                                dr =>
                                {
                                    if (dr.Result == ButtonResult.Yes)
                                    {
                                        if (SetPreSetting("600"))
                                        {
                                            GetSettingInfo();
                                            DataModel.FirstCurrentIndex = 0;
                                            DataModel.EndCurrentIndex = 0;
                                            GetTabList();//WPF进行了双向数据绑定，因此不需要再指定一级分类Tab为当前选中项
                                            var _curtab = DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no;
                                            GetEndTabList(_curtab);
                                            GetGoodsList(_curtab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
                                        }
                                    }
                                }
                            );
                        }
                        break;
                    // Close request. With no change_msg the dialog closes at once with
                    // ButtonResult.None. Otherwise the user chooses between saving and discarding.
                    case "503":
                        if (!string.IsNullOrWhiteSpace(result.Data?.change_msg))
                        {
                            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={result.Data?.change_msg}&alignment=center&savetext={Lang.bt_save}&canceltext={Lang.bt_do_not_save}"),
                                dr =>
                                {
                                    // Yes saves, and a successful save closes the dialog with OK.
                                    if (dr.Result == ButtonResult.Yes)
                                    {
                                        SaveMethod();
                                    }
                                    else if (dr.Result == ButtonResult.No)
                                    {
                                        // No sends "502" first, and the dialog closes only if that
                                        // succeeds.
                                        if (SetPreSetting("502"))
                                        {
                                            RequestClose?.Invoke(new DialogResult(ButtonResult.None, new DialogParameters($"result={HasPreItemChanged}")));
                                        }
                                    }
                                }
                            );
                        }
                        else
                        {
                            RequestClose?.Invoke(new DialogResult(ButtonResult.None, new DialogParameters($"result={HasPreItemChanged}")));
                        }
                        break;
                    // Second-level classification toggle. A show_msg asks for confirmation before
                    // "106" is sent with the current checkbox state.
                    case "107":
                        if (!string.IsNullOrWhiteSpace(result.Data?.show_msg))
                        {
                            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={result.Data?.show_msg}&alignment=center&savetext={Lang.bt_ok}&canceltext={Lang.bt_cancel}"),
                            dr =>
                            {
                                if (dr.Result == ButtonResult.Yes)
                                {
                                    if (SetPreSetting("106", DataModel.ClassifyChecked ? "1" : "0"))
                                    {
                                        DataModel.FirstCurrentIndex = 0;
                                        DataModel.EndCurrentIndex = 0;
                                        GetTabList();//WPF进行了双向数据绑定，因此不需要再指定一级分类Tab为当前选中项
                                        var _curtab = DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no;
                                        GetEndTabList(_curtab);
                                        GetGoodsList(_curtab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
                                    }
                                }
                                else
                                {
                                    // Cancel reloads the stored settings, which reverts the
                                    // checkbox and the second-row layout.
                                    GetSettingInfo();
                                }
                            }
                            );
                        }
                        else
                        {
                            // Without a message, the lists are reloaded directly from the first
                            // positions.
                            DataModel.FirstCurrentIndex = 0;
                            DataModel.EndCurrentIndex = 0;
                            GetTabList();
                            var _curtab = DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no;
                            GetEndTabList(_curtab);
                            GetGoodsList(_curtab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
                        }
                        break;
                    case "501":
                        if (!string.IsNullOrWhiteSpace(result.Data?.show_msg))
                        {
                            // Invoked on the dispatcher because SaveMethod calls this from a
                            // background task. The tip is shown and the dialog is closed with OK.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_operate_reminder}&message={result?.Data?.show_msg}&text={Lang.bt_understand}"), null);
                                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={HasPreItemChanged}")));
                            }));
                        }
                        break;
                    // The small-font toggle takes effect on the loaded goods at once.
                    case "110":
                        ReCalcFontSize();
                        break;
                }
            }
            else
            {
                // Any failure shows the server message and reloads the stored settings on the UI
                // thread, so the controls go back to their saved state.
                _result = false;
                SetTopTips(result?.Message);
                Application.Current.Dispatcher.Invoke(new Action(() => GetSettingInfo()));
            }
            return _result;
        }
        #endregion
        /// <summary>
        /// 计算商品列表内容的宽度
        /// </summary>
        /// <param name="_columnNum"></param>
        private void CalculateWidth(string _columnNum)
        {
            // A non-numeric or non-positive value falls back to 3 columns.
            _currentColumn = int.TryParse(_columnNum, out var _num) && _num > 0 ? _num : 3;
            // 190 per column, 8 between columns and 16 of padding. Example: 5 columns gives 950 +
            // 32 + 16 = 998, and the tab panel gets 982.
            double _width = 190 * _currentColumn + (_currentColumn - 1) * 8 + 16;
            _currentView.goodsList.Width = _width;
            _currentView.tabDockPanel.Width = _width - 16;
            // With the expand button shown, the tabs share the width in _currentColumn slots.
            // Otherwise they get one extra slot.
            var _col = DataModel.ExpandTabVisibility ? _currentColumn : _currentColumn + 1;
            // Strip width is the panel minus the search icon and its margins, and minus the expand
            // button when it is visible.
            var _tabWidth = _currentView.tabDockPanel.Width - _currentView.queryicon.Width - _currentView.queryicon.Margin.Left
                - _currentView.queryicon.Margin.Right - (DataModel.ExpandTabVisibility ? _currentView.tabBtn.Width : 0);
            // A negative result falls back to the tab list's actual width.
            if (_tabWidth < 0)
            {
                _tabWidth = _currentView.tabList.ActualWidth;
            }
            DataModel.TabItemWidth = _tabWidth / _col;
            // Tabs in the expanded panel take the panel width minus 16, split by the column count.
            // Example: (982 - 16) / 5 = 193.2.
            var _tabWidth_Full = _currentView.tabDockPanel.Width - 4 - 12;
            DataModel.TabAllItemWidth = _tabWidth_Full / _currentColumn;
            foreach (var item in DataModel.TabList)
            {
                item.ItemWidth = DataModel.TabItemWidth;
                item.AllItemWidth = DataModel.TabAllItemWidth;
            }
        }
        /// <summary>
        /// 删除预设
        /// </summary>
        private void DeleteMethod()
        {
            // The delete request built by GetDeleteInfo is sent first. The dialog with the tab and
            // goods counts is shown only after the server accepts it.
            if (SetPreSetting("400", GetDeleteInfo()))
            {
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&pagenum={DataModel.PageNum}&goodsnum={DataModel.GoodsNum}&alignment=center&savetext={Lang.bt_ok}&canceltext={Lang.bt_cancel}"),
                dr =>
                {
                    // Yes leaves edit mode and reloads all lists from the first positions.
                    if (dr.Result == ButtonResult.Yes)
                    {
                        //编辑模式退出
                        EditMethod("close");
                        DataModel.FirstCurrentIndex = 0;
                        DataModel.EndCurrentIndex = 0;
                        GetTabList();
                        var _curtab = DataModel.TabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no;
                        GetEndTabList(_curtab);
                        GetGoodsList(_curtab, false, DataModel.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.tab_no);
                    }
                }
                );
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveMethod()
        {
            // Runs off the UI thread. "501" is sent, and only on success are the chosen options
            // copied into the global config and the dialog closed.
            TaskExHelper.Run(() =>
            {
                if (SetPreSetting("501"))
                {
                    // The stored column count comes from the radio label, so it matches what the
                    // screen offered, for example "4" or "6" in the new UI.
                    if (DataModel.RadioCheck_3)
                    {
                        GlobalClass.Config.label_column = "3";
                    }
                    else if (DataModel.RadioCheck_5)
                    {
                        GlobalClass.Config.label_column = DataModel.RadioContent5;
                    }
                    else if (DataModel.RadioCheck_7)
                    {
                        GlobalClass.Config.label_column = DataModel.RadioContent7;
                    }
                    GlobalClass.Config.is_input_search = DataModel.InputSearchIsChecked ? "1" : "0";
                    GlobalClass.Setting.is_show_item_image = DataModel.PreImgChecked ? "1" : "0";
                    GlobalClass.Setting.is_show_small_font = DataModel.PreSmallFontChecked ? "1" : "0";
                    // RequestClose is raised on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={HasPreItemChanged}")));
                    }));
                }
            });
        }
        /// <summary>
        /// 页面顶部的弹框提醒
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="type"></param>
        private void SetTopTips(string msg, IconTypes type = IconTypes.warn)
        {
            // Dispatched with BeginInvoke so it can be called from background code. It opens a
            // non-modal info dialog.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={type}&message={msg}"), null);
            }));
        }
        /// <summary>
        /// Shows the explanation for the input-search option.
        /// </summary>
        private void ShowTipMethod()
        {
            DataModel.ShowTip_InputSeach = true;
        }
        /// <summary>
        /// Shows the explanation for the item-image option.
        /// </summary>
        private void ShowImgTipMethod()
        {
            DataModel.ShowTip_PreImg = true;
        }
        /// <summary>
        /// 返回
        /// </summary>
        private void CloseMethod()
        {
            // Closing does not close the dialog directly. It goes through the "503" branch of
            // SetPreSetting, which closes at once or first asks to save.
            SetPreSetting("503");
        }

        #endregion

        #region 特殊特殊事件
        /// <summary>
        /// The dialog may always be closed from outside.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }
        /// <summary>
        /// No cleanup is done on close.
        /// </summary>
        public void OnDialogClosed()
        {
        }
        /// <summary>
        /// The dialog takes no parameters. Loading is started by LoadCmd from the view.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        #endregion

    }
}
