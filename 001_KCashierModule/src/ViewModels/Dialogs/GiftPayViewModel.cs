/*
 * Drives the gift-coupon payment dialog on top of CustomPayViewModel. OnDialogOpened copies the
 * base pay model into DataModel and picks a mode. With iscouponmanage "1" or "2", the amount
 * starts at 0.00 and is locked until CheckGift looks the coupon up by pre-payment, reporting each
 * step change through StepStatusChanged; otherwise the owed amount is prefilled and the step is
 * ready to submit. pay validates the amount with CheckData, serializes a refund or pay request
 * depending on return mode, and closes the dialog with it as "param". The member path chains a
 * member lookup dialog into VipGiftVerificationView and forwards that view's result the same way.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using K.CashierModule.Models.Dialogs;
using J.Core.Commands;
using J.Core.Ioc;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Extensions;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Models.Dialogs.Vip;
using RefundPayModel = K.Model.Requests.RefundPayModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    ///  礼券支付视图模型
    /// </summary>
    public class GiftPayViewModel : CustomPayViewModel
    {
        private ICardDeviceService cardService;

        /// <summary>
        /// 识别礼券按钮命令
        /// </summary>
        public DelegateCommand CheckCommond { get; set; }

        /// <summary>
        /// 查询会员按钮命令
        /// </summary>
        public DelegateCommand QueryVipCommand { get; set; }

        /// <summary>
        /// 读卡查询会员按钮命令
        /// </summary>
        public DelegateCommand ReadCommand { get; set; }

        /// <summary>
        /// 礼券模型
        /// </summary>
        public GiftPayModel DataModel { get; set; }

        /// <summary>
        /// 步骤状态改变后的回调
        /// </summary>
        public Action StepStatusChanged { get; set; }

        public Action CallAction;

        /// <summary>
        /// The DataModel built here, with IsShowReadCard taken from GlobalClass.HasCard, is
        /// replaced by a new instance in OnDialogOpened.
        /// </summary>
        public GiftPayViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            CheckCommond = new DelegateCommand(CheckGift);
            QueryVipCommand = new DelegateCommand(QueryVip);
            DataModel = new GiftPayModel();
            DataModel.IsShowReadCard = GlobalClass.HasCard;
        }

        /// <summary>
        /// Moves DataModel.CurStepStatus from Check to either CanCommite or Error, and invokes
        /// StepStatusChanged after each change when a handler is set.
        /// </summary>
        public void CheckGift()
        {
            PayModel model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = this.DataModel.PayNo,
                code = DataModel.GiftNo?.Trim(),

                //礼劵查询方案，coupon_prepay_type： 0-默认改派，1-预支付
                coupon_prepay_type = "1"
            };

            // Check is set and announced before the request starts, so listeners see the lookup
            // state while the request runs in the background.
            DataModel.CurStepStatus = ManagerGiftStepStatus.Check;

            if (StepStatusChanged != null)
            {
                StepStatusChanged();
            }


            Task.Factory.StartNew(() =>
            {
                //设置礼券超时允许5s以上
                Response<GiftCheckModel> result = dataService.OrderGiftPrePay(model, 5000);
                TaskEx.Delay(100).Wait();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (result?.Code == CodeType.Success)
                    {
                        // A success without an amount is treated as an error. A returned amount
                        // becomes the input to pay, and is_promote_gift_coupon is kept for the
                        // later pay request.
                        if (!string.IsNullOrEmpty(result.Data?.amount))
                        {
                            DataModel.Input = result.Data?.amount;
                            DataModel.is_promote_gift_coupon = result.Data?.is_promote_gift_coupon;
                            DataModel.CurStepStatus = ManagerGiftStepStatus.CanCommite;
                            if (StepStatusChanged != null)
                            {
                                StepStatusChanged();
                            }
                        }
                        else
                        {
                            DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                            // Falls back to the timeout text when the server sent no message.
                            DataModel.ErrorText = string.IsNullOrEmpty(result.Message) ? "请求超时，请稍后再试" : result.Message;
                            if (StepStatusChanged != null)
                            {
                                StepStatusChanged();
                            }
                        }

                    }
                    else
                    {
                        // A null result, meaning no response, also ends here and shows the timeout
                        // text.
                        DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                        DataModel.ErrorText = string.IsNullOrEmpty(result?.Message) ? "请求超时，请稍后再试" : result?.Message;
                        if (StepStatusChanged != null)
                        {
                            StepStatusChanged();
                        }
                    }
                }));
            });
        }

        /// <summary>
        /// Checks run in order: empty input, input that is not a number, input within 0.000001 of
        /// zero, then a comparison with the owed amount. Each of the first three sets TipTxt,
        /// highlights the field through SetStyle(true) and returns false.
        /// </summary>
        public override bool CheckData()
        {
            //校验输入数据
            if (string.IsNullOrEmpty(DataModel.Input))
            {
                DataModel.TipTxt = DataModel.ActualPayName + "不能为空";
                this.SetStyle(true);
                return false;
            }
            double money = 0.00;
            if (!double.TryParse(DataModel.Input, out money))
            {
                DataModel.TipTxt = DataModel.ActualPayName + "只能为数字";
                this.SetStyle(true);
                return false;
            }
            if (Math.Abs(money) < 0.000001)
            {
                DataModel.TipTxt = DataModel.ActualPayName + "不能为0";
                this.SetStyle(true);
                return false;
            }
            bool ok = true;
            var input = double.Parse(DataModel.Input);
            // Amounts at or below OweAmt pass with no further check.
            if (input > double.Parse(DataModel.OweAmt))
            {
                // In return mode, any amount above what is owed is rejected outright.
                if (DataModel.IsReturn)
                {
                    DataModel.TipTxt = DataModel.ActualPayName + "不能大于" + DataModel.NeedPayName;
                    this.SetStyle(true);
                    ok = false;
                }
                else
                {
                    //收款金额异常提醒：录入金额大于需收且差额>=100时，提示是否继续支付
                    if (input - double.Parse(DataModel.OweAmt) >= 100)
                    {
                            //校验礼券信息
                        var msg = "本次礼券收款";
                        // Outside return mode, an overpayment prompts only when the excess is at
                        // least 100. With OweAmt 50, input 160 (excess 110) opens the
                        // confirmation, while input 120 (excess 70) passes with no prompt.
                        var msg2 = DataModel.Input;
                        var msg3 = "，已经大于应付";
                        var msg4 = DataModel.OweAmt;
                        var msg5 = "收款金额异常，请再次确认您的收款金额！";
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=收款异常&text=确定支付#取消支付&isgift=1&msg={msg}&msg2={msg2}&msg3={msg3}&msg4={msg4}&msg5={msg5}"), (dr) =>
                        {
                            // No accepts the payment and any other result rejects it. ok is
                            // captured by this callback, so the returned value reflects the choice
                            // only if the callback has run before the method returns.
                            if (dr.Result == ButtonResult.No)
                            {
                                ok = true;
                            }
                            else
                            {
                                ok = false;

                            }
                        });
                    }
                  
                }
            }
            else
            {
                ok = true;
            }
            return ok;
        }
        public override void pay(bool? isScan)
        {
            // Cleared first and set again when validation fails, so a rejected amount can be told
            // apart from a submitted one.
            ErrorData = false;
            if (!CheckData())
            {
                ErrorData = true;
                return;
            }
            string param;
            //退货支付
            if (GlobalClass.IsReturnType || DataModel.IsReturn)
            {
                //退货时收款，因为此时是单独开发，没有数据记录
                if(DataModel.IsReturn&&!string.IsNullOrEmpty(DataModel.HasOrder) && DataModel.HasOrder == "1")
                {
                    // A return with an existing order (HasOrder "1") becomes a refund request with
                    // operate "300" and the pay type number as its code.
                    param = JsonConvert.SerializeObject(new RefundPayModel
                    {
                        token = GlobalClass.User.Token,
                        operate = "300",
                        code = this.DataModel.PayNo,
                        amount = DataModel.Input,
                        scene = Scene,
                    });
                }
                else { 
                     // Other return-mode payments send the pay type as operate, with no coupon
                     // number and is_batch_coupon_pay "0".
                     param = JsonConvert.SerializeObject(new PayModel
                    {
                        token = GlobalClass.User.Token,
                        operate = DataModel.PayNo,
                        amount = DataModel.Input,
                        scene = Scene,
                        is_batch_coupon_pay="0"
                    }); }
            }
            else
            {
                // A normal sale sends the trimmed coupon number plus the is_promote_gift_coupon
                // flag saved by CheckGift.
                param = JsonConvert.SerializeObject(new PayModel
                {
                    token = GlobalClass.User.Token,
                    code = DataModel.GiftNo?.Trim(),
                    operate = DataModel.PayNo,
                    amount = DataModel.Input,
                    scene = Scene,
                    is_promote_gift_coupon = DataModel.is_promote_gift_coupon
                });
            }
            // The serialized request is handed back to the caller as "param"; this dialog doesn't
            // send it to the pay service.
            Close(new DialogResult(ButtonResult.Yes, new DialogParameters($"param={param}")));
        }

        private void QueryVip()
        {
            // Opens the member lookup dialog. On Yes, its "jsondata" goes through
            // ReplaceOrRestoreExceptionString(false) and on to ShowVipGift; any other result ends
            // the flow.
            dialogService.ShowDialog(
                    typeof(QueryVIPSmallView).Name,
                   new DialogParameters($"title=会员查询&type={K.CashierModule.Models.Dialogs.Vip.ShowPageType.VipGiftVerificationView}&isshowlistdata=true"),
                       s =>
                       {
                           //1表示改页面完成
                           if (s.Result == ButtonResult.Yes)
                           {
                               string queryTxt = s.Parameters.GetValue<string>("queryTxt");
                               var jsondata = s.Parameters.GetValue<string>("jsondata")?.ReplaceOrRestoreExceptionString(false);

                               ShowVipGift(jsondata);
                           }
                       });
        }

        private void ShowVipGift(string jsondata)
        {
            // The verification view gets the member data along with this dialog's pay type and
            // scene. On Yes, its "result" is forwarded unchanged as this dialog's "param";
            // otherwise this dialog stays open.
            dialogService.ShowDialog(
                    "VipGiftVerificationView",
                    new DialogParameters($"jsondata={jsondata}&operate={DataModel.PayNo}&scene={Scene}"),
                       (s) =>
                       {
                           //1表示改页面完成
                           if (s.Result == ButtonResult.Yes)
                           {
                               var param = s.Parameters.GetValue<string>("result");
                               Close(new DialogResult(ButtonResult.Yes, new DialogParameters($"param={param}")));
                           }
                       });
        }
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Runs after the base call and maps the base CustomPayModel into a new GiftPayModel,
            // so values set on the constructor's instance are lost.
            DataModel =Mapster.TypeAdapter.Adapt<GiftPayModel>(this.CustomPayModel);
            var iscouponmanage = parameters.GetValue<string>("iscouponmanage");
            // Coupon-management modes "1" and "2" start the face value at 0.00 and disable direct
            // entry, so the amount comes only from CheckGift; mode "2" also sets IsShowVip.
            if (!string.IsNullOrEmpty(iscouponmanage) && iscouponmanage == "1")
            {
                DataModel.IsMangerGift = true;
                DataModel.ManagerGiftUIHeight = 140;
                DataModel.Input = "0.00";
                DataModel.IsActualPayAmtEndabed = false;
                DataModel.ActualPayName = "券面金额";
            }
            else if (!string.IsNullOrEmpty(iscouponmanage) && iscouponmanage == "2")
            {
                DataModel.IsMangerGift = true;
                DataModel.ManagerGiftUIHeight = 140;
                DataModel.Input = "0.00";
                DataModel.IsActualPayAmtEndabed = false;
                DataModel.ActualPayName = "券面金额";
                DataModel.IsShowVip = true;
            }
            else
            {
                // Any other value, including a missing one, prefills the owed amount and allows
                // submitting at once without a coupon lookup.
                DataModel.Input = DataModel.OweAmt;

                DataModel.CurStepStatus = ManagerGiftStepStatus.CanCommite;
            }
        }

    }
}
