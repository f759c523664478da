/*
 * Maps each function key of the more-functions popup to a shared property object that starts with
 * only a default image resource key, and lets callers attach an action to a key later. The
 * dictionary is static and lives for the whole process. An action set through AddOrUpdateMethod is
 * therefore seen by every later GetFuncPro lookup of that key. No method adds keys: for a key not
 * in the table, an update is ignored, GetFuncPro returns null and GetImage returns an empty
 * string. GetImage looks up the image key in the current WPF application's resources, so
 * Application.Current must exist when it is called.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using static K.Core.Definition.QuickKeyDefined;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// Every member is static, so all code shares one table. The table's keys are the MoreDialog_
    /// constants imported from QuickKeyDefined. Each value is a FuncPropertyInfo reference handed
    /// out as is, so changing one returned by GetFuncPro changes it for every caller. The entries
    /// are added by a collection initializer when the type is first used, so two constants with the
    /// same value would make that initialization throw.
    /// </summary>
    public class WorkbenchHelper
    {

        /// <summary>
        /// PopupBox功能图片LazyDic
        /// </summary>
        private static Dictionary<string, FuncPropertyInfo> funProDic = new Dictionary<string, FuncPropertyInfo>() 
        {
            { MoreDialog_GiftCoupon, new FuncPropertyInfo() { DefaultImage="GiftIcon" }},
            { MoreDialog_WholeCancel, new FuncPropertyInfo() { DefaultImage="DelTradeIcon" }},
            { MoreDialog_WholeDiscount, new FuncPropertyInfo() { DefaultImage="WholeAllowanceIcon" }},
            { MoreDialog_OrderDiscount, new FuncPropertyInfo() { DefaultImage="OrderDisIcon" }},
            { MoreDialog_CheckDiscounts, new FuncPropertyInfo() { DefaultImage="CheckDiscountsIcon" }},
            { MoreDialog_funcSaleMan, new FuncPropertyInfo() { DefaultImage="SaleIcon" }},
            { MoreDialog_ItemCoupon, new FuncPropertyInfo() { DefaultImage="GoodIcon" }},
            { MoreDialog_Shelling, new FuncPropertyInfo() { DefaultImage="PeelIcon" }},
            { MoreDialog_ClearZero, new FuncPropertyInfo() { DefaultImage="ZeroIcon" }},
            { MoreDialog_ReturnGoods, new FuncPropertyInfo() { DefaultImage="ReturnIcon" }},
            { MoreDialog_Deposit, new FuncPropertyInfo() { DefaultImage="DepositIcon" }},
            { MoreDialog_Reprint, new FuncPropertyInfo() { DefaultImage="ReprintIcon" }},
            { MoreDialog_OrderQuery, new FuncPropertyInfo() { DefaultImage="OrderQueryIcon" }},
            { MoreDialog_OrderHistory, new FuncPropertyInfo() { DefaultImage="HisOrderIcon" }},
            { MoreDialog_TakeOut, new FuncPropertyInfo() { DefaultImage="TakeIcon" }},
            { MoreDialog_VipManage, new FuncPropertyInfo() { DefaultImage="VipManageIcon" }},
            { MoreDialog_CashBill, new FuncPropertyInfo() { DefaultImage="CashIcon" }},
            { MoreDialog_VipQuery, new FuncPropertyInfo() { DefaultImage="VipQueryIcon" }},
            { MoreDialog_Recharge, new FuncPropertyInfo() { DefaultImage="RechargeIcon" }},
            { MoreDialog_OpenBox, new FuncPropertyInfo() { DefaultImage="OpenCashIcon" }},
            { MoreDialog_Minimize, new FuncPropertyInfo() { DefaultImage="MinIcon" }},
            { MoreDialog_PrinterStatus, new FuncPropertyInfo() { DefaultImage="CloseSalePrint" }},
            { MoreDialog_Shift, new FuncPropertyInfo() { DefaultImage="ShiftIcon" }},
            { MoreDialog_Class, new FuncPropertyInfo() { DefaultImage="ClassIcon" }},
            { MoreDialog_Daily, new FuncPropertyInfo() { DefaultImage="DayIcon" }},
            { MoreDialog_Inventory, new FuncPropertyInfo() { DefaultImage="BatchInventoryIcon" }},
            { MoreDialog_UnionPay, new FuncPropertyInfo() { DefaultImage="UnionpayIcon" }},
            { MoreDialog_Practice, new FuncPropertyInfo() { DefaultImage="PracticeIcon" }},
            { MoreDialog_PayIn, new FuncPropertyInfo() { DefaultImage="PayinIcon" }},
            { MoreDialog_VipRegister, new FuncPropertyInfo() { DefaultImage="AddVIPIcon" }},
            { MoreDialog_Store, new FuncPropertyInfo() { DefaultImage="StorePayIcon" }},
            { MoreDialog_Cashs, new FuncPropertyInfo() { DefaultImage="CashsIcon" }},
            { MoreDialog_VipCreditSettle, new FuncPropertyInfo() { DefaultImage="VipCreditSettleIcon" }},
            { MoreDialog_VipIntegralBalance, new FuncPropertyInfo() { DefaultImage="VipIntegralBalanceIcon" }},
            { MoreDialog_VipOpenCard, new FuncPropertyInfo() { DefaultImage="VipOpenCardIcon" }},
            { MoreDialog_VipAdjustIntegral, new FuncPropertyInfo() { DefaultImage="VipAdjustIntegralIcon" }},
            { MoreDialog_PriceTag, new FuncPropertyInfo() { DefaultImage="PriceTagIcon" }},
            { MoreDialog_ReWeight, new FuncPropertyInfo() { DefaultImage="ReWeightIcon" }},
            { MoreDialog_OrderRemark, new FuncPropertyInfo() { DefaultImage="OrderRemarkIcon" }},
            { MoreDialog_ICCardToggle, new FuncPropertyInfo() { DefaultImage="ChangIcCardIcon" }},
            { MoreDialog_VipModify, new FuncPropertyInfo() { DefaultImage="ModifyVipIcon" }},
            { MoreDialog_VipReplaceCard, new FuncPropertyInfo() { DefaultImage="ReplaceCardIcon" }},
            { MoreDialog_VipRefundCard, new FuncPropertyInfo() { DefaultImage="RefundCardIcon" }},
            { MoreDialog_OrderBargain, new FuncPropertyInfo() { DefaultImage="SaleBargainIcon" }},

        };
        /// <summary>
        ///  添加或者修改功能按钮的执行方法
        /// </summary>
        public static void AddOrUpdateMethod(string key, Action method)
        {
            // Only a key already in the table is updated; an unknown key is ignored rather than
            // added, so the key must be one of the MoreDialog_ constants listed above.
            if (funProDic.TryGetValue(key, out FuncPropertyInfo funcPro))
            {
                // Replaces any earlier action, so the last call for a key wins. Passing null
                // clears the action for everyone who holds this object.
                funcPro.ExeAction = method;
            }
        }
        /// <summary>
        /// 获取按钮属性
        /// </summary>
        public static FuncPropertyInfo GetFuncPro(string key)
        {
            // TryGetValue leaves funcPro as null when the key is missing, so this returns null for
            // unknown keys and callers must check for it.
            funProDic.TryGetValue(key, out FuncPropertyInfo funcPro);
            return funcPro;
        }
        /// <summary>
        /// 获取功能按钮的path
        /// </summary>
        public static string GetImage(string key)
        {
            // An unknown key returns this empty string without touching the resources; for
            // example, GetImage("x") returns "".
            var pathName = string.Empty;
            if (funProDic.TryGetValue(key, out FuncPropertyInfo funcPro))
            {
                // DefaultImage is a resource key, not a path; the resource found under it is
                // turned into the returned text by ToString. Every DefaultImage in the table must
                // therefore exist in the application resources, or ToString runs on a missing
                // value and throws.
                pathName = Application.Current.Resources[funcPro.DefaultImage].ToString();
            }
            return pathName;
        }
    }
}
