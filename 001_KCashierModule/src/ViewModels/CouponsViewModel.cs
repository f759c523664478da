/*
 * Shows a member's coupons in three paged tabs and sends the cashier's coupon choices to the data
 * service. A ShowCouponsEvents message supplies the member detail; BindSoucreCounpsItems turns it
 * into the three lists, and ShowCoupons picks which tab and page to show. Clicks and shortcut keys
 * move the selection through Select, and checking a coupon goes through GetSelectCouponsInfo to
 * PayVip. Each service call runs on a worker task, comes back on the UI dispatcher and then
 * republishes events, and those events can drive ShowCoupons again. While a call is in flight,
 * ShowLoading makes CanOperatorNext refuse further selection and paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using K.CashierModule.Models;
using K.CashierModule.Views;
using J.Core.Ioc;
using K.Core.ViewModels;
using J.Wpf.Services.Dialogs;
using System.Collections.ObjectModel;
using K.Core.Common;
using J.Core.Commands;
using Newtonsoft.Json;
using K.Core.Events;
using K.CashierModule.Views.Dialogs;
using K.Controls.Tools;
using K.Core.Models;
using K.Model.Requests;
using K.Model.Responses;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// The tab code "s" maps to SellUseCouponsList, "q" to UseCouponList and "w" to
    /// NoUseCouponList. The current code is kept in both SelectedUseds and CurSelectType, and most
    /// branches below test it.
    /// </summary>
    public class CouponsViewModel : BaseViewModel
    {

        private int resonTextWidth;
        /// <summary>
        /// 优惠券原因文本宽度
        /// </summary>
        public int ResonTextWidth
        {
            get { return resonTextWidth; }
            set { resonTextWidth = value; OnPropertyChanged("ResonTextWidth"); }
        }

        /// <summary>
        /// Holds the last member detail received. BindSoucreCounpsItems reads it when called with
        /// no argument, and every PayVip request takes vip_no from it.
        /// </summary>
        private QueryVipMDetailModel DetailModel;

        /// <summary>
        /// Scene code from the ShowCouponsEvents payload. It is echoed into PayVip requests and
        /// republished by SellFuncOrReset and DellSellCoupons.
        /// </summary>
        private string CurScene;

        /// <summary>
        /// 是否是重置
        /// </summary>
        private bool isReset = false;
        /// <summary>
        /// 是否是取消勾选
        /// </summary>
        private bool isCannelCheck = false;

        /// <summary>
        /// 是否是删除建议使用方案
        /// </summary>
        private bool _isDellSellCoupons = false;

        /// <summary>
        /// 是否是勾选推荐方案
        /// </summary>
        private bool _isCheck = false;

        /// <summary>
        /// Only LoadData sets this view. Up and Down page through its pagination control, so they
        /// need LoadData to have run first.
        /// </summary>
        private CouponsView couponsView;

        public CouponsListModel CouponsListModel { get; set; }

        public DelegateCommand<object> SelectCommand { get; set; }

        public DelegateCommand<string> ChangedUseCoupons { get; set; }

        public DelegateCommand<object> ShowReasonDetail { get; set; }

        public DelegateCommand SellFuncOrResetCmd { get; set; }

        public DelegateCommand DellSellCouponsCmd { get; set; }

        /// <summary>
        /// Each get builds a new Lazy and so a new command, always bound to PageMethod.
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageCmd
        {
            get
            {
                return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
                {
                    return new DelegateCommand<FunctionEventArgs<int>>(this.PageMethod);
                }).Value;
            }
        }

        private IDialogService dialogService;

        /// <summary>
        /// 数据服务
        /// </summary>
        public K.Service.IDataService dataService;

        /// <summary>
        /// 上一次点击时的页数
        /// </summary>
        private int _preCurrentPage = 1;

        /// <summary>
        /// Keeps each event together with its subscription token, so UnLoadData can unsubscribe
        /// exactly what the constructor subscribed.
        /// </summary>
        private Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken> eventDic = new Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken>();
        public CouponsViewModel(IContainerExtension containerExtension)
     : base(containerExtension)
        {
            dataService = containerExtension.Resolve<K.Service.IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CouponsListModel = new K.CashierModule.Models.CouponsListModel();
            SelectCommand = new DelegateCommand<object>(Checked);
            ChangedUseCoupons = new DelegateCommand<string>(ChangedCoupons);
            ShowReasonDetail = new DelegateCommand<object>((o) => { ShowReasonDialog(o); });
            SellFuncOrResetCmd = new DelegateCommand(SellFuncOrReset);
            DellSellCouponsCmd = new DelegateCommand(DellSellCoupons);

            // From here on, every ShowCouponsEvents publish, including the ones this class sends
            // itself, runs ShowCoupons until UnLoadData is called.
            J.Core.Events.SubscriptionToken tokenShowCoupons = eventAggregator.GetEvent<ShowCouponsEvents>().Subscribe(ShowCoupons);
            eventDic.Add(eventAggregator.GetEvent<ShowCouponsEvents>(), tokenShowCoupons);
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        /// <param name="obj"></param>
        public void LoadData(object obj)
        {
            // IsOpenShortKey comes from the base view model. The string values are stored as they
            // are for the shortcut-key hints in the view.
            if (IsOpenShortKey)
            {
                CouponsListModel.ShowQuickKey = "Visible";
            }
            else
            {
                CouponsListModel.ShowQuickKey = "Collapsed";
            }

            // Each load starts with IsDellSellCoupons off. ShowCoupons turns it back on only when
            // it loads the "s" list.
            CouponsListModel.IsDellSellCoupons = false;

            if (obj is CouponsView view)
            {
                // Any other argument leaves the previously stored view in place.
                couponsView = view;
            }
        }

        /// <summary>
        /// 反注册事件
        /// </summary>
        public void UnLoadData()
        {
            if (eventDic != null)
            {
                // Every stored token is released, but the dictionary is not emptied, so calling
                // this again repeats the same unsubscribes.
                foreach (var item in eventDic.Keys)
                {
                    item.Unsubscribe(eventDic[item]);
                }
            }
        }

        /// <summary>
        /// 建议方案中，按StoreOption弹出不可选原因
        /// </summary>
        public void ShowReasonDialogByQuickKey()
        {
            // Only the "w" tab answers this key. It passes the first selected coupon, or null, in
            // which case ShowReasonDialog does nothing.
            if (CouponsListModel.SelectedUseds == "w" && CouponsListModel.Coupons != null)
            {
                CouponsModel cm = null;
                foreach (var item in CouponsListModel.Coupons)
                {
                    if (item.IsSelectd)
                    {
                        cm = item;
                        break;
                    }
                }
                ShowReasonDialog(cm);
            }
        }

        /// <summary>
        /// 快捷键操作
        /// </summary>
        /// <param name="keyType"></param>
        public void KeyOperator(string keyType)
        {
            // With no coupons there is nothing to move to, so arrow keys are ignored.
            if (CouponsListModel.Coupons == null || CouponsListModel.Coupons.Count <= 0)
            {
                return;
            }
            // Starts from the Index of the first selected coupon, or 0 if none is selected.
            int index = 0;
            foreach (var item in CouponsListModel.Coupons)
            {
                if (item.IsSelectd)
                {
                    index = item.Index;
                    break;
                }
            }

            // Treats a page as a grid of two rows, each holding PageSize / 2 cards.
            int rowCol = 2;

            int rowCount = CouponsListModel.PageSize / rowCol;

            // Worked example with PageSize 8: rowCount is 4, and for index 5, wRow = (5 % 8) / 4 =
            // 1 and wCol = 5 % 4 = 1.
            int wRow = index % CouponsListModel.PageSize / rowCount;

            int wCol = index % rowCount;

            bool up = false;

            bool down = false;

            // On the "s" tab every key pages instead of moving. Left and up leave the page at
            // column 0 or row 0, and right and down leave it at the last column or row. With
            // PageSize 8, "up" from index 5 lands on 1, while "down" from index 5 calls Down
            // because row 1 is the last row.
            switch (keyType)
            {
                case "left":
                    if (CouponsListModel.SelectedUseds != "s")
                    {
                        if (wCol <= 0)
                        {
                            up = true;
                        }
                        else
                        {
                            index -= 1;
                        }
                    }
                    else
                    {
                        up = true;
                    }
                    break;
                case "up":
                    if (CouponsListModel.SelectedUseds != "s")
                    {
                        if (wRow <= 0)
                        {
                            up = true;
                        }
                        else
                        {
                            index -= rowCount;
                        }
                    }
                    else
                    {
                        up = true;
                    }
                    break;
                case "right":
                    if (CouponsListModel.SelectedUseds != "s")
                    {
                        if (wCol >= rowCount - 1)
                        {
                            down = true;
                        }
                        else
                        {
                            index += 1;
                        }
                    }
                    else
                    {
                        down = true;
                    }
                    break;
                case "down":
                    if (CouponsListModel.SelectedUseds != "s")
                    {
                        if (wRow >= rowCol - 1)
                        {
                            down = true;
                        }
                        else
                        {
                            index += rowCount;
                        }
                    }
                    else
                    {
                        down = true;
                    }
                    break;
                default:
                    break;
            }

            // Paging returns at once. Down or Up then re-selects through PageMethod once the
            // pagination control raises PageCmd.
            if (up)
            {
                Up();
                return;
            }
            if (down)
            {
                Down();
                return;
            }
            try
            {
                CouponsModel cm = null;
                // Looks for the coupon whose Index equals the new position. The loop keeps the
                // last match, and if nothing matches, cm stays null and Select ignores it.
                foreach (var item in CouponsListModel.Coupons)
                {
                    if (item.Index == index)
                    {
                        cm = item;
                    }
                }
                Select(cm);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The payload is expected to be an object array: [0] member detail, [1] scene, [2] whether
        /// to auto-select the first usable coupon, [3] optional flag that stops after rebinding,
        /// [4] optional cancel-check flag. Only arrays with more than one element are handled.
        /// </summary>
        private void ShowCoupons(object vip)
        {
            object[] objs = vip as object[];
            if (objs != null)
            {
                if (objs.Length > 1)
                {
                    // Replaces DetailModel and CurScene before rebinding, so later PayVip calls
                    // use the new member and scene.
                    DetailModel = (QueryVipMDetailModel)objs[0];
                    CurScene = (string)objs[1];

                    bool isShowCardReason = (bool)objs[2];
                    bool isActive = false;
                    if (objs.Length > 3)
                    {
                        isActive = (bool)objs[3];
                    }

                    // Rebuilds all three source lists before the early return below. Because of
                    // this, even the flagged publish from DellSellCoupons refreshes the counts
                    // without changing the visible tab.
                    BindSoucreCounpsItems();

                    string loadType = "s";
                    // DellSellCoupons publishes with element [3] set to true, so its refresh ends
                    // here. Coupons and CurrentCoupons are not touched.
                    if (isActive)
                    {
                        return;
                    }
                    CouponsListModel.IsShowSell = false;
                    // isReset is true only while SellFuncOrReset is publishing. In that case the
                    // current tab is kept, and the suggested area is shown if there are
                    // suggestions.
                    if (isReset)
                    {
                        loadType = CouponsListModel.SelectedUseds;
                        if (CouponsListModel.SellUseCouponsList.Count > 0)
                        {
                            CouponsListModel.IsShowSell = true;
                        }
                    }
                    // A fifth element keeps the cashier on the current tab, resets the remembered
                    // page to 1 and always shows the suggested area.
                    if (objs.Length > 4)
                    {
                        isCannelCheck = (bool)objs[4];
                        loadType = CouponsListModel.SelectedUseds;
                        _preCurrentPage = 1;
                        CouponsListModel.IsShowSell = true;
                    }

                    //删除建议方案后，界面处理
                    if (_isDellSellCoupons)
                    {
                        CouponsListModel.IsShowSell = true;
                    }
                    bool isSellLoaded = false;
                    // The suggested list is shown only when there are suggestions, the chosen tab
                    // is "s", and the suggestions have not just been deleted. Otherwise the code
                    // falls through to the usable or unusable lists.
                    if (CouponsListModel.SellUseCouponsList.Count > 0)
                    {
                        if (loadType == "s" || (isReset && (loadType == "s")))
                        {
                            if (!_isDellSellCoupons)
                            {
                                loadType = "s";
                                CouponsListModel.SelectedUseds = loadType;
                                CouponsListModel.IsShowSell = true;
                                CouponsListModel.IsDellSellCoupons = true;
                                CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.SellUseCouponsList);

                                int index = CouponsListModel.Coupons.ToList().FindIndex(o => o.IsSelectd);
                                if (index < 0)
                                {
                                    index = 0;
                                }
                                // Opens the page that holds the selected coupon. For example, with
                                // the selection at position 9 and PageSize 8, CurrentPage = 9 / 8
                                // + 1 = 2, and the page shows positions 8 to 15.
                                CouponsListModel.CurrentPage = index / CouponsListModel.PageSize + 1;

                                List<CouponsModel> cur = CouponsListModel.Coupons.Skip((CouponsListModel.CurrentPage - 1) * CouponsListModel.PageSize).Take(CouponsListModel.PageSize).ToList<CouponsModel>();
                                CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>(cur);

                                isSellLoaded = true;
                            }
                        }
                    }
                    if (!isSellLoaded)
                    {
                        // Falls back to the usable list when it has items, using the same
                        // selected-page logic as the suggested list.
                        if (CouponsListModel.UseCouponList.Count > 0)
                        {
                            loadType = "q";
                            CouponsListModel.SelectedUseds = loadType;
                            CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.UseCouponList);

                            int index = CouponsListModel.Coupons.ToList().FindIndex(o => o.IsSelectd);
                            if (index < 0)
                            {
                                index = 0;
                            }
                            CouponsListModel.CurrentPage = index / CouponsListModel.PageSize + 1;

                            List<CouponsModel> cur = CouponsListModel.Coupons.Skip((CouponsListModel.CurrentPage - 1) * CouponsListModel.PageSize).Take(CouponsListModel.PageSize).ToList<CouponsModel>();
                            CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>(cur);

                            // On a card-reason request or a reset, the first card on the page is
                            // marked selected, and then Select clears every other selection.
                            if (isShowCardReason || isReset)
                            {
                                CouponsListModel.CurrentCoupons.FirstOrDefault().IsSelectd = true;

                                Select(CouponsListModel.CurrentCoupons.FirstOrDefault(o => o.IsSelectd));
                            }
                        }
                        else if (CouponsListModel.NoUseCouponList.Count > 0)
                        {
                            // With no usable coupons, the unusable list opens on page 1 and its
                            // first card is selected.
                            loadType = "w";
                            CouponsListModel.SelectedUseds = loadType;
                            CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.NoUseCouponList);
                            List<CouponsModel> cur = CouponsListModel.Coupons.Take<CouponsModel>(CouponsListModel.PageSize).ToList<CouponsModel>();
                            CouponsListModel.CurrentPage = 1;
                            CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>(cur);

                            CouponsListModel.CurrentCoupons.FirstOrDefault().IsSelectd = true;
                            Select(CouponsListModel.CurrentCoupons.FirstOrDefault(o => o.IsSelectd));
                        }
                        else
                        {
                            // With all three lists empty, the code shows an empty page and reports
                            // the "q" tab. loadType is left unchanged.
                            CouponsListModel.SelectedUseds = "q";
                            CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>();
                            CouponsListModel.TotalPage = 0;
                        }
                    }

                    CouponsListModel.CurSelectType = loadType;
                    // The page count is the ceiling of Count / PageSize. For example, 17 coupons
                    // with PageSize 8 gives 17 % 8 = 1 > 0, so 17 / 8 + 1 = 3 pages, and 16
                    // coupons gives exactly 2.
                    CouponsListModel.TotalPage = CouponsListModel.Coupons.Count % CouponsListModel.PageSize > 0 ? CouponsListModel.Coupons.Count / CouponsListModel.PageSize + 1 : CouponsListModel.Coupons.Count / CouponsListModel.PageSize;

                    if (!string.IsNullOrEmpty(DetailModel.coupons_error_msg))
                    {
                        // Only the text before the first "{***}" marker is shown. For example,
                        // "abc{***}def" becomes "abc".
                        CouponsListModel.NoCouponsMsg = DetailModel.coupons_error_msg.Contains("{***}") ? DetailModel.coupons_error_msg.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : DetailModel.coupons_error_msg;
                    }
                    // Runs after the tab and list are chosen, because the reset button text
                    // depends on SelectedUseds and the checked flags.
                    IsShowResetButton(CouponsListModel.Coupons);
                    CouponsListModel.IsShowNouseTips = false;
                    // Tip flags are decided in order, and later checks override earlier ones. The
                    // "q" tab shows IsShowTips outside OperateModeEnum.存酒模式, and the "w" tab
                    // always ends with IsShowTips off.
                    if (loadType != "q")
                    {
                        CouponsListModel.IsShowTips = false;
                    }
                    else
                    {
                        if (GlobalClass.OperateMode != OperateModeEnum.存酒模式)
                        {
                            CouponsListModel.IsShowTips = true;
                        }
                    }

                    // When the suggested area is hidden, IsShowTips is also set outside
                    // OperateModeEnum.存酒模式, except on the "w" tab.
                    if (!CouponsListModel.IsShowSell)
                    {
                        if (GlobalClass.OperateMode != OperateModeEnum.存酒模式)
                        {
                            CouponsListModel.IsShowTips = true;
                        }
                        if (CouponsListModel.SelectedUseds == "w")
                        {
                            CouponsListModel.IsShowTips = false;
                        }
                    }
                    // The "w" tab swaps the general tips for IsShowNouseTips, again only outside
                    // OperateModeEnum.存酒模式.
                    if (loadType == "w")
                    {
                        CouponsListModel.IsShowTips = false;
                        if (GlobalClass.OperateMode != OperateModeEnum.存酒模式)
                        {
                            CouponsListModel.IsShowNouseTips = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the tab given by type. It always opens on page 1 with the first coupon of
        /// the whole list selected, and it does nothing while a service call is loading.
        /// </summary>
        private void ChangedCoupons(string type)
        {
            if (!CanOperatorNext())
            {
                return;
            }
            CouponsListModel.CurSelectType = type;
            CouponsListModel.SelectedUseds = type;
            CouponsListModel.IsShowTips = false;
            CouponsListModel.IsShowNouseTips = false;
            // IsDellSellCoupons is raised only on the "s" tab, and only while the suggestions have
            // not been deleted. The other tabs clear it.
            if (type == "s")
            {
                CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.SellUseCouponsList);
                if (!_isDellSellCoupons)
                {
                    CouponsListModel.IsDellSellCoupons = true;
                }
            }
            else if (type == "q")
            {
                CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.UseCouponList);
                CouponsListModel.IsDellSellCoupons = false;

                if (GlobalClass.OperateMode != OperateModeEnum.存酒模式)
                {
                    CouponsListModel.IsShowTips = true;
                }
            }
            else if (type == "w")
            {
                CouponsListModel.Coupons = new ObservableCollection<CouponsModel>(CouponsListModel.NoUseCouponList);
                CouponsListModel.IsDellSellCoupons = false;
                if (GlobalClass.OperateMode != OperateModeEnum.存酒模式)
                {
                    CouponsListModel.IsShowNouseTips = true;
                }
            }
            IsShowResetButton(CouponsListModel.Coupons);
            // The first page is built from the new list, and TotalPage uses the same ceiling rule
            // as ShowCoupons.
            List<CouponsModel> cur = CouponsListModel.Coupons.Take<CouponsModel>(CouponsListModel.PageSize).ToList<CouponsModel>();
            CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>(cur);
            CouponsListModel.TotalPage = CouponsListModel.Coupons.Count % CouponsListModel.PageSize > 0 ? CouponsListModel.Coupons.Count / CouponsListModel.PageSize + 1 : CouponsListModel.Coupons.Count / CouponsListModel.PageSize;

            CouponsListModel.CurrentPage = 1;
            //取消勾选或勾选时选中记录
            if (_isCheck && _preCurrentPage != CouponsListModel.CurrentPage)
            {
                // After a check made on a page other than the remembered one, the code goes back
                // to the remembered page if the last checked coupon is the final item.
                // CurrentCoupons still holds the first page.
                if (CouponsListModel.Coupons.ToList().FindLastIndex(f => f.IsChecked) == CouponsListModel.Coupons.Count - 1)
                {
                    CouponsListModel.CurrentPage = _preCurrentPage;
                }
            }
            // This selects the first coupon of the whole list, not of the remembered page, and
            // passes it to Select.
            if (CouponsListModel.Coupons.Any())
            {
                CouponsListModel.Coupons.ToList().FirstOrDefault().IsSelectd = true;

                Select(CouponsListModel.Coupons.ToList().FirstOrDefault(o => o.IsSelectd));
            }
        }

        /// <summary>
        /// Makes cm the only selected coupon in Coupons. Null, non-coupon arguments, and calls made
        /// while loading are ignored.
        /// </summary>
        private void Select(object obj)
        {
            if (!CanOperatorNext())
            {
                return;
            }
            CouponsModel cm = obj as CouponsModel;
            if (cm != null)
            {
                foreach (var item in CouponsListModel.Coupons)
                {
                    item.IsSelectd = false;
                }
                cm.IsSelectd = true;
            }
        }

        /// <summary>
        /// Handles a click on a coupon's check control. It selects the coupon, then asks the
        /// service to apply or undo it.
        /// </summary>
        private void Checked(object obj)
        {
            Select(obj);
            if (!CanOperatorNext())
            {
                return;
            }

            bool isCanelChecked = false;
            CouponsModel cm = obj as CouponsModel;
            if (cm != null)
            {
                // A coupon that is already checked is treated as an uncheck, which makes
                // GetSelectCouponsInfo send operate "310" instead of "300".
                if (cm.IsChecked)
                {
                    isCanelChecked = true;
                }
                _isCheck = true;
                GetSelectCouponsInfo(cm, _isCheck, isCanelChecked);
            }
        }

        /// <summary>
        /// Opens the non-modal reason dialog for a coupon. The coupon is marked selected even while
        /// loading, because the assignment below does not go through CanOperatorNext.
        /// </summary>
        private void ShowReasonDialog(object obj)
        {
            Select(obj);
            CouponsModel cm = obj as CouponsModel;
            if (cm != null)
            {
                cm.IsSelectd = true;

                // Copies only the fields the reason dialog needs into a fresh model, with a fixed
                // MarginStr. The dialog payload is built from this copy, not from the bound item.
                CouponsModel cm2 = new CouponsModel();
                cm2.IsUsed = cm.IsUsed;
                cm2.Id = cm.Id;
                cm2.Title = cm.Title;
                cm2.TitleImageUrl = cm.TitleImageUrl;
                cm2.Sub_title = cm.Sub_title;
                cm2.Type_name = cm.Type_name;
                cm2.Amount = cm.Amount;
                cm2.Rate = cm.Rate;
                cm2.Image_type = cm.Image_type;
                cm2.Type = cm.Type;
                cm2.Valid_time_desc = cm.Valid_time_desc;
                cm2.Target_Amount = cm.Target_Amount;
                cm2.Target_amount_desc = cm.Target_amount_desc;
                cm2.Target_amount_desc1 = cm.Target_amount_desc1;
                cm2.Target_amount_desc2 = cm.Target_amount_desc2;
                cm2.Target_amount_desc3 = cm.Target_amount_desc3;
                cm2.Branch_range_desc = cm.Branch_range_desc;
                cm2.MarginStr = "0,0,0,0";
                cm2.Image_url = cm.Image_url;
                cm2.Unavailable_reasons = cm.Unavailable_reasons;

                // The JSON travels in a "key=value" DialogParameters string. The other dialogs in
                // this class use "&" to separate keys, so every "&" in the JSON is replaced with
                // "~#".
                string data = JsonConvert.SerializeObject(cm2);
                //3.*版本的bug，带&的ID号更新使用不成功
                data = data.Replace("&", "~#");
                // Queues the dialog to a worker that hands it back to the UI dispatcher, so the
                // dialog opens after this method has returned.
                Task.Factory.StartNew(() =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        dialogService.Show(typeof(CouponReasonView).Name, new DialogParameters("data=" + data), null);
                    });
                });
            }
        }

        /// <summary>
        /// 使用优惠券
        /// </summary>
        /// <param name="cm"></param>
        private void GetSelectCouponsInfo(CouponsModel cm, bool isClick = false, bool isCanelChecked = false)
        {
            // Nothing is sent for a null coupon, a coupon with no Id, or any coupon on the "w"
            // tab.
            if (cm == null || string.IsNullOrEmpty(cm.Id) || CouponsListModel.SelectedUseds == "w")
            {
                return;
            }
            PayVipModel model = new PayVipModel();
            model.token = GlobalClass.User.Token;
            model.scene = CurScene;
            // Scene "4" is sent to the service as "2". Every other scene passes through unchanged.
            if (CurScene == "4")
            {
                model.scene = "2";
            }
            model.operate = "300";
            isCannelCheck = isCanelChecked;
            // isCannelCheck records whether this request was an uncheck. IsShowResetButton reads
            // it later when the lists are rebuilt.
            if (isCanelChecked)
            {
                model.operate = "310";
            }
            model.vip_no = DetailModel?.vip_no;
            model.coupon_id = cm.Id;
            // Setting ShowLoading blocks Select, paging and tab changes through CanOperatorNext
            // until the response handler clears it.
            cm.ShowLoading = true;
            CouponsListModel.ShowLoading = true;
            // PayVip runs on a worker task, and all model and UI updates go back through
            // Application.Current.Dispatcher.
            Task.Factory.StartNew(() =>
            {
                Response<PayVipResultModel> detail = dataService.PayVip(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // ShowLoading is cleared before the success path. ChangedCoupons and Select
                    // check CanOperatorNext and would otherwise return without doing anything.
                    CouponsListModel.ShowLoading = false;
                    cm.ShowLoading = false;
                    if (detail?.Code == CodeType.Success)
                    {
                        eventAggregator.GetEvent<SelectCouponsEvents>().Publish(detail.Data);

                        // Only user clicks rebuild the lists from the returned member. Then the
                        // current tab is reloaded and ChangeSelected moves the selection past the
                        // checked coupons.
                        if (isClick)
                        {
                            BindSoucreCounpsItems(detail.Data.vip);
                            ChangedCoupons(CouponsListModel.SelectedUseds);
                            ChangeSelected();
                        }
                    }
                    else if (detail != null && detail.Code == CodeType.CouponNotUseMessage)
                    {
                        // A "coupon not usable" code puts the service message in as the only
                        // reason on the bound coupon, then opens the reason dialog with it.
                        ObservableCollection<string> oc = new ObservableCollection<string>();
                        oc.Add(detail.Message);
                        cm.Unavailable_reasons = oc;
                        string data = JsonConvert.SerializeObject(cm);
                        //3.*版本的bug，带&的ID号更新使用不成功
                        data = data.Replace("&", "~#");
                        dialogService.Show(typeof(CouponReasonView).Name, new DialogParameters("data=" + data), null);
                    }
                    else
                    {
                        // Every other outcome, including a null response, shows a modal tips
                        // dialog with the service message. The close callback does nothing.
                        dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={Controls.Properties.Lang.label_tips}" + "&msg=" + detail?.Message + "&balignment=stretch&alignment=center&saveerror=1"), dr =>
                        {
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Asks the service to reapply the recommended scheme or reset the choices, using operate
        /// "320". The two cases differ only in ResetTitleStr.
        /// </summary>
        private void SellFuncOrReset()
        {
            PayVipModel model = new PayVipModel();
            model.token = GlobalClass.User.Token;
            model.scene = CurScene;
            if (CurScene == "4")
            {
                model.scene = "2";
            }
            model.operate = "320";
            model.vip_no = DetailModel?.vip_no;
            CouponsListModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                Response<PayVipResultModel> detail = dataService.PayVip(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CouponsListModel.ShowLoading = false;
                    if (detail?.Code == CodeType.Success)
                    {
                        // On success, the flags for deleted suggestions and cancelled checks are
                        // cleared before the refresh, so ShowCoupons and IsShowResetButton treat
                        // the lists as fresh.
                        _isDellSellCoupons = false;
                        isCannelCheck = false;
                        if (CouponsListModel.ResetTitleStr == Controls.Properties.Lang.bt_reset)
                        {
                            // isReset is raised only when the button shows the reset label. This
                            // keeps the current tab during the ShowCoupons call that the next line
                            // triggers.
                            isReset = true;
                        }
                        // The three-element payload has no stop flag, so ShowCoupons rebuilds the
                        // lists and chooses the tab again.
                        eventAggregator.GetEvent<ShowCouponsEvents>().Publish(new object[] { detail.Data.vip, CurScene, false });
                        eventAggregator.GetEvent<ResetCouponsEvents>().Publish(detail.Data);
                        // The flag is cleared right after publishing, so only handlers that run
                        // during the Publish calls see isReset as true.
                        isReset = false;
                        _preCurrentPage = 1;
                    }
                });
            });
        }

        /// <summary>
        /// Removes the suggested scheme with operate "800". Unlike the other requests, scene "4" is
        /// not mapped to "2" here.
        /// </summary>
        private void DellSellCoupons()
        {
            PayVipModel model = new PayVipModel();
            model.token = GlobalClass.User.Token;
            model.scene = CurScene;
            model.operate = "800";
            model.vip_no = DetailModel?.vip_no;
            CouponsListModel.ShowLoading = true;
            Task.Factory.StartNew(() =>
            {
                Response<PayVipResultModel> detail = dataService.PayVip(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CouponsListModel.ShowLoading = false;
                    if (detail?.Code == CodeType.Success)
                    {
                        // _isDellSellCoupons stays true until SellFuncOrReset succeeds. Until then
                        // it keeps ShowCoupons and ChangedCoupons from reloading the suggested
                        // list as the active scheme.
                        CouponsListModel.IsSellVisibility = true;
                        _isDellSellCoupons = true;
                        // The fourth element is true, so ShowCoupons only rebinds the lists and
                        // returns, and the visible page is not rebuilt.
                        eventAggregator.GetEvent<ShowCouponsEvents>().Publish(new object[] { detail.Data.vip, CurScene, false, true });
                        eventAggregator.GetEvent<ResetCouponsEvents>().Publish(detail.Data);
                    }
                    else
                    {
                        dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={Controls.Properties.Lang.label_tips}" + "&msg=" + detail?.Message + "&balignment=stretch&alignment=center&saveerror=1"), dr =>
                        {
                        });
                    }
                });
            });
        }

        /// <summary>
        /// 是否能进行操作
        /// </summary>
        /// <returns></returns>
        public bool CanOperatorNext()
        {
            // The only gate is ShowLoading, which is set by the four service calls in this class.
            if (CouponsListModel.ShowLoading)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the three source lists and their counts from the member detail. It uses
        /// DetailModel when vip is null, so one of the two must be set. A null coupon list in the
        /// detail gives an empty list and a count of 0.
        /// </summary>
        public void BindSoucreCounpsItems(QueryVipMDetailModel vip = null)
        {
            if (vip != null)
            {
                DetailModel = vip;
            }
            //绑定数据源
            CouponsListModel.SellUseCouponsList = new List<CouponsModel>();
            if (DetailModel.sell_coupons != null)
            {
                for (int i = 0; i < DetailModel.sell_coupons.Count; i++)
                {
                    CouponsModel item = new CouponsModel();
                    // Each item receives its position i, and the Index values used by KeyOperator
                    // and PageMethod are compared against these positions.
                    item.CopyData(DetailModel.sell_coupons[i], i);
                    CouponsListModel.SellUseCouponsList.Add(item);
                }
            }
            CouponsListModel.SellUseCoupons = CouponsListModel.SellUseCouponsList.Count;

            CouponsListModel.UseCouponList = new List<CouponsModel>();
            if (DetailModel.coupons != null)
            {
                for (int i = 0; i < DetailModel.coupons.Count; i++)
                {
                    CouponsModel item = new CouponsModel();
                    item.CopyData(DetailModel.coupons[i], i);
                    CouponsListModel.UseCouponList.Add(item);
                }
            }
            CouponsListModel.UseCouponCount = CouponsListModel.UseCouponList.Count;

            CouponsListModel.NoUseCouponList = new List<CouponsModel>();
            if (DetailModel.unavailable_coupons != null)
            {
                for (int i = 0; i < DetailModel.unavailable_coupons.Count; i++)
                {
                    CouponsModel item = new CouponsModel();
                    item.CopyData(DetailModel.unavailable_coupons[i], i);
                    CouponsListModel.NoUseCouponList.Add(item);
                }
            }
            CouponsListModel.NoUseCouponCount = CouponsListModel.NoUseCouponList.Count;

        }

        /// <summary>
        /// 改变选中的记录
        /// </summary>
        private void ChangeSelected()
        {
            // Moves the selection to the card after the last checked coupon. If nothing is
            // checked, FindLastIndex gives -1 and the else branch selects item 0.
            int index = CouponsListModel.Coupons.ToList().FindLastIndex(f => f.IsChecked);
            if (index >= CouponsListModel.Coupons.Count() - 1)
            {
                // When the last checked coupon is the final item, the code looks for the first
                // unchecked coupon instead.
                index = CouponsListModel.Coupons.ToList().FindIndex(f => !f.IsChecked);
                int i = CouponsListModel.Coupons.ToList<CouponsModel>().Where(c => c.IsChecked == true).Count();
                // Only when every coupon is checked and the last page is showing does the
                // selection wrap to item 0. Otherwise the current page is remembered for
                // ChangedCoupons.
                if (index == -1 && i == CouponsListModel.Coupons.Count() && CouponsListModel.CurrentPage == CouponsListModel.TotalPage)
                {
                    index = 0;
                    Select(CouponsListModel.Coupons[index]);
                }
                else
                {
                    _preCurrentPage = CouponsListModel.CurrentPage;
                }
            }
            else
            {
                // Example: if items 0 and 2 are checked out of 5, FindLastIndex gives 2 and item 3
                // is selected.
                Select(CouponsListModel.Coupons[index + 1]);
            }
        }

        /// <summary>
        /// 是否显示重置按钮
        /// </summary>
        /// <param name="allCoupons"></param>
        private void IsShowResetButton(ObservableCollection<CouponsModel> allCoupons)
        {
            //是否存在优惠券
            if (CouponsListModel.SellUseCouponsList.Any() || CouponsListModel.UseCouponList.Any())
            {
                // The button area is shown when either the suggested or the usable list has items.
                // The branches below may hide it again.
                CouponsListModel.IsSellVisibility = true;
                // isExistSelectd looks at the list being shown, while isExistQcouponsSelectd
                // always looks at the usable list.
                bool isExistSelectd = allCoupons.Any(f => f.IsChecked);
                bool isExistQcouponsSelectd = CouponsListModel.UseCouponList.Exists(f => f.IsChecked);
                if (isExistSelectd && isExistQcouponsSelectd)
                {
                    // When both lists have checked coupons, the "q" tab offers reset and the "s"
                    // tab offers the recommended scheme. Other tabs fall through and leave the
                    // title unchanged.
                    if (CouponsListModel.SelectedUseds == "q")
                    {
                        CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_reset;
                        return;
                    }
                    else if (isExistSelectd && CouponsListModel.SelectedUseds == "s")
                    {
                        CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_use_recommended_scheme;
                        CouponsListModel.IsDellSellCoupons = false;
                        return;
                    }
                }
                else
                {
                    //主要为了处理类似可以存在双柠檬可用项时，清除掉双柠后history自动选中第一个事件
                    if (!isExistSelectd && isExistQcouponsSelectd && CouponsListModel.SelectedUseds == "s")
                    {
                        // On the "s" tab with nothing checked there, but with checks on the usable
                        // list, the recommended-scheme label is offered.
                        CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_use_recommended_scheme;
                        CouponsListModel.IsDellSellCoupons = false;
                        return;
                    }
                    else if (isCannelCheck)
                    {
                        // After an uncheck, the label follows the tab. On the "w" tab the button
                        // area is hidden.
                        if (CouponsListModel.SelectedUseds == "q")
                        {
                            CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_reset;
                            return;
                        }
                        else if (CouponsListModel.SelectedUseds == "s")
                        {
                            CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_use_recommended_scheme;
                            CouponsListModel.IsDellSellCoupons = false;
                            return;
                        }
                        else
                        {
                            CouponsListModel.IsSellVisibility = false;
                        }
                    }
                    else
                    {
                        // With nothing checked and no uncheck, the area is hidden, unless the
                        // suggestions were deleted, in which case it is shown again with a label
                        // that follows the tab.
                        CouponsListModel.IsSellVisibility = false;
                        if (_isDellSellCoupons)
                        {
                            CouponsListModel.IsSellVisibility = true;
                            CouponsListModel.IsDellSellCoupons = false;
                            if (CouponsListModel.SelectedUseds == "q")
                            {
                                CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_reset;
                                return;
                            }
                            else if (CouponsListModel.SelectedUseds == "s")
                            {
                                CouponsListModel.ResetTitleStr = Controls.Properties.Lang.bt_use_recommended_scheme;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void Up()
        {
            if (!CanOperatorNext())
            {
                return;
            }
            // Calls the pagination control's click handler directly, with null arguments, instead
            // of raising a real click.
            couponsView.pagination.LeftBtn_Click(null, null);
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void Down()
        {
            if (!CanOperatorNext())
            {
                return;
            }
            couponsView.pagination.RightBtn_Click(null, null);
        }

        private void PageMethod(FunctionEventArgs<int> obj)
        {
            // obj.Info is the 1-based page number. For example, page 3 with PageSize 8 skips 16
            // items and takes the next 8.
            List<CouponsModel> cur = CouponsListModel.Coupons?.Skip((obj.Info - 1) * CouponsListModel.PageSize).Take(CouponsListModel.PageSize).ToList<CouponsModel>();
            CouponsListModel.CurrentCoupons = new ObservableCollection<CouponsModel>(cur);

            // Selects the coupon whose Index is the first position of the new page, which is 16
            // for page 3 with PageSize 8.
            int index = (obj.Info - 1) * CouponsListModel.PageSize;
            CouponsModel cm = null;
            foreach (var item in CouponsListModel.Coupons)
            {
                if (item.Index == index)
                {
                    cm = item;
                }
            }
            Select(cm);
        }
    }
}
