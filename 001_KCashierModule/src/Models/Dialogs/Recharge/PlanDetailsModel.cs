/*
 * Holds the bindable details of a recharge gift plan shown in a dialog: a title, point and amount
 * figures for a first-time gift and for a periodic gift, the gift interval, three coupon lists,
 * visibility flags and five text brushes. Every property wraps a private field and calls the
 * inherited OnPropertyChanged with its own name on each set, even when the value is unchanged. The
 * flags, figures and lists are independent, so showing a section and filling its data are separate
 * assignments that the caller must make together. The brushes are read from application resources
 * at construction, while the coupon lists start null.
 */
using K.Core.Models;
using K.Model.Responses;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Recharge
{
    public class PlanDetailsModel : BaseModel
    {
        private string _planTitle;
        /// <summary>
        /// 赠送方案标题
        /// </summary>
        public string PlanTitle
        {
            get {return _planTitle;}
            set {_planTitle = value;OnPropertyChanged("PlanTitle"); }
        }

        /// <summary>
        /// PlanBacnkImg is a plain bool that starts false, not an image. The view decides what each
        /// value looks like.
        /// </summary>
        private bool _planBacnkImg;
        /// <summary>
        /// 赠送方案标题背景
        /// </summary>
        public bool PlanBacnkImg
        {
            get { return _planBacnkImg; }
            set { _planBacnkImg = value; OnPropertyChanged("PlanBacnkImg"); }
        }
        /// <summary>
        /// The image and list flags all start false, so every section stays hidden until the caller
        /// turns it on. Image and list flags are separate, so HasFirstImg can be true while
        /// HasFirstList stays false.
        /// </summary>
        private bool _hasFirstImg;
        /// <summary>
        /// 是否显示首次赠送图片
        /// </summary>
        public bool HasFirstImg
        {
            get { return _hasFirstImg; }
            set { _hasFirstImg = value; OnPropertyChanged("HasFirstImg"); }
        }
        private bool _hasDatesImg;
        /// <summary>
        /// 是否显示周期图片
        /// </summary>
        public bool HasDatesImg
        {
            get { return _hasDatesImg; }
            set { _hasDatesImg = value; OnPropertyChanged("HasDatesImg"); }
        }
        /// <summary>
        /// 是否显示优惠卷
        /// </summary>
        private bool _hasCouponsList;

        public bool HasCouponsList
        {
            get { return _hasCouponsList; }
            set { _hasCouponsList = value; OnPropertyChanged("HasCouponsList"); }
        }
        /// <summary>
        /// 是否显示首次赠送列表
        /// </summary>
        private bool _hasFirstList;

        public bool HasFirstList
        {
            get { return _hasFirstList; }
            set { _hasFirstList = value; OnPropertyChanged("HasFirstList"); }
        }
        /// <summary>
        /// 是否显示周期赠送列表
        /// </summary>
        private bool _hasDatesList;

        public bool HasDatesList
        {
            get { return _hasDatesList; }
            set { _hasDatesList = value; OnPropertyChanged("HasDatesList"); }
        }
        /// <summary>
        /// The point and amount figures are strings with no default. Nothing here derives
        /// GivenNumber from the first-time and periodic figures, so each one is set on its own.
        /// </summary>
        private string _givenNumber;
        /// <summary>
        /// 共赠送积分
        /// </summary>
        public string GivenNumber
        {
            get { return _givenNumber; }
            set { _givenNumber = value; OnPropertyChanged("GivenNumber"); }
        }
        /// <summary>
        /// 首次赠送积分
        /// </summary>
        private string _givenNumber_First;

        public string GivenNumber_First
        {
            get { return _givenNumber_First; }
            set { _givenNumber_First = value; OnPropertyChanged("GivenNumber_First"); }
        }
        /// <summary>
        /// 首次赠送充值金额
        /// </summary>
        private string _givenAmount_First;

        public string GivenAmount_First
        {
            get { return _givenAmount_First; }
            set { _givenAmount_First = value; OnPropertyChanged("GivenAmount_First"); }
        }
        /// <summary>
        /// 周期赠送积分
        /// </summary>
        private string _givenNumber_Day;

        public string GivenNumber_Day
        {
            get { return _givenNumber_Day; }
            set { _givenNumber_Day = value; OnPropertyChanged("GivenNumber_Day"); }
        }
        /// <summary>
        /// 周期赠送充值金额
        /// </summary>
        private string _givenAmount_Day;

        public string GivenAmount_Day
        {
            get { return _givenAmount_Day; }
            set { _givenAmount_Day = value; OnPropertyChanged("GivenAmount_Day"); }
        }
        /// <summary>
        /// 周期赠送间隔
        /// </summary>
        private string _givenDates;

        public string GivenDates
        {
            get { return _givenDates; }
            set { _givenDates = value; OnPropertyChanged("GivenDates"); }
        }
        /// <summary>
        /// 主题色
        /// </summary>
        private Brush _givenForeground=(Brush)Application.Current.Resources["FFFFFF60_Brush"];
        /// <summary>
        /// Each of the five brush fields is initialised from the same application resource key,
        /// FFFFFF60_Brush, while the model is being constructed. Creating an instance therefore
        /// needs a running WPF Application: if Application.Current is null, construction throws.
        /// Setting one brush never changes the other four.
        /// </summary>
        public Brush GivenForeground
        {
            get { return _givenForeground; }
            set { _givenForeground = value; OnPropertyChanged("GivenForeground"); }
        }
        /// <summary>
        /// 首次赠送标题颜色
        /// </summary>
        private Brush _givenFirstForeground=(Brush)Application.Current.Resources["FFFFFF60_Brush"];

        public Brush GivenFirstForeground
        {
            get { return _givenFirstForeground; }
            set { _givenFirstForeground = value; OnPropertyChanged("GivenFirstForeground"); }
        }
        /// <summary>
        /// 首次赠送积分数颜色
        /// </summary>
        private Brush _givenFirstAmountForeground=(Brush)Application.Current.Resources["FFFFFF60_Brush"];

        public Brush GivenFirstAmountForeground
        {
            get { return _givenFirstAmountForeground; }
            set { _givenFirstAmountForeground = value; OnPropertyChanged("GivenFirstAmountForeground"); }
        }
        /// <summary>
        /// 周期赠送标题颜色
        /// </summary>
        private Brush _givenDaysForeground = (Brush)Application.Current.Resources["FFFFFF60_Brush"];

        public Brush GivenDaysForeground
        {
            get { return _givenDaysForeground; }
            set { _givenDaysForeground = value; OnPropertyChanged("GivenDaysForeground"); }
        }
        /// <summary>
        /// 周期赠送的积分数
        /// </summary>
        private Brush _givenDaysAmountForeground = (Brush)Application.Current.Resources["FFFFFF60_Brush"];

        public Brush GivenDaysAmountForeground
        {
            get { return _givenDaysAmountForeground; }
            set { _givenDaysAmountForeground = value; OnPropertyChanged("GivenDaysAmountForeground"); }
        }
        /// <summary>
        /// 首次赠送优惠卷列表
        /// </summary>
        private ObservableCollection<CouponsDetail> _firstItemList;

        /// <summary>
        /// The three coupon lists have no initializer, so they stay null until assigned. A bound
        /// list shows nothing before then, and code that adds coupons must assign a collection
        /// first. Items added to an assigned collection are reported by ObservableCollection
        /// itself.
        /// </summary>
        public ObservableCollection<CouponsDetail> FirstItemList
        {
            get { return _firstItemList; }
            set { _firstItemList = value; OnPropertyChanged("FirstItemList"); }
        }
        /// <summary>
        /// 周期赠送优惠卷列表
        /// </summary>
        private ObservableCollection<CouponsDetail> _datesItemList;

        public ObservableCollection<CouponsDetail> DatesItemList
        {
            get { return _datesItemList; }
            set { _datesItemList = value; OnPropertyChanged("DatesItemList"); }
        }
        /// <summary>
        /// 优惠卷列表
        /// </summary>
        private ObservableCollection<CouponsDetail> _couponsItemList;

        public ObservableCollection<CouponsDetail> CouponsItemList
        {
            get { return _couponsItemList; }
            set { _couponsItemList = value; OnPropertyChanged("CouponsItemList"); }
        }
    }
}
