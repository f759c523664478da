/*
 * Drives the cashier screen for returning items from an existing order: it loads the order's
 * lines, lets the user change return quantities, search, delete lines and refund the whole order,
 * then closes the view. Every action sends a request through IDataService carrying the user's
 * token and an operate code, and most replies pass through GetReturnDetailData, which replaces the
 * bound OrderGoods and RefundCurrGoods collections and the totals on RefundItemListModel.
 * OnNavigatedTo must set OrderId before LoadData runs, since LoadData sends it as the order code.
 * The selected line is marked by its Check flag plus a zero-based Index string that pairs with
 * each line's one-based row.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Core;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.CashierModule.ViewModels
{
    class RefundItemListViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Both services are resolved once from the container in the constructor and used by every
        /// request and dialog below.
        /// </summary>
        public IDataService dataService;
        public IDialogService dialogService;

        /// <summary>
        /// Bound state for the view; GetReturnDetailData and LoadData replace its collections
        /// wholesale instead of editing them, so lines held from before a request are no longer in
        /// the list afterwards.
        /// </summary>
        public RefundItemListModel RefundItemListModel { get; set; }
        public DelegateCommand<string> QueryCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand RefundGoodCommand { get; set; }
        public DelegateCommand RefundWholeCommand { get; set; }
        public DelegateCommand<string> DeleteGoodCommand { get; set; }
        public DelegateCommand EditCommand { get; set; }
        public RefundItemListViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            RefundItemListModel = new RefundItemListModel();
            QueryCommand = new DelegateCommand<string>(query);
            CloseCommand = new DelegateCommand(closeEx);
            RefundGoodCommand = new DelegateCommand(RefundGood);
            RefundWholeCommand = new DelegateCommand(refundWhole);
            DeleteGoodCommand = new DelegateCommand<string>(deleteGood);
            EditCommand = new DelegateCommand(Edit);

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }
        public void SetTopTips(IconTypes iconType, string msg)
        {
            // Parameters are passed as one query-style string, e.g. icontype=fail&message=Not
            // found; the message is inserted as given.
            var dialogParameters = new DialogParameters(string.Format("icontype={0}&message={1}", iconType, msg));
            dialogService.Show("InfoDialog", dialogParameters, null);
        }
        /// <summary>
        /// Reads the order stored by OnNavigatedTo and sends it with operate code 400; on success
        /// it rebuilds the lines and totals and selects the first line.
        /// </summary>
        public void LoadData()
        {
            RefundModel requestModel = new RefundModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "400";
            requestModel.code = RefundItemListModel.OrderId;
            Response<RefundDataModel> result = dataService.Return(requestModel);
            if (result.Code == CodeType.Success)
            {
                // Result.Data, order_detail_info or details may be null; an empty list is used
                // then so the foreach below has nothing to visit.
                RefundItemListModel.OrderGoods = result.Data?.order_detail_info?.details?.Adapt<ObservableCollection<OrderGoods>>() ?? new ObservableCollection<OrderGoods>();
                foreach (var item in RefundItemListModel.OrderGoods)
                {
                    // A price that fails to parse becomes 0, so two unparsable prices also count
                    // as equal.
                    decimal.TryParse(item.org_spec_price, out decimal price);
                    decimal.TryParse(item.org_price, out decimal org_price);
                    // When both prices match as decimals, e.g. "12.50" and "12.5", org_price is
                    // cleared so only one price remains on the line.
                    if (price == org_price)
                    {
                        item.org_price = "";
                    }
                    if (string.IsNullOrEmpty(item.Qty))
                    {
                        item.Qty = "0";
                    }
                    // Unless qty_flag is "1", quantity input is limited to digits only, so no
                    // decimal point can be typed.
                    if (item.qty_flag != "1")
                    {
                        item.RegexStr = "^[0-9]*$";
                    }
                    item.Ishotkey = IsOpenShortKey;
                    item.alreadyReturned = item.status == "2" ? true : false;
                    item.Check = false;
                    // LastQty keeps the quantity as loaded, for comparison after the user edits
                    // Qty.
                    item.LastQty = item.Qty;
                }
                RefundItemListModel.RefundCurrGoods = result.Data?.order_detail_info.curr_details.Adapt<ObservableCollection<RefundCurrGood>>();
                RefundItemListModel.TotalAmt = result.Data?.order_detail_info.total_amt;
                RefundItemListModel.CurAmt = result.Data?.order_detail_info.return_total_amt;
                // The order counts as a whole-order return only when return_status is exactly "0".
                RefundItemListModel.IsWholeOrder = result.Data?.order_detail_info.return_status == "0" ? true : false;
                RefundItemListModel.TotalQty = string.IsNullOrEmpty(result.Data?.order_detail_info?.total_qty) ? "0" : result.Data?.order_detail_info?.total_qty;
                if (RefundItemListModel.OrderGoods != null && RefundItemListModel.OrderGoods.Count > 0)
                {
                    RefundItemListModel.OrderGoods.FirstOrDefault().Check = true;
                }
            }
            else if (result.Code == CodeType.NotEnoughQty)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_return_reminder}&message={result.Message}&text={Lang.bt_understand}"), null);
                // After the tip is shown, the order is fetched again by calling LoadData, which
                // repeats the tip as long as the server keeps answering NotEnoughQty.
                LoadData();
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        //加减数量 +=加,-=减,其他=按数量设置
        public bool AddOrSubItemQty(object obj, string type, bool isSelectItem = true)
        {
            bool Isbl = true;
            if (obj is OrderGoods good)
            {
                RefundDetailModel requestModel = new RefundDetailModel();
                requestModel.token = GlobalClass.User.Token;
                if (type == "+")
                {
                    requestModel.operate = "301";
                }
                else if (type == "-")
                {
                    requestModel.operate = "302";
                }
                else
                {
                    requestModel.operate = "303";
                    requestModel.qty = good.Qty;
                }
                requestModel.code = good.line_id;
                Response<RefundDetailDataModel> result = dataService.ReturnDetail(requestModel);
                // The refresh replaces OrderGoods, so the selected line must be found again in the
                // new list by line_id rather than by reusing good.
                GetReturnDetailData(result);

                if (RefundItemListModel.OrderGoods != null && RefundItemListModel.OrderGoods.Count > 0 && isSelectItem)
                {
                    CommHelper.ForEach(RefundItemListModel.OrderGoods, o =>
                    {
                        o.Check = false;
                    });
                    OrderGoods rightGood = RefundItemListModel.OrderGoods.FirstOrDefault(o => o.line_id == good.line_id);
                    if (rightGood != null)
                    {
                        // Index is zero-based while row is one-based: a line with row "3" sets
                        // Index to "2".
                        RefundItemListModel.Index = (Convert.ToInt32(rightGood.row) - 1).ToString();
                        rightGood.Check = true;
                    }
                }
                Isbl = result.Code == CodeType.Success ? true : false;
            }
            return Isbl;
        }

        /// <summary>
        /// Searches within the order using the typed text as code with operate 100, then selects
        /// the matching line; Index and LineId are cleared first so an old match is not reused when
        /// the reply has none.
        /// </summary>
        private void query(string str)
        {
            RefundItemListModel.Index = string.Empty;
            RefundItemListModel.LineId = string.Empty;
            RefundDetailModel requestModel = new RefundDetailModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "100";
            requestModel.code = str;
            Response<RefundDetailDataModel> result = dataService.ReturnDetail(requestModel);
            GetReturnDetailData(result);

            if (result.Code == CodeType.NotHaveGoods)
            {
                // On NotHaveGoods the index is read from the top level of Data, not from
                // order_detail_info as on success.
                RefundItemListModel.Index = result.Data?.first_match_index;
            }
            if (RefundItemListModel.OrderGoods != null && RefundItemListModel.OrderGoods.Count > 0 && !string.IsNullOrEmpty(RefundItemListModel.Index))
            {
                // Turns the zero-based Index back into a row: Index "2" looks for row "3", and the
                // Index is rewritten from that row only if such a line exists.
                string rowVal = (Convert.ToInt32(RefundItemListModel.Index) + 1).ToString();
                CommHelper.ForEach(RefundItemListModel.OrderGoods, o =>
                {
                    o.Check = false;
                });
                OrderGoods rightGood = RefundItemListModel.OrderGoods.FirstOrDefault(o => o.row == rowVal);
                if (rightGood != null)
                {
                    RefundItemListModel.Index = (Convert.ToInt32(rightGood.row) - 1).ToString();
                    rightGood.Check = true;
                }
            }
        }
        /// <summary>
        /// Applies a detail reply to the model on success, shows the authorization dialog when the
        /// authorization has expired, and otherwise shows the server message as a failure tip; the
        /// selection flags are left to the caller.
        /// </summary>
        private void GetReturnDetailData(Response<RefundDetailDataModel> result)
        {
            if (result.Code == CodeType.Success)
            {
                RefundItemListModel.Index = result.Data?.order_detail_info.first_match_index;
                RefundItemListModel.LineId = result.Data?.order_detail_info.first_match_line_id;
                RefundItemListModel.OrderGoods = result.Data?.order_detail_info.details.Adapt<ObservableCollection<OrderGoods>>();
                foreach (var item in RefundItemListModel.OrderGoods)
                {
                    decimal.TryParse(item.org_spec_price, out decimal price);
                    decimal.TryParse(item.org_price, out decimal org_price);
                    if (price == org_price)
                    {
                        item.org_price = "";
                    }
                    item.Ishotkey = IsOpenShortKey;
                    item.LastQty = item.Qty;
                }
                RefundItemListModel.RefundCurrGoods = result.Data?.order_detail_info.curr_details.Adapt<ObservableCollection<RefundCurrGood>>();
                foreach (var item in RefundItemListModel.RefundCurrGoods)
                {
                    // Current lines compare org_price with price, unlike order lines, which
                    // compare it with org_spec_price.
                    decimal.TryParse(item.org_price, out decimal org_price);
                    decimal.TryParse(item.price, out decimal curr_price);
                    if (org_price == curr_price)
                    {
                        item.org_price = "";
                    }
                }
                RefundItemListModel.TotalAmt = result.Data?.order_detail_info.total_amt;
                RefundItemListModel.CurAmt = result.Data?.order_detail_info.return_total_amt;
                RefundItemListModel.IsWholeOrder = result.Data?.order_detail_info.return_status == "0" ? true : false;
                RefundItemListModel.TotalQty = string.IsNullOrEmpty(result.Data?.order_detail_info?.total_qty) ? "0" : result.Data?.order_detail_info?.total_qty;
            }
            else if (result.Code == CodeType.AuthorizationExpired)
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={result?.Data?.title}&closeIcon=0&msg={result?.Data?.message}&alignment=center&saveerror=1&isshowcancelbtn=1"), drm =>
                {
                });
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        //关闭
        private void closeEx()
        {
            close();
        }
        /// <summary>
        /// Sends operate 500 with no code, then asks for the view to close; flag is appended to the
        /// event text as True or False, giving e.g. "TipsDialog#True" after a whole refund.
        /// </summary>
        private void close(bool flag = false)
        {
            RefundDetailModel requestModel = new RefundDetailModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "500";
            dataService.ReturnDetail(requestModel);
            eventAggregator.GetEvent<CloseViewEvent>().Publish($"TipsDialog#{flag}");//退出弹出框
        }
        /// <summary>
        /// Sends operate 100 with no code, the same request as query with empty text, but applies
        /// the reply without changing the selection.
        /// </summary>
        private void RefundGood()
        {
            RefundDetailModel requestModel = new RefundDetailModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "100";
            Response<RefundDetailDataModel> result = dataService.ReturnDetail(requestModel);
            GetReturnDetailData(result);
        }
        /// <summary>
        /// Asks the server for a whole-order refund with operate 700 and opens the payment dialog
        /// only when that succeeds.
        /// </summary>
        private void refundWhole()
        {
            RefundDetailModel requestModel = new RefundDetailModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "700";
            Response<RefundDetailDataModel> result = dataService.ReturnDetail(requestModel);
            if (result.Code == CodeType.Success)
            {
                // The payment dialog is non-modal; the return view closes only when the payment
                // dialog reports Yes.
                dialogService.Show(typeof(RefundPayView).Name, dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        close(true);
                    }
                });
            }
            else if (result.Code == CodeType.AuthorizationExpired)
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={result?.Data?.title}&closeIcon=0&msg={result?.Data?.message}&alignment=center&saveerror=1&isshowcancelbtn=1"), drm =>
                {
                });
            }
            else
            {
                // Unlike SetTopTips, this tip passes only the message and no icon type.
                dialogService.Show("InfoDialog", new DialogParameters($"message={result?.Message}"), null);
            }
        }
        /// <summary>
        /// Deletes the line whose code is given by the view using operate 600, then applies the
        /// returned list.
        /// </summary>
        private void deleteGood(string str)
        {
            RefundDetailModel requestModel = new RefundDetailModel();
            requestModel.token = GlobalClass.User.Token;
            requestModel.operate = "600";
            requestModel.code = str;
            Response<RefundDetailDataModel> result = dataService.ReturnDetail(requestModel);
            GetReturnDetailData(result);
        }
        /// <summary>
        /// Only flips the edit flag on the model; no request is sent.
        /// </summary>
        private void Edit()
        {
            RefundItemListModel.IsEdit = !RefundItemListModel.IsEdit;
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always answers false, so an existing instance is never reported as matching a new
            // navigation request.
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only stores the order code; LoadData reads it and must run after this.
            var order = navigationContext.Parameters.GetValue<string>("order");
            RefundItemListModel.OrderId = order;
        }      
    }
}
