/*
 * Keeps the layout values a sales list control binds to: column widths, font sizes, two display
 * switches and a background image reference. Each setter stores the value and raises
 * OnPropertyChanged under the property's name, so a bound view can be resized or restyled at run
 * time by setting them. Every number is a double that starts at 0 and nothing here checks it, so
 * widths and sizes stay 0 until assigned.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 销售列表控件的布局数据
    /// </summary>
    public class SaleListCtrlModel : BaseModel
    {
        /// <summary>
        /// Column widths are independent values; nothing here makes them add up to the control's
        /// width, so changing one column leaves the others as they were.
        /// </summary>
        private double _rowWidth;

        /// <summary>
        /// 序号宽度
        /// </summary>
        public double RowWidth
        {
            get { return _rowWidth; }
            set { _rowWidth = value; OnPropertyChanged("RowWidth"); }
        }

        private double _codeWidth;

        /// <summary>
        /// 货号/编码宽度
        /// </summary>
        public double CodeWidth
        {
            get { return _codeWidth; }
            set { _codeWidth = value; OnPropertyChanged("CodeWidth"); }
        }

        private double _qtyUnitWidth;

        /// <summary>
        /// 数量单位宽度
        /// </summary>
        public double QtyUnitWidth
        {
            get { return _qtyUnitWidth; }
            set { _qtyUnitWidth = value; OnPropertyChanged("QtyUnitWidth"); }
        }

        private double _priceWidth;

        /// <summary>
        /// 单价宽度
        /// </summary>
        public double PriceWidth
        {
            get { return _priceWidth; }
            set { _priceWidth = value; OnPropertyChanged("PriceWidth"); }
        }

        private double _amtWidth;

        /// <summary>
        /// 实付总价宽度
        /// </summary>
        public double AmtWidth
        {
            get { return _amtWidth; }
            set { _amtWidth = value; OnPropertyChanged("AmtWidth"); }
        }

        /// <summary>
        /// Font sizes default to 0 like the widths.
        /// </summary>
        private double _nameFontSize;

        /// <summary>
        /// 商品名称字号
        /// </summary>
        public double NameFontSize
        {
            get { return _nameFontSize; }
            set { _nameFontSize = value; OnPropertyChanged("NameFontSize"); }
        }

        /// <summary>
        /// The integer and decimal parts of a quantity get separate sizes, so a view binding both
        /// can draw the 1 of 1.500 at one size and the .500 at another.
        /// </summary>
        private double _numIntegerFontSize;

        /// <summary>
        /// 数量整数部分字号
        /// </summary>
        public double NumIntegerFontSize
        {
            get { return _numIntegerFontSize; }
            set { _numIntegerFontSize = value; OnPropertyChanged("NumIntegerFontSize"); }
        }

        private double _numDecimalFontSize;

        /// <summary>
        /// 数量小数部分字号
        /// </summary>
        public double NumDecimalFontSize
        {
            get { return _numDecimalFontSize; }
            set { _numDecimalFontSize = value; OnPropertyChanged("NumDecimalFontSize"); }
        }

        private double _unitFontSize;

        /// <summary>
        /// 单位字号
        /// </summary>
        public double UnitFontSize
        {
            get { return _unitFontSize; }
            set { _unitFontSize = value; OnPropertyChanged("UnitFontSize"); }
        }

        private double _orgPriceFontSize;

        /// <summary>
        /// 原价字号
        /// </summary>
        public double OrgPriceFontSize
        {
            get { return _orgPriceFontSize; }
            set { _orgPriceFontSize = value; OnPropertyChanged("OrgPriceFontSize"); }
        }

        /// <summary>
        /// Both switches default to false until set.
        /// </summary>
        private bool _quickKeySecondRowShow;

        /// <summary>
        /// 快捷键是否显示第二行
        /// </summary>
        public bool QuickKeySecondRowShow
        {
            get { return _quickKeySecondRowShow; }
            set { _quickKeySecondRowShow = value; OnPropertyChanged("QuickKeySecondRowShow"); }
        }

        private bool _showNewSaleTemp;

        /// <summary>
        /// 是否用新的销售模板
        /// </summary>
        public bool ShowNewSaleTemp
        {
            get { return _showNewSaleTemp; }
            set { _showNewSaleTemp = value; OnPropertyChanged("ShowNewSaleTemp"); }
        }

        /// <summary>
        /// Held as a string rather than an image object; turning it into an image is left to the
        /// view that binds it.
        /// </summary>
        private string _previousInfoRectImg;

        /// <summary>
        /// 上一单信息背景
        /// </summary>
        public string PreviousInfoRectImg
        {
            get { return _previousInfoRectImg; }
            set { _previousInfoRectImg = value; OnPropertyChanged("PreviousInfoRectImg"); }
        }
    }
}
