namespace K.Core.Definition
{
    /// <summary>
    /// 快捷键定义
    /// </summary>
    public static class QuickKeyDefined
    {
        /// <summary>
        /// 更多功能菜单view  关闭
        /// </summary>
        public static string MoreDialog_Close = "MoreDialog_Close";
        /// <summary>
        /// 功能菜单中的功能部分
        /// </summary>
        public static string MoreDialog_Function = "MoreDialog_Function";
        /// <summary>
        /// 功能菜单中的特别功能部分
        /// </summary>
        public static string MoreDialog_Special = "MoreDialog_Special";
        /// <summary>
        /// 功能菜单中的系统功能部分
        /// </summary>
        public static string MoreDialog_System = "MoreDialog_System";
        /// <summary>
        /// 功能菜单中的单据部分
        /// </summary>
        public static string MoreDialog_Documents = "MoreDialog_Documents";
        /// <summary>
        /// 更多功能菜单view   vip管理
        /// </summary>
        public static string MoreDialog_VipManger = "MoreDialog_VipManger";
        /// <summary>
        /// 更多功能菜单view   换卡
        /// </summary>
        public static string MoreDialog_CardChange = "MoreDialog_CardChange";
        /// <summary>
        /// 更多功能菜单view   整单作废
        /// </summary>
        public static string MoreDialog_WholeCancel = "MoreDialog_WholeCancel";
        /// <summary>
        /// 更多功能菜单view   整单折扣
        /// </summary>
        public static string MoreDialog_WholeDiscount = "MoreDialog_WholeDiscount";
        /// <summary>
        /// 更多功能菜单view   订单满折
        /// </summary>
        public static string MoreDialog_OrderDiscount = "MoreDialog_OrderDiscount";
        /// <summary>
        /// 更多功能菜单view   查看折扣
        /// </summary>
        public static string MoreDialog_CheckDiscounts = "MoreDialog_CheckDiscounts";
        /// <summary>
        /// 更多功能菜单view   重新称重
        /// </summary>
        public static string MoreDialog_ReWeight = "MoreDialog_ReWeight";
        /// <summary>
        /// 更多功能菜单view   备注
        /// </summary>
        public static string MoreDialog_OrderRemark = "MoreDialog_OrderRemark";
        /// <summary>
        /// 更多功能菜单view   退货
        /// </summary>
        public static string MoreDialog_ReturnGoods = "MoreDialog_ReturnGoods";
        /// <summary>
        /// 更多功能菜单view   开钱箱
        /// </summary>
        public static string MoreDialog_OpenBox = "MoreDialog_OpenBox";
        /// <summary>
        /// Fields here are public static and not readonly, so any code can reassign them at
        /// runtime. A key then changes for every screen that reads it later. Like every other
        /// entry, the text equals the field name; changing the text without changing the name
        /// breaks lookups that use the literal string.
        /// </summary>
        public static string MoreDialog_Class = "MoreDialog_Class";
        /// <summary>
        /// 更多功能菜单view   结日
        /// </summary>
        public static string MoreDialog_Daily = "MoreDialog_Daily";
        /// <summary>
        /// 更多功能菜单view   盘点
        /// </summary>
        public static string MoreDialog_Inventory = "MoreDialog_Inventory";
        /// <summary>
        /// 更多功能菜单view   重打
        /// </summary>
        public static string MoreDialog_Reprint = "MoreDialog_Reprint";
        /// <summary>
        /// 更多功能菜单view   打印机状态
        /// </summary>
        public static string MoreDialog_PrinterStatus = "MoreDialog_PrinterStatus";
        /// <summary>
        /// 更多功能菜单view   充值
        /// </summary>
        public static string MoreDialog_Recharge = "MoreDialog_Recharge";
        /// <summary>
        /// 更多功能菜单view   店员
        /// </summary>
        public static string MoreDialog_funcSaleMan = "MoreDialog_funcSaleMan";
        /// <summary>
        /// 更多功能菜单view   赠送
        /// </summary>
        public static string MoreDialog_ItemCoupon = "MoreDialog_ItemCoupon";
        /// <summary>
        /// 更多功能菜单view   称重退货
        /// </summary>
        public static string MoreDialog_Shelling = "MoreDialog_Shelling";
        /// <summary>
        /// 更多功能菜单view   是否归零
        /// </summary>
        public static string MoreDialog_ClearZero = "MoreDialog_ClearZero";
        /// <summary>
        /// 更多功能菜单view   押金
        /// </summary>
        public static string MoreDialog_Deposit = "MoreDialog_Deposit";
        /// <summary>
        /// 更多功能菜单view   单据查询
        /// </summary>
        public static string MoreDialog_OrderQuery = "MoreDialog_OrderQuery";
        /// <summary>
        /// 更多功能菜单view   历史订单
        /// </summary>
        public static string MoreDialog_OrderHistory = "MoreDialog_OrderHistory";
        /// <summary>
        /// 更多功能菜单view   外卖客回车发打印
        /// </summary>
        public static string MoreDialog_TakeOut = "MoreDialog_TakeOut";
        /// <summary>
        /// 更多功能菜单view   会员管理
        /// </summary>
        public static string MoreDialog_VipManage = "MoreDialog_VipManage";
        /// <summary>
        /// 更多功能菜单view   钱箱总数
        /// </summary>
        public static string MoreDialog_CashBill = "MoreDialog_CashBill";
        /// <summary>
        /// 更多功能菜单view   会员查询
        /// </summary>
        public static string MoreDialog_VipQuery = "MoreDialog_VipQuery";
        /// <summary>
        /// 更多功能菜单view   会员充值
        /// </summary>
        public static string MoreDialog_VipRecharge = "MoreDialog_VipRecharge";
        /// <summary>
        /// 更多功能菜单view   缩小
        /// </summary>
        public static string MoreDialog_Minimize = "MoreDialog_Minimize";
        /// <summary>
        /// 更多功能菜单view   交接班
        /// </summary>
        public static string MoreDialog_Shift = "MoreDialog_Shift";
        /// <summary>
        /// 更多功能菜单view   银联卡
        /// </summary>
        public static string MoreDialog_UnionPay = "MoreDialog_UnionPay";
        /// <summary>
        /// 更多功能菜单view   开启练习模式
        /// </summary>
        public static string MoreDialog_Practice = "MoreDialog_Practice";
        /// <summary>
        /// 更多功能菜单view   打开钱箱
        /// </summary>
        public static string MoreDialog_PayIn = "MoreDialog_PayIn";
        /// <summary>
        /// 更多功能菜单view   会员上账
        /// </summary>
        public static string MoreDialog_VipCreditSettle = "MoreDialog_VipCreditSettle";
        /// <summary>
        /// 更多功能菜单view   积分调整
        /// </summary>
        public static string MoreDialog_VipIntegralBalance = "MoreDialog_VipIntegralBalance";
        /// <summary>
        /// 更多功能菜单view   礼券核销
        /// </summary>
        public static string MoreDialog_GiftCoupon = "MoreDialog_GiftCoupon";
        /// <summary>
        /// 更多功能菜单view   会员注册
        /// </summary>
        public static string MoreDialog_VipRegister = "MoreDialog_VipRegister";
        /// <summary>
        /// 更多功能菜单view   会员商店
        /// </summary>
        public static string MoreDialog_Store = "MoreDialog_Store";
        /// <summary>
        /// 更多功能菜单view   收银历史报表
        /// </summary>
        public static string MoreDialog_Cashs = "MoreDialog_Cashs";
        /// <summary>
        /// 更多功能菜单view   会员开卡
        /// </summary>
        public static string MoreDialog_VipOpenCard = "MoreDialog_VipOpenCard";
        /// <summary>
        /// 更多功能菜单view   积分调整
        /// </summary>
        public static string MoreDialog_VipAdjustIntegral = "MoreDialog_VipAdjustIntegral";
        /// <summary>
        /// 更多功能菜单view   IC卡
        /// </summary>
        public static string MoreDialog_ICCardToggle = "MoreDialog_ICCardToggle";
        /// <summary>
        /// 更多功能菜单view   价格标签
        /// </summary>
        public static string MoreDialog_PriceTag = "MoreDialog_PriceTag";
        /// <summary>
        /// 更多功能菜单view   会员信息修改
        /// </summary>
        public static string MoreDialog_VipModify = "MoreDialog_VipModify";
        /// <summary>
        /// 更多功能菜单view   补卡
        /// </summary>
        public static string MoreDialog_VipReplaceCard = "MoreDialog_VipReplaceCard";
        /// <summary>
        /// 更多功能菜单view   退卡
        /// </summary>
        public static string MoreDialog_VipRefundCard = "MoreDialog_VipRefundCard";
        /// <summary>
        /// 更多功能菜单view   订单拆分
        /// </summary>
        public static string MoreDialog_OrderBargain = "MoreDialog_OrderBargain";
        /// <summary>
        /// 小票重打view  关闭
        /// </summary>
        public static string ReprintView_Close = "ReprintView_Close";
        /// <summary>
        /// 小票重打view  查询
        /// </summary>
        public static string ReprintView_Query = "ReprintView_Query";
        /// <summary>
        /// 小票重打view  重打上一页
        /// </summary>
        public static string ReprintView_UpPage = "ReprintView_UpPage";
        /// <summary>
        /// 小票重打view  重打下一页
        /// </summary>
        public static string ReprintView_DownPage = "ReprintView_DownPage";
        /// <summary>
        /// 小票重打view  F1打印
        /// </summary>
        public static string ReprintView_PrintF1 = "ReprintView_PrintF1";
        /// <summary>
        /// 小票重打view  F2打印
        /// </summary>
        public static string ReprintView_PrintF2 = "ReprintView_PrintF2";
        /// <summary>
        /// 小票重打view  F3打印
        /// </summary>
        public static string ReprintView_PrintF3 = "ReprintView_PrintF3";
        /// <summary>
        /// 小票重打view  F4打印
        /// </summary>
        public static string ReprintView_PrintF4 = "ReprintView_PrintF4";
        /// <summary>
        /// 小票重打view  F5打印
        /// </summary>
        public static string ReprintView_PrintF5 = "ReprintView_PrintF5";
        /// <summary>
        /// 小票重打view  F6打印
        /// </summary>
        public static string ReprintView_PrintF6 = "ReprintView_PrintF6";
        /// <summary>
        /// 小票重打view  F7打印
        /// </summary>
        public static string ReprintView_PrintF7 = "ReprintView_PrintF7";
        /// <summary>
        /// 小票重打view  读卡
        /// </summary>
        public static string ReprintView_ReadCard = "ReprintView_ReadCard";
        /// <summary>
        /// 小票重打view  订单查询
        /// </summary>
        public static string ReprintView_OrderQuery = "ReprintView_OrderQuery";
        /// <summary>
        /// 统日结界面  关闭
        /// </summary>
        public static string SettlementDialog_Close = "SettlementDialog_Close";
        /// <summary>
        /// 统日结界面  打印
        /// </summary>
        public static string SettlementDialog_Print = "SettlementDialog_Print";
        /// <summary>
        /// 统日结界面  上翻
        /// </summary>
        public static string SettlementDialog_UpPage = "SettlementDialog_UpPage";
        /// <summary>
        /// 统日结界面  下翻
        /// </summary>
        public static string SettlementDialog_DownPage = "SettlementDialog_DownPage";
        /// <summary>
        /// 统日结界面  修改日期
        /// </summary>
        public static string SettlementDialog_UpdateDate = "SettlementDialog_UpdateDate";
        /// <summary>
        /// 统日结界面  回车
        /// </summary>
        public static string SettlementDialog_Return = "SettlementDialog_Return";
        /// <summary>
        /// 统日结界面  回车
        /// </summary>
        public static string SettlementDialog_Enter = "SettlementDialog_Enter";
        /// <summary>
        /// 统日结界面日期选择  回车
        /// </summary>
        public static string SettlementDateSelectKeyView_Enter = "SettlementDateSelectKeyView_Enter";
        /// <summary>
        /// 统日结界面日期选择 关闭
        /// </summary>
        public static string SettlementDateSelectKeyView_Close = "SettlementDateSelectKeyView_Close";
        /// <summary>
        /// 统日结界面日期选择 今天
        /// </summary>
        public static string SettlementDateSelectKeyView_Today = "SettlementDateSelectKeyView_Today";
        /// <summary>
        /// 统日结界面日期选择 昨日
        /// </summary>
        public static string SettlementDateSelectKeyView_Yesterday = "SettlementDateSelectKeyView_Yesterday";
        /// <summary>
        /// 统日结界面日期选择 前日
        /// </summary>
        public static string SettlementDateSelectKeyView_Beforeday = "SettlementDateSelectKeyView_Beforeday";
        /// <summary>
        /// 统日结界面日期选择 自定义
        /// </summary>
        public static string SettlementDateSelectKeyView_Custom = "SettlementDateSelectKeyView_Custom";
        /// <summary>
        /// 会员查询view 关闭
        /// </summary>
        public static string QueryVipView_Close = "QueryVipView_Close";
        /// <summary>
        /// 会员查询view 查询
        /// </summary>
        public static string QueryVipView_Query = "QueryVipView_Query";
        /// <summary>
        /// 会员查询view 上翻
        /// </summary>
        public static string QueryVipView_UpPage = "QueryVipView_UpPage";
        /// <summary>
        /// 会员查询view 下翻
        /// </summary>
        public static string QueryVipView_DownPage = "QueryVipView_DownPage";
        /// <summary>
        /// 会员查询view 左翻页
        /// </summary>
        public static string QueryVipView_LeftPage = "QueryVipView_LeftPage";
        /// <summary>
        /// 会员查询view 右翻页
        /// </summary>
        public static string QueryVipView_RightPage = "QueryVipView_RightPage";
        /// <summary>
        /// 会员查询view 切换左右界面
        /// </summary>
        public static string QueryVipView_ShowHidePage = "QueryVipView_ShowHidePage";
        /// <summary>
        /// 会员查询view 读卡
        /// </summary>
        public static string QueryVipView_ReadCard = "QueryVipView_ReadCard";
        /// <summary>
        /// 会员查询view 充值
        /// </summary>
        public static string QueryVipView_Recharge = "QueryVipView_Recharge";
        /// <summary>
        /// 会员查询view 修改
        /// </summary>
        public static string QueryVipView_Modify = "QueryVipView_Modify";
        /// <summary>
        /// 会员查询view 续费
        /// </summary>
        public static string QueryVipView_Renewal = "QueryVipView_Renewal";
        /// <summary>
        /// 会员查询view 添加到普通界面
        /// </summary>
        public static string QueryVipView_AddVIP = "QueryVipView_AddVIP";
        /// <summary>
        /// 会员查询view 修改普通界面
        /// </summary>
        public static string QueryVipView_ModifyVIP = "QueryVipView_ModifyVIP";
        /// <summary>
        /// 会员查询结账view 关闭
        /// </summary>
        public static string PayVipView_Close = "PayVipView_Close";
        /// <summary>
        /// 会员查询结账view 查询
        /// </summary>
        public static string PayVipView_Query = "PayVipView_Query";
        /// <summary>
        /// 会员查询结账view 设置焦点
        /// </summary>
        public static string PayVipView_SetFocus = "PayVipView_SetFocus";
        /// <summary>
        /// 会员查询结账view 上翻
        /// </summary>
        public static string PayVipView_Up = "PayVipView_Up";
        /// <summary>
        /// 会员查询结账view 下翻
        /// </summary>
        public static string PayVipView_Down = "PayVipView_Down";
        /// <summary>
        /// 会员查询结账view 左翻
        /// </summary>
        public static string PayVipView_Left = "PayVipView_Left";
        /// <summary>
        /// 会员查询结账view 右翻
        /// </summary>
        public static string PayVipView_Right = "PayVipView_Right";
        /// <summary>
        /// 会员查询结账view 修改
        /// </summary>
        public static string PayVipView_Edit = "PayVipView_Edit";
        /// <summary>
        /// 会员查询结账view 充值
        /// </summary>
        public static string PayVipView_Recharge = "PayVipView_Recharge";
        /// <summary>
        /// 会员查询结账view 结账
        /// </summary>
        public static string PayVipView_Pay = "PayVipView_Pay";
        /// <summary>
        /// 会员查询结账view 读卡
        /// </summary>
        public static string PayVipView_ReadCard = "PayVipView_ReadCard";
        /// <summary>
        /// 会员查询结账view 修改
        /// </summary>
        public static string PayVipView_Modify = "PayVipView_Modify";
        /// <summary>
        /// 会员查询结账view 续费
        /// </summary>
        public static string PayVipView_Renewal = "PayVipView_Renewal";
        /// <summary>
        /// 礼券查看view 选择查看
        /// </summary>
        public static string CouponsView_Check = "CouponsView_Check";
        /// <summary>
        /// 礼券查看view 无法查看
        /// </summary>
        public static string CouponsView_NoUseCheck = "CouponsView_NoUseCheck";
        /// <summary>
        /// 礼券查看view 可用
        /// </summary>
        public static string CouponsView_Available = "CouponsView_Available";
        /// <summary>
        /// 礼券查看view 不可用
        /// </summary>
        public static string CouponsView_Unusable = "CouponsView_Unusable";
        /// <summary>
        /// 礼券查看view 上翻
        /// </summary>
        public static string CouponsView_Up = "CouponsView_Up";
        /// <summary>
        /// 礼券查看view 下翻
        /// </summary>
        public static string CouponsView_Down = "CouponsView_Down";
        /// <summary>
        /// 礼券查看view 左翻
        /// </summary>
        public static string CouponsView_Left = "CouponsView_Left";
        /// <summary>
        /// 礼券查看view 右翻
        /// </summary>
        public static string CouponsView_Right = "CouponsView_Right";
        /// <summary>
        /// 礼券查看view 礼券销售或恢复
        /// </summary>
        public static string CouponsView_SellFuncOrReset = "CouponsView_SellFuncOrReset";
        /// <summary>
        /// 礼券查看view 选择
        /// </summary>
        public static string CouponsView_IsChecked = "CouponsView_IsChecked";
        /// <summary>
        /// 礼券查看view 销毁礼券
        /// </summary>
        public static string CouponsView_DellSellCoupons = "CouponsView_DellSellCoupons";
        /// <summary>
        /// 配置文件初始化界面  快速配置
        /// </summary>
        public static string InitView_OpenQuick = "InitView_OpenQuick";
        /// <summary>
        /// 配置文件初始化界面  关闭
        /// </summary>
        public static string InitView_Close = "InitView_Close";
        /// <summary>
        /// 配置文件初始化界面  保存更改
        /// </summary>
        public static string InitView_Ok = "InitView_Ok";


