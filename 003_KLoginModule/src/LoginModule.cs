/*
 * Sets up a login module that is loaded on demand. RegisterTypes adds its dialogs, its two
 * navigable views and one shared Speech instance to the container. OnInitialized applies the
 * configured operating mode, resolves logging, events and regions, and navigates the main region
 * to the login view. The stored user name and password go to that view as navigation parameters
 * and are blanked in the configuration as they are read, so a stored pair is passed on once.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Ioc;
using J.Wpf.Regions;
using K.Controls;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Models;
using K.LoginModule.Views;
using K.LoginModule.Views.Dialogs;
using K.LoginModule.ViewModels;
using K.LoginModule.ViewModels.Dialogs;
using System;
using NLog;

namespace K.LoginModule
{
    [Module(ModuleName = "LoginModule", OnDemand = true)]
    public class LoginModule : IModule
    {
        private ILogger logger;
        private IEventAggregator eventAggregator;
        private IRegionManager regionManager;
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // A missing or unparsable value leaves GlobalClass.OperateMode as it was.
            if (Enum.TryParse(ConfigHelper.ReadValue("OperateMode"), out OperateModeEnum operateMode))
            {
                GlobalClass.OperateMode = operateMode;
            }
            logger = containerProvider.Resolve<ILogger>();
            logger.Info("初始化LoginModule");
            eventAggregator = containerProvider.Resolve<IEventAggregator>();
            regionManager = containerProvider.Resolve<IRegionManager>();
            var region = regionManager.Regions["MainViewRegion"];
            logger.Info($"-------------");
            var pass = new NavigationParameters { { "user", GetUser() }, { "pwd", GetPwd() } };
            logger.Info("加载LoginView");
            // Navigation by view name depends on RegisterTypes having registered LoginView for
            // navigation.
            region.RequestNavigate(nameof(LoginView), pass);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterDialog<SettingView, SettingViewModel>();
            containerRegistry.RegisterDialog<WarningDialog, WarningDialogViewModel>();
            containerRegistry.RegisterDialog<FailDialog, FailDialogViewModel>();
            containerRegistry.RegisterDialog<ReinitializeView, ReinitializeViewMdoel>();
            containerRegistry.RegisterForNavigation<LoginView>();
            containerRegistry.RegisterForNavigation<DataSyncView>();
            containerRegistry.RegisterSingleton<Speech>();
        }

        /// <summary>
        /// 取User
        /// </summary>
        private string GetUser()
        {
            // Reading happens before the overwrite, so the stored value is returned and later
            // reads find an empty entry.
            string user = ConfigHelper.ReadValue("User");
            ConfigHelper.WriteValue("User", "");
            return user;
        }

        /// <summary>
        /// 取密码
        /// </summary>
        private string GetPwd()
        {
            // Read before blanking, as in GetUser.
            string pwd = ConfigHelper.ReadValue("Pwd");
            ConfigHelper.WriteValue("Pwd", "");
            return pwd;
        }
    }
}
