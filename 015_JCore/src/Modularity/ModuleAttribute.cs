using System;

namespace J.Core.Modularity
{
    /// <summary>
    /// 模块名称与加载方式
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// 按需加载（为 true 时只在 LoadModule 时加载）
        /// </summary>
        public bool OnDemand { get; set; }
    }
}