        /// <summary>
        /// 确认连接服务器界面  关闭
        /// </summary>
        public static string SetTypeView_Close = "SetTypeView_Close";
        /// <summary>
        /// 确认连接服务器界面  erp模式
        /// </summary>
        public static string SetTypeView_Erp = "SetTypeView_Erp";
        /// <summary>
        /// 确认连接服务器界面  saas模式
        /// </summary>
        public static string SetTypeView_Saas = "SetTypeView_Saas";


        /// <summary>
        /// 设置服务器信息view 关闭
        /// </summary>
        public static string SetServerView_Close = "SetServerView_Close";
        /// <summary>
        /// 设置服务器信息view ok
        /// </summary>
        public static string SetServerView_Ok = "SetServerView_Ok";
        /// <summary>
        /// 设置服务器信息view 输入/设置服务器
        /// </summary>
        public static string SetServerView_SetServer = "SetServerView_SetServer";


        /// <summary>
        /// 店铺设置  关闭
        /// </summary>
        public static string SetMerchantView_Close = "SetMerchantView_Close";
        /// <summary>
        /// 店铺设置  保存
        /// </summary>
        public static string SetMerchantView_Ok = "SetMerchantView_Ok";
        /// <summary>
        /// 店铺设置  选择商户 输入
        /// </summary>
        public static string SetMerchantView_SetMerchant = "SetMerchantView_SetMerchant";
        /// <summary>
        /// 店铺设置  选择门店 输入
        /// </summary>
        public static string SetMerchantView_SetStroe = "SetMerchantView_SetStroe";
        /// <summary>
        /// 店铺设置  开卡 打开powin文件夹 输入
        /// </summary>
        public static string SetMerchantView_OpenPosId = "SetMerchantView_OpenPosId";

        /// <summary>
        /// 员工授权view 关闭
        /// </summary>
        public static string UserAuthView_Close = "UserAuthView_Close";
        /// <summary>
        /// 员工授权view 用户名输入
        /// </summary>
        public static string UserAuthView_SetUserName = "UserAuthView_SetUserName";
        /// <summary>
        /// 员工授权view 登录密码输入
        /// </summary>
        public static string UserAuthView_SetPwd = "UserAuthView_SetPwd";
        /// <summary>
        /// 员工授权view 确认提交
        /// </summary>
        public static string UserAuthView_Ok = "UserAuthView_Ok";


        /// <summary>
        /// 登陆view 关闭
        /// </summary>
        public static string LoginView_Close = "LoginView_Close";
        /// <summary>
        /// 登陆view 保存或者下一步输入
        /// </summary>
        public static string LoginView_Ok = "LoginView_Ok";

        /// <summary>
        /// 登陆view 用户名输入
        /// </summary>
        public static string LoginView_SetUserName = "LoginView_SetUserName";
        /// <summary>
        /// 登陆view 密码输入
        /// </summary>
        public static string LoginView_SetPwd = "LoginView_SetPwd";


        /// <summary>
        /// 重新设置初始化向导view esc
        /// </summary>
        public static string ReinitializeView_Esc = "ReinitializeView_Esc";
        /// <summary>
        /// 重新设置初始值view 打开powin文件夹
        /// </summary>
        public static string ReinitializeView_Open = "ReinitializeView_Open";
        /// <summary>
        /// 重新设置初始值view 重置pos机
        /// </summary>
        public static string ReinitializeView_Reinitialize = "ReinitializeView_Reinitialize";
        /// <summary>
        /// 重新设置初始值view 上传设备状态信息
        /// </summary>
        public static string ReinitializeView_Upload = "ReinitializeView_Upload";


        /// <summary>
        /// 收银view 关闭
        /// </summary>
        public static string CashierView_Close = "CashierView_Close";
        /// <summary>
        /// 收银view 确认
        /// </summary>
        public static string CashierView_Ok = "CashierView_Ok";
        /// <summary>
        /// 收银view 修改密码
        /// </summary>
        public static string CashierView_UpdatePwd = "CashierView_UpdatePwd";
        /// <summary>
        /// 收银view 交班离开
        /// </summary>
        public static string CashierView_ShiftLeave = "CashierView_ShiftLeave";
        /// <summary>
        /// 收银view 重新登陆
        /// </summary>
        public static string CashierView_ReLogin = "CashierView_ReLogin";
        /// <summary>
        /// 收银view 最小化按钮点击
        /// </summary>
        public static string CashierView_TopMinimize = "CashierView_TopMinimize";
        /// <summary>
        /// 收银view 设置
        /// </summary>
        public static string CashierView_Setting = "CashierView_Setting";
        /// <summary>
        /// 收银view 关于按钮点击
        /// </summary>
        public static string CashierView_About = "CashierView_About";
        /// <summary>
        /// 收银view 快捷栏
        /// </summary>
        public static string CashierView_Hand = "CashierView_Hand";
        /// <summary>
        /// 收银view  打开查询UView
        /// </summary>
        public static string CashierView_QueryItem = "CashierView_QueryItem";
        /// <summary>
        /// 收银view 更多功能
        /// </summary>
        public static string CashierView_More = "CashierView_More";
        /// <summary>
        /// 收银view 数量输入
        /// </summary>
        public static string CashierView_UpdateNumber = "CashierView_UpdateNumber";
        /// <summary>
        /// 收银view 商品作废
        /// </summary>
        public static string CashierView_DeleteItem = "CashierView_DeleteItem";
        /// <summary>
        /// 收银view 赠送商品
        /// </summary>
        public static string CashierView_GiveItem = "CashierView_GiveItem";
        /// <summary>
        /// 收银view 修改价格模式
        /// </summary>
        public static string CashierView_UpdatePrice = "CashierView_UpdatePrice";
        /// <summary>
        /// 收银view 修改金额模式
        /// </summary>
        public static string CashierView_UpdateAmount = "CashierView_UpdateAmount";
        /// <summary>
        /// 收银view 商品折扣
        /// </summary>
        public static string CashierView_Discount = "CashierView_Discount";
        /// <summary>
        /// 收银view 店员调整
        /// </summary>
        public static string CashierView_SalesMan = "CashierView_SalesMan";
        /// <summary>
        /// 收银view 换购功能
        /// </summary>
        public static string CashierView_Exchange = "CashierView_Exchange";
        /// <summary>
        /// 收银view 会员功能
        /// </summary>
        public static string CashierView_Vip = "CashierView_Vip";
        /// <summary>
        /// 收银view 明细上翻
        /// </summary>
        public static string CashierView_Up = "CashierView_Up";
        /// <summary>
        /// 收银view 明细下翻
        /// </summary>
        public static string CashierView_Down = "CashierView_Down";
        /// <summary>
        /// 收银view 删除订单
        /// </summary>
        public static string CashierView_OrderDelete = "CashierView_OrderDelete";
        /// <summary>
        /// 收银view  整单折扣
        /// </summary>
        public static string CashierView_OrderDis = "CashierView_OrderDis";
        /// <summary>
        /// 收银view  整单折让
        /// </summary>
        public static string CashierView_OrderDiscount = "CashierView_OrderDiscount";
        /// <summary>
        /// 收银view  退货
        /// </summary>
        public static string CashierView_OrderReturn = "CashierView_OrderReturn";
        /// <summary>
        /// 收银view  单据重打
        /// </summary>
        public static string CashierView_OrderReprint = "CashierView_OrderReprint";
        /// <summary>
        /// 收银view  会员查询
        /// </summary>
        public static string CashierView_VipQuery = "CashierView_VipQuery";
        /// <summary>
        /// 收银view  会员充值
        /// </summary>
        public static string CashierView_VipRecharge = "CashierView_VipRecharge";
        /// <summary>
        /// 收银view 统日结
        /// </summary>
        public static string CashierView_SettleDuty = "CashierView_SettleDuty";
        /// <summary>
        /// 收银view 日结
        /// </summary>
        public static string CashierView_SettleDay = "CashierView_SettleDay";
        /// <summary>
        /// 收银view 批量盘点
        /// </summary>
        public static string CashierView_BatchInventory = "CashierView_BatchInventory";

