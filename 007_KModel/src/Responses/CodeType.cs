/*
 * Names numeric result codes used in responses, using the enum's default int storage, so callers
 * compare a received code against a member instead of a bare number. Members are not declared in
 * numeric order, and some numbers carry more than one name: 32, 505 and 9005 each have two, and
 * seventeen members of the last region all equal RequestAuthorize. Any comparison against one of
 * those names matches the shared number, and Enum.ToString on such a value returns only one of its
 * names. Members from 10001 upward sit above every value declared before them, the largest of
 * which is 9008.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 类型状态码
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 付款时找零的错误状态
        /// </summary>
        Change = 3,
        /// <summary>
        /// 赠送的赠菜channelItemCode小于0的状态
        /// </summary>
        GiftFail = 4,
        /// <summary>
        /// 会员支付失败：1、积分足够；2、余额不足，会员无积分
        /// </summary>
        VipFail = 5,
        /// <summary>
        /// 取券失败,原因：1、优惠券无效；2、非集点中的取券
        /// </summary>
        VoucherFail = 14,
        /// <summary>
        /// 积分兑换付款时  查询出来的PayType_Str为null。
        /// </summary>
        IntegralExchangePay = 15,
        /// <summary>
        /// 积分兑换退货时，没有参照商品
        /// </summary>
        ReturnExchangeItem = 16,
        /// <summary>
        /// 积分兑换时，会员没有积分，取消会员
        /// 其他错误：清空会员
        /// </summary>
        ExchangeClearVip = 17,
        /// <summary>
        /// 库存不足
        /// </summary>
        InventoryNumOperator = 18,
        /// <summary>
        /// 充值金额不能为零
        /// </summary>
        RechargeAmtZero = 20,
        /// <summary>
        /// 赠菜/折让超额
        /// </summary>
        ManualFail = 30,
        /// <summary>
        /// 直接支付失败
        /// </summary>
        TiktokFail = 32,
        /// <summary>
        /// 疑似收款码
        /// </summary>
        SuspectedPaymentCode = 33,

        //
        // 摘要:
        //     发放
        Grant = 8,
        //
        // 摘要:
        //     不已折财的换菜
        ChangeSave = 7,
        //
        // 摘要:
        //     倒计时
        Timeout = 9,
        //
        // 摘要:
        //     登录认证失败
        LoginAuthFail = 211,
        //
        // 摘要:
        //     充值失败
        RechargeFail = 11,
        //
        // 摘要:
        //     支付时添加微会员使用优惠券时会有提示，金额大于款，取32消息号提示
        AddVIP_QueryVipFail = 32,

        /// <summary>
        /// 退单成功返回现金支付
        /// </summary>
        ReturnCashPage = 91,
        /// <summary>
        /// 退单成功返回非现金支付方式
        /// </summary>
        ReturnPayPage = 92,
        //
        // 摘要:
        //     有数操作失败
        RenroniaFail = 404,
        //
        // 摘要:
        //     失败
        Fail = 500,
        //
        // 摘要:
        //     已上传支付的换菜操作
        PayUploadFail = 501,
        //
        // 摘要:
        //     数值验证异常
        TakeoutFail = 505,
        //
        // 摘要:
        //     整单折扣(超出设置的比例,支付部分不打折)
        VipFullPayDiscountFail = 505,
        //
        // 摘要:
        //     令牌失效
        Auth = 100,
        //
        // 摘要:
        //     令牌已刷新
        Refresh = 101,
        //
        // 摘要:
        //     退货失败
        ReturnQueryFail = 102,
        //
        // 摘要:
        //     旧密码错误
        VipPasswordError_Old = 103,
        //
        // 摘要:
        //     新密码错误
        VipPasswordError_New = 104,
        //
        // 摘要:
        //     重复密码错误
        VipPasswordError_Repeat = 105,
        //
        // 摘要:
        //     送货上门交易查询不到商品
        GiveGoodsSerachError = 107,
        //
        // 摘要:
        //     账户余额不足
        RechargeBalanceError = 111,
        //
        // 摘要:
        //     赠送积分或优惠券失败时，会提示会员余额不足 112
        GiftBalanceError = 112,
        //
        // 摘要:
        //     再次支持
        Again = 200,
        //
        // 摘要:
        //     试用期结束
        TrialExpireError = 201,
        //
        // 摘要:
        //     授权结束
        AccreditExpireError = 202,

        /// <summary>
        /// 银联客户端支付失败
        /// </summary>
        UnionPay = 13,
        /// <summary>
        /// 未授权
        /// </summary>
        UnGrant = 9001,
        /// <summary>
        /// 授权过期
        /// </summary>
        GrantExpires = 9002,
        /// <summary>
        /// 买单取消
        /// </summary>
        OrderCancel = 1011,
        /// <summary>
        /// 短信验证
        /// </summary>
        SmsVerify = 204,
        /// <summary>
        /// 短信验证失败
        /// </summary>
        SmsVerifyError = 205,
        /// <summary>
        /// 必须称重
        /// </summary>
        MustInputSala = 300,
        /// <summary>
        /// 跳转到查单页面
        /// </summary>
        JumpOrder = 302,
        /// <summary>
        /// 优惠券
        /// </summary>
        DiscountCode = 502,
        /// <summary>
        /// 易时聊支付
        /// </summary>
        WechatCodePay = 513,
        /// <summary>
        /// 改价失败
        /// </summary>
        ChangePriceFail = 503,
        /// <summary>
        /// 赠、沽、撤销或者退货失败
        /// </summary>
        SaleFail = 504,
        /// <summary>
        /// 练习模式转换
        /// </summary>
        PracticeFail = 512,
        /// <summary>
        /// 月消费次数过多
        /// </summary>
        VipMonthLimitCount = 9003,
        /// <summary>
        /// 日消费金额不足
        /// </summary>
        VipDayLimitAmt = 9004,
        /// <summary>
        /// 会员劵支付时再次查询当前会员卡包中的是否还存在此会员劵
        /// </summary>
        CouponNotUseMessage = 9005,
        /// <summary>
        /// 提示信息（终端交易撤销提示）
        /// </summary>
        TradeTip = 9005,

        #region  可以操作
        /// <summary>
        /// 已支付
        /// </summary>
        Paid = 507,
        /// <summary>
        /// 已对账
        /// </summary>
        Reconciled = 508,
        /// <summary>
        /// 编辑数据失败
        /// </summary>
        EditDataError = 509,
        /// <summary>
        /// 会员折扣
        /// </summary>
        SaleDis = 9008,
        #endregion

        #region 浙江智慧商场消息状态码
        /// <summary>
        /// 是官方旗舰店的购物人脸识别的消息
        /// </summary>
        BuyGoodsMsg = 701,
        /// <summary>
        /// 提醒用户全额退货，会把官方旗舰店购物金额全部退回  702
        /// </summary>
        RefundAllMsg= 702,
        /// <summary>
        /// 会员存在未还贷款，不允许退货
        /// </summary>
        RefundVIPDebtPending = 703,
        #endregion

        #region 易时聊支付
        /// <summary>
        /// 易时聊支付失败,需要轮询查询支付结果 515
        /// </summary>
        CustomPayFail = 515,
        #endregion

        /// <summary>
        /// 小叮当支付失败，需要显示支付失败界面 99
        /// </summary>
        XddPayFialShowBtnMsg=99,

        #region 调用方比较、服务端编号未知的状态码（自 10001 起编号，不与已知编号重叠）
        /// <summary>
        /// Each member in this region gets 10000 plus its position among the region's members,
        /// counting from one. AccountEnough, the first, is therefore 10001, and the count goes on
        /// even where a member is an alias.
        /// </summary>
        AccountEnough = 10001,
        AccountFail = 10002,
        AllCancelOperateFail = 10003,
        AmountSiteError = 10004,
        /// <summary>
        /// AuthFailed takes position 5 but borrows 10091 from RequestAuthorize, so no member holds
        /// 10005 and AuthorizationExpired resumes the count at 10006. Referring to RequestAuthorize
        /// before its declaration compiles because C# lets enum members reference any member that
        /// does not lead back to themselves.
        /// </summary>
        AuthFailed = RequestAuthorize,
        AuthorizationExpired = 10006,
        /// <summary>
        /// Positions 7 through 10 are all aliases of RequestAuthorize, which is why the next member
        /// with its own number, AuthorizeUser, jumps from 10006 to 10011.
        /// </summary>
        AuthorizationRequired = RequestAuthorize,
        Authorize = RequestAuthorize,
        AuthorizeInput = RequestAuthorize,
        AuthorizeRequired = RequestAuthorize,
        AuthorizeUser = 10011,
        BalanceQueryRecharge = 10012,
        BanlanceError = 10013,
        CannotNetModeWhenOfflineEnabled = 10014,
        CardNotExist = 10015,
        Cash = 10016,
        CashError = 10017,
        CashierCancel = 10018,
        /// <summary>
        /// CodeAuth fills position 19 as an alias, leaving 10019 unused, and CommonError continues
        /// at 10020.
        /// </summary>
        CodeAuth = RequestAuthorize,
        CommonError = 10020,
        CommonTips = 10021,
        ConfirmOrder = 10022,
        ContinueOperate = 10023,
        DiscountFial = 10024,
        DutyDateIsWrong = 10025,
        Exceed = 10026,
        Exception = 10027,
        FailPayAndClosePayPage = 10028,
        FailPayWaitInputPassword = 10029,
        FastPayCodeFail = 10030,
        GiftAmountInvalid = 10031,
        /// <summary>
        /// GrantNotThroug, position 32, is an alias, so 10032 is unused and InfoConfirmation takes
        /// 10033.
        /// </summary>
        GrantNotThroug = RequestAuthorize,
        InfoConfirmation = 10033,
        IntegralBalanceIsZero = 10034,
        IntegralBalanceNoReturnZero = 10035,
        IntegralBalanceNotTransaction = 10036,
        IntegralMallLimitCount = 10037,
        Iscredit = 10038,
        IsPayedCustomOrder = 10039,
        LocalError = 10040,
        LockVIP = 10041,
        LossOfSignal = 10042,
        /// <summary>
        /// A switch can list only one of these aliases as a case label, since C# rejects two case
        /// labels with the same constant value 10091. ManagerAuthFail, ModifyApprove and NeedAuth,
        /// declared together here, are such a group.
        /// </summary>
        ManagerAuthFail = RequestAuthorize,
        ModifyApprove = RequestAuthorize,
        NeedAuth = RequestAuthorize,
        NeedSmsVerify = 10046,
        NewPasswordLength = 10047,
        NewPasswordNotEqual = 10048,
        NO_MEMBER_INFORMATION_FOUND = 10049,
        NoDiscount = 10050,
        NoFreeAmountOperate = 10051,
        NoPermission = 10052,
        NotAuth = RequestAuthorize,
        NotEnoughQty = 10054,
        NotHaveGoods = 10055,
        NotSelectableGoods = 10056,
        OldPassswordIncorrect = 10057,
        OnNoPower = RequestAuthorize,
        OnViewClosePayTimeOut = 10059,
        OrderHasClosed = 10060,
        OrderInputExercisePrompt = 10061,
        Other = 10062,
        /// <summary>
        /// OtherFail at position 63 also equals 10091, so a test for OtherFail is true for every
        /// authorization alias as well, and Out continues the count at 10064.
        /// </summary>
        OtherFail = RequestAuthorize,
        Out = 10064,
        Out1 = 10065,
        Out2 = 10066,
        OverPay = 10067,
        OverriceDiff = 10068,
        PaidError = 10069,
        /// <summary>
        /// ParameterError also holds 10091, so an equality test against it is the same test as
        /// against Permission or NotAuth. Position 70 stays free, with PayCodeIsOrderConfirmCode at
        /// 10071.
        /// </summary>
        ParameterError = RequestAuthorize,
        PayCodeIsOrderConfirmCode = 10071,
        PayFail = 10072,
        PayFailBank = 10073,
        PayFailThird = 10074,
        PayFailVip = 10075,
        PayIntegralExchangeFail = 10076,
        PaymentBalanceNotEnough = 10077,
        PayPwdError = 10078,
        PendingPayment = 10079,
        /// <summary>
        /// A member added without a value directly after an alias would become RequestAuthorize
        /// plus one, 10092, the same value as SalemanError, so members placed in this region need
        /// an explicit number.
        /// </summary>
        Permission = RequestAuthorize,
        PinError = 10081,
        PopOrtherCashier = 10082,
        PosIntegralMall = 10083,
        Practice = 10084,
        PRACTICE_MODE_CAN_NOT_HANDOVER = 10085,
        PromotionFailure = 10086,
        QueryData = 10087,
        RechargeAmountInvalid = 10088,
        RedundantPromptBeforeSubmission = 10089,
        /// <summary>
        /// RenewVip is position 90, and RequestAuthorize follows as position 91, so its value 10091
        /// fits the same count as every member with its own number.
        /// </summary>
        RenewVip = 10090,
        /// <summary>
        /// 须授权：Data 带 auth_type、auth_name，调用方打开授权框，授权后重发；调用方所用的 AuthFailed、NeedAuth、Permission 等名字都是它
        /// </summary>
        RequestAuthorize = 10091,
        /// <summary>
        /// The count goes by members only, so SalemanError, right after RequestAuthorize, is
        /// position 92 and takes 10092.
        /// </summary>
        SalemanError = 10092,
        SaveError = 10093,
        SaveOrderFail = 10094,
        SavingAccountFail = 10095,
        ScanQRCodeError = 10096,
        /// <summary>
        /// SecondAuthorizeError is position 97 and an alias, so 10097 is unused and SeriousError
        /// takes 10098.
        /// </summary>
        SecondAuthorizeError = RequestAuthorize,
        SeriousError = 10098,
        ServerError = 10099,
        ServiceNotAvaliable = 10100,
        ShopEditIsOccupied = 10101,
        SkipCrtCouponNo = 10102,
        Special = 10103,
        SpecialCode1 = 10104,
        SpecialDiscount = 10105,
        SystemVoucher = 10106,
        TakeoutOrderNotExist = 10107,
        Test = 10108,
        TIMEOUT_MEMBER = 10109,
        ToPayAmountEmpty = 10110,
        ToPayPage = 10111,
        TotalBalanceInsufficient = 10112,
        ToVipid = 10113,
        TradeBalanceInsufficient = 10114,
        TradeSuccessIsPayed = 10115,
        /// <summary>
        /// Unauthenticated, position 116, is the last alias in the region, so 10116 is unused and
        /// UncertainPay takes 10117.
        /// </summary>
        Unauthenticated = RequestAuthorize,
        UncertainPay = 10117,
        Unpaid = 10118,
        UpJsm = 10119,
        UpXdd = 10120,
        UseNeedConfirm = 10121,
        UserCancelPay = 10122,
        UsingCoupon = 10123,
        /// <summary>
        /// Lower-case and underscored names such as vip_auth match Enum.Parse or Enum.TryParse only
        /// when written exactly, unless the ignoreCase overload is used.
        /// </summary>
        vip_auth = 10124,
        vip_exchange_stock_tips = 10125,
        VipInactive = 10126,
        VipMoneyError = 10127,
        VipOverCartLimit = 10128,
        VIPPaymentCreditLimit = 10129,
        Waring = 10130,
        WarnToAssistant = 10131,
        WEB_TAKE_OFF_DUTY = 10132,
        WeChatRollOut = 10133,
        WeightSaleFail = 10134,
        /// <summary>
        /// The last eleven members use Chinese identifiers, which C# accepts. They keep the same
        /// count, so 优惠券未通过 at position 135 is 10135.
        /// </summary>
        优惠券未通过 = 10135,
        会员支付失败 = 10136,
        会员有密 = 10137,
        会员等级不符合 = 10138,
        实缴超出票券交易金额 = 10139,
        礼券金额超过使用限制 = 10140,
        积分兑换失败 = 10141,
        缴款金额与账户所有种类金额不匹配 = 10142,
        赠送作废 = 10143,
        金额不能为空 = 10144,
        /// <summary>
        /// 需要验光验配 closes the list at 10145. A member appended after it without a value would get
        /// 10146, because C# adds one to the previous member.
        /// </summary>
        需要验光验配 = 10145
        #endregion
    }
}
