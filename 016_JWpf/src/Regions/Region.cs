using J.Core.Ioc;
using J.Wpf.Ioc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace J.Wpf.Regions
{
    /// <summary>
    /// 视图列表
    /// </summary>
    internal class ViewsCollection : IViewsCollection
    {
        private readonly List<object> _items = new List<object>();

        public void Add(object view) { if (!_items.Contains(view)) _items.Add(view); }

        public void Remove(object view) { _items.Remove(view); }

        public void Clear() { _items.Clear(); }

        public bool Contains(object value) { return _items.Contains(value); }

        public IEnumerator<object> GetEnumerator() { return _items.ToList().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// 以 ContentControl 为宿主的区域：同一时间显示一个视图
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();
        private readonly ContentControl _host;

        public Region(string name, ContentControl host)
        {
            Name = name;
            _host = host;
        }

        public string Name { get; }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _activeViews;

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// 宿主控件
        /// </summary>
        public ContentControl Host => _host;

        public void Add(object view)
        {
            _views.Add(view);
        }

        public void Remove(object view)
        {
            Deactivate(view);
            _views.Remove(view);
        }

        public void RemoveAll()
        {
            foreach (var view in _views.ToList())
            {
                Remove(view);
            }
        }

        public void Activate(object view)
        {
            Add(view);
            foreach (var active in _activeViews.ToList())
            {
                if (!ReferenceEquals(active, view))
                {
                    _activeViews.Remove(active);
                }
            }
            _activeViews.Add(view);
            _host.Content = view;
        }

        public void Deactivate(object view)
        {
            _activeViews.Remove(view);
            if (ReferenceEquals(_host.Content, view))
            {
                _host.Content = null;
            }
        }

        public void RequestNavigate(string source)
        {
            RequestNavigate(source, null);
        }

        /// <summary>
        /// 导航：通知当前视图 OnNavigatedFrom，复用区域中同名且 IsNavigationTarget 为真的视图，
        /// 否则由容器创建（并配上视图模型），显示后通知 OnNavigatedTo。
        /// 与原框架一样，导航失败不向调用方抛出，只写入跟踪日志。
        /// </summary>
        public void RequestNavigate(string source, NavigationParameters navigationParameters)
        {
            try
            {
                var context = new NavigationContext(this, source, navigationParameters);
                foreach (var active in _activeViews.ToList())
                {
                    NavigationAwareAction(active, o => o.OnNavigatedFrom(context));
                }
                var view = FindView(source, context) ?? CreateView(source);
                Activate(view);
                NavigationAwareAction(view, o => o.OnNavigatedTo(context));
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Navigation of region '{Name}' to '{source}' failed: {ex}");
            }
        }

        /// <summary>
        /// 区域中已有的同名视图，且视图与视图模型都同意作为导航目标
        /// </summary>
        private object FindView(string source, NavigationContext context)
        {
            var viewType = ViewModelLocator.GetViewType(source);
            foreach (var view in _views)
            {
                var type = view.GetType();
                if (type != viewType && type.Name != source && type.FullName != source)
                {
                    continue;
                }
                if (view is INavigationAware viewAware && !viewAware.IsNavigationTarget(context))
                {
                    continue;
                }
                if (view is FrameworkElement element && element.DataContext is INavigationAware vmAware && !vmAware.IsNavigationTarget(context))
                {
                    continue;
                }
                return view;
            }
            return null;
        }

        private object CreateView(string source)
        {
            if (ViewModelLocator.GetViewType(source) == null)
            {
                throw new InvalidOperationException($"No view is registered for navigation under the name '{source}'.");
            }
            var container = ((RegionManager)RegionManager).Container;
            var view = container.Resolve<object>(source);
            ViewModelLocator.AutoWireViewModel(view, container);
            return view;
        }

        /// <summary>
        /// 对视图及其视图模型执行 INavigationAware 调用
        /// </summary>
        private static void NavigationAwareAction(object view, Action<INavigationAware> action)
        {
            if (view is INavigationAware viewAware)
            {
                action(viewAware);
            }
            if (view is FrameworkElement element && element.DataContext is INavigationAware vmAware && !ReferenceEquals(vmAware, view))
            {
                action(vmAware);
            }
        }
    }
}
