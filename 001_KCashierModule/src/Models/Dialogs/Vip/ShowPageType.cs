/*
 * Lists fifteen page kinds with implicit values from 0 for QueryVIPSmall to 14 for Numberic, so
 * inserting a member renumbers every later one.
 */
namespace K.CashierModule.Models.Dialogs.Vip
{
    /// <summary>
    /// 会员相关页面类型
    /// </summary>
    public enum ShowPageType
    {
        QueryVIPSmall,
        VipRecharge,
        VipQuickRecharge,
        VipBilling,
        VipDebtPending,
        VipDebtRepayment,
        VipCardOpenRenronia,
        VipGiftVerificationView,
        VipIntegrAdjust,
        VipUserInformation,
        IntegralDump,
        ChangeCard,
        RefundCard,
        OrderInquiry,
        Numberic
    }
}
