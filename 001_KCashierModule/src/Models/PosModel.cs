/*
 * Holds the cashier screen's settings state for binding: mostly boolean switches, plus operate
 * mode, language, preset-item and font values. Most setters store the value and then raise change
 * notification under the property's name, with no equality check, so every assignment notifies. A
 * few setters also drive other properties. The quick-menu settings button depends on both
 * IsHotMenuShow and the chosen operate mode name. A client-preset value of "0" turns ShowPrePath
 * on. The auto-properties InterfaceShowPreItem, HasPreItemChanged, PreItemColCount and
 * OldPreItemColCount raise no notification, so a bound view does not see later changes to them.
 */
using K.Controls.Properties;
using K.Core.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.Models
{
    public class PosModel : BaseModel
    {
        /// <summary>
        /// Starts empty. OperateModeName looks up names here, not in OperateModeList, so the
        /// mode-dependent button logic only finds a match for entries loaded into this collection.
        /// </summary>
        private ObservableCollection<ComBoBoxEntity> operateModes = new ObservableCollection<ComBoBoxEntity>();

        /// <summary>
        /// A new three-entry list is built on every read, so the labels come from Lang at the
        /// moment of the read. Two reads never return the same instance, and editing the returned
        /// list changes nothing stored.
        /// </summary>
        public List<ComBoBoxEntity> OperateModeList
        {
            get
            {
                return new List<ComBoBoxEntity>()
                {
                    new ComBoBoxEntity(){ Key="0",Value=Lang.label_keyboard_only_mode},
                    new ComBoBoxEntity(){ Key="1",Value=Lang.label_pure_touch_mode},
                    new ComBoBoxEntity(){ Key="2",Value=Lang.label_mixed_mode}
                };
            }
        }
        /// <summary>
        /// Replacing the collection raises OperateModes. Adding or removing entries on the current
        /// instance notifies through the collection itself.
        /// </summary>
        public ObservableCollection<ComBoBoxEntity> OperateModes
        {
            get { return operateModes; }
            set
            {
                operateModes = value;
                // The notification names are string literals and must match the property names
                // exactly, or bound views stop refreshing after a rename.
                OnPropertyChanged("OperateModes");
            }
        }
        private string operateModeName;

        /// <summary>
        /// 操作模式
        /// </summary>
        public string OperateModeName
        {
            get { return operateModeName; }
            set
            {
                operateModeName = value;
                // The name is announced before the button flag is recomputed, so a handler on
                // OperateModeName still sees the old IsShowQuickMenuSettingBtn value.
                OnPropertyChanged("OperateModeName");
                // The button state is recomputed only while the hot menu is shown. Otherwise
                // IsHotMenuShow's setter has already forced it off, and only the name changes.
                if (IsHotMenuShow)
                {
                    // Matching is by display text against OperateModes. With no match or a null
                    // name the key is null, TryParse returns false and the button keeps its
                    // previous state. Enum.TryParse also accepts numeric text, so a key of "1"
                    // parses to the member whose underlying value is 1.
                    bool isConvert = Enum.TryParse(OperateModes.FirstOrDefault(x => x.Value == operateModeName)?.Key, out OperateModeEnum operateModeEnum);
                    if (isConvert)
                    {
                        // Touch mode and mixed mode show the settings button; any other mode that
                        // parses hides it.
                        if (operateModeEnum == OperateModeEnum.TouchMode || operateModeEnum == OperateModeEnum.MixedMode)
                        {
                            IsShowQuickMenuSettingBtn = true;
                        }
                        else
                        {
                            IsShowQuickMenuSettingBtn = false;
                        }
                    }
                }
            }
        }

        private bool isHotMenuShow = false;

        /// <summary>
        /// Turning the menu off clears the quick-menu button. Turning it on does not recompute the
        /// button from the current mode. When both change, set this before OperateModeName, or the
        /// button stays off until the name is assigned again.
        /// </summary>
        public bool IsHotMenuShow
        {
            get { return isHotMenuShow; }
            set
            {
                isHotMenuShow = value;
                OnPropertyChanged("IsHotMenuShow");
                if (!isHotMenuShow)
                {
                    IsShowQuickMenuSettingBtn = false;
                }
            }
        }
        private bool isShowQuickMenuSettingBtn = false;

        /// <summary>
        /// 是否显示快捷面板设置按钮
        /// </summary>
        public bool IsShowQuickMenuSettingBtn
        {
            get { return isShowQuickMenuSettingBtn; }
            set
            {
                // Written directly or by the OperateModeName and IsHotMenuShow setters; whichever
                // assignment runs last decides the value.
                isShowQuickMenuSettingBtn = value;
                OnPropertyChanged("IsShowQuickMenuSettingBtn");
            }
        }


        /// <summary>
        /// Interface_ShowPresetItem是否显示预设商品按钮
        /// </summary>
        public bool InterfaceShowPreItem { get; set; }

        /// <summary>
        /// 库中预设商品是否发生修改
        /// </summary>
        public bool HasPreItemChanged { get; set; }

        private string txt;

        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }

        ///预设商品计数大小（第1个数字3为3列，第2个数字1：标准；2：大号；3：超大）
        public string PreItemColCount { get; set; } = "3";

        ///预设商品计数大小（记录商品计数大小，计算增加高度相关，判断完就重置）
        public string OldPreItemColCount { get; set; } = "3";

        /// <summary>
        /// Starts as "zh". Nothing here checks that the value matches an entry in LangList.
        /// </summary>
        private string _langsName = "zh";
        //当前界面语言
        public string LangsName
        {
            get { return _langsName; }
            set
            {
                _langsName = value;
                OnPropertyChanged("LangsName");
            }
        }

        /// <summary>
        /// Starts empty and non-null, so it can be bound before any list is assigned.
        /// </summary>
        private ObservableCollection<ComBoBoxEntity> _langList = new ObservableCollection<ComBoBoxEntity>();
        public ObservableCollection<ComBoBoxEntity> LangList
        {
            get { return _langList; }
            set
            {
                _langList = value;
                OnPropertyChanged("LangList");
            }
        }

        private bool _isPosnumberEnabled;

        public bool IsPosnumberEnabled
        {
            get { return _isPosnumberEnabled; }
            set
            {
                this._isPosnumberEnabled = value;
                OnPropertyChanged("IsPosnumberEnabled");
            }
        }

        private bool _isSlide;

        public bool IsSlide
        {
            get { return _isSlide; }
            set
            {
                _isSlide = value;
                OnPropertyChanged("IsSlide");
            }
        }

        private bool isProxy;

        public bool IsProxy
        {
            get { return isProxy; }
            set
            {
                isProxy = value;
                OnPropertyChanged("IsProxy");
            }
        }

        private bool _presetItemScopeDisable;
        public bool PresetItemScopeDisable
        {
            get { return _presetItemScopeDisable; }
            set
            {
                this._presetItemScopeDisable = value;
                OnPropertyChanged("PresetItemScopeDisable");
            }
        }
        private bool _isShowPresetItemDisable;
        public bool IsShowPresetItemDisable
        {
            get { return _isShowPresetItemDisable; }
            set
            {
                this._isShowPresetItemDisable = value;
                OnPropertyChanged("IsShowPresetItemDisable");
            }
        }
        /// <summary>
        /// Held as text, unlike the neighbouring flags; this class attaches no meaning to its
        /// values.
        /// </summary>
        private string isTake;

        public string IsTake
        {
            get { return isTake; }
            set
            {
                isTake = value;
                OnPropertyChanged("IsTake");
            }
        }
        /// <summary>
        /// ShowPreItem, IsShowPreItem and the plain InterfaceShowPreItem are separate values, and
        /// setting one leaves the others unchanged.
        /// </summary>
        private bool showPreItem;

        /// <summary>
        /// 预设商品显示判断
        /// </summary>

        public bool ShowPreItem
        {
            get { return showPreItem; }
            set
            {
                showPreItem = value;
                OnPropertyChanged("ShowPreItem");
            }
        }

        /// <summary>
        /// ShowPreSettingBtn and ShowPreSettingPanel are stored independently; neither setter
        /// touches the other.
        /// </summary>
        private bool _showPreSettingBtn;

        public bool ShowPreSettingBtn
        {
            get { return _showPreSettingBtn; }
            set
            {
                _showPreSettingBtn = value;
                OnPropertyChanged("ShowPreSettingBtn");
            }
        }
        private bool _showPreSettingPanel;

        public bool ShowPreSettingPanel
        {
            get { return _showPreSettingPanel; }
            set
            {
                _showPreSettingPanel = value;
                OnPropertyChanged("ShowPreSettingPanel");
            }
        }
        private bool showPreTips;

        public bool ShowPreTips
        {
            get { return showPreTips; }
            set
            {
                showPreTips = value;
                OnPropertyChanged("ShowPreTips");
            }
        }
        /// <summary>
        /// Defaults to "1". It is kept as text and is not checked against any set of values here.
        /// </summary>
        private string preItemValidType = "1";
        public string PreItemValidType
        {
            get { return preItemValidType; }
            set
            {
                preItemValidType = value;
                OnPropertyChanged("PreItemValidType");
            }
        }

        private string _isclientsetpresetitem;
        /// <summary>
        /// //是否由客户端设置 前台预设菜单 INOUT_REQ1007
        /// </summary>
        public string Isclientsetpresetitem
        {
            get { return _isclientsetpresetitem; }
            set
            {
                _isclientsetpresetitem = value;
                // Only "0" turns ShowPrePath on. Any other value, null included, leaves
                // ShowPrePath as it was, so a later non-zero value does not hide it again.
                // ShowPrePath is announced before Isclientsetpresetitem.
                if (_isclientsetpresetitem == "0")
                {
                    ShowPrePath = true;
                }
                OnPropertyChanged("Isclientsetpresetitem");
            }
        }

        /// <summary>
        /// Starts with the localized settings label, read once when the model is created.
        /// </summary>
        private string preItemQty = Lang.bt_go_to_settings;
        public string PreItemQty
        {
            get { return preItemQty; }
            set
            {
                // The assigned value is discarded. Each set stores the settings label again, read
                // from Lang at that moment, and raises PreItemQty.
                preItemQty = Lang.bt_go_to_settings;
                OnPropertyChanged("PreItemQty");
            }
        }

        private bool hasPreItem;

        public bool HasPreItem
        {
            get { return hasPreItem; }
            set
            {
                hasPreItem = value;
                OnPropertyChanged("HasPreItem");
            }
        }


        /// <summary>
        /// IsProxy and IsShowProxy are separate fields; neither setter updates the other.
        /// </summary>
        private bool isShowProxy;
        public bool IsShowProxy
        {
            get { return isShowProxy; }
            set
            {
                isShowProxy = value;
                OnPropertyChanged("IsShowProxy");
            }
        }


        /// <summary>
        /// A plain switch with no default set, so it starts false like the other uninitialised
        /// flags.
        /// </summary>
        private bool isStoreidShow;
        public bool IsStoreidShow
        {
            get { return isStoreidShow; }
            set
            {
                isStoreidShow = value;
                OnPropertyChanged("IsStoreidShow");
            }
        }

        //预设商品应用界面以下参数
        private bool isShowPreItem;

        public bool IsShowPreItem
        {
            get { return isShowPreItem; }
            set
            {
                isShowPreItem = value;
                OnPropertyChanged("IsShowPreItem");
            }
        }
        private bool isCheckPreItem;

        public bool IsCheckPreItem
        {
            get { return isCheckPreItem; }
            set
            {
                isCheckPreItem = value;
                OnPropertyChanged("IsCheckPreItem");
            }
        }

        private bool isShowDoubleScreen;

        public bool IsShowDoubleScreen
        {
            get { return isShowDoubleScreen; }
            set
            {
                isShowDoubleScreen = value;
                OnPropertyChanged("IsShowDoubleScreen");
            }
        }

        /// <summary>
        /// The single and double manual-confirm switches are independent; turning one on does not
        /// change the other.
        /// </summary>
        private bool isShowManualConfirm;
        public bool IsShowManualConfirm
        {
            get { return isShowManualConfirm; }
            set
            {
                isShowManualConfirm = value;
                OnPropertyChanged("IsShowManualConfirm");
            }
        }
        private bool isShowTwoManualConfirm;
        public bool IsShowTwoManualConfirm
        {
            get { return isShowTwoManualConfirm; }
            set
            {
                isShowTwoManualConfirm = value;
                OnPropertyChanged("IsShowTwoManualConfirm");
            }
        }

        private bool _isShutdown;
        public bool IsShutdown
        {
            get { return this._isShutdown; }
            set
            {
                this._isShutdown = value;
                OnPropertyChanged("IsShutdown");
            }
        }

        private bool _isKgDisplay;

        public bool IsKgDisplay
        {
            get { return _isKgDisplay; }
            set
            {
                _isKgDisplay = value;
                OnPropertyChanged("IsKgDisplay");
            }
        }
        private bool _isUsernameDisplay;

        public bool IsUsernameDisplay
        {
            get { return _isUsernameDisplay; }
            set
            {
                this._isUsernameDisplay = value;
                OnPropertyChanged("IsUsernameDisplay");
            }
        }

        private bool _isCheckSale;

        public bool IsCheckSale
        {
            get { return _isCheckSale; }
            set
            {
                _isCheckSale = value;
                OnPropertyChanged("IsCheckSale");
            }
        }

        private bool _isLFCode;
        /// <summary>
        /// 最后一位Msg代码存在显示（如：&1203）
        /// </summary>
        public bool IsLFCode
        {
            get { return _isLFCode; }
            set
            {
                _isLFCode = value;
                OnPropertyChanged("IsLFCode");
            }
        }

        private bool isShowXdd;

        public bool IsShowXdd
        {
            get { return isShowXdd; }
            set
            {
                isShowXdd = value;
                OnPropertyChanged("IsShowXdd");
            }
        }


        private bool _isInputSearch;
        /// <summary>
        /// 手输code商品搜索
        /// </summary>
        public bool IsInputSearch
        {
            get { return this._isInputSearch; }
            set
            {
                this._isInputSearch = value;
                OnPropertyChanged("IsInputSearch");
            }
        }

        private bool _isWeighePiecework;

        public bool IsWeighePiecework
        {
            get { return _isWeighePiecework; }
            set
            {
                _isWeighePiecework = value;
                OnPropertyChanged("IsWeighePiecework");
            }
        }
        private bool isCheckXdd;

        public bool IsCheckXdd
        {
            get { return isCheckXdd; }
            set
            {
                isCheckXdd = value;
                OnPropertyChanged("IsCheckXdd");
            }
        }

        /// <summary>
        /// Starts true, so this switch is on before any configuration is applied.
        /// </summary>
        private bool isShowPos = true;

        /// <summary>
        /// pos可以手动改价
        /// </summary>
        public bool IsShowPos
        {
            get { return isShowPos; }
            set
            {
                isShowPos = value;
                OnPropertyChanged("IsShowPos");
            }
        }

        /// <summary>
        /// Starts true, like IsShowPos and IsItemMerge; the other flags in the class start false.
        /// </summary>
        private bool _isCashAnimation = true;
        /// <summary>
        /// 库存动画显示
        /// </summary>
        public bool IsCashAnimation
        {
            get { return _isCashAnimation; }
            set
            {
                _isCashAnimation = value;
                OnPropertyChanged("IsCashAnimation");
            }
        }

        /// <summary>
        /// Starts true; the setter only stores and notifies and does not touch ShowTip_ItemMerge.
        /// </summary>
        private bool _isItemMerge = true;

        public bool IsItemMerge
        {
            get { return _isItemMerge; }
            set
            {
                _isItemMerge = value;
                OnPropertyChanged("IsItemMerge");
            }
        }

        /// <summary>
        /// None of the ShowTip_ setters that follow change any other property; each is a plain
        /// stored flag.
        /// </summary>
        private bool _showTip_Animation;

        public bool ShowTip_Animation
        {
            get { return _showTip_Animation; }
            set
            {
                this._showTip_Animation = value;
                OnPropertyChanged("ShowTip_Animation");
            }
        }
        private bool _showPrePath;
        public bool ShowPrePath
        {
            get { return _showPrePath; }
            set
            {
                _showPrePath = value;
                OnPropertyChanged("ShowPrePath");
            }
        }

        private bool _showTip_Pre;

        public bool ShowTip_Pre
        {
            get { return _showTip_Pre; }
            set
            {
                this._showTip_Pre = value;
                OnPropertyChanged("ShowTip_Pre");
            }
        }

        private bool showTip_Xdd;

        public bool ShowTip_Xdd
        {
            get { return showTip_Xdd; }
            set
            {
                showTip_Xdd = value;
                OnPropertyChanged("ShowTip_Xdd");
            }
        }
        private bool _showTip_InputSeach;

        public bool ShowTip_InputSeach
        {
            get { return _showTip_InputSeach; }
            set
            {
                this._showTip_InputSeach = value;
                OnPropertyChanged("ShowTip_InputSeach");
            }
        }

        private bool _showTip_ManualConfirm;

        public bool ShowTip_ManualConfirm
        {
            get { return _showTip_ManualConfirm; }
            set
            {
                this._showTip_ManualConfirm = value;
                OnPropertyChanged("ShowTip_ManualConfirm");
            }
        }

        private bool _showTip_TwoManualConfirm;

        public bool ShowTip_TwoManualConfirm
        {
            get { return _showTip_TwoManualConfirm; }
            set
            {
                this._showTip_TwoManualConfirm = value;
                OnPropertyChanged("ShowTip_TwoManualConfirm");
            }
        }

        private bool _showTip_KgDisplay;

        public bool ShowTip_KgDisplay
        {
            get { return _showTip_KgDisplay; }
            set
            {
                this._showTip_KgDisplay = value;
                OnPropertyChanged("ShowTip_KgDisplay");
            }
        }

        private bool _showTip_UsernameDisplay;

        public bool ShowTip_UsernameDisplay
        {
            get { return _showTip_UsernameDisplay; }
            set
            {
                this._showTip_UsernameDisplay = value;
                OnPropertyChanged("ShowTip_UsernameDisplay");
            }
        }

        private bool _showTip_OperateDisplay;

        public bool ShowTip_OperateDisplay
        {
            get { return _showTip_OperateDisplay; }
            set
            {
                this._showTip_OperateDisplay = value;
                OnPropertyChanged("ShowTip_OperateDisplay");
            }
        }
        private bool _showTip_ItemMerge;

        public bool ShowTip_ItemMerge
        {
            get { return _showTip_ItemMerge; }
            set
            {
                _showTip_ItemMerge = value;
                OnPropertyChanged("ShowTip_ItemMerge");
            }
        }

        /// <summary>
        /// This switch and Cash_FontSize are separate; setting one never changes the other.
        /// </summary>
        private bool _showCashFontSize;

        public bool ShowCashFontSize
        {
            get { return _showCashFontSize; }
            set
            {
                _showCashFontSize = value;
                OnPropertyChanged("ShowCashFontSize");
            }
        }

        /// <summary>
        /// Starts at 28 and is not range-checked here, so zero or negative values are stored as
        /// given.
        /// </summary>
        private double _cash_FontSize = 28;

        public double Cash_FontSize
        {
            get { return _cash_FontSize; }
            set
            {
                _cash_FontSize = value;
                OnPropertyChanged("Cash_FontSize");
            }
        }

        /// <summary>
        /// 显示支店可变预设商品
        /// </summary>
        private bool showIsBranchPreItem;

        public bool ShowIsBranchPreItem
        {
            get { return showIsBranchPreItem; }
            set
            {
                showIsBranchPreItem = value;
                OnPropertyChanged("ShowIsBranchPreItem");
            }
        }

        /// <summary>
        /// 开启支店可变预设
        /// </summary>
        private bool isOpenBranchPreItem;

        public bool IsOpenBranchPreItem
        {
            get { return isOpenBranchPreItem; }
            set
            {
                isOpenBranchPreItem = value;
                OnPropertyChanged("IsOpenBranchPreItem");
            }
        }

        /// <summary>
        /// Independent of ShowIsBranchPreItem and IsOpenBranchPreItem; no setter here links the
        /// three.
        /// </summary>
        private bool isEnblendBranchPreItem;

        public bool IsEnblendBranchPreItem
        {
            get { return isEnblendBranchPreItem; }
            set
            {
                isEnblendBranchPreItem = value;
                OnPropertyChanged("IsEnblendBranchPreItem");
            }
        }

        private bool isplucodevalid;

        public bool IsPluCodeValid
        {
            get { return isplucodevalid; }
            set
            {
                isplucodevalid = value;
                OnPropertyChanged("IsPluCodeValid");
            }
        }

        private bool isLaunchVoice;

        public bool IsLaunchVoice
        {
            get { return isLaunchVoice; }
            set
            {
                isLaunchVoice = value;
                OnPropertyChanged("IsLaunchVoice");
            }
        }


        #region --- 弹框信息设置范围配置 ---

        /// <summary>
        /// 单行
        /// </summary>
        private bool _oneLineScopeShow;

        /// <summary>
        /// OneLineScopeShow and TwoLineScopeShow are stored independently. Setting one never clears
        /// the other, so both can be true at once.
        /// </summary>
        public bool OneLineScopeShow
        {
            get { return _oneLineScopeShow; }
            set
            {
                this._oneLineScopeShow = value;
                OnPropertyChanged("OneLineScopeShow");
            }
        }

        /// <summary>
        /// 双行
        /// </summary>
        private bool _twoLineScopeShow;

        public bool TwoLineScopeShow
        {
            get { return _twoLineScopeShow; }
            set
            {
                this._twoLineScopeShow = value;
                OnPropertyChanged("TwoLineScopeShow");
            }
        }

        /// <summary>
        /// 标准
        /// </summary>
        private bool _radioRadius_Standard;

        /// <summary>
        /// The three radius flags are plain independent booleans. This class does not keep them
        /// mutually exclusive, so exclusivity has to be kept by whatever sets them.
        /// </summary>
        public bool RadioRadius_Standard
        {
            get { return _radioRadius_Standard; }
            set
            {
                this._radioRadius_Standard = value;
                OnPropertyChanged("RadioRadius_Standard");
            }
        }

        /// <summary>
        /// 大
        /// </summary>
        private bool _radioRadius_Large;

        public bool RadioRadius_Large
        {
            get { return _radioRadius_Large; }
            set
            {
                this._radioRadius_Large = value;
                OnPropertyChanged("RadioRadius_Large");
            }
        }


        /// <summary>
        /// 超大
        /// </summary>
        private bool _radioRadius_ExtraLarge;

        /// <summary>
        /// Setting this flag does not clear RadioRadius_Standard or RadioRadius_Large.
        /// </summary>
        public bool RadioRadius_ExtraLarge
        {
            get { return _radioRadius_ExtraLarge; }
            set
            {
                this._radioRadius_ExtraLarge = value;
                OnPropertyChanged("RadioRadius_ExtraLarge");
            }
        }


        #endregion

    }
}
