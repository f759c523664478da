/*
 * Holds the command names as string constants, each value spelled exactly like its identifier.
 * They are listed in alphabetical order, which keeps families such as the HotKeyItem…Operate keys
 * and the Order, Pay and Vip actions together.
 */
namespace K.Core.Definition
{
    /// <summary>
    /// 快捷键对应的业务命令名，与工作台功能编号一致
    /// </summary>
    public static class ServiceMessageDefined
    {
        /// <summary>
        /// Being const, a value is compiled into each assembly that uses it, so a changed value
        /// reaches that assembly only after it is rebuilt. Since the values must match the
        /// workbench function codes, change one only together with that code.
        /// </summary>
        public const string AccountsPayable = "AccountsPayable";
        public const string BatchInventory = "BatchInventory";
        public const string CartDiscount = "CartDiscount";
        public const string CashBill = "CashBill";
        public const string CashBox = "CashBox";
        public const string ClearZero = "ClearZero";
        public const string ClosePrint = "ClosePrint";
        public const string Deposit = "Deposit";
        public const string ExchangeOrder = "ExchangeOrder";
        public const string GiftCoupon = "GiftCoupon";
        /// <summary>
        /// The six HotKeyItem…Operate names share one prefix and differ only in the operation word:
        /// Add, Divide, Multiply, PageDown, PageUp and Sub.
        /// </summary>
        public const string HotKeyItemAddOperate = "HotKeyItemAddOperate";
        public const string HotKeyItemDivideOperate = "HotKeyItemDivideOperate";
        public const string HotKeyItemMultiplyOperate = "HotKeyItemMultiplyOperate";
        public const string HotKeyItemPageDownOperate = "HotKeyItemPageDownOperate";
        public const string HotKeyItemPageUpOperate = "HotKeyItemPageUpOperate";
        public const string HotKeyItemSubOperate = "HotKeyItemSubOperate";
        public const string ICCardToggle = "ICCardToggle";
        public const string ItemCoupon = "ItemCoupon";
        public const string ItemDelete = "ItemDelete";
        public const string ItemDiscount = "ItemDiscount";
        public const string ItemExchange = "ItemExchange";
        public const string ItemGift = "ItemGift";
        public const string ItemQuery = "ItemQuery";
        public const string Minimize = "Minimize";
        /// <summary>
        /// Order names run from here to OrderReturn; keeping the alphabetical order makes a
        /// duplicate or missing name easy to spot.
        /// </summary>
        public const string OrderAllowance = "OrderAllowance";
        public const string OrderBackCharge = "OrderBackCharge";
        public const string OrderBargain = "OrderBargain";
        public const string OrderClose = "OrderClose";
        public const string OrderDelete = "OrderDelete";
        public const string OrderDiscount = "OrderDiscount";
        public const string OrderHang = "OrderHang";
        public const string OrderHistory = "OrderHistory";
        public const string OrderPay = "OrderPay";
        public const string OrderQuery = "OrderQuery";
        public const string OrderRemark = "OrderRemark";
        public const string OrderReprint = "OrderReprint";
        public const string OrderReturn = "OrderReturn";
        /// <summary>
        /// The Pay names, PayFail, PayQuery and PaySuccess, sit together just before Practice.
        /// </summary>
        public const string PayFail = "PayFail";
        public const string PayQuery = "PayQuery";
        public const string PaySuccess = "PaySuccess";
        public const string Practice = "Practice";
        public const string PriceTag = "PriceTag";
        public const string ReWeight = "ReWeight";
        public const string SettleDay = "SettleDay";
        public const string SettleDuty = "SettleDuty";
        public const string Shelling = "Shelling";
        public const string Shift = "Shift";
        public const string StoreOrder = "StoreOrder";
        public const string TakeOut = "TakeOut";
        public const string UnionPayHelper = "UnionPayHelper";
        /// <summary>
        /// Vip names run from here to VipReplaceCard and are followed only by WorkSpace.
        /// </summary>
        public const string VipCard = "VipCard";
        public const string VipConsume = "VipConsume";
        public const string VipCreditSettle = "VipCreditSettle";
        public const string VipIntegralBalance = "VipIntegralBalance";
        public const string VipIntegralChange = "VipIntegralChange";
        public const string VipManage = "VipManage";
        public const string VipModify = "VipModify";
        public const string VipQuery = "VipQuery";
        public const string VipRecharge = "VipRecharge";
        public const string VipRefundCard = "VipRefundCard";
        public const string VipRegister = "VipRegister";
        public const string VipReplaceCard = "VipReplaceCard";
        public const string WorkSpace = "WorkSpace";
    }
}
