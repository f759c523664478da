/*
 * Holds the state of a settings dialog: a new-version flag, a tip with its text and icon, and a
 * card-reading toggle. Setting IconType also sets Icon to the path stored as that enum value's
 * description. IsShowPriceTag and IsCustomUnionPayTag read global settings each time they are
 * read.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;

namespace K.CashierModule.Models.Dialogs
{
    public class SettingDialogModel : BaseModel
    {
        private bool isNewVersion;

        public bool IsNewVersion
        {
            get { return isNewVersion; }
            set { isNewVersion = value; OnPropertyChanged("IsNewVersion"); }
        }

        private bool isShowTip;

        public bool IsShowTip
        {
            get { return isShowTip; }
            set { isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }


        private bool showReadCardUI = true;

        public bool ShowReadCardUI
        {
            get { return showReadCardUI; }
            set { showReadCardUI = value; OnPropertyChanged("ShowReadCardUI"); }
        }



        private string tipTxt;

        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }


        /// <summary>
        /// These read GlobalClass directly and raise no notification, so a bound view sees a change
        /// only when it reads them again.
        /// </summary>
        public bool IsShowPriceTag { get { return GlobalClass.IsShowPriceTag; } }

        public bool IsCustomUnionPayTag { get { return GlobalClass.IsSupportCustomPay; } }


        private string icon = "/TelsaTia.CashierModule;component/Images/warnicon.png";

        public string Icon
        {
            get { return icon; }
            set { icon = value; OnPropertyChanged("Icon"); }
        }

        private IconTypes iconType;


        public IconTypes IconType
        {
            get 
            {
                return iconType; 
            }
            set 
            { 
                // Icon is updated before iconType is stored, so its notification fires first; the
                // starting icon path above stays until IconType is first set.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value); 
                iconType = value; 
                OnPropertyChanged("IconType"); 
            }
        }

    }


    public class SettingTipsInfo
    {
        public string Msg { get; set; }

        public IconTypes IconType { get; set; }
    }
}
