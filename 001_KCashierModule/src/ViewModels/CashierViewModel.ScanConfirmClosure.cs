/*
 * Handles the answer to a confirmation dialog after a scan. On Yes, it builds an order-input
 * request from the held code, the net weight and, if obj is an InputModel, its price and
 * salesperson. It sends the request through dps.dataService.OrderInput, reacts to the result code,
 * and then sends any returned labels to the label printer. On any other answer it only clears
 * GlobalClass.BoxWeight, so on both paths the box weight is not carried into a later call.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Controls;
using K.Core.Common;
using K.Core.Events;
using K.Logs;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Ai;
using J.Wpf.Services.Dialogs;
using System.Windows;
using System.Windows.Forms;
using K.Model.Dtos;
using K.CashierModule.Models.Dialogs.ShareMultipleRedPacket;
using K.CashierModule.ViewModels.Dialogs.ShareMultipleRedPacket;
using K.CashierModule.Views.Dialogs.ShareMultipleRedPacket;
using K.Core.ViewModels;
using K.Controls.Helpers;
using K.Hardware;
using K.Networking.Clients;
using NLog;
using K.Model;
using System.Runtime.InteropServices;
using NLog.Fluent;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.Views.Dialogs.ChangeICCard;
using PaymentRecordParamModel = K.Model.Responses.PaymentRecordParamModel;
using System.Diagnostics;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        private sealed partial class gi
        {
            /// <summary>
            /// Acts only on ButtonResult.Yes; every other result falls through to the else branch.
            /// </summary>
            internal void dpt(global::J.Wpf.Services.Dialogs.IDialogResult dr)
            {
                if (dr.Result == global::J.Wpf.Services.Dialogs.ButtonResult.Yes)
                {
                    InputModel inputModel = new InputModel();
                    inputModel.token = GlobalClass.User.Token;
                    inputModel.scene = "1";
                    string text;
                    // Chooses the code text: code alone if Weight is empty; code, "{#}" and the
                    // raw Weight if either weight fails to parse or BoxWeight is blank; otherwise
                    // the net weight to three decimals. Example: Weight "1.250" and BoxWeight
                    // "0.200" give code + "{#}1.050".
                    text = ((!string.IsNullOrEmpty(GlobalClass.Weight)) ? ((!double.TryParse(GlobalClass.Weight, out var dt) || string.IsNullOrWhiteSpace(GlobalClass.BoxWeight) || !double.TryParse(GlobalClass.BoxWeight, out var result)) ? (code + "{#}" + GlobalClass.Weight) : (code + "{#}" + (dt - result).ToString("F3"))) : code);
                    inputModel.code = text;
                    inputModel.way = "3";
                    // Cleared before the request is sent, so the box weight is dropped even if
                    // OrderInput fails.
                    GlobalClass.BoxWeight = string.Empty;
                    InputModel inputModel2 = obj as InputModel;
                    // When obj is an InputModel, its price and salesperson are copied and
                    // is_add_item_price is set to "1".
                    if (inputModel2 != null)
                    {
                        inputModel.is_add_item_price = "1";
                        inputModel.in_price = inputModel2.in_price;
                        inputModel.in_saleman = inputModel2.in_saleman;
                    }
                    Response<InputDataModel> response = dps.dataService.OrderInput(inputModel);
                    if (response.Code == CodeType.Success)
                    {
                        // On success, publishes the cart refresh and the item-class clear events,
                        // then passes the returned AI codes to the AI feedback service.
                        dps.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        dps.eventAggregator.GetEvent<ItemClsAndItemClearEvent>().Publish();
                        dps._aiService.SetFeedBack(new SetFeedBackDto() { AICode = response.Data?.ai_code, AICodeNew = response.Data?.ai_code_new });
                    }
                    else if (response.Code == CodeType.PromotionFailure)
                    {
                        // Shows a non-modal tips dialog whose title, message and button text come
                        // from the response data.
                        dps.dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=" +response.Data?.title+ "&message=" +response.Data ?.message+ "&text=" +response.Data?.ok+ "&EnterKeyText=Esc"), null);
                    }
                    else if (response.Code == CodeType.Test)
                    {
                        // Shows a modal practice-mode notice; the callback ignores the result.
                        dps.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=练习模式提示&message=" + response.Message + "&text=练习收银"), delegate (global::J.Wpf.Services.Dialogs.IDialogResult drp)
                        {
                            _ = drp.Result;
                        });
                    }
                    else
                    {
                        // Uses the fixed failure text when the response carries no message.
                        dps.SetTopTips(IconTypes.fail, string.IsNullOrEmpty(response?.Message) ? "加购商品失败" : response?.Message);
                    }
                    // Runs after any result code, so labels returned with a failure or practice
                    // response are still handled.
                    if (response.Data != null && response.Data.print_label != null && response.Data.print_label.Count > 0)
                    {
                        dps.logger.Debug($"请求标签打印：{SerializationHelper.ToJSON(response.Data.print_label)}");
                        // Prints only when the device service reports Completed; otherwise only
                        // the status is logged and the labels are not printed.
                        if (dps._deviceClientService.Status == DeviceStatus.Completed)
                        {
                            dps._deviceClientService.PrinterLabel(response.Data.print_label);
                        }
                        else
                        {
                            dps.logger.Error($"标签纸打印失败, 设备服务状态：{dps._deviceClientService.Status}");
                        }
                    }
                }
                else
                {
                    GlobalClass.BoxWeight = string.Empty;
                }
            }
        }
    }
}
