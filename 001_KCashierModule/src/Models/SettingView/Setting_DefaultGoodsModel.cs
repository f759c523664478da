/*
 * Holds the bindable state of a settings screen for preset goods: font sizes, region and column
 * widths, display toggles, a tip overlay, a loading flag, and three collections of tabs and goods.
 * Setting_DefaultGoodsModel owns TabList, EndTabList and GoodsList, whose items are
 * Setting_PreTabinfoModel and Setting_PreGoodsModel instances with their own width, current and
 * edit flags. Nearly every setter only stores and notifies. The exceptions derive other
 * properties: IconType rewrites Icon, PreSmallFontChecked recomputes NameFont, and RadioContent5
 * and RadioContent7 rebuild their label strings. No property validates its input, and none of the
 * collections has an initializer.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using K.Core;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using K.Controls.Properties;

namespace K.CashierModule.Models.SettingView
{
    /// <summary>
    /// Each notifying setter passes the property name as a string literal to OnPropertyChanged, so
    /// renaming a property means updating that literal as well, or notifications will carry the old
    /// name.
    /// </summary>
    public class Setting_DefaultGoodsModel: BaseModel
    {
        /// <summary>
        /// Default font sizes are 24 for the tab text, 28 for toggle and radio buttons and 28 for
        /// goods names; 28 is also the value PreSmallFontChecked's setter picks when the small font
        /// is not in effect.
        /// </summary>
        private double _allTabSize = 24;//Tab页12字字符大小
        private double _togBtnSize = 28;
        private double _radioBtnSize = 28;
        private double nameFont = 28;
        private bool _isErpManagement;//是否是erp
        /// <summary>
        /// Both tab widths start at 0 until a caller assigns them.
        /// </summary>
        private double _tabItemWidth;
        private double _tabAllItemWidth;
        /// <summary>
        /// Default layout widths are 470 for the goods region, 330 and 360 for the two top-left
        /// text blocks and 305 for the top-left button.
        /// </summary>
        private double _rightRegionWidth = 470;
        private double leftTopText2Width = 330;
        private double leftTopText3Width = 360;
        private double leftTopButtonWidth = 305;
        private bool _isShowTip;
        private string _tipTxt;
        private string _icon;
        private IconTypes _iconType;
        /// <summary>
        /// Defaults to SelectionMode.Single, the enum's zero value.
        /// </summary>
        private SelectionMode _listSelectMode;
        private bool _showLoading;
        private bool _isNotData;
        private bool _isEditMode;
        private bool _deleteVis;
        private bool _deleteTextVis;
        /// <summary>
        /// Page and goods counts start at 0 and change only when assigned, independently of
        /// GoodsList.
        /// </summary>
        private int _pageNum;
        private int _goodsNum;
        /// <summary>
        /// Both column flags start true, while RadioCheck_7 starts true and RadioCheck_5 starts
        /// false. The class does not link these flags, so each changes only when assigned.
        /// </summary>
        private bool _column5Vis = true;
        private bool _column7Vis = true;
        private bool _oneLineShow;
        private bool _twoLineShow;
        /// <summary>
        /// Column and radius widths both default to 136, and the weighing area width to 334.
        /// </summary>
        private double _columnWidth = 136;
        private double _radiusWidth = 136;

        private double _weighMaxWidth = 334;
        private bool _expandTabVisibility;

        private bool _expandEndTabVisibility;
        private bool _expandTabIsChecked;

        private bool _expandTab_Two_IsChecked;

        //称重相关
        private bool _weighIsChecked;
        private bool _weighIsEnabled;

        #region 取货凭条相关
        /// <summary>
        /// The receipt-list flags start false, so NameFont keeps its default of 28 until
        /// PreSmallFontChecked is assigned.
        /// </summary>
        private bool _showPreImg; //取货凭条列表数字键
        private bool _preImgChecked; //取货凭条列表数字键
        private bool _preSmallFontChecked; //取货凭条列表小字号
        private bool isShowSmallFont;
        #endregion
        #region 搜索相关
        private bool _inputSearchIsChecked; // 搜索框录入
        #endregion

        #region 提示语
        private bool _showTip_InputSeach;
        private bool _showTip_PreImg;
        #endregion

        #region 结账，预打印按钮标签和按钮快捷键

        private bool _classifyChecked;
        private bool _saleIsChecked;

        #endregion

        #region 预设商品键盘

        private bool _presetItemKeyboardIsChecked; // 预设商品键盘
        #endregion
        #region 列数设置
        private bool _radioCheck_3;

        /// <summary>
        /// RadioContent5Str starts null and RadioContent7Str starts as the bare "7". Each Str field
        /// is rebuilt with the columns label only when its RadioContent setter runs, so until then
        /// neither shows the label.
        /// </summary>
        private string _radioContent5str;
        private string _radioContent5 = "5";
        private bool _radioCheck_5;

        private string _radioContent7 = "7";
        private string _radioContent7Str = "7";
        private bool _radioCheck_7 = true;

        #endregion

        #region 获取会员

        private bool _oneLineScopeShow;
        private bool _twoLineScopeShow;

        private bool _radioRadiusIsEnabled;
        /// <summary>
        /// The radius options start with Merchant selected and POS and Store cleared. The setters
        /// do not clear the other two when one is set.
        /// </summary>
        private bool _radioRadius_POS;
        private bool _radioRadius_Store;
        private bool _radioRadius_Merchant = true;

        #endregion
        /// <summary>
        /// Hit testing on the goods list is on by default.
        /// </summary>
        private bool _goodsListIsHitTestVisible = true;
        #region 商品列表高度

        private double _scrollViewerMinHeight;

        #endregion

        public double AllTabSize
        {
            get => _allTabSize;
            set
            {
                _allTabSize = value;
                OnPropertyChanged("AllTabSize");
            }
        }
        public double TogBtnSize
        {
            get => _togBtnSize;
            set
            {
                _togBtnSize = value;
                OnPropertyChanged("TogBtnSize");
            }
        }
        public double RadioBtnSize
        {
            get => _radioBtnSize;
            set
            {
                _radioBtnSize = value;
                OnPropertyChanged("RadioBtnSize");
            }
        }

        /// <summary>
        /// 是否是erp模式
        /// </summary>
        public bool IsErpManagement
        {
            // Stored flag only; nothing in this class changes other settings when it flips.
            get => _isErpManagement;
            set
            {
                _isErpManagement = value;
                OnPropertyChanged("IsErpManagement");
            }
        }   /// <summary>
        /// 预设商品单个宽度
        /// </summary>
        public double TabItemWidth
        {
            get => _tabItemWidth;
            set
            {
                _tabItemWidth = value;
                OnPropertyChanged("TabItemWidth");
            }
        }

        /// <summary>
        /// 预设商品整个宽度
        /// </summary>
        public double TabAllItemWidth
        {
            get => _tabAllItemWidth;
            set
            {
                _tabAllItemWidth = value;
                OnPropertyChanged("TabAllItemWidth");
            }
        }

        public double NameFont
        {
            get => nameFont;
            set
            {
                nameFont = value;
                OnPropertyChanged("NameFont");
            }
        }

        #region 提醒界面

        /// <summary>
        /// The tip overlay state, IsShowTip, TipTxt and the icon pair, changes piece by piece, so
        /// showing a tip with new text means setting each property.
        /// </summary>
        public bool IsShowTip
        {
            get => _isShowTip;
            set
            {
                _isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }

        public string TipTxt
        {
            get => _tipTxt;
            set
            {
                _tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        public string Icon
        {
            get => _icon;
            set
            {
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public IconTypes IconType
        {
            get => _iconType;
            set
            {
                // Icon is written before _iconType, so Icon's notification is raised first. Icon
                // then holds the text EnumHelper.GetEnumDescription returns for the value, and
                // assigning Icon directly later leaves IconType unchanged.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                _iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        #endregion

        public SelectionMode ListSelectMode
        {
            get => _listSelectMode;
            set
            {
                _listSelectMode = value;
                OnPropertyChanged("ListSelectMode");
            }
        }
        /// <summary>
        /// 商品区宽度
        /// </summary>
        public double RightRegionWidth
        {
            get => _rightRegionWidth;
            set
            {
                _rightRegionWidth = value;
                OnPropertyChanged("RightRegionWidth");
            }
        }

        public double LeftTopText2Width
        {
            get => leftTopText2Width;
            set
            {
                leftTopText2Width = value;
                OnPropertyChanged("LeftTopText2Width");
            }
        }

        public double LeftTopText3Width
        {
            get => leftTopText3Width;
            set
            {
                leftTopText3Width = value;
                OnPropertyChanged("LeftTopText3Width");
            }
        }

        public double LeftTopButtonWidth
        {
            get => leftTopButtonWidth;
            set
            {
                leftTopButtonWidth = value;
                OnPropertyChanged("LeftTopButtonWidth");
            }
        }

        #region loading界面

        /// <summary>
        /// The loading flag is independent of IsNotData, so both can be true at once.
        /// </summary>
        public bool ShowLoading
        {
            get => _showLoading;
            set
            {
                _showLoading = value;
                OnPropertyChanged("ShowLoading");
            }
        }

        #endregion

        /// <summary>
        /// 是否有商品
        /// </summary>
        public bool IsNotData
        {
            get => _isNotData;
            set
            {
                _isNotData = value;
                OnPropertyChanged("IsNotData");
            }
        }

        /// <summary>
        /// 展示如退、反审页面编辑模式
        /// </summary>
        public bool IsEditMode
        {
            // Does not propagate to the IsEdit flags of tab or goods items; each item's flag
            // changes only when set on that item.
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                OnPropertyChanged("IsEditMode");
            }
        }

        /// <summary>
        /// DeleteVis and DeleteTextVis are separate flags with no link to IsEditMode.
        /// </summary>
        public bool DeleteVis
        {
            get => _deleteVis;
            set
            {
                _deleteVis = value;
                OnPropertyChanged("DeleteVis");
            }
        }

        public bool DeleteTextVis
        {
            get => _deleteTextVis;
            set
            {
                _deleteTextVis = value;
                OnPropertyChanged("DeleteTextVis");
            }
        }

        /// <summary>
        /// 预设商品页数
        /// </summary>
        public int PageNum
        {
            get => _pageNum;
            set
            {
                _pageNum = value;
                OnPropertyChanged("PageNum");
            }
        }
        /// <summary>
        /// 预设商品数量
        /// </summary>
        public int GoodsNum
        {
            get => _goodsNum;
            set
            {
                _goodsNum = value;
                OnPropertyChanged("GoodsNum");
            }
        }

        /// <summary>
        /// 是否选择5列(其他都是7列)
        /// </summary>
        public bool Column5Vis
        {
            get => _column5Vis;
            set
            {
                _column5Vis = value;
                OnPropertyChanged("Column5Vis");
            }
        }
        public bool Column7Vis
        {
            get => _column7Vis;
            set
            {
                _column7Vis = value;
                OnPropertyChanged("Column7Vis");
            }
        }

        /// <summary>
        /// 展示内容1行
        /// </summary>
        public bool OneLineShow
        {
            // OneLineShow and TwoLineShow do not exclude each other here; both may be true or both
            // false.
            get => _oneLineShow;
            set
            {
                _oneLineShow = value;
                OnPropertyChanged("OneLineShow");
            }
        }

        /// <summary>
        /// 展示内容2行
        /// </summary>
        public bool TwoLineShow
        {
            get => _twoLineShow;
            set
            {
                _twoLineShow = value;
                OnPropertyChanged("TwoLineShow");
            }
        }

        /// <summary>
        /// 一页最大宽度
        /// </summary>
        public double ColumnWidth
        {
            get => _columnWidth;
            set
            {
                _columnWidth = value;
                OnPropertyChanged("ColumnWidth");
            }
        }

        /// <summary>
        /// 弧形布局宽度
        /// </summary>
        public double RadiusWidth
        {
            get => _radiusWidth;
            set
            {
                _radiusWidth = value;
                OnPropertyChanged("RadiusWidth");
            }
        }

        /// <summary>
        /// 称重区域最大宽度
        /// </summary>
        public double WeighMaxWidth
        {
            get => _weighMaxWidth;
            set
            {
                _weighMaxWidth = value;
                OnPropertyChanged("WeighMaxWidth");
            }
        }

        /// <summary>
        /// 是否展示Tab展开页面
        /// </summary>
        public bool ExpandTabVisibility
        {
            // The visibility flags for the two expand tabs and their checked states are four
            // independent booleans.
            get => _expandTabVisibility;
            set
            {
                _expandTabVisibility = value;
                OnPropertyChanged("ExpandTabVisibility");
            }
        }

        public bool ExpandEndTabVisibility
        {
            get => _expandEndTabVisibility;
            set
            {
                _expandEndTabVisibility = value;
                OnPropertyChanged("ExpandEndTabVisibility");
            }
        }
        /// <summary>
        /// Tab是否展开选中
        /// </summary>
        public bool ExpandTabIsChecked
        {
            get => _expandTabIsChecked;
            set
            {
                _expandTabIsChecked = value;
                OnPropertyChanged("ExpandTabIsChecked");
            }
        }

        /// <summary>
        /// Tab二是否展开选中
        /// </summary>
        public bool ExpandTab_Two_IsChecked
        {
            get => _expandTab_Two_IsChecked;
            set
            {
                _expandTab_Two_IsChecked = value;
                OnPropertyChanged("ExpandTab_Two_IsChecked");
            }
        }

        #region 称重

        /// <summary>
        /// WeighIsChecked is not forced to false when WeighIsEnabled is set to false.
        /// </summary>
        public bool WeighIsChecked
        {
            get => _weighIsChecked;
            set
            {
                _weighIsChecked = value;
                OnPropertyChanged("WeighIsChecked");
            }
        }

        public bool WeighIsEnabled
        {
            get => _weighIsEnabled;
            set
            {
                _weighIsEnabled = value;
                OnPropertyChanged("WeighIsEnabled");
            }
        }
        #endregion

        #region 取货凭条列表

        /// <summary>
        /// 取货凭条是否入口
        /// </summary>
        public bool ShowPreImg
        {
            get => _showPreImg;
            set
            {
                _showPreImg = value;
                OnPropertyChanged("ShowPreImg");
            }
        }

        /// <summary>
        /// 取货凭条是否展示数字键
        /// </summary>
        public bool PreImgChecked
        {
            get => _preImgChecked;
            set
            {
                _preImgChecked = value;
                OnPropertyChanged("PreImgChecked");
            }
        }

        /// <summary>
        /// 取货凭条是否使用小字号
        /// </summary>
        public bool PreSmallFontChecked
        {
            get => _preSmallFontChecked;
            set
            {
                _preSmallFontChecked = value;
                OnPropertyChanged("PreSmallFontChecked");
                // Recomputed after PreSmallFontChecked's own notification. With
                // GlobalClass.IsNewUI true and the flag true, NameFont becomes 20; any other
                // combination gives 28, so with IsNewUI false, checking the option still yields
                // 28. IsNewUI is read only at the moment of the set, so a later change to it does
                // not update NameFont until this setter runs again. Only this model's NameFont
                // changes, not that of the Setting_PreGoodsModel items.
                NameFont = GlobalClass.IsNewUI && PreSmallFontChecked ? 20 : 28;
            }
        }

        /// <summary>
        /// Separate from PreSmallFontChecked, so setting it does not change NameFont.
        /// </summary>
        public bool IsShowSmallFont
        {
            get => isShowSmallFont;
            set
            {
                isShowSmallFont = value;
                OnPropertyChanged("IsShowSmallFont");
            }
        }
        #endregion

        #region 搜索相关

        /// <summary>
        /// 搜索框录入功能
        /// </summary>
        public bool InputSearchIsChecked
        {
            get => _inputSearchIsChecked;
            set
            {
                _inputSearchIsChecked = value;
                OnPropertyChanged("InputSearchIsChecked");
            }
        }
        #endregion

        #region 提示语
        /// <summary>
        /// Tip flags for the search-input and receipt options. They do not follow
        /// InputSearchIsChecked or PreImgChecked.
        /// </summary>
        public bool ShowTip_InputSeach
        {
            get => _showTip_InputSeach;
            set
            {
                _showTip_InputSeach = value;
                OnPropertyChanged("ShowTip_InputSeach");
            }
        }
        public bool ShowTip_PreImg
        {
            get => _showTip_PreImg;
            set
            {
                _showTip_PreImg = value;
                OnPropertyChanged("ShowTip_PreImg");
            }
        }

        #endregion

        #region 结账，预打印按钮标签和按钮快捷键

        public bool ClassifyChecked
        {
            get => _classifyChecked;
            set
            {
                _classifyChecked = value;
                OnPropertyChanged("ClassifyChecked");
            }
        }
        public bool SaleIsChecked
        {
            get => _saleIsChecked;
            set
            {
                _saleIsChecked = value;
                OnPropertyChanged("SaleIsChecked");
            }
        }

        #endregion

        #region 预设商品键盘

        public bool PresetItemKeyboardIsChecked
        {
            get => _presetItemKeyboardIsChecked;
            set
            {
                _presetItemKeyboardIsChecked = value;
                OnPropertyChanged("PresetItemKeyboardIsChecked");
            }
        }
        #endregion

        #region 列数设置

        /// <summary>
        /// The radio flags for 3, 5 and 7 columns are stored separately. Setting one to true
        /// neither clears the others nor changes Column5Vis or Column7Vis.
        /// </summary>
        public bool RadioCheck_3
        {
            get => _radioCheck_3;
            set
            {
                _radioCheck_3 = value;
                OnPropertyChanged("RadioCheck_3");
            }
        }

        public string RadioContent5
        {
            get => _radioContent5;
            set
            {
                _radioContent5 = value;
                // Rebuilds the label before notifying: setting "5" gives "5" followed by
                // Lang.label_columns, and RadioContent5Str's notification is raised before
                // RadioContent5's. A null value yields just the label, because string
                // concatenation treats null as empty.
                RadioContent5Str = _radioContent5 + Lang.label_columns;
                OnPropertyChanged("RadioContent5");
            }
        }

        /// <summary>
        /// 加列的界面的字符
        /// </summary>
        public string RadioContent5Str
        {
            get => _radioContent5str;
            set
            {
                _radioContent5str = value;
                OnPropertyChanged("RadioContent5Str");
            }
        }

        public bool RadioCheck_5
        {
            get => _radioCheck_5;
            set
            {
                _radioCheck_5 = value;
                OnPropertyChanged("RadioCheck_5");
            }
        }

        public string RadioContent7
        {
            get => _radioContent7;
            set
            {
                _radioContent7 = value;
                // The same rebuild for the seven-column option: the label becomes the new value
                // plus Lang.label_columns, replacing the bare "7" it starts with.
                RadioContent7Str = _radioContent7 + Lang.label_columns;
                OnPropertyChanged("RadioContent7");
            }
        }
        /// <summary>
        /// 加列的界面的字符
        /// </summary>
        public string RadioContent7Str
        {
            get => _radioContent7Str;
            set
            {
                _radioContent7Str = value;
                OnPropertyChanged("RadioContent7Str");
            }
        }

        public bool RadioCheck_7
        {
            get => _radioCheck_7;
            set

            {
                _radioCheck_7 = value;
                OnPropertyChanged("RadioCheck_7");
            }
        }
        #endregion

        #region 获取会员
        public bool OneLineScopeShow
        {
            get => _oneLineScopeShow;
            set
            {
                _oneLineScopeShow = value;
                OnPropertyChanged("OneLineScopeShow");
            }
        }

        public bool TwoLineScopeShow
        {
            get => _twoLineScopeShow;
            set
            {
                _twoLineScopeShow = value;
                OnPropertyChanged("TwoLineScopeShow");
            }
        }

        public bool RadioRadiusIsEnabled
        {
            get => _radioRadiusIsEnabled;
            set
            {
                _radioRadiusIsEnabled = value;
                OnPropertyChanged("RadioRadiusIsEnabled");
            }
        }
        public bool RadioRadius_POS
        {
            get => _radioRadius_POS;
            set
            {
                _radioRadius_POS = value;
                OnPropertyChanged("RadioRadius_POS");
            }
        }
        public bool RadioRadius_Store
        {
            get => _radioRadius_Store;
            set
            {
                _radioRadius_Store = value;
                OnPropertyChanged("RadioRadius_Store");
            }
        }
        public bool RadioRadius_Merchant { get => _radioRadius_Merchant;
            set {
                _radioRadius_Merchant = value;
                OnPropertyChanged("RadioRadius_Merchant");
            } }
        public bool GoodsListIsHitTestVisible { get => _goodsListIsHitTestVisible;
            set {
                _goodsListIsHitTestVisible = value;
                OnPropertyChanged("GoodsListIsHitTestVisible");
            } }
        #endregion

        #region 商品列表高度

        /// <summary>
        /// 商品最小高度
        /// </summary>
        public double ScrollViewerMinHeight
        {
            // Starts at 0 and is not derived from the number of goods.
            get => _scrollViewerMinHeight;
            set
            {
                _scrollViewerMinHeight = value;
                OnPropertyChanged("ScrollViewerMinHeight");
            }
        }

        #endregion

        /// <summary>
        /// The first and last indexes are plain auto-properties without notification, and nothing
        /// here keeps them within the bounds of TabList or EndTabList.
        /// </summary>
        public int FirstCurrentIndex { set; get; }

        public int EndCurrentIndex { set; get; }

        /// <summary>
        /// Replacing TabList notifies, while adding or removing tabs raises only the collection's
        /// own change events. Its backing field, like those of EndTabList and GoodsList, is null
        /// until assigned.
        /// </summary>
        public ObservableCollection<Setting_PreTabinfoModel> TabList
        {
            get => _tabList;
            set
            {
                _tabList = value;
                OnPropertyChanged("TabList");
            }
        }

        /// <summary>
        /// A second tab collection with the same item type. Replacing it notifies, and the class
        /// does not keep its items apart from those in TabList.
        /// </summary>
        public ObservableCollection<Setting_PreTabinfoModel> EndTabList
        {
            get => _endTabList;
            set
            {
                _endTabList = value;
                OnPropertyChanged("EndTabList");
            }
        }
        /// <summary>
        /// Plain string with no notification, and the class does not sync it with the IsCurrent
        /// flags of the tab items.
        /// </summary>
        public string Current_Tab { get; set; }

        public ObservableCollection<Setting_PreGoodsModel> GoodsList
        {
            get => _goodsList;
            set
            {
                _goodsList = value;
                OnPropertyChanged("GoodsList");
            }
        }

        /// <summary>
        /// Backing fields for the three collections, declared after their properties, which C#
        /// allows within a class.
        /// </summary>
        private ObservableCollection<Setting_PreTabinfoModel> _tabList;
        private ObservableCollection<Setting_PreTabinfoModel> _endTabList;
        private ObservableCollection<Setting_PreGoodsModel> _goodsList;
    }

    /// <summary>
    /// One tab entry. tab_no, tab_name, codes and can_edit are plain string auto-properties, so
    /// can_edit is compared as text rather than as a bool, while the width, current and edit values
    /// notify on change.
    /// </summary>
    public class Setting_PreTabinfoModel: BaseModel
    {
        private double _itemWidth;
        private double _allItemWidth;
        /// <summary>
        /// IsCurrent and IsEdit start false, and making one tab current does not clear IsCurrent on
        /// the others.
        /// </summary>
        private bool _isCurrent;
        private bool _isEdit;

        public string tab_no { get; set; }
        public string tab_name { get; set; }
        public string codes { get; set; }
        public string can_edit { get; set; }

        /// <summary>
        /// tab页长度
        /// </summary>
        public double ItemWidth
        {
            // ItemWidth and AllItemWidth are stored per tab, not derived from the settings model's
            // TabItemWidth or TabAllItemWidth.
            get => _itemWidth;
            set
            {
                _itemWidth = value;
                OnPropertyChanged("ItemWidth");
            }
        }

        /// <summary>
        /// tab页总长度
        /// </summary>
        public double AllItemWidth
        {
            get => _allItemWidth;
            set
            {
                _allItemWidth = value;
                OnPropertyChanged("AllItemWidth");
            }
        }

        /// <summary>
        /// 是否当前tab
        /// </summary>
        public bool IsCurrent
        {
            get => _isCurrent;
            set
            {
                _isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        /// <summary>
        /// 是否编辑操作
        /// </summary>
        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                _isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }
    }
    public class Setting_PreGoodsModel: BaseModel
    {
        /// <summary>
        /// The item name font defaults to 26, independent of the settings model's NameFont of 28 or
        /// 20, and PreSmallFontChecked does not touch it.
        /// </summary>
        private double nameFont = 26;
        private bool _isEdit;

        /// <summary>
        /// The goods fields, including the price in Sale_Price, are strings stored as assigned that
        /// raise no notification; only IsEdit and NameFont notify.
        /// </summary>
        public string Name { get; set; }
        public string Code { get; set; }
        public string Short_Code { get; set; }
        public string Sale_Price { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// 是否是编辑状态
        /// </summary>
        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                _isEdit = value;
                OnPropertyChanged("IsEdit");
            }
        }

        public double NameFont
        {
            get => nameFont;
            set
            {
                nameFont = value;
                OnPropertyChanged("NameFont");
            }
        }

        public string key { get; set; }
    }
}
