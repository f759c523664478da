using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf;
using J.Wpf.Ioc;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Definition;
using K.Service;
using K.Service.PrintService;
using K.WindowShell.ViewModels.Dialogs;
using K.WindowShell.Views;
using K.WindowShell.Views.Dialogs;
using NLog;
using SnShare.Components.VideoSuperposer;
using System.Windows;

namespace K.WindowShell
{
    /// <summary>
    /// App.xaml 的交互逻辑：注册服务、壳层对话框和模块，由容器创建 ShellView
    /// </summary>
    public partial class App : PrismApplicationBase
    {
        protected override Window CreateShell()
        {
            // 快捷键表：各视图模型构造时读取，记录器登记后、主窗口前用容器创建
            QuickKeyManager.Instance = new QuickKeyManager(Container.Resolve<IContainerExtension>());
            return Container.Resolve<ShellView>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            #region 服务
            containerRegistry.RegisterInstance<ILogger>(LogManager.GetLogger("K.WindowShell"));
            containerRegistry.RegisterSingleton<IDataService, K.DataService.DataService>();
            containerRegistry.RegisterSingleton<ICardDeviceService, Km_CardLibrary.KmCardAll.KmCardDeviceService>();
            containerRegistry.RegisterSingleton<IWeighService, K.WeighService.WeighService>();
            containerRegistry.RegisterSingleton<INfcService, K.NfcService.NfcService>();
            containerRegistry.RegisterSingleton<IAiService, K.AiService.Client>();
            containerRegistry.RegisterInstance<IVoiceService>(new K.Core.Tools.VoiceService());
            containerRegistry.RegisterSingleton<IVideoSuperposerService, VideoSuperposerService>();
            containerRegistry.RegisterSingleton<IPrinterService, UsbPrinterService>("Usb");
            containerRegistry.RegisterSingleton<IPrinterService, NetPrinterService>("Net");
            #endregion

            #region 壳层对话框（各模块按名称打开）
            containerRegistry.RegisterDialog<TipsDialog, TipsViewModel>();
            containerRegistry.RegisterDialog<InfoDialog, InfoDialogViewModel>();
            containerRegistry.RegisterDialog<AuthorizeDialog, AuthorizeDialogViewModel>();
            containerRegistry.RegisterDialog<BaseDialog, BaseDialogViewModel>();
            containerRegistry.RegisterDialog<BusTipsDialog, BusTipsViewModel>();
            containerRegistry.RegisterDialog<PassWordDialog, PassWordDialogViewModel>();
            containerRegistry.RegisterDialog<ConfirmDialog, ConfirmDialogViewModel>();
            containerRegistry.RegisterDialog<UserAuthDialog, UserAuthDialogViewModel>();
            containerRegistry.RegisterDialog<DownProcessDialog, DownProcessDialogViewModel>();
            // 会员支付密码：收银模块的密码输入框
            containerRegistry.RegisterDialog<VipPayPwdView, VipPayPwdViewModel>("VipPayPasswordDialog");
            #endregion
        }

        /// <summary>
        /// 模块均按需加载，由 ShellView 和收银界面按名称加载
        /// </summary>
        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule(new ModuleInfo(typeof(K.SystemInitModule.SystemInitModule)));
            moduleCatalog.AddModule(new ModuleInfo(typeof(K.LoginModule.LoginModule)));
            moduleCatalog.AddModule(new ModuleInfo(typeof(K.CashierModule.CashierModule)));
            moduleCatalog.AddModule(new ModuleInfo(typeof(K.DoubleScreenModule.DoubleScreenModule)));
        }
    }
}