        /// <summary>
        /// 收银view 银联
        /// </summary>
        public static string CashierView_UnionPay = "CashierView_UnionPay";

        /// <summary>
        /// 收银view 钱箱
        /// </summary>
        public static string CashierView_CashBox = "CashierView_CashBox";

        /// <summary>
        /// 收银view 关闭/缩小
        /// </summary>
        public static string CashierView_Minimize = "CashierView_Minimize";

        /// <summary>
        /// 收银view 外卖客回车发打印
        /// </summary>
        public static string CashierView_TakeOut = "CashierView_TakeOut";

        /// <summary>
        /// 收银view 关闭打印机
        /// </summary>
        public static string CashierView_ClosePrint = "CashierView_ClosePrint";

        /// <summary>
        /// 收银view  称重退货
        /// </summary>
        public static string CashierView_Shelling = "CashierView_Shelling";

        /// <summary>
        /// 收银view  恢复重量归零状态
        /// </summary>
        public static string CashierView_ClearZero = "CashierView_ClearZero";

        /// <summary>
        /// 收银view 订单查询
        /// </summary>
        public static string CashierView_OrderQuery = "CashierView_OrderQuery";

        /// <summary>
        /// 收银view 查看折扣
        /// </summary>
        public static string CashierView_CheckDiscounts = "CashierView_CheckDiscounts";

        /// <summary>
        /// 收银view 礼券
        /// </summary>
        public static string CashierView_GiftCoupon = "CashierView_GiftCoupon";

        /// <summary>
        /// 收银view 退出
        /// </summary>
        public static string CashierDiscountDetail_Esc = "CashierDiscountDetail_Esc";

        /// <summary>
        /// 收银view 确认
        /// </summary>
        public static string CashierDiscountDetail_Ok = "CashierDiscountDetail_Ok";


        /// <summary>
        /// 收银view  快捷按键 + 号增加数量
        /// </summary>
        public static string CashierView_HotKeyItemAdd = "CashierView_HotKeyItemAdd";

        /// <summary>
        /// 收银view  快捷按键 - 号减少数量
        /// </summary>
        public static string CashierView_HotKeyItemSub = "CashierView_HotKeyItemSub";

        /// <summary>
        /// 收银view  快捷按键 * 号增加数量
        /// </summary>
        public static string CashierView_HotKeyItemMultiply = "CashierView_HotKeyItemMultiply";

        /// <summary>
        /// 收银view  快捷按键 / 号减少数量
        /// </summary>
        public static string CashierView_HotKeyItemDivide = "CashierView_HotKeyItemDivide";

        /// <summary>
        /// 收银view 快捷按键 page up 上滚商品列表
        /// </summary>
        public static string CashierView_HotKeyItemPageUp = "CashierView_HotKeyItemPageUp";

        /// <summary>
        /// 收银view 快捷按键 page down 下滚商品列表
        /// </summary>
        public static string CashierView_HotKeyItemPageDown = "CashierView_HotKeyItemPageDown";

        /// <summary>
        /// 收银view 开启或关闭练习模式
        /// </summary>
        public static string CashierView_Practice = "CashierView_Practice";

        /// <summary>
        /// 收银view 更多功能view  钱箱
        /// </summary>
        public static string CashierView_PayIn = "CashierView_PayIn";

        /// <summary>
        /// 收银view 更多功能view  会员上账
        /// </summary>
        public static string CashierView_VipCreditSettle = "CashierView_VipCreditSettle";

        /// <summary>
        /// 收银view 更多功能view  调整积分
        /// </summary>
        public static string CashierView_VipIntegralBalance = "CashierView_VipIntegralBalance";

        /// <summary>
        /// 收银view 更多功能view  会员注册
        /// </summary>
        public static string CashierView_VipRegister = "CashierView_VipRegister";

        /// <summary>
        /// 收银view 付款失败
        /// </summary>
        public static string CashierView_PayFail = "CashierView_PayFail";

        /// <summary>
        /// 收银view 付款查询
        /// </summary>
        public static string CashierView_PayQuery = "CashierView_PayQuery";

        /// <summary>
        /// 收银view 付款完成
        /// </summary>
        public static string CashierView_PaySuccess = "CashierView_PaySuccess";

        /// <summary>
        /// 收银view 副商品交易记录快捷方式
        /// </summary>
        public static string CashierView_Store = "CashierView_Store";

        /// <summary>
        /// 收银view 副会员开卡
        /// </summary>
        public static string CashierView_VipOpenCard = "CashierView_VipOpenCard";

        /// <summary>
        /// 收银view 副会员积分调整
        /// </summary>
        public static string CashierView_VipAdjustIntegral = "CashierView_VipAdjustIntegral";

        /// <summary>
        /// 收银view 副收银历史报表快捷方式
        /// </summary>
        public static string CashierView_Cashs = "CashierView_Cashs";

        /// <summary>
        /// 收银view 副IC卡
        /// </summary>
        public static string CashierView_ICCardToggle = "CashierView_ICCardToggle";

        /// <summary>
        /// 收银view 副价格标签
        /// </summary>
        public static string CashierView_PriceTag = "CashierView_PriceTag";

        /// <summary>
        /// 收银view 副重新称重
        /// </summary>
        public static string CashierView_ReWeight = "CashierView_ReWeight";

        /// <summary>
        /// 收银view 副订单备注
        /// </summary>
        public static string CashierView_OrderRemark = "CashierView_OrderRemark";

        /// <summary>
        /// 收银view 副会员信息修改
        /// </summary>
        public static string CashierView_VipModify = "CashierView_VipModify";

        /// <summary>
        /// 收银view 副软件升级
        /// </summary>
        public static string CashierView_Upgrade = "CashierView_Upgrade";

        /// <summary>
        /// 收银view 副交接班
        /// </summary>
        public static string CashierView_Login = "CashierView_Login";

        /// <summary>
        /// 收银view 副换卡
        /// </summary>
        public static string CashierView_ChangeCard = "CashierView_ChangeCard";

        /// <summary>
        /// 收银view 副退卡
        /// </summary>
        public static string CashierView_RefundCard = "CashierView_RefundCard";

        /// <summary>
        /// The key text equals the field name, as everywhere in this class, so this value must stay
        /// "CashierView_VipFastPay" for any binding or configuration that refers to it by text. The
        /// CashView_ block repeats the CashierView_ entries one for one, and CashView_VipFastPay is
        /// its counterpart, so a new cashier key is usually added in both blocks.
        /// </summary>
        public static string CashierView_VipFastPay = "CashierView_VipFastPay";

        /// <summary>
        /// Pairs with CashView_OrderBargain in the CashView_ block and with MoreDialog_OrderBargain
        /// in the more-functions menu. All three are separate strings, so binding one does not bind
        /// the others.
        /// </summary>
        public static string CashierView_OrderBargain = "CashierView_OrderBargain";


        /// <summary>
        /// 交接班view 关闭
        /// </summary>
        public static string CashView_Close = "CashView_Close";
        /// <summary>
        /// 交接班view 确认
        /// </summary>
        public static string CashView_Ok = "CashView_Ok";
        /// <summary>
        /// 交接班view 修改密码
        /// </summary>
        public static string CashView_UpdatePwd = "CashView_UpdatePwd";
        /// <summary>
        /// 交接班view 交班离开
        /// </summary>
        public static string CashView_ShiftLeave = "CashView_ShiftLeave";
        /// <summary>
        /// 交接班view 重新登陆
        /// </summary>
        public static string CashView_ReLogin = "CashView_ReLogin";
        /// <summary>
        /// 交接班view 最小化按钮点击
        /// </summary>
        public static string CashView_TopMinimize = "CashView_TopMinimize";
        /// <summary>
        /// 交接班view 设置
        /// </summary>
        public static string CashView_Setting = "CashView_Setting";
        /// <summary>
        /// 交接班view 关于按钮点击
        /// </summary>
        public static string CashView_About = "CashView_About";
        /// <summary>
        /// 交接班view 快捷栏
        /// </summary>
        public static string CashView_Hand = "CashView_Hand";
        /// <summary>
        /// 交接班view  打开查询UView
        /// </summary>
        public static string CashView_QueryItem = "CashView_QueryItem";
        /// <summary>
        /// 交接班view 更多功能
        /// </summary>
        public static string CashView_More = "CashView_More";
        /// <summary>
        /// 交接班view 数量输入
        /// </summary>
        public static string CashView_UpdateNumber = "CashView_UpdateNumber";
        /// <summary>
        /// 交接班view 商品作废
        /// </summary>
        public static string CashView_DeleteItem = "CashView_DeleteItem";
        /// <summary>
        /// 交接班view 赠送商品
        /// </summary>
        public static string CashView_GiveItem = "CashView_GiveItem";
        /// <summary>
        /// 交接班view 修改价格模式
        /// </summary>
        public static string CashView_UpdatePrice = "CashView_UpdatePrice";
        /// <summary>
        /// 交接班view 修改金额模式
        /// </summary>
        public static string CashView_UpdateAmount = "CashView_UpdateAmount";
        /// <summary>
        /// 交接班view 商品折扣
        /// </summary>
        public static string CashView_Discount = "CashView_Discount";
        /// <summary>
        /// 交接班view 店员调整
        /// </summary>
        public static string CashView_SalesMan = "CashView_SalesMan";
        /// <summary>
        /// 交接班view 换购功能
        /// </summary>
        public static string CashView_Exchange = "CashView_Exchange";
        /// <summary>
        /// 交接班view 会员功能
        /// </summary>
        public static string CashView_Vip = "CashView_Vip";
        /// <summary>
        /// 交接班view 明细上翻
        /// </summary>
        public static string CashView_Up = "CashView_Up";
        /// <summary>
        /// 交接班view 明细下翻
        /// </summary>
        public static string CashView_Down = "CashView_Down";
        /// <summary>
        /// 交接班view 删除订单
        /// </summary>
        public static string CashView_OrderDelete = "CashView_OrderDelete";
        /// <summary>
        /// 交接班view  整单折扣
        /// </summary>
        public static string CashView_OrderDis = "CashView_OrderDis";
        /// <summary>
        /// 交接班view  整单折让
        /// </summary>
        public static string CashView_OrderDiscount = "CashView_OrderDiscount";
        /// <summary>
        /// 交接班view  退货
        /// </summary>
        public static string CashView_OrderReturn = "CashView_OrderReturn";
        /// <summary>
        /// 交接班view  单据重打
        /// </summary>
        public static string CashView_OrderReprint = "CashView_OrderReprint";
        /// <summary>
        /// 交接班view  会员查询
        /// </summary>
        public static string CashView_VipQuery = "CashView_VipQuery";
        /// <summary>
        /// 交接班view  会员充值
        /// </summary>
        public static string CashView_VipRecharge = "CashView_VipRecharge";
        /// <summary>
        /// 交接班view 统日结
        /// </summary>
        public static string CashView_SettleDuty = "CashView_SettleDuty";
        /// <summary>
        /// 交接班view 日结
        /// </summary>
        public static string CashView_SettleDay = "CashView_SettleDay";
        /// <summary>
        /// 交接班view 批量盘点
        /// </summary>
        public static string CashView_BatchInventory = "CashView_BatchInventory";

        /// <summary>
        /// 交接班view 银联
        /// </summary>
        public static string CashView_UnionPay = "CashView_UnionPay";

        /// <summary>
        /// 交接班view 钱箱
        /// </summary>
        public static string CashView_CashBox = "CashView_CashBox";

        /// <summary>
        /// 交接班view 关闭/缩小
        /// </summary>
        public static string CashView_Minimize = "CashView_Minimize";

        /// <summary>
        /// 交接班view 外卖客回车发打印
        /// </summary>
        public static string CashView_TakeOut = "CashView_TakeOut";

        /// <summary>
        /// 交接班view 关闭打印机
        /// </summary>
        public static string CashView_ClosePrint = "CashView_ClosePrint";

        /// <summary>
        /// 交接班view  称重退货
        /// </summary>
        public static string CashView_Shelling = "CashView_Shelling";

        /// <summary>
        /// 交接班view  恢复重量归零状态
        /// </summary>
        public static string CashView_ClearZero = "CashView_ClearZero";

        /// <summary>
        /// 交接班view 订单查询
        /// </summary>
        public static string CashView_OrderQuery = "CashView_OrderQuery";

        /// <summary>
        /// 交接班view 查看折扣
        /// </summary>
        public static string CashView_CheckDiscounts = "CashView_CheckDiscounts";

        /// <summary>
        /// 交接班view 礼券
        /// </summary>
        public static string CashView_GiftCoupon = "CashView_GiftCoupon";

        /// <summary>
        /// 交接班view  快捷按键 + 号增加数量
        /// </summary>
        public static string CashView_HotKeyItemAdd = "CashView_HotKeyItemAdd";

