/*
 * Handles the cashier screen's navigation entry and its "more" workbench actions. On arrival it
 * starts weighing, AI recognition, price tags, device, payment and member services in a fixed
 * sequence. Afterwards OpenWorkbenchMethod routes each workbench button to a handler method. Most
 * handlers pass the same gates in order: return silently in pre-pack mode, refuse practice mode
 * with a top tip, check the workbench hotkey, check the user's function permission, then open a
 * dialog whose close callback publishes CloseViewEvent for the MoreView. Weighing state is shared
 * through the weightTimer and _loadingTimer fields and GlobalClass.Weight, and server calls go
 * through dataService with the current user's token.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.AddVIP;
using K.CashierModule.Views.Dialogs.ChangeICCard;
using K.CashierModule.Views.Dialogs.Vip;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 收银主界面的ViewModel类 - CashierView
    /// </summary>
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// 获取堂食单外卖单
        /// </summary>
        public int GetTakeOutOrder(string operate, out string msg, out List<string> listr)
        {
            // Both out values are reset first, so callers get an empty message and an empty list
            // unless a branch below replaces them.
            msg = "";
            listr = new List<string>();

            TakeOrdernewPrintModel reqmodel = new TakeOrdernewPrintModel();
            reqmodel.token = GlobalClass.User.Token;
            reqmodel.operate = operate;
            var res = dataService.TakeOrdernewPrint(reqmodel);
            // Return codes: 0 means the operate-specific check passed. -1 means operate "1" found
            // no order, or operate was not "1", "2" or "3". -2 means the call failed (null
            // response or non-success code), or operate "2" returned no orders.
            if (res != null && res.Code == CodeType.Success)
            {
                // Operate "1" is a yes/no query: only has_order equal to "1" gives 0; "0", empty
                // or any other text gives -1 with an empty message.
                if (operate == "1")
                {
                    if (res?.Data.has_order == "1")
                        return 0;
                    else
                    {
                        msg = "";
                        return -1;
                    }
                }
                else if (operate == "3")
                {
                    // Operate "3" succeeds on any successful response without reading Data.
                    msg = "";
                    return 0;
                }
                else if (operate == "2")
                {
                    // listr is replaced by the service's list here; a null Data.orders is treated
                    // as an empty list and returns -2.
                    listr = res?.Data.orders ?? new List<string>();
                    if (listr.Count > 0)
                        return 0;
                    else
                    {
                        msg = res?.Message;
                        return -2;
                    }
                }
            }
            else
            {
                // A null response also lands here, which leaves msg null.
                msg = res?.Message;
                return -2;
            }
            // Reached only after a successful response whose operate is none of "1", "2" or "3".
            return -1;
        }
        private void CreatLoadingTimer(Window parent = null)
        {
            // The body runs on the UI dispatcher because the DispatcherTimer and the loading
            // overlay belong to the UI thread; Invoke blocks the caller until the overlay is shown
            // and the timer started.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The timer is created once and reused, so its 2-second interval and its Tick
                // handler are fixed on first creation and later calls only start it again.
                if (_loadingTimer == null)
                {
                    // 初始化计时器  
                    _loadingTimer = new DispatcherTimer();
                    _loadingTimer.Interval = TimeSpan.FromSeconds(2);
                    _loadingTimer.Tick += DispatcherTimer_Click;
                }
                // With no owner window given, the overlay is placed over the main window.
                if (parent == null)
                {
                    parent = Application.Current.MainWindow;
                }
                ShowLoadingView.ShowLoading(parent, "称重稳定中...");
                // If nothing calls CloseLoadingTimer within 2 seconds, Tick fires
                // DispatcherTimer_Click and the weighing is reported as failed.
                _loadingTimer.Start();
            }));
        }
        /// <summary>
        /// 关闭加载动画展示
        /// </summary>
        private void CloseLoadingTimer()
        {
            // Stopping the timer here is what makes the 2-second timer act as a one-shot timeout;
            // the null check lets this run before any timer exists.
            Application.Current.Dispatcher.Invoke(new Action(ShowLoadingView.CloseCloading));
            _loadingTimer?.Stop();
        }
        private void DispatcherTimer_Click(object sender, System.EventArgs e)
        {
            // Closing first stops the timer, so the failure dialog appears once per
            // CreatLoadingTimer call rather than every 2 seconds.
            CloseLoadingTimer();
            dialogService.ShowDialog("TipsDialog"
                , new DialogParameters("icontype=fail&title=称重异常&message=请添加商品到称台！&text=我知道了"), (result =>
                {
                    // After the user dismisses the tip, HasLevelgood is cleared on the item view
                    // model; the cast yields null when the view or its DataContext is missing, and
                    // then nothing changes.
                    var itemshow = CurrentView.itemShow?.clsAndItem?.DataContext as ItemClsAndItemViewModel;
                    if (itemshow != null && itemshow.ClsAndItemModel != null)
                    {
                        itemshow.ClsAndItemModel.HasLevelgood = false;
                    }
                }));
        }
        /// <summary>
        /// 加载称重业务
        /// </summary>
        private void LoadWeight()
        {
            // Weighing is enabled only when the "SacleType" config value is non-empty; an empty
            // value tears the polling timer down instead.
            sacletype = ConfigHelper.ReadValue("SacleType");
            if (!string.IsNullOrEmpty(sacletype))
            {
                string interval = string.Empty;
                // The poll interval comes from the server weigh_frequency setting first and the
                // local "interval" config value second, taken as milliseconds by
                // System.Timers.Timer.
                if (!string.IsNullOrEmpty(GlobalClass.Setting?.Weigh?.weigh_frequency))
                {
                    interval = GlobalClass.Setting?.Weigh?.weigh_frequency;
                }
                else
                {
                    interval = ConfigHelper.ReadValue("interval");
                }

                double dbinterval;
                // Unparsable or empty text falls back to 200 ms; for example, weigh_frequency
                // "abc" gives 200 ms without the config value being consulted.
                if (!double.TryParse(interval, out dbinterval))
                    dbinterval = 200;

                // The timer is built only when none exists, so a changed interval setting takes
                // effect only after a call with no scale type has torn the timer down.
                if (weightTimer == null)
                {
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, so WeightTick
                    // does not run on the UI thread.
                    weightTimer = new System.Timers.Timer(dbinterval);
                    weightTimer.Elapsed += WeightTick;
                }
                weightTimer.Start();
            }
            else
            {
                // Unsubscribing, stopping and dropping the reference means the next enabled call
                // builds a fresh timer with the current interval.
                if (weightTimer != null)
                {
                    weightTimer.Elapsed -= WeightTick;
                    weightTimer.Stop();
                    weightTimer = null;
                }
                // Clearing the shared weight means later readers such as SendTareMethod see an
                // empty value rather than the last reading.
                GlobalClass.Weight = string.Empty;
            }
        }
        /// <summary>
        /// 负载状态超过5分钟，播报负载不能归零
        /// </summary>
        private void WeightLoadStatusTick(object sender, ElapsedEventArgs e)
        {
            // Elapsed handler: it logs, shows a warning tip asking to zero the scale and plays the
            // speech alarm, but stops no timer itself.
            logger.Info("负载状态超过5分钟，播报负载");
            SetTopTips(IconTypes.warn, "称台负载，请归零！");
            speech.SpeechAlarm();
        }
        #region 实现INavigationAware接口

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            GlobalClass.IsReStart = false;//重置APP状态,player控件的相关问题

            //初始化称重相关业务
            InitWeightBusiness();

            //利用称重机制先初始化设备上的称
            InitWeight();

            //启动AI商品识别
            Task.Factory.StartNew(InitAI);

            // InitAI above and InitPriceTag here run on the thread pool without being awaited, so
            // navigation continues while they initialise and their exceptions are not observed
            // here; price-tag setup starts only when IsShowPriceTag is set.
            if (GlobalClass.IsShowPriceTag)
            {
                Task.Factory.StartNew(InitPriceTag);
            }

            //获取客显和视频分屏器信息
            OtherDeviceModel reqmodel = new OtherDeviceModel();
            // Operate "100" requests the other-device info; the customer display and video device
            // values are copied into GlobalClass.Setting before InitVideoSuperposer and
            // NfcServiceInit are called.
            reqmodel.operate = "100";
            reqmodel.token = GlobalClass.User.Token;
            var result = dataService.OtherDevice(reqmodel);
            // On a null or failed response, the video splitter and Alipay NFC initialisation are
            // both skipped and the earlier display settings stay.
            if (result != null && result.Code == CodeType.Success)
            {
                GlobalClass.Setting.cust_dispay = result?.Data?.cust_display;
                GlobalClass.Setting.video_device = result?.Data?.video_device;

                //视频分屏器初始化
                InitVideoSuperposer();

                //支付宝 NFC 支付
                bool NfcisOpen = result.Data?.alipay_nfc?.is_open == "1";
                // NFC is opened only for is_open "1"; a missing alipay_nfc block gives false.
                NfcServiceInit(NfcisOpen);
            }

            // 初始化设备设置
            var redinitmsg = containerExtension.Resolve<DeviceHelper>().InitDevice();
            // Only device results that split into at least two parts on "#" are reported; for
            // example, "A#B" shows title A with message B.
            if (!string.IsNullOrEmpty(redinitmsg))
            {
                var strmsgs = CommHelper.Split(redinitmsg, "#");
                if (strmsgs.Length > 1)
                {
                    // The alarm call and dialog run on the UI dispatcher; the full unsplit text
                    // goes to the server alarm, while only the first two parts reach the dialog.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        dataService.Alram(GlobalClass.User?.Token, redinitmsg);
                        dialogService.ShowDialog("TipsDialog"
                    , new DialogParameters($"icontype=fail&title={strmsgs[0]}&message={strmsgs[1]}&text=我知道了&EnterKeyText=Esc"));
                    }));
                }
            }

            // 启动称重屏服务 GT-02 ;启动会员搜索
            dataService.StartService(GlobalClass.AvaliableProtEx, wshelper.CallBack);

            //银联系统初始化
            InitUnionPay();

            //通过本地配置文件设置一些信息
            UpdateSettingByLocalInfo();

            //初始化小哪点
            InitXdd();
        }

        /// <summary>
        /// 通过本地配置文件设置一些信息
        /// </summary>
        private void UpdateSettingByLocalInfo()
        {
            //是否开启隐藏动画
            string HideAnimation = ConfigHelper.ReadValue("HiddenAnimation");
            // Only the exact value "1" hides the animation; any other value leaves IsCashAnimation
            // as it was rather than setting it to true.
            if (!string.IsNullOrEmpty(HideAnimation) && HideAnimation == "1")
            {
                GlobalClass.IsCashAnimation = false;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Every navigation request is accepted for this view model, whatever its context
            // parameters.
            return true;
        }

        /// <summary>
        /// Leaving the view runs no cleanup here; the weight timer and the services started in
        /// OnNavigatedTo are not stopped by this method.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
        #endregion
        /// <summary>
        /// 打开工作台
        /// </summary>
        /// <param name="work"></param>
        private void OpenWorkbenchMethod(WorkBenchEnum work, string scene)
        {
            // Maps each workbench enum value to its handler; only the allowance, discount and
            // bargain actions receive the scene string, and values not listed do nothing.
            switch (work)
            {
                case WorkBenchEnum.WholeCancel:
                    DeleOrderMethod();
                    break;
                // WholeDiscount is routed to WholeAllowanceMethod and OrderDiscount to
                // WholeDiscountMethod; the pairing follows these cases, not the names.
                case WorkBenchEnum.WholeDiscount:
                    WholeAllowanceMethod(scene);
                    break;
                case WorkBenchEnum.OrderDiscount:
                    WholeDiscountMethod(scene);
                    break;
                case WorkBenchEnum.Shelling:
                    SendTareMethod();
                    break;
                case WorkBenchEnum.ClearZero:
                    ClearZeroMethod();
                    break;
                case WorkBenchEnum.CheckDiscounts:
                    ShowDiscountsMethod();
                    break;
                case WorkBenchEnum.ReWeight:
                    ReWeight();
                    break;
                case WorkBenchEnum.OrderRemark:
                    OrderRemarkMethod();
                    break;
                case WorkBenchEnum.ReturnGoods:
                    RefundMethod();
                    break;
                case WorkBenchEnum.RepeatPrint:
                    ReprintMethod();
                    break;
                case WorkBenchEnum.OrderQuery:
                    OrderQueryMethod();
                    break;
                case WorkBenchEnum.TakeOut:
                    TakeOutMethod();
                    break;
                case WorkBenchEnum.QueryVip:
                    GrantVIPQueryMethod();
                    break;
                case WorkBenchEnum.OpenRecharge:
                    RechargeMethod();
                    break;
                // Passing false means the call does not come from an add flow already under way,
                // so AddVIPMethod checks the vip_register permission first.
                case WorkBenchEnum.VipRegister:
                    AddVIPMethod(false);
                    break;
                case WorkBenchEnum.OpenTherCash:
                    OpenCashBoxMethod();
                    break;
                case WorkBenchEnum.GiftCoupon:
                    ShowGiftCouponMethod();
                    break;
                case WorkBenchEnum.PrinterStatus:
                    OpenClosePrintMethod();
                    break;
                // Class and day settlement share one handler, told apart by "class" or "day".
                case WorkBenchEnum.ClassShift:
                    SettleDutyDailyMethod("class");
                    break;
                case WorkBenchEnum.DayShift:
                    SettleDutyDailyMethod("day");
                    break;
                case WorkBenchEnum.OpenInventory:
                    InventoryMethod();
                    break;
                case WorkBenchEnum.UnionPay:
                    UnionAssistantPayMethod();
                    break;
                case WorkBenchEnum.Practice:
                    PracticeMethod();
                    break;
                case WorkBenchEnum.PayIn:
                    AccountsPayableMethod();
                    break;
                case WorkBenchEnum.StorePay:
                    StorePayMethod();
                    break;
                case WorkBenchEnum.Cashs:
                    CashsMethod();
                    break;
                case WorkBenchEnum.VipCreditSettleMethod:
                    VipCreditSettleMethod();
                    break;
                case WorkBenchEnum.IntegralDumpMethod:
                    IntegralDumpMethod();
                    break;
                case WorkBenchEnum.PriceTag:
                    PriceTagMethod();
                    break;
                case WorkBenchEnum.VipOpenCard:
                    VipOpenCardMethod();
                    break;
                case WorkBenchEnum.VipAdjustIntegral:
                    VipAdjustIntegralMethod();
                    break;
                case WorkBenchEnum.ChangeICards:
                    ChangeICardsMethod();
                    break;
                case WorkBenchEnum.ModifyVipInfo:
                    VipModifyMethod();
                    break;
                case WorkBenchEnum.ReplaceCard:
                    VipChangeCardMethod();
                    break;
                case WorkBenchEnum.RefundCard:
                    VipRefundCardMethod();
                    break;
                case WorkBenchEnum.OrderBargain:
                    OrderBargainMethod(scene);
                    break;
            }
        }

        /// <summary>
        /// 会员换卡
        /// </summary>
        private void VipChangeCardMethod()
        {
            logger?.Info("开始会员换卡");
            // Pre-pack mode exits silently with no tip, whereas practice mode explains the
            // refusal.
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            // The hotkey check uses this action's key and can stop the action before any
            // permission check or server call.
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipReplaceCard))
                return;

            // The dialog opens only when the change-card permission check passes; the focus action
            // at the end runs either way.
            if (CheckFunctionGrant("换卡", "vip_replace_card"))
            {
                dialogService.ShowDialog(nameof(ChangeCardView), null
                        , (result =>
                        {
                            //更新界面
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        }));
            }
            ExecuseGetFocuseAction();
        }

        /// <summary>
        /// 会员退卡
        /// </summary>
        private void VipRefundCardMethod()
        {
            logger?.Info("开始会员退卡");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipRefundCard))
                return;

            //检查是否可进入退卡页面
            var res = dataService.RefundCardOrder(GlobalClass.User.Token);
            // The server must confirm that a card refund is allowed before the permission check
            // runs; on refusal its message is shown and focus is not restored here.
            if (res != null && res.Code == CodeType.Success)
            {
                if (CheckFunctionGrant("退卡", "vip_refund_card"))
                {
                    // The refund reuses the info-change dialog, opened straight on its query page
                    // in RefundCard mode.
                    dialogService.ShowDialog(nameof(VipInfoChangeView), new DialogParameters($"isshowquerypage=true&showdialogtype={ShowPageType.RefundCard.ToString()}")
                        , (result =>
                        {
                            //更新界面
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        }));
                }
                ExecuseGetFocuseAction();
            }
            else
            {
                SetTopTips(IconTypes.warn, res?.Message);
            }
        }
        /// <summary>
        /// 兑奖
        /// </summary>
        public void CashsMethod()
        {
            logger?.Info("开始兑奖");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Cashs))
                return;

            // The server is asked first whether prize exchange is possible; only on success is the
            // exchange type picker opened inside the generic BaseDialog host.
            var res = dataService.ExChangeOrder(GlobalClass.User.Token);
            if (res != null && res.Code == CodeType.Success)
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(ExchangeTypeView)}")
                         , (result =>
                         {
                             //更新界面
                             eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                             // The cart is refreshed after the dialog closes, whatever its result.
                             RefreshCart(null);
                         }));
            }
            else
            {
                SetTopTips(IconTypes.warn, res?.Message);
            }
        }
        /// <summary>
        /// IC卡切换
        /// </summary>
        public void ChangeICardsMethod()
        {
            logger?.Info("开始友商IC卡切换");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_ICCardToggle))
                return;

            // Unlike the other card actions, this has no server check and no permission check; the
            // card-type picker opens directly and the cart is refreshed when it closes.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(ChangeICardTypeView)}")
                         , (result =>
                         {
                             //更新界面
                             eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                             RefreshCart(null);
                         }));
        }
        /// <summary>
        /// 修改会员信息
        /// </summary>
        private void VipModifyMethod()
        {
            logger?.Info("开始修改会员信息");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipModify))
                return;

            var thisname = "修改会员信息";
            var checkvalue = "vip_modify";
            if (CheckFunctionGrant(thisname, checkvalue))
            {
                // The permission key and title checked above are passed on to the query dialog
                // together with isfunc=1 and isworkbench=1.
                dialogService.ShowDialog(nameof(QueryVipView), new DialogParameters($"isfunc=1&type={checkvalue}&name={thisname}&isworkbench=1")
                        , (result =>
                        {
                            //更新界面
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        }));
            }
        }
        /// <summary>
        /// 积分增减
        /// </summary>
        private void VipAdjustIntegralMethod()
        {
            logger?.Info("开始积分增减");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipAdjustIntegral))
                return;
            // Points adjustment needs the vip_integral_change permission; the focus action below
            // runs whether or not it was granted.
            if (CheckFunctionGrant("积分增减", "vip_integral_change"))
            {
                dialogService.ShowDialog(nameof(VipIntegrAldjustView), null
                        , (result =>
                        {
                            //更新界面
                            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        }));
            }
            ExecuseGetFocuseAction();
        }
        /// <summary>
        /// 会员发卡
        /// </summary>
        private void VipOpenCardMethod()
        {
            logger?.Info("开始会员发卡");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipOpenCard))
                return;

            if (CheckFunctionGrant("会员发卡", "vip_card"))
            {
                // The MoreView is closed before ShowVipCardPage is called, so no dialog close
                // callback is involved here.
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                ShowVipCardPage();
            }
            ExecuseGetFocuseAction();
        }
        /// <summary>
        /// 预包装打印
        /// </summary>
        public void PriceTagMethod()
        {
            logger?.Info("开始预包装打印");
            // This action has no practice-mode refusal and closes the MoreView before the server
            // call, so the panel is gone even if the call fails.
            if (GlobalClass.IsPrePackType)
                return;
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PriceTag))
                return;

            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            ChangePriceTagModel reqmodel = new ChangePriceTagModel();
            reqmodel.token = GlobalClass.User.Token;
            reqmodel.operate = "100";
            var res = dataService.ChangePriceTag(reqmodel);
            // A success response refreshes the cart and then calls showVipFastPay.
            if (res != null && res.Code == CodeType.Success)
            {
                RefreshCart(null);
                showVipFastPay();
            }
            else if (res != null && res.Code == CodeType.WarnToAssistant)
            {
                // WarnToAssistant asks for an authorisation whose name and type come from the
                // response; once it is granted the whole method runs again, repeating the hotkey
                // check and the request, while a refused grant ends it here.
                if (CheckFunctionGrant(res?.Data?.auth_name, res?.Data?.auth_type))
                {
                    PriceTagMethod();
                }
            }
            else
            {
                // Failures use the non-modal Show, so this method returns without waiting for the
                // tip to be dismissed.
                dialogService.Show("TipsDialog"
                                 , new DialogParameters($"icontype=warn&title=&message={res?.Message}&text=我知道了")
                                 , null);
            }
        }
        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="addIng">是否新增中调用</param>
        private void AddVIPMethod(bool addIng)
        {
            if (GlobalClass.IsPrePackType)
                return;

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_VipRegister))
                return;
            // A true addIng skips the vip_register permission check; both branches open the same
            // dialog and reactivate the main window when it closes.
            if (!addIng)
            {
                if (CheckFunctionGrant("新增会员", "vip_register"))
                {
                    dialogService.ShowDialog(nameof(AddVIPView), null
                    , (result =>
                    {
                        //更新界面
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        Application.Current.MainWindow.Activate();
                    }));
                }
            }
            else
            {
                dialogService.ShowDialog(nameof(AddVIPView), null
                    , (result =>
                    {
                        //更新界面
                        eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                        Application.Current.MainWindow.Activate();
                    }));
            }
        }
        /// <summary>
        /// 缴款
        /// </summary>
        public void AccountsPayableMethod()
        {
            logger?.Info("开始缴款");
            if (GlobalClass.IsPrePackType)
                return;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.warn, "该业务暂不支持进行练习操作");
                return;
            }
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_PayIn))
                return;

            var authtype = "accounts_payable";
            // A null response falls through to the else branch and only gets a top tip with an
            // empty message.
            var res = dataService.GetUserPower(GlobalClass.User.Token, authtype);
            if (res != null && res.Code == CodeType.Success)
            {
                bool grantResult = true;
                // Operate "0" means the user lacks the pay-in permission, so a supervisor
                // authorisation dialog must return Yes first. This relies on ShowDialog being
                // modal, so grantResult is set before it is tested.
                if (res?.Data?.operate == "0")
                {
                    // The authorisation dialog receives type accounts_payable, an empty value and
                    // the authorisation name from the response.
                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authtype}&value=&name={res?.Data?.auth_name}")
                    , (dresult =>
                    {
                        // Any result other than Yes, including a cancel, blocks the pay-in dialog.
                        if (dresult.Result != ButtonResult.Yes)
                        {
                            grantResult = false;
                        }
                    }));
                }
                if (grantResult)
                {
                    dialogService.ShowDialog(nameof(PayInView), null
                         , (result =>
                         {
                             return;
                         }));
                }
                // The MoreView is closed on every successful permission query, whether or not the
                // pay-in dialog was shown.
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            }
            else
            {
                // A Fail code gets a modal failure dialog; any other outcome gets only a top tip.
                if (res != null && res.Code == CodeType.Fail)
                {
                    dialogService.ShowDialog("TipsDialog"
                  , new DialogParameters($"icontype=fail&title=操作失败&message={res?.Message}&text=我知道了"));
                }
                else
                    SetTopTips(IconTypes.warn, res?.Message);
                return;
            }
        }
        /// <summary>
        /// 练习模式
        /// </summary>
        private void PracticeMethod()
        {
            logger?.Info("开始练习模式");
            if (GlobalClass.IsPrePackType)
                return;

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Practice))
                return;

            var res = dataService.ChangePractice(GlobalClass.User.Token);
            if (res != null && res.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                dialogService.ShowDialog("TipsDialog"
                  , new DialogParameters("icontype=warn&title=练习模式&message=请注意：练习模式下，所有支付、生成的小票，仅供练习使用，均不会产生真实业务数据！&text=练习收银&EnterKeyText=ESC"), (result) =>
                  {
                      return;
                  });
                // Is_Practice "1" is stored as the text "True" and any other value as "False";
                // this runs after the warning dialog has closed.
                ResoucesHelper.SetPracticeVal((res?.Data.Is_Practice == "1").ToString());
                GlobalClass.IsPracticeRestart = true;
                // IsPracticeRestart is raised before Reset is called with an empty argument and
                // true.
                Reset("", true);
            }
            else
            {
                SetTopTips(IconTypes.warn, res?.Message);
                return;
            }
        }
        /// <summary>
        /// 打开礼品券面板
        /// </summary>
        private void ShowGiftCouponMethod()
        {
            logger.Info("开始礼品券");
            if (GlobalClass.IsPrePackType)
                return;

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_GiftCoupon))
                return;

            // Gift coupons are redeemed only with an empty cart; any pending sale item blocks the
            // action with a warning.
            if (CashierModel.SaleItemList.Count != 0)
            {
                SetTopTips(IconTypes.warn, "购物车有待交易商品，不允许中途核销礼品券");
                return;
            }
            var thisname = "礼品券";
            var target = "CommonBaseDialog";


            var displayView = "GiftCouponView";
            // The CommonBaseDialog host shows GiftCouponView with the exchange button text. Only a
            // Yes result counts as a redemption and refreshes the cart, but the main window is
            // reactivated on any result.
            dialogService.ShowDialog(target, new DialogParameters($"target={displayView}&title={thisname}&chageButtonText=兑换"), (result =>
            {
                if (result.Result == ButtonResult.Yes)
                {
                    SetTopTips(IconTypes.success, "礼品券核销成功");
                    RefreshCart(null);
                }
                Application.Current.MainWindow.Activate();
            }));
        }
        /// <summary>
        /// 优惠明细
        /// </summary>
        private void ShowDiscountsMethod()
        {
            logger.Info("开始查看优惠");
            // Here the MoreView is closed before the pre-pack and hotkey checks, so it closes even
            // when the action is then refused.
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            if (GlobalClass.IsPrePackType)
                return;
            //打开优惠明细面板
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_CheckDiscounts))
                return;

            // Details are shown only when both IsShowDisAmt and ShowDiscount are true; a null
            // CashierModel counts as false, and every other case falls through to the "no discount
            // detail" tip.
            if (CashierModel?.IsShowDisAmt ?? false)
            {
                if (CashierModel?.ShowDiscount ?? false)
                {
                    // The cart total reaches the dialog as text in the "totalamt" parameter; the
                    // return after the dialog keeps the tip below from showing.
                    dialogService.ShowDialog(nameof(CashierDiscountDetail), new DialogParameters("totalamt=" + CashierModel.Total), (result =>
                    {
                        return;
                    }));
                    return;
                }
            }
            SetTopTips(IconTypes.warn, "暂无优惠明细");
        }
        /// <summary>
        /// 订单查询
        /// </summary>
        public void OrderQueryMethod()
        {
            logger?.Info("开始订单查询");
            if (GlobalClass.IsPrePackType)
                return;

            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_OrderQuery))
                return;
            // The order_query permission gates the inquiry dialog; when it is denied, nothing
            // further happens in this method.
            if (CheckFunctionGrant("订单查询", "order_query"))
            {
                dialogService.ShowDialog(nameof(K.CashierModule.Views.Dialogs.OrderInquiry.OrderInquiryDialog), (result =>
                {
                    //更新界面
                    eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
                }));
            }
        }
        public void SendTareMethod()
        {
            logger.Info("开始去皮");
            // Taring has no pre-pack or practice guard, only the hotkey check.
            if (!CheckWorkHotkeyMethod(QuickKeyDefined.MoreDialog_Shelling))
                return;
            eventAggregator.GetEvent<CloseViewEvent>().Publish(CloseEventType.MoreView.ToString());
            // GlobalClass.Weight is sent as last written, which is empty when LoadWeight found no
            // scale type configured.
            weighService.SendTare(GlobalClass.Weight);
        }
    }
}
