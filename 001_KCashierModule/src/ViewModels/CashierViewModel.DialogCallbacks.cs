/*
 * Handles the cashier screen's reweigh command, the callbacks that run after its confirm dialogs
 * close, and the startup routines for NFC payment, the XDD component, UnionPay, workspace hotkeys,
 * log upload and the upgrade handoff. Many methods call dataService with the logged-in user's
 * token from GlobalClass.User. On a Success code they write results into GlobalClass or refresh
 * the cart; failures show up as dialogs or log entries. The NFC pair shares _nfcService and the
 * preAmount field: NfcServiceInit must open and connect the reader before CallNfcCustomer does
 * anything, and preAmount keeps the last amount pushed so an unchanged total is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using Mapster;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using J.Core.Events;
using J.Core.Ioc;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Nfc;
using Label = System.Windows.Controls.Label;
using K.Model.Data;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 重新称重
        /// </summary>
        public void ReWeight()
        {
            // Closes the single-key menu first, then stops early when CheckWorkHotkeyMethod
            // returns false for the reweigh quick key.
            logger.Info("开始重新称重");
            //关闭单键菜单
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            //检查是否输入称重快捷键
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ReWeight)) return;
            // The target is the first cart line marked IsCheck. It is null when nothing is checked
            // or the list is null, and then an empty code is sent.
            var currentItem = this.CashierModel.SaleItemList?.FirstOrDefault(x => x.IsCheck);
            string code = "";
            string key = "";
            string aivoice;

            string itemName = "";
            if (currentItem != null)
            {
                key = currentItem.Key;
                itemName = currentItem.Code;
                // The server code joins the item key and the current scale reading with "{#}". For
                // example, key "A1" and weight "0.500" give "A1{#}0.500".
                code = key + "{#}" + GlobalClass.Weight;
            }

            InputModel input = new InputModel();
            input.token = GlobalClass.User.Token;
            input.code = code;
            logger.Info("重新称重商品[" + itemName + "]信息：" + code);
            var result = dataService.OrderReWeight(input);
            // The Assist value in the response picks a follow-up: "0.8", "0.6" and "0.10" each get
            // their own handling, and any other value falls through to the success sound.
            if (result.Code == CodeType.Success)
            {
                RefreshCart();
                aivoice = result.Data?.ai_voice;
                if (result.Data?.Assist == "0.8")
                {
                    // With Assist "0.8", the same key{#}weight code goes to ItemOther, and the
                    // method returns without the success sound.
                    ItemOther(currentItem.Key + "{#}" + GlobalClass.Weight);
                    return;
                }
                else if (result.Data?.Assist == "0.6")
                {
                    // With Assist "0.6", the round-up prompt opens for the key the server
                    // returned, and the method returns.
                    this.ShowRoundUp(result.Data?.key);
                    return;
                }
                else if (result.Data?.Assist == "0.10")
                {
                    // With Assist "0.10", the packing-box dialog opens for this key. Its callback
                    // acts only when the dialog closes with Yes and a box number is returned.
                    dialogService.ShowDialog(nameof(PackingBoxView), new DialogParameters($"code={key}"), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            var boxNo = dr.Parameters.GetValue<string>("boxno");
                            // The box is filled straight away only when the scale is stable and
                            // reads a positive value. decimal.Parse throws if Weight is not
                            // numeric.
                            if (GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) > 0)
                            {
                                var packBoxResult = dataService.AddBoxGoods(key, GlobalClass.Weight, boxNo);
                                aivoice = packBoxResult?.Data?.ai_voice;
                                // A failed box add shows the server message in PosSaveView and
                                // stops the callback.
                                if (packBoxResult.Code != CodeType.Success)
                                {
                                    dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=提示&msg= {packBoxResult.Message}&saveerror=1"), null);
                                    return;
                                }
                                else if (packBoxResult.Code == CodeType.Success)
                                {
                                    // After a successful box add, the round-up prompt opens only
                                    // when assist is "0.6" and operate is "0".
                                    if (packBoxResult.Data?.assist == "0.6")
                                    {
                                        if (packBoxResult.Data?.operate == "0")
                                        {
                                            this.ShowRoundUp(result.Data?.key);
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without a usable weight, a pending box item with no CurWeight is
                                // stored in the shared GlobalClass weight fields. ShowLoadingEvent
                                // is then published with Operate "1", so the weighing can finish
                                // later.
                                Item addBoxItem = new Item();
                                addBoxItem.Key = key;
                                addBoxItem.Result_BoxNo = boxNo;
                                addBoxItem.Result_AiNo = result.Data?.ai_code;
                                addBoxItem.Result_AiNoNew = result.Data?.ai_code_new;
                                addBoxItem.CurWeight = null;
                                GlobalClass.PageMethod_Weight = "SelectItemBox";
                                GlobalClass.PageObject_Weight = addBoxItem;
                                NoPriceParamsModel item = new NoPriceParamsModel()
                                {
                                    Code = currentItem?.Key,
                                    Item = addBoxItem
                                };
                                eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs()
                                {
                                    Operate = "1",
                                    NoPriceParamsModel = item
                                });
                                return;
                            }
                        }
                    });
                }
                // This runs after the "0.10" dialog as well as for any other Assist value, so the
                // cart is refreshed here a second time after the refresh at the top of the success
                // branch.
                speech.SpeechSuccess();
                this.RefreshCart();
            }
            else
            {
                // The "{!}" marker is stripped from the server message before it is shown.
                var message = result.Message.Replace("{!}", "");
                this.dialogService.ShowDialog("PosSaveView", new DialogParameters($"text=操作失败&msg= {message}&saveerror=1&oktext=确定&icontype=0"), null);
                // Speech is resolved from the container only on this failure path, if it is still
                // null.
                if (speech == null)
                    speech = containerExtension.Resolve<Speech>();
                speech.SpeechSound();
                this.RefreshCart();
            }
        }

        #region NFC支付
        /// <summary>
        /// 初始化Nfc服务
        /// </summary>
        private void NfcServiceInit(bool isOpen)
        {
            // The device is closed first on every call. It then stays closed when the setting is
            // off, NFC auth is off in config or no reader model is detected.
            _nfcService.Open(false);

            // Stops with the reader closed when the caller turns NFC off or the config flag is not
            // "1".
            if (!isOpen || GlobalClass.Config.is_nfc_alipay_auth != "1")
            {
                return;
            }

            // An empty model string means no reader is attached, so nothing is opened.
            var connectedNfcType = _nfcService.GetConnectedNfcType(); // 获取型号
            if (connectedNfcType.IsNullOrEmpty())
            {
                return;
            }

            _nfcService.Open(true);
            _nfcService.Connect(connectedNfcType);
            // Init and serial registration run on a background task, so the caller is not blocked
            // by device start-up.
            Task.Factory.StartNew(() =>
            {
                _nfcService.Init();
                // When the reader reports its serial, the TerminalId and deviceId from the XDD
                // info JSON are sent to the server together with that serial. Only TerminalId is
                // checked for presence.
                _nfcService.SetSN(sn =>
                {
                    string xddInfoStr = XddHelper.GetXddInfo();
                    if (!string.IsNullOrEmpty(xddInfoStr))
                    {
                        JObject xddJson = JsonConvert.DeserializeObject<JObject>(xddInfoStr);
                        if (xddJson != null && xddJson.ContainsKey("TerminalId"))
                        {
                            string terminalId = xddJson["TerminalId"].ToString();
                            string deviceId = xddJson["deviceId"].ToString();
                            dataService.XddSet(GlobalClass.User.Token, terminalId, deviceId, sn);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 发起NFC收款
        /// </summary>
        private void CallNfcCustomer()
        {
            // Total and OrderID are read before the task starts, so the background work uses the
            // values from the moment of the call.
            var amount = CashierModel.Total;
            var orderId = CashierModel.OrderID;
            Task.Factory.StartNew(() =>
            {
                // 若服务没有开启则不启动支付服务
                if (!_nfcService.IsOpen() || amount.IsNullOrEmpty())
                {
                    // Nothing happens while the reader is closed or the total is empty.
                    return;
                }

                // 判断是否是加减菜触发
                if (preAmount == amount)
                {
                    // An unchanged total means nothing needs to be pushed to the customer device.
                    return;
                }
                // The first push is New. Once preAmount parses as positive, later pushes are
                // ChangeGoods; for example, preAmount "12.50" followed by a total of "15.00" gives
                // ChangeGoods.
                OperateType operateType = OperateType.New;
                if (double.TryParse(preAmount, out double preAmountDouble) && preAmountDouble > 0)
                {
                    operateType = OperateType.ChangeGoods;
                }
                // preAmount is stored before the device call, so the same total is skipped next
                // time even if the call below throws.
                preAmount = amount;

                try
                {
                    // A total of exactly zero closes the customer-facing service instead of
                    // starting one.
                    if (double.TryParse(amount, out double amountDouble) && amountDouble == 0)
                    {
                        _nfcService.CloseService();
                    }
                    else if (amountDouble < 0)
                    {
                        // Negative totals are ignored.
                        return;
                    }
                    else
                    {
                        List<NfcGoodsInfo> goods = GetGoodsInfo();
                        // Each push gets a fresh GUID as its trade number and carries the current
                        // goods list from GetGoodsInfo.
                        var param = new NfcStartServiceParam
                        {
                            Amount = amount,
                            TradeNo = Guid.NewGuid().ToString(),
                            OperateType = operateType,
                            Goods = goods,
                            OrderID = orderId
                        };
                        _nfcService.StartCustomerService(param);
                    }
                }
                catch(Exception e)
                {
                    // Device errors are only logged, so a failed NFC push never interrupts the
                    // cashier.
                    logger.Info("碰一碰支付失败:" + e.Message);
                }
            });
        }
        #endregion

        #region 开启服务
        /// <summary>
        /// Static, so one lock object is shared by every CashierViewModel instance.
        /// </summary>
        private static object UpgradeLock = new object();

        /// <summary>
        /// Static, shared by every instance in the same way as UpgradeLock.
        /// </summary>
        private static object UpgradeCheckLock = new object();

        /// <summary>
        /// Dialog callback that closes the more-menu view whatever the result.
        /// </summary>
        private void CloseMoreDialog_ConfirmCall(IDialogResult dr)
        {
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
        }

        /// <summary>
        /// Like the callback above, but also reloads the cart so changes made in the dialog appear.
        /// </summary>
        private void CloseMoreDialogRefreshCart_ConfirmCall(IDialogResult dr)
        {
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            RefreshCart();
        }

        /// <summary>
        /// Closes the more-menu view after a tips dialog, whatever the result.
        /// </summary>
        private void CloseMoreDialogTips_ConfirmCall(IDialogResult dr)
        {
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
        }

        /// <summary>
        /// 初始化XDD
        /// </summary>
        private void XddInit()
        {
            // Nothing is set up unless the XDD info request returns Success.
            var xddResult = dataService.XddInfo(GlobalClass.User.Token);

            if (xddResult != null && xddResult.Code == CodeType.Success)
            {
                // Copies the server's merchant, shop, POS and cashier fields into the JSON model
                // handed to the component.
                XddModel initParams = new XddModel();
                initParams.custId = xddResult.Data?.cust_id;
                initParams.custTypeId = xddResult.Data?.cust_type_id;
                initParams.erpVersion = xddResult.Data?.erp_version;
                initParams.erpProductType = xddResult.Data?.erp_product_type;
                initParams.merchantID = xddResult.Data?.merchant_id;
                initParams.erpMerchantDesc = xddResult.Data?.erp_merchant_desc;
                initParams.erpShopId = xddResult.Data?.erp_shop_id;
                initParams.erpShopDesc = xddResult.Data?.erp_shop_desc;
                initParams.erpShopType = xddResult.Data?.erp_shop_type;
                initParams.posId = xddResult.Data?.pos_id;
                initParams.erpClientType = xddResult.Data?.erp_client_type;
                initParams.posType = xddResult.Data?.pos_type;
                initParams.merchantCustId = xddResult.Data?.merchant_cust_id;
                initParams.erpXqShopId = xddResult.Data?.erp_xq_shop_id;
                initParams.erpCashierId = xddResult.Data?.oper_no;
                initParams.erpCashierName = xddResult.Data?.oper_name;
                initParams.posUrl = dataService.GetWebCommonBaseUrl();

                // For cust_type_id other than "2" with product "kmadv", custId is replaced by the
                // value decrypted into a 255-byte buffer.
                if (xddResult.Data?.cust_type_id != "2")
                {
                    var netcaCode = string.Empty;
                    byte[] pressOut = new byte[255];
                    if (xddResult.Data?.erp_product_no == "kmadv")
                    {
                        EncryptEEC.Decrypt_CY_Ext(xddResult.Data?.cust_id, "<decrypt-key>", pressOut);
                        if (pressOut != null)
                        {
                            // Encoding.Default is the system ANSI code page. Trailing NUL bytes
                            // from the fixed-size buffer are trimmed.
                            netcaCode = Encoding.Default.GetString(pressOut);
                            netcaCode = netcaCode.Trim('\0');//去掉'\0'
                        }
                        initParams.custId = netcaCode;
                    }
                }

                string xddString = JsonConvert.SerializeObject(initParams);
                logger.Info("享钱信息：" + xddString);
                var xddInitStatus = false;
                // The secondary check runs only if initialisation succeeded. Either failure leaves
                // errmsg set for the dialog.
                xddInitStatus = XddHelper.InitErpInfoEx_e(xddString);
                string errmsg = string.Empty;
                if (xddInitStatus)
                {
                    // errmsg is filled by the helper through ref when the check on km_enc.dll in
                    // the application directory fails.
                    xddInitStatus = XddHelper.AntiPlug(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "km_enc.dll"), ref errmsg);
                }
                else
                {
                    errmsg = "享钱控件初始化失败！";
                }
                if (!xddInitStatus)
                {
                    // The failure dialog is marshalled to the UI thread. Confirming it with Yes
                    // ends the process.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=享钱验证&EnterKeyText=Esc&message={errmsg}&text=我知道了"), dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                Process.GetCurrentProcess().Kill();
                            }
                        });
                    });
                }

                if (!string.IsNullOrEmpty(GlobalClass.Config.proxy_port))
                {
                    // The proxy uses the host of the ServerAddress setting. Convert.ToInt32 throws
                    // if proxy_port is not numeric.
                    int port = Convert.ToInt32(GlobalClass.Config.proxy_port);
                    XddHelper.setProxy(new Uri(ConfigHelper.ReadValue("ServerAddress")).Host, port, "", "");
                }

                // The OCR flag is kept both globally and on this view model.
                GlobalClass.IsOcr = XddHelper.IshitTheTarget();
                IsOcr = GlobalClass.IsOcr;
                //获取最新的xdd数据
                string xddInfo = XddHelper.GetXddInfo();
                if (!string.IsNullOrEmpty(xddInfo))
                {
                    JObject xddJson = JsonConvert.DeserializeObject<JObject>(xddInfo);
                    if (xddJson != null && xddJson.ContainsKey("TerminalId"))
                    {
                        string terminalId = xddJson["TerminalId"].ToString();
                        string deviceId = xddJson["deviceId"].ToString();
                        // Sends the XDD terminal and device ids with an empty serial.
                        // NfcServiceInit sends them again with the reader serial.
                        dataService.XddSet(GlobalClass.User.Token, terminalId, deviceId, "");
                    }
                }
            }
        }

        /// <summary>
        /// 初始化银联
        /// </summary>
        private void UnionPaySettingInit()
        {
            UnionPaySettingModel inputModel = new UnionPaySettingModel();
            // Fetches the UnionPay settings with operate "100".
            inputModel.operate = "100";
            inputModel.token = GlobalClass.User.Token;
            var result = dataService.UnionPaySetting(inputModel);
            if (result != null && result.Code == CodeType.Success)
            {
                // An empty terminal number becomes "0", and "0" means UnionPay is not set up.
                GlobalClass.UnionPayType = string.IsNullOrEmpty(result?.Data?.setting.no) ? "0" : result?.Data?.setting.no;
                // Receipt printing is on only when is_print_bill is "1".
                GlobalClass.IsPrintUnionPay = result?.Data?.setting.is_print_bill == "1" ? true : false;
                GlobalClass.IsNotQuickRefund = result?.Data?.setting?.not_quick_return == "1";
                string UnionPayNo = result?.Data?.setting.no;
                string UnionPayPort = result?.Data?.setting.port;
                string UnionPayMode = result?.Data?.mode;//串口通讯 或 Socket通讯  1 表示串口通讯 ，2表示Socket通讯
                // The terminal type list and the connection are initialised only for a non-zero
                // type, using the number, port and mode from the response.
                if (GlobalClass.UnionPayType != "0")
                {
                    UnionPayHelper.GetUnionPayTypeList();
                    UnionPayHelper.UnionPayInit(UnionPayNo, UnionPayPort, UnionPayMode);
                    int UnionPayModeValue = 0;
                    int.TryParse(UnionPayMode, out UnionPayModeValue);
                }
            }
        }

        /// <summary>
        /// 上传日志
        /// </summary>
        private void UploadLog()
        {
            try
            {
                logger.Info("开始上传日志");
                // Always uploads the same NLog file under Logs in the application directory.
                var logFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Logs\nlog.txt");
                var uploadResult = dataService.Upload(logFile);
                // Logs the success text, or otherwise the server message, which is null when there
                // was no response.
                var result = uploadResult != null && uploadResult.Code == CodeType.Success ? "上传日志成功" : uploadResult?.Message;
                logger.Info(result);
            }
            catch (Exception ex)
            {
                // Upload errors are logged and swallowed.
                logger.Info($"上传日志错误:{ex.Message}");
            }
        }
        /// <summary>
        /// 初始化工作台快捷键
        /// </summary>
        private void WorkhotkeyInit()
        {
            var workhotkeyResult = dataService.GetWorkplaceHotkey(GlobalClass.User.Token);
            if (workhotkeyResult != null && workhotkeyResult.Code == CodeType.Success)
            {
                // Stores the hotkey list globally and pushes the same data to QuickKeyManager so
                // the workspace shortcuts update at once.
                GlobalClass.WorkhotkeyListData = workhotkeyResult?.Data;
                QuickKeyManager.Instance.UpdateWorkspaceQuickKey(new HotKeyFuncsModel { Functions = workhotkeyResult?.Data });
            }
            else
            {
                this.logger?.Info($"刷新工作台快捷键数据失败:{workhotkeyResult?.Message}");
            }
        }

        /// <summary>
        /// Runs only when the upgrade prompt is confirmed with Yes.
        /// </summary>
        private void ShowUpgradeTip_ConfirmCall(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.Yes)
            {
                // 升级存在异步动作，重复进入时要过滤重复
                if (verify(true, false, "升级"))
                {
                    // The upgrade work runs on a background task. Only the final launch goes back
                    // to the UI thread.
                    TaskExHelper.Run(() =>
                    {
                        // With no upgrade path in the heartbeat data, nothing happens.
                        if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
                        {
                            // The updater executable found under the upgrade path is resolved
                            // against the application directory and must exist on disk.
                            string updateFilePath = GetNewestUpdateExe(GlobalClass.HeartbeatData?.Upgrade_file_path);
                            if (string.IsNullOrEmpty(updateFilePath))
                            {
                                logger?.Info("当前获取到的升级文件为空");
                                return;
                            }
                            string updateExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, updateFilePath);
                            if (File.Exists(updateExePath))
                            {
                                // The saved id and password are written back to the password ini,
                                // and the user session and devices are stopped, before the updater
                                // starts.
                                string id = IniHelper.Read_Password("default", "id", "");
                                string password = IniHelper.Read_Password("default", "password", "");
                                IniHelper.Write_Password("1", id, password);
                                dataService.UserStop();
                                containerExtension.Resolve<DeviceHelper>().CloseDevice();
                                string upgradefile = GlobalClass.HeartbeatData?.Upgrade_file_path;
                                var currentPath = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                                // Removes the lower-cased, forward-slash form of the application
                                // directory from the upgrade path. For example, base C:\App\
                                // becomes "c:/app/", so "c:/app/up/v2" becomes "up/v2".
                                upgradefile = upgradefile.Replace(currentPath.Replace("\\", "/").ToLower(), "");
                                string appName = "K.WindowShell.exe";
                                logger?.Info("updatefile：" + upgradefile + "------ Version：" + VersionManager.Version + " ------- appName:" + appName + "  ---------------updateExePath：" + updateExePath);
                                // The updater arguments are the upgrade path (quoted), the current
                                // version and the app name, separated by spaces.
                                string args = "\"" + upgradefile + "\" " + VersionManager.Version + " " + appName;
                                // On the UI thread, stops the background server and IC service,
                                // starts the updater with the built arguments, then exits this
                                // process with code 0.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    IniHelper.Write("1", "");
                                    CommHelper.KillServer();
                                    KillICService();
                                    Process.Start(updateExePath, args);
                                    Environment.Exit(0);
                                });
                            }
                            else
                            {
                                logger?.Info("当前目录下升级文件不存在,升级文件路径：" + updateExePath);
                                return;
                            }
                        }
                        return;
                    });
                }
            }
        }
        #endregion

        #region 备份订单

        /// <summary>
        /// Backs up the order only when the confirm dialog returns OK.
        /// </summary>
        private void HandOrder_ConfirmCall(IDialogResult drs)
        {
            if (drs.Result == ButtonResult.OK)
            {
                HandOrder();
            }
        }

        #endregion

        #region 取单
        /// <summary>
        /// 取出订单
        /// </summary>
        private void GetOrderData_ConfirmCall(IDialogResult dr)
        {
            // The dialog's "value" parameter is JSON. A non-empty valid_stock_msg in it means the
            // order could not be restored because of stock, and that text is shown.
            if (dr.Result == ButtonResult.OK)
            {
                try
                {
                   
                    var stokJsonModel = dr.Parameters.GetValue<string>("value");
                    if (!string.IsNullOrEmpty(stokJsonModel))
                    {
                        JObject json_object = JsonConvert.DeserializeObject<JObject>(stokJsonModel);
                        if (json_object.ContainsKey("valid_stock_msg"))
                        {
                            if (!string.IsNullOrEmpty(json_object["valid_stock_msg"]?.ToString()))
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=取单失败&message=" + json_object["valid_stock_msg"].ToString() + "&text=我知道了&EnterKeyText=Esc"), null);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Bad JSON is caught and logged rather than shown.
                    logger?.Info("取单异常:" + ex.Message);
                }
            }
            // Focus is restored whatever the dialog result.
            ExecuseGetFocuseAction();
        }
        #endregion


        #region 点菜点赠

        private void ManualGiveConfirm_ConfirmCall(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.OK)
            {
                // After OK, the manual gift is confirmed, and the response code picks the next
                // step.
                var result = dataService.ManualGiveConfirm(GlobalClass.User.Token);
                if (result != null && result.Code == CodeType.Success)
                {
                    // On success, the flow continues to member payment.
                    VipPay(false, "");
                }
                else if (result != null && result.Code == CodeType.NoDiscount)
                {
                    // NoDiscount shows the server message and reloads the cart.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=整单折让无效&EnterKeyText=Esc&message={result.Message}&text=我知道了"), null);
                    RefreshCart();
                }
                else if (result != null && result.Code == CodeType.NoFreeAmountOperate)
                {
                    // NoFreeAmountOperate settles the order directly through OrderPay with operate
                    // "99", scene "0" and amount "0".
                    var payModel1 = new PayModel();
                    payModel1.token = GlobalClass.User.Token;
                    payModel1.operate = "99";
                    payModel1.scene = "0";
                    payModel1.amount = "0";
                    payModel1.code = "";

                    var payResult1 = this.dataService.OrderPay(payModel1);
                    if (payResult1.Code == CodeType.Success)
                    {
                        // The order counts as paid only when Finished is "1". The customer display
                        // is updated before PayFinished runs.
                        if (payResult1.Data.Finished == "1")
                        {
                            eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(payResult1.Data);
                            PayFinished(payResult1);
                        }
                    }
                    else if (payResult1.Code == CodeType.PayUploadFail)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=订单保存失败&message={payResult1?.Message}&text=我知道了&EnterKeyText=Esc"), null);
                    }
                    else if (payResult1.Code == CodeType.FastPayCodeFail)
                    {
                        FastPayVoucherFail(payResult1);
                    }
                    else
                    {
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={payResult1?.Data?.title}&EnterKeyText=Esc&message={payResult1.Message}&text=我知道了"), null);
                    }
                }
                else
                {
                    // For any other outcome, a top tip is shown, falling back to a zero-total
                    // message when there is no server message.
                    this.SetTopTips(IconTypes.fail, string.IsNullOrEmpty(result?.Message) ? "总金额为0,不能结算" : result.Message);
                }
            }
        }
        #endregion


        #region 清空购物车

        /// <summary>
        /// Clears the cart only when the confirm dialog returns OK.
        /// </summary>
        private void DeleteItem_ConfirmCall(IDialogResult drs)
        {
            if (drs.Result == ButtonResult.OK)
            {
                DeleteItem();
            }
        }

        #endregion

        /// <summary>
        /// Shows a success tip on OK; the remark itself is not sent from this callback.
        /// </summary>
        private void SaveOrderRemark_ConfirmCall(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.OK)
            {
                this.SetTopTips(IconTypes.success, $"保存备注成功！");
            }
        }
    }
}
