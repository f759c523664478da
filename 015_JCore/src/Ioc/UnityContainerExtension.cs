/*
 * Wraps a Unity container behind the registry and provider interfaces. Registrations map a type,
 * optionally named, to a fixed instance, to a type built on every resolve, or to a single instance
 * held by the container. Every Resolve overload funnels into one named Unity lookup, and
 * registration methods return the wrapper so calls can be chained.
 */
using System;
using Unity;
using Unity.Lifetime;

namespace J.Core.Ioc
{
    /// <summary>
    /// 基于 Unity 的容器：具体类型经构造函数注入创建，支持命名注册与单例
    /// </summary>
    public class UnityContainerExtension : IContainerExtension
    {
        /// <summary>
        /// 内部 Unity 容器
        /// </summary>
        public IUnityContainer Instance { get; }

        public UnityContainerExtension() : this(new UnityContainer())
        {
        }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
            // Registers this wrapper under all three interfaces, so anything the container builds
            // that asks for IContainerExtension, IContainerProvider or IContainerRegistry, such as
            // ModuleManager, receives this same object.
            Instance.RegisterInstance(typeof(IContainerExtension), null, this, new ContainerControlledLifetimeManager());
            Instance.RegisterInstance(typeof(IContainerProvider), null, this, new ContainerControlledLifetimeManager());
            Instance.RegisterInstance(typeof(IContainerRegistry), null, this, new ContainerControlledLifetimeManager());
        }

        #region 注册

        public IContainerRegistry RegisterInstance(Type type, object instance, string name = null)
        {
            Instance.RegisterInstance(type, name, instance, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance, string name = null)
        {
            return RegisterInstance(typeof(T), instance, name);
        }

        public IContainerRegistry Register(Type from, Type to, string name = null)
        {
            // Transient lifetime: each resolve of from under this name builds a new to.
            Instance.RegisterType(from, to, name, new TransientLifetimeManager());
            return this;
        }

        public IContainerRegistry Register<TFrom, TTo>(string name = null) where TTo : TFrom
        {
            return Register(typeof(TFrom), typeof(TTo), name);
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to, string name = null)
        {
            // Container-controlled lifetime: the first resolve builds the object, and later
            // resolves return that same object.
            Instance.RegisterType(from, to, name, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterSingleton<T>()
        {
            // Maps the type to itself, with no name.
            return RegisterSingleton(typeof(T), typeof(T));
        }

        public IContainerRegistry RegisterSingleton<TFrom, TTo>(string name = null) where TTo : TFrom
        {
            return RegisterSingleton(typeof(TFrom), typeof(TTo), name);
        }

        #endregion

        #region 解析

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null);
        }

        public T Resolve<T>(string name)
        {
            return (T)Resolve(typeof(T), name);
        }

        public object Resolve(Type type)
        {
            return Resolve(type, null);
        }

        public object Resolve(Type type, string name)
        {
            // A null name selects the unnamed registration. Unity can also build unregistered
            // concrete types through their constructors.
            return Instance.Resolve(type, name);
        }

        #endregion
    }
}
