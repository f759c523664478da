/*
 * Keeps the state of a coupon picker with three tabs: sell coupons keyed "s", usable coupons keyed
 * "q", and unusable coupons for any other key. Assigning SelectedUseds restyles all three tab
 * brushes and moves the "Tab" shortcut hint to the chosen tab. CurrentCoupons holds the coupons on
 * show and flips NoCoupons when it is assigned. Replacing Coupons raises notification and then the
 * CouponsChanged callback. Counts, lists, paging numbers and visibility flags are stored as given,
 * and nothing here derives one from another.
 */
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Model.Responses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 优惠券列表model
    /// </summary>
    public class CouponsListModel : BaseModel
    {
        /// <summary>
        /// 优惠券
        /// </summary>
        private ObservableCollection<CouponsModel> coupons = new ObservableCollection<CouponsModel>();
        /// <summary>
        /// 显示的优惠券
        /// </summary>
        private ObservableCollection<CouponsModel> currentCoupons = new ObservableCollection<CouponsModel>();
        /// <summary>
        /// 可销售满足使用优惠券
        /// </summary>
        public List<CouponsModel> SellUseCouponsList { get; set; }
        /// <summary>
        /// 可用优惠券
        /// </summary>
        public List<CouponsModel> UseCouponList { get; set; }
        /// <summary>
        /// 不可用优惠券
        /// </summary>
        public List<CouponsModel> NoUseCouponList { get; set; }
        /// <summary>
        /// 优惠券
        /// </summary>
        public ObservableCollection<CouponsModel> Coupons
        {
            get => coupons; set
            {
                // Only whole-collection replacement lands here; adding or removing items on the
                // existing collection raises neither this notification nor CouponsChanged.
                coupons = value;
                OnPropertyChanged(nameof(Coupons));
                // The callback runs after the new collection is stored and announced, so a handler
                // reading Coupons sees the new value. With no subscriber, the null-conditional
                // call does nothing.
                CouponsChanged?.Invoke();
            }
        }
        /// <summary>
        /// 显示的优惠券
        /// </summary>
        public ObservableCollection<CouponsModel> CurrentCoupons
        {
            get => currentCoupons; set
            {
                currentCoupons = value;
                // NoCoupons follows the assigned value: null or empty gives true, and one or more
                // items gives false. For example, a collection of 3 coupons sets it false. Later
                // edits to the same collection do not recalculate it.
                if (value != null && value.Count > 0)
                    NoCoupons = false;
                else
                    NoCoupons = true;
                // Raised after NoCoupons, so that change is announced first.
                OnPropertyChanged(nameof(CurrentCoupons));
            }
        }
        /// <summary>
        /// 显示快捷键
        /// </summary>
        private string showQuickKey = "Collapsed";
        /// <summary>
        /// 显示快捷键
        /// </summary>
        public string ShowQuickKey
        {
            // Holds a visibility name as text, starting at "Collapsed".
            get { return showQuickKey; }
            set
            {
                showQuickKey = value;
                OnPropertyChanged(nameof(ShowQuickKey));
            }
        }
        /// <summary>
        /// 可销售满足使用优惠券
        /// </summary>
        private int sellUseCoupons;
        /// <summary>
        /// 可销售满足使用优惠券
        /// </summary>
        public int SellUseCoupons
        {
            // Stored separately from SellUseCouponsList and not recomputed when that list changes;
            // the two counts below work the same way with their lists.
            get { return sellUseCoupons; }
            set
            {
                sellUseCoupons = value;
                OnPropertyChanged(nameof(SellUseCoupons));
            }
        }
        /// <summary>
        /// 可用优惠券张数
        /// </summary>
        private int useCouponCount;
        /// <summary>
        /// 可用优惠券张数
        /// </summary>
        public int UseCouponCount
        {
            get { return useCouponCount; }
            set
            {
                useCouponCount = value;
                OnPropertyChanged(nameof(UseCouponCount));
            }
        }
        /// <summary>
        /// 不可用优惠券张数
        /// </summary>
        private int noUseCouponCount;
        /// <summary>
        /// 不可用优惠券张数
        /// </summary>
        public int NoUseCouponCount
        {
            get { return noUseCouponCount; }
            set
            {
                noUseCouponCount = value;
                OnPropertyChanged(nameof(NoUseCouponCount));
            }
        }
        /// <summary>
        /// 没有可用优惠券
        /// </summary>
        private bool noCoupons;
        /// <summary>
        /// 没有可用优惠券
        /// </summary>
        public bool NoCoupons
        {
            // Besides direct assignment, the CurrentCoupons setter writes this.
            get { return noCoupons; }
            set
            {
                noCoupons = value;
                OnPropertyChanged(nameof(NoCoupons));
            }
        }
        /// <summary>
        /// 没有可用优惠券
        /// </summary>
        private string noCouponsMsg = Lang.label_no_coupon;
        /// <summary>
        /// 没有可用优惠券
        /// </summary>
        public string NoCouponsMsg
        {
            // Starts as a localized label from Lang; a change in NoCoupons does not alter this
            // text.
            get { return noCouponsMsg; }
            set
            {
                noCouponsMsg = value;
                OnPropertyChanged(nameof(NoCouponsMsg));
            }
        }
        /// <summary>
        /// 当前选中的
        /// </summary>
        public string CurSelectType { get; set; } = "q";
        /// <summary>
        /// 可销售满足使用优惠券
        /// </summary>
        private System.Windows.Media.Brush sellUseForBrush;
        /// <summary>
        /// 可销售满足使用优惠券
        /// </summary>
        public System.Windows.Media.Brush SellUseForBrush
        {
            // The three tab brushes start null and stay null until SelectedUseds is first
            // assigned, because the "" initializer of its field bypasses the setter.
            get { return sellUseForBrush; }
            set
            {
                sellUseForBrush = value;
                OnPropertyChanged(nameof(SellUseForBrush));
            }
        }
        /// <summary>
        /// 可用
        /// </summary>
        private System.Windows.Media.Brush useForBrush;
        /// <summary>
        /// 可用
        /// </summary>
        public System.Windows.Media.Brush UseForBrush
        {
            get { return useForBrush; }
            set
            {
                useForBrush = value;
                OnPropertyChanged(nameof(UseForBrush));
            }
        }
        /// <summary>
        /// 不可用
        /// </summary>
        private System.Windows.Media.Brush noUseForBrush;
        /// <summary>
        /// 不可用
        /// </summary>
        public System.Windows.Media.Brush NoUseForBrush
        {
            get { return noUseForBrush; }
            set
            {
                noUseForBrush = value;
                OnPropertyChanged(nameof(NoUseForBrush));
            }
        }
        /// <summary>
        /// 当前选中的
        /// </summary>
        private string selectedUseds = "";
        /// <summary>
        /// 当前选中的
        /// </summary>
        public string SelectedUseds
        {
            // Returns the last key assigned. CurSelectType defaults to "q" but is a separate plain
            // property that this setter neither reads nor updates.
            get { return selectedUseds; }
            set
            {
                // 当前选中销售，默认选中销售优惠券
                if (value == "s")
                {
                    // Key "s" gives the sell tab the first resource brush and the other two tabs
                    // the second, and only SellAvailableQuickStr shows "Tab". Application.Current
                    // must be non-null, so this setter can run only inside a running WPF
                    // application; brushes are fetched from its resources by key and cast to
                    // Brush.
                    SellUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"]; ;
                    UseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    NoUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    AvailableQuickStr = "";
                    NoAvailableQuickStr = "";
                    SellAvailableQuickStr = "Tab";
                }
                // 当前选中可用优惠券
                else if (value == "q")
                {
                    // Key "q" mirrors the branch above for the usable tab.
                    UseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
                    SellUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    NoUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    AvailableQuickStr = "Tab";
                    NoAvailableQuickStr = "";
                    SellAvailableQuickStr = "";
                }
                // 当前选中不可用优惠券
                else
                {
                    // Any other value lands here, including null, "" or an unknown key such as
                    // "n", and highlights the unusable tab.
                    NoUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
                    SellUseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    UseForBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["FFFFFF45_848789_FFFFF45_848789_Brush"];
                    AvailableQuickStr = "";
                    NoAvailableQuickStr = "Tab";
                    SellAvailableQuickStr = "";
                }
                // There is no equality check, so assigning the same key again repeats every
                // resource lookup and notification. The field is written last, so the brushes and
                // hint strings are already announced when the SelectedUseds change is raised.
                selectedUseds = value;
                OnPropertyChanged(nameof(SelectedUseds));
            }
        }
        /// <summary>
        /// 可销售快捷键是否显示
        /// </summary>
        private string sellAvailableQuickStr;
        /// <summary>
        /// 可销售快捷键是否显示
        /// </summary>
        public string SellAvailableQuickStr
        {
            // Holds "Tab" or "" as set by SelectedUseds. The two hint properties below follow the
            // same rule, so exactly one of the three reads "Tab" right after SelectedUseds is
            // assigned.
            get { return sellAvailableQuickStr; }
            set
            {
                sellAvailableQuickStr = value;
                OnPropertyChanged(nameof(SellAvailableQuickStr));
            }
        }
        /// <summary>
        /// 可用优惠券快捷键是否显示
        /// </summary>
        private string availableQuickStr;
        /// <summary>
        /// 可用优惠券快捷键是否显示
        /// </summary>
        public string AvailableQuickStr
        {
            get { return availableQuickStr; }
            set
            {
                availableQuickStr = value;
                OnPropertyChanged(nameof(AvailableQuickStr));
            }
        }
        /// <summary>
        /// 不可用优惠券快捷键是否显示
        /// </summary>
        private string noAvailableQuickStr;
        /// <summary>
        /// 不可用优惠券快捷键是否显示
        /// </summary>
        public string NoAvailableQuickStr
        {
            get { return noAvailableQuickStr; }
            set
            {
                noAvailableQuickStr = value;
                OnPropertyChanged(nameof(NoAvailableQuickStr));
            }
        }

        /// <summary>
        /// Starts as a localized label from Lang.
        /// </summary>
        private string resetTitleStr = Lang.bt_use_recommended_scheme;
        /// <summary>
        /// 用户 系统推荐 切换标记
        /// </summary>
        public string ResetTitleStr
        {
            get { return resetTitleStr; }
            // Written on one line, but it behaves like the other setters: it stores the value,
            // then notifies.
            set { resetTitleStr = value;OnPropertyChanged(nameof(ResetTitleStr)); }
        }
        /// <summary>
        /// 优惠券发生变化
        /// </summary>
        public Action CouponsChanged;
        /// <summary>
        /// 加载中
        /// </summary>
        public bool ShowLoading { get; set; }
        
        /// <summary>
        /// 是否只有tab
        /// </summary>
        private bool isSellVisibility = false;
        /// <summary>
        /// 是否只有tab
        /// </summary>
        public bool IsSellVisibility
        {
            // IsSellVisibility and IsShowSell both start false and are stored as given, with no
            // link to SelectedUseds.
            get { return isSellVisibility; }
            set
            {
                isSellVisibility = value;
                OnPropertyChanged(nameof(IsSellVisibility));
            }
        }

        /// <summary>
        /// 是否显示销售优惠卷
        /// </summary>
        private bool isShowSell = false;

        /// <summary>
        /// 是否显示销售优惠卷
        /// </summary>
        public bool IsShowSell
        {
            get { return isShowSell; }
            set
            {
                isShowSell = value;
                OnPropertyChanged(nameof(IsShowSell));
            }
        }

        /// <summary>
        /// 是否需要剔除以及销售的优惠券
        /// </summary>
        private bool isDellSellCoupons = true;
        /// <summary>
        /// 是否需要剔除以及销售的优惠券
        /// </summary>
        public bool IsDellSellCoupons
        {
            // The only flag in this class that starts true.
            get => isDellSellCoupons;
            set
            {
                isDellSellCoupons = value;
                OnPropertyChanged(nameof(IsDellSellCoupons));
            }
        }

        /// <summary>
        /// 是否显示操作提示
        /// </summary>
        private bool isShowTips = false;
        /// <summary>
        /// 是否显示操作提示
        /// </summary>
        public bool IsShowTips
        {
            // Both tip flags start false and are independent of each other and of the selected
            // tab.
            get { return isShowTips; }
            set
            {
                isShowTips = value;
                OnPropertyChanged(nameof(IsShowTips));
            }
        }
        /// <summary>
        /// 是否显示操作提示
        /// </summary>
        private bool isShowNouseTips = false;
        /// <summary>
        /// 是否显示操作提示
        /// </summary>
        public bool IsShowNouseTips
        {
            get { return isShowNouseTips; }
            set
            {
                isShowNouseTips = value;
                OnPropertyChanged(nameof(IsShowNouseTips));
            }
        }
        /// <summary>
        /// 切换优惠券页码
        /// </summary>
        private int pageSize = 4;
        /// <summary>
        /// 切换优惠券页码
        /// </summary>
        public int PageSize
        {
            // PageSize starts at 4. Nothing in this class slices Coupons into CurrentCoupons or
            // computes TotalPage, so CurrentPage and TotalPage hold whatever is assigned.
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged(nameof(PageSize));
            }
        }
        /// <summary>
        /// 当前页碼
        /// </summary>
        private int currentPage;
        /// <summary>
        /// 当前页碼
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        /// <summary>
        /// 总页碼
        /// </summary>
        private int totalPage;
        /// <summary>
        /// 总页碼
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                OnPropertyChanged(nameof(TotalPage));
            }
        }
    }
}
