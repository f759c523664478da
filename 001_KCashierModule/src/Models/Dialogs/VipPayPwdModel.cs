/*
 * Holds the bindable state of a member password-entry dialog: title, height, the typed input, an
 * owed amount, a tip line, a wait flag and two brush texts. Bound setters raise OnPropertyChanged,
 * while Code, CurScene and VipNo are plain auto-properties with no notification. Hiding the tip
 * also clears its text, so the tip starts blank the next time it is shown unless new text is set.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class VipPayPwdModel : BaseModel
    {
        string title;
        /// <summary>
        /// 窗体标题
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Height starts at 326 and changes only when assigned.
        /// </summary>
        double height = 326;

        /// <summary>
        /// 窗体高度
        /// </summary>
        public double Height
        {
            get { return height; }
            set { height = value;
            OnPropertyChanged("Height");
            }
        }
   
        /// <summary>
        /// Code, CurScene and VipNo raise no change notification, so views bound to them won't see
        /// later updates.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// CurScene and Input start as empty strings, so length and equality checks work before
        /// anything is entered.
        /// </summary>
        public string CurScene { get; set; } = "";

        public string VipNo { get; set; }

        string oweAmt;
        /// <summary>
        /// 欠款金额
        /// </summary>
        public string OweAmt
        {
            get { return oweAmt; }
            set
            {
                oweAmt = value;
                OnPropertyChanged("OweAmt");
            }
        }

        string input = "";
        /// <summary>
        /// 输入密码
        /// </summary>
        public string Input
        {
            get { return input; }
            set
            {
                input = value;
                OnPropertyChanged("Input");
            }
        }

        bool showTip = false;
        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool ShowTip
        {
            get { return showTip; }
            set
            {
                showTip = value;
                // Reads back the value just stored. Setting false empties TipTxt, which raises its
                // own notification before ShowTip's, and setting true keeps any text already
                // present. To show a message, set TipTxt after ShowTip = true, because text
                // assigned and then followed by ShowTip = false is lost.
                if (!ShowTip)
                {
                    TipTxt = "";
                }
                OnPropertyChanged("ShowTip");
            }
        }
        string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        bool showWait;
        /// <summary>
        /// 请稍候
        /// </summary>
        public bool ShowWait
        {
            get { return showWait; }
            set
            {
                showWait = value;
                OnPropertyChanged("ShowWait");
            }
        }

        /// <summary>
        /// Keeps the resource's ToString() text rather than the brush object. The key must exist in
        /// Application.Current.Resources when the model is created, or ToString() on the null entry
        /// throws.
        /// </summary>
        string _textForegroundBrush = Application.Current.Resources["FFFFFF80_31353C_FFFFFF_333333_Brush"].ToString();
        /// <summary>
        /// 文字前景色
        /// </summary>
        public string TextForegroundBrush
        {
            get { return _textForegroundBrush; }
            set
            {
                _textForegroundBrush = value;
                OnPropertyChanged("TextForegroundBrush");
            }
        }

        /// <summary>
        /// Same construction-time lookup as the foreground text; both keys are read once and never
        /// refreshed from resources afterwards.
        /// </summary>
        string _textSelectBrush = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"].ToString();
        /// <summary>
        /// 文字选中线框色
        /// </summary>
        public string TextSelectBrush
        {
            get { return _textSelectBrush; }
            set
            {
                _textSelectBrush = value;
                OnPropertyChanged("TextSelectBrush");
            }

        }
    }
}
