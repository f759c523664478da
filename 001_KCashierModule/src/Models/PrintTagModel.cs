/*
 * Holds the state of the pre-packaged label printing choice: the list of PrePackageData entries,
 * the currently chosen entry, the PLU identity code, the package type and several print and prompt
 * flags. Every property setter stores the value and then calls OnPropertyChanged with its property
 * name.
 */
using K.Core.Models;
using K.CashierModule.Models.Dialogs;
using System.Collections.ObjectModel;
using K.Model.Responses;

namespace K.CashierModule.Models
{
    public class PrintTagModel : BaseModel
    {
        /// <summary>
        /// Starts as an empty collection, and PackageItem as a new PrePackageData, so both are
        /// non-null until a caller assigns null; adding items to the collection does not go through
        /// the PrePackageData setter.
        /// </summary>
        private ObservableCollection<PrePackageData> _prePackageData = new ObservableCollection<PrePackageData>();

        public ObservableCollection<PrePackageData> PrePackageData
        {
            get { return _prePackageData; }
            set
            {
                _prePackageData = value;
                OnPropertyChanged("PrePackageData");
            }
        }

        private PrePackageData _packageItem = new PrePackageData();

        public PrePackageData PackageItem
        {
            get { return _packageItem; }
            set
            {
                _packageItem = value;
                OnPropertyChanged("PackageItem");
            }
        }

        /// <summary>
        /// All three bool flags here start false until a caller sets them.
        /// </summary>
        private bool _isPrintPrePackage;

        public bool IsPrintPrePackage
        {
            get { return _isPrintPrePackage; }
            set
            {
                _isPrintPrePackage = value;
                OnPropertyChanged("IsPrintPrePackage");
            }
        }

        /// <summary>
        /// PluIdentCode and PrePackageType start as null, not empty strings, so readers comparing
        /// against "V" or "Q" must allow for an unset value.
        /// </summary>
        private string _pluIdentCode;

        public string PluIdentCode
        {
            get { return _pluIdentCode; }
            set
            {
                _pluIdentCode = value;
                OnPropertyChanged("PluIdentCode");
            }
        }

        private string _prePackageType;

        /// <summary>
        /// 预称重包装类型：V:散装; Q:已称重
        /// </summary>
        public string PrePackageType
        {
            get { return _prePackageType; }
            set
            {
                _prePackageType = value;
                OnPropertyChanged("PrePackageType");
            }
        }

        private bool _isPrintStick;

        /// <summary>
        /// 打印小票标签（散装）
        /// <para>预称重打印标签为散装，并打印小票；或，设置小票包含所有商品，则若选择打印小票，则散装标签也需打印；否则不打印</para>
        /// </summary>
        public bool IsPrintStick
        {
            get { return _isPrintStick; }
            set
            {
                _isPrintStick = value;
                OnPropertyChanged("IsPrintStick");
            }
        }

        private bool _showTip_Select;

        /// <summary>
        /// 预称重->打印选择提示
        /// </summary>
        public bool ShowTip_Select
        {
            get { return _showTip_Select; }
            set
            {
                _showTip_Select = value;
                OnPropertyChanged("ShowTip_Select");
            }
        }
    }
}