        /// <summary>
        /// 交接班view  快捷按键 - 号减少数量
        /// </summary>
        public static string CashView_HotKeyItemSub = "CashView_HotKeyItemSub";

        /// <summary>
        /// 交接班view  快捷按键 * 号增加数量
        /// </summary>
        public static string CashView_HotKeyItemMultiply = "CashView_HotKeyItemMultiply";

        /// <summary>
        /// 交接班view  快捷按键 / 号减少数量
        /// </summary>
        public static string CashView_HotKeyItemDivide = "CashView_HotKeyItemDivide";

        /// <summary>
        /// 交接班view 快捷按键 page up 上滚商品列表
        /// </summary>
        public static string CashView_HotKeyItemPageUp = "CashView_HotKeyItemPageUp";

        /// <summary>
        /// 交接班view 快捷按键 page down 下滚商品列表
        /// </summary>
        public static string CashView_HotKeyItemPageDown = "CashView_HotKeyItemPageDown";

        /// <summary>
        /// 交接班view 开启或关闭练习模式
        /// </summary>
        public static string CashView_Practice = "CashView_Practice";

        /// <summary>
        /// 交接班view 更多功能view  钱箱
        /// </summary>
        public static string CashView_PayIn = "CashView_PayIn";

        /// <summary>
        /// 交接班view 更多功能view  会员上账
        /// </summary>
        public static string CashView_VipCreditSettle = "CashView_VipCreditSettle";

        /// <summary>
        /// 交接班view 更多功能view  调整积分
        /// </summary>
        public static string CashView_VipIntegralBalance = "CashView_VipIntegralBalance";

        /// <summary>
        /// 交接班view 更多功能view  会员注册
        /// </summary>
        public static string CashView_VipRegister = "CashView_VipRegister";

        /// <summary>
        /// 交接班view 付款失败
        /// </summary>
        public static string CashView_PayFail = "CashView_PayFail";

        /// <summary>
        /// 交接班view 付款查询
        /// </summary>
        public static string CashView_PayQuery = "CashView_PayQuery";

        /// <summary>
        /// 交接班view 付款完成
        /// </summary>
        public static string CashView_PaySuccess = "CashView_PaySuccess";

        /// <summary>
        /// 交接班view 副商品交易记录快捷方式
        /// </summary>
        public static string CashView_Store = "CashView_Store";

        /// <summary>
        /// 交接班view 副会员开卡
        /// </summary>
        public static string CashView_VipOpenCard = "CashView_VipOpenCard";

        /// <summary>
        /// 交接班view 副会员积分调整
        /// </summary>
        public static string CashView_VipAdjustIntegral = "CashView_VipAdjustIntegral";

        /// <summary>
        /// 交接班view 副收银历史报表快捷方式
        /// </summary>
        public static string CashView_Cashs = "CashView_Cashs";

        /// <summary>
        /// 交接班view 副IC卡
        /// </summary>
        public static string CashView_ICCardToggle = "CashView_ICCardToggle";

        /// <summary>
        /// 交接班view 副价格标签
        /// </summary>
        public static string CashView_PriceTag = "CashView_PriceTag";

        /// <summary>
        /// 交接班view 副重新称重
        /// </summary>
        public static string CashView_ReWeight = "CashView_ReWeight";

        /// <summary>
        /// 交接班view 副订单备注
        /// </summary>
        public static string CashView_OrderRemark = "CashView_OrderRemark";

        /// <summary>
        /// 交接班view 副会员信息修改
        /// </summary>
        public static string CashView_VipModify = "CashView_VipModify";

        /// <summary>
        /// 交接班view 副软件升级
        /// </summary>
        public static string CashView_Upgrade = "CashView_Upgrade";

        /// <summary>
        /// 交接班view 副交接班
        /// </summary>
        public static string CashView_Login = "CashView_Login";
        /// <summary>
        /// 交接班view 副换卡
        /// </summary>
        public static string CashView_ChangeCard = "CashView_ChangeCard";

        /// <summary>
        /// 交接班view 副退卡
        /// </summary>
        public static string CashView_RefundCard = "CashView_RefundCard";

        /// <summary>
        /// Mirror of CashierView_VipFastPay. The two keys differ only in prefix, so renaming either
        /// text would split the pair apart.
        /// </summary>
        public static string CashView_VipFastPay = "CashView_VipFastPay";

        /// <summary>
        /// Mirror of CashierView_OrderBargain. Keep its text equal to the field name so lookups by
        /// text keep matching.
        /// </summary>
        public static string CashView_OrderBargain = "CashView_OrderBargain";

        /// <summary>
        /// 查询商品item onclick Ok
        /// </summary>
        public static string ItemClsAndItemView_Ok = "ItemClsAndItemView_Ok";
        /// <summary>
        /// 查询商品item onclick Esc
        /// </summary>
        public static string ItemClsAndItemView_Esc = "ItemClsAndItemView_Esc";

        /// <summary>
        /// 商品编辑与折扣view 关闭
        /// </summary>
        public static string ModifySaleItemView_Close = "ModifySaleItemView_Close";
        /// <summary>
        /// 商品编辑与折扣view 数量
        /// </summary>
        public static string ModifySaleItemView_UpdateNumber = "ModifySaleItemView_UpdateNumber";
        /// <summary>
        /// 商品编辑与折扣view 商品作废
        /// </summary>
        public static string ModifySaleItemView_DelItem = "ModifySaleItemView_DelItem";
        /// <summary>
        /// 商品编辑与折扣view  赠送
        /// </summary>
        public static string ModifySaleItemView_GiveItem = "ModifySaleItemView_GiveItem";
        /// <summary>
        /// 商品编辑与折扣view 修改价格
        /// </summary>
        public static string ModifySaleItemView_UpdatePrice = "ModifySaleItemView_UpdatePrice";
        /// <summary>
        /// 商品编辑与折扣view 修改金额
        /// </summary>
        public static string ModifySaleItemView_UpdateAmount = "ModifySaleItemView_UpdateAmount";
        /// <summary>
        /// 商品编辑与折扣view 折扣
        /// </summary>
        public static string ModifySaleItemView_Dis = "ModifySaleItemView_Dis";
        /// <summary>
        /// 商品编辑与折扣view 店员选择
        /// </summary>
        public static string ModifySaleItemView_SaleMan = "ModifySaleItemView_SaleMan";
        /// <summary>
        /// 商品编辑与折扣view 换购
        /// </summary>
        public static string ModifySaleItemView_Exchange = "ModifySaleItemView_Exchange";
        /// <summary>
        /// 输入增加数量 esc
        /// </summary>
        public static string ModifySaleItemAddNumberView_Close = "ModifySaleItemAddNumberView_Close";
        /// <summary>
        /// 输入增加数量 确认
        /// </summary>
        public static string ModifySaleItemAddNumberView_Enter = "ModifySaleItemAddNumberView_Enter";
        /// <summary>
        /// 挂单view 关闭
        /// </summary>
        public static string HoldView_Close = "HoldView_Close";
        /// <summary>
        /// 挂单view 上翻
        /// </summary>
        public static string HoldView_Up = "HoldView_Up";
        /// <summary>
        /// 挂单view 下翻
        /// </summary>
        public static string HoldView_Down = "HoldView_Down";
        /// <summary>
        /// 挂单view 左翻
        /// </summary>
        public static string HoldView_Left = "HoldView_Left";
        /// <summary>
        /// 挂单view 右翻
        /// </summary>
        public static string HoldView_Right = "HoldView_Right";
        /// <summary>
        /// 挂单view 恢复
        /// </summary>
        public static string HoldView_Restore = "HoldView_Restore";
        /// <summary>
        /// 挂单view 明细上翻
        /// </summary>
        public static string HoldView_DetailUp = "HoldView_DetailUp";
        /// <summary>
        /// 挂单view 明细下翻
        /// </summary>
        public static string HoldView_DetailDown = "HoldView_DetailDown";

        /// <summary>
        /// 查询商品item关闭
        /// </summary>
        public static string QueryItemView_Close = "QueryItemView_Close";
        /// <summary>
        /// 查询商品item确认
        /// </summary>
        public static string QueryItemView_Ok = "QueryItemView_Ok";
        /// <summary>
        /// 查询商品item切换界面显示
        /// </summary>
        public static string QueryItemView_SetViewState = "QueryItemView_SetViewState";
        /// <summary>
        /// 查询商品item 上翻
        /// </summary>
        public static string QueryItemView_Up = "QueryItemView_Up";
        /// <summary>
        /// 查询商品item 下翻
        /// </summary>
        public static string QueryItemView_Down = "QueryItemView_Down";
        /// <summary>
        /// 查询商品item 左翻
        /// </summary>
        public static string QueryItemView_Left = "QueryItemView_Left";
        /// <summary>
        /// 查询商品item 右翻
        /// </summary>
        public static string QueryItemView_Right = "QueryItemView_Right";
        /// <summary>
        /// CTRL+S 查询库存
        /// </summary>
        public static string QueryItemView_Stock = "QueryItemView_Stock";

        /// <summary>
        /// 退货界面选择退货方式 关闭
        /// </summary>
        public static string RefundTypeView_Close = "RefundTypeView_Close";
        /// <summary>
        /// 退货界面选择退货方式 回车
        /// </summary>
        public static string RefundTypeView_Ok = "RefundTypeView_Ok";
        /// <summary>
        /// 退货界面选择退货方式 上翻
        /// </summary>
        public static string RefundTypeView_Up = "RefundTypeView_Up";
        /// <summary>
        /// 退货界面选择退货方式 下翻
        /// </summary>
        public static string RefundTypeView_Down = "RefundTypeView_Down";
        /// <summary>
        /// 退货查询界面 关闭
        /// </summary>
        public static string RefundQueryView_Close = "RefundQueryView_Close";
        /// <summary>
        /// 退货查询界面 查询 可以回车键替代
        /// </summary>
        public static string RefundQueryView_QueryOk = "RefundQueryView_QueryOk";
        /// <summary>
        /// 退货查询界面 返回
        /// </summary>
        public static string RefundQueryView_Return = "RefundQueryView_Return";
        /// <summary>
        /// 退货查询界面 切换键盘
        /// </summary>
        public static string RefundQueryView_KeyBorderSwitch = "RefundQueryView_KeyBorderSwitch";
        /// <summary>
        /// 退货查询界面 节点上翻
        /// </summary>
        public static string RefundQueryView_Up = "RefundQueryView_Up";
        /// <summary>
        /// 退货查询界面 节点下翻
        /// </summary>
        public static string RefundQueryView_Down = "RefundQueryView_Down";
        /// <summary>
        /// 退货查询界面 节点左翻
        /// </summary>
        public static string RefundQueryView_Left = "RefundQueryView_Left";
        /// <summary>
        /// 退货查询界面 节点右翻
        /// </summary>
        public static string RefundQueryView_Right = "RefundQueryView_Right";
        /// <summary>
        /// 退货查询菜单 上翻
        /// </summary>
        public static string RefundQueryView_PayListUp = "RefundQueryView_PayListUp";
        /// <summary>
        /// 退货查询菜单 下翻
        /// </summary>
        public static string RefundQueryView_PayListDown = "RefundQueryView_PayListDown";
        /// <summary>
        /// 退货查询界面 确认
        /// </summary>
        public static string RefundQueryView_ReturnOk = "RefundQueryView_ReturnOk";
        /// <summary>
        /// 退货查询界面 读卡
        /// </summary>
        public static string RefundQueryView_ReadCard = "RefundQueryView_ReadCard";
        /// <summary>
        /// 退货item list界面 查询
        /// </summary>
        public static string RefundItemListView_QueryOk = "RefundItemListView_QueryOk";
        /// <summary>
        /// 退货item list界面 关闭
        /// </summary>
        public static string RefundItemListView_Close = "RefundItemListView_Close";
        /// <summary>
        /// 退货item list界面 退货修改
        /// </summary>
        public static string RefundItemListView_ShowDetail = "RefundItemListView_ShowDetail";
        /// <summary>
        /// 退货item list界面 商品列表上翻
        /// </summary>
        public static string RefundItemListView_ListUp = "RefundItemListView_ListUp";
        /// <summary>
        /// 退货item list界面 商品列表下翻
        /// </summary>
        public static string RefundItemListView_ListDown = "RefundItemListView_ListDown";
        /// <summary>
        /// 退货item list界面 退货确认
        /// </summary>
        public static string RefundItemListView_Return = "RefundItemListView_Return";
        /// <summary>
        /// 退货item list界面 数量增加
        /// </summary>
        public static string RefundItemListView_QtyAdd = "RefundItemListView_QtyAdd";
        /// <summary>
        /// 退货item list界面 数量减少
        /// </summary>
        public static string RefundItemListView_QtySub = "RefundItemListView_QtySub";
        /// <summary>
        /// 退货item list界面 选择txt
        /// </summary>
        public static string RefundItemListView_SelectTxt = "RefundItemListView_SelectTxt";
        /// <summary>
        /// 退货商品详情界面 回车
        /// </summary>
        public static string RefundGoodDetailView_Ok = "RefundGoodDetailView_Ok";
        /// <summary>
        /// 退货商品详情界面 获取坐上角控件焦点 取消键盘输入
        /// </summary>
        public static string RefundGoodDetailView_GetFocuse = "RefundGoodDetailView_GetFocuse";
        /// <summary>
        /// 退货商品详情界面 退出
        /// </summary>
        public static string RefundGoodDetailView_Close = "RefundGoodDetailView_Close";
        /// <summary>
        /// 退货商品详情界面 选择txt 退货单价
        /// </summary>
        public static string RefundGoodDetailView_SelectPrice = "RefundGoodDetailView_SelectPrice";
        /// <summary>
        /// 退货商品详情界面 选择txt 退货数量
        /// </summary>
        public static string RefundGoodDetailView_SelectQty = "RefundGoodDetailView_SelectQty";
        /// <summary>
        /// 退货商品详情界面 选择txt 退款原因
        /// </summary>
        public static string RefundGoodDetailView_SelectReason = "RefundGoodDetailView_SelectReason";
        /// <summary>
        /// 退货商品详情界面 选择txt 退款金额
        /// </summary>
        public static string RefundGoodDetailView_SelectAmt = "RefundGoodDetailView_SelectAmt";
        /// <summary>
        /// 退货商品详情界面 增加数量
        /// </summary>
        public static string RefundGoodDetailView_AddQty = "RefundGoodDetailView_AddQty";
        /// <summary>
        /// 退货商品详情界面 减少数量
        /// </summary>
        public static string RefundGoodDetailView_SubQty = "RefundGoodDetailView_SubQty";
        /// <summary>
        /// 退货商品详情界面 退货原因 删除一个字符
        /// </summary>
        public static string RefundGoodDetailView_DelReason = "RefundGoodDetailView_DelReason";
        /// <summary>
        /// 退货商品详情界面 左翻
        /// </summary>
        public static string RefundGoodDetailView_Left = "RefundGoodDetailView_Left";
        /// <summary>
        /// 退货商品详情界面 上翻
        /// </summary>
        public static string RefundGoodDetailView_Up = "RefundGoodDetailView_Up";
        /// <summary>
        /// 退货商品详情界面 右翻
        /// </summary>
        public static string RefundGoodDetailView_Right = "RefundGoodDetailView_Right";
        /// <summary>
        /// 退货商品详情界面 下翻
        /// </summary>
        public static string RefundGoodDetailView_Down = "RefundGoodDetailView_Down";
        /// <summary>
        /// 退货付款界面 结账
        /// </summary>
        public static string RefundPayView_Pay = "RefundPayView_Pay";
        /// <summary>
        /// 退货付款界面 结账
        /// </summary>
        public static string RefundPayView_Pay_F1 = "RefundPayView_Pay_F1";
        /// <summary>
        /// 退货付款界面 关闭
        /// </summary>
        public static string RefundPayView_Esc = "RefundPayView_Esc";
        /// <summary>
        /// 退货付款界面 左翻
        /// </summary>
        public static string RefundPayView_Left = "RefundPayView_Left";
        /// <summary>
        /// 退货付款界面 右翻
        /// </summary>
        public static string RefundPayView_Right = "RefundPayView_Right";
        /// <summary>
        /// 退货付款界面 修改付款
        /// </summary>
        public static string RefundPayView_EditPay = "RefundPayView_EditPay";
        /// <summary>
        /// 退货付款界面 确认修改付款
        /// </summary>
        public static string RefundPayView_EditComplete = "RefundPayView_EditComplete";
        /// <summary>
        /// 退货付款界面 删除付款
        /// </summary>
        public static string RefundPayView_DelPay = "RefundPayView_DelPay";
        /// <summary>
        /// 退货付款界面 上翻
        /// </summary>
        public static string RefundPayView_Up = "RefundPayView_Up";
        /// <summary>
        /// 退货付款界面 下翻
        /// </summary>
        public static string RefundPayView_Down = "RefundPayView_Down";

