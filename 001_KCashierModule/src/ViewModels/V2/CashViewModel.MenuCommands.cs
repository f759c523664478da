/*
 * Handles the cashier screen's payment outcomes and its menu and cart commands. Each command
 * builds a request model stamped with the current user's token, calls the data service, and then
 * either refreshes the cart or shows the server message in a tip or dialog. Payment results flow
 * from PayVoucherFail or a caller into one of the two PayFinished overloads. These speak the
 * amount, print receipts and open the cash box, then reset the cart, input focus and member
 * billing. Commands the server refuses with a permission code open an authorization dialog and, on
 * approval, call themselves again so the same request is resent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.V2;
using J.Wpf.Services.Dialogs;
using J.Wpf.Regions;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using K.CashierModule.Views;
using System.Diagnostics;
using K.Service.Enums;
using K.Controls.Controls.Helper;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 处理支付返回失败
        /// </summary>
        /// <param name="result"></param>
        private void PayVoucherFail(Response<PayDataModel> result)
        {
            // A null response leaves the screen unchanged: no failure dialog is shown and no
            // payment is retried.
            if (result == null)
            {
                return;
            }
            bool isReturnType = GlobalClass.IsReturnType;
            // The failing items are serialized to JSON and passed through
            // CommHelper.ReplaceOrRestoreExceptionString with true before going into the dialog's
            // ampersand-separated parameter string. The string the dialog hands back goes through
            // the same helper with false before it is parsed, so the two calls work as a pair.
            var del = JsonConvert.SerializeObject(result.Data?.items);
            del = CommHelper.ReplaceOrRestoreExceptionString(del, true);
            dialogService.ShowDialog(typeof(VoucherPayFailView).Name, new DialogParameters($"title={result.Data?.title}&message={result.Message}&eventtype={EventsType.HodVerification}&items={del}&onlineshowpay={result.Data?.online_show_pay}&onlinepayassist={result.Data?.online_pay_assist}&onlinepayamount={result.Data?.online_pay_amount}"),
               new Action<IDialogResult>((dr) =>
               {
                   // Yes means the dialog returned its own payment response. Only a response whose
                   // Finished is "1" runs the completion work; any other Finished value ends here
                   // with no further action.
                   if (dr.Result == ButtonResult.Yes)
                   {
                       var res1 = JsonConvert.DeserializeObject<Response<PayDataModel>>(CommHelper.ReplaceOrRestoreExceptionString(dr.Parameters.GetValue<string>("result"), false));
                       if (res1?.Data?.Finished == "1")
                       {
                           PayFinished(res1);
                       }
                   }
                   else
                   {
                       // Any other dialog result sends operate "802" with scene "0" to OrderPay
                       // and lets the server decide how the order continues.
                       PayModel model = new PayModel();
                       model.token = GlobalClass.User.Token;
                       model.operate = "802";
                       model.scene = "0";
                       // OrderPay returns its response directly inside the dialog callback, so the
                       // branches below act on it at once.
                       var responder = dataService.OrderPay(model);
                       if (responder.Code == CodeType.Success)
                       {
                           // Finished "0" means only the cart is reloaded; any other Finished
                           // value goes on to the member payment path through VipPay(false).
                           if (responder.Data.Finished == "0")
                           {
                               RefreshCart(null);
                           }
                           else
                           {
                               VipPay(false);
                           }
                       }
                       else if (responder.Code == CodeType.TIMEOUT_MEMBER)
                       {
                           // The member timeout code is routed to PayVipFail instead of the
                           // generic failure tip.
                           PayVipFail(responder);
                       }
                       else
                       {
                           // For any other failure, the tip reuses the original failure message,
                           // not the new response's, after stripping the "{!}" marker. This also
                           // changes the Message on the passed-in result object.
                           result.Message = result.Message.Replace("{!}", "");
                           dialogService.ShowDialog("TipsDialog",
                               new DialogParameters(
                                   $"icontype=fail&title={Controls.Properties.Lang.label_pay_fail}&message={result.Message}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                       }
                   }
               }));
        }

        /// <summary>
        /// 支付完成
        /// </summary>
        /// <param name="result"></param>
        private void PayFinished(Response<PayDataModel> result, Boolean isSpeak = false)
        {
            // The voice announcement runs on the calling thread before any printing. It needs the
            // voice service to report it is launched and Data to be present.
            if (voiceService.IsLaunch())
            {
                var payData = result.Data;
                if (payData != null)
                {
                    var voiceType = voiceService.ToEnum(payData.voice_pay_name);
                    voiceService?.Speaking(payData.voice_pay_amt, voiceType);
                }
            }

            // Because this block runs through TaskExHelper.Run, ShowMessage is invoked through the
            // view's Dispatcher so the dialog is created on the UI thread. It only shows when
            // pay_warn_message has non-blank text.
            TaskExHelper.Run(() =>
            {
                if (!string.IsNullOrWhiteSpace(result?.Data?.pay_warn_message))
                {
                    var msgParam = new ShowMessageParam(Controls.Properties.Lang.label_payment_failures,
                        result?.Data?.pay_warn_message, Controls.Properties.Lang.bt_understand, new QuickKey("F5", 94));
                    CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowMessage(msgParam);
                    }));
                }
            });
            TaskExHelper.Run(() =>
            {
                // The built-in speech plays only when isSpeak is set and the voice service is not
                // launched, so a payment is never announced by both mechanisms.
                if (isSpeak && !voiceService.IsLaunch())
                {
                    logger.Info($"开始播报声音");
                    speech.SpeechPaySuccess();
                }
                // Printing runs in a fixed order: the bank-card sign slip, then either the
                // cash-box branch or the normal receipt, then kitchen tickets, then cup stickers
                // when is_print_stick is "1".
                if (result.Data.union_pay_print != null)
                {
                    logger?.Info("PaymentViewModel-开始打印银联签单");
                    print.PrintUnionSignBill(result.Data.union_pay_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印银联签单");
                }
                // When open_cash_box is "1" and sale printing is enabled, PrintRetail is called
                // with the flags false, true, false instead of the plain receipt call. With sale
                // printing off, only UsbOpenCashBox runs, and this block prints no retail receipt.
                if (result.Data.open_cash_box == "1")
                {
                    logger?.Info("PaymentViewModel-开始开钱箱");
                    if (GlobalClass.EnableSalePrint)
                    {
                        print.PrintRetail(result.Data,false,true,false);
                    }
                    else
                    {
                        print.UsbOpenCashBox();
                    }
                    logger?.Info("PaymentViewModel-结束开钱箱");
                }
                else
                {
                    logger?.Info("PaymentViewModel-开始打印");
                    print.PrintRetail(result.Data);
                    logger?.Info("PaymentViewModel-结束打印");
                }
                logger?.Info("PaymentViewModel-开始厨房");
                print.PrintCook(result.Data.cook_print);
                logger?.Info("PaymentViewModel-结束厨房");

                if (result?.Data?.is_print_stick == "1")
                {
                    logger?.Info("PaymentViewModel-开始杯贴打印");
                    print.PrintStick(result?.Data?.print_stick_txt_data, result?.Data?.print_stick_column_data);
                    logger?.Info("PaymentViewModel-结束杯贴打印");
                }
            });
            // The cart, focus and member billing are reset on the calling thread right after both
            // blocks are handed to TaskExHelper.Run; no wait on the printing blocks is made here.
            RefreshCart("PayFinished");
            SetTextFocus();
            InitVipBilling();
        }

        /// <summary>
        /// 支付完成
        /// </summary>
        /// <param name="data"></param>
        private void PayFinished(PayDataModel data, Boolean isSpeak = false)
        {
            // This overload serves callers that already hold the PayDataModel. It runs the same
            // voice, print and reset sequence as the Response overload, but without the
            // pay_warn_message dialog.
            if (voiceService.IsLaunch())
            {
                if (data != null)
                {
                    var voiceType = voiceService.ToEnum(data.voice_pay_name);
                    voiceService?.Speaking(data.voice_pay_amt, voiceType);
                }
            }
            TaskExHelper.Run(() =>
            {
                if (isSpeak && !voiceService.IsLaunch())
                {
                    logger.Info($"开始播报声音");
                    speech.SpeechPaySuccess();
                }
                // The printing block reads data without null checks, so callers must pass a
                // non-null model even though the voice step above tolerates null.
                if (data.union_pay_print != null)
                {
                    logger?.Info("PaymentViewModel-开始打印银联签单");
                    print.PrintUnionSignBill(data.union_pay_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印银联签单");
                }
                if (data.open_cash_box == "1")
                {
                    logger?.Info("PaymentViewModel-开始开钱箱");
                    if (GlobalClass.EnableSalePrint)
                    {
                        print.PrintRetail(data, false, true, false);
                    }
                    else
                    {
                        print.UsbOpenCashBox();
                    }
                    logger?.Info("PaymentViewModel-结束开钱箱");
                }
                else
                {
                    logger?.Info("PaymentViewModel-开始打印");
                    print.PrintRetail(data);
                    logger?.Info("PaymentViewModel-结束打印");
                }
                logger?.Info("PaymentViewModel-开始厨房");
                print.PrintCook(data.cook_print);
                logger?.Info("PaymentViewModel-结束厨房");
                if (data?.is_print_stick == "1")
                {
                    logger?.Info("PaymentViewModel-开始杯贴打印");
                    print.PrintStick(data.print_stick_txt_data, data.print_stick_column_data);
                    logger?.Info("PaymentViewModel-结束杯贴打印");
                }
            });
            RefreshCart("PayFinished");
            SetTextFocus();
            InitVipBilling();
        }



        /// <summary>
        /// 结算页面：更新
        /// </summary>
        /// <param name="_operate"></param>
        private void CashGoodsPageUpdatedMethod(string _operate)
        {
            // The page operate code goes straight to OrderPage. The cart is reloaded in every
            // case, so the screen shows whatever the server did with the page change.
            OrderPageModel model = new OrderPageModel();
            model.token = GlobalClass.User.Token;
            model.operate = _operate;
            var respond = dataService.OrderPage(model);
            RefreshCart(null);
        }

        /// <summary>
        /// 显示设置菜单
        /// </summary>
        private void ShowSettingMethod()
        {
            // Opening the settings menu also leaves the key-query mode if it is showing, so the
            // two are not open together.
            DataModel.IsShowSetting = true;
            if (DataModel.ShowKeyQuery)
            {
                ExitPreQueryMethod();
            }
        }

        /// <summary>
        /// 选择功能菜单
        /// </summary>
        /// <param name="obj"></param>
        private void SelectMenuMethod(string obj)
        {
            // Both pop-up menus are closed before dispatching; a key that matches no case just
            // closes them.
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            switch (obj)
            {
                case "modify":
                    ModifyPassword();
                    break;
                case "leave":
                    Leave();
                    break;
                case "signout":
                    Signout();
                    break;
                case "mix":
                    // "mix" only minimizes the main window, with no server call or state change.
                    Application.Current.MainWindow.WindowState = WindowState.Minimized;
                    break;
                case "exit":
                    CloseMethod("exit");
                    break;
                case "about":
                    About();
                    break;
                case "setting":
                    SysSetting();
                    break;
            }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        private void ModifyPassword()
        {
            // Practice mode blocks password changes before any permission lookup.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, Lang.tip_does_not_support_practice);
                return;
            }

            UserPowerModel powerDeatil = GetUserPowerAuthority("user_change_password");
            // A missing permission record or a blank operate stops here with the tip_function_edit
            // warning.
            if (string.IsNullOrWhiteSpace(powerDeatil?.operate))
            {
                SetTopTips(IconTypes.warn, Lang.tip_function_edit);
                return;
            }
            // For this permission, operate "0" means authorization must pass first, and any other
            // non-blank value opens the password dialog directly. SysSetting and Leave treat "1"
            // as the direct case instead.
            if (powerDeatil?.operate == "0")//授权
            {
                dialogService.ShowDialog("AuthorizeDialog",
                    new DialogParameters(
                        $"type=user_change_password&value=&name={powerDeatil?.auth_name}"),
                    new Action<IDialogResult>((drs) =>
                    {
                        if (drs.Result == ButtonResult.Yes)
                        {
                            // After authorization, the same BaseDialog hosting
                            // ModifyPayPasswordView opens as in the direct path. Both pass
                            // haspwd=True and an empty value, and both ignore the result.
                            dialogService.ShowDialog(
                                "BaseDialog",
                                new DialogParameters(
                                    $"viewname={typeof(ModifyPayPasswordView).Name}&haspwd={true}&value="),
                                new Action<IDialogResult>((re) =>
                                {
                                }));
                        } 
                    }));
            }
            else//不授权
            {
                dialogService.ShowDialog("BaseDialog",
                    new DialogParameters(
                        $"viewname={typeof(ModifyPayPasswordView).Name}&haspwd={true}&value="),
                    new Action<IDialogResult>((re) =>
                    {
                    }));
            }
        }

        /// <summary>
        /// Signs off the current shift once ExitVerify passes: Reset(GlobalClass.UserId, false)
        /// runs and IsAwaydDutyLogin is set. This happens at once when away_duty's operate is "1",
        /// or after the authorization dialog returns Yes; any other result leaves the session
        /// unchanged.
        /// </summary>
        private void Leave()
        {
            //离职时做校验，若当前班次未离职，则提示先离职才能退出当前账号
            if (ExitVerify(true, false, Controls.Properties.Lang.label_departure_during_shift))
            {
                string authType = "away_duty";
                var powerDeatil = GetUserPowerAuthority(authType);
                if (powerDeatil?.operate == "1")
                {
                    // IsAwaydDutyLogin is set after Reset, so any value Reset leaves in it is
                    // overwritten with true.
                    Reset(GlobalClass.UserId, false);
                    GlobalClass.IsAwaydDutyLogin = true;
                }
                else
                {
                    dialogService.ShowDialog("AuthorizeDialog",
                        new DialogParameters(
                            $"type={authType}&value=&name={powerDeatil?.auth_name}"),
                            new Action<IDialogResult>((drs) =>
                            {
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    Reset(GlobalClass.UserId, false);
                                    GlobalClass.IsAwaydDutyLogin = true;
                                }
                            }));
                }
            }
        }

        /// <summary>
        /// Full logout: ExitVerify runs with its second flag true, unlike Leave, and the reset
        /// passes an empty user id, with no permission check.
        /// </summary>
        private void Signout()
        {
            if (ExitVerify(true, true, Controls.Properties.Lang.label_identity_logout))
            {
                Reset("");
            }
        }

        /// <summary>
        /// Operate "1" opens SettingDialog directly and restores input focus when it closes. Any
        /// other value, including a missing permission record, requires authorization, and that
        /// path opens SettingDialog without restoring focus afterwards.
        /// </summary>
        private void SysSetting()
        {
            string authType = "settings";
            var powerDeatil = GetUserPowerAuthority(authType);
            if (powerDeatil?.operate == "1")//独立授权：始终弹出
            {
                dialogService.ShowDialog(typeof(SettingDialog).Name, new Action<IDialogResult>((dr) =>
                {
                    SetTextFocus();
                }));
            }
            else
            {
                dialogService.ShowDialog("AuthorizeDialog",
                    new DialogParameters(
                        $"type={authType}&value=&name={powerDeatil?.auth_name}"),
                        new Action<IDialogResult>((drs) =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                dialogService.ShowDialog(typeof(SettingDialog).Name);
                            }
                        }));
            }
        }

        /// <summary>
        /// 向上滚动
        /// </summary>
        private void UpGoodsItemMethod()
        {
            // Only operate "P" is sent (the down method sends "N"). The screen changes only after
            // RefreshCart reloads the cart from the server.
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "P";
            var respond = dataService.OrderRow(model);
            if (respond.Code == CodeType.Success)
            {
                RefreshCart(null);
            }
            else
            {
                // Failures appear in the top banner and the cart is left as it was.
                SetTopTips(IconTypes.warn, respond?.Message);
            }
        }
        /// <summary>
        /// 向下滚动
        /// </summary>
        private void DownGoodsItemMethod()
        {
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "N";
            var respond = dataService.OrderRow(model);
            if (respond.Code == CodeType.Success)
            {
                RefreshCart(null);
            }
            else
            {
                SetTopTips(IconTypes.warn, respond?.Message);
            }
        }

        /// <summary>
        /// 选择某行商品明细
        /// </summary>
        private void SelectGoodsItemMethod()
        {
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            // Selecting a row sends its 1-based row number (the Row the cart lines carry) through
            // the same OrderRow call that scrolling uses.
            // The cart comes a page at a time, so the index on the page is not the row number.
            model.operate = DataModel.CurrentGoods?.Row.ToString() ?? (DataModel.CurrentGoodsIndex + 1).ToString();
            var respond = dataService.OrderRow(model);
            if (respond.Code == CodeType.Success)
            {
                RefreshCart(null);
            }
            else
            {
                // On failure this method shows a modal tips dialog, rather than the top banner the
                // scroll methods use.
                dialogService.ShowDialog("TipsDialog",
                    new DialogParameters(
                        $"icontype=warn&title=&message={respond.Message}&text={Controls.Properties.Lang.bt_understand}"));
            }
        }

        /// <summary>
        /// 从扫码枪扫入指令方式打开进销存充值界面
        /// </summary>
        /// <param name="obj">传入参数可能有2种格式: 
        /// 1.string. eg: intemp_recharge|on 
        /// 2.InputModel. eg:intemp_recharge|Y</param>
        private void ShowRoundUp(object obj)
        {
            // inPrice stays empty for a plain string input, so the dialog then receives an empty
            // price.
            string inPrice = "";
            string barcode = "";

            if (obj is string)
            {
                // A string input is used whole as the code, e.g. "intemp_recharge|on".
                barcode = obj.ToString();
            }
            else if (obj is InputModel inModel)
            {
                // An InputModel code without the "{#}" separator leaves barcode empty, so no
                // dialog opens even though in_price is read. With "abc{#}12", the code passed is
                // "abc".
                if (inModel.code.Contains("{#}"))
                {
                    string[] resultArray = inModel.code.Split(new string[] { "{#}" }, StringSplitOptions.RemoveEmptyEntries);
                    barcode = resultArray[0];
                }
                inPrice = inModel.in_price;
            }

            if (!string.IsNullOrEmpty(barcode))
            {
                dialogService.ShowDialog(
                    "BaseDialog",
                    new DialogParameters(
                        $"viewname={typeof(RoundUpView).Name}&code={barcode}&price={inPrice}"),
                    new Action<IDialogResult>((dr) =>
                    {
                    }));
            }
        }

        /// <summary>
        /// 查看消息
        /// </summary>
        private void ShowMessageMethod()
        {
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // Both menus are closed before the message list opens; its close callback does
            // nothing.
            dialogService.ShowDialog(
                 "MessageView",
                 new Action<IDialogResult>((dr) =>
                 {

                 }));
        }

        /// <summary>
        /// test按钮
        /// </summary>
        private void TestMethod()
        {
            // A placeholder command: it only shows the tip_function_edit warning.
            SetTopTips(IconTypes.warn, Lang.tip_function_edit);
        }

        /// <summary>
        /// 进销存入口
        /// </summary>
        private void WebMethod()
        {
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // The ERP address is fetched from the server for the current token. A null response or
            // any non-success code shows the response message in the top banner.
            var resp = dataService.ErpUrl(GlobalClass.User.Token);
            if (resp != null && resp.Code == CodeType.Success)
            {
                // IsActive is cleared on any successful response, whether or not a usable URL
                // follows.
                GlobalClass.IsActive = false;


                string url = resp.Data.url;

                // Only absolute http or https addresses are opened, through the shell so the
                // system's default handler takes them. Any other value is ignored without a
                // message.
                if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    ProcessStartInfo info = new ProcessStartInfo(uri.AbsoluteUri);
                    info.UseShellExecute = true;
                    Process.Start(info);
                }
            }
            else
            {
                SetTopTips(IconTypes.warn, resp?.Message);
            }
        }

        /// <summary>
        /// 改变进舍勾选
        /// </summary>
        private void ChangeRoundingMethod()
        {
            // RoundChecked holds the state to apply, sent as "1" or "0" with the fixed code "200".
            // The stored setting changes only on success.
            string val = DataModel.RoundChecked ? "1" : "0";
            var respond = dataService.ChangeRoundUp("200", val);
            if (respond.Code == CodeType.Success)
            {
                GlobalClass.Setting.order.is_open_round_up = val;
            }
            else
            {
                // On failure the checkbox goes back to the last confirmed value from
                // GlobalClass.Setting, so the UI and the stored setting agree again.
                DataModel.RoundChecked = GlobalClass.Setting.order.is_open_round_up == "1" ? true : false;
                SetTopTips(IconTypes.warn, respond.Message);
            }
        }

        /// <summary>
        /// 关于收银机版本、信息
        /// </summary>
        private void About()
        {
            dialogService.ShowDialog(typeof(AboutDialog).Name);
        }

        /// <summary>
        /// 挂单
        /// </summary>
        private void HandOrderMethod()
        {
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // The same button hangs the current order when the cart has lines and otherwise takes
            // back held orders. With an empty cart and HoldCount "0" it only warns.
            if (DataModel.SaleItemList?.Count == 0 && DataModel.HoldCount.Trim() == "0")
            {
                SetTopTips(IconTypes.warn, Lang.tip_pending_order_invalid);
                return;
            }
            if (DataModel.SaleItemList.Count > 0)//挂单
            {
                logger?.Info("开始挂单");
                DataModel.IsHanding = true;
                var respond = dataService.OrderHang(GlobalClass.User.Token);
                if (respond.Code == CodeType.Success)
                {
                    // A blank Hang_Id from the server is shown as "1" in the success tip.
                    string hangId = string.IsNullOrEmpty(respond.Data?.Hang_Id) ? "1" : respond.Data?.Hang_Id;
                    SetTopTips(IconTypes.warn, string.Format(Lang.tip_pending_order_suc_s, hangId));
                    Animation(); 
                    if (DataModel.HasVip)
                    {
                        UpdateVipInfo(null);
                    }
                    InitVipBilling();
                }
                else if (respond.Code == CodeType.Permission)
                {
                    // A permission refusal with data opens the authorization dialog, and on Yes
                    // re-enters this method so the hang is resent. Without data nothing is shown.
                    if (respond.Data != null)
                    {
                        var auth_name = respond.Data?.auth_name;
                        var auth_type = respond.Data?.auth_type;
                        string value = "";
                        dialogService.ShowDialog("AuthorizeDialog",
                        new DialogParameters($"type={auth_type}&value={value}&name={auth_name}"),
                        new Action<IDialogResult>((drs) =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                HandOrderMethod();
                            }
                        }));
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog",
                    new DialogParameters(
                        $"icontype=warn&title={Lang.label_pending_order_fail}&message={respond.Message}&text={Controls.Properties.Lang.bt_understand}"));
                }
            }
            else if (!string.IsNullOrEmpty(DataModel.HoldCount))
            {   //取单
                logger?.Info("开始取单");
                // HoldCount is trimmed before comparing, so " 1 " counts as one held order and is
                // restored directly. Any other count opens HoldView so the cashier can pick.
                if (DataModel.HoldCount.Trim() == "1")
                {
                    // On success the restored order appears through RefreshCart. On failure the
                    // server message is shown under a take-order failure title.
                    var respond = dataService.RestoreOrderOne(GlobalClass.User.Token);
                    if (respond.Code == CodeType.Success)
                    {
                        RefreshCart(null);
                    }
                    else
                    {
                        var title = $"{Lang.bt_take_order}{Lang.tip_fail}";
                        dialogService.ShowDialog("TipsDialog",
                            new DialogParameters(
                                $"icontype=fail&title={title}&message={respond?.Message}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"));
                    }
                }
                else
                {
                    // btnmargin here receives BtnVipWidth formatted to two decimals, while
                    // QueryItemMethod passes a summed width.
                    dialogService.ShowDialog(typeof(HoldView).Name,
                        new DialogParameters($"btnwidth={BtnHoldWidth.ToString("F2")}&btnmargin={BtnVipWidth.ToString("F2")}"),
                        new Action<IDialogResult>((dr) =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                try
                                {
                                    // HoldView returns a JSON string. A non-empty valid_stock_msg
                                    // in it is shown as a take-order failure tip, and parse errors
                                    // are only logged.
                                    var result = dr.Parameters.GetValue<string>("value");
                                    if (!string.IsNullOrEmpty(result))
                                    {
                                        var json = JsonConvert.DeserializeObject<JObject>(result);
                                        if (json.ContainsKey("valid_stock_msg"))
                                        {
                                            if (!string.IsNullOrEmpty(json["valid_stock_msg"]?.ToString()))
                                            {
                                                var title = $"{Lang.bt_take_order}{Lang.tip_fail}";
                                                dialogService.ShowDialog("TipsDialog",
                                                    new DialogParameters(
                                                        $"icontype=fail&title={title}&message={json["valid_stock_msg"].ToString()}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger?.Info($"取单异常:{ex.Message}");
                                }
                            }
                            // Focus returns to the input box whatever the dialog result.
                            SetTextFocus();
                        }));
                }
            }
        }
        /// <summary>
        /// 查询商品
        /// </summary>
        private void QueryItemMethod()
        {
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // This is the offset for the query dialog: for example, BtnVipWidth 120 and
            // BtnHoldWidth 100 give 240, sent as "240.00".
            var vipNull = BtnVipWidth + BtnHoldWidth + 20;
            dialogService.ShowDialog(typeof(QueryItemView).Name, new DialogParameters($"btnwidth={BtnHoldWidth.ToString("F2")}&btnmargin={vipNull.ToString("F2")}"), new Action<IDialogResult>((dr) =>
            {
                SetTextFocus();
            }));
        }

        /// <summary>
        /// 更多菜单
        /// </summary>
        private void MoreMethod()
        {
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // Both menus are closed and MoreDialog opens; its result is ignored.
            dialogService.ShowDialog(
                 typeof(MoreDialog).Name,
                 new Action<IDialogResult>((dr) =>
                 {

                 }));
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteItemMethod()
        {
            // The request carries only the token and operate "2", so the server decides which cart
            // line it applies to.
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            model.operate = "2";

            var respond = dataService.OrderOperate(model);
            // A null response falls through to the final tip branch. Permission data is re-parsed
            // from its JSON text as a string dictionary; both auth_type and auth_name must be
            // present, otherwise nothing is shown.
            if (respond != null&& respond.Code==CodeType.Success)
            {
                RefreshCart(null);
            }
            else if(respond != null && respond.Code == CodeType.Permission)
            {
                if (respond.Data != null)
                {
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(respond.Data.ToString());
                    if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                    {
                        var auth_name = dic["auth_name"];
                        var auth_type = dic["auth_type"];
                        string value = "";
                        dialogService.ShowDialog("AuthorizeDialog",
                            new DialogParameters($"type={auth_type}&value={value}&name={auth_name}"), (drs) =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                // Approval resends the same request by calling the method again;
                                // another permission refusal would open the authorization dialog
                                // again.
                                DeleteItemMethod();
                            }
                        });
                    }
                }
            }
            else
            {
                dialogService.ShowDialog("TipsDialog",
                            new DialogParameters(
                                $"icontype=warn&title=&message={respond?.Message}&text={Controls.Properties.Lang.bt_understand}"));
            }
        }


        /// <summary>
        /// 赠送
        /// </summary>
        private void GiveItemMethod()
        {
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            // Operate "5" follows the same success, permission-retry and failure pattern as
            // delete.
            model.operate = "5";

            var respond = dataService.OrderOperate(model);
            if (respond.Code == CodeType.Success)
            {
                RefreshCart(null);
            }
            else if (respond.Code == CodeType.Permission)
            {
                if (respond.Data != null)
                {
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(respond.Data.ToString());
                    if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                    {
                        var auth_name = dic["auth_name"];
                        var auth_type = dic["auth_type"];
                        string value = "";
                        dialogService.ShowDialog("AuthorizeDialog",
                            new DialogParameters($"type={auth_type}&value={value}&name={auth_name}"), (drs) =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                GiveItemMethod();
                            }
                        });
                    }
                }
            }
            else
            {
                // Failures here use the non-modal Show rather than ShowDialog, with the
                // gift-failure title.
                dialogService.Show("TipsDialog",
                            new DialogParameters(
                                $"icontype=fail&title={Lang.label_gift_fail}&message={respond.Message}&text={Controls.Properties.Lang.bt_understand}"));
            }
        }
        /// <summary>
        ///  其他操作：改价
        /// </summary>
        private void ItemOther(string code)
        {
            // Opens the item-edit dialog for the given code. Only a Yes result reloads the cart
            // and clears the input text, so a cancel keeps what was typed.
            dialogService.ShowDialog(typeof(ModifyItemDialog).Name,
                new DialogParameters(
                    $"code={code}"),
                new Action<IDialogResult>((dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        RefreshCart(null);
                        ClearText();
                    }
                }));
        }



    }
}
