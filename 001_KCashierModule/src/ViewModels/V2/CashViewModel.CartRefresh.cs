/*
 * Rebuilds the cashier sales screen from a cart response and routes several UI events to their
 * handlers. RefreshCart takes a ready cart response or fetches one, refills the sale lines and
 * quick menus on the view's dispatcher, then sets pagination, totals, the VIP block, the
 * previous-order panel, the preset-goods panels, the dual screen and the customer display, all
 * through the shared DataModel and GlobalClass state. UpdateVipInfo, UpdateData, UpdateMessage,
 * OpenWorkbenchMethod and GetPosInfo are the smaller handlers for VIP display, event types, server
 * messages, workbench actions and the header text.
 */
using System;
using J.Wpf.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Dialogs= J.Wpf.Services.Dialogs;
using J.Core.Events;
using J.Wpf.Regions;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.Controls;
using K.Controls.Properties;
using K.CashierModule.Views.V2;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using K.Core.Definition;
using Newtonsoft.Json;
using System.Diagnostics;
using K.CashierModule.Views;
using MessageInfo = K.Model.Responses.MessageInfo;


namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region 方法

        /// <summary>
        /// The argument can be the string "PayFinished" (payment finished, extra log lines), a
        /// string holding "message=" (a top tip to show), or a ready Response&lt;CartDataModel&gt;
        /// that is used instead of a new cart request. Any other value, including null, makes the
        /// method fetch the cart itself.
        /// </summary>
        private void RefreshCart(object obj = null)
        {
            // Only controls the two completion log lines near the end of the method; it has no
            // effect on what is refreshed.
            bool c = false;
            if (obj is string ss && ss == "PayFinished")
            {
                c = true;
                logger.Info($"移动支付完成，开始刷新购物车");
            }
            if (obj is string msg && msg.Contains("message="))
            {
                // Replace removes every "message=" in the text, so "message=Out of stock" becomes
                // "Out of stock". When nothing is left after the prefix, no tip is shown.
                var message = msg.Replace("message=", "");
                if (!string.IsNullOrEmpty(message))
                {
                    SetTopTips(IconTypes.fail, message);
                }
            }
            // A string argument never matches the pattern, so the status and message cases above
            // always go on to fetch the cart with the current user token.
            var result = obj is Response<CartDataModel> rep ? rep : dataService.OrderCart(GlobalClass.User.Token);

            // The list is cleared synchronously and before the success check, so a failed or null
            // response leaves the sale list empty rather than showing stale lines.
            CurrentView.Dispatcher.Invoke(new Action(() =>
            {
                DataModel.SaleItemList?.Clear();
            }));

            // Everything in this block needs a successful response. The code after it still runs
            // on failure and resets edit mode, the customer display, the salesman prompt,
            // IsHanding and focus.
            if (result != null && result.Code == CodeType.Success)
            {
                GlobalClass.VipInputStr = result?.Data?.vip?.input_str;
                GlobalClass.Config.Item_rows = result.Data.item_rows;
                GlobalClass.Config.hang_can_exit_pos = result.Data.hang_can_exit_pos;
                GlobalClass.Config.hang_pos_msg = result.Data.hang_pos_msg;

                // Invoke blocks until all lines are added, so the count checks further down see
                // the new list.
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    foreach (var i in result.Data.List)
                    {
                        SaleItem cm = i.Adapt<SaleItem>();
                        // OrgPrice stays empty when the original price equals the sale price, so
                        // only a differing price is carried. Org_Price always keeps the raw value.
                        cm.OrgPrice = i.Org_price == i.Price ? "" : i.Org_price;
                        cm.Org_Price = i.Org_price;
                        cm.Org_Amt = i.Org_Amt;
                        // A promotion amount is kept only when it parses and is above zero. "0.00"
                        // or text that does not parse becomes "".
                        cm.PromoteAmt = double.TryParse(i.Promote_amt, out double d) && d > 0 ? i.Promote_amt : "";
                        cm.OperateFlag = i.Operate_flag;
                        // OperateFlag and SrcOperatorFlag both start as the server flag, so later
                        // code can tell whether the line's flag has been changed locally.
                        cm.SrcOperatorFlag = i.Operate_flag;
                        cm.control_price = i.Control_price;
                        cm.control_qty = i.Control_qty;
                        cm.control_msg = i.Control_msg;
                        cm.control_discount = i.Control_discount;
                        cm.SalesNo = i.Sales_no;
                        cm.sales_name = i.Sales_name;
                        DataModel.SaleItemList.Add(cm);
                    }
                }));

                //更新快捷菜单列表
                CurrentView.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataModel.HotMenuList?.Clear();
                    DataModel.MoreQuickOperates?.Clear();
                    if (result.Data?.Hot_Menu_List?.Count > 0)
                    {
                        foreach (var item in result.Data.Hot_Menu_List)
                        {
                            QuickMenuPreviewModel quick = new QuickMenuPreviewModel
                            {
                                No = item.no,
                                Name = item.name,
                                HotKey = item.hotkey,
                                IsEnabled = item.is_enable == "1",
                                IsOpen = item.is_open == "1"
                            };
                            // Only the entry whose no is "HotMenuMore" has its children flattened
                            // into MoreQuickOperates. That entry is still added to HotMenuList
                            // like any other.
                            if (item.children != null && item.children.Count > 0 && item.no == "HotMenuMore")
                            {
                                foreach (var child in item.children)
                                {
                                    QuickMenuInfoModel quickInfo = new QuickMenuInfoModel
                                    {
                                        No = child.no,
                                        Name = child.name,
                                        HotKey = child.hotkey,
                                        IsEnabled = child.is_enable == "1",
                                        IsOpen = child.is_open == "1"
                                    };
                                    DataModel.MoreQuickOperates.Add(quickInfo);
                                }
                            }
                            DataModel.HotMenuList.Add(quick);
                        }
                    }
                }), System.Windows.Threading.DispatcherPriority.Render);

                // 分页
                DataModel.PageSize_Goods = Convert.ToInt32(result.Data?.item_rows);
                // The server page index starts at zero and the UI index starts at one. Example:
                // Page_current "0" and Page_count "3" give page 1 of 3, with pagination shown, up
                // disabled and down enabled.
                DataModel.CurrentPage_Goods = Convert.ToInt32(result.Data?.Page_current) + 1;
                DataModel.TotalPage_Goods = Convert.ToInt32(result.Data?.Page_count);
                DataModel.IsShowGoodsListPagination = DataModel.TotalPage_Goods > 1;
                DataModel.IsUpBtnEnabled = DataModel.CurrentPage_Goods > 1;
                DataModel.IsDownBtnEnabled = DataModel.CurrentPage_Goods < DataModel.TotalPage_Goods;

                //商品行信息定位
                if (DataModel.SaleItemList.Count > 0 && !string.IsNullOrEmpty(result.Data.Row_current))
                {
                    // Row_current is the zero-based index of the focused cart line. The mask name
                    // and price are read from CurrentGoods as it stands after this index is set.
                    DataModel.CurrentGoodsIndex = Convert.ToInt32(result.Data.Row_current);
                    DataModel.MaskTxt = DataModel.CurrentGoods?.Name;
                    DataModel.MaskPrice = DataModel.CurrentGoods?.Price;
                    // The larger mask fonts and the goods-info timer apply only when this refresh
                    // followed a scan. IsScanInput is cleared a few lines below, so the effect
                    // lasts for one refresh.
                    if (IsScanInput)
                    {
                        DataModel.MaskUnitFontSize = 48;
                        DataModel.MaskPriceFontSize = 72;
                        _goodsInfoTimer?.Start();//当前扫描
                    }
                }
                else
                {
                    // With no lines or no current row, the focused goods and its mask are cleared
                    // and the timer is stopped.
                    DataModel.CurrentGoods = null;
                    DataModel.MaskTxt = null;
                    DataModel.MaskPrice = null;
                    _goodsInfoTimer?.Stop();
                }

                DataModel.GoodsListBtnEnabled = DataModel.SaleItemList?.Count > 0;
                IsScanInput = false;

                DataModel.Title = result.Data.title;
                DataModel.SubTitle = result.Data.sub_title;
                // A total quantity of "0" is shown as blank, not as zero.
                DataModel.Number = result.Data.Total_qty == "0" ? "" : result.Data.Total_qty;
                DataModel.IsShowDisAmt = result.Data.is_show_total_promote_amt == "1";
                DataModel.DisAmt = result.Data.Total_promote_amt;
                // An empty total falls back to "0.00" so the amount field is never blank.
                DataModel.Total = string.IsNullOrEmpty(result.Data.Total_amount) ? "0.00" : result.Data.Total_amount;
                DataModel.IsShowDis = true;
                GlobalClass.Total_Weight = result.Data.Total_Weight;
                DataModel.HoldCount = result.Data.Hang_Count;
                //是否退货
                DataModel.IsReturnType = result.Data?.sale_way == "2";
                //预打包
                DataModel.IsPrePackType = result.Data?.cart_type == "1";
                DataModel.OrderID = result.Data?.order_id;

                // The globals get the server values before the next block changes
                // DataModel.IsReturnType.
                GlobalClass.IsReturnType = DataModel.IsReturnType;
                GlobalClass.IsPrePackType = DataModel.IsPrePackType;
                // If a cart is both a return and prepack, the print label wins because it is
                // assigned second. After this block IsReturnType is true for prepack carts too,
                // which selects the return branch of the previous-order colours below.
                if (DataModel.IsReturnType || DataModel.IsPrePackType)
                {
                    if (DataModel.IsReturnType)
                    {
                        DataModel.PayBtnText = Lang.label_refunds;
                    }
                    if (DataModel.IsPrePackType)
                    {
                        DataModel.PayBtnText = Lang.bt_print;
                    }
                    DataModel.IsReturnType = true;
                    DataModel.TotalForeground = (Brush)Application.Current.Resources[APPColor.CommonGreenBrush];
                }
                else
                {
                    DataModel.PayBtnText = Lang.bt_settlement;
                    DataModel.IsReturnType = false;
                    DataModel.TotalForeground = (Brush)Application.Current.Resources[APPColor.FF3BD23_FA8233_ED7C32_FA8233_Brush];
                }
                // Called on every successful refresh, after the cart mode and pay button are
                // settled.
                CallNfcCustomer();
                //是否显示日期
                DataModel.CurrentDate = GlobalClass.Config?.Branch_24hour == "1" ? result.Data.Trade_date : "";
                #region VIP信息拼接

                // UpdateVipInfo is called only when the response has a vip object. A response
                // without one leaves the VIP fields from earlier untouched.
                if (result.Data.vip != null)
                {
                    QueryVip vip = new QueryVip
                    {
                        AccountBalance = result.Data.vip.store_balance,
                        CategoryNo = result.Data.vip.category_no,
                        CategoryName = result.Data.vip.category_name,
                        Telephone = result.Data.vip.telephone,
                        Integral = result.Data.vip.integral,
                        EChange = result.Data.vip.e_change,
                        Coupon_num = result.Data.vip.coupon_num,
                        Name = result.Data.vip.name,
                        IsQuickPay = result.Data.vip.is_quick_pay,
                        VipNo = result.Data.vip.vip_no,
                        VipShowInfo = result.Data.vip.show,
                        Member_code_pay= result.Data.vip.member_code_pay
                    };
                    UpdateVipInfo(vip);
                }
                #endregion

                #region 库存提示
                if (!string.IsNullOrEmpty(result?.Data?.item_stock_message))
                {
                    // The dialog options are passed as a query-style string. The callback ignores
                    // the dialog result and always calls OrderResetItemStockMessage once the
                    // dialog closes.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.tip_insufficient_inventory}&message={result?.Data?.item_stock_message}&text={Lang.bt_understand}&EnterKeyText=Esc"), dr =>
                    {
                        dataService.OrderResetItemStockMessage(GlobalClass.User.Token);
                    });
                }
                #endregion

                #region 上次订单信息
                if (result.Data.Previous_info != null)
                {
                    DataModel.IsShowDefaultImg = false;
                    DataModel.LastOrderPreviousCurrency = result.Data.Previous_info.dibs_currency;
                    DataModel.LastOrderPreviousAmt = result.Data.Previous_info.dibs_amt;
                    DataModel.LastOrderSumAmt = result.Data.Previous_info.sum_amt;
                    DataModel.LastOrderTotalAmt = result.Data.Previous_info.total_amt;
                    DataModel.LastOrderTotalQty = result.Data.Previous_info.total_qty;
                    // Only sale_way "1" (sale) and "2" (refund) set the previous-order titles. Any
                    // other value keeps the titles from the last refresh.
                    if (result.Data.Previous_info.sale_way == "1")
                    {
                        DataModel.LastOrderTotalAmt_Title = Lang.label_receipts_received;
                        DataModel.LastOrderSumAmt_Title = Lang.label_receivable;
                        DataModel.LastOrderTitle = Lang.tip_pay_suc;
                    }
                    else if (result.Data.Previous_info.sale_way == "2")
                    {
                        DataModel.LastOrderTotalAmt_Title = Lang.label_actual_refund;
                        DataModel.LastOrderSumAmt_Title = Lang.label_should_return;
                        DataModel.LastOrderTitle = Lang.tip_refund_suc;
                    }


                    // The colours depend on the cart mode set above and on whether
                    // Previous_amt_mode is "2". Only the normal-sale branch without mode "2"
                    // replaces the title with the generic previous-order label.
                    if (DataModel.IsReturnType)
                    {
                        if (result.Data?.Previous_amt_mode == "2")
                        {
                            DataModel.PreviousInfoBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF80_31353C_FFFFF80_31353C_Brush];
                            DataModel.PreviousInfoTbBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.PreviousTitleBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF80_31353C_FFFFF80_31353C_Brush];
                        }
                        else
                        {
                            DataModel.PreviousInfoBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.PreviousTitleBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.PreviousInfoTbBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                        }
                    }
                    else
                    {
                        if (result.Data?.Previous_amt_mode == "2")
                        {
                            DataModel.PreviousInfoBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF80_31353C_FFFFF80_31353C_Brush];
                            DataModel.PreviousTitleBrush = (Brush)Application.Current.Resources[APPColor.CommonGreenBrush];
                            DataModel.PreviousInfoTbBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF45_848789_FFFFF45_848789_Brush];
                        }
                        else
                        {
                            DataModel.PreviousInfoBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.PreviousTitleBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.PreviousInfoTbBrush = (Brush)Application.Current.Resources[APPColor.FFFFFF30_B8BABE_FFFFF30_B8BABE_Brush];
                            DataModel.LastOrderTitle = Lang.label_previous_order_info;
                        }
                    }
                }
                else
                {
                    // With no previous order, the default image is shown only when the cart also
                    // has no lines.
                    DataModel.IsShowDefaultImg = !DataModel.GoodsListBtnEnabled;

                    DataModel.LastOrderPreviousCurrency = "";
                    DataModel.LastOrderPreviousAmt = "";
                    DataModel.LastOrderSumAmt = "";
                    DataModel.LastOrderTotalAmt = "";
                    DataModel.LastOrderTotalQty = "";
                    DataModel.LastOrderTitle = null;
                    // The amount titles fall back to the refund wording, and the amount fields are
                    // cleared.
                    DataModel.LastOrderTotalAmt_Title = Lang.label_actual_refund;
                    DataModel.LastOrderSumAmt_Title = Lang.label_should_return;
                }
                #endregion

                //显示商品信息
                if (GlobalClass.Config?.is_show_desktop_goods_info == "1")
                {
                    if (!string.IsNullOrEmpty(result.Data.Row_current))
                    {
                        // This direct index overrides the CurrentGoods reached through
                        // CurrentGoodsIndex above, but only when the config enables desktop goods
                        // info.
                        DataModel.CurrentGoods = DataModel.SaleItemList[Convert.ToInt32(result.Data.Row_current)];
                    }
                    else
                    {
                        DataModel.CurrentGoods = null;
                    }
                }

                // A preset refresh closes the key query panel first if it is open, then reloads
                // the preset goods through InitPreData.
                if(!string.IsNullOrEmpty(result.Data.Is_Preset_Item_Refresh)&& result.Data.Is_Preset_Item_Refresh=="1")
                {
                    if (DataModel.ShowKeyQuery)
                    {
                        ExitPreQueryMethod();
                    }
                    InitPreData();
                }
                // After a click on a preset item, and without a full preset refresh, the cart line
                // at Row_current is copied into the preset entries with the same key. The bounds
                // check skips an index outside the returned list.
                if (IsClickPreItem && result.Data.Is_Preset_Item_Refresh != "1")
                {
                    if (result.Data?.List?.Count > 0)
                    {
                        if (int.TryParse(result.Data.Row_current, out int index))
                        {
                            if (index > -1 && index < result.Data?.List?.Count)
                            {
                                OrderCartListModel selectItem = result.Data?.List[index];
                                // Both preset lists are searched by key. An entry missing from
                                // either list is skipped, and only Name, Sale_Price and Unit are
                                // copied.
                                var preItem = DataModel.PreGoodsList.FirstOrDefault(o => o.Key == selectItem.key);
                                if (preItem != null)
                                {
                                    preItem.Name = selectItem.Name;
                                    preItem.Sale_Price = selectItem.customer_display_org_price;
                                    preItem.Unit = selectItem.customer_display_unit;
                                }
                                
                                var preAIItem = DataModel.PreGoodsAIList.FirstOrDefault(o => o.Key == selectItem.key);
                                if (preAIItem != null)
                                {
                                    preAIItem.Name = selectItem.Name;
                                    preAIItem.Sale_Price = selectItem.customer_display_org_price;
                                    preAIItem.Unit = selectItem.customer_display_unit;
                                }
                            }
                        }

                    }
                }
                if (GlobalClass.Config?.is_dual_screen=="1")
                {
                    // Runs off the UI thread so that the optional sleep does not block the cashier
                    // screen.
                    TaskExHelper.Run(() =>
                    {
                        // This shared timestamp is reset by every refresh. A waiting task
                        // publishes only if no newer refresh started during its wait, so only the
                        // latest one updates the second screen.
                        _DoubleScreenStartSleepDt = DateTime.Now;
                        if (!string.IsNullOrEmpty(result.Data?.dual_screen?.sleep))
                        {
                            if (double.TryParse(result.Data?.dual_screen?.sleep, out double wt) && wt > 0)
                            {
                                // The cast applies to wt before the multiply, so a sleep of "1.5"
                                // waits 1000 ms. With "2" the wait is 2000 ms and the threshold
                                // below is 1950 ms. If another refresh starts 500 ms into the
                                // wait, this task measures about 1500 ms and publishes nothing.
                                TaskEx.Delay((int)wt * 1000).Wait();
                                DateTime _now = DateTime.Now;
                                logger?.Info($"双屏等待后与当前的时间差值：{_now.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds}");
                                if (_now.Subtract(_DoubleScreenStartSleepDt).TotalMilliseconds >= ((int)wt * 1000 - 50))
                                {
                                    // The cart is fetched again after the wait, so the second
                                    // screen gets the data as it stands now rather than the older
                                    // response.
                                    var latest = dataService.OrderCart(GlobalClass.User.Token);
                                    if (latest != null && latest.Code == CodeType.Success)
                                    {
                                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(latest.Data);
                                    }
                                }
                                return;
                            }
                        }
                        // With no sleep, or a value that is not positive or does not parse, the
                        // response in hand is published at once.
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                    });
                  
                }
                GlobalClass.HasPreItem = result?.Data?.Has_Preset_Item == "1";
                DataModel.HasPreGoods = GlobalClass.HasPreItem;
                // The right-hand info panel needs a primary screen at least 1920 pixels wide. The
                // bottom panel shows only when the cart has lines and the right panel is hidden.
                DataModel.ShowRightGoodsInfo = !GlobalClass.HasPreItem && SystemParameters.PrimaryScreenWidth >= 1920;
                DataModel.ShowDownGoodsInfo = DataModel.GoodsListBtnEnabled && !DataModel.ShowRightGoodsInfo;
                if (!GlobalClass.HasPreItem && !DataModel.ShowRightGoodsInfo)
                {
                    // The preset panel width is set to zero when neither preset goods nor the
                    // right info panel is shown.
                    DataModel.PrePanelWidth = 0;
                }
                if (!DataModel.HasPreGoods)
                {
                    // Without preset goods, the background image is chosen in order: fresh goods
                    // first, then the shortcut-key keyboard, and the touch image otherwise.
                    DataModel.CurrentBackImg = DataModel.IsFreshGoods ? Application.Current.Resources[APPIcon.FreshfoodBackIcon]?.ToString() : IsOpenShortKey ? Application.Current.Resources[APPIcon.KeyboardBackIcon]?.ToString() : Application.Current.Resources[APPIcon.TouchBackIcon]?.ToString();
                }

                if (c)
                {
                    logger.Info($"销售首页数据刷新完成");
                }
            }

            // This runs whether or not the refresh succeeded, so query edit mode always ends with
            // the query box empty.
            if (DataModel.IsQueryEditMode)
            {
                DataModel.IsQueryEditMode = false;
                CurrentView.txtQuery.Text = "";
            }

            // 客显操作
            if (GlobalClass.Setting?.cust_dispay?.display_info == "0")
            {
                if (DataModel.SaleItemList.Count > 0)
                {
                    if (!string.IsNullOrEmpty(result.Data.Row_current))
                    {
                        // Row_current is parsed again and indexes the rebuilt list, so it must be
                        // a valid zero-based row here.
                        string unit = DataModel.SaleItemList[int.Parse(result.Data.Row_current)].Price;
                        print?.CustomDisplay(unit, "", "", "", "", "", "");
                    }
                }
                else if (!string.IsNullOrEmpty(result?.Data?.Previous_info?.dibs_amt))
                {
                    // With an empty cart, the change amount from the previous order is shown with
                    // the "CHANGE" tag, but only if one exists.
                    print?.CustomDisplay(result.Data?.Previous_info?.dibs_amt, "", "", "", "", "", "CHANGE");
                }
            }
            else
            {
                if (DataModel.SaleItemList.Count > 0)
                {
                    print?.CustomDisplay(DataModel.Total, "", "", "", "", "", "");
                }
                else if (!string.IsNullOrEmpty(result?.Data?.Previous_info?.dibs_amt))
                {
                    print?.CustomDisplay(result.Data?.Previous_info?.dibs_amt, "", "", "", "", "", "CHANGE");
                }
            }

            if (result != null && result.Code == CodeType.Success)
            {
                bool hasPreGoods = result?.Data?.Has_Preset_Item == "1";
                // Assigns only when the value differs, so no property change is raised when the
                // flag is the same.
                if (DataModel.HasPreGoods != hasPreGoods)
                {
                    DataModel.HasPreGoods = hasPreGoods;
                }
            }
            if (DataModel.HasPreGoods)
            {
                if (result != null && result.Code == CodeType.Success)
                {
                    // The AI flags are refreshed only on success. After a failure, the footer text
                    // below uses the values from the last good response.
                    DataModel.AIAstConnected = result.Data?.AIAstConnected == "1";
                    DataModel.HasAIAstItem = result.Data?.HasAIAstItem == "1"; // AI智能联想
                }


                if (DataModel.AIAstConnected)
                {
                    if (DataModel.HasAIAstItem)
                    {
                        // The footer becomes the smart-query label only while the AI helper is
                        // connected and has items. In every other case it is the plain "more"
                        // label.
                        if (DataModel.PreMoreBtnFooter != Lang.bt_smart_query)
                        {
                            DataModel.PreMoreBtnFooter = Lang.bt_smart_query;
                        }
                    }
                    else
                    {
                        DataModel.PreMoreBtnFooter = Lang.bt_more;
                    }
                }
                else
                {
                    DataModel.PreMoreBtnFooter = Lang.bt_more;
                }
            }
            // These assignments replace the panel flags set inside the success block, and they are
            // the values in place when the method ends. Here the right panel needs preset goods to
            // be present.
            DataModel.ShowRightGoodsInfo = DataModel.HasPreGoods && SystemParameters.PrimaryScreenWidth >= 1920;
            DataModel.ShowDownGoodsInfo = DataModel.GoodsListBtnEnabled && !DataModel.ShowRightGoodsInfo;


            //销售首页状态
            DataModel.IsMastInputSaleman = result?.Data?.pos_must_input_saleman == "1";//是否要求销售员
            if (DataModel.IsMastInputSaleman)
            {
                if (DataModel.SettingSateItems != null && DataModel.SettingSateItems.Count > 0)
                {
                    ClickMore clickMore = DataModel.SettingSateItems.FirstOrDefault(obj => obj.queryStr == "@saleMan_isMust");
                    // The salesman editor opens unless a setting item "@saleMan_isMust" exists and
                    // its isOpen is "1". With no setting items at all, it always opens.
                    if (clickMore == null || (clickMore != null && clickMore.isOpen != "1"))
                    {
                        EditGoodsMethod(GoodsEditEnum.SalesMan.ToString());
                    }
                }
                else
                {
                    EditGoodsMethod(GoodsEditEnum.SalesMan.ToString());
                }
            }

            if (c)
            {
                logger.Info($"销售首页-列表刷新完成");
            }
            // IsHanding is cleared and focus is returned to the input on every path, including a
            // failed refresh.
            DataModel.IsHanding = false;

            SetTextFocus();
        }

        /// <summary>
        /// The type is stored in _eventsType before dispatch, even when it matches none of the
        /// cases. Only the first matching type is handled.
        /// </summary>
        private void UpdateData(string type)
        {
            _eventsType = type;
            if (type == EventsType.WebSocketClosed.ToString())
            {
                WebSocketClosedMethod();
                return;
            }
            if (type == EventsType.UpdateWeightSetting.ToString())
            {
                // Weight setup runs on a background task, so this handler returns before the
                // weighing settings are reloaded.
                TaskExHelper.Run(() =>
                {
                    InitWeight();
                });
                return;
            }
            if (type == EventsType.VipBilling.ToString())
            {
                InitVipBilling();
                return;
            }
            if (type == EventsType.PosQuickKeySave.ToString())
            {
                UpdateQuickKey();
                return;
            }
            if (type == EventsType.PosIdChanged.ToString())
            {
                GetPosInfo();
                return;
            }
            if (type == EventsType.WeightBusinessChanged.ToString())
            {
                InitWeightBusiness();
                return;
            }
            if (type == EventsType.UpdateVideoSuperposerSetting.ToString())
            {
                InitVideoSuperposer();
                return;
            }
            if (type == EventsType.ChangeCashFontSize.ToString())
            {
                ChangeCashFontSize();
                return;
            }

          
        }

        /// <summary>
        /// VIP details are cleared when vip is null, when VipShowInfo is an empty list, or when
        /// category name, category number and VIP number are all empty. A null VipShowInfo does not
        /// clear them, because null == 0 is false.
        /// </summary>
        private void UpdateVipInfo(QueryVip vip = null)
        {
            if (vip == null || vip.VipShowInfo?.Count == 0 || (string.IsNullOrEmpty(vip.CategoryName) && string.IsNullOrEmpty(vip.CategoryNo) && string.IsNullOrEmpty(vip.VipNo)))
            {
                DataModel.HasVip = false;
                DataModel.IsVipQuickPay = false;
                DataModel.VipNo = null;
                DataModel.VipName = null;
                DataModel.VipPhone = null;
                DataModel.VipPoints = null;
                DataModel.VipLooseChange = null;
                DataModel.VipCouponNum = null;
                DataModel.VipStoredValue = null;
            }
            else
            {
                DataModel.HasVip = true;
                DataModel.IsVipQuickPay = vip.IsQuickPay == "1";

                DataModel.VipNo = vip.VipNo;
                // The name and category are joined with a single backslash: name "A" and category
                // "Gold" give "A\Gold". With a blank name, only the category is shown.
                DataModel.VipName = !string.IsNullOrWhiteSpace(vip.Name) ? vip.Name + "\\" + vip.CategoryName : vip.CategoryName;
                DataModel.VipPhone = vip.Telephone;
                DataModel.VipPoints = vip.Integral;
                // The loose change is shown only when it parses and is above zero. Otherwise the
                // field is left empty.
                DataModel.VipLooseChange = double.TryParse(vip.EChange, out double e) && e > 0 ? vip.EChange : "";
                DataModel.VipCouponNum = vip.Coupon_num;
                DataModel.VipStoredValue = vip.AccountBalance;
            }
        }

        private void UpdateMessage(MessageInfo data)
        {
            // The whole message is logged as JSON before the null check, so a null message is
            // logged as "null".
            logger.Debug("消息通知:" + JsonConvert.SerializeObject(data));
            if (data!=null)
            {
                SetTopTips(IconTypes.warn, data?.content);
                if (!string.IsNullOrEmpty(data.file_path))
                {
                    // The learning data is imported only when the download step returns a
                    // non-empty local path. The empty target and false flag differ from the
                    // picture download below.
                    string ai_temp_path = _aiService.DownLoadCopyAndZip(data.file_path, "", false);
                    if (!string.IsNullOrEmpty(ai_temp_path))
                    {
                        _aiService.ImportLearningData(ai_temp_path);
                    }
                }

                if (!string.IsNullOrEmpty(data.pic_file_path))
                {
                    // Pictures go into the application base directory, and the returned path is
                    // not used.
                    _aiService.DownLoadCopyAndZip(data.pic_file_path, AppDomain.CurrentDomain.BaseDirectory, true);
                }
            }
        }

        /// <summary>
        /// Maps each workbench entry to its handler. scene is passed on only to the whole-order
        /// allowance, discount and bargain handlers, and a value not listed does nothing.
        /// </summary>
        public void OpenWorkbenchMethod(WorkBenchEnum work, string scene)
        {
            switch (work)
            {
                case WorkBenchEnum.WholeCancel: DeleOrderMethod(); break; //删除商品
                case WorkBenchEnum.WholeDiscount: WholeAllowanceMethod(scene); break; //整单折让
                case WorkBenchEnum.OrderDiscount: WholeDiscountMethod(scene); break; //整单折扣
                case WorkBenchEnum.Shelling: SendTareMethod(); break; //去皮称重
                case WorkBenchEnum.ClearZero: ClearZeroMethod(); break; //零点设置
                case WorkBenchEnum.CheckDiscounts: ShowDiscountsMethod(); break; //显示优惠
                case WorkBenchEnum.ReWeight: ReWeightMethod(); break; //重称当前行
                case WorkBenchEnum.OrderRemark: OrderRemarkMethod(); break; //单据备注
                case WorkBenchEnum.ReturnGoods: RefundMethod(); break; //按单退货
                case WorkBenchEnum.RepeatPrint: ReprintMethod(); break; //重打小票
                case WorkBenchEnum.OrderQuery: OrderQueryMethod(); break; //小票查询
                case WorkBenchEnum.TakeOut: TakeOutMethod(); break; //外卖取货
                case WorkBenchEnum.QueryVip: GrantVIPQueryMethod(); break; //授权&查询
                case WorkBenchEnum.OpenRecharge: RechargeMethod(); break; //充值
                case WorkBenchEnum.VipRegister: AddVIPMethod(false); break; //开卡
                case WorkBenchEnum.OpenTherCash: OpenCashBoxMethod(); break; //开钱箱
                case WorkBenchEnum.GiftCoupon: ShowGiftCouponMethod(); break; //安装礼券
                case WorkBenchEnum.PrinterStatus: OpenClosePrintMethod(); break; //开关小票
                // Both report entries share one handler, which gets "class" for a shift handover
                // or "day" for the daily report.
                case WorkBenchEnum.ClassShift: SettleDutyDailyMethod("class"); break; //交接班报表
                case WorkBenchEnum.DayShift: SettleDutyDailyMethod("day"); break; //营业员日报表
                case WorkBenchEnum.OpenInventory: InventoryMethod(); break; //盘点
                case WorkBenchEnum.UnionPay: UnionAssistantPayMethod(); break; //联营助手
                case WorkBenchEnum.Practice: PracticeMethod(); break; //练习模式
                case WorkBenchEnum.PayIn: AccountsPayableMethod(); break; //联营应付款
                case WorkBenchEnum.StorePay: StorePayMethod(); break; //门店代付
                case WorkBenchEnum.Cashs: CashsMethod(); break; //查询收银员款项
                case WorkBenchEnum.VipCreditSettleMethod: VipCreditSettleMethod(); break; //会员积分结算
                case WorkBenchEnum.IntegralDumpMethod: IntegralDumpMethod(); break; //积分兑换
                case WorkBenchEnum.PriceTag: PriceTagMethod(); break; //标签价格核对
                case WorkBenchEnum.VipOpenCard: VipOpenCardMethod(); break; //会员开卡
                case WorkBenchEnum.VipAdjustIntegral: VipAdjustIntegralMethod(); break; //会员补登
                case WorkBenchEnum.ChangeICards: ChangeICardsMethod(); break; //异常卡转换
                case WorkBenchEnum.ModifyVipInfo: VipModifyMethod(); break; //会员修改
                case WorkBenchEnum.ReplaceCard: VipChangeCardMethod(); break; //会员换卡
                case WorkBenchEnum.RefundCard: VipRefundCardMethod(); break; //会员退卡
                case WorkBenchEnum.Minimize: SelectMenuMethod("mix"); break; //选菜
                case WorkBenchEnum.OrderBargain: OrderBargainMethod(scene); break; // 按单特价
            }
        }
    
        private void GetPosInfo()
        {
            // Every branch sets the same text: the branch code, a space, then the branch name.
            if (!string.IsNullOrEmpty(GlobalClass.User?.Branch_Name))
            {
                if (GlobalClass.User?.Branch_Name.Length > 10)
                {
                    DataModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + " " + GlobalClass.User?.Branch_Name;
                }
                else
                {
                    DataModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + " " + GlobalClass.User?.Branch_Name;
                }
            }
            else
            {
                DataModel.BranchIdAndPosId = GlobalClass.User?.Branch_Code + " " + GlobalClass.User?.Branch_Name;
            }
            // User names longer than four characters are cut to their first four.
            string userStr = !string.IsNullOrWhiteSpace(GlobalClass.User.User_Name) && GlobalClass.User.User_Name.Length > 4 ? GlobalClass.User.User_Name.Substring(0, 4) : GlobalClass.User.User_Name;
            if (!string.IsNullOrEmpty(GlobalClass.User?.User_Code))
            {
                // Only the last six characters of a long user code are shown: "12345678" becomes
                // "345678". The text is the POS id, the desk label, the code, a space and the
                // short user name.
                if (GlobalClass.User?.User_Code.Length > 6)
                {
                    DataModel.Poscode = GlobalClass.User?.Pos_Id + Lang.label_desk + GlobalClass.User?.User_Code.Substring(GlobalClass.User.User_Code.Length - 6) + " " + userStr;
                }
                else
                {
                    DataModel.Poscode = GlobalClass.User?.Pos_Id + Lang.label_desk + GlobalClass.User?.User_Code + " " + userStr;
                }
            }
            else
            {
                DataModel.Poscode = GlobalClass.User?.Pos_Id + Lang.label_desk + GlobalClass.User?.User_Code + " " + userStr;
            }
        }
        #endregion
    }
}
