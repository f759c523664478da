/*
 * Runs a WPF inventory-count dialog. It loads an inventory order's header by OrderNo and keeps a
 * cart of counted goods, which RefreshCart reads again from IDataService after most actions. Goods
 * are added by scan, typed code, preset-goods tiles or keyboard search. LoadMethod is the entry
 * point: it stores the view, starts the weighing timer, builds the preset-goods tabs and loads the
 * header. Weighed goods wait for a stable scale reading: InputMethod parks the pending input in
 * shared GlobalClass fields, and Tick replays it once the reading is stable. While the order state
 * is "2", input is locked and the finish button prints instead of submitting.
 */
using J.Core.Commands;
using K.CashierModule.Views;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.ViewModels;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Printing;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using K.Controls.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// Implements IDialogAware, so the dialog service opens it with parameters, asks CanCloseDialog
    /// (true here) and closes it through RequestClose. The view's LoadCmd must run before most
    /// commands, because CurrentView, the timers and _goodsDic are set there.
    /// </summary>
    public class V2BatchInventoryDetailViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;
        private IWeighService weighService;
        private IDataService dataService;
        /// <summary>
        /// Set by LoadMethod. Most methods dispatch to it or move focus through it, so they need
        /// the view to be loaded first.
        /// </summary>
        private V2BatchInventoryDetailView CurrentView;
        private Print print;
        private Speech speech;
        /// <summary>
        /// System.Timers timer that raises Tick on a pool thread at the weigh interval.
        /// OnDialogClosed stops and disposes it.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// Two-second DispatcherTimer started while waiting for a stable weight. If it fires before
        /// the reading stabilizes, DispatcherTimer_Click shows the weighing-anomaly tip.
        /// </summary>
        private DispatcherTimer _loadingTimer;
        /// <summary>
        /// Two-second timer that shrinks the enlarged name and price mask fonts back after a
        /// scanned item has been shown.
        /// </summary>
        private DispatcherTimer _goodsInfoTimer;
        /// <summary>
        /// Maps shortcut names from FunsMethod to cart edit actions. It is built in InitData, so it
        /// stays null until LoadMethod has run.
        /// </summary>
        private Dictionary<string, GoodsEditEnum> _goodsDic;
        /// <summary>
        /// Scale type read from config in LoadMethod. While it is empty, Tick refreshes only the
        /// clock and skips all weight handling.
        /// </summary>
        private string WeightScaleType = "";
        /// <summary>
        /// Pending goods JSON for the edit dialog, taken and cleared on the next EditGoodsMethod
        /// call. When it is empty, the current goods are serialized instead.
        /// </summary>
        private string _editGoodsJson = string.Empty;
        /// <summary>
        /// Set after a successful Inventory_AddGoods reply, so that the following RefreshCart
        /// enlarges the mask fonts for the added item.
        /// </summary>
        private bool IsScanInput = false;
        #region 工作pos相关
        /// <summary>
        /// Backing field for ShowQueryItem. False locks input, search and whole-order delete, and
        /// turns the finish button into print.
        /// </summary>
        private bool _showQueryItem = true;
        public string Title => "";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Removes the three subscriptions made in the constructor through EventHelper, and stops
        /// the weighing timer so Tick no longer touches the closed view.
        /// </summary>
        public void OnDialogClosed()
        {
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<BusTipActionEvent>());
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<RefreshBusSheetCartEvent>());
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<ShowItemModifyPageEvent>());
            _timer?.Stop();
            _timer?.Dispose();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // LoadMethod sends this value to Inventory_GetInfo, so it has to be set before the
            // view's load command runs.
            OrderNo = parameters.GetValue<string>("orderno");
            
        }
        #endregion

        /// <summary>
        /// Holds all bound state for the view: cart list, paging, fonts, weight display and
        /// preset-goods tabs. The constructor creates it, so it exists before LoadMethod.
        /// </summary>
        public CashierModel DataModel { get; set; }
        /// <summary>
        /// 工作参数
        /// </summary>
        public string OrderNo { get; set; }

        #region 订单详情头信息
        /// <summary>
        /// Order state from Inventory_GetInfo or from the cart's OrderState. The value "2" makes
        /// LoadMethod and RefreshCart set ShowQueryItem to false.
        /// </summary>
        private string _state;
        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }
        private string _batch_no;
        public string Batch_no
        {
            get { return _batch_no; }
            set
            {
                _batch_no = value;
                OnPropertyChanged("Batch_no");
            }
        }
        private string _range_name;
        public string Range_name
        {
            get { return _range_name; }
            set
            {
                _range_name = value;
                OnPropertyChanged("Range_name");
            }
        }
        private string _brh_info;
        public string Brh_info
        {
            get { return _brh_info; }
            set
            {
                _brh_info = value;
                OnPropertyChanged("Brh_info");
            }
        }

        private string _oper_info;
        public string Oper_info
        {
            get { return _oper_info; }
            set
            {
                _oper_info = value;
                OnPropertyChanged("Oper_info");
            }
        }

        private string _mac_no;
        public string Mac_no
        {
            get { return _mac_no; }
            set
            {
                _mac_no = value;
                OnPropertyChanged("Mac_no");
            }
        }
        #endregion
        /// <summary>
        /// 是否允许输入
        /// </summary>
        public bool ShowQueryItem
        {
            get { return _showQueryItem; }
            set
            {
                _showQueryItem = value;
                OnPropertyChanged("ShowQueryItem");
            }
        }

        #region //属性
        /// <summary>
        /// True while waiting for a stable scale reading, and false once the reading stabilizes or
        /// the wait fails. WeightInstabilityLoading and DispatcherTimer_Click write it.
        /// </summary>
        private bool _scaleLoading;
        /// <summary>
        /// 稳定性-是否焦急
        /// </summary>
        public bool ScaleLoading
        {
            get { return _scaleLoading; }
            set
            {
                _scaleLoading = value;
                OnPropertyChanged("ScaleLoading");
            }
        }
        #endregion
        #region //命令
        public DelegateCommand<V2BatchInventoryDetailView> LoadCmd
        {
            get
            {
                DelegateCommand<V2BatchInventoryDetailView> res;
                // Takes the view itself as the command parameter; LoadMethod keeps it as
                // CurrentView.
                res = new Lazy<DelegateCommand<V2BatchInventoryDetailView>>(() => new DelegateCommand<V2BatchInventoryDetailView>(LoadMethod)).Value;
                return res;
            }
        }
        //关闭窗口
        public DelegateCommand CloseCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(CloseMethod)).Value;
                return res;
            }
        }
        //小购物车当前选中的商品
        public DelegateCommand SelectGoodsItemCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(SelectGoodsItemMethod)).Value;
                return res;
            }
        }
        //加载等待时长过久
        public DelegateCommand LoadingTimeoutCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(LoadingTimeoutMethod)).Value;
                return res;
            }
        }
        //账单查询
        public DelegateCommand QueryItemCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(QueryItemMethod)).Value;
                return res;
            }
        }
        //删除订单
        public DelegateCommand DeleOrderCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(DeleOrderMethod)).Value;
                return res;
            }
        }
        //点击底部操作项时
        public DelegateCommand CompleteCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(CompleteMethod)).Value;
                return res;
            }
        }
        //关闭面板
        public DelegateCommand ClosePopMoreCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(ClosePopMoreMethod)).Value;
                return res;
            }
        }
        //切换模式
        public DelegateCommand PreImgClickCmd
        {
            get
            {
                DelegateCommand res;
                res = new Lazy<DelegateCommand>(() => new DelegateCommand(PreImgClickMethod)).Value;
                return res;
            }
        }
        //快捷键
        public DelegateCommand<string> FunClickCmd
        {
            get
            {
                DelegateCommand<string> res;
                // The parameter is a shortcut name such as "ItemQty", "ItemDelete" or
                // "OrderDelete".
                res = new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(FunsMethod)).Value;
                return res;
            }
        }
        /// <summary>
        /// Moves the cart by whole pages through Inventory_PageGoodsJumpPage, while
        /// GoodsPageUpdatedCmd moves the current row through Inventory_RowGoodsJumpPage.
        /// </summary>
        public DelegateCommand<string> CashGoodsPageUpdatedCmd
        {
            get
            {
                DelegateCommand<string> res;
                res = new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(CashGoodsPageUpdatedMethod)).Value;
                return res;
            }
        }
        public DelegateCommand<string> GoodsPageUpdatedCmd
        {
            get
            {
                DelegateCommand<string> res;
                res = new DelegateCommand<string>(GoodsPageUpdatedMethod);
                return res;
            }
        }
        //输入商品
        public DelegateCommand<string> InputCmd
        {
            get
            {
                DelegateCommand<string> res;
                // The parameter is "code#`way", which InputMethod splits.
                res = new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(InputMethod)).Value;
                return res;
            }
        }
        //编辑购物车的商品
        public DelegateCommand<string> EditGoodsCmd
        {
            get
            {
                DelegateCommand<string> res;
                res = new DelegateCommand<string>(EditGoodsMethod);
                return res;
            }
        }
        #region 预设商品
        #region 右侧商品
        //分页
        public DelegateCommand<string> PreGoodsListPageUpdatedCmd
        {
            get
            {
                DelegateCommand<string> res;
                res = new DelegateCommand<string>(PreGoodsListPageUpdatedMethod);
                return res;
            }
        }
        //键盘查询分页
        public DelegateCommand<string> Keyboard_PreGoodsListPageUpdatedCmd
        {
            get
            {
                DelegateCommand<string> res;
                res = new Lazy<DelegateCommand<string>>(() => new DelegateCommand<string>(Keyboard_PreGoodsListPageUpdatedMethod)).Value;
                return res;
            }
        }
        //商品点击
        public DelegateCommand<Item> SelectPreGoodsItemCmd
        {
            get
            {
                DelegateCommand<Item> res;
                // The parameter is the clicked preset-goods tile.
                res = new DelegateCommand<Item>(SelectPreGoodsItemMethod);
                return res;
            }
        }
        #region 底部Tab
        //当前Tab选中
        public DelegateCommand<TabDataModel> SelectTabItemCmd
        {
            get
            {
                DelegateCommand<TabDataModel> res;
                res = new DelegateCommand<TabDataModel>(SelectTabItemMethod);
                return res;
            }
        }

        //二级Tab选中
        public DelegateCommand<TabDataModel> SelectEndTabItemCmd
        {
            get
            {
                DelegateCommand<TabDataModel> res;
                res = new Lazy<DelegateCommand<TabDataModel>>(() => new DelegateCommand<TabDataModel>(SelectEndTabItemMethod)).Value;
                return res;
            }
        }
        //Tab更多点击
        public DelegateCommand<TabDataModel> AllTabListSelectCmd
        {
            get
            {
                DelegateCommand<TabDataModel> res;
                res = new Lazy<DelegateCommand<TabDataModel>>(() => new DelegateCommand<TabDataModel>(AllTabListSelectMethod)).Value;
                return res;
            }
        }
        //分页
        public DelegateCommand<FunctionEventArgs<int>> AllListPageUpdatedCmd
        {
            get
            {
                DelegateCommand<FunctionEventArgs<int>> res;
                // Info in the event args is the 1-based page chosen in the all-tabs pager.
                res = new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(AllListPageUpdatedMethod)).Value;
                return res;
            }
        }
        //二级分类分页
        public DelegateCommand<FunctionEventArgs<int>> EndTabPageUpdatedCmd
        {
            get
            {
                DelegateCommand<FunctionEventArgs<int>> res;
                res = new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(EndTabPageUpdatedMethod)).Value;
                return res;
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #region //构造
        /// <summary>
        /// Resolves its services from the container and subscribes to three events. Each token is
        /// registered with EventHelper so OnDialogClosed can remove it by event.
        /// </summary>
        public V2BatchInventoryDetailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            logger.Info("加载V2BatchInventoryDetailViewModel");
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            weighService = containerExtension.Resolve<IWeighService>();
            print = containerExtension.Resolve<Print>();
            speech = containerExtension.Resolve<Speech>();

            // A BusTipActionEvent carries a BusTipMsgManager; RepeatCommite acts only on
            // InventoryRepeatCommite messages.
            SubscriptionToken token = eventAggregator.GetEvent<BusTipActionEvent>().Subscribe(o =>
            {
                RepeatCommite(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<BusTipActionEvent>(), token);
            // A non-null InputGoodsDataModel payload has its item mapped to SaleItem with Mapster
            // and opened in the product-entry dialog. Any other payload is ignored.
            token = eventAggregator.GetEvent<ShowItemModifyPageEvent>().Subscribe(o =>
            {
                bool show_product = o != null;
                if (show_product)
                {
                    if (o is InputGoodsDataModel inputGoodsDataModel)
                    {
                        SaleItem m = inputGoodsDataModel.item.Adapt<SaleItem>();
                        ShowGoodsProduct(m);
                    }
                }
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ShowItemModifyPageEvent>(), token);
            // Lets other views request a cart reload. The payload goes to RefreshCart, which
            // doesn't read it.
            token = eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Subscribe(o =>
            {
                RefreshCart(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<RefreshBusSheetCartEvent>(), token);
            DataModel = new CashierModel();
            logger.Info("加载V2BatchInventoryDetailViewModel完成");
        }
        #endregion
        #region //方法

        private void InitData()
        {
            // Keys match the names FunsMethod receives. FunsMethod turns the value back into a
            // string with ToString, and EditGoodsMethod parses it again with Enum.TryParse.
            _goodsDic = new Dictionary<string, GoodsEditEnum>();
            _goodsDic.Add("ItemQty", GoodsEditEnum.UpdateNumber);
            _goodsDic.Add("ItemDelete", GoodsEditEnum.DeleteItem);
        }
        private void _goodsInfoTimer_Tick(object sender, EventArgs e)
        {
            // Restores the mask font sizes 32 and 48 two seconds after RefreshCart raised them to
            // 48 and 72. Stopping first makes it fire once per start.
            _goodsInfoTimer.Stop();
            DataModel.MaskUnitFontSize = 32;
            DataModel.MaskPriceFontSize = 48;
        }
        private void Tick(object sender, ElapsedEventArgs e)
        {
            // Runs on a pool thread, so values are written to DataModel directly, while the
            // stability check is queued to the view's dispatcher with BeginInvoke.
            DataModel.CurrentdateTime = DateHelper.Instance().GetDt().ToString("t");
            // Without a configured scale type, only the clock is refreshed.
            if (!string.IsNullOrWhiteSpace(WeightScaleType))
            {
                if (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.StableBgVal))
                {
                    var stableBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(K.Core.Common.GlobalClass.StableBgVal));
                    // Freezing lets the brush be used by the UI even though it is created on the
                    // timer thread.
                    stableBrush.Freeze();
                    DataModel.StableBg = stableBrush;
                }
                DataModel.Weight = K.Core.Common.GlobalClass.WeightVal;
                DataModel.TareWeight = K.Core.Common.GlobalClass.TareWeightVal;
                // is_kg_switch "1" selects the jin unit labels; any other value selects the kg
                // labels.
                if (K.Core.Common.GlobalClass.Setting.Weigh.is_kg_switch == "1")
                {
                    DataModel.WeightUnit = K.Controls.Properties.Lang.label_net_weight_jin;
                    DataModel.WeightUnit_Tare = K.Controls.Properties.Lang.label_tare_weight_jin;
                }
                else
                {
                    DataModel.WeightUnit = K.Controls.Properties.Lang.label_net_weight_kg;
                    DataModel.WeightUnit_Tare = K.Controls.Properties.Lang.label_tare_weight_kg;
                }
                CurrentView.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // All three must hold: a stable reading, the loading overlay visible, and the
                    // two-second wait timer still running. Once the wait timer has fired and
                    // stopped, a later stable reading does nothing.
                    if (K.Core.Common.GlobalClass.WeightStableFlag && DataModel.ShowLoadingVis == Visibility.Visible && _loadingTimer?.IsEnabled == true)
                    {
                        // The overlay is collapsed before the replay because InputMethod returns
                        // at once while ShowLoadingVis is Visible.
                        DataModel.ShowLoadingVis = Visibility.Collapsed;
                        CloseLoadingTimer();
                        logger.Info("盘点称重tick方法" + K.Core.Common.GlobalClass.PageMethod_Weight);
                        if (K.Core.Common.GlobalClass.PageMethod_Weight == "SelectItem" || K.Core.Common.GlobalClass.PageMethod_Weight == "SelectItemBox")
                        {
                            WeightStabilization_SelectItem();
                        }
                        // The parked method and object are cleared only after the replay, which
                        // reads them. Any other method name simply drops the parked input.
                        K.Core.Common.GlobalClass.PageMethod_Weight = null;
                        K.Core.Common.GlobalClass.PageObject_Weight = null;
                    }
                }));
            }
        }
        private void SetWeek()
        {
            // Formats today's weekday with the zh-CN culture, so the match doesn't depend on the
            // machine's culture, then picks the localized label. An unmatched name leaves
            // CurrentWeek unchanged.
            switch (DateTime.Now.ToString("dddd", new System.Globalization.CultureInfo("zh-CN")))
            {
                case "星期一":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_monday;
                    break;
                case "星期二":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_tuesday;
                    break;
                case "星期三":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_wednesday;
                    break;
                case "星期四":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_thursday;
                    break;
                case "星期五":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_friday;
                    break;
                case "星期六":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_saturday;
                    break;
                case "星期日":
                    DataModel.CurrentWeek = K.Controls.Properties.Lang.label_sunday;
                    break;
            }
        }
        private void InitWeight()
        {
            DataModel.IsShowWeight = K.Core.Common.GlobalClass.IsCashierShowWeight;
        }
        #region 主方法

        /// <summary>
        /// Sets CurrentView before starting the timer, because Tick and most methods go through it.
        /// Then it applies fonts, weight display and theme flags, builds the preset-goods panel and
        /// loads the order header.
        /// </summary>
        private void LoadMethod(V2BatchInventoryDetailView obj)
        {
            CurrentView = obj;
            WeightScaleType = K.Controls.Controls.Helper.ConfigHelper.ReadValue("SacleType");
            // The interval is the weigh_frequency setting when non-empty, else the "interval"
            // config value. Text that doesn't parse falls back to 200 ms: "" or "abc" gives 200,
            // "150" gives 150.
            string str = (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.Setting?.Weigh?.weigh_frequency)) ? K.Core.Common.GlobalClass.Setting?.Weigh?.weigh_frequency : K.Controls.Controls.Helper.ConfigHelper.ReadValue("interval");
            var interval = double.TryParse(str, out var a) ? a : 200;
            _timer = new System.Timers.Timer(interval);
            _timer.Elapsed += new ElapsedEventHandler(Tick);
            _timer.Enabled = true;
            // Built here but not started; RefreshCart starts it after a scan.
            _goodsInfoTimer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(2)
            };
            _goodsInfoTimer.Tick += new EventHandler(_goodsInfoTimer_Tick);
            DataModel.Currentdate = DateHelper.Instance().GetDt().ToString("MM-dd");
            JudgeFontsize();
            ChangeCashFontSize();
            SetWeek();
            InitWeight();
            InitData();
            InitPreData();
            DataModel.IsTextBoxChangeBorder = K.Core.Common.GlobalClass.CurrentTheme.Equals("NewWhiteTheme");
            DataModel.IsFreshGoods = (K.Core.Common.GlobalClass.CurrentTheme == "FreshBlackTheme" || K.Core.Common.GlobalClass.CurrentTheme == "FreshWhiteTheme");

            // Header fields are filled only on success. State "2" locks input before the first
            // RefreshCart, which applies the lock again from OrderState when that value is
            // present.
            var result = dataService.Inventory_GetInfo(K.Core.Common.GlobalClass.User.Token, OrderNo);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                Batch_no = result.Data?.batch_no;
                Range_name = result.Data?.range_name;
                Brh_info = result.Data?.brh_info;
                Oper_info = result.Data?.oper_info;
                Mac_no = result.Data?.mac_no;
                State = result.Data?.state??"";
                if(State == "2")
                {
                    ShowQueryItem = false;
                }
                RefreshCart(null);
            }
            else
            {
                // On failure the header stays empty and no cart is loaded; only a warning with the
                // service message appears.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
            }

        }

        private void JudgeFontsize()
        {
            // English labels are longer, so the all-tabs font drops to 18; other languages keep
            // the DataModel default.
            if (K.Core.Common.GlobalClass.Lang == Langs.en)
            {
                DataModel.AllTabSize = 18;
            }
        }

        #endregion
        #region //编辑购物车中的商品
        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="str"></param>
        private void EditGoodsMethod(string str)
        {
            // The pending JSON is taken and cleared first, so even when a guard below returns
            // early it is used by at most one call.
            var editGoodsJson = _editGoodsJson;
            _editGoodsJson = null;
            // Ignored while the cart is empty, because RefreshCart enables GoodsListBtnEnabled
            // only when SaleItemList has items.
            if (!DataModel.GoodsListBtnEnabled) return;
            // str must name a GoodsEditEnum member, such as "UpdateNumber"; anything else is
            // ignored.
            if (!Enum.TryParse<GoodsEditEnum>(str, out var type)) return;
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            string param2 = string.Empty;
            string curPage = string.Empty;
            string title = Lang.bt_change_qty;
            string Base = "CommonBaseDialog";
            switch (type)
            {
                case GoodsEditEnum.UpdateNumber://商品数量
                    curPage = "ModifySaleNumberView";
                    title = Lang.bt_change_qty;
                    break;
                // Delete runs at once and leaves curPage empty, so the check below returns without
                // opening a dialog.
                case GoodsEditEnum.DeleteItem://删除
                    DeleteItemMethod();
                    break;

            }
            if (string.IsNullOrWhiteSpace(curPage)) return;
            if (string.IsNullOrEmpty(editGoodsJson))
            {
                // Without pending JSON, the current goods are serialized and passed through
                // ReplaceOrRestoreExceptionString(true) before being placed in the query-style
                // parameter string.
                param2 = JsonConvert.SerializeObject(DataModel?.CurrentGoods)?.ReplaceOrRestoreExceptionString(true);
            }
            else
            {
                param2 = editGoodsJson;
            }
            // The target view, title and goods travel in one parameter string. Focus returns to
            // the input when the dialog closes, whatever its result.
            dialogService.ShowDialog(Base, new DialogParameters("target=" + curPage + "&title=" + title + "&param2=" + param2), dr =>
            {
                SetTextFocus();
            });

        }
        #endregion
        public void FunsMethod(string no)
        {
            // Shortcut dispatch: "ItemQty" and "ItemDelete" go through _goodsDic to
            // EditGoodsMethod, "OrderDelete" goes to DeleOrderMethod, and anything else does
            // nothing.
            if (_goodsDic.ContainsKey(no))
            {
                EditGoodsMethod(_goodsDic[no].ToString());
            }
            else if (no == "OrderDelete")
            {
                DeleOrderMethod();
            }
        }
        private void CloseMethod()
        {
            // Blocked while the loading overlay is up. Otherwise it calls Inventory_Exit, and the
            // dialog closes only when that call succeeds; on failure a tip is shown and the dialog
            // stays open.
            if (DataModel.ShowLoadingVis == Visibility.Visible) return;
            var result = dataService.Inventory_Exit(K.Core.Common.GlobalClass.User.Token);
            string state = "";
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                state = result.Data?.state;
                // A returned state "2" while input is locked is reported to the caller as "99".
                // Other states pass through unchanged: "2" with ShowQueryItem true stays "2".
                if (state == "2" && !ShowQueryItem) state = "99";
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + state)));
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
            }
        }

        private void LoadingTimeoutMethod()
        {
            // Handler for the view's timeout command: hides an overlay that has stayed up too
            // long, without touching any request.
            if (DataModel.ShowLoadingVis == Visibility.Visible)
            {
                DataModel.ShowLoadingVis = Visibility.Collapsed;
            }
        }

        private void QueryItemMethod()
        {
            // Opens the query dialog only while input is allowed and nothing is loading.
            if (!ShowQueryItem || DataModel.ShowLoadingVis == Visibility.Visible) return;
            // The widths of Btn_Goods and btnGrid are passed as two-decimal strings: 123.456
            // becomes "123.46".
            string btnwidth = CurrentView.Btn_Goods.ActualWidth.ToString("F2");
            string btnmargin = CurrentView.btnGrid.ActualWidth.ToString("F2");
            dialogService.ShowDialog("QueryItemView", new DialogParameters("btnwidth=" + btnwidth + "&btnmargin=" + btnmargin), dr =>
            {
                SetTextFocus();
            });
        }

        private void DeleOrderMethod()
        {
            // Whole-order delete: checks the order_delete power, asks for authorization when
            // required, and confirms before Inventory_AllDelete and a cart reload.
            if (!ShowQueryItem || DataModel.ShowLoadingVis == Visibility.Visible) return;
            // A null list skips this warning, because null compared with 0 is false; only an empty
            // list blocks here.
            if (DataModel.SaleItemList?.Count == 0)
            {
                SetTopTips(IconTypes.warn, Lang.tip_cannot_delete_order);
                return;
            }
            logger?.Info("盘点----开始整单取消");
            bool action = false;
            string operate = "order_delete";
            var power = GetUserPowerAuthority(operate);
            // When the power record has operate "0", action becomes true only in the authorize
            // dialog's callback on Yes. Otherwise any power record allows the delete, and a failed
            // lookup (null) blocks it.
            if (power?.operate == "0")
            {
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + operate + "&value=&name=" + power?.auth_name), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        action = true;
                    }
                });
            }
            else
            {
                action = power != null;
            }
            if (action)
            {
                // The text parameter holds two buttons separated by #, cancel then OK; only Yes
                // deletes the order and reloads the cart.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.bt_delete_whole_order}&message=&text={Lang.bt_cancel}#{Lang.bt_ok}&logo=true"), o =>
                {
                    if (o.Result == ButtonResult.Yes)
                    {
                        dataService.Inventory_AllDelete(K.Core.Common.GlobalClass.User.Token);
                        RefreshCart(null);
                    }
                });
            }
        }

        private void DeleteItemMethod()
        {
            // Deletes the current cart row by sending operate "2" through Inventory_GoodsOperate;
            // success reloads the cart.
            var model = new OperateModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.operate = "2";
            var result = dataService.Inventory_GoodsOperate(model);
            if (result.Code == K.Model.Responses.CodeType.Success)
            {
                RefreshCart(null);
            }
            else if (result.Code == K.Model.Responses.CodeType.AuthorizationRequired)
            {
                // Authorization data arrives as a JSON object that must hold auth_type and
                // auth_name. After Yes in the authorize dialog, the delete is retried by calling
                // this method again, which can ask again if the server still requires it.
                if (result.Data != null)
                {
                    var obj = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (obj != null && obj.ContainsKey("auth_type") && obj.ContainsKey("auth_name"))
                    {
                        string auth_name = obj["auth_name"];
                        string auth_type = obj["auth_type"];
                        string auth_value = "";
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                DeleteItemMethod();
                            }
                        });
                    }
                }
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result.Message}&text={Lang.bt_understand}"), null);
            }
        }


        private void CompleteMethod()
        {
            // Bottom action button. It does nothing on an empty cart; with input locked it prints
            // the sheet, otherwise it submits the count.
            if (DataModel.SaleItemList != null && DataModel.SaleItemList.Count > 0)
            {
                if(!ShowQueryItem)
                {
                    // Locked order: fetches print data and prints locally only when
                    // EnableSalePrint is on. A fetch failure shows a fail tip.
                    var result = dataService.Inventory_Print(K.Core.Common.GlobalClass.User.Token);
                    if (result != null && result.Code == K.Model.Responses.CodeType.Success)
                    {
                        if (K.Core.Common.GlobalClass.EnableSalePrint)
                        {
                            print.PrintInventoryFun(result.Data);
                        }
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
                    }
                }
                else
                {
                    // The visible overlay is the re-entry guard, so a second press during a submit
                    // is dropped.
                    if (DataModel.ShowLoadingVis == Visibility.Visible)
                    {

                        return;
                    }
                    DataModel.ShowLoadingVis = Visibility.Visible;
                    // The submit goes through TaskExHelper.Run and the result is applied on the
                    // view's dispatcher. The 200 ms delay keeps the overlay up at least that long
                    // after the call returns.
                    TaskExHelper.Run(() =>
                    {
                        var result = dataService.Inventory_Submit(K.Core.Common.GlobalClass.User.Token);
                        TaskEx.Delay(200).Wait();
                        CurrentView.Dispatcher.Invoke(() =>
                        {
                            DataModel.ShowLoadingVis = Visibility.Hidden;
                            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
                            {
                                CommiteSuccess(result);
                            }
                            else
                            {
                                // Failure shows a BusTipsDialog tagged InventoryRepeatCommite; its
                                // retry comes back through BusTipActionEvent to RepeatCommite.
                                // When that dialog closes, CloseMethod exits the inventory.
                                dialogService.ShowDialog("BusTipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.Title}&message={result?.Data?.Message}&text={result?.Data?.Cancel_Text}#{result?.Data?.Ok}&eventtype={EventsType.InventoryRepeatCommite}&successtips=1")
                                , dr =>
                                {
                                    CloseMethod();
                                });
                            }
                        });
                    });
                }
            }
        }

        /// <summary>
        /// 预设商品右侧按钮编辑
        /// </summary>
        /// <param name="_operate"></param>
        private void GoodsPageUpdatedMethod(string _operate)
        {
            // _operate is sent as the row operation; success reloads the cart and failure shows a
            // top tip.
            var model = new K.Model.Requests.OrderRowModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.operate = _operate;
            var result = dataService.Inventory_RowGoodsJumpPage(model);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                RefreshCart(null);
            }
            else
            {
                SetTopTips(IconTypes.warn, result?.Message);
            }
        }
        /// <summary>  
        /// 收银商品记录翻页
        /// </summary>  
        /// <param name="_operate"></param>  
        private void CashGoodsPageUpdatedMethod(string _operate)
        {
            // The jump result isn't inspected; RefreshCart then shows whatever page the server
            // reports.
            dataService.Inventory_PageGoodsJumpPage(K.Core.Common.GlobalClass.User.Token, _operate);
            RefreshCart(null);
        }
        #region 快捷菜单
        private string GetQuickKeyByWorkkey(string workNo)
        {
            // Looks only at map entries whose key mentions V2BatchInventoryDetailView. With no
            // match, FirstOrDefault yields the default pair and its Key is returned.
            var map = QuickKeyManager.Instance.AllMap.Where(o => o.Key.Contains("V2BatchInventoryDetailView"));
            if (map == null) return null;
            return map.FirstOrDefault(o => o.Value == workNo).Key;
        }
        #region 常用操作
        //显示常用操作
        public void ShowMoreOperateMethod()
        {
            DataModel.IsShowMoreOperate = true;
        }
        //隐藏常用操作
        public void ClosePopMoreMethod()
        {
            DataModel.IsShowMoreOperate = false;
        }
        #endregion
        #endregion
        /// <summary>
        /// 提交成功
        /// </summary>
        /// <param name="result"></param>
        private void CommiteSuccess(Response<InventoryInfoModel> result)
        {
            // Printing starts first, then a success tip with the sheet number is shown. Finally
            // CloseMethod exits the inventory, which closes this dialog when the exit succeeds.
            Print(result);
            string msg = Lang.label_inventory_sheet_no_ + result.Data?.sheet_no;
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=success&title=" + Lang.label_submit_success + "&message=" + msg + "&text=" + Lang.bt_understand+ "&EnterKeyText=Esc"), null);
            CloseMethod();
        }

        private void RepeatCommite(BusTipMsgManager mr)
        {
            // Handles the retry from the failed-submit BusTipsDialog. Other message types are
            // ignored, as is a retry while the overlay is visible. It submits again and writes the
            // outcome back into mr on the UI thread so the tip dialog can show it.
            if (mr.Type == EventsType.InventoryRepeatCommite)
            {
                if (DataModel.ShowLoadingVis == Visibility.Visible)
                {
                    return;
                }
                var result = dataService.Inventory_Submit(K.Core.Common.GlobalClass.User.Token);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (result == null || result.Code != K.Model.Responses.CodeType.Success)
                    {
                        mr.Success = false;
                        mr.Message = result?.Message;
                    }
                    else
                    {
                        // On success, mr becomes a success tip with the sheet number and printing
                        // starts. Unlike CompleteMethod, this path doesn't call CloseMethod
                        // itself.
                        mr.Success = true;
                        mr.Data = result;
                        mr.Title = Lang.label_submit_success;
                        mr.IconType = "success";
                        mr.Message = Lang.label_inventory_sheet_no_ + result.Data?.sheet_no;
                        mr.OperatorDesc = Lang.bt_understand;
                        mr.ShowSuccessTips = true;
                        Print(result);
                    }
                });
            }
        }
        private void Print(Response<InventoryInfoModel> result)
        {
            // Runs the print through TaskExHelper.Run so the caller doesn't wait on it; nothing
            // prints while EnableSalePrint is off.
            TaskExHelper.Run(() =>
            {
                if (K.Core.Common.GlobalClass.EnableSalePrint)
                {
                    print?.PrintInventoryFun(result.Data);
                }
            });
        }




        private UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            // Returns the user's power record for operate_type, or null after a top warning when
            // the lookup fails. DeleOrderMethod treats null as not allowed.
            UserPowerModel userPowerM = null;
            var result = dataService.GetUserPower(K.Core.Common.GlobalClass.User.Token, operate_type);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                userPowerM = result?.Data;
            }
            else
            {
                SetTopTips(IconTypes.warn, result?.Message);
            }
            return userPowerM;
        }
        #region 左侧商品列表方法
        #region 输入
        private bool SetTextFocus()
        {
            bool result = false;
            // Focuses the view first, then the text box in normal mode or the on-screen keyboard
            // control in keyboard-search mode.
            CurrentView.Focus();
            if (!DataModel.ShowKeyQuery)
            {
                CurrentView.txtQuery.Focus();
            }
            else
            {
                CurrentView.keycontrol.FocusEx();
            }
            return result;
        }
        private void ClearText()
        {
            // Only keyboard-search mode is cleared here; RefreshCart empties the normal text box
            // when query edit mode is on.
            if (DataModel.ShowKeyQuery)
            {
                CurrentView.keycontrol.FocusAndClear();
            }
        }
        /// <summary>
        /// 选中小购物车事件
        /// </summary>
        private void SelectGoodsItemMethod()
        {
            var model = new K.Model.Requests.OrderRowModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            // Tells the server which row is current, using the goods' Row or else
            // CurrentGoodsIndex plus one. With no CurrentGoods and index 2, it sends "3"; success
            // reloads the cart.
            model.operate = DataModel.CurrentGoods?.Row.ToString() ?? (DataModel.CurrentGoodsIndex + 1).ToString();
            var result = dataService.Inventory_RowGoodsJumpPage(model);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                RefreshCart(null);
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
            }
        }
        /// <summary>
        /// 输入的方法
        /// </summary>
        /// <param name="obj">输入的字符串</param>
        private void InputMethod(string obj)
        {
            // Shared add path for scans, typed codes and preset tiles. It returns at once while
            // input is locked or loading, and on blank input.
            if (!ShowQueryItem || DataModel.ShowLoadingVis == Visibility.Visible) return;
            if (string.IsNullOrWhiteSpace(obj?.ToString()))
            {
                return;
            }
            // "#`" separates code and way: "6901234#`1" gives code "6901234" and way "1". Input
            // without a way part is dropped.
            var arr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr != null && arr.Length < 2) return;
            var model = new InputModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.scene = "1";
            model.code = arr[0].Trim(' ');
            model.way = arr[1];
            // The scale weight is appended after "{#}" unless the code already has one: weight
            // "0.512" turns "6901234" into "6901234{#}0.512". Preset tiles append the weight
            // before calling, and this check keeps it from doubling.
            if (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight) && !model.code.Contains("{#}"))
            {
                model.code += "{#}" + K.Core.Common.GlobalClass.Weight;
            }
            var result = dataService.Inventory_AddGoods(model);
            if (result.Code == K.Model.Responses.CodeType.Success)
            {
                // Marks the add so the following RefreshCart shows the new item's mask enlarged;
                // it is reset at the end of the method.
                IsScanInput = true;
                // operate "1" only reloads the cart, operate "0" branches on assist, and other
                // values do nothing.
                switch (result.Data.operate)
                {
                    case "0":
                        {
                            // For assist "0.7", a reading of zero or less is rejected with a
                            // weighing tip when the scale is stable or continuous weighing is on.
                            // Otherwise the input is parked in PageMethod_Weight and
                            // PageObject_Weight and the two-second wait starts, so Tick replays
                            // this same string once the reading is stable.
                            if (result.Data?.assist == "0.7")
                            {
                                if (K.Core.Common.GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight) && decimal.Parse(K.Core.Common.GlobalClass.Weight) <= 0)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"), null);
                                    return;
                                }
                                else if (K.Core.Common.GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight) && decimal.Parse(K.Core.Common.GlobalClass.Weight) <= 0)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_weighing_anomaly}&message={Lang.tip_add_items_to_the_scale}&text={Lang.bt_understand}"), null);
                                    return;
                                }
                                else
                                {
                                    K.Core.Common.GlobalClass.PageMethod_Weight = "SelectItem";
                                    K.Core.Common.GlobalClass.PageObject_Weight = obj;
                                    WeightInstabilityLoading("1");
                                    return;
                                }
                            }
                            else if (result.Data?.assist == "0.8")
                            {
                                // For assist "0.8", the returned key, with the weight appended
                                // when there is one, opens ModifyItemDialog through ItemOther.
                                string code = result.Data?.key;
                                if (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight))
                                {
                                    code += "{#}" + K.Core.Common.GlobalClass.Weight;
                                }
                                ItemOther(code);
                                return;
                            }
                            else if (result.Data?.assist == "0.9")
                            {
                                // For assist "0.9", the typed code opens the query dialog in
                                // normal mode, or runs the keyboard search while the keyboard
                                // panel is open.
                                if (!DataModel.ShowKeyQuery)
                                {
                                    if (!ShowQueryItem || DataModel.ShowLoadingVis == Visibility.Visible) return;
                                    string btnwidth = CurrentView.Btn_Goods.ActualWidth.ToString("F2");
                                    string btnmargin = CurrentView.btnGrid.ActualWidth.ToString("F2");
                                    dialogService.ShowDialog("QueryItemView", new DialogParameters($"key={model.code}&btnwidth={btnwidth}&btnmargin={btnmargin}"), null);
                                }
                                else
                                {
                                    ExecutePreGoodsKeyboardQuery();
                                }
                            }
                            else
                            {
                                // Any other assist value opens the product-entry dialog for the
                                // returned item.
                                var m = result?.Data?.item.Adapt<SaleItem>();
                                ShowGoodsProduct(m);
                            }
                        }
                        break;
                    case "1":
                        RefreshCart(null);
                        break;
                    default:
                        break;
                }

            }
            else if (result.Code == K.Model.Responses.CodeType.RedundantPromptBeforeSubmission)
            {
                // Confirmation prompt. On Yes, the code is sent with operate "1" through
                // Inventory_GoodsOperate, but only while the current page business is Inventory.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={result.Data?.Title}&message={result.Data?.Message}&text={result.Data?.Cancel_Text}#{result.Data?.Ok}"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        var operateModel = new OperateModel();
                        operateModel.token = K.Core.Common.GlobalClass.User.Token;
                        operateModel.operate = "1";
                        operateModel.code = model.code;
                        if (K.Core.Common.GlobalClass.CurPageBusiness == BusinessType.Inventory)
                        {
                            dataService.Inventory_GoodsOperate(operateModel);
                            RefreshCart(null);
                        }
                    }
                });
            }
            else if (result.Code == K.Model.Responses.CodeType.AuthorizationRequired)
            {
                if (result.Data != null)
                {
                    // After authorization, the whole original string is run again, so the code is
                    // parsed again and the weight appended if it is missing.
                    string auth_name = result?.Data?.auth_name;
                    string auth_type = result?.Data?.auth_type;
                    string auth_value = "";
                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name), drs =>
                    {
                        if (drs.Result == ButtonResult.Yes)
                        {
                            InputMethod(obj);
                        }
                    });
                }
            }
            else if (result.Code == K.Model.Responses.CodeType.InfoConfirmation)
            {
                // Uses Show with the server's title, message and button text; the cart is not
                // reloaded in this case.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null);
            }
            else
            {
                // Any other failure strips "{!}" markers from the message, shows it, and reloads
                // the cart.
                result.Message = result.Message.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&EnterKeyText=Esc&message={result.Message}&text={Lang.bt_understand}"), null);
                RefreshCart(null);
            }
            // Reached on most paths; the early returns above skip this reset and leave the flag
            // for the next RefreshCart.
            IsScanInput = false;
        }
        private void ItemOther(string code)
        {
            // Only a Yes result reloads the cart and clears the keyboard input.
            dialogService.ShowDialog("ModifyItemDialog", new DialogParameters("code=" + code), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    RefreshCart(null);
                    ClearText();
                }
            });
        }
        /// <summary>
        /// 显示凑数单
        /// </summary>
        /// <param name="obj"></param>
        private void ShowRoundUp(object obj)
        {
            // Accepts a bare code string or an InputModel. For a model, the code is set only when
            // it holds "{#}", taking the part before it, and its in_price is forwarded.
            string in_price = "";
            string code = "";
            if (obj is string)
            {
                code = obj.ToString();
            }
            else if (obj is InputModel model)
            {
                if (model.code.Contains("{#}"))
                {
                    code = model.code.Split(new string[] { "{#}" }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
                in_price = model.in_price;
            }
            // Without a code, no dialog opens.
            if (!string.IsNullOrEmpty(code))
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(RoundUpView).Name}&code={code}&price={in_price}"),
                    dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            var model = new InputModel();
                            model.token = K.Core.Common.GlobalClass.User.Token;
                            model.scene = "1";
                            if (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight))
                            {
                                // When both the weight and the box weight parse, the box weight is
                                // subtracted and the result is formatted to three decimals:
                                // "1.250" and "0.050" give code{#}1.200. Otherwise the raw weight
                                // is appended.
                                if (double.TryParse(K.Core.Common.GlobalClass.Weight, out var w) && !string.IsNullOrWhiteSpace(K.Core.Common.GlobalClass.BoxWeight) && double.TryParse(K.Core.Common.GlobalClass.BoxWeight, out var bw))
                                {
                                    model.code = code + "{#}" + (w - bw).ToString("F3");
                                }
                                else
                                {
                                    model.code = code + "{#}" + K.Core.Common.GlobalClass.Weight;
                                }
                            }
                            else
                            {
                                model.code = code;
                            }
                            model.way = "3";
                            // BoxWeight is cleared on Yes and on every other result, so the next
                            // item isn't reduced by an old box weight.
                            K.Core.Common.GlobalClass.BoxWeight = string.Empty;
                            // Only the InputModel path sends is_add_item_price along with the
                            // original price and salesman.
                            if (obj is InputModel m)
                            {
                                model.is_add_item_price = "1";
                                model.in_price = m.in_price;
                                model.in_saleman = m.in_saleman;
                            }
                            // Goes through OrderInput rather than Inventory_AddGoods. A failure
                            // without a message falls back to the add-to-cart label.
                            var result = dataService.OrderInput(model);
                            if (result.Code == K.Model.Responses.CodeType.Success)
                            {
                                RefreshCart(null);
                                ClearText();
                            }
                            else if (result.Code == K.Model.Responses.CodeType.InfoConfirmation)
                            {
                                dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null); 
                            }
                            else
                            {
                                var text = string.IsNullOrEmpty(result?.Message) ? Lang.label_add_to_cart : result?.Message; 
                                SetTopTips(IconTypes.warn, text);
                            }
                        }
                        else
                        {
                            K.Core.Common.GlobalClass.BoxWeight = string.Empty;
                        }
                    }
                );
            }
        }
        #endregion
        #region 编辑购物车
        /// <summary>
        /// 刷新购物车
        /// </summary>
        /// <param name="obj"></param>
        private void RefreshCart(object obj)
        {
            // Reloads the cart from the server and derives everything shown about it again; the
            // parameter is ignored. Because the list is cleared first, a failed fetch leaves it
            // empty.
            DataModel.SaleItemList?.Clear();
            var result = dataService.Inventory_GetGoodsList(K.Core.Common.GlobalClass.User.Token);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                K.Core.Common.GlobalClass.Config.Item_rows = result.Data.item_rows;
                CurrentView.Dispatcher.Invoke(() =>
                {
                    // Items are added on the view's dispatcher, since the view displays this list.
                    foreach (var m in result.Data.List)
                    {
                        var s = m.Adapt<SaleItem>();
                        // OrgPrice stays empty when it equals Price. PromoteAmt keeps only values
                        // that parse above zero: "0.00" or "abc" become "", while "1.50" stays.
                        s.OrgPrice = m.Org_price == m.Price ? "" : m.Org_price;
                        s.PromoteAmt = double.TryParse(m.Promote_amt, out var t) && t > 0 ? m.Promote_amt : "";
                        s.OperateFlag = m.Operate_flag;
                        s.SrcOperatorFlag = m.Operate_flag;
                        s.control_price = m.Control_price;
                        s.control_qty = m.Control_qty;
                        s.control_discount = m.Control_discount;
                        s.SalesNo = m.Sales_no;
                        s.sales_name = m.Sales_name;
                        DataModel.SaleItemList.Add(s);
                    }
                    DataModel.HotMenuList?.Clear();
                    DataModel.MoreQuickOperates?.Clear();
                    if (result.Data?.Hot_Menu_List?.Count > 0)
                    {
                        foreach (var item in result.Data.Hot_Menu_List)
                        {
                            var hotItem = new QuickMenuPreviewModel()
                            {
                                No = item.no,
                                Name = item.name,
                                HotKey = item.hotkey,
                                IsEnabled = item.is_enable == "1",
                                IsOpen = item.is_open == "1",
                            };
                            // Only the HotMenuMore entry's children fill MoreQuickOperates;
                            // children of other entries are ignored. Every top entry, HotMenuMore
                            // included, goes into HotMenuList.
                            if (item.children != null && item.children.Count > 0 && item.no == "HotMenuMore")
                            {
                                foreach (var child in item.children)
                                {
                                    var moreHotItem = new QuickMenuInfoModel()
                                    {
                                        No = child.no,
                                        Name = child.name,
                                        HotKey = child.hotkey,
                                        IsEnabled = child.is_enable == "1",
                                        IsOpen = child.is_open == "1",
                                    };
                                    DataModel.MoreQuickOperates.Add(moreHotItem);
                                }
                            }
                            DataModel.HotMenuList.Add(hotItem);
                        }
                    }
                });
                DataModel.PageSize_Goods = Convert.ToInt32(result.Data?.item_rows);
                // Page_current is zero-based: Page_current "0" and Page_count "3" give page 1 of
                // 3, with pagination shown, the up button disabled and the down button enabled.
                DataModel.CurrentPage_Goods = Convert.ToInt32(result.Data?.Page_current) + 1;
                DataModel.TotalPage_Goods = Convert.ToInt32(result.Data?.Page_count);
                DataModel.IsShowGoodsListPagination = DataModel.TotalPage_Goods > 1;
                DataModel.IsUpBtnEnabled = DataModel.CurrentPage_Goods > 1;
                DataModel.IsDownBtnEnabled = DataModel.CurrentPage_Goods < DataModel.TotalPage_Goods;
                if (DataModel.SaleItemList.Count > 0 && !string.IsNullOrEmpty(result.Data.Row_current))
                {
                    // Row_current picks the selected row, and the mask shows its name and price.
                    // After a scan the mask is enlarged to 48 and 72 until _goodsInfoTimer
                    // restores it.
                    DataModel.CurrentGoodsIndex = Convert.ToInt32(result.Data.Row_current);
                    DataModel.MaskTxt = DataModel.CurrentGoods?.Name;
                    DataModel.MaskPrice = DataModel.CurrentGoods?.Price;
                    if (IsScanInput)
                    {
                        DataModel.MaskUnitFontSize = 48;
                        DataModel.MaskPriceFontSize = 72;
                        _goodsInfoTimer?.Start();
                    }
                }
                else
                {
                    DataModel.CurrentGoods = null; //当前选中无商品情况，设置CurrentGoods为null
                    DataModel.MaskTxt = null;
                    DataModel.MaskPrice = null;
                    _goodsInfoTimer?.Stop();
                }
                DataModel.GoodsListBtnEnabled = DataModel.SaleItemList?.Count > 0;
                IsScanInput = false;
                DataModel.SubTitle = result.Data.sub_title;
                // A total quantity of "0" shows as blank and an empty amount as "0.00". The trade
                // date appears only when Branch_24hour is "1".
                DataModel.Number = result.Data.Total_qty == "0" ? "" : result.Data.Total_qty;
                DataModel.Total = string.IsNullOrEmpty(result.Data.Total_amount) ? "0.00" : result.Data.Total_amount;
                DataModel.CurrentDate = string.Format(Lang.label_shift_date_s, K.Core.Common.GlobalClass.Config?.Branch_24hour == "1" ? result.Data.Trade_date : "");
                DataModel.IsShowDefaultImg = !DataModel.GoodsListBtnEnabled;
            }
            // Checked even when the fetch failed. OrderState "2" locks input, any other non-empty
            // state unlocks it, and an empty state keeps the current lock.
            if (!string.IsNullOrEmpty(result?.Data?.OrderState))
            {
                State = result.Data.OrderState;
                if(State == "2")
                {
                    ShowQueryItem = false;
                }
                else
                {
                    ShowQueryItem = true;
                }
            }

            // The bottom button reads print while locked and finish-inventory otherwise, matching
            // the two branches of CompleteMethod.
            DataModel.PayBtnText = !ShowQueryItem ? Lang.bt_print : Lang.bt_finish_inventory;
            if (DataModel.IsQueryEditMode)
            {
                DataModel.IsQueryEditMode = false;
                CurrentView.txtQuery.Text = "";
            }

            DataModel.HasPreGoods = K.Core.Common.GlobalClass.HasPreItem;
            // Right-side goods info needs no preset goods and a primary screen at least 1920 wide;
            // otherwise the lower info shows when the cart has items. With neither preset goods
            // nor right-side info, the side panel width becomes 0.
            DataModel.ShowRightGoodsInfo = !K.Core.Common.GlobalClass.HasPreItem && SystemParameters.PrimaryScreenWidth >= 1920;
            DataModel.ShowDownGoodsInfo = DataModel.GoodsListBtnEnabled && !DataModel.ShowRightGoodsInfo;
            if (!K.Core.Common.GlobalClass.HasPreItem && !DataModel.ShowRightGoodsInfo)
            {
                DataModel.PrePanelWidth = 0;
            }
            if (!DataModel.HasPreGoods)
            {
                // Without preset goods, the background image follows the fresh-goods theme first,
                // then IsOpenShortKey.
                DataModel.CurrentBackImg = DataModel.IsFreshGoods ? Application.Current.Resources["FreshfoodBackIcon"]?.ToString() : IsOpenShortKey ? Application.Current.Resources["KeyboardBackIcon"]?.ToString() : Application.Current.Resources["TouchBackIcon"]?.ToString();
            }
            SetTextFocus();
        }
        #endregion
        /// <summary>
        /// 商品编辑弹框
        /// </summary>
        /// <param name="obj"></param>
        private void ShowGoodsProduct(object obj)
        {
            // Serializes the item for ProductEntryView inside CommonBaseDialog. The close callback
            // does nothing, so the cart isn't reloaded from here.
            string param2 = JsonConvert.SerializeObject(obj)?.ReplaceOrRestoreExceptionString(true);
            string curPage = "ProductEntryView";
            dialogService.ShowDialog("CommonBaseDialog", new DialogParameters("target=" + curPage + "&title=" + Lang.label_product_entry + "&param2=" + param2), dr => { });
        }
        /// <summary>
        /// 顶部提示
        /// </summary>
        /// <param name="iconType"></param>
        /// <param name="msg"></param>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Dispatches to the application's UI thread so background paths can call it, and shows
            // InfoDialog with Show.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }
        #region 字体方法
        /// <summary>
        /// 修改文本的高度
        /// </summary>
        private void ChangeCashFontSize()
        {
            // cart_font_size "0" uses row heights 124 and 120, any other value 145 and 140. Sizes
            // "1" and "2" then raise each font by a step (the 20 slot becomes 24 or 28), other
            // values keep the base sizes, and the pay total is smaller for English.
            DataModel.GoodsList_ItemHeight = K.Core.Common.GlobalClass.Config.cart_font_size == "0" ? 124 : 145;
            DataModel.DownGoodsInfoHeight = K.Core.Common.GlobalClass.Config.cart_font_size == "0" ? 120 : 140;
            if (K.Core.Common.GlobalClass.Config.cart_font_size == "1")
            {
                DataModel.GoodsList_FontSize20 = 24;
                DataModel.GoodsList_FontSize24 = 28;
                DataModel.GoodsList_FontSize28 = 32;
                DataModel.GoodsList_FontSize30 = 32;
                DataModel.GoodsList_FontSize32 = 36;
                DataModel.GoodsList_BigTotal_FontSize32 = 40;
                DataModel.GoodsList_BigTotal_FontSize48 = 56;
                DataModel.GoodsList_SmallTotal_FontSize28 = 32;
                DataModel.GoodsList_SmallTotal_FontSize32 = 36;
                DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 70 : 80;
                DataModel.HotMenuBtn_FontSize21 = 23;
                DataModel.HotMenuBtn_FontSize24 = 27;
                return;
            }
            if (K.Core.Common.GlobalClass.Config.cart_font_size == "2")
            {
                DataModel.GoodsList_FontSize20 = 28;
                DataModel.GoodsList_FontSize24 = 32;
                DataModel.GoodsList_FontSize28 = 36;
                DataModel.GoodsList_FontSize30 = 36;
                DataModel.GoodsList_FontSize32 = 40;
                DataModel.GoodsList_BigTotal_FontSize32 = 48;
                DataModel.GoodsList_BigTotal_FontSize48 = 64;
                DataModel.GoodsList_SmallTotal_FontSize28 = 36;
                DataModel.GoodsList_SmallTotal_FontSize32 = 40;
                DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 78 : 88;
                DataModel.HotMenuBtn_FontSize21 = 26;
                DataModel.HotMenuBtn_FontSize24 = 30;
                return;
            }
            DataModel.GoodsList_FontSize20 = 20;
            DataModel.GoodsList_FontSize24 = 24;
            DataModel.GoodsList_FontSize28 = 28;
            DataModel.GoodsList_FontSize30 = 30;
            DataModel.GoodsList_FontSize32 = 32;
            DataModel.GoodsList_BigTotal_FontSize32 = 32;
            DataModel.GoodsList_BigTotal_FontSize48 = 48;
            DataModel.GoodsList_SmallTotal_FontSize28 = 28;
            DataModel.GoodsList_SmallTotal_FontSize32 = 32;
            DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 62 : 72;
            DataModel.HotMenuBtn_FontSize21 = 20;
            DataModel.HotMenuBtn_FontSize24 = 24;
        }
        #endregion

        #region 称重稳定性方法
        private void WeightInstabilityLoading(string p)
        {
            // Only "0" (stop waiting) and "1" (start waiting) act; other or empty values are
            // ignored.
            if (!string.IsNullOrEmpty(p))
            {
                if (p == "0")
                {
                    ScaleLoading = false;
                    CloseLoadingTimer();
                }
                else if (p == "1")
                {
                    ScaleLoading = true;
                    CreatLoadingTimer();
                }
            }
        }
        private void CreatLoadingTimer()
        {
            // Built on the view's dispatcher because a DispatcherTimer runs on the thread that
            // creates it. It is created once and reused, and each Start restarts the two-second
            // wait.
            CurrentView.Dispatcher.Invoke(new Action(() =>
            {
                if (_loadingTimer == null)
                {
                    _loadingTimer = new System.Windows.Threading.DispatcherTimer();
                    _loadingTimer.Tick += new EventHandler(DispatcherTimer_Click);
                    _loadingTimer.Interval = new TimeSpan(0, 0, 0, 2);
                }
                _loadingTimer.Start();
            }));
        }
        private void CloseLoadingTimer()
        {
            _loadingTimer?.Stop();
        }
        /// <summary>
        /// 稳定时长过久
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Click(object sender, EventArgs e)
        {
            // Fires when no stable reading arrived within two seconds: clears the waiting state
            // and asks for goods on the scale. PageMethod_Weight and PageObject_Weight stay set,
            // but Tick won't replay them while the timer is stopped.
            ScaleLoading = false;
            CloseLoadingTimer();
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=" + Lang.label_weighing_anomaly + "&message=" + Lang.tip_add_items_to_the_scale + "&text=" + Lang.bt_understand), null);
        }
        #endregion

        #region 预设商品方法
        /// <summary>
        /// 初始化预设商品
        /// </summary>
        private void InitPreData()
        {
           // Builds the preset-goods panel only when preset items exist: panel width, tab list,
           // optional second-level tabs, then page 1 of the first tab's goods.
           if(!K.Core.Common.GlobalClass.HasPreItem)
            {
                return;
            }
            DataModel.ShowPreImg = (K.Core.Common.GlobalClass.Setting.is_show_item_image == "1");
            DataModel.ShowEndTabList = (K.Core.Common.GlobalClass.Config.is_preset_item_secondary == "1");
            CalculatePrePanelWidth();
            RefreshTabListData();
            // True when there are tabs and label_column parses above 3, or when the primary screen
            // is at most 1440 wide. label_column "4" with tabs gives true on any screen.
            DataModel.IsSmallResolution = DataModel.TabList?.Count > 0 && int.TryParse(K.Core.Common.GlobalClass.Config.label_column, out var i) && i > 3 || SystemParameters.PrimaryScreenWidth <= 1440;
            if (DataModel.ShowEndTabList)
            {
                RefreshEndTabListData(DataModel.CurrentTabItem?.TabNo);
            }
            DataModel.CurrentPage_PreGoods = 1;
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }

        #region 键盘查询
        /// <summary>
        /// 点击键盘查询按钮
        /// </summary>
        private void PreImgClickMethod()
        {
            // Toggles keyboard search; ignored while input is locked.
            if (!ShowQueryItem) return;
            if (!DataModel.ShowKeyQuery)
            {
                ShowPreGoodsKeybard();
            }
            else
            {
                ExitPreQueryMethod();
            }
        }

        /// <summary>
        /// tab点击事件
        /// </summary>
        /// <param name="item"></param>
        private void SelectTabItemMethod(TabDataModel item)
        {
            // Picking a tab leaves keyboard search and records the tab's index for later restore.
            // It then reloads second-level tabs and shows page 1; a null tab clears the goods and
            // hides paging.
            if (DataModel.ShowKeyQuery)
            {
                DataModel.ShowKeyQuery = false;
            }
            DataModel.IsTabAllCheck = false;
            DataModel.CurrentTabItem = item;
            if (item != null)
            {
                DataModel.CurrentTabIndex = DataModel.TabList.IndexOf(DataModel.CurrentTabItem);
                if (DataModel.ShowEndTabList)
                {
                    RefreshEndTabListData(DataModel.CurrentTabItem?.TabNo);
                }
                DataModel.CurrentPage_PreGoods = 1;
                RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
            }
            else
            {
                DataModel.PreGoodsList?.Clear();
                DataModel.ShowPage = false;
            }
            if (!CurrentView.txtQuery.IsFocused)
            {
                SetTextFocus();
            }
        }

        private void AllTabListSelectMethod(TabDataModel item)
        {
            // From the all-tabs list, scrolls the tab bar to the chosen tab first, then applies it
            // as a normal tab click.
            DataModel.IsTabAllCheck = false;
            DataModel.CurrentTabItem = item;
            if (DataModel.CurrentTabItem != null)
            {
                CurrentView.tabList?.ScrollIntoView(DataModel.CurrentTabItem);
            }
            SelectTabItemMethod(DataModel.CurrentTabItem);
        }
        /// <summary>
        /// 二级Tab点击
        /// </summary>
        /// <param name="item"></param>
        private void SelectEndTabItemMethod(TabDataModel item)
        {
            // Leaving keyboard search restores the first-level tab from CurrentTabIndex, because
            // ShowPreGoodsKeybard set CurrentTabItem to null.
            if (DataModel.ShowKeyQuery)
            {
                DataModel.ShowKeyQuery = false;
                DataModel.CurrentTabItem = DataModel.TabList[DataModel.CurrentTabIndex];
            }
            DataModel.CurrentEndTabItem = item;
            if (DataModel.EndTabList?.Count > 0)
            {
                DataModel.CurrentEndTabIndex = DataModel.EndTabList.IndexOf(DataModel.CurrentEndTabItem);
            }
            DataModel.CurrentPage_PreGoods = 1;
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
            if (!CurrentView.txtQuery.IsFocused)
            {
                SetTextFocus();
            }
        }
        /// <summary>
        /// 预设商品点击
        /// </summary>
        /// <param name="_item"></param>
        private void SelectPreGoodsItemMethod(Item _item)
        {
            // A tile click first clears query edit mode and the selection, then does nothing more
            // while input is locked.
            if (DataModel.IsQueryEditMode)
            {
                DataModel.IsQueryEditMode = false;
                CurrentView.txtQuery.Text = "";
            }
            DataModel.CurrentPreGoodsItem = null;
            if (!ShowQueryItem) return;
            // A tile with a blank name is the placeholder that RefreshCurrentTabGoodsData adds
            // when images are off; clicking it toggles keyboard search.
            if (_item != null && string.IsNullOrWhiteSpace(_item.Name))
            {
                if (!DataModel.ShowKeyQuery)
                {
                    ShowPreGoodsKeybard();
                }
                else
                {
                    ExitPreQueryMethod();
                }
            }
            else
            {
                var itemcode = _item?.Key;

                // When HasLevelgood is false, graded goods ask for a grade in LevelGoddsAddView,
                // and a Yes replaces the code with levelgood and sets the flag. When the flag is
                // already true, it is reset and the dialog is skipped. Only a No result read back
                // after ShowDialog stops the click.
                if (_item.Is_Grade_Pop == "1") //等级选择
                {
                    ButtonResult GradeResult;
                    if (!DataModel.HasLevelgood)
                    {
                        GradeResult = ButtonResult.None;
                        dialogService.ShowDialog("LevelGoddsAddView", new DialogParameters("code=" + itemcode), dr =>
                        {
                            GradeResult = dr.Result;
                            if (dr.Result == ButtonResult.Yes)
                            {
                                itemcode = dr.Parameters.GetValue<string>("levelgood");
                                DataModel.HasLevelgood = true;
                                logger.Info("选择等级商品：" + itemcode);
                            }
                        });
                        if (GradeResult == ButtonResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        DataModel.HasLevelgood = false;
                    }
                }
                logger.Info("当前预设商品称重量" + K.Core.Common.GlobalClass.Weight);
                // The weight is appended here, so InputMethod finds "{#}" and won't append it
                // again; the tile is sent with way 1.
                if (!string.IsNullOrEmpty(K.Core.Common.GlobalClass.Weight))
                {
                    itemcode += "{#}" + K.Core.Common.GlobalClass.Weight;
                }
                this.InputMethod($"{itemcode}#`{1}");
                SetTextFocus();
            }
        }
        #endregion
        #region Tab菜品分类 
        /// <summary>　
        /// 刷新当前Tab数据
        /// </summary>
        private void RefreshTabListData()
        {
            // Loads the first-level tabs and pages them for the all-tabs list. The work runs on
            // the dispatcher at Loaded priority and ends with the first tab selected.
            var result = dataService.GetTabsInfoList();
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    DataModel.TabList?.Clear();
                    foreach (var item in result?.Data?.Tabs)
                    {
                        DataModel.TabList.Add(new TabDataModel() { TabNo = item?.tab_no, TabName = item.tab_name });
                    }
                    // Page size is label_column times 4 minus 1, and the page count rounds up.
                    // label_column "4" gives 15 per page, and 40 tabs give (40 + 14) / 15 = 3
                    // pages.
                    DataModel.PageSize_AllTabList = Convert.ToInt32(K.Core.Common.GlobalClass.Config.label_column) * 4 - 1;
                    DataModel.CurrentPage_AllTabList = 1;
                    DataModel.TotalPage_AllTabList = (DataModel.TabList.Count + DataModel.PageSize_AllTabList - 1) / DataModel.PageSize_AllTabList;
                    DataModel.PaginationTabList = new ObservableCollection<TabDataModel>(DataModel.TabList?.Skip((DataModel.CurrentPage_AllTabList - 1) * DataModel.PageSize_AllTabList).Take(DataModel.PageSize_AllTabList));
                    AssignBackgroundColors(DataModel.PaginationTabList);
                    DataModel.CurrentTabIndex = 0;
                    DataModel.CurrentTabItem = DataModel.TabList?.FirstOrDefault();
                }, DispatcherPriority.Loaded);
            }
            // The all-tabs entry shows only when there are more tabs than TabItemCount, which
            // CalculatePrePanelWidth sets.
            DataModel.IsShowTabAll = DataModel.TabList?.Count > DataModel.TabItemCount;
        }
        /// <summary>
        /// 切换二级Tab数据
        /// </summary>
        /// <param name="tab_no"></param>
        private void RefreshEndTabListData(string tab_no)
        {
            // Skips when no tab is given or second-level tabs are turned off.
            if (string.IsNullOrWhiteSpace(tab_no) || !DataModel.ShowEndTabList)
                return;
            var result = dataService.GetEndTabsInfoList(tab_no);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    DataModel.AllEndTabList?.Clear();
                    foreach (var item in result?.Data?.Tabs)
                    {
                        DataModel.AllEndTabList.Add(new TabDataModel() { TabNo = item?.tab_no, TabName = item.tab_name });
                    }
                    // Two rows of EndListItemColumns make a page: 6 columns give 12 per page, and
                    // 13 second-level tabs give 2 pages.
                    DataModel.PageSize_End = DataModel.EndListItemColumns * 2;
                    DataModel.CurrentPage_End = 1;
                    DataModel.TotalPage_End = (DataModel.AllEndTabList.Count + DataModel.PageSize_End - 1) / DataModel.PageSize_End;
                    DataModel.EndTabList = new ObservableCollection<TabDataModel>(DataModel.AllEndTabList?.Skip((DataModel.CurrentPage_End - 1) * DataModel.PageSize_End).Take(DataModel.PageSize_End));
                    DataModel.CurrentEndTabIndex = 0;
                    DataModel.CurrentEndTabItem = DataModel.EndTabList?.FirstOrDefault();
                });
            }
        }
        #endregion

        #region 商品信息
        /// <summary>
        /// 根据Tab查询菜品数据
        /// </summary>
        private void RefreshCurrentTabGoodsData(string tab_no, string tab_end)
        {
            // Loads one page of goods for a tab and optional second-level tab. It requests
            // CurrentPage_PreGoods, then takes the page the server reports back.
            if (string.IsNullOrWhiteSpace(tab_no))
                return;
            var model = new QueryPreItemModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.tab = tab_no;
            model.tab_end = tab_end;
            model.page = DataModel.CurrentPage_PreGoods;
            model.is_ai = null;
            model.show_mode = null;
            DataModel.PreGoodsList.Clear();
            // With images off, an item with only ItemHeight set is kept first.
            // SelectPreGoodsItemMethod treats a blank-named tile as the keyboard toggle.
            if (!DataModel.ShowPreImg)
            {
                DataModel.PreGoodsList.Add(new Item() { ItemHeight = DataModel.PreGoodsItemHeight });
            }
            var result = dataService.GetTabItems(model);
            if (result != null && result.Code == K.Model.Responses.CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(() =>
                {
                    foreach (var item in result?.Data?.List)
                    {
                        var m = item.Adapt<Item>();
                        m.ItemHeight = DataModel.PreGoodsItemHeight;
                        m.Key = item.key;
                        if (!string.IsNullOrWhiteSpace(item?.local_image))
                        {
                            m.PreImage = item.local_image;
                        }
                        else
                        {
                            m.PreImage = item.remote_image;
                        }
                        DataModel.PreGoodsList.Add(m);
                    }
                    DataModel.TotalPage_PreGoods = Convert.ToInt32(result.Data.Page_Total);
                    DataModel.CurrentPage_PreGoods = Convert.ToInt32(result.Data.Page);
                    DataModel.ShowPage_Keyboard = false;
                    // Paging and button images follow the reported page: page 1 of 3 shows paging
                    // with the left button disabled.
                    DataModel.ShowPage = DataModel.TotalPage_PreGoods > 1;
                    DataModel.IsPreUpBtnEnabled = DataModel.CurrentPage_PreGoods > 1;
                    DataModel.IsPreDownBtnEnabled = DataModel.CurrentPage_PreGoods < DataModel.TotalPage_PreGoods;
                    DataModel.PreLeftBtnImg = DataModel.IsPreUpBtnEnabled ? Application.Current.Resources["LeftFullIcon"]?.ToString() : Application.Current.Resources["LeftIcon"]?.ToString();
                    DataModel.PreRightBtnImg = DataModel.IsPreDownBtnEnabled ? Application.Current.Resources["RightIcon"]?.ToString() : Application.Current.Resources["RightNullIcon"]?.ToString();
                    DataModel.CurrentPreGoodsItem = null;
                    DataModel.KeyQueryErrorMsg = null;
                });
            }
            else
            {
                // A failed load keeps the cleared list, and the error text shows only in keyboard
                // mode.
                if (DataModel.ShowKeyQuery)
                {
                    DataModel.KeyQueryErrorMsg = result?.Message;
                }
                DataModel.ShowPage = false;
                DataModel.ShowPage_Keyboard = false;
            }
            // Tile sizes are measured again after each load.
            CalculatePreGoodsItemHeight();
        }
        
        /// <summary>
        /// 模糊查询商品数据
        /// </summary>
        public void RefreshCurrentTabGoodsData_Query(bool _ishotList = false, bool _isai = false, string _key = "", bool _queryStr = true)
        {
            //处理刚打开键盘搜索的时候
            if (DataModel.ShowKeyQuery && !string.IsNullOrEmpty(DataModel.KeyQueryStr) && DataModel.KeyQueryStr.Length == 1)
            {
                // A single typed character only clears the list and paging, with no request sent;
                // searching starts from the second character.
                DataModel.PreGoodsList?.Clear();
                if (!DataModel.ShowPreImg)
                {
                    DataModel.PreGoodsList?.Add(new Item() { ItemHeight = DataModel.PreGoodsItemHeight });
                }
                DataModel.ShowPage = false;
                DataModel.ShowPage_Keyboard = false;
                DataModel.KeyQueryErrorMsg = "";
                return;
            }
            var model = new QueryPreItemModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.is_ai = null;
            // Mode "1" asks for the hot list in keyboard mode; otherwise CurrentMode is used. An
            // AI key overrides this with mode "0", and _queryStr false blanks the key.
            model.mode = DataModel.ShowKeyQuery && _ishotList ? "1" : DataModel.CurrentMode;
            model.key = DataModel.ShowKeyQuery ? DataModel.KeyQueryStr : "";
            if (!_queryStr)
            {
                model.key = "";
            }
            if (_isai && !string.IsNullOrEmpty(_key))
            {
                model.key = _key;
                model.mode = "0";
            }
            // Keyboard mode pages with its own counter, separate from the tab goods page.
            model.page = DataModel.ShowKeyQuery ? DataModel.CurrentPage_PreGoods_Keyboard : DataModel.CurrentPage_PreGoods;
            model.show_mode = DataModel.ShowKeyQuery ? "1" : "0";
            DataModel.PreGoodsList?.Clear();
            // The request runs through TaskExHelper.Run and its results are applied on the view's
            // dispatcher; the list was cleared beforehand.
            TaskExHelper.Run(() =>
            {
                Response<QueryPresetItemResultModel> result = null;
                if (_ishotList)
                {
                    result = dataService.GetHotList(model);
                }
                else
                {
                    result = dataService.GetPresetList(model);
                }
                CurrentView.Dispatcher.Invoke(() =>
                {
                    if (result != null && result.Code == K.Model.Responses.CodeType.Success)
                    {
                        if (!DataModel.ShowPreImg)
                        {
                            DataModel.PreGoodsList?.Add(new Item() { ItemHeight = DataModel.PreGoodsItemHeight });
                        }
                        if (result?.Data?.List != null)
                        {
                            foreach (var item in result?.Data?.List)
                            {
                                var m = item.Adapt<Item>();
                                m.ItemHeight = DataModel.PreGoodsItemHeight;
                                m.Key = item.key;
                                m.Is_Grade_Pop = item.is_grade_pop;
                                m.IsAI = false;
                                m.Result_AiNoNew = item.ai_code_new;
                                if (!string.IsNullOrWhiteSpace(item?.local_image))
                                {
                                    m.PreImage = item.local_image;
                                }
                                else
                                {
                                    m.PreImage = item.remote_image;
                                }
                                DataModel.PreGoodsList.Add(m);
                            }
                        }
                        // Keyboard paging follows board_page and Page_Total, and tab paging is
                        // hidden in this mode.
                        DataModel.CurrentPage_PreGoods_Keyboard = Convert.ToInt32(result.Data.board_page);
                        DataModel.TotalPage_PreGoods_Keyboard = Convert.ToInt32(result.Data.Page_Total);
                        DataModel.PreKeyboardLeftBtnImg = DataModel.CurrentPage_PreGoods_Keyboard > 1 ? Application.Current.Resources["LeftFullIcon"]?.ToString() : Application.Current.Resources["LeftIcon"]?.ToString();
                        DataModel.PreKeyboardRightBtnImg = DataModel.CurrentPage_PreGoods_Keyboard < DataModel.TotalPage_PreGoods_Keyboard ? Application.Current.Resources["RightIcon"]?.ToString() : Application.Current.Resources["RightNullIcon"]?.ToString();
                        DataModel.ShowPage = false;
                        DataModel.ShowPage_Keyboard = DataModel.TotalPage_PreGoods_Keyboard > 1;
                        DataModel.CurrentPreGoodsItem = null;
                        DataModel.KeyQueryErrorMsg = null;
                    }
                    else
                    {
                        if (DataModel.ShowKeyQuery)
                        {
                            DataModel.KeyQueryErrorMsg = result?.Message;
                        }
                        DataModel.ShowPage = false;
                        DataModel.ShowPage_Keyboard = false;
                    }
                    CalculatePreGoodsItemHeight();
                });
            });
        }

        public void ExecutePreGoodsKeyboardQuery()
        {
            // A blank search string loads the hot list; otherwise a preset-goods search runs for
            // KeyQueryStr.
            if (!string.IsNullOrWhiteSpace(DataModel.KeyQueryStr))
            {
                RefreshCurrentTabGoodsData_Query(false, false, "", true);
            }
            else
            {
                RefreshCurrentTabGoodsData_Query(true, false, "", true);
            }
        }
        /// <summary>
        /// 二级Tab翻页
        /// </summary>
        /// <param name="obj"></param>
        private void EndTabPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Info is the 1-based page, so page 2 with 12 per page skips 12 tabs. The first tab on
            // that page becomes current, but its goods aren't reloaded here.
            DataModel.EndTabList = new ObservableCollection<TabDataModel>(DataModel.AllEndTabList?.Skip((obj.Info - 1) * DataModel.PageSize_End).Take(DataModel.PageSize_End));
            DataModel.CurrentEndTabItem = DataModel.EndTabList?.FirstOrDefault();
        }

        /// <summary>
        /// 商品翻页
        /// </summary>
        /// <param name="_operate"></param>
        private void PreGoodsListPageUpdatedMethod(string _operate)
        {
            // "P" and "N" step the page by one, and any other value reloads the current page.
            // RefreshCurrentTabGoodsData then takes the page the server reports.
            if (_operate == "P")
            {
                DataModel.CurrentPage_PreGoods -= 1;
            }
            else if (_operate == "N")
            {
                DataModel.CurrentPage_PreGoods += 1;
            }
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }
        #region TabAll翻页
        private void AllListPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // The current tab stays highlighted only if it is on the new page; otherwise
            // PaginationCurrentItem becomes null.
            DataModel.PaginationTabList = new ObservableCollection<TabDataModel>(DataModel.TabList?.Skip((obj.Info - 1) * DataModel.PageSize_AllTabList).Take(DataModel.PageSize_AllTabList));
            AssignBackgroundColors(DataModel.PaginationTabList);
            DataModel.PaginationCurrentItem = DataModel.PaginationTabList.FirstOrDefault(p => p.TabNo == DataModel?.CurrentTabItem?.TabNo);
        }
        #endregion
        /// <summary>
        /// 键盘预设商品翻页
        /// </summary>
        /// <param name="_operate"></param>
        private void Keyboard_PreGoodsListPageUpdatedMethod(string _operate)
        {
            // Steps the keyboard page the same way as tab paging, then runs the keyboard query
            // again.
            if (_operate == "P")
            {
                DataModel.CurrentPage_PreGoods_Keyboard -= 1;
            }
            else if (_operate == "N")
            {
                DataModel.CurrentPage_PreGoods_Keyboard += 1;
            }
            ExecutePreGoodsKeyboardQuery();
        }
        /// <summary>
        /// 退出搜索模式
        /// </summary>
        public void ExitPreQueryMethod()
        {
            // Leaves keyboard search. It restores the margin, the cart font sizes that
            // ShowPreGoodsKeybard reduced for sizes "1" and "2", and the tab selection saved by
            // index, then reloads that tab's goods.
            if (!DataModel.ShowKeyQuery) return;
            DataModel.TotalMargin = new Thickness() { };
            DataModel.ShowKeyQuery = false;
            DataModel.KeyQueryStr = string.Empty;
            DataModel.KeyQueryErrorMsg = string.Empty;
            if (K.Core.Common.GlobalClass.Config.cart_font_size == "1")
            {
                DataModel.GoodsList_SmallTotal_FontSize28 = 32;
                DataModel.GoodsList_SmallTotal_FontSize32 = 36;
                DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 70 : 80;
            }
            else if (K.Core.Common.GlobalClass.Config.cart_font_size == "2")
            {
                DataModel.GoodsList_SmallTotal_FontSize28 = 36;
                DataModel.GoodsList_SmallTotal_FontSize32 = 40;
                DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 78 : 88;
            }
            SetTextFocus();
            // Indexing TabList relies on CurrentTabIndex having been set by RefreshTabListData or
            // SelectTabItemMethod.
            DataModel.CurrentTabItem = DataModel.TabList[DataModel.CurrentTabIndex];
            if (DataModel.ShowEndTabList)
            {
                if (DataModel.EndTabList?.Count > 0)
                {
                    DataModel.CurrentEndTabItem = DataModel.EndTabList[DataModel.CurrentEndTabIndex];
                }
            }
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }
        /// <summary>
        /// 显示预设商品键盘
        /// </summary>
        private void ShowPreGoodsKeybard()
        {
            // Entering keyboard search clears the tab selection, resets the query and keyboard
            // page, and shrinks the cart total fonts to the base sizes. With the query empty, it
            // then loads the hot list; with 3 columns, a right margin of 260 is applied.
            if (!DataModel.ShowKeyQuery)
            {
                if (K.Core.Common.GlobalClass.Config.label_column == "3")
                {
                    DataModel.TotalMargin = new Thickness(0, 0, 260, 0);
                }
                DataModel.ShowKeyQuery = true;
                DataModel.CurrentTabItem = null;
                if (DataModel.ShowEndTabList)
                {
                    DataModel.CurrentEndTabItem = null;
                }
                DataModel.KeyQueryStr = string.Empty;
                DataModel.KeyQueryErrorMsg = string.Empty;
                DataModel.CurrentPage_PreGoods_Keyboard = 1;
                if (K.Core.Common.GlobalClass.Config.cart_font_size != "0")
                {
                    DataModel.GoodsList_SmallTotal_FontSize28 = 28;
                    DataModel.GoodsList_SmallTotal_FontSize32 = 32;
                    DataModel.PayTotalSize = K.Core.Common.GlobalClass.Lang == Langs.en ? 62 : 72;
                }
                ExecutePreGoodsKeyboardQuery();
            }
            SetTextFocus();
        }
        #endregion
        /// <summary>
        /// 称重数据稳定时操作
        /// </summary>
        private void WeightStabilization_SelectItem()
        {
            // Replays the input parked before the scale stabilized. The SelectItemBox path adds
            // box goods with the current weight. A successful reply with assist "0.6" and operate
            // "0" stores the box weight and opens the round-up dialog; otherwise the cart reloads
            // and a success sound plays.
            Item _item = K.Core.Common.GlobalClass.PageObject_Weight as Item;
            if (K.Core.Common.GlobalClass.PageMethod_Weight == "SelectItemBox")
            {
                var response = dataService.AddBoxGoods(_item.Key, K.Core.Common.GlobalClass.Weight, _item.Result_BoxNo);
                if (response.Code != K.Model.Responses.CodeType.Success)
                {
                    dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_tips + "&msg= " + response.Message + "&saveerror=1"), null);
                    return;
                }
                if (response.Code == K.Model.Responses.CodeType.Success)
                {
                    if (response.Data?.assist == "0.6")
                    {
                        if (response.Data?.operate == "0")
                        {
                            K.Core.Common.GlobalClass.BoxWeight = response.Data?.box_weight;
                            ShowRoundUp(_item?.Key);
                            return;
                        }
                    }

                }
                RefreshCart(null);
                speech.SpeechSuccess();
            }
            else if (K.Core.Common.GlobalClass.PageObject_Weight is string _input)
            {
                // A parked string came from InputMethod and is run again as typed; any other
                // object is treated as a preset tile.
                InputMethod(_input);
            }
            else
            {
                SelectPreGoodsItemMethod(_item);
            }
        }

        /// <summary>
        /// 计算左侧商品具体高度
        /// </summary>
        public void CalculatePreGoodsItemHeight()
        {
            // Rows per page are 2 with images (1 in keyboard mode) and 4 without (2 in keyboard
            // mode); columns come from label_column.
            if (DataModel.ShowPreImg)
            {
                DataModel.PreGoodsRow = DataModel.ShowKeyQuery ? 1 : 2;
            }
            else
            {
                DataModel.PreGoodsRow = DataModel.ShowKeyQuery ? 2 : 4;
            }
            DataModel.PreGoodsColumns = Convert.ToInt32(K.Core.Common.GlobalClass.Config.label_column);
            // Measured at ContextIdle so layout has finished. The first ListBoxItem's size minus
            // 12 becomes the tile size, and the tab pager's first item sets the tab size.
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                var s = ControlsSearchHelper.GetChildObject<ListBoxItem>(CurrentView.preGoodsList);
                if (s != null)
                {
                    DataModel.PreGoodsItemWidth = s.ActualWidth - 12;
                    DataModel.PreGoodsItemHeight = s.ActualHeight - 12;
                }
                var tablist = ControlsSearchHelper.GetChildObject<ListBoxItem>(CurrentView.tablistPagination);
                if (tablist != null)
                {
                    DataModel.TabListitemWidth = tablist.ActualWidth;
                    DataModel.TabListitemHeight = tablist.ActualHeight;
                }
            }), DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// 修改左侧商品具体宽度
        /// </summary>
        private void CalculatePrePanelWidth()
        {
            // label_column values 3 to 6 set the tabs per bar and the second-level columns; other
            // values keep the previous counts. Width is 144 per tab, so "4" gives 5 tabs and 720.
            switch (K.Core.Common.GlobalClass.Config.label_column)
            {
                case "3":
                    DataModel.TabItemCount = 4;
                    DataModel.EndListItemColumns = 4;
                    break;
                case "4":
                    DataModel.TabItemCount = 5;
                    DataModel.EndListItemColumns = 6;
                    break;
                case "5":
                    DataModel.TabItemCount = 7;
                    DataModel.EndListItemColumns = 7;
                    break;
                case "6":
                    DataModel.TabItemCount = 8;
                    DataModel.EndListItemColumns = 9;
                    break;
            }
            DataModel.PrePanelWidth = 144 * DataModel.TabItemCount;
        }
        #region 更改卡片颜色
        void AssignBackgroundColors(ObservableCollection<TabDataModel> list)
        {
            // Stripes rows of label_column tabs alternately with two resource brushes. With 4
            // columns, indexes 0–3 and 8–11 get the first brush and 4–7 the second.
            int columnCount = Convert.ToInt32(K.Core.Common.GlobalClass.Config.label_column);
            for (var i = 0; i < list?.Count; i++)
            {
                Brush color = (i / columnCount % 2 == 0) ? (Brush)Application.Current.Resources["FFFFFF10_EEEFF1_Brush"] : (Brush)Application.Current.Resources["FFFFFFF20_E3E4E8_Brush"];
                list[i].TabBackground = color; // 给当前元素设置背景颜色
            }
        }

        #endregion
        #endregion
        #endregion
        #endregion
    }
}
