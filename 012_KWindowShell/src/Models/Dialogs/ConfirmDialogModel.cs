/*
 * Holds what a confirm dialog shows: an icon, a title, a message split into text around a
 * highlighted middle part plus a line below, a logo flag and a list of buttons. Setting IconType
 * also sets Icon. The view model refills BtnInfos each time the dialog opens, and each BtnInfo
 * carries one button's caption and key hint.
 */
using System.Collections.ObjectModel;
using K.Core.Models;
using K.Core.Common;
using K.Core.Tools;

namespace K.WindowShell.Models.Dialogs
{
    public class ConfirmDialogModel : BaseModel
    {
        /// <summary>
        /// A pack URI default image, shown until IconType is assigned.
        /// </summary>
        private string icon = "/K.WindowShell;component/Images/fail.png";

        public string Icon
        {
            get { return icon; }
            set { icon = value; OnPropertyChanged(nameof(Icon)); }
        }

        private IconTypes iconType;



        /// <summary>
        /// The setter writes Icon first, from EnumHelper.GetEnumDescription, so two change
        /// notifications fire: Icon, then IconType. Icon can still be set directly afterwards, and
        /// it then no longer matches IconType.
        /// </summary>
        public IconTypes IconType { get { return iconType; }
            set { Icon = EnumHelper.GetEnumDescription(value); iconType = value; OnPropertyChanged(nameof(IconType)); } }

        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        /// <summary>
        /// The message parts start as "", so bindings do not get null before the dialog opens.
        /// </summary>
        private string frontMsg = "";
        /// <summary>
        /// 显示在普通文本前的内容
        /// </summary>
        public string FrontMsg
        {
            get { return frontMsg; }
            set { frontMsg = value; OnPropertyChanged(nameof(FrontMsg)); }
        }

        private string spcMsg = "";
        /// <summary>
        /// 显示在红色文本内容
        /// </summary>
        public string SpcMsg
        {
            get { return spcMsg; }
            set { spcMsg = value; OnPropertyChanged(nameof(SpcMsg)); }
        }

        private string afterMsg = "";
        /// <summary>
        /// 显示在红色文本后的内容
        /// </summary>
        public string AfterMsg
        {
            get { return afterMsg; }
            set { afterMsg = value; OnPropertyChanged(nameof(AfterMsg)); }
        }

        private string message ="";
        /// <summary>
        /// 显示在红色文本下面的内容
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged(nameof(Message)); }
        }

        private bool isShowLogo;

        public bool IsShowLogo
        {
            get { return isShowLogo; }
            set { isShowLogo = value; OnPropertyChanged(nameof(IsShowLogo)); }
        }

        /// <summary>
        /// Created once; the view model clears and refills this same collection, so the setter
        /// fires only if a caller swaps in a new collection.
        /// </summary>
        private ObservableCollection<BtnInfo> btnInfos = new ObservableCollection<BtnInfo>();

        public ObservableCollection<BtnInfo> BtnInfos
        {
            get { return btnInfos; }
            set { btnInfos = value; OnPropertyChanged(nameof(BtnInfos)); }
        }
    }
    
    public class BtnInfo : BaseModel
    {
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; OnPropertyChanged(nameof(Text)); }
        }

        private string keyTxt;
        /// <summary>
        /// 右下文字：
        /// 换行表示同按键提示格式
        /// 未换行表示 数字+文字
        /// </summary>
        public string KeyTxt
        {
            get { return keyTxt; }
            set { keyTxt = value; OnPropertyChanged(nameof(KeyTxt)); }
        }
    }
}
