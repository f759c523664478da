/*
 * Wires the cashier module into the application. RegisterTypes fills the container with dialog
 * view and view-model pairs, region-navigable views and three shared helper services.
 * OnInitialized then resolves the region manager and navigates the region named MainViewRegion to
 * one of two cashier screens, chosen only by GlobalClass.IsNewUI. The strings passed there must
 * match the names under which CashView and CashierView are registered, so the two methods have to
 * change together when either view is renamed. The module object holds no state of its own, and
 * everything shared lives in the container.
 */
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Ioc;
using J.Wpf.Regions;
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.CommonDialog;
using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.CashierModule.ViewModels.CommonDialog.ProductEntry;
using K.CashierModule.ViewModels.CommonDialog.Workbench;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.ViewModels.Dialogs.AddVIP;
using K.CashierModule.ViewModels.Dialogs.ChangeICCard;
using K.CashierModule.ViewModels.Dialogs.DebtPending;
using K.CashierModule.ViewModels.Dialogs.ExChangeGoods;
using K.CashierModule.ViewModels.Dialogs.Integraldump;
using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
using K.CashierModule.ViewModels.Dialogs.OrderRemark;
using K.CashierModule.ViewModels.Dialogs.Recharge;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.CashierModule.ViewModels.Dialogs.Take;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.CommonDialog;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.Pay;
using K.CashierModule.Views.CommonDialog.ProductEntry;
using K.CashierModule.Views.CommonDialog.Workbench;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.AddVIP;
using K.CashierModule.Views.Dialogs.ChangeICCard;
using K.CashierModule.Views.Dialogs.DebtPending;
using K.CashierModule.Views.Dialogs.ExchangeGoods;
using K.CashierModule.Views.Dialogs.Integraldump;
using K.CashierModule.Views.Dialogs.OrderInquiry;
using K.CashierModule.Views.Dialogs.OrderRemark;
using K.CashierModule.Views.Dialogs.Recharge;
using K.CashierModule.Views.Dialogs.SettingView;
using K.CashierModule.Views.Dialogs.Store;
using K.CashierModule.Views.Dialogs.Take;
using K.CashierModule.Views.Dialogs.Vip;
using K.CashierModule.Views.V2;
using K.Core.Common;


namespace K.CashierModule
{
    /// <summary>
    /// Anything that loads this module by name must use exactly the CashierModule string given
    /// here, and the module is flagged OnDemand.
    /// </summary>
    [Module(ModuleName = "CashierModule", OnDemand = true)]
    public class CashierModule : IModule
    {
        /// <summary>
        /// Uses the container only to reach the region manager, then issues a single navigation
        /// request. It passes no callback and never inspects the navigation result, so a failed
        /// navigation is not reported from here.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The region manager is held only in a local, so the module keeps no reference to it
            // after this method returns.
            var regionManager = containerProvider.Resolve<IRegionManager>();

            // The indexer lookup depends on the host having defined a region with exactly this
            // name before the module initializes, because the navigation below has no other
            // target.
            var region = regionManager.Regions["MainViewRegion"];

            // Example: with IsNewUI true the main region shows CashView, and with false it shows
            // CashierView. The flag is read only at this moment, so changing it later does not
            // swap a screen that is already shown.
            if (GlobalClass.IsNewUI)
            {
                // This string matches the class name CashView, which is registered for navigation
                // below without an explicit key. Renaming the class without updating this string
                // would break the match.
                region.RequestNavigate("CashView");
            }
            else
            {
                // The same rule applies here: this string matches the CashierView class registered
                // below without a key, and it is the fallback whenever IsNewUI is false.
                region.RequestNavigate("CashierView");
            }
        }

        /// <summary>
        /// Only records registrations. Apart from what the container does for the three singletons,
        /// nothing here creates a view or view model. Views registered with RegisterDialog are
        /// opened as dialogs, while views registered with RegisterForNavigation are shown by
        /// navigating a region to them, so callers must use the matching mechanism for each view.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            //支付确认页面
            containerRegistry.RegisterDialog<PaymentView, PaymentViewModel>(null, true);

