/*
 * Declares 22 payment kinds used as PayType values by the dialog models.
 */
namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 支付方式类型（由支付编号得出，见 PaymentHelper.GetPayTypeByNo）
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// No explicit values are given, so RMB is 0 and is the default of any PayType field;
        /// inserting or reordering members shifts every later number.
        /// </summary>
        RMB,
        VIP,
        VipM,
        XDD,
        ZFB,
        WX,
        CNY,
        CUP,
        Voucher,
        Bank,
        Gift,
        Check,
        Tiktok,
        DouyinTab,
        KuaishouTab,
        KoubeiTab,
        MeituanTab,
        MeituanDZTab,
        Multicurrency,
        Custom,
        STLPay,
        VipDebtPending
    }
}
