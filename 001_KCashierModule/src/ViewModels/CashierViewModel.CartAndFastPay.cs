/*
 * Handles cashier-screen events and the cart lifecycle. An event-type string picks the work to do:
 * reconnecting the service, reloading weighing settings, member billing, quick keys or rebuilding
 * the header labels. RefreshCart takes a passed-in cart response or fetches one, then rebuilds the
 * bound SaleItemList and totals, drives the customer display and second screen, and broadcasts a
 * CashierListRefresh message. FastPayment hands a scanned code to the pay-wait dialog, while
 * FastUnionPay charges through UnionPayHelper, records the payment with dataService.OrderPay and
 * finishes the sale on the dispatcher. State is shared through CashierModel and the static
 * GlobalClass.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Nfc;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using RefundPayModel = K.Model.Requests.RefundPayModel;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        #region 视图显示
        /// <summary>
        /// Matches type against EventsType member names through ToString, so the incoming string
        /// must equal a member name exactly; a string that matches nothing changes only
        /// _eventsType.
        /// </summary>
        public void UpdateWeightSetting(string type)
        {
            // Stored before any branch runs, so the last type received is kept even when no branch
            // matches it.
            _eventsType = type;
            if (type == EventsType.WebSocketClosed.ToString())
            {
                WebSocketClosedMethod();
            }
            else if (type == EventsType.UpdateWeightSetting.ToString())
            {
                // Weighing setup runs on a thread-pool task that is not awaited, so it can still
                // be running after this method returns.
                Task.Factory.StartNew(() => InitWeight());
            }
            else if (type == EventsType.VipBilling.ToString())
            {
                InitVipBilling();
            }
            else if (type == EventsType.IntegralExchangeTip.ToString())
            {
                // Integral-exchange carts only get a warning tip; nothing else is changed for this
                // event.
                SetTopTips(IconTypes.warn, "积分兑换商品不支持该操作");
                return;
            }
            else if (type == EventsType.PosQuickKeySave.ToString())
            {
                UpdateQuickKey();
            }
            else if (type == EventsType.PosIdChanged.ToString())
            {

                // The header label is "branch code&branch name", with the name cut to its first 10
                // characters; e.g. code "001" and a 12-character name give "001&" plus the first
                // 10 characters. With an empty name the label ends in "&".
                if (!string.IsNullOrEmpty(GlobalClass.User?.Branch_Name))
                {
                    if (GlobalClass.User?.Branch_Name.Length > 10)
                    {
                        CashierModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + "&" + GlobalClass.User?.Branch_Name.Substring(0, 10);
                    }
                    else
                    {
                        CashierModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + "&" + GlobalClass.User?.Branch_Name;
                    }
                }
                else
                {
                    CashierModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + "&" + GlobalClass.User?.Branch_Name;
                }
                // User is read without ?. here, so this branch needs a signed-in user; the name
                // keeps its first 4 characters, e.g. "ABCDEFG" becomes "ABCD".
                string userName = !string.IsNullOrWhiteSpace(GlobalClass.User.User_Name) && GlobalClass.User.User_Name.Length > 4 ? GlobalClass.User.User_Name.Substring(0, 4) : GlobalClass.User.User_Name;
                // Poscode is "posId/last six characters of the user code&short name"; e.g. Pos_Id
                // "02", User_Code "12345678" and User_Name "ABCDEFG" give "02/345678&ABCD".
                // Shorter codes are used whole.
                if (!string.IsNullOrEmpty(GlobalClass.User?.User_Code))
                {
                    if (GlobalClass.User?.User_Code.Length > 6)
                    {
                        CashierModel.Poscode = GlobalClass.User?.Pos_Id + "/" + GlobalClass.User?.User_Code.Substring(GlobalClass.User.User_Code.Length - 6) + "&" + userName;
                    }
                    else
                    {
                        CashierModel.Poscode = GlobalClass.User?.Pos_Id + "/" + GlobalClass.User?.User_Code + "&" + userName;
                    }
                }
                else
                {
                    CashierModel.Poscode = GlobalClass.User?.Pos_Id + "/" + GlobalClass.User?.User_Code + "&" + userName;
                }
            }
            else if (type == EventsType.WeightBusinessChanged.ToString())
            {
                InitWeightBusiness();
            }
            else if (type == EventsType.UpdateVideoSuperposerSetting.ToString())
                InitVideoSuperposer();
        }
        /// <summary>
        /// If CommHelper.GetServer reports the server down and no restart is under way, an
        /// ExitEvent with a "#"-separated title and message is published and nothing is retried.
        /// Otherwise the service is restarted on the same port with the same callback.
        /// </summary>
        private void WebSocketClosedMethod()
        {
            var flag = CommHelper.GetServer(); if (!flag && !GlobalClass.IsReStart) { eventAggregator.GetEvent<ExitEvent>().Publish("服务异常#系统服务异常，请重新登录"); return; }
            // Restart attempts stop once reconnections reaches 5; nothing in this method resets
            // the counter, so later closures are ignored here.
            if (reconnections >= 5)
                return;
            reconnections++;
            // Blocks the calling thread for 100 ms before restarting the service.
            Thread.Sleep(100);
            dataService.StartService(GlobalClass.AvaliableProtEx, wshelper.CallBack);
        }
        /// <summary>
        /// Maps "1"-valued setting flags to booleans: continuous weighing drives both the flag and
        /// its visibility, and round-up visibility comes from the weighing settings while its
        /// checked state comes from the order settings.
        /// </summary>
        private void InitWeightBusiness()
        {
            IsContinueWeight = GlobalClass.Setting?.Weigh?.is_continuous_weighing == "1";
            CashierModel.RoundVis = GlobalClass.Setting.Weigh.is_round_up == "1";
            CashierModel.IsShowContinueWeight = IsContinueWeight;
            CashierModel.RoundChecked = GlobalClass.Setting?.order?.is_open_round_up == "1";
        }

        /// <summary>
        /// Opens the item-edit dialog for the code. Only a Yes result publishes a payload-free
        /// RefreshCartEvent followed by ItemClsAndItemClearEvent; any other result changes nothing.
        /// </summary>
        private void ItemOther(string code)
        {
            dialogService.ShowDialog(nameof(ModifyItemDialog), new DialogParameters($"code={code}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    eventAggregator.GetEvent<ItemClsAndItemClearEvent>().Publish();
                }
            });
        }
        /// <summary>
        /// Runs only when is_vip_pay_first is "1". It is a two-stage flow: the small query dialog
        /// returns queryTxt and operate, and these are passed on to QueryVipView.
        /// </summary>
        public void InitVipBilling()
        {
            logger?.Info($"会员开单：{GlobalClass.Config.is_vip_pay_first}");
            if (GlobalClass.Config.is_vip_pay_first == "1")
            {
                dialogService.ShowDialog(nameof(QueryVIPSmallView), new DialogParameters($"title=会员消费开单&type={ShowPageType.VipBilling}"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        var txt = dr.Parameters.GetValue<string>("queryTxt");
                        var operate = dr.Parameters.GetValue<string>("operate");
                        // The button width is passed with two decimals, e.g. 120.5 becomes
                        // "120.50". Focus is restored however the second dialog closes.
                        dialogService.ShowDialog(nameof(QueryVipView), new DialogParameters($"code={txt}&operate={operate}&btnwidth=" + BtnVipWidth.ToString("F2")), (dr1) =>
                        {
                            //开单完成，如果有编辑按钮，默认选中编辑按钮，没有的话聚焦在输入框。
                            ExecuseGetFocuseAction();
                        });
                    }
                });
            }
        }

        #endregion
        #region 数据
        /// <summary>
        /// 刷新结算列表
        /// </summary>
        public void RefreshCart(object obj = null)
        {
            // obj can be a cart response, "PayFinished", a "message=" string, "selectSale" or
            // null. Anything other than a cart response makes the method fetch the cart from the
            // server. The Enter label is reset here and set again only on success.
            CashierModel.EnterName = "结算";
            var isPaySuccess = false;
            if (obj is string str1 && str1 == "PayFinished")
            {
                isPaySuccess = true;
                logger.Info("移动支付完成，开始刷新购物车");
            }
            // The "message=" prefix is stripped, e.g. "message=Stock low" becomes "Stock low".
            // Replace removes every occurrence, and an empty remainder shows no tip.
            if (obj is string str2 && str2.Contains("message="))
            {
                string message = str2.Replace("message=", "");
                if (!string.IsNullOrEmpty(message))
                {
                    SetTopTips(IconTypes.warn, message);
                }
            }
            // A response passed in is reused as is, which avoids a second OrderCart call; the list
            // is cleared before the success check, so a failed fetch leaves the cart view empty.
            var res = obj as Response<CartDataModel> ?? dataService.OrderCart(GlobalClass.User.Token);
            CashierModel.SaleItemList.Clear();
            if (res != null && res.Code == CodeType.Success)
            {
                GlobalClass.VipInputStr = res?.Data?.vip?.input_str;
                GlobalClass.Config.Item_rows = res.Data.item_rows;
                GlobalClass.Config.hang_can_exit_pos = res.Data.hang_can_exit_pos;
                GlobalClass.Config.hang_pos_msg = res.Data.hang_pos_msg;
                foreach (var item in res.Data.List)
                {
                    var saleItem = item.Adapt<SaleItem>();
                    // Compares strings, not numbers: OrgPrice and PromoteAmt are blanked only when
                    // Org_price and Price are identical text, so "10" and "10.00" still count as a
                    // discount.
                    saleItem.OrgPrice = item.Org_price == item.Price ? "" : item.Org_price;
                    saleItem.PromoteAmt = item.Org_price == item.Price ? "" : item.Promote_amt;
                    saleItem.OperateFlag = item.Operate_flag;
                    // Both flags start with the server's Operate_flag, so SrcOperatorFlag keeps
                    // the server value even if OperateFlag is changed later.
                    saleItem.SrcOperatorFlag = item.Operate_flag;
                    saleItem.control_price = item.Control_price; //是否改价商品，1是
                    saleItem.control_qty = item.Control_qty;//数量变更开关 1:允许 0或不传：不允许
                    saleItem.control_discount = item.Control_discount; //折扣变更开关 1:允许 0或不传
                    saleItem.SalesNo = item.Sales_no; //导购员工号不为空时 收银界面清单显示该字段；为空时不显示
                    saleItem.sales_name = item.Sales_name; //导购员名称
                    CashierModel.SaleItemList.Add(saleItem);
                }
                // Row_current is a zero-based index into the rebuilt list; e.g. "2" checks the
                // third row. It must parse as an integer within the list's range.
                if (CashierModel.SaleItemList.Count > 0 && !string.IsNullOrEmpty(res.Data.Row_current))
                {
                    CashierModel.SaleItemList[int.Parse(res.Data.Row_current)].IsCheck = true;
                }
                CashierModel.Number = res.Data.Total_qty;

                CashierModel.IsShowDisAmt = res.Data.is_show_total_promote_amt == "1";
                CashierModel.DisAmt = res.Data.Total_promote_amt;//优惠节省总金额，不传或传0不显示
                CashierModel.Total = res.Data.Total_amount;
                double temp = 0;
                double.TryParse(CashierModel.Total, out temp);
                CashierModel.IsShowDis = true;
                GlobalClass.Total_Weight = res.Data.Total_Weight;
                CashierModel.HoldNumber = res.Data.Hang_Count;
                // sale_way "2" selects return mode and cart_type "1" selects pre-pack mode. Both
                // are copied to GlobalClass for code outside this view model.
                CashierModel.IsReturnType = res.Data.sale_way == "2" ? true : false;
                CashierModel.IsPrePackType = res.Data.cart_type == "1" ? true : false;
                CashierModel.OrderID = res.Data?.order_id;
                GlobalClass.IsReturnType = CashierModel.IsReturnType;
                GlobalClass.IsPrePackType = CashierModel.IsPrePackType;
                // Esc is shown in return or pre-pack mode, and pre-pack mode relabels the Enter
                // button for printing.
                if (CashierModel.IsReturnType || GlobalClass.IsPrePackType)
                {
                    CashierModel.IsShowEsc = true;
                }
                else
                {
                    CashierModel.IsShowEsc = false;
                }
                if (GlobalClass.IsPrePackType)
                {
                    CashierModel.EnterName = "打印";
                }
                else
                {
                    CashierModel.EnterName = "结算";
                }
                // Trim means a count of " 0 " also hides the held-order badge.
                CashierModel.IsShowHoldNumber = CashierModel.HoldNumber.Trim() == "0" ? false : true;
                // The trade date is shown only for branches whose 24-hour flag is "1"; otherwise
                // it is blank.
                CashierModel.CurrentDate = GlobalClass.Config?.Branch_24hour == "1" ? res.Data.Trade_date : "";
                // Return and pre-pack carts use one fixed total colour, ordinary sales another.
                if (CashierModel.IsReturnType || GlobalClass.IsPrePackType)
                {
                    CashierModel.TotalFor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#02C587"));
                }
                else
                {
                    CashierModel.TotalFor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ED7C32"));
                }
                // Total_qty_mode "1" uses the highlight brush; both resource keys must exist in
                // the application resources or the cast fails.
                if (res.Data.Total_qty_mode == "1")
                {
                    CashierModel.NumberForBrush = (Brush)Application.Current.Resources["CashierNumberHighLightForBrush"];
                }
                else
                {
                    CashierModel.NumberForBrush = (Brush)Application.Current.Resources["CashierTotalForBrush"];
                }

                // The NFC customer call runs on every successful refresh, before the member block
                // is applied.
                CallNfcCustomer();
                if (res.Data.vip != null)
                {
                    // The cart's member block is copied field by field into a QueryVip so the
                    // member panel uses the same update path as a manual member query.
                    QueryVip queryVip = new QueryVip();
                    queryVip.CategoryNo = res.Data.vip.category_no;
                    queryVip.CategoryName = res.Data?.vip?.category_name;
                    queryVip.Telephone = res.Data?.vip?.telephone;
                    queryVip.Integral = res.Data?.vip?.integral;
                    queryVip.Name = res.Data?.vip?.name;
                    queryVip.IsQuickPay = res.Data?.vip?.is_quick_pay;
                    queryVip.VipNo = res.Data?.vip?.vip_no;
                    queryVip.VipShowInfo = res.Data?.vip?.show;
                    queryVip.Member_code_pay = res.Data?.vip?.member_code_pay;
                    UpdateVipInfo(queryVip);
                }
                if (!string.IsNullOrEmpty(res?.Data?.item_stock_message))
                {
                    // The stock warning is cleared on the server through
                    // OrderResetItemStockMessage once the dialog closes, whichever button closed
                    // it.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.tip_insufficient_inventory}&message={res?.Data?.item_stock_message}&text={Lang.bt_understand}&EnterKeyText=Esc"), (dr) =>
                    {
                        dataService.OrderResetItemStockMessage(GlobalClass.User.Token);
                    });
                }
            }
            // "selectSale" also closes the settings panel, and query-edit mode is left after every
            // refresh, even a failed one.
            if (obj != null && obj is string && (obj.ToString() == "selectSale"))
            {
                if (CashierModel.IsShowSetting)
                    CashierModel.IsShowSetting = false;
            }
            if (CashierModel.IsQueryEditMode)
            {
                CashierModel.IsQueryEditMode = false;
            }

            #region 客显
            // display_info "0" shows the selected row's price. Any other value shows the cart
            // total. With an empty cart, both show the previous sale's change amount under the
            // "CHANGE" label.
            if (GlobalClass.Setting?.cust_dispay?.display_info ==  "0")
            {
                if (CashierModel.SaleItemList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(res.Data.Row_current))
                    {
                        var price = CashierModel.SaleItemList[int.Parse(res.Data.Row_current)].Price;
                        print?.CustomDisplay(price, "", "", "", "", "", "");
                    }
                }
                else if (!string.IsNullOrEmpty(res?.Data?.Previous_info?.dibs_amt))
                {
                    print?.CustomDisplay(res?.Data?.Previous_info?.dibs_amt, "", "", "", "", "", "CHANGE");
                }
            }
            else if (CashierModel.SaleItemList.Count > 0)
            {
                print?.CustomDisplay(CashierModel.Total, "", "", "", "", "", "");
            }
            else if (!string.IsNullOrEmpty(res?.Data?.Previous_info?.dibs_amt))
            {
                print?.CustomDisplay(res?.Data?.Previous_info?.dibs_amt, "", "", "", "", "", "CHANGE");
            }
            #endregion
            #region 双屏
            // The second screen is refreshed on a background task. If a positive sleep is set, the
            // task waits that long and publishes freshly fetched cart data instead of res.
            if (!string.IsNullOrEmpty(GlobalClass.Config?.is_dual_screen))
            {
                if (GlobalClass.Config?.is_dual_screen == "1")
                {
                    Task.Factory.StartNew(() =>
                    {
                        // Every refresh overwrites this shared start time, so only the latest
                        // refresh publishes. E.g. with sleep 3, task A starts at t=0 and task B at
                        // t=1. A wakes at t=3 and sees 2000 ms, which is under 2950, so it
                        // returns. B wakes at t=4 and sees 3000 ms, so it fetches and publishes.
                        _DoubleScreenStartSleepDt = DateTime.Now;
                        double sleep = 0;
                        if (!string.IsNullOrEmpty(res.Data?.dual_screen?.sleep))
                        {
                            if (double.TryParse(res.Data?.dual_screen?.sleep, out sleep) && sleep > 0)
                            {
                                // The cast truncates before scaling, so a sleep of "2.7" waits
                                // 2000 ms.
                                TaskEx.Delay((int)sleep * 1000).Wait();
                                var now = DateTime.Now;
                                logger?.Info($"双屏等待后与当前的时间差值：{now.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds}");
                                if (now.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds >= ((int)sleep * 1000 - 50))
                                {
                                    //调用销售首页的刷新购物车数据接口，返回最新的购物车数据
                                    var response = dataService.OrderCart(GlobalClass.User.Token);
                                    if (response != null && response.Code == CodeType.Success)
                                    {
                                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(response.Data);
                                        return;
                                    }
                                }
                                // In the delayed path the original res is never published; either
                                // fresh data goes out or nothing does.
                                return;
                            }

                        }
                        // With no sleep value, or one that is zero, negative or not a number, the
                        // response is published at once.
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(res.Data);
                    });
                }
            }
            #endregion
            // Runs even when the fetch failed; a null response leaves HasPreItem false.
            GlobalClass.HasPreItem = res?.Data?.Has_Preset_Item == "1";
            var mr = new MessageManager() { Type = EventsType.CashierListRefresh, Data = res };
            if (isPaySuccess)
            {
                logger.Info("销售首页数据刷新完成");
            }
            // The CashierListRefresh message carries the whole response, including a failed or
            // null one. isPaySuccess only controls the log lines around it.
            eventAggregator.GetEvent<CommonActionEvent>().Publish(mr);
            if (isPaySuccess)
            {
                logger.Info("销售首页-列表刷新完成");
            }

            if (isPaySuccess)
            {
                logger.Info("销售首页焦点获取完成");
            }
            // The handling flag is cleared last, after all updates and broadcasts.
            CashierModel.IsHanding = false;
        }

        /// <summary>
        /// 开单消费（支付）
        /// </summary>
        private void FastPayment(object obj)
        {
            // obj is "code" or "code#`codeType#`payNo[#`flag[#`amount]]", so the separated form
            // needs at least three fields. A fourth field of "2" goes to isWechatPay and any other
            // value to isVerifiedPwd. E.g. "abc#`1#`P9#`2#`15.00" gives code abc, type 1, payNo
            // P9, isWechatPay "2" and amount "15.00".
            var codeStr = obj.ToString();
            var codeType = string.Empty;
            var payNo = string.Empty;
            var isVerifiedPwd = string.Empty;
            var isWechatPay = string.Empty;
            // The amount defaults to the cart total and is replaced only when a fifth field is
            // present.
            var amt = CashierModel.Total;
            if (codeStr.Contains("#`"))
            {
                codeStr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[0];
                codeType = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[1];
                payNo = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[2];
                if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None).Length > 3)
                {
                    if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3] != "2")
                        isVerifiedPwd = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3];
                    else
                        isWechatPay = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3];
                }
                if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None).Length > 4)
                {
                    amt = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[4];
                }
            }
            // The customer display shows the total under "TOTAL" before the dialog opens, even
            // when a fifth field sets a different charge amount.
            print?.CustomDisplay(CashierModel.Total, "", "", "", "", "", "TOTAL");
            logger?.Info("开始移动支付");
            // The pay-wait dialog carries out the whole payment; the close callback is empty, so
            // nothing here runs afterward.
            dialogService.ShowDialog(nameof(PayWaitDialog), new DialogParameters($"input={codeStr}&amt={amt}&codetype={codeType}&inputview=cashier&scene=0&payno={payNo}&isVerifiedPwd={isVerifiedPwd}&isWechatPay={isWechatPay}"), dr =>
            {

            });
        }
        /// <summary>
        /// 获取银联商品销售信息
        /// </summary>
        private K.Model.Requests.UnionRequestModel GetUnionPayGoodsInfo()
        {
            // Joins the cart lines into parallel comma-separated strings. Quantities and prices
            // are made positive, so a return line with Qty "-2" is sent as "2". A failed or empty
            // response returns a model with no fields set, and a non-numeric Qty or Price throws
            // FormatException.
            UnionRequestModel model = new UnionRequestModel();
            var response = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success && response != null)
            {
                if (response.Data?.Count > 0)
                {
                    model.ItemNo = string.Join(",", response.Data.Select(p => p.Code));
                    model.ItemName = string.Join(",", response.Data.Select(p => p.Name));
                    model.SaleQty = string.Join(",", response.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Qty))));
                    model.SalePrice = string.Join(",", response.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Price))));
                }
            }
            return model;
        }

        /// <summary>
        /// 获取银联商品销售信息
        /// </summary>
        private List<NfcGoodsInfo> GetGoodsInfo()
        {
            // Reads the same cart lines as GetUnionPayGoodsInfo but keeps each value as the
            // server's string with its sign, one NfcGoodsInfo per line. A failed or empty response
            // returns an empty list.
            List<NfcGoodsInfo> nfcGoodsInfos = new();
            var response = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success && response != null)
            {
                if (response.Data?.Count > 0)
                {
                    foreach (var item in response?.Data)
                    {
                        nfcGoodsInfos.Add(new NfcGoodsInfo()
                        {
                            Title = item.Name,
                            Price = item.Price,
                            OutGoodsId = item.Code,
                            Quantity = item.Qty
                        });
                    }
                }
            }
            return nfcGoodsInfos;
        }


        /// <summary>
        /// 开单消费（支付）
        /// </summary>
        private void FastUnionPay(object obj)
        {
            // Only the code and code type are split off here. Each attempt gets a fresh GUID trace
            // number, and input stays disabled while the synchronous charge call runs.
            logger?.Info($"开始银联快捷支付");
            var codeStr = obj.ToString();
            var codeType = string.Empty;
            if (codeStr.Contains("#`"))
            {
                codeStr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[0];
                codeType = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[1];
            }
            var traceNo = Guid.NewGuid().ToString();
            CashierModel.IsEnable = false;
            try
            {
                //银联商品信息
                var request = GetUnionPayGoodsInfo();
                logger?.Info($"购物车商品（银联快捷支付）：{request}");
                // Charges the cart total and sends the goods model built above; a Status of 1
                // means the charge went through.
                var result = UnionPayHelper.UnionPayFunc("A", CashierModel.Total, traceNo, codeStr, request);
                CashierModel.IsEnable = true;
                if (result.Status == 1)
                {
                    // A receipt is printed only when the result names one and IsPrintUnionPay is
                    // set.
                    if (!string.IsNullOrEmpty(result?.PrintName) && GlobalClass.IsPrintUnionPay)
                    {
                        containerExtension.Resolve<Print>().PrintUnionPay(result.PrintName);
                    }
                    // The server record uses the amount, flow number and pay number from the
                    // charge result rather than the cart total.
                    var p = new K.Model.Requests.PayModel();
                    p.token = GlobalClass.User.Token;
                    p.operate = "50.1";
                    p.amount = result.Amt;
                    p.pay_local_order = "123456789";
                    p.pay_order = result.FlowNo;
                    p.pay_no = result.PayNo;
                    var payresult = dataService.OrderPay(p);
                    if (payresult != null && payresult.Code == CodeType.Success)
                    {
                        logger?.Info($"移动支付完成");
                        // Completion and the second-screen update run on the dispatcher only when
                        // Finished is "1"; any other value ends this path with no further step.
                        if (payresult.Data.Finished == "1")
                        {
                            Application.Current.Dispatcher.BeginInvoke(() =>
                            {
                                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(payresult.Data);
                                PayFinished(payresult, true);
                            });
                        }
                    }
                    else if (payresult == null || payresult.Code == CodeType.PayUploadFail)
                    {
                        Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=订单保存失败&message={payresult?.Message}&text=我知道了&EnterKeyText=Esc"));
                        });
                    }
                    else
                    {
                        logger?.Info($"银联快捷支付失败:{payresult.Message}");
                        voiceService?.Speaking(VoiceEnum.CODE_ERROR);
                        Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=支付失败&message={payresult.Message}&text=我知道了&EnterKeyText=Esc"));
                        });
                    }
                }
                else
                {
                    voiceService?.Speaking(VoiceEnum.CODE_ERROR);
                    // A failed charge goes to UnionPayFail with the network's message and flow
                    // number.
                    Application.Current.Dispatcher.BeginInvoke(() => { UnionPayFail(result.Msg, result.FlowNo); });
                }
            }
            catch (Exception err)
            {
                Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    ShowMessage(err.Message, Lang.label_tips, Lang.bt_ok);
                });
            }
            finally
            {
                // Input and focus are restored in every outcome, including exceptions.
                CashierModel.IsEnable = true;
                ExecuseGetFocuseAction();
            }

        }

        /// <summary>
        /// Acts only on the four pay event types and leaves other messages untouched. The result is
        /// reported by setting Success, Message and Data on mr, which the caller reads afterward.
        /// </summary>
        public void RepeatePay(MessageManager mr)
        {
            if (mr.Type == EventsType.SettlementViewDelPresetItemPay || mr.Type == EventsType.SettlementViewPay || mr.Type == EventsType.CashierViewPay || mr.Type == EventsType.SettlementViewDelPayProgressItemPay)
            {

                if (!mr.IsReturn)
                {
                    var p = new PayModel();
                    p.token = GlobalClass.User.Token;
                    p.operate = "800";
                    // A blank scene is written back to mr as "0" before it is sent with operate
                    // "800".
                    if (string.IsNullOrEmpty(mr.Iscurscene))
                    {
                        mr.Iscurscene = "0";
                    }
                    p.scene = mr.Iscurscene;
                    var result = dataService.OrderPay(p);
                    // Success and PayPwdError both count as success; other codes update the second
                    // screen and report failure.
                    if (result.Code != CodeType.Success && result.Code != CodeType.PayPwdError)
                    {
                        //支付失败，显示支付或退款失败页面
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                        // A cashier-view PayFail is still marked a success and carries the failed
                        // result in Data, so the caller can read its details.
                        if (mr.Type == EventsType.CashierViewPay && result.Code == CodeType.PayFail)
                        {
                            mr.Success = true;
                            mr.Data = result;
                        }
                        else
                            mr.Success = false;
                        mr.Message = result.Message;
                        return;
                    }
                    else
                    {
                        mr.Success = true;
                        mr.Data = result;
                        return;
                    }
                }
                else
                {
                    // The return path sends the same operate code through RefundPay, uses the same
                    // success rule and does not update the second screen.
                    var p = new RefundPayModel();
                    p.token = GlobalClass.User.Token;
                    p.operate = "800";
                    var result = dataService.RefundPay(p);
                    if (result.Code != CodeType.Success && result.Code != CodeType.PayPwdError)
                    {
                        mr.Success = false;
                        mr.Message = result.Message;
                        return;
                    }
                    mr.Success = true;
                    mr.Data = result;
                }
            }
        }

        /// <summary>
        /// 快捷支付（失败）
        /// </summary>
        ///  显示挂帐失败弹框
        private void FastPayVoucherFail(Response<PayDataModel> result)
        {
            if (result == null)
            {
                return;
            }
            // The items are serialized to JSON and passed through ReplaceOrRestoreExceptionString
            // in its true mode before being embedded in the "&"-separated dialog parameters.
            var itemsJson = JsonConvert.SerializeObject(result.Data?.items);
            itemsJson = CommHelper.ReplaceOrRestoreExceptionString(itemsJson, true);
            dialogService.ShowDialog(nameof(VoucherPayFailView), new DialogParameters($"title={result.Data?.title}&message={result.Message}&eventtype={EventsType.CashierViewPay.ToString()}&items={itemsJson}&onlineshowpay={result.Data?.online_show_pay}&onlinepayassist={result.Data?.online_pay_assist}&onlinepayamount={result.Data?.online_pay_amount}"), (dr) =>
            {
            });
            // Focus is restored right after ShowDialog returns, alongside the dialog's empty close
            // callback.
            ExecuseGetFocuseAction();
        }

        #endregion
    }
}