            //充值支付页面
            containerRegistry.RegisterDialog<RechargePaymentView, RechargePaymentViewModel>();

            //修改销售商品
            containerRegistry.RegisterDialog<ModifySaleItemView, ModifySaleItemViewModel>(null, true);

            //查询商品列表
            containerRegistry.RegisterDialog<QueryItemView, QueryItemViewModel>();

            //查询优惠信息
            containerRegistry.RegisterDialog<QueryVipView, QueryVipViewModel>();

            // Like the payment confirmation and sale-item dialogs above, this registration passes
            // null and true instead of using the argument-free overload. These three are the only
            // dialogs in this method registered that way.
            containerRegistry.RegisterDialog<PayWaitDialog, PayWaitDialogViewModel>(null, true);

            //搁置小票弹窗
            containerRegistry.RegisterDialog<HoldView, HoldViewModel>();

            //更多功能弹窗
            containerRegistry.RegisterDialog<MoreDialog, MoreDialogViewModel>();

            // General prompt, warning, settings and about dialogs. Each call binds one view class
            // to the view model paired with it when the dialog is shown.
            containerRegistry.RegisterDialog<TipsExDialog, TipsExDialogViewModel>();
            containerRegistry.RegisterDialog<TradeWarningDialog, TradeWarningDialogViewModel>();
            containerRegistry.RegisterDialog<SettingDialog, SettingDialogViewModel>();
            containerRegistry.RegisterDialog<AboutDialog, AboutDialogViewModel>();

            // Refund detail and manual item entry dialogs. The pairing between view and view model
            // comes only from these type arguments.
            containerRegistry.RegisterDialog<RefundGoodDetailView, RefundGoodDetailViewModel>();
            containerRegistry.RegisterDialog<InputItemInfoDialog, InputItemInfoDialogViewModel>();


            // Payment-method dialogs (refund, custom, member, bank, gift, voucher) and their
            // success, failure and timeout prompts. Each pair is independent, so adding a payment
            // type means adding one more line here with its view and view model.
            containerRegistry.RegisterDialog<RefundPayView, RefundPayViewModel>();
            containerRegistry.RegisterDialog<CustomPayView, CustomPayViewModel>();
            containerRegistry.RegisterDialog<PayVipView, PayVipViewModel>();
            containerRegistry.RegisterDialog<SettlementDialog, SettlementDialogViewModel>();
            containerRegistry.RegisterDialog<TextKeyInfoDialog, TextKeyInfoDialogViewModel>();
            containerRegistry.RegisterDialog<VipPayPwdView, VipPayPwdViewModel>();
            containerRegistry.RegisterDialog<BankPayView, BankPayViewModel>();
            containerRegistry.RegisterDialog<XddPayView, XddPayViewModel>();
            containerRegistry.RegisterDialog<GiftPayView, GiftPayViewModel>();
            containerRegistry.RegisterDialog<VoucherView, VoucherViewModel>();
            containerRegistry.RegisterDialog<ComfirmTipsDialog, ComfirmTipsDialogViewModel>();
            containerRegistry.RegisterDialog<PlanDetailsView, PlanDetailsViewModel>();
            containerRegistry.RegisterDialog<PayFailDialog, PayFailDialogViewModel>();
            containerRegistry.RegisterDialog<PaySuccessDialog, PaySuccessDialogViewModel>();
            containerRegistry.RegisterDialog<RefundPaySuccessDialog, RefundPaySuccessDialogViewModel>();
            containerRegistry.RegisterDialog<PayInView, PayInViewModel>();
            containerRegistry.RegisterDialog<PayTimeoutDialog, PayTimeoutDialogViewModel>();
            containerRegistry.RegisterDialog<ScanOrderDialog, ScanOrderDialogViewModel>();
            // The view model is written with its ViewModels.Dialogs namespace, which pins this
            // exact type even if another imported namespace declares the same name.
            containerRegistry.RegisterDialog<ManualConfirmDialog, ViewModels.Dialogs.ManualConfirmDialogViewModel>();
            containerRegistry.RegisterDialog<DutyDateChangeView, DutyDateChangeViewModel>();
            containerRegistry.RegisterDialog<DeliveryListView, DeliveryListViewModel>();
            containerRegistry.RegisterDialog<CouponReasonView, CouponReasonViewModel>();
            containerRegistry.RegisterDialog<VipPayListEditDialog, VipPayListEditDialogViewModel>();
            containerRegistry.RegisterDialog<ElectricChangeSaveView, ElectricChangeSaveViewModel>();
            containerRegistry.RegisterDialog<LoadingView, LoadingViewModel>();
            // The view and view model here do not share a name stem, which shows that the binding
            // depends only on the two type arguments and not on naming.
            containerRegistry.RegisterDialog<ModifyItemDialog, ModifyItemViewModel>();

