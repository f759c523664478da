using J.Core.Ioc;

namespace J.Core.Modularity
{
    /// <summary>
    /// 模块
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// 注册模块的类型
        /// </summary>
        void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>
        /// 类型注册后初始化模块
        /// </summary>
        void OnInitialized(IContainerProvider containerProvider);
    }
}
