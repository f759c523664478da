/*
 * Describes one module to load: its name, its type as an assembly-qualified name, when it loads,
 * and its progress state, which ModuleManager reads and updates.
 */
using System;
using System.Reflection;

namespace J.Core.Modularity
{
    /// <summary>
    /// 模块状态
    /// </summary>
    public enum ModuleState
    {
        /// <summary>
        /// This is the first member and so the default, which gives every new ModuleInfo this
        /// state; ModuleManager loads only entries in this state.
        /// </summary>
        NotStarted,
        LoadingTypes,
        ReadyForInitialization,
        Initializing,
        Initialized
    }

    /// <summary>
    /// 模块初始化方式
    /// </summary>
    public enum InitializationMode
    {
        /// <summary>
        /// 应用启动时加载
        /// </summary>
        WhenAvailable,
        /// <summary>
        /// 按需加载
        /// </summary>
        OnDemand
    }

    /// <summary>
    /// 模块信息
    /// </summary>
    public interface IModuleInfo
    {
        string ModuleName { get; set; }

        string ModuleType { get; set; }

        InitializationMode InitializationMode { get; set; }

        ModuleState State { get; set; }
    }

    /// <summary>
    /// 模块信息
    /// </summary>
    public class ModuleInfo : IModuleInfo
    {
        public ModuleInfo()
        {
        }

        /// <summary>
        /// 由模块类型创建，名称和加载方式取自 [Module]
        /// </summary>
        public ModuleInfo(Type moduleType)
        {
            var attribute = moduleType.GetCustomAttribute<ModuleAttribute>();
            // Without [Module], or with no name set on it, the class name is used: a class
            // OrdersModule with no attribute is named "OrdersModule".
            ModuleName = attribute?.ModuleName ?? moduleType.Name;
            // The assembly-qualified name lets Type.GetType find the type later, even when it
            // lives in another assembly.
            ModuleType = moduleType.AssemblyQualifiedName;
            // Only an attribute with OnDemand set to true makes the module on-demand; no attribute
            // means WhenAvailable.
            InitializationMode = attribute != null && attribute.OnDemand ? InitializationMode.OnDemand : InitializationMode.WhenAvailable;
        }

        public string ModuleName { get; set; }

        /// <summary>
        /// 模块类型（程序集限定名）
        /// </summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }

        public ModuleState State { get; set; }
    }
}
