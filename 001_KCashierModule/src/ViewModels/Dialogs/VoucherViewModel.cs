/*
 * Drives a voucher and coupon payment dialog with a check-then-pay flow on top of
 * CustomPayViewModel. OnDialogOpened copies the shared pay model into DataModel and picks a
 * layout. LoadMethod, called with the code TextBox, resets the view to the input page.
 * CheckExchange sends the entered code to OrderGiftPrePay on a worker thread and stores the
 * returned voucher details, and CurStepStatusChange maps each step status onto the visible page,
 * brushes and loading indicator. pay then validates the entry, builds a PayModel with the amount
 * for the page in use, and closes the dialog with it as JSON. The group-buy pay type
 * (PayType.Tiktok) takes separate branches for the check reply, quantity checks and amount.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class VoucherViewModel : CustomPayViewModel
    {
        public VoucherPayModel DataModel { get; set; }
        public Action OnUpdateUI { get; set; }
        public Action FoucuseAction { get; set; }
        public string VoucherTitle { get; set; }
        /// <summary>
        /// Set by LoadMethod; the Error step selects all of its text, so a check must not finish
        /// before the view has loaded.
        /// </summary>
        public TextBox CurrentText;
        public DelegateCommand<TextBox> LoadCommand { get; set; }
        public DelegateCommand CheckCommond { get; set; }
        public DelegateCommand TextChangeCmd { get; set; }

        public VoucherViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            LoadCommand = new DelegateCommand<TextBox>(LoadMethod);
            CheckCommond = new DelegateCommand(CheckExchange);
            TextChangeCmd = new DelegateCommand(TextChangeMethod);
            DataModel = new VoucherPayModel();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, once per second here;
            // only the Check step starts it, and the next status change stops it.
            waitTimer = new Timer();
            waitTimer.Interval = 1000;
            waitTimer.Elapsed += WaitTimer_Elapsed;
        }

        public Timer waitTimer;

        public void LoadMethod(TextBox obj)
        {
            CurrentText = obj;
            // Each load starts from the Normal step: input page shown, error and loader hidden,
            // default brushes.
            CurStepStatusChange(ManagerGiftStepStatus.Normal);
            // A configured coupon description replaces the built-in hint that lists the accepted
            // code kinds.
            if (!string.IsNullOrEmpty(GlobalClass.CouponDesc))
            {
                DataModel.TipText = GlobalClass.CouponDesc;
            }
            else
            {
                DataModel.TipText = "(普通优惠券/纸质券/代金券/积分商城核销码)";
            }
            // Group-buy mode shows no hint; for other kinds, TabHeight is forced to 0 here,
            // overriding what OnDialogOpened set.
            if (PayNoType == Models.Dialogs.PayType.Tiktok)
            {
                DataModel.TipText = "";
            }
            else
            {
                DataModel.TabHeight = 0;
            }
        }

        private void TextChangeMethod()
        {
            // Any edit to the code clears an earlier error and returns to the input page.
            CurStepStatusChange(ManagerGiftStepStatus.Normal);
        }

        private void CheckExchange()
        {
            // The code is sent untrimmed here, while pay trims it before submitting.
            var model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = DataModel.PayNo,
                code = DataModel.VoucherNo,
                scene = Scene
            };

            // Check is applied on the UI thread before the request, so the loader and countdown
            // show while it runs.
            DataModel.CurStepStatus = ManagerGiftStepStatus.Check;
            CurStepStatusChange(DataModel.CurStepStatus);

            TaskExHelper.Run(() =>
            {
                // Runs on the worker thread; every later step, including the final
                // CurStepStatusChange, also runs there.
                var result = dataService.OrderGiftPrePay(model, 5000);
                TaskExHelper.Delay(100).Wait();
                if (result != null && result.Code == CodeType.Success)
                {
                    // A successful reply is judged differently per kind: group-buy codes fail only
                    // when is_disable is "1", while other codes need a non-empty coupon_type.
                    if (PayNoType == Models.Dialogs.PayType.Tiktok)
                    {
                        if (result.Data?.is_disable == "1")
                        {
                            DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                            DataModel.ErrorTxt = string.IsNullOrEmpty(result.Data?.disable_reason) ? "请求超时，请稍后再试" : result.Data?.disable_reason;
                        }
                        else
                        {
                            // Retail_Price starts at the single-unit amount with CurQty 1; pay
                            // later recomputes it from the quantity the cashier enters.
                            DataModel.CurStepStatus = ManagerGiftStepStatus.CanCommite;
                            DataModel.VoucherType = result.Data?.name;
                            DataModel.SingleAmount = result.Data?.amount;
                            DataModel.Retail_Price = result.Data?.amount;
                            DataModel.EndTime = result.Data?.expire_date;
                            // Qty is the upper limit that CheckTicketData applies to CurQty.
                            DataModel.Qty = result.Data?.qty;
                            DataModel.CurQty = "1";
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(result.Data?.coupon_type))
                        {
                            DataModel.CurStepStatus = ManagerGiftStepStatus.CanCommite;
                            DataModel.VoucherType = result.Data?.coupon_type;
                            DataModel.ProductName = result.Data?.item_name;
                            DataModel.BarCode = result.Data?.item_code;
                            DataModel.EndTime = result.Data?.exchange_enddate;
                            DataModel.Retail_Price = result.Data?.reference_retail_price;
                            DataModel.Retail_Unit = result.Data?.item_unit;
                            // PayNo is overwritten with the server's pay_no, which pay then sends
                            // as operate.
                            DataModel.PayNo = result.Data?.pay_no;
                            DataModel.CouponMold = result.Data?.coupon_mold;
                            DataModel.CouponNo = result.Data?.coupon_no;
                            DataModel.CouponDeductionMoney = result.Data?.coupon_deduction_money;
                            // Raised from the worker thread once the details are in DataModel.
                            FoucuseAction?.Invoke();
                        }
                        else
                        {
                            DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                            DataModel.ErrorTxt = string.IsNullOrEmpty(result.Message) ? "请求超时，请稍后再试" : result.Message;
                        }
                    }
                }
                else
                {
                    DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                    // A null result also lands here and shows the fallback timeout text.
                    DataModel.ErrorTxt = string.IsNullOrEmpty(result?.Message) ? "请求超时，请稍后再试" : result?.Message;
                }
                // Applied from the worker thread; the Error branch goes through the dispatcher for
                // its TextBox work.
                CurStepStatusChange(DataModel.CurStepStatus);
            });
        }

        /// <summary>
        /// 状态切换
        /// </summary>
        /// <param name="status"></param>
        private void CurStepStatusChange(ManagerGiftStepStatus status)
        {
            // Any status change ends a running countdown and resets it to 5, so the next Check
            // starts again from 5.
            if (waitTimer.Enabled)
            {
                waitTimer.Stop();
                DataModel.WaitTime = 5;
            }
            // The group-buy page is hidden for every status; only CanCommite in group-buy mode
            // turns it back on.
            DataModel.IsTiktokPage = false;
            switch (status)
            {
                //可修改状态
                case ManagerGiftStepStatus.Normal:
                    //显示校验页
                    DataModel.IsCheckPage = true;
                    DataModel.IsPaperPage = false;
                    DataModel.IsExchangePage = false;
                    //隐藏加载动画
                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsShowError = Visibility.Collapsed;
                    DataModel.ErrorTxt = null;
                    DataModel.TextBorderBrush = Application.Current.Resources["MainBtnBackBrush"] as Brush;
                    DataModel.TextBrush = Application.Current.Resources["MangerGiftTxtCodeForBrush"] as Brush;
                    //osX上getSelectBrush有问题 文字显示不出来
                    DataModel.TextSelectBrush = Application.Current.Resources["FFFFFF80_31353C_Brush"] as Brush;
                    DataModel.CurStepStatus = ManagerGiftStepStatus.Normal;
                    break;
                case ManagerGiftStepStatus.Check:

                    DataModel.IsCheckPage = true;
                    DataModel.IsPaperPage = false;
                    DataModel.IsExchangePage = false;

                    DataModel.ShowLoding = Visibility.Visible;
                    DataModel.IsLoading = true;
                    // Starts the once-per-second countdown, which runs until the next status
                    // change.
                    waitTimer.Start();
                    TaskExHelper.Delay(500);
                    break;
                case ManagerGiftStepStatus.CanCommite:
                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsLoading = false;
                    DataModel.IsShowError = Visibility.Collapsed;
                    DataModel.ErrorTxt = null;

                    DataModel.TextBorderBrush = Application.Current.Resources["MainBtnBackBrush"] as Brush;
                    DataModel.TextBrush = Application.Current.Resources["MangerGiftTxtCodeForBrush"] as Brush;
                    //osX上getSelectBrush有问题 文字显示不出来
                    DataModel.TextSelectBrush = Application.Current.Resources["FFFFFF80_31353C_Brush"] as Brush;
                    // Blocks the calling thread for 500 ms; when reached from CheckExchange, that
                    // is the worker thread, not the UI.
                    TaskExHelper.Delay(500).Wait();

                    // After a good check, one result page replaces the input page: the group-buy
                    // page, the coupon page when CouponMold is "1", or otherwise the exchange
                    // page. pay picks the amount from these flags.
                    if (PayNoType == Models.Dialogs.PayType.Tiktok)
                    {
                        DataModel.IsExchangePage = false;
                        DataModel.IsPaperPage = false;
                        DataModel.IsTiktokPage = true;
                    }
                    else
                    {
                        //优惠券
                        if (!string.IsNullOrEmpty(DataModel.CouponMold) && DataModel.CouponMold == "1")
                        {
                            DataModel.IsPaperPage = true;
                            DataModel.IsExchangePage = false;
                        }
                        else
                        {
                            DataModel.IsPaperPage = false;
                            DataModel.IsExchangePage = true;
                        }
                    }
                    DataModel.IsCheckPage = false;
                    break;
                case ManagerGiftStepStatus.Error:

                    DataModel.IsCheckPage = true;
                    DataModel.IsPaperPage = false;
                    DataModel.IsExchangePage = false;

                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsShowError = Visibility.Visible;

                    DataModel.TextBorderBrush = Application.Current.Resources["CommonErrorBrush"] as Brush;
                    DataModel.TextBrush = Application.Current.Resources["CommonErrorBrush"] as Brush;
                    DataModel.TextSelectBrush = Application.Current.Resources["CommonErrorBrush"] as Brush;
                    // Reached from the worker thread after a failed check, so the TextBox is
                    // touched through the dispatcher; selecting all lets the cashier retype the
                    // code at once.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CurrentText.SelectAll();
                    });
                    break;
            }
        }

        /// <summary>
        /// Switches the group-buy quantity box between the error and normal brushes; resource
        /// values are stored in their string form.
        /// </summary>
        public void SetTiktokProperty(bool isError)
        {
            if (isError)
            {
                DataModel.TextQtyBorderBrush = Application.Current.Resources["CommonErrorSelectTextBrush"].ToString();
                DataModel.TextQtyForBrush = Application.Current.Resources["CommonErrorSelectTextBrush"].ToString();
                DataModel.TextQtySelectBrush = Application.Current.Resources["CommonErrorSelectTextBrush"].ToString();
            }
            else
            {
                DataModel.TextQtyBorderBrush = Application.Current.Resources["MangerGiftBorderBackBrush"].ToString();
                DataModel.TextQtyForBrush = Application.Current.Resources["MangerGiftTxtCodeForBrush"].ToString();
                DataModel.TextQtySelectBrush = Application.Current.Resources["MainStressForBrush"].ToString();
            }
        }

        private void WaitTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Counts 5, 4, 3, 2, 1, 0 and then wraps back to 5, one step per Elapsed.
            if (DataModel.WaitTime > 0)
            {
                DataModel.WaitTime = (DataModel.WaitTime - 1);
            }
            else
            {
                DataModel.WaitTime = 5;
            }
        }
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // The icon type and message are joined into one key=value string for the InfoDialog.
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"));
        }
        private bool CheckTicketData()
        {
            // Codes that are not group-buy need no quantity check and always pass.
            bool flag = true;
            if (PayNoType == Models.Dialogs.PayType.Tiktok)
            {
                // Qty comes from the server's group-buy reply; if it is missing or not a number a
                // tip is shown and pay stops.
                if (!double.TryParse(DataModel.Qty, out double qty))//数量
                {
                    SetTopTips(IconTypes.warn, "请先校验券号");
                    return false;
                }
                // Example: Qty "3" with CurQty "5" fails with the at-most-3 tip; CurQty "0", "-1"
                // or "abc" fails with the must-be-positive tip; CurQty "2" passes.
                if (double.TryParse(DataModel.CurQty, out double comQty))
                {
                    if (comQty <= 0)
                    {
                        SetTopTips(IconTypes.warn, "核销数量必须是大于0的数字");
                        flag = false;
                    }
                    else if (comQty > qty)
                    {
                        SetTopTips(IconTypes.warn, $"最多只能核销{qty}张");
                        flag = false;
                    }
                }else
                {
                    SetTopTips(IconTypes.warn, "核销数量必须是大于0的数字");
                    flag = false;
                }

                // On failure, the quantity box turns red and the view is told to refresh.
                if (!flag)
                {
                    SetTiktokProperty(true);
                    OnUpdateUI?.Invoke();
                }
            }
            return flag;
        }
        public override void pay(bool? isScan)
        {
            // Codes made only of whitespace count as empty.
            if (string.IsNullOrWhiteSpace(DataModel.VoucherNo))
            {
                SetTopTips(IconTypes.warn, "券号不能为空");
                return;
            }
            if (!CheckTicketData())
            {
                return;
            }

            //金额变化修正
            if (PayNoType == Models.Dialogs.PayType.Tiktok)
            {
                // If the stored total does not match unit price times quantity, pay only updates
                // Retail_Price and returns, so the cashier sees the new total and presses pay
                // again. Example: SingleAmount 19.9 and CurQty 3 give 59.7; with Retail_Price
                // still 19.9 from the check, the first press sets 59.7 and the second press
                // submits.
                if (double.TryParse(DataModel.SingleAmount, out double sa) && double.TryParse(DataModel.CurQty, out double cq))
                {
                    double oldQty = double.Parse(DataModel.Retail_Price);
                    double newQty = Math.Round((sa * cq), 2);
                    // The tolerance absorbs floating-point noise in the comparison.
                    if (Math.Abs(oldQty - newQty) > 0.000001)
                    {
                        DataModel.Retail_Price = newQty.ToString();
                        OnUpdateUI?.Invoke();
                        return;
                    }
                }
            }
            var model = new PayModel
            {
                token = GlobalClass.User.Token,
                operate = DataModel.PayNo,
                code = DataModel.VoucherNo?.Trim(),
                scene = Scene
            };
            //团购金额
            if (PayNoType == Models.Dialogs.PayType.Tiktok)
            {
                // Group-buy sends the recomputed total and the chosen quantity.
                model.amount = DataModel.Retail_Price;
                model.qty = DataModel.CurQty;
            }
            else
            {
                //兑换券金额
                if (DataModel.IsExchangePage)
                {
                    model.amount = DataModel.Retail_Price;
                }

                //优惠券金额
                if (DataModel.IsPaperPage)
                {
                    // If neither page flag is set, amount is left unset.
                    model.amount = DataModel.CouponDeductionMoney;
                }
            }

            // The whole request travels as the single param value of the close parameters.
            var json = JsonConvert.SerializeObject(model);
            Close(new DialogResult(ButtonResult.OK, new DialogParameters($"param={json}")));
        }

        private void IsCloseLoading()
        {
            //刷新提示,在校验，兑换页面时 即时关闭  定时会把加载界面关闭，如果超时关闭 也需要关闭加载界面
            if (DataModel.ShowLoding == Visibility.Visible)
            {
                DataModel.ShowLoding = Visibility.Collapsed;
            }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // The base handler runs before CustomPayModel is copied, so DataModel starts from
            // whatever state the base handler leaves.
            base.OnDialogOpened(parameters);
            // DataModel is replaced by a new Mapster copy, so values set on the previous instance,
            // such as the one made in the constructor, are dropped.
            DataModel = CustomPayModel.Adapt<VoucherPayModel>();
            DataModel.Input = DataModel.OweAmt;

            DataModel.VoucherTitle = DataModel.Title;

            // PayNo "31" selects the layout with the group-buy tab: a taller tab row, no fourth
            // grid row, a different background and different margins.
            if (DataModel.PayNo == "31")
            {
                DataModel.TabHeight = 80;
                DataModel.IsShowTiktokTab = true;
                DataModel.GridRow4Height = new GridLength(0, GridUnitType.Star);
                DataModel.TuanGouBackground = Application.Current.Resources["BlockMainBackBrush"].ToString();
                DataModel.CodeNameMargin = "0,55,42,0";
                DataModel.CodeMargin = "0,40,0,0";
            }
            else
            {
                DataModel.TabHeight = 0;
                DataModel.IsShowTiktokTab = false;
                DataModel.GridRow4Height = new GridLength(0.6, GridUnitType.Star);
                DataModel.TuanGouBackground = Application.Current.Resources["RechargePageBackBrush"].ToString();
                DataModel.CodeNameMargin = "0,15,42,0";
                DataModel.CodeMargin = "0";
            }
            // Sub-payment options arrive as a JSON list and are parsed only when present;
            // otherwise ListChildPayItem keeps whatever the copy gave it.
            var childItems = parameters.GetValue<string>("ChildPayItems");
            if (!string.IsNullOrEmpty(childItems))
            {
                DataModel.ListChildPayItem = JsonConvert.DeserializeObject<List<PayWay>>(childItems);
            }
        }
    }
}
