using System;

namespace J.Core.Ioc
{
    /// <summary>
    /// 从容器取得对象
    /// </summary>
    public interface IContainerProvider
    {
        /// <summary>
        /// 解析类型 T（未注册的具体类型经构造函数创建）
        /// </summary>
        T Resolve<T>();

        /// <summary>
        /// 按名称解析类型 T
        /// </summary>
        T Resolve<T>(string name);

        /// <summary>
        /// 解析类型
        /// </summary>
        object Resolve(Type type);

        /// <summary>
        /// 按名称解析类型
        /// </summary>
        object Resolve(Type type, string name);
    }
}