        /// <summary>
        /// 付款界面 结账
        /// </summary>
        public static string PaymentView_Pay = "PaymentView_Pay";
        /// <summary>
        /// 付款界面 关闭
        /// </summary>
        public static string PaymentView_Close = "PaymentView_Close";
        /// <summary>
        /// 付款界面 左翻
        /// </summary>
        public static string PaymentView_Left = "PaymentView_Left";
        /// <summary>
        /// 付款界面 右翻
        /// </summary>
        public static string PaymentView_Right = "PaymentView_Right";
        /// <summary>
        /// 付款界面 修改付款
        /// </summary>
        public static string PaymentView_EditPay = "PaymentView_EditPay";
        /// <summary>
        /// 付款界面 确认修改付款
        /// </summary>
        public static string PaymentView_EditComplete = "PaymentView_EditComplete";
        /// <summary>
        /// 付款界面 删除付款
        /// </summary>
        public static string PaymentView_DelPay = "PaymentView_DelPay";
        /// <summary>
        /// 付款界面 上翻
        /// </summary>
        public static string PaymentView_Up = "PaymentView_Up";
        /// <summary>
        /// 付款界面 下翻
        /// </summary>
        public static string PaymentView_Down = "PaymentView_Down";

        /// <summary>
        /// 礼券付款界面 确认
        /// </summary>
        public static string GiftPayView_Ok = "GiftPayView_Ok";
        /// <summary>
        /// 礼券付款界面 关闭
        /// </summary>
        public static string GiftPayView_Close = "GiftPayView_Close";
        /// <summary>
        /// 礼券付款界面 会员结账更多操作
        /// </summary>
        public static string GiftPayView_Vip = "GiftPayView_Vip";


        /// <summary>
        /// 自定义付款界面 确认
        /// </summary>
        public static string CustomPayView_Ok = "CustomPayView_Ok";
        /// <summary>
        /// 自定义付款界面 关闭
        /// </summary>
        public static string CustomPayView_Close = "CustomPayView_Close";

        /// <summary>
        /// 银行卡付款界面 确认
        /// </summary>
        public static string BankPayView_Ok = "BankPayView_Ok";
        /// <summary>
        /// 银行卡付款界面 关闭
        /// </summary>
        public static string BankPayView_Close = "BankPayView_Close";

        /// <summary>
        /// 虚拟代付界面 确认
        /// </summary>
        public static string XddPayView_Ok = "XddPayView_Ok";
        /// <summary>
        /// 虚拟代付界面 关闭
        /// </summary>
        public static string XddPayView_Close = "XddPayView_Close";


        /// <summary>
        /// 聚合消费者扫码支付界面 查询
        /// </summary>
        public static string VoucherView_Query = "VoucherView_Query";
        /// <summary>
        /// 聚合消费者扫码支付界面 确认
        /// </summary>
        public static string VoucherView_Ok = "VoucherView_Ok";
        /// <summary>
        /// 聚合消费者扫码支付界面 关闭
        /// </summary>
        public static string VoucherView_Close = "VoucherView_Close";
        /// <summary>
        /// 聚合消费者扫码支付界面 抖音
        /// </summary>
        public static string VoucherView_DouYin = "VoucherView_DouYin";
        /// <summary>
        /// 聚合消费者扫码支付界面 新美大
        /// </summary>
        public static string VoucherView_XinMeiDa = "VoucherView_XinMeiDa";
        /// <summary>
        /// 聚合消费者扫码支付界面 口碑
        /// </summary>
        public static string VoucherView_KouBei = "VoucherView_KouBei";
        /// <summary>
        /// 聚合消费者扫码支付界面 快手
        /// </summary>
        public static string VoucherView_KuaiShou = "VoucherView_KuaiShou";

        /// <summary>
        /// 支付等待提示界面 取消
        /// </summary>
        public static string PayWaitDialog_Cancel = "PayWaitDialog_Cancel";

        /// <summary>
        /// 支付超时提示界面 继续支付
        /// </summary>
        public static string PayTimeoutDialog_QueryPay = "PayTimeoutDialog_QueryPay";
        /// <summary>
        /// 支付超时提示界面 支付成功
        /// </summary>
        public static string PayTimeoutDialog_PaySuccess = "PayTimeoutDialog_PaySuccess";
        /// <summary>
        /// 支付超时提示界面 支付失败
        /// </summary>
        public static string PayTimeoutDialog_PayFail = "PayTimeoutDialog_PayFail";


        /// <summary>
        /// 会员充值界面 关闭
        /// </summary>
        public static string RechargeView_Close = "RechargeView_Close";
        /// <summary>
        /// 会员充值界面 OK操作
        /// </summary>
        public static string RechargeView_OkOperate = "RechargeView_OkOperate";
        /// <summary>
        /// 会员充值界面 验证密码
        /// </summary>
        public static string RechargeView_Check = "RechargeView_Check";
        /// <summary>
        /// 会员充值界面 选择txt
        /// </summary>
        public static string RechargeView_SelectTxt = "RechargeView_SelectTxt";
        /// <summary>
        /// 会员充值界面 显示明细
        /// </summary>
        public static string RechargeView_ShowDetail = "RechargeView_ShowDetail";
        /// <summary>
        /// 会员充值界面 充值方案下翻
        /// </summary>
        public static string RechargeView_Down = "RechargeView_Down";
        /// <summary>
        /// 会员充值界面 充值方案上翻
        /// </summary>
        public static string RechargeView_Up = "RechargeView_Up";
        /// <summary>
        /// 会员充值界面 焦点跳转赠送金额
        /// </summary>
        public static string RechargeView_SetFocusGiving = "RechargeView_SetFocusGiving";
        /// <summary>
        /// 会员充值界面 读卡
        /// </summary>
        public static string RechargeView_ReadCard = "RechargeView_ReadCard";
        /// <summary>
        /// 会员充值界面 负充值
        /// </summary>
        public static string RechargeView_Negative = "RechargeView_Negative";

        /// <summary>
        /// 充值明细界面 退出
        /// </summary>
        public static string PlanDetailsView_Close = "PlanDetailsView_Close";
        /// <summary>
        /// 充值明细界面 确认
        /// </summary>
        public static string PlanDetailsView_Ok = "PlanDetailsView_Ok";

        /// <summary>
        /// 会员查询2.0界面 关闭
        /// </summary>
        public static string QueryVipNewView_Close = "QueryVipNewView_Close";
        /// <summary>
        /// 会员查询2.0界面 查询
        /// </summary>
        public static string QueryVipNewView_Ok = "QueryVipNewView_Ok";
        /// <summary>
        /// 会员查询2.0界面 上翻
        /// </summary>
        public static string QueryVipNewView_Up = "QueryVipNewView_Up";
        /// <summary>
        /// 会员查询2.0界面 下翻
        /// </summary>
        public static string QueryVipNewView_Down = "QueryVipNewView_Down";
        /// <summary>
        /// 会员查询2.0界面 键盘切换
        /// </summary>
        public static string QueryVipNewView_KeyborderSwitch = "QueryVipNewView_KeyborderSwitch";
        /// <summary>
        /// 会员查询2.0界面 读卡
        /// </summary>
        public static string QueryVipNewView_ReadCard = "QueryVipNewView_ReadCard";

        /// <summary>
        /// 充值成功界面 关闭
        /// </summary>
        public static string RechargeSuccessView_Close = "RechargeSuccessView_Close";
        /// <summary>
        /// 充值成功界面 打印
        /// </summary>
        public static string RechargeSuccessView_PrintBill = "RechargeSuccessView_PrintBill";
        /// <summary>
        /// 充值成功界面 补打
        /// </summary>
        public static string RechargeSuccessView_RepeatPrint = "RechargeSuccessView_RepeatPrint";


        /// <summary>
        /// 充值付款界面 结账
        /// </summary>
        public static string RechargePaymentView_Pay = "RechargePaymentView_Pay";
        /// <summary>
        /// 充值付款界面 关闭
        /// </summary>
        public static string RechargePaymentView_Close = "RechargePaymentView_Close";
        /// <summary>
        /// 充值付款界面 左翻
        /// </summary>
        public static string RechargePaymentView_Left = "RechargePaymentView_Left";
        /// <summary>
        /// 充值付款界面 右翻
        /// </summary>
        public static string RechargePaymentView_Right = "RechargePaymentView_Right";
        /// <summary>
        /// 充值付款界面 修改付款
        /// </summary>
        public static string RechargePaymentView_EditPay = "RechargePaymentView_EditPay";
        /// <summary>
        /// 充值付款界面 确认修改付款
        /// </summary>
        public static string RechargePaymentView_EditComplete = "RechargePaymentView_EditComplete";
        /// <summary>
        /// 充值付款界面 删除付款
        /// </summary>
        public static string RechargePaymentView_DelPay = "RechargePaymentView_DelPay";
        /// <summary>
        /// 充值付款界面 上翻
        /// </summary>
        public static string RechargePaymentView_Up = "RechargePaymentView_Up";
        /// <summary>
        /// 充值付款界面 下翻
        /// </summary>
        public static string RechargePaymentView_Down = "RechargePaymentView_Down";

