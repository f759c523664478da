/*
 * Drives the refund-by-receipt screen. Query sends the typed code to the data service, pages the
 * returned orders into RefundQueryModel.Orders and selects the first one. SelectItemMethod then
 * fetches that order's bill, pages its goods lines into GoodsDetails, and sets which refund
 * buttons show from the order's return_status. Arrow-key handling and the two pagination commands
 * move the selection and slice pages from the full lists in AllOrderList and AllBillList, which
 * are the state these methods share. From a selected bill the cashier can open the item-level
 * refund view in the content region, or run a full return that ends in a payment dialog and closes
 * the screen.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class RefundQueryViewModel : BaseViewModel, INavigationAware
    {
        private IDataService dataService;
        public IDialogService dialogService;
        public ICardDeviceService cardService;
        private IRegion region;
        /// <summary>
        /// Written from outside this class. UpDownGoodsItemMethod and OrderPageUpdatedMethod read
        /// "up" or "down" from it, and treat any other value as no direction.
        /// </summary>
        public string hotOperate;
        #region property

        #region DelegateCommand
        public DelegateCommand<RefundQueryView> LoadCmd
        {
            get
            {
                // The Lazy is created and read inside the getter, so every read of the property
                // builds a new command bound to LoadMethod. The commands below follow the same
                // pattern.
                return new Lazy<DelegateCommand<RefundQueryView>>(() =>
                {
                    return new DelegateCommand<RefundQueryView>(LoadMethod);
                }).Value;
            }
        }
        public DelegateCommand UpDownGoodsItemCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(UpDownGoodsItemMethod);
                }).Value;
            }
        }
        public DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>> OrderPageUpdatedCmd
        {
            get
            {
                return new Lazy<DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>>>(() =>
                {
                    return new DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>>(OrderPageUpdatedMethod);
                }).Value;
            }
        }
        public DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>> DetailPageUpdatedCmd
        {
            get
            {
                return new Lazy<DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>>>(() =>
                {
                    return new DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>>(DetailPageUpdatedMethod);
                }).Value;
            }
        }
        public DelegateCommand QueryCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(Query);
                }).Value;
            }
        }
        public DelegateCommand CloseCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(closeEx);
                }).Value;
            }
        }
        public DelegateCommand RefundGoodsCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(RefundGoods);
                }).Value;
            }
        }
        public DelegateCommand ReturnAllCommand
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ReturnAll);
                }).Value;
            }
        }

        public DelegateCommand<Order> SelectItemCmd
        {
            get
            {
                return new Lazy<DelegateCommand<Order>>(() =>
                {
                    return new DelegateCommand<Order>(SelectItemMethod);
                }).Value;
            }
        }
        #endregion

        /// <summary>
        /// Set by LoadMethod. UpDownGoodsItemMethod reads its pagination control, so the load
        /// command must run before any arrow-key command.
        /// </summary>
        private RefundQueryView CurrentView;

        public RefundQueryModel RefundQueryModel { get; set; }

        /// <summary>
        /// Holds the full result of the last search. Orders holds only the current page sliced from
        /// it.
        /// </summary>
        private List<Order> AllOrderList;

        /// <summary>
        /// Holds every goods line of the selected order's bill. GoodsDetails holds only the current
        /// page of it.
        /// </summary>
        private List<OrderGoods> AllBillList;

        //临时：上一次搜索的小票号
        public string LastTimeStr;
        #endregion
        public RefundQueryViewModel( IContainerExtension containerExtension)
            : base(containerExtension)
        {
            var regionManager = containerExtension.Resolve<IRegionManager>();
            // The content region is looked up once here and reused by RefundGoods to open the
            // item-level refund view.
            region = regionManager.Regions["ContentRegion"];

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            cardService= containerExtension.Resolve<ICardDeviceService>();
            AllOrderList = new List<Order>();
            AllBillList = new List<OrderGoods>();

            RefundQueryModel = new RefundQueryModel();
        }




        /// <summary>
        /// 界面加载
        /// </summary>
        /// <param name="uc"></param>
        private void LoadMethod(RefundQueryView uc)
        {
            CurrentView = uc;
            // Goods details stay hidden until SelectItemMethod loads a bill successfully.
            RefundQueryModel.ShowGoodsInfo = false;
        }

        /// <summary>
        /// 方向键选中商品事件
        /// </summary>
        private void UpDownGoodsItemMethod()
        {
            if (hotOperate == "up")
            {
                // Moving up stays within the current page. At index 0 it turns to the previous
                // page instead, but only when the pager is visible and not already on page 1.
                if (RefundQueryModel.CurrentOrderIndex - 1 >= 0)
                {
                    RefundQueryModel.CurrentOrderIndex -= 1;
                    if (string.IsNullOrEmpty(RefundQueryModel.CurrentOrder?.order_id) == false)
                    {
                        SelectItemMethod(RefundQueryModel.CurrentOrder);
                    }
                }
                else
                {
                    if (RefundQueryModel.CurrentOrderIndex == 0 && CurrentView.pagination.Visibility == Visibility.Visible && CurrentView.pagination.PageIndex > 1)
                    {
                        //当前界面在第一个位置，且下翻页控件可见且大于0时，向上翻页
                        CurrentView.pagination.ButtonPrev_OnClick(null, null);
                    }
                }
            }
            else if (hotOperate == "down")
            {
                // If Orders is null, the lifted comparison is false and control falls to the
                // page-turn branch. Example with 5 orders on the page: index 3 moves to 4, while
                // index 4 only turns the page if PageIndex is below TotalOrderListPage.
                if (RefundQueryModel.CurrentOrderIndex + 1 <= (RefundQueryModel.Orders?.Count - 1)
                    && CurrentView.pagination.PageIndex <= RefundQueryModel.TotalOrderListPage)
                {
                    RefundQueryModel.CurrentOrderIndex += 1;
                    if (string.IsNullOrEmpty(RefundQueryModel.CurrentOrder?.order_id) == false)
                    {
                        SelectItemMethod(RefundQueryModel.CurrentOrder);
                    }
                }
                else
                {
                    if (RefundQueryModel.CurrentOrderIndex == RefundQueryModel.Orders?.Count - 1 && CurrentView.pagination.Visibility == Visibility.Visible
                        && CurrentView.pagination.PageIndex < RefundQueryModel.TotalOrderListPage)
                    {
                        //当前界面在最后一个位置，且下翻页控件可见且小于总页数时，向下翻页
                        CurrentView.pagination.ButtonNext_OnClick(null, null);
                    }
                }

            }
            // This is cleared after any page turn above. If the pager invokes OrderPageUpdatedCmd
            // during that call, OrderPageUpdatedMethod still sees the direction.
            hotOperate = "";
        }


        /// <summary>
        /// 订单分页改变时
        /// </summary>
        /// <param name="obj"></param>
        private void OrderPageUpdatedMethod(K.Controls.Tools.FunctionEventArgs<int> obj)
        {
            if (AllOrderList?.Count <= 0)
            {
                return;
            }
            // obj.Info is the 1-based page number. With a page size of 5, page 3 skips 10 orders
            // and takes the next 5.
            RefundQueryModel.Orders = new System.Collections.ObjectModel.ObservableCollection<Order>(AllOrderList?.Skip((obj.Info - 1) * RefundQueryModel.PageOrderListSize).Take(RefundQueryModel.PageOrderListSize));
            if (hotOperate == "up")
            {
                // Coming from an up-arrow page turn, the cursor lands on the last slot of the
                // previous page. That page is full, because only the final page can be short.
                RefundQueryModel.CurrentOrderIndex = RefundQueryModel.PageOrderListSize - 1;
            }
            else if (hotOperate == "down")
            {
                RefundQueryModel.CurrentOrderIndex = 0;
            }
            else
            {
                RefundQueryModel.CurrentOrderIndex = 0;
            }
            // Only an order with a non-empty order_id triggers the bill request.
            if (string.IsNullOrEmpty(RefundQueryModel.CurrentOrder?.order_id) == false)
            {
                SelectItemMethod(RefundQueryModel.CurrentOrder);
            }
        }

        /// <summary>
        /// 订单详情页分页改变时
        /// </summary>
        /// <param name="obj"></param>
        private void DetailPageUpdatedMethod(K.Controls.Tools.FunctionEventArgs<int> obj)
        {
            if (AllBillList?.Count <= 0)
            {
                return;
            }
            // Uses the same 1-based slicing as the order pages, with the PageSize chosen in
            // SelectItemMethod.
            RefundQueryModel.GoodsDetails = new System.Collections.ObjectModel.ObservableCollection<OrderGoods>(AllBillList?.Skip((obj.Info - 1) * RefundQueryModel.PageSize).Take(RefundQueryModel.PageSize));
        }

        /// <summary>
        /// 输入查询
        /// </summary>
        private void Query()
        {
            // Copies the searched text before the request is sent.
            LastTimeStr = RefundQueryModel.Txt;
            RefundModel m = new RefundModel();
            m.token = GlobalClass.User.Token;
            m.operate = "200";
            m.code = RefundQueryModel.Txt;
            m.card_mode = RefundQueryModel.CardMode;
            // The server call happens before the dispatcher block, so only the list and flag
            // updates below are marshalled to the UI thread.
            Response<RefundDataModel> result = dataService.Return(m);

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Lists and paging are reset before the result is examined, so a failed search
                // leaves an empty order list showing one page.
                AllOrderList?.Clear();
                RefundQueryModel.Orders.Clear();
                RefundQueryModel.CurrentOrderListPage = 1;
                RefundQueryModel.TotalOrderListPage = 1;
                if (result?.Code == CodeType.Success)
                {
                    AllOrderList = result.Data.order_info.orders.Adapt<List<Order>>();
                    RefundQueryModel.CurrentOrderListPage = 1;
                    // Ceiling division: 11 orders with a page size of 5 give (11 + 4) / 5 = 3
                    // pages, and 0 orders give 0 pages.
                    RefundQueryModel.TotalOrderListPage = (AllOrderList.Count + RefundQueryModel.PageOrderListSize - 1) / RefundQueryModel.PageOrderListSize;
                    RefundQueryModel.Orders = new System.Collections.ObjectModel.ObservableCollection<Order>(AllOrderList?.Skip((RefundQueryModel.CurrentOrderListPage - 1) * RefundQueryModel.PageOrderListSize).Take(RefundQueryModel.PageOrderListSize));
                    RefundQueryModel.CurrentOrder = RefundQueryModel.Orders?.FirstOrDefault();
                    if (string.IsNullOrEmpty(RefundQueryModel.CurrentOrder?.order_id) == false)
                    {
                        SelectItemMethod(RefundQueryModel.CurrentOrder);
                    }
                }
                else
                {
                    IsKeyControlChecked = true;
                    RefundQueryModel.ShowGoodsInfo = false;
                    RefundQueryModel.ShowNoGoods = true;
                    // Falls back to the localized not-exist tip when the server sends no message.
                    RefundQueryModel.Msg = string.IsNullOrEmpty(result?.Message) ? Lang.tip_receipt_not_exist : result?.Message;
                }
            });
        }

        /// <summary>
        /// 选中某条记录
        /// </summary>
        /// <param name="_order"></param>
        private void SelectItemMethod(Order _order)
        {
            RefundQueryModel.CurrentOrder = _order;
            // Status "0" shows both the refund and refund-all buttons, "1" shows only the refund
            // button, and "2" shows only the success marker. Any other value keeps the button
            // flags from the previous selection.
            switch (_order?.return_status)
            {
                case "0":
                    RefundQueryModel.BtnRefundBackground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["F486085_6A81A5_475468_6A81A5_Brush"];
                    RefundQueryModel.ShowRefund = true;
                    RefundQueryModel.ShowRefundAll = true;
                    RefundQueryModel.ShowRefundSuccess = false;
                    break;
                case "1":
                    RefundQueryModel.BtnRefundBackground = (System.Windows.Media.Brush)System.Windows.Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"];
                    RefundQueryModel.ShowRefund = true;
                    RefundQueryModel.ShowRefundAll = false;
                    RefundQueryModel.ShowRefundSuccess = false;
                    break;
                case "2":
                    RefundQueryModel.ShowRefund = false;
                    RefundQueryModel.ShowRefundAll = false;
                    RefundQueryModel.ShowRefundSuccess = true;
                    break;
                default:
                    break;
            }
            // Detail paging is reset before the request, so a failed fetch leaves no goods lines
            // from the previously selected order.
            AllBillList?.Clear();
            RefundQueryModel.GoodsDetails?.Clear();
            RefundQueryModel.PageSize = 6;
            RefundQueryModel.CurrentPage = 1;
            RefundQueryModel.TotalPage = 1;

            RefundModel m = new RefundModel();
            m.token = GlobalClass.User.Token;
            m.operate = "300";
            m.code = _order.order_id;
            Response<RefundDataModel> result = dataService.Return(m);
            if (result?.Code == CodeType.Success)
            {
                RefundQueryModel.OrderBill = result.Data.order_bill.Adapt<OrderBill>();
                AllBillList = RefundQueryModel.OrderBill.Details;
                // Six lines fit on one page; above six, the page size drops to 5. Example: 6 lines
                // give size 6 and (6 + 5) / 6 = 1 page, 7 lines give size 5 and (7 + 4) / 5 = 2
                // pages, and 0 lines give 0 pages.
                RefundQueryModel.PageSize = AllBillList?.Count > 6 ? 5 : 6;
                RefundQueryModel.TotalPage = (AllBillList.Count + RefundQueryModel.PageSize - 1) / RefundQueryModel.PageSize;
                RefundQueryModel.GoodsDetails = new System.Collections.ObjectModel.ObservableCollection<OrderGoods>(AllBillList?.Skip((RefundQueryModel.CurrentPage - 1) * RefundQueryModel.PageSize).Take(RefundQueryModel.PageSize));
                // The reduced-cash row shows only when the bill carries a non-empty
                // reduce_cash_amt.
                RefundQueryModel.OrderBill.ShowReduceCashAmt = !string.IsNullOrEmpty(RefundQueryModel?.OrderBill?.reduce_cash_amt);
                RefundQueryModel.ShowGoodsInfo = true;
                RefundQueryModel.ShowNoGoods = false;
                IsKeyControlChecked = true;
            }
            else
            {
                IsKeyControlChecked = true;
                RefundQueryModel.ShowGoodsInfo = false;
                RefundQueryModel.ShowNoGoods = true;
                RefundQueryModel.Msg = string.IsNullOrEmpty(result?.Message) ? Lang.tip_receipt_not_exist : result?.Message;
            }
        }

        /// <summary>
        /// Closes without the success flag; ReturnAll calls close(true) after a confirmed payment.
        /// </summary>
        private void closeEx()
        {
            close(false);
        }

        /// <summary>
        /// 关闭dialog
        /// </summary>
        private void close(bool flag = false)
        {
            RefundDetailModel m = new RefundDetailModel();
            m.token = GlobalClass.User.Token;
            m.operate = "500";
            // The response is not examined; the close event and the card device call run
            // regardless.
            var result = dataService.ReturnDetail(m);
            // The flag travels in the payload as "TipsDialog#True" or "TipsDialog#False", since an
            // interpolated bool starts with a capital letter.
            eventAggregator.GetEvent<CloseViewEvent>().Publish($"TipsDialog#{flag}");
            cardService?.CloseAfter();
        }

        /// <summary>
        /// 弹出退货页面
        /// </summary>
        private void RefundGoods()
        {
            RefundModel m = new RefundModel();
            m.token = GlobalClass.User.Token;
            m.operate = "400";
            // Reads the bill loaded by SelectItemMethod, so an order must have been selected
            // successfully first.
            m.code = RefundQueryModel.OrderBill.order_id;
            Response<RefundDataModel> result = dataService.Return(m);
            if (result.Code != CodeType.Success)
            {
                if (result.Code == CodeType.NoPermission)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_reminder}&message={result.Message}&text={Lang.bt_understand}"), null);
                    // After the reminder dialog returns, the same request is sent again, and this
                    // repeats for as long as the server answers NoPermission.
                    RefundGoods();
                    return;
                }
                if (result.Code == CodeType.RefundAllMsg)
                {
                    // For this code, the dialog text, including the button label, comes from the
                    // response data rather than from Lang.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}"), null);
                    return;
                }
                if (result.Code == CodeType.RefundVIPDebtPending)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_fail}&message={result.Message}&text={Lang.bt_understand}"), null);
                    return;
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_fail}&message={result.Message}&text={Lang.bt_understand}"), null);
                return;
            }
            string order_id = RefundQueryModel.OrderBill.order_id;
            // On success, the item-level refund view replaces this one in the content region and
            // receives the order id as its order parameter.
            region.RequestNavigate(nameof(RefundItemListView), new NavigationParameters($"order={order_id}"));
        }

        private void ReturnAll()
        {
            var drResult = ButtonResult.None;
            // Stays empty when IsRefundDefaultPay is off, so RefundPayView then receives an empty
            // is_custom.
            string is_custom = string.Empty;

            if (GlobalClass.IsRefundDefaultPay)
            {
                // The OK check below only sees the cashier's choice if this callback has run by
                // the time ShowDialog returns.
                dialogService.ShowDialog("SelectRefundPlanView", new Action<IDialogResult>(dr =>
                {
                    is_custom = dr.Parameters.GetValue<string>("is_custom");
                    drResult = dr.Result;
                }));

                if (drResult != ButtonResult.OK)
                {
                    return;
                }
            }

            RefundModel m = new RefundModel();
            m.token = GlobalClass.User.Token;
            m.operate = "500";
            m.code = RefundQueryModel.OrderBill.order_id;
            Response<RefundDataModel> result = dataService.Return(m);
            if (result.Code == CodeType.Success)
            {
                // Only a Yes result from the payment dialog closes this screen, and it closes with
                // the success flag.
                dialogService.ShowDialog("RefundPayView", new DialogParameters($"is_custom={is_custom}"), new Action<IDialogResult>(dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        close(true);
                    }
                }));
                return;
            }
            else
            {
                if (result.Code == CodeType.NoPermission)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_reminder}&message={result.Message}&text={Lang.bt_understand}"), null);
                    // As in RefundGoods, a NoPermission answer shows the reminder and then
                    // restarts the whole method, including the refund-plan dialog when
                    // IsRefundDefaultPay is on.
                    ReturnAll();
                    return;
                }
                if (result.Code == CodeType.RefundAllMsg)
                {
                    // Unlike RefundGoods, the button label here is the localized OK text instead
                    // of the server's.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={Lang.bt_ok}"), null);
                    return;
                }
                if (result.Code == CodeType.RefundVIPDebtPending)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_fail}&message={result.Message}&text={Lang.bt_understand}"), null);
                    return;
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_fail}&message={result.Message}&text={Lang.bt_understand}"), null);
                return;
            }
        }

        #region INavigationAware

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The value parameter forwarded by RefundTypeViewModel is stored as MaxRefundDays.
            RefundQueryModel.MaxRefundDays = navigationContext.Parameters.GetValue<string>("value");
            string orderid = navigationContext.Parameters.GetValue<string>("orderid");
            // A supplied order id only pre-fills the search box and LastTimeStr; no query runs
            // until QueryCommand executes.
            if (string.IsNullOrEmpty(orderid) == false)
            {
                RefundQueryModel.Txt = orderid;
                LastTimeStr = orderid;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