            containerRegistry.RegisterDialog<VipPayFailView, VipPayFailViewModel>();
            containerRegistry.RegisterDialog<VoucherPayFailView, VoucherPayFailViewModel>();
            containerRegistry.RegisterDialog<ScaleTypeListView, ScaleTypeListViewModel>();
            containerRegistry.RegisterDialog<RechargeSuccessView, RechargeSuccessViewModel>();


            // Newer member query, recharge loading, card list, whole-order discount and
            // discount-detail dialogs, registered in the same way as the groups above.
            containerRegistry.RegisterDialog<QueryVipNewView, QueryVipNewViewModel>();
            containerRegistry.RegisterDialog<RechargeLoading, RechargeLoadingViewModel>();
            containerRegistry.RegisterDialog<UnionPayListView, UnionPayListViewModel>();
            containerRegistry.RegisterDialog<WholeOrderDiscountView, WholeOrderDiscountViewModel>();
            containerRegistry.RegisterDialog<CashierDiscountDetail, CashierDiscountDetailViewModel>();
            containerRegistry.RegisterDialog<ModifyPayPasswordSuccessVIew, ModifyPayPasswordSuccessVIewModel>();

            containerRegistry.RegisterDialog<PosSaveView, PosSaveViewModel>();
            containerRegistry.RegisterDialog<ShowMessageView, ShowMessageViewModel>();
            containerRegistry.RegisterDialog<TakeOrderNewView, TakeOrderNewViewModel>();

            // Refund-plan selection and points-transfer dialogs.
            containerRegistry.RegisterDialog<SelectRefundPlanView, SelectRefundPlanViewModel>();
            containerRegistry.RegisterDialog<IntegralDumpView, IntegralDumpViewModel>();

            #region 库存批次
            //库存批次详情
            containerRegistry.RegisterDialog<BatchInventoryDetailView, BatchInventoryDetailViewModel>();
            //批次列表
            containerRegistry.RegisterDialog<BatchInventoryBrowseView, BatchInventoryBrowseViewModel>();
            //搜索框
            containerRegistry.RegisterDialog<BatchInventorySelectView, BatchInventorySelectViewModel>();
            //新版-库存批次详情
            containerRegistry.RegisterDialog<V2BatchInventoryDetailView, V2BatchInventoryDetailViewModel>();
            #endregion


            #region 取单
            // The take-order flow opens every step as a dialog, covering tracking, order detail,
            // the refund variant of the detail, distribution, refund cause, partial takeout
            // refund, exchange and tips.
            containerRegistry.RegisterDialog<TakeOrderDialog, TakeOrderDialogViewModel>();
            containerRegistry.RegisterDialog<OrderTracking, OrderTrackingViewModel>();
            containerRegistry.RegisterDialog<OrderDetail, OrderDetailViewModel>();
            // OrderDetail_Refund is paired with OrderDetailRefundViewModel, so the view and view
            // model names differ by the underscore.
            containerRegistry.RegisterDialog<OrderDetail_Refund, OrderDetailRefundViewModel>();

