/*
 * Holds the state of an AI settings view: a tip with its text and icon, an on/off switch for AI,
 * and a selected device index. Each setter stores the value and then calls OnPropertyChanged with
 * the property's name. Setting IconType also fills in Icon.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;

namespace K.CashierModule.Models.SettingView
{
    public class Setting_AIModel : BaseModel
    {
        private bool isShowTip;
        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool IsShowTip
        {
            get => isShowTip;
            set { isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }
        private string tipTxt;
        /// <summary>
        /// 提示文字
        /// </summary>
        public string TipTxt
        {
            get => tipTxt;
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
        private string icon;
        /// <summary>
        /// Fa图标
        /// </summary>
        public string Icon
        {
            get => icon;
            set { icon = value; OnPropertyChanged("Icon"); }
        }

        private IconTypes iconType;
        /// <summary>
        /// 图标类型
        /// </summary>
        public IconTypes IconType
        {
            get => iconType;
            // Icon is set from EnumHelper.GetEnumDescription before iconType is stored, so a
            // handler reacting to Icon still reads the previous IconType.
            set { Icon = EnumHelper.GetEnumDescription(value); iconType = value; OnPropertyChanged("IconType"); }
        }

        //是否开启AI
        private bool _isOpenAI;
        public bool IsOpenAI
        {
            get => _isOpenAI;
            set
            {
                _isOpenAI = value;
                OnPropertyChanged("IsOpenAI");
            }
        }

        //当前选择的设备
        private int _deviceIndex;
        /// <summary>
        /// There is no range check, so any int, including a negative one, is stored as given.
        /// </summary>
        public int DeviceIndex
        {
            get => _deviceIndex;
            set
            {
                _deviceIndex = value;
                OnPropertyChanged("DeviceIndex");
            }

        }
    }
}