        /// <summary>
        /// 充值信息付款编辑 上翻
        /// </summary>
        public static string VipPayListEditDialog_Up = "VipPayListEditDialog_Up";
        /// <summary>
        /// 充值信息付款编辑 下翻
        /// </summary>
        public static string VipPayListEditDialog_Down = "VipPayListEditDialog_Down";
        /// <summary>
        /// 充值信息付款编辑 保存
        /// </summary>
        public static string VipPayListEditDialog_Save = "VipPayListEditDialog_Save";
        /// <summary>
        /// 充值信息付款编辑 退出
        /// </summary>
        public static string VipPayListEditDialog_Close = "VipPayListEditDialog_Close";
        /// <summary>
        /// 充值信息付款编辑 充值
        /// </summary>
        public static string VipPayListEditDialog_Pay = "VipPayListEditDialog_Pay";
        /// <summary>
        /// 充值信息付款编辑 删除
        /// </summary>
        public static string VipPayListEditDialog_Del = "VipPayListEditDialog_Del";

        /// <summary>
        /// 充值信息界面 关闭
        /// </summary>
        public static string PaidVipView_Close = "PaidVipView_Close";
        /// <summary>
        /// 充值信息界面 充值
        /// </summary>
        public static string PaidVipView_Pay = "PaidVipView_Pay";
        /// <summary>
        /// 充值信息界面 上翻
        /// </summary>
        public static string PaidVipView_Up = "PaidVipView_Up";
        /// <summary>
        /// 充值信息界面 下翻
        /// </summary>
        public static string PaidVipView_Down = "PaidVipView_Down";
        /// <summary>
        /// 充值信息界面 明细
        /// </summary>
        public static string PaidVipView_Detail = "PaidVipView_Detail";

        /// <summary>
        /// 充值信息明细界面 关闭
        /// </summary>
        public static string PaidVipDetailView_Close = "PaidVipDetailView_Close";
        /// <summary>
        /// 充值信息明细界面 确认
        /// </summary>
        public static string PaidVipDetailView_Ok = "PaidVipDetailView_Ok";

        /// <summary>
        /// 充值信息成功界面 打印
        /// </summary>
        public static string PaidVipSuccessView_Print = "PaidVipSuccessView_Print";
        /// <summary>
        /// 充值信息成功界面 返回
        /// </summary>
        public static string PaidVipSuccessView_Return = "PaidVipSuccessView_Return";

        /// <summary>
        /// 支付失败界面 关闭
        /// </summary>
        public static string VoucherPayFailView_Close = "VoucherPayFailView_Close";
        /// <summary>
        /// 支付失败界面 确认
        /// </summary>
        public static string VoucherPayFailView_Sure = "VoucherPayFailView_Sure";


        /// <summary>
        /// 整体盘点 关闭
        /// </summary>
        public static string BatchInventoryBrowseView_Close = "BatchInventoryBrowseView_Close";
        /// <summary>
        /// 整体盘点 OK
        /// </summary>
        public static string BatchInventoryBrowseView_OK = "BatchInventoryBrowseView_OK";
        /// <summary>
        /// 单据类型切换
        /// </summary>
        public static string BatchInventoryBrowseView_Switch = "BatchInventoryBrowseView_Switch";
        /// <summary>
        /// 今日时间
        /// </summary>
        public static string BatchInventoryBrowseView_Today = "BatchInventoryBrowseView_Today";
        /// <summary>
        /// 昨日时间
        /// </summary>
        public static string BatchInventoryBrowseView_Yesterday = "BatchInventoryBrowseView_Yesterday";
        /// <summary>
        /// 7日前时间
        /// </summary>
        public static string BatchInventoryBrowseView_Sevendays = "BatchInventoryBrowseView_Sevendays";
        /// <summary>
        /// 30日前时间
        /// </summary>
        public static string BatchInventoryBrowseView_Thirtydays = "BatchInventoryBrowseView_Thirtydays";
        /// <summary>
        /// 草稿
        /// </summary>
        public static string BatchInventoryBrowseView_Draft = "BatchInventoryBrowseView_Draft";
        /// <summary>
        /// 完成
        /// </summary>
        public static string BatchInventoryBrowseView_Complete = "BatchInventoryBrowseView_Complete";
        /// <summary>
        /// 新增
        /// </summary>
        public static string BatchInventoryBrowseView_Add = "BatchInventoryBrowseView_Add";
        /// <summary>
        /// 上翻
        /// </summary>
        public static string BatchInventoryBrowseView_Up = "BatchInventoryBrowseView_Up";
        /// <summary>
        /// 下翻
        /// </summary>
        public static string BatchInventoryBrowseView_Down = "BatchInventoryBrowseView_Down";
        /// <summary>
        /// 左翻
        /// </summary>
        public static string BatchInventoryBrowseView_Left = "BatchInventoryBrowseView_Left";
        /// <summary>
        /// 右翻
        /// </summary>
        public static string BatchInventoryBrowseView_Right = "BatchInventoryBrowseView_Right";
        /// <summary>
        ///详情查看
        /// </summary>
        public static string BatchInventoryBrowseView_CheckStatus = "BatchInventoryBrowseView_CheckStatus";
        
        
        /// <summary>
        /// 整体盘点 关闭
        /// </summary>
        public static string BatchInventorySelectView_Close = "BatchInventorySelectView_Close";
        /// <summary>
        /// 整体盘点 OK
        /// </summary>
        public static string BatchInventorySelectView_OK = "BatchInventorySelectView_OK";
        /// <summary>
        /// 上翻
        /// </summary>
        public static string BatchInventorySelectView_Up = "BatchInventorySelectView_Up";
        /// <summary>
        /// 下翻
        /// </summary>
        public static string BatchInventorySelectView_Down = "BatchInventorySelectView_Down";
        /// <summary>
        /// 左翻
        /// </summary>
        public static string BatchInventorySelectView_Left = "BatchInventorySelectView_Left";
        /// <summary>
        /// 右翻
        /// </summary>
        public static string BatchInventorySelectView_Right = "BatchInventorySelectView_Right";

        /// <summary>
        /// 整体盘点详情 关闭
        /// </summary>
        public static string BatchInventoryDetailView_Close = "BatchInventoryDetailView_Close";
        /// <summary>
        /// 整体盘点详情 确认(空格)
        /// </summary>
        public static string BatchInventoryDetailView_Sure = "BatchInventoryDetailView_Sure";
        /// <summary>
        /// 新增商品
        /// </summary>
        public static string BatchInventoryDetailView_QueryItem = "BatchInventoryDetailView_QueryItem";
        /// <summary>
        /// 数量输入
        /// </summary>
        public static string BatchInventoryDetailView_UpdateNumber = "BatchInventoryDetailView_UpdateNumber";
        /// <summary>
        /// 商品作废
        /// </summary>
        public static string BatchInventoryDetailView_DeleteItem = "BatchInventoryDetailView_DeleteItem";
        /// <summary>
        /// 明细上翻
        /// </summary>
        public static string BatchInventoryDetailView_Up = "BatchInventoryDetailView_Up";
        /// <summary>
        /// 明细下翻
        /// </summary>
        public static string BatchInventoryDetailView_Down = "BatchInventoryDetailView_Down";
        /// <summary>
        /// 删除订单
        /// </summary>
        public static string BatchInventoryDetailView_OrderDelete = "BatchInventoryDetailView_OrderDelete";
        /// <summary>
        /// 整体盘点 完成(Ctrl + ENTER)
        /// </summary>
        public static string BatchInventoryDetailView_Complete = "BatchInventoryDetailView_Complete";

        /// <summary>
        /// 整体盘点详情 关闭
        /// </summary>
        public static string V2BatchInventoryDetailView_Close = "V2BatchInventoryDetailView_Close";
        /// <summary>
        /// 整体盘点详情 确认(空格)
        /// </summary>
        public static string V2BatchInventoryDetailView_Sure = "V2BatchInventoryDetailView_Sure";
        /// <summary>
        /// 新增商品
        /// </summary>
        public static string V2BatchInventoryDetailView_QueryItem = "V2BatchInventoryDetailView_QueryItem";
        /// <summary>
        /// 数量输入
        /// </summary>
        public static string V2BatchInventoryDetailView_UpdateNumber = "V2BatchInventoryDetailView_UpdateNumber";
        /// <summary>
        /// 商品作废
        /// </summary>
        public static string V2BatchInventoryDetailView_DeleteItem = "V2BatchInventoryDetailView_DeleteItem";
        /// <summary>
        /// 明细上翻
        /// </summary>
        public static string V2BatchInventoryDetailView_Up = "V2BatchInventoryDetailView_Up";
        /// <summary>
        /// 明细下翻
        /// </summary>
        public static string V2BatchInventoryDetailView_Down = "V2BatchInventoryDetailView_Down";
        /// <summary>
        /// 删除订单
        /// </summary>
        public static string V2BatchInventoryDetailView_OrderDelete = "V2BatchInventoryDetailView_OrderDelete";
        /// <summary>
        /// 整体盘点 完成(Ctrl + ENTER)
        /// </summary>
        public static string V2BatchInventoryDetailView_Complete = "V2BatchInventoryDetailView_Complete";

        /// <summary>
        /// 订单上传状态界面 关闭
        /// </summary>
        public static string OrderUploadDialog_Close = "OrderUploadDialog_Close";
        /// <summary>
        /// 更改上传状态
        /// </summary>
        public static string OrderUploadDialog_Change = "OrderUploadDialog_Change";

        /// <summary>
        /// 订单查询界面 关闭
        /// </summary>
        public static string OrderInquiryDialog_Close = "OrderInquiryDialog_Close";
        /// <summary>
        /// 订单查询界面 更改状态
        /// </summary>
        public static string OrderInquiryDialog_Change = "OrderInquiryDialog_Change";
        /// <summary>
        /// 订单查询界面 上翻
        /// </summary>
        public static string OrderInquiryDialog_Up = "OrderInquiryDialog_Up";
        /// <summary>
        /// 订单查询界面 下翻
        /// </summary>
        public static string OrderInquiryDialog_Down = "OrderInquiryDialog_Down";
        /// <summary>
        /// 订单查询界面 零售单据列表
        /// </summary>
        public static string OrderInquiryDialog_Reatil = "OrderInquiryDialog_Reatil";
        /// <summary>
        /// 订单查询界面 充值赠送
        /// </summary>
        public static string OrderInquiryDialog_Cz = "OrderInquiryDialog_Cz";
        /// <summary>
        /// 订单查询界面 数据同步
        /// </summary>
        public static string OrderInquiryDialog_Sync = "OrderInquiryDialog_Sync";
        /// <summary>
        /// 订单查询界面 商品交易记录
        /// </summary>
        public static string OrderInquiryDialog_Store = "OrderInquiryDialog_Store";
        /// <summary>
        /// 订单查询界面 查看详情
        /// </summary>
        public static string OrderInquiryDialog_Detail = "OrderInquiryDialog_Detail";
        /// <summary>
        /// 订单查询界面 补打
        /// </summary>
        public static string OrderInquiryDialog_Reprint = "OrderInquiryDialog_Reprint";
        /// <summary>
        /// 订单查询界面 退货
        /// </summary>
        public static string OrderInquiryDialog_Return = "OrderInquiryDialog_Return";
        /// <summary>
        /// 订单查询界面 退回财务账户
        /// </summary>
        public static string OrderInquiryDialog_BackCharge = "OrderInquiryDialog_BackCharge";
        /// <summary>
        /// 订单查询界面 开始同步
        /// </summary>
        public static string OrderInquiryDialog_StartSync = "OrderInquiryDialog_StartSync";
        /// <summary>
        /// 订单查询界面 同步记录详情
        /// </summary>
        public static string OrderInquiryDialog_SyncRecord = "OrderInquiryDialog_SyncRecord";
        /// <summary>
        /// 订单查询界面 读卡
        /// </summary>
        public static string OrderInquiryDialog_ReadCard = "OrderInquiryDialog_ReadCard";

        /// <summary>
        /// 订单零售详情界面 退货
        /// </summary>
        public static string OrderRetailDetailsView_ReturnGoods = "OrderRetailDetailsView_ReturnGoods";
        /// <summary>
        /// 订单商品交易记录详情界面 返回
        /// </summary>
        public static string OrderStoreDetailsView_Return = "OrderStoreDetailsView_Return";
        /// <summary>
        /// 订单零售详情界面 补打
        /// </summary>
        public static string OrderRetailDetailsView_Reprint = "OrderRetailDetailsView_Reprint";
        /// <summary>
        /// 订单零售详情界面 补打礼券
        /// </summary>
        public static string OrderRetailDetailsView_ReprintGiftCoupon = "OrderRetailDetailsView_ReprintGiftCoupon";

        /// <summary>
        /// 订单欠款还款详情界面 补打
        /// </summary>
        public static string OrderDebtRepaymentDetailsView_Reprint = "OrderDebtRepaymentDetailsView_Reprint";
        /// <summary>
        /// 订单欠款还款详情界面 关闭
        /// </summary>
        public static string OrderDebtRepaymentDetailsView_Close = "OrderDebtRepaymentDetailsView_Close";


        /// <summary>
        /// 订单商品交易和记录详情界面 补打
        /// </summary>
        public static string OrderStoreDetailsView_Reprint = "OrderStoreDetailsView_Reprint";

        /// <summary>
        /// 订单充值详情界面 补打
        /// </summary>
        public static string OrderRechargeDetailsView_Reprint = "OrderRechargeDetailsView_Reprint";
        /// <summary>
        /// 订单充值详情界面 退回
        /// </summary>
        public static string OrderRechargeDetailsView_BackChange = "OrderRechargeDetailsView_BackChange";

