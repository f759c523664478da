/*
 * Holds the bindable state of a receipt (small ticket) print settings screen: option lists for
 * dropdowns, the chosen values as strings or ints, many IsPrint switches, visibility flags for
 * parts of the screen, and text colors for a preview. Every setter stores its value and then calls
 * OnPropertyChanged with the property's name as a literal, so a rename must update that string
 * too. PrintZeros and PrintbBranchNames start with one entry, and the other six collections start
 * empty. The two color getters fall back to an application theme resource when no color has been
 * set.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class SmallTicketSettingModel : BaseModel
    {
        /// <summary>
        /// A plain flag; setting it does not change layout values such as GridMaxWidth or IsBigSize
        /// in this class.
        /// </summary>
        private bool _isSmallResolution;

        public bool IsSmallResolution
        {
            get { return _isSmallResolution; }
            set { _isSmallResolution = value; OnPropertyChanged("IsSmallResolution"); }
        }

        /// <summary>
        /// Starts as an empty collection, so bindings see no items rather than null. The setter
        /// still accepts null and replaces the list wholesale.
        /// </summary>
        private ObservableCollection<DropInfo> _printNullList = new ObservableCollection<DropInfo>();

        public ObservableCollection<DropInfo> PrintNullList
        {
            get { return _printNullList; }
            set { _printNullList = value; OnPropertyChanged("PrintNullList"); }
        }

        /// <summary>
        /// PrintCountList and OrderImage hold PrintOper items, while PrintNullList and PrintWidth
        /// hold DropInfo items. Adding or removing items notifies through the collection itself,
        /// without OnPropertyChanged.
        /// </summary>
        private ObservableCollection<PrintOper> _printCountList = new ObservableCollection<PrintOper>();

        public ObservableCollection<PrintOper> PrintCountList
        {
            get { return _printCountList; }
            set { _printCountList = value; OnPropertyChanged("PrintCountList"); }
        }

        private ObservableCollection<DropInfo> _printWidth = new ObservableCollection<DropInfo>();

        public ObservableCollection<DropInfo> PrintWidth
        {
            get { return _printWidth; }
            set { _printWidth = value; OnPropertyChanged("PrintWidth"); }
        }

        private ObservableCollection<PrintOper> _orderImage = new ObservableCollection<PrintOper>();

        public ObservableCollection<PrintOper> OrderImage
        {
            get { return _orderImage; }
            set { _orderImage = value; OnPropertyChanged("OrderImage"); }
        }

        /// <summary>
        /// Defaults to 0, and no range is enforced on it here.
        /// </summary>
        private int _fontSize32_28;

        public int FontSize32_28
        {
            get { return _fontSize32_28; }
            set { _fontSize32_28 = value; OnPropertyChanged("FontSize32_28"); }
        }

        /// <summary>
        /// Holds template names as plain strings. TicketTemplateText is a separate value and is not
        /// checked against this list.
        /// </summary>
        private ObservableCollection<string> _ticketTemplates = new ObservableCollection<string>();

        public ObservableCollection<string> TicketTemplates
        {
            get { return _ticketTemplates; }
            set { _ticketTemplates = value; OnPropertyChanged("TicketTemplates"); }
        }

        private bool _is_share;

        public bool Is_share
        {
            get { return _is_share; }
            set { _is_share = value; OnPropertyChanged("Is_share"); }
        }

        private string _ticketTemplateText;

        public string TicketTemplateText
        {
            get { return _ticketTemplateText; }
            set { _ticketTemplateText = value; OnPropertyChanged("TicketTemplateText"); }
        }

        /// <summary>
        /// IsShowSettingTare and IsShowSettingTaxRate are separate from IsPrintTare and
        /// IsPrintTaxRate; setting one of a pair never changes the other.
        /// </summary>
        private bool _isShowSettingTare;

        public bool IsShowSettingTare
        {
            get { return _isShowSettingTare; }
            set { _isShowSettingTare = value; OnPropertyChanged("IsShowSettingTare"); }
        }

        private bool _isShowSettingTaxRate;

        public bool IsShowSettingTaxRate
        {
            get { return _isShowSettingTaxRate; }
            set { _isShowSettingTaxRate = value; OnPropertyChanged("IsShowSettingTaxRate"); }
        }

        /// <summary>
        /// PrintTemplateId, Kind, PrintWidthText and CharWidth are stored as strings with no
        /// parsing or validation in this class, so values that look numeric, such as widths, stay
        /// text.
        /// </summary>
        private string _printTemplateId;

        public string PrintTemplateId
        {
            get { return _printTemplateId; }
            set { _printTemplateId = value; OnPropertyChanged("PrintTemplateId"); }
        }

        private string _kind;

        public string Kind
        {
            get { return _kind; }
            set { _kind = value; OnPropertyChanged("Kind"); }
        }

        private string _printWidthText;

        public string PrintWidthText
        {
            get { return _printWidthText; }
            set { _printWidthText = value; OnPropertyChanged("PrintWidthText"); }
        }

        private string _charWidth;

        public string CharWidth
        {
            get { return _charWidth; }
            set { _charWidth = value; OnPropertyChanged("CharWidth"); }
        }

        /// <summary>
        /// Each IsPrint flag below is an independent bool that defaults to false. No flag enables
        /// or disables another, even where names overlap, as with IsPrintDiscount and
        /// IsPrintRowDiscount.
        /// </summary>
        private bool _isPrintRow;

        public bool IsPrintRow
        {
            get { return _isPrintRow; }
            set { _isPrintRow = value; OnPropertyChanged("IsPrintRow"); }
        }

        private bool _isPrintCode;

        public bool IsPrintCode
        {
            get { return _isPrintCode; }
            set { _isPrintCode = value; OnPropertyChanged("IsPrintCode"); }
        }

        private bool _isPrintEncode;

        public bool IsPrintEncode
        {
            get { return _isPrintEncode; }
            set { _isPrintEncode = value; OnPropertyChanged("IsPrintEncode"); }
        }

        /// <summary>
        /// IsCompositePrint holds the setting, while ShowCompositePrint and CompositePrintStr,
        /// declared further down, are separate properties that whoever sets them must keep in step.
        /// </summary>
        private bool _isCompositePrint;

        public bool IsCompositePrint
        {
            get { return _isCompositePrint; }
            set { _isCompositePrint = value; OnPropertyChanged("IsCompositePrint"); }
        }

        private bool _isPrintOrgPrice;

        public bool IsPrintOrgPrice
        {
            get { return _isPrintOrgPrice; }
            set { _isPrintOrgPrice = value; OnPropertyChanged("IsPrintOrgPrice"); }
        }

        private bool _isPrintDiscount;

        public bool IsPrintDiscount
        {
            get { return _isPrintDiscount; }
            set { _isPrintDiscount = value; OnPropertyChanged("IsPrintDiscount"); }
        }

        private bool _isPrintRowDiscount;

        public bool IsPrintRowDiscount
        {
            get { return _isPrintRowDiscount; }
            set { _isPrintRowDiscount = value; OnPropertyChanged("IsPrintRowDiscount"); }
        }

        private bool _isPrintUnit;

        public bool IsPrintUnit
        {
            get { return _isPrintUnit; }
            set { _isPrintUnit = value; OnPropertyChanged("IsPrintUnit"); }
        }

        private bool _isPrintTare;

        public bool IsPrintTare
        {
            get { return _isPrintTare; }
            set { _isPrintTare = value; OnPropertyChanged("IsPrintTare"); }
        }

        private bool _isPrintTaxRate;

        public bool IsPrintTaxRate
        {
            get { return _isPrintTaxRate; }
            set { _isPrintTaxRate = value; OnPropertyChanged("IsPrintTaxRate"); }
        }

        private bool _isPrintTaxAmt;

        public bool IsPrintTaxAmt
        {
            get { return _isPrintTaxAmt; }
            set { _isPrintTaxAmt = value; OnPropertyChanged("IsPrintTaxAmt"); }
        }

        private bool _isPrintOrderTaxAmt;

        public bool IsPrintOrderTaxAmt
        {
            get { return _isPrintOrderTaxAmt; }
            set { _isPrintOrderTaxAmt = value; OnPropertyChanged("IsPrintOrderTaxAmt"); }
        }

        private bool _isPrintOrderNoTaxAmt;

        public bool IsPrintOrderNoTaxAmt
        {
            get { return _isPrintOrderNoTaxAmt; }
            set { _isPrintOrderNoTaxAmt = value; OnPropertyChanged("IsPrintOrderNoTaxAmt"); }
        }

        /// <summary>
        /// Image locations are kept as strings; nothing here loads them or checks that they point
        /// to an image.
        /// </summary>
        private string _topImageUrl;

        public string TopImageUrl
        {
            get { return _topImageUrl; }
            set { _topImageUrl = value; OnPropertyChanged("TopImageUrl"); }
        }

        private string _bottomImageUrl;

        public string BottomImageUrl
        {
            get { return _bottomImageUrl; }
            set { _bottomImageUrl = value; OnPropertyChanged("BottomImageUrl"); }
        }

        private bool _isPrintSaleNo;

        public bool IsPrintSaleNo
        {
            get { return _isPrintSaleNo; }
            set { _isPrintSaleNo = value; OnPropertyChanged("IsPrintSaleNo"); }
        }

        private bool _isPriceQtyCombPrint;

        public bool IsPriceQtyCombPrint
        {
            get { return _isPriceQtyCombPrint; }
            set { _isPriceQtyCombPrint = value; OnPropertyChanged("IsPriceQtyCombPrint"); }
        }

        /// <summary>
        /// IsPrintZero and PrintZero are set independently. Keeping PrintZero equal to a PrintZeros
        /// key while the switch is on is left to the caller.
        /// </summary>
        private bool _isPrintZero;

        public bool IsPrintZero
        {
            get { return _isPrintZero; }
            set { _isPrintZero = value; OnPropertyChanged("IsPrintZero"); }
        }

        private string _printZero;

        public string PrintZero
        {
            get { return _printZero; }
            set { _printZero = value; OnPropertyChanged("PrintZero"); }
        }

        /// <summary>开启时的选项（下拉框项为 ComBoBoxEntity，开启时提交其 Key，"0" 为关闭）</summary>
        private ObservableCollection<ComBoBoxEntity> _printZeros = new ObservableCollection<ComBoBoxEntity> { new ComBoBoxEntity { Key = "1", Value = "1" } };

        /// <summary>
        /// Unlike most lists here, this one is seeded with a single ComBoBoxEntity whose Key and
        /// Value are both "1". A bound dropdown therefore offers exactly one choice until the
        /// collection is replaced or added to.
        /// </summary>
        public ObservableCollection<ComBoBoxEntity> PrintZeros
        {
            get { return _printZeros; }
            set { _printZeros = value; OnPropertyChanged("PrintZeros"); }
        }

        /// <summary>
        /// IsTitlePrintBranchName and IsPrintBranchName, further down, are two separate flags, and
        /// neither is derived from the other.
        /// </summary>
        private bool _isTitlePrintBranchName;

        public bool IsTitlePrintBranchName
        {
            get { return _isTitlePrintBranchName; }
            set { _isTitlePrintBranchName = value; OnPropertyChanged("IsTitlePrintBranchName"); }
        }

        private string _printbBranchName;

        public string PrintbBranchName
        {
            get { return _printbBranchName; }
            set { _printbBranchName = value; OnPropertyChanged("PrintbBranchName"); }
        }

        /// <summary>开启时的选项（下拉框项为 ComBoBoxEntity，开启时提交其 Key，"0" 为关闭）</summary>
        private ObservableCollection<ComBoBoxEntity> _printbBranchNames = new ObservableCollection<ComBoBoxEntity> { new ComBoBoxEntity { Key = "1", Value = "1" } };

        /// <summary>
        /// Seeded the same way as PrintZeros, with one entry whose Key and Value are "1". Each
        /// model instance gets its own collection, because the field initializer runs per instance.
        /// </summary>
        public ObservableCollection<ComBoBoxEntity> PrintbBranchNames
        {
            get { return _printbBranchNames; }
            set { _printbBranchNames = value; OnPropertyChanged("PrintbBranchNames"); }
        }

        private bool _showCompositePrint;

        public bool ShowCompositePrint
        {
            get { return _showCompositePrint; }
            set { _showCompositePrint = value; OnPropertyChanged("ShowCompositePrint"); }
        }

        private string _compositePrintStr;

        public string CompositePrintStr
        {
            get { return _compositePrintStr; }
            set { _compositePrintStr = value; OnPropertyChanged("CompositePrintStr"); }
        }

        private bool _isShowCustomHeaderFooter;

        public bool IsShowCustomHeaderFooter
        {
            get { return _isShowCustomHeaderFooter; }
            set { _isShowCustomHeaderFooter = value; OnPropertyChanged("IsShowCustomHeaderFooter"); }
        }

        private bool _iscustomticketheaderfooter;

        public bool Iscustomticketheaderfooter
        {
            get { return _iscustomticketheaderfooter; }
            set { _iscustomticketheaderfooter = value; OnPropertyChanged("Iscustomticketheaderfooter"); }
        }

        /// <summary>
        /// Starts empty. IsShowAdd is a separate flag and is not recomputed from how many entries
        /// this collection holds.
        /// </summary>
        private ObservableCollection<Customize> _headerFooterInfo = new ObservableCollection<Customize>();

        public ObservableCollection<Customize> HeaderFooterInfo
        {
            get { return _headerFooterInfo; }
            set { _headerFooterInfo = value; OnPropertyChanged("HeaderFooterInfo"); }
        }

        private bool _isShowAdd;

        public bool IsShowAdd
        {
            get { return _isShowAdd; }
            set { _isShowAdd = value; OnPropertyChanged("IsShowAdd"); }
        }

        /// <summary>
        /// NullRowCount and PrintCount default to 0 and accept any int, including negatives. They
        /// are not linked to PrintNullList or PrintCountList.
        /// </summary>
        private int _nullRowCount;

        public int NullRowCount
        {
            get { return _nullRowCount; }
            set { _nullRowCount = value; OnPropertyChanged("NullRowCount"); }
        }

        private int _printCount;

        public int PrintCount
        {
            get { return _printCount; }
            set { _printCount = value; OnPropertyChanged("PrintCount"); }
        }

        private bool _isBigSize;

        public bool IsBigSize
        {
            get { return _isBigSize; }
            set { _isBigSize = value; OnPropertyChanged("IsBigSize"); }
        }

        /// <summary>
        /// Defaults to 0 until set; nothing here derives it from IsBigSize or IsSmallResolution.
        /// </summary>
        private int _gridMaxWidth;

        public int GridMaxWidth
        {
            get { return _gridMaxWidth; }
            set { _gridMaxWidth = value; OnPropertyChanged("GridMaxWidth"); }
        }

        private bool _isPrintBranchName;

        public bool IsPrintBranchName
        {
            get { return _isPrintBranchName; }
            set { _isPrintBranchName = value; OnPropertyChanged("IsPrintBranchName"); }
        }

        /// <summary>预览文字与空行提示未设颜色时用主题的小票设置文字色（预览分隔线同色）</summary>
        private static string ThemeTextForColor => System.Windows.Application.Current?.Resources["TicketSettingContentDescForBrush"]?.ToString();

        /// <summary>
        /// The fallback is the ToString() text of the TicketSettingContentDescForBrush resource,
        /// which for a SolidColorBrush is its color in #AARRGGBB form. It is null when there is no
        /// current Application or when the lookup yields null.
        /// </summary>
        private string _normalTextForColor;

        public string NormalTextForColor
        {
            // Returns the stored color, or the theme resource text when the stored color is null.
            // An empty string is not null, so it is returned as is, and assigning null restores
            // the fallback. The resource is looked up on every read, but a theme change raises no
            // notification for this property.
            get { return _normalTextForColor ?? ThemeTextForColor; }
            set { _normalTextForColor = value; OnPropertyChanged("NormalTextForColor"); }
        }

        private string _nullRowTextForColor;

        public string NullRowTextForColor
        {
            // Follows the same fallback rule as NormalTextForColor but is read independently, so
            // setting one color leaves the other on the theme value.
            get { return _nullRowTextForColor ?? ThemeTextForColor; }
            set { _nullRowTextForColor = value; OnPropertyChanged("NullRowTextForColor"); }
        }

        private bool _showTip_Zero;

        /// <summary>
        /// A plain flag that defaults to false; this class does not set it from IsPrintZero or
        /// PrintZero.
        /// </summary>
        public bool ShowTip_Zero
        {
            get { return _showTip_Zero; }
            set { _showTip_Zero = value; OnPropertyChanged("ShowTip_Zero"); }
        }
    }
}
