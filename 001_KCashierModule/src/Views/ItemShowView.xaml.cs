/*
 * Code-behind for a view that shows a mask over part of the sale list for a short time and fills
 * the mask's text and price. The constructor resolves the Prism event aggregator and subscribes to
 * ShowMaskEvent, which calls ShowMaskAsync when the global flags allow it. It also sets the
 * clsAndItem view model's OnAddItem callback, so that added items write MaskTxt and MaskPrice on
 * this view's own view model. ShowMaskAsync finds the sale list view model through
 * FindVisualChild, sizes and anchors the mask around the checked row, and then hides it from a
 * delayed task.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ItemShowView.xaml 的交互逻辑
    /// </summary>
    public partial class ItemShowView : UserControl
    {
        /// <summary>
        /// 隐藏主视图键值
        /// </summary>
        private string hiddenVal;
        /// <summary>
        /// 事件聚合器
        /// </summary>
        private IEventAggregator eventAggregator;

        public ItemShowView()
        {
            this.InitializeComponent();
            //获取事件聚合器
            var prismApp = Application.Current as PrismApplicationBase;
            if (prismApp != null)
            {
                // If Application.Current is not a PrismApplicationBase, no subscription is made
                // and events never show the mask.
                this.eventAggregator = prismApp.Container.Resolve<IEventAggregator>();
                this.eventAggregator.GetEvent<ShowMaskEvent>().Subscribe(() =>
                {
                    // The returned task is not awaited, and the mask only appears when cash
                    // animation is on and GlobalClass.HasPreItem is false.
                    if (GlobalClass.IsCashAnimation&&!GlobalClass.HasPreItem)
                        this.ShowMaskAsync();
                });
            }
            // The clsAndItem view model is read only once, so the callback is only set if that
            // DataContext and its ClsAndItemModel already exist when the view is constructed.
            var vm = clsAndItem?.DataContext as ItemClsAndItemViewModel;
            if (vm != null && vm.ClsAndItemModel!=null)
            {
                vm.OnAddItem = (o) =>
                 {
                     if (o!=null)
                     {
                         // The array is read as text first and price second, and arrays shorter
                         // than two are ignored. This view's DataContext is read when the callback
                         // runs, not when the view is constructed.
                         if (o.Length>=2)
                         {
                             var mvm = this.DataContext as ItemShowViewModel;
                             if (mvm != null)
                             {
                                 mvm.ItemShowModel.MaskTxt = o[0];
                                 mvm.ItemShowModel.MaskPrice = o[1];
                             }      
                         }
                     }
                 };
            }
        }
        /// <summary>
        /// 显示遮罩
        /// </summary>
        /// <returns></returns>
        private Task ShowMaskAsync()
        {
            // The SaleListViewModel is taken from the first ItemsControl found under salelist in
            // the visual tree; if salelist is not rendered yet, no mask is shown.
            var saleListViewModel = FindVisualChild<ItemsControl>(salelist)?.FirstOrDefault()?.DataContext as SaleListViewModel;
            var saleListModel = saleListViewModel?.SaleListModel;
            if (saleListModel == null)
                return TaskExHelper.Run(() => { }, null);
            // The index of the first checked row decides which side of the list the mask covers.
            var idx = saleListModel.SaleItemList.IndexOf(saleListModel.SaleItemList.FirstOrDefault(p => p.IsCheck));

            // From index 4 on, the mask covers the rows above the checked one and is anchored to
            // the top. Below 4, it covers the rows after the checked one and is anchored to the
            // bottom. For example, with Height 50 and PageSize 8, idx 5 gives 250 anchored to the
            // top, and idx 2 gives 50 * (8 - 1 - 2) = 250 anchored to the bottom.
            if (idx >= 4)
            {
                mask.Height = saleListModel.Height * idx;
                mask.VerticalAlignment = VerticalAlignment.Top;
            }
            else
            {
                mask.Height = saleListModel.Height * (saleListModel.PageSize - 1 - idx);
                mask.VerticalAlignment = VerticalAlignment.Bottom;
            }
            mask.Visibility = Visibility.Visible;
            return TaskExHelper.Run(() =>
            {
                TaskExHelper.Delay(2000).Wait();
                // The hide goes through the application dispatcher because the mask is a UI
                // element, and this delegate runs inside TaskExHelper.Run after blocking on the
                // delay.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    mask.Visibility = Visibility.Hidden;
                }));
            }, null);
        }

        /// <summary>
        /// 获取子级
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Collects every descendant of type T in depth-first, pre-order, including matches
            // nested inside other matches.
            try
            {
                var childs = new List<T>();
                var count = VisualTreeHelper.GetChildrenCount(obj);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        childs.Add((T)child);
                        var list = FindVisualChild<T>(child);
                        if (list != null)
                        {
                            childs.AddRange(list);
                        }
                    }
                    else
                    {
                        var list = FindVisualChild<T>(child);
                        if (list != null)
                        {
                            childs.AddRange(list);
                        }
                    }
                }
                return childs;
            }
            catch (Exception)
            {
                // Any exception returns null, and recursive callers check for null, so a failing
                // subtree is dropped while its siblings are kept.
                return null;
            }
        }

        /// <summary>
        /// 查找子元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        public T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            // Returns the first descendant of type T, searched depth-first, whose Name equals
            // childName. When childName is null or empty, the first T found is returned. The
            // result is null when parent is null or nothing matches.
            if (parent == null) return null;
            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T))
                {
                    foundChild = this.FindChild<T>(child, childName);
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        // A T with a different name is still searched, so a matching element
                        // nested inside it can be found.
                        foundChild = this.FindChild<T>(child, childName);
                        if (foundChild != null) break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }
    }
}