        /// <summary>
        /// 订单换购详情界面 补打
        /// </summary>
        public static string OrderExChangeOrderDetailsView_Reprint = "OrderExChangeOrderDetailsView_Reprint";

        /// <summary>
        /// 订单退卡详情界面 补打
        /// </summary>
        public static string OrderRefundCardDetailsView_Reprint = "OrderRefundCardDetailsView_Reprint";


        /// <summary>
        /// 取整界面 确认
        /// </summary>
        public static string RoundUpView_OK = "RoundUpView_OK";
        /// <summary>
        /// 取整界面 取消
        /// </summary>
        public static string RoundUpView_Cancel = "RoundUpView_Cancel";

        /// <summary>
        /// 查询商品item关闭
        /// </summary>
        public static string PresetItemDialog_Close = "PresetItemDialog_Close";
        /// <summary>
        /// 查询商品item确认
        /// </summary>
        public static string PresetItemDialog_Ok = "PresetItemDialog_Ok";
        /// <summary>
        /// 查询商品item切换界面显示
        /// </summary>
        public static string PresetItemDialog_SetViewState = "PresetItemDialog_SetViewState";
        /// <summary>
        /// 查询商品item 上翻
        /// </summary>
        public static string PresetItemDialog_Up = "PresetItemDialog_Up";
        /// <summary>
        /// 查询商品item 下翻
        /// </summary>
        public static string PresetItemDialog_Down = "PresetItemDialog_Down";
        /// <summary>
        /// CTRL+S 查询库存
        /// </summary>
        public static string PresetItemDialog_Stock = "PresetItemDialog_Stock";

        /// <summary>
        /// 修改支付密码界面 确认
        /// </summary>
        public static string ModifyPayPasswordView_Ok = "ModifyPayPasswordView_Ok";
        /// <summary>
        /// 修改支付密码界面 关闭
        /// </summary>
        public static string ModifyPayPasswordView_Close = "ModifyPayPasswordView_Close";
        /// <summary>
        /// 修改支付密码界面 旧密码
        /// </summary>
        public static string ModifyPayPasswordView_Old = "ModifyPayPasswordView_Old";
        /// <summary>
        /// 修改支付密码界面 新密码
        /// </summary>
        public static string ModifyPayPasswordView_New = "ModifyPayPasswordView_New";
        /// <summary>
        /// 修改支付密码界面 确认密码
        /// </summary>
        public static string ModifyPayPasswordView_Verify = "ModifyPayPasswordView_Verify";

        /// <summary>
        /// 修改本机密码界面 确认
        /// </summary>
        public static string ModifyPwdView_Ok = "ModifyPwdView_Ok";
        /// <summary>
        /// 修改本机密码界面 关闭
        /// </summary>
        public static string ModifyPwdView_Close = "ModifyPwdView_Close";
        /// <summary>
        /// 修改本机密码界面 旧密码
        /// </summary>
        public static string ModifyPwdView_Old = "ModifyPwdView_Old";
        /// <summary>
        /// 修改本机密码界面 新密码
        /// </summary>
        public static string ModifyPwdView_New = "ModifyPwdView_New";
        /// <summary>
        /// 修改本机密码界面 确认密码
        /// </summary>
        public static string ModifyPwdView_Verify = "ModifyPwdView_Verify";

        /// <summary>
        /// 赠送界面 关闭
        /// </summary>
        public static string GiveDialog_Close = "GiveDialog_Close";
        /// <summary>
        /// 赠送界面 是否赠送
        /// </summary>
        public static string GiveDialog_Ok = "GiveDialog_Ok";
        /// <summary>
        /// 赠送界面 保存
        /// </summary>
        public static string GiveDialog_Save = "GiveDialog_Save";
        /// <summary>
        /// 赠送界面 转换
        /// </summary>
        public static string GiveDialog_Change = "GiveDialog_Change";
        /// <summary>
        /// 赠送界面 状态
        /// </summary>
        public static string GiveDialog_State = "GiveDialog_State";
        /// <summary>
        /// 赠送界面 上翻
        /// </summary>
        public static string GiveDialog_Up = "GiveDialog_Up";
        /// <summary>
        /// 赠送界面 下翻
        /// </summary>
        public static string GiveDialog_Down = "GiveDialog_Down";
        /// <summary>
        /// 赠送界面 添加
        /// </summary>
        public static string GiveDialog_AddItem = "GiveDialog_AddItem";
        /// <summary>
        /// 赠送界面 移除
        /// </summary>
        public static string GiveDialog_SubItem = "GiveDialog_SubItem";

        /// <summary>
        /// 礼券界面 退出
        /// </summary>
        public static string GiftCouponView_Close = "GiftCouponView_Close";

        /// <summary>
        /// 礼券界面 确定
        /// </summary>
        public static string GiftCouponView_OK = "GiftCouponView_OK";
        
        /// <summary>
        /// 修改登陆信息界面 退出
        /// </summary>
        public static string ModifyPosView_Close = "ModifyPosView_Close";
        /// <summary>
        /// 修改登陆信息界面 确认修改
        /// </summary>
        public static string ModifyPosView_Ok = "ModifyPosView_Ok";
        /// <summary>
        /// 修改登陆信息界面 POS编号
        /// </summary>
        public static string ModifyPosView_SetPos = "ModifyPosView_SetPos";
        /// <summary>
        /// 修改登陆信息界面 登陆帐号
        /// </summary>
        public static string ModifyPosView_SetUser = "ModifyPosView_SetUser";
        /// <summary>
        /// 修改登陆信息界面 登陆密码
        /// </summary>
        public static string ModifyPosView_SetPwd = "ModifyPosView_SetPwd";
        /// <summary>
        /// 收支记录界面 下一步
        /// </summary>
        public static string StoreRevenueView_SetNext = "StoreRevenueView_SetNext";
        /// <summary>
        /// 收支记录界面 上
        /// </summary>
        public static string StoreRevenueView_Up = "StoreRevenueView_Up";
        /// <summary>
        /// 收支记录界面 下
        /// </summary>
        public static string StoreRevenueView_Down = "StoreRevenueView_Down";
        /// <summary>
        /// 收支记录界面 左
        /// </summary>
        public static string StoreRevenueView_Left = "StoreRevenueView_Left";
        /// <summary>
        /// 收支记录界面 右
        /// </summary>
        public static string StoreRevenueView_Right = "StoreRevenueView_Right";


        /// <summary>
        /// 收支明细界面 关闭
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Close = "StoreRevenueAndExpenditureDetailsView_Close";
        /// <summary>
        /// 收支明细界面 确认
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Ok = "StoreRevenueAndExpenditureDetailsView_Ok";
        /// <summary>
        /// 收支明细界面 下一步
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Next = "StoreRevenueAndExpenditureDetailsView_Next";
        /// <summary>
        /// 收支明细界面 左
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Left = "StoreRevenueAndExpenditureDetailsView_Left";
        /// <summary>
        /// 收支明细界面 右
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Right = "StoreRevenueAndExpenditureDetailsView_Right";
        /// <summary>
        /// 收支明细界面 价格框选择
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Price = "StoreRevenueAndExpenditureDetailsView_Price";
        /// <summary>
        /// 收支明细界面  数量框选择
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Qty = "StoreRevenueAndExpenditureDetailsView_Qty";

        /// <summary>
        /// 收支明细界面  金额框选择
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Amt = "StoreRevenueAndExpenditureDetailsView_Amt";
        /// <summary>
        /// 收支明细界面  留言
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_Mark = "StoreRevenueAndExpenditureDetailsView_Mark";
        /// <summary>
        /// 系统按键
        /// </summary>
        public static string StoreRevenueAndExpenditureDetailsView_SystemKey = "StoreRevenueAndExpenditureDetailsView_SystemKey";


        /// <summary>
        /// 返回关闭
        /// </summary>
        public static string ExchangeTypeView_Close = "ExchangeTypeView_Close";
        /// <summary>
        /// 确认
        /// </summary>
        public static string ExchangeTypeView_Ok = "ExchangeTypeView_Ok";
        /// <summary>
        /// 上翻
        /// </summary>
        public static string ExchangeTypeView_Up = "ExchangeTypeView_Up";
        /// <summary>
        /// 下翻
        /// </summary>
        public static string ExchangeTypeView_Down = "ExchangeTypeView_Down";



        /// <summary>
        /// 返回
        /// </summary>
        public static string ExchangeGoodsView_Return = "ExchangeGoodsView_Return";
        /// <summary>
        /// 换购查询
        /// </summary>
        public static string ExchangeGoodsView_OK = "ExchangeGoodsView_OK";
        /// <summary>
        /// 退出
        /// </summary>
        public static string ExchangeGoodsView_Close = "ExchangeGoodsView_Close";
        /// <summary>
        /// 输入转销售单
        /// </summary>
        public static string ExchangeGoodsView_Change = "ExchangeGoodsView_Change";
        /// <summary>
        /// 键盘切换
        /// </summary>
        public static string ExchangeGoodsView_KeyBorderSwitch = "ExchangeGoodsView_KeyBorderSwitch";
        /// <summary>
        /// 换购确认
        /// </summary>
        public static string ExchangeGoodsView_ReutnOK = "ExchangeGoodsView_ReutnOK";


        /// <summary>
        /// 商品换购界面退出
        /// </summary>
        public static string QueryGoodsItemView_Return = "QueryGoodsItemView_Return";
        /// <summary>
        /// 商品换购界面商品查询关闭
        /// </summary>
        public static string QueryGoodsItemView_Close = "QueryGoodsItemView_Close";
        /// <summary>
        /// 商品换购界面确认
        /// </summary>
        public static string QueryGoodsItemView_ReturnOk = "QueryGoodsItemView_ReturnOk";
        /// <summary>
        /// 商品换购界面查询
        /// </summary>
        public static string QueryGoodsItemView_QuerySelect = "QueryGoodsItemView_QuerySelect";

        /// <summary>
        /// 商品换购界面上翻
        /// </summary>
        public static string QueryGoodsItemView_Up = "QueryGoodsItemView_Up";
        /// <summary>
        /// 商品换购界面下翻
        /// </summary>
        public static string QueryGoodsItemView_Down = "QueryGoodsItemView_Down";
        /// <summary>
        /// 商品换购界面商品列表上滚
        /// </summary>
        public static string QueryGoodsItemView_PageListUp = "QueryGoodsItemView_PageListUp";
        /// <summary>
        /// 商品换购界面商品列表下滚
        /// </summary>
        public static string QueryGoodsItemView_PageListDown = "QueryGoodsItemView_PageListDown";
        /// <summary>
        /// 商品换购界面切换键盘输入状态
        /// </summary>
        public static string QueryGoodsItemView_KeyBorderSwitch = "QueryGoodsItemView_KeyBorderSwitch";

        /// <summary>
        /// 换购付款界面快捷键
        /// </summary>
        public static string QueryGoodsItemView_OK = "QueryGoodsItemView_OK";

        /// <summary>
        /// 换购商品详情关闭界面
        /// </summary>
        public static string CashGoodsView_Close = "CashGoodsView_Close";
        /// <summary>
        /// 换购商品详情界面确认
        /// </summary>
        public static string CashGoodsView_Return = "CashGoodsView_Return";
        /// <summary>
        /// 换购商品详情上翻
        /// </summary>
        public static string CashGoodsView_Up = "CashGoodsView_Up";
        /// <summary>
        /// 换购商品详情下翻
        /// </summary>
        public static string CashGoodsView_Down = "CashGoodsView_Down";
        /// <summary>
        /// 换购商品详情列表上翻
        /// </summary>
        public static string CashGoodsView_PageListUp = "CashGoodsView_PageListUp";
        /// <summary>
        /// 换购商品详情列表下翻
        /// </summary>
        public static string CashGoodsView_PageListDown = "CashGoodsView_PageListDown";

        /// <summary>
        /// 副界面会员查询精简界面 关闭
        /// </summary>
        public static string VipQueryShortView_Close = "VipQueryShortView_Close";
        /// <summary>
        ///  副界面会员查询精简界面查询 验证
        /// </summary>
        public static string VipQueryShortView_Ok = "VipQueryShortView_Ok";
        /// <summary>
        /// 副界面会员查询精简界面查询 读卡
        /// </summary>
        public static string VipQueryShortView_Read = "VipQueryShortView_Read";

