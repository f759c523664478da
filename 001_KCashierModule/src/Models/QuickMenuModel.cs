/*
 * Models a quick-menu editor as three collections of menu entries plus two flags that govern
 * adding and saving. QuickMenuInfoModel is one entry with number, name, hot key and state flags;
 * QuickMenuPreviewModel extends it with a Children collection, so preview entries form a tree of
 * entries. Every property setter stores its value and calls OnPropertyChanged with its own name.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class QuickMenuModel : BaseModel
    {
        /// <summary>
        /// All three collections start empty rather than null; replacing one notifies, but adding
        /// or removing items inside it does not go through these setters.
        /// </summary>
        private ObservableCollection<QuickMenuInfoModel> goodsOperate = new ObservableCollection<QuickMenuInfoModel>();
        public ObservableCollection<QuickMenuInfoModel> GoodsOperate
        {
            get { return goodsOperate; }
            set
            {
                goodsOperate = value;
                OnPropertyChanged("GoodsOperate");
            }
        }

        private ObservableCollection<QuickMenuInfoModel> otherOperate = new ObservableCollection<QuickMenuInfoModel>();

        public ObservableCollection<QuickMenuInfoModel> OtherOperate
        {
            get { return otherOperate; }
            set
            {
                otherOperate = value;
                OnPropertyChanged("OtherOperate");
            }
        }

        private ObservableCollection<QuickMenuPreviewModel> operatePreview = new ObservableCollection<QuickMenuPreviewModel>();

        public ObservableCollection<QuickMenuPreviewModel> OperatePreview
        {
            get { return operatePreview; }
            set
            {
                operatePreview = value;
                OnPropertyChanged("OperatePreview");
            }
        }

        /// <summary>
        /// CanAdd and IsSaveBtnEnabled both start false, so they stay off until a caller turns them
        /// on.
        /// </summary>
        private bool canAdd;

        /// <summary>
        /// 是否允许新增
        /// </summary>
        public bool CanAdd
        {
            get { return canAdd; }
            set
            {
                canAdd = value;
                OnPropertyChanged("CanAdd");
            }
        }

        private bool isSaveBtnEnabled;

        /// <summary>
        /// 是否允许保存
        /// </summary>
        public bool IsSaveBtnEnabled
        {
            get { return isSaveBtnEnabled; }
            set
            {
                isSaveBtnEnabled = value;
                OnPropertyChanged("IsSaveBtnEnabled");
            }
        }
    }

    /// <summary>
    /// One menu entry. Its bool state starts false except IsEnabled, which starts true, and its
    /// string fields start null.
    /// </summary>
    public class QuickMenuInfoModel : BaseModel
    {
        private string no;
        public string No
        {
            get { return no; }
            set { no = value; OnPropertyChanged("No"); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string hotKey;

        public string HotKey
        {
            get { return hotKey; }
            set
            {
                hotKey = value;
                OnPropertyChanged("HotKey");
            }
        }

        private bool isCheck;

        public bool IsCheck
        {
            get { return isCheck; }
            set
            {
                isCheck = value;
                OnPropertyChanged("IsCheck");
            }
        }

        /// <summary>
        /// The only flag in the entry that defaults to true, so a new entry is enabled unless a
        /// caller clears it.
        /// </summary>
        private bool isEnabled = true;

        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        private bool isShowMore;

        public bool IsShowMore
        {
            get { return isShowMore; }
            set
            {
                isShowMore = value;
                OnPropertyChanged("IsShowMore");
            }
        }

        private bool isOpen;

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        /// <summary>
        /// NotOpenMsg is independent of IsOpen: setting one does not change the other, so callers
        /// keep the two consistent.
        /// </summary>
        private string notOpenMsg;
        /// <summary>
        /// 不可用原因
        /// </summary>
        public string NotOpenMsg
        {
            get { return notOpenMsg; }
            set
            {
                notOpenMsg = value;
                OnPropertyChanged("NotOpenMsg");
            }
        }

        private bool isAdd;

        /// <summary>
        /// 是否新增操作
        /// </summary>
        public bool IsAdd
        {
            get { return isAdd; }
            set
            {
                isAdd = value;
                OnPropertyChanged("IsAdd");
            }
        }
    }

    /// <summary>
    /// A preview entry inherits every QuickMenuInfoModel property and adds Children; because
    /// Children holds QuickMenuInfoModel, a child may itself be a QuickMenuPreviewModel with its
    /// own children.
    /// </summary>
    public class QuickMenuPreviewModel : QuickMenuInfoModel
    {
        /// <summary>
        /// Starts empty, so a preview entry with no children still has a non-null Children
        /// collection.
        /// </summary>
        private ObservableCollection<QuickMenuInfoModel> children = new ObservableCollection<QuickMenuInfoModel>();

        public ObservableCollection<QuickMenuInfoModel> Children
        {
            get { return children; }
            set
            {
                children = value;
                OnPropertyChanged("Children");
            }
        }
    }
}
