/*
 * Holds the view state of the exchange-goods dialog: title and prompts, a query step with its
 * error text, a numeric input box with its validation pattern and previous value, a tip area with
 * an icon and status code, the confirm button's text, colours and enabled flag, and the goods
 * involved with a total amount. Most setters just store and raise a change notice, but three carry
 * logic: IsShowQuery also clears IsFrist, IsNotifySuccess derives its value from IconType, and the
 * two button colour fields read application resources at construction. Outgoing lines collect in
 * ExchangeOutList.
 */
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using System.Collections.Generic;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    public class ExChangeGoodsModel : BaseModel
    {
        /// <summary>
        /// Default title comes from the shared Lang resource class and is read once when the model
        /// is built.
        /// </summary>
        private string title = Lang.label_exchange_good;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.OnPropertyChanged("Title");
            }
        }
        private string txt;
        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                this.OnPropertyChanged("Txt");
            }
        }
        /// <summary>
        /// Starts true and is set to false by any assignment to IsShowQuery, so it stays true only
        /// until the query panel's visibility is first set.
        /// </summary>
        private bool isFrist = true;
        /// <summary>
        /// 是否第一次
        /// </summary>
        public bool IsFrist
        {
            get { return isFrist; }
            set
            {
                isFrist = value;
                this.OnPropertyChanged("IsFrist");
            }
        }
        private bool isShowQuery = true;
        public bool IsShowQuery
        {
            get { return isShowQuery; }
            set
            {
                isShowQuery = value;
                // Any assignment clears IsFrist, even setting IsShowQuery to the value it already
                // holds; IsFrist's notice fires before IsShowQuery's own.
                this.IsFrist = false;
                this.OnPropertyChanged("IsShowQuery");
            }
        }
        private string queryTxt;
        /// <summary>
        /// 查询订单提示
        /// </summary>
        public string QueryTxt
        {
            get { return queryTxt; }
            set
            {
                queryTxt = value;
                this.OnPropertyChanged("QueryTxt");
            }
        }
        private string queryTxtErr;
        /// <summary>
        /// 查询订单异常提示
        /// </summary>
        public string QueryTxtErr
        {
            get { return queryTxtErr; }
            set
            {
                queryTxtErr = value;
                this.OnPropertyChanged("QueryTxtErr");
            }
        }

        /// <summary>
        /// Width is held as a string, "454" by default, unlike the double heights below.
        /// </summary>
        private string txtNumWidth = "454";
        public string TxtNumWidth
        {
            get { return txtNumWidth; }
            set
            {
                txtNumWidth = value;
                this.OnPropertyChanged("TxtNumWidth");
            }
        }

        private bool isKeyBoardDownIcon;
        public bool IsKeyBoardDownIcon
        {
            get { return isKeyBoardDownIcon; }
            set
            {
                isKeyBoardDownIcon = value;
                this.OnPropertyChanged("IsKeyBoardDownIcon");
            }
        }

        private bool isEditNum;
        /// <summary>
        /// 是否可以编辑文本
        /// </summary>
        public bool IsEditNum
        {
            get { return isEditNum; }
            set
            {
                isEditNum = value;
                this.OnPropertyChanged("IsEditNum");
            }
        }

        private double drGreenHeight = 242;
        /// <summary>
        /// 添加商品区域高度
        /// </summary>
        public double DrGreenHeight
        {
            get { return drGreenHeight; }
            set
            {
                drGreenHeight = value;
                this.OnPropertyChanged("DrGreenHeight");
            }
        }
        private double dcOrangeHeight = 430;
        /// <summary>
        /// 输入内容区域高度
        /// </summary>
        public double DcOrangeHeight
        {
            get { return dcOrangeHeight; }
            set
            {
                dcOrangeHeight = value;
                this.OnPropertyChanged("DcOrangeHeight");
            }
        }

        private string txtInput;
        /// <summary>
        /// 输入内容
        /// </summary>
        public string TxtInput
        {
            get { return txtInput; }
            set
            {
                txtInput = value;
                this.OnPropertyChanged("TxtInput");
            }
        }

        private bool isShowTip;
        /// <summary>
        /// 是否出错
        /// </summary>
        public bool IsShowTip
        {
            get { return isShowTip; }
            set
            {
                isShowTip = value;
                this.OnPropertyChanged("IsShowTip");
            }
        }

        private string tipTxt;
        /// <summary>
        /// 提示描述
        /// </summary>
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                this.OnPropertyChanged("TipTxt");
            }
        }

        private IconTypes iconType = IconTypes.warn;
        /// <summary>
        /// 提示图标
        /// </summary>
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                iconType = value;
                this.OnPropertyChanged("IconType");
            }
        }

        private string isNotifySuccess;
        /// <summary>
        /// 是否成功
        /// </summary>
        public string IsNotifySuccess
        {
            get { return isNotifySuccess; }
            set
            {
                // The assigned value is stored and then overwritten at once, so the result depends
                // only on IconType. For example, with IconType still at its default warn, setting
                // IsNotifySuccess to anything yields "2". IconType therefore has to be set before
                // this property.
                isNotifySuccess = value;
                if (IconType==IconTypes.fail)
                {
                    this.isNotifySuccess = "1";
                }
                else if (IconType == IconTypes.warn)
                {
                    this.isNotifySuccess = "2";
                }
                else
                {
                    // Every IconType other than fail and warn maps to "3".
                    this.isNotifySuccess = "3";
                }
                this.OnPropertyChanged("IsNotifySuccess");
            }
        }

        private string btnOkText;
        public string BtnOkText
        {
            get { return btnOkText; }
            set
            {
                btnOkText = value;
                this.OnPropertyChanged("BtnOkText");
            }
        }

        private bool enterEnabled;
        /// <summary>
        /// 是否需要确认添加商品
        /// </summary>
        public bool EnterEnabled
        {
            get { return enterEnabled; }
            set
            {
                enterEnabled = value;
                this.OnPropertyChanged("EnterEnabled");
            }
        }
        /// <summary>
        /// 确认添加商品背景色
        /// </summary>
        private string btnOkBackground = Application.Current.Resources["RechargeEnterDefaultBackBrush"].ToString();
        /// <summary>
        /// The backing field is filled from the application resource RechargeEnterDefaultBackBrush
        /// when the model is constructed and holds that resource's ToString text. The model
        /// therefore needs Application.Current to exist and hold the key; a missing key makes the
        /// indexer return null and the ToString call throw.
        /// </summary>
        public string BtnOkBackground
        {
            get
            {
                return btnOkBackground;
            }

            set
            {
                btnOkBackground = value;
                this.OnPropertyChanged("BtnOkBackground");
            }
        }

        /// <summary>
        /// This uses the same construction-time lookup as the background, here for
        /// RechargeEnterDefaultForBrush. Setting either property later replaces only the text, not
        /// the resource.
        /// </summary>
        private string btnOkForeground = Application.Current.Resources["RechargeEnterDefaultForBrush"].ToString();
        /// <summary>
        /// 确认添加商品字色
        /// </summary>
        public string BtnOkForeground
        {
            get
            {
                return btnOkForeground;
            }

            set
            {
                btnOkForeground = value;
                this.OnPropertyChanged("BtnOkForeground");
            }
        }
        /// <summary>
        /// 输入框内容校验规则
        /// </summary>
        private string numRegexStr = @"^([0-9]{1,4}$)|^([0-9]{1,4}(\.)$)|^([0-9]{1,4}(\.[0-9]{1,3})$)";
        /// <summary>
        /// The default pattern accepts one to four digits, optionally followed by a dot, or by a
        /// dot and one to three decimals. For example, "1234", "12." and "0.125" match, while
        /// "12345", ".5" and "1.2345" do not. The trailing-dot branch lets a value such as "7."
        /// pass before its decimals are entered.
        /// </summary>
        public string NumRegexStr
        {
            get
            {
                return numRegexStr;
            }

            set
            {
                numRegexStr = value;
                this.OnPropertyChanged("NumRegexStr");
            }
        }
        /// <summary>
        /// 原始数据
        /// </summary>
        private string oldNum = string.Empty;
        /// <summary>
        /// 原始数据
        /// </summary>
        public string OldNum
        {
            // Starts as an empty string rather than null.
            get
            {
                return oldNum;
            }
            set
            {
                oldNum = value;
                this.OnPropertyChanged("OldNum");
            }
        }

        /// <summary>
        /// The public field and the property share this list. Assigning the field directly skips
        /// the ExchangeOutList notice, and adding items through either raises none, since
        /// List&lt;T&gt; has no change events.
        /// </summary>
        public List<CashOutGoodsInfo> exchangeOutList = new List<CashOutGoodsInfo>();

        /// <summary>
        /// 确认添加转出商品
        /// </summary>
        public List<CashOutGoodsInfo> ExchangeOutList
        {
            get { return exchangeOutList; }
            set
            {
                exchangeOutList = value;
                this.OnPropertyChanged("ExchangeOutList");
            }
        }

        private CashInGoodsInfo inGoodsItem;

        /// <summary>
        /// InGoodsItem and OutGoodsItem are both typed CashInGoodsInfo, so either can also hold a
        /// CashOutGoodsInfo; both start null.
        /// </summary>
        public CashInGoodsInfo InGoodsItem
        {
            get { return inGoodsItem; }
            set
            {
                inGoodsItem = value;
                this.OnPropertyChanged("InGoodsItem");
            }
        }

        private CashInGoodsInfo outGoodsItem;
        /// <summary>
        /// 商品信息
        /// </summary>
        public CashInGoodsInfo OutGoodsItem
        {
            get { return outGoodsItem; }
            set
            {
                outGoodsItem = value;
                this.OnPropertyChanged("OutGoodsItem");
            }
        }

        /// <summary>
        /// Total amount is kept as text; it is not summed from ExchangeOutList here, so the caller
        /// sets it.
        /// </summary>
        private string _sum_amt;
        /// <summary>
        /// 总金额
        /// </summary>
        public string sum_amt
        {
            get { return _sum_amt; }
            set { _sum_amt = value; this.OnPropertyChanged("sum_amt"); }
        }

    }
}
