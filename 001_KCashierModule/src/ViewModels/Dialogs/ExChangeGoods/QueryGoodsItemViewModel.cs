/*
 * Drives a goods query screen that is shown inside the "ContentRegion" navigation region.
 * QueryItem sends the typed code to the data service and fills DataModel.ListItems with every
 * match. DataModel.Items is the visible page cut from that list, eight rows at a time. Row
 * selection, the up/down keys and page turns all work on DataModel's CurrentIndex and page
 * counters, with hotOperate carrying the key direction into the page-change handler. ItemExChange
 * submits the selected row's key, and the "type" in the reply decides which view the region
 * navigates to next. OnNavigatedTo refills the search text from navigation parameters.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.ExChangeGoods;
using K.CashierModule.Views.Dialogs.ExchangeGoods;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Service;
using K.Model.Responses;
using K.Model.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using K.Core.Events;
using K.CashierModule.Views;

namespace K.CashierModule.ViewModels.Dialogs.ExChangeGoods
{
    /// <summary>
    /// 商品查询
    /// </summary>
    class QueryGoodsItemViewModel : BaseViewModel, INavigationAware
    {
        #region 变量
        /// <summary>
        /// 数据获取接口实现类
        /// </summary>
        public IDataService dataService;
        /// <summary>
        /// 停靠对话框
        /// </summary>
        public IDialogService dialogService;
        /// <summary>
        /// 界面跳转
        /// </summary>
        IRegionManager regionManager;
        /// <summary>
        /// 跳转基本区域
        /// </summary>
        private IRegion region;
        /// <summary>
        /// 当前界面
        /// </summary>
       private QueryGoodsItemView CurrentView;
        /// <summary>
        /// 热敏键的确定按钮
        /// </summary>
        public string hotOperate;
        /// <summary>
        /// Copy of the search text taken at the start of each QueryItem call.
        /// </summary>
        public string LastTimeStr;
        #endregion
        #region 绑定
        /// <summary>
        /// 模型
        /// </summary>
        public QueryGoodsItemModel DataModel { get; set; }
        /// <summary>
        /// 兑换/提货命令
        /// </summary>
        public DelegateCommand ItemExChangeCommand { get; set; }
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 查询命令
        /// </summary>
        public DelegateCommand QueryItemCommand { get; set; }
        /// <summary>
        /// 选择命令
        /// </summary>
        public DelegateCommand<object> SelectCommand { get; set; }
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand<QueryGoodsItemView> LoadCommand
        {
            // Each read creates a new Lazy and takes its value at once, so every read returns a
            // new command bound to LoadData.
            get
            {
                return new Lazy<DelegateCommand<QueryGoodsItemView>>(() =>
                {
                    return new DelegateCommand<QueryGoodsItemView>(LoadData);
                }).Value;
            }
        }
        /// <summary>
        /// 卸载命令
        /// </summary>
        public DelegateCommand UnloadCommand
        {
            // Built the same way as LoadCommand, here bound to UnloadData.
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(UnloadData);
                }).Value;
            }
        }
        /// <summary>
        /// 翻页
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageCommand
        {
            get
            {
                // The page argument's Info is the 1-based page number requested by the pagination
                // control; PageDataMethod cuts that slice from ListItems.
                return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
                {
                    return new DelegateCommand<FunctionEventArgs<int>>(PageDataMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 热敏键Up,Down
        /// </summary>
        public DelegateCommand UpDownGoodsItemCommand
        {
            get
            {
                // Built the same way; the direction comes from hotOperate, which has to be set
                // before the command runs.
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(UpDownGoodsItem);
                }).Value;
            }
        }
        /// <summary>
        ///  交易数量
        /// </summary>
        public string qtyStr { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return K.Controls.Properties.Lang.label_exchange_inquiry; } }
        /// <summary>
        /// 是否为请求服务器状态
        /// </summary>
        public bool IsLoading { get; set; }
        #endregion
        #region 方法
        #region 初始化方法
        /// <summary>
        /// 将ContainerExtension传到BaseViewModel
        /// </summary>
        /// <param name="containerExtension"></param>
        public QueryGoodsItemViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            // The region is looked up once by name, so "ContentRegion" must already be registered
            // when this view model is created; ChangePage navigates within it.
            region = regionManager.Regions["ContentRegion"];
            DataModel = new QueryGoodsItemModel();
            ItemExChangeCommand = new DelegateCommand(() => ItemExChange());
            CloseCommand = new DelegateCommand(() => Close());
            QueryItemCommand = new DelegateCommand(() => QueryItem());
            // Row clicks arrive as plain objects, and Select ignores anything that is not a
            // CashGoodsItemInfo.
            SelectCommand = new DelegateCommand<object>(Select);
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="obj"></param>
        public void LoadData(QueryGoodsItemView obj)
        {
            // The view is kept so UpDownGoodsItem can drive its pagination control. Loading also
            // hides the goods detail panel and resets paging.
            CurrentView = obj;
            DataModel.Title = Title;
            DataModel.ShowGoodsInfo = false; 
            InitData();
            // The list lays out horizontally only on a 1920x1080 screen and vertically on any
            // other resolution.
            DataModel.GoodsListOrientation = AutoControl.Is1920x1080()?Orientation.Horizontal:Orientation.Vertical;
        }
        /// <summary>
        /// 卸载
        /// </summary>
        public void UnloadData()
        {

        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            // Only the visible page is cleared here, not ListItems. The page size of 8 set here is
            // what QueryItem and every paging method slice by.
            DataModel.Items.Clear();
            DataModel.CurrentIndex = 0;
            DataModel.Item = null;
            DataModel.CurrentGoodsListPage = 1;
            DataModel.PageGoodsListSize = 8;
            DataModel.TotalGoodsListPage = 1;
        }
        #endregion
        #region 功能方法
        /// <summary>
        /// 查询包裹
        /// </summary>
        public void QueryItem()
        {
            // Each query resets the cursor to the top row before calling the service.
            DataModel.CurrentIndex = 0;
            LastTimeStr = DataModel.Txt;
            ExChangeGoodsListModel model = new ExChangeGoodsListModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.scene = "0";
            model.code = DataModel.Txt;
            // The service call runs on the calling thread; only the list updates are marshalled to
            // the UI dispatcher.
            var goodsOutResult = dataService.ExChangeGoodsList(model);
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (DataModel.ListItems.Any())
                {
                    DataModel.ListItems.Clear();
                }
                DataModel.Items.Clear();
                DataModel.Item = null;
                // On a failed or null reply the lists stay empty with no selection, and no message
                // is set.
                if (goodsOutResult?.Code==CodeType.Success)
                {
                    var fontSize = AutoControl.Calc();
                    foreach (var item in goodsOutResult.Data.list)
                    {
                        var goods = new CashGoodsItemInfo();
                        // The server's row index is shifted by one for display, so row "0" shows
                        // as "1".
                        goods.row = (Convert.ToInt32(item.row) + 1).ToString();
                        goods.item_code = item.item_code;
                        goods.name = item.name;
                        goods.item_no = item.item_no;
                        goods.key = item.key;
                        goods.item_cls_no = item.item_cls_no;
                        goods.item_cls_name = item.item_cls_name;
                        goods.item_spec = item.item_spec;
                        goods.price = item.price;
                        goods.unit = item.unit;
                        goods.Msg = $"{K.Controls.Properties.Lang.label_unit}：{item.unit}";
                        goods.BorderHeight =2 * 1;
                        // Only the value "1" marks a row as on sale; any other value, including
                        // null, gives false.
                        goods.sale_status = item.sale_status == "1" ? true : false;
                        goods.sale_msg = item.sale_msg;
                        this.DataModel.ListItems.Add(goods);
                    }
                    if (DataModel.ListItems.Any())
                    {
                        // The first match is preselected so ItemExChange has an item to submit
                        // without a click.
                        DataModel.ListItems[0].IsSelect = true;
                        DataModel.Item = DataModel.ListItems[0];
                        DataModel.ShowGoodsInfo = true;
                        DataModel.CurrentGoodsListPage = 1;
                        // Ceiling division: 17 matches at 8 per page give 17 % 8 = 1 > 0, so 17 /
                        // 8 + 1 = 3 pages, and 16 matches give exactly 2.
                        DataModel.TotalGoodsListPage = DataModel.ListItems.Count % DataModel.PageGoodsListSize > 0 ? DataModel.ListItems.Count / DataModel.PageGoodsListSize + 1 : DataModel.ListItems.Count / DataModel.PageGoodsListSize;
                        // The pager is shown only when there is more than one page.
                        DataModel.IsShowGoodsListPage = DataModel.TotalGoodsListPage > 1;
                        // Fills Items with rows 1 to 8 of ListItems.
                        DataListPage(DataModel.CurrentGoodsListPage);
                        DataModel.CurrentIndex = 0;
                    }
                    else
                    {
                        // A successful reply with no goods shows the server's message and hides
                        // the detail panel.
                        DataModel.Msg = goodsOutResult?.Message;
                        DataModel.ShowGoodsInfo = false;
                    }
                }
            });
        }
        /// <summary>
        /// 添加测试数据
        /// </summary>
        private void AddTestData()
        {
            // Adds two fixed sample rows straight into Items, bypassing ListItems so paging never
            // sees them, and selects the first one.
            var fontSize = AutoControl.Calc();
            var model = new CashGoodsItemInfo();
            model.row = "1";
            model.item_code = "000011";
            model.name = "商品名称";
            model.item_no = "6900000001";
            model.key = "";
            model.item_cls_no = "0001";
            model.item_cls_name = "AAAA";
            model.item_spec = "20";
            model.price = "30";
            model.sale_status = true;
            model.BorderHeight = 1 * fontSize;
            model.sale_msg = "";
            this.DataModel.Items.Add(model);

            var model1 = new CashGoodsItemInfo();
            model1.row = "2";
            model1.item_code = "000011";
            model1.name = "商品名称";
            model1.item_no = "6900000001";
            model1.key = "";
            model1.item_cls_no = "0001";
            model1.item_cls_name = "AAAA";
            model1.item_spec = "20";
            model1.price = "30";
            model1.BorderHeight =1*fontSize;
            model1.sale_status = true;
            model1.sale_msg = "";
            this.DataModel.Items.Add(model1);
            if (DataModel.Items.Count > 0)
            {
                DataModel.Items[0].IsSelect = true;
                DataModel.Item = DataModel.Items?[0];
            }
        }
        /// <summary>
        /// 包裹兑换/提货
        /// </summary>
        public void ItemExChange()
        {
            if (IsLoading) return;
            ExChangeGoodsQueryModel model = new ExChangeGoodsQueryModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            // The request is built before the selection check below, but nothing is sent unless a
            // row is selected.
            model.operate = "200";
            // QueryItem sets a selected item on any non-empty result and clears it otherwise; with
            // none selected there is nothing to exchange.
            if (DataModel.Item == null) return;
            model.code = DataModel.Item.key;
            var resultModel =this.dataService.ExChangeOrderInput(model);
            // The reply's Data is turned back into a string and parsed as a JSON object, and its
            // "type" value chooses the next view.
            if (resultModel!=null && resultModel.Code== CodeType.Success)
            {
                if (!string.IsNullOrEmpty(resultModel?.Data?.ToString()))
                {
                    JObject jObject = JsonConvert.DeserializeObject<JObject>(resultModel?.Data?.ToString());
                    if (jObject != null)
                    {
                        if (!string.IsNullOrEmpty(jObject["type"].ToString()))
                            ChangePage(jObject["type"].ToString(), DataModel.Item.key);
                    }
                }
            }
        }
        private void ChangePage(string typeStr, string key)
        {
            // Type "0" opens ExchangeGoodsView with the key. Type "1" opens CashGoodsView with the
            // key plus the current search text. Type "2" and any other value stay on this screen.
            switch (typeStr)
            {
                case "0":
                    {
                        region.RequestNavigate(nameof(ExchangeGoodsView), new NavigationParameters($"qtyStr={key}"));
                    }
                    break;
                case "1":
                    // The current query is sent as prePageQueryCode so a view that navigates back
                    // here can restore the search text through OnNavigatedTo.
                    region.RequestNavigate(nameof(CashGoodsView), new NavigationParameters($"qtyStr={key}&prePageQueryCode={DataModel.Txt}"));
                    break;
                case "2":
                    break;
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            closeEx();
        }
        /// <summary>
        /// 关闭对话框
        /// </summary>
        /// <param name="flag"></param>
        public void closeEx(bool flag = false)
        {
            // Closing is requested by publishing an event rather than by navigation; the default
            // flag gives the payload "TipsDialog#False".
            eventAggregator.GetEvent<CloseViewEvent>().Publish(string.Format("TipsDialog#{0}", flag));
        }
        /// <summary>
        /// 选择
        /// </summary>
        /// <param name="obj"></param>
        public void Select(object obj)
        {
            if (obj is CashGoodsItemInfo item)
            {
                // Clears the flag only on the rows of the visible page before marking the clicked
                // row.
                foreach (var model in DataModel.Items)
                {
                    model.IsSelect = false;
                }
                item.IsSelect = true;
                DataModel.Item = item;
            }
        }
        /// <summary>
        /// 翻页
        /// </summary>
        /// <param name="obj"></param>
        private void PageDataMethod(FunctionEventArgs<int> obj)
        {
            if (DataModel.ListItems?.Count <= 0) return;
            // Page 3 skips (3 - 1) * 8 = 16 rows and takes the next 8.
            DataModel.Items = new ObservableCollection<CashGoodsItemInfo>(DataModel.ListItems?.Skip((obj.Info - 1) * DataModel.PageGoodsListSize).Take(DataModel.PageGoodsListSize));
            // When the up key caused the page turn, the cursor goes to the bottom slot (index 7
            // with a page size of 8); after any other turn it goes to the top.
            if (hotOperate == "up")
            {
                DataModel.CurrentIndex = DataModel.PageGoodsListSize - 1;
            }
            else if (hotOperate == "down")
            {
                DataModel.CurrentIndex = 0;
            }
            else
            {
                DataModel.CurrentIndex = 0;
            }
        }
        /// <summary>
        /// 热敏键Up,Down
        /// </summary>
        private void UpDownGoodsItem()
        {
            if(hotOperate== "up")
            {
                // Moves the cursor within the page. At the top row it asks the pager for the
                // previous page, but only when paging is shown and the pager is past page 1.
                if (DataModel.CurrentIndex - 1 >= 0)
                {
                    DataModel.CurrentIndex -= 1;
                }
                else if (DataModel.CurrentIndex == 0 && DataModel.IsShowGoodsListPage && CurrentView.pagination.PageIndex > 1)
                {
                    // The pager's button handler is called directly with null sender and
                    // arguments, as if its previous button had been clicked.
                    CurrentView.pagination.ButtonPrev_OnClick(null, null);
                }
            }
            else if (hotOperate == "down")
            {
                // Moves down while a row remains below. On the last row it asks the pager for the
                // next page when one exists; for example, index 7 of 8 on page 1 of 3 turns to
                // page 2.
                if (DataModel.CurrentIndex + 1 <= DataModel.Items?.Count - 1 && CurrentView.pagination.PageIndex <= DataModel.TotalGoodsListPage)
                {
                    DataModel.CurrentIndex += 1;
                }
                else if (DataModel.CurrentIndex == DataModel.Items?.Count - 1 && DataModel.IsShowGoodsListPage && CurrentView.pagination.PageIndex < DataModel.TotalGoodsListPage)
                {
                    CurrentView.pagination.ButtonNext_OnClick(null, null);
                }
            }
            // Cleared only after the pager calls, because PageDataMethod reads hotOperate to
            // decide where the cursor lands on the new page.
            hotOperate = "";
        }
        /// <summary>
        /// 热敏键Up
        /// </summary>
        private void UpGoodsItemMethod()
        {
            if (DataModel?.Items?.Count <= 0) return;
            // Same rules as the up branch of UpDownGoodsItem, but paging goes through PageMethod
            // and DataModel.CurrentGoodsListPage instead of the view's pager.
            if (DataModel.CurrentIndex - 1 >= 0)
            {
                DataModel.CurrentIndex -= 1;
            }
            else if (DataModel.CurrentIndex == 0 && DataModel.IsShowGoodsListPage && DataModel.CurrentGoodsListPage > 1)
            {
                PageMethod("up");
            }
        }
        /// <summary>
        /// 热敏键Down
        /// </summary>
        private void DownGoodsItemMethod()
        {
            if (DataModel?.Items?.Count <= 0) return;
            // Same rules as the down branch of UpDownGoodsItem, turning the page through
            // PageMethod at the last row of a page.
            if (DataModel.CurrentIndex + 1 <= DataModel.Items?.Count - 1 && DataModel.CurrentGoodsListPage <= DataModel.TotalGoodsListPage)
            {
                DataModel.CurrentIndex += 1;
            }
            else if (DataModel.CurrentIndex == DataModel.Items?.Count - 1 && DataModel.IsShowGoodsListPage && DataModel.CurrentGoodsListPage < DataModel.TotalGoodsListPage)
            {
                PageMethod("down");
            }
        }
        /// <summary>
        /// 翻页
        /// </summary>
        /// <param name="type"></param>
        public void PageMethod(string type)
        {
            if (DataModel?.Items?.Count <= 0) return;
            switch (type)
            {
                case "up":
                    // Page numbers stay within 1 to TotalGoodsListPage. For example, "down" on
                    // page 1 of 3 moves to page 2 and leaves both arrow buttons enabled.
                    if (DataModel.CurrentGoodsListPage > 1)
                    {
                        DataModel.CurrentGoodsListPage--;
                        DataListPage(DataModel.CurrentGoodsListPage);
                    }
                    break;
                case "down":
                    if (DataModel.CurrentGoodsListPage < DataModel.TotalGoodsListPage)
                    {
                        DataModel.CurrentGoodsListPage++;
                        DataListPage(DataModel.CurrentGoodsListPage);
                    }
                    break;
            }
            // The button states are recomputed even when the page did not change, so they always
            // match the current page.
            DataModel.IsUpBtnEnabled = DataModel.CurrentGoodsListPage > 1;
            DataModel.IsDownBtnEnabled = DataModel.CurrentGoodsListPage < DataModel.TotalGoodsListPage;
        }
        /// <summary>
        /// 分页显示数据
        /// </summary>
        /// <param name="page"></param>
        private void DataListPage(int page)
        {
            // An out-of-range page only corrects the page counter and returns, leaving Items as
            // they were; asking for page 5 of 3 sets the counter to 3 without reloading.
            if (page < 1)
            {
                DataModel.CurrentGoodsListPage = 1;
                return;
            }
            if (page > DataModel.TotalGoodsListPage)
            {
                DataModel.CurrentGoodsListPage = DataModel.TotalGoodsListPage;
                return;
            }
            // Page 2 at size 8 shows ListItems rows 9 to 16; the last page may hold fewer.
            var goodsList = DataModel.ListItems.Skip((page - 1) * DataModel.PageGoodsListSize).Take(DataModel.PageGoodsListSize);
            DataModel.Items = new ObservableCollection<CashGoodsItemInfo>(goodsList);
            DataModel.IsUpBtnEnabled = DataModel.CurrentGoodsListPage > 1;
            DataModel.IsDownBtnEnabled = DataModel.CurrentGoodsListPage < DataModel.TotalGoodsListPage;
        }
        /// <summary>
        /// 管道打开时,调用（预留）
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Both parameters write the search text; the query is not rerun here.
            var getPutenQuery = navigationContext.Parameters.GetValue<string>("qtyStr");
            if (!string.IsNullOrEmpty(getPutenQuery))
            {
                DataModel.Txt = getPutenQuery;
            }

            // prePageQueryCode is read last, so it wins when both are present: qtyStr "K1" with
            // prePageQueryCode "ABC" leaves Txt as "ABC".
            var preCode = navigationContext.Parameters.GetValue<string>("prePageQueryCode");
            if (!string.IsNullOrEmpty(preCode))
            {
                DataModel.Txt = preCode;
            }
        }
        /// <summary>
        /// 管理当前视图是否为目标视图,若是直接复用，不再创建新的视图
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning false means this instance is never reported as the target of a navigation
            // request.
            return false;
        }
        /// <summary>
        /// 管道关闭时，调用（预留）
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
        #endregion
    }
}
