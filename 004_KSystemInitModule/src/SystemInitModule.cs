/*
 * Registers the init module's navigable pages and dialogs with the container, and once the module
 * is initialized, navigates the main view region to the init page. The navigation in OnInitialized
 * depends on InitView having been registered for navigation in RegisterTypes.
 */
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Ioc;
using J.Wpf.Regions;
using K.SystemInitModule.Views;
using K.SystemInitModule.ViewModels;
using Newtonsoft.Json.Linq;

namespace K.SystemInitModule
{
    [Module(ModuleName = "SystemInitModule", OnDemand = true)]
    public class SystemInitModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            IRegionManager regionManager =  containerProvider.Resolve<IRegionManager>();
            // Indexing Regions by name expects a region called MainViewRegion to exist already,
            // and "InitView" must match the name under which InitView was registered.
            regionManager.Regions["MainViewRegion"].RequestNavigate("InitView");
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // 注册跳转页面
            containerRegistry.RegisterForNavigation<InitView>();
            containerRegistry.RegisterForNavigation<SetTypeView>();
            containerRegistry.RegisterForNavigation<SetServerView>();
            containerRegistry.RegisterForNavigation<SetMerchantView>();
            // 注册界面内的弹出窗口
            containerRegistry.RegisterDialog<UserAuthView, UserAuthViewModel>();
            // 注册UI弹窗
            containerRegistry.RegisterDialog<MessageDialog, MessageDialogViewModel>();

        }
    }
}
