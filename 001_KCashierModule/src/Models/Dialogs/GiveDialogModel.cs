/*
 * Holds the bindable state of a dialog that works in two scenes, chosen by the string Scene. The
 * value "1" selects the complimentary-price tip and the confirm-gift button text, and any other
 * value selects the trade-in pair. Assigning IsSmallResolution recomputes four layout sizes from
 * that flag and GlobalClass.Lang, so it must be assigned again for a language change to reach
 * them. Item rows go in List as ListInfo and group headers in TitleGroup as TitleGroupInfo; the
 * paging state is stored here but never computed. Every setter stores the value and then passes
 * the property name to OnPropertyChanged, with no equality check.
 */
using K.Core.Common;
using K.Core.Models;
using K.Controls.Properties;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class GiveDialogModel : BaseModel
    {
        #region 属性
        public bool IsSmallResolution
        {
            get { return isSmallResolution; }
            set
            {
                isSmallResolution = value;
                // The change for IsSmallResolution is reported before the dependent sizes below
                // are set, so a handler for that name still reads the previous sizes.
                OnPropertyChanged("IsSmallResolution");
                // Worked values: true with English gives LeftWidth 240, DesFontSize 26,
                // BtnEnterFontSize 22 and TextBoxWidth 420; true with another language gives 240,
                // 26, 28 and 496; false with English gives 320, 32, 22 and 496. BtnEnterFontSize
                // depends only on the language, yet it is refreshed only by this setter.
                LeftWidth = isSmallResolution ? 240 : 320;
                DesFontSize = isSmallResolution ? 26 : 32;
                //以下属性与语言有关系
                BtnEnterFontSize = GlobalClass.Lang == Langs.en ? 22 : 28;

                // Only the combination of small resolution and English narrows the box to 420;
                // either condition alone keeps 496.
                TextBoxWidth = isSmallResolution == true && GlobalClass.Lang == Langs.en ? 420 : 496;
            }
        }
        public double BtnEnterFontSize
        {
            get { return btnEnterFontSize; }
            set
            {
                btnEnterFontSize = value;
                OnPropertyChanged("BtnEnterFontSize");
            }
        }
        public double TextBoxWidth
        {
            get { return textBoxWidth; }
            set
            {
                textBoxWidth = value;
                OnPropertyChanged("TextBoxWidth");
            }
        }
        public double LeftWidth
        {
            get { return leftWidth; }
            set
            {
                leftWidth = value;
                OnPropertyChanged("LeftWidth");
            }
        }
        public double DesFontSize
        {
            get { return desFontSize; }
            set
            {
                desFontSize = value;
                OnPropertyChanged("DesFontSize");
            }
        }
        public string Scene
        {
            get { return scene; }
            set
            {
                scene = value;
                // This is plain string equality with "1", so null, "0", "2" or " 1" all fall to
                // the trade-in texts. PriceTip and BtnText report their changes before Scene does.
                if (scene == "1")
                {
                    PriceTip = Lang.label_complimentary_price;
                    BtnText = Lang.bt_confirm_gift;
                }
                else
                {
                    PriceTip = Lang.label_trade_in_price;
                    BtnText = Lang.bt_confirm_replace;
                }
                OnPropertyChanged("Scene");
            }
        }
        /// <summary>
        /// PriceTip and BtnText can also be assigned directly, but a later Scene assignment
        /// overwrites both.
        /// </summary>
        public string PriceTip
        {
            get { return priceTip; }
            set { priceTip = value; OnPropertyChanged("PriceTip"); }
        }
        public string BtnText
        {
            get { return btnText; }
            set { btnText = value; OnPropertyChanged("BtnText"); }
        }
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }
        public string Msg
        {
            get { return msg; }
            set { msg = value; OnPropertyChanged("Msg"); }
        }
        public string Txt
        {
            get { return txt; }
            set { txt = value; OnPropertyChanged("Txt"); }
        }
        /// <summary>
        /// Qty and Amt are text, so any numeric formatting is left to whoever assigns them; nothing
        /// in this class derives Amt from the rows in List.
        /// </summary>
        public string Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }
        public string Amt
        {
            get { return amt; }
            set { amt = value; OnPropertyChanged("Amt"); }
        }
        /// <summary>
        /// TitleGroup and List start as empty collections, so bindings have a list before any data
        /// is loaded. Replacing a collection reports a change, while adding to it relies on
        /// ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<TitleGroupInfo> TitleGroup
        {
            get { return titleGroup; }
            set { titleGroup = value; OnPropertyChanged("TitleGroup"); }
        }
        public ObservableCollection<ListInfo> List
        {
            get { return list; }
            set { list = value; OnPropertyChanged("List"); }
        }
        /// <summary>
        /// IsShowPage, CurPage, TotalPage, IsUpEnabled and IsDownEnabled are independent stores.
        /// Setting CurPage does not update the enabled flags, and nothing here keeps them
        /// consistent.
        /// </summary>
        public bool IsShowPage
        {
            get { return isShowPage; }
            set { isShowPage = value; OnPropertyChanged("IsShowPage"); }
        }
        public int CurPage
        {
            get { return curPage; }
            set { curPage = value; OnPropertyChanged("CurPage"); }
        }
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }
        public bool IsUpEnabled
        {
            get { return isUpEnabled; }
            set { isUpEnabled = value; OnPropertyChanged("IsUpEnabled"); }
        }
        public bool IsDownEnabled
        {
            get { return isDownEnabled; }
            set { isDownEnabled = value; OnPropertyChanged("IsDownEnabled"); }
        }
        /// <summary>
        /// IsShowTip and TipTxt are separate, so setting TipTxt does not show the tip by itself.
        /// </summary>
        public bool IsShowTip
        {
            get { return isShowTip; }
            set { isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
        public bool IsShowWait
        {
            get { return isShowWait; }
            set { isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }
        #endregion

        #region 字段
        /// <summary>
        /// These initial sizes equal what the IsSmallResolution setter yields for false with a
        /// non-English language, so the layout is consistent before that property is ever assigned.
        /// </summary>
        private double btnEnterFontSize = 28;
        private double textBoxWidth = 496;
        private double leftWidth = 320;
        private double desFontSize = 32;
        private bool isSmallResolution;
        /// <summary>
        /// The default "0" and the two texts below match the trade-in branch of the Scene setter.
        /// Those texts are read when the model is created and change only when Scene is assigned.
        /// </summary>
        private string scene = "0";
        private string priceTip = Lang.label_trade_in_price;
        private string btnText = Lang.bt_confirm_replace;
        private string title;//顶部标题 
        private string msg;//提示信息 
        private string txt;//扫描串码输入框里的值
        private ObservableCollection<TitleGroupInfo> titleGroup = new ObservableCollection<TitleGroupInfo>();
        private string qty;//数量
        private string amt;//总价
        private ObservableCollection<ListInfo> list = new ObservableCollection<ListInfo>();
        private bool isShowPage;
        private int curPage;
        private int totalPage;
        private bool isUpEnabled;
        private bool isDownEnabled;
        private bool isShowTip;
        private string tipTxt;
        private bool isShowWait;
        #endregion
    }
    /// <summary>
    /// Group header entry with an integer Row and Qty and a Check flag. Unlike ListInfo, its
    /// numeric values are ints, not strings.
    /// </summary>
    public class TitleGroupInfo : BaseModel
    {
        #region 属性
        public int Row
        {
            get { return row; }
            set { row = value; OnPropertyChanged("Row"); }
        }
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public int Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }
        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }
        #endregion

        #region 字段
        private int row;
        private string id;
        private string name;
        private int qty;
        private bool check;
        #endregion
    }
    /// <summary>
    /// One entry in the List collection: a gift or trade-in item row.
    /// </summary>
    public class ListInfo : BaseModel
    {
        #region 属性
        /// <summary>
        /// ListInfo keeps every value as a string, including Row, the prices and the quantities, so
        /// comparing or adding them needs parsing by the caller.
        /// </summary>
        public string Row
        {
            get { return row; }
            set { row = value; OnPropertyChanged("Row"); }
        }
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        public string Code
        {
            get { return code; }
            set { code = value; OnPropertyChanged("Code"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public string ItemType
        {
            get { return itemType; }
            set { itemType = value; OnPropertyChanged("ItemType"); }
        }
        public string OldPrice
        {
            get { return oldPrice; }
            set { oldPrice = value; OnPropertyChanged("OldPrice"); }
        }
        public string NewPrice
        {
            get { return newPrice; }
            set { newPrice = value; OnPropertyChanged("NewPrice"); }
        }
        public string Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }
        /// <summary>
        /// OrgQty is stored separately from Qty, and neither setter touches the other.
        /// </summary>
        public string OrgQty
        {
            get { return orgQty; }
            set { orgQty = value; OnPropertyChanged("OrgQty"); }
        }
        public string AmtText
        {
            get { return amtText; }
            set { amtText = value; OnPropertyChanged("AmtText"); }
        }
        public string QtyText
        {
            get { return qtyText; }
            set { qtyText = value; OnPropertyChanged("QtyText"); }
        }
        public string BtnText
        {
            get { return btnText; }
            set { btnText = value; OnPropertyChanged("BtnText"); }
        }
        /// <summary>
        /// BtnEnabled, IsAdd, can_add and can_reduce are independent flags; changing Qty does not
        /// recompute any of them.
        /// </summary>
        public bool BtnEnabled
        {
            get { return btnEnabled; }
            set { btnEnabled = value; OnPropertyChanged("BtnEnabled"); }
        }
        public bool IsAdd
        {
            get { return isAdd; }
            set { isAdd = value; OnPropertyChanged("IsAdd"); }
        }
        /// <summary>
        /// The notification name "can_add" matches the property name exactly as written, lowercase
        /// with an underscore, and a binding path must use that spelling too; the same holds for
        /// can_reduce.
        /// </summary>
        public bool can_add
        {
            get { return _can_add; }
            set { _can_add = value; OnPropertyChanged("can_add"); }
        }
        public bool can_reduce
        {
            get { return _can_reduce; }
            set { _can_reduce = value; OnPropertyChanged("can_reduce"); }
        }
        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }
        #endregion

        #region 字段
        private string row;
        private string id;
        private string code;
        private string name;
        private string itemType;
        private string oldPrice;
        private string newPrice;
        private string qty;
        private string orgQty;
        private string amtText;
        private string qtyText;
        private string btnText;
        private bool btnEnabled;
        private bool isAdd;
        private bool _can_add;
        private bool _can_reduce;
        private bool check;
        #endregion
    }
    /// <summary>
    /// Colors are held as strings rather than color or brush types, so any conversion is left to
    /// the consumer.
    /// </summary>
    public class ListType:BaseModel
    {
        #region 属性
        public string BackColor
        {
            get { return backColor; }
            set { backColor = value; OnPropertyChanged("BackColor"); }
        }
        public string ForColor
        {
            get { return forColor; }
            set { forColor = value; OnPropertyChanged("ForColor"); }
        }
        public string Text
        {
            get { return text; }
            set { text = value; OnPropertyChanged("Text"); }
        }
        #endregion

        #region 字段
        private string backColor;
        private string forColor;
        private string text;
        #endregion
    }
}
