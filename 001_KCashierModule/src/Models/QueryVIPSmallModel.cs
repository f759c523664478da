/*
 * Holds the view state of a member lookup panel: the query text and its error, the found member,
 * the waiting and message flags, keyboard visibility and a list of matching members with paging
 * values. Most properties store the value and call OnPropertyChanged with their own name; the
 * public fields and the auto-properties Code_type and IsVipQuickIdentify raise no notification.
 * Vips is created in the constructor, while CurrentVips starts null and is only filled when a
 * caller assigns it, alongside PageSize, CurrentPage and TotalPage.
 */
using K.Core.Attributes;
using K.Core.Models;
using K.CashierModule.Models.Dialogs;
using K.Model.Requests;
using System.Collections.ObjectModel;
using System.Windows;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls.Helper;
using K.Model.Responses;

namespace K.CashierModule.Models
{
    public class QueryVIPSmallModel : BaseModel
    {
        #region Fields  
        private string title;
        /// <summary>
        /// Default font size of 32, exposed and changed through FontSize32_25.
        /// </summary>
        private double fontSize32_25 = 32;
        /// <summary>
        /// Read once from the Lang resources when the model is built; later changes go through
        /// QueryMaskTxt.
        /// </summary>
        private string queryMaskTxt = K.Controls.Properties.Lang.tip_member_search;
        private bool isShowReadCard;
        private string queryTxt;
        private string queryTxtErr;
        /// <summary>
        /// IC_amount, QueryOperator and QueryText are public fields, not properties, so writes to
        /// them raise no OnPropertyChanged; QueryOperator starts as "0" and IC_amount as null.
        /// </summary>
        public string IC_amount;
        private bool isShowWait;
        private Dialogs.QueryVip vip;
        private bool isShowVipData;
        public string QueryOperator = "0";
        private bool isShowVirtualKeyboard;
        /// <summary>
        /// The message and list panels start Collapsed, while showKeyborder is left at the
        /// Visibility default, which is Visible.
        /// </summary>
        private Visibility showMesg = Visibility.Collapsed;
        private Visibility showList = Visibility.Collapsed;

        private Visibility showKeyborder;
        private string queryVipMsg;
        /// <summary>
        /// Read from the application resources during construction: if Application.Current is null
        /// or the KeyBoardDownIcon entry resolves to null, the ToString call throws and the model
        /// cannot be created.
        /// </summary>
        private string keyborderImg = Application.Current.Resources["KeyBoardDownIcon"].ToString();
        /// <summary>
        /// Both start true, unlike the other bool flags here, which start false.
        /// </summary>
        private bool _showKeyboard = true;
        private bool isShowEnter = true;
        private string code;
         private int _currentIndex;
        /// <summary>
        /// Six rows per page by default; currentPage and totalPage start at 0, unlike the 1-based
        /// defaults in RefundQueryModel.
        /// </summary>
        private int pageSize = 6;
        private int currentPage;
        private int totalPage;
        private bool isPage;

        private AsyncObervableCollection<QueryVip> vips;
        private ObservableCollection<QueryVip> currentVips;

        #endregion

        #region Init

        public QueryVIPSmallModel()
        {
            // Vips is created here so it is non-null from the start; CurrentVips and vip are left
            // null until assigned.
            Vips = new AsyncObervableCollection<QueryVip>();
        }

        #endregion

        public string Code_type { get; set; } = "";
        public string QueryText = string.Empty;

        #region Properties

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public bool IsShowReadCard
        {
            get { return isShowReadCard; }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }

        public string QueryTxt
        {
            get { return queryTxt; }
            set
            {
                queryTxt = value;
                OnPropertyChanged("QueryTxt");
            }
        }

        public string QueryTxtErr
        {
            get { return queryTxtErr; }
            set
            {
                queryTxtErr = value;
                OnPropertyChanged("QueryTxtErr");
            }
        }

        public double FontSize32_25
        {
            get { return fontSize32_25; }
            set
            {
                fontSize32_25 = value;
                OnPropertyChanged("FontSize32_25");
            }
        }

        public string QueryMaskTxt
        {
            get { return queryMaskTxt; }
            set
            {
                queryMaskTxt = value;
                OnPropertyChanged("QueryMaskTxt");
            }
        }

        public bool IsShowWait
        {
            get { return isShowWait; }
            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }

        /// <summary>
        /// 快捷识别
        /// </summary>
        public bool IsVipQuickIdentify { get; set; }

        /// <summary>
        /// 当前会员
        /// </summary>
        public Dialogs.QueryVip Vip
        {
            get { return vip; }
            set
            {
                vip = value;
                OnPropertyChanged("Vip");
            }
        }

        public bool IsShowVipData
        {
            get { return isShowVipData; }
            set
            {
                isShowVipData = value;
                OnPropertyChanged("IsShowVipData");
            }
        }

        public bool IsShowVirtualKeyboard
        {
            get { return isShowVirtualKeyboard; }
            set
            {
                isShowVirtualKeyboard = value;
                OnPropertyChanged("IsShowVirtualKeyboard");
            }
        }
        public Visibility ShowKeyborder
        {
            get { return showKeyborder; }
            set
            {
                showKeyborder = value;
                OnPropertyChanged("ShowKeyborder");
            }
        }

        /// <summary>
        /// 会员查询错误信息
        /// </summary>
        public string QueryVipMsg
        {
            get { return queryVipMsg; }
            set
            {
                queryVipMsg = value;
                OnPropertyChanged("QueryVipMsg");
            }
        }

        public Visibility ShowMesg
        {
            get { return showMesg; }
            set
            {
                showMesg = value;
                OnPropertyChanged("ShowMesg");
            }
        }

        public Visibility ShowList
        {
            get { return showList; }
            set
            {
                showList = value;
                OnPropertyChanged("ShowList");
            }
        }

        public string KeyborderImg
        {
            get { return keyborderImg; }
            set { keyborderImg = value; OnPropertyChanged("KeyborderImg"); }
        }

        public bool ShowKeyboard
        {
            get { return _showKeyboard; }
            set
            {
                _showKeyboard = value;
                OnPropertyChanged("ShowKeyboard");
            }
        }

        public bool IsShowEnter
        {
            get { return isShowEnter; }
            set
            {
                isShowEnter = value;
                OnPropertyChanged("IsShowEnter");
            }
        }

        /// <summary>
        /// Replacing Vips calls OnPropertyChanged; items added to or removed from the existing
        /// collection do not pass through this setter.
        /// </summary>
        public AsyncObervableCollection<QueryVip> Vips
        {
            get { return vips; }
            set
            {
                vips = value;
                OnPropertyChanged("Vips");
            }
        }

        public ObservableCollection<QueryVip> CurrentVips
        {
            get { return currentVips; }
            set
            {
                currentVips = value;
                OnPropertyChanged("CurrentVips");
            }
        }

        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                // Every Code assignment is copied into the QueryText field, so QueryText tracks
                // the last Code set, but changes to QueryText alone do not flow back to Code.
                QueryText = code;
                OnPropertyChanged("Code");
            }
        }

        public int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                _currentIndex = value;
                OnPropertyChanged("CurrentIndex");
            }
        }
        /// <summary>
        /// 分页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        /// <summary>
        /// 总共页码
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        public bool IsPage
        {
            get { return isPage; }
            set
            {
                isPage = value;
                OnPropertyChanged("IsPage");
            }
        }

        #endregion
    }
}
