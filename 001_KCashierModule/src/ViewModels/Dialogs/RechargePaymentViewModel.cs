using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs;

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
            LoadData(true, true);
        });

        public new void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            IsNegative = parameters.GetValue<bool>("negative");
        }
    }
}
