  /*
   * Drives the self-service cashier screen as a view model. The constructor resolves devices and
   * services from the container and subscribes handlers to cart, payment, VIP, theme, weighing,
   * loading-overlay, tips, heartbeat and pickup events. It then loads data and starts a
   * half-second timer. Each subscription token is handed to EventHelper.Instance together with its
   * event. The view binds to commands that each wrap a handler method of this class. LoadCmd has
   * to run once the view exists, because it stores the view and copies its measured button widths
   * into fields and GlobalClass for the pay-button width.
   */
  using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Data;
using K.Service;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 自助收银ViewMode
    /// </summary>
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Created in the constructor after the services are resolved and before any event is
        /// subscribed. LoadMethod later writes PayBtnWidth into it.
        /// </summary>
        public CashierModel CashierModel { get; set; }
        private string _eventsType = string.Empty;
        private string sacletype;
        private int uplogtick = 3600;
        /// <summary>
        /// Built first in the constructor, outside the try block, so an exception from its
        /// construction is not caught there and ends construction of the view model.
        /// </summary>
        private WebSocketHelper wshelper;
        private bool IsContinueWeight;
        private int count=0;
        private int reconnections = 0;

        public IDialogService dialogService;
        /// <summary>
        /// This field, _aiService, cardService, videoSuperposerService, regionManager, print and
        /// speech are all resolved inside the constructor's try block. Any of them stays null if an
        /// earlier resolve in that block throws.
        /// </summary>
        public IWeighService weighService;
        private IAiService _aiService;
        public IDataService dataService;
        public ICardDeviceService cardService;
        public IVideoSuperposerService videoSuperposerService;

        private IRegionManager regionManager;
        private IModuleManager moduleManager;
        private IVoiceService voiceService;
        private Print print;
        private Speech speech;
        private Timer timer;
        private Timer weightTimer;
        private DispatcherTimer _loadingTimer;
        /// <summary>
        /// Assigned only in the constructor, as the last step of the try block, from _aiService,
        /// eventAggregator and logger. It stays null if any resolve before it throws.
        /// </summary>
        private readonly WeightHelper _weightHelper;
        /// <summary>
        /// Resolved outside the try block because the AliPay event handler calls IsOpen on it. A
        /// failed resolve here ends construction instead of being logged.
        /// </summary>
        private readonly INfcService _nfcService;
        /// <summary>
        /// Kept as a string and put back to "0" by the AliPay operate handler each time the NFC
        /// service reports open, before a start or a close is carried out.
        /// </summary>
        private string preAmount = "0";
        /// <summary>
        /// Holds the moment the view model was constructed until other code replaces it.
        /// </summary>
        private DateTime _DoubleScreenStartSleepDt = DateTime.Now;
        /// <summary>
        /// Backing fields for VipPayBall_Y and VipPayBall_X. Both start at zero.
        /// </summary>
        private double vipPayBall_Y;
        private double vipPayBall_X;
        private string vipFastPayKey;
        private string shareSettingMsg;

        /// <summary>
        /// 断网状态开关
        /// </summary>
        private bool IsLoadStatus = false;

        /// <summary>
        /// Sets up everything at startup in a fixed order: helpers and services, then CashierModel,
        /// then all event subscriptions, then LoadData, and only then the repeating timer. Handlers
        /// and the timer may therefore rely on the model and the subscriptions existing.
        /// </summary>
        public CashierViewModel(IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService)
            : base(containerExtension)
        {
            logger.Info("加载CashierViewModel");
            wshelper = new WebSocketHelper(containerExtension);
            this.dataService = dataService;
            this.dialogService = dialogService;
            this.moduleManager = containerExtension.Resolve<IModuleManager>();
            this.voiceService = containerExtension.Resolve<IVoiceService>();
            this._nfcService = containerExtension.Resolve<INfcService>();
            // The resolves run in the order written. The first one that throws skips every later
            // line in the block, so those fields keep their defaults. The catch only logs, and
            // construction continues with partly missing services.
            try
            {
                weighService = containerExtension.Resolve<IWeighService>();
                logger.Info("weighService");
                _aiService = containerExtension.Resolve<IAiService>();
                logger.Info("aiService");
                cardService = containerExtension.Resolve<ICardDeviceService>();
                logger.Info("cardService");
                videoSuperposerService=containerExtension.Resolve<IVideoSuperposerService>();
                logger.Info("VideoSuperposerService");
                regionManager = containerExtension.Resolve<IRegionManager>();
                logger.Info("regionManager");
                print = containerExtension.Resolve<Print>();
                logger.Info("print");
                speech = containerExtension.Resolve<Speech>();
                logger.Info("Speech");
                _weightHelper = new WeightHelper(_aiService, eventAggregator, logger);
            }
            catch (Exception ex)
            {
                // Guards the log call in case the logger is null.
                if (logger != null)
                {
                    logger.Info("加载CashierViewModel相关配置失败："+ex.Message);
                }
            }
            
            // Created after the try block, so the model exists even when service resolution failed
            // part way.
            CashierModel = new CashierModel();
            //基础事件
            var subscriptionToken = eventAggregator.GetEvent<RefreshCartEvent>().Subscribe(x =>
            {
                RefreshCart(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<RefreshCartEvent>(), subscriptionToken);

            var subscriptionTokenOpenWorkbench = eventAggregator.GetEvent<WorkFunctionEvent>().Subscribe(x =>
            {
                OpenWorkbenchMethod(x.WorkBenchEnum, x.Scene);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<WorkFunctionEvent>(), subscriptionTokenOpenWorkbench);

            var subscriptionOperateModeToken = eventAggregator.GetEvent<SetPosOperateModeEvent>()
                                                              .Subscribe((opratemode) =>
                                                              {
                                                                  // Touch mode enables only the virtual keyboard,
                                                                  // keyboard mode enables only the shortcut keys, and
                                                                  // mixed mode enables both. Any other value leaves
                                                                  // both flags unchanged.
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
                                                                  }
                                                              });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<SetPosOperateModeEvent>(), subscriptionOperateModeToken);

            var subscriptionAliPayOperateToken = eventAggregator.GetEvent<AliPayServiceOperateEvent>()
                                                              .Subscribe((o) =>
                                                              {
                                                                  // When the NFC service is not open, the Start or
                                                                  // Close request is ignored entirely and preAmount is
                                                                  // not reset.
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
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AliPayServiceOperateEvent>(), subscriptionAliPayOperateToken);

            //其他购物选项
            var subscriptionItamOtherEventToken = eventAggregator.GetEvent<ItamOtherEvent>().Subscribe((s) =>
            {
                ItemOther(s);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ItamOtherEvent>(), subscriptionItamOtherEventToken);
            //快捷支付
            var subscriptionFastPaymentToken = eventAggregator.GetEvent<FastPaymentEvent>().Subscribe(x =>
            {
                FastPayment(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<FastPaymentEvent>(), subscriptionFastPaymentToken);

            //银联支付
            var subscriptionFastUnionPayToken = eventAggregator.GetEvent<FastUnionPayEvent>().Subscribe(x =>
            {
                FastUnionPay(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<FastUnionPayEvent>(), subscriptionFastUnionPayToken);


            //添加会员
            var subscriptionAddVipToken = eventAggregator.GetEvent<AddVipIngEvent>().Subscribe(x =>
            {
                AddVIPMethod(x);
            });

            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<AddVipIngEvent>(), subscriptionAddVipToken);
            //更换主题
            var subscriptionChangeThemeToken = eventAggregator.GetEvent<ChangeThemeEvent>().Subscribe(x =>
            {
                AfterChangedTheme(x);
            });

            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ChangeThemeEvent>(), subscriptionChangeThemeToken);

            //更新称重
            // 更新称重数据
            var subscriptionCommonToken = eventAggregator.GetEvent<CommonEvent>().Subscribe(x =>
            {
                UpdateWeightSetting(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CommonEvent>(), subscriptionCommonToken);

            //点击收银成功付款界面
            var _showRoundUpEventToken = eventAggregator.GetEvent<ShowRoundUpEvent>().Subscribe(x =>
            {
                ShowRoundUp(x);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ShowRoundUpEvent>(), _showRoundUpEventToken);

            //获取焦点
            var _cashierGetFocuseEvent = eventAggregator.GetEvent<CashierGetFocuseEvent>().Subscribe(x =>
            {
                ExecuseGetFocuseAction();
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CashierGetFocuseEvent>(), _cashierGetFocuseEvent);

            //取货
            var _takeBallStatusEventToken = eventAggregator.GetEvent<TakeBallStatusEvent>().Subscribe(p =>
            {
                RefreshTakeoutInfo();
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TakeBallStatusEvent>(), _takeBallStatusEventToken);

            //弹出获取取货码的方法
            var _takeShowEventToken = eventAggregator.GetEvent<TakeShowEvent>().Subscribe(s =>
            {
                TakeOutMethod();
            });

            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TakeShowEvent>(), _takeShowEventToken);
            //启用和关闭防止操作的Loading弹窗
            var _confirmEventToken = eventAggregator.GetEvent<ShowLoadingEvent>().Subscribe(p =>
            {
                // The no-price parameters are stored before Operate is examined. Even a
                // publication with an empty or unknown Operate value replaces the stored model.
                _noPriceParamsModel = p.NoPriceParamsModel;
                if (!string.IsNullOrEmpty(p?.Operate))
                {
                    // "0" stops the loading overlay timer and "1" starts it. Any other non-empty
                    // value changes nothing beyond the stored parameters.
                    if (p.Operate == "0")
                    {
                        CloseLoadingTimer();
                    }
                    else if (p.Operate == "1")
                    {
                        // When Parent is not a Window, CreatLoadingTimer receives null as its
                        // window.
                        Window window = null;
                        if(p?.Parent is Window)
                        {
                            window = (Window)p.Parent;
                        }
                        CreatLoadingTimer(window);
                    }
                }
            });

            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<ShowLoadingEvent>(), _confirmEventToken);
            //通知中心显示内容
            var _tipsEventToken = eventAggregator.GetEvent<TipsEvent>().Subscribe(x =>
            {
                // The icon resolves to IconTypes.warn for every IconType value before the message
                // is shown in the top tips area.
                var icon = x.IconType == "1" ? IconTypes.warn : IconTypes.warn;
                SetTopTips(icon, x.Message);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<TipsEvent>(), _tipsEventToken);

            //更新再画推送
            var _websocketEventToken = eventAggregator.GetEvent<HeartbeatEvent>().Subscribe(o =>
            {
                UpdateWebsocketPushData(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<HeartbeatEvent>(), _websocketEventToken);
            // CommonActionEvent payloads go to RepeatePay, and its token is registered with
            // EventHelper like the others.
            var _repeatePayEventToken = eventAggregator.GetEvent<CommonActionEvent>().Subscribe(o =>
            {
                RepeatePay(o);
            });
            EventHelper.Instance.AddEvents(eventAggregator.GetEvent<CommonActionEvent>(), _repeatePayEventToken);
            // Runs after every subscription is registered and before the timer is created, so Tick
            // never fires before LoadData has returned.
            LoadData();
            // A System.Timers.Timer with a 500 ms interval. It repeats by default and raises
            // Elapsed on a thread-pool thread, so Tick does not run on the UI thread.
            timer = new Timer(500);
            timer.Elapsed += Tick;
            timer.Enabled = true;
            logger.Info("加载CashierViewModel完成");
        }

        /// <summary>
        /// Holds a string taken from application resources, and the IsShowVipPayQuickKey setter
        /// replaces it each time visibility is set.
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Position of the VIP pay ball; each set raises a change notification under the property's
        /// own name.
        /// </summary>
        public double VipPayBall_Y
        {
            get { return vipPayBall_Y; }
            set { vipPayBall_Y = value; this.OnPropertyChanged("VipPayBall_Y"); }
        }
        public double VipPayBall_X
        {
            get { return vipPayBall_X; }
            set { vipPayBall_X = value; this.OnPropertyChanged("VipPayBall_X"); }
        }
        /// <summary>
        /// Backed by vipX, which starts at 320; VipFastpayY below is backed by vipFastpayY, which
        /// starts at 410.
        /// </summary>
        public double VipFastpayX
        {
            get
            {
                return vipX;
            }

            set
            {
                vipX = value;
                this.OnPropertyChanged("VipFastpayX");
            }
        }

        public double VipFastpayY
        {
            get
            {
                return vipFastpayY;
            }

            set
            {
                vipFastpayY = value;
                this.OnPropertyChanged("VipFastpayY");
            }
        }

        /// <summary>
        /// Every set, even to the current value, raises a change for this property and then
        /// rewrites Icon. The new Icon is the VipFastPayQuickKey resource when the key is Visible
        /// and the VipFastPay resource for Hidden or Collapsed. Icon becomes null when the chosen
        /// resource key is absent.
        /// </summary>
        public Visibility IsShowVipPayQuickKey
        {
            get { return isShowVipPayQuickKey; }
            set
            {
                isShowVipPayQuickKey = value;
                this.OnPropertyChanged("IsShowVipPayQuickKey");
                // Reads the value back through the getter, which returns the field that was just
                // assigned.
                if (IsShowVipPayQuickKey != Visibility.Visible)
                {
                    Icon = Application.Current.Resources["VipFastPay"]?.ToString();
                }
                else
                {
                    Icon = Application.Current.Resources["VipFastPayQuickKey"]?.ToString();
                }
            }
        }

        /// <summary>
        /// Plain notifying property; only the change notification is raised on set.
        /// </summary>
        public string VipFastPayKey
        {
            get { return vipFastPayKey; }
            set
            {
                vipFastPayKey = value;
                this.OnPropertyChanged("VipFastPayKey");
            }
        }

        /// <summary>
        /// The Lazy is created and forced in the same expression, so each read of this property
        /// builds a new DelegateCommand; the same holds for every command property below. The
        /// parameter is the CashierView that LoadMethod stores and measures.
        /// </summary>
        public DelegateCommand<CashierView> LoadCmd
        {
            get
            {
                return new Lazy<DelegateCommand<CashierView>>(() =>
                {
                    return new DelegateCommand<CashierView>(LoadMethod);
                }).Value;
            }
        }

        /// <summary>
        /// Runs Setting with no parameter.
        /// </summary>
        public DelegateCommand SettingCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(Setting);
                })).Value;
            }
        }

        /// <summary>
        /// The handler is ExeUpgrade, while InfoCommand below runs Update; the command names do not
        /// match their method names.
        /// </summary>
        public DelegateCommand UpdateCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ExeUpgrade);
                })).Value;
            }
        }

        public DelegateCommand MessageCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ShowMessagePage);
                })).Value;
            }
        }

        public DelegateCommand InfoCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(Update);
                })).Value;
            }
        }

        /// <summary>
        /// Runs TestMethod.
        /// </summary>
        public DelegateCommand TestCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(TestMethod);
                })).Value;
            }
        }

        /// <summary>
        /// Runs exitReturn.
        /// </summary>
        public DelegateCommand ExitReturnCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(exitReturn);
                })).Value;
            }
        }

        public DelegateCommand VipCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(Vip);
                })).Value;
            }
        }

        public DelegateCommand HandOrderCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(HandOrder);
                })).Value;
            }
        }

        public DelegateCommand QueryItemCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(QueryItem);
                })).Value;
            }
        }

        public DelegateCommand MoreCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(More);
                })).Value;
            }
        }

        public DelegateCommand PaymentCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(Payment);
                })).Value;
            }
        }

        /// <summary>
        /// Same construct written on one line: a fresh command wrapping VipFastPay on each read.
        /// </summary>
        public DelegateCommand VipFastPayCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(VipFastPay); }).Value; }
        }

        public DelegateCommand ShowDiscountsCmd
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ShowDiscountsMethod);
                })).Value;
            }
        }

        /// <summary>
        /// UpItemCommand and DownItemCommand run upItem and downItem with no parameter.
        /// </summary>
        public DelegateCommand UpItemCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(upItem);
                })).Value;
            }
        }
        public DelegateCommand DownItemCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(downItem);
                })).Value;
            }
        }


        public DelegateCommand DeleOrderCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(DeleOrderMethod);
                })).Value;
            }
        }

        /// <summary>
        /// The bound command parameter string passes straight to WholeAllowanceMethod;
        /// WholeDiscountCommand does the same for WholeDiscountMethod.
        /// </summary>
        public DelegateCommand<string> WholeAllowanceCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<string>>(() =>
                {
                    return new DelegateCommand<string>(WholeAllowanceMethod);
                })).Value;
            }
        }

        public DelegateCommand<string> WholeDiscountCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<string>>(() =>
                {
                    return new DelegateCommand<string>(WholeDiscountMethod);
                })).Value;
            }
        }

        public DelegateCommand GiftCouponCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ShowGiftCouponMethod);
                })).Value;
            }
        }

        public DelegateCommand WebCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(WebMethod);
                })).Value;
            }
        }

        public DelegateCommand DeleteItemCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(DeleteItem);
                })).Value;
            }
        }

        public DelegateCommand GiveItemCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(GiveItem);
                })).Value;
            }
        }

        public DelegateCommand PracticeCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(PracticeMethod);
                })).Value;
            }
        }

        public DelegateCommand VipCreditSettleCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipCreditSettleMethod);
                })).Value;
            }
        }

        public DelegateCommand AddVIPCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(AddVIP);
                })).Value;
            }
        }

        public DelegateCommand StorePayCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(StorePayMethod);
                })).Value;
            }
        }

        public DelegateCommand VipOpenCardCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipOpenCardMethod);
                })).Value;
            }
        }

        public DelegateCommand VipAdjustIntegralCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipAdjustIntegralMethod);
                })).Value;
            }
        }

        public DelegateCommand VipModifyCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipModifyMethod);
                })).Value;
            }
        }

        public DelegateCommand VipChangeCardCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipChangeCardMethod);
                })).Value;
            }
        }

        public DelegateCommand VipRefundCardCommand
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VipRefundCardMethod);
                })).Value;
            }
        }

        public DelegateCommand ChangeRoundingCmd
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ChangeRoundingMethod);
                })).Value;
            }

        }


        public DelegateCommand IntegralDumpCmd
        {
            get
            {
                return (new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(IntegralDumpMethod);
                })).Value;
            }
        }

        /// <summary>
        /// Takes an untyped parameter, and SelectSetting receives whatever the binding supplies.
        /// </summary>
        public DelegateCommand<object> SelectSettingCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<object>>(() =>
                {
                    return new DelegateCommand<object>(SelectSetting);
                })).Value;
            }
        }

        /// <summary>
        /// The string parameter passes directly to Enter.
        /// </summary>
        public DelegateCommand<string> EnterCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<string>>(() =>
                {
                    return new DelegateCommand<string>(Enter);
                })).Value;
            }
        }

        /// <summary>
        /// Passes the control's FunctionEventArgs&lt;string&gt; to TakeShowMethod.
        /// </summary>
        public DelegateCommand<FunctionEventArgs<string>> TakeShowCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<FunctionEventArgs<string>>>(() =>
                {
                    return new DelegateCommand<FunctionEventArgs<string>>(TakeShowMethod);
                })).Value;
            }
        }
        /// <summary>
        /// Despite its name, this command runs AutoPrintMethod with the toggle's
        /// FunctionEventArgs&lt;bool&gt;.
        /// </summary>
        public DelegateCommand<FunctionEventArgs<bool>> TogleBtnCheckCommand
        {
            get
            {
                return (new Lazy<DelegateCommand<FunctionEventArgs<bool>>>(() =>
                {
                    return new DelegateCommand<FunctionEventArgs<bool>>(AutoPrintMethod);
                })).Value;
            }
        }

        /// <summary>
        /// Starts false; nothing in this code changes it.
        /// </summary>
        private bool isResetApp = false;
        /// <summary>
        /// 强更是否已经下载更新文件
        /// </summary>
        private bool isUpgradeComlete = false;
        /// <summary>
        /// Public flag that starts false and can be set from outside the view model.
        /// </summary>
        public bool IsAfterLoginValid = false;
        private double vipX = 320;
        private double vipFastpayY = 410;
        /// <summary>
        /// Public callback slot that starts null, so a caller must check it before invoking.
        /// </summary>
        public Action EventGetFocused = null;
        private Visibility isShowVipPayQuickKey = Visibility.Collapsed;
        /// <summary>
        /// Evaluated during construction, which requires Application.Current to exist then. It
        /// starts from the VipFastPay resource, matching the Collapsed default of the quick-key
        /// visibility.
        /// </summary>
        private string icon = Application.Current.Resources["VipFastPay"]?.ToString();

        /// <summary>
        /// Null until LoadMethod runs. After that it points at the view passed to LoadCmd.
        /// </summary>
        private CashierView CurrentView;

        /// <summary>
        /// Measured button widths, zero until the callback queued by LoadMethod has run.
        /// </summary>
        private double BtnVipWidth = 0;
        private double BtnHoldWidth = 0;
        private double BtnGoodsWidth = 0;
        private double BtnWorkWidth = 0;
        /// <summary>
        /// Replaced by every ShowLoadingEvent publication, including those whose Operate value is
        /// ignored.
        /// </summary>
        private NoPriceParamsModel _noPriceParamsModel;

        /// <summary>
        /// Keeps the view, queues a width measurement for later, and sets the pay-button width
        /// straight away.
        /// </summary>
        private void LoadMethod(CashierView obj)
        {
            CurrentView = obj;
            // ContextIdle priority runs the callback after layout has been processed, so
            // ActualWidth holds measured sizes rather than zero.
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The VIP width keeps 20 units less than the measured width, both here and in
                // GlobalClass. For example, a measured 140 is stored as 120.
                BtnVipWidth = CurrentView.lbvip.ActualWidth - 20;
                BtnHoldWidth = CurrentView.lbgd.ActualWidth;
                BtnGoodsWidth = CurrentView.lbitem.ActualWidth;
                BtnWorkWidth = CurrentView.lbmore.ActualWidth;
                // Copies the same four widths into GlobalClass so code outside this view model can
                // read them.
                GlobalClass.BtnVipWidth = CurrentView.lbvip.ActualWidth - 20;
                GlobalClass.BtnHoldWidth = CurrentView.lbgd.ActualWidth;
                GlobalClass.BtnGoodsWidth = CurrentView.lbitem.ActualWidth;
                GlobalClass.BtnWorkWidth = CurrentView.lbmore.ActualWidth;
            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
            // Runs synchronously, before the callback queued above. Any width it takes from these
            // fields or from GlobalClass is still the value from before this call.
            CashierModel.PayBtnWidth = ComputeBtnWidthMehtod();
        }
    }
}
