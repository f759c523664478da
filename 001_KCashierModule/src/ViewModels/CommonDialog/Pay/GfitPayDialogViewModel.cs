/*
 * Drives the gift-coupon payment dialog. The cashier either looks up a coupon code on the server
 * or enters an amount directly, and the view model turns that into a serialized payment request
 * returned as the dialog result. When a code must be checked first, Enter works in two passes. The
 * first call starts CheckGift, which fills GiftPayDialogModel on the UI thread; a later call
 * validates the amount with CheckData and builds the request. OnNavigatedTo picks the mode (code
 * lookup, member lookup or custom amount) from navigation parameters. QueryVip chains a member
 * search into a gift verification dialog, and a Yes result there closes this dialog.
 */
using J.Core.Commands;
using K.CashierModule.Views.Dialogs.Vip;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class GfitPayDialogViewModel : BasePayViewModel
    {
        #region 变量属性

        /// <summary>
        /// 当前View
        /// </summary>
        public GfitPayDialog CurrentView;

        /// <summary>
        /// 查会员命令
        /// </summary>
        public DelegateCommand QueryVipCommand { get; set; }

        /// <summary>
        /// 赠品券数据模型
        /// </summary>
        public GiftPayDialogModel GiftPayDialogModel { get; set; }

        /// <summary>
        /// 关闭委托
        /// </summary>
        public System.Action CloseAction { get; set; }

        /// <summary>
        /// 页面加载命令
        /// </summary>
        public DelegateCommand<GfitPayDialog> LoadCmd =>
       new Lazy<DelegateCommand<GfitPayDialog>>
       (() =>
       {
           return new DelegateCommand<GfitPayDialog>(LoadMethod);
       }).Value;
        #endregion

        #region 构造函数
        public GfitPayDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // Gives bindings an object before OnNavigatedTo replaces it with one mapped from
            // BasePayModel.
            GiftPayDialogModel = new GiftPayDialogModel();
            QueryVipCommand = new DelegateCommand(QueryVip);
        }
        #endregion

        #region 页面加载
        /// <summary>
        /// 页面加载
        /// </summary>
        public void LoadMethod(GfitPayDialog obj)
        {
            //获取当前页面
            CurrentView = obj;
        }
        #endregion

        #region 多语言数据处理
        public override void LoadData()
        {

        }
        #endregion

        #region 查会员
        private void QueryVip()
        {
            // Member text typed elsewhere is passed as querytext so the search dialog opens
            // prefilled.
            string input = GlobalClass.VipInputStr;
            dialogService.ShowDialog(typeof(QueryVIPSmallView).Name, new DialogParameters(string.Format("title={0}&type={1}&isshowlistdata=true&querytext={2}", Lang.label_member_search, ShowPageType.VipGiftVerificationView, input)), (result) =>
            {
                if (result.Result == ButtonResult.Yes)
                {
                    string queryText = result.Parameters.GetValue<string>("queryTxt");
                    // The search dialog returns the member JSON under jsondata.
                    // ReplaceOrRestoreExceptionString is applied to it before it goes on to the
                    // verification dialog.
                    string jsonRes = result.Parameters.GetValue<string>("jsondata")?.ReplaceOrRestoreExceptionString();
                    ShowVipGift(jsonRes);
                }
            });
        }

        private void ShowVipGift(string jsondata)
        {
            // The verification view gets the member JSON, this dialog's PayNo as operate and its
            // Scene. It therefore works under the same payment type and scene.
            dialogService.ShowDialog(nameof(VipGiftVerificationView), new DialogParameters("jsondata=" + jsondata + "&operate=" + GiftPayDialogModel.PayNo + "&scene=" + GiftPayDialogModel.Scene), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    // Only a Yes from the gift verification view closes this dialog, handing that
                    // result straight to the caller.
                    WindowClose?.Invoke(dr);
                }
            });
        }
        #endregion

        #region 核对赠品券
        public void CheckGift()
        {
            // The request carries the trimmed coupon code, the payment type from PayNo and
            // coupon_prepay_type fixed at "1".
            PayModel model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = GiftPayDialogModel.PayNo,
                code = GiftPayDialogModel.Input?.Trim(),
                coupon_prepay_type = "1"
            };
            // 请求接口
            Task.Factory.StartNew(() =>
            {
                // The blocking server call runs on a worker task so the dialog stays responsive. A
                // null result falls into the failure branch below through the null-conditional
                // checks.
                var result = dataService.OrderGiftPrePay(model, 5000);
                TaskEx.Delay(100).Wait();
                // Model updates are marshalled back to the dispatcher because the model's
                // properties are bound to the view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    #region 执行显示相关操作
                    if (result?.Code == CodeType.Success)
                    {
                        // Success alone is not enough. Without an amount in the response a tip is
                        // shown instead, ShowDetail stays false, and the next Enter queries again.
                        if (!string.IsNullOrEmpty(result.Data?.amount))
                        {
                            GiftPayDialogModel.GiftAmt = result.Data?.amount;
                            GiftPayDialogModel.is_promote_gift_coupon = result.Data?.is_promote_gift_coupon;
                            // Setting ShowDetail lets the next Enter skip the lookup and go on to
                            // CheckData and the payment request.
                            GiftPayDialogModel.ShowDetail = true;
                            GiftPayDialogModel.IsSuccess = true;
                            CurrentView?.txt.SelectAll();
                        }
                        else
                        {
                            GiftPayDialogModel.IsShowTip = true;
                            // An empty server message falls back to the network timeout text, here
                            // and in the failure branch below.
                            GiftPayDialogModel.TipTxt = string.IsNullOrEmpty(result.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
                        }
                    }
                    else
                    {
                        GiftPayDialogModel.IsShowTip = true;
                        GiftPayDialogModel.TipTxt = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result?.Message;
                    }
                    #endregion
                });
            });
        }
        #endregion

        #region 赠品券校验

        /// <summary>
        /// Validates GiftAmt in order: empty, not numeric, zero (absolute value under 0.000001),
        /// then larger than OweAmt. Each failure sets TipTxt and returns false, so the first
        /// failing rule wins.
        /// </summary>
        public override bool CheckData()
        {
            //为空
            if (string.IsNullOrEmpty(GiftPayDialogModel.GiftAmt))
            {
                GiftPayDialogModel.TipTxt = GiftPayDialogModel.ActualPayName + "不能为空";
                return false;
            }
            //不为数字
            if (!double.TryParse(GiftPayDialogModel.GiftAmt, out double giftAmt))
            {
                GiftPayDialogModel.TipTxt = GiftPayDialogModel.ActualPayName + "只能为数字";
                return false;
            }
            //为0
            if (Math.Abs(giftAmt) < 0.000001)
            {
                GiftPayDialogModel.TipTxt = GiftPayDialogModel.ActualPayName + "不能为0";
                return false;
            }

            bool flag = true;
            // Overpayment depends on IsReturn. With "1", any amount above OweAmt is rejected.
            // Otherwise it is allowed, and only a surplus of 100 or more asks for confirmation.
            // Example: GiftAmt 150 against OweAmt 40 leaves 110, so the tips dialog opens; 120
            // against 40 leaves 80 and passes silently.
            if (double.Parse(GiftPayDialogModel.GiftAmt) > double.Parse(GiftPayDialogModel.OweAmt))
            {
                // 开启赠品券多收后退功能
                if (GiftPayDialogModel.IsReturn == "1")
                {
                    // 开启多收退货
                    GiftPayDialogModel.IsShowTip = true;
                    GiftPayDialogModel.TipTxt = GiftPayDialogModel.ActualPayName + "不能大于" + GiftPayDialogModel.NeedPayName;
                    return false;
                }
                else
                {
                    // 赠品券多收超过100 弹提示框
                    if (double.Parse(GiftPayDialogModel.GiftAmt) - double.Parse(GiftPayDialogModel.OweAmt) >= 100.0)
                    {
                        string p1 = Lang.tip_gift_certificate_is_collected_1;
                        string p2 = GiftPayDialogModel.GiftAmt + "";
                        string p3 = Lang.tip_gift_certificate_is_collected_2;
                        string p4 = GiftPayDialogModel.OweAmt + "";
                        string p5 = Lang.tip_gift_certificate_is_collected_3;

                        // The message is built from five parts, alternating localized text with
                        // the coupon amount and the owed amount. The text parameter carries both
                        // button captions joined by #.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_collection_anomaly}&text={Lang.bt_sure_payment + "#" + Lang.bt_cancel_payment}&isgift=1&msg={p1}&msg2={p2}&msg3={p3}&msg4={p4}&msg5={p5}"), r =>
                        {
                            // flag starts true, and this callback sets it from the cashier's
                            // choice. Yes keeps the payment; any other result makes CheckData
                            // return false and shows the tip.
                            if (r.Result == ButtonResult.Yes)
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                                GiftPayDialogModel.IsShowTip = true;
                            }
                        });
                    }
                }
            }

            return flag;
        }
        #endregion

        #region 确定  S
        /// <summary>
        /// 确定  S
        /// </summary>
        public override bool Enter(System.Action action)
        {
            // The close delegate is stored even when this call only starts a lookup.
            CloseAction = action;
            // Code-lookup mode needs a successful CheckGift first. This pass only fires the
            // asynchronous check and reports not done; a later Enter, once ShowDetail is true,
            // continues. Custom mode skips the lookup.
            if (!GiftPayDialogModel.ShowDetail && !GiftPayDialogModel.IsCustom)
            {
                CheckGift();
                return false;
            }

            if (!CheckData())
            {
                return false;
            }

            string result;
            // There are three request shapes. Returning against an existing order (IsReturn and
            // HasOrder both "1") gives a refund with operate "300". Any other case with a return
            // flag set gives a PayModel without the coupon code. Otherwise a normal payment
            // carries the code and the promote flag from the lookup.
            if (GlobalClass.IsReturnType || GiftPayDialogModel.IsReturn == "1")
            {
                if (GiftPayDialogModel.IsReturn == "1" && !string.IsNullOrEmpty(GiftPayDialogModel.HasOrder) && GiftPayDialogModel.HasOrder == "1")
                {
                    #region 实际收款
                    RefundPayModel model = new RefundPayModel
                    {
                        token = GlobalClass.User.Token,
                        operate = "300", //退款业务
                        code = GiftPayDialogModel.PayNo,
                        amount = GiftPayDialogModel.GiftAmt
                    };
                    result = JsonConvert.SerializeObject(model);
                    #endregion
                }
                else
                {
                    result = JsonConvert.SerializeObject(new PayModel
                    {
                        token = GlobalClass.User.Token,
                        operate = GiftPayDialogModel.PayNo,
                        amount = GiftPayDialogModel.GiftAmt,
                        scene = GiftPayDialogModel.Scene,
                        is_batch_coupon_pay = "0"
                    });
                }
            }
            else
            {
                result = JsonConvert.SerializeObject(new PayModel
                {
                    token = GlobalClass.User.Token,
                    code = GiftPayDialogModel.Input?.Trim(),
                    operate = GiftPayDialogModel.PayNo,
                    amount = GiftPayDialogModel.GiftAmt,
                    scene = GiftPayDialogModel.Scene,
                    is_promote_gift_coupon = GiftPayDialogModel.is_promote_gift_coupon
                });
            }

            // The serialized request is returned under the key result with an OK button result.
            DialogResult = new DialogResult(ButtonResult.OK,
                new DialogParameters($"result={result}"));

            return true;
        }
        #endregion

        #region 导航传值

        /// <summary>
        /// 导航传值
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Maps the shared BasePayModel into a new GiftPayDialogModel. The property itself is
            // replaced, so OnPropertyChanged is raised for bindings to pick up the new instance.
            GiftPayDialogModel = BasePayModel.Adapt<GiftPayDialogModel>();
            OnPropertyChanged(nameof(GiftPayDialogModel));
            //应付金额
            if (navigationContext.Parameters.TryGetValue("ower", out string ower))
            {
                // ower is the amount still owed. CheckData compares GiftAmt against it, and custom
                // mode uses it as the default amount.
                GiftPayDialogModel.OweAmt = ower;
            }
            //券管理标识
            if (navigationContext.Parameters.TryGetValue("iscouponmanage", out string isCouponManager))
            {
                // iscouponmanage selects the mode. "1" keeps code lookup; "2" shows the member
                // query and stops; any other value switches to custom mode with GiftAmt prefilled
                // from OweAmt.
                if (string.IsNullOrEmpty(isCouponManager) || isCouponManager != "1")
                {
                    // isCouponManager == 2 显示查会员
                    if (!string.IsNullOrEmpty(isCouponManager) && isCouponManager == "2")
                    {
                        GiftPayDialogModel.IsShowVip = true;
                        return;
                    }

                    GiftPayDialogModel.IsCustom = true;
                    GiftPayDialogModel.GiftAmt = GiftPayDialogModel.OweAmt;
                }
            }
            else
            {
                // Without the parameter the dialog takes the custom path too, so owing 25.00
                // prefills 25.00.
                GiftPayDialogModel.IsCustom = true;
                GiftPayDialogModel.GiftAmt = GiftPayDialogModel.OweAmt;
            }
        }
        #endregion
    }
}
