/*
 * Drives a cashier screen's panel of preset items: it loads first-level category tabs (and, when
 * configured, second-level tabs) from IDataService, pages them, and fetches the items for the
 * checked tab, a keyboard search, a hot list or an AI recognition result. Tapping an item or
 * scanning a code sends an order-input request, and the response's Assist and Operate codes pick a
 * follow-up: weighing, box packing, round-up, product entry, payment or a plain cart refresh,
 * announced through event-aggregator events. Most state lives in ClsAndItemModel, ItemClsModel,
 * SinglePageItemClsList and static GlobalClass fields. Load must run first, since it stores the
 * View that later measuring, scrolling and photo code reads. A weighing round trip spans two
 * calls: SelectItem or ScaneQuery stores a method name and object in GlobalClass, and a
 * close-loading event handler in the constructor replays the request with the stable weight.
 */
namespace K.CashierModule.ViewModels
{
    using J.Core.Commands;
    using J.Core.Events;
    using J.Core.Ioc;
    using J.Wpf.Services.Dialogs;
    using K.CashierModule.Helpers;
    using K.CashierModule.Models;
    using K.CashierModule.Views;
    using K.CashierModule.Views.Dialogs;
    using K.Controls.Controls.Helper;
    using K.Controls.Tools;
    using K.Core.Common;
    using K.Core.Definition;
    using K.Core.Events;
    using K.Core.Tools;
    using K.Core.ViewModels;
    using K.Model.Data;
    using K.Model.Requests;
    using K.Model.Responses;
    using K.Service;
    using K.Service.Dtos.Ai;
    using Mapster;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Commands are bound from the view, and event subscriptions are made in the constructor. Page
    /// numbers, visibilities and font sizes are written to ClsAndItemModel, and the view reads them
    /// from there.
    /// </summary>
    public class ItemClsAndItemViewModel : BaseViewModel
    {
        /// <summary>
        /// When false, Load returns at once, so the Loaded command and the user-change reload in
        /// the constructor both do nothing.
        /// </summary>
        public bool IsLoadData { get; set; } = true;

        /// <summary>
        /// Read only by UpdateAiWithPic, where the picture card width is derived from it, so it
        /// must be set before an AI result is shown in picture mode.
        /// </summary>
        public double ActualWidth;

        #region Commands
        public DelegateCommand UnloadCmd { set; get; }
        public DelegateCommand ReturnCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand<object> StartQueryCommand { get; set; }
        public DelegateCommand<bool?> ScaneQueryCommand { get; set; }
        public DelegateCommand AllClsCommand { get; set; }
        public DelegateCommand ItemUpCommand { get; set; }
        public DelegateCommand ItemDownCommand { get; set; }
        public DelegateCommand<object> SelectItemClsCommand { get; set; }
        public DelegateCommand<object> SelectEndTabItemCommand { get; set; }
        public DelegateCommand<object> LoadCommand { get; set; }
        public DelegateCommand<object> SelectItemCommand { get; set; }
        public DelegateCommand<object> ClickSingleClsCommand { get; set; }
        public DelegateCommand ClickKeybordCommand { get; set; }
        public DelegateCommand ClearTextBoxCmd { get; set; }

        public DelegateCommand<object> DeleteItemCommand { get; set; }

        public DelegateCommand ReTakePicCommand { get; set; }

        public DelegateCommand ExistEditCommand { get; set; }

        public DelegateCommand ApplyPicCommand { get; set; }
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd { get; set; }
        public DelegateCommand EndAllCheckCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<int>> EndPageUpdatedCmd { get; set; }
        #endregion
        public ItemClsModel ItemClsModel { get; set; }
        public ItemClsAndItemModel ClsAndItemModel { get; set; }
        #region Variables
        /// <summary>
        /// Divisor for category card height in the category layout: (ControlHeight - 12) / 8 - 8.
        /// </summary>
        private int ClsPageRow = 8;
        /// <summary>
        /// Divisor for item card height in the item list: ControlHeight / 4 - 8.
        /// </summary>
        private int ItemPageRow = 4; //4行
        protected IDataService dataService;
        protected IDialogService dialogService;
        /// <summary>
        /// Full list of first-level tabs, rebuilt by GetAllClsPageData, where each Row equals its
        /// index. At most one entry is expected to be IsCheck. ListItemCls (the category strip) and
        /// ClsPageList (the all-categories grid page) are both slices of this list.
        /// </summary>
        public List<ItemCls> SinglePageItemClsList = new List<ItemCls>();
        /// <summary>
        /// Item keys currently in the cart, taken from the last cart refresh. RefreshPreItem and
        /// RefreshTabListItem use it to mark newly loaded items as checked.
        /// </summary>
        private List<string> CartItemCodeList = new List<string>();
        /// <summary>
        /// AI edit mode, entered by ShowEditAiStudy. While true, SelectItem ignores taps and
        /// AiResult ignores recognition results until ExistEdit or ApplyPic clears it.
        /// </summary>
        public bool IsEdit { get; set; }

        private IWeighService weighService;
        private IAiService _aiService;
        private Speech speech;
        /// <summary>
        /// True only while SelectItem or the box weighing handler publishes RefreshCartEvent.
        /// CartRefreshPreItem copies the name and price of the current cart row onto the tapped
        /// item only when it runs inside that publish.
        /// </summary>
        private bool IsClickPreItem = false;
        /// <summary>
        /// Set by Load from the command parameter and null before that. EndAllCheckMethod,
        /// GetAllCls, SelectEndTabItem, SetPic and ApplyPic dereference it.
        /// </summary>
        private ItemClsAndItemView View;
        private bool _isAiAmountShow;
        #endregion
        #region Delegates
        /// <summary>
        /// Sends string commands to the view: "focuse", "focuseclear", "datatemplate",
        /// "initkeyboard", "query" and "updateui". Query calls it without a null check, so the view
        /// must assign it before search mode is entered.
        /// </summary>
        public Action<string> EventOperator;
        /// <summary>
        /// Invoked after HidKeyborder and after a page change made outside search mode.
        /// </summary>
        public Action OnPreAction;
        #endregion

        /// <summary>
        /// Receives the name and animation price of the cart's current row after a successful scan,
        /// but only when cash animation is on.
        /// </summary>
        public Action<string[]> OnAddItem;
        public Action<string> SavePicAction;

