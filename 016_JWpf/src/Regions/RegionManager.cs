using J.Core.Ioc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace J.Wpf.Regions
{
    /// <summary>
    /// 区域管理器；附加属性 RegionName 把 ContentControl 登记为区域，
    /// 区域在控件（或其上层元素）能找到 RegionManager 时创建
    /// </summary>
    public class RegionManager : IRegionManager
    {
        #region 附加属性

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionManager(DependencyObject element, IRegionManager value)
        {
            element.SetValue(RegionManagerProperty, value);
        }

        public static IRegionManager GetRegionManager(DependencyObject element)
        {
            return (IRegionManager)element.GetValue(RegionManagerProperty);
        }

        #endregion

        #region 区域创建

        /// <summary>
        /// 已设 RegionName、尚未创建区域的控件
        /// </summary>
        private static readonly List<WeakReference> _pending = new List<WeakReference>();

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d) || !(d is ContentControl host) || string.IsNullOrEmpty(e.NewValue as string))
            {
                return;
            }
            _pending.Add(new WeakReference(host));
            host.Loaded += (s, args) => UpdateRegions();
            TryCreateRegion(host);
        }

        /// <summary>
        /// 为能找到区域管理器的待建区域控件创建区域
        /// </summary>
        public static void UpdateRegions()
        {
            foreach (var reference in _pending.ToList())
            {
                if (reference.Target is ContentControl host)
                {
                    TryCreateRegion(host);
                }
                else
                {
                    _pending.Remove(reference);
                }
            }
        }

        private static void TryCreateRegion(ContentControl host)
        {
            var manager = FindRegionManager(host) as RegionManager;
            if (manager == null)
            {
                return;
            }
            _pending.RemoveAll(o => ReferenceEquals(o.Target, host) || !o.IsAlive);
            var region = new Region(GetRegionName(host), host);
            manager.RegionCollection.Replace(region);
        }

        /// <summary>
        /// 自身或上层元素（逻辑树，其次可视树）上设置的区域管理器
        /// </summary>
        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                var manager = GetRegionManager(element);
                if (manager != null)
                {
                    return manager;
                }
                var parent = LogicalTreeHelper.GetParent(element);
                if (parent == null && (element is Visual || element is System.Windows.Media.Media3D.Visual3D))
                {
                    parent = VisualTreeHelper.GetParent(element);
                }
                element = parent;
            }
            return null;
        }

        #endregion

        internal RegionCollectionImpl RegionCollection { get; }

        /// <summary>
        /// 创建视图所用的容器
        /// </summary>
        public IContainerExtension Container { get; }

        public RegionManager(IContainerExtension container)
        {
            Container = container;
            RegionCollection = new RegionCollectionImpl(this);
        }

        public IRegionCollection Regions => RegionCollection;

        public void RequestNavigate(string regionName, string source)
        {
            RequestNavigate(regionName, source, null);
        }

        /// <summary>
        /// 区域不存在时不导航（与区域导航一样不抛出）
        /// </summary>
        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            if (!Regions.ContainsRegionWithName(regionName))
            {
                System.Diagnostics.Trace.TraceError($"Navigation to '{source}' failed: region '{regionName}' does not exist.");
                return;
            }
            Regions[regionName].RequestNavigate(source, navigationParameters);
        }

        /// <summary>
        /// 区域集合；查询前先创建待建区域
        /// </summary>
        internal class RegionCollectionImpl : IRegionCollection
        {
            private readonly RegionManager _owner;
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public RegionCollectionImpl(RegionManager owner)
            {
                _owner = owner;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    UpdateRegions();
                    if (!_regions.TryGetValue(regionName, out IRegion region))
                    {
                        throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");
                    }
                    return region;
                }
            }

            public void Add(IRegion region)
            {
                if (_regions.ContainsKey(region.Name))
                {
                    throw new ArgumentException($"Region with the given name is already registered: {region.Name}");
                }
                Replace(region);
            }

            /// <summary>
            /// 添加区域，同名区域被替换
            /// </summary>
            internal void Replace(IRegion region)
            {
                region.RegionManager = _owner;
                _regions[region.Name] = region;
            }

            public bool Remove(string regionName)
            {
                if (_regions.TryGetValue(regionName, out IRegion region))
                {
                    region.RegionManager = null;
                    return _regions.Remove(regionName);
                }
                return false;
            }

            public bool ContainsRegionWithName(string regionName)
            {
                UpdateRegions();
                return _regions.ContainsKey(regionName);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                UpdateRegions();
                return _regions.Values.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
