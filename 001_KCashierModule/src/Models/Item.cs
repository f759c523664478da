/*
 * Bindable data for one product tile in the cashier menu, holding codes, name, price, unit, images
 * and layout sizes. Each property with a backing field stores the value and then calls
 * OnPropertyChanged with its own name, so a bound view refreshes. Renaming a property without
 * changing that string stops the binding from updating. Sizes start from fixed defaults: tile
 * height 186, name font 26, line height 32, AI name font 40 and zero padding. The auto properties
 * for the AI and box numbers, and IsAI, send no notification, so a view bound to them won't update
 * after a change.
 */
using K.Core.Models;

using System.Windows;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 首页商品菜单
    /// </summary>
    public class Item : BaseModel
    {
        /// <summary>
        /// Does nothing, so every field keeps its declared default: string fields start as null and
        /// the layout sizes start at their initial values.
        /// </summary>
        public Item()
        {
        }
        /// <summary>
        /// The weight is kept as text, so any arithmetic on it needs parsing by the caller.
        /// </summary>
        private string _curWeight;
        /// <summary>
        /// 当前称重的重量
        /// </summary>
        public string CurWeight
        {
            get { return _curWeight; }
            set
            {
                _curWeight = value;
                OnPropertyChanged("CurWeight");
            }
        }
        /// <summary>
        /// Default tile height of 186, kept until a caller assigns another value.
        /// </summary>
        private double _itemHeight = 186;

        public double ItemHeight
        {
            set { _itemHeight = value; OnPropertyChanged("ItemHeight"); }
            get { return _itemHeight; }
        }
        /// <summary>
        /// Id here is an int, while ID further down is a separate string property; bindings are
        /// case sensitive, so Id and ID reach different values.
        /// </summary>
        private int id;

        public int Id
        {
            set { id = value; OnPropertyChanged("Id"); }
            get { return id; }
        }
        private string cls_no;

        public string Cls_no
        {
            set { cls_no = value; OnPropertyChanged("Cls_no"); }
            get { return cls_no; }
        }
        private string code;

        public string Code
        {
            set { code = value; OnPropertyChanged("Code"); }
            get { return code; }
        }
        private string short_code;

        public string Short_Code
        {
            set { short_code = value; OnPropertyChanged("Short_Code"); }
            get { return short_code; }
        }
        private string _preImage;

        public string PreImage
        {
            set { _preImage = value; OnPropertyChanged("PreImage"); }
            get { return _preImage; }
        }

        private string name;

        public string Name
        {
            set { name = value; OnPropertyChanged("Name"); }
            get { return name; }
        }

        /// <summary>
        /// Kept as a string rather than a bool, so a check of this flag has to compare text.
        /// </summary>
        private string is_grade_pop;

        /// <summary>
        /// 是否分级商品
        /// </summary>
        public string Is_Grade_Pop
        {
            set { is_grade_pop = value; OnPropertyChanged("Is_Grade_Pop"); }
            get { return is_grade_pop; }
        }

        /// <summary>
        /// The price is stored as text, so totals computed from it need parsing first.
        /// </summary>
        private string sale_Price;

        public string Sale_Price
        {
            set { sale_Price = value; OnPropertyChanged("Sale_Price"); }
            get { return sale_Price; }
        }
        private string unit;

        public string Unit
        {
            set { unit = value; OnPropertyChanged("Unit"); }
            get { return unit; }
        }

        #region AI销售模式
        /// <summary>
        /// Thickness is a struct, so changing the padding means assigning a whole new value through
        /// the setter, and only that raises the notification.
        /// </summary>
        Thickness padding = new Thickness(0);
        public Thickness Padding
        {
            set { padding = value; OnPropertyChanged("Padding"); }
            get { return padding; }
        }

        private string _saleAmount;
        /// <summary>
        /// 销售额
        /// </summary>
        public string SaleAmount
        {
            set { _saleAmount = value; OnPropertyChanged("SaleAmount"); }
            get { return _saleAmount; }
        }

        private bool _IsShowSaleAmount;
        /// <summary>
        /// 是否AI排序模式展示
        /// </summary>
        public bool IsShowSaleAmount
        {
            set { _IsShowSaleAmount = value; OnPropertyChanged("IsShowSaleAmount"); }
            get { return _IsShowSaleAmount; }
        }

        /// <summary>
        /// AI识别编号
        /// </summary>
        public string Result_AiNo { set; get; }

        /// <summary>
        /// AI识别编号-最新
        /// </summary>
        public string Result_AiNoNew { set; get; }

        /// <summary>
        /// 包装编号
        /// </summary>
        public string Result_BoxNo { set; get; }

        private double nameFont = 26;

        public double NameFont
        {
            set { nameFont = value; OnPropertyChanged("NameFont"); }
            get { return nameFont; }
        }

        private double lineHeight = 32;

        public double LineHeight
        {
            set { lineHeight = value; OnPropertyChanged("LineHeight"); }
            get { return lineHeight; }
        }
        /// <summary>
        /// Default of 40, larger than the ordinary name font of 26.
        /// </summary>
        private double aiNameFontSize = 40;

        public double AiNameFontSize
        {
            set { aiNameFontSize = value; OnPropertyChanged("AiNameFontSize"); }
            get { return aiNameFontSize; }
        }


        /// <summary>
        /// true：此单品已经上送过AI但是没有结账;false:此菜品已经上送过AI但是点了返回上一次时，此菜品AI+1,所以此时在次上送后再此菜品返回时不用AI+1
        /// </summary>
        public bool IsAI { set; get; }
        #endregion


        /// <summary>
        /// The name keeps this spelling and the notification string matches it, so bindings must
        /// use Symobl as written.
        /// </summary>
        private string symobl;

        public string Symobl
        {
            set { symobl = value; OnPropertyChanged("Symobl"); }
            get { return symobl; }
        }

        private string currency;

        public string Currency
        {
            set { currency = value; OnPropertyChanged("Currency"); }
            get { return currency; }
        }
        private string mark;

        public string Mark
        {
            set { mark = value; OnPropertyChanged("Mark"); }
            get { return mark; }
        }

        private bool check;
        /// <summary>
        /// 样式是否上框
        /// </summary>
        public bool Check
        {
            set { check = value; OnPropertyChanged("Check"); }
            get { return check; }
        }

        private bool edit;
        public bool Edit
        {
            set { edit = value; OnPropertyChanged("Edit"); }
            get { return edit; }
        }

        private string _key;
        /// <summary>
        /// 用来存储其他的一些参数，可以由ID+code的组合
        /// </summary>
        public string Key
        {
            set { _key = value; OnPropertyChanged("Key"); }
            get { return _key; }
        }

        /// <summary>
        /// Holds the text identifier that is unique within a list; it shares nothing with the int
        /// Id above except the name.
        /// </summary>
        private string _iD;

        /// <summary>
        /// 列表中的唯一标识（如 编码_AI、编码_Preset）
        /// </summary>
        public string ID
        {
            get { return _iD; }
            set { _iD = value; OnPropertyChanged("ID"); }
        }

        /// <summary>
        /// AI图片路径
        /// </summary>
        private string aiImageUrl;

        public string AiImageUrl
        {
            set { aiImageUrl = value; OnPropertyChanged("AiImageUrl"); }
            get { return aiImageUrl; }
        }

        /// <summary>
        /// 图片全路径
        /// </summary>
        private string path;

        /// <summary>
        /// Inside this class the name Path refers to this property, so code here that needs
        /// System.IO.Path must qualify it fully.
        /// </summary>
        public string Path
        {
            set { path = value; OnPropertyChanged("Path"); }
            get { return path; }
        }


    }
}
