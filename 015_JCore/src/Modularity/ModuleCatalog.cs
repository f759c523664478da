/*
 * Holds module entries in the order they were added, and duplicates are kept. Modules exposes the
 * live list rather than a copy, so later additions show up whenever it is enumerated again.
 */
using System.Collections.Generic;

namespace J.Core.Modularity
{
    /// <summary>
    /// 模块目录
    /// </summary>
    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }

        IModuleCatalog AddModule(IModuleInfo moduleInfo);
    }

    /// <summary>
    /// 模块目录，由应用填写
    /// </summary>
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<IModuleInfo> _modules = new List<IModuleInfo>();

        public IEnumerable<IModuleInfo> Modules => _modules;

        public IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            // Returns the catalog so additions can be chained.
            return this;
        }
    }
}