        /// <summary>
        /// 副界面会员开卡界面 关闭
        /// </summary>
        public static string VipCardOpenView_Close = "VipCardOpenView_Close";
        /// <summary>
        ///  副界面会员开卡界面查询 验证
        /// </summary>
        public static string VipCardOpenView_Enter = "VipCardOpenView_Enter";
        /// <summary>
        /// 副界面会员开卡界面 确认
        /// </summary>
        public static string VipCardOpenView_Ok = "VipCardOpenView_Ok";
        /// <summary>
        /// 副界面会员开卡界面 Change 换卡
        /// </summary>
        public static string VipCardOpenView_Change = "VipCardOpenView_Change";
        /// <summary>
        /// 副界面会员开卡界面  系统按键
        /// </summary>
        public static string VipCardOpenView_SystemKey = "VipCardOpenView_SystemKey";
        /// <summary>
        /// 会员积分调整界面 不做操作
        /// </summary>
        public static string VipIntegrAldjustView_Close = "VipIntegrAldjustView_Close";
        /// <summary>
        /// 会员积分调整界面 数值验证
        /// </summary>
        public static string VipIntegrAldjustView_Enter = "VipIntegrAldjustView_Enter";
        /// <summary>
        /// 会员积分调整界面 数值提交
        /// </summary>
        public static string VipIntegrAldjustView_Ok = "VipIntegrAldjustView_Ok";
        /// <summary>
        /// 会员积分调整界面 读卡
        /// </summary>
        public static string VipIntegrAldjustView_Read = "VipIntegrAldjustView_Read";
        /// <summary>
        /// 会员积分调整界面 下一步
        /// </summary>
        public static string VipIntegrAldjustView_Next = "VipIntegrAldjustView_Next";
        /// <summary>
        /// 会员积分调整界面 换卡
        /// </summary>
        public static string VipIntegrAldjustView_Change = "VipIntegrAldjustView_Change";
        /// <summary>
        /// 会员积分调整界面 系统按键
        /// </summary>
        public static string VipIntegrAldjustView_SystemKey = "VipIntegrAldjustView_SystemKey";

        /// <summary>
        /// 副界面有数会员开卡界面 关闭
        /// </summary>
        public static string VipCardOpenRenroniaView_Close = "VipCardOpenRenroniaView_Close";
        /// <summary>
        ///  副界面有数会员开卡界面查询 验证
        /// </summary>
        public static string VipCardOpenRenroniaView_Enter = "VipCardOpenRenroniaView_Enter";
        /// <summary>
        /// 副界面有数会员开卡界面 确认
        /// </summary>
        public static string VipCardOpenRenroniaView_Ok = "VipCardOpenRenroniaView_Ok";
        /// <summary>
        /// 副界面有数会员开卡界面 Change 换卡
        /// </summary>
        public static string VipCardOpenRenroniaView_Change = "VipCardOpenRenroniaView_Change";
        /// <summary>
        /// 副界面有数会员开卡界面 选择类别
        /// </summary>
        public static string VipCardOpenRenroniaView_SeleceCategory = "VipCardOpenRenroniaView_SeleceCategory";
        /// <summary>
        /// 副界面会员开卡界面  系统按键
        /// </summary>
        public static string VipCardOpenRenroniaView_SystemKey = "VipCardOpenRenroniaView_SystemKey";
        /// <summary>
        /// 副界面会员开卡界面有数 左翻页 选择类型
        /// </summary>
        public static string VipCardOpenRenroniaView_Left = "VipCardOpenRenroniaView_Left";
        /// <summary>
        /// 副界面会员开卡界面有数 右翻页 选择类型
        /// </summary>
        public static string VipCardOpenRenroniaView_Right = "VipCardOpenRenroniaView_Right";

        /// <summary>
        /// 副界面更换ic : 退出
        /// </summary>
        public static string ChangeICardTypeView_Close = "ChangeICardTypeView_Close";
        /// <summary>
        /// 副界面更换ic : 确认
        /// </summary>
        public static string ChangeICardTypeView_Ok = "ChangeICardTypeView_Ok";
        /// <summary>
        /// 副界面更换ic : 上翻
        /// </summary>
        public static string ChangeICardTypeView_Up = "ChangeICardTypeView_Up";
        /// <summary>
        /// 副界面更换ic : 下翻
        /// </summary>
        public static string ChangeICardTypeView_Down = "ChangeICardTypeView_Down";

        /// <summary>
        /// 副界面验证旧卡：退出
        /// </summary>
        public static string ReadICardNoChangeView_Close = "ReadICardNoChangeView_Close";
        /// <summary>
        /// 副界面 读卡
        /// </summary>
        public static string ReadICardNoChangeView_ChangeReadIC = "ReadICardNoChangeView_ChangeReadIC";
        /// <summary>
        /// 副界面 ok
        /// </summary>
        public static string ReadICardNoChangeView_ChangeICsEnter = "ReadICardNoChangeView_ChangeICsEnter";
        /// <summary>
        /// 副界面 换卡
        /// </summary>
        public static string ReadICardNoChangeView_Change = "ReadICardNoChangeView_Change";

        /// <summary>
        /// 副界面会员查询 关闭
        /// </summary>
        public static string ReadICardQueryView_Close = "ReadICardQueryView_Close";
        /// <summary>
        /// 副界面会员查询 读卡
        /// </summary>
        public static string ReadICardQueryView_Read = "ReadICardQueryView_Read";
        /// <summary>
        /// 副界面会员查询 ok
        /// </summary>
        public static string ReadICardQueryView_Enter = "ReadICardQueryView_Enter";


        /// <summary>
        /// 副界面钱箱输入 ok
        /// </summary>
        public static string PayInView_Enter = "PayInView_Enter";
        /// <summary>
        /// 副界面钱箱输入 未开单的情况下
        /// </summary>
        public static string PayInView_PayIn = "PayInView_PayIn";
        /// <summary>
        /// 副界面钱箱输入 已开单的情况下
        /// </summary>
        public static string PayInView_PayInNew = "PayInView_PayInNew";
        /// <summary>
        /// 副界面钱箱输入 关闭界面
        /// </summary>
        public static string PayInView_Close = "PayInView_Close";
        /// <summary>
        /// 副界面钱箱输入 上翻
        /// </summary>
        public static string PayInView_Up = "PayInView_Up";
        /// <summary>
        /// 副界面钱箱输入 下翻
        /// </summary>
        public static string PayInView_Down = "PayInView_Down";
        /// <summary>
        /// 副界面钱箱输入 左翻
        /// </summary>
        public static string PayInView_Left = "PayInView_Left";
        /// <summary>
        /// 副界面钱箱输入 右翻
        /// </summary>
        public static string PayInView_Right = "PayInView_Right";

        /// <summary>
        /// 副界面换卡 退出
        /// </summary>
        public static string ChangeCardView_Close = "ChangeCardView_Close";
        /// <summary>
        /// 副界面换卡 读取新卡
        /// </summary>
        public static string ChangeCardView_Read = "ChangeCardView_Read";
        /// <summary>
        /// 副界面换卡 读取旧卡
        /// </summary>
        public static string ChangeCardView_ShowOldCard = "ChangeCardView_ShowOldCard";
        /// <summary>
        /// 副界面换卡 读取新卡
        /// </summary>
        public static string ChangeCardView_ShowNewCard = "ChangeCardView_ShowNewCard";
        /// <summary>
        /// 副界面换卡 确认
        /// </summary>
        public static string ChangeCardView_Enter = "ChangeCardView_Enter";
        /// <summary>
        /// 副界面换卡 换卡
        /// </summary>
        public static string ChangeCardView_OKChangeCard = "ChangeCardView_OKChangeCard";

        /// <summary>
        /// 副界面副界面--无卡号查询会员卡号 关闭
        /// </summary>
        public static string VipCardNoCheckView_Close = "VipCardNoCheckView_Close";
        /// <summary>
        /// 副界面副界面--无卡号查询会员卡号 读卡
        /// </summary>
        public static string VipCardNoCheckView_Read = "VipCardNoCheckView_Read";
        /// <summary>
        /// 副界面副界面--无卡号查询会员卡号 确认
        /// </summary>
        public static string VipCardNoCheckView_Enter = "VipCardNoCheckView_Enter";

        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 关闭
        /// </summary>
        public static string QueryVIPSmallView_Close = "QueryVIPSmallView_Close";
        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 读卡
        /// </summary>
        public static string QueryVIPSmallView_Read = "QueryVIPSmallView_Read";
        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 确认
        /// </summary>
        public static string QueryVIPSmallView_Enter = "QueryVIPSmallView_Enter";

        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 上翻
        /// </summary>
        public static string QueryVIPSmallView_Up = "QueryVIPSmallView_Up";

        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 下翻
        /// </summary>
        public static string QueryVIPSmallView_Down = "QueryVIPSmallView_Down";
        /// <summary>
        /// 副界面副界面--会员查询查询会员卡号 切换键盘
        /// </summary>
        public static string QueryVIPSmallView_KeyborderSwitch = "QueryVIPSmallView_KeyborderSwitch";


        /// <summary>
        /// 副界面副界面--会员信息更改界面 关闭
        /// </summary>
        public static string VipInfoChangeView_Close = "VipInfoChangeView_Close";
        /// <summary>
        /// 副界面副界面--会员信息更改界面  确认
        /// </summary>
        public static string VipInfoChangeView_Enter = "VipInfoChangeView_Enter";
        /// <summary>
        /// 副界面副界面--会员信息更改界面  转账
        /// </summary>
        public static string VipInfoChangeView_Change = "VipInfoChangeView_Change";
        /// <summary>
        /// 副界面副界面--会员信息更改界面  充值记录
        /// </summary>
        public static string VipInfoChangeView_RechargeBalance = "VipInfoChangeView_RechargeBalance";
        /// <summary>
        /// 副界面副界面--会员信息更改界面  环保兑换
        /// </summary>
        public static string VipInfoChangeView_EChange = "VipInfoChangeView_EChange";
        /// <summary>
        /// 副界面副界面—会员信息修改界面 打印
        /// </summary>
        public static string VipInfoChangeView_RePrint = "VipInfoChangeView_RePrint";

        /// <summary>
        /// 副界面副界面--会员礼券核销 验证礼券
        /// </summary>
        public static string VipGiftVerificationView_Enter = "VipGiftVerificationView_Enter";
        /// <summary>
        /// 副界面副界面--会员礼券核销
        /// </summary>
        public static string VipGiftVerificationView_Verification = "VipGiftVerificationView_Verification";

        /// <summary>
        /// 外卖客查看界面 刷新未接单
        /// </summary>
        public static string TakeOrderDialog_Refresh = "TakeOrderDialog_Refresh";
        /// <summary>
        /// 外卖客查看界面 接单请求
        /// </summary>
        public static string TakeOrderDialog_Enter = "TakeOrderDialog_Enter";
        /// <summary>
        /// 外卖客查看界面 上翻
        /// </summary>
        public static string TakeOrderDialog_Up = "TakeOrderDialog_Up";
        /// <summary>
        /// 外卖客查看界面 下翻
        /// </summary>
        public static string TakeOrderDialog_Down = "TakeOrderDialog_Down";

        /// <summary>
        /// 多币种切换界面 关闭
        /// </summary>
        public static string MultiCurrencyChangeView_Close = "MultiCurrencyChangeView_Close";
        /// <summary>
        /// 多币种切换界面 验证开锁
        /// </summary>
        public static string MultiCurrencyChangeView_Enter = "MultiCurrencyChangeView_Enter";
        /// <summary>
        /// 多币种切换界面 切换面板
        /// </summary>
        public static string MultiCurrencyChangeView_SelectTab = "MultiCurrencyChangeView_SelectTab";

        /// <summary>
        /// 多币种切换界面币种选择界面 关闭
        /// </summary>
        public static string CurrencySelectView_Close = "CurrencySelectView_Close";
        /// <summary>
        /// 多币种切换界面币种选择界面 验证开锁
        /// </summary>
        public static string CurrencySelectView_Enter = "CurrencySelectView_Enter";
        /// <summary>
        /// 多币种切换界面币种选择界面上翻
        /// </summary>
        public static string CurrencySelectView_Up = "CurrencySelectView_Up";
        /// <summary>
        /// 多币种切换界面币种选择界面下翻
        /// </summary>
        public static string CurrencySelectView_Down = "CurrencySelectView_Down";
        /// <summary>
        /// 多币种切换界面币种选择界面左翻
        /// </summary>
        public static string CurrencySelectView_Left = "CurrencySelectView_Left";
        /// <summary>
        /// 多币种切换界面币种选择界面右翻
        /// </summary>
        public static string CurrencySelectView_Right = "CurrencySelectView_Right";


        /// <summary>
        /// 订单备注界面关闭
        /// </summary>
        public static string OrderRemarkView_Close = "OrderRemarkView_Close";
        /// <summary>
        /// 订单备注界面删除
        /// </summary>
        public static string OrderRemarkView_Delete = "OrderRemarkView_Delete";
        /// <summary>
        /// 订单备注界面选择
        /// </summary>
        public static string OrderRemarkView_Save = "OrderRemarkView_Save";
        /// <summary>
        /// 订单备注界面系统按键
        /// </summary>
        public static string OrderRemarkView_System = "OrderRemarkView_System";


        /// <summary>
        /// This screen has only a close key in this class. Its text follows the same
        /// "&lt;View&gt;_&lt;Action&gt;" pattern, so it must not collide with any other entry,
        /// because a duplicate text would make two actions share one binding.
        /// </summary>
        public static string PosSaveView_Close = "PosSaveView_Close";

        /// <summary>
        /// 确认窗口确认
        /// </summary>
        public static string ShowMessageView_Ok = "ShowMessageView_Ok";
        /// <summary>
        /// 确认窗口取消
        /// </summary>
        public static string ShowMessageView_Cancel = "ShowMessageView_Cancel";
        /// <summary>
        /// 确认窗口保存
        /// </summary>
        public static string ShowMessageView_Save = "ShowMessageView_Save";

    }
}
