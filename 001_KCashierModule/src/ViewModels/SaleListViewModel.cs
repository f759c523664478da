/*
 * Drives the cashier's cart list: it fills a SaleListModel from cart responses that arrive through
 * the event aggregator, pages through the cart on the server, and opens the line editor for a
 * chosen item. GlobalClass.CurPageBusiness picks the path. On the Inventory page the view model
 * listens for sheet-cart events and calls the Inventory_ service methods; on other pages it
 * listens for common action events and calls the order methods. Paging and row selection call the
 * data service and then publish a refresh event. Only GetCart or GetSheetCart rebuilds the list,
 * when a cart response reaches them. The user token and Config.Item_rows are shared global state,
 * and the sheet path also writes Config.Item_rows.
 */
using J.Core.Ioc;
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using System.Windows;
using K.Core.ViewModels;
using K.Service;
using K.Model.Responses;
using K.Core.Common;
using K.Core.Definition;
using System.Collections.Generic;
using K.Core.Events;
using System.Linq;
using K.Core.Tools;
using System.Windows.Threading;
using System;
using System.Windows.Controls;
using K.Controls.Controls;
using Mapster;
using K.Model.Requests;
using K.CashierModule.Views.Dialogs;
using Newtonsoft.Json;
namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// LoadData, CalclName and AfterRefresh are virtual so subclasses can change loading, name
    /// shortening and post-refresh work; the rest of the flow is shared.
    /// </summary>
    public class SaleListViewModel : BaseViewModel
    {
        /// <summary>
        /// 数据服务层
        /// </summary>
        protected IDataService dataService;
        /// <summary>
        /// 弹窗服务
        /// </summary>
        protected IDialogService dialogService;
        /// <summary>
        /// 元素
        /// </summary>
        public FrameworkElement Element;
        /// <summary>
        /// Only one event subscription is made, chosen by CurPageBusiness at construction. An
        /// instance built for one business type does not react to the other type's cart events even
        /// if the global value changes later. Up, Down and OperateModifyItemBy read the global
        /// value again on every call.
        /// </summary>
        public SaleListViewModel(IContainerExtension containerExtension, IDataService dataService)
            : base(containerExtension)
        {
            this.dataService = dataService;
            // The dialog service is resolved from the container, not injected.
            this.dialogService = containerExtension.Resolve<IDialogService>();
            // The model must exist before either handler runs, since GetCart and GetSheetCart both
            // write into it.
            this.SaleListModel = new SaleListModel();
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                // On the Inventory page, cart responses arrive as RefreshBusSheetCartExEvent
                // payloads and go straight to GetSheetCart.
                var subscriptionToken = this.eventAggregator.GetEvent<RefreshBusSheetCartExEvent>().Subscribe(x =>
                {
                    GetSheetCart(x);
                });
                EventHelper.Instance.AddEvents(this.eventAggregator.GetEvent<RefreshBusSheetCartExEvent>(), subscriptionToken);
            }
            else
            {
                // On other pages every CommonActionEvent reaches RefreshCart, which keeps only the
                // CashierListRefresh messages.
                var subscriptionToken = this.eventAggregator.GetEvent<CommonActionEvent>().Subscribe(x =>
                {
                    this.RefreshCart(x);
                });
                EventHelper.Instance.AddEvents(this.eventAggregator.GetEvent<CommonActionEvent>(), subscriptionToken);
            }
            // LoadCommand expects the list control as its parameter, because LoadData divides that
            // control's ActualHeight by the page size.
            this.LoadCommand = new DelegateCommand<object>(LoadData);
            this.UpCommand = new DelegateCommand(Up);
            this.DownCommand = new DelegateCommand(Down);
            this.SelectSaleItemCommand = new DelegateCommand<SaleItem>(SelectSaleItem);
            // SelectSaleItemCommand opens the editor for the clicked row with no key type;
            // SelectModifyTypeCommand opens it for the checked row with the given key type.
            this.SelectModifyTypeCommand= new DelegateCommand<string>(SelectModifyType);
        }
        /// <summary>
        /// Only the base constructor runs here: no service, model, subscription or command is
        /// assigned.
        /// </summary>
        public SaleListViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

        }

        /// <summary>
        /// 销售列表数据
        /// </summary>
        public SaleListModel SaleListModel { get; set; }

        public DelegateCommand<object> LoadCommand { get; set; }
        /// <summary>
        /// 上箭头
        /// </summary>
        public DelegateCommand UpCommand { get; set; }
        /// <summary>
        /// 下箭头
        /// </summary>
        public DelegateCommand DownCommand { get; set; }
        /// <summary>
        /// 选择Item
        /// </summary>
        public DelegateCommand<SaleItem> SelectSaleItemCommand { get; set; }
        /// <summary>
        /// 选择修改类型
        /// </summary>
        public DelegateCommand<string> SelectModifyTypeCommand { get; set; }
        /// <summary>
        /// 商品描述字体
        /// </summary>
        public double NameSize
        {
            // 20 while the shortcut panel is open, 27 otherwise; 27 is also the fixed size
            // CalclName measures with.
            get { if (IsOpenShortKey) return 20; else return 27; }
        }
        /// <summary>
        /// 列表集合
        /// </summary>
        protected List<SaleItem> List = new List<SaleItem>();
        /// <summary>
        /// 弹出修改项目数量弹窗
        /// </summary>
        /// <param name="item"></param>
        protected void ShowModifyItem(SaleItem item, string keyType = "")
        {
            // Opens the ModifySaleItemView editor for one line. Ordinary lines go straight to the
            // dialog. Exchange lines first fetch exchange info from the server unless the key type
            // is "i", and several server answers end in a different dialog instead of the editor.
            // A null item does nothing.
            if (item == null)
            {
                return;
            }
            // These are the only key types allowed on an exchange line; any other non-empty key
            // type is refused.
            List<string> list = new List<string>
            {
                "i", //完成
                "d"  //删除
            };
            // An empty key type always passes this check, so clicking an exchange line reaches the
            // exchange-info request below.
            if (!string.IsNullOrEmpty(keyType) && item.SaleOperatorType == EnumSaleOperatorType.Exchange && !list.Contains(keyType))
            {
                // The refusal is reported only by publishing AllowNotAction on CommonEvent; no
                // dialog opens.
                this.eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.AllowNotAction.ToString());
                return;
            }
            // canShow decides whether the editor opens at the end. info carries the serialized
            // exchange info and stays empty for non-exchange lines and for key type "i".
            bool canShow = false;
            string info = "";
            if (item.SaleOperatorType == EnumSaleOperatorType.Exchange)
            {
                // Exchange info is fetched only for a plain selection or for "d"; key type "i"
                // skips the request and opens the editor with empty info.
                if (string.IsNullOrEmpty(keyType) || keyType == "d")
                {
                    ExchangeInfoModel itemObj = null;
                    var response = dataService.GetExchangeInfo(GlobalClass.User.Token);
                    // There are four outcomes. Success fills itemObj and allows the editor.
                    // vip_auth and the stock-tips code show their own dialog and leave canShow
                    // false. Anything else, including a null response, shows a message and leaves
                    // the method.
                    if (response != null && response.Code == CodeType.Success)
                    {
                        itemObj = response.Data;
                        canShow = true;
                    }
                    else if (response != null && response.Code == CodeType.vip_auth)
                    {
                        //构造对话框信息
                        string name = "积分兑换";
                        string type = "vip_buy";
                        string value = "";
                        // If the authorization dialog returns Yes, the whole method runs again
                        // with an empty key type, so the exchange info is requested again; any
                        // other result ends the flow without the editor.
                        this.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={name}"), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                this.ShowModifyItem(item, "");
                            }
                        });

                    }
                    else if (response != null && response.Code == CodeType.vip_exchange_stock_tips)
                    {
                        string title = "";
                        string itemlist = "";
                        // Without Data the tips dialog still opens, with an empty title and item
                        // list.
                        if (response.Data != null)
                        {
                            title = response.Data.Title;
                            // The item list goes into the parameter string as JSON and passes
                            // through the same ReplaceOrRestoreExceptionString call, with true,
                            // that every JSON value in this class gets before entering
                            // DialogParameters.
                            itemlist = JsonConvert.SerializeObject(response.Data?.Items);
                            itemlist = CommHelper.ReplaceOrRestoreExceptionString(itemlist, true);
                        }
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + title + "&message=" + response.Message + "&text=我知道了&itemlist=" + itemlist));
                        // A cart refresh with a null payload is published right after the tips
                        // dialog is shown.
                        this.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    }
                    else
                    {
                        // Show is used, not ShowDialog, so this message does not block;
                        // response?.Message keeps a null response from throwing here.
                        this.dialogService.Show("InfoDialog", new DialogParameters($"message={response?.Message}"));
                        return;
                    }
                    // itemObj is non-null only on the success branch, so info stays empty after
                    // the other outcomes.
                    if (itemObj != null)
                    {
                        info = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(itemObj), true);
                    }
                }
                else
                {
                    canShow = true;
                }
            }
            else
            {
                // Non-exchange lines open the editor for any key type without asking the server.
                canShow = true;
            }

            if (canShow)
            {
                // The line goes to the editor as JSON, together with its row number, the key type,
                // the exchange info and the must-input-salesman flag from the last cart refresh.
                string json = JsonConvert.SerializeObject(item);
                json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
                this.dialogService.ShowDialog(typeof(ModifySaleItemView).Name, new DialogParameters($"row={item.Row}&type={keyType}&json={json}&info={info}&isMastInputSaleman={this.SaleListModel.IsMastInputSaleman}"), dr =>
                {
                    // Whatever the editor returns, focus goes back to the cashier view through
                    // CashierGetFocuseEvent.
                    this.eventAggregator.GetEvent<CashierGetFocuseEvent>().Publish(null);
                });
            }

        }
        /// <summary>
        /// 选择商品
        /// </summary>
        /// <param name="saleItem"></param>
        protected void SelectSaleItem(SaleItem saleItem)
        {
            // A null selection is ignored; otherwise the editor opens with no key type.
            if (saleItem == null) { return; }
            OperateModifyItemBy(saleItem, "");
        }
        /// <summary>
        /// 选择修改方式
        /// </summary>
        /// <param name="type"></param>
        protected void SelectModifyType(string type)
        {
            // The target is the first checked line; if none is checked the key does nothing.
            var item = this.SaleListModel.SaleItemList.Where(o => o.IsCheck).FirstOrDefault();
            if (item == null) { return; }
            OperateModifyItemBy(item, type); //弹框
        }
        /// <summary>
        /// Makes the chosen line the server's current row before any dialog opens. The row number
        /// is sent as operate. On success, a refresh with payload "selectSale" is published and
        /// then the editor is shown. On failure only a warning tips dialog with the server message
        /// appears. Inventory pages use the batch editor, other pages the order editor.
        /// </summary>
        protected void OperateModifyItemBy(SaleItem saleItem, string keyType = "")
        {
            OrderRowModel param = new OrderRowModel();
            param.token = GlobalClass.User.Token;
            // operate carries the line's Row as text, e.g. row 3 becomes "3".
            param.operate = saleItem.Row.ToString();
            //预售、出库
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                var obj = this.dataService.Inventory_RowGoodsJumpPage(param);
                if (obj.Code == CodeType.Success)
                {
                    this.eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish("selectSale"); //刷新购物车
                    ShowModifyItemByBatch(saleItem, keyType); //弹框    
                }
                else
                {
                    this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + "&message=" + obj.Message + "&text=我知道了"));
                }
            }
            else
            {
                var obj = this.dataService.OrderRow(param);
                if (obj.Code == CodeType.Success)
                {
                    this.eventAggregator.GetEvent<RefreshCartEvent>().Publish("selectSale"); //刷新购物车
                    ShowModifyItem(saleItem, keyType); //弹框    
                }
                else
                {
                    this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + "&message=" + obj.Message + "&text=我知道了"));
                }
            }
        }
        /// <summary>
        /// Editor path for the inventory sheet. It returns without a dialog when the order is not
        /// editable; GetSheetCart sets IsOrderCanEdit from OrderState. Unlike ShowModifyItem, it
        /// falls back to the checked line when no item is given, sends no exchange info or salesman
        /// flag, and has no close callback to restore focus.
        /// </summary>
        protected void ShowModifyItemByBatch(SaleItem item, string keyType = "")
        {
            //单据状态
            if (!this.SaleListModel.IsOrderCanEdit)
            {
                return;
            }
            if (item == null)
            {
                item = this.SaleListModel.SaleItemList.Where(o => o.IsCheck).FirstOrDefault();
            }
            string json = JsonConvert.SerializeObject(item);
            json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
            this.dialogService.ShowDialog(typeof(ModifySaleItemView).Name, new DialogParameters($"row={item.Row}&type={keyType}&json={json}"));
        }
        /// <summary>
        /// 刷新购物车
        /// </summary>
        /// <param name="obj"></param>
        public void RefreshCart(object obj)
        {
            // Only MessageManager payloads of type CashierListRefresh are handled. Their Data goes
            // to GetCart, which acts only on a Response<CartDataModel>.
            MessageManager messageManager = obj as MessageManager;
            if (messageManager != null && messageManager.Type == EventsType.CashierListRefresh)
            {
                logger?.Info($"SaleListViewModel.RefreshCart");
                GetCart(messageManager.Data);
            }
        }
        /// <summary>
        /// do事件
        /// </summary>
        public void DoEvents()
        {
            // Runs the dispatcher until everything queued above Background priority, such as
            // layout, rendering and input, has been processed. A nested frame is pushed, and a
            // Background-priority callback ends it by setting Continue to false.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(
                                f =>
                                {
                                    ((DispatcherFrame)f).Continue = false;
                                    return null;
                                }
                             ), frame);
            // PushFrame blocks here while the nested loop runs and returns once the callback has
            // cleared Continue.
            Dispatcher.PushFrame(frame);
        }
        /// <summary>
        /// 往上箭头
        /// </summary>
        protected void Up()
        {
            // Asks the server for the previous page ("P") and then publishes a refresh; the list
            // is redrawn from the cart response that follows, not from this call's return value.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                this.dataService.Inventory_PageGoodsJumpPage(GlobalClass.User.Token, "P");
                this.eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null); //刷新购物车
            }
            else
            {
                OrderPageModel param = new OrderPageModel();
                param.token = GlobalClass.User.Token;
                param.operate = "P";
                this.dataService.OrderPage(param);
                this.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
            }
        }
        /// <summary>
        /// 往下箭头
        /// </summary>
        protected void Down()
        {
            // Same flow as Up, with "N" for the next page.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                this.dataService.Inventory_PageGoodsJumpPage(GlobalClass.User.Token, "N");
                this.eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null); //刷新购物车
            }
            else
            {
                OrderPageModel param = new OrderPageModel();
                param.token = GlobalClass.User.Token;
                param.operate = "N";
                this.dataService.OrderPage(param);
                this.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null); //刷新购物车
            }
        }
        /// <summary>
        /// 刷新购物车
        /// </summary>
        /// <param name="obj"></param>
        protected void GetCart(object obj)
        {
            // Rebuilds SaleListModel from a successful cart response: paging, the previous-sale
            // summary and its colours, the title and the line list. Any other payload or code
            // leaves the model untouched. int.Parse throws on a non-numeric page field or
            // Row_current.
            var result = obj as Response<CartDataModel>;
            if (result != null && result.Code == CodeType.Success)
            {
                // The server counts pages from 0 and the display from 1: Page_current "0" shows as
                // page 1.
                this.SaleListModel.CurrentPage = int.Parse(result.Data.Page_current) + 1;
                this.SaleListModel.TotalPage = int.Parse(result.Data.Page_count);
                // Only "1" turns the must-input-salesman flag on, and that flag triggers the
                // automatic editor at the end of this method.
                this.SaleListModel.IsMastInputSaleman = result.Data.pos_must_input_saleman == "1";
                if (result.Data.Previous_info != null)
                {
                    this.SaleListModel.Previous_Currency = result.Data.Previous_info.dibs_currency;
                    this.SaleListModel.PreviousAmt = result.Data.Previous_info.dibs_amt;
                    this.SaleListModel.SumAmt = result.Data.Previous_info.sum_amt;
                    this.SaleListModel.TotalAmt = result.Data.Previous_info.total_amt;
                    this.SaleListModel.TotalQty = result.Data.Previous_info.total_qty;
                    this.SaleListModel.ShowPreviousInfo = true;
                    this.SaleListModel.ShowPaySuccessImg = true;
                    // sale_way "1" labels the summary as a sale and "2" as a refund; any other
                    // value keeps the labels and title left by the previous refresh.
                    if (result.Data.Previous_info.sale_way == "1")
                    {
                        this.SaleListModel.TotalAmtDesc = "实收";
                        this.SaleListModel.SumAmtDesc = "应收";
                        this.SaleListModel.PaySuccuessInfoTitle = "支付成功";
                    }
                    else if (result.Data.Previous_info.sale_way == "2")
                    {
                        this.SaleListModel.TotalAmtDesc = "实退";
                        this.SaleListModel.SumAmtDesc = "应退";
                        this.SaleListModel.PaySuccuessInfoTitle = "退款成功";
                    }
                }
                else
                {
                    // Without previous-sale info, every summary value is cleared, the summary and
                    // success image are hidden, and the labels reset to the refund wording.
                    this.SaleListModel.Previous_Currency = "";
                    this.SaleListModel.PreviousAmt = "";
                    this.SaleListModel.SumAmt = "";
                    this.SaleListModel.TotalAmt = "";
                    this.SaleListModel.TotalQty = "";
                    this.SaleListModel.ShowPreviousInfo = false;
                    this.SaleListModel.ShowPaySuccessImg = false;
                    this.SaleListModel.TotalAmtDesc = "实退";
                    this.SaleListModel.SumAmtDesc = "应退";
                }
                this.SaleListModel.Title = result.Data.title;
                // A return title ("退货") always hides the success image, even when previous info
                // has just made it visible.
                if (!string.IsNullOrEmpty(this.SaleListModel.Title) && this.SaleListModel.Title == "退货")
                {
                    SaleListModel.ShowPaySuccessImg = false;
                }
                this.SaleListModel.SubTitle = result.Data.sub_title;

                // These two brushes are looked up before the branches and applied by the switch
                // below.
                object amt_Mode_Def = Application.Current.Resources["CashierAmtModeDefForBrush"];//支付成功-默认颜色
                object amt_mode_high = Application.Current.Resources["CommonSuccessBrush"];////支付成功-高亮颜色
                // Previous_amt_mode "2" selects the highlighted brushes and image. Any other value
                // selects the default look and sets the title to "上单信息", replacing the title
                // sale_way chose above.
                if (result.Data?.Previous_amt_mode == "2")//退款
                {
                    this.SaleListModel.PreviousInfoBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoHighForBrush"];
                    this.SaleListModel.PreviousTitleBrush = (System.Windows.Media.Brush)Application.Current.Resources["MainStressForBrush"];
                    this.SaleListModel.PreviousInfoTbBrush = (System.Windows.Media.Brush)Application.Current.Resources["MainTextForBrush"];
                    this.SaleListModel.PreviousInfoRectBorderBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoHighRectBorderBrush"];
                    this.SaleListModel.PaySuccuessImageSrc = Application.Current.Resources["CashierPaySuccessHigh"].ToString();
                }
                else
                {
                    this.SaleListModel.PreviousInfoBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoDefForBrush"];
                    this.SaleListModel.PreviousTitleBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoTbForBrush"];
                    this.SaleListModel.PreviousInfoTbBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoTbForBrush"];
                    this.SaleListModel.PreviousInfoRectBorderBrush = (System.Windows.Media.Brush)Application.Current.Resources["CashierPreviousInfoDefRectBorderBrush"];
                    this.SaleListModel.PaySuccuessImageSrc = Application.Current.Resources["CashierPaySuccessGray"].ToString();
                    this.SaleListModel.PaySuccuessInfoTitle = "上单信息";
                }
                // Modes "0" and "1" use the default amount brush and "2" the highlight; any other
                // value leaves the previous brush in place. The casts throw if a resource is not a
                // Brush.
                switch (result.Data?.Previous_amt_mode)
                {
                    case "0": this.SaleListModel.PreviousAmtMode = (System.Windows.Media.Brush)amt_Mode_Def; break; //销售上单信息
                    case "1": this.SaleListModel.PreviousAmtMode = (System.Windows.Media.Brush)amt_Mode_Def; break;
                    case "2": this.SaleListModel.PreviousAmtMode = (System.Windows.Media.Brush)amt_mode_high; break;
                }
                //订单日期
                this.SaleListModel.TradeDate = result.Data.Trade_date;
                // The previous SaleItem objects are discarded, and every line is built fresh from
                // this response.
                this.SaleListModel.SaleItemList.Clear();
                // One scale factor from AutoControl.Calc sizes the border of every line.
                var rate = AutoControl.Calc();
                foreach (var item in result.Data.List)
                {
                    // Mapster copies the matching members; the assignments below then override or
                    // add fields.
                    SaleItem saleItem = item.Adapt<SaleItem>();
                    // CalclName runs after the copy so it sees the server's name and code.
                    saleItem.Name = CalclName(saleItem);
                    // The original price is shown only when it differs from the selling price as
                    // text, e.g. "12.00" against "9.90"; equal strings give an empty value.
                    saleItem.OrgPrice = item.Org_price == item.Price ? "" : item.Org_price;
                    // The promotion amount is shown only when it parses as a non-zero number:
                    // "0.00" or "abc" give an empty value, "-2.5" is kept as sent.
                    if (!string.IsNullOrEmpty(item.Promote_amt) && double.TryParse(item.Promote_amt, out var promote_amt) && Math.Abs(promote_amt) > 0)
                    {
                        saleItem.PromoteAmt = item.Promote_amt;
                    }
                    else
                    {
                        saleItem.PromoteAmt = "";
                    }
                    saleItem.OperateFlag = item.Operate_flag;
                    saleItem.SrcOperatorFlag = item.Operate_flag;
                    saleItem.control_price = item.Control_price;
                    saleItem.control_qty = item.Control_qty;
                    saleItem.control_discount = item.Control_discount;
                    // The border height follows the scale factor with a floor of 1.5: a rate of
                    // 1.2 gives 1.5 and a rate of 2 gives 2. The width has no floor.
                    saleItem.BoderHeight = 1 * rate;
                    if (saleItem.BoderHeight < 1.5) { saleItem.BoderHeight = 1.5; }
                    saleItem.BoderWidth = 1 * rate;
                    saleItem.SalesNo = item.Sales_no;
                    // A line id prefixes the name with "." and the code with ". ": id "3" and code
                    // "A01" give "3. A01". Without an id the plain name or code is used.
                    saleItem.LineAndName = string.IsNullOrEmpty(saleItem.Line_id) ? saleItem.Name : saleItem.Line_id + "." + saleItem.Name;
                    saleItem.LineAndCode = string.IsNullOrEmpty(saleItem.Line_id) ? saleItem.Code : saleItem.Line_id + ". " + saleItem.Code;

                    this.SaleListModel.SaleItemList.Add(saleItem);
                }
                // With an empty list no marker or check is set.
                if (this.SaleListModel.SaleItemList.Count > 0) //途中刷新-->不重置
                {
                    // TryParse always assigns row: the parsed Item_rows, or 0 when it is not a
                    // number, and then no line is marked bottom.
                    int row = 7;
                    int.TryParse(GlobalClass.Config.Item_rows, out row);
                    // The first line is marked "top". The last line is marked "bottom" only when
                    // the whole list fits within Item_rows lines, e.g. 5 lines with 7 rows marks
                    // index 4.
                    this.SaleListModel.SaleItemList.FirstOrDefault().Spec = "top";
                    if (this.SaleListModel.SaleItemList.Count <= row) { this.SaleListModel.SaleItemList[this.SaleListModel.SaleItemList.Count - 1].Spec = "bottom"; }
                    // Row_current is a zero-based index into the rebuilt list; a value outside it
                    // throws.
                    if (!string.IsNullOrEmpty(result.Data.Row_current)) { this.SaleListModel.SaleItemList[int.Parse(result.Data.Row_current)].IsCheck = true; }
                }
                //多页时显示翻页按钮
                this.SaleListModel.Visbile = this.SaleListModel.TotalPage > 1 ? "Visible" : "Hidden";
                // Subclasses receive the raw response only after the model has been filled.
                AfterRefresh(result.Data);
                //自动弹出修改窗口
                if (this.SaleListModel.IsMastInputSaleman)
                {
                    // When a salesman must be entered, the editor opens for the first line with no
                    // key type after every successful refresh.
                    var item = this.SaleListModel.SaleItemList.FirstOrDefault();
                    if (item != null)
                    {
                        ShowModifyItem(item);
                    }
                }
            }
        }
        /// <summary>
        /// Empty hook for subclasses, called only at the end of GetCart; GetSheetCart never calls
        /// it.
        /// </summary>
        protected virtual void AfterRefresh(CartDataModel result)
        {

        }
        /// <summary>
        /// 刷新购物车
        /// </summary>
        /// <param name="obj"></param>
        public void GetSheetCart(object obj)
        {
            // Sheet-cart counterpart of GetCart with fewer display rules: no sale_way labels, no
            // brushes and no automatic editor. It also records item_rows and the edit state that
            // the batch editor checks.
            var result = obj as Response<CartDataModel>;
            if (result != null && result.Code == CodeType.Success)
            {
                // The stored value is what LoadData parses for the page size and GetCart reads for
                // the bottom marker.
                GlobalClass.Config.Item_rows = result.Data.item_rows; //暂存rows
                // Any OrderState other than "2" leaves the sheet editable.
                this.SaleListModel.IsOrderCanEdit = result.Data.OrderState != "2";
                this.SaleListModel.CurrentPage = int.Parse(result.Data.Page_current) + 1;
                this.SaleListModel.TotalPage = int.Parse(result.Data.Page_count);
                // When previous info is missing, the values are cleared but ShowPreviousInfo and
                // ShowPaySuccessImg keep their last state.
                if (result.Data.Previous_info != null)
                {
                    this.SaleListModel.Previous_Currency = result.Data.Previous_info.dibs_currency;
                    this.SaleListModel.PreviousAmt = result.Data.Previous_info.dibs_amt;
                    this.SaleListModel.SumAmt = result.Data.Previous_info.sum_amt;
                    this.SaleListModel.TotalAmt = result.Data.Previous_info.total_amt;
                    this.SaleListModel.TotalQty = result.Data.Previous_info.total_qty;
                    this.SaleListModel.ShowPreviousInfo = true;
                    this.SaleListModel.ShowPaySuccessImg = true;
                }
                else
                {
                    this.SaleListModel.Previous_Currency = "";
                    this.SaleListModel.PreviousAmt = "";
                    this.SaleListModel.SumAmt = "";
                    this.SaleListModel.TotalAmt = "";
                    this.SaleListModel.TotalQty = "";
                }
                this.SaleListModel.Title = result.Data.title;
                this.SaleListModel.SubTitle = result.Data.sub_title;
                this.SaleListModel.TradeDate = result.Data.Trade_date;
                this.SaleListModel.SaleItemList.Clear();
                var rate = AutoControl.Calc();
                foreach (var item in result.Data.List)
                {
                    SaleItem saleItem = item.Adapt<SaleItem>();
                    saleItem.Name = CalclName(saleItem);
                    saleItem.OrgPrice = item.Org_price == item.Price ? "" : item.Org_price;
                    // Here the promotion amount follows the price comparison, not its own value:
                    // it shows only when the original price differs from the price.
                    saleItem.PromoteAmt = item.Org_price == item.Price ? "" : item.Promote_amt;
                    saleItem.OperateFlag = item.Operate_flag;
                    saleItem.SrcOperatorFlag = item.Operate_flag;
                    saleItem.control_price = item.Control_price;
                    saleItem.control_qty = item.Control_qty;
                    saleItem.control_discount = item.Control_discount;
                    saleItem.BoderHeight = 1 * rate;
                    if (saleItem.BoderHeight < 1.5) { saleItem.BoderHeight = 1.5; }
                    saleItem.BoderWidth = 1 * rate;
                    // A null Sales_no becomes an empty string.
                    saleItem.SalesNo = item.Sales_no ?? "";
                    this.SaleListModel.SaleItemList.Add(saleItem);
                }
                if (this.SaleListModel.SaleItemList.Count > 0) //途中刷新-->不重置
                {
                    this.SaleListModel.SaleItemList.FirstOrDefault().Spec = "top";
                    // The bottom marker goes on index 6 only when exactly seven lines arrive;
                    // Config.Item_rows is not read here.
                    if (this.SaleListModel.SaleItemList.Count == 7)
                    {
                        this.SaleListModel.SaleItemList[6].Spec = "bottom";
                    }
                    if (!string.IsNullOrEmpty(result.Data.Row_current)) { this.SaleListModel.SaleItemList[int.Parse(result.Data.Row_current)].IsCheck = true; }
                }
                //多页时显示翻页按钮
                this.SaleListModel.Visbile = this.SaleListModel.TotalPage > 1 ? "Visible" : "Hidden";
            }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="obj"></param>
        public virtual void LoadData(object obj)
        {
            // Rebuilds the shortcut hints, sets the row layout for the business type and sizes
            // each row from the list control's height. QuickDic must hold every key used here; a
            // missing key throws.
            this.SaleListModel.ShortKeyList?.Clear();
            // Seven shortcuts are added in this order; the inventory branch removes five of them,
            // leaving 改数量 and 删除.
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "改数量", Key = this.QuickDic["CashierView_UpdateNumber"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "改价", Key = this.QuickDic["CashierView_UpdatePrice"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "删除", Key = this.QuickDic["CashierView_DeleteItem"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "折扣", Key = this.QuickDic["CashierView_Discount"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "赠送", Key = this.QuickDic["CashierView_GiveItem"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "营业员", Key = this.QuickDic["CashierView_SalesMan"] });
            this.SaleListModel.ShortKeyList.Add(new ShortKeyInfo() { Name = "积分兑换", Key = this.QuickDic["CashierView_Exchange"] });
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                // Inventory rows get a wider, visible row-number column: 60 against 30.
                this.SaleListModel.RowWidth = 60;
                this.SaleListModel.ShowRow = true;
                // int.Parse throws when Item_rows is not a number; on the inventory page this is
                // the value GetSheetCart stored.
                this.SaleListModel.PageSize = int.Parse(GlobalClass.Config.Item_rows);
                var items = this.SaleListModel.ShortKeyList.Where(x => x.Name == "改价" || x.Name == "折扣" || x.Name == "赠送" || x.Name == "营业员" | x.Name == "积分兑换").ToList();
                if (items != null)
                {
                    for (var k = 0; k < items.Count; k++)
                        this.SaleListModel.ShortKeyList.Remove(items[k]);
                }
            }
            else
            {
                this.SaleListModel.RowWidth = 30;
                this.SaleListModel.ShowRow = false;
                this.SaleListModel.PageSize = int.Parse(GlobalClass.Config.Item_rows);
            }
            // Row height splits the control's current height over the page size: 560 units over 7
            // rows gives 80. obj must be a Control. A page size of 0 yields Infinity, not an
            // exception.
            this.SaleListModel.Height = (obj as Control).ActualHeight / this.SaleListModel.PageSize;
        }

        /// <summary>
        /// 计算名称
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected virtual string CalclName(SaleItem item)
        {
            // Shortens a name that, together with its bracketed code, would need two or more full
            // lines of NameAndCodeActWidth at size 27. The overflow width is turned into a
            // character count using the name's average character width. Three more characters are
            // dropped to make room for "...". A name is returned unchanged when it fits, or when
            // the cut would remove nothing or the whole name.
            string name = item.Name;
            string code = $"({item.Code})";
            double fontSize = 27;
            int length = name.Length;
            double nameTextWidth = MeasureTextWidth(name, fontSize);
            double codeTextWidth = MeasureTextWidth(code, fontSize);
            if (nameTextWidth + codeTextWidth >= (2 * SaleListModel.NameAndCodeActWidth))
            {
                double onewidth = nameTextWidth / length;
                // Example: a 20-character name 400 wide, a code 100 wide and a line width of 200
                // give an overflow of 100 at 20 per character, so index is 5; since 5 + 3 < 20,
                // the first 12 characters are kept, followed by "...".
                int index = (int)((nameTextWidth + codeTextWidth - 2 * SaleListModel.NameAndCodeActWidth) / onewidth);
                if (index > 0 && (index + 3 < length))
                {
                    name = item.Name.Substring(0, (length - index - 3)) + "...";
                }
            }
            return name;
        }

        /// <summary>
        /// Measures the text as one line in the list's font family at the given size. The width is
        /// in device-independent units, the same units CalclName compares against
        /// NameAndCodeActWidth.
        /// </summary>
        protected double MeasureTextWidth(string text, double fontSize)
        {
            System.Windows.Media.FormattedText formattedText = new System.Windows.Media.FormattedText(
            text,
            System.Globalization.CultureInfo.CurrentCulture,
            System.Windows.FlowDirection.LeftToRight,
            new System.Windows.Media.Typeface(SaleListModel.SaleListFontFamilyString),
            fontSize,
            SaleListModel.NameAndCodeForBrush);
            return formattedText.Width;
        }
    }
}