            containerRegistry.RegisterDialog<DistributionDialog, DistributionDialogViewModel>();
            containerRegistry.RegisterDialog<RefundCauseDialog, RefundCauseDialogViewModel>();
            containerRegistry.RegisterDialog<TakeoutPartRefundDialog, TakeoutPartRefundDialogViewModel>();
            containerRegistry.RegisterDialog<OrderExchangeGoods, OrderExchangeGoodsViewModel>();
            containerRegistry.RegisterDialog<OrderExchangeDetail, OrderExchangeDetailViewModel>();
            containerRegistry.RegisterDialog<OrderExchangeSearch, OrderExchageSearchViewModel>();
            containerRegistry.RegisterDialog<TakeTips, TakeTipsViewModel>();


            // QueryDialog comes from K.Controls.Controls, which is not among the imports, so the
            // view needs its full namespace while its view model resolves from the imported ones.
            containerRegistry.RegisterDialog<K.Controls.Controls.QueryDialog, QueryDialogViewModel>();
            containerRegistry.RegisterDialog<TakeDataTimeSelectView, TakeDataTimeSelectViewModel>();
            #endregion

            #region 订单查询
            // One details dialog for each kind of order (retail, store, recharge, exchange, card
            // refund, debt repayment), plus the inquiry list and upload dialogs.
            containerRegistry.RegisterDialog<OrderInquiryDialog, OrderInquiryDialogViewModel>();
            containerRegistry.RegisterDialog<OrderUploadDialog, OrderUploadDialogViewModel>();
            containerRegistry.RegisterDialog<OrderRetailDetailsView, OrderRetailDetailsViewModel>();
            containerRegistry.RegisterDialog<OrderStoreDetailsView, OrderStoreDetailsViewModel>();
            containerRegistry.RegisterDialog<OrderRechargeDetailsView, OrderRechargeDetailsViewModel>();
            containerRegistry.RegisterDialog<OrderExChangeOrderDetailsView, OrderExChangeOrderDetailsViewModel>();
            containerRegistry.RegisterDialog<OrderRefundCardDetailsView, OrderRefundCardDetailsViewModel>();
            containerRegistry.RegisterDialog<OrderDebtRepaymentDetailsView, OrderDebtRepaymentDetailsViewModel>();
            #endregion

            #region 设置项
            // Settings pages for customer display, dual screen, tickets, hotkey templates,
            // calibration, scanning and default goods, each opened as its own dialog.
            containerRegistry.RegisterDialog<Setting_CustomerDisplayView, Setting_CustomerDisplayViewModel>();
            containerRegistry.RegisterDialog<Setting_DoubleScreentView, Setting_DoubleScreentViewModel>();
            containerRegistry.RegisterDialog<Setting_XddView, Setting_XddViewModel>();
            containerRegistry.RegisterDialog<Setting_SmallTicketSettingView, Setting_SmallTicketSettingViewModel>();
            containerRegistry.RegisterDialog<Setting_MoreTemplateHotKeyView, Setting_MoreTemplateHotKeyViewModel>();
            containerRegistry.RegisterDialog<Setting_SaveTemplateHotKeyView, Setting_SaveTemplateHotKeyViewModel>();
            containerRegistry.RegisterDialog<Setting_AIView, Setting_AIViewModel>();
            containerRegistry.RegisterDialog<Setting_CalibView, Setting_CalibViewModel>();
            containerRegistry.RegisterDialog<Setting_QuaCalibView, Setting_QuaCalibViewModel>();
            containerRegistry.RegisterDialog<Setting_ScanView, Setting_ScanViewModel>();
            containerRegistry.RegisterDialog<Setting_DelTemlateView, Setting_DelTemlateViewModel>();
            // The view and the view model are both named Setting_AllTemplateView, and both
            // namespaces are imported. Each type argument is therefore written with its namespace
            // to remove the ambiguity, and the view-model side carries no ViewModel suffix.
            containerRegistry.RegisterDialog<Views.Dialogs.SettingView.Setting_AllTemplateView, ViewModels.Dialogs.SettingView.Setting_AllTemplateView>();
            containerRegistry.RegisterDialog<Setting_DefaultGoodsView, Setting_DefaultGoodsViewModel>();
            containerRegistry.RegisterDialog<Setting_AIStudyView, Setting_AIStudyViewModel>();

