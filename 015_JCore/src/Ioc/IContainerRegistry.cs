using System;

namespace J.Core.Ioc
{
    /// <summary>
    /// 向容器注册类型
    /// </summary>
    public interface IContainerRegistry
    {
        /// <summary>
        /// 注册实例（单例）
        /// </summary>
        IContainerRegistry RegisterInstance(Type type, object instance, string name = null);

        /// <summary>
        /// 注册实例（单例）
        /// </summary>
        IContainerRegistry RegisterInstance<T>(T instance, string name = null);

        /// <summary>
        /// 注册类型，每次解析创建新对象
        /// </summary>
        IContainerRegistry Register(Type from, Type to, string name = null);

        /// <summary>
        /// 注册类型，每次解析创建新对象
        /// </summary>
        IContainerRegistry Register<TFrom, TTo>(string name = null) where TTo : TFrom;

        /// <summary>
        /// 注册单例类型
        /// </summary>
        IContainerRegistry RegisterSingleton(Type from, Type to, string name = null);

        /// <summary>
        /// 注册单例类型
        /// </summary>
        IContainerRegistry RegisterSingleton<T>();

        /// <summary>
        /// 注册单例类型
        /// </summary>
        IContainerRegistry RegisterSingleton<TFrom, TTo>(string name = null) where TTo : TFrom;
    }
}
