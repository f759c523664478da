/*
 * Builds the cashier screen's view model. The constructor resolves device, printing and AI
 * services, then subscribes handlers to the event aggregator, one per event type. LoadMethod runs
 * once the CashView is loaded: it fills DataModel from shared settings and GlobalClass, starts a
 * one-second System.Timers.Timer and prepares a two-second DispatcherTimer. The one-second Tick
 * refreshes the clock text, tries to focus the main window about every 30 ticks, and uploads logs
 * over the websocket on a longer cycle. A background task then marshals back to the view's
 * dispatcher to restore the cart, check the shift date and read button widths after layout.
 * DataModel, CurrentView and GlobalClass are the shared state, so LoadMethod must run after
 * construction and before anything reads CurrentView.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.V2;
using K.Controls.Controls.Helper;
using K.Model;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Media;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : K.Core.ViewModels.BaseViewModel, J.Wpf.Regions.INavigationAware
    {
        /// <summary>
        /// Tick counter for the websocket log upload: Tick uploads once it reaches 5400, then
        /// resets it to 0. Starting at 3600 makes the first upload come after about 1800 one-second
        /// ticks instead of 5400.
        /// </summary>
        private int uplogtick = 3600;

        private DateTime _DoubleScreenStartSleepDt = DateTime.Now;
        private string AITabNo = "pos_ai";
        //点击触发注册VIP
        private string _eventsType = string.Empty;
        /// <summary>
        /// Reset to "0" whenever an Alipay card operation event arrives while the NFC service is
        /// open.
        /// </summary>
        private string preAmount = "0";
        private int BottomMargin = -12;

        #region 构造
        /// <summary>
        /// Resolves services and wires the event subscriptions before DataModel exists. It never
        /// touches the view, which arrives later through LoadMethod.
        /// </summary>
        public CashViewModel(IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService)
            : base(containerExtension)
        {
            logger.Info("加载CashViewModel");
            _webSocketHelper = new K.Core.Tools.WebSocketHelper(containerExtension);
            this.dataService = dataService;
            this.dialogService = dialogService;
            moduleManager = containerExtension.Resolve<IModuleManager>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            _nfcService = containerExtension.Resolve<INfcService>();
            #region 尝试关联出现问题的服务
            // These resolutions share one try block. If any one throws, the ones after it are
            // skipped and their fields stay unassigned by this constructor. Construction still
            // finishes, and only the exception message is logged.
            try
            {
                weighService = containerExtension.Resolve<IWeighService>();
                logger?.Info("weighService_加载完成");
                _aiService = containerExtension.Resolve<IAiService>();
                logger?.Info("aiService_加载完成");
                cardService = containerExtension.Resolve<ICardDeviceService>();
                logger?.Info("cardService_加载完成");
                videoSuperposerService = containerExtension.Resolve<IVideoSuperposerService>();
                logger?.Info("VideoSuperposerService_加载完成");
                print = containerExtension.Resolve<Print>();
                logger?.Info("print_加载完成");
                speech = containerExtension.Resolve<K.Controls.Controls.Helper.Speech>();
                logger?.Info("Speech_加载完成");
                // Reached only when every resolution above succeeded, since any throw jumps to the
                // catch; it needs _aiService from that block.
                _weightHelper = new WeightHelper(_aiService, eventAggregator, logger);
                logger?.Info("weightHelper_加载完成");
            }
            catch (Exception e)
            {
                logger?.Info("加载CashViewModel相关配置失败：" + e.Message);
            }
            #endregion 尝试关联出现问题的服务
            //监听心跳包事件
            var subscriptionToken3 = eventAggregator.GetEvent<HeartbeatEvent>().Subscribe((o) => { this.UpdateWebsocketPushData(o); });
            // Each subscription token is stored together with its event in EventHelper.Instance;
            // every subscription below follows the same pairing.
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<HeartbeatEvent>(), subscriptionToken3);
            //监听支付宝卡刷事件
            var subscriptionToken4 = eventAggregator.GetEvent<AliPayServiceOperateEvent>().Subscribe(
                (o) =>
                {
                    // Card operations are ignored unless the NFC service reports it is open.
                    // Inside, preAmount is reset for Start, Close and any other value, but only
                    // Start and Close trigger further work.
                    if (_nfcService.IsOpen())
                    {
                        preAmount = "0";
                        switch (o)
                        {
                            case AliPayOperateType.Start:
                                CallNfcCustomer();
                                break;
                            case AliPayOperateType.Close:
                                _nfcService.CloseService();
                                break;
                        }
                    }
                });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AliPayServiceOperateEvent>(), subscriptionToken4);

            //监听其他视图通信事件
            var subscriptionToken1 = eventAggregator.GetEvent<CommonEvent>()
            .Subscribe((x) => { UpdateData(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CommonEvent>(), subscriptionToken1);
            //打开工作台
            var subscriptionToken2 = eventAggregator.GetEvent<WorkFunctionEvent>()
            .Subscribe((x) => { OpenWorkbenchMethod(x.WorkBenchEnum, x.Scene); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<WorkFunctionEvent>(), subscriptionToken2);
            //刷新购物车
            var subscriptionToken5 = eventAggregator.GetEvent<RefreshCartEvent>()
            .Subscribe((x) => { RefreshCart(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<RefreshCartEvent>(), subscriptionToken5);
            //录入其他件
            var subscriptionToken6 = eventAggregator.GetEvent<ItamOtherEvent>()
            .Subscribe((x) => { ItemOther(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ItamOtherEvent>(), subscriptionToken6);
            //添加vip
            var subscriptionToken7 = eventAggregator.GetEvent<AddVipIngEvent>()
            .Subscribe((x) => { AddVIPMethod(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AddVipIngEvent>(), subscriptionToken7);
            //显示抹零
            var subscriptionToken8 = eventAggregator.GetEvent<ShowRoundUpEvent>()
            .Subscribe((x) => { ShowRoundUp(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ShowRoundUpEvent>(), subscriptionToken8);
            //显示外卖箱柜于暗藏状态
            var subscriptionToken9 = eventAggregator.GetEvent<TakeBallStatusEvent>()
            .Subscribe((x) => { RefreshTakeoutInfo(); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TakeBallStatusEvent>(), subscriptionToken9);
            //显示外卖箱柜
            var subscriptionToken10 = eventAggregator.GetEvent<TakeShowEvent>()
            .Subscribe((x) => { TakeOutMethod(); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TakeShowEvent>(), subscriptionToken10);
            //重推支付
            var subscriptionToken11 = eventAggregator.GetEvent<CommonActionEvent>()
            .Subscribe((x) => { RepeatePay(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CommonActionEvent>(), subscriptionToken11);
            //更换皮肤
            var subscriptionToken12 = eventAggregator.GetEvent<ChangeThemeEvent>()
            .Subscribe((x) => { AfterChangedTheme(x); });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ChangeThemeEvent>(), subscriptionToken12);
            //称重不稳定下显示loading
            var subscriptionToken15 = eventAggregator.GetEvent<ShowLoadingEvent>()
                 .Subscribe((x) =>
                 {
                     // window stays null unless the event's Parent is a Window, so
                     // WeightInstabilityLoading gets either that window or null. The no-price
                     // parameters are stored before that call.
                     Window window = null;
                     _noPriceParamsModel = x.NoPriceParamsModel;
                     var target = x?.Parent as Window;
                     if (target != null)
                     {
                         window = target;
                     }
                     WeightInstabilityLoading(x?.Operate, window);
                 });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ShowLoadingEvent>(), subscriptionToken15);
            //更改屏的操作模式
            var subscriptionToken16 = eventAggregator.GetEvent<SetPosOperateModeEvent>()
            .Subscribe((opratemode) =>
            {
                // Touch mode enables only the virtual keyboard, keyboard mode only shortcut keys,
                // and mixed mode both. An unlisted value leaves both flags as they were.
                switch (opratemode)
                {
                    case OperateModeEnum.TouchMode:
                        IsOpenShortKey = false;
                        IsOpenVirtualKeyboard = true;
                        break;
                    case OperateModeEnum.KeyboardMode:
                        IsOpenShortKey = true;
                        IsOpenVirtualKeyboard = false;
                        break;
                    case OperateModeEnum.MixedMode:
                        IsOpenShortKey = true;
                        IsOpenVirtualKeyboard = true;
                        break;
                    default:
                        break;
                }
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<SetPosOperateModeEvent>(), subscriptionToken16);
            var subscriptionToken21 = eventAggregator.GetEvent<TipsEvent>()
            .Subscribe((x) =>
            {
                IconTypes type = IconTypes.success;
                // IconType "1" maps to success. "2" and every other value, null included, map to
                // warn.
                switch (x.IconType)
                {
                    case "1":
                        type = IconTypes.success;
                        break;
                    case "2":
                        type = IconTypes.warn;
                        break;
                    default:
                        type = IconTypes.warn;
                        break;
                }
                SetTopTips(type, x.Message);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TipsEvent>(), subscriptionToken21);
            var subscriptionToken19 = eventAggregator.GetEvent<AiResultEvent>()
            .Subscribe((x) =>
            {
                AiResult(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AiResultEvent>(), subscriptionToken19);

            var subscriptionToken22 = eventAggregator.GetEvent<AiWeightStableEvent>()
            .Subscribe(AiWeightStableHandle);
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AiWeightStableEvent>(), subscriptionToken22);
            // Created last in the constructor; LoadMethod, AfterLoad and Tick all write into this
            // instance.
            DataModel = new CashierModel();
        }
        #endregion


        /// <summary>
        /// 商品信息控件定时器
        /// </summary>
        private void _goodsInfoTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes this DispatcherTimer one-shot: each Start yields a single tick
            // two seconds later, which puts the mask unit and price fonts back to 32 and 48.
            _goodsInfoTimer.Stop();
            DataModel.MaskUnitFontSize = 32;
            DataModel.MaskPriceFontSize = 48;
        }
        /// <summary>
        /// Raised once a second on a thread pool thread by System.Timers.Timer, so window work has
        /// to be marshalled through the application dispatcher. At 30, count resets to 0 and the
        /// increment below makes it 1, so the focus branch recurs every 30 ticks. The upload check
        /// sits in the else branch and is skipped on focus ticks. Because it tests &gt;= 5400, a
        /// skipped hit is taken on the next tick.
        /// </summary>
        void Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (count >= 30)
            {
                count = 0;
                // Focus handling runs only while both GlobalClass.IsActive and DataModel.IsEnable
                // are true.
                if (GlobalClass.IsActive)
                {
                    try
                    {
                        if (DataModel.IsEnable)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                try
                                {
                                    // Passes the main window's native handle. Any exception is
                                    // swallowed so the activation check below still runs.
                                    XddHelper.SetWndFocus_f((new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow)).Handle);
                                }
                                catch (Exception)
                                {
                                    
                                }

                                if (Application.Current?.MainWindow != null)
                                {
                                    // Activates only a maximized main window that has lost focus
                                    // and owns no open windows, so a dialog owned by it keeps the
                                    // focus.
                                    if (!Application.Current.MainWindow.IsActive && Application.Current.MainWindow.WindowState == System.Windows.WindowState.Maximized)
                                    {
                                        if (Application.Current.MainWindow.OwnedWindows?.Count == 0)
                                        {
                                            Application.Current.MainWindow.Activate();
                                        }
                                    }
                                }
                            });
                        }
                    }
                    catch (Exception exc)
                    {
                        logger?.Info($"CashierViewModel异常:{exc.Message}---{exc.StackTrace}");
                    }
                }
            }
            else if (uplogtick >= 5400)
            {
                uplogtick = 0;
                // The upload runs through TaskExHelper so a slow upload does not hold up this tick
                // or the clock update after it.
                TaskExHelper.Run(() =>
                {
                    UploadLog_WebSocket();
                }, null);
            }
            count += 1;
            uplogtick += 1;
            // The clock text is refreshed on every tick: "t" is the current culture's short time
            // pattern, and the date is shown as month-day.
            DataModel.CurrentdateTime = K.Core.Tools.DateHelper.Instance().GetDt().ToString("t");
            DataModel.Currentdate = K.Core.Tools.DateHelper.Instance().GetDt().ToString("MM-dd");
        }

        /// <summary>
        /// Entry point after the CashView has loaded. AfterLoad and the background task below read
        /// CurrentView, so the assignment at the top must come first.
        /// </summary>
        void LoadMethod(CashView obj)
        {
            CurrentView = obj;

            //判断是否有终端设置
            if (SettingHelper.HasShareSetting())
            {
                // shareSettingMsg is filled only when a shared terminal setting exists; otherwise
                // it keeps its previous value.
                shareSettingMsg = SettingHelper.InitSetting();
            }
            // Setting Enabled starts the one-second ticks at once, while the rest of this method
            // is still filling DataModel.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += new ElapsedEventHandler(Tick);
            _timer.Enabled = true;

            // Only built and wired here; nothing in this method starts it.
            _goodsInfoTimer = new DispatcherTimer();
            _goodsInfoTimer.Interval = TimeSpan.FromSeconds(2);
            _goodsInfoTimer.Tick += new EventHandler(_goodsInfoTimer_Tick);

            SetWeek();
            DataModel.ImageTitleIcon1 = ResourceHelper.GetImageIconByType("title");
            DataModel.CurrentdateTime = K.Core.Tools.DateHelper.Instance().GetDt().ToString("t");
            // The two takeout-ball visibilities are always opposite: TakeoutBallWillShow true
            // gives Visible and Collapsed, false gives Collapsed and Visible.
            DataModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
            DataModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            GetPosInfo();
            // Sheet mode "2" or "3" shows the web area. A null Funcs or any other mode hides it;
            // likewise a null Config or any value other than "1" hides the discount below.
            if (GlobalClass.Funcs?.work_place_sheet_mode == "2" || GlobalClass.Funcs?.work_place_sheet_mode == "3")
                DataModel.IsShowWeb = true;
            else
                DataModel.IsShowWeb = false;

            DataModel.ShowDiscount = GlobalClass.Config?.is_show_discount == "1" ? true : false;
            DataModel.PayBtnWidth = ComputeBtnWidthMehtod();


            JudgeFontsize();
            ChangeCashFontSize();
            InitSecondScreen();
            RefreshHeartInfo();
            RefreshTakeoutInfo_WebSocket();
            InitData();
            AfterLoad();

            // Only NewWhiteTheme changes the text box border, and either Fresh theme turns on
            // fresh-goods mode.
            DataModel.IsTextBoxChangeBorder = GlobalClass.CurrentTheme.Equals(nameof(ThemeKey.NewWhiteTheme));
            DataModel.IsFreshGoods = (GlobalClass.CurrentTheme == nameof(ThemeKey.FreshBlackTheme)
                || GlobalClass.CurrentTheme == nameof(ThemeKey.FreshWhiteTheme));
            logger.Info($"当前主题颜色{GlobalClass.CurrentTheme}, IsFreshGoods：{DataModel.IsFreshGoods}");
            // Any theme name containing the White color type's name gets the white shadow effect.
            // A blank name or any other theme gets EffectShadow4; both are looked up in
            // application resources by key name.
            if (!string.IsNullOrWhiteSpace(GlobalClass.CurrentTheme) && GlobalClass.CurrentTheme.Contains(nameof(K.Core.Common.ThemeColorType.White)))
                DataModel.TextBoxEffect = (Effect)Application.Current.Resources[$"{nameof(K.Core.Common.ShadowEffectKey.EffectShadow_White)}"];//看样式字典的定义
            else
                DataModel.TextBoxEffect = (Effect)Application.Current.Resources[$"{nameof(K.Core.Common.ShadowEffectKey.EffectShadow4)}"];//看样式字典的定义

            // The loading indicator stays visible until the first dispatcher block below has
            // restored the cart.
            DataModel.ShowLoadingVis = Visibility.Visible; // 初始化购物车界面显示加载中提示
            // The work starts on a background task, but both blocks use the blocking
            // Dispatcher.Invoke. They therefore run on the UI thread one after the other, and
            // IsAwaydDutyLogin is cleared only after both have finished.
            TaskExHelper.Run(() =>
            {
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    //登录后的时候判断是否已保存购物车信息
                    RefreshCart(GlobalClass.CasherInitData);
                    InitPreData();
                    AfterLoginValid();
                    // VIP billing setup is skipped only when AfterLoginValid ended with the
                    // date-adjust choice (IsAfterLoginValid true). That path has already called
                    // RefreshCart(null).
                    if (!IsAfterLoginValid)
                        InitVipBilling();
                    DataModel.ShowLoadingVis = Visibility.Collapsed; // 加载完成，隐藏
                }));
                // ContextIdle priority runs after pending layout and render work. The ActualWidth
                // values read here are therefore the measured button widths, not 0 from controls
                // not yet laid out.
                CurrentView.Dispatcher.Invoke(new Action(() =>
                {
                    BtnVipWidth = CurrentView.Btn_VipQuery.ActualWidth;
                    BtnHoldWidth = CurrentView.Btn_Hand.ActualWidth;
                    GlobalClass.BtnVipWidth = CurrentView.Btn_VipQuery.ActualWidth;
                    GlobalClass.BtnHoldWidth = CurrentView.Btn_Hand.ActualWidth;
                    // The preset-item keyboard opens only when a preset item exists and the
                    // keyboard option is also on.
                    if (GlobalClass.HasPreItem)
                    {
                        if (GlobalClass.IsPresetItemKeyboard)
                        {
                            ShowPreGoodsKeybard();
                        }
                    }
                }), DispatcherPriority.ContextIdle);
                GlobalClass.IsAwaydDutyLogin = false;
            });
        }
        /// <summary>
        /// 判断字体大小
        /// </summary>
        private void JudgeFontsize()
        {
            // English gets larger tab, popup and pay-success sizes; other languages keep whatever
            // DataModel already holds.
            if (GlobalClass.Lang == Langs.en)
            {
                DataModel.AllTabSize = 18;
                DataModel.PopBtnSize = 30;
                DataModel.PopBtnHotkeySize = 38;
                DataModel.PaySuccesInfoSize = 45;
            }
            // On a small resolution the weight fonts are 22 and 30 with no margin, in any
            // language. Otherwise English gets 22 and 30, other languages 28 and 48, both with a
            // 12-pixel left margin.
            if (IsSamllRes)
            {
                // 商品计价单位
                DataModel.WeightTextFontSize = 22;
                DataModel.WeightFontSize = 30;
                //商品计价单位右边距
                DataModel.WeightMargin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                DataModel.WeightTextFontSize = GlobalClass.Lang == Langs.en ? 22 : 28;
                DataModel.WeightFontSize = GlobalClass.Lang == Langs.en ? 30 : 48;
                DataModel.WeightMargin = new Thickness(12, 0, 0, 0);
            }
        }
        /// <summary>
        /// 更新会员快捷键
        /// </summary>
        public void UpdateVipFastPayKey()
        {
            // Needs both the fast-pay flag and a non-empty key. Otherwise the shortcut is cleared
            // in QuickDic and re-registered with an empty key, code -1 and its last flag false.
            if (GlobalClass.IsVipFastPay && !string.IsNullOrEmpty(GlobalClass.VipFastPayKey))
            {
                DataModel.IsShowVipPayQuickKey = true;
                DataModel.VipFastPayKey = GlobalClass.VipFastPayKey;
                var hotkeyCode = QuickKeyManager.Instance.GetQuickKeyCode(GlobalClass.VipFastPayKey);

                // QuickDic and QuickKeyManager are written in both branches, so the two always
                // hold the same key for CashView_VipFastPay.
                QuickDic[QuickKeyDefined.CashView_VipFastPay] = GlobalClass.VipFastPayKey;
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.CashView_VipFastPay, new QuickKey(GlobalClass.VipFastPayKey, hotkeyCode));
            }
            else
            {
                QuickDic[QuickKeyDefined.CashView_VipFastPay] = "";
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.CashView_VipFastPay, new QuickKey("", -1, "", false));
            }
        }
        /// <summary>
        /// 加载完毕异步操作
        /// </summary>
        private void AfterLoad()
        {
            ShowVipFastPay();//预留是否显示
            // Shortcut keys start from the global setting; a later SetPosOperateModeEvent can
            // override IsOpenShortKey.
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
            isUpgradeComlete = false;

            DataModel.TakeoutBallShow = GlobalClass.TakeoutBallShow ? Visibility.Visible : Visibility.Collapsed;
            if (GlobalClass.TakeoutBallShow)
            {
                DataModel.TakeoutBallWillShow = GlobalClass.TakeoutBallWillShow ? Visibility.Visible : Visibility.Collapsed;
                DataModel.TakeoutBallWillShow_new = GlobalClass.TakeoutBallWillShow ? Visibility.Collapsed : Visibility.Visible;
            }
            // Places the takeout ball 380 pixels (250 plus 130) above the primary screen's bottom
            // edge. On a screen 1080 pixels high, Y is 700.
            DataModel.TakeoutBall_Y = System.Windows.SystemParameters.PrimaryScreenHeight - 250 - 130;//ipad版底部按键遮挡
            // When both coordinates' text parses and neither value is NaN, they become the grid's
            // right and bottom margins. Every other case falls back to right 320 and bottom 410.
            if (double.TryParse(DataModel.VipFastpayX.ToString(), out double _) && double.TryParse(DataModel.VipFastpayY.ToString(), out double Y))
            {
                if (!double.IsNaN(DataModel.VipFastpayX) && !double.IsNaN(DataModel.VipFastpayY))
                {
                    CurrentView.vipfastpaygrid.Margin = new Thickness(0, 0, DataModel.VipFastpayX, DataModel.VipFastpayY);
                }
                else
                {
                    CurrentView.vipfastpaygrid.Margin = new Thickness(0, 0, 320, 410);
                }
            }
            else
                CurrentView.vipfastpaygrid.Margin = new Thickness(0, 0, 320, 410);
            ShowPracticeTipModel();
            SetIsAutoPrint();
            GetPrintData();
            ShowShareSettingMsg();
        }

        /// <summary>
        /// SystemTimeHelper reports failure through errMsg by ref. Either outcome is only logged;
        /// the caller gets no result.
        /// </summary>
        private void SetSystemTime(DateTime time)
        {
            string errMsg = string.Empty;
            if (!SystemTimeHelper.SetSystemTime(time, ref errMsg))
            {
                logger.Info(errMsg);
            }
            else
            {
                logger.Info($"系统时间自动设置为：{time}");
            }
        }
        /// <summary>
        /// 校正当班日期弹窗
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private bool ShowChangeDateView(string date)
        {
            // isChangeSucess is captured by the dialog callback. The method returns true only if
            // that callback has already seen ButtonResult.Yes when ShowDialog returns; any other
            // result leaves it false.
            bool isChangeSucess = false;
            dialogService.ShowDialog("DutyDateChangeView", new DialogParameters("date=" + date), result =>
             {
                 if (result.Result == ButtonResult.Yes)
                 {
                     isChangeSucess = true;
                 }
             });
            return isChangeSucess;
        }

        /// <summary>
        /// 登录后校正日期
        /// </summary>
        private void AfterLoginValid()
        {
            // Reset first, so only a date adjustment accepted in AdjustDate leaves it true for
            // LoadMethod's VIP billing check.
            IsAfterLoginValid = false;
            var valid = dataService.AfterLoginValid();
            // A TradeTip code sends the flow to AdjustDate and returns, so the failure tip below
            // is never shown for it.
            if (valid != null && valid.Code == CodeType.TradeTip)
            {
                AdjustDate(valid);
                return;
            }
            if (valid == null || valid.Code != CodeType.Success)
            {
                // A null response or any non-success code shows a warning tip. The title falls
                // back to the login-failure label when the response has none, and the message is
                // empty when valid is null.
                string title = string.IsNullOrWhiteSpace(valid?.Data?.title) ? K.Controls.Properties.Lang.label_login_fail : valid?.Data?.title; // 提示：校对时间失败
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={valid?.Message}&text={K.Controls.Properties.Lang.bt_understand}"), null);
            }
        }
        /// <summary>
        /// 校对日期
        /// </summary>
        /// <param name="result"></param>

        private void AdjustDate(Response<RestartDataModel> result)
        {
            // Wraps the date-change dialog, opened with the response's trade date, as a Func;
            // AddFunc then registers it for the Ok action of the message.
            Func<bool> func = new Func<bool>(() =>
            {
                return ShowChangeDateView(result?.Data?.trade_date);
            });
            ShowMessageParam param = new ShowMessageParam(K.Controls.Properties.Lang.label_shift_date_is_abnormal, result.Message, K.Controls.Properties.Lang.bt_adjust_date, K.Controls.Properties.Lang.bt_continue_cash, null, QuickKey.NewEsc(), true, false);
            param.AddFunc(ShowMessageFuncEnum.Ok, func);
            var Fresult = ShowMessage(param);
            // Only a Yes result marks the date as adjusted and refreshes the cart with null.
            // Either way the main window is activated afterwards, so focus comes back from the
            // message.
            if (Fresult.Result == ButtonResult.Yes)
            {
                logger.Info("校正当班日期");
                IsAfterLoginValid = true;
                RefreshCart(null);
            }
            System.Windows.Application.Current.MainWindow.Activate();
        }
    }
}
