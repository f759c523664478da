/*
 * Builds fixed lookup tables that link shortcut identifiers to the service messages they trigger,
 * and integer key codes to their display text, then answers reverse lookups over them. The
 * constructor fills all three dictionaries once, and no lookup method adds or removes entries. The
 * read-only properties hand out the live dictionaries rather than copies. GetQuickKeyBy and
 * GetWorkplaceQuickKeyBy go from a service message back to every shortcut identifier bound to it,
 * each searching only its own table, while GetQuickKeyCode goes from a key's display text back to
 * its integer code. Many identifiers share one message, so the two reverse lookups return lists
 * rather than single values.
 */
using System.Collections.Generic;
using System.Linq;

namespace K.Core.Definition
{
    /// <summary>
    /// Each instance builds its own tables in the constructor. An instance therefore answers the
    /// same way for its whole life, unless a caller edits a dictionary obtained through one of the
    /// properties.
    /// </summary>
    public class MapQuickKey
    {
        /// <summary>
        /// Shortcut identifier to service message for the CashierView, ModifySaleItemView,
        /// BatchInventoryDetailView, ReprintView and CashView identifiers. Keys are unique by
        /// construction, but values repeat freely; ItemDelete, for one, is bound to four
        /// identifiers.
        /// </summary>
        Dictionary<string, string> map;
        /// <summary>
        /// Separate table for the MoreDialog and order-detail identifiers. Only
        /// GetWorkplaceQuickKeyBy searches it, so an identifier stored here is never returned by
        /// GetQuickKeyBy, and the reverse also holds.
        /// </summary>
        Dictionary<string,string> workplaceMap;
        /// <summary>
        /// 快捷键数组
        /// </summary>
        Dictionary<int, string> keyCodeAsStr;

        /// <summary>
        /// 所有快捷键
        /// </summary>
        public Dictionary<int, string> AllowKeyCodeDic {
            // Returns the field itself, so adding, removing or changing entries through this
            // property changes what GetQuickKeyCode finds afterwards.
            get { return keyCodeAsStr; }
        }

        /// <summary>
        /// Returns the live map, so edits made by a caller through it show up in later
        /// GetQuickKeyBy results.
        /// </summary>
        public Dictionary<string, string> AllMap {
            get { return map; }
        }

        /// <summary>
        /// Returns the live workplaceMap, so edits made by a caller through it show up in later
        /// GetWorkplaceQuickKeyBy results.
        /// </summary>
        public Dictionary<string,string> WorkplaceMap
        {
            get { return workplaceMap; }
        }

        public MapQuickKey()
        {
            // Both initialisers create fresh dictionaries and neither reads the other's table, so
            // their order does not matter. An exception in either one, such as a repeated key
            // passed to Add, aborts construction.
            InitData();
            InitKeyCodeDic();
        }