            #endregion
            // The newer preset-item dialog is registered separately from the older
            // PresetItemDialog further down, and both stay available.
            containerRegistry.RegisterDialog<PresetItemNewDialog, PresetItemNewDialogViewModel>();

            //短信验证
            containerRegistry.RegisterDialog<SmsVerifyView, SmsVerifyViewModel>();

            // The packing-box dialog stands alone outside any region.
            containerRegistry.RegisterDialog<PackingBoxView, PackingBoxViewModel>();


            #region 添加VIP
            // Adding a member uses three dialogs: the main form, the member classification picker
            // and a date picker.
            containerRegistry.RegisterDialog<AddVIPView, AddVIPViewModel>();
            containerRegistry.RegisterDialog<VIPClassifyView, VIPClassifyViewModel>();
            containerRegistry.RegisterDialog<DateSelectView, DateSelectViewModel>();
            #endregion

            #region 预设商品
            // The older preset-item dialog.
            containerRegistry.RegisterDialog<PresetItemDialog, PresetItemDialogViewModel>();
            #endregion

            // Giveaway dialog.
            containerRegistry.RegisterDialog<GiveDialog, GiveDialogViewModel>();

            #region 储值
            // Stored-value detail and success dialogs, used together with the PaidVipView
            // navigation target registered below.
            containerRegistry.RegisterDialog<PaidVipDetailView, PaidVipDetailViewModel>();
            containerRegistry.RegisterDialog<PaidVipSuccessView, PaidVipSuccessViewModel>();
            #endregion


            #region 付款确认
            // Payment password change dialog. Its success prompt, ModifyPayPasswordSuccessVIew, is
            // registered earlier, and the navigable ModifyPayPasswordView further down.
            containerRegistry.RegisterDialog<ModifyPwdView, ModifyPwdViewModel>();
            #endregion

            // These two take explicit navigation keys, so callers must navigate with WXGuide and
            // ZFBGuide rather than with the class names.
            containerRegistry.RegisterForNavigation<WXGuideView>("WXGuide");
            containerRegistry.RegisterForNavigation<ZFBGuideView>("ZFBGuide");

            // Navigation-only registrations with no view model type given. How these views get
            // their view models is not decided in this method.
            containerRegistry.RegisterForNavigation<RefundTypeView>();
            containerRegistry.RegisterForNavigation<RoundUpView>();
            containerRegistry.RegisterForNavigation<RefundQueryView>();
            containerRegistry.RegisterForNavigation<RefundItemListView>();

            // The two main cashier screens. OnInitialized navigates to one of them by name, so
            // both must stay registered for either value of IsNewUI to work.
            containerRegistry.RegisterForNavigation<CashierView>();
            containerRegistry.RegisterForNavigation<CashView>();
            // RechargeView is opened as a dialog, unlike the neighbouring navigation
            // registrations.
            containerRegistry.RegisterDialog<RechargeView, RechargeViewModel>();

            //储值补缴展示界面
            containerRegistry.RegisterForNavigation<PaidVipView>();

            //修改支付密码
            containerRegistry.RegisterForNavigation<ModifyPayPasswordView>();
            //补打小票页面
            containerRegistry.RegisterForNavigation<ReprintView>();
            // Card and POS-change screens are navigation targets without an explicit view model.
            containerRegistry.RegisterForNavigation<CardView>();
            //整单让利界面
            containerRegistry.RegisterForNavigation<WholeAllowanceView>();
            // ModifyPosView follows the same navigation-only pattern.
            containerRegistry.RegisterForNavigation<ModifyPosView>();
            //门店收入支出导航页
            containerRegistry.RegisterForNavigation<StoreRevenueAndExpenditureDetailsView>();

