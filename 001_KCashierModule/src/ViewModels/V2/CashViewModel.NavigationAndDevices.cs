/*
 * Startup and teardown for the cashier screen's devices and payment services, plus the handlers
 * that run when its dialogs close. OnNavigatedTo drives startup: weighing setup runs first,
 * price-tag printing and device init (AI, other-device settings, NFC, DeviceHelper, then the data
 * service with the WebSocket callback) go to background tasks, and UnionPay and Xdd init run on
 * the calling thread. These methods share state mainly through static GlobalClass fields such as
 * the user token, Config and feature flags, and they reach the server through dataService. The
 * upgrade path checks for updates, and after the user confirms it launches the newest update
 * executable and exits the process. CleanUp stops and detaches the screen's timers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.CashierModule.Views.Dialogs.Vip;
using K.CashierModule.Views.V2;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Nfc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog.Fluent;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 刷新外卖信息
        /// </summary>
        private void RefreshTakeoutInfo_WebSocket()
        {
            // When the takeout ball is hidden the server is not queried at all, and the stored
            // counts keep their last values.
            if (!GlobalClass.TakeoutBallShow) return;

            var resp = this.dataService.GetWebSocketInfo(GlobalClass.User.Token);
            if (resp != null && resp.Code == CodeType.Success)
            {
                // The counts are written to GlobalClass before RefreshTakeoutInfo runs, so that
                // refresh reads the new values; a null or failed response leaves the old counts in
                // place.
                GlobalClass.TakeProcessedCount = resp.Data.untreated_count;
                GlobalClass.TakePickupCount = resp.Data.wait_self_shipping_count;
                this.RefreshTakeoutInfo();
            }
        }


        #region 属性相关操作
        /// <summary>
        /// 接单
        /// </summary>
        private void TakeShowMethod(FunctionEventArgs<string> args)
        {
            // GetTakeOutOrder with operate "1" returns 0 when an order is waiting, -1 when none
            // is, and -2 on a failed call; only -2 stops this method early.
            List<string> listr = new List<string>();
            string titlestr = "";
            bool isreturn = false;
            int result = GetTakeOutOrder("1", out titlestr,out listr);
            if (result == 0)
            {
                // A result of 0 shows the new-order view, and the flow then continues to the
                // practice-mode check and the take-order dialog below.
                dialogService.ShowDialog(nameof(TakeOrderNewView), new DialogParameters(""),
               (dr) => { }
               );
            }
            else if (result == -2)
            {
                SetTopTips(IconTypes.fail, "获取漏单接口错误，" + titlestr);
                isreturn = true;
            }
            if (isreturn)
            {
                return;
            }
            // Practice mode is checked only after the order query, so the query and the new-order
            // view can still occur in practice mode.
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                return;
            }

            // A null args produces the parameter string "state=" with an empty value.
            dialogService.ShowDialog(nameof(TakeOrderDialog), new DialogParameters("state=" + args?.Info),
                    (dr) =>
                    {

                    });
        }
        private void AutoPrintMethod(FunctionEventArgs<bool> args)
        {
            // The toggle is stored in config as "1" or "0", and GlobalClass.IsAutoPrint is updated
            // as well for code that reads the flag at run time.
            ConfigHelper.WriteValue("IsPrintTogleBtn", args.Info ? "1" : "0");
            GlobalClass.IsAutoPrint = args.Info;
        }
        /// <summary>
        /// Return codes on a successful response: operate "1" gives 0 if has_order is "1",
        /// otherwise -1; "3" always gives 0; "2" gives 0 when orders is non-empty, otherwise -2
        /// with the server message; any other operate gives -1. A null or failed response gives -2
        /// with its message (null when resp is null). listr is never null on return.
        /// </summary>
        private int GetTakeOutOrder(string operate,out string msg,out List<string> listr)
        {
            msg = "";
            listr = new List<string>();
            TakeOrdernewPrintModel model = new TakeOrdernewPrintModel();
            model.token = GlobalClass.User.Token;
            model.operate = operate;
            var resp = this.dataService.TakeOrdernewPrint(model);
            if (resp != null && resp.Code == CodeType.Success)
            {
                if (operate == "1")
                {
                    if (resp?.Data.has_order == "1")
                    {
                        return 0;
                    }
                    msg = "";
                    return -1;
                }
                else if (operate == "3")
                {
                    msg = "";
                    return 0;
                }
                else if (operate == "2")
                {
                    // A null orders list is replaced by an empty list, so the Count check below
                    // works and an empty result is reported as -2.
                    listr = resp?.Data.orders ?? new List<string>();
                    if (listr.Count > 0)
                    {
                        return 0;
                    }
                    msg = resp?.Message;
                    return -2;
                }
            }
            else
            {
                msg = resp?.Message;
                return -2;
            }
            return -1;
        }
        /// <summary>
        /// Text that fails to parse becomes 0 and yields "0". For example, "7" gives "7", "99"
        /// gives "99", "150" gives "99+", and "-3" gives "-3" because only values above 99 are
        /// capped.
        /// </summary>
        private string NumConvert(string num)
        {
            int no;
            int.TryParse(num, out no);
            if (no <= 99)
            {
                return no.ToString();
            }
            else
            {
                return "99+";
            }
        }
        #endregion

        #region 左侧边栏操作
        /// <summary>
        /// 更新
        /// </summary>
        private void UpdateMethod()
        {
            // Both side panels are closed on every click, even one that the busy flag below
            // ignores.
            DataModel.IsShowSetting = false;
            DataModel.IsShowMoreOperate = false;
            // IsClickUpdateBtn ignores repeat clicks while a check is in progress; it is cleared
            // on the worker thread after Upgrade returns.
            if (IsClickUpdateBtn)
            {
                return;
            }
            IsClickUpdateBtn = true;
            TaskExHelper.Run(() =>
            {
                //总更新
                var result = this.dataService.Upgrade("1");
                IsClickUpdateBtn = false;

                // VerifyUpdate is queued onto the view's dispatcher because this lambda runs on a
                // background task.
                CurrentView.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    VerifyUpdate();
                }));
            }, null);
        }
        /// <summary>
        /// Returns the name of the newest update executable under updatefile, or "" if UpgradeTool
        /// throws; non-empty tool messages are forwarded to the log. The caller combines the result
        /// with the application base directory.
        /// </summary>
        private string GetNewestUpdateExe(string updatefile)
        {
            var newestFile = "";
            try
            {
                var upTool = new UpgradeTool(updatefile, "")
                {
                    OnSendMessage = (msg) =>
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            logger?.Info(msg);
                        }
                    },
                };
                newestFile = upTool.FindNewestUpdateExe();
            }
            catch (Exception ex)
            {
                logger?.Info("GetNewestUpdateExe,拷贝异常:" + ex.Message);
            }
            return newestFile;
        }

        /// <summary>
        /// Unlike GetNewestUpdateExe, this version has no try/catch, so exceptions from UpgradeTool
        /// reach the caller.
        /// </summary>
        private string FindNewestUpdateExe()
        {
            var upTool = new UpgradeTool()
            {
                OnSendMessage = (msg) =>
                {
                    if (!string.IsNullOrEmpty(msg))
                    {
                        logger?.Info(msg);
                    }
                },
            };
            return upTool.FindNewestUpdateExe();
        }
        #endregion


        #region 挂卡、退卡操作
        /// <summary>
        /// 初始化价签打印
        /// </summary>
        void InitPriceTag()
        {
            try
            {
                // Exceptions thrown inside print.InitPriceTag surface on task t1, not in this
                // catch, which covers only creating and starting it.
                Task t1 = new Task(() =>
                  {
                      print.InitPriceTag();
                  });
                t1.Start();
            }
            catch (Exception ex)
            {
                logger.Error("价签打印工具下载失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 清理
        /// </summary>
        public void CleanUp()
        {
            // Each timer is stopped, its handler detached, and its field set to null, so a second
            // call to CleanUp finds nulls and does nothing.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= Tick;
                // Only the System.Timers timers are disposed; the two dispatcher timers further
                // down are stopped and detached but not disposed.
                _timer.Dispose();
                _timer = null;
            }

            if (_weightTimer != null)
            {
                _weightTimer.Stop();
                _weightTimer.Elapsed -= WeightTick;
                _weightTimer.Dispose();
                _weightTimer = null;
            }

            if (_loadingTimer != null)
            {
                _loadingTimer.Stop();
                _loadingTimer.Tick -= DispatcherTimer_Click;
                _loadingTimer = null;
            }

            if (_goodsInfoTimer != null)
            {
                _goodsInfoTimer.Stop();
                _goodsInfoTimer.Tick -= _goodsInfoTimer_Tick;
                _goodsInfoTimer = null;
            }
        }
        #endregion

        #region implement
        /// <summary>
        /// Called to determine if this instance can handle the navigation request.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        /// <returns>
        /// <see langword="true" /> if this instance accepts the navigation request; otherwise, <see langword="false" />.
        /// </returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Every navigation request is accepted, whatever its context.
            return true;
        }

        /// <summary>
        /// Called when the implementer is being navigated away from.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Called when the implementer has been navigated to.
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Weighing business setup runs before weight setup. Price-tag and device init are
            // started on background tasks, while InitUnionPay and InitXdd make their server calls
            // on this thread before the method returns.
            GlobalClass.IsReStart = false;
            InitWeightBusiness();
            InitWeight();

            if (GlobalClass.IsShowPriceTag)
            {
                // InitPriceTag starts its own Task, so the printer setup runs two levels away from
                // this thread.
                TaskExHelper.Run(() => { InitPriceTag(); });
            }

            // DeviceInit_WebSocket ends by starting the data service, so that service starts only
            // after device init on this background task has finished.
            TaskExHelper.Run(DeviceInit_WebSocket);
            InitUnionPay();
            InitXdd();

            var hiddenAnimation = ConfigHelper.ReadValue("HiddenAnimation");
            // Only the exact value "1" turns off the cash animation; any other value leaves
            // GlobalClass.IsCashAnimation unchanged rather than setting it to true.
            if (!string.IsNullOrEmpty(hiddenAnimation) && hiddenAnimation == "1")
            {
                GlobalClass.IsCashAnimation = false;
            }
        }
        #endregion

        #region NFC 

        void NfcServiceInit()
        {
            // The service is first opened with isOpen false, so it stays marked closed when Alipay
            // NFC auth is off or no reader is connected, and CallNfcCustomer's IsOpen check then
            // skips all work.
            _nfcService.Open(isOpen: false);
            if (GlobalClass.Config.is_nfc_alipay_auth != "1")
            {
                return;
            }
            // An empty type string means no NFC reader is connected.
            var connNfcType = _nfcService.GetConnectedNfcType();

            if (connNfcType.IsNullOrEmpty())
            {
                return;
            }

            _nfcService.Open(true);
            _nfcService.Connect(connNfcType);
            // Init and the SN callback registration run on a separate task after Open and Connect
            // have completed on this thread.
            Task.Factory.StartNew(() =>
            {
                _nfcService.Init();
                _nfcService.SetSN((sn) =>
                {
                    // The reader's serial number is sent to the server together with the Xdd
                    // TerminalId and deviceId; InitXdd makes the same XddSet call with an empty
                    // serial.
                    var objDate = XddHelper.GetXddInfo();
                    if (!string.IsNullOrEmpty(objDate))
                    {
                        var obj = JsonConvert.DeserializeObject<JObject>(objDate);
                        if (obj != null && obj.ContainsKey("TerminalId"))
                        {
                            string eid = obj["TerminalId"].ToString();
                            string xid = obj["deviceId"].ToString();
                            dataService.XddSet(GlobalClass.User.Token, eid, xid, sn);
                        }
                    }
                });
            });
        }

        void CallNfcCustomer()
        {
            // Total and OrderID are captured before the task starts, so the background work uses
            // the values present at the time of the call.
            var amount = this.DataModel.Total;
            var orderId = this.DataModel.OrderID;
            Task.Factory.StartNew(() =>
            {
                // preAmount holds the last amount sent to the reader; repeating the same amount
                // sends nothing.
                if (!_nfcService.IsOpen() || string.IsNullOrEmpty(amount) || preAmount == amount) return;

                var operate = OperateType.Pay;
                double preDOU;
                // When the previous amount was positive, the operation becomes Cancel. For
                // example, preAmount "12.5" and amount "20" gives Cancel with 20, while preAmount
                // "0" or empty and amount "8" gives Pay.
                if (double.TryParse(preAmount, out preDOU) && preDOU > 0)
                {
                    operate = OperateType.Cancel;
                }

                // preAmount is updated before the call to the reader, so a failure below does not
                // cause the same amount to be resent on the next call.
                preAmount = amount;
                try
                {
                    double dou;
                    // An amount that parses to zero closes the customer service and sets preAmount
                    // to "0", so the next non-zero amount is sent as Pay.
                    if (double.TryParse(amount, out dou) && dou == 0)
                    {
                        _nfcService.CloseService();
                    }
                    else if (dou >= 0)
                    {
                        var goods = this.GetGoodsInfo();
                        var startServiceParam = new NfcStartServiceParam
                        {
                            Amount = amount,
                            TradeNo = Guid.NewGuid().ToString(),
                            OperateType = operate,
                            Goods = goods,
                            OrderID = orderId
                        };
                        _nfcService.StartCustomerService(startServiceParam);
                    }
                }
                catch (Exception e)
                {
                    this.logger.Info("碰一碰支付失败:" + e.Message);
                }

            });
        }
        #endregion

        #region 上传日志
        /// <summary>
        /// As a static field, this lock object is shared by every CashViewModel instance.
        /// </summary>
        static object UpgradeLock = new object();
        void UploadLog_WebSocket()
        {
            try
            {
                logger.Info("开始上传日志");
                // The uploaded file is always logs\nlog.txt under the application base directory.
                var localFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs\\nlog.txt");
                var result = dataService.Upload(localFilePath);
                // On success the localized success tip is logged; otherwise the server message is
                // logged, which is null when result is null.
                var str = (result != null && result.Code == CodeType.Success) ? Lang.tip_log_upload_succeeds : result?.Message;
                logger.Info(str);
            }
            catch (Exception ex)
            {
                logger.Info("上传日志错误:" + ex.Message);
            }
        }
        #endregion

        #region dialog的回调
        //作废按钮确认
        private void ManualGiveInvalidVm_ButtonClickExEvent(IDialogResult dr)
        {
            // Nothing happens unless the user pressed OK. A successful confirmation goes on to
            // VipPay; every failure branch below returns before it.
            if (dr.Result == ButtonResult.OK)
            {
                var resp = this.dataService.ManualGiveConfirm(GlobalClass.User.Token);
                if (resp == null || resp.Code != CodeType.Success)
                {
                    // A voided gift shows a failure dialog and refreshes the cart from the server.
                    if (resp != null && resp.Code == CodeType.赠送作废)
                    {
                        var _xesDialogParameters = new DialogParameters();
                        _xesDialogParameters.Add("icontype", "fail");
                        _xesDialogParameters.Add("title", Lang.label_wholeorderinvalid);
                        _xesDialogParameters.Add("EnterKeyText", "Esc");
                        _xesDialogParameters.Add("message", resp.Message);
                        _xesDialogParameters.Add("text", Lang.bt_understand);
                        dialogService.ShowDialog("TipsDialog", _xesDialogParameters, null);
                        this.RefreshCart(null);
                    }
                    else if (resp != null && resp.Code == CodeType.会员等级不符合)
                    {

                        // When the member level does not match, the order is paid directly with
                        // operate "99", scene "0", amount "0" and an empty code.
                        PayModel payModel = new PayModel();
                        payModel.token = GlobalClass.User.Token;
                        payModel.operate = "99";
                        payModel.scene = "0";
                        payModel.amount = "0";
                        payModel.code = "";
                        var response = this.dataService.OrderPay(payModel);
                        if (response.Code == CodeType.Success)
                        {
                            // The double screen and the finish handling run only when the server
                            // reports Finished as "1"; other values show nothing.
                            if (response.Data.Finished == "1")
                            {
                                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(response.Data);
                                PayFinished(response, true);
                            }
                        }
                        else
                        {
                            if (response.Code == CodeType.需要验光验配)
                            {
                                var _xesDialogParameters = new DialogParameters();
                                _xesDialogParameters.Add("icontype", "fail");
                                _xesDialogParameters.Add("title", Lang.label_order_saving_fail);
                                _xesDialogParameters.Add("message", response?.Message);
                                _xesDialogParameters.Add("text", Lang.bt_understand);
                                _xesDialogParameters.Add("EnterKeyText", "Esc");
                                dialogService.ShowDialog("TipsDialog", _xesDialogParameters, null);
                                return;
                            }
                            else if (response.Code == CodeType.优惠券未通过)
                            {
                                // Voucher failures are handed to FastPayVoucherFail, which handles
                                // their display.
                                FastPayVoucherFail(response);
                                return;
                            }
                            else
                            {
                                var _xesDialogParameters = new DialogParameters();
                                _xesDialogParameters.Add("icontype", "fail");
                                _xesDialogParameters.Add("title", response?.Data?.title);
                                _xesDialogParameters.Add("EnterKeyText", "Esc");
                                _xesDialogParameters.Add("message", response.Message);
                                _xesDialogParameters.Add("text", Lang.bt_understand);
                                dialogService.ShowDialog("TipsDialog", _xesDialogParameters, null);
                            }
                        }
                    }
                    else
                    {
                        // Other failures show a top tip and fall back to the zero-total label when
                        // the server sent no message.
                        SetTopTips(IconTypes.fail, string.IsNullOrEmpty(resp?.Message) ? Lang.label_totalamountiszero : resp.Message);
                    }
                    return;
                }
                this.VipPay();
            }

        }

        //POS补单
        private void OrderReplenishVm_ButtonClickExEvent(IDialogResult drs)
        {
            if (drs.Result == ButtonResult.OK)
            {
                // Only an OK result starts the manual order flow.
                HandOrderMethod();
            }
        }

        //取单
        private void comfireTip(IDialogResult dr)
        {
            if (dr.Result == ButtonResult.OK)
            {
                try
                {
                    // The dialog returns its result as a JSON string under "value"; a non-empty
                    // valid_stock_msg in it means taking the order failed on stock.
                    var str = dr.Parameters.GetValue<string>("value");
                    if (!string.IsNullOrEmpty(str))
                    {
                        JObject data = JsonConvert.DeserializeObject<JObject>(str);
                        if (data.ContainsKey("valid_stock_msg"))
                        {
                            if (!string.IsNullOrEmpty(data["valid_stock_msg"]?.ToString()))
                            {
                                var str1 = (Lang.bt_take_order + Lang.tip_fail);
                                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={str1}&message={data["valid_stock_msg"]?.ToString()}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // JSON parse errors are logged and not shown to the user.
                    logger?.Info("取单异常:" + ex.Message);
                }
            }
            // Focus returns to the text input after every result, including cancel and errors.
            SetTextFocus();
        }

        //删除商品
        private void DeleteItemMethod_DiaLog(IDialogResult drs)
        {
            if (drs.Result == ButtonResult.OK)
            {
                DeleteItemMethod();
            }
        }
        #endregion

        #region 工作台界面快捷键
        void InitHotKey_WebSocket()
        {
            // On success the hotkey list is stored globally and pushed into the QuickKeyManager
            // singleton; on failure the current keys stay in place and only a log entry is
            // written.
            var resp = this.dataService.GetWorkplaceHotkey(GlobalClass.User.Token);
            if (resp != null && resp.Code == CodeType.Success)
            {
                GlobalClass.WorkhotkeyListData = resp?.Data;
                Core.Definition.QuickKeyManager.Instance.UpdateWorkspaceQuickKey(new HotKeyFuncsModel { Functions = resp?.Data });
            }
            else
            {
                logger?.Info($"刷新工作台快捷键数据失败:{resp?.Message}");
            }
        }
        #endregion

        #region 钱箱,价签打印机
        private void ReBoundTagPrinter(IDialogResult dr)
        {
            // The More view is closed whatever button closed the dialog.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
        }
        private void ReceiptPrinter(IDialogResult dr)
        {
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            // The cart is refreshed after the receipt printer dialog closes, whatever its result.
            RefreshCart(null);
        }



        /// <summary>
        /// 系统安装没有成功
        /// </summary>
        /// <param name="dr"></param>
        private void ReceiptError(IDialogResult dr)
        {
            // The installation-failure handler only closes the More view.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());

        }
        #endregion

        #region 注释
        private void CouponManageSave(IDialogResult dr)
        {
            // Only OK shows the success tip for the saved remark.
            if (dr.Result == ButtonResult.OK)
            {
                SetTopTips(IconTypes.success, Lang.tip_save_remark_suc);
            }
        }
        #endregion

        #region 银联商务

        /// <summary>
        /// 初始化银联
        /// </summary>
        void InitUnionPay()
        {
            // Operate "100" requests the UnionPay settings. A null or failed response leaves all
            // UnionPay globals unchanged.
            UnionPaySettingModel model = new UnionPaySettingModel();
            model.operate = "100";
            model.token = GlobalClass.User.Token;
            var resp = this.dataService.UnionPaySetting(model);
            if (resp != null && resp.Code == CodeType.Success)
            {
                // An empty setting number becomes "0", which skips terminal init below; a value of
                // "2", for example, stores "2" and initializes with port and mode.
                var no = !string.IsNullOrEmpty(resp?.Data?.setting.no) ? resp?.Data?.setting.no : "0";

                GlobalClass.UnionPayType = no;
                // Only the exact string "1" enables bill printing or disables quick refund.
                GlobalClass.IsPrintUnionPay = resp?.Data?.setting.is_print_bill == "1" ? true : false;
                GlobalClass.IsNotQuickRefund = resp?.Data?.setting?.not_quick_return == "1";
                var unionPaytype = resp?.Data?.setting.no;
                var port = resp?.Data?.setting.port;
                var modeType = resp?.Data?.mode;
                if (GlobalClass.UnionPayType != "0")
                {
                    // The type list is loaded before UnionPayInit is called with the raw setting
                    // number, port and mode.
                    UnionPayHelper.GetUnionPayTypeList();
                    UnionPayHelper.UnionPayInit(unionPaytype, port, modeType);
                    int modeType_ = 0;
                    int.TryParse(modeType, out modeType_);

                }
            }
        }


        #endregion

        #region 享钱


        /// <summary>
        /// 享钱初始化
        /// </summary>
        void InitXdd()
        {
            // A null or failed response skips all Xdd setup, including proxy, OCR and terminal
            // registration.
            var resp = dataService.XddInfo(GlobalClass.User.Token);
            if (resp != null && resp.Code == CodeType.Success)
            {
                // Fields are copied from the server response, and posUrl comes from the data
                // service's common base URL.
                XddModel xdd = new XddModel
                {
                    custId = resp.Data?.cust_id,
                    custTypeId = resp.Data?.cust_type_id,
                    erpVersion = resp.Data?.erp_version,
                    erpProductType = resp.Data?.erp_product_type,
                    merchantID = resp.Data?.merchant_id,
                    erpMerchantDesc = resp.Data?.erp_merchant_desc,
                    erpShopId = resp.Data?.erp_shop_id,
                    erpShopDesc = resp.Data?.erp_shop_desc,
                    erpShopType = resp.Data?.erp_shop_type,
                    posId = resp.Data?.pos_id,
                    erpClientType = resp.Data?.erp_client_type,
                    posType = resp.Data?.pos_type,
                    merchantCustId = resp.Data?.merchant_cust_id,
                    erpXqShopId = resp.Data?.erp_xq_shop_id,
                    erpCashierId = resp.Data?.oper_no,
                    erpCashierName = resp.Data?.oper_name,
                    posUrl = dataService.GetWebCommonBaseUrl(),
                };

                // The customer id is replaced only when cust_type_id is not "2" and the product
                // number matches; otherwise the server's cust_id is kept.
                if (resp.Data?.cust_type_id != "2")
                {
                    //将ebon码解密
                    string custId = string.Empty;
                    // Decrypt_CY_Ext writes into this fixed 255-byte buffer, which is decoded with
                    // Encoding.Default and stripped of NUL padding at both ends.
                    Byte[] result = new Byte[255];
                    if (resp.Data?.erp_product_no == "tortevex")
                    {
                        EncryptEEC.Decrypt_CY_Ext(resp.Data?.cust_id, "YOUR_DECRYPT_KEY", result);
                        if (result != null)
                        {
                            custId = System.Text.Encoding.Default.GetString(result);
                            custId = custId.Trim('\0');
                        }
                        xdd.custId = custId;
                    }
                }
                var param = JsonConvert.SerializeObject(xdd);
                logger.Info("享钱信息：" + param);
                // AntiPlug runs only when ERP init succeeds, and errmsg holds the text for
                // whichever step failed.
                var status = XddHelper.InitErpInfoEx_e(param);//享钱支付需要初始化
                string errmsg = string.Empty;
                if (status)
                {
                    status = XddHelper.AntiPlug(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "km_enc.dll"), ref errmsg);
                }
                else
                {
                    errmsg = Lang.tip_xdd_init_fail;
                }
                if (status == false)
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_xdd_verify}&EnterKeyText=Esc&message={errmsg}&text={Lang.bt_understand}"), dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                Process.GetCurrentProcess().Kill();
                            }
                        });
                    }));

                //设置代理
                if (!string.IsNullOrEmpty(GlobalClass.Config.proxy_port))
                {
                    // A non-numeric proxy_port makes Convert.ToInt32 throw, and with no catch here
                    // the exception reaches the caller.
                    int setPort = System.Convert.ToInt32(GlobalClass.Config.proxy_port);

                    // The proxy host is the host part of the ServerAddress config value, with
                    // empty user name and password.
                    XddHelper.setProxy(new Uri(ConfigHelper.ReadValue("ServerAddress")).Host, setPort, "", "");
                }
                // The OCR flag is stored in GlobalClass and also on this view model for binding.
                GlobalClass.IsOcr = XddHelper.IshitTheTarget();//设置是否开启ocr扫码
                this.IsOcr = GlobalClass.IsOcr;
                var objDate = XddHelper.GetXddInfo();
                if (!string.IsNullOrEmpty(objDate))
                {
                    var obj = JsonConvert.DeserializeObject<JObject>(objDate);
                    if (obj != null && obj.ContainsKey("TerminalId"))
                    {
                        string eid = obj["TerminalId"].ToString();
                        string xid = obj["deviceId"].ToString();
                        dataService.XddSet(GlobalClass.User.Token, eid, xid, "");
                    }
                }
            }
        }

        #endregion


        private void LeftHelp_ConfirmEvent(IDialogResult dr)
        {
            // The upgrade starts only after OK and a passing ExitVerify; the remaining work runs
            // on a background task.
            if (dr.Result == ButtonResult.OK)
            {
                if (ExitVerify(true, false, Lang.label_upgrade))
                {
                    #region 更新
                    TaskExHelper.Run(() =>
                    {
                        // With no upgrade path in the heartbeat data, the method does nothing and
                        // writes no log.
                        if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
                        {
                            var updatefile = GetNewestUpdateExe(GlobalClass.HeartbeatData?.Upgrade_file_path);
                            if (string.IsNullOrEmpty(updatefile))
                            {
                                logger?.Info("当前获取到的升级文件为空");
                                return;
                            }
                            // Both a non-empty file name and an existing file in the base
                            // directory are required before anything is stopped.
                            string updateExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, updatefile);
                            if (!File.Exists(updateExePath))
                            {
                                logger?.Info("当前目录下升级文件不存在,升级文件路径：" + updateExePath);
                                return;
                            }
                            // The saved id and password are written back under "1" before the
                            // session stops.
                            var id = IniHelper.Read_Password("default", "id");
                            var password = IniHelper.Read_Password("default", "password");
                            IniHelper.Write_Password("1", id, password);

                            // The user session is stopped and devices are closed on the worker
                            // thread, before the UI-thread shutdown below.
                            this.dataService.UserStop();
                            containerExtension.Resolve<DeviceHelper>().CloseDevice();
                            string updatefile1 = GlobalClass.HeartbeatData?.Upgrade_file_path;
                            string replaceStr = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                            // The base directory is converted to lowercase with forward slashes
                            // and removed from the path. For example, base "C:\App\" becomes
                            // "c:/app/", so "c:/app/update/x.exe" becomes "update/x.exe"; Replace
                            // is case-sensitive, so a prefix in another case is left in place.
                            updatefile1 = updatefile1.Replace(replaceStr.Replace("\\", "/").ToLower(), "");
                            string appName = "K.WindowShell.exe";
                            logger?.Info("updatefile：" + updatefile1 + "------ Version：" + VersionManager.Version + " ------- appName:" + appName + "  ---------------updateExePath：" + updateExePath);
                            // Arguments are the relative path, the current version and the shell
                            // executable name, separated by spaces.
                            var args = updatefile1 + " " + VersionManager.Version + " " + appName;
                            CurrentView.Dispatcher.Invoke(() =>
                            {
                                IniHelper.Write("1", "");
                                CommHelper.KillServer();
                                CommHelper.KillProcess("km_readcard");
                                // The updater is started before Environment.Exit(0), which ends
                                // the process, so nothing after it runs.
                                Process.Start(updateExePath, args);
                                Environment.Exit(0);
                            });
                        }
                    });
                    #endregion
                }
            }
        }

        #region 硬件相关操作
        /// <summary>
        /// 设备初始化
        /// </summary>
        void DeviceInit_WebSocket()
        {
            string[] arr;
            // AI init runs before the device settings request, whatever that request returns.
            this.InitAI();//ai初始化
            OtherDeviceModel model = new OtherDeviceModel();
            model.operate = "100";
            model.token = GlobalClass.User.Token;
            var resp = this.dataService.OtherDevice(model);
            // The display and video settings, the video overlay and NFC init depend on the operate
            // "100" request succeeding.
            if (resp != null && resp.Code == CodeType.Success)
            {
                GlobalClass.Setting.cust_dispay = resp?.Data?.cust_display;
                GlobalClass.Setting.video_device = resp?.Data?.video_device;
                this.InitVideoSuperposer(); //视频叠加层初始化
                NfcServiceInit();
            }
            // DeviceHelper.InitDevice always runs; a non-empty message in "title#message" form
            // reports an alarm and shows a dialog, and a message without "#" is ignored.
            string msg = containerExtension.Resolve<DeviceHelper>().InitDevice();//初始化设备1
            if (!string.IsNullOrEmpty(msg))
            {
                arr = CommHelper.Split(msg, "#");
                if (arr.Length > 1)
                {

                    // Invoke blocks this worker thread until the alarm call and the dialog call
                    // have run on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {

                        dataService.Alram(GlobalClass.User?.Token, msg);
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={arr[0]}&message={arr[1]}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);

                    });

                }
            }
            // The data service starts with the available port and the WebSocket callback even when
            // device init reported an error.
            dataService.StartService(GlobalClass.AvaliableProtEx, _webSocketHelper.CallBack);
        }
        #endregion
    }
}
