/*
 * Handles member (VIP) actions and the "more operations" and workbench actions of the cash view:
 * querying or clearing the attached member, editing the current sale line, whole-order allowance,
 * discount, bargain and cancel, and the member card, points, prize, IC card, price tag,
 * registration and pay-in flows. Many handlers check in the same order: stop in prepack scale mode
 * (GlobalClass.IsPrePackType), stop with a top tip in practice mode, pass CheckWorkHotkeyMethod,
 * pass CheckFunctionGrant, then open a dialog through dialogService. They share state through
 * DataModel: the panel flags IsShowSetting and IsShowMoreOperate, CurrentGoods, SaleItemList and
 * Total. Dialog arguments are built as "key=value&key=value" strings. Dialog callbacks usually
 * publish CloseViewEvent for MoreView, refresh the cart or return focus to the input box through
 * SetTextFocus.
 */
using K.CashierModule.Helpers;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.ViewModels.Dialogs.AddVIP;
using K.CashierModule.ViewModels.Dialogs.ChangeICCard;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.AddVIP;
using K.CashierModule.Views.Dialogs.ChangeICCard;
using K.CashierModule.Views.Dialogs.Vip;
using K.Core.Common;
using K.Core.Definition;
using K.Core.ViewModels;
using K.Service;
using K.Model.Responses;
using K.Controls;
using K.Controls.Tools;
using K.Core.Events;
using K.Core.Tools;
using K.Model.Requests;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using J.Wpf;
using J.Wpf.Services.Dialogs;
using J.Wpf.Regions;

