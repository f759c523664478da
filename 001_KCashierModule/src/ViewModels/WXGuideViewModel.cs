/*
 * Backs a payment guide page with a fixed title and one command, which swaps the page shown in
 * TipsExRegion for the ZFBGuide view.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Core.ViewModels;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 微信付款引导页（TipsExDialog 中导航显示），ZFBCommand 切换到另一钱包的引导页
    /// </summary>
    public class WXGuideViewModel : BaseViewModel
    {
        private readonly IRegionManager regionManager;

        public string Title => "提示";

        public DelegateCommand ZFBCommand { get; set; }

        public WXGuideViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            regionManager = containerExtension.Resolve<IRegionManager>();
            // Navigation is by view name, so the other guide has to be registered for navigation
            // as "ZFBGuide".
            ZFBCommand = new DelegateCommand(() => regionManager.RequestNavigate("TipsExRegion", "ZFBGuide"));
        }
    }
}
