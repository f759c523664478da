/*
 * Holds the bindable state for a preset-item dialog: layout sizes, loading and tip flags, the
 * icon, the category tab lists, the goods list and the selection indexes, along with two row
 * types. Nearly every property is a field-backed wrapper. Its setter stores the value, then calls
 * OnPropertyChanged with the property's name as a literal string. There is no check for an
 * unchanged value, so every assignment notifies again, even one that repeats the current value. A
 * few members are plain auto-properties and send no notification when changed.
 * SettingPreTabinfoModel is the element type of TabList and EndTabList, while QueryItemClsModel is
 * not referenced by the dialog model.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using K.Model.Responses;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// Each notification string must match its property name exactly, since listeners keyed on the
    /// name would otherwise miss the change.
    /// </summary>
    public class PresetItemNewDialogModel : BaseModel
    {
        /// <summary>
        /// Backing fields for the notifying properties below; writing them directly instead of
        /// through the setters would skip the notification.
        /// </summary>
        private bool _isNoDataShow;
        private bool _showLoading;
        private bool _isShowTip;
        private double _itemWidth;
        private double _itemHeight;
        private double _itemWidth_End;
        private double _itemHeight_End;
        private string _tipTxt;
        private string _icon;
        private IconTypes _iconType;

        //整体一级分类数量统计
        private double _allTabSize = 24.0;

        /// <summary>
        ///     整体一级分类数量统计
        /// </summary>
        public double AllTabSize
        {
            // Starts at 24.0 and stays there until a caller assigns a different count.
            get { return _allTabSize; }
            set
            {
                _allTabSize = value;
                OnPropertyChanged("AllTabSize");
            }
        }

        /// <summary>
        /// 是否无数据显示
        /// </summary>
        public bool IsNoDataShow
        {
            // Starts false and changes only through the setter.
            get { return _isNoDataShow; }
            set
            {
                _isNoDataShow = value;
                OnPropertyChanged("IsNoDataShow");
            }
        }

        /// <summary>
        ///     是否显示加载动画
        /// </summary>
        public bool ShowLoading
        {
            // Setting true and then false around a load raises two notifications, one per
            // assignment.
            get { return _showLoading; }
            set
            {
                _showLoading = value;
                OnPropertyChanged("ShowLoading");
            }
        }

        /// <summary>
        ///     是否显示提示
        /// </summary>
        public bool IsShowTip
        {
            get { return _isShowTip; }
            set
            {
                _isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }

        /// <summary>
        /// 商品快捷键显示的整体宽
        /// </summary>
        public double ItemWidth
        {
            // ItemWidth and ItemHeight start at 0 and are independent of ItemWidth_End and
            // ItemHeight_End; nothing here derives one pair from the other.
            get { return _itemWidth;}
            set
            {
                _itemWidth = value;
                OnPropertyChanged("ItemWidth");
            }
        }
        /// <summary>
        /// 商品快捷键显示的整体高
        /// </summary>
        public double ItemHeight
        {
            get { return _itemHeight; }
            set
            {
                _itemHeight = value;
                OnPropertyChanged("ItemHeight");
            }
        }
        /// <summary>
        /// 商品快捷键显示的整体宽
        /// </summary>
        public double ItemWidth_End
        {
            // The _End pair carries its own size values, separate from ItemWidth and ItemHeight.
            get { return _itemWidth_End; }
            set
            {
                _itemWidth_End = value;
                OnPropertyChanged("ItemWidth_End");
            }
        }
        /// <summary>
        /// 商品快捷键显示的整体高
        /// </summary>
        public double ItemHeight_End
        {
            get { return _itemHeight_End; }
            set
            {
                _itemHeight_End = value;
                OnPropertyChanged("ItemHeight_End");
            }
        }

        /// <summary>
        /// 提示文本内容
        /// </summary>
        public string TipTxt
        {
            // TipTxt and IsShowTip are set independently, so a tip text can be present while the
            // tip is hidden.
            get { return _tipTxt; }
            set
            {
                _tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }
        /// <summary>
        /// 图标字体值
        /// </summary>
        public string Icon
        {
            // Icon can be set on its own, but setting IconType overwrites it with the enum
            // description.
            get { return _icon; }
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }
        /// <summary>
        /// 图标字体
        /// </summary>
        public IconTypes IconType
        {
            get { return _iconType; }
            set
            {
                // Icon is derived from the enum value's description and assigned before the field.
                // The Icon notification therefore fires while IconType still returns the previous
                // value, and the IconType notification comes last.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                _iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        /// <summary>
        /// 快捷菜单是否已经更改，确定时是否需要保存
        /// </summary>
        public bool HasPreItemChanged { get; set; }

        /// <summary>
        /// 一级分类的当前索引值
        /// </summary>
        public int FirstCurrentIndex { get; set; }

        /// <summary>
        /// 二级分类的当前索引值
        /// </summary>
        public int EndCurrentIndex { get; set; }

        /// <summary>
        /// Starts true, so the extra-setting radio reads as selected before any assignment.
        /// </summary>
        private bool _preRadio = true;
        /// <summary>
        /// 快捷菜单的额外设置radio
        /// </summary>
        public bool PreRadio
        {
            get { return _preRadio; }
            set
            {
                _preRadio = value;
                OnPropertyChanged("PreRadio");
            }
        }

        #region 快捷菜单优化

        //是否是二级快捷菜单
        private bool isPresetItemSecondary;
        /// <summary>
        /// 是否是二级快捷菜单
        /// </summary>
        public bool IsPresetItemSecondary
        {
            // Starts false until the menu is marked as secondary.
            get { return isPresetItemSecondary; }
            set
            { 
                isPresetItemSecondary = value;
                OnPropertyChanged("IsPresetItemSecondary");
            }
        }

        //快捷菜单id
        private string presetItemNo;
        /// <summary>
        /// 快捷菜单id
        /// </summary>
        public string PresetItemNo
        {
            // PresetItemNo starts null until assigned.
            get { return presetItemNo; }
            set
            { 
                presetItemNo = value;
                OnPropertyChanged("PresetItemNo");
            }
        }

        //菜单级数
        private string maxLevel;
        /// <summary>
        /// 菜单级数
        /// </summary>
        public string MaxLevel
        {
            // MaxLevel and CurrentLevel are strings, so comparing them as text would place "10"
            // before "9"; numeric comparisons need parsing first.
            get { return maxLevel; }
            set
            {
                maxLevel = value;
                OnPropertyChanged("MaxLevel");
            }
        }

        //当前级数
        private string currentLevel;
        /// <summary>
        /// 当前级数
        /// </summary>
        public string CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
                OnPropertyChanged("CurrentLevel");
            }
        }

        /// <summary>
        /// Assigning a new collection raises SortList. Adding to or removing from the existing
        /// collection is reported by ObservableCollection itself, not by this setter.
        /// </summary>
        private ObservableCollection<ComBoBoxEntity> _sortList;
        /// <summary>
        /// 下拉菜单数据
        /// </summary>
        public ObservableCollection<ComBoBoxEntity> SortList
        {
            get { return _sortList; }
            set
            {
                _sortList = value;
                OnPropertyChanged("SortList");
            }
        }
        #endregion

        /// <summary>
        /// TabList and EndTabList are separate collections of the same row type, so replacing one
        /// leaves the other unchanged.
        /// </summary>
        private ObservableCollection<SettingPreTabinfoModel> _tabList;
        /// <summary>
        /// 第一二级商品分类数据源
        /// </summary>
        public ObservableCollection<SettingPreTabinfoModel> TabList
        {
            get { return _tabList; }
            set
            {
                _tabList = value;
                OnPropertyChanged("TabList");
            }
        }
        private ObservableCollection<SettingPreTabinfoModel> _endTabList;
        /// <summary>
        /// 第二级商品分类数据源
        /// </summary>
        public ObservableCollection<SettingPreTabinfoModel> EndTabList
        {
            // EndTabList starts null until assigned, so bindings see no items before then.
            get { return _endTabList; }
            set
            {
                _endTabList = value;
                OnPropertyChanged("EndTabList");
            }
        }
        /// <summary>
        /// GoodsList starts null; replacing it notifies, while edits inside it are reported as
        /// collection changes.
        /// </summary>
        private ObservableCollection<PresetPriviewItemInfo> _goodsList;
        /// <summary>
        /// 二级菜单下商品列表
        /// </summary>
        public ObservableCollection<PresetPriviewItemInfo> GoodsList
        {
            get { return _goodsList; }
            set
            {
                _goodsList = value;
                OnPropertyChanged("GoodsList");
            }
        }

        /// <summary>
        /// The two checked flags are independent fields, and nothing here keeps them mutually
        /// exclusive.
        /// </summary>
        private bool _oneTabIsChecked;
        private bool _twoTabIsChecked;
        /// <summary>
        /// 第一分类标签菜单是否被选中
        /// </summary>
        public bool OneTabIsChecked { get { return _oneTabIsChecked; }
            set
            {
                _oneTabIsChecked = value;
                OnPropertyChanged("OneTabIsChecked");
            }
        }
        /// <summary>
        /// 二级标签菜单是否被选中
        /// </summary>
        public bool TwoTabIsChecked { get { return _twoTabIsChecked; }
            set
            {
                _twoTabIsChecked = value;
                OnPropertyChanged("TwoTabIsChecked");
            }
        }

        /// <summary>
        /// Starts as SelectionMode.Single, the enum's zero value, until a caller assigns Multiple
        /// or Extended.
        /// </summary>
        private SelectionMode _listSelectMode;
        /// <summary>
        /// 商品分类第二级选择模式
        /// </summary>
        public SelectionMode ListSelectMode
        {
            get { return _listSelectMode; }
            set
            {
                _listSelectMode = value;
                OnPropertyChanged("ListSelectMode");
            }
        }

        /// <summary>
        /// Starts at 0, so no minimum height applies until a value is assigned.
        /// </summary>
        private double _scrollViewerMinHeight;
        /// <summary>
        /// 按钮滚动区域最小高度值
        /// </summary>
        public double ScrollViewerMinHeight
        {
            get { return _scrollViewerMinHeight; }
            set
            {
                _scrollViewerMinHeight = value;
                OnPropertyChanged("ScrollViewerMinHeight");
            }
        }

        private bool _isEditMode;
        /// <summary>
        /// Starts false and, like the other flags, notifies on every assignment.
        /// </summary>
        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                OnPropertyChanged("IsEditMode");
            }
        }

        private bool _expandTabVisibility;
        /// <summary>
        /// 扩展分类按钮是否显示(一级菜单)
        /// </summary>
        public bool ExpandTabVisibility
        {
            // Starts false, so the expand button for the first-level tabs is off until enabled.
            get { return _expandTabVisibility; }
            set
            {
                _expandTabVisibility = value;
                OnPropertyChanged("ExpandTabVisibility");
            }
        }

        /// <summary>
        /// Starts true, so the goods list takes hits until this is set false.
        /// </summary>
        private bool _goodsListIsHitTestVisible = true;
        /// <summary>
        /// 商品列表是否可点击
        /// </summary>
        public bool GoodsListIsHitTestVisible
        {
            get { return _goodsListIsHitTestVisible; }
            set
            {
                _goodsListIsHitTestVisible = value;
                OnPropertyChanged("GoodsListIsHitTestVisible");
            }
        }
    }

    /// <summary>
    /// Only Is_select, IsCurrent, Itemwidth and Itemheight notify. cls_no, cls_name and can_edit
    /// are plain auto-properties, so changing them after binding sends no notification.
    /// </summary>
    public class SettingPreTabinfoModel : BaseModel
    {
        /// <summary>
        ///     分类编码
        /// </summary>
        public string cls_no { get; set; }

        /// <summary>
        ///     分类名
        /// </summary>
        public string cls_name { get; set; }

        /// <summary>
        ///     是否被选择
        /// </summary>
        public bool Is_select
        {
            // Is_select and IsCurrent are separate flags, so a tab can be selected without being
            // current, or the reverse.
            get { return _is_select; }
            set
            {
                _is_select = value;
                OnPropertyChanged("Is_select");
            }
        }

        /// <summary>
        ///     是否为当前选中tab
        /// </summary>
        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                // Setting IsCurrent on one row does not clear it on other rows; callers must reset
                // the rest.
                _isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        //是否可编辑
        public string can_edit { get; set; }

        /// <summary>
        /// Backing fields declared after their properties; they start false.
        /// </summary>
        private bool _is_select;
        private bool _isCurrent;

        /// <summary>
        /// 宽
        /// </summary>
        public double Itemwidth
        {
            // Per-row width, independent of the dialog-level ItemWidth values.
            get { return _itemwidth; }
            set
            {
                _itemwidth = value;
                OnPropertyChanged("Itemwidth");
            }
        }
        private double _itemwidth;
        /// <summary>
        /// 高
        /// </summary>
        public double Itemheight
        {
            // Per-row height, starting at 0 until assigned.
            get { return _itemheight; }
            set
            {
                _itemheight = value;
                OnPropertyChanged("Itemheight");
            }
        }
        private double _itemheight;
    }

    /// <summary>
    /// Every property except Is_Preset_Item notifies on assignment.
    /// </summary>
    public class QueryItemClsModel : BaseModel
    {
        /// <summary>
        /// Plain auto-property with no notification; it is a string, not a bool.
        /// </summary>
        public string Is_Preset_Item { get; set; }
        public string Row
        {
            // Row is kept as a string, so ordering rows by it is textual unless parsed.
            get { return row; }
            set
            {
                row = value;
                OnPropertyChanged("Row");
            }
        }

        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                OnPropertyChanged("Code");
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// IsSelect and IsOpenHotKey are independent flags that start false.
        /// </summary>
        public bool IsSelect
        {
            get { return isselect; }
            set
            {
                isselect = value;
                OnPropertyChanged("IsSelect");
            }
        }

        public bool IsOpenHotKey
        {
            get { return isOpenHotKey; }
            set
            {
                isOpenHotKey = value;
                OnPropertyChanged("IsOpenHotKey");
            }
        }

        public string OpText
        {
            get { return opText; }
            set
            {
                opText = value;
                OnPropertyChanged("OpText");
            }
        }

        /// <summary>
        /// OpText starts as a non-null empty string, while row, code and name start null until set.
        /// </summary>
        private string opText = "";
        private string row;
        private string code;
        private string name;
        private bool isselect;
        private bool isOpenHotKey;
    }
}
