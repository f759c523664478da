/*
 * Drives the customer-facing window on a second monitor. Initialization resolves the window and
 * its view model, which are registered as singletons, so every show and hide acts on one window
 * instance. It then subscribes to DoubleScreenShowEvent. Each message is handled through the
 * application dispatcher, because a WPF window may only be touched from its UI thread.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using K.Core.Events;
using K.DoubleScreenModule.ViewModels;
using K.DoubleScreenModule.Views;
using NLog;
using System.Linq;
using System.Windows;

namespace K.DoubleScreenModule
{
    /// <summary>
    /// 双屏（客显）模块：按需加载，收银界面检测到多个显示器时按名称加载；
    /// DoubleScreenShowEvent 为 "1" 时在副屏显示客显窗口，其他值隐藏
    /// </summary>
    [Module(ModuleName = "DoubleScreenModule", OnDemand = true)]
    public class DoubleScreenModule : IModule
    {
        /// <summary>
        /// The single window instance, created in OnInitialized and reused for every show and hide.
        /// </summary>
        private SecondaryScreenView view;

        public void OnInitialized(IContainerProvider containerProvider)
        {
            var logger = containerProvider.Resolve<ILogger>();
            logger.Info("初始化DoubleScreenModule");
            view = containerProvider.Resolve<SecondaryScreenView>();
            view.DataContext = containerProvider.Resolve<SecondaryScreenViewModel>();

            containerProvider.Resolve<IEventAggregator>().GetEvent<DoubleScreenShowEvent>().Subscribe(s =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (s == "1")
                    {
                        ShowOnSecondScreen();
                    }
                    else
                    {
                        view.Hide();
                    }
                });
            });
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The window and its view model are singletons, so resolving them again returns the
            // same objects that this module wired together.
            containerRegistry.RegisterSingleton<SecondaryScreenView>();
            containerRegistry.RegisterSingleton<SecondaryScreenViewModel>();
        }

        /// <summary>
        /// 窗口铺满第一个非主屏；只有一个屏幕时不显示
        /// </summary>
        private void ShowOnSecondScreen()
        {
            // Only the first non-primary screen is used. With three monitors, the window goes to
            // whichever non-primary screen AllScreens lists first.
            var screen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(p => !p.Primary);
            if (screen == null)
            {
                return;
            }
            var r = screen.Bounds;
            // Manual placement makes WPF use the Left and Top values set next instead of its own
            // startup position.
            view.WindowStartupLocation = WindowStartupLocation.Manual;
            view.Left = r.Left;
            view.Top = r.Top;
            view.Width = r.Width;
            view.Height = r.Height;
            view.Show();
        }
    }
}
