/*
 * Shows the takeout order list with channel, status, sub-status, keyword, item code and date
 * filters, plus per-order actions. LoadCatalogue fetches channels, statuses and counts while
 * keeping the current selection. NewRefreshOrderEx builds the list request from the model and
 * stores the sub-status and channel in lastConditionIds and lastPlatform, so refreshes triggered
 * later by actions, events or child dialogs repeat the last query. Row actions call order-change,
 * print-template, tracking and detail, then reload. Three event subscriptions are made in the
 * constructor and kept in eventDic so that OnDialogClosed can remove them.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs.Take;
using K.CashierModule.Views.Dialogs.Take;
using K.Controls.Controls;
using K.Controls.Properties;
using J.Core.Events;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    /// <summary>
    /// 外卖订单：按渠道、状态、单号/货号、时间查询订单，接单备货、打印、查看明细与配送跟踪
    /// </summary>
    public class TakeOrderDialogViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;

        public event Action<IDialogResult> RequestClose;

        public string Title => "外卖订单";

        public TakeOrderDialogModel TakeOrderDialogModel { get; set; }

        /// <summary>
        /// The start and end dates are sent only while IsShowTime is true; otherwise the query has
        /// no time range.
        /// </summary>
        private string isStartTime;
        /// <summary>
        /// 开始日期（yyyy/MM/dd）
        /// </summary>
        public string IsStartTime
        {
            get { return isStartTime; }
            set { isStartTime = value; OnPropertyChanged(); }
        }

        private string isEndTime;
        /// <summary>
        /// 结束日期（yyyy/MM/dd）
        /// </summary>
        public string IsEndTime
        {
            get { return isEndTime; }
            set { isEndTime = value; OnPropertyChanged(); }
        }

        private bool isShowTime;
        /// <summary>
        /// 显示时间条件
        /// </summary>
        public bool IsShowTime
        {
            get { return isShowTime; }
            set { isShowTime = value; OnPropertyChanged(); }
        }

        private bool isShowcheckProtocol;
        /// <summary>
        /// 显示子状态多选
        /// </summary>
        public bool IsShowcheckProtocol
        {
            get { return isShowcheckProtocol; }
            set { isShowcheckProtocol = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 最近一次查询的子状态与渠道
        /// </summary>
        private string lastConditionIds;
        /// <summary>
        /// Starts as channel "0" with a null sub-status, which is the state OnDialogOpened queries
        /// with.
        /// </summary>
        private string lastPlatform = "0";

        /// <summary>
        /// 订阅的事件，关闭时退订
        /// </summary>
        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();

        public DelegateCommand<object> RefreshTakeCommand { get; set; }
        public DelegateCommand<object> OperTakeOrderCommand { get; set; }
        public DelegateCommand<object> OperTakePrintCommand { get; set; }
        public DelegateCommand<object> OperTakeOrderTrackCommand { get; set; }
        public DelegateCommand<object> OrderStatusListChangeCmd { get; set; }
        public DelegateCommand<object> GetDetailedCommadnd { get; set; }
        public DelegateCommand ShowQueryCommand { get; set; }
        public DelegateCommand SelectStartTimeCommand { get; set; }
        public DelegateCommand SelectEndTimeCommand { get; set; }
        public DelegateCommand CloseDetailCommand { get; set; }

        public TakeOrderDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            TakeOrderDialogModel = new TakeOrderDialogModel();
            // Reloads the catalogue before the list so that status counts reflect the change that
            // triggered the refresh.
            RefreshTakeCommand = new DelegateCommand<object>(o => { LoadCatalogue(); NewRefreshOrderEx(lastConditionIds, lastPlatform); });
            OperTakeOrderCommand = new DelegateCommand<object>(OperTakeOrder);
            OperTakePrintCommand = new DelegateCommand<object>(OperTakePrint);
            OperTakeOrderTrackCommand = new DelegateCommand<object>(OperTakeOrderTrack);
            OrderStatusListChangeCmd = new DelegateCommand<object>(OrderStatusListChange);
            GetDetailedCommadnd = new DelegateCommand<object>(GetDetailed);
            // The channel comes from the checked platform entry, not lastPlatform, and is null
            // when nothing is checked.
            ShowQueryCommand = new DelegateCommand(() => NewRefreshOrderEx(lastConditionIds, TakeOrderDialogModel.TakeOrderPlatform.FirstOrDefault(x => x.Check)?.Id));
            SelectStartTimeCommand = new DelegateCommand(() => SelectTime(true));
            SelectEndTimeCommand = new DelegateCommand(() => SelectTime(false));
            CloseDetailCommand = new DelegateCommand(() => TakeOrderDialogModel.IsShowShadow = false);
            // 明细里的操作（退款、取消、派单、妥投等）、推送的新单和打印后，刷新渠道状态数量与订单列表
            eventDic.Add(eventAggregator.GetEvent<RefreshTakeEvent>(), eventAggregator.GetEvent<RefreshTakeEvent>().Subscribe(() => RefreshTakeCommand.Execute(null)));
            eventDic.Add(eventAggregator.GetEvent<NewTakeEvent>(), eventAggregator.GetEvent<NewTakeEvent>().Subscribe(() => RefreshTakeCommand.Execute(null)));
            // A print only changes print counts, so just the list is reloaded and the event
            // payload is ignored.
            eventDic.Add(eventAggregator.GetEvent<PrintCountTakeEvent>(), eventAggregator.GetEvent<PrintCountTakeEvent>().Subscribe(id => NewRefreshOrderEx(lastConditionIds, lastPlatform)));
        }

        /// <summary>
        /// 读取渠道、订单状态、打印类型
        /// </summary>
        public void LoadCatalogue()
        {
            var result = dataService.TakeCatalogue(GlobalClass.User.Token, "0");
            // On failure the previous channel and status lists stay as they were, and only the
            // message is shown.
            if (result == null || result.Code != CodeType.Success || result.Data == null)
            {
                TakeOrderDialogModel.IsShowMsg = true;
                TakeOrderDialogModel.Msg = result?.Message;
                return;
            }
            // The checked ids are captured before the collections are replaced, so a reload keeps
            // the same channel and status selected when their ids still exist.
            var platformId = TakeOrderDialogModel.TakeOrderPlatform.FirstOrDefault(x => x.Check)?.Id;
            var stateId = TakeOrderDialogModel.TakeOrderState.FirstOrDefault(x => x.Check)?.Id;
            TakeOrderDialogModel.UntreatedNumber = result.Data.untreated_count;
            TakeOrderDialogModel.UnHandleTitle.Qty = result.Data.untreated_count;
            TakeOrderDialogModel.TakeOrderPlatform = new ObservableCollection<TaskOrderEntry>((result.Data.takeout_platforms ?? new System.Collections.Generic.List<TakePlatform>()).Select(p => new TaskOrderEntry { Id = p.id, Name = p.name, Check = p.id == platformId }));
            TakeOrderDialogModel.TakeOrderState = new ObservableCollection<TaskOrderEntry>((result.Data.order_status ?? new System.Collections.Generic.List<TakeOrderState>()).Select(p => new TaskOrderEntry { Id = p.id, Name = p.name, Qty = p.count, Check = p.id == stateId }));
            TakeOrderDialogModel.TakeRefundOrderState = new ObservableCollection<TaskOrderEntry>((result.Data.refund_status ?? new System.Collections.Generic.List<TakeOrderState>()).Select(p => new TaskOrderEntry { Id = p.id, Name = p.name, Qty = p.count }));
            TakeOrderDialogModel.TakePrintType = new ObservableCollection<TaskOrderEntry>((result.Data.print_types ?? new System.Collections.Generic.List<TakeOrderPrintType>()).Select(p => new TaskOrderEntry { Id = p.id, Name = p.name, Qty = p.count }));
            // The sub-status choices are built from the same refund_status data as
            // TakeRefundOrderState.
            TakeOrderDialogModel.OrderStatusList = new ObservableCollection<TakeOrderState>(result.Data.refund_status ?? new System.Collections.Generic.List<TakeOrderState>());
            // On the first load, or when the previous selection has gone, the first entry is
            // checked. Empty lists stay unchecked.
            if (!TakeOrderDialogModel.TakeOrderPlatform.Any(x => x.Check) && TakeOrderDialogModel.TakeOrderPlatform.Any()) TakeOrderDialogModel.TakeOrderPlatform[0].Check = true;
            if (!TakeOrderDialogModel.TakeOrderState.Any(x => x.Check) && TakeOrderDialogModel.TakeOrderState.Any()) TakeOrderDialogModel.TakeOrderState[0].Check = true;
        }

        /// <summary>
        /// 按当前条件查询订单列表
        /// </summary>
        /// <param name="conditionIds">子状态（逗号分隔），为空不过滤</param>
        /// <param name="platform">渠道，"0" 为全部</param>
        public void NewRefreshOrderEx(string conditionIds, string platform)
        {
            // Stored before the request, so even a failed query becomes the one that later
            // refreshes repeat.
            lastConditionIds = conditionIds;
            lastPlatform = platform;
            var model = new TakeOrderListModel
            {
                token = GlobalClass.User.Token,
                platform_id = platform,
                order_status_id = TakeOrderDialogModel.TakeOrderState.FirstOrDefault(x => x.Check)?.Id,
                search_status = conditionIds,
                keyword = TakeOrderDialogModel.Txt,
                item_code = TakeOrderDialogModel.GoodsTxt,
                start_time = IsShowTime ? IsStartTime : null,
                end_time = IsShowTime ? IsEndTime : null,
                page = TakeOrderDialogModel.CurPage > 0 ? TakeOrderDialogModel.CurPage.ToString() : "1",
                page_size = "20"
            };
            TakeOrderDialogModel.IsShowWait = true;
            var result = dataService.TakeOrderList(model);
            TakeOrderDialogModel.IsShowWait = false;
            // Cleared before the result is checked, so a failed query shows an empty list together
            // with the message.
            TakeOrderDialogModel.TakeOrderList.Clear();
            if (result != null && result.Code == CodeType.Success && result.Data != null)
            {
                TakeOrderDialogModel.IsShowMsg = false;
                // Unparseable page numbers become 0. For example, a response without cur_page
                // leaves CurPage at 0, and the next request then asks for page 1.
                int.TryParse(result.Data.cur_page, out int cur);
                int.TryParse(result.Data.total_page, out int total);
                TakeOrderDialogModel.CurPage = cur;
                TakeOrderDialogModel.TotalPage = total;
                TakeOrderDialogModel.IsShowPage = total > 1;
                foreach (var order in result.Data.list ?? new System.Collections.Generic.List<TakeOrderModel>())
                {
                    TakeOrderDialogModel.TakeOrderList.Add(CreateInfo(order));
                }
                var first = TakeOrderDialogModel.TakeOrderList.FirstOrDefault();
                // The first row is preselected whenever the list is non-empty.
                if (first != null) first.IsSelectItem = true;
                TakeOrderDialogModel.IsShowMsg = TakeOrderDialogModel.TakeOrderList.Count == 0;
                // The no-data text is always assigned, but it is only shown when the list is
                // empty.
                TakeOrderDialogModel.Msg = Lang.tip_no_data_available;
            }
            else
            {
                TakeOrderDialogModel.IsShowMsg = true;
                TakeOrderDialogModel.Msg = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
            }
        }

        private TakeOrderInfo CreateInfo(TakeOrderModel order)
        {
            // Statuses other than those handled below get only the print entry. PrintCount and the
            // print entry both carry print_number.
            var info = new TakeOrderInfo { Id = order.order_id, Status = order.status, Order = order, PrintCount = order.print_number };
            // 待备货（1）的订单可开始备货（operate 1），备货中（3）、已核销（15）的可完成备货（operate 2），状态码同订单明细；都可打印（98）
            if (order.status == "1")
            {
                info.Oper.Add(new TaskOrderOper { Id = "1", OrderId = order.order_id, Name = "开始备货" });
            }
            else if (order.status == "3" || order.status == "15")
            {
                info.Oper.Add(new TaskOrderOper { Id = "2", OrderId = order.order_id, Name = "备货完成" });
            }
            info.Oper.Add(new TaskOrderOper { Id = "98", OrderId = order.order_id, Name = "打印", IsPrintCountSum = order.print_number });
            return info;
        }

        /// <summary>
        /// 执行订单操作
        /// </summary>
        private void OperTakeOrder(object obj)
        {
            if (!(obj is TaskOrderOper oper)) return;
            // The operation's Id is sent as the operate code for this order.
            var result = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, oper.OrderId, oper.Id);
            if (result != null && result.Code == CodeType.Success)
            {
                // A status change alters the per-status counts, so both the catalogue and the list
                // are reloaded.
                LoadCatalogue();
                NewRefreshOrderEx(lastConditionIds, lastPlatform);
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
        }

        /// <summary>
        /// 打印外卖单（手工补打）
        /// </summary>
        private void OperTakePrint(object obj)
        {
            if (!(obj is TaskOrderOper oper)) return;
            var res = dataService.TakePrintTemplate(GlobalClass.User.Token, oper.OrderId, "1");
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                // A missing or "0" copy count becomes "1", so at least one copy prints. With
                // printNum "2", PrintTakeOrder is called twice, with copy numbers "1" and "2".
                if (string.IsNullOrEmpty(res.Data.printNum) || res.Data.printNum == "0") res.Data.printNum = "1";
                var print = containerExtension.Resolve<Print>();
                for (int i = 0; i < Convert.ToInt32(res.Data.printNum); i++)
                {
                    print.PrintTakeOrder(res.Data, (i + 1).ToString(), "1");
                }
                // Reloads only the list, where the print count is shown.
                NewRefreshOrderEx(lastConditionIds, lastPlatform);
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={res?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
        }

        /// <summary>
        /// 配送跟踪
        /// </summary>
        private void OperTakeOrderTrack(object obj)
        {
            if (!(obj is TakeOrderInfo info)) return;
            // Passes the order id, bk_status=1 and the order's platform id as the dialog's
            // parameter string.
            dialogService.ShowDialog(nameof(OrderTracking), new DialogParameters("order_id=" + info.Id + "&bk_status=1&TakeOutplatFormid=" + info.Order?.takeout_platform_id), null);
        }

        /// <summary>
        /// 子状态多选变化后重新查询
        /// </summary>
        private void OrderStatusListChange(object obj)
        {
            // No CheckComboBox or an empty selection leaves this null, which clears the sub-status
            // filter. Selected ids 2 and 5 become "2,5".
            string conditionIds = null;
            if (obj is CheckComboBox combo && combo.SelectedItems?.Count > 0)
            {
                conditionIds = string.Join(",", combo.SelectedItems.Cast<TakeOrderState>().Select(p => p.id));
            }
            // The channel stays at the last one queried; only the sub-status changes.
            NewRefreshOrderEx(conditionIds, lastPlatform);
        }

        /// <summary>
        /// 订单明细
        /// </summary>
        private void GetDetailed(object obj)
        {
            // The command parameter's string form is taken as the order id; null or empty does
            // nothing.
            var orderId = obj?.ToString();
            if (string.IsNullOrEmpty(orderId)) return;
            var res = dataService.GetOrderDetail(GlobalClass.User.Token, orderId);
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                // The row may be absent from the current page, in which case the refund, pick-up
                // and redispatch values are passed as empty or false.
                var info = TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == orderId);
                // The shadow stays up while the detail is open; the close callback hides it and
                // reloads the list.
                TakeOrderDialogModel.IsShowShadow = true;
                // 明细为 JSON，用 Add 传入，避免其中的 &、= 拆开参数串
                var parameters = new DialogParameters($"refound={info?.Order?.refund_no}&pick_up_state={info?.Order?.pick_up_state}&isShowRedispatch={info?.Order?.is_show_redispatch == "1"}");
                parameters.Add("data", JsonConvert.SerializeObject(res.Data));
                dialogService.ShowDialog(nameof(OrderDetail), parameters, dr =>
                {
                    TakeOrderDialogModel.IsShowShadow = false;
                    NewRefreshOrderEx(lastConditionIds, lastPlatform);
                });
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={res?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
        }

        /// <summary>
        /// 选择开始/结束日期
        /// </summary>
        private void SelectTime(bool isStart)
        {
            // Passes the date being edited together with both current bounds to the picker.
            dialogService.ShowDialog(nameof(TakeDataTimeSelectView), new DialogParameters($"date={(isStart ? IsStartTime : IsEndTime)}&statrdate={IsStartTime}&enddata={IsEndTime}"), dr =>
            {
                var value = dr?.Parameters?.GetValue<string>("result");
                // An empty or missing result leaves both dates unchanged and skips the requery.
                if (string.IsNullOrEmpty(value)) return;
                if (isStart) IsStartTime = value; else IsEndTime = value;
                NewRefreshOrderEx(lastConditionIds, lastPlatform);
            });
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Each stored token is removed from the event it came from, and the map is emptied
            // afterwards.
            foreach (var key in eventDic.Keys)
            {
                key.Unsubscribe(eventDic[key]);
            }
            eventDic.Clear();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The catalogue must load first, because the state match below looks in
            // TakeOrderState.
            LoadCatalogue();
            // 扫到外卖单码时带来单号，按它查询
            TakeOrderDialogModel.Txt = parameters?.GetValue<string>("keyword");
            // A "state" parameter that matches a status selects it alone; otherwise
            // LoadCatalogue's default selection stays.
            var state = parameters?.GetValue<string>("state");
            var entry = TakeOrderDialogModel.TakeOrderState.FirstOrDefault(x => x.Id == state);
            if (entry != null)
            {
                foreach (var item in TakeOrderDialogModel.TakeOrderState) item.Check = item == entry;
            }
            // The first query uses no sub-status and channel "0", which also resets
            // lastConditionIds and lastPlatform.
            NewRefreshOrderEx(null, "0");
        }
    }
}
