/*
 * Runs checkout and the other toolbar actions of the cashier screen. Payment asks the backend for
 * pay info and then takes one of several routes: the pre-packaging print flow, a whole-order gift
 * confirmation, the exchange or gift dialog, the member one-code prompt, or VipPay, which opens
 * the payment view. Most other methods follow one pattern. They send a request carrying
 * GlobalClass.User.Token through dataService and refresh the cart on success. On AuthorizeRequired
 * they show an authorization dialog and retry, and otherwise they show a tip or an error dialog.
 * Dialog results come back through callbacks that write local variables before the method goes on.
 */
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Vip;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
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
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {

        /// <summary>
        /// Checks each mode in a fixed order and returns after the first one that applies: fast pay
        /// first, then pre-packaging, then the pay-info result, whole-item gift, exchange or gift,
        /// and last the one-code prompt or VipPay.
        /// </summary>
        private void Payment()
        {
            // While the fast-pay flag is set, no dialog is opened and no request is sent.
            if (CashierModel.isVipFastPay)
            {
                logger.Info("CashierViewModel.Payment:isvip returned...");
                return;
            }
            // Hides the settings panel before any request or dialog below.
            CashierModel.IsShowSetting = false;

            // 预包装支付
            if (GlobalClass.IsPrePackType)
            {
                // 调用预包装检测接口
                var model = new ChangePriceTagModel();
                // The same model object is used again later with only operate changed, so the
                // token set here is sent with both requests.
                model.token = GlobalClass.User.Token;
                model.operate = "300";

                // A null result and any non-success code both go to the else branch, which shows
                // the server message in a print-failure dialog.
                var resultPriceTag = dataService.ChangePriceTag(model);
                if (resultPriceTag?.Code == CodeType.Success)
                {
                    // 打印预包装小票
                    if (resultPriceTag?.Data?.is_print_stick == "1")   // 打印小票
                    {
                        // A non-empty return value is the error text; null or empty means the
                        // printer check passed.
                        var result = print.ValidPriceTag("0");

                        if (!string.IsNullOrEmpty(result))
                        {
                            logger?.Info("预包装打印异常：" + result);
                            ShowMessageParam param1 = new ShowMessageParam("打印失败", result, "确定", QuickKey.NewEsc());
                            param1.IsShowClose = false;
                            ShowMessage(param1);
                            // Returning here skips the follow-up request and the cart refresh, so
                            // the backend data stays in place after a printer failure.
                            return;
                        }

                        // Printing runs on a thread-pool task so the UI thread is not blocked. The
                        // code does not wait for it, so the follow-up request below can finish
                        // before printing does.
                        Task.Factory.StartNew(() =>
                        {
                            Stopwatch sw = new Stopwatch();
                            sw.Start();
                            logger?.Info("PaymentViewModel-开始预包装打印");
                            print.PrintPrePack(resultPriceTag?.Data?.print_stick_txt_data
                                , resultPriceTag?.Data?.print_stick_column_data);
                            logger?.Info("PaymentViewModel-结束预包装打印");
                            sw.Stop();
                        });

                    }

                    // 告诉后台无需打印
                    model.operate = "400";
                    // A failed clear is only logged. The cart is still refreshed and the method
                    // still returns.
                    var clearResult = dataService.ChangePriceTag(model);
                    if (clearResult?.Code != CodeType.Success)
                    {
                        logger?.Info("预包装清空数据失败：" + clearResult?.Message);
                    }

                    // Refreshes the cart after a successful check, whether or not a ticket was
                    // printed.
                    RefreshCart();
                }
                else
                {
                    ShowMessageParam param = new ShowMessageParam("打印失败", resultPriceTag?.Message, "确定", QuickKey.NewEsc());
                    param.IsShowClose = false;
                    ShowMessage(param);
                }
                // In pre-packaging mode the method always stops here, so the member and payment
                // steps below never run.
                return;
            }

            // With no member attached, vipNo is empty and VipPay receives an empty vipno
            // parameter.
            string vipNo = CashierModel.HasVip ? CashierModel.VipNo : string.Empty;
            bool isVipQuickPay = false;
            bool canexchange = false;
            bool canGift = false;
            bool iswholeItemGift = false;
            bool member_code_pay = false;
            // 领导改版，所有的消费都给查询
            var payInput = new InputModel();
            payInput.token = GlobalClass.User.Token;
            logger?.Info($"-----------------PaidVipViewModel---------Payment--------/order/pay/info");
            // Every checkout calls pay info first. Its flags decide which of the routes below is
            // taken.
            var resutl = dataService.PayInfo(payInput);
            // A success code is not enough: Data must be present and is_quick_pay non-empty. A
            // success response with an empty is_quick_pay ends in the top tip of the else branch.
            if (resutl != null && resutl.Code == CodeType.Success && resutl.Data != null && !string.IsNullOrEmpty(resutl.Data.is_quick_pay))
            {
                // Only the exact value "0" turns quick pay off, so "1" or "2" both give true. The
                // other flags need exactly "1", so "2" gives false for them.
                isVipQuickPay = resutl.Data?.is_quick_pay == "0" ? false : true;
                canexchange = resutl.Data?.has_exchange == "1" ? true : false;
                canGift = resutl.Data?.has_gift == "1" ? true : false;
                iswholeItemGift = resutl.Data?.is_whole_item_gift == "1" ? true : false;
                GlobalClass.CouponDesc = resutl.Data?.coupon_pay_desc;
                member_code_pay = resutl.Data.member_code_pay == "1" ? true : false;
            }
            else
            {
                // Error codes are checked in order: VipMoneyError, then PayIntegralExchangeFail,
                // then a generic tip. A null result skips both checks and shows the fallback text.
                if (resutl != null && resutl.Code == CodeType.VipMoneyError)
                {
                    // After the discount error, the cart is refreshed and checkout stops.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=整单折让无效&EnterKeyText=Esc&message={resutl.Message}&text=我知道了"));

                    RefreshCart();
                    return;

                }
                if (resutl != null && resutl.Code == CodeType.PayIntegralExchangeFail)
                {
                    PayIntegralExchangeFail();
                    return;
                }

                SetTopTips(IconTypes.fail, string.IsNullOrEmpty(resutl?.Message) ? "总金额为0,不能结算" : resutl.Message);
                return;
            }
            // Whole-item gift takes priority over the exchange and gift dialogs and over VipPay.
            if (iswholeItemGift)
            {
                WholeItemGiftPay();
                return;
            }
            // Exchange and gift exclude each other. If the server sets both flags, only the
            // exchange dialog (type=0) opens.
            if (canexchange)
            {
                try
                {
                    // This relies on ShowDialog being modal, so the callback has updated
                    // isVipQuickPay and member_code_pay before they are read below. If the dialog
                    // returns anything but Yes, the values from the server stay in use.
                    dialogService.ShowDialog(typeof(GiveDialog).Name, new DialogParameters("type=0"), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {

                            isVipQuickPay = dr.Parameters.GetValue<bool>("isVipQuickPay");
                            member_code_pay = dr.Parameters.GetValue<bool>("member_code_pay");
                        }
                    });
                }
                catch (Exception ex)
                {
                    // The exception is only logged. Checkout continues with the flags from the
                    // server.
                    logger?.Info("换购页面打开异常：" + ex.Message);
                }
            }
            else if (canGift)
            {
                try
                {
                    // Same handling as the exchange dialog but with type=1. On Yes, the dialog's
                    // values replace the quick-pay and one-code flags.
                    dialogService.ShowDialog(typeof(GiveDialog).Name, new DialogParameters("type=1"), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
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

            // For a one-code member, a confirm dialog opens first. Yes publishes FastPaymentEvent
            // and skips the payment view; any other result falls back to VipPay with the current
            // quick-pay flag.
            if (member_code_pay)
            {
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters("text=支付提醒&closeIcon=0&msg=该会员已开通会员一码付，可直接免密支付，是否支付？&savetext=确定支付&canceltext=取消&alignment=center&reversal=1"), drm =>
                {
                    if (drm.Result == ButtonResult.Yes)
                        eventAggregator.GetEvent<FastPaymentEvent>()?.Publish("#`2.9#`");
                    else
                        VipPay(isVipQuickPay, vipNo);
                });
            }
            else
            {
                VipPay(isVipQuickPay, vipNo);
            }
        }


        /// <summary>
        /// Asks for confirmation when every item is a gift, using the refund wording in return
        /// mode. On Yes it settles the order through WholeOrderPay with no member number. A failed
        /// or null result shows nothing and leaves the screen as it was.
        /// </summary>
        private void WholeItemGiftPay()
        {
            var title = "支付提醒";
            var message = "当前商品全为赠送商品，是否确认支付？";

            if (CashierModel.IsReturnType)
            {
                title = "退款提醒";
                message = "当前商品全为赠送商品，是否确认退款？";
            }

            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={message}&text=取消#确定"), new Action<IDialogResult>(
            (dr) =>
            {

                if (dr.Result == ButtonResult.Yes)
                {
                    //无会员也可以走整单折让确认收款
                    var payResult = dataService.WholeOrderPay(string.Empty, string.IsNullOrEmpty(CashierModel.Amount) ? "0" : CashierModel.Amount);
                    if (payResult != null && payResult.Code == CodeType.Success)
                        AfterPayCompleted();
                }

            }));

        }
        /// <summary>
        /// Opens the payment view. In quick-pay mode it first shows PayVipView with the member
        /// number and then opens PaymentView with no parameters. Otherwise it passes vipno straight
        /// to PaymentView. Each callback restores focus on any result and calls AfterPayCompleted
        /// only on Yes.
        /// </summary>
        private void VipPay(bool isVipQuickPay, string vipNo = "")
        {
            if (isVipQuickPay)
            {
                // The callback is empty, so whatever PayVipView returns, PaymentView is opened
                // right after.
                dialogService.ShowDialog(typeof(PayVipView).Name, new DialogParameters($"vipno={vipNo}&quickpay=true&sance=2"), br =>
                {

                });

                // Show is non-modal, so VipPay and Payment return at once. Completion is handled
                // only in this callback.
                dialogService.Show(typeof(PaymentView).Name, new Action<IDialogResult>(brr =>
                {
                    ExecuseGetFocuseAction();
                    if (brr.Result == ButtonResult.Yes)
                    {
                        AfterPayCompleted();
                    }
                }));
            }
            else
            {
                // Same as the quick-pay branch, but the member number goes straight to
                // PaymentView. An empty vipNo means no member.
                dialogService.Show(typeof(PaymentView).Name, new DialogParameters($"vipno={vipNo}"), new Action<IDialogResult>(brr =>
                {
                    ExecuseGetFocuseAction();
                    logger?.Info("CashierViewModel.Payment");
                    // Times only the work done in the callback after the payment view closes, and
                    // logs it in milliseconds.
                    Stopwatch swNext = new Stopwatch();
                    swNext.Start();
                    if (brr.Result == ButtonResult.Yes)
                    {
                        AfterPayCompleted();
                    }
                    swNext.Stop();
                    logger.Info(string.Format("支付页返回后耗时：{0}", swNext.ElapsedMilliseconds));
                }));
            }
        }

        /// <summary>
        /// Restores input focus. On the VipPay success path, focus is set twice, because the
        /// callback has already called ExecuseGetFocuseAction.
        /// </summary>
        private void AfterPayCompleted()
        {
            ExecuseGetFocuseAction();
        }

        /// <summary>
        /// Shows the failure modally and then reports the flow number to the backend on a
        /// background task. The result of that report is not checked.
        /// </summary>
        private void UnionPayFail(string msg, string flowNo)
        {
            logger?.Info("银联快捷支付失败:" + msg);
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=支付失败&message={msg}&text=我知道了&EnterKeyText=Esc"));

            Task.Factory.StartNew(() =>
            {
                dataService.UnionPayFail(flowNo, "0");
            });
        }

        #region 组件介绍
        // 1.Payment结算方法的调用
        // 2.Enter扫码方法的调用
        // 3.upItem上一条方法的调用
        // 4.downItem下一条方法的调用
        // 5.AfterChangedTheme 换肤通知方法的调用
        // 6.SetTopTips消息提示方法的调用
        // 7.AddVIP()表示新增会员方法的调用
        // 8.AddVIPMethod表示嵌套调用方法实现
        // 9.CheckExchangeItem验证当前小票是否存在不满足积分兑换条件的方法的调用
        // 10.DeleteItem删除所选商品方法的调用
        // 11.GiveItem商品赠送方法的调用
        // 12.ShowRoundUp弹出保底抹零界面的方法的调用
        // 13.ShowVipCardPage展示开卡方法的调用
        // 14.OrderRemarkMethod订单备注方法的调用

        // 点餐页;
        // 点击Payment结算事件——>调用CashierViewModel.Payment结算方法——>调用VipPay(isVipQuickPay)打开支付界面方法
        // 点击Enter扫码事件——>调用CashierViewModel.Enter扫码方法
        // 点击上一条事件——>调用CashierViewModel.upItem上一条方法
        // 点击下一条事件——>调用CashierViewModel.downItem下一条方法
        // 单击商品事件——>调用CashierViewModel.ShowRoundUp(object obj)弹出保底抹零界面的方法——>调用RoundUpView保底抹零界面方法
        #endregion

        #region 点击事件
        private void Enter(string str)
        {
            // Publishes the scanned text on ScanCodeEvent, and subscribers handle the lookup. This
            // method does no validation.
            eventAggregator.GetEvent<ScanCodeEvent>().Publish(str);
        }

        /// <summary>
        /// Queues the tip on the UI dispatcher at Render priority, so any thread can call it. It
        /// returns before the non-modal InfoDialog appears.
        /// </summary>
        public void SetTopTips(IconTypes iconType, string msg)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);

            }));
        }
        private void AddVIP()
        {
            AddVIPMethod(false);
        }

        /// <summary>
        /// Clears IsAfterLoginValid first, so only AdjustDate can set it back to true. A Success or
        /// null result leaves it false and shows nothing. Other codes show a warning titled with
        /// the server title, or with the default title if that is blank.
        /// </summary>
        public void AfterLoginValid()
        {
            IsAfterLoginValid = false;
            var result = dataService.AfterLoginValid();
            if (result != null && result.Code == CodeType.TradeTip)
            {
                AdjustDate(result);
            }
            else if (result != null && result.Code != CodeType.Success)
            {
                var title = "登录失败";
                if (!string.IsNullOrWhiteSpace(result?.Data?.title))
                    title = result?.Data?.title;
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={result.Message}&text=我知道了"));
                Application.Current.MainWindow.Activate();
            }

        }
        /// <summary>
        /// Offers to adjust the shift date or to go on cashing. The Ok function opens the date
        /// dialog. A Yes result marks login as valid and refreshes the cart, and the main window is
        /// activated in every case.
        /// </summary>
        private void AdjustDate(Response<RestartDataModel> result)
        {
            Func<bool> funcOK = () =>
            {
                return ShowChangeDateView(result?.Data?.trade_date);
            };

            var param = new ShowMessageParam(Lang.label_shift_date_is_abnormal, result.Message, Lang.bt_adjust_date, Lang.bt_continue_cash, null, QuickKey.NewEsc());
            param.AddFunc(ShowMessageFuncEnum.Ok, funcOK);

            var dr = ShowMessage(param);
            if (dr.Result == ButtonResult.Yes)
            {
                logger.Info("校正当班日期");
                IsAfterLoginValid = true;
                RefreshCart();
            }
            Application.Current.MainWindow.Activate();

        }
        /// <summary>
        /// Relies on the modal ShowDialog callback having run before the return. The result is true
        /// only when the date dialog returned Yes.
        /// </summary>
        private bool ShowChangeDateView(string date)
        {
            // The flag starts false, so closing or cancelling the date dialog returns false.
            bool isChangeSucess = false;
            dialogService.ShowDialog($"DutyDateChangeView", new DialogParameters($"date={date}"), drs =>
            {
                if (drs.Result == ButtonResult.Yes)
                {
                    isChangeSucess = true;
                }
            });
            return isChangeSucess;
        }

        /// <summary>
        /// Returns the exchange info on success and null on every other path. On AuthorizeRequired,
        /// a Yes in the dialog calls this method again, and that inner result becomes the return
        /// value. The dialog can therefore repeat for as long as the server keeps asking for
        /// authorization.
        /// </summary>
        public ExchangeInfoModel CheckExchangeItem()
        {
            ExchangeInfoModel exchangeInfo = null;

            var result = dataService.GetExchangeInfo(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                exchangeInfo = result.Data;
            }
            else if (result != null && result.Code == CodeType.AuthorizeRequired)
            {
                // Requests "vip_buy" authorization with an empty value; the server supplies only
                // the name shown.
                string verifyType = "vip_buy";
                string value = "";
                dialogService.ShowDialog($"AuthorizeDialog", new DialogParameters($"type={verifyType}&value={value}&name={result?.Data?.auth_name}"), drs =>
                 {
                     if (drs.Result == ButtonResult.Yes)
                     {
                         exchangeInfo = CheckExchangeItem();
                     }
                 });
            }
            else if (result != null && result.Code == CodeType.PosIntegralMall)
            {
                string Title = "";
                string items = "";
                if (result.Data != null)
                {
                    Title = result.Data.Title;
                    // The items are serialized to JSON and passed through
                    // ReplaceOrRestoreExceptionString with true before being put in the dialog's
                    // parameter string.
                    items = JsonConvert.SerializeObject(result.Data.Items);
                    items = CommHelper.ReplaceOrRestoreExceptionString(items, true);
                }

                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Title}&message={result.Message}&text=我知道了&itemlist={items}"));
                // After the notice the cart is refreshed, and null is still returned.
                RefreshCart();
            }
            else
            {

                SetTopTips(IconTypes.fail, string.IsNullOrEmpty(result?.Message) ? "不支持积分兑换条件" : result?.Message);

            }
            return exchangeInfo;
        }

        /// <summary>
        /// Sends operate "2" with only the token; this request carries no item id. On
        /// AuthorizeRequired, Data is converted to text and parsed as a string dictionary. The
        /// dialog opens only if both auth_type and auth_name are present, and a Yes repeats the
        /// whole request.
        /// </summary>
        private void DeleteItem()
        {
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            model.operate = "2";

            var result = dataService.OrderOperate(model);
            if (result != null && result.Code == CodeType.Success)
            {
                RefreshCart();
            }
            else if (result != null && result.Code == CodeType.AuthorizeRequired)
            {
                if (result.Data != null)
                {
                    var responseData = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (responseData != null && responseData.ContainsKey("auth_type") && responseData.ContainsKey("auth_name"))
                    {
                        var name = responseData["auth_name"];
                        var verifyType = responseData["auth_type"];
                        string value = "";
                        dialogService.ShowDialog($"AuthorizeDialog", new DialogParameters($"type={verifyType}&value={value}&name={name}"), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                DeleteItem();
                            }
                        });
                    }
                }
            }
            else
            {
                // A null result also reaches this branch and shows an empty message.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text=我知道了"));
            }
        }

        /// <summary>
        /// Works only when a sale item is checked. A null list or no checked item does nothing. The
        /// request itself carries only the token and operate "5", not the item.
        /// </summary>
        private void GiveItem()
        {
            var sale = CashierModel.SaleItemList?.FirstOrDefault(x => x.IsCheck);
            if (sale != null)
            {
                OperateModel model = new OperateModel();
                model.token = GlobalClass.User.Token;
                model.operate = "5";

                var result = dataService.OrderOperate(model);
                if (result != null && result.Code == CodeType.Success)
                {
                    RefreshCart();
                }
                else if (result != null && result.Code == CodeType.AuthorizeRequired)
                {
                    if (result.Data != null)
                    {
                        var responseData = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                        if (responseData != null && responseData.ContainsKey("auth_type") && responseData.ContainsKey("auth_name"))
                        {
                            var name = responseData["auth_name"];
                            var verifyType = responseData["auth_type"];
                            string value = "";
                            dialogService.ShowDialog($"AuthorizeDialog", new DialogParameters($"type={verifyType}&value={value}&name={name}"), drs =>
                            {
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    // Retries by calling itself, so it checks the selection again
                                    // before sending.
                                    GiveItem();
                                }
                            });
                        }
                    }
                }
                else
                {
                    // Unlike DeleteItem, the failure notice here is non-modal.
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=赠送失败&message={result?.Message}&text=我知道了"));
                }
            }
        }

        /// <summary>
        /// Gets a product code from a string or an InputModel and opens the round-up dialog for it.
        /// Any other type, or a code left empty, opens nothing.
        /// </summary>
        private void ShowRoundUp(object obj)
        {
            #region 商品参数类型解析
            string code = "";
            string price = "";
            if (obj is String)
            {
                code = obj.ToString();
            }
            else if (obj is InputModel)
            {
                var input = obj as InputModel;
                // An InputModel code is used only if it contains the "{#}" separator, and then
                // only the first non-empty part. "123{#}abc" gives "123", and "{#}abc" gives "abc"
                // because empty parts are removed. A code without the separator leaves code empty,
                // so no dialog opens.
                if (input.code.Contains("{#}"))
                {
                    var codes = input.code.Split(new string[] { "{#}" }, StringSplitOptions.RemoveEmptyEntries);
                    code = codes[0];
                }
                price = input.in_price;
            }
            #endregion
            if (!string.IsNullOrEmpty(code))
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(RoundUpView).Name}&code={code}&price={price}"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        logger.Debug($"dialogService.ShowDialog={(dr.Result.ToString())}");
                        // When the dialog reports VOICE_FLAG, a voice event is published with
                        // "image" followed by the code.
                        if (dr.Parameters.GetValue<bool>("VOICE_FLAG"))
                        {
                            eventAggregator.GetEvent<PlayVoiceEvent>()?.Publish($"image{code}");
                        }
                    }
                });
            }
        }

        private void ShowVipCardPage()
        {
            // A PosVipType of "1" opens the card view with a page-type parameter; any other value
            // opens VipCardOpenView with no parameters. Both dialog results are ignored.
            if (GlobalClass.PosVipType == "1") //优树
            {
                dialogService.ShowDialog(typeof(VipCardOpenRenroniaView).Name, new DialogParameters($"showdialogtype={ShowPageType.VipCardOpenRenronia}"), dr =>
                {

                });
            }
            else
            {
                dialogService.ShowDialog(typeof(VipCardOpenView).Name, null, dr =>
                {

                });
            }

        }

        /// <summary>
        /// 消息中心
        /// </summary>
        public void ShowMessagePage()
        {
            // Opens the message view modally and ignores its result.
            dialogService.ShowDialog(typeof(MessageView).Name, dr =>
            {
            });
        }

        /// <summary>
        /// 开单备注
        /// </summary>
        public void OrderRemarkMethod()
        {
            logger.Info("开始开单备注");
            // Remarks are not available in pre-packaging mode.
            if (GlobalClass.IsPrePackType)
            {
                return;
            }
            // The More view is closed before the hotkey and permission checks, so it closes even
            // when those checks fail.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderRemark))
            {
                return;
            }
            if (CheckFunctionGrant("开单备注", "order_remark"))
            {
                // Fetches the current remark. A null memo is passed on unchanged; otherwise it
                // goes through ReplaceOrRestoreExceptionString with true before being put in the
                // parameter string.
                var result = dataService.OrderRemark("100", null);
                if (result != null && result.Code == CodeType.Success)
                {
                    var memo = result.Data?.memo;
                    var remark = memo == null ? null : CommHelper.ReplaceOrRestoreExceptionString(memo, true);
                    dialogService.ShowDialog("OrderRemarkView", new DialogParameters($"orderno={result?.Data?.order_id}&remark={remark}"), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            SetTopTips(IconTypes.success, "保存备注成功！");
                        }
                    });
                    return;
                }
                // A null result shows a fail tip with an empty message.
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        #endregion

        private void upItem()
        {
            // Moves the row selection up with operate "P". The server holds the selection, so the
            // cart is refreshed on success to show it.
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "P";

            var result = dataService.OrderRow(model);
            if (result != null && result.Code == CodeType.Success)
            {
                RefreshCart();
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        private void downItem()
        {
            // Same as upItem but with operate "N" to move down.
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "N";

            var result = dataService.OrderRow(model);
            if (result != null && result.Code == CodeType.Success)
            {
                RefreshCart();
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }

        /// <summary>
        /// 换肤通知
        /// </summary>
        /// <param name="theme"></param>
        private void AfterChangedTheme(string theme)
        {
            // Reads the theme from config and does not use the parameter. The resources are
            // reloaded before the icons are picked, so the icons come from the new theme.
            GlobalClass.CurrentTheme = ConfigHelper.ReadValue("Theme");
            CashierModel.InitResource();

            // Chooses the selected or default member icon depending on whether a member is
            // attached.
            CashierModel.VipSelectIcon = CashierModel.HasVip ? CashierModel.SelectVipIcon : CashierModel.DefaultVipIcon;
            CashierModel.ImageTitleIcon1 = ResourceHelper.GetImageIconByType("title");

            RefreshHeartInfo();
            RefreshCart();
        }

        /// <summary>
        /// Each timer is stopped, its handler removed, and the field set to null. A second call
        /// then finds null fields and does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Elapsed -= Tick;
                timer.Dispose();
                timer = null;
            }

            if (weightTimer != null)
            {
                weightTimer.Stop();
                weightTimer.Elapsed -= WeightTick;
                weightTimer.Dispose();
                weightTimer = null;
            }

            // This timer uses Tick rather than Elapsed, and it is only stopped and detached, not
            // disposed.
            if (_loadingTimer != null)
            {
                _loadingTimer.Stop();
                _loadingTimer.Tick -= DispatcherTimer_Click;
                _loadingTimer = null;
            }
        }
    }
}
