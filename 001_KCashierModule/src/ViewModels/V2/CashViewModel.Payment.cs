/*
 * Drives the cashier screen's checkout paths for the shared CashViewModel. InitData fills two
 * lookup tables that map string keys to goods-edit and workbench enums. PaymentMethod asks the
 * server for pay info and then branches to pre-pack label printing, a whole-order gift, the
 * exchange or gift dialogs, member-code payment or the regular PaymentView. VipFastPay,
 * FastPayment and FastUnionPay run quick member, mobile-code and UnionPay payments. Server calls
 * go through dataService with the logged-in user's token, and results come back through dialog
 * callbacks or dispatcher invokes. DataModel flags such as isVipFastPay, IsEnable and
 * ShowPayLoadingVis are shared state that these methods set to block or restore the UI.
 */
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // Maps each item-edit key to the edit action it triggers. Dictionary.Add throws on a
            // repeated key, so each key here must appear only once.
            _goodsDic = new Dictionary<string, GoodsEditEnum>();
            _goodsDic.Add("ItemQty", GoodsEditEnum.UpdateNumber);
            _goodsDic.Add("ItemDelete", GoodsEditEnum.DeleteItem);
            _goodsDic.Add("ItemGift", GoodsEditEnum.GiveItem);
            _goodsDic.Add("ItemPrice", GoodsEditEnum.UpdatePrice);
            _goodsDic.Add("ItemAmount", GoodsEditEnum.UpdateAmt);
            _goodsDic.Add("ItemDiscount", GoodsEditEnum.Discount);
            _goodsDic.Add("ItemExchange", GoodsEditEnum.Exchange);
            _goodsDic.Add("SaleMan", GoodsEditEnum.SalesMan);

            // Maps each quick-key constant from QuickKeyDefined to its workbench action. Add
            // throws ArgumentException on duplicates, so two constants with the same value would
            // make InitData fail. Calling InitData again replaces both tables rather than adding
            // to them.
            funProDic = new Dictionary<string, WorkBenchEnum>();

            funProDic.Add(QuickKeyDefined.CashView_GiftCoupon, WorkBenchEnum.GiftCoupon);
            funProDic.Add(QuickKeyDefined.CashView_OrderDelete, WorkBenchEnum.WholeCancel);
            funProDic.Add(QuickKeyDefined.CashView_OrderDis, WorkBenchEnum.WholeDiscount);
            funProDic.Add(QuickKeyDefined.CashView_OrderDiscount, WorkBenchEnum.OrderDiscount);
            funProDic.Add(QuickKeyDefined.CashView_CheckDiscounts, WorkBenchEnum.CheckDiscounts);
            funProDic.Add(QuickKeyDefined.CashView_Shelling, WorkBenchEnum.Shelling);
            funProDic.Add(QuickKeyDefined.CashView_ClearZero, WorkBenchEnum.ClearZero);
            funProDic.Add(QuickKeyDefined.CashView_OrderReturn, WorkBenchEnum.ReturnGoods);
            funProDic.Add(QuickKeyDefined.CashView_OrderReprint, WorkBenchEnum.RepeatPrint);
            funProDic.Add(QuickKeyDefined.CashView_OrderQuery, WorkBenchEnum.OrderQuery);
            funProDic.Add(QuickKeyDefined.CashView_TakeOut, WorkBenchEnum.TakeOut);
            funProDic.Add(QuickKeyDefined.CashView_VipQuery, WorkBenchEnum.QueryVip);
            funProDic.Add(QuickKeyDefined.CashView_VipRecharge, WorkBenchEnum.OpenRecharge);
            funProDic.Add(QuickKeyDefined.CashView_CashBox, WorkBenchEnum.OpenTherCash);
            funProDic.Add(QuickKeyDefined.CashView_Minimize, WorkBenchEnum.Minimize);
            funProDic.Add(QuickKeyDefined.CashView_ClosePrint, WorkBenchEnum.PrinterStatus);
            funProDic.Add(QuickKeyDefined.CashView_SettleDuty, WorkBenchEnum.ClassShift);
            funProDic.Add(QuickKeyDefined.CashView_SettleDay, WorkBenchEnum.DayShift);
            funProDic.Add(QuickKeyDefined.CashView_BatchInventory, WorkBenchEnum.OpenInventory);
            funProDic.Add(QuickKeyDefined.CashView_UnionPay, WorkBenchEnum.UnionPay);
            funProDic.Add(QuickKeyDefined.CashView_Practice, WorkBenchEnum.Practice);
            funProDic.Add(QuickKeyDefined.CashView_PayIn, WorkBenchEnum.PayIn);
            funProDic.Add(QuickKeyDefined.CashView_VipRegister, WorkBenchEnum.VipRegister);
            funProDic.Add(QuickKeyDefined.CashView_Store, WorkBenchEnum.StorePay);
            funProDic.Add(QuickKeyDefined.CashView_Cashs, WorkBenchEnum.Cashs);
            funProDic.Add(QuickKeyDefined.CashView_VipCreditSettle, WorkBenchEnum.VipCreditSettleMethod);
            funProDic.Add(QuickKeyDefined.CashView_VipIntegralBalance, WorkBenchEnum.IntegralDumpMethod);
            funProDic.Add(QuickKeyDefined.CashView_VipOpenCard, WorkBenchEnum.VipOpenCard);
            funProDic.Add(QuickKeyDefined.CashView_VipAdjustIntegral, WorkBenchEnum.VipAdjustIntegral);
            funProDic.Add(QuickKeyDefined.CashView_PriceTag, WorkBenchEnum.PriceTag);
            funProDic.Add(QuickKeyDefined.CashView_ReWeight, WorkBenchEnum.ReWeight);
            funProDic.Add(QuickKeyDefined.CashView_OrderRemark, WorkBenchEnum.OrderRemark);
            funProDic.Add(QuickKeyDefined.CashView_ICCardToggle, WorkBenchEnum.ChangeICards);
            funProDic.Add(QuickKeyDefined.CashView_VipModify, WorkBenchEnum.ModifyVipInfo);
            funProDic.Add(QuickKeyDefined.CashView_ChangeCard, WorkBenchEnum.ReplaceCard);
            funProDic.Add(QuickKeyDefined.CashView_RefundCard, WorkBenchEnum.RefundCard);
        }


        private void UnloadMethod()
        {
        }



        //快捷支付
        private void PaymentMethod()
        {
            //判断快捷支付vip没确认退出再进来
            if (DataModel.isVipFastPay)
            {
                // VipFastPay sets isVipFastPay before its server call, so while that flag is set
                // this entry point does nothing, not even closing the settings panels below.
                return;
            }

            // Closes the settings and more-operations panels before any payment path starts.
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            //快捷支付VIP
            if (GlobalClass.IsPrePackType)
            {
                // In pre-pack mode the pay key settles price tags instead of taking payment. The
                // same request object is sent first with operate "300", then reused with operate
                // "400", so the token is set only once. Example: a success reply with
                // is_print_stick "1" prints, then sends "400", then refreshes the cart. A
                // non-success reply skips all of these and only shows the print-failure dialog.
                ChangePriceTagModel requestModel = new ChangePriceTagModel();
                requestModel.token = GlobalClass.User.Token;
                requestModel.operate = "300";
                Response<ChangePriceTagDataModel> resultPriceTag = dataService.ChangePriceTag(requestModel);
                if (resultPriceTag?.Code == CodeType.Success)
                {
                    if (resultPriceTag?.Data?.is_print_stick == "1")
                    {
                        // The printer is checked before anything is sent to it. A non-empty
                        // message aborts the whole flow here, so the "400" request and the cart
                        // refresh are skipped.
                        string message = print.ValidPriceTag("0");
                        if (!string.IsNullOrEmpty(message))
                        {
                            logger?.Info("预包装打印异常：" + message);
                            dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_printfail + "&msg= " + message + "&saveerror=1&oktext=" + Lang.bt_ok), null);
                            return;
                        }
                        // The label print runs on a background task, so the "400" request and
                        // RefreshCart below do not wait for it to finish.
                        TaskExHelper.Run(() =>
                        {
                            Stopwatch watch = new Stopwatch();
                            watch.Start();
                            logger?.Info("PaymentViewModel-开始预包装打印");
                            print.PrintPrePack(resultPriceTag?.Data?.print_stick_txt_data, resultPriceTag?.Data?.print_stick_column_data);
                            logger?.Info("PaymentViewModel-结束预包装打印");
                            watch.Stop();
                        });

                    }
                    // Sent after any print step. A failed or null reply is only logged, and the
                    // cart is still refreshed.
                    requestModel.operate = "400";
                    Response<ChangePriceTagDataModel> resultPriceTagX = dataService.ChangePriceTag(requestModel);
                    if (resultPriceTagX == null || resultPriceTagX.Code != CodeType.Success)
                    {
                        logger?.Info("预包装清空数据失败：" + resultPriceTagX?.Message);
                    }
                    this.RefreshCart(null);
                }
                else
                {
                    dialogService.ShowDialog("PosSaveView", new DialogParameters("text=" + Lang.label_printfail + "&msg= " + resultPriceTag?.Message + "&saveerror=1&oktext=" + Lang.bt_ok), null);
                }
            }
            else
            {
                #region  //正常快捷支付
                // An empty vipNo is passed on when no member is attached, so PayVipView and
                // PaymentView open without a member number.
                string vipNo = DataModel.HasVip ? DataModel.VipNo : string.Empty;
                bool isVipQuickPay = false;
                bool has_exchange = false;
                bool has_gift = false;
                bool is_whole_item_gift = false;
                bool member_code_pay = false;//是否会员码支付
                InputModel requestModel1 = new InputModel();
                requestModel1.token = GlobalClass.User.Token;
                logger?.Info("-----------------PaidVipViewModel---------Payment--------/order/pay/info");
                // The pay info decides which path runs. The false defaults above stay in place
                // when the reply is unusable or a later dialog fails.
                Response<OrderPayInfoModel> result1 = dataService.PayInfo(requestModel1);

                // Success needs a non-null Data with a non-empty is_quick_pay. isVipQuickPay is
                // true for any value other than "0", while the other flags need exactly "1". For
                // example, is_quick_pay "2" with has_gift "true" turns quick pay on and leaves
                // gift off.
                if (result1 != null && result1.Code == CodeType.Success && result1.Data != null && !string.IsNullOrEmpty(result1.Data.is_quick_pay))
                {
                    isVipQuickPay = (result1.Data?.is_quick_pay == "0") ? false : true;
                    has_exchange = (result1.Data?.has_exchange == "1") ? true : false;
                    has_gift = (result1.Data?.has_gift == "1") ? true : false;
                    is_whole_item_gift = (result1.Data?.is_whole_item_gift == "1") ? true : false;
                    // coupon_pay_desc is stored in GlobalClass.CouponDesc for use outside this
                    // method, and it is only updated on a successful reply.
                    GlobalClass.CouponDesc = result1.Data?.coupon_pay_desc;
                    member_code_pay = result1.Data.member_code_pay == "1" ? true : false;
                }
                else
                {
                    // Two failure codes get their own handling before the generic tip. A limit on
                    // integral-mall items shows a dialog and reloads the cart, and a zero integral
                    // balance hands over to PayIntegralExchangeFail.
                    if (result1 != null && result1.Code == CodeType.IntegralMallLimitCount)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_wholeorderinvalid + "&EnterKeyText=Esc&message=" + result1?.Message + "&text=" + Lang.bt_understand), null);
                        RefreshCart(null);
                        return;
                    }
                    else if (result1 != null && result1.Code == CodeType.IntegralBalanceIsZero)
                    {
                        PayIntegralExchangeFail();
                        return;
                    }

                    // Any other failure, including a null reply, shows a top tip with the server
                    // message, or with the zero-total label when that message is empty.
                    SetTopTips(IconTypes.fail, string.IsNullOrEmpty(result1?.Message) ? Lang.label_totalamountiszero : result1?.Message);
                    return;
                }
                // The whole-order gift is checked first and ends this method, so exchange, gift
                // and member-code handling are never reached for such an order.
                if (is_whole_item_gift)
                {
                    WholeItemGiftPay();
                    return;
                }
                // Only one of the exchange and gift dialogs opens, and exchange wins when both
                // flags are set. GiveDialog gets type 0 for exchange and type 1 for gift.
                if (has_exchange)
                {
                    try
                    {
                        dialogService.ShowDialog(typeof(GiveDialog).Name, new DialogParameters("type=0"), dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                // A Yes result overwrites both payment flags with the values the
                                // dialog returns. Any other result keeps the values from pay info.
                                isVipQuickPay = dr.Parameters.GetValue<bool>("isVipQuickPay");
                                member_code_pay = dr.Parameters.GetValue<bool>("member_code_pay");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // An exception while opening the dialog is logged, and the payment
                        // continues with the pay-info flags.
                        logger?.Info("换购页面打开异常：" + ex.Message);
                    }
                }
                else if (has_gift)
                {
                    try
                    {
                        dialogService.ShowDialog(typeof(GiveDialog).Name, new DialogParameters("type=1"), dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                // This works like the exchange dialog: Yes replaces the flags, and
                                // anything else leaves them as they are.
                                isVipQuickPay = dr.Parameters.GetValue<bool>("isVipQuickPay");
                                member_code_pay = dr.Parameters.GetValue<bool>("member_code_pay");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        logger?.Info("赠送页面打开异常：" + ex.Message);
                    }
                }

                if (member_code_pay)//提示用会员码解决支付
                {
                    // Yes pays with the member code through FastPayment. Any other result falls
                    // back to the member or cash flow.
                    dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters("text=" + Lang.label_payment_reminder + "&closeIcon=0&msg=" + Lang.tip_member_one_yard_pay + "&savetext=" + Lang.bt_sure_payment + "&canceltext=" + Lang.bt_cancel + "&alignment=center&reversal=1"), (drm) =>
                    {
                        if (drm.Result == ButtonResult.Yes)
                        {
                            // FastPayment splits this text on "#`" into an empty code, code type
                            // "2.9" and an empty pay number. With only three parts, the amount
                            // stays DataModel.Total.
                            FastPayment("#`2.9#`");
                        }
                        else
                        {
                            VipPay(isVipQuickPay, vipNo);
                        }
                    });
                }
                else
                {
                    // Without member-code payment the method ends in VipPay, which opens either
                    // the member quick-pay view or the regular payment view.
                    VipPay(isVipQuickPay, vipNo);
                }
                #endregion

            }
        }


        //快捷vip支付
        private void VipFastPayMethod()
        {
            if (DataModel.GoodsListBtnEnabled)//购物车不为空
            {
                VipFastPay("0");//0不验证密码
            }
        }
        private void VipFastPay(string isVerifiedPsw)
        {
            // Shows the loading overlay and raises isVipFastPay before any server call. The
            // continuation at the end hides the overlay, and PaymentMethod ignores the pay key
            // while the flag is set.
            DataModel.ShowPayLoadingVis = Visibility.Visible;
            DataModel.isVipFastPay = true;
            TaskExHelper.Run(() =>
            {
                try
                {
                    InputModel requestModel = new InputModel();
                    requestModel.token = GlobalClass.User.Token;
                    logger?.Info("-------fastpay--------pay/preinfo");

                    // The pre-info counts as usable only with a success code, a non-null Data and
                    // result "1". Everything else goes to the failure branch.
                    Response<PayPreInfoModel> payPreInfos = dataService.PayPreInfo(requestModel);
                    if (payPreInfos != null && payPreInfos.Code == CodeType.Success && payPreInfos.Data != null && payPreInfos.Data.result == "1")
                    {
                        //更新顶部和底部
                        TotalInfoModel totalInfoModel = new TotalInfoModel();
                        // The totals from pre-info are pushed to the top bar through
                        // RefreshTopTotalInfoEvent before the wait dialog opens.
                        totalInfoModel.total_qty = payPreInfos.Data.total_qty;
                        totalInfoModel.payable_amamnt = payPreInfos.Data.payable_amount;
                        totalInfoModel.discount_amount = payPreInfos.Data.discount_amount;
                        totalInfoModel.exchange_amount = payPreInfos.Data.exchange_amount;
                        this.eventAggregator.GetEvent<RefreshTopTotalInfoEvent>().Publish(totalInfoModel);

                        InputModel inputModel = new InputModel();
                        // Convert.ToInt32 needs isVerifiedPsw to be numeric text, so "0" becomes
                        // operate "0". Non-numeric text throws, and the outer catch logs it, so
                        // the dialog never opens.
                        inputModel.operate = Convert.ToInt32(isVerifiedPsw).ToString();
                        inputModel.token = GlobalClass.User.Token;
                        inputModel.scene = "0";
                        InputModel virQuietPayModel = new InputModel();
                        virQuietPayModel.token = GlobalClass.User.Token;

                        // BeginInvoke queues the dialog on the UI thread and returns at once. The
                        // worker, and then the continuation that hides the overlay and calls
                        // OnVipFastPayCompleted, can therefore finish before the wait dialog
                        // closes.
                        _ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                // The wait dialog gets DataModel.Total as the amount, names
                                // PaymentView as its input view, and is marked as both quick pay
                                // and VIP quick pay with scene 0 and pay number 0. isVerifiedPwd
                                // carries the same flag as the operate value built above.
                                dialogService.ShowDialog(typeof(PayWaitDialog).Name,//关闭支付方式选择界面
                                    new DialogParameters("input=1&amt=" + DataModel.Total.ToString() + "&codetype=&inputview=PaymentView&scene=0" +
                                   "&changeremark=&operation=0&isQuickPay=true&isVipQuickPay=true&payno=0&isVerifiedPwd=" + isVerifiedPsw),
                                    // The wait dialog hands back the server's reply (with '&' sent as "~#"); the
                                    // fast-pay result handler finishes the sale or asks for the password.
                                    new Action<IDialogResult>(br =>
                                    {
                                        var reply = br?.Parameters?.GetValue<string>("result")?.Replace("~#", "&");
                                        // Only text that starts with '{' is parsed as a JSON
                                        // response. A missing or non-JSON result skips
                                        // OnVipFastPayResult.
                                        if (reply?.StartsWith("{") == true) OnVipFastPayResult(JsonConvert.DeserializeObject<Response<PayDataModel>>(reply));
                                    }));
                            }
                            catch (Exception e)
                            {
                                // An exception while opening the dialog on the UI thread is only
                                // logged, because the worker task has already moved on.
                                this.logger?.Info("快捷vip支付界面异常：" + e.Message);
                            }
                        }));
                    }
                    else
                    {
                        if (payPreInfos != null && payPreInfos.Code == CodeType.IntegralMallLimitCount)
                        {
                            // The failure dialog in PayIntegralExchangeFail is shown from the
                            // worker thread, not through the dispatcher used for the success path.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                dialogService.ShowDialog("TipsDialog",
                                    new DialogParameters("icontype=fail&title=" + Lang.label_wholeorderinvalid +
                                    "&EnterKeyText=Esc&message=" + payPreInfos?.Message + "&text=" + Lang.bt_understand));
                            }));
                            // RefreshCart runs on the worker thread after Invoke returns, and the
                            // return skips the generic tip below.
                            this.RefreshCart(null);
                            return;
                        }
                        else if (payPreInfos != null && payPreInfos.Code == CodeType.IntegralBalanceIsZero)
                        {
                            PayIntegralExchangeFail();
                            return;
                        }

                        // Any other failure shows the server message as a top tip, or the
                        // zero-total label when the message is empty.
                        this.SetTopTips(IconTypes.fail, string.IsNullOrEmpty(payPreInfos?.Message) ? Lang.label_totalamountiszero : payPreInfos?.Message);
                        return;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the server calls are logged and swallowed, so the
                    // continuation still runs and sees a task that is not faulted.
                    this.logger?.Info("pay/preinfo异常：" + e.Message);
                }
            }, null).ContinueWith(task =>
            {
                // Runs after the worker ends, whichever path it took. It hides the overlay and
                // passes the finished task to OnVipFastPayCompleted.
                DataModel.ShowPayLoadingVis = Visibility.Collapsed;
                OnVipFastPayCompleted(task);
            });
        }

        /// <summary>
        /// 会员/现金支付
        /// </summary>
        /// <param name="isVipQuickPay"></param>
        /// <param name="vipNo"></param>
        private void VipPay(bool isVipQuickPay = false, string vipNo = "")
        {
            // Quick member pay first opens PayVipView as a dialog with the member number and the
            // quick-pay flag. It then opens PaymentView through Show without parameters, and both
            // PaymentView callbacks only move focus back to the text input.
            if (isVipQuickPay)
            {
                //（会员卡）快捷支付
                dialogService.ShowDialog(typeof(PayVipView).Name,
                    new DialogParameters("vipno=" + vipNo + "&quickpay=true&sance=2")
                    , br =>
                    {
                    });

                dialogService.Show(typeof(PaymentView).Name, brr =>
                {
                    this.SetTextFocus();
                    if (brr.Result == ButtonResult.Yes)
                    {
                        this.SetTextFocus();
                    }
                });
            }
            else
            {
                //会员/现金支付
                dialogService.Show(typeof(PaymentView).Name, new DialogParameters($"vipno={vipNo}"), br =>
                {
                    // The regular path opens PaymentView with the member number, which is empty
                    // when no member is attached. When the view closes, focus returns to the input
                    // and the time spent in this callback is logged in milliseconds.
                    this.logger?.Info("CashierViewModel.Payment");
                    this.SetTextFocus();
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    if (br.Result == ButtonResult.Yes)
                    {
                        this.SetTextFocus();
                    }
                    stopwatch.Stop();
                    logger.Info(string.Format("支付页返回后耗时：{0}", stopwatch.ElapsedMilliseconds));
                });
            }

        }

        /// <summary>
        /// 本次移动支付金额
        /// </summary>
        private decimal payAmount;

        /// <summary>
        /// The argument is text in the form code#`codetype#`payno, optionally followed by #`flag
        /// and #`amount. When the separator is present there must be at least three parts, or index
        /// 2 throws. A fourth part of "2" goes to isWechatPay and any other value to IswPwd, and a
        /// fifth part replaces the amount. Example: "abc#`5#`P9#`1#`12.50" gives code "abc",
        /// codetype "5", payno "P9", IswPwd "1" and amt "12.50". Text without the separator is used
        /// whole as the code, with DataModel.Total as the amount.
        /// </summary>
        private void FastPayment(object obj)
        {
            String codeStr = obj.ToString();
            String codetype = string.Empty;
            String payno = string.Empty;
            string IswPwd = string.Empty;
            string isWechatPay = string.Empty;
            string amt = DataModel.Total;
            if (codeStr.Contains("#`"))
            {
                codeStr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[0];
                codetype = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[1];
                payno = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[2];
                if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None).Length > 3)
                {
                    if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3] != "2")
                    {
                        IswPwd = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3];
                    }
                    else
                    {
                        isWechatPay = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[3];
                    }
                }
                if (obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None).Length > 4)
                {
                    amt = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[4];
                }
            }

            //客显
            print?.CustomDisplay(DataModel.Total, "", "", "", "", "", "TOTAL");
            // The customer display always shows DataModel.Total, even when a fifth part changed
            // the amount sent to the wait dialog.
            logger?.Info("开始移动支付");
            // The wait dialog carries out the payment itself. Its callback runs whatever the
            // result: it announces a cart change with value 1, zeroes payAmount, clears the order
            // remark and reloads the cart.
            dialogService.ShowDialog(typeof(PayWaitDialog).Name,
                new DialogParameters("input=" + codeStr + "&amt=" + amt +
                "&codetype=" + codetype + "&inputview=cashier&scene=0&payno=" + payno +
                "&isVerifiedPwd=" + IswPwd + "&isWechatPay=" + isWechatPay),
                (resultDialog) =>
                {
                    eventAggregator.GetEvent<CartCountChangedEventEvent>().Publish(1);
                    payAmount = 0;
                    DataModel.Remark = string.Empty;
                    RefreshCart();
                });
        }

        /// <summary>
        /// Accepts code#`amount. Without the separator the whole text is the code and the amount
        /// stays empty. The UI is disabled and a loading view is shown on the calling thread. A
        /// background task then checks that UnionPay is enabled and starts the UnionPay session.
        /// The enable failure and each listener callback both end by hiding the loading view and
        /// re-enabling the UI on the view's dispatcher.
        /// </summary>
        private void FastUnionPay(object obj)
        {
            logger?.Info("开始银联快捷支付");
            String codeStr = obj.ToString();
            string amt = string.Empty;
            if (codeStr.Contains("#`"))
            {
                codeStr = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[0];
                amt = obj.ToString().Split(new string[] { "#`" }, StringSplitOptions.None)[1];
            }

            // One GUID serves as the order id in the map parameters, the auth parameters and the
            // request data, so every part of one session refers to the same order.
            string orderid = System.Guid.NewGuid().ToString();

            DataModel.IsEnable = false;
            // The cart goods are read on the calling thread before the background task starts, and
            // they are logged as JSON.
            UnionRequestModel goodsData = GetUnionPayGoodsInfo();
            logger?.Info("购物车商品（银联快捷支付）：" + JsonConvert.SerializeObject(goodsData));
            ShowLoadingView.ShowLoading(Application.Current.MainWindow, "正在请求中...");
            Task.Factory.StartNew(() =>
            {
                var resultEnable = UnionPayUtils.EnableEx(GlobalClass.User.Token);
                // Runs on a worker thread, and Data.eposCode is read only after a success code.
                if (resultEnable.Code == CodeType.Success)
                {
                    UnionpayModel unionMode = new UnionpayModel();
                    unionMode.token = GlobalClass.User.Token;

                    // step 0
                    Dictionary<string, object> mapParam = new Dictionary<string, object>();
                    mapParam.Add(UnionPayUtils.UNION_ORDER_ID, orderid);
                    mapParam.Add(UnionPayUtils.EXCELINE_POS_CODE, resultEnable.Data.eposCode);
                    mapParam.Add(UnionPayUtils.UNION_TOKEN_KEY, GlobalClass.User.Token);
                    mapParam.Add(UnionPayUtils.UNION_OPER_CODE, GlobalClass.User.User_Code);
                    mapParam.Add(UnionPayUtils.UNION_POS_CODE, GlobalClass.User.Pos_Id);
                    mapParam.Add(UnionPayUtils.UNION_POS_USER_CODE, GlobalClass.User.User_Code);

                    Dictionary<string, object> inputParam = new Dictionary<string, object>();
                    inputParam.Add(UnionPayUtils.UNION_PAY_CODE, codeStr);
                    inputParam.Add(UnionPayUtils.UNION_INPUT_AMOUNT, amt);

                    Dictionary<string, object> authParam = new Dictionary<string, object>();
                    authParam.Add(UnionPayUtils.UNION_ORDER_ID, orderid);//订单号
                    authParam.Add(UnionPayUtils.UNION_OPER_TYPE, UnionPayUtils.UNION_OPER_TYPE_PAY);//操作类型
                    authParam.Add(UnionPayUtils.UNION_RECALL_ORDER_ID, null);//取消操作对应的原订单ID
                    authParam.Add(UnionPayUtils.UNION_PAY_TYPE, UnionPayType.UNION_SCANCUTOMER_TYPE);//扫码类型
                    authParam.Add(UnionPayUtils.UNION_SWIP_AMOUNT, amt);//支付金额 单位分
                    authParam.Add(UnionPayUtils.UNION_PREFERENTIAL_AMOUNT, null);//优惠金额

                    Dictionary<string, object> authReqData = new Dictionary<string, object>();
                    authReqData.Add(UnionPayUtils.UNION_ORDER_ID, orderid);//商家订单号
                    authReqData.Add(UnionPayUtils.UNION_ACTION_TYPE, UnionPayUtils.UNION_OPER_TYPE_PAY);//操作类型
                    authReqData.Add(UnionPayUtils.UNION_REQUIRED_AMOUNT, amt);//收款金额
                    authReqData.Add(UnionPayUtils.UNION_PRODUCT_INFO, goodsData);//商品信息
                    authReqData.Add(UnionPayUtils.UNION_PRODUCT_INFOEX, null);//商品信息扩展


                    Dictionary<string, object> initData = new Dictionary<string, object>();
                    initData.Add(UnionPayUtils.UNION_MAP_PARM, mapParam);
                    initData.Add(UnionPayUtils.UNION_PAY_INPUTPARAM, inputParam);
                    initData.Add(UnionPayUtils.UNION_PAY_AUTHPARM, authParam);
                    initData.Add(UnionPayUtils.UNION_REQDATA, authReqData);

                    logger?.Info("UnionPayContext.getInstance().start");

                    // The listener receives one text result. E10007 only triggers
                    // UnionPayUtils.CheckIn. The listed E100xx codes are reported to the server
                    // and end the attempt. Any other non-empty text is settled with the server. An
                    // empty result skips all of these and only restores the UI.
                    UnionPayContext.getInstance().start(initData, new UnionPayListener(result =>
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(result))
                            {
                                logger?.Info("银联支付返回Call：" + result);
                                if (result.Contains("E10007"))//签到失效
                                {
                                    UnionPayUtils.CheckIn();
                                }
                                else
                                {
                                    switch (result)
                                    {
                                        case "E10010": //银联银码POS断链                    
                                        case "E10024": //银联无可用支付通道                   
                                        case "E10029": //银联构造pos参数出错                  
                                        case "E10038": //银联版本过低                        
                                        case "E10039": //银联onLine接口异常                  
                                        case "E10040": //银联POS离线启用异常                  
                                        case "E10066": //银联不支持该接口                     
                                            // Reporting the code runs on its own task, so the
                                            // listener does not wait for PosException before
                                            // restoring the UI.
                                            TaskExHelper.Run(() =>
                                            {
                                                PosExceptionModel requestModelY = new PosExceptionModel();
                                                requestModelY.token = GlobalClass.User.Token;
                                                requestModelY.origin_code = result;
                                                dataService.PosException(requestModelY);
                                            });
                                            logger?.Info("end1fastunionpay:" + result);
                                            this.CurrentView.Dispatcher.Invoke(() =>
                                            {
                                                ShowLoadingView.HideLoading(Application.Current.MainWindow);
                                                DataModel.IsEnable = true;
                                            });

                                            break;
                                        default:
                                            InputModel input = new InputModel();
                                            input.token = GlobalClass.User.Token;
                                            PayModel requestModel = new PayModel();
                                            requestModel.operate = "5027";
                                            requestModel.token = GlobalClass.User.Token;
                                            // These fields come from the "#`"-separated result
                                            // when it has at least three parts. For "X#`A#`B",
                                            // output_type is "A" and out_trade_no is "B". A
                                            // shorter result sends the request without them.
                                            if (result.Contains("#`"))
                                            {
                                                string[] strtmp = result.Split(new string[] { "#`" }, StringSplitOptions.None);
                                                if (strtmp.Length >= 3)
                                                {
                                                    requestModel.output_type = strtmp[1];
                                                    requestModel.out_trade_no = strtmp[2];
                                                }
                                            }

                                            // The order is settled with operate "5027". Success
                                            // goes to PayFinished. Anything else tells
                                            // UnionPayUtils that the transaction failed and shows
                                            // a failure tip on the UI thread.
                                            Response<PayDataModel> resultPay = dataService.OrderPay(requestModel);

                                            if (resultPay != null && resultPay.Code == CodeType.Success)
                                            {
                                                PayFinished(resultPay, false); // 支付成功
                                            }
                                            else
                                            {
                                                UnionPayUtils.OrderConfirmEx(UnionPayConfirmStatus.UNION_PAY_CHECK_FAILED_REQ);//支付失败 POS通知pod事务失败
                                                this.CurrentView.Dispatcher.Invoke(() =>
                                                {
                                                    this.SetTopTips(IconTypes.fail);
                                                    this.SetTextFocus();
                                                });
                                            }
                                            break;
                                    }
                                }
                            }
                            logger?.Info("end2fastunionpay:" + result);
                        }
                        catch (Exception ex)
                        {
                            logger?.Info("银联支付返回回调异常:" + ex.Message);
                        }
                        // Runs after every handled result, after an empty result and after a
                        // caught exception, so the UI is re-enabled whenever the listener fires.
                        this.CurrentView.Dispatcher.Invoke(() =>
                        {
                            SetTextFocus();
                            ShowLoadingView.HideLoading(Application.Current.MainWindow);
                            DataModel.IsEnable = true;
                        });
                    }));
                }
                else
                {
                    // When UnionPay is not enabled, no session starts and the enable reply's
                    // message is shown as the failure tip.
                    this.CurrentView.Dispatcher.Invoke(() =>
                    {
                        ShowLoadingView.HideLoading(Application.Current.MainWindow);
                        DataModel.IsEnable = true;
                        this.SetTopTips(IconTypes.fail, resultEnable?.Message);
                    });
                }
            });
        }

        /// <summary>
        /// 积分兑换失败退货
        /// </summary>
        private void PayIntegralExchangeFail()
        {
            #region MyRegion
            // Sends an OrderPay request with operate "99", scene "0", a zero amount and an empty
            // code. Example: a success reply with Finished "1" refreshes the second screen and
            // completes the order through PayFinished with true. A success reply with any other
            // Finished value does nothing more.
            PayModel requestModelZ = new PayModel();
            requestModelZ.token = GlobalClass.User.Token;
            requestModelZ.operate = "99";
            requestModelZ.scene = "0";
            requestModelZ.amount = "0";
            requestModelZ.code = "";
            Response<PayDataModel> resultZ = dataService.OrderPay(requestModelZ);
            // A null response falls through to the generic failure dialog.
            if (resultZ?.Code == CodeType.Success)//无积分退货
            {
                if (resultZ.Data.Finished == "1")
                {
                    eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(resultZ.Data);
                    this.PayFinished(resultZ, true);
                }
            }
            else if (resultZ?.Code == CodeType.IntegralBalanceIsZero)//积分=0弹出限制操作
            {
                // A zero integral balance stops here, with a save-failure dialog that carries the
                // server message.
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + resultZ?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                return;
            }
            else if (resultZ?.Code == CodeType.IntegralBalanceNoReturnZero)//积分兑换已无积分可退操作提示
            {
                // When no integral is left to return, the voucher failure dialog takes over with
                // this reply.
                FastPayVoucherFail(resultZ);
            }
            else
            {
                // Every other code, including a null reply, shows a dialog titled with the
                // server's own title.
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + resultZ?.Data?.title + "&EnterKeyText=Esc&message=" + resultZ?.Message + "&text=" + Lang.bt_understand));
            }
            #endregion
        }
        /// <summary>
        /// 整单赠送支付
        /// </summary>
        private void WholeItemGiftPay()
        {
            // The title and message switch to refund wording when the order is a return. The
            // dialog text holds two button labels joined by '#', with cancel first.
            string pay_title = Lang.label_payment_reminder;
            string pay_title_msg = Lang.tip_all_free_goods_confirm_payment;
            if (DataModel.IsReturnType)
            {
                pay_title = Lang.label_refund_reminder;
                pay_title_msg = Lang.tip_all_free_goods_confirm_refund;
            }
            dialogService.ShowDialog("TipsDialog",
                new DialogParameters("icontype=warn&title=" + pay_title + "&message="
                + pay_title_msg + "&text=" + Lang.bt_cancel + "#" + Lang.bt_ok),
                (dra) =>
                {
                    if (dra.Result == ButtonResult.Yes)
                    {
                        // Confirming publishes a CommandPubSubEvent with the key "WholeItemGift".
                        // Cancelling does nothing.
                        KeyItem keyItem = new KeyItem();//整单赠送支付请求
                        keyItem.Key = "WholeItemGift";
                        eventAggregator.GetEvent<CommandPubSubEvent>().Publish(keyItem);
                    }
                });
        }

        /// <summary>
        /// 重复支付事件
        /// </summary>
        /// <param name="mr"></param>
        private void RepeatePay(MessageManager mr)
        {
            // Handles four payment event types and ignores any other. The outcome is written back
            // into the MessageManager through Success, Message and Data.
            if (mr.Type == EventsType.WholeItemGiftPaymentEvent || mr.Type == EventsType.FastPayEvent || mr.Type == EventsType.FastUnionPayEvent || mr.Type == EventsType.IntegralConvertCashEvent)
            {
                if (!mr.IsReturn)
                #region 支付处理
                {
                    PayModel requestModel = new PayModel();
                    requestModel.token = GlobalClass.User.Token;
                    requestModel.operate = "800";
                    // A missing scene defaults to "0", and the default is also written back into
                    // mr.Iscurscene.
                    if (string.IsNullOrEmpty(mr.Iscurscene))
                    {
                        mr.Iscurscene = "0";
                    }
                    requestModel.scene = mr.Iscurscene;
                    Response<PayDataModel> result = dataService.OrderPay(requestModel);
                    // Both Success and UsingCoupon count as success. Example: a UsingCoupon reply
                    // sets Success true and keeps the reply as Data. A null reply fails both
                    // checks, refreshes the second screen with null data, and sets Success false
                    // with a null message.
                    if (result?.Code != CodeType.Success && result?.Code != CodeType.UsingCoupon)
                    {
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result?.Data);

                        // For a UnionPay fast-pay event, IntegralBalanceNotTransaction is also
                        // treated as success and the reply is kept as Data, while its message is
                        // still copied.
                        if (mr.Type == EventsType.FastUnionPayEvent && result?.Code == CodeType.IntegralBalanceNotTransaction)//积分兑换
                        {
                            mr.Success = true;
                            mr.Data = result;
                        }
                        else
                        {
                            mr.Success = false;
                        }
                        mr.Message = result?.Message;

                    }
                    else
                    {
                        mr.Success = true;
                        mr.Data = result;
                    }
                }
                #endregion
                else
                {
                    #region 退货处理
                    // Returns go through RefundPay with the same operate "800" and the same
                    // success rule. This path sets no scene and does no second-screen refresh.
                    RefundPayModel requestModel = new RefundPayModel();
                    requestModel.token = GlobalClass.User.Token;
                    requestModel.operate = "800";
                    Response<RefundPayDataModel> result = dataService.RefundPay(requestModel);
                    if (result.Code != CodeType.Success && result.Code != CodeType.UsingCoupon)
                    {
                        mr.Success = false;
                        mr.Message = result.Message;
                    }
                    else
                    {
                        mr.Success = true;
                        mr.Data = result;
                    }
                    #endregion
                }
            }
        }


        /// <summary>
        /// 快捷支付VIP失败
        /// </summary>
        /// <param name="result">返回信息</param>
        private void FastPayVoucherFail(Response<PayDataModel> result)
        {
            // A null reply shows nothing.
            if (result == null)
            {
                return;
            }
            // The reply's items are serialized to JSON and passed through
            // ReplaceOrRestoreExceptionString with true. The result is embedded in the dialog
            // parameters together with the online-pay fields, and the dialog is tagged with
            // FastUnionPayEvent.
            string jsonStr = JsonConvert.SerializeObject(result.Data?.items);
            jsonStr = CommHelper.ReplaceOrRestoreExceptionString(jsonStr, true);
            dialogService.ShowDialog(typeof(VoucherPayFailView).Name,
                new DialogParameters("title=" + result.Data?.title + "&message=" + result.Message +
                 "&eventtype=" + EventsType.FastUnionPayEvent.ToString() + "&items=" + jsonStr + "&onlineshowpay=" + result.Data?.online_show_pay
                + "&onlinepayassist=" + result.Data?.online_pay_assist + "&onlinepayamount=" + result.Data?.online_pay_amount),
                (drm) =>
                {
                });
            // Focus returns to the input once the dialog call has returned. The dialog's callback
            // does nothing.
            SetTextFocus();
        }

        /// <summary>
        /// 快捷支付VIP失败
        /// </summary>
        /// <param name="result">返回信息</param>
        private void PayVipFail(Response<PayDataModel> result)
        {
            // Both con and isReturn follow GlobalClass.IsReturnType. curscene is fixed at "0", and
            // Cancel_Text and Ok are passed through from the reply.
            string con = "";
            if (GlobalClass.IsReturnType)
            {
                con = Lang.label_pay;
            }
            else
            {
                con = Lang.label_refunds;
            }
            string isReturn = GlobalClass.IsReturnType ? "1" : "0";
            dialogService.ShowDialog(typeof(VipPayFailView).Name,
                new DialogParameters( string.Format("title={0}&message={1}&amt={2}&ispay=true&eventtype={3}&con={4}&isreturn={5}&curscene={6}&cancel_text={7}&ok={8}"
                , result.Data?.title, result.Message, result.Data?.amount, EventsType.FastPayEvent,con,isReturn,"0", result.Data?.Cancel_Text, result.Data?.Ok)),
                (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        // On Yes the dialog returns a JSON reply with '&' sent as "~#", which is
                        // restored before parsing. A parsed reply whose Finished is not "1" ends
                        // the callback without further action.
                        string temp = dr.Parameters.GetValue<string>("result").Replace("~#", "&");
                        Response<PayDataModel> result1 = JsonConvert.DeserializeObject<Response<PayDataModel>>(temp);
                        // The check uses the parsed result1 returned by the dialog.
                        if (result1?.Data?.Finished == "1")//作废成功
                        {
                            this.PayFinished(result1, false);
                            return;
                        }
                    }
                    else
                    {
                        //支付失败回退
                        PayModel re = new PayModel();
                        // Any result other than Yes first sends a rollback request. Whether that
                        // succeeds or not, the regular payment view then reopens through
                        // VipPay(false), which passes an empty member number.
                        re.token = GlobalClass.User.Token;
                        re.operate = "801";//此分支情况，需传801，和快捷支付失败POD处理一直
                        re.scene = "0";     //快捷支付首次支付的，退回时去掉场景标示
                        Response<PayDataModel> result1 = dataService.OrderPay(re);
                        if (result1?.Code != CodeType.Success)
                        {
                            // "{!}" markers are removed from the server message before it is shown
                            // in the failure dialog.
                            string failMessage = result1?.Message?.Replace("{!}", "");
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + failMessage + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                        }
                        //支付失败回退，弹支付页面
                        VipPay(false);
                    }
                });
        }
    }
}