        /// <summary>
        /// Refreshed from the AI service each time UpdateAiItem runs. It raises a change
        /// notification so the view can switch the amount display.
        /// </summary>
        public bool IsAiAmountShow
        {
            get { return _isAiAmountShow; }
            set
            {
                _isAiAmountShow = value;
                OnPropertyChanged("IsAiAmountShow");
            }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public ItemClsAndItemViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // Services come from the container once here and are kept for the life of the view
            // model. speech may be resolved again later if it is null.
            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            this.weighService = containerExtension.Resolve<IWeighService>();
            this._aiService = containerExtension.Resolve<IAiService>();
            this.ItemClsModel = new ItemClsModel();
            this.ClsAndItemModel = new ItemClsAndItemModel();
            this.speech = containerExtension.Resolve<Speech>();
            UnloadCmd = new DelegateCommand(UnloadMethod);
            ReturnCommand = new DelegateCommand(Pre);
            QueryCommand = new DelegateCommand(Query);
            StartQueryCommand = new DelegateCommand<object>(StartQuery);
            ScaneQueryCommand = new DelegateCommand<bool?>(ScaneQuery);
            AllClsCommand = new DelegateCommand(GetAllCls);
            ItemUpCommand = new DelegateCommand(ItemUp);
            ItemDownCommand = new DelegateCommand(ItemDown);
            SelectItemCommand = new DelegateCommand<object>(SelectItem);
            ClickSingleClsCommand = new DelegateCommand<object>(ClickSingleCls);
            ClickKeybordCommand = new DelegateCommand(ClickKeybord);
            LoadCommand = new DelegateCommand<object>(Load);
            SelectItemClsCommand = new DelegateCommand<object>(SelectItemCls);
            SelectEndTabItemCommand = new DelegateCommand<object>(SelectEndTabItem);
            ClearTextBoxCmd = new DelegateCommand(ClearTextBoxMethod);
            DeleteItemCommand = new DelegateCommand<object>(DeleteItem);
            ExistEditCommand = new DelegateCommand(() => ExistEdit());
            ReTakePicCommand = new DelegateCommand(ReTakePic);
            ApplyPicCommand = new DelegateCommand(ApplyPic);
            PageUpdatedCmd = new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
            EndAllCheckCmd = new DelegateCommand(EndAllCheckMethod);
            EndPageUpdatedCmd = new DelegateCommand<FunctionEventArgs<int>>(EndPageUpdatedMethod);

            #region 订阅事件

            // Only CashierListRefresh is handled: the cart response in Data marks the preset items
            // already in the cart. The inventory page is skipped.
            var token = eventAggregator.GetEvent<CommonActionEvent>().Subscribe(o =>
            {
                if (o is MessageManager mgmr)
                {
                    switch (mgmr.Type)
                    {
                        case EventsType.CashierListRefresh:
                            {
                                if (GlobalClass.CurPageBusiness != BusinessType.Inventory)
                                {
                                    CartRefreshPreItem(mgmr.Data);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CommonActionEvent>(), token);

            //订阅扫描后加载结束的广播
            token = eventAggregator.GetEvent<ScanCloseLoadingEvent>().Subscribe(() =>
            {
                // Replays a scan after the weighing overlay closes. The scanned code saved in
                // PageObject_Weight goes back into QueryStr, and ScaneQuery runs with
                // isManualInput false, which sends is_analyze "0".
                ClsAndItemModel.QueryStr = GlobalClass.PageObject_Weight.ToString();
                ScaneQuery(false);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ScanCloseLoadingEvent>(), token);

            //订阅选用close后加载结束的广播
            token = eventAggregator.GetEvent<SelectitemCloseLoadingEvent>().Subscribe((p) =>
            {
                // p carries the item that started the weighing and the stable weight. That weight
                // is stored on the item as CurWeight so the next request uses it instead of
                // GlobalClass.Weight.
                Item item = (p?.Item as Item);
                item.CurWeight = p?.Weight;
                // "SelectItemBox" is set by SelectItem when a box was chosen before the scale was
                // stable. Goods are now added to the box with the captured weight and the box
                // number that was stashed on the item.
                if (GlobalClass.PageMethod_Weight == "SelectItemBox")
                {
                    //箱子后处理
                    Response<PackBoxModel> reponse = dataService.AddBoxGoods(item.Key, p?.Weight, item.Result_BoxNo);
                    //判断托称超、网络异常
                    if (reponse.Code != CodeType.Success)
                    {
                        // A failed box add only shows the message and stops, so the cart is not
                        // refreshed and no feedback is sent.
                        dialogService.ShowDialog("PosSaveView", new DialogParameters("text=提示&msg= " + reponse.Message + "&saveerror=1"), null);
                        return;
                    }
                    //判断装箱成功之后处理
                    if (reponse.Code == CodeType.Success)
                    {
                        // A round-up reply stores the box weight, opens the round-up flow for the
                        // item key and stops before the cart refresh.
                        if (reponse.Data?.assist == "0.6")
                        {
                            if (reponse.Data?.operate == "0")
                            {
                                GlobalClass.BoxWeight = reponse.Data?.box_weight;
                                eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(item?.Key);
                                return;
                            }
                        }
                    }

                    // The flag brackets the publish so CartRefreshPreItem updates the tapped
                    // item's displayed name and price only during this refresh.
                    IsClickPreItem = true;
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
                    IsClickPreItem = false;
                    // The AI codes were stashed on the item by SelectItem before weighing, because
                    // the original order-input response is no longer available here.
                    _aiService.SetFeedBack(new SetFeedBackDto
                    {
                        AICode = item.Result_AiNo,
                        AICodeNew = item.Result_AiNoNew
                    });
                    speech.SpeechSuccess();
                    return;
                }
                //非箱子处理
                SelectItem(item);

            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<SelectitemCloseLoadingEvent>(), token);

            token = eventAggregator.GetEvent<HideKeybordEvent>().Subscribe(() =>
            {
                // Only acts when the keyboard is showing. ReturnCommand runs Pre, which clears the
                // query, hides the keyboard and reloads the checked category.
                if (ClsAndItemModel.KeybordVisible == Visibility.Visible) // 清除键盘上的 文本
                {
                    ReturnCommand.Execute();
                }
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<HideKeybordEvent>(), token);

            // AI结果更新.
            token = eventAggregator.GetEvent<AiResultEvent>().Subscribe((s) =>
            {
                // 添加商品后更新商品列表信息
                AiResult(s);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AiResultEvent>(), token);

            token = eventAggregator.GetEvent<AiWeightStableEvent>().Subscribe(AiWeightStableHandle);

            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AiWeightStableEvent>(), token);

            // An AI edit event leaves edit mode the same way ExistEditCommand does.
            token = eventAggregator.GetEvent<AiEditEvent>().Subscribe(() =>
            {
                ExistEdit();
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AiEditEvent>(), token);

            // A user change reloads the whole panel through Load with the View stored earlier.
            // CartRefreshPreItem also publishes this event when the cart asks for a preset
            // refresh.
            eventAggregator.GetEvent<CommonEvent>().Subscribe((o) =>
            {
                //刷新预设商品
                if (o == EventsType.RefreshPreItemForUserChange.ToString())
                {
                    Load(View);
                }
            });

            // 切换界面清除输入文本
            token = eventAggregator.GetEvent<ItemClsAndItemClearEvent>().Subscribe(() =>
            {
                ClearText();
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ItemClsAndItemClearEvent>(), token);

            #endregion
        }
        #endregion

        /// <summary>
        /// Shows one page of second-level tabs. For example, page 3 with PageSize_End 19 skips 38
        /// tabs and takes the next 19.
        /// </summary>
        private void EndPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            ItemClsModel.EndTabList_Pagination = new ObservableCollection<ItemCls>(ItemClsModel.EndTabList?.Skip((obj.Info - 1) * ClsAndItemModel.PageSize_End).Take(ClsAndItemModel.PageSize_End).ToList());
        }

        /// <summary>
        /// Shows one page of the all-categories grid from SinglePageItemClsList. For example, page
        /// 2 with PageSize 19 shows tabs 19 to 37.
        /// </summary>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            ClsAndItemModel.ClsPageList = new ObservableCollection<ItemCls>(SinglePageItemClsList?.Skip((obj.Info - 1) * ClsAndItemModel.PageSize).Take(ClsAndItemModel.PageSize).ToList());
        }

        private void EndAllCheckMethod()
        {
            // Measurement runs at ContextIdle so the expanded second-level list has completed
            // layout. The 12 subtracted from each dimension leaves room for margins.
            if (ClsAndItemModel.ExpandEndTab_IsChecked)
            {
                View.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ContentPresenter contentPresenter = ControlsSearchHelper.GetChildObject<ContentPresenter>(View.allEndTabList);
                    if (null != contentPresenter)
                    {
                        ClsAndItemModel.AllListItemWidth_End = contentPresenter.ActualWidth - 12;
                        ClsAndItemModel.AllListItemHeight_End = contentPresenter.ActualHeight - 12;
                    }

                }), DispatcherPriority.ContextIdle);
            }

        }

        /// <summary>
        /// 退出编辑商品
        /// </summary>
        private void ExistEdit()
        {
            // Clears the Edit flag on every item and hides the photo panel. This returns item taps
            // and AI results to normal handling.
            if (ClsAndItemModel.ListItem.Count > 0)
            {
                ClsAndItemModel.ListItem.ForEach(x => x.Edit = false);
            }
            ClsAndItemModel.ShowTakePic = Visibility.Collapsed;
            this.IsEdit = false;
        }

        /// <summary>
        /// 清除输入文本框的文字
        /// </summary>
        private void ClearText()
        {
            // Nothing is cleared when not in search mode, because QueryStr is not shown then.
            if (EventOperator != null && ClsAndItemModel.IsQuery)
            {
                EventOperator("focuseclear");
            }

        }

        /// <summary>
        /// AI结果更新.
        /// </summary>
        /// <param name="aiResultData"></param>
        private void AiResult(AiResultData aiResultData, bool isEdit = false)
        {
            // The whole update runs synchronously on the UI dispatcher, because it replaces bound
            // collections and may be raised from a non-UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Results are ignored when AI is off, on the inventory page, or while items are
                // being edited.
                if (!_aiService.IsOpenAi() || GlobalClass.CurPageBusiness == BusinessType.Inventory || this.IsEdit)
                {
                    return;
                }
                if (SinglePageItemClsList?.Count > 0)
                {
                    var allSelecTab = SinglePageItemClsList?.FirstOrDefault(x => x.IsCheck = true)?.tab_no;

                    SinglePageItemClsList.ForEach(x => { x.IsCheck = false; });

                    SinglePageItemClsList.FirstOrDefault(x => x.tab_no == allSelecTab).IsCheck = true;


                    // Re-windows the category strip around the checked tab. When second-level tabs
                    // are enabled, it also reloads them with the first one checked.
                    UpdateClsList(SinglePageItemClsList.FirstOrDefault(o => o.IsCheck));
                    if (ClsAndItemModel.ShowEndTabList)
                    {
                        ClsAndItemModel.EndCurrentIndex = 0;
                        GetEndTabListData(SinglePageItemClsList?.FirstOrDefault(p => p.IsCheck)?.tab_no);
                    }


                    // Code "0" with items: the recognised codes are joined with commas, for
                    // example ["A","B"] becomes "A,B". They are passed with isai "1", which makes
                    // RefreshPreItem send mode "0" with that key.
                    if (aiResultData.Code == "0")
                    {
                        if (aiResultData.Items.Count > 0)
                        {
                            ClsAndItemModel.ListIsItem = true;
                            UpdateAiItem();
                            EventOperator?.Invoke("datatemplate");
                            RefreshPreItem("1", string.Join(",", aiResultData.Items));
                        }
                        else
                        {
                            // Code "0" with no items changes the list only when the first tab is
                            // the AI tab and it is checked. The list is then cleared and refetched
                            // with an empty key and the weight from the result.
                            var item = SinglePageItemClsList.FirstOrDefault();
                            if (item != null && item.IsCheck && item.tab_no == "pos_ai")
                            {
                                ClsAndItemModel.ListItem.Clear();
                                ClsAndItemModel.ListIsItem = true;
                                UpdateAiItem();
                                EventOperator?.Invoke("datatemplate");
                                RefreshPreItem("1", "", "1", false, aiResultData.Weight);
                            }
                        }
                    }
                    else
                    {
                        // A failed recognition again affects only a checked AI tab in first place:
                        // the list is emptied and any message is shown in the message area.
                        var item = SinglePageItemClsList.FirstOrDefault();
                        if (item != null && item.IsCheck && item.tab_no == "pos_ai")
                        {
                            ClsAndItemModel.ListItem.Clear();
                            ClsAndItemModel.ListIsItem = true;
                            UpdateAiItem();
                            if (!string.IsNullOrEmpty(aiResultData.Message))
                            {
                                ClsAndItemModel.MsgVisible = Visibility.Visible;
                                ClsAndItemModel.Msg = aiResultData.Message;
                            }
                        }
                    }
                }
                // Reached only once the guard has passed. SetPreItemFontSize sets the flag back to
                // false when a normal tab is shown.
                GlobalClass.IsAITab = true;
            });
        }

        /// <summary>
        /// When the scale settles, this reprices the AI items already shown without rebuilding the
        /// list. Codes of all AI items are sent with the new weight as qty, and price, amount and
        /// unit are copied back onto items whose Code matches.
        /// </summary>
        private void AiWeightStableHandle(AiWeightStableData param)
        {
            // Only applies while the checked first-level tab is the AI tab.
            if (SinglePageItemClsList?.FirstOrDefault(x => x.IsCheck)?.IsAi != true)
            {
                return;
            }
            var aiList = ClsAndItemModel.ListItem.Where(x => x.IsAI).ToList();
            if (aiList.Count <= 0)
            {
                return;
            }
            var postData = new QueryPreItemModel();
            postData.token = GlobalClass.User.Token;
            postData.is_ai = "1";
            postData.mode = "0";
            postData.key = string.Join(",", aiList.Select(x => x.Code));
            postData.qty = param.Weight;
            // Paging follows keyboard visibility, matching RefreshPreItem: the keyboard page with
            // show_mode "1", otherwise the normal page with "0".
            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
            {
                postData.page = ClsAndItemModel.KeyboardCurrentPage;
                postData.show_mode = "1";
            }
            else
            {
                postData.page = ClsAndItemModel.CurrentPage;
                postData.show_mode = "0";
            }
            var response = dataService.GetPresetList(postData);
            if (response.Code == CodeType.Success)
            {
                foreach (var item in ClsAndItemModel.ListItem)
                {
                    foreach (var aiItem in response.Data.List)
                    {
                        if (item.Code == aiItem.Code)
                        {
                            item.Sale_Price = aiItem.Sale_Price;
                            item.SaleAmount = aiItem.amount;
                            item.Unit = aiItem.Unit;
                            // The sale amount is shown only when the service returned a non-empty
                            // amount for that item.
                            if (!string.IsNullOrEmpty(item.SaleAmount))
                            {
                                item.IsShowSaleAmount = true;
                            }
                            else
                            {
                                item.IsShowSaleAmount = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Because QueryStr has just been emptied, search mode always takes the first branch. An
        /// empty tab makes RefreshPreItem fetch the hot list.
        /// </summary>
        private void ClearTextBoxMethod()
        {
            ClsAndItemModel.QueryStr = string.Empty;
            if (string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr) && ClsAndItemModel.IsQuery)
            {
                RefreshPreItem("0", "", "");
            }
            else
            {
                RefreshPreItem();
            }
        }

        /// <summary>
        /// load加载数据
        /// </summary>
        /// <param name="ele"></param>
        private void Load(object ele)
        {
            // Sets up the panel: it sizes the cards, picks the keyboard state, then loads tabs and
            // items on a worker task and applies the UI state through the dispatcher.
            if (!IsLoadData)
            {
                return;
            }

            // Second-level tabs are shown only when the config value is "1"; GetEndTabListData
            // does nothing otherwise.
            this.ClsAndItemModel.ShowEndTabList = GlobalClass.Config.is_preset_item_secondary == "1";

            this.View = ele as ItemClsAndItemView;

            if (View != null)
            {
                // Height for the card area. For example, a 700 grid with second-level tabs gives
                // 700 - 64 - 2 - 62 = 572; without them it gives 634.
                ClsAndItemModel.ControlHeight = View.grid.ActualHeight - 64 - 2 - (ClsAndItemModel.ShowEndTabList ? 62 : 0);
            }

            //初始化商品的界面的文本的字体大小
            //修改商品展示的字体大小
            SetPreItemFontSize();

            this.InitPageInfo();

            //vip右侧模块列的宽度
            float vipWith = Convert.ToSingle(GlobalClass.Config.label_width) * int.Parse(GlobalClass.Config.label_column);
            ClsAndItemModel.SingleWidthEnd = (vipWith - 16) / (int.Parse(GlobalClass.Config.label_column) + 2) - 8;

            // The keyboard starts visible only when preset items exist and the preset keyboard is
            // enabled. Search mode follows that state.
            bool isShowKeybord = GlobalClass.HasPreItem && GlobalClass.IsPresetItemKeyboard;

            ClsAndItemModel.KeybordVisible = isShowKeybord ? Visibility.Visible : Visibility.Collapsed;
            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
            {
                ClsAndItemModel.IsQuery = true;
            }
            else
            {
                ClsAndItemModel.IsQuery = false;
            }

            // Network calls run off the UI thread. GetAllClsPageData and GetEndTabListData marshal
            // their own collection updates, and the rest is applied in the two dispatcher blocks
            // below.
            Task.Factory.StartNew(() =>
            {
                GetAllClsPageData();

                if (SinglePageItemClsList != null && SinglePageItemClsList.Count > 0)
                {
                    // The first tab is always checked after a load, replacing whatever selection
                    // GetAllClsPageData carried over from the previous strip.
                    SinglePageItemClsList.ForEach(x => x.IsCheck = false);
                    SinglePageItemClsList.FirstOrDefault().IsCheck = true;
                }

                string curTab_no = SinglePageItemClsList?.FirstOrDefault(p => p.IsCheck)?.tab_no;
                if (!string.IsNullOrWhiteSpace(curTab_no))
                {
                    ClsAndItemModel.EndCurrentIndex = 0;
                    GetEndTabListData(curTab_no);
                    // Loads items for the checked tab and the first second-level tab, which
                    // GetEndTabListData has just checked because EndCurrentIndex is 0.
                    RefreshTabListItem(curTab_no, ItemClsModel?.EndTabList?.FirstOrDefault(p => p.IsCheck)?.tab_no);
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    //计算页面属性
                    CalcClsPageProperty();

                    // When every category fits on one strip, the first PageSize tabs are shown.
                    // Otherwise UpdateClsList centres a window on the first tab.
                    if (ClsAndItemModel.ShowAllCls != Visibility.Visible)
                    {
                        ItemClsModel.ListItemCls = new ObservableCollection<ItemCls>(SinglePageItemClsList.Take(ItemClsModel.PageSize));
                    }
                    else
                    {
                        if (SinglePageItemClsList != null && SinglePageItemClsList.Count > 0)
                        {
                            SinglePageItemClsList.ForEach(x => x.IsCheck = false);
                            SinglePageItemClsList.FirstOrDefault().IsCheck = true;

                            //选中第一个栏位
                            UpdateClsList(SinglePageItemClsList.FirstOrDefault(o => o.IsCheck));
                        }
                    }
                });

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // 如果是练习模式默认键盘
                    Pre();
                    if ((GlobalClass.HasPreItem && isShowKeybord) && (GlobalClass.Config.label_column == "3" || GlobalClass.Config.label_column == "5" || GlobalClass.Config.label_column == "7"))
                    {
                        Query();
                    }

                    // With no categories, SelectItemCls(null) clears the item list and hides
                    // paging.
                    if (ItemClsModel.ListItemCls.Count <= 0)
                    {
                        SelectItemCls(null);
                    }
                    EventOperator?.Invoke("updateui");
                });

            });
        }

        /// <summary>
        /// 卸载回收资源
        /// </summary>
        private void UnloadMethod()
        {

        }

        /// <summary>
        /// 预设商品，设置字体大小， 图片模式下名字字体使用Ai的大小
        /// </summary>
        private void SetPreItemFontSize()
        {
            // Restores the normal item template and sizes after an AI layout, and marks the AI tab
            // as not active.
            GlobalClass.IsAITab = false;
            ClsAndItemModel.ItemTemplate = "itemtemplate";
            ClsAndItemModel.NameFontSize = 28;//名称
            ClsAndItemModel.CodeFontSize = 24;//sku
            ClsAndItemModel.PriceFontSize = 28;//价格
            ClsAndItemModel.PriceDecFontSize = 18;//价格
        }

        private void CalcClsPageProperty()
        {
            // Example with 5 columns: 7 tabs exceed 6, so PageSize is 5 and TotalPage is 2. With 6
            // tabs, PageSize is 6, TotalPage is 1 and the all-categories button is hidden.
            if (SinglePageItemClsList.Count > Convert.ToInt32(GlobalClass.Config.label_column) + 1)
            {
                ItemClsModel.PageSize = Convert.ToInt32(GlobalClass.Config.label_column);
            }
            else
            {
                ItemClsModel.PageSize = Convert.ToInt32(GlobalClass.Config.label_column) + 1;
            }

            // Ceiling division: 7 tabs at 5 per page give 7 / 5 + 1 = 2 pages.
            ItemClsModel.TotalPage = SinglePageItemClsList.Count % ItemClsModel.PageSize > 0 ? SinglePageItemClsList.Count / ItemClsModel.PageSize + 1 : SinglePageItemClsList.Count / ItemClsModel.PageSize;

            if (ItemClsModel.TotalPage <= 1)
            {
                ClsAndItemModel.ShowAllCls = Visibility.Collapsed;
            }
            else
            {
                ClsAndItemModel.ShowAllCls = Visibility.Visible;
            }
        }

        /// <summary>
        /// 获取所有商品
        /// </summary>
        protected void GetAllCls()
        {
            // Toggles between the item list and the all-categories grid. From the grid it returns
            // to the checked category. From the list it leaves search mode, collapses second-level
            // tabs and reloads the tab pages.
            if (!ClsAndItemModel.ListIsItem)
            {
                ClsAndItemModel.EndCurrentIndex = 0;
                SelectItemCls(ItemClsModel.ListItemCls.FirstOrDefault(o => o.IsCheck));
            }
            else
            {
                if (ClsAndItemModel.IsQuery)
                {
                    // 结束回到点击前状态
                    Pre();
                }
                if (ClsAndItemModel.ExpandEndTab_IsChecked)
                {
                    ClsAndItemModel.ExpandEndTab_IsChecked = false;
                }
                ClsAndItemModel.ListIsItem = false;
                InitPageInfo();
                GetAllClsPageData();
                ClsAndItemModel.EndCurrentIndex = 0;
                string curTab_no = SinglePageItemClsList?.FirstOrDefault(p => p.IsCheck)?.tab_no;
                GetEndTabListData(curTab_no);
                // Grid cell size is read after layout settles, 12 less than the presenter in each
                // dimension.
                View.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ContentPresenter contentPresenter = ControlsSearchHelper.GetChildObject<ContentPresenter>(View.allTabList);
                    if (null != contentPresenter)
                    {
                        ClsAndItemModel.AllListItemWidth = contentPresenter.ActualWidth - 12;
                        ClsAndItemModel.AllListItemHeight = contentPresenter.ActualHeight - 12;
                    }

                }), DispatcherPriority.ContextIdle);
            }
        }

        /// <summary>
        /// 扫描器搜索
        /// </summary>
        /// <param name="obj"></param>
        protected void StartQuery(object obj = null)
        {
            // Runs a keyboard or scanner text search on the item list. It highlights the query
            // box, switches to the item template and refreshes with the current QueryStr.
            var reqObj = new QueryItemModel()
            {
                code = ClsAndItemModel.QueryStr,
                token = GlobalClass.User.Token
            };
            SetQueryText(true);

            // A null argument means the call came from code such as ScaneQuery, so the view is
            // asked to focus the input. A command parameter instead sets CurMode to "1" for the
            // request.
            if (EventOperator != null && obj == null)
            {
                EventOperator("focuse");
            }

            if (!ClsAndItemModel.ListIsItem)
            {
                ClsAndItemModel.ListIsItem = true;
            }
            InitPageInfo();
            SetPreItemFontSize();
            EventOperator?.Invoke("datatemplate");
            ClsAndItemModel.CurMode = "0";
            if (obj != null)
            {
                ClsAndItemModel.CurMode = "1";
            }

            // Search mode with an empty query uses an empty tab, which makes RefreshPreItem fetch
            // the hot list. Otherwise the checked category is searched.
            if (string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr) && ClsAndItemModel.IsQuery)
            {
                RefreshPreItem("0", "", "");
            }
            else
            {
                RefreshPreItem();
            }
        }

        /// <summary>
        /// 扫描器搜索
        /// </summary>
        /// <param name="obj"></param>
        private void ScaneQuery(bool? isManualInput)
        {
            // Sends a scanned code to the order-input service, then acts on the Operate and Assist
            // codes of the reply. Nothing happens for a blank query.
            if (string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr))
            {
                return;
            }
            if (Tablet.TabletDevices.Count > 0)
            {
                logger.Info(string.Format("触摸设备数量:{0}", Tablet.TabletDevices.Count));
            }
            var code = ClsAndItemModel.QueryStr;
            InputModel postData = new InputModel();
            postData.token = GlobalClass.User.Token;
            postData.scene = "1";
            postData.code = code;
            // A manual-input call sends is_analyze "1". Null or false sends "0".
            postData.is_analyze = isManualInput.GetValueOrDefault() ? "1" : "0";
            if (!string.IsNullOrEmpty(GlobalClass.Weight))
            {
                // A live scale reading is appended after the "{#}" separator. For example, code
                // "6901" with weight "0.512" is sent as "6901{#}0.512".
                postData.code = postData.code + "{#}" + GlobalClass.Weight;
            }
            postData.way = "1";
            Response<InputDataModel> result = dataService.OrderInput(postData);
            if (result.Code == CodeType.Success)
            {
                switch (result.Data.Operate)
                {
                    case "0":
                        // Assist "0.9" hands the code to StartQuery as a text search. QueryStr is
                        // kept for that search by the check after the switch.
                        if (result.Data?.Assist == "0.9")
                        {
                            this.StartQuery();
                            break;
                        }
                        else if (result.Data?.Assist == "0.8")
                        {
                            // Assist "0.8" publishes the exact string that was sent, including any
                            // appended weight.
                            eventAggregator.GetEvent<ItamOtherEvent>().Publish(postData.code);
                            break;
                        }
                        else if (result.Data?.Assist == "0.7")
                        {
                            // Weighing is needed. A zero or negative reading with a stable scale
                            // returns at once, which also keeps QueryStr. The continuous-weighing
                            // case breaks instead, so QueryStr is cleared below.
                            if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && (decimal.Parse(GlobalClass.Weight) <= 0))
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                return;
                            }
                            if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && (decimal.Parse(GlobalClass.Weight) <= 0))
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                                break;
                            }
                            // Saves the scan so the ScanCloseLoadingEvent handler can replay
                            // ScaneQuery once the loading overlay reports a stable weight.
                            GlobalClass.PageMethod_Weight = "ScaneQuery";
                            GlobalClass.PageObject_Weight = code;
                            eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs { Operate = "1" });
                            break;
                        }
                        else if (result.Data?.Assist == "0.6")
                        {
                            // Round-up returns early, skipping the cart refresh and leaving
                            // QueryStr as it is.
                            eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(result.Data?.key);
                            return;
                        }
                        else if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
                        {
                            // The product entry dialog receives the item as JSON, and isWeight is
                            // True only for "0.51". After the dialog, control falls through to the
                            // cart refresh, as it does for any other Assist value under Operate
                            // "0".
                            var pfast = false;
                            if (result.Data?.Assist == "0.51")
                            {
                                pfast = true;
                            }

                            var otherView = "ProductEntryView";

                            // The JSON is passed through the helper with true before being placed
                            // in the '&'-separated dialog parameter string.
                            var item = JsonConvert.SerializeObject(result?.Data?.Item);
                            item = CommHelper.ReplaceOrRestoreExceptionString(item, true);
                            dialogService.ShowDialog("CommonBaseDialog", new DialogParameters(
                                string.Format("target={0}&title=商品录入&row={1}&type=q&param2={2}&isWeight={3}", otherView,
                                result?.Data?.Item?.Row, item, pfast)), (dr) =>
                                {

                                });

                        }
                        // Fetches the cart and publishes it, which also reaches
                        // CartRefreshPreItem. With cash animation on, Row_current picks the row to
                        // animate; for example, "2" selects the third line.
                        Response<CartDataModel> toRefreshCart = this.dataService.OrderCart(GlobalClass.User.Token);
                        if (toRefreshCart.Code == CodeType.Success)
                        {
                            eventAggregator.GetEvent<RefreshCartEvent>().Publish(toRefreshCart);
                            if (toRefreshCart?.Data != null && toRefreshCart.Data?.List.Count > 0 && GlobalClass.IsCashAnimation)
                            {
                                OnAddItem?.Invoke(new string[] { toRefreshCart.Data.List[int.Parse(toRefreshCart.Data.Row_current)].Name, toRefreshCart.Data.List[int.Parse(toRefreshCart.Data.Row_current)].animation_price });
                            }
                        }
                        eventAggregator.GetEvent<ShowMaskEvent>().Publish();
                        speech.SpeechSuccess();
                        // Feedback is sent with the AI codes from the order-input reply.
                        _aiService.SetFeedBack(new SetFeedBackDto { AICode = result.Data?.ai_code, AICodeNew = result.Data?.ai_code_new });

                        break;
                    case "2":
                    case "50.2":
                        // Operates "2" and "50.2" publish code, Assist and Operate joined by "#`",
                        // for example "code#`assist#`operate".
                        eventAggregator.GetEvent<FastPaymentEvent>().Publish(code + "#`" + result.Data?.Assist + "#`" + result.Data?.Operate);
                        break;
                    case "50.1":
                        eventAggregator.GetEvent<FastUnionPayEvent>().Publish(code ?? "");
                        break;
                    default:
                        break;
                }
                // Reached after every break, but not after a return. QueryStr survives only for
                // Assist "0.9", because StartQuery is searching with it.
                if (result.Data?.Assist != "0.9")
                {
                    ClsAndItemModel.QueryStr = "";
                }
            }
            else
            {
                // Each failure code opens its own dialog. The wechat-pay failure also refreshes
                // the cart afterwards.
                if (result.Code == CodeType.SaleFail)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=销售失败&EnterKeyText=Esc&message={result.Message}&text=我知道了"), dr =>
                    {

                    });
                }
                else if (result.Code == CodeType.BuyGoodsMsg)
                {
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null);
                }
                else if (result.Code == CodeType.PracticeFail)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=练习模式提示&message={result.Message}&text=练习收银"), drp =>
                    {

                    });
                }
                else if (result.Code == CodeType.VipFullPayDiscountFail)
                {
                    dialogService.Show("PaymentView", new DialogParameters($"inputCode={postData.code}&inputWay={postData.way}&inputSrc=vipFullPay"), br =>
                    {

                    });
                }
                else if (result.Code == CodeType.WechatCodePay)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=销售失败&EnterKeyText=Esc&message={result.Message}&text=我知道了"), dr =>
                    {

                    });
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                }
                else
                {
                    try
                    {
                        // speech is resolved again if missing, and any exception from the sound is
                        // swallowed so the message dialog still appears.
                        if (speech == null)
                        {
                            speech = containerExtension.Resolve<Speech>();
                        }
                        speech.SpeechSound();
                    }
                    catch (Exception) { }
                    // The "{!}" marker is removed before the message is shown.
                    result.Message = result.Message.Replace("{!}", "");
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&EnterKeyText=Esc&message={result.Message}&text=我知道了"), dr =>
                    {

                    });

                }
            }
        }

        /// <summary>
        /// 键盘搜索
        /// </summary>
        protected void Query()
        {
            // Enters keyboard search mode. It clears the item list, resets paging to one hidden
            // page and unchecks second-level tabs, then loads either the hot list (empty query) or
            // results for the current text.
            SelectItemCls(null);
            ClsAndItemModel.IsQuery = true;
            EventOperator("initkeyboard");//初始化小键盘
            EventOperator("datatemplate");
            SetKeyborder(true);
            ClsAndItemModel.ListItem.Clear();
            ClsAndItemModel.KeyboardCurrentPage = 1;
            ClsAndItemModel.TotalPage = 1;
            ClsAndItemModel.KeyBoardPageEx = Visibility.Collapsed;
            ClsAndItemModel.PageVisbile = Visibility.Hidden;

            ObservableCollection<ItemCls> endTabList = ItemClsModel.EndTabList;
            endTabList?.ForEach(x => x.IsCheck = false);

            if (string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr) && ClsAndItemModel.IsQuery)
            {
                RefreshPreItem("0", "", "");
            }
            else
            {
                RefreshPreItem();
            }
            EventOperator?.Invoke("query");
        }

        /// <summary>
        /// 恢复非搜索界面
        /// </summary>
        protected void Pre()
        {
            // Leaves search mode and reselects the checked category, which reloads its items.
            HidKeyborder();
            SelectItemCls(ItemClsModel.ListItemCls.FirstOrDefault(o => o.IsCheck));
        }
        public void HidKeyborder()
        {
            // Clears the query and any message, hides the keyboard if it was visible, then
            // notifies the view through OnPreAction.
            this.ClsAndItemModel.QueryStr = "";
            ClsAndItemModel.IsQuery = false;
            ResetMsg();
            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
            {
                SetKeyborder(false);
            }
            OnPreAction?.Invoke();
        }

        /// <summary>
        /// 更新分类
        /// </summary>
        /// <param name="selectCls"></param>
        private void UpdateClsList(ItemCls selectCls)
        {
            //竖屏类别切换, 更新所有类别
            if (null == selectCls || ClsAndItemModel.ShowAllCls != Visibility.Visible)
            {
                return;
            }

            int clsTotal = int.Parse(GlobalClass.Config.label_column); //一页显示几个类别
            var centerIndex = clsTotal / 2;
            // Example with 5 columns: centerIndex is 2. Row 1 gives -1..3, clamped to 0..4. Row 8
            // with a maximum Row of 9 gives 6..10, moved back to 5..9.
            var firstIndex = selectCls.Row - centerIndex;
            var lastIndex = selectCls.Row + centerIndex;
            var maxRows = SinglePageItemClsList.Max(o => o.Row);
            if (firstIndex <= 0)
            {
                firstIndex = 0;
                lastIndex = firstIndex + clsTotal - 1;
            }
            if (lastIndex > maxRows)
            {
                //超过最大边界
                lastIndex = maxRows;
                firstIndex = lastIndex - (clsTotal - 1);
            }

            var obs = SinglePageItemClsList?.Where(o => o.Row >= firstIndex && o.Row <= lastIndex).ToList();
            ItemClsModel.ListItemCls = new ObservableCollection<ItemCls>(obs);

        }

        /// <summary>
        /// 单个分类选中事件
        /// </summary>
        /// <param name="obj"></param>
        protected void ClickSingleCls(object obj)
        {
            if (obj is ItemCls model)
            {
                // UpdateClsList runs first so the new strip contains the clicked tab;
                // SelectItemCls can only check a tab it finds in ListItemCls. The check is then
                // copied into SinglePageItemClsList.
                UpdateClsList(model);
                ClsAndItemModel.EndCurrentIndex = 0;
                SelectItemCls(model);
                if (SinglePageItemClsList?.FirstOrDefault(p => p.IsCheck) != null)
                {
                    SinglePageItemClsList.FirstOrDefault(p => p.IsCheck).IsCheck = false;
                }
                if (SinglePageItemClsList?.FirstOrDefault(p => p.tab_no == model.tab_no) != null)
                {
                    SinglePageItemClsList.FirstOrDefault(p => p.tab_no == model.tab_no).IsCheck = true;
                }
            }
        }

        /// <summary>
        /// 商品点选事件
        /// </summary>
        /// <param name="obj"></param>
        protected void SelectItem(object obj)
        {
            // Handles a tap on a preset item, or a replay after weighing. The item code is sent to
            // the order-buy service, and the reply's Assist value chooses weighing, box packing,
            // round-up, product entry or a plain cart refresh.
            logger.Info($"选择商品2：{IsEdit}");
            if (obj is Item item)
            {
                // 如果点击时处于编辑模式不处理.
                if (IsEdit)
                {
                    return;
                }
                string itemcode = (obj as Item).Key;

                logger.Info("选择商品：" + item.Is_Grade_Pop);
                // Graded items first open the grade dialog. Yes replaces the code with the chosen
                // grade and sets HasLevelgood, and No stops. The check after the call relies on
                // the callback having run by the time ShowDialog returns. When HasLevelgood is
                // already set, the dialog is skipped and the flag is cleared.
                if (item.Is_Grade_Pop == "1")
                {
                    if (ClsAndItemModel.HasLevelgood == false)
                    {
                        var drresult = ButtonResult.None;
                        dialogService.ShowDialog(typeof(LevelGoddsAddView).Name, new DialogParameters("code=" + itemcode), (dr) =>
                        {
                            drresult = dr.Result;
                            if (dr.Result == ButtonResult.Yes)
                            {
                                itemcode = dr.Parameters.GetValue<string>("levelgood");
                                ClsAndItemModel.HasLevelgood = true;
                                logger.Info("选择等级商品：" + itemcode);
                            }
                        });
                        if (drresult == ButtonResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        ClsAndItemModel.HasLevelgood = false;
                    }
                }
                InputModel postData = new InputModel();
                postData.token = GlobalClass.User.Token;
                postData.scene = "1";
                postData.code = itemcode;
                postData.way = "2";
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                {
                    // On the inventory page, the code is published with a "#`1" suffix for the
                    // sheet, and no order input is made.
                    eventAggregator.GetEvent<SheetScanItemCodeEvent>().Publish($"{postData.code}#`{1}");
                    return;
                }
                else
                {
                    logger.Info("当前预设商品称重量" + GlobalClass.Weight);
                    if (!string.IsNullOrEmpty(GlobalClass.Weight))
                    {
                        // A weight captured by the weighing flow (CurWeight) takes priority over
                        // the live reading. For example, key "A1" with CurWeight "0.3" sends
                        // "A1{#}0.3". CurWeight is then cleared so the next tap uses the scale
                        // again.
                        postData.code = string.IsNullOrEmpty(item?.CurWeight) ? itemcode + "{#}" + GlobalClass.Weight : itemcode + "{#}" + item?.CurWeight;
                        item.CurWeight = null;
                    }
                }
                Response<InputDataModel> result = this.dataService.OrderBuyInput(postData);
                // Cleared after every request, so the grade dialog appears again on the next tap
                // of a graded item.
                ClsAndItemModel.HasLevelgood = false;
                if (result.Code == CodeType.Success)
                {
                    var aivoice = result.Data?.ai_voice;
                    if (result.Data?.Assist == "0.8")
                    {
                        if (item.IsAI && !string.IsNullOrEmpty(aivoice))
                        {
                            speech.SpeechTxt(aivoice);
                        }
                        eventAggregator.GetEvent<ItamOtherEvent>().Publish(postData.code);
                        return;
                    }
                    else if (result.Data?.Assist == "0.7")
                    {
                        //称重
                        if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && (decimal.Parse(GlobalClass.Weight) <= 0))
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                            return;
                        }
                        if (GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1" && !string.IsNullOrEmpty(GlobalClass.Weight) && (decimal.Parse(GlobalClass.Weight) <= 0))
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), null);
                            return;
                        }
                        // Saves the item for the SelectitemCloseLoadingEvent handler, which calls
                        // SelectItem again with the stable weight in CurWeight.
                        GlobalClass.PageMethod_Weight = "SelectItem";
                        item.CurWeight = null;
                        GlobalClass.PageObject_Weight = item;
                        var noPriceParams = new NoPriceParamsModel
                        {
                            Code = itemcode,
                            Item = item
                        };
                        eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs { Operate = "1", NoPriceParamsModel = noPriceParams });
                    }
                    else if (result.Data?.Assist == "0.6")
                    {
                        if (item.IsAI && !string.IsNullOrEmpty(aivoice))
                        {
                            speech.SpeechTxt(aivoice);
                        }
                        eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(result.Data?.key);
                        return;

                    }
                    else
                    {
                        var resutflag = true;
                        var boxReturn = false;
                        // For a box item, a box number is chosen first. With a stable positive
                        // weight the goods go into the box now. Otherwise the item stores the AI
                        // codes and box number, and weighing starts under "SelectItemBox".
                        // boxReturn tells the code after the dialog to stop.
                        if (result.Data?.Assist == "0.10")
                        {
                            //箱子
                            dialogService.ShowDialog(typeof(PackingBoxView).Name, new DialogParameters("code=" + itemcode), (dr) =>
                            {
                                if (dr.Result == ButtonResult.Yes)
                                {
                                    string boxno = dr.Parameters.GetValue<string>("boxno");
                                    //判断是否称稳定  是的话直接调装箱的接口，否则调过称的样式，在添加商品到称台后执行装箱
                                    if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && (decimal.Parse(GlobalClass.Weight) > 0))
                                    {
                                        Response<PackBoxModel> reponse = dataService.AddBoxGoods(itemcode, GlobalClass.Weight, boxno);
                                        // From here on, aivoice holds the box response's voice
                                        // text, which the common tail may speak.
                                        aivoice = reponse?.Data?.ai_voice;
                                        //判断是否重量超出范围或网络异常
                                        if (reponse.Code != CodeType.Success)
                                        {
                                            // A failed box add clears resutflag and leaves
                                            // boxReturn false. The common tail then still
                                            // refreshes the cart but skips the AI feedback, and it
                                            // plays no success sound unless there is voice text.
                                            resutflag = false;
                                            dialogService.ShowDialog("PosSaveView", new DialogParameters("text=提示&msg= " + reponse.Message + "&saveerror=1"), null);
                                            return;
                                        }
                                        if (reponse.Code == CodeType.Success)
                                        {
                                            if (reponse.Data?.assist == "0.6")
                                            {
                                                if (reponse.Data?.operate == "0")
                                                {
                                                    GlobalClass.BoxWeight = reponse.Data?.box_weight;
                                                    eventAggregator.GetEvent<ShowRoundUpEvent>().Publish(result.Data?.key);
                                                    boxReturn = true;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        item.Result_AiNo = result.Data?.ai_code;
                                        item.Result_AiNoNew = result.Data?.ai_code_new;
                                        item.Result_BoxNo = boxno;
                                        item.CurWeight = null;
                                        GlobalClass.PageMethod_Weight = "SelectItemBox";
                                        GlobalClass.PageObject_Weight = item;
                                        var noPriceParams = new NoPriceParamsModel
                                        {
                                            Code = itemcode,
                                            Item = item
                                        };
                                        eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs { Operate = "1", NoPriceParamsModel = noPriceParams });
                                        boxReturn = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    boxReturn = true;
                                }

                            });
                            if (boxReturn)
                            {
                                return;
                            }

                        }
                        else if (result.Data?.Assist == "0.5" || result.Data?.Assist == "0.51")
                        {
                            bool pfast = false;
                            if (result.Data?.Assist == "0.51")
                            {
                                pfast = true;
                            }

                            // The product entry dialog must return Yes for the item to count as
                            // added; any other result stops before the cart refresh.
                            var isReturn = false;

                            var itemStr = JsonConvert.SerializeObject(result?.Data?.Item);
                            itemStr = CommHelper.ReplaceOrRestoreExceptionString(itemStr, true);
                            var otherView = "ProductEntryView";

                            dialogService.ShowDialog("CommonBaseDialog", new DialogParameters(
                                string.Format("target={0}&title=商品录入&row={1}&type=q&param2={2}&isWeight={3}", otherView,
                                result?.Data?.Item?.Row, itemStr, pfast)), (dr) =>
                                {
                                    if (dr.Result != ButtonResult.Yes)
                                    {
                                        isReturn = true;
                                    }
                                });
                            if (isReturn)
                            {
                                return;
                            }
                        }

                        // Common tail: refresh the cart with IsClickPreItem set, clear and refocus
                        // the query in search mode, send AI feedback, then speak the AI voice text
                        // or play the success sound.
                        IsClickPreItem = true;
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
                        if (EventOperator != null && ClsAndItemModel.IsQuery)
                        {
                            EventOperator("focuseclear");
                        }
                        IsClickPreItem = false;
                        if (resutflag)
                        {
                            _aiService.SetFeedBack(new SetFeedBackDto { AICode = result.Data?.ai_code, AICodeNew = result.Data?.ai_code_new });
                        }
                        if (item.IsAI && !string.IsNullOrEmpty(aivoice))
                        {
                            speech.SpeechTxt(aivoice);
                        }
                        else
                        {
                            if (!resutflag)
                            {
                                return;
                            }
                            speech.SpeechSuccess();
                        }

                        return;
                    }

                }
                else
                {
                    // Messages containing the "{!}" marker are shown with the marker removed. All
                    // failure dialogs here are non-modal and are followed by the error sound.
                    if (result.Message.Contains("{!}"))
                    {
                        string show = result.Message.Replace("{!}", "");
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title=加购失败&message={show}&text=我知道了"), null);
                    }
                    else if (result.Code == CodeType.SaleFail)
                    {
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title=销售失败&message={result.Message}&text=我知道了&EnterKeyText=Esc"), null);
                    }
                    else if (result.Code == CodeType.BuyGoodsMsg)
                    {
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null);
                    }
                    else
                    {
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result.Message}&text=我知道了"), null);
                    }
                    if (speech == null)
                    {
                        speech = containerExtension.Resolve<Speech>();
                    }
                    speech.SpeechSound();
                }
            }
        }

        /// <summary>
        /// 点击键盘
        /// </summary>
        private void ClickKeybord()
        {
            // Only a Hidden keyboard is opened. Visible or Collapsed both lead to
            // SetKeyborder(false), which sets it to Hidden.
            SetKeyborder(ClsAndItemModel.KeybordVisible == Visibility.Hidden);
            if (string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr) && ClsAndItemModel.IsQuery)
            {
                RefreshPreItem("0", "", "");
            }
            else
            {
                RefreshPreItem();
            }
        }

        /// <summary>
        /// isai forces the keyboard hidden whatever isVisible says. The icon resource always
        /// matches the resulting state: down arrow when shown, up arrow when hidden.
        /// </summary>
        public void SetKeyborder(bool isVisible, bool isai = false)
        {
            if (isai)
            {
                ClsAndItemModel.KeybordVisible = Visibility.Hidden;
                ClsAndItemModel.KeybordImg = Application.Current.Resources["KeyBoardUpIcon"].ToString();
                return;
            }

            if (isVisible)
            {
                ClsAndItemModel.KeybordVisible = Visibility.Visible;
                ClsAndItemModel.KeybordImg = Application.Current.Resources["KeyBoardDownIcon"].ToString();
            }
            else
            {
                ClsAndItemModel.KeybordVisible = Visibility.Hidden;
                ClsAndItemModel.KeybordImg = Application.Current.Resources["KeyBoardUpIcon"].ToString();
            }
        }

        /// <summary>
        /// 计算键盘尺寸
        /// </summary>
        public void CalcKeyboardSize(double width, double height)
        {
            // Fewer than 5 columns use a fixed width of five labels; for example, label_width 120
            // gives 592. Otherwise the width passed in minus 8 is used, and a non-positive width
            // keeps the previous value.
            if (int.Parse(GlobalClass.Config.label_column) < 5)
            {
                ClsAndItemModel.KeybordWidth = Convert.ToSingle(GlobalClass.Config.label_width) * 5 - 8;
            }
            else
            {
                if (width > 0)
                {
                    ClsAndItemModel.KeybordWidth = width - 8;
                }

            }
        }

        /// <summary>
        /// Extra scale above 96 DPI, used to narrow item cards. For example, 144 DPI gives 144 / 96
        /// - 1 = 0.5. Without a View, or at 96 DPI or below, it returns 0.
        /// </summary>
        private double CalcDipOffset()
        {
            if (View != null)
            {
                Dpi dpi = ColorHelper.GetDpiFromVisual(View);
                double dpiOffset = 0;
                if (dpi.X > 96)
                {
                    dpiOffset = dpi.X / 96d - 1;
                }
                return dpiOffset;
            }
            return 0;
        }

        /// <summary>
        /// Sets card sizes for the current mode and resets the page counters. changCurrentPage
        /// false keeps CurrentPage, while CurrentPageEx and KeyboardCurrentPage always go back to
        /// 1.
        /// </summary>
        private void InitPageInfo(bool changCurrentPage = true)
        {
            ClsAndItemModel.AllListItemColums = int.Parse(GlobalClass.Config.label_column);

            //计算分类的高宽
            if (ClsAndItemModel.ListIsItem)
            {
                //计算偏移, 开启了dpi缩放
                ClsAndItemModel.DpiOffset = CalcDipOffset();
                // Item list example: label_width 100 at offset 0.5 gives SingleWidth 91.5.
                // ControlHeight 572 gives SingleHeight 572 / 4 - 8 = 135.
                ClsAndItemModel.SingleWidth = Convert.ToSingle(GlobalClass.Config.label_width) - 8 - ClsAndItemModel.DpiOffset;
                if (ClsAndItemModel.ControlHeight > 0)
                {
                    ClsAndItemModel.SingleHeight = ClsAndItemModel.ControlHeight / ItemPageRow - 8;
                }
            }
            else
            {
                //横屏
                float vipWith = Convert.ToSingle(GlobalClass.Config.label_width) * int.Parse(GlobalClass.Config.label_column);
                // Category grid example: label_width 100 with 5 columns gives vipWith 500 and
                // SingleWidth 484 / 6 - 8 ≈ 72.7. ControlHeight 572 gives SingleHeight 560 / 8 - 8
                // = 62.
                ClsAndItemModel.SingleWidth = (vipWith - 16) / (int.Parse(GlobalClass.Config.label_column) + 1) - 8;
                ClsAndItemModel.SingleWidthEnd = (vipWith - 16) / (int.Parse(GlobalClass.Config.label_column) + 2) - 8;
                if (ClsAndItemModel.ControlHeight > 0)
                {
                    ClsAndItemModel.SingleHeight = (ClsAndItemModel.ControlHeight - 12) / ClsPageRow - 8;
                }
            }

            if (changCurrentPage)
            {
                //置当前页为第一页
                ClsAndItemModel.CurrentPage = 1;
            }

            ClsAndItemModel.CurrentPageEx = 1;
            ClsAndItemModel.KeyboardCurrentPage = 1;
        }

        /// <summary>
        /// Hides the message area and clears its text, but only if it is currently visible.
        /// </summary>
        private void ResetMsg()
        {
            //重置消息
            if (ClsAndItemModel.MsgVisible == Visibility.Visible)
            {
                ClsAndItemModel.MsgVisible = Visibility.Hidden;
                ClsAndItemModel.Msg = "";
            }
        }

        /// <summary>
        /// Picks the query box brush from application resources: the selected brush when true, the
        /// default otherwise.
        /// </summary>
        public void SetQueryText(bool isSelect = false)
        {
            if (isSelect)
            {
                ClsAndItemModel.QuerySelectForBush = Application.Current.Resources["PosViewPreItemSelectBack"].ToString();
            }
            else
            {
                ClsAndItemModel.QuerySelectForBush = Application.Current.Resources["PosViewPreQueryDefaultFor"].ToString();
            }
        }

        #region 刷新商品
        /// <summary>
        /// 刷新预选商品, 根据商品购物车
        /// </summary>
        /// <param name="obj"></param>
        private void CartRefreshPreItem(object obj)
        {
            // Marks the preset items found in a cart response and remembers their keys for later
            // refreshes. A failed or missing response leaves CartItemCodeList empty.
            CartItemCodeList = new List<string>();
            var isAiClsSelect = SinglePageItemClsList?.FirstOrDefault(x => x.IsCheck)?.IsAi == true;
            Response<CartDataModel> cartResponse = obj as Response<CartDataModel>;
            if (cartResponse != null && cartResponse.Code == CodeType.Success)
            {
                //清空预商品选中标志
                ClsAndItemModel.ListItem.ForEach(x => x.Check = false);
                // Itemlist is a ';'-separated list of keys, for example "A;B" gives ["A","B"]. A
                // missing list is treated as empty.
                string[] items = cartResponse.Data?.Itemlist?.Split(';') ?? new string[0];
                CartItemCodeList = items.ToList();
                foreach (var str in items)
                {
                    var preitem = ClsAndItemModel.ListItem.FirstOrDefault(x => x.Key == str);
                    //AI分类选中时不标记购物车商品
                    if (preitem != null && !isAiClsSelect)
                    {
                        preitem.Check = true;
                    }
                }

                // When the cart asks for a preset refresh, both refresh events are published. The
                // user-change one makes this view model run Load again.
                if (!string.IsNullOrEmpty(cartResponse.Data.Is_Preset_Item_Refresh) && cartResponse.Data.Is_Preset_Item_Refresh == "1")
                {
                    eventAggregator.GetEvent<CommonEvent>()
                            .Publish(EventsType.RefreshPreItemForSaleChange.ToString());
                    eventAggregator.GetEvent<CommonEvent>()
                        .Publish(EventsType.RefreshPreItemForUserChange.ToString());
                }

                //刷新预设商品改价，修改商品价格
                if (IsClickPreItem && cartResponse.Data.Is_Preset_Item_Refresh != "1" && cartResponse.Data?.List != null)
                {
                    if (cartResponse.Data?.List.Count > 0)
                    {
                        int selectIndex = -1;
                        if (int.TryParse(cartResponse.Data.Row_current, out selectIndex) && selectIndex > -1 && selectIndex < cartResponse.Data?.List.Count)
                        {
                            var selectItem = cartResponse.Data?.List[selectIndex];
                            var updateItem = ClsAndItemModel.ListItem.FirstOrDefault(o => o.Key == selectItem.key);
                            if (updateItem != null)
                            {
                                updateItem.Name = selectItem.Name;
                                updateItem.Sale_Price = selectItem.customer_display_org_price;
                                updateItem.Unit = selectItem.customer_display_unit;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取所有tab信息
        /// </summary>
        private void GetAllClsPageData(bool checktab = false)
        {
            // Rebuilds SinglePageItemClsList from the tab service. Cached startup data is used
            // once if present and cleared at the end, so later calls query the service.
            this.SinglePageItemClsList = new List<ItemCls>();
            var postData = new PreItemTabsModel();
            postData.token = GlobalClass.User.Token;
            Response<PresetItemTabsResultModel> result;
            if (GlobalClass.PreItemTabsInitData != null)
            {
                result = GlobalClass.PreItemTabsInitData;
            }
            else
            {
                result = this.dataService.GetTabsInfoList();
            }

            if (result?.Code == CodeType.Success)
            {
                // The list is filled on the UI thread. Errors inside are logged and leave whatever
                // was built so far.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        SinglePageItemClsList.Clear();
                        if (result?.Data?.Tabs != null)
                        {
                            // Category card width is label_width - 10, floored at 0. For example,
                            // 8 gives 0 and 100 gives 90.
                            float withCls = Convert.ToSingle(GlobalClass.Config.label_width) - 10 < 0 ? 0 : Convert.ToSingle(GlobalClass.Config.label_width) - 10;
                            for (int i = 0; i < result.Data.Tabs.Count; i++)
                            {
                                ItemCls model = new ItemCls
                                {
                                    ItemClsName = result.Data.Tabs[i].tab_name,
                                    tab_no = result.Data.Tabs[i].tab_no,
                                    IsAi = result.Data.Tabs[i].tab_no == "pos_ai",
                                    With = withCls,
                                    Row = i
                                };
                                SinglePageItemClsList.Add(model);
                            }
                            // Keeps the tab that was checked in the previous strip, matched by
                            // tab_no, falling back to the first tab. With no previous strip, the
                            // first tab is checked.
                            if (ItemClsModel.ListItemCls != null && ItemClsModel.ListItemCls.Count > 0)
                            {
                                if (ItemClsModel.ListItemCls.Any(o => o.IsCheck))
                                {
                                    var selectCls = ItemClsModel.ListItemCls.FirstOrDefault(o => o.IsCheck)?.tab_no;

                                    var selectItem = SinglePageItemClsList.FirstOrDefault(o => o.tab_no == selectCls);
                                    if (selectItem != null)
                                    {
                                        selectItem.IsCheck = true;
                                    }
                                    else if (SinglePageItemClsList.Any())
                                    {
                                        SinglePageItemClsList[0].IsCheck = true;
                                    }
                                }
                            }
                            else if (SinglePageItemClsList.Any())
                            {
                                SinglePageItemClsList[0].IsCheck = true;
                            }


                            if (!ClsAndItemModel.ListIsItem)
                            {
                                //是商品列表，计算全部商品页面
                                //测试发现，「全部商品」的列数假如是5行的话，分页器只能显示4行，会空出1行表示下一页，
                                //因为假如1行都不空出的话，无法理解是否已经是下一页了（极端情况：总数是20时，共4页，最后一页也是满满5行，和第一页看上去差不多）
                                var pageSize = (4 * ClsAndItemModel.AllListItemColums);
                                // Example with 5 columns: pageSize is 20. Twenty tabs give
                                // PageSize 20 and 1 page. Twenty-one tabs give PageSize 19 and (21
                                // + 18) / 19 = 2 pages.
                                ClsAndItemModel.PageSize = SinglePageItemClsList.Count <= pageSize ? pageSize : (pageSize - 1);
                                ClsAndItemModel.TotalPage = (SinglePageItemClsList.Count + ClsAndItemModel.PageSize - 1) / ClsAndItemModel.PageSize;
                                ClsAndItemModel.PageVisbile = ClsAndItemModel.TotalPage > 1 ? Visibility.Visible : Visibility.Hidden;
                                // Opens on the page holding the checked tab. For example, index 19
                                // with PageSize 19 gives page 2.
                                ClsAndItemModel.CurrentPage = SinglePageItemClsList.FindIndex(p => p.IsCheck) / ClsAndItemModel.PageSize + 1;
                            }
                        }

                        if (SinglePageItemClsList.Count == 0)
                        {
                            ClsAndItemModel.CurrentPageEx = 1;
                            ClsAndItemModel.CurrentPage = 1;
                            ClsAndItemModel.KeyboardCurrentPage = 1;
                            ClsAndItemModel.PageVisbile = Visibility.Hidden;
                        }

                        // Fills the visible grid page from CurrentPage and PageSize.
                        ClsAndItemModel.ClsPageList = new ObservableCollection<ItemCls>(SinglePageItemClsList?.Skip((ClsAndItemModel.CurrentPage - 1) * ClsAndItemModel.PageSize).Take(ClsAndItemModel.PageSize).ToList());

                    }
                    catch (Exception ex)
                    {
                        logger?.Info($"刷新预设商品分类失败:{ex.Message}");
                    }
                });
            }

            if (GlobalClass.PreItemTabsInitData != null)
            {
                GlobalClass.PreItemTabsInitData = null;
            }
        }

        /// <summary>
        /// Loads the second-level tabs for a first-level tab and shows their first page. It does
        /// nothing for a blank tab or when second-level tabs are disabled.
        /// </summary>
        private void GetEndTabListData(string tab_no)
        {
            if (string.IsNullOrWhiteSpace(tab_no) || !ClsAndItemModel.ShowEndTabList)
            {
                return;
            }
            var result = dataService.GetEndTabsInfoList(tab_no);
            if (result?.Code == CodeType.Success)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ItemClsModel.EndTabList?.Clear();
                    ItemClsModel.EndTabList_Pagination?.Clear();
                    // The previous tabs are cleared first, so the list holds only this tab's
                    // children. Each child starts unchecked.
                    foreach (var item in result.Data?.Tabs)
                    {
                        ItemClsModel.EndTabList.Add(new ItemCls { ItemClsName = item.tab_name, tab_no = item.tab_no, IsCheck = false });
                    }
                    int pageSize = (4 * ClsAndItemModel.AllListItemColums);
                    ClsAndItemModel.CurrentPage_End = 1;
                    // Same paging rule as the category grid. For example, 4 rows of 5 give 20 per
                    // page, or 19 once there are more than 20 tabs.
                    ClsAndItemModel.PageSize_End = ItemClsModel.EndTabList.Count <= pageSize ? pageSize : (pageSize - 1);
                    ClsAndItemModel.TotalPage_End = (ItemClsModel.EndTabList.Count + ClsAndItemModel.PageSize_End - 1) / ClsAndItemModel.PageSize_End;
                    ItemClsModel.EndTabList_Pagination = new ObservableCollection<ItemCls>(ItemClsModel.EndTabList?.Skip((ClsAndItemModel.CurrentPage_End - 1) * ClsAndItemModel.PageSize_End).Take(ClsAndItemModel.PageSize_End).ToList());
                    if (ItemClsModel?.EndTabList?.Count > ClsAndItemModel.EndCurrentIndex && ClsAndItemModel.EndCurrentIndex >= 0)
                    {
                        // EndCurrentIndex is used as an index into the full list of
                        // second-level tabs. Callers reset it to 0 before reloading, so a fresh
                        // load checks the first tab.
                        ItemClsModel.EndTabList[ClsAndItemModel.EndCurrentIndex].IsCheck = true;
                    }
                    // The expand button appears only when the tabs exceed label_column + 1. For
                    // example, 7 tabs with 5 columns show it.
                    ClsAndItemModel.ShowEndAllCls = ItemClsModel?.EndTabList?.Count > Convert.ToInt32(GlobalClass.Config.label_column) + 1;
                });
            }
        }

        /// <summary>
        /// 刷新预选商品
        /// </summary>
        public void RefreshPreItem(string isai = "0", string key = "", string tab = "1", bool queryStr = true, decimal qty = 0)
        {
            // Fetches items for the checked category, a search or an AI result. isai "1" marks AI
            // items. key carries AI codes. An empty tab means the hot list. queryStr false drops
            // the search text. qty is the weight to price by.
            try
            {
                // With AI enabled, an empty-tab (hot list) request is dropped.
                if (string.IsNullOrWhiteSpace(tab) && _aiService.IsOpenAi())
                {
                    return;
                }
                // A one-character search empties the list and resets paging without calling the
                // service. Two or more characters are searched.
                if (ClsAndItemModel.IsQuery && !string.IsNullOrEmpty(ClsAndItemModel.QueryStr) && ClsAndItemModel.QueryStr.Length == 1)
                {
                    ClsAndItemModel.ListItem.Clear();
                    ClsAndItemModel.TotalPage = 1;
                    ClsAndItemModel.PageVisbile = Visibility.Hidden;
                    ClsAndItemModel.KeyBoardPageEx = Visibility.Collapsed;
                    ClsAndItemModel.CurrentPage = 1;
                    ClsAndItemModel.CurrentPageEx = 1;
                    ResetMsg();
                    return;
                }

                Response<QueryPresetItemResultModel> result;
                List<Item> itempList = new List<Item>();
                var curCls = ItemClsModel.ListItemCls?.FirstOrDefault(o => o.IsCheck); //当前选中类别

                QueryPreItemModel postData = new QueryPreItemModel();
                // Search mode with an empty tab sends an empty tab with mode "1". Every other case
                // sends the checked category with CurMode.
                postData.tab = ClsAndItemModel.IsQuery && string.IsNullOrWhiteSpace(tab) ? tab : curCls?.tab_no;
                postData.page = ClsAndItemModel.IsQuery ? ClsAndItemModel.KeyboardCurrentPage : ClsAndItemModel.CurrentPage;
                postData.key = ClsAndItemModel.IsQuery ? ClsAndItemModel.QueryStr : "";
                if (!queryStr)
                {
                    postData.key = "";
                }
                postData.token = GlobalClass.User.Token;
                postData.is_ai = isai;
                postData.mode = ClsAndItemModel.IsQuery && string.IsNullOrWhiteSpace(tab) ? "1" : ClsAndItemModel.CurMode;
                postData.show_mode = ClsAndItemModel.IsQuery ? "1" : "0";
                postData.qty = qty;
                logger?.Info("是否AI：" + isai);

                // AI requests replace the key with the recognised codes and force mode "0".
                if (isai == "1" && !string.IsNullOrEmpty(key))
                {
                    postData.key = key;
                    postData.mode = "0";
                }

                // The page and show_mode chosen above are overwritten here by keyboard visibility,
                // as in AiWeightStableHandle.
                if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
                {
                    postData.page = ClsAndItemModel.KeyboardCurrentPage;
                    postData.show_mode = "1";
                }
                else
                {
                    postData.page = ClsAndItemModel.CurrentPage;
                    postData.show_mode = "0";
                }

                if (string.IsNullOrWhiteSpace(tab))
                {
                    result = dataService.GetHotList(postData);
                }
                else
                {
                    result = dataService.GetPresetList(postData);
                }
                if (Tablet.TabletDevices.Count > 0)
                {
                    logger.Info(string.Format("触摸设备数量{0}", Tablet.TabletDevices.Count));
                }

                // Results are mapped on the UI thread because ListItem and the paging properties
                // are bound.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    {
                        if (result?.Code == CodeType.Success)
                        {
                            if (result.Data.List != null)
                            {
                                foreach (var item in result.Data.List)
                                {
                                    Item temp = item.Adapt<Item>();
                                    // Items in the AI category are never marked as in the cart.
                                    temp.Check = item.Select == "1" && curCls?.IsAi != true;
                                    temp.Key = item.key;
                                    temp.IsAI = isai == "1" ? true : false;
                                    temp.Result_AiNoNew = item.ai_code_new;
                                    temp.SaleAmount = item.amount;
                                    if (!string.IsNullOrEmpty(temp.SaleAmount))
                                    {
                                        temp.IsShowSaleAmount = true;
                                    }
                                    else
                                    {
                                        temp.IsShowSaleAmount = false;
                                    }
                                    if (isai == "1")
                                    {
                                        UpdateAiNameFontSize(temp);
                                    }
                                    itempList.Add(temp);
                                }
                                // Paging is taken from the server: TotalPage 3 shows the pager,
                                // and TotalPage 1 hides it.
                                ClsAndItemModel.TotalPage = Convert.ToInt32(result.Data.Page_Total);
                                ClsAndItemModel.PageVisbile = ClsAndItemModel.TotalPage > 1 ? Visibility.Visible : Visibility.Hidden;
                                ClsAndItemModel.KeyBoardPageEx = ClsAndItemModel.TotalPage > 1 ? Visibility.Visible : Visibility.Collapsed;
                                ClsAndItemModel.CurrentPage = Convert.ToInt32(result.Data.Page);
                                ClsAndItemModel.CurrentPageEx = Convert.ToInt32(result.Data.Page);
                            }
                            if (!string.IsNullOrEmpty(result.Data.board_page))
                            {
                                ClsAndItemModel.KeyboardCurrentPage = Convert.ToInt32(result.Data.board_page);
                            }
                            // AI results never page. In picture mode, each item's image comes from
                            // AiPicPath/Key.jpg if it exists and is non-empty, then from a
                            // matching local path, then from the match's URL.
                            if (isai == "1")
                            {
                                ClsAndItemModel.PageVisbile = Visibility.Hidden;
                                ClsAndItemModel.KeyBoardPageEx = Visibility.Collapsed;
                                //添加AI图片
                                if (GlobalClass.IsShowPic == "1")
                                {
                                    itempList.ForEach(item =>
                                    {
                                        var currentImageUrl = Path.Combine(GlobalClass.AiPicPath, item.Key + ".jpg");
                                        if (IsImageExist(currentImageUrl))
                                        {
                                            item.AiImageUrl = currentImageUrl;
                                        }
                                        else
                                        {
                                            var aiMatchImage = GlobalClass.AiMatchImages.FirstOrDefault(x => x.Key == item.Key);
                                            if (aiMatchImage != null && !string.IsNullOrEmpty(aiMatchImage.Path) && IsImageExist(aiMatchImage.Path))
                                            {
                                                item.AiImageUrl = aiMatchImage.Path;
                                            }
                                            else
                                            {
                                                item.AiImageUrl = aiMatchImage?.Url;
                                            }
                                        }
                                    });

                                }
                            }
                            // In search mode the normal pager stays hidden, and with the keyboard
                            // showing the displayed page follows the keyboard page.
                            if (ClsAndItemModel.IsQuery)
                            {
                                ClsAndItemModel.PageVisbile = Visibility.Hidden;
                            }
                            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
                            {
                                ClsAndItemModel.CurrentPageEx = ClsAndItemModel.KeyboardCurrentPage;
                            }

                            // Keys seen in the last cart refresh are checked as well, except under
                            // the AI category.
                            if (CartItemCodeList != null && CartItemCodeList.Count > 0 && itempList != null && itempList.Count > 0)
                            {
                                itempList.ForEach(o =>
                                {
                                    if (CartItemCodeList.Contains(o.Key) & curCls?.IsAi != true)
                                    {
                                        o.Check = true;
                                    }
                                });
                            }
                            ClsAndItemModel.ListItem = new ObservableCollection<Item>(itempList);
                            ResetMsg();
                        }
                        else
                        {
                            // On failure, AI and search results show the service message. A normal
                            // category gets an empty list. Paging is hidden, and the keyboard is
                            // set to match search mode.
                            if (isai == "1")
                            {
                                ClsAndItemModel.MsgVisible = Visibility.Visible;
                                ClsAndItemModel.Msg = result?.Message;
                            }
                            else
                            {
                                if (ClsAndItemModel.IsQuery)
                                {
                                    ClsAndItemModel.MsgVisible = Visibility.Visible;
                                    ClsAndItemModel.Msg = result?.Message;
                                }
                                else
                                {
                                    ClsAndItemModel.ListItem = new ObservableCollection<Item>(itempList);
                                }
                            }
                            if (ClsAndItemModel.PageVisbile == Visibility.Visible)
                            {
                                ClsAndItemModel.PageVisbile = Visibility.Hidden;
                            }
                            ClsAndItemModel.KeyBoardPageEx = Visibility.Collapsed;

                            SetKeyborder(ClsAndItemModel.IsQuery);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                logger?.Info("刷新预设商品失败:" + ex.Message);
            }

            // Clearing the cached list here means the next RefreshTabListItem call queries the
            // service.
            if (GlobalClass.PreItemListInitData != null)
            {
                GlobalClass.PreItemListInitData = null;
            }
        }

        /// <summary>
        /// Switches the item list to the AI layout, with or without pictures depending on
        /// IsShowPic.
        /// </summary>
        private void UpdateAiItem()
        {
            IsAiAmountShow = _aiService.IsAiAmountShow();
            if (GlobalClass.IsShowPic == "1")
            {
                UpdateAiWithPic();
            }
            else
            {
                UpdateAiItemDefalt();
            }
        }

        /// <summary>
        /// Picture layout: 3, 5 and 7 columns use 2 rows of 2, 3 and 4 cards. Any other column
        /// count keeps 1 by 1 with a spacing of 8.
        /// </summary>
        private void UpdateAiWithPic()
        {
            float vipWith = Convert.ToSingle(GlobalClass.Config.label_width);
            int allControlCount = int.Parse(GlobalClass.Config.label_column); //控件一行的个数
            int line = 1;
            int cloumn = 1;
            float space = 8;

            ClsAndItemModel.ItemTemplate = "itemAitemplatewithpic";
            if (GlobalClass.Config.label_column == "3")
            {
                line = 2;
                cloumn = 2;
                ClsAndItemModel.NameFontSize = 40;//名称 
                ClsAndItemModel.CodeFontSize = 24;//sku
                ClsAndItemModel.PriceFontSize = 28;//价格
                ClsAndItemModel.PriceDecFontSize = 24;//价格
                if (_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }
            }
            else if (GlobalClass.Config.label_column == "5")
            {
                line = 2;
                cloumn = 3;
                space = 25;
                ClsAndItemModel.NameFontSize = 40;//名称 
                ClsAndItemModel.CodeFontSize = 24;//sku
                ClsAndItemModel.PriceFontSize = 28;//价格
                ClsAndItemModel.PriceDecFontSize = 24;//价格
                if (_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }

            }
            else if (GlobalClass.Config.label_column == "7")
            {
                line = 2;
                cloumn = 4;
                space = 33.25f;
                ClsAndItemModel.NameFontSize = 40;//名称 
                ClsAndItemModel.CodeFontSize = 24;//sku
                if (_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }
            }

            //ListView的padding使用.
            ClsAndItemModel.SingleWidth = ((ActualWidth + 8d) / cloumn) - 9;
            if (ClsAndItemModel.ControlHeight > 0)
            {
                ClsAndItemModel.SingleHeight = (ClsAndItemModel.ControlHeight - 12) / line - 5;
            }
            ClsAndItemModel.SingleImageWidth = ClsAndItemModel.SingleWidth - space * 2;
            ClsAndItemModel.SingleImageHeight = ClsAndItemModel.SingleImageWidth * 3 / 4;
            //隐藏分页
            ClsAndItemModel.PageVisbile = Visibility.Hidden;
            ResetMsg();
        }

        /// <summary>
        /// Text-only AI layout: 3 columns use 2 by 3 cards, while 5 and 7 use 3 by 2. Price fonts
        /// are set when the amount is hidden, and amount fonts when it is shown.
        /// </summary>
        private void UpdateAiItemDefalt()
        {
            float vipWith = Convert.ToSingle(GlobalClass.Config.label_width) * int.Parse(GlobalClass.Config.label_column); //每列的额宽度
            int line = 1;
            int cloumn = 1;

            ClsAndItemModel.ItemTemplate = "itemAitemplate";
            if (GlobalClass.Config.label_column == "3")
            {
                cloumn = 2;
                line = 3;
                ClsAndItemModel.NameFontSize = 48;//名称
                ClsAndItemModel.CodeFontSize = 28;//sku
                if (!_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.PriceFontSize = 36;//价格;
                    ClsAndItemModel.PriceDecFontSize = 26;//价格小数
                }
                else
                {
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }
            }
            else if (GlobalClass.Config.label_column == "5")
            {
                cloumn = 3;
                line = 2;
                ClsAndItemModel.NameFontSize = 68;//名称
                ClsAndItemModel.CodeFontSize = 30;//sku
                if (!_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.PriceFontSize = 56;//价格
                    ClsAndItemModel.PriceDecFontSize = 32;//价格小数
                }
                else
                {
                    //显示总价
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }
            }
            else if (GlobalClass.Config.label_column == "7")
            {
                cloumn = 3;
                line = 2;
                ClsAndItemModel.NameFontSize = 68;//名称
                ClsAndItemModel.CodeFontSize = 48;//sku
                if (!_aiService.IsAiAmountShow())
                {
                    ClsAndItemModel.PriceFontSize = 56;//价格
                    ClsAndItemModel.PriceDecFontSize = 32;//价格小数
                }
                else
                {
                    //显示总价
                    ClsAndItemModel.AmtFontSize = 40;//总价
                    ClsAndItemModel.AmtDecFontSize = 36;
                }
            }
            //ListView的padding使用.
            ClsAndItemModel.SingleWidth = ((vipWith - 16) / cloumn - 5);
            //设置高度
            if (ClsAndItemModel.ControlHeight > 0)
            {
                ClsAndItemModel.SingleHeight = (ClsAndItemModel.ControlHeight - 12) / line - 5;
            }
            //隐藏分页
            ClsAndItemModel.PageVisbile = Visibility.Hidden;
            ResetMsg();
        }

        /// <summary>
        /// 根据文本的长度修改文本的字体大小
        /// </summary>
        /// <param name="item"></param>
        private void UpdateAiNameFontSize(Item item)
        {
            // Without pictures: names of up to 8 characters use 46, up to 14 use 40, longer use
            // 30, and names over 20 are cut to 20. For example, a 25-character name becomes 20
            // characters at size 30.
            if (GlobalClass.IsShowPic != "1")
            {
                if (item.Name.Length <= 8)
                {
                    item.AiNameFontSize = 46;
                }
                else if (item.Name.Length <= 14)
                {
                    item.AiNameFontSize = 40;
                }
                else
                {
                    if (item.Name.Length > 20)
                    {
                        item.Name = item.Name.Substring(0, 20);
                    }
                    item.AiNameFontSize = 30;
                }
            }
            else
            {
                // With pictures: up to 14 characters use 40 and longer use 30. Names over 20 are
                // also cut to 20 characters.
                if (item.Name.Length <= 14)
                {
                    item.AiNameFontSize = 40;
                }
                else
                {
                    item.AiNameFontSize = 30;
                }

                if (item.Name.Length > 20)
                {
                    item.Name = item.Name.Substring(0, 20);
                }
            }
        }
        /// <summary>
        /// 上一页
        /// </summary>
        protected void ItemUp()
        {
            // The keyboard page or the normal page moves back by one. Only the category grid
            // clamps at page 1; item lists get their page from the server reply.
            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
            {
                ClsAndItemModel.KeyboardCurrentPage--;
            }
            else
            {
                ClsAndItemModel.CurrentPage--;
            }
            if (!ClsAndItemModel.ListIsItem)
            {
                if (ClsAndItemModel.CurrentPage < 1)
                {
                    ClsAndItemModel.CurrentPage = 1;
                }
                ClsAndItemModel.ClsPageList = new ObservableCollection<ItemCls>(SinglePageItemClsList?.Skip((ClsAndItemModel.CurrentPage - 1) * ClsAndItemModel.PageSize).Take(ClsAndItemModel.PageSize).ToList());
            }
            else
            {
                if (ClsAndItemModel.IsQuery)
                {
                    if (!string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr))
                    {
                        // Search paging uses tab "1" (the checked category) when there is text,
                        // and an empty tab (the hot list) otherwise.
                        RefreshPreItem("0", "", "1", true, decimal.Zero);
                    }
                    else
                    {
                        RefreshPreItem("0", "", "", true, decimal.Zero);
                    }
                }
                else
                {
                    //更新预设商品
                    var curTab_no = ItemClsModel?.ListItemCls?.FirstOrDefault(p => p.IsCheck)?.tab_no;
                    if (!string.IsNullOrWhiteSpace(curTab_no))
                    {
                        // Outside search, the second-level tabs are reloaded first and then the
                        // items for the checked second-level tab. EndCurrentIndex keeps the same
                        // tab checked.
                        GetEndTabListData(curTab_no);
                        RefreshTabListItem(curTab_no, ItemClsModel?.EndTabList?.FirstOrDefault(p => p.IsCheck)?.tab_no);
                    }
                }
            }
            if (!ClsAndItemModel.IsQuery)
            {
                OnPreAction?.Invoke();
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        protected void ItemDown()
        {
            // The counterpart of ItemUp. Only the category grid clamps, for example page 3 of 2
            // goes back to 2.
            if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
            {
                ClsAndItemModel.KeyboardCurrentPage++;
            }
            else
            {
                ClsAndItemModel.CurrentPage++;
            }
            if (!ClsAndItemModel.ListIsItem)
            {
                if (ClsAndItemModel.CurrentPage > ClsAndItemModel.TotalPage)
                {
                    ClsAndItemModel.CurrentPage = ClsAndItemModel.TotalPage;
                }
                ClsAndItemModel.ClsPageList = new ObservableCollection<ItemCls>(SinglePageItemClsList?.Skip((ClsAndItemModel.CurrentPage - 1) * ClsAndItemModel.PageSize).Take(ClsAndItemModel.PageSize).ToList());
            }
            else
            {
                if (ClsAndItemModel.IsQuery)
                {
                    if (!string.IsNullOrWhiteSpace(ClsAndItemModel.QueryStr))
                    {
                        RefreshPreItem("0", "", "1", true, decimal.Zero);
                    }
                    else
                    {
                        RefreshPreItem("0", "", "", true, decimal.Zero);
                    }
                }
                else
                {
                    //更新预设商品
                    var curTab_no = ItemClsModel?.ListItemCls?.FirstOrDefault(p => p.IsCheck)?.tab_no;
                    if (!string.IsNullOrWhiteSpace(curTab_no))
                    {
                        GetEndTabListData(curTab_no);
                        RefreshTabListItem(curTab_no, ItemClsModel?.EndTabList?.FirstOrDefault(p => p.IsCheck)?.tab_no);
                    }
                }
            }
            if (!ClsAndItemModel.IsQuery)
            {
                OnPreAction?.Invoke();
            }
        }

        /// <summary>
        /// 分类选中
        /// </summary>
        /// <param name="obj"></param>
        private void SelectItemCls(object obj)
        {
            // Always switches to the item list and closes the second-level expansion. If a
            // category is given, it is checked and its second-level tabs, items and cart marks are
            // reloaded. With null, the list is cleared and paging hidden.
            if (!ClsAndItemModel.ListIsItem)
            {
                ClsAndItemModel.ListIsItem = true;
            }
            if (ClsAndItemModel.ExpandEndTab_IsChecked)
            {
                ClsAndItemModel.ExpandEndTab_IsChecked = false;
            }
            InitPageInfo();
            SetPreItemFontSize();
            EventOperator?.Invoke("datatemplate");
            if (obj is ItemCls model)
            {
                ItemClsModel.ListItemCls?.ForEach(x =>
                {
                    x.IsCheck = false;
                });
                var itemCls = ItemClsModel.ListItemCls?.FirstOrDefault(x => x.tab_no == model.tab_no);
                if (itemCls != null)
                {
                    itemCls.IsCheck = true;
                    // The AI tab switches to the AI layout before its items are requested.
                    if (itemCls.tab_no == "pos_ai")
                    {
                        UpdateAiItem();
                    }
                    GetEndTabListData(itemCls?.tab_no);
                    //更新预设商品
                    RefreshTabListItem(itemCls.tab_no, ItemClsModel?.EndTabList?.FirstOrDefault(p => p.IsCheck)?.tab_no);
                    // A cart refresh follows, so CartRefreshPreItem can mark the items that were
                    // just loaded.
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
                }
            }
            else
            {
                ClsAndItemModel?.ListItem?.Clear();
                ClsAndItemModel.PageVisbile = Visibility.Hidden;
            }
        }

        private void SelectEndTabItem(object obj)
        {
            // The normal template is restored only if another template, such as the AI one, is
            // active.
            InitPageInfo();
            if (ClsAndItemModel.ItemTemplate != "itemtemplate")
            {
                SetPreItemFontSize();
                EventOperator?.Invoke("datatemplate");
            }
            if (obj is ItemCls model)
            {
                ItemClsModel.EndTabList?.ForEach(x =>
                {
                    x.IsCheck = false;
                });
                var itemCls = ItemClsModel.EndTabList?.FirstOrDefault(x => x.tab_no == model.tab_no);
                if (itemCls != null)
                {
                    itemCls.IsCheck = true;
                    // The index is kept so later reloads through GetEndTabListData, such as page
                    // changes, check the same second-level tab.
                    ClsAndItemModel.EndCurrentIndex = ItemClsModel.EndTabList.IndexOf(itemCls);
                    //更新预设商品
                    RefreshTabListItem(ItemClsModel?.ListItemCls?.FirstOrDefault(p => p.IsCheck)?.tab_no, itemCls.tab_no);
                    if (ClsAndItemModel.ExpandEndTab_IsChecked)
                    {
                        // When chosen from the expanded grid, the strip scrolls to the tab and the
                        // grid closes.
                        View.endTabList.ScrollIntoView(itemCls);
                        ClsAndItemModel.ExpandEndTab_IsChecked = false;
                    }
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
                }
            }
            else
            {
                ClsAndItemModel?.ListItem?.Clear();
                ClsAndItemModel.PageVisbile = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 更新商品列表
        /// </summary>
        /// <param name="tabno">栏位号, 少用</param>
        private void RefreshTabListItem(string tabno, string tab_end)
        {
            //查询状态下时，只输入1个字符时，不刷新商品内容
            if (ClsAndItemModel.IsQuery && !string.IsNullOrEmpty(ClsAndItemModel.QueryStr) && ClsAndItemModel.QueryStr.Length == 1)
            {
                ClsAndItemModel.ListItem.Clear();
                ClsAndItemModel.TotalPage = 1;
                ClsAndItemModel.PageVisbile = Visibility.Hidden;
                ClsAndItemModel.KeyBoardPageEx = Visibility.Collapsed;
                ClsAndItemModel.CurrentPage = 1;
                ClsAndItemModel.CurrentPageEx = 1;
                ResetMsg();
                return;
            }

            Response<QueryPresetItemResultModel> result;
            List<Item> itempList = new List<Item>();
            QueryPreItemModel postData = new QueryPreItemModel();
            postData.tab = tabno;
            postData.page = ClsAndItemModel.CurrentPage;
            postData.token = GlobalClass.User.Token;
            // Tab item requests send no AI flag and no show mode, so keyboard paging settings are
            // not part of this request.
            postData.is_ai = null;
            postData.show_mode = null;
            postData.tab_end = tab_end;
            if (GlobalClass.PreItemListInitData != null)
            {
                result = GlobalClass.PreItemListInitData;
            }
            else
            {
                result = dataService.GetTabItems(postData);
            }
            // Cart marks are suppressed while the AI category is checked, for both the server's
            // Select flag and CartItemCodeList.
            var isAiClsSelect = SinglePageItemClsList?.FirstOrDefault(x => x.IsCheck)?.IsAi == true;
            if (result?.Code == CodeType.Success)
            {
                if (result.Data.List != null)
                {
                    foreach (var item in result.Data.List)
                    {
                        Item temp = item.Adapt<Item>();
                        temp.Check = item.Select == "1" && !isAiClsSelect;
                        temp.Key = item.key;
                        itempList.Add(temp);
                    }
                }
                ClsAndItemModel.TotalPage = Convert.ToInt32(result.Data.Page_Total);
                ClsAndItemModel.PageVisbile = ClsAndItemModel.TotalPage > 1 ? Visibility.Visible : Visibility.Hidden;
                ClsAndItemModel.KeyBoardPageEx = ClsAndItemModel.TotalPage > 1 ? Visibility.Visible : Visibility.Collapsed;
                ClsAndItemModel.CurrentPage = Convert.ToInt32(result.Data.Page);
                ClsAndItemModel.CurrentPageEx = Convert.ToInt32(result.Data.Page);
                if (!string.IsNullOrEmpty(result.Data.board_page))
                {
                    ClsAndItemModel.KeyboardCurrentPage = Convert.ToInt32(result.Data.board_page);
                }
                if (ClsAndItemModel.IsQuery)
                {
                    ClsAndItemModel.PageVisbile = Visibility.Hidden;
                }
                if (ClsAndItemModel.KeybordVisible == Visibility.Visible)
                {
                    ClsAndItemModel.CurrentPageEx = ClsAndItemModel.KeyboardCurrentPage;
                }

                if (CartItemCodeList != null && CartItemCodeList.Count > 0 && itempList != null && itempList.Count > 0)
                {
                    itempList.ForEach(o =>
                    {
                        if (CartItemCodeList.Contains(o.Key) && !isAiClsSelect)
                        {
                            o.Check = true;
                        }
                    });
                }
                ClsAndItemModel.ListItem = new ObservableCollection<Item>(itempList);
                ResetMsg();
            }
            else
            {
                if (ClsAndItemModel.IsQuery)
                {
                    ClsAndItemModel.MsgVisible = Visibility.Visible;
                    ClsAndItemModel.Msg = result?.Message;
                }
                else
                {
                    ClsAndItemModel.ListItem = new ObservableCollection<Item>(itempList);
                }

                if (ClsAndItemModel.PageVisbile == Visibility.Visible)
                {
                    ClsAndItemModel.PageVisbile = Visibility.Hidden;
                }
                SetKeyborder(ClsAndItemModel.IsQuery);
            }
            if (GlobalClass.PreItemListInitData != null)
            {
                GlobalClass.PreItemListInitData = null;
            }
        }

        #endregion

        #region AI学习页面
        /// <summary>
        /// Edit mode opens only when the current AI type supports deletion, and only the given item
        /// is marked as Edit.
        /// </summary>
        public void ShowEditAiStudy(Item item)
        {
            var aiType = _aiService.CurrentAiType();
            if (aiType != null && aiType.SupportDelete)
            {
                ClsAndItemModel.ListItem.ForEach(x => x.Edit = false);
                item.Edit = true;
                IsEdit = true;
            }
        }

        private void DeleteItem(object obj)
        {
            if (obj is Item item)
            {
                try
                {
                    // The AI service deletes the learned result for the item's codes and name. Any
                    // exception shows the error tip instead.
                    var result = _aiService.DeleteOrClearData(new DeleteDto
                    {
                        AICode = item.Code,
                        AICodeNew = item.Result_AiNoNew,
                        Name = item.Name,
                    });
                    if (result.Status)
                    {
                        ClsAndItemModel.ListItem.Remove(item);
                        // The remaining item codes, or null when none are left, go back through
                        // AiResult as a Code "0" result.
                        var picCode = ClsAndItemModel.ListItem.Count > 0 ? (from x in ClsAndItemModel.ListItem select x.Code).ToList() : null;
                        var aiResult = new AiResultData
                        {
                            Code = "0",
                            Items = picCode,
                        };
                        AiResult(aiResult, true);
                        eventAggregator.GetEvent<TipsEvent>().Publish(new TipData
                        {
                            IconType = "1",
                            Message = "删除学习结果成功！"
                        });
                    }
                }
                catch (Exception)
                {
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData
                    {
                        IconType = "3",
                        Message = "删除学习异常！"
                    });
                }
            }
        }

        private bool IsImageExist(string path)
        {
            bool flag = false;
            // Zero-length files count as missing, so an empty image is never shown.
            if (File.Exists(path) && new FileInfo(path).Length > 0)
            {
                flag = true;
            }
            return flag;
        }
        #endregion

        #region 拍照逻辑
        /// <summary>
        /// Takes a frame from camera 0. On reply code "0", the Base64 image is shown in the view.
        /// Otherwise the camera message is shown.
        /// </summary>
        private void SetPic()
        {
            ClsAndItemModel.CameraMessage = string.Empty;
            _aiService.SetCamera(0);
            var camera = _aiService.GetScaleBitmap();
            if (camera.Code == "0")
            {
                View.img.Source = ControlHelper.decodeBase64ToImage(camera.ImageBase64);
            }
            else
            {
                ClsAndItemModel.CameraMessage = camera.Message;
            }
        }

        private void ReTakePic()
        {
            SetPic();
        }

        private void ApplyPic()
        {
            try
            {
                // The photo is saved as AiPicPath/Key.jpg, the first path RefreshPreItem checks in
                // picture mode.
                if (ClsAndItemModel.TakePicitem != null && View.img.Source != null)
                {
                    //保存的路径
                    string fileNewName = Path.Combine(GlobalClass.AiPicPath, ClsAndItemModel.TakePicitem.Key + ".jpg");
                    //保存为图片
                    ImageHelper.SaveImageSourceAsPng(View.img.Source, fileNewName);

                    var item = ClsAndItemModel.ListItem.FirstOrDefault(x => x.Key == ClsAndItemModel.TakePicitem.Key);
                    if (null != item)
                    {
                        //这样设置为了刷新照片
                        item.AiImageUrl = "";
                        item.AiImageUrl = fileNewName;
                    }
                }
            }
            finally
            {
                // Edit mode always ends, even if saving fails, so taps and AI results are handled
                // again.
                ClsAndItemModel.ShowTakePic = Visibility.Collapsed;
                ClsAndItemModel.ListItem.ForEach(x => x.Edit = false);
                this.IsEdit = false;
            }
        }
        #endregion
    }
}
