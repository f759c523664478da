/*
 * Drives WPF startup for an application built on the container. OnStartup runs Initialize, which
 * builds the container and module catalog, registers the framework services and then the app's own
 * types, and fills the catalog. It then creates the shell window, wires it and loads the startup
 * modules, after which OnInitialized shows the main window. Subclasses supply RegisterTypes and
 * CreateShell and may override each step, and the order matters because later steps resolve what
 * earlier ones registered.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using System.Windows;

namespace J.Wpf
{
    /// <summary>
    /// 应用基类：建立容器，登记框架服务、程序的类型和模块，创建并显示主窗口，加载启动时模块
    /// </summary>
    public abstract class PrismApplicationBase : Application
    {
        /// <summary>
        /// Null until Initialize runs, so Container, and the AutoWireViewModel attached property
        /// that reads it, find no container before then.
        /// </summary>
        private IContainerExtension _containerExtension;

        /// <summary>
        /// 应用的容器
        /// </summary>
        public IContainerProvider Container => _containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Initialize();
            OnInitialized();
        }

        /// <summary>
        /// 初始化：容器、类型注册、模块目录、主窗口
        /// </summary>
        protected virtual void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            var moduleCatalog = CreateModuleCatalog();
            // Registered before the framework services, so ModuleManager, built later by the
            // container, can receive this catalog through its constructor.
            _containerExtension.RegisterInstance<IModuleCatalog>(moduleCatalog);
            RegisterRequiredTypes(_containerExtension);
            // App registrations come after the framework ones and before the shell exists, so the
            // shell's view model can resolve them.
            RegisterTypes(_containerExtension);
            // The catalog is filled before InitializeModules calls Run, which loads only the
            // entries present by then.
            ConfigureModuleCatalog(moduleCatalog);

            var shell = CreateShell();
            if (shell != null)
            {
                // Wires the shell's view model unless a DataContext was set locally. If the
                // attached property already wired it while the shell was being built, this call
                // does nothing.
                ViewModelLocator.AutoWireViewModel(shell, _containerExtension);
                RegionManager.SetRegionManager(shell, _containerExtension.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell(shell);
            }

            // Startup modules load only after the shell is wired and has the region manager
            // attached.
            InitializeModules();
        }

        /// <summary>
        /// 创建容器
        /// </summary>
        protected virtual IContainerExtension CreateContainerExtension()
        {
            return new UnityContainerExtension();
        }

        /// <summary>
        /// 创建模块目录
        /// </summary>
        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        /// <summary>
        /// 登记框架服务
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
            containerRegistry.RegisterSingleton<IModuleManager, ModuleManager>();
        }

        /// <summary>
        /// 登记程序的类型
        /// </summary>
        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>
        /// 向模块目录添加模块
        /// </summary>
        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>
        /// 创建主窗口
        /// </summary>
        protected abstract Window CreateShell();

        /// <summary>
        /// 设为应用主窗口
        /// </summary>
        protected virtual void InitializeShell(Window shell)
        {
            MainWindow = shell;
        }

        /// <summary>
        /// 加载启动时模块（按需模块由 LoadModule 加载）
        /// </summary>
        protected virtual void InitializeModules()
        {
            _containerExtension.Resolve<IModuleManager>().Run();
        }

        /// <summary>
        /// 初始化完成后显示主窗口
        /// </summary>
        protected virtual void OnInitialized()
        {
            // The window is shown only after all startup modules have loaded. If no shell was
            // created, MainWindow stays null unless it is set elsewhere, and nothing is shown.
            MainWindow?.Show();
        }
    }
}