            // Registered as singletons, so every view model that resolves Print, BillSettingHelper
            // or DeviceHelper shares one instance. Any state held in these objects is seen across
            // the whole module, and changes to them have to allow for that sharing.
            containerRegistry.RegisterSingleton<Print>();
            containerRegistry.RegisterSingleton<BillSettingHelper>();
            containerRegistry.RegisterSingleton<DeviceHelper>();


            #region 门店收入支出

            // Unlike most navigation registrations above, this one names its view model
            // explicitly.
            containerRegistry.RegisterForNavigation<StoreRevenueView, StoreRevenueViewModel>();

            #endregion 门店收入支出

            #region 开卡
            // Member card opening, points adjustment and gift verification all open as dialogs.
            containerRegistry.RegisterDialog<VipCardOpenView, VipCardOpenViewModel>();
            //积分调整
            containerRegistry.RegisterDialog<VipIntegrAldjustView, VipIntegrAldjustViewModel>();
            //送礼验证
            containerRegistry.RegisterDialog<VipGiftVerificationView, VipGiftVerificationViewModel>();
            #endregion

            #region 换货弹窗
            //换货弹窗
            containerRegistry.RegisterForNavigation<ExchangeTypeView>();
            //修改换货商品
            containerRegistry.RegisterForNavigation<ExchangeGoodsView, ExchangeGoodsViewModel>();
            //查询商品列表
            containerRegistry.RegisterForNavigation<QueryGoodsItemView, QueryGoodsItemViewModel>();
            //现金换货列表
            containerRegistry.RegisterForNavigation<CashGoodsView, CashGoodsViewModel>();
            #endregion

            #region 换卡-新增
            // The card change flow uses both kinds of registration. Type selection and card-number
            // reading are navigable views, while the query and change steps open as dialogs, so
            // code moving between these steps has to switch between the two mechanisms.
            containerRegistry.RegisterForNavigation<ChangeICardTypeView>();
            containerRegistry.RegisterForNavigation<ReadICardNoChangeView, ReadICardNoChangeViewModel>();
            containerRegistry.RegisterDialog<ReadICardQueryView, ReadICardQueryViewModel>();
            containerRegistry.RegisterDialog<ChangeCardView, ChangeCardViewModel>();
            #endregion

            #region 会员修改信息
            //会员修改信息
            containerRegistry.RegisterDialog<VipInfoChangeView, VipInfoChangeViewModel>();
            //验证原卡号
            containerRegistry.RegisterDialog<VipCardNoCheckView, VipCardNoCheckViewModel>();
            #endregion

            // A compact member query dialog, separate from QueryVipView and QueryVipNewView
            // registered above.
            containerRegistry.RegisterDialog<QueryVIPSmallView, QueryVIPSmallViewModel>();

            #region 会员欠款挂单
            //欠款挂单明细
            containerRegistry.RegisterDialog<VipDebtPendingView, VipDebtPendingViewModel>();
            //欠款还款
            containerRegistry.RegisterDialog<VipDebtRepaymentView, VipDebtRepaymentViewModel>();

            #endregion

            #region 消息弹窗
            // Generic message dialog, distinct from ShowMessageView registered earlier.
            containerRegistry.RegisterDialog<MessageView, MessageViewModel>();
            #endregion
            //遗产预设商品修改
            containerRegistry.RegisterDialog<PreItemEditView, PreItemEditViewModel>();
            //读三代身份证
            containerRegistry.RegisterDialog<VipCardOpenRenroniaView, VipCardOpenRenroniaViewModel>();

            //修改商品销售数量界面
            containerRegistry.RegisterDialog<ModifySaleItemAddNumberView, ModifySaleItemAddNumberViewModel>();

            #region 商品录入 

            // Product entry is a navigable view paired with its own view model.
            containerRegistry.RegisterForNavigation<ProductEntryView, ProductEntryViewModel>();

