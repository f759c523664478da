/*
 * Backs the order query dialog: the cashier picks an account tab (retail, recharge, store or
 * unsynced), a day and an optional keyword, and the server returns a paged order list.
 * OnDialogOpened loads the day list and takes an initial keyword from "orderid". RefreshOrder then
 * queries with the current tab, day and keyword, and ShowList rebuilds OrderList along with the
 * paging and sync button state. Row handles paging and row selection, both reported to the server.
 * ShowDetail and Reprint route each row's OrderInquiryOper by AccountOf, while refund, deduction
 * and sync open other dialogs and refresh the list when those close.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs.OrderInquiry;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.OrderInquiry;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 订单查询：按账目（零售/储值/门店/同步）、日期和关键字查询订单，查看详情、补打、退单、储值冲减，同步未上传的账目
    /// </summary>
    public class OrderInquiryDialogViewModel : BaseViewModel, IDialogAware
    {
        #region 账目与订单类型
        // 账目（GetOrderQueryList 的 order_type）
        private const string RetailAccount = "1";
        /// <summary>
        /// CurrentAccount falls back to RetailAccount, so these four strings are the only
        /// order_type values RefreshOrder sends.
        /// </summary>
        private const string RechargeAccount = "2";
        private const string StoreAccount = "3";
        private const string SyncAccount = "4";
        #endregion

        IDataService dataService;
        IDialogService dialogService;
        Print printService;
        public ICardDeviceService cardService;

        public event Action<IDialogResult> RequestClose;

        public string Title => Lang.label_order_number_time;

        public OrderInquiryDialogModel OrderInquiryDialogModel { get; set; }

        /// <summary>
        /// 当前页的订单数
        /// </summary>
        public int pagecount { get; set; }

        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand ShowQueryCommand { get; set; }
        public DelegateCommand ScaneQueryQueryCommand { get; set; }
        public DelegateCommand RefreshOrderCommand { get; set; }
        public DelegateCommand<string> RowCommand { get; set; }
        public DelegateCommand<OrderInquiryOper> ShowDetailCommand { get; set; }
        public DelegateCommand<OrderInquiryOper> ReprintCommand { get; set; }
        public DelegateCommand<OrderInquiryOper> RefundCommand { get; set; }
        public DelegateCommand<OrderInquiryOper> VIPBackChargeCmd { get; set; }
        public DelegateCommand SyncRecordCommand { get; set; }
        public DelegateCommand StartSyncCommand { get; set; }

        public OrderInquiryDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printService = containerExtension.Resolve<Print>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            OrderInquiryDialogModel = new OrderInquiryDialogModel();
            // The retail tab starts checked, which matches the fallback in CurrentAccount.
            OrderInquiryDialogModel.RetailTitle.Check = true;
            CloseCmd = new DelegateCommand(Close);
            ShowQueryCommand = new DelegateCommand(ShowQuery);
            // A scanned query and a manual refresh both run the same RefreshOrder with whatever
            // keyword is current.
            ScaneQueryQueryCommand = new DelegateCommand(RefreshOrder);
            RefreshOrderCommand = new DelegateCommand(RefreshOrder);
            RowCommand = new DelegateCommand<string>(Row);
            ShowDetailCommand = new DelegateCommand<OrderInquiryOper>(ShowDetail);
            ReprintCommand = new DelegateCommand<OrderInquiryOper>(Reprint);
            RefundCommand = new DelegateCommand<OrderInquiryOper>(Refund);
            VIPBackChargeCmd = new DelegateCommand<OrderInquiryOper>(VipBackCharge);
            SyncRecordCommand = new DelegateCommand(SyncRecord);
            StartSyncCommand = new DelegateCommand(StartSync);
            // 零售单变更推送（0003）：刷新未同步数量
            stateToken = eventAggregator.GetEvent<RefreshOrderQueryStateEvent>().Subscribe(x =>
            {
                // The payload is turned into text and parsed as JSON; a null payload becomes empty
                // text.
                var state = JsonConvert.DeserializeObject<Models.QrderQueryStateSocketModel>(x?.ToString() ?? "");
                if (state != null)
                {
                    // The unsynced count is written both to the sync button and to the badge on
                    // the unsynced tab.
                    OrderInquiryDialogModel.SyncQty = state.wait_sync_count;
                    OrderInquiryDialogModel.UnsyncTitle.Qty = state.wait_sync_count;
                }
            });
        }

        /// <summary>
        /// The token is kept so OnDialogClosed can remove exactly this handler.
        /// </summary>
        private SubscriptionToken stateToken;

        /// <summary>
        /// 当前选中的账目
        /// </summary>
        private string CurrentAccount
        {
            get
            {
                // Flags are tested in a fixed order: recharge, store, then unsynced. If several
                // are set, the earlier one wins, and with none set the result is retail.
                if (OrderInquiryDialogModel.RechargeTitle.Check) return RechargeAccount;
                if (OrderInquiryDialogModel.StoreTitle.Check) return StoreAccount;
                if (OrderInquiryDialogModel.UnsyncTitle.Check) return SyncAccount;
                return RetailAccount;
            }
        }

        /// <summary>
        /// 读取日期列表
        /// </summary>
        private void LoadTimeLine()
        {
            var result = dataService.StartOrderQuery(GlobalClass.User.Token);
            // The list is rebuilt before the result is checked, so on failure it stays empty and
            // RefreshOrder then sends an empty day.
            OrderInquiryDialogModel.DateList = new ObservableCollection<DateInfo>();
            if (result != null && result.Code == CodeType.Success && result.Data?.list != null)
            {
                int row = 0;
                foreach (var item in result.Data.list)
                {
                    // Rows are numbered from 0 in server order and only row 0 is checked, so the
                    // default day is the first entry returned.
                    OrderInquiryDialogModel.DateList.Add(new DateInfo { Row = row, Id = item.id, Name = item.name, Check = row == 0 });
                    row++;
                }
            }
        }

        /// <summary>
        /// 输入查询：在查询框（QueryDialog）里录入订单号或手机号后四位，确定后按它查询（清空则查全部）
        /// </summary>
        public void ShowQuery()
        {
            // The current keyword prefills the query dialog as its "txt" parameter.
            dialogService.ShowDialog(nameof(K.Controls.Controls.QueryDialog), new DialogParameters($"txt={OrderInquiryDialogModel.Keyword}"), dr =>
            {
                if (dr?.Result == ButtonResult.Yes)
                {
                    // A missing "value" becomes empty text rather than null.
                    OrderInquiryDialogModel.Keyword = dr.Parameters.GetValue<string>("value") ?? "";
                    RefreshOrder();
                }
            });
        }

        /// <summary>
        /// 按账目、日期、关键字查询订单
        /// </summary>
        public void RefreshOrder()
        {
            // Uses the Id of the checked day; with no list or no checked day, an empty string is
            // sent.
            var day = OrderInquiryDialogModel.DateList?.FirstOrDefault(x => x.Check)?.Id ?? "";
            // CardMode defaults to "0" when null and is reset to "0" right after the call, so any
            // other card mode applies to this one query only.
            var result = dataService.GetOrderQueryList(GlobalClass.User.Token, day, CurrentAccount, OrderInquiryDialogModel.Keyword ?? "", OrderInquiryDialogModel.CardMode ?? "0");
            OrderInquiryDialogModel.CardMode = "0";
            ShowList(result);
        }

        private void ShowList(Response<OrderQueryListModel> result)
        {
            // A fresh collection is built each time, so a failed call shows an empty list
            // alongside the message.
            OrderInquiryDialogModel.OrderList = new ObservableCollection<OrderInquiryInfo>();
            if (result != null && result.Code == CodeType.Success && result.Data != null)
            {
                OrderInquiryDialogModel.IsShowMsg = false;
                OrderInquiryDialogModel.CurPage = result.Data.current_page;
                OrderInquiryDialogModel.TotalPage = result.Data.total_page;
                // The pager is shown only when there is more than one page.
                OrderInquiryDialogModel.IsShowPage = result.Data.total_page > 1;
                OrderInquiryDialogModel.IsSync = result.Data.is_sync == "1";
                // A null list is treated as empty.
                foreach (var item in result.Data.list ?? new System.Collections.Generic.List<QueryListModel>())
                {
                    OrderInquiryDialogModel.OrderList.Add(CreateInfo(item));
                }
                // The row whose Index equals current_line_id is preselected; if none matches, the
                // first row is chosen, and an empty list selects nothing.
                var first = OrderInquiryDialogModel.OrderList.FirstOrDefault(x => x.Index == result.Data.current_line_id) ?? OrderInquiryDialogModel.OrderList.FirstOrDefault();
                if (first != null) first.Check = true;
            }
            else
            {
                OrderInquiryDialogModel.IsShowMsg = true;
                OrderInquiryDialogModel.Msg = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
            }
            // On failure CurPage and TotalPage are not touched, so refreshState works from the
            // values of the last successful load.
            pagecount = OrderInquiryDialogModel.OrderList.Count;
            refreshState();
        }

        private OrderInquiryInfo CreateInfo(QueryListModel item)
        {
            var info = new OrderInquiryInfo();
            info.Index = item.line_id;
            info.OrderType = item.order_type;
            info.OrderTypeName = item.order_type_name;
            info.OrderState = item.trans_flag;
            info.OrderId = item.order_id;
            info.OrderAmt = item.order_amt;
            info.OrderTime = item.oper_date;
            info.OrderVipId = item.vip_show_info;
            info.Print_invoice_msg = item.print_invoice_msg;
            // Rows flagged with is_light "1" are drawn in red, and all others in black.
            info.OrderTypeForColor = item.is_light == "1" ? Brushes.Red : Brushes.Black;
            // 四个按钮各带自己的操作号：99 详情、98 补打、97 退单、96 储值冲减（orderinquirydialog.btn_Click 按它分派）
            OrderInquiryOper Oper(string id) => new OrderInquiryOper { Id = id, OrderId = item.order_id, VipNo = item.vip_no, Type = item.order_type, Name = item.recharge_type, PrintInvoiceMsg = item.print_invoice_msg };
            info.OperCheck = Oper("99");
            info.OperPrint = Oper("98");
            info.OperReturn = Oper("97");
            info.OperBackChange = Oper("96");
            // Visibility is fixed from the tab that was current when the list was built; the
            // reprint button is hidden on the unsynced tab.
            info.OperPrintVis = CurrentAccount == SyncAccount ? Visibility.Collapsed : Visibility.Visible;
            // Refund and deduction buttons appear only when the server sends "1" for can_refund
            // and can_vip_deduct respectively.
            info.OperReturnVis = item.can_refund == "1" ? Visibility.Visible : Visibility.Collapsed;
            info.OperBackChangeVis = item.can_vip_deduct == "1" ? Visibility.Visible : Visibility.Collapsed;
            return info;
        }

        /// <summary>
        /// 刷新翻页与同步按钮状态
        /// </summary>
        public void refreshState()
        {
            // For example, CurPage 2 of 3 enables both buttons, while page 1 of 1 disables both.
            OrderInquiryDialogModel.IsUpBtnEnabled = OrderInquiryDialogModel.CurPage > 1;
            OrderInquiryDialogModel.IsDownBtnEnabled = OrderInquiryDialogModel.CurPage < OrderInquiryDialogModel.TotalPage;
            // Sync needs the unsynced tab and at least one row; a null list compares as false.
            OrderInquiryDialogModel.IsSyncEnabed = CurrentAccount == SyncAccount && OrderInquiryDialogModel.OrderList?.Count > 0;
        }

        /// <summary>
        /// "Up"/"Down" 翻页，"位置&amp;行号" 选中一行
        /// </summary>
        public void Row(string param)
        {
            if (string.IsNullOrEmpty(param))
            {
                return;
            }
            if (param == "Up" || param == "Down")
            {
                // Only the direction is sent ("Up" becomes "0", "Down" becomes "1"); no page
                // number is passed.
                var result = dataService.OrderQueryList_Page(GlobalClass.User.Token, param == "Up" ? "0" : "1");
                if (result != null && result.Code == CodeType.Success && result.Data != null)
                {
                    // 翻页返回的是该页的订单列表
                    var page = JsonConvert.DeserializeObject<OrderQueryListModel>(result.Data.ToString());
                    // Wrapping the parsed page in a new Response lets ShowList treat it exactly
                    // like a first query.
                    ShowList(new Response<OrderQueryListModel> { Code = result.Code, Message = result.Message, Data = page });
                }
                // A failed page call returns without changing the list or showing a message.
                return;
            }
            // A selection parameter looks like "2&17": 2 is the position in OrderList and "17" is
            // the value sent to the server. Too few parts, a non-numeric position or an
            // out-of-range position are all ignored.
            var parts = param.Split('&');
            if (parts.Length < 2 || !int.TryParse(parts[0], out int index) || index < 0 || index >= OrderInquiryDialogModel.OrderList.Count)
            {
                return;
            }
            // The server is told about the selected line before the local highlight moves; the
            // response of this call is not checked.
            dataService.OrderQueryList_Row(GlobalClass.User.Token, parts[1]);
            foreach (var item in OrderInquiryDialogModel.OrderList)
            {
                item.Check = false;
            }
            OrderInquiryDialogModel.OrderList[index].Check = true;
        }

        /// <summary>
        /// 详情：按订单类型打开对应的详情窗口
        /// </summary>
        public void ShowDetail(OrderInquiryOper oper)
        {
            if (oper == null) return;
            string viewName;
            // On the unsynced tab, rows are classified by AccountOf: a non-empty Name means
            // recharge, Type "store" means store, and anything else means retail. Recharge rows
            // then split by Name into refund card, credit or plain recharge views, and retail rows
            // with Type "exchange" open exchange details.
            switch (AccountOf(oper))
            {
                case RechargeAccount:
                    viewName = oper.Name == "refund_card" ? nameof(OrderRefundCardDetailsView) : oper.Name == "credit" ? nameof(OrderDebtRepaymentDetailsView) : nameof(OrderRechargeDetailsView);
                    break;
                case StoreAccount:
                    viewName = nameof(OrderStoreDetailsView);
                    break;
                default:
                    viewName = oper.Type == "exchange" ? nameof(OrderExChangeOrderDetailsView) : nameof(OrderRetailDetailsView);
                    break;
            }
            // The list is refreshed only when the detail dialog closes with OK.
            dialogService.ShowDialog(viewName, new DialogParameters($"orderid={oper.OrderId}&vipno={oper.VipNo}&type={oper.Type}"), dr =>
            {
                if (dr?.Result == ButtonResult.OK)
                {
                    RefreshOrder();
                }
            });
        }

        /// <summary>
        /// 行所属的账目：未上传页按行的类别（充值类带 recharge_type，门店单为 store）
        /// </summary>
        private string AccountOf(OrderInquiryOper oper) => CurrentAccount != SyncAccount ? CurrentAccount : !string.IsNullOrEmpty(oper.Name) ? RechargeAccount : oper.Type == "store" ? StoreAccount : RetailAccount;

        /// <summary>
        /// 补打
        /// </summary>
        public void Reprint(OrderInquiryOper oper)
        {
            if (oper == null) return;
            var token = GlobalClass.User.Token;
            switch (AccountOf(oper))
            {
                // Case order matters here: the guarded RechargeAccount case must come before the
                // plain one, or refund card and credit rows would fall into the plain recharge
                // reprint. Both of these row kinds share one request with reprint_type "0" but
                // call different services.
                case RechargeAccount when oper.Name == "refund_card" || oper.Name == "credit":
                    var card = new ReprintRefundCardOrderModel { token = token, order_id = oper.OrderId, reprint_type = "0" };
                    var cardRes = oper.Name == "credit" ? dataService.ReprintCreditOrder(card) : dataService.ReprintRefundCardOrder(card);
                    if (cardRes != null && cardRes.Code == CodeType.Success) printService.ReprintRefundCardOrder(cardRes.Data);
                    else ShowTips(cardRes?.Message);
                    break;
                case RechargeAccount:
                    var recharge = dataService.GetRechargeReprint(token, oper.OrderId);
                    if (recharge != null && recharge.Code == CodeType.Success) printService.PrintRepeatRecharge(recharge.Data);
                    else ShowTips(recharge?.Message);
                    break;
                case StoreAccount:
                    var store = dataService.ReprintStoreOrder(new reprintStoreOrderModel { token = token, order_id = oper.OrderId });
                    if (store != null && store.Code == CodeType.Success) printService.PrintRefundCardOrder(store.Data?.prints);
                    else ShowTips(store?.Message);
                    break;
                // Exchange rows are caught here, before the default retail reprint.
                case RetailAccount when oper.Type == "exchange":
                    var exchange = dataService.ReprintExChangeOrder(new ReprintExChangeOrderModel { token = token, order_id = oper.OrderId });
                    if (exchange != null && exchange.Code == CodeType.Success) printService.PrintRefundCardOrder(exchange.Data?.prints);
                    else ShowTips(exchange?.Message);
                    break;
                default:
                    // Other retail rows are reprinted with the order id as the code, operate "200"
                    // and status "1".
                    var retail = dataService.Reprint(new ReprintModel { token = token, code = oper.OrderId, operate = "200", status = "1" });
                    if (retail != null && retail.Code == CodeType.Success) printService.Reprint(retail.Data?.order);
                    else ShowTips(retail?.Message);
                    break;
            }
        }

        /// <summary>
        /// 退单：按订单号打开退货查询
        /// </summary>
        public void Refund(OrderInquiryOper oper)
        {
            if (oper == null) return;
            // The list is refreshed whatever result the refund dialog returns.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(RefundQueryView)}&orderid={oper.OrderId}"), dr =>
            {
                RefreshOrder();
            });
        }

        /// <summary>
        /// 储值冲减：以会员号和储值单号打开储值窗口
        /// </summary>
        public void VipBackCharge(OrderInquiryOper oper)
        {
            if (oper == null) return;
            // The row's member number and order id are passed as vipno and orderno.
            dialogService.ShowDialog(nameof(K.CashierModule.Views.Dialogs.RechargeView), new DialogParameters($"vipno={oper.VipNo}&orderno={oper.OrderId}"), dr =>
            {
                RefreshOrder();
            });
        }

        /// <summary>
        /// 同步记录（上传进度）
        /// </summary>
        public void SyncRecord()
        {
            // "type=0" opens the upload dialog to view records, while StartSync opens it with
            // "type=1" after a sync request.
            dialogService.ShowDialog(nameof(OrderUploadDialog), new DialogParameters("type=0"), dr => RefreshOrder());
        }

        /// <summary>
        /// 开始同步未上传账目
        /// </summary>
        public void StartSync()
        {
            var result = dataService.SyncOrder(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                // The upload dialog opens only after the sync request succeeds; a failure shows a
                // tip instead.
                dialogService.ShowDialog(nameof(OrderUploadDialog), new DialogParameters("type=1"), dr => RefreshOrder());
            }
            else
            {
                ShowTips(result?.Message);
            }
        }

        private void ShowTips(string msg)
        {
            // An empty message is replaced with the network timeout text. The null callback means
            // nothing runs after the tip closes.
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={(string.IsNullOrEmpty(msg) ? Lang.tip_request_timed_out_check_network : msg)}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
        }

        public void Close()
        {
            // The dialog always closes with OK.
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Removes the handler registered in the constructor, so closed dialogs stop updating
            // the unsynced count.
            eventAggregator.GetEvent<RefreshOrderQueryStateEvent>().Unsubscribe(stateToken);
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            OrderInquiryDialogModel.ShowReadCard = GlobalClass.HasCard;
            OrderInquiryDialogModel.OrderVipTimeHerder = Lang.label_order_number_time;
            // An "orderid" passed by the caller becomes the initial keyword. When it is absent the
            // keyword is null, which RefreshOrder sends as empty text.
            OrderInquiryDialogModel.Keyword = parameters?.GetValue<string>("orderid");
            OrderInquiryDialogModel.IsFast = parameters?.GetValue<bool>("fast") ?? false;
            // Only the day list is loaded here; no order query runs when the dialog opens.
            LoadTimeLine();
        }
    }
}
