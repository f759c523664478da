/*
 * Registers views for dialogs and navigation. Each view gets a name, defaulting to its class name,
 * and is recorded in ViewModelLocator under that name and registered in the container as object
 * under the same name. The two-type overloads first record an explicit view model for the view.
 */
using J.Core.Ioc;

namespace J.Wpf.Ioc
{
    /// <summary>
    /// 对话框与导航视图的注册
    /// </summary>
    public static class IContainerRegistryExtensions
    {
        /// <summary>
        /// 注册对话框视图，名称默认为视图类名；视图模型按命名规则查找
        /// </summary>
        public static void RegisterDialog<TView>(this IContainerRegistry containerRegistry, string name = null, bool isSingleton = false)
        {
            RegisterView(containerRegistry, typeof(TView), name, isSingleton);
        }

        /// <summary>
        /// 注册对话框视图及其视图模型，名称默认为视图类名；
        /// isSingleton 为 true 时视图（连同其视图模型）只创建一次，每次打开重复使用
        /// </summary>
        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null, bool isSingleton = false)
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            RegisterView(containerRegistry, typeof(TView), name, isSingleton);
        }

        /// <summary>
        /// 注册导航视图，名称默认为视图类名；视图模型按命名规则查找
        /// </summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
        {
            RegisterView(containerRegistry, typeof(TView), name, false);
        }

        /// <summary>
        /// 注册导航视图及其视图模型，名称默认为视图类名
        /// </summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
        {
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
            RegisterView(containerRegistry, typeof(TView), name, false);
        }

        private static void RegisterView(IContainerRegistry containerRegistry, System.Type viewType, string name, bool isSingleton)
        {
            // Empty or whitespace names fall back to the class name:
            // RegisterForNavigation<OrderView>() registers under "OrderView".
            if (string.IsNullOrWhiteSpace(name))
            {
                name = viewType.Name;
            }
            ViewModelLocator.RegisterView(name, viewType);
            if (isSingleton)
            {
                // Registering against object, keyed by name, lets the view be resolved by its name
                // alone without knowing its type; as a singleton, the first view built is returned
                // every time.
                containerRegistry.RegisterSingleton(typeof(object), viewType, name);
            }
            else
            {
                // Navigation views always take this branch, so every resolve builds a new view.
                containerRegistry.Register(typeof(object), viewType, name);
            }
        }
    }
}
