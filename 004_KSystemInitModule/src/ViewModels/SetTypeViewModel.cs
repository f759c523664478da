/*
 * Starts the setup flow by choosing a server type and routing to the next page. TypeCommand sends
 * "erp" to the server page and "saas" straight to the merchant page, each with its numeric
 * servertype. The isback flag received on navigation is exposed as IsBack, and UpCommand returns
 * to the first page.
 */
using K.Core.ViewModels;
using K.SystemInitModule.Views;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;

namespace K.SystemInitModule.ViewModels
{
    public class SetTypeViewModel : BaseViewModel, INavigationAware
    {
        #region 参数

        private IRegionManager regionManager;

        private bool _IsBack;
        public bool IsBack
        {
            get { return _IsBack; }
            set
            {
                if (_IsBack == value)
                {
                    return;
                }
                _IsBack = value;
                OnPropertyChanged("IsBack");
            }
        }

        private DelegateCommand _UpCommand;
        public DelegateCommand UpCommand
        {
            get { return _UpCommand; }
            set
            {
                if (Equals(_UpCommand, value))
                {
                    return;
                }
                _UpCommand = value;
                OnPropertyChanged("UpCommand");
            }
        }
        private DelegateCommand<string> _TypeCommand;
        public DelegateCommand<string> TypeCommand
        {
            get { return _TypeCommand; }
            set
            {
                if (Equals(_TypeCommand, value))
                {
                    return;
                }
                _TypeCommand = value;
                OnPropertyChanged("TypeCommand");
            }
        }
        #endregion

        #region 初始化
        public SetTypeViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            regionManager = containerExtension.Resolve<IRegionManager>();

            UpCommand = new DelegateCommand(up);
            TypeCommand = new DelegateCommand<string>(Type);
        }
        #endregion


        #region 命令事件

        /// <summary>
        /// Sends isback=1 so the first page knows it is being revisited.
        /// </summary>
        private void up()
        {
            regionManager.RequestNavigate("MainViewRegion", nameof(InitView), new NavigationParameters("isback=1"));
        }

        /// <summary>
        /// The command parameter must be exactly "erp" or "saas"; any other string, including null,
        /// navigates nowhere but still writes both log lines. Saas skips the server page because
        /// SetMerchantViewModel supplies the saas address itself.
        /// </summary>
        public void Type(string str)
        {
            logger.Info("Type开始");
            switch (str)
            {
                case "erp":
                    regionManager.RequestNavigate("MainViewRegion", nameof(SetServerView), new NavigationParameters(string.Format("servertype={0}", ((int)Core.Definition.EnumDef.ServerType.erp))));
                    break;
                case "saas":
                    regionManager.RequestNavigate("MainViewRegion", nameof(SetMerchantView), new NavigationParameters(string.Format("servertype={0}", ((int)Core.Definition.EnumDef.ServerType.saas))));
                    break;
            }
            logger.Info("Type结束");
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Any value other than "1", including a missing parameter, gives false.
            IsBack = navigationContext.Parameters.GetValue<string>("isback") == "1" ? true : false;
        }

        /// <summary>
        /// Returning true lets the region reuse this instance, so IsBack is refreshed through
        /// OnNavigatedTo rather than by building a new view model.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
