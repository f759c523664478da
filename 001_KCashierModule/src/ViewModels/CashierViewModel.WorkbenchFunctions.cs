/*
 * Implements the actions behind the workbench's More panel for the cashier view model. Each action
 * runs its checks and then opens a dialog or calls the data service. Most actions run the same
 * checks in order: a silent return in pre-packaged mode, a refusal tip in practice mode,
 * CheckWorkHotkeyMethod to confirm the workbench key is open, and CheckFunctionGrant.
 * CheckFunctionGrant reads the server power record through GetUserPowerAuthority and may require
 * AuthorizeDialog. Once an action is allowed, it usually publishes CloseViewEvent for the More
 * view, then shows a dialog or calls dataService with GlobalClass.User.Token. Where the order
 * changed, it refreshes the cart or member billing. Shared state lives in GlobalClass flags and
 * configuration and in CashierModel, and outcomes reach the user through SetTopTips.
 */
using System;
using K.CashierModule.Helpers;
using System.Linq;
using K.CashierModule.Views;
using K.Core.Common;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using J.Wpf.Services.Dialogs;
using System.Windows;
using J.Wpf.Regions;
using K.Core.Definition;
using K.Core.Tools;
using K.Controls.Tools;
using K.CashierModule.Models;

using K.Controls.Properties;
using Newtonsoft.Json;
using WholeAllowanceModel = K.Model.Requests.WholeAllowanceModel;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 清零
        /// </summary>
        public void ClearZeroMethod()
        {
            logger.Info("开始清零");
            //检查工作台中是否开启了清零功能
            if (!CheckWorkHotkeyMethod( QuickKeyDefined.MoreDialog_ClearZero))
            {
                return;
            }
            // This runs only when the workbench key is open. It closes the More panel first and
            // then sends the zero command to the weighing service, with no permission lookup and
            // no result check.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            weighService.SendZero();
        }

        /// <summary>
        /// 打印机开关
        /// </summary>
        public void OpenClosePrintMethod()
        {
            // Pre-packaged mode exits before the hotkey check, so the user sees no tip at all.
            if (GlobalClass.IsPrePackType) return;
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PrinterStatus))
            {
                return;
            }
            // Turning printing off needs confirmation through TipsDialog, while turning it on (the
            // else branch) applies at once. Both paths toggle the flag rather than set it, so the
            // tip is chosen from the new value. For example, after switching off, EnableSalePrint
            // is false and the success icon with the off message is shown.
            if (GlobalClass.EnableSalePrint)
            {
                dialogService.ShowDialog("TipsDialog",
                    new DialogParameters(
                        $"icontype=warn&title=关闭打印&message=关闭打印以后，结算后将不再打印小票，请确定您的操作！&text=取消操作#关闭打印&logo=true"), dr =>
                    {
                        // Only Yes applies the change. Any other result leaves printing enabled
                        // and the More panel open.
                        if (dr.Result == ButtonResult.Yes)
                        {
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                            GlobalClass.EnableSalePrint = !GlobalClass.EnableSalePrint;
                            SetTopTips(GlobalClass.EnableSalePrint ? IconTypes.fail : IconTypes.success, GlobalClass.EnableSalePrint ? "开启打印设置成功" : "关闭打印设置成功");
                        }
                        ;
                    });
            }
            else
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                GlobalClass.EnableSalePrint = !GlobalClass.EnableSalePrint;
                SetTopTips(GlobalClass.EnableSalePrint ? IconTypes.fail : IconTypes.success, GlobalClass.EnableSalePrint ? "开启打印设置成功" : "关闭打印设置成功");
            }
        }
        /// <summary>
        /// 外卖
        /// </summary>
        public void TakeOutMethod()
        {
            logger?.Info("开始外卖");
            // Practice mode is refused with a tip before the workbench key is checked, so a
            // disabled key in practice mode still shows the practice message.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_TakeOut))
            {
                return;
            }

            // TakeoutBallShow decides whether the takeout dialog can open. When it is false, only
            // a tip is shown and the More panel stays open.
            if (GlobalClass.TakeoutBallShow)
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                dialogService.ShowDialog(nameof(TakeOrderDialog), dr =>
                {
                    // Whatever the dialog result, takeout info is refreshed and the main window is
                    // re-activated once the order dialog closes.
                    RefreshTakeoutInfo();
                    Application.Current.MainWindow.Activate();
                });
            }
            else
            {
                SetTopTips(IconTypes.success, "请先在前台【设置】里启用外卖服务再使用外卖接单功能！");
            }
        }




        /// <summary>
        /// Opens the cash drawer. The server power record for operate type order_cash_box picks the
        /// path: operate "1" opens the drawer directly, optionally behind the workbench password
        /// dialog. Any other value, including a null record, goes through AuthorizeDialog.
        /// </summary>
        public void OpenCashBoxMethod()
        {
            logger?.Info("开钱箱设置");
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OpenBox))
            {
                return;
            }

            var operate_type = "order_cash_box";

            // data is null when the power call fails. GetUserPowerAuthority has then already shown
            // the server message, and the code falls into the authorization branch with an empty
            // name, because concatenating null gives "".
            var data = GetUserPowerAuthority(operate_type);

            // 不需要授权      
            if (data?.operate == "1")
            {
                // 开启打开钱箱是否需要输入工作台密码
                if (GlobalClass.Config.pos_cashbox_open_password == "1")
                {
                    string title = K.Controls.Properties.Lang.label_open_cash_box;
                    // Show is used here rather than ShowDialog. The drawer opens only inside the
                    // callback, when the password dialog returns Yes.
                    dialogService.Show("PassWordDialog", new DialogParameters($"title={title}"),
                        drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                eventAggregator.GetEvent<CloseViewEvent>()
                                    .Publish(CloseEventType.MoreView.ToString());
                                // Two steps open the drawer in order: the printer object's USB
                                // pulse, skipped when print is null, then the server Cashbox call
                                // with the user token.
                                print?.UsbOpenCashBox(); // USB打印机控制钱箱
                                dataService.Cashbox(GlobalClass.User.Token);

                            }
                        });
                }
                else
                {
                    eventAggregator.GetEvent<CloseViewEvent>()
                        .Publish(CloseEventType.MoreView.ToString());
                    print?.UsbOpenCashBox(); // USB打印机控制钱箱
                    dataService.Cashbox(GlobalClass.User.Token);
                }

            }
            else // 需要授权
            {
                dialogService.ShowDialog("AuthorizeDialog",
                    new DialogParameters("type=" + operate_type + "&value=&name=" + data?.auth_name),
                    drs =>
                    {
                        // On Yes from AuthorizeDialog, this branch closes the More panel and opens
                        // the drawer through the printer object only.
                        if (drs.Result == ButtonResult.Yes)
                        {
                            eventAggregator.GetEvent<CloseViewEvent>()
                                .Publish(CloseEventType.MoreView.ToString());
                            print?.UsbOpenCashBox(); // USB打印机控制钱箱
                        }
                    });
            }
        }



        /// <summary>
        /// 会员充值
        /// </summary>
        public void RechargeMethod()
        {
            logger?.Info("开始会员充值");
            // The checks run in this order: pre-packaged exit, practice-mode tip, workbench key,
            // then server permission for vip_amount. Only after all four pass does the recharge
            // dialog open.
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Recharge))
            {
                return;
            }

            if (CheckFunctionGrant("会员充值", "vip_amount"))
            {
                // The More panel is closed only after the recharge dialog closes, whatever its
                // result.
                dialogService.ShowDialog(nameof(RechargeView), dr =>
                {
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }

        /// <summary>
        /// 整单取消
        /// </summary>
        private void DeleOrderMethod()
        {
            logger?.Info("开始整单取消");
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_WholeCancel))
            {
                return;
            }

            // SaleItemList?.Count is null when the list is null, and null == 0 is false. A null
            // list therefore passes this guard and reaches the confirmation.
            if (CashierModel.SaleItemList?.Count == 0)
            {
                SetTopTips(IconTypes.success, "销售列表无商品，整单取消操作无效"); 
                return;
            }

            if (CheckFunctionGrant("整单取消", "order_delete"))
            {
                // text holds two button captions separated by '#'. Only a Yes result goes on to
                // cancel the order.
                dialogService.ShowDialog("TipsDialog",
                    new DialogParameters($"icontype=warn&title=整单取消&message=&text=取消#确定&logo=true"), o =>
                    {
                        if (o.Result == ButtonResult.Yes)
                        {
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                            // OrderDetete asks the server to drop the whole order. The cancel
                            // receipt prints only on success and only when sale printing is on. A
                            // print exception is logged, not rethrown, so the refresh below still
                            // runs.
                            var result = dataService.OrderDetete(GlobalClass.User.Token);
                            if (result.Code == CodeType.Success)
                            {
                                try
                                {
                                    if (GlobalClass.EnableSalePrint)
                                    {
                                        print?.PrintOrderAllCancel(result.Data); //整单打印
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger?.Info($"整单取消打印报错：{e.Message}");
                                }
                            }

                            // The cart and member billing are refreshed whether or not the server
                            // call succeeded.
                            RefreshCart(null);
                            InitVipBilling(); //刷新会员

                        }
                    });
            }
        }

        /// <summary>
        /// 整单议价/折让/折扣方法
        /// </summary>
        /// <param name="type"></param>
        private void WholeMethod(string type)
        {
            // title holds two captions separated by a semicolon. The parameters form a query-style
            // string: target names the inner view, param2 the serialized goods and param3 the
            // caller's type.
            var title = "整单折让;整单折扣";
            var target = "CommonBaseDialog";
            var descView = "ModifySaleAllowanceView";
            // Newtonsoft serializes a null CurrentGoods as the text null. The JSON then passes
            // through ReplaceOrRestoreExceptionString before it is embedded in the parameter
            // string.
            string text = JsonConvert.SerializeObject(CashierModel.CurrentGoods)?.ReplaceOrRestoreExceptionString();
            dialogService.ShowDialog(target, new DialogParameters($"target={descView}&title={title}&param2={text}&param3={type}"),
                dr =>
                {
                });
        }

        /// <summary>
        /// 整单折让
        /// </summary>
        /// <param name="scene">场景值</param>
        private void WholeAllowanceMethod(string scene)
        {
            logger?.Info("开始整单折让");
            if (GlobalClass.IsPrePackType) return;

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_WholeDiscount))
            {
                return;
            }

            if (CashierModel.SaleItemList?.Count == 0)
            {
                SetTopTips(IconTypes.success, "请先添加商品，再进行整单折让！");
                return;
            }

            // Total is compared as text, so only the exact trimmed string 0.00 blocks the action.
            // A value written as 0 or 0.0 would pass, and a null Total passes because null !=
            // "0.00".
            if (CashierModel.Total?.Trim() == "0.00")
            {
                SetTopTips(IconTypes.success, "待结算金额为0，不能进行整单折让！");
                return;
            }

            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

            // The allowance view runs inside BaseDialog with the given scene. Closing it with Yes
            // commits the allowance through a separate WholeAllowance request carrying the user
            // token and operate 100.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(WholeAllowanceView)}&scene={scene}"),
                dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        WholeAllowanceModel wholeAllowanceModel = new WholeAllowanceModel();
                        wholeAllowanceModel.token = GlobalClass.User.Token;
                        wholeAllowanceModel.operate = "100";//100:整单折让
                        var result = dataService.WholeAllowance(wholeAllowanceModel);
                        if (result.Code == CodeType.Success)
                        {
                            // After a successful commit the cart is reloaded. If the server
                            // returned a non-empty sum_allowance_amt, a tip reports it; for
                            // example, 5.00 shows 整单折让5.00元!.
                            RefreshCart(null);
                            if (!string.IsNullOrEmpty(result?.Data?.allowance_info?.sum_allowance_amt))
                            {
                                SetTopTips(IconTypes.fail, "整单折让" + result?.Data?.allowance_info?.sum_allowance_amt + "元!");
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        /// <param name="scene">场景值</param>
        private void WholeDiscountMethod(string scene)
        {
            logger?.Info("开始整单折扣");
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderDiscount))
            {
                return;
            }          
            if (CashierModel.SaleItemList?.Count == 0)
            {
                SetTopTips(IconTypes.success, "请先加购商品再进行整单折扣！"); 
                return;
            }
            if (CashierModel.Total.Trim() == "0.00")
            {
                SetTopTips(IconTypes.success, "待结算金额为0，不能进行整单折扣！"); 
                return;
            }

            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            // The discount view receives only the scene, and its dialog result is ignored here.
            dialogService.ShowDialog(nameof(WholeOrderDiscountView), new DialogParameters($"scene={scene}"),
                dr =>
                {
                    ;
                });
        }

        /// <summary>
        /// Whole-order bargaining checks neither the workbench key nor a permission. It returns
        /// silently, with no tip, in pre-packaged mode, on an empty cart or on a 0.00 total.
        /// </summary>
        private void OrderBargainMethod(string scene)
        {
            logger?.Info("开始整单议价");
            if (GlobalClass.IsPrePackType) return;
            if (CashierModel.SaleItemList?.Count == 0) return;

            if (CashierModel.Total?.Trim() == "0.00") return;

            var title = Lang.tip_bargaining_of_whole_order;
            var target = "CommonBaseDialog";
            var descView = "ModifySaleBargainView";
            // The title comes from the localized Lang resource, and the dialog result is ignored.
            dialogService.ShowDialog(target, new DialogParameters($"target={descView}&title={title}&scene={scene}"),
                dr => { ; });
        }


        /// <summary>
        /// 退货
        /// </summary>
        public void RefundMethod()
        {
            logger?.Info("开始退货");
            if (GlobalClass.IsPrePackType) return;
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ReturnGoods))
            {
                return;
            }

            // Refund starts with a server Return request, operate 100, made before any dialog. Its
            // return_mode picks the view: "1" opens RefundQueryView and "2" opens RefundTypeView.
            // Both pass return_days_max_info as value and reload the cart when closed. Any other
            // mode closes the More panel and shows nothing.
            RefundModel data = new RefundModel();
            data.token = GlobalClass.User.Token;
            data.operate = "100";
            var result = dataService.Return(data);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                string type = result.Data?.return_info?.return_mode;

                switch (type)
                {
                    case "1":
                        dialogService.ShowDialog("BaseDialog",
                            new DialogParameters($"viewname={nameof(RefundQueryView)}&value=" +
                                                 result.Data?.return_info?.return_days_max_info),
                            dr =>
                            {
                                RefreshCart(null);
                            });
                        break;

                    case "2":
                        dialogService.ShowDialog("BaseDialog",
                            new DialogParameters($"viewname={nameof(RefundTypeView)}&value=" +
                                                 result.Data?.return_info?.return_days_max_info),
                            dr =>
                            {
                                RefreshCart(null);
                            });
                        break;
                }
            }
            else
            {
                // AuthFailed with auth data shows AuthorizeDialog. On Yes it calls RefundMethod
                // again from the top, which repeats every check and the Return request. AuthFailed
                // without auth data returns with no tip.
                if (result.Code == CodeType.AuthFailed)
                {
                    if (result.Data != null)
                    {
                        dialogService.ShowDialog("AuthorizeDialog",
                            new DialogParameters("type=" + result.Data.auth_type + "&value=&name=" +
                                                 result.Data.auth_name),
                            drs =>
                            {
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    RefundMethod();
                                }
                            });
                    }
                    return;
                }
                // Any other failure code shows the server's message.
                SetTopTips(IconTypes.success, result.Message);
            }
        }

        public void ReprintMethod()
        {
            logger?.Info("开始重打印");
            if (GlobalClass.IsPrePackType) return;
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Reprint))
            {
                return;
            }

            if (CheckFunctionGrant("重打印", "order_print_previous"))
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());


                // btnmargin is the sum of the three button widths, and both it and BtnWorkWidth
                // are formatted with two decimals for ReprintView. For example, widths 80, 80 and
                // 90.5 give 250.50.
                double btnmargin = BtnVipWidth + BtnHoldWidth + BtnGoodsWidth;
                dialogService.ShowDialog("BaseDialog",
                    new DialogParameters($"viewname={nameof(ReprintView)}&btnwidth={ BtnWorkWidth.ToString("F2") }&btnmargin={ btnmargin.ToString("F2") }"),
                    dr =>
                    {
                    });
            }
        }

        /// <summary>
        /// 会员查询
        /// </summary>
        public void GrantVIPQueryMethod()
        {
            logger?.Info("开始会员查询");
            if (GlobalClass.IsPrePackType) return;
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipQuery))
            {
                return;
            }

            if (CheckFunctionGrant("会员查询", "vip_query"))
            {
                // The More panel is closed before the query dialog opens, whereas recharge closes
                // it only after its dialog.
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                dialogService.ShowDialog(nameof(QueryVipView),
                    new DialogParameters($"isfunc=1&isworkbench=1"), dr =>
                    {
                    });
            }
        }

        /// <summary>
        /// 班结 日结
        /// </summary>
        /// <param name="str"></param>
        public void SettleDutyDailyMethod(string str)
        {
            // str selects the mode: "class" checks the shift key and the settle_duty permission,
            // and "day" checks the daily key and settle_daily. Any other value skips the hotkey
            // check and calls CheckFunctionGrant with an empty name and type.
            if (GlobalClass.IsPrePackType) return;
            string function = string.Empty;
            string operate = string.Empty;
            if (str == "class")
            {
                logger?.Info("开始班结");
                if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Class))
                {
                    return;
                }

                function = "班结";
                operate = "settle_duty";
            }
            else if (str == "day")
            {
                logger?.Info("开始日结");
                if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Daily))
                {
                    return;
                }

                function = "日结";
                operate = "settle_daily";
            }
            if (CheckFunctionGrant(function, operate))
            {
                // str is passed on unchanged as msg, so the settlement dialog receives class or
                // day.
                dialogService.ShowDialog(nameof(SettlementDialog), new DialogParameters($"msg={str}"),
                    dr =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    });
            }
        }

        /// <summary>
        /// 批次盘点
        /// </summary>
        public void InventoryMethod()
        {
            logger?.Info("开始批次盘点");
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Inventory))
            {
                return;
            }

            // Inventory_Enabled is queried before the permission check. A success whose enabled
            // value is not "1" shows a tip and stops. A null result or a failure code shows
            // result?.Message and stops. On success result.Data is dereferenced, so Data must be
            // non-null there.
            var result = dataService.Inventory_Enabled(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                if (result.Data.enabled != "1")
                {
                    SetTopTips(IconTypes.success, "该功能尚在设计开发中，敬请期待");
                    return;
                }
            }
            else
            {
                SetTopTips(IconTypes.success,result?.Message);
                return;
            }

            if (CheckFunctionGrant("批次盘点", "batch_inventory"))
            {
                // The browse view gets empty parameters, and the More panel closes after that view
                // closes.
                dialogService.ShowDialog(nameof(BatchInventoryBrowseView), new DialogParameters($""),
                    dr =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    });
            }
        }

        /// <summary>
        /// 银联助手支付
        /// </summary>
        public void UnionAssistantPayMethod()
        {
            logger?.Info("开始银联助手");
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_UnionPay))
            {
                return;
            }

            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            // IsEnable is cleared while UnionPayFunc runs and is set back afterwards. The restore
            // is not in a finally block, so it runs only when UnionPayFunc returns normally.
            CashierModel.IsEnable = false;
            var result = UnionPayHelper.UnionPayFunc();
            // Status 1 counts as success: a receipt is printed only when PrintName is non-empty
            // and IsPrintUnionPay is set. Any other status logs Msg, plays the failure voice, and
            // reports FlowNo with "0" to UnionPayFail through TaskExHelper.Run.
            if (result.Status == 1)
            {
                logger?.Info($"银联助手:{result.Status}---{result?.PrintName}---GlobalClass.IsPrintUnionPay");
                if (!string.IsNullOrEmpty(result?.PrintName) && GlobalClass.IsPrintUnionPay)
                {
                    print?.PrintUnionPay(result.PrintName);
                }
            }
            else
            {
                logger?.Info($"银联快捷支付失败:" + result.Msg);
                voiceService?.Speaking(VoiceEnum.unionpayFailed);
                TaskExHelper.Run(() =>
                {
                    dataService.UnionPayFail(result.FlowNo, "0");
                });
            }
            CashierModel.IsEnable = true;
            // Focus is restored after both the success and the failure path.
            ExecuseGetFocuseAction();
        }

        /// <summary>
        /// 挂账回款
        /// </summary>
        private void VipCreditSettleMethod()
        {
            logger?.Info("开始挂账回款");
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipCreditSettle))
            {
                return;
            }

            if (CheckFunctionGrant("挂账回款", "vip_credit_settle"))
            {
                // StartVipCredit runs only after the vip_credit_settle permission passes. The
                // repayment view opens only when that call succeeds, after the More panel is
                // closed; otherwise the server message is shown.
                var result = dataService.StartVipCredit(GlobalClass.User.Token);
                if (result.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    dialogService.ShowDialog("VipDebtRepaymentView");
                }
                else
                {
                    SetTopTips(IconTypes.success, result?.Message);
                }                
            }
        }

        /// <summary>
        /// 门店收支
        /// </summary>
        private void StorePayMethod()
        {
            logger?.Info("开始门店收支");
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Store))
            {
                return;
            }

            // GetStoreOrder must succeed before the store revenue view opens. Only its result code
            // is used here, not its data.
            var result = dataService.GetStoreOrder(GlobalClass.User.Token);
            if (result.Code == CodeType.Success)
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(StoreRevenueView)}"),
                       dr =>
                       {
                           eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                       });
            }
            else
            {
                SetTopTips(IconTypes.success, result.Message);
            }

        }

        /// <summary>
        /// 积分转储
        /// </summary>
        private void IntegralDumpMethod()
        {
            logger?.Info("开始积分转储");
            if (GlobalClass.IsPrePackType) return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.success, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipIntegralBalance))
            {
                return;
            }

            if (CheckFunctionGrant("积分转储", "vip_integral_balance"))
            {
                dialogService.ShowDialog("IntegralDumpView", dr =>
                {
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
            // This focus call runs after the permission check whether or not it was granted. The
            // earlier returns skip it.
            ExecuseGetFocuseAction();
        }

        /// <summary>
        ///  获取用户的权限
        /// </summary>
        /// <param name="operate_type"></param>
        /// <returns></returns>
        public UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            // Returns the server's power record for operate_type, or null after showing the
            // failure message with the fail icon. OpenCashBoxMethod tests the record's operate
            // value for "1", and CheckFunctionGrant tests it for "0".
            UserPowerModel data = null;
            var result = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (result != null && result.Code == CodeType.Success)
            {
                data = result?.Data;
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
            return data;
        }

        /// <summary>
        /// 检查权限是否授权
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool CheckFunctionGrant(string name, string type)
        {
            // The function counts as granted unless the power lookup says operate "0". A null
            // lookup, after a failed call, is treated as refused.
            bool bl = false;
            // bl is captured by the dialog callback, so it becomes true only if that callback runs
            // with Yes before the return below.
            var data = GetUserPowerAuthority(type);
            if (data?.operate == "0")
            {
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=&name=" + data?.auth_name),
                       drs =>
                       {
                           if (drs.Result == ButtonResult.Yes)
                           {
                               bl = true;
                           }
                       });
            }
            else
            {
                bl = data != null;
            }
            return bl;
        }

        /// <summary>
        /// 判断当前是否开启了工作台功能区功能
        /// </summary>
        /// <returns></returns>
        private bool CheckWorkHotkeyMethod(string _key)
        {
            // The quick-key name is mapped to a workplace number through QuickKeyManager. Each
            // group's Children are then scanned for the first entry with that No, stopping at the
            // first group that has one. Is_open "1" permits the action, and anything else shows
            // that entry's Not_open_msg.
            bool flag = false;
            // A null hotkey list refuses the action without showing any tip.
            if (GlobalClass.WorkhotkeyListData == null) return flag;
            var work_key = QuickKeyManager.Instance.WorkplaceMap[_key];
            // hotKeyInfo starts as a fresh object, so an empty WorkhotkeyListData is judged on
            // that object's Is_open. After a scan with no match, FirstOrDefault leaves it null,
            // and the refusal tip carries a null message.
            HotKeyInfo hotKeyInfo = new HotKeyInfo();
            foreach (var hts in GlobalClass.WorkhotkeyListData)
            {
                hotKeyInfo = hts.Children.FirstOrDefault(p => p.No == work_key);
                if (hotKeyInfo != null) break;
            }

            if (hotKeyInfo?.Is_open == "1")
            {
                flag = true;
            }
            else
            {
                SetTopTips(IconTypes.success, hotKeyInfo?.Not_open_msg);
            }

            return flag;
        }

        /// <summary>
        /// 调用人民币转换数值 大于99显示99+
        /// </summary>
        /// <param name="num"></param>
        private string NumExceed(string num)
        {
            // A failed parse leaves 0, so null or non-numeric input gives "0". For example, "99"
            // gives 99, "100" gives 99+, and a negative such as "-3" passes through unchanged.
            int.TryParse(num, out int ret_num);
            if (ret_num <= 99)
            {
                return ret_num.ToString();
            }

            return "99+";
        }

        /// <summary>
        /// 测试
        /// </summary>
        private void TestMethod()
        {
        }

        private void InitXdd()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));
            });
        }

        /// <summary>
        /// UnionPayUtils.CheckIn runs on a task started with Task.Factory.StartNew. The synchronous
        /// Dispatcher.Invoke that follows holds that task until the UI thread has run the empty
        /// action.
        /// </summary>
        private void InitUnionPay()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // 银联接口库按银联类型接上（刷卡 UnionPayHelper 与银码 POS UnionPayUtils 共用）
                UnionPayUtils.CheckIn();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));

            });
        }



    }
}
