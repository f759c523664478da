/*
 * Holds quick-key panel state for binding: six HotKeyInfoModel collections, a first-page count,
 * two Visibility values, a message, and the apply button's colours and enabled flag. Every
 * property except FirstTempPageCount raises change notification from its setter. The two colour
 * strings are read from the running application's resources when the object is constructed.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models
{
    public class PosQuickKeyModel : BaseModel
    {
        /// <summary>
        /// Starts at 4. Its expression-bodied accessors raise no notification, so a bound view does
        /// not see later changes.
        /// </summary>
        private int _firstTempPageCount = 4;
        public int FirstTempPageCount { get => _firstTempPageCount; set => _firstTempPageCount = value; }

        /// <summary>
        /// All six collections start empty and non-null. Replacing one raises its property name;
        /// adding or removing items notifies through the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<HotKeyInfoModel> hotKeyTempList = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> HotKeyTempList
        {
            get { return hotKeyTempList; }
            set
            {
                hotKeyTempList = value;
                OnPropertyChanged("HotKeyTempList");
            }
        }


        private ObservableCollection<HotKeyInfoModel> itemOperate = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> ItemOperate
        {
            get { return itemOperate; }
            set
            {
                itemOperate = value;
                OnPropertyChanged("ItemOperate");
            }
        }

        private ObservableCollection<HotKeyInfoModel> orderOperate = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> OrderOperate
        {
            get { return orderOperate; }
            set
            {
                orderOperate = value;
                OnPropertyChanged("OrderOperate");
            }
        }

        private ObservableCollection<HotKeyInfoModel> otherOperate = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> OtherOperate
        {
            get { return otherOperate; }
            set
            {
                otherOperate = value;
                OnPropertyChanged("OtherOperate");
            }
        }

        private ObservableCollection<HotKeyInfoModel> _payOperate = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> PayOperate
        {
            get { return _payOperate; }
            set
            {
                _payOperate = value;
                OnPropertyChanged("PayOperate");
            }
        }

        private ObservableCollection<HotKeyInfoModel> hotKeyOperate = new ObservableCollection<HotKeyInfoModel>();

        public ObservableCollection<HotKeyInfoModel> HotKeyOperate
        {
            get { return hotKeyOperate; }
            set
            {
                hotKeyOperate = value;
                OnPropertyChanged("HotKeyOperate");
            }
        }

        /// <summary>
        /// Collapsed takes no layout space, so the more-templates button leaves no gap until it is
        /// shown.
        /// </summary>
        private Visibility showMoreTempBtn = Visibility.Collapsed;

        public Visibility ShowMoreTempBtn
        {
            get { return showMoreTempBtn; }
            set
            {
                showMoreTempBtn = value;
                OnPropertyChanged("ShowMoreTempBtn");
            }
        }


        /// <summary>
        /// Hidden keeps the message's layout space reserved, so showing it later does not shift the
        /// surrounding controls.
        /// </summary>
        private Visibility msgVisible = Visibility.Hidden;

        public Visibility MsgVisible
        {
            get { return msgVisible; }
            set
            {
                msgVisible = value;
                OnPropertyChanged("MsgVisible");
            }
        }
        private string msg;

        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }
        /// <summary>
        /// Construction needs Application.Current and this resource key; a null at either step
        /// makes the ToString call throw. The resource object is turned into text, so the resulting
        /// string depends on the resource's type.
        /// </summary>
        private string applyBtnBack = Application.Current.Resources["PosViewPreItemSelectBack"].ToString();

        public string ApplyBtnBack
        {
            get { return applyBtnBack; }
            set
            {
                applyBtnBack = value;
                OnPropertyChanged("ApplyBtnBack");
            }
        }
        /// <summary>
        /// Read the same way as ApplyBtnBack, from its own resource key, once at construction.
        /// </summary>
        private string applyBtnFor = Application.Current.Resources["PosViewPreItemSelectFor"].ToString();

        public string ApplyBtnFor
        {
            get { return applyBtnFor; }
            set
            {
                applyBtnFor = value;
                OnPropertyChanged("ApplyBtnFor");
            }
        }

        /// <summary>
        /// Starts true, so the apply button is usable until something disables it.
        /// </summary>
        private bool applyBtnEnabled = true;

        public bool ApplyBtnEnabled
        {
            get { return applyBtnEnabled; }
            set
            {
                applyBtnEnabled = value;
                OnPropertyChanged("ApplyBtnEnabled");
            }
        }
    }
}
