/*
 * Payment dialog for stored-value and paid-membership charges, built on the checkout
 * PaymentViewModel. When the view loads, it runs the same setup as checkout and also subscribes to
 * the recharge pay-input-finished event. It sends that event to the inherited PayInputFinish
 * handler. When the dialog closes, that subscription and the inherited ones are removed before the
 * base close runs. When it opens, it records whether the charge is negative.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Events;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 储值/付费会员的收款：与结算收款相同（scene 由打开方传入），另记录是否为反充
    /// </summary>
    public class RechargePaymentViewModel : PaymentViewModel, IDialogAware
    {
        /// <summary>
        /// 反充（负数储值）
        /// </summary>
        public bool IsNegative { get; set; }

        public RechargePaymentViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
        }

        /// <summary>
        /// 界面加载：与结算收款界面加载时相同，取界面、会员支付与付款数据
        /// </summary>
        public DelegateCommand<RechargePaymentView> LoadViewCmd => new DelegateCommand<RechargePaymentView>(view =>
        {
            LoadView(view);
            SubVipPay();
            // 储值场景的付款框（银行卡、自定义、多币种等）发的是储值的付款完成事件：本界面同结算收款的付款完成一样处理（不转给结算收款，会员支付里去充值时开着的结算收款不再付这一笔）
            rechargeInput = eventAggregator.GetEvent<RechargePayInputFinishEvent>().Subscribe(PayInputFinish);
            LoadData(true, true);
        });

        /// <summary>
        /// Token kept so this exact subscription can be removed when the dialog closes.
        /// </summary>
        private SubscriptionToken rechargeInput;

        /// <summary>
        /// These methods hide the base ones with new. Because the class lists IDialogAware again,
        /// the dialog service calls these versions, not the base ones.
        /// </summary>
        public new void OnDialogClosed()
        {
            // The recharge subscription is removed first, then the inherited subscriptions, then
            // the base close logic.
            eventAggregator.GetEvent<RechargePayInputFinishEvent>().Unsubscribe(rechargeInput);
            UnSubscribeEvent();
            base.OnDialogClosed();
        }

        public new void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Read after the base open has run, so the base open completes before the flag is set.
            IsNegative = parameters.GetValue<bool>("negative");
        }
    }
}
