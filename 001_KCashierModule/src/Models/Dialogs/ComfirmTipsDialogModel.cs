/*
 * Holds bindable dialog state: an icon, a title, a message, button captions, free text, a logo
 * flag, an Enter-key caption and an event name. Every setter stores its value and then calls
 * BaseModel's OnPropertyChanged with the property name as a string literal. IconType is the only
 * setter with a side effect, because it also rewrites Icon.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class ComfirmTipsDialogModel: BaseModel
    {
        private string icon;
        private IconTypes iconType;
        private string title;
        private string message;
        /// <summary>
        /// Starts as an empty collection rather than null. The BtnInfos setter swaps the whole
        /// instance and notifies, while adding or removing captions goes through the collection's
        /// own change events.
        /// </summary>
        private ObservableCollection<string> btnInfos = new ObservableCollection<string>();
        private string text;
        private bool isShowLogo;

        /// <summary>
        /// The caption defaults to "Enter" and the event name to an empty string until a caller
        /// assigns them.
        /// </summary>
        private string enterKeyText = "Enter";
        private string eventName = string.Empty;

        public string Icon
        {
            get => icon;
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public IconTypes IconType
        {
            get => iconType;
            set
            {
                // Icon is assigned first, so its notification comes before IconType's. Icon
                // receives the text that EnumHelper.GetEnumDescription returns for the value, and
                // setting Icon directly afterwards leaves IconType unchanged, so the two can
                // disagree.
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        public ObservableCollection<string> BtnInfos
        {
            get => btnInfos;
            set
            {
                btnInfos = value;
                OnPropertyChanged("BtnInfos");
            }
        }

        public string Text
        {
            get => text;
            set
            {
                text = value;
                OnPropertyChanged("Text");
            }
        }

        public bool IsShowLogo
        {
            get => isShowLogo;
            set
            {
                isShowLogo = value;
                OnPropertyChanged("IsShowLogo");
            }
        }

        public string EnterKeyText
        {
            get => enterKeyText;
            set
            {
                enterKeyText = value;
                OnPropertyChanged("EnterKeyText");
            }
        }

        public string EventName
        {
            get => eventName;
            set
            {
                eventName = value;
                OnPropertyChanged("EventName");
            }
        }
    }
}
