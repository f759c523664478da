/*
 * Loads the two preset-item tab sets into paged lists, runs the zero-coupon and manual code-entry
 * dialogs, and rebuilds the cart lines, hot menus and second-screen data from the cart service.
 * Service calls run on the calling thread or a worker task, and every change to DataModel
 * collections is marshalled through CurrentView.Dispatcher.Invoke. GlobalClass.User.Token is sent
 * with each service request. GlobalClass.Weight and GlobalClass.BoxWeight carry scale readings
 * into code entry, and the box weight is cleared after every entry dialog.
 */
using K.CashierModule.Models;
using Newtonsoft.Json.Linq;
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using K.Core.Common;
using K.Model.Requests;
using K.Model.Responses;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Controls.Properties;
using K.Service.Dtos.Ai;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Fetches the tab set requested with "2" into AllEndTabList and shows its first page in
        /// EndTabList. Any exception, including one thrown inside the dispatcher call, is only
        /// logged, so the lists may be left cleared or half-filled.
        /// </summary>
        private void GetPresetItemData_End()
        {
            try
            {
                var result = dataService.GetPresetItemTabs("2");
                if (result != null && result.Code == CodeType.Success)
                {
                    // The tab list is bound to the view, so it is cleared and refilled on the UI
                    // thread.
                    CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        DataModel.AllEndTabList?.Clear();
                        foreach (var info in result?.Data?.Tabs)
                        {
                            var itemtablist = new TabDataModel
                            {
                                TabNo = info?.tab_no,
                                TabName = info.tab_name
                            };

                            DataModel.AllEndTabList.Add(itemtablist);
                        }
                        // A page holds two rows of EndListItemColumns tabs. With 3 columns the
                        // page size is 6, and 13 tabs give (13 + 6 - 1) / 6 = 3 pages. A column
                        // count of 0 makes the division throw, and the catch below logs it.
                        DataModel.PageSize_End = DataModel.EndListItemColumns * 2;
                        DataModel.CurrentPage_End = 1;
                        DataModel.TotalPage_End = (DataModel.AllEndTabList.Count + DataModel.PageSize_End - 1) / DataModel.PageSize_End;
                        // Page 1 skips 0 items and takes the first PageSize_End tabs, and the
                        // selection resets to the first tab on that page.
                        DataModel.EndTabList = new ObservableCollection<TabDataModel>(
                        DataModel.AllEndTabList?.Skip((DataModel.CurrentPage_End - 1) * DataModel.PageSize_End).Take(DataModel.PageSize_End));
                        DataModel.CurrentEndTabIndex = 0;
                        DataModel.CurrentEndTabItem = DataModel.EndTabList?.FirstOrDefault();
                    }));
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        /// <summary>
        /// Fetches the tab set requested with "1" into TabList, shows its first page in
        /// PaginationTabList and colours that page. Failures are handled as in
        /// GetPresetItemData_End.
        /// </summary>
        private void GetPresetItemData_Preset()
        {
            try
            {
                var result = dataService.GetPresetItemTabs("1");
                if (result != null && result.Code == CodeType.Success)
                {
                    CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        DataModel.TabList?.Clear();
                        foreach (var info in result?.Data?.Tabs)
                        {
                            var itemtablist = new TabDataModel
                            {
                                TabNo = info?.tab_no,
                                TabName = info.tab_name
                            };

                            DataModel.TabList.Add(itemtablist);
                        }
                        // A page holds four rows of label_column tabs less one slot. With
                        // label_column "4" that is 4 * 4 - 1 = 15, and 30 tabs give (30 + 14) / 15
                        // = 2 pages. A non-numeric label_column makes Convert.ToInt32 throw into
                        // the catch.
                        DataModel.PageSize_AllTabList = Convert.ToInt32(GlobalClass.Config.label_column) * 4 - 1;
                        DataModel.CurrentPage_AllTabList = 1;

                        DataModel.TotalPage_AllTabList = (DataModel.TabList.Count + DataModel.PageSize_AllTabList - 1) / DataModel.PageSize_AllTabList;
                        DataModel.PaginationTabList = new ObservableCollection<TabDataModel>(
                               DataModel.TabList?.Skip((DataModel.CurrentPage_AllTabList - 1) * DataModel.PageSize_AllTabList).Take(DataModel.PageSize_AllTabList));
                        // Only the visible page gets colours, so the colours are set again
                        // whenever PaginationTabList is rebuilt.
                        AssignBackgroundColors(DataModel.PaginationTabList);
                        DataModel.CurrentTabIndex = 0;
                        // The first item is taken from the full TabList. On page 1 this is the
                        // same tab as the first one in PaginationTabList.
                        DataModel.CurrentTabItem = DataModel.TabList?.FirstOrDefault();
                    }));
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        /// <summary>
        /// Asks whether to use a zero coupon. On Ok the dialog returns the payment result itself as
        /// JSON. On any other result the order is paid here through OrderPay with operate "802".
        /// </summary>
        private void PayZero(string code)
        {
            logger.Info($"code:{code}");
            dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&checked=1&title={Lang.tip_use_zerocoupon}?&message={Lang.str_usezerocouponpayhint}&text={Lang.bt_confirm} &canceltext={Lang.btn_cancel}&EnterKeyText=Esc"), dr =>
            {
                switch (dr.Result)
                {
                    case ButtonResult.Ok:
                        // The dialog's "result" string is passed through
                        // ReplaceOrRestoreExceptionString(false) before parsing, so it is read
                        // back in the form the JSON parser expects.
                        var parameters = dr.Parameters.GetValue<string>("result");
                        parameters = parameters.ReplaceOrRestoreExceptionString(false);
                        // An empty result makes result null, and then nothing follows.
                        var result = JsonConvert.DeserializeObject<Response<PayDataModel>>(parameters);
                        if (result?.Code == CodeType.Success)
                        {
                            // Only a result whose Finished equals "1" ends the sale. Any other
                            // successful result leaves the dialog closed with no further action.
                            if (result.Data?.Finished == "1")
                            {
                                PayFinished(result, false);
                            }
                        }
                        break;
                    default:
                        var payModel = new PayModel
                        {
                            token = GlobalClass.User.Token,
                            operate = "802",
                            scene = "0"
                        };
                        var paymentResult = dataService.OrderPay(payModel);
                        if (paymentResult != null && paymentResult.Code == CodeType.Success)
                        {
                            // A finished payment updates the second screen before PayFinished
                            // runs. An unfinished one only reloads the cart so the remaining
                            // amount shows.
                            if (paymentResult.Data?.Finished == "1")
                            {
                                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(paymentResult.Data);
                                PayFinished(paymentResult, false);
                                return;
                            }
                            RefreshCart();
                            return;
                        }
                        // An uncertain payment gets its own fixed title and keeps the server
                        // message. Every other failure uses the server's title and message, which
                        // are empty if the response is null.
                        if (paymentResult?.Code == CodeType.UncertainPay)
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_order_saving_fail}&message={paymentResult?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                            return;
                        }
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={paymentResult?.Data?.title}&message={paymentResult?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                        break;
                }
            });
        }
        /// <summary>
        /// Confirms a scanned code and sends it to OrderInput, adding the scale weight when one is
        /// set. When obj is an InputModel, its price and salesperson go with the request.
        /// </summary>
        private void Input(string code, object obj = null)
        {
            dialogService.Show("TipsDialog", new DialogParameters($"icontype=question&checked=1&title={DataModel.BarCode49Digit}&message={Lang.tip_check_event}&text={Lang.bt_confirm}&canceltext={Lang.btn_cancel}&EnterKeyText=Esc"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    InputModel request = new InputModel();
                    request.token = GlobalClass.User.Token;
                    request.scene = "1";
                    if (!string.IsNullOrEmpty(GlobalClass.Weight))
                    {
                        // The net weight is sent only when both readings parse. For example, code
                        // "123", Weight "1.250" and BoxWeight "0.050" give "123{#}1.200". If the
                        // box weight is blank or unparsable, the raw Weight text is appended
                        // instead.
                        if (double.TryParse(GlobalClass.Weight, out var intGoodsWeight)
                            && !string.IsNullOrWhiteSpace(GlobalClass.BoxWeight) && double.TryParse(GlobalClass.BoxWeight, out var intBoxWeight))
                        {
                            request.code = code + "{#}" + (intGoodsWeight - intBoxWeight).ToString("F3");
                        }
                        else
                        {
                            request.code = code + "{#}" + GlobalClass.Weight;
                        }
                    }
                    else
                    {
                        request.code = code;
                    }
                    request.way = "3";
                    // The box weight is cleared on both confirm and cancel, so the next entry does
                    // not subtract an old box.
                    GlobalClass.BoxWeight = string.Empty;
                    var model = obj as InputModel;
                    if (model != null)
                    {
                        // The flag marks that an item price was supplied along with the code.
                        request.is_add_item_price = "1";
                        request.in_price = model.in_price;
                        request.in_saleman = model.in_saleman;
                    }
                    // A null response falls through to the failure tip below.
                    Response<InputDataModel> result = dataService.OrderInput(request);
                    if (result?.Code == CodeType.Success)
                    {
                        RefreshCart();
                        ClearText();
                        // After the item is added, the ai_code values from the response are sent
                        // back as feedback to the AI service.
                        _aiService.SetFeedBack(new SetFeedBackDto { AICode = result.Data?.ai_code, AICodeNew = result.Data?.ai_code_new });
                    }
                    else if (result?.Code == CodeType.ScanQRCodeError)
                    {
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.title}&message={result?.Data?.message}&text={result?.Data?.ok}&EnterKeyText=Esc"), null);
                    }
                    else
                    {
                        SetTopTips(IconTypes.fail, string.IsNullOrEmpty(result?.Message) ? Lang.label_inputgoodsfail : result?.Message);
                    }
                }
                else
                {
                    GlobalClass.BoxWeight = string.Empty;
                }
                // Focus goes back to the input box whatever the dialog result, so scanning can
                // continue.
                SetTextFocus();
            });
        }
        /// <summary>
        /// Loads the cart on a worker task so the UI thread does not wait on the service. The
        /// continuation then applies the result on the UI thread.
        /// </summary>
        private void GetCart()
        {
            Response<CartDataModel> resultcart = null;
            // resultcart is captured by both lambdas. The continuation runs only after the task
            // has ended, so it sees the value the task assigned. If OrderCart throws, the value
            // stays null.
            Task.Factory.StartNew(() =>
            {
                resultcart = dataService.OrderCart(GlobalClass.User.Token);
            }).ContinueWith(taskresult =>
            {
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    // The continuation runs whether the fetch succeeded or failed, so the loading
                    // overlay is always hidden.
                    if (DataModel.ShowLoadingVis == Visibility.Visible)
                    {
                        DataModel.ShowLoadingVis = Visibility.Collapsed;
                    }
                    // A null or failed fetch leaves the cart as it is.
                    if (resultcart?.Code == CodeType.Success)
                    {
                        RefreshCart(resultcart);
                    }
                }));
            });
        }

        /// <summary>
        /// Rebuilds the sale lines, the hot menus and the second-screen data from a cart response.
        /// If no response is passed, the cart is fetched on the calling thread.
        /// </summary>
        public void RefreshCartLines(Response<CartDataModel> result = null)
        {
            CurrentView.Dispatcher.Invoke(new Action(() =>
            {
                // The lines are cleared before the fetch, so a failed fetch leaves the sale list
                // empty rather than stale.
                DataModel.SaleItemList?.Clear();
            }));
            if (result == null)
            {
                result = dataService.OrderCart(GlobalClass.User.Token);
            }
            if (result?.Code == CodeType.Success)
            {
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var info in result.Data.List)
                    {
                        var rr = info.Adapt<SaleItem>();

                        // OrgPrice stays blank unless it differs from Price, while Org_Price
                        // always keeps the raw value.
                        rr.OrgPrice = info.Org_price == info.Price ? "" : info.Org_price;
                        rr.Org_Price = info.Org_price;
                        rr.Org_Amt = info.Org_Amt;

                        // A discount is shown only when it parses and is positive. "1.50" is kept,
                        // while "0.00", blank or non-numeric text becomes "".
                        bool isparsed = double.TryParse(info.Promote_amt, out var intPromoteAmt);
                        rr.PromoteAmt = isparsed && intPromoteAmt > 0.0 ? info.Promote_amt : "";
                        rr.OperateFlag = info.Operate_flag;
                        // OperateFlag and SrcOperatorFlag both start from the same server value.
                        rr.SrcOperatorFlag = info.Operate_flag;
                        rr.control_price = info.Control_price;
                        rr.control_qty = info.Control_qty;
                        rr.control_msg = info.Control_msg;
                        rr.control_discount = info.Control_discount;
                        rr.sales_name = info.Sales_name;
                        rr.SalesNo = info.Sales_no;
                        DataModel.SaleItemList.Add(rr);
                    }
                }));
            }
            CurrentView.Dispatcher.Invoke(new Action(() =>
            {
                DataModel.HotMenuList?.Clear();
                DataModel.MoreQuickOperates?.Clear();
                if (result?.Data?.Hot_Menu_List?.Count > 0)
                {
                    foreach (var info in result.Data.Hot_Menu_List)
                    {
                        var menuitem = new QuickMenuPreviewModel()
                        {
                            No = info.no,
                            Name = info.name,
                            HotKey = info.hotkey,
                            IsEnabled = info.is_enable == "1",
                            IsOpen = info.is_open == "1"
                        };
                        // Child entries are read only for the "HotMenuMore" item. They go to
                        // MoreQuickOperates, and the parent item is still added to HotMenuList.
                        if (info.children != null && info.children.Count > 0
                            && info.no == "HotMenuMore")
                        {
                            foreach (var subinfo in info.children)
                            {
                                var submenu = new QuickMenuInfoModel
                                {
                                    No = subinfo.no,
                                    Name = subinfo.name,
                                    HotKey = subinfo.hotkey,
                                    IsEnabled = subinfo.is_enable == "1",
                                    IsOpen = subinfo.is_open == "1"
                                };
                                DataModel.MoreQuickOperates.Add(submenu);
                            }
                        }
                        DataModel.HotMenuList.Add(menuitem);
                    }
                }
            }));
            try
            {
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    // The second screen gets the passed cart at once unless dual_screen.sleep is a
                    // positive number. In that case the cart is fetched again after the delay and
                    // that copy is published instead.
                    _DoubleScreenStartSleepDt = System.DateTime.Now;
                    var sleep = 0d;
                    if (!string.IsNullOrEmpty(result?.Data?.dual_screen?.sleep))
                    {
                        bool bln = double.TryParse(result?.Data?.dual_screen?.sleep, out sleep);
                        if (bln && sleep > 0)
                        {
                            // The delay uses whole seconds, because the cast applies before the
                            // multiply. A sleep of "2.5" gives 2 * 1000 = 2000 ms. The wait runs
                            // inside the dispatcher call, so the UI thread is held for that time.
                            TaskEx.Delay((int)sleep * 1000).Wait();
                            System.DateTime _DoubleScreenComplateSleepDt = System.DateTime.Now;
                            logger?.Info($"双屏等待后与当前的时间差值：{_DoubleScreenComplateSleepDt.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds}");
                            // The refetch happens only if at least the delay minus 50 ms has
                            // passed. For 2000 ms that is 1950 ms.
                            if (_DoubleScreenComplateSleepDt.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds >= (int)sleep * 1000 - 50)
                            {
                                var rr = dataService.OrderCart(GlobalClass.User.Token);
                                if (rr != null && rr.Code == CodeType.Success)
                                {
                                    eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(rr.Data);
                                }
                            }
                            // After a delay the passed cart is not published, whether or not the
                            // refetch succeeded.
                            return;
                        }
                    }
                    eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result?.Data);
                }));
            }
            catch (System.Exception ex)
            {
                logger?.Error($"双屏插入 110条码 出错\r\n{ex.ToString()}");

                // The stock-message call is made once to get the dialog's title, message and
                // button text, which are read from a JObject and left empty for any other data
                // type. It is called again when the dialog closes.
                var resultIncomplete = dataService.OrderResetItemStockMessage(GlobalClass.User.Token);
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=question&title={(resultIncomplete?.Data as JObject)?["title"]}&message={(resultIncomplete?.Data as JObject)?["message"]}&text={(resultIncomplete?.Data as JObject)?["ok"]}"), dr =>
                {
                    dataService.OrderResetItemStockMessage(GlobalClass.User.Token);
                });
            }
        }
    }
}
