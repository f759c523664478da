/*
 * Backs a points-exchange dialog for one SaleItem. It keeps the item, an ExchangeInfoModel, the
 * exchange details as strings, the entered Number, button state and text, a tip and text styling.
 * The constructor reads five brush strings from application resources into static fields, then
 * copies the three defaults into the instance's border, foreground and selection brush properties.
 * Those instance properties can later be set to ErrorBrush or ErrorSelectBrush and back to the
 * Default statics, which every instance shares.
 */
using K.CashierModule.Models;
using K.Model.Responses;
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleExchangeModel : BaseModel
    {
        /// <summary>
        /// The shared brushes come from the same application resources as ModifySaleItemExchangeModel.
        /// </summary>
        public ModifySaleExchangeModel()
        {
            // Each lookup needs a running WPF Application that holds the key, and ToString turns
            // the resource into its string form. Because the targets are static, every new
            // instance rewrites them for all instances.
            DefaultTxtForBrush = Application.Current.Resources["ModifyNumTxtForBrush"].ToString();
            DefaultTxtBorderBrush = Application.Current.Resources["ItemExchangeDefaultTxtBorderBrush"].ToString();
            DefaultTxtSelectionBrush = Application.Current.Resources["TxtFoucsForBrush"].ToString();
            // Both error fields read the same resource key, so they hold the same string after
            // construction.
            ErrorBrush = Application.Current.Resources["ItemExchangeErrorForBrush"].ToString();
            ErrorSelectBrush = Application.Current.Resources["ItemExchangeErrorForBrush"].ToString();

            // Copying the defaults last means a fresh instance starts with the default brushes,
            // whatever an earlier instance was left with.
            TxtBordeBrush = DefaultTxtBorderBrush;
            TxtForBrush = DefaultTxtForBrush;
            TxtSelectionBrush = DefaultTxtSelectionBrush;
        }

        private int _txtFontSize;

        public int TxtFontSize
        {
            get { return _txtFontSize; }
            set { _txtFontSize = value; OnPropertyChanged("TxtFontSize"); }
        }

        private int _rightWidth;

        public int RightWidth
        {
            get { return _rightWidth; }
            set { _rightWidth = value; OnPropertyChanged("RightWidth"); }
        }

        /// <summary>
        /// Margin is kept as text rather than as a Thickness value.
        /// </summary>
        private string _txtMargin;

        public string TxtMargin
        {
            get { return _txtMargin; }
            set { _txtMargin = value; OnPropertyChanged("TxtMargin"); }
        }

        private string _number;

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private ExchangeInfoModel _exchangeInfo;

        public ExchangeInfoModel ExchangeInfo
        {
            get { return _exchangeInfo; }
            set { _exchangeInfo = value; OnPropertyChanged("ExchangeInfo"); }
        }

        /// <summary>
        /// The exchange fields below are plain strings; none is parsed or compared here, so the
        /// limit, stock and needed points are only as valid as what the caller writes.
        /// </summary>
        private string _can_exchange_integral;

        public string Can_exchange_integral
        {
            get { return _can_exchange_integral; }
            set { _can_exchange_integral = value; OnPropertyChanged("Can_exchange_integral"); }
        }

        private string _exchange_enddate;

        public string Exchange_enddate
        {
            get { return _exchange_enddate; }
            set { _exchange_enddate = value; OnPropertyChanged("Exchange_enddate"); }
        }

        private string _exchange_limit;

        public string Exchange_limit
        {
            get { return _exchange_limit; }
            set { _exchange_limit = value; OnPropertyChanged("Exchange_limit"); }
        }

        private string _exchange_need_integral;

        public string Exchange_need_integral
        {
            get { return _exchange_need_integral; }
            set { _exchange_need_integral = value; OnPropertyChanged("Exchange_need_integral"); }
        }

        private string _exchange_stock;

        public string Exchange_stock
        {
            get { return _exchange_stock; }
            set { _exchange_stock = value; OnPropertyChanged("Exchange_stock"); }
        }

        private string _exchange_need_amt;

        public string Exchange_need_amt
        {
            get { return _exchange_need_amt; }
            set { _exchange_need_amt = value; OnPropertyChanged("Exchange_need_amt"); }
        }

        private bool _btnEnabled;

        public bool BtnEnabled
        {
            get { return _btnEnabled; }
            set { _btnEnabled = value; OnPropertyChanged("BtnEnabled"); }
        }

        private string _btnText;

        public string BtnText
        {
            get { return _btnText; }
            set { _btnText = value; OnPropertyChanged("BtnText"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// The misspelled name is repeated in the OnPropertyChanged literal; changing one without
        /// the other breaks the name match.
        /// </summary>
        private string _txtBordeBrush;

        public string TxtBordeBrush
        {
            get { return _txtBordeBrush; }
            set { _txtBordeBrush = value; OnPropertyChanged("TxtBordeBrush"); }
        }

        /// <summary>
        /// Static and without a notifying setter: assigning it raises no property change, and one
        /// value is shared by every instance.
        /// </summary>
        public static string ErrorBrush;

        private string _txtForBrush;

        public string TxtForBrush
        {
            get { return _txtForBrush; }
            set { _txtForBrush = value; OnPropertyChanged("TxtForBrush"); }
        }

        private string _txtSelectionBrush;

        public string TxtSelectionBrush
        {
            get { return _txtSelectionBrush; }
            set { _txtSelectionBrush = value; OnPropertyChanged("TxtSelectionBrush"); }
        }

        public static string ErrorSelectBrush;

        /// <summary>
        /// The constructor overwrites these on every construction, so a value assigned elsewhere
        /// lasts only until the next instance is created.
        /// </summary>
        public static string DefaultTxtBorderBrush;

        public static string DefaultTxtForBrush;

        public static string DefaultTxtSelectionBrush;
    }
}
