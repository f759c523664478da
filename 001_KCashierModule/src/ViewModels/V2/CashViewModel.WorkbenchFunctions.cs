/*
 * Workbench and "More" panel actions of the cashier screen, each run by a button or shortcut on
 * the partial CashViewModel. Most handlers follow the same chain of guards in a fixed order: a
 * pre-pack check, then for some a practice-mode refusal, then CheckWorkHotkeyMethod, then often a
 * per-function permission check through CheckFunctionGrant. Only after these do they call
 * dataService, the weighing or print services, or open a dialog through dialogService. Nearly
 * every path publishes CloseViewEvent with the MoreView name so the More panel closes, either
 * before the dialog opens or in its callback. Results are reported to the user through SetTopTips.
 */
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System.Windows;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel: BaseViewModel, J.Wpf.Regions.INavigationAware
    {
        /// <summary>
        /// 练习模式
        /// </summary>
        private void PracticeMethod()
        {
            // Toggles practice mode on the server and mirrors the returned state locally, then
            // resets the sale screen.
            logger?.Info("开始练习模式");

            #region 判断系统是否为预打包
            // In pre-pack mode this and most handlers below return silently, with no tip shown.
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            // A false result from the hotkey helper ends the action; each handler passes its own
            // QuickKeyDefined entry.
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Practice))
                return;
            #endregion
            //检测是否在练习模式
            Response<PracticeResultModel> res = dataService.ChangePractice(GlobalClass.User.Token);
            // Only a non-null Success response changes local state; otherwise the server message,
            // or null when there is no response, is shown as a failure tip.
            if (res != null && res.Code == CodeType.Success)
            {

                // The payload is the enum member's name string, which is how the More panel is
                // told to close.
                this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                // Dialog parameters are packed as a query-style string of key=value pairs joined
                // by '&', with localized texts interpolated; the empty callback means nothing
                // depends on how the tip is dismissed.
                this.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_practice_mode}&message={Lang.tip_to_practice}&text={Lang.label_practice_cash_register}&EnterKeyText=Esc"), dr =>
                {
                });

                // The stored value is the text "True" or "False": Is_Practice "1" gives "True",
                // and any other value gives "False".
                ResoucesHelper.SetPracticeVal((res?.Data.Is_Practice == "1").ToString());

                // The restart flag is set before Reset so that the reset can see that it was
                // caused by a practice switch.
                GlobalClass.IsPracticeRestart = true;
                Reset("", true);
            }
            else
                SetTopTips(IconTypes.fail, res?.Message);
        }


        /// <summary>
        /// 礼品券
        /// </summary>
        private void ShowGiftCouponMethod()
        {
            // Opens gift coupon redemption, but only while the cart is empty.
            logger.Info("开始礼品券");

            #region 判断系统是否为预打包,练习模式
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_GiftCoupon))
                return;
            #endregion

            //判断是否有商品信息,有商品信息不能进行礼品券核销
            if (this.DataModel.SaleItemList.Count != 0)
            {
                // A cart with any sale item blocks redemption, so a coupon is never redeemed in
                // the middle of a sale.
                SetTopTips(IconTypes.fail, Lang.tip_not_allowed_write_off_gift_certificate_midway);
                return;
            }

            string title = Lang.label_gift_certificate;
            string viewName = "CommonBaseDialog";
            string showView = "GiftCouponView";
            // CommonBaseDialog hosts the view named by target; chageButtonText is the key spelled
            // exactly as given here.
            dialogService.ShowDialog(viewName, new DialogParameters($"target={showView}&title={title}&chageButtonText={Lang.bt_exchange}"), dr =>
            {
                // Yes means a coupon was redeemed, so a success tip is shown and the cart is
                // reloaded through RefreshCart(null).
                if (dr.Result == ButtonResult.Yes)
                {
                    SetTopTips(IconTypes.success, Lang.tip_gift_certificate_suc_cancelled);
                    RefreshCart(null);
                }
                // Runs for every dialog result, so the main window gets focus back after the modal
                // dialog closes.
                Application.Current.MainWindow.Activate();
            });
        }


        /// <summary>
        /// 优惠详情
        /// </summary>
        private void ShowDiscountsMethod() 
        {
            // Shows the discount breakdown of the current order when one is available.
            logger.Info("开始查看优惠");

            // The More panel is closed before any guard runs, so it also closes when a guard
            // returns early.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_CheckDiscounts))
                return;
            #endregion

            // The dialog opens only when both IsShowDisAmt and ShowDiscount are true; a null
            // DataModel makes both checks false and leads to the "no discount details" tip.
            if (DataModel?.IsShowDisAmt == true)
            {
                if (DataModel?.ShowDiscount == true)
                {
                    // The dialog is resolved by the view's type name and receives the current
                    // order total as totalamt.
                    dialogService.ShowDialog(typeof(Views.CashierDiscountDetail).Name, new DialogParameters($"totalamt={DataModel.Total}"), dr =>
                    {
                    });
                    return;
                }
            }

            SetTopTips(IconTypes.fail, Lang.tip_no_discount_details_available);
        }


        /// <summary>
        /// 订单查询
        /// </summary>
        private void OrderQueryMethod()
        {

            // Opens order inquiry for users who hold the order_query permission.
            logger?.Info("开始订单查询");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderQuery))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.label_order_query, "order_query"))
            {
                // Here the More panel is closed in the callback, once the inquiry dialog returns,
                // and not before the dialog opens.
                dialogService.ShowDialog(typeof(Views.Dialogs.OrderInquiry.OrderInquiryDialog).Name, dr => {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }


        /// <summary>
        /// 去皮
        /// </summary>
        private void SendTareMethod()
        {

            // Tare has no pre-pack guard, unlike most other handlers, so it also runs in pre-pack
            // mode.
            logger.Info("开始去皮");

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Shelling))
                return;
            #endregion

            // The panel is closed first, and then the current GlobalClass.Weight is sent to the
            // scale as the tare.
            this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            //发送去皮
            weighService.SendTare(GlobalClass.Weight);
        }


        /// <summary>
        /// 清零
        /// </summary>
        private void ClearZeroMethod()
        {

            // Like tare, zeroing has no pre-pack guard; it closes the panel and then asks the
            // weighing service to zero the scale.
            logger.Info("开始清零");

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ClearZero))
                return;
            #endregion

            this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            //发送消除零皮重
            weighService.SendZero();
        }


        /// <summary>
        /// 销售打印机开关机
        /// </summary>
        private void OpenClosePrintMethod()
        {

            #region 判断系统是否为预打包
            // Switches receipt printing on or off; switching it off needs a confirmation.
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PrinterStatus))
                return;
            #endregion

            // Confirmation is asked only when printing is on now, so switching it on happens at
            // once.
            if (GlobalClass.EnableSalePrint)
            {
                // The text value holds two button labels separated by '#', cancel first and
                // close-print second; logo=true is passed through to TipsDialog.
                dialogService.ShowDialog("TipsDialog",
                new DialogParameters($"icontype=warn&title={Lang.bt_close_print}&message={Lang.tip_close_print_then_no_print}&text={Lang.bt_cancel_operation}#{Lang.bt_close_print}&logo=true"), dr =>
                {
                    // The flag is toggled only on Yes, and the state is read again inside the
                    // callback.
                    if (dr.Result == ButtonResult.Yes)
                    {
                        this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        // Printing was on when this path started, so the toggle sets it to false,
                        // and the next line shows the fail icon with the "print closed" message.
                        GlobalClass.EnableSalePrint = !GlobalClass.EnableSalePrint;
                        SetTopTips(GlobalClass.EnableSalePrint ? IconTypes.success : IconTypes.fail, 
                            GlobalClass.EnableSalePrint ? Lang.tip_print_open_suc : Lang.tip_print_close_suc);
                    }
                });
            }
            else
            {
                this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                // Printing was off here, so the toggle sets it to true, and the tip uses the
                // success icon with the "print opened" message.
                GlobalClass.EnableSalePrint = !GlobalClass.EnableSalePrint;
                SetTopTips(GlobalClass.EnableSalePrint ? IconTypes.success : IconTypes.fail,
                            GlobalClass.EnableSalePrint ? Lang.tip_print_open_suc : Lang.tip_print_close_suc);
            }
        }


        /// <summary>
        /// 外卖
        /// </summary>
        private void TakeOutMethod()
        {
            // Opens the takeout order dialog; it is refused in practice mode and when takeout is
            // not enabled.
            logger?.Info("开始外卖");

            #region 练习模式
            // The practice check comes before the hotkey check, so in practice mode the hotkey
            // helper is never consulted.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_TakeOut))
                return;
            #endregion

            // TakeoutBallShow acts as the "takeout enabled" switch; when it is off the user gets a
            // fixed Chinese tip asking them to enable takeout in the front-end settings first.
            if (GlobalClass.TakeoutBallShow)
            {
                this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                dialogService.ShowDialog(typeof(Views.Dialogs.Take.TakeOrderDialog).Name, dr => {
                    // After the takeout dialog closes, takeout info is refreshed and focus is
                    // returned to the main window.
                    RefreshTakeoutInfo();
                    Application.Current.MainWindow.Activate();
                });
            }
            else
                SetTopTips(IconTypes.fail, "请先在前台【设置】里启用外卖服务再使用外卖接单功能！");
        }


        /// <summary>
        /// 钱箱
        /// </summary>
        private void OpenCashBoxMethod()
        {
            // Opens the cash drawer, choosing among three paths by the user's permission and a
            // config flag.
            logger?.Info("开钱箱设置");

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OpenBox))
                return;
            #endregion

            //设置授权密码验证
            string title = "order_cash_box";
            // Permission is looked up under the key order_cash_box, and the same key is later sent
            // to AuthorizeDialog as the type.
            UserPowerModel Power = GetUserPowerAuthority(title);

            // operate "1" means the user may open the drawer directly; any other value, or a null
            // Power, goes to supervisor authorization.
            if (Power?.operate == "1")
            {
                //开钱箱时输入授权密码 参数控制
                if (GlobalClass.Config.pos_cashbox_open_password == "1")
                {
                    // Show is used here, not ShowDialog, so this method returns at once and the
                    // drawer opens later in the callback, only if the password dialog ends with
                    // Yes.
                    dialogService.Show("PassWordDialog",
                        new DialogParameters($"title={Lang.label_open_cash_box}"), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                                // print may be null, in which case no pulse is sent to the drawer,
                                // but the Cashbox call below still runs.
                                print?.UsbOpenCashBox();
                                // Reports the drawer opening to the server with the user token.
                                dataService.Cashbox(GlobalClass.User.Token);
                            }
                        });
                }
                else
                {
                    // With pos_cashbox_open_password not "1", the drawer opens at once with no
                    // password prompt.
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    print?.UsbOpenCashBox();
                    dataService.Cashbox(GlobalClass.User.Token);
                }
            }
            else
            {
                // On the authorization path value is left empty, and the name comes from Power,
                // which is empty when Power is null.
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={title}&value=&name={Power?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        // After authorization only the drawer pulse runs; this branch makes no
                        // dataService.Cashbox call.
                        print?.UsbOpenCashBox();
                    }
                });
            }
        }


        /// <summary>
        /// 充值
        /// </summary>
        private void RechargeMethod()
        {
            // Opens member recharge, which is not allowed in pre-pack or practice mode and needs
            // the vip_amount permission.
            logger?.Info("开始会员充值");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 练习模式
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Recharge))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.label_member_recharge, "vip_amount"))
            {
                // The dialog is resolved by type name and takes no parameters; the More panel
                // closes once it returns.
                dialogService.ShowDialog(typeof(Views.Dialogs.RechargeView).Name, dr =>
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }

        /// <summary>
        /// 退货查询
        /// </summary>
        private void RefundMethod()
        {
            // Asks the server which return flow applies and opens the matching view, going through
            // authorization first if the server asks for it.
            logger?.Info("开始退货");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ReturnGoods))
                return;
            #endregion

            // The panel is closed before the server request, so it stays closed on every outcome
            // below.
            this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

            var request = new Model.Requests.RefundModel();
            request.token = GlobalClass.User.Token;
            // The request is sent with operate "100" and the user token; the response decides the
            // flow.
            request.operate = "100";
            Response<RefundDataModel> response = dataService.Return(request);

            // Code is read directly from the response, so this handler expects dataService.Return
            // to return a response object.
            if (response.Code == CodeType.Success)
            {
                string returnMode = response.Data?.return_info?.return_mode;
                // return_mode "2" opens RefundTypeView and "1" opens RefundQueryView; both get
                // return_days_max_info as value, and any other mode does nothing.
                if (returnMode == "2")
                {
                    dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.RefundTypeView).Name}&value={response.Data?.return_info?.return_days_max_info}"), dr =>
                    {
                    });
                    return;
                }

                if (returnMode == "1")
                    dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.RefundQueryView).Name}&value={response.Data?.return_info?.return_days_max_info}"), dr =>
                    {
                        // Only the query flow reloads the cart after its dialog closes.
                        RefreshCart(null);
                    });
                else
                    return;
            }
            else
            {
                // NotAuth leads to authorization using the auth_type and auth_name the server
                // returned; if Data is null, nothing is shown.
                if (response.Code == CodeType.NotAuth)
                {
                    if (response.Data != null)
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={response.Data.auth_type}&value=&name={response.Data.auth_name}"), drs =>
                        {
                            // After approval the whole method runs again, so the guards and the
                            // server request repeat with a fresh response.
                            if (drs.Result == ButtonResult.Yes)
                                RefundMethod();
                        });
                }
                else
                    SetTopTips(IconTypes.fail, response.Message);
            }
        }


        /// <summary>
        /// 重打印
        /// </summary>
        private void ReprintMethod()
        {

            // Opens the reprint view for users who hold the order_print_previous permission.
            logger?.Info("开始重打印");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Reprint))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.bt_reprint, "order_print_previous"))
            {
                this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

                // Computes the left offset for the reprint dialog's button: with BtnVipWidth 120
                // and BtnHoldWidth 100, the margin is 320, sent as "320.00", and the width is sent
                // as "100.00".
                var btnLeftWidth = BtnVipWidth + BtnHoldWidth + BtnHoldWidth;

                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.ReprintView).Name}&btnwidth={BtnHoldWidth.ToString("F2")}&btnmargin={btnLeftWidth.ToString("F2")}"), dr =>
                {
                });
            }
        }
 

        /// <summary>
        /// 会员查询（刷卡验卡）
        /// </summary>
        private void GrantVIPQueryMethod()
        {
            // Opens member lookup from the workbench, gated by the vip_query permission.
            logger?.Info("开始会员查询");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipQuery))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.label_member_search, "vip_query"))
            {
                // The flags isfunc=1 and isworkbench=1 are passed as a fixed string, with nothing
                // interpolated.
                dialogService.ShowDialog(typeof(Views.Dialogs.QueryVipView).Name, new DialogParameters(@"isfunc=1&isworkbench=1"), dr =>
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }

        /// <summary>
        /// 班日结
        /// </summary>
        private void SettleDutyDailyMethod(string str)
        {
            #region 判断系统是否为预打包
            // Runs shift settlement when str is "class" and daily settlement when str is "day";
            // str also picks the hotkey, the title and the permission key.
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            var title = string.Empty;
            var functionGrantKey = string.Empty;

            // Each known value runs its own hotkey check; for any other str no hotkey check runs
            // and title and key keep their initial values.
            if (str == "class")
            {
                logger?.Info("开始班结");

                #region 快捷助手服务判断
                if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Class))
                    return;
                #endregion

                title = Lang.label_duty;
                functionGrantKey = "settle_duty";
            }
            else if (str == "day")
            {
                logger?.Info("开始日结");
                #region 快捷助手服务判断
                if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Daily))
                    return;
                #endregion

                title = Lang.label_daily;
                functionGrantKey = "settle_daily";
            }

            if (CheckFunctionGrant(title, functionGrantKey))
            {
                // The same str is forwarded to SettlementDialog as msg, so one dialog serves both
                // settlement kinds.
                dialogService.ShowDialog(typeof(Views.Dialogs.SettlementDialog).Name, new DialogParameters($"msg={str}"), dr =>
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }


        /// <summary>
        /// 批次盘点
        /// </summary>
        private void InventoryMethod()
        {

            // Opens batch inventory, which is not allowed in pre-pack or practice mode and must
            // also be enabled on the server.
            logger?.Info("开始批次盘点");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 练习模式
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Inventory))
                return;
            #endregion
            // The server must report the feature as enabled before the permission check is even
            // tried.
            Response<InventoryEnabledModel> data = dataService.Inventory_Enabled(GlobalClass.User.Token);            
            
            if (data != null && data.Code == CodeType.Success)
            {
               // A Success response with enabled other than "1" shows the "function" tip and stops
               // here.
               if (data.Data.enabled != "1")
                {   
                    SetTopTips(IconTypes.fail, Lang.tip_function_edit);
                    return;
                }
            }
            else
            {
                // A null or failed response shows the server message, which is null when there is
                // no response, and stops here.
                SetTopTips(IconTypes.fail, data?.Message);
                return;
            }
                

            if (CheckFunctionGrant(Lang.label_batch_inventory, "batch_inventory"))
            {
                // An empty DialogParameters is passed; the More panel closes after the inventory
                // dialog returns.
                dialogService.ShowDialog(typeof(Views.Dialogs.BatchInventoryBrowseView).Name, new DialogParameters($""), dr =>
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }

        /// <summary>
        /// 银联助手
        /// </summary>
        private void UnionAssistantPayMethod()
        {
            // Runs the UnionPay helper transaction; it prints the slip on success and reports the
            // failure otherwise.
            logger?.Info("开始银联助手");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 练习模式
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_UnionPay))
                return;
            #endregion

            // The panel is closed before the payment call, and the screen is disabled while the
            // helper runs.
            this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

            DataModel.IsEnable = false;

            // The helper is called directly, so the rest of this method waits for its result.
            var result = UnionPayHelper.UnionPayFunc();

            // Status 1 counts as success; a slip is printed only when a print name is returned and
            // IsPrintUnionPay is on.
            if (result.Status == 1)
            {
                logger?.Info($"银联助手:{result.Status}---{result?.PrintName}---GlobalClass.IsPrintUnionPay");
                //打印银联签购
                if (!string.IsNullOrEmpty(result?.PrintName) && GlobalClass.IsPrintUnionPay)
                    print?.PrintUnionPay(result.PrintName);
            }
            else
            {
                logger?.Info("银联快捷支付失败:" + result.Msg);
                // On failure the failed-payment voice plays and the flow number is reported with
                // "0" through TaskExHelper.Run, so this method does not wait for that call.
                voiceService?.Speaking(VoiceEnum.Combined_payment_failure);
                TaskExHelper.Run(() =>
                {
                    dataService.UnionPayFail(result.FlowNo, "0");
                });
            }
            // The screen is enabled again after either branch, and input focus goes back to the
            // text box.
            DataModel.IsEnable = true;
            SetTextFocus();
        }

        /// <summary>
        /// 挂账回款
        /// </summary>
        private void VipCreditSettleMethod()
        {
            // Starts repayment of member credit debts once the server accepts the start request.
            logger?.Info("开始挂账回款");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 练习模式
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipCreditSettle))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.label_return_of_outstanding_debts, "vip_credit_settle"))
            {
                // StartVipCredit is called only after the vip_credit_settle permission check
                // passes; the dialog opens only on Success.
                Response<object> response = dataService.StartVipCredit(GlobalClass.User.Token);
                if (response.Code == CodeType.Success)
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    // The dialog is opened by name with no parameters and no callback, so nothing
                    // runs when it closes.
                    dialogService.ShowDialog("VipDebtRepaymentView", null, null);
                }
                else
                {
                    SetTopTips(IconTypes.fail, response?.Message);
                }
            }
        }

        /// <summary>
        /// 门店收支
        /// </summary>
        private void StorePayMethod()
        {
            // Opens the store income and expense view after the server confirms the store order
            // request.
            logger?.Info("开始门店收支");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #endregion

            #region 练习模式
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Store))
                return;
            #endregion

            // Only the response code is used; the returned data is not passed to the view.
            var result = dataService.GetStoreOrder(GlobalClass.User.Token);
            if (result.Code == CodeType.Success)
            {
                // BaseDialog hosts the view given by viewname, and the More panel closes after it
                // returns.
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.StoreRevenueView).Name}"), dr =>
                {
                    this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
            else
                SetTopTips(IconTypes.fail, result.Message);
        }

        /// <summary>
        /// 积分转储
        /// </summary>
        private void IntegralDumpMethod()
        {
            // Opens points dump, which is not allowed in pre-pack or practice mode and needs the
            // vip_integral_balance permission.
            logger?.Info("开始积分转储");

            #region 判断系统是否为预打包
            if (GlobalClass.IsPrePackType)
                return;
            #region 练习模式
            // The practice check sits inside the pre-pack region, but it runs only when pre-pack
            // mode is off.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }
            #endregion
            #endregion

            #region 快捷助手服务判断
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipIntegralBalance))
                return;
            #endregion

            if (CheckFunctionGrant(Lang.label_Integral_dump, "vip_integral_balance"))
            {
                // The view is opened by its literal name, not by a type name.
                dialogService.ShowDialog(@"IntegralDumpView", dr =>
                 {
                     this.eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                 });
            }
            // Focus returns to the text box after the dialog closes, and also when the permission
            // check fails.
            SetTextFocus();
        }
    }
}
