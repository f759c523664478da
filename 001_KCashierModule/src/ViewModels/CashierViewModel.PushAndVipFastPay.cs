/*
 * Handles the cashier screen's actions: holding and restoring sales, item lookup, opening the
 * back-office web page, takeout order handling, data pushed from the server, exit checks, and
 * member quick payment with its failure dialogs. Most actions call dataService synchronously with
 * GlobalClass.User.Token. They report through SetTopTips or through dialogs whose parameters are
 * one string of key=value pairs joined by '&'. Pushed data arrives as a plain object and is routed
 * by runtime type; the handlers store takeout counts and the heartbeat in GlobalClass, and
 * RefreshTakeoutInfo and RefreshHeartInfo copy them into CashierModel. VipFastPay sends its
 * request on a background task and handles the answer in a continuation on the captured UI
 * context, calling itself again on PIN errors. The failure dialogs either finish the payment from
 * the response the dialog returns, or send an OrderPay cancel request and then refresh the cart or
 * reopen member payment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using K.CashierModule.Helpers;
using K.Model;
using K.Model.Requests;
using Mapster;



namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {

        #region 收银机

        /// <summary>
        /// 挂单
        /// </summary>
        private void HandOrder()
        {
            // The warning needs both an empty cart and a hold number of "0", which is trimmed
            // first, so " 0 " also counts. An empty cart with any other hold number goes on to the
            // restore branch below.
            if (CashierModel.SaleItemList.Count == 0 && CashierModel.HoldNumber.Trim() == "0")
            {
                SetTopTips(IconTypes.warn, "销售列表无商品，挂单操作无效");
                return;
            }


            //挂单
            if (CashierModel.SaleItemList.Count > 0)
            {
                logger?.Info("开始挂单");
                // IsHanding is raised before the synchronous request and stays raised on success.
                // Only a non-success answer lowers it straight away.
                CashierModel.IsHanding = true;
                var response = dataService.OrderHang(GlobalClass.User.Token);
                // 未挂成（须授权、失败）：不等购物车刷新，改行的快捷键即可再用
                if (response?.Code != CodeType.Success) CashierModel.IsHanding = false;
                if (response?.Code == CodeType.Success)
                {
                    // A missing or empty Hang_Id is shown as "1". For example, a success whose
                    // Data is null shows "挂单成功,单号:1".
                    string holdNumber = string.IsNullOrEmpty(response.Data?.Hang_Id) ? "1" : response.Data?.Hang_Id;
                    SetTopTips(IconTypes.success, $"挂单成功,单号:{holdNumber}");
                    eventAggregator.GetEvent<ShowAnimationEvent>().Publish("Hold");
                    //重新加载会员信息
                    if (CashierModel.HasVip)
                    {
                        // Member info is reloaded only when a member is attached, but
                        // InitVipBilling runs after every successful hold.
                        UpdateVipInfo();
                    }

                    InitVipBilling();
                }
                else if (response?.Code == CodeType.ParameterError)
                {
                    // A ParameterError with Data opens the authorization dialog. A ParameterError
                    // with null Data ends here without any tip or dialog.
                    if (response.Data != null)
                    {
                        //授权
                        string auth_name = response.Data?.auth_name;
                        string auth_type = response.Data?.auth_type;
                        string auth_value = "";
                        // auth_value is always empty here. On Yes, HandOrder runs again from the
                        // top and re-checks the cart before retrying the hold. Any other result
                        // leaves the cart untouched.
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                HandOrder();
                            }
                        });
                    }
                }
                else
                {
                    // Because the message is joined with '+', a null response still opens the
                    // dialog, only with an empty message.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=挂单失败&message=" + response?.Message + "&text=我知道了"), null);
                }
            }
            //取单
            else if (!string.IsNullOrEmpty(CashierModel.HoldNumber))
            {
                // This branch runs only when the cart is empty and the hold number is neither
                // empty nor "0"; the "0" case returned at the top.
                logger?.Info("开始取单");

                //取单编号为1，取最近那条挂单数据
                if (CashierModel.HoldNumber.Trim() == "1")
                {
                    //订单查询
                    var response = dataService.RestoreOrderOne(GlobalClass.User.Token);
                    // On success the restored order is shown by reloading the cart. On failure the
                    // dialog shows the server message, which is empty if the response is null.
                    if (response?.Code == CodeType.Success)
                    {
                        //显示销售列表
                        RefreshCart();
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=取单失败&message=" + response?.Message + "&text=我知道了&EnterKeyText=Esc"), null);
                    }
                }

                else
                {
                    // The hold dialog is placed from button widths written with two decimals. For
                    // example, BtnVipWidth 120 and BtnHoldWidth 95.5 give
                    // "btnwidth=95.50&btnmargin=100.00".
                    double width = BtnVipWidth - 20;
                    dialogService.ShowDialog(nameof(HoldView), new DialogParameters("btnwidth=" + BtnHoldWidth.ToString("F2") + "&btnmargin=" + width.ToString("F2")), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            try
                            {
                                // The returned value is parsed as a JSON object, and only a
                                // non-empty valid_stock_msg is shown as a restore failure.
                                // Malformed JSON throws and is only logged by the catch below.
                                string param_value = dr.Parameters.GetValue<string>("value");
                                // The dialog may return Yes with no value. Then only focus is
                                // restored.
                                if (!string.IsNullOrEmpty(param_value))
                                {
                                    JObject obj = JsonConvert.DeserializeObject<JObject>(param_value);
                                    if (obj.ContainsKey("valid_stock_msg"))
                                    {
                                        if (!string.IsNullOrEmpty(obj["valid_stock_msg"]?.ToString()))
                                        {
                                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=取单失败&message=" + obj["valid_stock_msg"].ToString() + "&text=我知道了&EnterKeyText=Esc"), null);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                logger?.Info("取单异常:" + ex.Message);
                            }
                        }
                        // Focus is restored for every dialog result, including cancel and the case
                        // where parsing threw, because this call sits outside the try.
                        ExecuseGetFocuseAction();
                    });
                }
            }

            // The settings panel is closed on every path that reaches the end. The early
            // empty-cart warning returns before this and leaves the panel as it was.
            CashierModel.IsShowSetting = false;
        }


        /// <summary>
        /// 查询商品
        /// </summary>
        private void QueryItem()
        {
            // The margin here is the sum of both button widths. For example, 120 + 95.5 is sent as
            // "btnmargin=215.50", with btnwidth still the hold button width.
            double width = BtnVipWidth + BtnHoldWidth;
            dialogService.ShowDialog(nameof(QueryItemView), new DialogParameters("btnwidth=" + BtnHoldWidth.ToString("F2") + "&btnmargin=" + width.ToString("F2")), dr =>
            {
                ExecuseGetFocuseAction();
            });

            CashierModel.IsShowSetting = false; ;
        }

        /// <summary>
        /// 调用本地浏览器访问CRM
        /// </summary>
        private void WebMethod()
        {
            CashierModel.IsShowSetting = false;
            var erp_response = dataService.ErpUrl(GlobalClass.User.Token);
            if (erp_response != null && erp_response.Code == CodeType.Success)
            {
                // IsActive is cleared on any successful answer, even when the URL below is
                // rejected and no browser opens.
                GlobalClass.IsActive = false;
                string url = erp_response.Data.url;
                // Only absolute http or https addresses are opened, through the shell's default
                // handler. Other schemes, relative strings and null are dropped without a tip.
                if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                }
            }
            else
            {
                SetTopTips(IconTypes.warn, erp_response?.Message);
            }
        }

        /// <summary>
        /// 取单管理
        /// </summary>
        /// <param name="args"></param>
        private void TakeShowMethod(FunctionEventArgs<string> args)
        {
            bool isreturn = false;
            var lisrts = new List<string>();
            var msg = "";
            // Result code 0 opens TakeOrderNewView first, and the method then goes on to the
            // practice check and TakeOrderDialog, so both dialogs are requested. Code -2 warns and
            // stops. Any other code skips straight to the practice check.
            var rsltcd = GetTakeOutOrder("1", out msg, out lisrts);
            if (rsltcd == 0)
            {
                dialogService.ShowDialog(nameof(TakeOrderNewView), new DialogParameters(""), new Action<IDialogResult>(dos =>
                {

                }));
            }
            else
            {
                if (rsltcd == -2)
                {
                    SetTopTips(IconTypes.warn, "获取漏单接口错误，" + msg);
                    isreturn = true;
                }
            }
            if (isreturn)
            {
                return;
            }

            // The practice-mode check comes after the order check, so in practice mode
            // TakeOrderNewView can still be requested before this warning.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }

            // args.Info is passed through unchanged as the dialog's state parameter, and the
            // dialog's result is ignored.
            dialogService.ShowDialog(nameof(TakeOrderDialog), new DialogParameters("state=" + args.Info), drs =>
            {

            });
        }

        /// <summary>
        /// 自动打印开关
        /// </summary>
        /// <param name="args"></param>
        private void AutoPrintMethod(FunctionEventArgs<bool> args)
        {
            // The setting is saved to config as "1" or "0" and mirrored in GlobalClass.
            // RefreshTakeoutPushInfo reads GlobalClass.IsAutoPrint for the next pushed order.
            ConfigHelper.WriteValue("IsPrintTogleBtn", args.Info ? "1" : "0");
            GlobalClass.IsAutoPrint = args.Info;
        }

        /// <summary>
        /// 刷新外卖运行信息
        /// </summary>
        private void RefreshTakeoutInfo()
        {
            // Visibility flags are copied from GlobalClass. TakeoutBallWillShow_new is always the
            // opposite of TakeoutBallWillShow.
            CashierModel.TakeoutBallShow = GlobalClass.TakeoutBallShow ? Visibility.Visible : Visibility.Collapsed;
            CashierModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
            CashierModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            logger?.Info(string.Format("悬浮球Y轴：{0}", CashierModel.TakeoutBall_Y)); //监控什么时候会跳回右下角
            CashierModel.IsPrint = GlobalClass.IsAutoPrint;
            // The counts are the strings RefreshTakeoutPushInfo stores in GlobalClass, each passed
            // through NumExceed before display.
            CashierModel.ProcessedCount = NumExceed(GlobalClass.TakeProcessedCount);
            CashierModel.PickupCount = NumExceed(GlobalClass.TakePickupCount);
        }

        /// <summary>
        /// 处理推送数据：心跳、外卖、视频叠加、消息通知
        /// </summary>
        /// <param name="obj"></param>
        private void UpdateWebsocketPushData(object obj)
        {
            // Pushed objects are dispatched by runtime type. Any other type, and null, match no
            // branch and are ignored.
            if (obj is HeartbeatDataModel HeartbeatDatValue)
            {
                GlobalClass.HeartbeatData = HeartbeatDatValue;
                RefreshHeartInfo();
                //刷新系统时间
                DateTime nowTime = DateHelper.Instance().Restart(HeartbeatDatValue?.Now);
                SetSystemTime(nowTime);
            }
            else if (obj is TakeModel takeModel)
            {
                RefreshTakeoutPushInfo(takeModel);
            }
            else if (obj is VideoSupModel videoSupModel)
            {
                RefreshVideoSuperposerInfo(videoSupModel);
            }
            else if (obj is MessageInfo messageModel)
            {
                UpdateMessage(messageModel);
            }
        }






        /// <summary>
        /// 刷新心跳组返回的运行信息
        /// </summary>
        private void RefreshHeartInfo()
        {
            CashierModel.MessageCount = GlobalClass.HeartbeatData?.Notify_new;  //通知信息数量
            CashierModel.IsOnline = GlobalClass.HeartbeatData.Online_status == "1";//在线

            //显示更新按钮
            if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
            {
                // The upgrade copy runs off the UI thread. The lock and the isUpgradeComlete flag
                // let only one heartbeat copy the file, and the flag is set only after the copy
                // returns. If the copy throws, the flag stays false and a later heartbeat with a
                // path tries again.
                TaskExHelper.Run(() =>
                {
                    lock (UpgradeLock)
                    {
                        if (!isUpgradeComlete) //必须Copy成功才能更新
                        {
                            logger?.Info("当前升级文件路径:" + GlobalClass.HeartbeatData?.Upgrade_file_path);
                            CopyUpdateExeToLocal(GlobalClass.HeartbeatData?.Upgrade_file_path);
                            isUpgradeComlete = true;
                        }
                    }
                    CashierModel.HasUpdate = true;
                }, null);
            }
            else
            {
                // A heartbeat without an upgrade path hides the update button again, so it follows
                // the latest heartbeat.
                CashierModel.HasUpdate = false;
            }
        }

        /// <summary>
        /// 设置系统时间
        /// </summary>
        private void SetSystemTime(DateTime time)
        {
            string msg = string.Empty;
            // SetSystemTime reports success as a bool and may fill msg by ref. A failure with an
            // empty msg logs nothing.
            if (SystemTimeHelper.SetSystemTime(time, ref msg))
            {
                logger.Info($"系统时间自动设置为：{time}");
            }
            else if (!string.IsNullOrEmpty(msg))
            {
                logger.Info(msg);
            }
        }


        /// <summary>
        /// 刷新运行外卖推送，正在制作数，待取货数量等信息
        /// </summary>
        /// <param name="data"></param>
        private void RefreshTakeoutPushInfo(TakeModel data)
        {
            logger.Debug("推送外卖信息:" + data.ToString());
            if (data != null)
            {
                //刷新正在制作数量和待取货数量
                if (!string.IsNullOrEmpty(data.untreated_count) && !string.IsNullOrEmpty(data.wait_self_shipping_count))
                {
                    GlobalClass.TakeProcessedCount = data.untreated_count;
                    GlobalClass.TakePickupCount = data.wait_self_shipping_count;
                    RefreshTakeoutInfo();
                }
                //打印
                if (GlobalClass.IsAutoPrint)
                {
                    if (!string.IsNullOrEmpty(data.prints))
                    {
                        // Each comma-separated entry in prints is fetched and printed separately.
                        // A printNum of "0" or empty becomes "1". For example, "2" prints two
                        // copies numbered "1" and "2", and a negative count prints none.
                        var printers = data.prints.Split(',');

                        foreach (var item in printers)
                        {
                            var resultModel = dataService.TakePrintTemplate(GlobalClass.User.Token, item);
                            if (resultModel != null && resultModel.Code == CodeType.Success && resultModel.Data != null)
                            {
                                logger.Info("当前打印联数:" + resultModel.Data.printNum);
                                if (resultModel.Data.printNum == "0" || string.IsNullOrEmpty(resultModel.Data.printNum))
                                {
                                    resultModel.Data.printNum = "1";
                                }
                                int printnum = Convert.ToInt32(resultModel?.Data.printNum);
                                logger.Info("转换后打印联数:" + printnum);
                                for (int i = 0; i < printnum; i++)
                                {
                                    print?.PrintTakeOrder(resultModel.Data, (i + 1).ToString());
                                }
                            }
                        }
                    }
                }

                //语音
                if (!string.IsNullOrEmpty(data.voices))
                {
                    // Each comma-separated voice entry is passed to the speech service in order,
                    // whether or not auto print is on.
                    var voice = data.voices.Split(',');
                    foreach (var item in voice)
                    {
                        speech?.SpeechType(item);   //订单已更新，请及时打印【例如：D20220119230511192】
                    }
                }
                // A refresh value of "1" publishes NewTakeEvent with no payload, so its listeners
                // reload on their own.
                if (data.refresh == "1")
                {
                    eventAggregator.GetEvent<NewTakeEvent>().Publish();
                }
            }
        }
        /// <summary>
        /// When status is "1", the overlay text is cleared before any new message is shown, so a
        /// push with both replaces the text. A message without status "1" is shown without clearing
        /// first.
        /// </summary>
        private void RefreshVideoSuperposerInfo(VideoSupModel data)
        {
            logger.Debug("视频叠加信息：" + data.ToString());
            if (data != null)
            {
                if (!string.IsNullOrWhiteSpace(data.status) && data.status == "1")
                {
                    videoSuperposerService.ClearTxt();
                }
                if (!string.IsNullOrWhiteSpace(data.message))
                {
                    videoSuperposerService.Show(data.message, null);
                }
            }
        }




        /// <summary>
        /// 消息通知
        /// </summary>
        public void UpdateMessage(MessageInfo data)
        {
            logger.Debug("消息通知:" + data.ToString());
            if (data != null)
            {
                // Every non-null notice is shown as a success tip, even when its content is empty.
                SetTopTips(IconTypes.success, data?.content);

                if (!string.IsNullOrEmpty(data.file_path))
                {
                    // The downloaded file is imported as learning data only when
                    // DownLoadCopyAndZip returns a non-empty local path.
                    var local_path = _aiService.DownLoadCopyAndZip(data.file_path, "", false);
                    if (!string.IsNullOrEmpty(local_path))
                    {
                        _aiService.ImportLearningData(local_path);
                    }

                }
                if (!string.IsNullOrEmpty(data.pic_file_path))
                {
                    // The picture is fetched into the application base directory with the flag set
                    // to true, and the returned path is not used.
                    _aiService.DownLoadCopyAndZip(data.pic_file_path, AppDomain.CurrentDomain.BaseDirectory, true);
                }
            }
        }



        /// <summary>
        /// 更多
        /// </summary>
        private void More()
        {
            CashierModel.IsShowSetting = false;
            // The More dialog's result is ignored, and focus is not restored afterwards.
            dialogService.ShowDialog(nameof(MoreDialog), dr => { });
        }


        /// <summary>
        /// 判断挂单退出POS机操作
        /// </summary>
        /// <returns></returns>
        public bool verify(bool verifyitem, bool verifyhand, string oper)
        {
            if (verifyitem)
            {
                // A null model or null list compares as not equal to 0, so it blocks just like a
                // non-empty cart. The wording is chosen in order: prepackaged first, then return,
                // then sale.
                if (this.CashierModel?.SaleItemList?.Count != 0)
                {
                    string msg = "";
                    if (GlobalClass.IsPrePackType)
                    {
                        msg = "有预包装商品不允许" + oper;
                    }
                    else
                    {
                        msg = CashierModel.IsReturnType ? "有退货商品不允许" + oper : "有销售商品不允许" + oper;
                    }
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), dr =>
                    {
                        ExecuseGetFocuseAction();
                    });
                    return false;
                }
            }
            if (verifyhand)
            {
                // When hang_can_exit_pos is "1", the method returns true at once. Otherwise a
                // non-empty hang_pos_msg blocks with that text plus oper plus "操作！", and an empty
                // message lets the operation go on.
                if (GlobalClass.Config.hang_can_exit_pos == "1")
                {
                    return true;
                }
                else
                {
                    string temp = GlobalClass.Config.hang_pos_msg;
                    if (!string.IsNullOrEmpty(temp))
                    {
                        string msg = GlobalClass.Config.hang_pos_msg + oper + "操作！";
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), dr =>
                        {
                            ExecuseGetFocuseAction();
                        });
                        return false;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// The parameterless form always starts with isVerifiedPsw "0". The value "1" is passed
        /// only by the retry in the PIN-error branch.
        /// </summary>
        private void VipFastPay()
        {
            VipFastPay("0");
        }

        private void VipFastPay(string isVerifiedPsw)
        {
            // The loading overlay is shown before the background request. It is hidden in the
            // continuation, which is the only place the result is handled; it runs on the UI
            // thread (its dialogs and cart refresh need it), as V2's VipFastPayWorker does.
            CashierModel.ShowPayLoadingVis = Visibility.Visible;
            CashierModel.isVipFastPay = true;
            Task.Factory.StartNew(() =>
            {
                // Quotes in the item JSON are replaced by '^', as are the quotes around the total
                // and the entries. For example, a total of 12.5 with items [{"a":1}] gives
                // {"total":^12.50^,"entries":^[{^a^:1}]^}.
                string subject_values = "{\"total\":^" + CashierModel.OriginalTotalPrice.ToString("F2") + "^,\"entries\":^";
                string jlArrayStr = GlobalClass.SaleItemsJsonString;
                jlArrayStr = jlArrayStr.Replace("\"", "^");
                subject_values += jlArrayStr + "^}";

                var model = new POSDevicePayFormModel();
                model.token = GlobalClass.User.Token;
                model.qr_code = GlobalClass.VipInfo?.data?.barcode; //支付宝支付码
                model.wx_auth_code = GlobalClass.VipInfo?.data?.barcode;   //微信支付码
                // The amount uses default formatting while subject_values uses F2, so 12.5 is sent
                // as "12.5" here but as "12.50" in the total.
                model.amount = CashierModel.OriginalTotalPrice.ToString();
                model.pay_type = CashierModel.SelectHandOppayment?.id;
                model.pay_name = CashierModel.SelectHandOppayment?.name;
                model.vip_id = GlobalClass.VipInfo?.data?.Id;
                model.vip_name = GlobalClass.VipInfo?.data?.User_NickName;
                model.order_amount = model.amount;
                //存放会员折扣后的金额
                model.vip_paid_amount = CashierModel.OriginalTotalPrice.ToString();
                model.subject_values = subject_values;
                model.verified_pwd = isVerifiedPsw;
                return dataService.VipFastPay(model.verified_pwd);
            }).ContinueWith(t =>
            {

                CashierModel.ShowPayLoadingVis = Visibility.Collapsed;
                // 快捷支付已应答：结算键可再用（同 V2 的 OnVipFastPayCompleted）
                CashierModel.isVipFastPay = false;
                var result = t.Result;
                // Success goes to PayFinished through VipFastPayFinished. A ParameterError that
                // carries a picker is handled by neither the success nor the failure path.
                if (result?.Code == K.Model.Responses.CodeType.Success)
                {
                    VipFastPayFinished(result);
                }
                else if (result?.Code == K.Model.Responses.CodeType.ParameterError)
                {
                    // A ParameterError whose result is not a ResponsePickerModel makes picker null
                    // and goes to the failure handling.
                    var picker = result as ResponsePickerModel<object>;
                    if (picker?.Picker != null)
                    {

                    }
                    else
                    {
                        VipFastPayFail(result);
                    }
                }
                else if (result?.Code == K.Model.Responses.CodeType.PinError)
                {
                    // A PIN error whose message contains "，请重试" retries at once with "1" and no
                    // dialog. Any other PIN error asks for the member password, retries with "0"
                    // on OK, and restores focus for every result. Each retry shows the loading
                    // overlay again.
                    if (result.Message.Contains("，请重试"))
                    {
                        VipFastPay("1");
                    }
                    else
                    {
                        dialogService.ShowDialog("VipPayPasswordDialog", new DialogParameters("checktype=POS"), r =>
                        {
                            if (r.Result == ButtonResult.OK)
                            {
                                VipFastPay("0");
                            }
                            ExecuseGetFocuseAction();
                        });
                    }
                }
                else
                {
                    // Every other code ends here, including a null result, which shows an empty
                    // message.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=支付失败&message=" + result?.Message + "&text=我知道了&EnterKeyText=Esc"), null);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 会员快捷支付成功
        /// </summary>
        private void VipFastPayFinished(Response<PayDataModel> result)
        {
            // The false passed here differs from PayIntegralExchangeFail, which calls PayFinished
            // with true.
            PayFinished(result, false);
        }

        /// <summary>
        /// 会员快捷支付失败
        /// </summary>
        private void VipFastPayFail(Response<PayDataModel> result)
        {
            PayVipFail(result);
        }

        private void PayVoucherFail(Response<PayDataModel> result)
        {
            // A null result returns without a dialog. Otherwise the items are serialized and
            // passed through ReplaceOrRestoreExceptionString before being embedded in the
            // '&'-joined parameter string.
            if (result == null)
                return;
            var items_str = JsonConvert.SerializeObject(result.Data?.items);
            items_str = CommHelper.ReplaceOrRestoreExceptionString(items_str, true);
            dialogService.ShowDialog(nameof(VoucherPayFailView), new DialogParameters($"title={result.Data?.title}&message={result.Message}&eventtype={EventsType.VoucherDevice}&items={items_str}&onlineshowpay={result.Data?.online_show_pay}&onlinepayassist={result.Data?.online_pay_assist}&onlinepayamount={result.Data?.online_pay_amount}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    // '~#' in the returned JSON is turned back into '&' before parsing, since a
                    // raw '&' would split the '&'-joined parameter strings used for these dialogs.
                    var payResp = JsonConvert.DeserializeObject<Response<PayDataModel>>(dr.Parameters.GetValue<string>("result").Replace("~#", "&"));
                    // Completion is decided by the dialog's returned payResp.
                    if (payResp?.Data?.Finished == "1")//外卖支付继续POS外部支付
                    {
                        // On Yes, only Finished "1" completes the payment. Any other value, or an
                        // unparsable result, ends without further action.
                        PayFinished(payResp, false);
                    }

                }
                else
                {
                    //关闭并取消操作
                    PayModel parm = new PayModel();
                    parm.token = GlobalClass.User.Token;
                    // Cancel request with operate "802". On success, Finished "0" reloads the cart
                    // and any other Finished value reopens member payment. PinError moves to the
                    // member failure dialog. Any other failure shows the original result's
                    // message, with "{!}" removed, rather than the cancel response's message.
                    parm.operate = "802";
                    parm.scene = "0";
                    var response = dataService.OrderPay(parm);

                    if (response?.Code == CodeType.Success)
                    {
                        if (response.Data.Finished == "0")
                        {
                            RefreshCart();
                        }
                        else
                        {
                            VipPay(false);

                        }
                    }
                    else if (response?.Code == CodeType.PinError)
                    {
                        PayVipFail(response);
                    }
                    else
                    {
                        result.Message = result.Message.Replace("{!}", "");
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=支付失败&message=" + result.Message + "&text=我知道了&EnterKeyText=Esc"), null);
                    }
                }
            });
        }

        private void PayVipFail(Response<PayDataModel> result)
        {
            string mode = "";
            // The dialog wording and the isreturn flag both follow GlobalClass.IsReturnType: a
            // refund label with "1", or a payment label with "0".
            if (GlobalClass.IsReturnType)
            {
                mode = Lang.label_refunds;
            }
            else
            {
                mode = Lang.tip_payment;
            }
            string isreturn = GlobalClass.IsReturnType ? "1" : "0";
            dialogService.ShowDialog(nameof(VipPayFailView), new DialogParameters($"title={result.Data?.title}&message={result.Message}&amt={result.Data?.amount}&ispay=true&eventtype={EventsType.VipBalancePay}&con={mode}&isreturn={isreturn}&curscene=0&cancel_text={result.Data?.Cancel_Text}&ok={result.Data?.Ok}"
                ), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        var payResp = JsonConvert.DeserializeObject<Response<PayDataModel>>(dr.Parameters.GetValue<string>("result").Replace("~#", "&"));
                        if (payResp?.Data?.Finished == "1")//外卖支付继续POS外部支付
                        {
                            PayFinished(payResp, false);
                        }

                    }
                    else
                    {
                        //关闭并取消操作
                        PayModel parm = new PayModel();
                        parm.token = GlobalClass.User.Token;
                        // Cancel request with operate "801". A failed cancel shows its message
                        // with "{!}" removed, and VipPay(false) runs afterwards whether or not the
                        // cancel succeeded.
                        parm.operate = "801";
                        parm.scene = "0";
                        var response = dataService.OrderPay(parm);

                        if (response?.Code != CodeType.Success)
                        {
                            string failMessage = response?.Message?.Replace("{!}", "");
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=支付失败&message=" + failMessage + "&text=我知道了&EnterKeyText=Esc"), null);
                        }
                        VipPay(false);
                    }
                });
        }




        private void PayIntegralExchangeFail()
        {
            //关闭并取消操作
            PayModel parm = new PayModel();
            parm.token = GlobalClass.User.Token;
            // Cancel request with operate "99", amount "0" and an empty code.
            parm.operate = "99";
            parm.scene = "0";
            parm.amount = "0";
            parm.code = "";
            var response = dataService.OrderPay(parm);

            if (response?.Code == CodeType.Success)
            {
                // Only Finished "1" updates the customer display and completes the payment with
                // true. A success with any other Finished value does nothing further.
                if (response.Data.Finished == "1")//外卖支付继续POS外部支付
                {
                    eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(response.Data);
                    //处理支付结果
                    PayFinished(response, true);
                }
            }
            else if (response?.Code == CodeType.AmountSiteError)
            {
                // AmountSiteError shows a save-failure dialog, and SystemVoucher is passed on to
                // FastPayVoucherFail.
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=订单保存失败&message=" + response?.Message + "&text=我知道了&EnterKeyText=Esc"), null);
            }
            else if (response?.Code == CodeType.SystemVoucher)
            {
                FastPayVoucherFail(response);
            }
            else
            {
                // Any other code, including a null response, shows a dialog titled from
                // Data.title, which is empty when missing.
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + response?.Data?.title + "&EnterKeyText=Esc&message=" + response?.Message + "&text=我知道了"), null);
            }
        }
        #endregion
    }

}
