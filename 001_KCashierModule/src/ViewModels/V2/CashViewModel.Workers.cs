/*
 * Runs the payment side of the cashier view model: finding an item's AI image, small cart
 * accessors, and the dialog callbacks and background workers for VIP quick pay, mobile pay and
 * UnionPay. VipFastPayWorker, UnionPayWorker and PrintPrePackWorker make blocking service calls
 * and then hand any UI work to a Dispatcher before showing dialogs or calling PayFinished. The
 * callbacks read the ButtonResult and dialog parameters and branch on the response CodeType. Each
 * branch either finishes the payment, retries through VipFastPay, VipPay or FastPayment with other
 * arguments, or reopens PaymentView. OnVipFastPayResult and OnVipFastPayPasswordClosed loop back
 * into VipFastPay with "0" or "1".
 */
using J.Wpf.Regions;
using K.CashierModule.Helpers;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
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
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Looks in three places in turn: a local file named after the item key under AiPicPath,
        /// then the Path of the matching AiMatchImages entry if that file exists, then that entry's
        /// Url. For key "123" it checks AiPicPath\123.jpg first.
        /// </summary>
        private void SetItemAiImage(Item item)
        {
            string text = Path.Combine(GlobalClass.AiPicPath, item.Key + ".jpg");
            if (FileHelper.IsImageExist(text))
            {
                item.AiImageUrl = text;
            }
            else
            {
                // FirstOrDefault takes the first entry with an equal Key, so any later duplicates
                // are ignored.
                AIMatchImage aImatchImage = GlobalClass.AiMatchImages.FirstOrDefault((AIMatchImage x) => x.Key == item.Key);
                if (aImatchImage != null && !string.IsNullOrEmpty(aImatchImage.Path) && FileHelper.IsImageExist(aImatchImage.Path))
                {
                    item.AiImageUrl = aImatchImage.Path;
                }
                else
                {
                    // If no entry matched, aImatchImage is null and ?. yields null, which clears
                    // any earlier AiImageUrl.
                    item.AiImageUrl = aImatchImage?.Url;
                }
            }
        }

        private string GetCartCode(OrderCartListModel p)
        {
            return p.Code;
        }

        private string GetCartName(OrderCartListModel p)
        {
            return p.Name;
        }

        private decimal GetCartQty(OrderCartListModel p)
        {
            // Math.Abs makes negative quantities positive, so a Qty of -2 comes back as 2.
            return Math.Abs(Convert.ToDecimal(p.Qty));
        }

        private decimal GetCartPrice(OrderCartListModel p)
        {
            return Math.Abs(Convert.ToDecimal(p.Price));
        }

        /// <summary>
        /// The ref values are changed only when the dialog returns Yes, so callers keep their
        /// defaults on any other result.
        /// </summary>
        private void ReadVipQuickPayOptions(IDialogResult dr, ref bool isVipQuickPay, ref bool memberCodePay)
        {
            if (dr.Result == ButtonResult.Yes)
            {
                isVipQuickPay = dr.Parameters.GetValue<bool>("isVipQuickPay");
                memberCodePay = dr.Parameters.GetValue<bool>("member_code_pay");
            }
        }

        /// <summary>
        /// Yes goes to FastPayment with a fixed code string. Any other result, including cancel,
        /// falls back to VipPay with the flag and number the caller passed.
        /// </summary>
        private void OnVipPayChoiceClosed(IDialogResult drm, bool isVipQuickPay, string vipNo)
        {
            if (drm.Result == ButtonResult.Yes)
            {
                this.FastPayment("#`2.9#`");
            }
            else
            {
                this.VipPay(isVipQuickPay, vipNo);
            }
        }

        private void PrintPrePackWorker(Response<ChangePriceTagDataModel> resultPriceTag)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            this.logger?.Info("PaymentViewModel-开始预包装打印");
            // Both print arguments use null propagation, so a null response or null Data passes
            // nulls to PrintPrePack instead of throwing here.
            this.print.PrintPrePack(resultPriceTag?.Data?.print_stick_txt_data, resultPriceTag?.Data?.print_stick_column_data);
            this.logger?.Info("PaymentViewModel-结束预包装打印");
            stopwatch.Stop();
        }

        /// <summary>
        /// Runs off the UI thread. The blocking VipFastPay call happens here, then
        /// Dispatcher.Invoke on the view waits while OnVipFastPayResult runs on the UI thread. The
        /// loading indicator is hidden on both the normal and exception paths. Exceptions are
        /// swallowed and show no dialog.
        /// </summary>
        private void VipFastPayWorker(string isVerifiedPsw)
        {
            try
            {
                Response<PayDataModel> result = this.dataService.VipFastPay(isVerifiedPsw);
                this.DataModel.ShowPayLoadingVis = Visibility.Collapsed;
                this.CurrentView.Dispatcher.Invoke(new Action(() => this.OnVipFastPayResult(result)));
            }
            catch (Exception)
            {
                this.DataModel.ShowPayLoadingVis = Visibility.Collapsed;
            }
        }

        private void OnVipFastPayResult(Response<PayDataModel> result)
        {
            if (result == null)
            {
                return;
            }
            if (result.Code == CodeType.Success)
            {
                // On Success it branches on vip_fast_operate. "100" finishes the payment. "200"
                // and "400" open VipPay with the quick flag false and true. "300" queries the
                // member again and retries with "0" only when a VIP number is present. "500" runs
                // whole-item gift pay. Any other value does nothing.
                switch (result.Data.vip_fast_operate)
                {
                    case "100":
                        this.PayFinished(result.Data, false);
                        break;
                    case "200":
                        this.VipPay(false, this.DataModel.VipNo);
                        break;
                    case "300":
                        this.VipQueryMethod();
                        if (!string.IsNullOrEmpty(this.DataModel.HasVip ? this.DataModel.VipNo : string.Empty))
                        {
                            this.VipFastPay("0");
                        }
                        break;
                    case "400":
                        this.VipPay(true, this.DataModel.VipNo);
                        break;
                    case "500":
                        this.WholeItemGiftPay();
                        break;
                }
                return;
            }
            if (result.Code == CodeType.会员有密)
            {
                // Opens the password dialog with the current total and VIP number. On OK,
                // OnVipFastPayPasswordClosed retries VipFastPay with "1".
                this.dialogService.ShowDialog(typeof(VipPayPwdView).Name, new DialogParameters("amt=" + this.DataModel.Total + "&vipno=" + this.DataModel.VipNo + "&scene_str=0"), this.OnVipFastPayPasswordClosed);
                return;
            }
            if (result.Code == CodeType.会员支付失败)
            {
                this.PayVipFail(result);
                return;
            }
            if (result.Code == CodeType.礼券金额超过使用限制)
            {
                this.PayVoucherFail(result);
                return;
            }
            if (result.Code == CodeType.积分兑换失败)
            {
                this.PayIntegralExchangeFail();
                return;
            }
            // Any code not handled above falls through to a generic failure tip, after the "{!}"
            // marker is stripped from the message.
            result.Message = result.Message.Replace("{!}", "");
            this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result.Message + "&text=" + Lang.bt_understand), null);
        }

        private void OnVipFastPayPasswordClosed(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.OK)
            {
                this.VipFastPay("1");
            }
        }

        /// <summary>
        /// Clears isVipFastPay. The Task argument only fits a continuation signature, and its
        /// outcome is not read.
        /// </summary>
        private void OnVipFastPayCompleted(Task t)
        {
            this.DataModel.isVipFastPay = false;
        }

        /// <summary>
        /// Retry only reopens PaymentView. Otherwise the "result" parameter holds JSON, which goes
        /// through ReplaceOrRestoreExceptionString with false before it is deserialised. Both paths
        /// end in SetTextFocus.
        /// </summary>
        private void OnMobilePayClosed(IDialogResult dr, string codeStr)
        {
            if (dr.Result == ButtonResult.Retry)
            {
                this.dialogService.ShowDialog(typeof(PaymentView).Name);
            }
            else
            {
                string text = dr.Parameters.GetValue<string>("result");
                text = CommHelper.ReplaceOrRestoreExceptionString(text, false);
                if (!string.IsNullOrEmpty(text))
                {
                    Response<PayDataModel> result = JsonConvert.DeserializeObject<Response<PayDataModel>>(text);
                    if (result != null && result.Code == CodeType.Success)
                    {
                        this.logger?.Info("移动支付完成");
                        // Success with Finished other than "1" only writes the log line and does
                        // not finish the payment.
                        if (result.Data.Finished == "1")
                        {
                            this.PayFinished(result, true);
                        }
                    }
                    else
                    {
                        if (result != null && result.Code == CodeType.会员有密)
                        {
                            this.logger.Info("微信付款码识别会员,会员资产密码效验");
                            // Takes the amount from the response data when present, otherwise the
                            // cart total. The same value goes into the password dialog and the
                            // retry string.
                            string vipAmount = result.Data?.amount ?? this.DataModel.Total;
                            this.dialogService.ShowDialog(typeof(VipPayPwdView).Name, new DialogParameters("amt=" + vipAmount + "&vipno=" + this.DataModel.VipNo + "&scene_str=0"), delegate (IDialogResult drPwd)
                            {
                                if (drPwd.Result == ButtonResult.OK)
                                {
                                    // For codeStr "C" and vipAmount "10" this builds
                                    // "C#`2.2#`2#`1#`10". The cancel branch refreshes the cart
                                    // first and sends 2 in the fourth field with no amount.
                                    this.FastPayment(string.Format("{0}#`{1}#`{2}#`{3}#`{4}", codeStr, 2.2, 2, 1, vipAmount));
                                }
                                else
                                {
                                    this.RefreshCart(null);
                                    this.FastPayment(string.Format("{0}#`{1}#`{2}#`{3}", codeStr, 2.2, 2, 2));
                                }
                            });
                        }
                        else
                        {
                            // Code 505 (VipFullPayDiscountFail) reopens PaymentView with the
                            // scanned code and the vipFullPay source, and the closing callback is
                            // intentionally empty.
                            if (result != null && result.Code == CodeType.VipFullPayDiscountFail)
                            {
                                this.dialogService.ShowDialog("PaymentView", new DialogParameters("inputCode=" + codeStr + "&inputSrc=vipFullPay"), delegate (IDialogResult br)
                                {
                                });
                            }
                            else
                            {
                                if (result != null && result.Code == CodeType.礼券金额超过使用限制)
                                {
                                    // For a voucher over its limit: a voice prompt, voucher
                                    // failure handling, then PaymentView opens again.
                                    this.voiceService?.Speaking(VoiceEnum.SCPts);
                                    this.FastPayVoucherFail(result);
                                    this.dialogService.ShowDialog(typeof(PaymentView).Name);
                                }
                                else
                                {
                                    // Any other failure gives a voice prompt and a tip dialog with
                                    // Esc as its Enter key text, then reopens PaymentView.
                                    this.voiceService?.Speaking(VoiceEnum.SCPts);
                                    this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                                    this.dialogService.ShowDialog(typeof(PaymentView).Name);
                                }
                            }
                        }
                    }
                }
            }
            this.SetTextFocus();
        }

        /// <summary>
        /// Runs off the UI thread. It calls UnionPayFunc with "A", the total, the order id and the
        /// scanned code. On Status 1 it may print a slip, then reports the payment to the server
        /// through OrderPay with operate "50.1". UI work is queued with BeginInvoke and not waited
        /// on. The finally block always queues closing the loading view, even after an exception.
        /// </summary>
        private void UnionPayWorker(string orderid, string codeStr, UnionRequestModel goodsData)
        {
            try
            {
                UnionPayResult result = UnionPayHelper.UnionPayFunc("A", this.DataModel.Total, orderid, codeStr, goodsData);
                // IsEnable comes back as soon as UnionPayFunc returns, whatever the outcome. If
                // the call throws, this line is skipped.
                this.DataModel.IsEnable = true;
                if (result.Status == 1)
                {
                    if (!string.IsNullOrEmpty(result?.PrintName) && GlobalClass.IsPrintUnionPay)
                    {
                        this.print.PrintUnionPay(result.PrintName);
                    }
                    PayModel payModel = new PayModel();
                    payModel.token = GlobalClass.User.Token;
                    payModel.operate = "50.1";
                    // The amount comes from the UnionPay result, not DataModel.Total. pay_order
                    // and pay_no take the flow number and pay number that UnionPay returned.
                    payModel.amount = result.Amt;
                    payModel.pay_local_order = "123456789";
                    payModel.pay_order = result.FlowNo;
                    payModel.pay_no = result.PayNo;
                    Response<PayDataModel> payresult = this.dataService.OrderPay(payModel);
                    if (payresult != null && payresult.Code == CodeType.Success)
                    {
                        this.logger?.Info("移动支付完成");
                        if (payresult.Data.Finished == "1")
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The double-screen refresh is published before PayFinished, in
                                // the same UI-thread action.
                                this.eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(payresult.Data);
                                this.PayFinished(payresult, true);
                            }));
                        }
                    }
                    else if (payresult.Code == CodeType.PayUploadFail)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // After a UnionPay success, PayUploadFail shows the
                            // order-saving-failure title instead of the pay-failure title.
                            this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + payresult?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }));
                    }
                    else
                    {
                        this.logger?.Info("银联快捷支付失败:" + payresult.Message);
                        this.voiceService?.Speaking(VoiceEnum.SCPts);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + payresult.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }));
                    }
                }
                else
                {
                    this.logger?.Info("银联快捷支付失败:" + result.Msg);
                    this.voiceService?.Speaking(VoiceEnum.SCPts);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        // After the failure tip, a background task sends the flow number and "0"
                        // to UnionPayFail. Nothing waits on it or reads its result.
                        Task.Factory.StartNew(() => this.dataService.UnionPayFail(result.FlowNo, "0"));
                        this.SetTextFocus();
                    }));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from UnionPayFunc or OrderPay are shown as a plain message box on the
                // UI thread.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.ShowMessage(ex.Message, Lang.label_tips, Lang.bt_ok);
                }));
            }
            finally
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(ShowLoadingView.CloseCloading));
            }
        }
    }
}
