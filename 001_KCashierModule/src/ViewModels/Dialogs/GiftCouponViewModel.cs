/*
 * Dialog view-model that checks a gift coupon code and then redeems it. The view's load and
 * text-change commands reset the step to Normal, and the check command switches to Check, which
 * shows the spinner and starts a one-second countdown. CheckPost then fills DataModel from the
 * query and moves to CanCommite or Error. The exchange command redeems the CouponNo found by the
 * check and closes the dialog with Yes on success. CurStepStatusChange is the single place that
 * maps a step status to visibility, brushes and page flags, and it stops the countdown on every
 * call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using NLog;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class GiftCouponViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 当前的textbox
        /// </summary>
        public TextBox CurrentText = null;
        public string Title => "礼品券";
        /// <summary>
        /// Raised with ButtonResult.Yes by a successful ExchangePost, dispatched to the UI thread,
        /// and by CloseDialog.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Gives the view's coupon TextBox to this class, so the Error step can select its text
        /// later.
        /// </summary>
        public DelegateCommand<TextBox> LoadCmd { get; set; }
        public DelegateCommand CheckCommond { get; set; }
        public DelegateCommand ExchangeCmd { get; set; }
        public DelegateCommand TextChangeCmd { get; set; }

        public VoucherPayModel DataModel { get; set; }


        public GiftCouponViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();

            LoadCmd = new DelegateCommand<TextBox>(LoadMethod);
            CheckCommond = new DelegateCommand(CheckExchange);
            ExchangeCmd = new DelegateCommand(ExchangeMethod);
            TextChangeCmd = new DelegateCommand(TextChangeMethod);
            DataModel = new VoucherPayModel();
            // 1秒钟执行一次
            waitTimer = new System.Timers.Timer();
            waitTimer.Interval = 1000;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not on the WPF
            // dispatcher.
            waitTimer.Elapsed += WaitTimer_Elapsed;
        }
        /// <summary>
        /// It is not started here. Only the Check step starts it, and the next status change stops
        /// it.
        /// </summary>
        public System.Timers.Timer waitTimer;

        public IDataService dataService;

        /// <summary>
        /// 时间计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WaitTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Counts WaitTime down once a second and wraps back to 5 after reaching 0, for example
            // 1 → 0 → 5 → 4.
            if (DataModel.WaitTime > 0)
            {
                DataModel.WaitTime--;
            }
            else
            {
                DataModel.WaitTime = 5;
            }
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(TextBox obj)
        {
            DataModel.Title = "礼品券";
            // The TextBox is kept here because the Error branch calls SelectAll on it, so this
            // must run before any check fails.
            CurrentText = obj;
            CurStepStatusChange(ManagerGiftStepStatus.Normal);
        }

        /// <summary>
        /// 文本框改变
        /// </summary>
        private void TextChangeMethod()
        {
            // Any edit returns to the input look, which clears an earlier error highlight and
            // hides the exchange page.
            CurStepStatusChange(ManagerGiftStepStatus.Normal);
        }

        private void CheckExchange()
        {
            // The Check step is applied before the query starts, and CheckPost later overwrites
            // CurStepStatus with its result.
            DataModel.CurStepStatus = ManagerGiftStepStatus.Check;
            CurStepStatusChange(DataModel.CurStepStatus);
            TaskExHelper.Run(CheckPost, null);
        }
        /// <summary>
        /// 兑换
        /// </summary>
        private void ExchangeMethod()
        {
            // Relies on the CouponNo filled by a successful CheckPost. The step status is not
            // changed here.
            TaskExHelper.Run(ExchangePost, null);
        }

        /// <summary>
        /// 页面显示
        /// </summary>
        /// <param name="status">状态</param>
        private void CurStepStatusChange(ManagerGiftStepStatus status)
        {
            // Stopping the timer and resetting WaitTime to 5 makes each new Check start its
            // countdown from 5. If the timer is not running, WaitTime is left as it is.
            if (waitTimer.Enabled)
            {
                waitTimer.Stop();
                DataModel.WaitTime = 5;
            }
            switch (status)
            {
                // The check succeeded: the spinner and error are hidden, the default brushes are
                // restored and the exchange page is shown.
                case ManagerGiftStepStatus.CanCommite:
                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsLoading = false;
                    DataModel.IsShowError = Visibility.Collapsed;
                    DataModel.ErrorTxt = null;
                    DataModel.TextBorderBrush = (Brush)Application.Current.Resources["MangerGiftBorderBackBrush"];
                    DataModel.TextBrush = (Brush)Application.Current.Resources["MangerGiftTxtCodeForBrush"];
                    DataModel.TextSelectBrush = (Brush)Application.Current.Resources["TxtFoucsForBrush"];
                    DataModel.IsExchangePage = true;
                    DataModel.IsCheckPage = false;
                    break;
                // The check page stays visible and shows the ErrorTxt that CheckPost set
                // beforehand, with the box painted in the error brush.
                case ManagerGiftStepStatus.Error:
                    DataModel.IsCheckPage = true;
                    DataModel.IsExchangePage = false;
                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsShowError = Visibility.Visible;
                    DataModel.TextBorderBrush = (Brush)Application.Current.Resources["CommonErrorBrush"];
                    DataModel.TextBrush = (Brush)Application.Current.Resources["CommonErrorBrush"];
                    DataModel.TextSelectBrush = (Brush)Application.Current.Resources["CommonErrorBrush"];
                    // Dispatcher.Invoke runs SelectAll on the UI thread that owns the TextBox,
                    // because CheckPost can call this method from another thread. Selecting the
                    // text lets the user type over the rejected code.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CurrentText.SelectAll();
                    }));
                    break;
                // The input step clears any error text and puts back the default brushes.
                case ManagerGiftStepStatus.Normal:
                    DataModel.IsCheckPage = true;
                    DataModel.IsExchangePage = false;
                    DataModel.ShowLoding = Visibility.Collapsed;
                    DataModel.IsShowError = Visibility.Collapsed;
                    DataModel.ErrorTxt = null;
                    DataModel.TextBorderBrush = (Brush)Application.Current.Resources["MangerGiftBorderBackBrush"];
                    DataModel.TextBrush = (Brush)Application.Current.Resources["MangerGiftTxtCodeForBrush"];
                    DataModel.TextSelectBrush = (Brush)Application.Current.Resources["TxtFoucsForBrush"];
                    break;
                // The loading step shows the spinner and starts the countdown after the Stop
                // above, so it ticks down from 5.
                case ManagerGiftStepStatus.Check:
                    DataModel.IsCheckPage = true;
                    DataModel.IsExchangePage = false;
                    DataModel.ShowLoding = Visibility.Visible;
                    DataModel.IsLoading = true;
                    waitTimer.Start();
                    TaskExHelper.Delay(500);
                    break;
            }
        }

        /// <summary>
        /// 检查券码
        /// </summary>
        private void CheckPost()
        {
            // The third argument tells this check call ("0") apart from the redemption call in
            // ExchangePost ("1"). Both calls use the signed-in user's token.
            var pagingResponse = dataService.WechatGiftCouponQuery(GlobalClass.User.Token, DataModel.VoucherNo, "0");
            if (pagingResponse != null && pagingResponse.Code == K.Model.Responses.CodeType.Success)
            {
                DataModel.CouponNo = pagingResponse?.Data?.coupon_info?.couponCode;
                // Without a barcode, BarCode shows "--" and the coupon is labelled and named as a
                // gift coupon using couponName. With a barcode it is shown as a product using
                // itemName. For example, an empty barcode gives BarCode "--", VoucherType 礼品券名称
                // and ProductName couponName.
                DataModel.BarCode = !string.IsNullOrEmpty(pagingResponse?.Data?.coupon_info?.barcode) ? pagingResponse?.Data?.coupon_info?.barcode : "--";
                DataModel.EndTime= pagingResponse?.Data?.coupon_info?.expireDate;
                DataModel.VoucherType = string.IsNullOrEmpty(pagingResponse?.Data?.coupon_info?.barcode) ? $"礼品券名称" : $"商品名称";
                DataModel.ProductName = string.IsNullOrEmpty(pagingResponse?.Data?.coupon_info?.barcode) ? pagingResponse?.Data?.coupon_info?.couponName : pagingResponse?.Data?.coupon_info?.itemName;

                DataModel.CurStepStatus = ManagerGiftStepStatus.CanCommite;
            }
            else
            {
                DataModel.CurStepStatus = ManagerGiftStepStatus.Error;
                // A null response or an empty message falls back to the timeout text. ErrorTxt is
                // set before CurStepStatusChange runs, so the Error view shows it.
                DataModel.ErrorTxt = string.IsNullOrEmpty(pagingResponse?.Message) ? "请求超时，请稍后再试" : pagingResponse?.Message;
            }
            // Applies the chosen status, which also stops the countdown started in the Check step.
            CurStepStatusChange(DataModel.CurStepStatus);
        }

        /// <summary>
        /// 兑换
        /// </summary>
        private void ExchangePost()
        {
            // Redeems with the CouponNo from the check response, not the VoucherNo the user typed.
            var pagingResponse = dataService.WechatGiftCouponQuery(GlobalClass.User.Token, DataModel.CouponNo, "1");
            if (pagingResponse != null && pagingResponse.Code == K.Model.Responses.CodeType.Success)
            {
                // RequestClose is raised on the UI thread so that the dialog window is closed from
                // the thread that owns it.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                }));
            }
            else
            {
                // A failure stays on the exchange page and is reported through ShowError and
                // TipTxt, not the check step's ErrorTxt.
                DataModel.ShowError = true;
                DataModel.TipTxt = string.IsNullOrEmpty(pagingResponse?.Message) ? "请求超时，请稍后再试" : pagingResponse?.Message;
            }
        }

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        private void CloseDialog()
        {
            // Closes with ButtonResult.Yes, the same result as a successful exchange.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        public bool CanCloseDialog()
        {
            // Closing is never blocked, even while a check or exchange request is running.
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Dialog parameters are ignored. All state comes from LoadCmd and the user's input.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
