/*
 * Maps views to view models, and names to view types, in two static dictionaries that the
 * registration extensions fill, each guarded by its own lock. GetViewModelType prefers an explicit
 * mapping and otherwise derives a type name from the view's namespace and name. AutoWireViewModel
 * uses that type to resolve a view model from a container and set it as the view's DataContext,
 * either when called directly or when the attached property turns true.
 */
using J.Core.Ioc;
using System;
using System.Collections.Generic;
using System.Windows;

namespace J.Wpf.Ioc
{
    /// <summary>
    /// 视图与视图模型的对应：先取注册时给定的视图模型，否则按命名规则
    /// （Xxx.Views.AbcView -> Xxx.ViewModels.AbcViewModel，Xxx.Views.Abc -> Xxx.ViewModels.AbcViewModel）
    /// </summary>
    public static class ViewModelLocator
    {
        /// <summary>
        /// Maps a view type to its explicit view model type; a later Register for the same view
        /// replaces the earlier one.
        /// </summary>
        private static readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();
        /// <summary>
        /// Maps a view name to its view type; registering a name again replaces the earlier view.
        /// </summary>
        private static readonly Dictionary<string, Type> _views = new Dictionary<string, Type>();

        /// <summary>
        /// 登记视图的视图模型
        /// </summary>
        public static void Register(Type viewType, Type viewModelType)
        {
            lock (_viewModels)
            {
                _viewModels[viewType] = viewModelType;
            }
        }

        /// <summary>
        /// 登记视图名称（导航、对话框名）对应的视图类型
        /// </summary>
        public static void RegisterView(string name, Type viewType)
        {
            lock (_views)
            {
                _views[name] = viewType;
            }
        }

        /// <summary>
        /// 取名称对应的视图类型，未登记时为 null
        /// </summary>
        public static Type GetViewType(string name)
        {
            lock (_views)
            {
                return _views.TryGetValue(name, out Type type) ? type : null;
            }
        }

        /// <summary>
        /// 取视图的视图模型类型，未找到时为 null
        /// </summary>
        public static Type GetViewModelType(Type viewType)
        {
            lock (_viewModels)
            {
                if (_viewModels.TryGetValue(viewType, out Type registered))
                {
                    return registered;
                }
            }
            var viewName = viewType.FullName;
            // A view outside a .Views. namespace gets no derived view model, and null is returned.
            if (viewName == null || !viewName.Contains(".Views."))
            {
                return null;
            }
            // Replace changes every .Views. segment in the name, not just the last one.
            viewName = viewName.Replace(".Views.", ".ViewModels.");
            // Worked example: Shop.Views.OrderView becomes Shop.ViewModels.OrderView plus "Model",
            // giving Shop.ViewModels.OrderViewModel, while Shop.Views.Order becomes
            // Shop.ViewModels.Order plus "ViewModel". The lookup searches only the view's own
            // assembly and yields null if no such type exists.
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(viewName + suffix);
        }

        /// <summary>
        /// 附加属性：为 true 时，在 XAML 中嵌入的视图（未经区域或对话框创建）也由应用的容器创建其视图模型
        /// </summary>
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoWireViewModelProperty);
        }

        public static void SetAutoWireViewModel(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoWireViewModelProperty, value);
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the value becomes true and the application is a PrismApplicationBase
            // whose container already exists; otherwise nothing is wired.
            if (e.NewValue is true && Application.Current is PrismApplicationBase app && app.Container != null)
            {
                AutoWireViewModel(d, app.Container);
            }
        }

        /// <summary>
        /// 视图自身未设置 DataContext 时，由容器创建其视图模型并设为 DataContext
        /// </summary>
        public static void AutoWireViewModel(object view, IContainerProvider container)
        {
            if (view is FrameworkElement element
                && element.ReadLocalValue(FrameworkElement.DataContextProperty) == DependencyProperty.UnsetValue)
            {
                var viewModelType = GetViewModelType(view.GetType());
                if (viewModelType != null)
                {
                    // The container builds the view model and injects its constructor arguments.
                    element.DataContext = container.Resolve(viewModelType);
                }
            }
        }
    }
}