namespace K.CashierModule.ViewModels.V2
{
    /// <summary>
    /// 会员相关操作
    /// </summary>
    partial class CashViewModel
    {
        /// <summary>
        /// 查询会员或者清空会员
        /// </summary>
        private void VipQueryMethod()
        {
            // Both panels are hidden first, so they are already closed in every branch below,
            // including the prepack refusal.
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // In prepack scale mode the method only shows a warning dialog and then returns focus
            // to the input box. It neither queries nor clears the member.
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                string msg = K.Controls.Properties.Lang.label_prepackprintfail;
                dialogService.ShowDialog("TipsDialog", new DialogParameters(
                        $"icontype=warn&title=&message={msg}&text={K.Controls.Properties.Lang.bt_understand}"),
                        (dr) =>
                        {
                            SetTextFocus();
                        });
                return;
            }
            //未选会员，查询会员
            if (!DataModel.HasVip)
            {
                // The query dialog opens only when AllowVipConsume returns true. That method may
                // itself show a modal authorize dialog first.
                if (!AllowVipConsume())
                {
                    return;
                }
                // BtnVipWidth is passed as text with two decimals, so a width of 120 is sent as
                // "120.00".
                dialogService.ShowDialog(nameof(QueryVipView), new DialogParameters($"btnwidth={BtnVipWidth.ToString("F2")}"),
                    (dr) =>
                    {
                        SetTextFocus();
                    });
            }
            else //清空
            {
                // With a member already attached, the same command detaches it on the server using
                // the cashier's token.
                var response = dataService.VipClear(GlobalClass.User.Token);
                // On success the cart is reloaded, so prices and totals are shown without the
                // member.
                if (response.Code == CodeType.Success)
                {
                    RefreshCart(null);
                }
                else if (response.Code == CodeType.Iscredit)
                {
                    // Iscredit still counts as a completed clear, because the cart is refreshed
                    // afterwards. Before that, response.Data is read as JSON into an
                    // ExchangeMsgModel, whose title and item list fill the warning dialog.
                    string title = "";
                    string details = "";
                    if (response.Data != null)
                    {
                        ExchangeMsgModel excModel = JsonConvert.DeserializeObject<ExchangeMsgModel>(response.Data.ToString());
                        title = excModel?.Title;
                        if (excModel?.Items != null)
                        {
                            // The items are serialized back to JSON and passed through
                            // ReplaceOrRestoreExceptionString(true) before being embedded as
                            // itemlist in the "&"-separated parameter string.
                            details = JsonConvert.SerializeObject(excModel?.Items);
                            details = CommHelper.ReplaceOrRestoreExceptionString(details, true);
                        }
                    }
                    // A null callback is passed, so focus is not moved here. The refresh below
                    // runs after the modal dialog returns.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters(
                        $"icontype=warn&title={title}&message={response.Message}&text={K.Controls.Properties.Lang.bt_understand}&itemlist={details}"),
                        null);
                    RefreshCart(null);
                }
                else
                {
                    // Any other code only shows the server message. The member stays attached and
                    // the cart is not refreshed.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters(
                        $"icontype=warn&title=&message={response.Message}&text={K.Controls.Properties.Lang.bt_understand}"),
                        null);
                }
            }
        }


        /// <summary>
        /// Asks for supervisor authorization only when the "vip_consume" power returns operate "0";
        /// any other value lets the caller continue without asking, and a null result refuses. The result
        /// is read right after ShowDialog returns, so it relies on the dialog being modal and its
        /// callback running first.
        /// </summary>
        private bool AllowVipConsume()
        {
            bool ok = false;
            // A null result, after a failed lookup, counts as refused.
            var task = GetUserPowerAuthority("vip_consume");
            if (task?.operate == "0")
            {
                var type = "vip_consume";
                string value = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={task?.auth_name}"),
                dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        ok = true;
                    }
                });
            }
            else
            {
                ok = task != null;
            }
            return ok;
        }

        /// <summary>
        /// Hands InitHotKey_WebSocket to TaskExHelper.Run instead of calling it inline, so the
        /// caller does not wait for the workbench hotkeys to reload.
        /// </summary>
        private void RefreshWorkQuickKey()
        {
            TaskExHelper.Run(InitHotKey_WebSocket);
        }

        /// <summary>
        /// 工作台功能
        /// </summary>
        public void FunsMethod(string no)
        {
            // The key is looked up in _goodsDic first. A match is a line-edit shortcut, and its
            // value is given as text to EditGoodsMethod, which parses it into a GoodsEditEnum.
            if (_goodsDic.ContainsKey(no))
            {
                var quickkey = _goodsDic[no];
                EditGoodsMethod(quickkey.ToString());
                return;
            }

            // Otherwise the work number is mapped back to its CashView quick-key name, and that
            // name to a workbench entry in funProDic. If either lookup fails, the call does
            // nothing.
            var workKey = GetQuickKeyByWorkkey(no);
            if (!string.IsNullOrEmpty(workKey))
            {
                if (funProDic.TryGetValue(workKey, out var proEnu))
                {
                    // The workbench entry is opened with "0", and the more-operations panel is
                    // closed afterwards.
                    OpenWorkbenchMethod(proEnu, "0");
                    DataModel.IsShowMoreOperate = false;
                }
            }
        }

        /// <summary>
        /// Keeps only AllMap entries whose key contains "CashView" and returns the key of the first
        /// one whose value equals workNo. When none match, FirstOrDefault yields a default pair, so
        /// the key type's default is returned.
        /// </summary>
        private string GetQuickKeyByWorkkey(string workNo)
        {
            var first = QuickKeyManager.Instance.AllMap.Where(o => o.Key.Contains("CashView"));
            if (first == null)
            {
                return null;
            }
            return first.FirstOrDefault(o => o.Value == workNo).Key;
        }

        /// <summary>
        /// 显示更多货品操作
        /// </summary>
        public void ShowMoreOperateMethod()
        {
            DataModel.IsShowMoreOperate = true;
        }

        /// <summary>
        /// 关闭更多货品操作弹框
        /// </summary>
        public void ClosePopMoreMethod()
        {
            DataModel.IsShowMoreOperate = false;
        }

        /// <summary>
        /// 编辑货品
        /// </summary>
        /// <param name="str"></param>
        private void EditGoodsMethod(string str)
        {
            // Line edits are ignored while the goods list buttons are disabled. No tip is shown.
            if (!DataModel.GoodsListBtnEnabled)
            {
                return;
            }
            // Enum.TryParse accepts either a member name or its numeric value, so "UpdatePrice"
            // and the matching number both work. Any other text returns silently.
            if (!Enum.TryParse<GoodsEditEnum>(str, out var result))
            {
                return;
            }
            // A line sold as a points exchange may only be deleted or exchanged again. Every other
            // edit is refused with a top tip before any panel is closed.
            var ruls = new List<GoodsEditEnum>(new GoodsEditEnum[] { GoodsEditEnum.DeleteItem, GoodsEditEnum.Exchange });
            if (DataModel.CurrentGoods.SaleOperatorType == EnumSaleOperatorType.Exchange && !ruls.Contains(result))
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_credits_exchange_cannot_support_this_operation);
                return;
            }

            // paramster3 stays null for every edit except Exchange, so the other dialogs receive
            // an empty param3.
            string paramster3 = null;
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            string dialog = string.Empty;
            string corner = string.Empty;

            // rightBtnTitle starts as the quantity label and is replaced by each dialog case. The
            // view named in dialog is hosted inside CommonBaseDialog as its target.
            string rightBtnTitle = K.Controls.Properties.Lang.bt_change_qty;
            string dialogViewsName = nameof(CommonBaseDialog);
            switch (result)
            {
                case GoodsEditEnum.UpdateNumber:////数量
                    dialog = nameof(ModifySaleNumberView);
                    rightBtnTitle = K.Controls.Properties.Lang.bt_change_qty;
                    break;
                case GoodsEditEnum.UpdatePrice:////价格
                    dialog = nameof(ModifySalePriceView);
                    // The price label and the amount label are joined with ";" and sent as a
                    // single title value.
                    rightBtnTitle = K.Controls.Properties.Lang.label_update_price + ";" + K.Controls.Properties.Lang.label_update_amt;
                    break;
                case GoodsEditEnum.UpdateAmt:////厂促
                    dialog = nameof(ModifySalePriceView);
                    rightBtnTitle = K.Controls.Properties.Lang.label_update_price + ";" + K.Controls.Properties.Lang.label_update_amt;
                    // UpdateAmt opens the same price view as UpdatePrice, but sends
                    // isRightTitleChecked=1. For UpdatePrice, corner stays empty.
                    corner = "1";
                    break;
                case GoodsEditEnum.Discount:////折扣
                    dialog = nameof(ModifySaleDisView);
                    rightBtnTitle = K.Controls.Properties.Lang.label_item_discount;
                    break;
                case GoodsEditEnum.SalesMan: ////导购
                    dialog = nameof(ModifySaleSalespersonView);
                    rightBtnTitle = K.Controls.Properties.Lang.bt_shop_assistant;
                    break;
                case GoodsEditEnum.Exchange: ////兑换
                    dialog = nameof(ModifySaleExchangeView);
                    rightBtnTitle = K.Controls.Properties.Lang.bt_credits_exchange;
                    break;
                case GoodsEditEnum.GiveItem: ////赠品
                    // Gift and delete run at once and leave dialog empty, so the method returns at
                    // the blank-dialog check without opening a dialog.
                    GiveItemMethod();
                    break;
                case GoodsEditEnum.DeleteItem: ////删除
                    DeleteItemMethod();
                    break;
                default:
                    break;
            }
            // An exchange needs the data from CheckExchangeItem. When it returns null, the dialog
            // is not opened. Otherwise its JSON becomes param3.
            if (result == GoodsEditEnum.Exchange)
            {
                var info = CheckExchangeItem();
                if (info != null)
                {
                    paramster3 = JsonConvert.SerializeObject(info);
                }
                else
                {
                    return;
                }
            }
            if (string.IsNullOrWhiteSpace(dialog))
            {
                return;
            }

            // The current line is serialized and passed through
            // ReplaceOrRestoreExceptionString(true) before it goes into the parameter string as
            // param2.
            string param2 = JsonConvert.SerializeObject(DataModel.CurrentGoods)?.ReplaceOrRestoreExceptionString(true);
            // Sends "1" when a salesperson must be entered and "0" otherwise.
            string param5 = DataModel.IsMastInputSaleman ? "1" : "0";
            dialogService.ShowDialog(dialogViewsName, new DialogParameters($"target={dialog}&title={rightBtnTitle}&param2={param2}&param3={paramster3}&isMastInputSaleman={param5}&isRightTitleChecked={corner}"),
            (dr) =>
            {
                SetTextFocus();
            });
        }

        /// <summary>
        /// 整单折让
        /// </summary>
        private void WholeAllowanceMethod(string scene)
        {
            logger?.Info("开始整单折让");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            // The whole-order allowance needs its work hotkey right. When CheckWorkHotkeyMethod
            // returns false, the method returns without a tip of its own.
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_WholeDiscount))
            {
                return;
            }
            // The comparison uses ?., so a null SaleItemList compares as not equal to 0. Only an
            // existing, empty list stops here.
            if (DataModel.SaleItemList?.Count == 0)
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_add_goods_use_full_order_allowance);
                return;
            }
            // Total is compared as text after trimming. Only exactly "0.00" counts as a zero
            // amount; "0" or "0.0" would pass.
            if (DataModel.Total?.Trim() == "0.00")
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_amount_is0_no_single_discount);
                return;
            }
            // The more-operations view is closed before the allowance dialog opens. The scene
            // argument is passed through unchanged.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            string title = K.Controls.Properties.Lang.label_whole_single_discount;
            string dialog = nameof(CommonBaseDialog);
            string target = nameof(ModifySaleAllowanceView);
            string param2 = JsonConvert.SerializeObject(DataModel.CurrentGoods)?.ReplaceOrRestoreExceptionString(true);
            dialogService.ShowDialog(dialog, new DialogParameters($"target={target}&title={title}&scene={scene}&param2={param2}"),
            (dr) =>
            {
            });
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        private void WholeDiscountMethod(string scene)
        {
            logger?.Info("开始整单折扣");
            // Same checks as the whole-order allowance, but this method does not test prepack
            // mode. Total.Trim() is called without ?. here.
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderDiscount))
            {
                return;
            }
            if (DataModel.SaleItemList?.Count == 0)
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_add_goods_use_full_order_discount);
                return;
            }
            if (DataModel.Total.Trim() == "0.00")
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_amount_is0_no_whole_discount);
                return;
            }
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            string title = K.Controls.Properties.Lang.label_full_order_discount;
            string dialog = nameof(CommonBaseDialog);
            string target = nameof(ModifySaleOrderDiscountView);
            string param2 = JsonConvert.SerializeObject(DataModel.CurrentGoods)?.ReplaceOrRestoreExceptionString(true);
            dialogService.ShowDialog(dialog, new DialogParameters($"target={target}&title={title}&scene={scene}&param2={param2}"),
            (dr) =>
            {
            });
        }

        /// <summary>
        /// 整单取消
        /// </summary>
        private void DeleOrderMethod()
        {
            logger?.Info("开始整单取消");
            // The more view is closed before the hotkey check, so it closes even when the cancel
            // is refused.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_WholeCancel))
            {
                return;
            }
            if (DataModel.SaleItemList?.Count == 0)
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_cannot_delete_order);
                return;
            }
            // The confirmation dialog appears only after the "order_delete" function grant passes.
            if (CheckFunctionGrant(K.Controls.Properties.Lang.bt_delete_whole_order, "order_delete"))
            {
                // The two button captions are passed as one text value joined by "#". The order is
                // only deleted when the dialog closes with Yes.
                dialogService.ShowDialog("TipsDialog", new DialogParameters(
                    $"icontype=warn&title={K.Controls.Properties.Lang.bt_delete_whole_order}&message=&text={K.Controls.Properties.Lang.bt_cancel}#{K.Controls.Properties.Lang.bt_ok}&logo=true"),
                o =>
                {
                    if (o.Result == ButtonResult.Yes)
                    {
                        var response = dataService.OrderDetete(GlobalClass.User.Token);
                        if (response.Code == CodeType.Success)
                        {
                            //整单取消打印
                            try
                            {
                                // The cancel slip is printed only when sale printing is enabled. A
                                // printing exception is only logged, so the cart refresh below
                                // still runs.
                                if (GlobalClass.EnableSalePrint)
                                {
                                    print?.PrintOrderAllCancel(response.Data);
                                }
                            }
                            catch (Exception e)
                            {
                                logger?.Info("整单取消打印报错：" + e.Message);
                            }
                        }
                        // The cart is reloaded and member billing is re-initialised after any Yes,
                        // even when the server did not report success.
                        RefreshCart(null);
                        InitVipBilling();
                    }
                });
            }
        }

        /// <summary>
        /// 整单议价
        /// </summary>
        private void OrderBargainMethod(string scene)
        {
            logger?.Info("开始整单议价");
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                return;
            }
            // Whole-order bargaining returns silently on an empty list or a "0.00" total. It shows
            // no tip and does not check a work hotkey.
            if (DataModel.SaleItemList?.Count == 0)
            {
                return;
            }
            if (DataModel.Total?.Trim() == "0.00")
            {
                return;
            }
            string title = K.Controls.Properties.Lang.tip_bargaining_of_whole_order;
            string dialog = nameof(CommonBaseDialog);
            string target = nameof(ModifySaleBargainView);
            string param2 = JsonConvert.SerializeObject(DataModel.CurrentGoods)?.ReplaceOrRestoreExceptionString(true);
            dialogService.ShowDialog(dialog, new DialogParameters($"target={target}&title={title}&scene={scene}&param2={param2}"),
            (dr) =>
            {
            });
        }

        /// <summary>
        /// 会员换卡
        /// </summary>
        private void VipChangeCardMethod()
        {
            logger?.Info("开始会员换卡");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            // The member card operations below refuse to run in practice mode, with a top tip.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipReplaceCard))
            {
                return;
            }
            // The change-card dialog opens only if the "vip_replace_card" grant passes. Focus is
            // returned after the modal dialog closes, or right away when the grant fails.
            if (CheckFunctionGrant(K.Controls.Properties.Lang.label_change_card, "vip_replace_card"))
            {
                dialogService.ShowDialog(nameof(ChangeCardView), null, (dr) =>
                {
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
            SetTextFocus();
        }

        /// <summary>
        /// 会员退卡
        /// </summary>
        private void VipRefundCardMethod()
        {
            logger?.Info("开始会员退卡");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipRefundCard))
            {
                return;
            }

            // The server is asked to start a refund-card order before the grant is checked. A
            // failed or null response shows its message, which may be empty, as a top tip.
            var response = dataService.RefundCardOrder(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success)
            {
                if (CheckFunctionGrant(K.Controls.Properties.Lang.label_return_card, "vip_refund_card"))
                {
                    // VipInfoChangeView opens on its query page in RefundCard mode.
                    dialogService.ShowDialog(nameof(VipInfoChangeView),
                    new DialogParameters($"isshowquerypage=true&showdialogtype={ShowPageType.RefundCard.ToString()}"),
                    (dr) =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    });
                }
                SetTextFocus();
            }
            else
            {
                SetTopTips(Core.Common.IconTypes.fail, response?.Message);
            }
        }

        /// <summary>
        /// 兑奖
        /// </summary>
        private void CashsMethod()
        {
            logger?.Info("开始兑奖");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Cashs))
            {
                return;
            }
            // The prize order is started on the server first. After the exchange type dialog
            // closes, the cart is reloaded to show its outcome.
            var response = dataService.ExChangeOrder(GlobalClass.User.Token);
            if (response != null && response.Code == CodeType.Success)
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(ExchangeTypeView)}"),
                    dr =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        RefreshCart();
                    });
            }
            else
            {
                SetTopTips(Core.Common.IconTypes.fail, response?.Message);
            }
        }

        /// <summary>
        /// 友商IC卡切换
        /// </summary>
        private void ChangeICardsMethod()
        {
            logger?.Info("开始友商IC卡切换");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ICCardToggle))
            {
                return;
            }
            // IC card switching checks no function grant. It goes straight to the type dialog and
            // reloads the cart when that dialog closes.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(ChangeICardTypeView)}"),
            dr =>
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                RefreshCart();
            });
        }

        /// <summary>
        /// 修改会员信息
        /// </summary>
        private void VipModifyMethod()
        {
            logger?.Info("开始修改会员信息");
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipModify))
            {
                return;
            }
            // The same title and "vip_modify" type are used for the grant check and then sent to
            // QueryVipView. There, isfunc=1 and isworkbench=1 open it as a function from the
            // workbench rather than as a plain member query.
            string title = K.Controls.Properties.Lang.label_modify_member_information; ;
            string type = "vip_modify";
            if (CheckFunctionGrant(title, type))
            {
                dialogService.ShowDialog(nameof(QueryVipView),
                    new DialogParameters($"isfunc=1&type={type}&name={title}&isworkbench=1"),
                dr =>
                {
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                });
            }
        }

        /// <summary>
        /// 积分增减
        /// </summary>
        private void VipAdjustIntegralMethod()
        {
            logger?.Info("开始积分增减");
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipAdjustIntegral))
            {
                return;
            }
            // The points adjustment dialog needs the "vip_integral_change" grant. Focus returns to
            // the input box either way.
            if (CheckFunctionGrant(K.Controls.Properties.Lang.label_integral_increase_or_decrease, "vip_integral_change"))
            {
                dialogService.ShowDialog(nameof(VipIntegrAldjustView), null,
                    (dr) =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                    });
            }
            SetTextFocus();
        }

        /// <summary>
        /// 会员开卡
        /// </summary>
        private void VipOpenCardMethod()
        {
            logger?.Info("开始会员开卡");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipOpenCard))
            {
                return;
            }
            // After the "vip_card" grant, the more view is closed before ShowVipCardPage, so the
            // card page is not opened over it.
            if (CheckFunctionGrant(K.Controls.Properties.Lang.label_open_member_card, "vip_card"))
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                ShowVipCardPage();
            }
            SetTextFocus();
        }

        /// <summary>
        /// 预包装
        /// </summary>
        public void PriceTagMethod()
        {
            logger?.Info("开始预包装打印");
            if (GlobalClass.IsPrePackType)
            {//预包装秤模式不支持
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PriceTag))
            {
                return;
            }

            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

            // The price tag switch is sent to the server with operate "100" and the cashier's
            // token.
            ChangePriceTagModel param = new ChangePriceTagModel();
            param.token = GlobalClass.User.Token;
            param.operate = "100";
            var response = dataService.ChangePriceTag(param);
            // On success the cart is reloaded, then ShowVipFastPay runs.
            if (response != null && response.Code == CodeType.Success)
            {
                RefreshCart();
                ShowVipFastPay();
            }
            else if (response != null && response.Code == CodeType.GrantNotThroug)
            {
                // GrantNotThroug carries the required auth name and type in Data. If that grant
                // passes, the whole method runs again from the start and re-sends the request. A
                // further GrantNotThroug would ask for the grant again.
                if (CheckFunctionGrant(response?.Data?.auth_name, response?.Data?.auth_type))
                {
                    PriceTagMethod();
                }
            }
            else
            {
                // The failure dialog is opened with Show instead of ShowDialog, so the method
                // returns without waiting for it.
                dialogService.Show("TipsDialog", new DialogParameters(
                    $"icontype=warn&title=&message={response?.Message}&text={K.Controls.Properties.Lang.bt_understand}"));
            }
        }

        /// <summary>
        /// 添加会员...
        /// </summary>
        private void AddVIPMethod(bool addIng)
        {
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipRegister))
            {
                return;
            }

            // With addIng false, the "vip_register" grant is checked first. With addIng true, the
            // registration dialog opens without a grant check.
            if (!addIng)
            {
                if (CheckFunctionGrant(K.Controls.Properties.Lang.label_new_member, "vip_register"))
                {
                    dialogService.ShowDialog(nameof(AddVIPView), null,
                    (dr) =>
                    {
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        // After the dialog closes, the main window is activated again, as well as
                        // closing the more view.
                        System.Windows.Application.Current.MainWindow.Activate();
                    });
                }
            }
            else
            {
                dialogService.ShowDialog(nameof(AddVIPView), null,
                     (dr) =>
                     {
                         eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                         System.Windows.Application.Current.MainWindow.Activate();
                     });
            }
        }

        /// <summary>
        /// 缴款
        /// </summary>
        private void AccountsPayableMethod()
        {
            logger?.Info("开始缴款");
            if (GlobalClass.IsPrePackType)
            {
                //预包装秤模式不支持
                return;
            }
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(Core.Common.IconTypes.fail, K.Controls.Properties.Lang.tip_does_not_support_practice);
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PayIn))
            {
                return;
            }
            string type = "accounts_payable";
            // The pay-in right is read straight from GetUserPower. Code and Data are checked here,
            // not through GetUserPowerAuthority.
            var task = dataService.GetUserPower(GlobalClass.User.Token, type);
            if (task != null && task.Code == CodeType.Success)
            {
                // Starts as granted, so users whose operate value is not "0" skip the
                // authorization prompt. It becomes false only when the modal authorize dialog
                // closes with something other than Yes.
                var grantResult = true;
                if (task.Data?.operate == "0")
                {
                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value=&name={task.Data?.auth_name}"),
                    drs =>
                    {
                        if (drs.Result != ButtonResult.Yes)
                        {
                            grantResult = false;
                        }
                    });
                }
                if (grantResult)
                {
                    dialogService.ShowDialog(nameof(PayInView), null,
                    (dr) =>
                    {
                    });
                }
                // The more view is closed whether or not the pay-in dialog was shown.
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            }
            else if (task != null && task.Code == CodeType.Fail)
            {
                // A Fail code shows a modal failure dialog with the server message. Any other
                // result, including a null response, only shows a top tip.
                dialogService.ShowDialog("TipsDialog", new DialogParameters(
                    $"icontype=fail&title={K.Controls.Properties.Lang.tip_operate_fail}&message={task?.Message}&text={K.Controls.Properties.Lang.bt_understand}"));
            }
            else
            {
                SetTopTips(Core.Common.IconTypes.fail, task?.Message);
            }
        }
    }
}
