/*
 * Adapts the custom payment dialog to bank card payment. pay uses IsPaying to refuse re-entry. For
 * PayNo "50" it hands off to the base transfer flow. Otherwise it validates the input through the
 * data service and opens a wait dialog, and that dialog's callback decides whether this one
 * closes. A cancel or fail result from the wait dialog sets IsPayError, which turns a later
 * parameterless Close into a No result. OnDialogOpened resets the guard; for PayNo "50.2" it also
 * relabels the input as a payment-code field and clears IsPayError.
 */
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using K.Core.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class BankPayViewModel : CustomPayViewModel
    {
        public bool IsPaying { get; set; }
        public BankPayViewModel(J.Core.Ioc.IContainerExtension containerExtension) : base(containerExtension)
        {
        }

        public bool IsPayError { get; set; }
        /// <summary>
        /// For PayNo "50.2" the base data load is skipped; any other value loads exactly as the
        /// base class does.
        /// </summary>
        public override void LoadData()
        {
            if (CustomPayModel.PayNo != "50.2")
            {
                base.LoadData();
            }
        }
        public override void Close(IDialogResult dr)
        {
            // A close after a reported pay error with no explicit result becomes a No result, so
            // the caller sees the failure instead of receiving null.
            if (IsPayError && dr == null)
            {
                dr = new DialogResult(ButtonResult.No, new DialogParameters { });
            }
            base.Close(dr);
        }
        public override void pay(bool? isScan)
        {
            this.logger.Info($"银联支付触发:{IsPaying}");
            // Re-entry guard: a second trigger while a payment is in progress is logged and
            // dropped.
            if (IsPaying)
            {
                this.logger.Info("银联正在支付中，不允许重复支付");
                return;
            }
            try
            {
                this.logger.Info($"银联支付开始:{IsPaying}");
                IsPaying = true;
                if (CustomPayModel.PayNo == "50")//中行银联预付款走转账逻辑
                {
                    base.pay(isScan);//中行银联预付款走转账逻辑
                }
                else
                {
                    var result = dataService.UnionpayInput(CustomPayModel.Input);
                    if (result.Code == CodeType.Success)
                    {
                        // The wait dialog answers through this callback. No means it returned a
                        // payment result to inspect; any other result closes this dialog with it.
                        dialogService.ShowDialog("PayWaitDialog", new DialogParameters($"input={CustomPayModel.Input}&amt={CustomPayModel.OweAmt}&codetype={result.Data.assist}&inputview=payment&scene={Scene}&payno={CustomPayModel.PayNo}"), dr =>
                        {
                            //返回支付结果时进入处理逻辑
                            if (dr.Result == ButtonResult.No)
                            {
                                // The result JSON had '&' encoded as "~#" so it could travel in
                                // the parameter string; the '&' is restored before deserializing.
                                var resp = JsonConvert.DeserializeObject<Response<PayDataModel>>(dr.Parameters.GetValue<string>("result").Replace("~#", "&"));
                                // Cancel and fail codes keep this dialog open, show a failure tip
                                // and set IsPayError. Any other code closes the dialog with the
                                // wait dialog's result.
                                if (resp.Code == CodeType.OrderCancel || resp.Code == CodeType.Fail)//支付返回的错误提示请收银员退单（前端未超时），500 同样表示未知状态
                                {
                                    // 显示提示信息
                                    CommonShow("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={resp?.Message}&text={K.Controls.Properties.Lang.bt_understand}"), null);
                                    // 回退支付状态
                                    IsPayError = true;
                                }
                                else
                                {
                                    Close(dr);
                                }

                            }
                            else
                            {
                                Close(dr);
                            }
                        });

                    }
                    else
                    {
                        // Every "{!}" marker is removed from the server message before it is
                        // shown.
                        string msg = result.Message.Replace("{!}", "");//和业务沟通下来提示银行说的是：这样才属于订单的提示
                        CommonShow("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={msg}&text={K.Controls.Properties.Lang.bt_understand}"), null);

                    }
                }
            }
            catch (Exception e)
            {
                this.logger.Info($"银联支付异常,{e.Message}");
            }
            finally
            {
                // Cleared whenever pay returns, whether it finished normally, failed validation or
                // threw.
                IsPaying = false;
                this.logger.Info($"银联支付结束");
            }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Reset on each open, so a flag left over from an earlier session cannot block
            // payment.
            IsPaying = false;

            if (CustomPayModel.PayNo == "50.2")
            {
                CustomPayModel.Title = "付款码";
                CustomPayModel.ActualPayName = "付款码";
                CustomPayModel.TxtWaterMark = "请扫描或输入付款码";
                CustomPayModel.TxtRegexStr = "^[0-9]*$";
                IsPayError = false;
            }
        }
    }
}
