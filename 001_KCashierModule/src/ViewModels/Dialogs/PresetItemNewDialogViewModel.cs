/*
 * Drives a dialog that previews preset items and lets the user tick which categories feed them,
 * calling a data service with the user's token. LoadCommand must run first: it stores the view,
 * fetches the level settings, fills the level combo box and opens in preview mode. The first-level
 * tab list, the optional second-level tab list and the goods grid are reloaded in that order.
 * FirstCurrentIndex and EndCurrentIndex carry the selection across each reload, and -1 in both
 * means preview mode. Checkbox clicks post an operate code and then refresh all three lists;
 * adding an item opens a child dialog and replays the current selection when it closes.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Service;
using K.Model.Responses;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using Mapster;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// Implements IDialogAware so the dialog service can host it; the view hands itself to the view
    /// model through LoadCommand.
    /// </summary>
    public class PresetItemNewDialogViewModel : BaseViewModel, IDialogAware
    {
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;
        /// <summary>
        /// Set by LoadData; every method that scrolls a list or selects grid rows reads it, so
        /// LoadCommand has to run before any other command.
        /// </summary>
        private PresetItemNewDialog _currentView;

        //每一列的表头
        public ObservableCollection<K.CashierModule.Models.SettingView.Setting_PreTabinfoModel> presetItemTabList;

        public string Title => "新增预设商品";
        /// <summary>
        /// Raised only by Close.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #region 属性申明

        /// <summary>
        /// 数据对象
        /// </summary>
        public PresetItemNewDialogModel DataModel { get; set; }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 选中预览的商品或菜式
        /// </summary>
        public DelegateCommand PreRadioSelectCmd { get; set; }
        /// <summary>
        /// 下拉框选择触发
        /// </summary>
        public DelegateCommand ComboboxSelectCmd { get; set; }
        //初始化加载数据
        public DelegateCommand<PresetItemNewDialog> LoadCommand { get; set; }
        //list一级切换
        public DelegateCommand<SettingPreTabinfoModel> ListSelectCmd { get; set; }
        //list一级菜单选中checkbox
        public DelegateCommand<SettingPreTabinfoModel> CheckClickCmd { get; set; }
        /// <summary>
        /// 二级切换
        /// </summary>
        public DelegateCommand<SettingPreTabinfoModel> TwoListSelectCmd { get; set; }
        /// <summary>
        /// 点击二级选择事件
        /// </summary>
        public DelegateCommand<SettingPreTabinfoModel> TwoCheckClickCmd { get; set; }
        /// <summary>
        /// 全部切换一级
        /// </summary>
        public DelegateCommand<SettingPreTabinfoModel> AllTabSelectCmd { get; set; }
        /// <summary>
        /// 全部切换二级
        /// </summary>
        public DelegateCommand<SettingPreTabinfoModel> AllTabTwoSelectCmd { get; set; }
        /// <summary>
        /// 新增preset菜品
        /// </summary>
        public DelegateCommand AddItemCmd { get; set; }

        #endregion


        #region 方法定义
        /// <summary>
        /// Creates every collection up front so later Clear, Add and Insert calls find them
        /// non-null, and binds each command to its private handler; no data is fetched until
        /// LoadCommand runs.
        /// </summary>
        public PresetItemNewDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new PresetItemNewDialogModel();
            DataModel.SortList = new ObservableCollection<Models.ComBoBoxEntity>();
            DataModel.TabList = new ObservableCollection<SettingPreTabinfoModel>();
            DataModel.EndTabList = new ObservableCollection<SettingPreTabinfoModel>();
            DataModel.GoodsList = new ObservableCollection<PresetPriviewItemInfo>();
            CloseCommand = new DelegateCommand(Close);
            ComboboxSelectCmd = new DelegateCommand(ComboboxSelectMethod);
            LoadCommand = new DelegateCommand<PresetItemNewDialog>(LoadData);
            PreRadioSelectCmd = new DelegateCommand(PreRadioSelectMethod);
            ListSelectCmd = new DelegateCommand<SettingPreTabinfoModel>(ListSelect);
            CheckClickCmd = new DelegateCommand<SettingPreTabinfoModel>(CheckClickMethod);
            TwoListSelectCmd = new DelegateCommand<SettingPreTabinfoModel>(TwoListSelect);
            TwoCheckClickCmd = new DelegateCommand<SettingPreTabinfoModel>(TwoCheckClickMethod);
            AllTabSelectCmd = new DelegateCommand<SettingPreTabinfoModel>(AllTabSelectMethod);
            AllTabTwoSelectCmd = new DelegateCommand<SettingPreTabinfoModel>(AllTabTwoSelectMethod);
            AddItemCmd = new DelegateCommand(AddItemMethod);
        }

        /// <summary>
        /// 数字转大写
        /// </summary>
        /// <param name="digit"></param>
        /// <returns></returns>
        private string DigitToHan(int digit)
        {
            // Maps 1 to 9 to a Chinese numeral, so LoadData labels level 3 as 三级分类; any other
            // value yields an empty string and the label is only the suffix.
            switch (digit)
            {
                case 1:
                    return "一";
                case 2:
                    return "二";
                case 3:
                    return "三";
                case 4:
                    return "四";
                case 5:
                    return "五";
                case 6:
                    return "六";
                case 7:
                    return "七";
                case 8:
                    return "八";
                case 9:
                    return "九";
                default:
                    return "";
            }
        }

        /// <summary>
        /// 初始化加载数据
        /// </summary>
        private void LoadData(PresetItemNewDialog _view)
        {
            _currentView = _view;
            // -1 in both indexes means no tab is current, which GetFirstTabList and GetEndTabList
            // read as nothing to restore.
            DataModel.FirstCurrentIndex = -1;
            DataModel.EndCurrentIndex = -1;
            DataModel.ShowLoading = true;

            // 英文语言全局调整菜单单/双页的大小
            if (GlobalClass.Lang == Langs.en)
            {
                // Only English changes the all-tab menu size; other languages keep the model's
                // default.
                DataModel.AllTabSize = 18;
            }

            //获取数据信息
            TaskExHelper.Run(() => {
                // The request carries a fixed operate code and no value; the reply gives the
                // second-level flag, the preset category number and the level range.
                var result = dataService.GetPresetItemPreviewAddOperate(GlobalClass.User.Token, "100", null);
                // Loading is hidden before the result is checked, so it also clears on failure.
                DataModel.ShowLoading = false;

                if (result.Code == CodeType.Success)
                {
                    // Only "1" turns on second-level tabs; any other value leaves EndTabList
                    // unused, and goods are loaded by first-level category alone.
                    DataModel.IsPresetItemSecondary = result.Data.is_preset_item_secondary == "1";
                    DataModel.PresetItemNo = result.Data.preset_item_no;
                    DataModel.MaxLevel = result.Data.max_level;
                    // The bound collections are changed on the view's dispatcher.
                    _currentView.Dispatcher.Invoke(() =>
                    {
                        // Builds one combo entry per level with keys "1" up to max_level;
                        // max_level 3 gives keys 1, 2 and 3.
                        for (int i = 1; i <= Convert.ToInt32(result.Data.max_level); i++)
                        {
                            DataModel.SortList.Add(new Models.ComBoBoxEntity() { Key = i.ToString(), Value = DigitToHan(i) + "级分类" });
                        }

                        // The level must be set before GetFirstTabList, which returns without
                        // loading when it is blank.
                        DataModel.CurrentLevel = result.Data.current_level;
                        GetFirstTabList(DataModel.CurrentLevel);
                        // Setting PreRadio and calling its handler directly opens the dialog in
                        // preview mode with the preset goods loaded.
                        DataModel.PreRadio = true;
                        PreRadioSelectMethod();
                    });
                }
                else
                {
                    ShowMessage(result?.Message);
                    // The no-data view is shown only on failure.
                    DataModel.IsNoDataShow = true;
                }
            }, null);
        }

        /// <summary>
        /// 请求接口数据
        /// </summary>
        /// <param name="operate"></param>
        /// <returns></returns>
        private bool RefreshRequestData(string operate, string value = "")
        {
            // A blank operate code returns false without a request; otherwise the code is posted
            // with a category number, and on success the first-level tabs, second-level tabs and
            // goods are reloaded in that order. Callers use the return value to roll back a
            // checkbox.
            bool result = false;
            if (string.IsNullOrWhiteSpace(operate))
            {
                return result;
            }

            var resultMessage = dataService.GetPresetItemPreviewAddOperate(GlobalClass.User.Token, operate, value);
            if (resultMessage.Code == CodeType.Success)
            {
                result = true;

                //刷新开关数据
                GetFirstTabList(DataModel.CurrentLevel);

                //刷新商品数据
                var firstClsNo = DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no;
                // GetFirstTabList has rebuilt TabList and marked the tab at FirstCurrentIndex, so
                // the current tab is found again here. In preview mode none is current, both
                // values are null, and the loads below return without touching the lists.
                var tabEdit = DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.can_edit;
                if (DataModel.IsPresetItemSecondary)
                {
                    GetEndTabList(firstClsNo);
                }
                GetGoodsList(firstClsNo, DataModel?.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no);

                //如果当前为可编辑则要校验第一个的商品是否为空的，为空则显示为新增行
                if (tabEdit == "1")
                {
                    // A row with a blank name acts as the entry row; one is inserted at index 0
                    // only when none exists, so repeated refreshes don't stack blank rows.
                    var isExist = DataModel.GoodsList?.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.name));
                    if (isExist == null)
                    {
                        DataModel.GoodsList.Insert(0, new PresetPriviewItemInfo() { name = "" });
                    }
                }
            }
            else
            {
                result = false;
                // Failure shows the server message and returns false.
                ShowMessage(resultMessage?.Message);
            }
            return result;
        }

        /// <summary>
        /// 获取第一个TAB
        /// </summary>
        /// <param name="currentLevel"></param>
        private void GetFirstTabList(string currentLevel)
        {
            // A blank level returns before the clear, so the previous tabs stay shown.
            if (string.IsNullOrWhiteSpace(currentLevel))
            {
                return;
            }
            DataModel?.TabList?.Clear();
            var result = dataService.GetPresetItemPreviewAddFirstTab(GlobalClass.User.Token, currentLevel);
            if (result.Code == CodeType.Success)
            {
                foreach (var item in result.Data)
                {
                    // is_select arrives as text and only "1" counts as ticked; every item starts
                    // with IsCurrent false.
                    DataModel.TabList.Add(new SettingPreTabinfoModel()
                    {
                        cls_no = item.cls_no,
                        cls_name = item.cls_name,
                        Is_select = item.is_select == "1",
                        can_edit = item.can_edit,//是否可以编辑
                        IsCurrent = false
                    });
                }

                // The saved index is reapplied to the new items; with -1 nothing is marked.
                if (DataModel?.TabList?.Count > 0 && DataModel.FirstCurrentIndex >= 0)
                {
                    DataModel.TabList[DataModel.FirstCurrentIndex].IsCurrent = true;
                }
            }
            else
            {
                ShowMessage(result?.Message);
            }
        }

        /// <summary>
        /// 获取第二个TAB
        /// </summary>
        /// <param name="cls_no"></param>
        private void GetEndTabList(string cls_no)
        {
            // A blank parent returns before the clear, leaving the previous second-level tabs.
            if (string.IsNullOrWhiteSpace(cls_no))
            {
                return;
            }
            DataModel?.EndTabList?.Clear();
            var result = dataService.GetPresetItemPreviewAddEndTab(GlobalClass.User.Token, cls_no);
            if (result.Code == CodeType.Success)
            {
                foreach (var item in result.Data)
                {
                    // When the parent is the preset category itself, as PreRadioSelectMethod
                    // requests, every second-level box is shown unticked whatever the server sent.
                    DataModel.EndTabList.Add(new SettingPreTabinfoModel()
                    {
                        cls_no = item.cls_no,
                        cls_name = item.cls_name,
                        Is_select = item.is_select == "1" && cls_no != DataModel.PresetItemNo,
                        can_edit = item.can_edit,
                        IsCurrent = false
                    });
                }

                // ListSelect resets EndCurrentIndex to 0, so after a first-level switch the first
                // second-level tab becomes current.
                if (DataModel?.EndTabList?.Count > 0 && DataModel.EndCurrentIndex >= 0)
                {
                    DataModel.EndTabList[DataModel.EndCurrentIndex].IsCurrent = true;
                }
            }
            else
            {
                ShowMessage(result?.Message);
            }
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        private void GetGoodsList(string clsNo, string tab_end = "")
        {
            // A blank category returns before the clear, leaving the grid's previous rows.
            if (string.IsNullOrWhiteSpace(clsNo))
            {
                return;
            }
            DataModel?.GoodsList?.Clear();
            // tab_end narrows the goods to a second-level category; callers pass null when none is
            // current.
            var result = dataService.GetPresetItemPreviewAddItem(GlobalClass.User.Token, clsNo, tab_end);
            if (result.Code == CodeType.Success)
            {
                //计算出dataGrid的高度
                if (result?.Data?.Count > 200)
                {
                    // More than 200 rows raises the scroll viewer's minimum height to 100,
                    // otherwise 30; 250 rows gives 100, exactly 200 gives 30.
                    DataModel.ScrollViewerMinHeight = 100;
                }
                else
                {
                    DataModel.ScrollViewerMinHeight = 30;
                }

                if (result?.Data != null)
                {
                    if (result?.Data?.Count > 0)
                    {
                        foreach (var item in result?.Data)
                        {
                            // Each row is copied field by field into a new grid item.
                            DataModel.GoodsList.Add(new PresetPriviewItemInfo()
                            {
                                row = item.row,
                                name = item.name,
                                code = item.code,
                                short_code = item.short_code,
                                sale_price = item.sale_price,
                                unit = item.unit,
                                item_no = item.item_no,
                                package = item.package,
                                spec = item.spec,
                                key = item.key
                            });
                        }
                    }
                }
            }
            else
            {
                ShowMessage(result?.Message);
            }
        }

        /// <summary>
        /// 第一个list切换方法
        /// </summary>
        /// <param name="_selectItem"></param>
        private void ListSelect(SettingPreTabinfoModel _selectItem)
        {
            if (_selectItem == null)
            {
                return;
            }

            DataModel.PreRadio = false;//这类需求是不一样的，查看需要将预览属性排除掉

            // Only one first-level tab is current at a time; the clicked tab's index is stored so
            // reloads can restore it.
            CommHelper.ForEach(DataModel.TabList, p => { p.IsCurrent = false; });

            _selectItem.IsCurrent = true;
            DataModel.FirstCurrentIndex = DataModel.TabList.IndexOf(_selectItem);
            DataModel.EndCurrentIndex = 0;//每次切换清空
            // With the second-level flag set, the second-level tabs load first so the goods query
            // below can use the now-current one. Without it EndTabList is never filled, and null
            // is passed as the second argument.
            if (DataModel.IsPresetItemSecondary)
            {
                GetEndTabList(_selectItem?.cls_no);
            }

            GetGoodsList(_selectItem?.cls_no, DataModel?.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no);

            if (_selectItem.can_edit == "1")
            {
                //如果当前为可编辑则要校验第一个的商品是否为空的，为空则显示为新增行
                //新增最开始为一行空白行 
                var isExist = DataModel?.GoodsList?.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.name));
                if (isExist == null)
                {
                    DataModel?.GoodsList?.Insert(0, new PresetPriviewItemInfo() { name = "" });
                }
            }

            // Without second-level tabs the grid selects all rows when the tab is ticked, but an
            // unticked tab leaves the selection as it was.
            if (!DataModel.IsPresetItemSecondary)
            {
                if (_selectItem.Is_select)
                {
                    _currentView.goodsList.SelectAll();
                }
            }
        }

        /// <summary>
        /// 处理第一个页面（checkbox）选中逻辑
        /// </summary>
        /// <param name="_selectItem"></param>
        private void CheckClickMethod(SettingPreTabinfoModel _selectItem)
        {
            if (_selectItem == null)
            {
                return;
            }
            // The current Is_select value picks the operate code: true sends "101", false sends
            // "102".
            var oper = _selectItem.Is_select == true ? "101" : "102";
            // On success RefreshRequestData rebuilds TabList, so _selectItem is no longer in the
            // list; on failure it stays in the list and is set to unticked.
            if (!RefreshRequestData(oper, _selectItem.cls_no))
            {
                _selectItem.Is_select = false;
            }
            if (!DataModel.IsPresetItemSecondary)
            {
                if (_selectItem.Is_select)
                {
                    _currentView.goodsList.SelectAll();
                }
            }
        }

        /// <summary>
        /// 第二个list切换方法
        /// </summary>
        /// <param name="_selectItem"></param>
        private void TwoListSelect(SettingPreTabinfoModel _selectItem)
        {
            if (_selectItem == null)
            {
                return;
            }

            CommHelper.ForEach(DataModel.EndTabList, p => { p.IsCurrent = false; });

            _selectItem.IsCurrent = true;
            DataModel.EndCurrentIndex = DataModel.EndTabList.IndexOf(_selectItem);
            // Goods are requested for the current first-level tab plus this second-level tab. When
            // no first-level tab is current, as in preview mode, GetGoodsList returns at once and
            // the grid keeps its rows.
            GetGoodsList(DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no, _selectItem?.cls_no);

            if (_selectItem.can_edit == "1")
            {
                //如果当前为可编辑则要校验第一个的商品是否为空的，为空则显示为新增行
                //新增最开始为一行空白行 
                var isExist = DataModel?.GoodsList?.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.name));
                if (isExist == null)
                {
                    DataModel?.GoodsList?.Insert(0, new PresetPriviewItemInfo() { name = "" });
                }
            }
            // Unlike ListSelect, the grid selection follows Is_select both ways.
            if (_selectItem.Is_select)
            {
                _currentView.goodsList.SelectAll();
            }
            else
            {
                _currentView.goodsList.UnselectAll();
            }
        }

        /// <summary>
        /// 处理第二个页面（checkbox）选中逻辑
        /// </summary>
        /// <param name="_selectItem"></param>
        private void TwoCheckClickMethod(SettingPreTabinfoModel _selectItem)
        {
            // Clicks on the pos_preset entry are ignored, so that box never posts an operate code.
            if (_selectItem == null || _selectItem.cls_no=="pos_preset")
            {
                return;
            }
            // Second-level boxes use their own pair of codes, "103" when ticked and "104" when
            // not, and are unticked if the request fails.
            var oper = _selectItem.Is_select == true ? "103" : "104";
            if (!RefreshRequestData(oper, _selectItem.cls_no))
            {
                _selectItem.Is_select = false;
            }

            if (_selectItem.Is_select)
            {
                _currentView.goodsList.SelectAll();
            }
            else
            {
                _currentView.goodsList.UnselectAll();
            }
        }

        /// <summary>
        /// 全部切换一级
        /// </summary>
        /// <param name="_selectItem"></param>
        private void AllTabSelectMethod(SettingPreTabinfoModel _selectItem)
        {
            // OneTabIsChecked is cleared even when no item is given; a chosen item is scrolled
            // into the tab list and then handled as a normal tab click.
            DataModel.OneTabIsChecked = false;
            if (_selectItem != null)
            {
                _currentView.tabList.ScrollIntoView(_selectItem);
                ListSelect(_selectItem);
            }
        }

        /// <summary>
        /// 全部切换二级
        /// </summary>
        /// <param name="_selectItem"></param>
        private void AllTabTwoSelectMethod(SettingPreTabinfoModel _selectItem)
        {
            // Same as AllTabSelectMethod, for the second-level list and TwoTabIsChecked.
            DataModel.TwoTabIsChecked = false;
            if (_selectItem != null)
            {
                _currentView.endTabList.ScrollIntoView(_selectItem);
                TwoListSelect(_selectItem);
            }
        }

        /// <summary>
        /// 预览选中时执行的方法
        /// </summary>
        private void PreRadioSelectMethod()
        {
            // Does nothing unless PreRadio is true; ListSelect clears it when a first-level tab is
            // chosen.
            if (DataModel.PreRadio)
            {
                // -1 in both indexes marks preview mode, which AddItemMethod and
                // ComboboxSelectMethod test.
                DataModel.FirstCurrentIndex = -1;
                DataModel.EndCurrentIndex = -1;

                CommHelper.ForEach(DataModel.TabList, p => { p.IsCurrent = false; });

                if (DataModel.IsPresetItemSecondary)
                {
                    GetEndTabList(DataModel.PresetItemNo);
                }

                var presetItemNo = DataModel.PresetItemNo;
                // The preset category number is passed as both the category and the second-level
                // filter.
                GetGoodsList(presetItemNo, presetItemNo);
                var dataItem = DataModel.GoodsList?.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.name));
                // A blank entry row is ensured here whatever the category's can_edit value.
                if (dataItem == null)
                {
                    DataModel.GoodsList?.Insert(0, new PresetPriviewItemInfo() { name = "" });
                }

                _currentView.goodsList.SelectAll();
            }
        }
        /// <summary>
        /// 下拉框选择触发
        /// </summary>
        private void ComboboxSelectMethod()
        {
            // When a tab is current, the index is set to 0 so the first tab of the new level
            // becomes current, and its second-level tabs and goods are reloaded. In preview mode
            // only the tab list is reloaded and the grid keeps the preset goods.
            if (DataModel.FirstCurrentIndex >= 0)
            {
                DataModel.FirstCurrentIndex = 0;
                DataModel.EndCurrentIndex = 0;
                GetFirstTabList(DataModel.CurrentLevel);
                var firstClsNo = DataModel?.TabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no;
                if (DataModel.IsPresetItemSecondary)
                {
                    GetEndTabList(firstClsNo);
                }
                GetGoodsList(firstClsNo, DataModel?.EndTabList?.FirstOrDefault(p => p.IsCurrent)?.cls_no);
                return;
            }
            GetFirstTabList(DataModel.CurrentLevel);
        }
        /// <summary>
        /// 新增preset菜品
        /// </summary>
        private void AddItemMethod()
        {
            string clsNo = string.Empty;
            // The target category follows the selection: the current first-level tab without
            // second-level tabs, the second-level tab at EndCurrentIndex with them, or the preset
            // category number in preview mode.
            if (DataModel.FirstCurrentIndex >= 0)
            {
                if (!DataModel.IsPresetItemSecondary)
                {
                    clsNo = DataModel.TabList[DataModel.FirstCurrentIndex]?.cls_no;
                }
                else
                {
                    // ListSelect sets EndCurrentIndex to 0. When the first-level category has no
                    // second-level entries, the first-level category is used instead.
                    clsNo = DataModel.EndTabList.ElementAtOrDefault(DataModel.EndCurrentIndex)?.cls_no ?? DataModel.TabList[DataModel.FirstCurrentIndex]?.cls_no;
                }
            }
            else
            {
                clsNo = DataModel?.PresetItemNo;
            }
            // The category travels as inClsNo in key=value text to the item dialog.
            DialogParameters pam = new DialogParameters("inClsNo=" + clsNo);
            // When the child dialog closes, whatever its result, the tabs are reloaded and the
            // current selection is replayed through the same handler a click would use, so the
            // grid shows the new goods.
            dialogService.ShowDialog(typeof(PresetItemDialog).Name, pam, dr => { 
                GetFirstTabList(DataModel.CurrentLevel);
                if (DataModel.FirstCurrentIndex >= 0)
                {
                    if (!DataModel.IsPresetItemSecondary)
                    {
                        ListSelect(DataModel.TabList[DataModel.FirstCurrentIndex]);
                    }
                    else
                    {
                        // ElementAtOrDefault returns null for an index past the end of the
                        // reloaded EndTabList, and the first-level tab is replayed instead.
                        var endItem = DataModel.EndTabList.ElementAtOrDefault(DataModel.EndCurrentIndex);
                        if (endItem != null)
                        {
                            TwoListSelect(endItem);
                        }
                        else
                        {
                            ListSelect(DataModel.TabList[DataModel.FirstCurrentIndex]);
                        }
                    }
                }
                else
                {
                    PreRadioSelectMethod();
                }
            });
        }

        /// <summary>
        /// 计算ItemTran里的宽高
        /// </summary>
        public void CalculateItemWidthHeight()
        {
            // The area is split into 8 columns and 4 rows after subtracting 20 units of margin; a
            // width of 820 gives items 100 wide, and a height of 420 gives items 100 high.
            int column = 8;
            int row = 4;
            // Queued at ContextIdle so that layout has run and ActualWidth and ActualHeight hold
            // real sizes.
            _currentView.Dispatcher.BeginInvoke(new Action(() => {
                //左边
                DataModel.ItemWidth = (_currentView.allListBorder.ActualWidth - 8 - 12) / (column);
                DataModel.ItemHeight = (_currentView.allListBorder.ActualHeight - 8 - 12) / (row);
                // Only first-level items get the sizes copied; the second-level sizes stay on
                // DataModel.
                for (int i = 0; i < DataModel.TabList?.Count; i++)
                {
                    DataModel.TabList[i].Itemwidth = DataModel.ItemWidth;
                    DataModel.TabList[i].Itemheight = DataModel.ItemHeight;
                }
                //右边
                DataModel.ItemWidth_End = (_currentView.allEndListBorder.ActualWidth - 8 - 12) / (column);
                DataModel.ItemHeight_End = (_currentView.allEndListBorder.ActualHeight - 8 - 12) / (row);
            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }
        /// <summary>
        /// 显示提示框文本
        /// </summary>
        /// <param name="message"></param>
        private void ShowMessage(string message)
        {
            // LoadData can call this from inside its TaskExHelper.Run callback, so the warning is
            // opened on the application dispatcher. It uses Show rather than ShowDialog.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DialogParameters pam = new DialogParameters($"icontype={IconTypes.warn}&message={message}");
                dialogService.Show("InfoDialog", pam, null);
            });
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {
            // Always reports Yes and passes HasPreItemChanged as result to whoever opened the
            // dialog.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={DataModel.HasPreItemChanged}")));
        }
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        #endregion




    }
}
