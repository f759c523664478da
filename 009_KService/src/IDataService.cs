using K.Model.Requests;
using K.Model.Responses;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace K.Service
{
    /// <summary>
    /// Contract for every operation the point-of-sale client can request. Almost every member
    /// returns Response&lt;T&gt;, so callers read success, message and data from one shape. The
    /// exceptions are TestPing, GetWebCommonBaseUrl, Init and the socket start and stop calls. Many
    /// calls take a session token string, and many numeric values (amounts, quantities, flags)
    /// travel as strings, so any parsing belongs to the implementation.
    /// </summary>
    public interface IDataService
    {
        /// <summary>
        /// Has no parameters and no result, so it reports nothing about whether initialisation
        /// succeeded. Any failure has to surface through later calls or an exception.
        /// </summary>
        void Init();

        /// <summary>
        /// 线下模式，用户执行相关操作
        /// </summary>
        /// <param name="path">传值，不同的值代表不同的命令行</param>
        /// <param name="runModel">用于传递字符类型参数</param>
        /// <returns></returns>
        Response<object> UserRun(string path, RunModel runModel);

        /// <summary>
        /// 启动socket服务
        /// </summary>
        /// <param name="prot">端口</param>
        /// <param name="callBack">操作结果回调</param>
        void StartService(int prot, Action<string> callBack);

        /// <summary>
        /// 停止socket服务
        /// </summary>
        void StopService();

        //----------------------------------------------------------------------------
        /// <summary>
        /// 收银员登录
        /// </summary>
        /// <returns></returns>
        Response<LoginDataModel> UserLogin(LoginModel loginModel);

        /// <summary>
        /// 收银员退出
        /// </summary>
        /// <returns></returns>
        Response<object> UserStop();

        #region 更新相关（即登录成功后验证更新）
        /// <summary>
        /// 登录成功后的更新验证
        /// </summary>
        /// <returns></returns>
        Response<RestartDataModel> AfterLoginValid();
        #endregion

        /// <summary>
        /// 调整交易日
        /// </summary>
        /// <param name="trade_date">调整日期 </param>
        /// <returns></returns>
        Response<object> ChangeTradeDate(string trade_date);

        /// <summary>
        /// 同步验证用户
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> UserSync(string token);

        /// <summary>
        /// Takes the user number, password and auth type as separate plain strings rather than a
        /// model. Unlike most session calls it takes no token.
        /// </summary>
        Response<object> UserReInitAuth(string user_no, string password, string auth_type);

        /// <summary>
        /// 签到
        /// </summary>
        /// <returns></returns>
        Response<HeartbeatDataModel> UserHeartbeat();

        /// <summary>
        /// 用户更新
        /// </summary>
        /// <param name="is_main"></param>
        /// <returns></returns>
        Response<UpgradeData> Upgrade(string is_main);

        /// <summary>
        /// 用户更新
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> UserUpgrade(string token);

        /// <summary>
        /// The activation data comes back as RegisterDataModel. This is a different type from the
        /// RegisterData returned by GetRegisterModel, so the two results are not interchangeable.
        /// </summary>
        Response<RegisterDataModel> Register(RegisterModel registerModel);

        /// <summary>
        /// Ping
        /// </summary>
        Response<object> Ping(PingModel pingModel, int timeout = 0);


        /// <summary>
        /// 初始化数据
        /// 包括：激活：GroupSn、SecrtKey、ServerTest、ServerRelease
        /// </summary>
        Response<RegisterData> GetRegisterModel(string server_type, int timeout);

        #region 更改收银密码

        /// <summary>
        /// 修改收银密码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> ChangeCashierPassword(VipPasswordModel model);

        #endregion
        #region 读取员工详细权限
        /// <summary>
        /// 读取员工详细权限
        /// </summary>
        /// <returns></returns>
        Response<UserPowerModel> GetUserPower(string token,string operate_type);
        #endregion

        #region 语言切换
        /// <summary>
        /// 语言切换
        /// </summary>
        /// <returns></returns>
        Response<object> SetLangs(string lang);
        #endregion

        #region 交班
        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        Response<object> Shift();
        #endregion

        //--------------------------------------------------------------------------
        // 下单
        //--------------------------------------------------------------------------
        #region 开始订单
        /// <summary>
        /// 开始结算
        /// </summary>
        /// <returns></returns>
        Response<OrderDiscountDetailModel> OrderDiscount(string token);

        /// <summary>
        /// 开始订单
        /// </summary>
        /// <returns></returns>
        Response<CartDataModel> OrderCart(string token);

        /// <summary>
        /// 输入-Itin
        /// </summary>
        /// <returns></returns>
        Response<InputDataModel> OrderInput(InputModel inputModel);


        /// <summary>
        /// Returns the same InputDataModel as OrderInput, so callers can handle both results in one
        /// path. The request type is a separate model from InputModel.
        /// </summary>
        Response<InputDataModel> OrderInputPracticePrompt(InputPracticePromptModel inputPracticePromptModel);

        /// <summary>
        /// 输入-云闪付
        /// </summary>
        /// <returns></returns>
        Response<UnionPayDataModel> UnionpayInput(string code);

        /// <summary>
        /// ind_input之前的调用
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> OrderPayBefore(OrderPayBeforeModel model);

        /// <summary>
        /// Takes the same InputModel as OrderInput and OrderReWeight. Which flow runs is decided by
        /// the method called, not by the model.
        /// </summary>
        Response<InputDataModel> OrderBuyInput(InputModel inputModel);

        /// <summary>
        /// Shares its input and result types with OrderInput. A caller can swap between the two
        /// calls without changing the model it builds.
        /// </summary>
        Response<InputDataModel> OrderReWeight(InputModel inputModel);

        /// <summary>
        /// 操作行项目
        /// </summary>
        /// <returns></returns>
        Response<object> OrderOperate(OperateModel operateModel);

        /// <summary>
        /// 重置行数据状态信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> OrderResetItemStockMessage(string token);

        /// <summary>
        /// 行项目附加操作
        /// </summary>
        Response<object> OrderOperateItemAdd(OperateItemAddModel operateModel);

        #endregion
        #region 现金支付
        /// <summary>
        ///  现金支付
        /// </summary>
        /// <param name="payModel"></param>
        /// <returns></returns>
        Response<PayDataModel> OrderPay(PayModel payModel);

        /// <summary>
        ///  现金支付全额
        /// </summary>
        /// <returns></returns>
        Response<PayDataModel> OrderFullPay();

        /// <summary>
        /// 整单确认收款（无会员也可以走整单折让确认收款）
        /// </summary>
        /// <param name="vip_no">会员号，无会员传空</param>
        /// <param name="amount">金额</param>
        /// <returns></returns>
        Response<PayDataModel> WholeOrderPay(string vip_no, string amount);
        

        /// <summary>
        /// 云闪付支付使用中断订单
        /// </summary>
        /// <param name="payRemoteOrder"></param>
        /// <returns></returns>
        Response<object> UnionPayFail(string payRemoteOrder, string scene = "0");

        /// <summary>
        /// 上报银联终端异常（异常码不当作支付）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> PosException(PosExceptionModel model);
        /// <summary>
        /// 其他支付方式
        /// </summary>
        /// <returns></returns>

        Response<CustomPayDataModel> OrderCustomPay(string code, string custom_pay_type);
        #endregion
        #region 执行折扣
        /// <summary>
        /// 执行折扣
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<WholeAllowanceDataModel> WholeAllowance(WholeAllowanceModel model);

        /// <summary>
        /// Returns WholeBargainDataModel, a different result type from WholeAllowance, even though
        /// both sit in the same discount region.
        /// </summary>
        Response<WholeBargainDataModel> WholeBargain(WholeBargainModel model);
        /// <summary>
        /// 折扣（优惠开始，撤销优惠）
        /// </summary>
        /// <returns></returns>
        Response<object> OrderDiscount(string discount_no, string operate);

        /// <summary>
        /// 订单备注
        /// </summary>
        /// <returns></returns>
        Response<OrderQueryRechargeDetailModel> OrderRemark(string operate, string remark = null);
        /// <summary>
        /// 换货信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ExchangeInfoModel> GetExchangeInfo(string token);
        #endregion
        #region 执行礼品卡结算
        /// <summary>
        /// 礼品卡提交/预支付
        /// </summary>
        /// <param name="payModel"></param>
        /// <returns></returns>
        Response<GiftCheckModel> OrderGiftPrePay(PayModel payModel, int timeout = 0);

        /// <summary>
        /// 礼品卡提交/全额预支付
        /// </summary>
        /// <returns></returns>
        Response<GiftCheckModel> OrderPrePay(PrePayModel prePayModel);

        /// <summary>
        /// 礼品卡提交/投券
        /// </summary>
        /// <returns></returns>
        Response<GiftCheckModel> OrderFullPay(FullPayModel model);

        /// <summary>
        /// 礼品卡提交/查询
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<GiftCouponModel> WechatGiftCouponQuery(string token, string code, string scene);


        #endregion
        #region 执行搜索支付
        /// <summary>
        /// 搜索支付
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayDataModel> OrderGetPay(string token, string scene);
        #endregion
        #region 开通会员获取详细信息
        /// <summary>
        /// 获取会员等级类型
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>

        Response<List<CategoriesInfo>> GetVipCategoryInfo(string token, string scene);
        /// <summary>
        /// 获取开通会员详细信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<VIPRegisterInfoModel> GetVipRegisterInfo(string token, string scene);
        #endregion
        #region 开通会员实时注册
        /// <summary>
        /// 开通会员实时注册
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<RegisterVIPResultModel> RegisterVIP(RegisterVIPDataModel model);

        #endregion
        #region 开通会员修改
        /// <summary>
        /// 开通会员修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ModifyResultModel> GetVipModify(RegisterVIPDataModel model);

        #endregion
        #region 取消订单
        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PrintDataModel> OrderDetete(string token);

        #endregion
        #region 订单折扣
        /// <summary>
        /// 订单折扣
        /// </summary>
        /// <param name="discountModel"></param>
        /// <returns></returns>
        Response<DiscountDataModel> OrderDiscount(DiscountModel discountModel);

        #endregion
        #region 订单会员
        /// <summary>
        /// 订单会员
        /// </summary>
        /// <param name="vipModel"></param>
        /// <returns></returns>
        Response<object> OrderVip(VipModel vipModel);

        #endregion
        #region 挂单-DoHangOp
        /// <summary>
        /// 挂单
        /// </summary>
        /// <returns></returns>
        Response<HangDataModel> OrderHang(string token);

        #endregion
        #region 取单
        /// <summary>
        /// 取单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<ListDataModel> OrderList(string token);
        /// <summary>
        /// 取单-订单恢复
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> RestoreOrderOne(string token);
        /// <summary>
        /// 订单详单
        /// </summary>
        /// <returns></returns>
        Response<OrderDetailDataModel> OrderDetail(OrderDetailModel orderDetailModel);
        /// <summary>
        /// 订单恢复
        /// </summary>
        /// <returns></returns>
        Response<object> OrderRestore(OrderRestoreModel orderRestoreModel);
        #endregion

        #region 在线打印
        /// <summary>
        /// Uses its own request and result models. It does not share the ReprintModel family used
        /// by the reprint calls further down.
        /// </summary>
        Response<OrderPrintDataModel> OrderPrint(OrderPrintModel orderPrintModel);
        #endregion

        #region//翻页
        /// <summary>
        /// The result is an untyped object. Callers must know what shape to expect for the page
        /// that was requested.
        /// </summary>
        Response<object> OrderPage(OrderPageModel orderPageModel);
        #endregion

        #region//行商品拉取特定页面
        /// <summary>
        /// Takes OrderRowModel, the same type Inventory_RowGoodsJumpPage takes. One model can
        /// therefore drive row jumps for both orders and stocktaking.
        /// </summary>
        Response<object> OrderRow(OrderRowModel orderRowModel);
        #endregion

        #region 退货
        /// <summary>
        /// 退货
        /// </summary>
        /// <returns></returns>
        Response<K.Model.Responses.OrderRefundDataModel> OrderRefund(OrderRefundModel orderRefundModel);


        #endregion

        //--------------------------------------------------------------------------
        // 商品查询
        //--------------------------------------------------------------------------
        #region 分类-LableClassOP
        /// <summary>
        /// 分类
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<LableClassDataModel> LableClass(string token);

        #endregion
        #region 搜索商品-ItemSearchTab
        /// <summary>
        /// 按条形码查询商品
        /// </summary>
        /// <returns></returns>
        Response<QueryItemDataModel> QueryItem(QueryItemModel queryItemModel);
        /// <summary>
        /// 按条形码查询商品(预设品项)
        /// </summary>
        /// <returns></returns>
        Response<QueryKindPreItemDataModel> QueryKindPresetItem(QueryKindPreModel queryItemModel);

        /// <summary>
        /// 查询订单
        /// </summary>
        /// <returns></returns>
        Response<QueryOrderDataModel> QueryOrder(QueryOrderModel queryOrderModel);
        /// <summary>
        /// 查询订单单品
        /// </summary>
        /// <returns></returns>
        Response<QueryDetailDataModel> QueryDetail(QueryDetailModel queryDetailModel);

        /// <summary>
        /// The filter arrives as a raw JSON string, not a typed model. Its shape is checked only by
        /// the implementation. The result is a list, which can be empty.
        /// </summary>
        Response<List<QueryItemListModel>> QueryItemPromote(string token, string json);
        /// <summary>
        /// 查询会员
        /// </summary>
        /// <returns></returns>
        Response<QueryVipDataModel> QueryVip(QueryVipModel queryVipModel);
        /// <summary>
        /// 查询商品
        /// </summary>
        /// <returns></returns>
        Response<QuerySalesDataModel> QuerySales(QuerySalesModel querySalesModel);
        /// <summary>
        /// 查询汇总
        /// </summary>
        /// <returns></returns>
        Response<object> QuerySummary(QuerySummaryModel querySummaryModel);
        /// <summary>
        /// 查询库存
        /// </summary>
        /// <returns></returns>
        Response<StockDataModel> Stock(StockModel stockModel);
        /// <summary>
        /// 查询内部/商家管理费商品
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ItemOtherDataModel> QueryItemOther(ItemOtherModel model);
        /// <summary>
        /// 查询导购
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SalemanDataModel> QuerySaleman(SalemanModel model);

        #endregion

        //--------------------------------------------------------------------------
        // 下班
        //--------------------------------------------------------------------------

        #region 日结下班-NewCashUpTab
        /// <summary>
        /// 日结下班
        /// </summary>
        /// <param name="cashNewModel"></param>
        /// <returns></returns>
        Response<object> CashNew(CashNewModel cashNewModel);
        #endregion
        #region 获取售后点
        /// <summary>
        /// Unlike almost every other member, this returns a bare Boolean instead of a Response
        /// wrapper, so a caller gets no message or payload explaining a failure. The port is passed
        /// as a string and defaults to "80" when omitted.
        /// </summary>
        Boolean TestPing(string address, string port = "80");

        #endregion

        #region 退货切换
        /// <summary>
        /// 退货切换
        /// </summary>
        /// <returns></returns>
        Response<RefundDataModel> Return(RefundModel refundModel);

        #endregion
        
        #region 退货行商品操作
        /// <summary>
        /// 退货行商品操作
        /// </summary>
        /// <returns></returns>
        Response<object> ReturnItem(RefundModel refundModel);
        #endregion
        #region 退货订单
        /// <summary>
        /// 退货订单
        /// </summary>
        /// <returns></returns>
        Response<RefundDetailDataModel> ReturnDetail(RefundDetailModel refundDetailModel);
        #endregion

        #region 退货支付
        /// <summary>
        /// 退货支付
        /// </summary>
        /// <returns></returns>
        Response<RefundPayDataModel> RefundPay(RefundPayModel refundPayModel);
        #endregion
        #region 补打小票
        /// <summary>
        /// 补打小票
        /// </summary>
        /// <returns></returns>
        Response<ReprintDataModel> Reprint(ReprintModel reprintModel);
        /// <summary>
        /// 补打礼品卡
        /// </summary>
        /// <returns></returns>
        Response<ReprintGiftCouponDataModel> ReprintGiftCoupon(ReprintModel reprintModel);
        #endregion
        #region 补打门店订单
        /// <summary>
        /// 补打门店订单
        /// </summary>
        Response<reprintStoreOrderDataModel> ReprintStoreOrder(reprintStoreOrderModel reprintModel);
        /// <summary>
        /// 补打换货订单
        /// </summary>
        Response<ReprintExChangeOrderDataModel> ReprintExChangeOrder(ReprintExChangeOrderModel reprintModel);
        /// <summary>
        /// 补打退卡订单
        /// </summary>
        Response<ReprintRefundCardDataModel> ReprintRefundCardOrder(ReprintRefundCardOrderModel reprintModel);
        #endregion
        #region 保存条码
        /// <summary>
        /// 保存条码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PosCodeDataModel> SavePosCode(PosCodeModel model);
        /// <summary>
        /// Has the same signature and result type as SavePosCode. Callers choose between the two by
        /// name only.
        /// </summary>
        Response<PosCodeDataModel> SavePosCodeEx(PosCodeModel model);
        #endregion
        #region 门店列表
        /// <summary>
        /// 门店列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<List<HouseDataModel>> StoreHouses(HouseModel model);

        #endregion
        #region 会员交易记录
        /// <summary>
        /// 会员交易记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SettlementDataModel> Settlement(SettlementModel model);
        #endregion
        #region 会员管理
        /// <summary>
        /// 查询会员管理
        /// </summary>
        /// <returns></returns>
        Response<QueryVipMDataModel> QueryVipM(QueryVipMModel queryVipModel);
        /// <summary>
        /// 查询会员管理行项目详情
        /// </summary>
        /// <returns></returns>
        Response<QueryVipMDetailModel> QueryVipMDetail(QueryVipMModel vipModel);
        /// <summary>
        /// 执行会员管理
        /// </summary>
        /// <returns></returns>
        Response<QueryVipMDetailModel> QueryVipMConfirm(QueryVipMModel vipModel);
        #endregion
        #region 会员清空
        /// <summary>
        /// 会员清空
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> VipClear(string token);
        #endregion
        #region 会员余额和银行卡支付
        /// <summary>
        /// 开始余额支付
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> StartVipCredit(string token);
        /// <summary>
        /// 余额支付
        /// </summary>
        /// <param name="token"></param>
        /// <param name="vip_no"></param>
        /// <returns></returns>
        Response<QueryVipCreditModel> QueryVipCredit(string token, string vip_no);
        /// <summary>
        /// 提交余额支付
        /// </summary>
        /// <param name="token"></param>
        /// <param name="vip_no"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        Response<object> UpdateVipCredit(string token, string vip_no, string amount);
        #endregion
        #region 补打会员支付小票
        /// <summary>
        /// 补打会员支付小票
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ReprintRefundCardDataModel> ReprintCreditOrder(ReprintRefundCardOrderModel model);
        /// <summary>
        /// 补打会员积分充值小票
        /// </summary>
        /// <returns></returns>
        Response<ReprintRefundCardDataModel> ReprintIntegralRecharge();

        #endregion
        #region 会员直接支付
        /// <summary>
        /// 会员直接支付
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayVipResultModel> PayVip(PayVipModel model);
        /// <summary>
        /// 会员支付页面
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayDataModel> PayVipEnter(PayVipModel model);
        #endregion
        //--------------------------------------------------------------------------
        // 桌台
        //--------------------------------------------------------------------------

        #region 验证
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        Response<object> Auth(AuthModel authModel);
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        Response<object> AuthCode(AuthModel authModel);
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        Response<object> Alram(string token,string code);
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        Response<AboutDataModel> About(HouseListModel model);

        #endregion
        #region 小度
        /// <summary>
        /// 小度语音插件数据获取
        /// </summary>
        /// <returns></returns>
        Response<XddDataModel> XddInfo(string token);
        /// <summary>
        /// 小度上报参数
        /// </summary>
        /// <returns></returns>
        Response<string> XddSet(string token,string id, string deviceId, string sn);

        #endregion
        #region 设置会员支付密码
        /// <summary>
        /// 设置会员密码
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> VipPayPassword(VipPayPwdModel model);
        /// <summary>
        /// 免密支付
        /// </summary>
        /// <param name="is_verified_password">除棋牌行业可配置是否验证密码，其余均为验证 0否1是</param>
        /// <returns></returns>
        Response<PayDataModel> VipFastPay(string is_verified_password);

        #endregion
        #region 上传文件
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns></returns>
        Response<string> Upload(string filePath);

        /// <summary>
        /// Needs only the session token. The password details come back in ICCardPwdInfoModel.
        /// </summary>
        Response<ICCardPwdInfoModel> GetIcCardPassword(string token);
        #endregion
        #region 获取单据信息
        /// <summary>
        /// 获取单据信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<OrderPayInfoModel> PayInfo(InputModel model);

        /// <summary>
        /// 快捷支付前的单据信息（pay/preinfo）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayPreInfoModel> PayPreInfo(InputModel model);
     
        #endregion
        #region 最新单据模板
        /// <summary>
        /// 单据模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PayDataModel> BillTemplate(PrinterModel model);

        #endregion
        #region 小票模板
        /// <summary>
        /// 小票模板
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterDataModel> Printer(PrinterModel model);
        /// <summary>
        /// 查询已经安装的打印机列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterNameDataModel> PrinterName(PrinterNameModel model);
        /// <summary>
        /// 申请打印机
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> ApplyPrinter(PrinterApplyModel model);
        /// <summary>
        /// 重置设备
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<PrinterSettingInfo> ResetPrinter(PrinterApplyModel model);
        #endregion
        #region 隐私保护
        /// <summary>
        /// 显示售价
        /// </summary>
        /// <returns></returns>
        Response<object> ChangeRoundUp(string operate, string is_open_round_up);

        #endregion
        #region 小票打印设置
        /// <summary>
        /// 小票打印设置
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetPrinterSettingDataModel> PrinterSetting(SetPrinterSettingModel model);
        #endregion
        #region  CashierSetting

        /// <summary>
        /// Both the token and the password go as plain strings. Success or failure is reported
        /// through the Response and its data is untyped.
        /// </summary>
        Response<object> ValidPassword(string token, string password);
        #endregion
        #region 会员充值
        /// <summary>
        /// 会员基础信息
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> BeginIntegralRecharge(string vip_no);
        /// <summary>
        /// 积分兑换
        /// </summary>
        /// <returns></returns>
        Response<VipChangeIntegralDataModel> IntegralToBalance(string operate,string vip_no=null, string integral = null);
        /// <summary>
        /// 主卡会员储值方案列表
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> GetPlanList(string vip_no = null, string category_no = null);
        /// <summary>
        /// 扣减订单
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> GetDeductList(string vip_no = null, string order_id = null);
        /// <summary>
        /// 方案详情
        /// </summary>
        /// <returns></returns>
        Response<PlanDataModel> GetPlanDetail(string plan_id, string scene);
        /// <summary>
        /// 结算方案金额
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargeVIP(RechargeRefreshModel model);
        /// <summary>
        /// 结算VIP
        /// </summary>
        /// <returns></returns>
        Response<RechargeResponsModel> RechargePlan(RechargeRefreshModel model);
        /// <summary>
        /// 切换到自定义方案
        /// </summary>
        Response<RechargeResponsModel> RechargeSwitchCustom(RechargeRefreshModel model);
        /// <summary>
        /// 切换到常规方案
        /// </summary>
        Response<RechargeResponsModel> RechargeSwitchPlan(RechargeRefreshModel model);
        /// <summary>
        /// 自定义方案金额结算
        /// </summary>
        Response<RechargeResponsModel> RechargeConfirmCustom(RechargeRefreshModel model);
        /// <summary>
        /// 二维码结果查询
        /// </summary>
        Response<PayDataModel> RechargeQuery(string token);
        /// <summary>
        /// 撤销查询
        /// </summary>
        Response<RechargeResultModel> RechargeCancel(string token);
        /// <summary>
        /// 补打充值订单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PayDataModel> RechargeReprint(string token);
        /// <summary>
        /// 转赠主卡余额
        /// </summary>
        Response<object> ChangeVipPassword(VipPasswordModel model);
        /// <summary>
        /// 礼品已转赠VIP列表
        /// </summary>
        Response<PaidQueryResultModel> GetPaidList(PaidQueryModel model);
        /// <summary>
        /// 礼品已转赠VIP列表详情
        /// </summary>
        Response<PaidDetailResultModel> GetPaidDetail(PaidDetailQueryModel model);
        /// <summary>
        /// 赠送到VIP礼品卡方案
        /// </summary>
        Response<PaidQueryResultModel> PaidVIP(RechargeRefreshModel model);
        /// <summary>
        /// 赠送到常规礼品卡方案
        /// </summary>
        Response<PaidQueryResultModel> PaidPlan(RechargeRefreshModel model);
        #endregion
        #region 一键登入ERP系统
        /// <summary>
        /// 一键登入ERP
        /// </summary>
        /// <returns></returns>
        Response<ErpUrlDataModel> ErpUrl(string token);
        #endregion

        #region 坯布模式
        /// <summary>
        /// 坯布模式
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetPosDataModel> SetPos(SetPosModel model);
        #endregion
        #region pos设置主题

        /// <summary>
        /// The name says "set", but the result type is GetThemeDataModel. Callers read the applied
        /// theme back from the response.
        /// </summary>
        Response<GetThemeDataModel> SetTheme(PosThemeModel model);
        #endregion
        #region 设置标签
        /// <summary>
        /// 设置标签
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetPriceTagDataModel> SetPriceTag(SetPriceTagModel model);

        #endregion
        #region 设置热键
        /// <summary>
        /// 设置热键
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetHotMenuDataModel> SetHotMenu(SetHotMenuModel model);

        #endregion
        #region 设置等级切换
        /// <summary>
        /// 设置等级切换
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<ChangePriceTagDataModel> ChangePriceTag(ChangePriceTagModel model);
        #endregion
        #region AI称重
        /// <summary>
        /// 处理称重数据
        /// </summary>
        Response<SettingWeightModel> SettingAIWeigh(SettingWeightModel model);

        //设置图片
        Response<object> SettingAIUpload(string fileName, string id, string picFileName);
        //获取菜谱列表
        Response<List<AiItem>> SettingAIItem();
        //获取菜谱配置
        Response<AiDownLoadModel> SettingAIDownloadList(string id);
        //图片下载
        Response<AiDownLoadModel> SettingAIDownload(string filePath,string id);
        
        #endregion

        #region 消息通知
        /// <summary>
        /// 消息-消息查询
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        Response<MessageInfoModel> MessageQuerry(int pageSize, int pageIndex);
        /// <summary>
        /// 消息-已读消息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> MessageSave(MessageSaveModel model);
        #endregion

        #region AI验货
        /// <summary>
        /// 验证AI是否开启
        /// </summary>
        Response<SettingAIValid> OpenAIValid(string token);
        /// <summary>
        /// 验证Mis系统流水模式
        /// </summary>
        Response<UnionPaySettingDataModel> OpenMisValid(string token, string misFlowModeOpen);
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns></returns>
        Response<object> UploadPreItem(string token);
        #endregion

        #region 双屏广告

        /// <summary>
        /// 设置双屏广告参数
        /// </summary>
        /// <returns></returns>
        Response<DoubleScreenSetModel> SetDoubleScreenInfo(string operate, string req_data = null, string scope = null);

        /// <summary>
        /// 上传双屏广告图片文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="name"></param>
        /// <param name="scene"></param>
        /// <returns></returns>
        Response<string> UploadImgFile(byte[] file, string name, string scene = "");

        #endregion

        #region 更新与切店
        /// <summary>
        /// 切店(重启程序)
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<RestartDataModel> Restart(string token);
        #endregion

        #region 钱箱
        /// <summary>
        /// 钱箱
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<CashboxDataModel> Cashbox(string token);
        #endregion

        #region 盘点

        /// <summary>
        /// 线下-新增商品明细
        /// </summary>
        Response<List<BatchListModel>> Inventory_GetBatchList(string token);

        /// <summary>
        /// 线下-盘点单列表 
        /// </summary>
        Response<InventoryListModel> Inventory_GetList(string token, string type, string date);

        /// <summary>
        /// 获取盘点基本信息
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_no"></param>
        Response<InventoryInfoModel> Inventory_GetInfo(string token, string order_no);

        /// <summary>
        /// 开始盘点
        /// </summary>
        /// <param name="batch_no"></param>
        /// <param name="order_no"></param>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Start(string token, string batch_no = null, string order_no = null);

        /// <summary>
        /// 退出盘点
        /// </summary>
        /// <returns></returns>
        Response<InventoryExitModel> Inventory_Exit(string token);


        /// <summary>
        /// 更新 商品盘点录入
        /// </summary>
        /// <returns></returns>
        Response<InputGoodsDataModel> Inventory_AddGoods(InputModel model);

        /// <summary>
        /// 盘点 商品盘点录入列表
        /// </summary>
        /// <returns></returns>
        Response<CartDataModel> Inventory_GetGoodsList(string token);

        /// <summary>
        /// 盘点 行商品
        /// </summary>
        /// <returns></returns>
        Response<object> Inventory_PageGoodsJumpPage(string token, string operate);

        /// <summary>
        /// 盘点 商品删除
        /// </summary>
        /// <returns></returns>
        Response<object> Inventory_GoodsOperate(OperateModel model);

        /// <summary>
        /// 盘点 提交
        /// </summary>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Submit(string token);

        /// <summary>
        /// 盘点 清空
        /// </summary>
        /// <returns></returns>
        Response<object> Inventory_AllDelete(string token);

        /// <summary>
        /// 盘点 打印
        /// </summary>
        /// <returns></returns>
        Response<InventoryInfoModel> Inventory_Print(string token);

        /// <summary>
        /// 盘点 行商品
        /// </summary>
        /// <returns></returns>
        Response<object> Inventory_RowGoodsJumpPage(OrderRowModel model);


        /// <summary>
        /// 校验是否可以发起盘点（是否存在作业中的批量盘点）
        /// </summary>
        Response<InventoryEnabledModel> Inventory_Enabled(string token);

        /// <summary>
        /// 查询商品盘点使用
        /// </summary>
        /// <param name="queryItemModel"></param>
        /// <returns></returns>
        Response<QueryItemDataModel> InventoryItem(QueryItemModel queryItemModel);

        /// <summary>
        /// 按条形码查询商品(预设品项)
        /// </summary>
        /// <param name="queryItemModel"></param>
        /// <returns></returns>
        Response<QueryItemDataModel> PresetQueryItem(QueryItemModel queryItemModel);
        /// <summary>
        /// 按条形码查询商品(预设品项)
        /// </summary>
        Response<QueryPresetItemResultModel> GetPresetList(QueryPreItemModel queryItemModel);

        /// <summary>
        /// Takes the same QueryPreItemModel and returns the same result type as GetPresetList and
        /// GetTabItems. Callers can render the results of all three with one handler.
        /// </summary>
        Response<QueryPresetItemResultModel> GetHotList(QueryPreItemModel queryItemModel);
        /// <summary>
        /// 根据tabno获取预设品项
        /// </summary>
        Response<QueryPresetItemResultModel> GetTabItems(QueryPreItemModel queryItemModel);
        /// <summary>
        /// 获取类别列表
        /// </summary>
        Response<PresetItemTabsResultModel> GetTabsInfoList();
        /// <summary>
        /// 获取类别列表：1.预设品项；2.末级类别
        /// </summary>
        Response<PresetItemTabsResultModel> GetPresetItemTabs(string tab_type);
        /// <summary>
        /// 获取截止类别列表
        /// </summary>
        Response<PresetItemTabsResultModel> GetEndTabsInfoList(string tab_no);
        #endregion

        #region 热键

        /// <summary>
        /// 获取工装使用热键设置
        /// </summary>
        /// <returns></returns>
        Response<HotKeyFuncsModel> GetHotkey(HotKeyRequestModel model);

        /// <summary>
        /// 获取默认热键
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<HotKeyFuncsModel> GetDefaultHotkey(string token);

        /// <summary>
        /// 获取工装使用清单
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<HotKeyClsInfo>> GetWorkplaceHotkey(string token);


        #endregion


        #region 预设品项-自定义预设

        /// <summary>
        /// 添加预设菜谱（宣传）
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<SetHotMenuAddDataModel> SettingHotMenuAdd(SetHotMenuModel model);

        #endregion

        #region 预设品项-练习模式

        /// <summary>
        /// 预设品项-练习模式
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PracticeResultModel> ChangePractice(string token);

        #endregion

        #region 设置自定义热键
        /// <summary>
        /// 设置自定义热键
        /// </summary>
        /// <returns></returns>
        Response<HotKeyClsInfo> SaveHotkey(HotKeyRequestModel model);

        /// <summary>
        /// 获取我的个性配置列表
        /// </summary>
        /// <returns></returns>
        Response<HotKeySetting> GetHotkeyList(string token);

        /// <summary>
        /// 执行应用
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<object> ApplyHotkey(HotKeyRequestModel model);
        #endregion

        #region 外卖订单

        /// <summary>
        /// 获取tab栏所有分类
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<TakeCatalogueDataModel> GetTakeOrderStatusList(string token);
        /// <summary>
        /// 切换订单状态
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<TakeCatalogueDataModel> TakeCatalogue(string token, string order_type);
        /// <summary>
        /// 切换分类列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        Response<TakeOrderListDataModel> TakeOrderList(TakeOrderListModel model);
        /// <summary>
        /// 订单详情
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <returns></returns>
        Response<DeliveryOrderDetailModel> GetOrderDetail(string token, string order_id);
        /// <summary>
        /// 订单节点
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <returns></returns>
        Response<OrderNodeModel> GetOrderNode(string token, string order_id);
        /// <summary>
        /// 获取外卖配置
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<TakeoutConfigModel> GetTakeoutConfig(string token);
        /// <summary>
        /// 外卖订单操作
        /// </summary>
        /// <param name="token"></param>
        /// <param name="order_id"></param>
        /// <param name="operate"></param>
        /// <returns></returns>
        Response<object> GetTakeoutOrderChange(string token, string order_id, string operate, string express_code = null, string delivery_type = null, string refund_type = null);

        /// <summary>
        /// 清除退货明细
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> ClearReturnGoodsDetails(string token);
        /// <summary>
        /// 退货打印
        /// </summary>
        /// <returns></returns>
        Response<TakeOrdernewDataPrintModel> TakeOrdernewPrint(TakeOrdernewPrintModel model);

        #region 外卖订单换货
        /// <summary>
        /// 换货列表
        /// </summary>
        Response<TakeExchangeGoodsDataModel> TakeOrderChangeItemList(string order_id);
        /// <summary>
        /// 子单商品查询
        /// </summary>
        Response<TakeExchangeAmtScope> TakeOrderChangeItemAmtScope(string order_id, string item_id);
        /// <summary>
        /// 订单商品查询
        /// </summary>
        Response<TakeSearchGoods> TakeOrderSearchItem(string code);
        /// <summary>
        /// 换货设置
        /// </summary>
        Response<object> TakeOrderChangeItem(string data);

        #endregion
        #endregion

        #region 门店点单
        /// <summary>
        /// Needs only the token, and the data returned is untyped.
        /// </summary>
        Response<object> GetStoreOrder(string token);
        /// <summary>
        /// The method and model names start in lower case. Keep them exactly as written, because
        /// implementations and callers bind to these names.
        /// </summary>
        Response<getStoreItemsDataModel> getStoreItems(getStoreItemsModel model);
        #endregion

        #region 外卖退货
        /// <summary>
        /// 退货
        /// </summary>
        Response<object> RefundPart(string token, string order_id, string reason, string refund_type, string platform_id);

        /// <summary>
        /// 退货明细
        /// </summary>
        Response<TakeoutReturnDetailsModel> ReturnGoodsDetails(string token, string order_id, string operate = null, string line_id = null, string item_id = null, string qty = null);

        /// <summary>
        /// 退货商品搜索
        /// </summary>
        Response<TakeoutReturnDetailsModel> SearchReturnGoodsDetails(string token, string order_id, string keyword);


        #endregion

        #region 外卖通知
        /// <summary>
        /// 获取websocket信息
        /// </summary>
        Response<WebSocketInfoModel> GetWebSocketInfo(string token);

        #endregion

        #region 订单整单折扣
        /// <summary>
        /// 获取整单折扣信息
        /// </summary>
        /// <param name="model"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        Response<WholeOrderDiscountResultModel> WholeDiscount(WholeOrderDiscountModel model, int timeout = 0);
        #endregion

        #region 小票打印
        /// <summary>
        /// 外卖订单小票打印
        /// </summary>
        /// <returns></returns>
        Response<TakePrintTemplateDataModel> TakePrintTemplate(string token, string orderid, string is_manual = "");

        #endregion

        #region 订单查询


        #region 订单查询列表与筛选

        /// <summary>
        /// 开始订单查询
        /// </summary>
        Response<OrderQueryTimeLineModel> StartOrderQuery(string token);

        /// <summary>
        /// 查询时间节点订单数量列表
        /// </summary>
        Response<OrderQueryListModel> GetOrderQueryList(string token, string order_time, string order_type, string keyword, string card_mode);

        /// <summary>
        /// 订单切换
        /// </summary>
        Response<object> OrderQueryList_Row(string token, string operate);

        /// <summary>
        /// 翻页
        /// </summary>
        Response<object> OrderQueryList_Page(string token, string operate);

        #endregion

        /// <summary>
        /// 获取时间操作列表
        /// </summary>
        Response<OrderQueryTimeLineModel> GetTimeLine(string token);

        /// <summary>
        /// 获取充值卡订单详情
        /// </summary>
        Response<OrderQueryRechargeDetailModel> GetRechargeDetail(string token, string order_id);

        /// <summary>
        /// 充值卡订单同步
        /// </summary>
        Response<object> UploadOrder(string token, string type);

        /// <summary>
        /// 充值卡订单补打小票
        /// </summary>
        Response<PayDataModel> GetRechargeReprint(string token, string id);

        /// <summary>
        /// 存储待同步订单
        /// </summary>
        Response<object> SyncOrder(string token);
        /// <summary>
        /// 获取待同步订单列表
        /// </summary>
        Response<OrderQuerySyncListModel> GetSyncList(string token, string type);
        #endregion

        #region 补打小票增加积分卡订单补打小票
        /// <summary>
        /// 积分订单补打
        /// </summary>
        Response<QueryOrderDetailResultModel> QueryOrderDetail(QueryOrderDetailModel model);
        /// <summary>
        /// 门店行商品订单补打
        /// </summary>
        Response<QueryStoreInfoResultModel> QueryStoreInfo(QueryStoreInfoModel model);
        /// <summary>
        /// 换货订单补打
        /// </summary>
        Response<QueryExChangeOrderInfoResultModel> QueryExChangeOrderInfo(QueryExChangeOrderInfoModel model);
        /// <summary>
        /// 退卡订单补打
        /// </summary>
        Response<OrderRefundCardDetailModel> GetRefundCardDetail(string token, string order_id);
        #endregion

        #region 积分订单待同步

        /// <summary>
        /// 获取积分订单待同步数
        /// </summary>
        Response<object> GetWaitSyncCount(string token);
        #endregion

        #region 充值卡订单详情


        #region 会员充值卡补打小票充值卡详情
        /// <summary>
        /// 会员充值卡补打小票充值卡详情
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<QueryStoreInfoResultModel> GetCreditDetail(string token, string order_id);
        #endregion

           
        #endregion
        #region  银商参数
        /// <summary>
        /// 银商参数
        /// </summary>
        /// <returns></returns>
        Response<UnionPaySettingDataModel> UnionPaySetting(UnionPaySettingModel model);
        /// <summary>
        /// Takes the same UnionPaySettingModel as UnionPaySetting but returns
        /// CustomPaySettingDataModel. One request model serves both settings screens.
        /// </summary>
        Response<CustomPaySettingDataModel> CustomPaySetting(UnionPaySettingModel model);
        /// <summary>
        ///云闪付-商户接过
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<PreUnionPayDataModel> PreUnionPay(string token, string operate, string scene = "", string way = "");

        #endregion

        #region 预设PTL回写
        /// <summary>
        /// 预设PTL回写
        /// </summary>
        /// <returns></returns>
        Response<PreItemAddResultModel> PreItemAdd(PreItemAddModel model);


        #endregion

        #region PC远程称重设备接口
        /// <summary>
        /// 设备接口1.1求解重量接口
        /// </summary>
        /// <returns></returns>
        Response<SettingWeightResultModel> SettingWeight(SettingWeightModel model);

        /// <summary>
        /// Takes QueryItemModel, the same request type used by QueryItem, InventoryItem and
        /// PresetQueryItem. The result type is specific to PLU lookup.
        /// </summary>
        Response<QueryItemPluResultModel> ItemPlu(QueryItemModel model);

        /// <summary>
        /// Uses its own request and result models. Nothing else in this interface shares them.
        /// </summary>
        Response<OtherDeviceDataModel> OtherDevice(OtherDeviceModel model);
        #endregion

        #region 商品赠送
        /// <summary>
        /// 获取赠品分组
        /// </summary>
        /// <returns></returns>
        Response<GiveGroupDataModel> GiveGroup(string token, string scene);
        /// <summary>
        /// 赠送订单商品列表
        /// </summary>
        /// <returns></returns>
        Response<GiveListItemDataModel> GiveListItem(GiveListItemModel model);
        /// <summary>
        /// 切换赠送订单分组
        /// </summary>
        /// <returns></returns>
        Response<object> GiveRow(string token, string operate, string scene);


        /// <summary>
        /// Returns the same ExchangeGiftItemDataModel as GiveSearch, so search results and exchange
        /// results can be shown through the same view.
        /// </summary>
        Response<ExchangeGiftItemDataModel> ExchangeGive(ExchangeGiveModel model);

        /// <summary>
        /// The result is untyped. Paging state is carried in ExchangeGivePageModel.
        /// </summary>
        Response<object> ExchangeGivePage(ExchangeGivePageModel model);

        /// <summary>
        /// Takes only the token, unlike ExchangeGiveConfirm, which also needs scene and type. Both
        /// return ExchangeGiveConfirmDataModel.
        /// </summary>
        Response<ExchangeGiveConfirmDataModel> ManualGiveConfirm(string token);

        /// <summary>
        /// Scene and type are free strings. Values the implementation does not accept are reported
        /// through the Response.
        /// </summary>
        Response<ExchangeGiveConfirmDataModel> ExchangeGiveConfirm(string token, string scene, string type);

        /// <summary>
        /// The keyword and scene are passed as plain strings. The result type is the same one
        /// ExchangeGive returns.
        /// </summary>
        Response<ExchangeGiftItemDataModel> GiveSearch(string token, string keyword, string scene);

        #endregion

        #region 礼品券赠送订单
        /// <summary>
        /// 礼品券赠送领取订单列表
        /// </summary>
        /// <returns></returns>
        Response<GiftCouponListModel> GiftCouponQuery(string token, string vipno);
        /// <summary>
        /// 领取礼品券
        /// </summary>
        /// <returns></returns>
        Response<GiftCouponListModel> GiftCouponSelect(string token, string code, string is_select);

        #endregion

        #region 代销商品发卡流程
        /// <summary>
        /// 代销商品发卡流程/列表展示
        /// </summary>
        Response<StoreItemModel> GetStoreItemChilders(string token, string code);

        /// <summary>
        /// 代销商品发卡流程/发卡详情
        /// </summary>
        Response<PayStoreItemModel> PayStoreItemChilders(string token, string id);

        /// <summary>
        /// 代销商品发卡代购
        /// </summary>
        Response<object> PayStoreItem(string token, string json);

        #endregion

        #region 会员开卡流程
        /// <summary>
        /// 获取会员开卡详情
        /// </summary>
        /// <returns></returns>
        Response<CardVipModel> VipOpenCard(VipOpenCardModel model);

        /// <summary>
        /// 会员积分兑换
        /// </summary>
        Response<VipChangeIntegralDataModel> VipChangeIntegral(VipChangeIntegralModel model);
        #endregion

        #region 积分会员打印

        /// <summary>
        /// 积分兑换会员打印
        /// </summary>
        /// <returns></returns>
        Response<VipChangeIntegralDataModel> VipIntegralReprint(VipChangeIntegralModel model);
        #endregion
        #region 换货

        /// <summary>
        /// 换货选择原订单
        /// </summary>
        Response<object> ExChangeOrder(string token);

        /// <summary>
        /// 获取换货物品列表
        /// </summary>
        Response<ExChangeGoodsListDataModel> ExChangeGoodsList(ExChangeGoodsListModel exChangeGoodsListModel);

        /// <summary>
        /// 换货选择新商品
        /// </summary>
        Response<object> ExChangeOrderInput(ExChangeGoodsQueryModel exChangeGoodsQueryModel);

        /// <summary>
        /// 换货预览
        /// </summary>
        Response<ExChangeOrderDetailDataModel> ExChangeOrderDetail(string token);
        #endregion

        #region 银行卡支付渠道
        /// <summary>
        /// 任意银行卡支付渠道
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<OrderCartListModel>> GetUnionPayCashInfo(string token);

        #endregion
        #region 获取打印模板列表
        /// <summary>
        /// 获取打印模板列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<TemlateDataModel>> GetDelList(string token);
        #endregion
        #region 删除和取消删除模板
        /// <summary>
        /// 删除和取消默认模板
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate"></param>
        /// <param name="nos"></param>
        /// <returns></returns>
        Response<object> DelTemlate(string token, string operate, string nos);
        #endregion
        #region 获取打印任务列表
        /// <summary>
        /// 获取打印任务列表
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<TemlateDataModel>> GetDelPrintList(string token);
        #endregion
        #region 删除和取消打印机
        /// <summary>
        /// 删除和取消打印
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operate"></param>
        /// <param name="nos"></param>
        /// <returns></returns>
        Response<object> DelPrintTemlate(string token, string operate, string nos);
        #endregion
        #region 获取打印任务
        /// <summary>
        /// 获取打印任务
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<List<PrinterSettingInfo>> GetPrintList(string token);
        #endregion
        #region 外链
        /// <summary>
        /// 外链
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Response<ExternalPathData> ExternalPath(ExternalPathRequest request);

        /// <summary>
        /// Returns a plain string rather than a Response, so there is no error channel here.
        /// Callers must handle whatever value comes back without a status to check.
        /// </summary>
        string GetWebCommonBaseUrl();

        #endregion

        #region 预设混合模式：预览
        /// <summary>
        /// Returns the same tab result type as GetTabsInfoList, so preview tabs and normal tabs can
        /// share rendering.
        /// </summary>
        Response<PresetItemTabsResultModel> GetPresetItemPreviewTabList(string token);

        /// <summary>
        /// Needs only the token, and the settings come back as PreSettingModel.
        /// </summary>
        Response<PreSettingModel> GetPresetItemPreviewSetting(string token);

        /// <summary>
        /// tab_end is optional and defaults to null. Leaving it out sends only the top-level tab.
        /// </summary>
        Response<QueryPresetItemResultModel> GetPresetItemPreviewItemList(string token, string tab, string tab_end = null);

        /// <summary>
        /// tab_no is optional and defaults to null. The operate and value strings are interpreted
        /// by the implementation.
        /// </summary>
        Response<PreOperateModel> GetPresetItemPreviewOperate(string token, string operate, string value, string tab_no = null);

        /// <summary>
        /// Takes the class number as cls_no, not a tab number, even though the result holds end
        /// tabs.
        /// </summary>
        Response<PresetItemEndTabs> GetPresetItemPreviewEndtab(string token, string cls_no);
        #endregion

        #region 商品/热键预设混合模式：硬菜管理
        /// <summary>
        /// value is optional and defaults to null. It is needed only for operations that carry a
        /// value.
        /// </summary>
        Response<PresetItemPreviewAddDataModel> GetPresetItemPreviewAddOperate(string token, string operate, string value = null);

        /// <summary>
        /// The level is passed as a string. The result is a list, which may be empty.
        /// </summary>
        Response<List<LevelInfo>> GetPresetItemPreviewAddFirstTab(string token, string level);

        /// <summary>
        /// Filters by cls_no. Like the first-tab call, it returns a list of LevelInfo.
        /// </summary>
        Response<List<LevelInfo>> GetPresetItemPreviewAddEndTab(string token, string cls_no);

        /// <summary>
        /// cls_no_end is optional and defaults to null. Leaving it out queries by the first-level
        /// class only.
        /// </summary>
        Response<List<PresetPriviewItemInfo>> GetPresetItemPreviewAddItem(string token, string cls_no, string cls_no_end = null);

        /// <summary>
        /// The lookup key is a code string. The result is a list, which may be empty.
        /// </summary>
        Response<List<PresetPriviewItemInfo>> GetPresetItemGradeList(string token, string code);
        #endregion

        #region 装箱模式
        /// <summary>
        /// Takes no token, only the code, unlike most calls in this interface.
        /// </summary>
        Response<GoodsBoxModel> GetBoxList(string code);

        /// <summary>
        /// Quantity and box number are passed as strings, so callers must format them. Parsing
        /// happens in the implementation. No token is sent.
        /// </summary>
        Response<PackBoxModel> AddBoxGoods(string code, string qty,string box_no);
        #endregion
        #region 企业版收银机IC卡管理

        /// <summary>
        /// 切换会员卡
        /// </summary>
        /// <returns></returns>
        Response<QueryVipMDetailModel> ChangeICCardVipData(ChangeICCardModel model);
        #endregion
        #region 桌台点单
        /// <summary>
        /// Needs only the token, and the result is untyped.
        /// </summary>
        Response<object> PayInStart(string token);

        /// <summary>
        /// Returns the list used by the other pay-in calls. It takes only the token.
        /// </summary>
        Response<PayInDataModel> GetPayInList(string token);

        /// <summary>
        /// Takes no token. The line is identified by line_id alone, and type and value are free
        /// strings.
        /// </summary>
        Response<object> EditPayable(string line_id, string type, string value);

        /// <summary>
        /// Returns PayInRefreshDataModel, not the PayInDataModel that GetPayInList returns.
        /// </summary>
        Response<PayInRefreshDataModel> RefreshPayInList(string token);

        /// <summary>
        /// is_append is a string flag, not a bool. Its accepted values are set by the
        /// implementation.
        /// </summary>
        Response<PayInConfirmDataModel> PayInListConfirm(string token, string is_append);

        /// <summary>
        /// Needs only the token, and the result is untyped.
        /// </summary>
        Response<object> PayInListExit(string token);

        /// <summary>
        /// is_reprint is a string flag, not a bool. The print data comes back as PayDataModel.
        /// </summary>
        Response<PayDataModel> PayInListPrint(string token, string is_reprint);
        #endregion
        #region 进场验卡
        /// <summary>
        /// 会员开卡流程
        /// </summary>
        /// <returns></returns>
        Response<CardVipModel> ReplaceCardVipData(ReplaceCardModel model);

        /// <summary>
        /// The model type name is spelled SwipValidateModel, while the method is SwipeValidate.
        /// Keep both names exactly as written.
        /// </summary>
        Response<object> SwipeValidate(SwipValidateModel model);
        #endregion
        #region 退卡流程
        /// <summary>
        /// 退卡流程查询会员信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Response<object> RefundCardOrder(string token);
        /// <summary>
        /// 查询会员信息
        /// </summary>
        Response<RefundCardVipInfo> RefundCardVipData(RefundCardVIPModel model);
        #endregion

        #region 分享设置
        /// <summary>
        /// 扫描分享设置二维码
        /// </summary>
        Response<ShareSettingDataModel> ShareQrcodeScan(string code);

        /// <summary>
        /// 设置分享码
        /// </summary>
        Response<ShareSettingDataModel> ShareSetting(ShareSettingRequestModel model);

        /// <summary>
        /// 获取分享设置列表
        /// </summary>
        Response<List<ShareSettingListModel>> ShareSettingList(string code, string way);

        /// <summary>
        /// 获取分享码详情
        /// </summary>
        Response<ShareSettingDataModel> ShareSettingDetail(string code);
        #endregion
    }
}
