using System.Collections.Generic;

namespace J.Wpf.Regions
{
    /// <summary>
    /// 区域中的视图
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>
    {
        bool Contains(object value);
    }

    /// <summary>
    /// 区域
    /// </summary>
    public interface IRegion
    {
        /// <summary>
        /// 区域名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 区域中的全部视图
        /// </summary>
        IViewsCollection Views { get; }

        /// <summary>
        /// 当前显示的视图
        /// </summary>
        IViewsCollection ActiveViews { get; }

        /// <summary>
        /// 所属区域管理器
        /// </summary>
        IRegionManager RegionManager { get; set; }

        void Add(object view);

        void Remove(object view);

        void RemoveAll();

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// 导航到注册名为 source 的视图
        /// </summary>
        void RequestNavigate(string source);

        /// <summary>
        /// 带参数导航到注册名为 source 的视图
        /// </summary>
        void RequestNavigate(string source, NavigationParameters navigationParameters);
    }

    /// <summary>
    /// 区域集合
    /// </summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool Remove(string regionName);

        bool ContainsRegionWithName(string regionName);
    }

    /// <summary>
    /// 区域管理器
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        void RequestNavigate(string regionName, string source);

        void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
    }
}
