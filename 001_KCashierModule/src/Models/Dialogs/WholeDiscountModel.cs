/*
 * Holds the display state of a whole-order discount dialog: the payable label and amount, the
 * discount entered, the total discount label and amount, several colors, error and confirm texts,
 * a submit flag with a wait count, and an optional tip. All backing fields and their defaults sit
 * after the properties, at the end of the class. Setters store the value and raise
 * OnPropertyChanged under the property's name, while Title and scene are auto-properties that
 * raise nothing.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Windows;


namespace K.CashierModule.Models.Dialogs
{
    public class WholeDiscountModel:BaseModel
    {
        public string NeedPayName
        {
            get { return needPayName; }
            set
            {
                needPayName = value;
                OnPropertyChanged("NeedPayName");
            }
        }
        
        public string OweAmt
        {
            get { return oweAmt; }
            set
            {
                oweAmt = value;
                OnPropertyChanged("OweAmt");
            }
        }
        
        public string DiscountAmt
        {
            get { return discountAmt; }
            set
            {
                discountAmt = value;
                OnPropertyChanged("DiscountAmt");
            }
        }


        /// <summary>
        /// SumDiscountLabel and SumDiscountAmt are set separately; nothing here computes the amount
        /// from OweAmt and DiscountAmt.
        /// </summary>
        public string SumDiscountLabel
        {
            get { return _sumDiscountLabel; }
            set
            {
                _sumDiscountLabel = value;
                OnPropertyChanged("SumDiscountLabel");
            }
        }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public string SumDiscountAmt
        {
            get { return sumDiscountAmt; }
            set
            {
                sumDiscountAmt = value;
                OnPropertyChanged("SumDiscountAmt");
            }
        }

        /// <summary>
        /// 活动赠送汇总设置
        /// </summary>
        public string GiftBackBorderColor
        {
            get { return giftBackBorderColor; }
            set
            {
                giftBackBorderColor = value;
                OnPropertyChanged("GiftBackBorderColor");
            }
        }

        /// <summary>
        /// 手工折扣字体颜色 选中
        /// </summary>
        public string GiftNoForColor
        {
            get { return giftNoForColor; }
            set
            {
                giftNoForColor = value;
                OnPropertyChanged("GiftNoForColor");
            }
        }

        /// <summary>
        /// 自动折扣字体颜色 选中
        /// </summary>
        public string GiftNoSelectForColor
        {
            get { return giftNoSelectForColor; }
            set
            {
                giftNoSelectForColor = value;
                OnPropertyChanged("GiftNoSelectForColor");
            }
        }

        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                OnPropertyChanged("ErrorText");
            }
        }

        public string OKText
        {
            get { return okText; }
            set
            {
                okText = value;
                OnPropertyChanged("OKText");
            }
        }

        public bool ShowSummit
        {
            get { return showSummit; }
            set
            {
                showSummit = value;
                OnPropertyChanged("ShowSummit");
            }
        }

        /// <summary>
        /// WaitSecond is only stored; this class does not count it down or tie it to ShowSummit.
        /// </summary>
        public int WaitSecond
        {
            get { return waitSecond; }
            set
            {
                waitSecond = value;
                OnPropertyChanged("WaitSecond");
            }
        }

        /// <summary>
        /// 显示优惠小费提示
        /// </summary>
        public bool ShowTip
        {
            get { return showTip; }
            set
            {
                showTip = value;
                OnPropertyChanged("ShowTip");
            }
        }

        /// <summary>
        /// ShowTip为true显示的文本
        /// </summary>
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }


        /// <summary>
        /// 大字金额颜色
        /// </summary>
        public string SumDiscountAmtForBrush
        {
            get { return sumDiscountAmtForBrush; }
            set
            {
                sumDiscountAmtForBrush = value;
                OnPropertyChanged("SumDiscountAmtForBrush");
            }
        }

        /// <summary>
        /// A lowercase auto-property with no notification, so a view bound to it will not see later
        /// changes.
        /// </summary>
        public string scene
        {
            get ;
            set ;
        }


        /// <summary>
        /// Title is an auto-property with a literal default, so changing it after binding does not
        /// update the view.
        /// </summary>
        public string Title { get; set; } = "整单折扣";

        /// <summary>
        /// The default texts are literals. SumDiscountAmt starts as "0.00", while OweAmt and
        /// DiscountAmt start null, so a bound view shows nothing for them until they are set.
        /// </summary>
        private string needPayName = "可折扣金额";
        private string oweAmt;
        private string discountAmt;
        private string _sumDiscountLabel = "合计优惠";
        private string sumDiscountAmt = "0.00";
        /// <summary>
        /// Two colors are fixed hex literals. The third, like the amount color below, is read from
        /// application resources at construction and kept as ToString text, so a missing key makes
        /// construction throw.
        /// </summary>
        private string giftBackBorderColor = "#ED7C32";
        private string giftNoForColor = "#FFFFFF";
        private string giftNoSelectForColor = Application.Current.Resources["TxtFoucsForBrush"].ToString();
        private string errorText = "";
        private string okText = "确定";
        
        /// <summary>
        /// showSummit starts false and waitSecond at 5; the two are stored independently.
        /// </summary>
        private bool showSummit;
        private int waitSecond = 5;

        /// <summary>
        /// showTip starts false and tipTxt null; turning ShowTip off does not clear TipTxt.
        /// </summary>
        private bool showTip;
        private string tipTxt;

        private string sumDiscountAmtForBrush = Application.Current.Resources["PaymentWaitPayTbForBrush"].ToString();

        public WholeDiscountModel()
        {

        }
    }
}
