/*
 * Bindable state for a custom payment settings screen: a list of tab entries, a collection of
 * DataBaseModel groups, a tip text, and a keyboard toggle with its icon.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    public class CustomPaySettingModel : BaseModel
    {
        private ObservableCollection<UnionPayArg> _customPayTabInfoList = null;
        private ObservableCollection<DataBaseModel> customPayArg;
        private bool local_only = false;
        private string tipTxt = null;
        /// <summary>
        /// Looked up in the application resources when the model is built, so Application.Current
        /// must exist then and the resource must cast to ImageSource.
        /// </summary>
        private ImageSource _keyIcon = (ImageSource)System.Windows.Application.Current.Resources["KeyBoardUpIcon"];
        /// <summary>
        /// The keyboard toggle starts on, and Local_only starts false.
        /// </summary>
        private bool isShowKeyboard=true;

        public CustomPaySettingModel()
        {
            // Assigning through the setters replaces the null initial fields with empty
            // collections and raises change notification for each.
            this.CustomPayTabInfoList = new ObservableCollection<UnionPayArg>();
            this.CustomPayArg=new ObservableCollection<DataBaseModel>(); 
        }
        //小键盘按钮取值
        public ImageSource KeyIcon
        {
            get { return _keyIcon; }
            set
            {
                _keyIcon = value;
                OnPropertyChanged("KeyIcon");
            }
        }
        /// <summary>
		/// TAB支付方式
		/// </summary>
		public ObservableCollection<UnionPayArg> CustomPayTabInfoList
        {
            // Returns the same collection instance, so items are edited in place; only replacing
            // the collection raises CustomPayTabInfoList.
            get { return _customPayTabInfoList; }
            set
            {
                _customPayTabInfoList = value;
                OnPropertyChanged("CustomPayTabInfoList");
            }
        }
        /// <summary>
		/// 支付方式集合
		/// </summary>
		public ObservableCollection<DataBaseModel> CustomPayArg
        {
            get { return customPayArg; }
            set
            {
                customPayArg = value;
                this.OnPropertyChanged("CustomPayArg");
            }
        }

        /// <summary>
		/// 合作方只开通本地支付
		/// </summary>
		public bool Local_only
        {
            get { return local_only; }
            set { local_only = value; }
        }

        /// <summary>
		/// 提示
		/// </summary>
		public string TipTxt
        {
            get { return tipTxt; }
            // TipTxt stays null until a message is assigned.
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// 小键盘开关
        /// </summary>
        public bool IsShowKeyboard
        {
            get { return isShowKeyboard; }
            set { isShowKeyboard = value; OnPropertyChanged("IsShowKeyboard"); }
        }
    }
}