        private void InitData()
        {
            // Dictionary.Add throws ArgumentException on a repeated key. Every QuickKeyDefined
            // constant added to the same dictionary below must therefore differ from the others,
            // or the constructor fails. The same message value may appear any number of times.
            map = new Dictionary<string, string>();

            //收银界面
            map.Add(QuickKeyDefined.CashierView_UpdateNumber, "ItemQty");
            map.Add(QuickKeyDefined.CashierView_DeleteItem, (ServiceMessageDefined.ItemDelete));
            map.Add(QuickKeyDefined.CashierView_GiveItem, (ServiceMessageDefined.ItemGift));
            // A few bindings use plain literals such as "ItemPrice" instead of
            // ServiceMessageDefined constants. GetQuickKeyBy compares with ordinal, case-sensitive
            // equality, so a caller must pass exactly this text to find these identifiers.
            map.Add(QuickKeyDefined.CashierView_UpdatePrice, "ItemPrice");
            map.Add(QuickKeyDefined.CashierView_UpdateAmount, "ItemAmount");
            map.Add(QuickKeyDefined.CashierView_Discount, ServiceMessageDefined.ItemDiscount);
            map.Add(QuickKeyDefined.CashierView_Exchange, ServiceMessageDefined.ItemExchange);
            map.Add(QuickKeyDefined.CashierView_SalesMan, "SaleMan");

            //修改订单界面
            map.Add(QuickKeyDefined.ModifySaleItemView_UpdateNumber, "ItemQty");
            map.Add(QuickKeyDefined.ModifySaleItemView_DelItem, (ServiceMessageDefined.ItemDelete));
            map.Add(QuickKeyDefined.ModifySaleItemView_GiveItem, (ServiceMessageDefined.ItemGift));
            map.Add(QuickKeyDefined.ModifySaleItemView_UpdatePrice, "ItemPrice");
            map.Add(QuickKeyDefined.ModifySaleItemView_UpdateAmount, "ItemAmount");
            map.Add(QuickKeyDefined.ModifySaleItemView_Dis, ServiceMessageDefined.ItemDiscount);
            map.Add(QuickKeyDefined.ModifySaleItemView_Exchange, ServiceMessageDefined.ItemExchange);
            map.Add(QuickKeyDefined.ModifySaleItemView_SaleMan, "SaleMan");

            //商品盘点界面
            map.Add(QuickKeyDefined.BatchInventoryDetailView_UpdateNumber, "ItemQty");
            // The BatchInventoryDetailView identifiers get only the quantity and delete bindings
            // here, plus the order-delete and item-query bindings added further down.
            map.Add(QuickKeyDefined.BatchInventoryDetailView_DeleteItem, (ServiceMessageDefined.ItemDelete));
            
            //弹出框通用系统功能
            map.Add(QuickKeyDefined.CashierView_Ok,(ServiceMessageDefined.OrderPay));
            map.Add(QuickKeyDefined.CashierView_Hand,(ServiceMessageDefined.OrderHang));
            map.Add(QuickKeyDefined.CashierView_Vip, (ServiceMessageDefined.VipConsume));
            map.Add(QuickKeyDefined.CashierView_OrderDelete,(ServiceMessageDefined.OrderDelete));
            map.Add(QuickKeyDefined.CashierView_OrderDiscount, (ServiceMessageDefined.OrderDiscount));
            map.Add(QuickKeyDefined.CashierView_OrderDis,(ServiceMessageDefined.OrderAllowance));
            // BatchInventoryDetailView_OrderDelete shares OrderDelete with
            // CashierView_OrderDelete, and CashView_OrderDelete is added later.
            // GetQuickKeyBy(OrderDelete) therefore returns all three identifiers.
            map.Add(QuickKeyDefined.BatchInventoryDetailView_OrderDelete, (ServiceMessageDefined.OrderDelete));
 
            //酒店相关
            map.Add(QuickKeyDefined.CashierView_CheckDiscounts,(ServiceMessageDefined.CartDiscount));
            map.Add(QuickKeyDefined.CashierView_GiftCoupon,(ServiceMessageDefined.GiftCoupon));
            map.Add(QuickKeyDefined.CashierView_Practice,(ServiceMessageDefined.Practice));
            map.Add(QuickKeyDefined.CashierView_PayIn,(ServiceMessageDefined.AccountsPayable));
            map.Add(QuickKeyDefined.CashierView_VipCreditSettle,(ServiceMessageDefined.VipCreditSettle));
            map.Add(QuickKeyDefined.CashierView_VipIntegralBalance,(ServiceMessageDefined.VipIntegralBalance));
            map.Add(QuickKeyDefined.CashierView_VipRegister,(ServiceMessageDefined.VipRegister));
            map.Add(QuickKeyDefined.CashierView_Store,(ServiceMessageDefined.StoreOrder));

            //工作台
            map.Add(QuickKeyDefined.CashierView_Cashs,(ServiceMessageDefined.ExchangeOrder));
            map.Add(QuickKeyDefined.CashierView_VipOpenCard,(ServiceMessageDefined.VipCard));
            map.Add(QuickKeyDefined.CashierView_VipAdjustIntegral,(ServiceMessageDefined.VipIntegralChange));
            map.Add(QuickKeyDefined.CashierView_ICCardToggle,(ServiceMessageDefined.ICCardToggle));
            map.Add(QuickKeyDefined.CashierView_PriceTag,(ServiceMessageDefined.PriceTag));
            map.Add(QuickKeyDefined.CashierView_ReWeight,(ServiceMessageDefined.ReWeight));
            map.Add(QuickKeyDefined.CashierView_OrderRemark,(ServiceMessageDefined.OrderRemark));
            map.Add(QuickKeyDefined.CashierView_VipModify,(ServiceMessageDefined.VipModify));
            map.Add(QuickKeyDefined.CashierView_ChangeCard,(ServiceMessageDefined.VipReplaceCard));
            map.Add(QuickKeyDefined.CashierView_RefundCard,(ServiceMessageDefined.VipRefundCard));
            map.Add(QuickKeyDefined.CashierView_OrderBargain,(ServiceMessageDefined.OrderBargain));
            map.Add(QuickKeyDefined.CashierView_More,(ServiceMessageDefined.WorkSpace));
            map.Add(QuickKeyDefined.CashierView_OrderReturn,(ServiceMessageDefined.OrderReturn));
            map.Add(QuickKeyDefined.CashierView_OrderReprint,(ServiceMessageDefined.OrderReprint));
            map.Add(QuickKeyDefined.CashierView_QueryItem, (ServiceMessageDefined.ItemQuery));
            map.Add(QuickKeyDefined.CashierView_VipQuery,(ServiceMessageDefined.VipQuery));
            map.Add(QuickKeyDefined.CashierView_VipRecharge,(ServiceMessageDefined.VipRecharge));
            map.Add(QuickKeyDefined.CashierView_SettleDuty,(ServiceMessageDefined.SettleDuty));
            map.Add(QuickKeyDefined.CashierView_SettleDay,(ServiceMessageDefined.SettleDay));
            map.Add(QuickKeyDefined.CashierView_BatchInventory,(ServiceMessageDefined.BatchInventory));
            map.Add(QuickKeyDefined.CashierView_UnionPay, (ServiceMessageDefined.UnionPayHelper));

            //其他
            map.Add(QuickKeyDefined.CashierView_CashBox,(ServiceMessageDefined.CashBox));
            map.Add(QuickKeyDefined.CashierView_Minimize, (ServiceMessageDefined.Minimize));
            map.Add(QuickKeyDefined.CashierView_TakeOut, (ServiceMessageDefined.TakeOut));
            map.Add(QuickKeyDefined.CashierView_ClosePrint, (ServiceMessageDefined.ClosePrint));
            // This shares ItemQuery with CashierView_QueryItem and CashView_QueryItem. A lookup
            // for ItemQuery yields all three.
            map.Add(QuickKeyDefined.BatchInventoryDetailView_QueryItem, (ServiceMessageDefined.ItemQuery));

            //工作台 其他
            map.Add(QuickKeyDefined.CashierView_Shelling, ServiceMessageDefined.Shelling);
            map.Add(QuickKeyDefined.CashierView_ClearZero, ServiceMessageDefined.ClearZero);
            map.Add(QuickKeyDefined.CashierView_OrderQuery, ServiceMessageDefined.OrderQuery);

            // The ReprintView identifiers reuse OrderQuery and OrderReprint, so lookups for those
            // messages also return these entries alongside the CashierView and CashView ones.
            map.Add(QuickKeyDefined.ReprintView_OrderQuery, ServiceMessageDefined.OrderQuery);
            map.Add(QuickKeyDefined.ReprintView_PrintF1, ServiceMessageDefined.OrderReprint);

            map.Add(QuickKeyDefined.CashierView_PayFail, ServiceMessageDefined.PayFail);
            map.Add(QuickKeyDefined.CashierView_PaySuccess, ServiceMessageDefined.PaySuccess);
            map.Add(QuickKeyDefined.CashierView_PayQuery, ServiceMessageDefined.PayQuery);

            map.Add(QuickKeyDefined.CashierView_HotKeyItemAdd, (ServiceMessageDefined.HotKeyItemAddOperate));
            map.Add(QuickKeyDefined.CashierView_HotKeyItemSub, (ServiceMessageDefined.HotKeyItemSubOperate));
            map.Add(QuickKeyDefined.CashierView_HotKeyItemMultiply, (ServiceMessageDefined.HotKeyItemMultiplyOperate));
            map.Add(QuickKeyDefined.CashierView_HotKeyItemDivide, (ServiceMessageDefined.HotKeyItemDivideOperate));
            map.Add(QuickKeyDefined.CashierView_HotKeyItemPageUp, (ServiceMessageDefined.HotKeyItemPageUpOperate));
            map.Add(QuickKeyDefined.CashierView_HotKeyItemPageDown, (ServiceMessageDefined.HotKeyItemPageDownOperate));


            //Cash界面------------------------------------------------------------------------------------------------------------
            //Cash弹出框通用系统功能

            map.Add(QuickKeyDefined.CashView_UpdateNumber, "ItemQty");
            // The CashView block mirrors the CashierView bindings one for one, with CashView
            // identifiers, from item edits through to the hotkey arithmetic and paging entries.
            // Each message bound in both blocks returns one identifier from each. A binding added
            // to only one block is not reachable through the other block's identifier.
            map.Add(QuickKeyDefined.CashView_DeleteItem, (ServiceMessageDefined.ItemDelete));
            map.Add(QuickKeyDefined.CashView_GiveItem, (ServiceMessageDefined.ItemGift));
            map.Add(QuickKeyDefined.CashView_UpdatePrice, "ItemPrice");
            map.Add(QuickKeyDefined.CashView_UpdateAmount, "ItemAmount");
            map.Add(QuickKeyDefined.CashView_Discount, ServiceMessageDefined.ItemDiscount);
            map.Add(QuickKeyDefined.CashView_Exchange, ServiceMessageDefined.ItemExchange);
            map.Add(QuickKeyDefined.CashView_SalesMan, "SaleMan");

            map.Add(QuickKeyDefined.CashView_Ok, (ServiceMessageDefined.OrderPay));
            map.Add(QuickKeyDefined.CashView_Hand, (ServiceMessageDefined.OrderHang));
            map.Add(QuickKeyDefined.CashView_Vip, (ServiceMessageDefined.VipConsume));
            map.Add(QuickKeyDefined.CashView_OrderDelete, (ServiceMessageDefined.OrderDelete));
            map.Add(QuickKeyDefined.CashView_OrderDiscount, (ServiceMessageDefined.OrderDiscount));
            map.Add(QuickKeyDefined.CashView_OrderDis, (ServiceMessageDefined.OrderAllowance));
            //酒店相关
            map.Add(QuickKeyDefined.CashView_CheckDiscounts, (ServiceMessageDefined.CartDiscount));
            map.Add(QuickKeyDefined.CashView_GiftCoupon, (ServiceMessageDefined.GiftCoupon));
            map.Add(QuickKeyDefined.CashView_Practice, (ServiceMessageDefined.Practice));
            map.Add(QuickKeyDefined.CashView_PayIn, (ServiceMessageDefined.AccountsPayable));
            map.Add(QuickKeyDefined.CashView_VipCreditSettle, (ServiceMessageDefined.VipCreditSettle));
            map.Add(QuickKeyDefined.CashView_VipIntegralBalance, (ServiceMessageDefined.VipIntegralBalance));
            map.Add(QuickKeyDefined.CashView_VipRegister, (ServiceMessageDefined.VipRegister));
            map.Add(QuickKeyDefined.CashView_Store, (ServiceMessageDefined.StoreOrder));

            //工作台
            map.Add(QuickKeyDefined.CashView_Cashs, (ServiceMessageDefined.ExchangeOrder));
            map.Add(QuickKeyDefined.CashView_VipOpenCard, (ServiceMessageDefined.VipCard));
            map.Add(QuickKeyDefined.CashView_VipAdjustIntegral, (ServiceMessageDefined.VipIntegralChange));
            map.Add(QuickKeyDefined.CashView_ICCardToggle, (ServiceMessageDefined.ICCardToggle));
            map.Add(QuickKeyDefined.CashView_PriceTag, (ServiceMessageDefined.PriceTag));
            map.Add(QuickKeyDefined.CashView_ReWeight, (ServiceMessageDefined.ReWeight));
            map.Add(QuickKeyDefined.CashView_OrderRemark, (ServiceMessageDefined.OrderRemark));
            map.Add(QuickKeyDefined.CashView_VipModify, (ServiceMessageDefined.VipModify));
            map.Add(QuickKeyDefined.CashView_ChangeCard, (ServiceMessageDefined.VipReplaceCard));
            map.Add(QuickKeyDefined.CashView_RefundCard, (ServiceMessageDefined.VipRefundCard));
            map.Add(QuickKeyDefined.CashView_OrderBargain, (ServiceMessageDefined.OrderBargain));
            map.Add(QuickKeyDefined.CashView_More, (ServiceMessageDefined.WorkSpace));
            map.Add(QuickKeyDefined.CashView_OrderReturn, (ServiceMessageDefined.OrderReturn));
            map.Add(QuickKeyDefined.CashView_OrderReprint, (ServiceMessageDefined.OrderReprint));
            map.Add(QuickKeyDefined.CashView_QueryItem, (ServiceMessageDefined.ItemQuery));
            map.Add(QuickKeyDefined.CashView_VipQuery, (ServiceMessageDefined.VipQuery));
            map.Add(QuickKeyDefined.CashView_VipRecharge, (ServiceMessageDefined.VipRecharge));
            map.Add(QuickKeyDefined.CashView_SettleDuty, (ServiceMessageDefined.SettleDuty));
            map.Add(QuickKeyDefined.CashView_SettleDay, (ServiceMessageDefined.SettleDay));
            map.Add(QuickKeyDefined.CashView_BatchInventory, (ServiceMessageDefined.BatchInventory));
            map.Add(QuickKeyDefined.CashView_UnionPay, (ServiceMessageDefined.UnionPayHelper));

            //其他
            map.Add(QuickKeyDefined.CashView_CashBox, (ServiceMessageDefined.CashBox));
            map.Add(QuickKeyDefined.CashView_Minimize, (ServiceMessageDefined.Minimize));
            map.Add(QuickKeyDefined.CashView_TakeOut, (ServiceMessageDefined.TakeOut));
            map.Add(QuickKeyDefined.CashView_ClosePrint, (ServiceMessageDefined.ClosePrint));
            //工作台 其他
            map.Add(QuickKeyDefined.CashView_Shelling, ServiceMessageDefined.Shelling);
            map.Add(QuickKeyDefined.CashView_ClearZero, ServiceMessageDefined.ClearZero);
            map.Add(QuickKeyDefined.CashView_OrderQuery, ServiceMessageDefined.OrderQuery);


            map.Add(QuickKeyDefined.CashView_PayFail, ServiceMessageDefined.PayFail);
            map.Add(QuickKeyDefined.CashView_PaySuccess, ServiceMessageDefined.PaySuccess);
            map.Add(QuickKeyDefined.CashView_PayQuery, ServiceMessageDefined.PayQuery);

            // Like the CashierView hotkey entries, these bind the arithmetic and paging
            // identifiers. Their display keys ("+", "-", "*", "/", "Page Up", "Page Down") appear
            // in keyCodeAsStr below.
            map.Add(QuickKeyDefined.CashView_HotKeyItemAdd, (ServiceMessageDefined.HotKeyItemAddOperate));
            map.Add(QuickKeyDefined.CashView_HotKeyItemSub, (ServiceMessageDefined.HotKeyItemSubOperate));
            map.Add(QuickKeyDefined.CashView_HotKeyItemMultiply, (ServiceMessageDefined.HotKeyItemMultiplyOperate));
            map.Add(QuickKeyDefined.CashView_HotKeyItemDivide, (ServiceMessageDefined.HotKeyItemDivideOperate));
            map.Add(QuickKeyDefined.CashView_HotKeyItemPageUp, (ServiceMessageDefined.HotKeyItemPageUpOperate));
            map.Add(QuickKeyDefined.CashView_HotKeyItemPageDown, (ServiceMessageDefined.HotKeyItemPageDownOperate));

            //工作台
            workplaceMap = new Dictionary<string, string>();
            // Filled in the same method right after map. Several messages repeat across the
            // MoreDialog, detail-view and inquiry-dialog identifiers, so the reverse lookup on
            // this table often returns more than one key.
            workplaceMap.Add(QuickKeyDefined.MoreDialog_GiftCoupon,ServiceMessageDefined.GiftCoupon);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_WholeCancel, ServiceMessageDefined.OrderDelete);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderDiscount, ServiceMessageDefined.OrderDiscount);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_WholeDiscount, ServiceMessageDefined.OrderAllowance);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_CheckDiscounts,ServiceMessageDefined.CartDiscount);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ReWeight,ServiceMessageDefined.ReWeight);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderRemark,ServiceMessageDefined.OrderRemark);
            // Another plain literal, matching the "SaleMan" value used in map. It is found only by
            // passing this exact text.
            workplaceMap.Add(QuickKeyDefined.MoreDialog_funcSaleMan,"SaleMan");
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ItemCoupon, ServiceMessageDefined.ItemCoupon);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Shelling, ServiceMessageDefined.Shelling);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ClearZero, ServiceMessageDefined.ClearZero);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ReturnGoods, ServiceMessageDefined.OrderReturn);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Deposit,ServiceMessageDefined.Deposit);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Reprint,ServiceMessageDefined.OrderReprint);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderQuery,ServiceMessageDefined.OrderQuery);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderHistory, ServiceMessageDefined.OrderHistory);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_TakeOut, ServiceMessageDefined.TakeOut);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipManage,ServiceMessageDefined.VipManage);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_CashBill,ServiceMessageDefined.CashBill);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipQuery,ServiceMessageDefined.VipQuery);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Recharge,ServiceMessageDefined.VipRecharge);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OpenBox,ServiceMessageDefined.CashBox);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Minimize,ServiceMessageDefined.Minimize);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_PrinterStatus,ServiceMessageDefined.ClosePrint);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Shift,ServiceMessageDefined.Shift);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Class,ServiceMessageDefined.SettleDuty);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Daily,ServiceMessageDefined.SettleDay);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Inventory,ServiceMessageDefined.BatchInventory);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_UnionPay, ServiceMessageDefined.UnionPayHelper);

            workplaceMap.Add(QuickKeyDefined.MoreDialog_Practice,ServiceMessageDefined.Practice);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_PayIn,ServiceMessageDefined.AccountsPayable);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipCreditSettle,ServiceMessageDefined.VipCreditSettle);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipIntegralBalance,ServiceMessageDefined.VipIntegralBalance);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipRegister,ServiceMessageDefined.VipRegister);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Store,ServiceMessageDefined.StoreOrder);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_Cashs,ServiceMessageDefined.ExchangeOrder);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipOpenCard,ServiceMessageDefined.VipCard);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipAdjustIntegral,ServiceMessageDefined.VipIntegralChange);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_ICCardToggle,ServiceMessageDefined.ICCardToggle);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_PriceTag,ServiceMessageDefined.PriceTag);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipModify,ServiceMessageDefined.VipModify);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipReplaceCard,ServiceMessageDefined.VipReplaceCard);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_VipRefundCard,ServiceMessageDefined.VipRefundCard);
            workplaceMap.Add(QuickKeyDefined.MoreDialog_OrderBargain,ServiceMessageDefined.OrderBargain);
            // From here the entries bind detail-view and inquiry-dialog identifiers. OrderReprint
            // ends up bound to seven identifiers in this table and OrderReturn to three, so
            // GetWorkplaceQuickKeyBy(OrderReprint) returns a list of seven.
            workplaceMap.Add(QuickKeyDefined.OrderRetailDetailsView_ReturnGoods,ServiceMessageDefined.OrderReturn);
            workplaceMap.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint,ServiceMessageDefined.OrderReprint);
            workplaceMap.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Close,ServiceMessageDefined.OrderClose);
            workplaceMap.Add(QuickKeyDefined.OrderRetailDetailsView_Reprint,ServiceMessageDefined.OrderReprint);
            workplaceMap.Add(QuickKeyDefined.OrderRechargeDetailsView_Reprint,ServiceMessageDefined.OrderReprint);
            // OrderBackCharge appears here and again for OrderInquiryDialog_BackCharge, giving two
            // identifiers for that message.
            workplaceMap.Add(QuickKeyDefined.OrderRechargeDetailsView_BackChange,ServiceMessageDefined.OrderBackCharge);
            workplaceMap.Add(QuickKeyDefined.OrderStoreDetailsView_Reprint, ServiceMessageDefined.OrderReprint);
            workplaceMap.Add(QuickKeyDefined.OrderRefundCardDetailsView_Reprint, ServiceMessageDefined.OrderReprint);
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_BackCharge, ServiceMessageDefined.OrderBackCharge);
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_Return, ServiceMessageDefined.OrderReturn);
            workplaceMap.Add(QuickKeyDefined.OrderInquiryDialog_Reprint, ServiceMessageDefined.OrderReprint);
        }

        private void InitKeyCodeDic()
        {
            // Maps integer key codes to the text shown for them. Because codes are the keys, each
            // code has exactly one label. A label may still belong to more than one code, as "-"
            // and "/" each do.
            keyCodeAsStr = new Dictionary<int, string>();


            // The index comments give positions in this array, not key codes. The codes come from
            // adding 44 to the index in the loop below.
            string[] ll = new string[]{"A","B","C","D","E","F","G","H","I","J","K","L","M",//0-12
                "N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};//13-25
            // This loop adds codes 44 to 69 in alphabet order: i = 0 gives 44 → "A", i = 12 gives
            // 56 → "M", and i = 25 gives 69 → "Z". None of these codes collide with the ones added
            // after it, so Add does not throw.
            for (int i = 0; i < ll.Length; i++)
            {
                keyCodeAsStr.Add(44 + i, ll[i]);
            }

            //F1-F4
            keyCodeAsStr.Add(90, "F1");
            keyCodeAsStr.Add(91, "F2");
            keyCodeAsStr.Add(92, "F3");
            keyCodeAsStr.Add(93, "F4");

            //F9-F12
            keyCodeAsStr.Add(98, "F9");
            // No F5 to F8 entries are added, so GetQuickKeyCode returns 0 for those labels.
            keyCodeAsStr.Add(99, "F10");
            keyCodeAsStr.Add(100, "F11");
            keyCodeAsStr.Add(101, "F12");

            //加减乘除
            keyCodeAsStr.Add(85, "+");
            // The "-" and "/" labels added here reappear with codes 143 and 145 below.
            // GetQuickKeyCode returns whichever code of each pair the dictionary enumerates first,
            // so only one code per label is reachable through it.
            keyCodeAsStr.Add(87, "-");
            keyCodeAsStr.Add(84, "*");
            keyCodeAsStr.Add(89, "/");

            //PageUp,Down
            keyCodeAsStr.Add(19, "Page Up");
            // Labels keep their inner space. GetQuickKeyCode("page down") returns 20, but
            // "PageDown" returns 0.
            keyCodeAsStr.Add(20, "Page Down");

            //特殊的键盘按键
            keyCodeAsStr.Add(146, "`");
            keyCodeAsStr.Add(142, ",");
            keyCodeAsStr.Add(144, ".");
            keyCodeAsStr.Add(145, "/");
            keyCodeAsStr.Add(140, ";");
            keyCodeAsStr.Add(152, "'");
            keyCodeAsStr.Add(143, "-");
            keyCodeAsStr.Add(141, "=");
            keyCodeAsStr.Add(149, "[");
            keyCodeAsStr.Add(151, "]");
            keyCodeAsStr.Add(150, "\\");


            keyCodeAsStr.Add(6, "Enter");
            keyCodeAsStr.Add(18, "空格");
            // These labels are the exact display words. A lookup for "back" finds 2, while
            // "Backspace" or "Delete" find nothing and give 0.
            keyCodeAsStr.Add(2, "Back");
            keyCodeAsStr.Add(32, "Del");
        }

        /// <summary>
        /// Scans map linearly for entries whose value equals serviceKey under ordinal,
        /// case-sensitive ==. A null or empty serviceKey returns an empty list, never null. A
        /// message with no binding also yields an empty list, and the result order follows
        /// dictionary enumeration.
        /// </summary>
        public List<string> GetQuickKeyBy(string serviceKey)
        {
            List<string> lst = new List<string>();

            if (!string.IsNullOrEmpty(serviceKey))
            {
                // Example: passing ServiceMessageDefined.ItemDelete returns
                // CashierView_DeleteItem, ModifySaleItemView_DelItem,
                // BatchInventoryDetailView_DeleteItem and CashView_DeleteItem. It also returns any
                // other identifier whose bound value happens to equal the same text.
                lst = map.Where(o => o.Value == serviceKey).Select(o => o.Key).ToList();
            }

            return lst;
        }

        /// <summary>
        /// Works like GetQuickKeyBy but searches only workplaceMap. Null or empty input gives an
        /// empty list, and OrderBackCharge, for instance, returns
        /// OrderRechargeDetailsView_BackChange and OrderInquiryDialog_BackCharge.
        /// </summary>
        public List<string> GetWorkplaceQuickKeyBy(string serviceKey)
        {
            List<string> lst = new List<string>();

            if (!string.IsNullOrEmpty(serviceKey))
            {
                lst = workplaceMap.Where(o => o.Value == serviceKey).Select(o => o.Key).ToList();
            }

            return lst;
        }

        /// <summary>
        /// Searches labels case-insensitively by lowering both sides, so "f1" and "F1" both give 90
        /// and "z" gives 69. When nothing matches, FirstOrDefault yields a default pair whose Key
        /// is 0. No entry uses code 0, so 0 reliably means not found. keyStr must not be null,
        /// because ToLower is called on it.
        /// </summary>
        public int GetQuickKeyCode(string keyStr)
        {
            return keyCodeAsStr.FirstOrDefault(o => o.Value.ToLower() == keyStr.ToLower()).Key;
        }

    }
}
