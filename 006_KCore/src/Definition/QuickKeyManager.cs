/*
 * Keeps one table that maps each screen-function constant from QuickKeyDefined to a QuickKey,
 * fills it with default bindings, lets hotkey settings rewrite those bindings, and dispatches key
 * presses to handlers attached to the entries. Init builds the defaults. UpdateQuickKey and
 * UpdateWorkspaceQuickKey rewrite existing entries in place, using the table keys that mapObj
 * returns. Screens attach handlers with AddKeyOperate, and Exec and Exists then find entries by a
 * page type's Name together with a key value or a code string. Every method works on the single
 * quickKeyDic, so an entry's handlers and its current binding live on the same QuickKey object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Ioc;
using K.Model.Responses;
using NLog;

namespace K.Core.Definition
{
    /// <summary>
    /// 快捷键管理类
    /// </summary>
    public class QuickKeyManager
    {
        /// <summary>
        /// 快捷键对应表类属性
        /// </summary>
        private Dictionary<string, QuickKey> quickKeyDic;

        /// <summary>
        /// Returns the live table itself, not a copy. Anything a caller adds, removes or replaces
        /// through it changes what Exec, Exists, FindQuickKeyVaule and the update methods see.
        /// </summary>
        public Dictionary<string, QuickKey> KeyDic
        {
            get { return quickKeyDic; }
        }

        /// <summary>
        /// This property and the two map properties below read straight through mapObj. Only the
        /// container constructor creates mapObj, so they depend on an instance built that way.
        /// </summary>
        public Dictionary<int, string> AllKeyCodeDic
        {
            get { return mapObj.AllowKeyCodeDic; }
        }

        public Dictionary<string, string> WorkplaceMap
        {
            get { return mapObj.WorkplaceMap; }
        }

        public Dictionary<string, string> AllMap
        {
            get { return mapObj.AllMap; }
        }
         
        /// <summary>
        /// Holds whatever instance a caller assigns through Instance. Nothing in this class assigns
        /// it, so it stays null until it is set from outside.
        /// </summary>
        private static QuickKeyManager _instance;

       

        public static QuickKeyManager Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        
        /// <summary>
        /// Used only by Exec and ExcuteFunc, which log a line before and after each handler call.
        /// </summary>
        private NLog.ILogger logger;
        /// <summary>
        /// Turns hotkey setting numbers into table keys and key text into numeric values. It is
        /// created after Init, which never reads it.
        /// </summary>
        private MapQuickKey mapObj;
        /// <summary>
        /// Builds only the default table and leaves logger and mapObj unset. Exec writes to the
        /// logger, and the update methods, GetQuickKeyCode and the key-map properties read mapObj,
        /// so those members need the constructor that takes the container.
        /// </summary>
        public QuickKeyManager()
        {
            Init();
        }
        /// <summary>
        /// Init runs before the logger is resolved and before mapObj is created. This order works
        /// because Init only fills quickKeyDic and touches neither field.
        /// </summary>
        public QuickKeyManager(IContainerExtension containerExtension)
        {
            Init();
            logger = containerExtension.Resolve<NLog.ILogger>();
            mapObj = new MapQuickKey();
            FilerDic = new Dictionary<int, int>();
            FilerDic.Add(141, 85);
            FilerDic.Add(143, 87);
            FilerDic.Add(145, 89);
        }
        /// <summary>
        /// Creates the table if needed and adds every default row. Each QuickKey is built from a
        /// display name, a numeric key value, a string and a flag; only the two VipFastPay rows
        /// pass true for the flag. Dictionary.Add throws ArgumentException on a repeated key, so
        /// each QuickKeyDefined constant may appear only once in this method. For the same reason,
        /// calling Init a second time on one instance would throw on its first Add.
        /// </summary>
        private void Init()
        {
            // The null check only decides whether to create the dictionary. Even when the
            // dictionary already exists, the Adds that follow still require that none of these
            // keys is present.
            if (quickKeyDic == null)
            {
                quickKeyDic = new Dictionary<string, QuickKey>();
            }
            //菜单列表
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Close, new QuickKey("Esc", 13, "", false));
            // Each named row pairs its name with a number, and Exec matches on that number, not on
            // the name. Across this table, a name that carries a non-negative value always carries
            // the same one: Esc with 13, F1 with 90, Enter with 6.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Function, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Special, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_System, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Documents, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipManger, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CardChange, new QuickKey("F6", 95, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_WholeCancel, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_WholeDiscount, new QuickKey("F10", 99, "", false));
            // An empty name with value -1 leaves the function without a default key. Exec's value
            // lookup reaches such a row only when it is called with -1, so the row stays out of
            // normal key handling until an update writes another value.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderDiscount, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ReturnGoods, new QuickKey("R", 61, "", false));
            // These seven rows use value 0 and repeat their name as the third argument. Because
            // they share 0, a value lookup for 0 on this page matches all of them, and only their
            // strings tell them apart.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OpenBox, new QuickKey("03", 0, "03", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Class, new QuickKey("05", 0, "05", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Daily, new QuickKey("06", 0, "06", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Inventory, new QuickKey("41", 0, "41", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Reprint, new QuickKey("09", 0, "09", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_PrinterStatus, new QuickKey("10", 0, "10", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Recharge, new QuickKey("11", 0, "11", false));
            // From here to the end of the menu block, every row starts unbound with -1. An update
            // later writes a name and value only for those keys that mapObj links to a hotkey
            // setting.
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CheckDiscounts, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ReWeight, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_funcSaleMan, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ItemCoupon, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Shelling, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ClearZero, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Deposit, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderHistory, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_TakeOut, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipManage, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_CashBill, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Minimize, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Shift, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_UnionPay, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Store, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_GiftCoupon, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Practice, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_PayIn, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipCreditSettle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipIntegralBalance, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipRegister, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipOpenCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipAdjustIntegral, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_Cashs, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_ICCardToggle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_PriceTag, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipModify, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipReplaceCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_VipRefundCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.MoreDialog_OrderRemark, new QuickKey("", -1, "", false));


            //快捷重打印
            quickKeyDic.Add(QuickKeyDefined.ReprintView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_Query, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_UpPage, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_DownPage, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF1, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF2, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF3, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF4, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF5, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF6, new QuickKey("F6", 95, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_PrintF7, new QuickKey("F7", 96, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReprintView_ReadCard, new QuickKey("F10", 99, "", false));
            // Shares F1 (90) with PrintF1 above, and no ReprintView row carries the flag. Exec
            // therefore considers only the first matching row the enumeration yields, and it
            // returns false if that row has no handler, so only one of the pair can answer F1.
            quickKeyDic.Add(QuickKeyDefined.ReprintView_OrderQuery, new QuickKey("F1", 90, "", false));


            //日结、班结
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Close, new QuickKey("Esc", 13, "", false));
            // The leading space is part of the stored name only. The value 6 is the same as on the
            // plain Enter rows, and this class looks rows up by value or code, never by name, so
            // the space does not change which row fires. The same holds for the other names with a
            // leading space further down.
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Print, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_UpPage, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_DownPage, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_UpdateDate, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDialog_Return, new QuickKey("F2", 91, "", false));

            //日结、班结选择日期弹窗
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Today, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Yesterday, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Beforeday, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.SettlementDateSelectKeyView_Custom, new QuickKey("F4", 93, "", false));

            //查询会员
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Query, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_UpPage, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_DownPage, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_LeftPage, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_RightPage, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ShowHidePage, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ReadCard, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Recharge, new QuickKey("F8", 97, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Modify, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_Renewal, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_AddVIP, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipView_ModifyVIP, new QuickKey("F3", 92, "", false));
			
			//会员付款
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Query, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_SetFocus, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Edit, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Recharge, new QuickKey("F8", 97, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_ReadCard, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Modify, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayVipView_Renewal, new QuickKey("F4", 93, "", false));

            //平台券
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Check, new QuickKey("F3", 92, "", false));
            // Shares F3 with CouponsView_Check above. Exec stops at the first matching row and
            // returns false when that row has no handler, so at most one of the two can respond to
            // F3 on this page.
            quickKeyDic.Add(QuickKeyDefined.CouponsView_NoUseCheck, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Available, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_SellFuncOrReset, new QuickKey("F6", 95, "", false));
            quickKeyDic.Add(QuickKeyDefined.CouponsView_DellSellCoupons, new QuickKey("Del", 32, "", false));
			
			//初始化门店设置
            quickKeyDic.Add(QuickKeyDefined.InitView_OpenQuick, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.InitView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.InitView_Ok, new QuickKey("Enter", 6, "", false));



            //设置业务类型
            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Erp, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetTypeView_Saas, new QuickKey("F12", 101, "", false));

            //设置服务器
            quickKeyDic.Add(QuickKeyDefined.SetServerView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetServerView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetServerView_SetServer, new QuickKey("F1", 90, "", false));

            //设置门店
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_SetMerchant, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_SetStroe, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.SetMerchantView_OpenPosId, new QuickKey("F5", 94, "", false));

            //管理员授权
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_SetUserName, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.UserAuthView_SetPwd, new QuickKey("F5", 94, "", false));

            //登录
            quickKeyDic.Add(QuickKeyDefined.LoginView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.LoginView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.LoginView_SetUserName, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.LoginView_SetPwd, new QuickKey("F2", 91, "", false));


            //重新初始化
            quickKeyDic.Add(QuickKeyDefined.ReinitializeView_Esc, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReinitializeView_Open, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReinitializeView_Reinitialize, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReinitializeView_Upload, new QuickKey("Enter", 6, "", false));

            //收银员管理
            quickKeyDic.Add(QuickKeyDefined.CashierView_Close, new QuickKey("Esc", 13, "", false));
            // From here to the VipFastPay row, the CashierView rows are repeated one for one by
            // the CashView rows further down, with the same names and values. The only differences
            // are the two discount-detail rows, which have no CashView copy, and Delete, which is
            // named Del in the copy. Neither set is derived from the other, so a changed default
            // has to be made in both.
            quickKeyDic.Add(QuickKeyDefined.CashierView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdatePwd, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ShiftLeave, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ReLogin, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_TopMinimize, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Upgrade, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Setting, new QuickKey("F7", 96, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_About, new QuickKey("F8", 97, "", false));

            //收银主界面
            quickKeyDic.Add(QuickKeyDefined.CashierView_Hand, new QuickKey("G", 50, "", false));
            // On the main cashier screen, single letters are bound by value, for example F with 49
            // and W with 66. The same letters and values come back on the single-item,
            // refund-detail and batch-inventory screens.
            quickKeyDic.Add(QuickKeyDefined.CashierView_QueryItem, new QuickKey("F", 49, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_More, new QuickKey("W", 66, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdateNumber, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_DeleteItem, new QuickKey("I", 52, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_GiveItem, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdatePrice, new QuickKey("P", 59, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UpdateAmount, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Discount, new QuickKey("O", 58, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SalesMan, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Exchange, new QuickKey("D", 47, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Vip, new QuickKey("M", 56, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Down, new QuickKey("Down", 26, "", false));
            // Named Delete here but Del in the CashView copy. Both carry 32, so only the displayed
            // name differs and matching is unaffected.
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDelete, new QuickKey("Delete", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDis, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderDiscount, new QuickKey("", -1, "", false));
            // Has the name R but the value -1, so Exec's value lookup does not reach this row
            // until an update writes a real value. MoreDialog_ReturnGoods, by contrast, pairs R
            // with 61.
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderReturn, new QuickKey("R", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderReprint, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipRecharge, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SettleDuty, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_SettleDay, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_BatchInventory, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_UnionPay, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_CashBox, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Minimize, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_TakeOut, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ClosePrint, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Shelling, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ClearZero, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_CheckDiscounts, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_GiftCoupon, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemAdd, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemSub, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemMultiply, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemDivide, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemPageUp, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_HotKeyItemPageDown, new QuickKey("", -1, "", false));

            //CashierDiscountDetail 单品优惠详情页面
            quickKeyDic.Add(QuickKeyDefined.CashierDiscountDetail_Esc, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierDiscountDetail_Ok, new QuickKey("Enter", 6, "", false));


            quickKeyDic.Add(QuickKeyDefined.CashierView_Practice, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PayIn, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipCreditSettle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipIntegralBalance, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipRegister, new QuickKey("", -1, "", false));

            quickKeyDic.Add(QuickKeyDefined.CashierView_PayFail, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PaySuccess, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PayQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Store, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipOpenCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipAdjustIntegral, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_Cashs, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ICCardToggle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_PriceTag, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ReWeight, new QuickKey("", -1, "", false));

            quickKeyDic.Add(QuickKeyDefined.CashierView_OrderRemark, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipModify, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_ChangeCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashierView_RefundCard, new QuickKey("", -1, "", false));
            // This row and CashView_VipFastPay are the only ones built with the flag set. When at
            // least two rows match a page and value and one of them carries the flag, Exec tries a
            // row without the flag first and falls back to this one only if that run returns
            // false.
            quickKeyDic.Add(QuickKeyDefined.CashierView_VipFastPay, new QuickKey("", -1, "", true));

            //退出登录
            quickKeyDic.Add(QuickKeyDefined.CashView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_UpdatePwd, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ShiftLeave, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ReLogin, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_TopMinimize, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Upgrade, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Setting, new QuickKey("F7", 96, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_About, new QuickKey("F8", 97, "", false));

            //收银主界面
            quickKeyDic.Add(QuickKeyDefined.CashView_Hand, new QuickKey("G", 50, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_QueryItem, new QuickKey("F", 49, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_More, new QuickKey("W", 66, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_UpdateNumber, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_DeleteItem, new QuickKey("I", 52, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_GiveItem, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_UpdatePrice, new QuickKey("P", 59, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_UpdateAmount, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Discount, new QuickKey("O", 58, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_SalesMan, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Exchange, new QuickKey("D", 47, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Vip, new QuickKey("M", 56, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderDelete, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderDis, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderDiscount, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderReturn, new QuickKey("R", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderReprint, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipRecharge, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_SettleDuty, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_SettleDay, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_BatchInventory, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_UnionPay, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_CashBox, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Minimize, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_TakeOut, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ClosePrint, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Shelling, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ClearZero, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_OrderQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_CheckDiscounts, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_GiftCoupon, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemAdd, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemSub, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemMultiply, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemDivide, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemPageUp, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_HotKeyItemPageDown, new QuickKey("", -1, "", false));


            quickKeyDic.Add(QuickKeyDefined.CashView_Practice, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_PayIn, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipCreditSettle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipIntegralBalance, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipRegister, new QuickKey("", -1, "", false));


            quickKeyDic.Add(QuickKeyDefined.CashView_PayFail, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_PaySuccess, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_PayQuery, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Store, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipOpenCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipAdjustIntegral, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_Cashs, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ICCardToggle, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_PriceTag, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ReWeight, new QuickKey("", -1, "", false));

            quickKeyDic.Add(QuickKeyDefined.CashView_OrderRemark, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_VipModify, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_ChangeCard, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashView_RefundCard, new QuickKey("", -1, "", false));
            // Carries the same flag as its CashierView counterpart. The fallback applies only once
            // this row shares a value with another row whose key contains the same page name.
            quickKeyDic.Add(QuickKeyDefined.CashView_VipFastPay, new QuickKey("", -1, "", true));

            //商品选择单个
            quickKeyDic.Add(QuickKeyDefined.ItemClsAndItemView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ItemClsAndItemView_Esc, new QuickKey("Esc", 13, "", false));

            //单品操作
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_UpdateNumber, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_DelItem, new QuickKey("I", 52, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_GiveItem, new QuickKey("", -1, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_UpdatePrice, new QuickKey("P", 59, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Dis, new QuickKey("O", 58, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_SaleMan, new QuickKey("Y", 68, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemView_Exchange, new QuickKey("D", 47, "", false));


            //添加单品数量
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemAddNumberView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifySaleItemAddNumberView_Enter, new QuickKey("Enter", 6, "", false));

            //暂存
            quickKeyDic.Add(QuickKeyDefined.HoldView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_Restore, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_DetailUp, new QuickKey("W", 66, "", false));
            quickKeyDic.Add(QuickKeyDefined.HoldView_DetailDown, new QuickKey("S", 62, "", false));


            //商品查找
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Close, new QuickKey(" Esc", 13, "", false));
            // The space before Esc and Enter on this screen is only in the name. Both values match
            // the plain Esc and Enter rows elsewhere.
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Ok, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_SetViewState, new QuickKey("F12", 101, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryItemView_Stock, new QuickKey("F5", 94, "", false));

            //退货退款类型选择
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundTypeView_Down, new QuickKey("Down", 26, "", false));
            //退货退款查询订单
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_QueryOk, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Return, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_KeyBorderSwitch, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_Right, new QuickKey("Right", 25, "", false));
            // Shares Enter with RefundQueryView_QueryOk above, and neither row carries the flag.
            // Exec takes whichever matching row the enumeration yields first and ignores the
            // other, even if the other has a handler.
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_ReturnOk, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundQueryView_ReadCard, new QuickKey("F1", 90, "", false));

            //退货退款单品列表
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QueryOk, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ShowDetail, new QuickKey("X", 67, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ListUp, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_ListDown, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_Return, new QuickKey("F3", 92, "", false));
            // Add and Subtract are bound to 85 and 87. GiveDialog later binds the names + and - to
            // the same two values, so the names differ while lookups behave the same.
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QtyAdd, new QuickKey("Add", 85, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_QtySub, new QuickKey("Subtract", 87, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundItemListView_SelectTxt, new QuickKey("F2", 91, "", false));

            //退货退款单品详情
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Ok, new QuickKey("Enter", 6, "", false));
            // Has the same value as RefundGoodDetailView_Ok. As with every pair that shares a
            // value without the flag, only the first row found for the page is considered by Exec
            // and Exists.
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_GetFocuse, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectPrice, new QuickKey("P", 59, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectQty, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectReason, new QuickKey("W", 66, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SelectAmt, new QuickKey("R", 61, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_AddQty, new QuickKey("Add", 85, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_SubQty, new QuickKey("Subtract", 87, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_DelReason, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundGoodDetailView_Down, new QuickKey("Down", 26, "", false));

            //退货退款支付列表
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Pay, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Pay_F1, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Esc, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_EditPay, new QuickKey("X", 67, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_EditComplete, new QuickKey("F11", 100, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_DelPay, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RefundPayView_Down, new QuickKey("Down", 26, "", false));

            //收款窗口列表
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Pay, new QuickKey("Enter", 6, "", false));
            // Uses the same keys and values as the refund payment rows, without the extra F1 row.
            // The recharge payment rows further down repeat this same set.
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_EditPay, new QuickKey("X", 67, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_EditComplete, new QuickKey("F11", 100, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_DelPay, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaymentView_Down, new QuickKey("Down", 26, "", false));

            //赠送会员支付方式
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiftPayView_Vip, new QuickKey("F1", 90, "", false));

            //自定义通道
            quickKeyDic.Add(QuickKeyDefined.CustomPayView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.CustomPayView_Close, new QuickKey("Esc", 13, "", false));

            //银行卡支付
            quickKeyDic.Add(QuickKeyDefined.BankPayView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.BankPayView_Close, new QuickKey("Esc", 13, "", false));

            //小灯塔
            quickKeyDic.Add(QuickKeyDefined.XddPayView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.XddPayView_Close, new QuickKey("Esc", 13, "", false));

            //扫码支付
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Query, new QuickKey("Enter", 6, "", false));
            // Query and Ok on this screen are both bound to Enter. Only one of them can answer
            // Enter, namely the first row Exec finds, and only if that row has a handler.
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_DouYin, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_XinMeiDa, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_KouBei, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherView_KuaiShou, new QuickKey("F4", 93, "", false));

            //支付等待提示
            quickKeyDic.Add(QuickKeyDefined.PayWaitDialog_Cancel, new QuickKey("Esc", 13, "", false));

            //支付超时提示
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_QueryPay, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_PaySuccess, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayTimeoutDialog_PayFail, new QuickKey("F2", 91, "", false));

            //储值操作
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_OkOperate, new QuickKey("Enter", 6, "", false));
            // Tab with a leading space: it keeps value 3 like the other Tab rows, so the space has
            // no effect on matching.
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Check, new QuickKey(" Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_SelectTxt, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_ShowDetail, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_SetFocusGiving, new QuickKey("F6", 95, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_ReadCard, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeView_Negative, new QuickKey("F2", 91, "", false));
            
            
            //方案明细
            quickKeyDic.Add(QuickKeyDefined.PlanDetailsView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PlanDetailsView_Ok, new QuickKey("Enter", 6, "", false));


            
            //快捷查询会员
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_KeyborderSwitch, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVipNewView_ReadCard, new QuickKey("F1", 90, "", false));

            //储值成功
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_PrintBill, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargeSuccessView_RepeatPrint, new QuickKey("Enter", 6, "", false));

            //储值付款方式
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Pay, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_EditPay, new QuickKey("X", 67, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_EditComplete, new QuickKey("F11", 100, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_DelPay, new QuickKey("Del", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.RechargePaymentView_Down, new QuickKey("Down", 26, "", false));

            //储值付款方式编辑
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipPayListEditDialog_Del,  new QuickKey("Del", 32, "", false));

            // 储值会员开卡
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Pay, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipView_Detail, new QuickKey("F5", 94, "", false));

            // 储值会员开卡
            quickKeyDic.Add(QuickKeyDefined.PaidVipDetailView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipDetailView_Ok, new QuickKey("Enter", 6, "", false));

            // 储值会员开卡成功
            quickKeyDic.Add(QuickKeyDefined.PaidVipSuccessView_Print, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.PaidVipSuccessView_Return, new QuickKey("Enter", 6, "", false));

            // 券支付失败
            quickKeyDic.Add(QuickKeyDefined.VoucherPayFailView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VoucherPayFailView_Sure, new QuickKey("Enter", 6, "", false));

            // 批量调用查询界面
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_OK, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Switch, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Today, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Yesterday, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Sevendays, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Thirtydays, new QuickKey("F4", 93, "", false));
            // Q and W are written with a leading space here, but their values 60 and 66 are the
            // same as the plain Q and W rows elsewhere.
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Draft, new QuickKey(" Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Complete, new QuickKey(" W", 66, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Add, new QuickKey("A", 44, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryBrowseView_CheckStatus, new QuickKey("i", 52, "", false));

            //批量调用选择状态界面
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_OK, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventorySelectView_Right, new QuickKey("Right", 25, "", false));
            
            //批量调用详情界面
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Sure, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_QueryItem, new QuickKey("F", 49, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_UpdateNumber, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_DeleteItem, new QuickKey("I", 52, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Down, new QuickKey("Down", 26, "", false));
            // Delete with 32 follows the CashierView naming; the CashView and dialog rows use Del
            // for the same value.
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_OrderDelete, new QuickKey("Delete", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.BatchInventoryDetailView_Complete, new QuickKey("F5", 94, "", false));

            //批量调用详情界面
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_Close, new QuickKey("Esc", 13, "", false));
            // Repeats the block above for the V2 keys. Exec and Exists accept a key when it
            // contains the page type's Name, so a type whose Name occurs inside both blocks' key
            // text would see rows from both, and the first match found wins.
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_Sure, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_QueryItem, new QuickKey("F", 49, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_UpdateNumber, new QuickKey("Q", 60, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_DeleteItem, new QuickKey("I", 52, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_OrderDelete, new QuickKey("Delete", 32, "", false));
            quickKeyDic.Add(QuickKeyDefined.V2BatchInventoryDetailView_Complete, new QuickKey("F5", 94, "", false));

            //订单上传
            quickKeyDic.Add(QuickKeyDefined.OrderUploadDialog_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderUploadDialog_Change, new QuickKey("Tab", 3, "", false));

            //订单查询
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Change, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Reatil, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Cz, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Sync, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Store, new QuickKey("F6", 95, "", false));
            
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Detail, new QuickKey("Enter", 6, "", false));
            // The name is F9, but the third argument is 09, unlike most rows, where that string is
            // empty. The same pairing appears on the other Reprint rows of the order detail
            // screens below.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Reprint, new QuickKey("F9", 98, "09", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_Return, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_BackCharge, new QuickKey("F4", 93, "", false));

            // Shares F4 with OrderInquiryDialog_BackCharge above. Without the flag on either row,
            // Exec only considers whichever of the two it meets first.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_StartSync, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_SyncRecord, new QuickKey("F5", 94, "", false));

            // Shares F6 with OrderInquiryDialog_Store. As with the F4 pair, only the first
            // matching row found can respond.
            quickKeyDic.Add(QuickKeyDefined.OrderInquiryDialog_ReadCard, new QuickKey("F6", 95, "", false));



            //订单零售详情
            quickKeyDic.Add(QuickKeyDefined.OrderRetailDetailsView_ReturnGoods, new QuickKey("F10", 99, "", false));

            //订单门店详情
            quickKeyDic.Add(QuickKeyDefined.OrderStoreDetailsView_Return, new QuickKey("F10", 99, "", false));

            //订单门店异常详情
            quickKeyDic.Add(QuickKeyDefined.OrderStoreDetailsView_Reprint, new QuickKey("F9", 98, "09", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRetailDetailsView_Reprint, new QuickKey("F9", 98, "09", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRetailDetailsView_ReprintGiftCoupon, new QuickKey("F1", 90, "", false));

            //订单欠款还款详情
            quickKeyDic.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint, new QuickKey("F9", 98, "09", false));
            quickKeyDic.Add(QuickKeyDefined.OrderDebtRepaymentDetailsView_Close, new QuickKey("Esc", 13, "", false));

            //订单充值详情
            quickKeyDic.Add(QuickKeyDefined.OrderRechargeDetailsView_Reprint, new QuickKey("F9", 98, "09", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRechargeDetailsView_BackChange, new QuickKey("F4", 93, "", false));
            
            //订单换货详情
            quickKeyDic.Add(QuickKeyDefined.OrderExChangeOrderDetailsView_Reprint, new QuickKey("F9", 98, "09", false));

            //订单退卡详情
            quickKeyDic.Add(QuickKeyDefined.OrderRefundCardDetailsView_Reprint, new QuickKey("F9", 98, "09", false));


            //零头
            quickKeyDic.Add(QuickKeyDefined.RoundUpView_Cancel, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.RoundUpView_OK, new QuickKey("Enter", 6, "", false));


            // 订购入库
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Close, new QuickKey(" Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Ok, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_SetViewState, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.PresetItemDialog_Stock, new QuickKey("F5", 94, "", false));

            //修改支付密码
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Old, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_New, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPayPasswordView_Verify, new QuickKey("F8", 97, "", false));

            //修改密码
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Old, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_New, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPwdView_Verify, new QuickKey("F8", 97, "", false));


            //赠送洗车券

            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Save, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Change, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_State, new QuickKey("F8", 97, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_Down, new QuickKey("Down", 26, "", false));
            // The names + and - use the same values as Add and Subtract on the refund screens, so
            // pressing either key produces the same lookup.
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_AddItem, new QuickKey("+", 85, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiveDialog_SubItem, new QuickKey("-", 87, "", false));


            //赠送优惠卷列表

            quickKeyDic.Add(QuickKeyDefined.GiftCouponView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.GiftCouponView_OK, new QuickKey("Enter", 6, "", false));

            // 本机设置
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_SetPos, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ModifyPosView_SetPwd, new QuickKey("F5", 94, "", false));

            //门店营业额
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_SetNext, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueView_Right, new QuickKey("Right", 25, "", false));

            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Next, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Price, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Qty, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Amt, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Mark, new QuickKey("F4", 93, "", false));
            quickKeyDic.Add(QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_SystemKey, new QuickKey("F5", 94, "", false));

            //查询会员
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipQueryShortView_Read, new QuickKey("F1", 90, "", false));

            //新会员开卡
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Ok, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Change, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenView_SystemKey, new QuickKey("F1", 90, "", false));


            //会员积分调整
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Ok, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Next, new QuickKey("Tab", 3, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_Change, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipIntegrAldjustView_SystemKey, new QuickKey("F1", 90, "", false));



            //新会员开卡（类别选择）
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Ok, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Change, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_SystemKey, new QuickKey("F1", 90, "", false));
            // Shares F1 with VipCardOpenRenroniaView_SystemKey. Only the first row found for this
            // page and value is considered, so at most one of the two responds.
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_SeleceCategory, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardOpenRenroniaView_Right, new QuickKey("Right", 25, "", false));

            //换货类型选择
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeTypeView_Down, new QuickKey("Down", 26, "", false));

            //查询商品换货
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Close, new QuickKey(" Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Return, new QuickKey(" Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_Change, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.ExchangeGoodsView_KeyBorderSwitch, new QuickKey("F1", 90, "", false));

            //换货商品详情
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_KeyBorderSwitch, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_Return, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_OK, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryGoodsItemView_Down, new QuickKey("Down", 26, "", false));

            //已支付信息
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Close, new QuickKey(" Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Return, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.CashGoodsView_Down, new QuickKey("Down", 26, "", false));

            //切换卡类型
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Ok, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeICardTypeView_Down, new QuickKey("Down", 26, "", false));

            //读会员卡不换卡
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_Change, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_ChangeReadIC, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReadICardNoChangeView_ChangeICsEnter, new QuickKey("Enter", 6, "", false));

            //快捷查询会员
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Read, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ReadICardQueryView_Enter, new QuickKey("Enter", 6, "", false));

            //付款提示汇总
            quickKeyDic.Add(QuickKeyDefined.PayInView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_PayIn, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_PayInNew, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.PayInView_Right, new QuickKey("Right", 25, "", false));

            //更换密保卡
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Read, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_ShowOldCard, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_ShowNewCard, new QuickKey("F3", 92, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.ChangeCardView_OKChangeCard, new QuickKey("F5", 94, "", false));


            // 不验证密保卡
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Read, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipCardNoCheckView_Enter, new QuickKey("Enter", 6, "", false));

            // 快捷查询会员
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Read, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_Down, new QuickKey("Down", 26, "", false));
            quickKeyDic.Add(QuickKeyDefined.QueryVIPSmallView_KeyborderSwitch, new QuickKey("F10", 99, "", false));

            //会员信息变更
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_RechargeBalance, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_EChange, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_Change, new QuickKey("F10", 99, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipInfoChangeView_RePrint, new QuickKey("F5", 94, "", false));

            //兑换券核销
            quickKeyDic.Add(QuickKeyDefined.VipGiftVerificationView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.VipGiftVerificationView_Verification, new QuickKey("F1", 90, "", false));

            //取预订单
            quickKeyDic.Add(QuickKeyDefined.TakeOrderDialog_Refresh, new QuickKey("F5", 94, "", false));
            quickKeyDic.Add(QuickKeyDefined.TakeOrderDialog_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.TakeOrderDialog_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.TakeOrderDialog_Down, new QuickKey("Down", 26, "", false));

            //多币种兑换界面
            quickKeyDic.Add(QuickKeyDefined.MultiCurrencyChangeView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.MultiCurrencyChangeView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.MultiCurrencyChangeView_SelectTab, new QuickKey("Tab", 3, "", false));

            //币种选择界面
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Enter, new QuickKey("Enter", 6, "", false));
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Left, new QuickKey("Left", 23, "", false));
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Right, new QuickKey("Right", 25, "", false));
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Up, new QuickKey("Up", 24, "", false));
            quickKeyDic.Add(QuickKeyDefined.CurrencySelectView_Down, new QuickKey("Down", 26, "", false));

            //订单备注界面
            quickKeyDic.Add(QuickKeyDefined.OrderRemarkView_Close, new QuickKey("Esc", 13, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRemarkView_Save, new QuickKey("F1", 90, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRemarkView_System, new QuickKey("F2", 91, "", false));
            quickKeyDic.Add(QuickKeyDefined.OrderRemarkView_Delete, new QuickKey("Del", 32, "", false));
            
             //暂存界面
            quickKeyDic.Add(QuickKeyDefined.PosSaveView_Close,new QuickKey("Esc",13,"",false));
            

        }
        public void UpdateSetting(Dictionary<string, string> dic)
        {
        }
        /// <summary>
        /// 收银主界面热键
        /// </summary>
        /// <param name="keyFuncs"></param>
        public void UpdateQuickKey(HotKeyFuncsModel keyFuncs)
        {
            // A null model is ignored, and every binding stays as it is.
            if (keyFuncs == null)
            {
                return;
            }
            // Flattens the children of every function group into one list, so the grouping plays
            // no part in the update. When two children map to the same table key, the later one in
            // the list overwrites the earlier one.
            List<HotKeyInfo> quicksKeys = new List<HotKeyInfo>();
            foreach (var cls in keyFuncs.Functions)
            {
                quicksKeys.AddRange(cls.Children);
            }
            foreach (var item in quicksKeys)
            {
                // mapObj turns the setting's number into the table keys it stands for. One setting
                // can therefore rebind several rows in a single pass.
                var keys = mapObj.GetQuickKeyBy(item.No);
                foreach (var key in keys)
                {
                    // Keys the map returns that Init never added are skipped, not created. A
                    // setting can only rebind functions that already have a row.
                    if (quickKeyDic.ContainsKey(key))
                    {
                        // Changes the existing QuickKey in place instead of replacing it. Whatever
                        // else the object holds, such as handlers set through AddKeyOperate, stays
                        // with the row.
                        quickKeyDic[key].KeyName = item.Hotkey;
                        // The numeric value comes from the hotkey text through mapObj. This is the
                        // number that Exec, Exists and FineQuickKey compare with the value they
                        // are given.
                        quickKeyDic[key].KeyValue = mapObj.GetQuickKeyCode(item.Hotkey);
                        // Only this main-screen update writes KeyBarcode, which FindQuickKeyVaule
                        // returns. The workspace update writes KeyCode instead.
                        quickKeyDic[key].KeyBarcode = item.Code;
                    }
                } 
            }
        }
        /// <summary>
        /// 工作区
        /// </summary>
        /// <param name="keyFuncs"></param>
        public void UpdateWorkspaceQuickKey(HotKeyFuncsModel keyFuncs)
        {
            // A null model is ignored. Otherwise this walks the settings the same way as
            // UpdateQuickKey, but it takes keys from the workspace lookup and stores numeric
            // hotkey text in KeyCode instead of setting KeyBarcode.
            if (keyFuncs == null)
            {
                return;
            }
            List<HotKeyInfo> quicksKeys = new List<HotKeyInfo>();
            foreach (var cls in keyFuncs.Functions)
            {
                quicksKeys.AddRange(cls.Children);
            }
            foreach (var item in quicksKeys)
            {
                // Uses GetWorkplaceQuickKeyBy in place of GetQuickKeyBy. As in UpdateQuickKey,
                // keys with no row in the table are skipped.
                var keys = mapObj.GetWorkplaceQuickKeyBy(item.No);
                foreach (var key in keys)
                {
                    if (quickKeyDic.ContainsKey(key))
                    {
                        quickKeyDic[key].KeyName = item.Hotkey;
                        quickKeyDic[key].KeyValue = mapObj.GetQuickKeyCode(item.Hotkey);
                        int n = -1;
                        // For example, Hotkey "03" parses, so KeyCode becomes "03" with the
                        // leading zero kept, because the original text is stored, not n. Hotkey
                        // "F5" fails to parse, so KeyCode becomes empty. Int32.TryParse also
                        // accepts a sign and surrounding white space, so text such as "-1" or " 7"
                        // is stored exactly as written.
                        if (Int32.TryParse(item.Hotkey, out n))
                        {
                            quickKeyDic[key].KeyCode = item.Hotkey;
                        }
                        else
                        {
                            // Exec treats an empty code as "use the key value", so a row whose
                            // KeyCode is empty can never be found by code and answers only by
                            // value.
                            quickKeyDic[key].KeyCode = "";
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// 添加按键事件
        /// </summary>
        /// <param name="enumKey"></param>
        /// <param name="action"></param> 
        public void AddKeyOperate(string enumKey, Action action)
        {
            // A key that is not in the table is ignored without error, so a handler for a constant
            // that Init did not add is simply dropped. A later UpdateKeyValue for the same key
            // replaces the object that holds the handler.
            if (quickKeyDic.ContainsKey(enumKey))
            {
                quickKeyDic[enumKey].SetAction(action);
            }
        }
        /// <summary>
        /// 添加按键事件
        /// </summary>
        /// <param name="enumKey"></param>
        /// <param name="func"></param> 
        public void AddKeyOperate(string enumKey, Func<bool> func)
        {
            // This Func<bool> form is the only one that takes part in Exec's conflict fallback,
            // because ExcuteFunc calls only ExcFunc. On Exec's normal path the returned bool is
            // ignored, and if a row has both kinds of handler, the Action runs instead.
            if (quickKeyDic.ContainsKey(enumKey))
            {
                quickKeyDic[enumKey].SetFunction(func);
            }
        }

        /// <summary>
        /// 获取字母，数字，斜杠，小数点对应的键值
        /// </summary>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        public int GetQuickKeyCode(string keyStr)
        {
            // Delegates to mapObj, which needs the container constructor. The update methods use
            // the same conversion when they set KeyValue.
            return mapObj.GetQuickKeyCode(keyStr);
        }
        private Dictionary<int, int> FilerDic = new Dictionary<int, int>();
        /// <summary>
        /// 快捷键的执行
        /// </summary>
        /// <param name="type"></param>
        /// <param name="keyValue"></param>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool Exec(Type type, int keyValue, string keyCode = null)
        {
            // A missing or empty table means no key is handled. Rows below are selected by
            // substring: a row qualifies when its key contains the page type's Name. It is then
            // matched by KeyValue when no code is given, or by KeyCode when one is.
            if (quickKeyDic == null || quickKeyDic.Count <= 0)
            {
                return false;
            }

            // Type.Name has no namespace, so two page types with the same short name in different
            // namespaces share the same rows.
            string pageClassName = type.Name;
            // A default pair has a null Key, and the IsNullOrEmpty checks below treat that as no
            // match.
            KeyValuePair<string, QuickKey> find = new KeyValuePair<string, QuickKey>();
            
            if (string.IsNullOrEmpty(keyCode))
            { 
                // The query is deferred, so Count, Any and each FirstOrDefault run the filter over
                // the whole table again.
                var quickkeyDic2 = quickKeyDic.Where(x => x.Key.Contains(pageClassName))
                    .Where(y => y.Value.KeyValue.Equals(keyValue));
                // The fallback chain applies only when at least two rows match and one of them
                // carries the flag. Example: two rows for the page with value 94, one flagged. The
                // unflagged row's ExcFunc runs first; if it returns true, Exec returns true.
                // Otherwise the flagged row's ExcFunc runs and its result is returned.
                if (quickkeyDic2 != null && quickkeyDic2.Count() > 1)
                {
                    if (quickkeyDic2.Any(y => y.Value.IsLast))
                    {
                        // When several rows lack the flag, only the first of them is tried.
                        // Because ExcuteFunc ignores Action handlers, an unflagged row registered
                        // with an Action yields false here, and control passes to the flagged row.
                        find = quickkeyDic2.FirstOrDefault(y => !y.Value.IsLast);
                        if (ExcuteFunc(find))
                        {
                            return true;
                        }
                        else
                        {
                            // The flagged row's result is returned as it is, so Exec reports false
                            // when both handlers decline.
                            find = quickkeyDic2.FirstOrDefault(y => y.Value.IsLast);
                            return ExcuteFunc(find);
                        }
                    }
                }

                // Reached when there is no conflict, or when several rows match but none carries
                // the flag. Only the first matching row counts, even if a later match has a
                // handler and this one does not.
                find = quickKeyDic.Where(x => x.Key.Contains(pageClassName))
                    .Where(y => y.Value.KeyValue.Equals(keyValue)).FirstOrDefault();
            }
            else
            {
                // A non-empty code is compared with KeyCode using string Equals, so "3" and "03"
                // are different codes. The pressed key's value plays no part on this path.
                find = quickKeyDic.Where(x => x.Key.Contains(pageClassName)) 
                    .Where(y => y.Value.KeyCode.Equals(keyCode)).FirstOrDefault();
            }
            // An Action takes precedence: when one is set, it runs and Exec returns true without
            // looking at ExcFunc.
            if (!string.IsNullOrEmpty(find.Key) && find.Value.Exc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                // The lines before and after the handler show in the log whether the handler came
                // back. An exception from the handler leaves only the first line and propagates
                // out of Exec.
                find.Value.Exc();
                logger.Info("快捷键执行后:" + find.Key);
                return true;

            }

            // On this path a Func<bool> always makes Exec return true, whatever the function
            // returns. Only the fallback chain above uses its result.
            if (!string.IsNullOrEmpty(find.Key) && find.Value.ExcFunc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                find.Value.ExcFunc();
                logger.Info("快捷键执行后:" + find.Key);
                return true;

            }

            // Either no row matched this page and key, or the row that matched has no handler.
            return false;
        }

        /// <summary>
        /// Runs only ExcFunc. A row with just an Action, or a default pair with no row, gives
        /// false, which Exec treats the same as a handler that declined.
        /// </summary>
        private bool ExcuteFunc(KeyValuePair<string, QuickKey> find)
        {
            if (!string.IsNullOrEmpty(find.Key) && find.Value.ExcFunc != null)
            {
                logger.Info("快捷键执行前:" + find.Key);
                var isSuccess = find.Value.ExcFunc();
                logger.Info("快捷键执行后:" + find.Key);
                if (!isSuccess)
                {
                    // A false result is logged as a conflict, so the log shows why the next row is
                    // tried. The same message is also written when the flagged row itself returns
                    // false.
                    logger.Info("存在冲突快捷键，当前事件未执行，需要执行下一个事件");
                }
                return isSuccess;
            }
            return false;
        }

        /// <summary>
        /// 判断是否存在当前快捷键
        /// </summary>
        /// <param name="type"></param>
        /// <param name="keyValue"></param>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool Exists(Type type, int keyValue, string keyCode = null)
        {
            // Mirrors Exec's lookup without running anything. It ignores the flag, so when several
            // rows match it answers for the first one found, which can differ from what Exec would
            // run through its fallback chain.
            if (quickKeyDic == null || quickKeyDic.Count <= 0)
            {

                return false;
            } 
            string pageClassName = type.Name;
            // Chooses the value path when the code is null or empty, and the code path otherwise,
            // with the same substring rule on the page type's Name as Exec.
            KeyValuePair<string, QuickKey> exist = string.IsNullOrEmpty(keyCode) ? quickKeyDic.Where(x => x.Key.Contains(pageClassName))
                .Where(y => y.Value.KeyValue.Equals(keyValue)).FirstOrDefault()
            : quickKeyDic.Where(x => x.Key.Contains(pageClassName))
                .Where(y => y.Value.KeyCode.Equals(keyCode)).FirstOrDefault();
            // True only when the first matching row has a handler of either kind. For example, if
            // a row's key contains LoginView, its value is 13 and a handler is attached, then
            // Exists for a LoginView type with 13 is true; with no handler it is false.
            return !string.IsNullOrEmpty(exist.Key) && (exist.Value.Exc != null || exist.Value.ExcFunc != null);
        }

        /// <summary>
        /// 查找指项服务功能 关联的快捷键
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string FindQuickKeyVaule(string str)
        {
            // Matches the exact key rather than a page substring. Where scans the whole table,
            // which gives the same row an indexed lookup would.
            KeyValuePair<string, QuickKey> exist = new KeyValuePair<string, QuickKey>();

            exist = quickKeyDic.Where(x => x.Key == str).FirstOrDefault();
            // Returns KeyBarcode only when the function has a handler. An unknown key, or a known
            // key without a handler, both yield an empty string. KeyBarcode is written only by
            // UpdateQuickKey, from the setting's Code.
            if (!string.IsNullOrEmpty(exist.Key))
            {
                if (exist.Value.Exc != null || exist.Value.ExcFunc != null)
                {
                    return exist.Value.KeyBarcode;
                }
            }
            return "";
        }
          
        /// <summary>
        /// 查看 指项服务功能 关联的快捷键值 是否一致
        /// </summary>
        /// <param name="str">指项服务功能</param>
        /// <param name="codevalue">键盘值</param>
        /// <returns></returns>
        public bool FineQuickKey(string str,int codevalue)
        {
            // Uses the same exact-key lookup as FindQuickKeyVaule. It returns true only when the
            // row exists, has a handler, and its KeyValue equals codevalue.
            KeyValuePair<string, QuickKey> exist = new KeyValuePair<string, QuickKey>();
            exist = quickKeyDic.Where(x => x.Key == str).FirstOrDefault();
            if (!string.IsNullOrEmpty(exist.Key))
            {
                if (exist.Value.Exc != null || exist.Value.ExcFunc != null)
                {
                    // For example, after UpdateQuickKey sets a row's KeyValue to 94 and a handler
                    // has been attached, codevalue 94 gives true and 93 gives false.
                    if (exist.Value.KeyValue == codevalue)//查看是否存在此快捷键 
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 修改快捷键对应表元素
        /// </summary>
        /// <param name="key"></param>
        /// <param name="quickKey"></param>
        /// <returns></returns>
        public bool UpdateKeyValue(string key, QuickKey quickKey)
        {
            // Replaces the entry only for a key that is already in the table and returns false
            // otherwise, so it never adds rows.
            if (quickKeyDic.ContainsKey(key))
            {
                // The old QuickKey leaves the table, along with any handler attached to it through
                // AddKeyOperate. From then on, Exec and Exists see only what the new object
                // carries.
                quickKeyDic[key] = quickKey;
                return true;
            }
            return false;
        }
        
       
    }
}
