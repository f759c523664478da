/*
 * Loads modules listed in the catalog: it resolves each module type from the container, lets the
 * module register types, and then initializes it. Run loads every WhenAvailable entry in catalog
 * order, and LoadModule loads one entry by name. Both go through one loader that checks and
 * updates the entry's State, so a module that loaded successfully is not loaded again by these
 * calls.
 */
using J.Core.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace J.Core.Modularity
{
    /// <summary>
    /// 模块管理
    /// </summary>
    public interface IModuleManager
    {
        /// <summary>
        /// 目录中的全部模块
        /// </summary>
        IEnumerable<IModuleInfo> Modules { get; }

        /// <summary>
        /// 加载全部启动时加载的模块
        /// </summary>
        void Run();

        /// <summary>
        /// 按名称加载模块（状态为 NotStarted 时执行 RegisterTypes 和 OnInitialized）
        /// </summary>
        void LoadModule(string moduleName);

        /// <summary>
        /// 取模块状态
        /// </summary>
        ModuleState GetModuleState(string moduleName);
    }

    /// <summary>
    /// 模块管理实现
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _moduleCatalog;
        private readonly IContainerExtension _containerExtension;

        public ModuleManager(IModuleCatalog moduleCatalog, IContainerExtension containerExtension)
        {
            _moduleCatalog = moduleCatalog;
            _containerExtension = containerExtension;
        }

        public IEnumerable<IModuleInfo> Modules => _moduleCatalog.Modules;

        public void Run()
        {
            // ToList takes a snapshot, so a module that adds catalog entries during its
            // initialization does not break this loop; those new entries are not loaded by this
            // run.
            foreach (var moduleInfo in Modules.Where(o => o.InitializationMode == InitializationMode.WhenAvailable).ToList())
            {
                Load(moduleInfo);
            }
        }

        public void LoadModule(string moduleName)
        {
            Load(Find(moduleName));
        }

        public ModuleState GetModuleState(string moduleName)
        {
            return Find(moduleName).State;
        }

        private IModuleInfo Find(string moduleName)
        {
            // If names repeat, the first matching entry wins; an unknown name throws.
            var moduleInfo = Modules.FirstOrDefault(o => o.ModuleName == moduleName);
            if (moduleInfo == null)
            {
                throw new InvalidOperationException($"Module '{moduleName}' was not found in the module catalog.");
            }
            return moduleInfo;
        }

        /// <summary>
        /// 创建模块实例，注册类型后初始化；已初始化（未被重置为 NotStarted）的模块不再加载
        /// </summary>
        private void Load(IModuleInfo moduleInfo)
        {
            // Entries already initialized, or still initializing, return at once. This also stops
            // a module that asks to load itself during its own initialization from loading twice.
            if (moduleInfo.State != ModuleState.NotStarted)
            {
                return;
            }
            try
            {
                moduleInfo.State = ModuleState.Initializing;
                // Passing true makes an unresolvable type name throw instead of returning null.
                var type = Type.GetType(moduleInfo.ModuleType, true);
                // Resolving through the container lets the module's constructor take injected
                // services.
                var module = (IModule)_containerExtension.Resolve(type);
                // RegisterTypes runs before OnInitialized, so the module's own registrations exist
                // when it resolves things.
                module.RegisterTypes(_containerExtension);
                module.OnInitialized(_containerExtension);
                moduleInfo.State = ModuleState.Initialized;
            }
            catch
            {
                // Puts the entry back to NotStarted before rethrowing, so a later LoadModule or
                // Run tries it again.
                moduleInfo.State = ModuleState.NotStarted;
                throw;
            }
        }
    }
}
