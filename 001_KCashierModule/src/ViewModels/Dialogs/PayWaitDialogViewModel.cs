/*
 * Runs a modal wait dialog for one payment. OnDialogOpened reads the dialog parameters and starts
 * two background tasks. One task submits the payment through IDataService.OrderPay, optionally
 * after reading a code from the NFC service. The other, Time, watches
 * PayWaitDialogModel.PayResult.Type and closes the dialog, either directly or through the timeout
 * dialog. Pay, CallNfc and CancelPay only write the result type and the result field, while
 * PollPayEvent messages update the title, amount, pay type and cancel permission.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Service;
using K.Service.Dtos.Nfc;
using System;
using System.Threading.Tasks;
using System.Windows;
using J.Wpf.Services.Dialogs;
using K.Model.Requests;
using K.Model.Responses;
using K.Controls.Controls;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PayWaitDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Taken from the "inputview" parameter and passed unchanged to the timeout dialog.
        /// </summary>
        private string Inputview;  
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;
        /// <summary>
        /// Last payment or cancellation response. Time serializes it into the close parameters, and
        /// each opening resets it to null.
        /// </summary>
        private Model.Responses.Response<Model.Responses.PayDataModel> result;
        /// <summary>
        /// Set when a poll message reports status "3". While it is true, Time skips its 60-second
        /// timeout handling and Pay closes the dialog itself once OrderPay returns.
        /// </summary>
        private bool SetWindowHide;
        private readonly IVoiceService voiceService;
        /// <summary>
        /// Keeps the password voice prompt to a single play. OnDialogClosed clears it.
        /// </summary>
        private bool IsVoice;
        private string _scene;
        private string _onlineshowpay;
        private string _isVerifiedPwd;
        private string _isWechatPay;
        public PayWaitDialogModel PayWaitDialogModel { get; set; }

        public DelegateCommand CancelCommand { get; set; }
        private readonly INfcService _nfcService;
        private bool _isNfc;
        /// <summary>
        /// True from the start of CallNfc until the NFC service returns a code. It switches
        /// CancelPay, the five-second cancel unlock and the timeout outcome to their NFC variants.
        /// </summary>
        private bool _isNfcWaiting;
        public PayWaitDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            PayWaitDialogModel = new PayWaitDialogModel();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CancelCommand = new DelegateCommand(CancelPay);
            voiceService = containerExtension.Resolve<IVoiceService>();
            // Subscribed once here rather than on each opening. PollPayMethod updates the current
            // PayWaitDialogModel.
            eventAggregator.GetEvent<PollPayEvent>().Subscribe(PollPayMethod);
            _nfcService = this.containerExtension.Resolve<INfcService>();
        }

        #region 链接异常取消支付
        /// <summary>
        /// Does nothing until CanCancel is true, which a poll message sets, or Time sets after five
        /// seconds of NFC waiting. It only records the outcome in PayResult and result; the Time
        /// loop then closes the dialog.
        /// </summary>
        private void CancelPay()
        {
            if (!PayWaitDialogModel.CanCancel)
            {
                return;
            }

            //NFC支付等待
            if (_isNfcWaiting)
            {
                // Stopping the NFC reader is best effort: a failure is only logged and the
                // cancellation is still recorded, so the dialog closes as failed either way.
                try
                {
                    _nfcService.CloseService(null, null);
                }
                catch (Exception ex)
                {
                    logger.Info("NFC服务取消支付失败:" + ex.Message);
                }
                this.result = new Model.Responses.Response<Model.Responses.PayDataModel>() { Code = Model.Responses.CodeType.CashierCancel, Message = "收银员取消支付" };
                PayWaitDialogModel.PayResult.Type = PayResultType.Fail;
                PayWaitDialogModel.PayResult.Message = "取消支付";
                return;
            }


            // Outside NFC waiting, cancelling is a server request: an OrderPay call with operate
            // "500", the current scene and the user's token.
            var cancelmodel = new PayModel();
            cancelmodel.token = GlobalClass.User.Token;
            cancelmodel.operate = "500";
            cancelmodel.scene = _scene;
            var cancelResult = dataService.OrderPay(cancelmodel);
            if (cancelResult.Code == CodeType.Success)//取消成功
            {
                PayWaitDialogModel.PayResult.Type = PayResultType.Timeout;//异常弹框一致，弹出超时框
            }
            else
            {
                // If no response has been stored yet, result is still null and Time closes with
                // this message instead of a serialized response.
                PayWaitDialogModel.PayResult.Type = PayResultType.Fail;
                PayWaitDialogModel.PayResult.Message = cancelResult.Message;
            }
        }
        #endregion

        /// <summary>
        /// 加载参数并处理
        /// </summary>
        private void LoadData()
        {
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
            IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
            // The paying task and Time run side by side. They share state only through
            // PayWaitDialogModel and the fields above, never through return values.
            if (!_isNfc)
            {
                Task.Factory.StartNew(Pay);
            }
            else
            {
                Task.Factory.StartNew(CallNfc);
            }
            Task.Factory.StartNew(Time);
        }

        /// <summary>
        /// Loops while WaitTime is above zero and reacts to whichever PayResult.Type the other
        /// methods have written. Success, Fail and Timeout each close the dialog and return.
        /// Unknown keeps looping with a 10 ms pause.
        /// </summary>
        private void Time()
        {
            DateTime start = System.DateTime.Now;
            while (PayWaitDialogModel.WaitTime > 0)
            {
                // During NFC waiting, cancelling becomes allowed once five seconds have passed
                // since the loop started.
                if (DateTime.Now.Subtract(start) > TimeSpan.FromSeconds(5) && _isNfcWaiting)
                {
                    PayWaitDialogModel.CanCancel = true;
                }

                switch (PayWaitDialogModel.PayResult.Type)
                {
                    case PayResultType.Success:
                        {
                            string resultStr = JsonConvert.SerializeObject(result);
                            // The close parameters are built from a key=value string where '&'
                            // separates pairs, as the timeout dialog's parameters show. Each '&'
                            // in the JSON is therefore written as '~#' so the whole response stays
                            // in the single result value.
                            resultStr = resultStr.Replace("&", "~#");
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={resultStr}")));
                            });
                            return;
                        }
                    case PayResultType.Fail:
                        {
                            var failResult = JsonConvert.SerializeObject(result);
                            failResult = failResult.Replace("&", "~#");
                            // With no stored response, serializing gives the text null, so the
                            // plain failure message is sent instead.
                            if (result == null)
                            {
                                failResult = PayWaitDialogModel.PayResult.Message;
                            }
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={failResult}")));
                            });
                            return;
                        }
                    case PayResultType.Timeout:
                        // A timeout hands over to PayTimeoutDialog with the input view, scene and
                        // pay code. Whatever that dialog returns becomes this dialog's result.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            dialogService.ShowDialog(nameof(PayTimeoutDialog), new DialogParameters($"inputview={Inputview}&scene={_scene}&payway={PayWaitDialogModel.CodeType}"), o =>
                            {
                                RequestClose?.Invoke(new DialogResult(o.Result, o.Parameters));
                            });
                        });
                        return;
                    case PayResultType.Unknown:
                        // WaitTime counts down from 60 in whole elapsed seconds, truncated. For
                        // example, after 12.5 s, 12500 / 1000 = 12.5 becomes 12 and WaitTime is
                        // 48. Once it reaches 0, the while condition ends the loop after this
                        // pass.
                        PayWaitDialogModel.WaitTime = 60 - (int)(DateTime.Now.Subtract(start).TotalMilliseconds / 1000);
                        // When SetWindowHide is set, no timeout outcome is produced and the loop
                        // simply ends, leaving Pay to close the dialog.
                        if (PayWaitDialogModel.WaitTime <= 0 && !SetWindowHide)
                        {
                            if (!_isNfcWaiting)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    dialogService.ShowDialog(nameof(PayTimeoutDialog), new DialogParameters($"inputview={Inputview}&scene={_scene}&payway={PayWaitDialogModel.CodeType}"), o =>
                                    {
                                        RequestClose?.Invoke(new DialogResult(o.Result, o.Parameters));
                                    });
                                });
                            }
                            else
                            {
                                // An NFC wait that runs out closes at once as a failure with a
                                // CashierCancel code instead of opening the timeout dialog.
                                var pollFailResult = new Model.Responses.Response<Model.Responses.PayDataModel>() { Code = Model.Responses.CodeType.CashierCancel, Message = "顾客未支付" };
                                string failMessage = JsonConvert.SerializeObject(pollFailResult);
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={failMessage}")));
                                });
                            }
                        }
                        TaskEx.Delay(10).Wait();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets PayType from the pay code and returns the operate value for Pay. Paired codes give
        /// the same PayType; for example "50.2" sets WX and returns "2". Only "2.9" and "2.10"
        /// return the code itself. An unlisted code leaves PayType unchanged and returns "2".
        /// </summary>
        private string GetPayWay()
        {
            string payWay = "2";
            switch (PayWaitDialogModel.CodeType)
            {
                case "2.1":
                case "50.1":
                    PayWaitDialogModel.PayType = PayType.ZFB;
                    break;
                case "2.2":
                case "50.2":
                    PayWaitDialogModel.PayType = PayType.WX;
                    break;
                case "2.3":
                case "50.3":
                    PayWaitDialogModel.PayType = PayType.CNY;
                    break;
                case "2.4":
                case "50.4":
                    PayWaitDialogModel.PayType = PayType.CUP;
                    break;
                case "2.9":
                case "2.10":
                    PayWaitDialogModel.PayType = PayType.VipM;
                    payWay = PayWaitDialogModel.CodeType;
                    break;
            }
            return payWay;
        }
        public string Title => "提示";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            IsVoice = false;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Clears what an earlier opening may have left behind before any parameters are read.
            // The tasks started by LoadData read these fields as soon as they run.
            PayWaitDialogModel.PayResult = new PayResult();
            PayWaitDialogModel.CanCancel = false;
            PayWaitDialogModel.Title = string.Empty;
            result = null;
            PayWaitDialogModel.Input = parameters.GetValue<string>("input");
            PayWaitDialogModel.Amt = parameters.GetValue<string>("amt");
            PayWaitDialogModel.PayAmt = parameters.GetValue<string>("payamt");
            PayWaitDialogModel.CodeType = parameters.GetValue<string>("codetype");
            PayWaitDialogModel.PayNo = parameters.GetValue<string>("payno");
            PayWaitDialogModel.ShowUnionPayIcon = Visibility.Collapsed;
            // ShowUnionPayIcon becomes visible only for a pay number starting with "50". A null
            // pay number keeps it collapsed.
            if (PayWaitDialogModel.PayNo != null && PayWaitDialogModel.PayNo.StartsWith("50"))
            {
                PayWaitDialogModel.ShowUnionPayIcon = Visibility.Visible;
            }
            _scene = parameters.GetValue<string>("scene");
            Inputview = parameters.GetValue<string>("inputview");
            _onlineshowpay = parameters.GetValue<string>("onlineshowpay");
            _isVerifiedPwd = parameters.GetValue<string>("isVerifiedPwd");
            _isWechatPay = parameters.GetValue<string>("isWechatPay");
            // Must be set before LoadData, because Time's loop only runs while WaitTime is above
            // zero.
            PayWaitDialogModel.WaitTime = 60;
            SetWindowHide = false;
            LoadData();
        }
        /// <summary>
        /// 动态码支付方式
        /// </summary>
        /// <param name="o"></param>
        private void PollPayMethod(string o)
        {
            // Each key of the poll message is optional and applied independently. A missing or
            // null key leaves the matching field as it was.
            var jobect = JsonConvert.DeserializeObject<JObject>(o?.ToString());
            if (jobect != null && jobect.ContainsKey("message") && jobect["message"] != null)
            {
                var msgInfo = jobect["message"].ToString();
                // Only the text before the "{***}" marker becomes the title: "A{***}B" gives "A".
                // Because empty parts are dropped, "{***}B" gives "B".
                if (msgInfo.Contains("{***}"))
                    PayWaitDialogModel.Title = msgInfo.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0];
                else
                    PayWaitDialogModel.Title = msgInfo;
                if (PayWaitDialogModel.Title.Contains("输入支付密码"))
                {
                    // The prompt plays once until the dialog closes, since only OnDialogClosed
                    // clears IsVoice.
                    if (!IsVoice)
                    {
                        voiceService?.Speaking(VoiceEnum.NOT_AUTH);
                        IsVoice = true;
                    }
                }
            }
            if (jobect != null && jobect.ContainsKey("can_cancel") && jobect["can_cancel"] != null)
            {
                PayWaitDialogModel.CanCancel = jobect["can_cancel"].ToString() == "1";
            }

            // Status "3" hides the wait window through PayWaitHideEvent and sets SetWindowHide.
            // That stops Time from timing out and makes Pay close the dialog itself.
            if (jobect != null && jobect.ContainsKey("status") && jobect["status"] != null && jobect["status"].ToString() == "3")
            {
                SetWindowHide = true;
                eventAggregator.GetEvent<PayWaitHideEvent>().Publish("hide");
            }
            if (jobect != null && jobect.ContainsKey("pay_amount") && jobect["pay_amount"] != null)
            {
                PayWaitDialogModel.Amt = jobect["pay_amount"].ToString();
            }
            // wechat_pay_type "0" selects VIP and "1" selects WX. Any other value leaves PayType
            // unchanged.
            if (jobect != null && jobect.ContainsKey("wechat_pay_type") && jobect["wechat_pay_type"] != null && jobect["wechat_pay_type"].ToString() == "0")
            {
                PayWaitDialogModel.PayType = PayType.VIP;
            }
            if (jobect != null && jobect.ContainsKey("wechat_pay_type") && jobect["wechat_pay_type"] != null && jobect["wechat_pay_type"].ToString() == "1")
            {
                PayWaitDialogModel.PayType = PayType.WX;
            }

            // pay_assist replaces the pay code. GetPayWay is called only to update PayType; its
            // operate value is discarded here.
            if (jobect != null && jobect.ContainsKey("pay_assist") && jobect["pay_assist"] != null)
            {
                PayWaitDialogModel.CodeType = jobect["pay_assist"].ToString();
                GetPayWay();
            }
        }
        /// <summary>
        /// Runs on a background task, either straight from LoadData or after CallNfc gets a code,
        /// and blocks on OrderPay. The outcome is written through the dispatcher, and Time sees the
        /// new type on its next pass.
        /// </summary>
        private void Pay()
        {
            PayWaitDialogModel.Title = "支付中";
            var dataModel = new PayModel();
            dataModel.token = GlobalClass.User.Token;
            dataModel.scene = _scene;
            // When onlineshowpay is "1", only token, scene and operate "800" are sent, with no
            // code, amount or flags.
            if (!string.IsNullOrWhiteSpace(_onlineshowpay) && _onlineshowpay == "1")
            {
                dataModel.operate = "800";
            }
            else
            {
                // A non-empty pay number overrides the operate value from GetPayWay, so the call
                // here matters mostly for PayType.
                dataModel.operate = GetPayWay();
                if (!string.IsNullOrEmpty(PayWaitDialogModel.PayNo))
                {
                    dataModel.operate = PayWaitDialogModel.PayNo;
                }
                dataModel.code = PayWaitDialogModel.Input?.Trim();
                dataModel.amount = !string.IsNullOrWhiteSpace(PayWaitDialogModel.PayAmt) ? PayWaitDialogModel.PayAmt : "0";
                dataModel.is_verified_password = _isVerifiedPwd;
                // is_continue_wechat_pay is "1" only when the isWechatPay parameter was "2"; any
                // other value, including null, sends "0".
                dataModel.is_continue_wechat_pay = _isWechatPay == "2" ? "1" : "0";
            }

            // The NFC flag is added only for pay number "2" and a code that XddHelper.IsNfcPay
            // accepts.
            if (PayWaitDialogModel.PayNo == "2" && XddHelper.IsNfcPay(dataModel.code))
            {
                dataModel.is_alipay_nfc = "1";
            }
            result = dataService.OrderPay(dataModel);
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (result.Code == Model.Responses.CodeType.Success)//支付成功
                {
                    PayWaitDialogModel.PayResult.Type = PayResultType.Success;
                }
                else if (result.Code == Model.Responses.CodeType.Timeout)//超时
                {
                    PayWaitDialogModel.PayResult.Type = PayResultType.Timeout;
                }
                else//支付失败
                {
                    PayWaitDialogModel.PayResult.Type = PayResultType.Fail;
                    PayWaitDialogModel.PayResult.Message = result.Message;
                }
                // In the hidden-window state this method closes the loading view and then the
                // dialog, with ButtonResult.No and the escaped response, and clears the flag.
                if (SetWindowHide)
                {
                    ShowLoadingView.CloseCloading();
                    SetWindowHide = false;
                    string resultStr = JsonConvert.SerializeObject(result);
                    resultStr = resultStr.Replace("&", "~#");
                    RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"result={resultStr}")));
                }
            });
        }

        /// <summary>
        /// 调用NFC支付
        /// </summary>
        private void CallNfc()
        {
            if (!_isNfc)
            {
                return;
            }
            // Set before the NFC call so CancelPay can stop the reader and Time can unlock
            // cancelling after five seconds.
            _isNfcWaiting = true;
            GetPayWay();
            PayWaitDialogModel.Title = "等待顾客NFC支付中";
            // A fresh GUID is the trade number for each attempt. The amount sent is Amt, which
            // poll messages may have changed.
            var _param = new NfcStartServiceParam()
            {
                Amount = PayWaitDialogModel.Amt,
                TradeNo = System.Guid.NewGuid().ToString()
            };
            try
            {
                var dto =_nfcService.StartService(_param);
                PayWaitDialogModel.Input = dto.Barcode;
                // Once a code is read the NFC wait is over: cancelling is locked again and
                // CancelPay falls back to the server request.
                PayWaitDialogModel.CanCancel = false;
                _isNfcWaiting = false;
            }
            catch (Exception ex)
            {
                var failMesage = ex.Message;
                logger.Info(failMesage);
                // Any NFC failure is stored as a ServiceNotAvaliable response and Pay is skipped.
                // Time then closes the dialog as failed.
                this.result = new Model.Responses.Response<Model.Responses.PayDataModel>() { Code = Model.Responses.CodeType.ServiceNotAvaliable, Message = failMesage };
                PayWaitDialogModel.PayResult.Type = PayResultType.Fail;
                PayWaitDialogModel.PayResult.Message = failMesage;
                return;
            }

            // Pay submits the barcode read over NFC as the payment code.
            Pay();
        }
    }
}