            #endregion

            #region 公用弹窗

            // The same generic dialog pair serves both as the shared common dialog and, in the
            // payment region below, as the deposit payment screen.
            containerRegistry.RegisterDialog<CommonBaseDialog, CommonBaseDialogViewModel>();
            #endregion

            #region 收银支付
            //订金支付界面
            containerRegistry.RegisterDialog<CommonBaseDialog, CommonBaseDialogViewModel>();
            //自定义支付
            containerRegistry.RegisterForNavigation<CustomPayDialog, CustomPayDialogViewModel>();
            //小票自定义支付
            containerRegistry.RegisterForNavigation<CustomTicketPayDialog, CustomTicketPayDialogViewModel>();
            //礼品券支付
            containerRegistry.RegisterForNavigation<GfitPayDialog, GfitPayDialogViewModel>();
            //银行卡支付
            containerRegistry.RegisterForNavigation<BankPayDialog, BankPayDialogViewModel>();
            //抵用券支付
            containerRegistry.RegisterForNavigation<VoucherPayDialog, VoucherPayDialogViewModel>();

            // The payment-method screens in this region are navigation registrations rather than
            // dialogs, so code that shows them must navigate a region to them.
            containerRegistry.RegisterForNavigation<XddPayDialog, XddPayDialogViewModel>();

            containerRegistry.RegisterDialog<TikTokPayDialog, TikTokPayDialogViewModel>();

            // Currency handling uses three dialogs: the multi-currency payment dialog, the change
            // view and the currency picker.
            containerRegistry.RegisterDialog<MultiCurrencyDialog, MultiCurrencyDialogViewModel>();
            containerRegistry.RegisterDialog<MultiCurrencyChangeView, MultiCurrencyChangeViewModel>();
            containerRegistry.RegisterDialog<CurrencySelectView, CurrencySelectViewModel>();
            #endregion

            #region 结账え控制输入框
            //集中控制输入框
            containerRegistry.RegisterForNavigation<ModifySaleNumberView, ModifySaleNumberViewModel>();
            // Each field of a sale line that the central input box can edit (quantity, price,
            // discount, exchange, salesperson, allowance, order discount, bargain) is a separate
            // navigation target with its own view model.
            containerRegistry.RegisterForNavigation<ModifySalePriceView, ModifySalePriceViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleDisView, ModifySaleDisViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleExchangeView, ModifySaleExchangeViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleSalespersonView, ModifySaleSalespersonViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleAllowanceView, ModifySaleAllowanceViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleOrderDiscountView, ModifySaleOrderDiscountViewModel>();
            containerRegistry.RegisterForNavigation<ModifySaleBargainView, ModifySaleBargainViewModel>();
            #endregion

            #region 分享有礼
            // Share-reward settings dialog. The list of those settings is registered just after
            // this region.
            containerRegistry.RegisterDialog<ShareSettingView, ShareSettingViewModel>();
            #endregion

            // The list dialog for the share-reward settings.
            containerRegistry.RegisterDialog<ShareSettingListView, ShareSettingListViewModel>();


            #region 等级专享
            // Dialog for adding level-exclusive goods.
            containerRegistry.RegisterDialog<LevelGoddsAddView, LevelGoddsAddViewModel>();
            #endregion

            #region 快捷菜单
            // Quick menu dialog and the dialog for adding an operation to it.
            containerRegistry.RegisterDialog<QuickMenuView, QuickMenuViewModel>();
            containerRegistry.RegisterDialog<QuickMenuAddOperateView, QuickMenuAddOperateViewModel>();
            #endregion

            #region 电子券销券
            // 电子券销券
            containerRegistry.RegisterForNavigation<GiftCouponView, ViewModels.CommonDialog.Workbench.GiftCouponViewModel>();
            #endregion

            #region 订单备注
            //订单备注
            containerRegistry.RegisterDialog<OrderRemarkView, OrderRemarkViewModel>();
            #endregion
        }
    }
}
