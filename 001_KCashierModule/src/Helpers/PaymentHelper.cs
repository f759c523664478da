/*
 * Translates a payment type number, given as a string, into the PayType enum.
 */
using K.CashierModule.Models.Dialogs;

namespace K.CashierModule.Helpers
{
    public static class PaymentHelper
    {
        /// <summary>
        /// Matching is exact on the whole string, so 5, or 05 with spaces, falls through to Custom,
        /// as does null. Several codes share a type: 2 and 20 give XDD, and 50, 50.1 and 50.2 give
        /// Bank. The dotted 31.x codes are distinct from 31, and each maps to its own tab type; for
        /// example, 31.2 maps to MeituanTab.
        /// </summary>
        public static PayType GetPayTypeByNo(string no)
        {
            switch (no)
            {

                case "05":
                    return PayType.RMB;
                case "40":
                    return PayType.VIP;
                case "32":
                    return PayType.VipM;
            case "2":
            case "20":
                    return PayType.XDD;

                case "21":
                    return PayType.ZFB;
                case "26":
                    return PayType.WX;
                case "24":
                    return PayType.CNY;
                case "25":
                    return PayType.CUP;
                case "45":
                    return PayType.Voucher;
                case "50":
                case "50.1":
                case "50.2":
                    return PayType.Bank;
                case "60":
                    return PayType.Gift;
                case "70":
                    return PayType.Check;
                case "31":
                    return PayType.Tiktok;
                case "31.1":
                    return PayType.DouyinTab;
                case "31.2":
                    return PayType.MeituanTab;
                case "31.3":
                    return PayType.KoubeiTab;
                case "31.4":
                    return PayType.KuaishouTab;
                case "31.5":
                    return PayType.MeituanDZTab;
                case "80":
                    return PayType.STLPay;
                case "90":
                    return PayType.VipDebtPending;
                case "100":
                    return PayType.Multicurrency;
                default:
                    // Any code not listed above, including an empty string, is treated as a custom
                    // payment.
                    return PayType.Custom;
			}
		}
	}
}
