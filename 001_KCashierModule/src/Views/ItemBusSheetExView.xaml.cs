/*
 * Code-behind for a cashier sale-sheet control. The constructor takes the event aggregator from
 * the Prism application's container and shows a temporary mask over the sale list whenever
 * ShowMaskEvent fires. It also routes item-added callbacks from the class-and-item panel into the
 * mask text and price, and tells the view model to release its data on unload. Visual-tree search
 * helpers locate the sale list's ItemsControl, and releasing the mouse on the sale list publishes
 * HideKeybordEvent.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ItemBusSheetExView.xaml 的交互逻辑
    /// </summary>
    public partial class ItemBusSheetExView : UserControl
    {

        string hiddenVal;

        IEventAggregator eventAggregator;

        public ItemBusSheetExView()
        {
            InitializeComponent();

            var app = Application.Current as PrismApplicationBase;

            // Outside a PrismApplicationBase, such as in a designer host, no aggregator is
            // resolved and the mask subscription is skipped.
            if (app != null)
            {
                eventAggregator = app.Container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<ShowMaskEvent>().Subscribe(() => {
                    // The mask shows only when there is no pre-item and cash animation is on; the
                    // returned task is not awaited, so the handler returns at once.
                    if (!GlobalClass.HasPreItem && GlobalClass.IsCashAnimation)
                    {
                        ShowMaskAsync();
                    }
                });
            }

            // This runs right after InitializeComponent, so the callback is wired only if the
            // panel's view model and its ClsAndItemModel already exist at construction time.
            var clsAndItemVM = clsAndItem?.DataContext as ItemClsAndItemViewModel;
            if (clsAndItemVM?.ClsAndItemModel != null)
            {
                clsAndItemVM.OnAddItem = (o) =>
                {
                    // The callback needs at least two strings: the first becomes the mask text and
                    // the second the mask price; shorter or null arrays are ignored.
                    if (o != null && o.Length >= 2)
                    {
                        var itemShowVM = DataContext as ItemShowViewModel;
                        if (itemShowVM != null)
                        {
                            itemShowVM.ItemShowModel.MaskTxt = o[0];
                            itemShowVM.ItemShowModel.MaskPrice = o[1];
                        }
                    }
                };
            }

            Unloaded += (o, e) =>
            {
                (DataContext as ItemBusSheetExViewModel)?.UnLoadData();
            };
        }

        /// <summary>
        /// 显示遮罩
        /// </summary>
        Task ShowMaskAsync()
        {
            var lv = FindVisualChild<ItemsControl>(salelist).FirstOrDefault();
            var vm = lv.DataContext as SaleListViewModel;
            var saleListModel = vm?.SaleListModel;

            
            // IndexOf of the first checked row; with no checked row this is -1, which falls into
            // the bottom branch.
            var index = saleListModel.SaleItemList.IndexOf(saleListModel.SaleItemList.FirstOrDefault(p => p.IsCheck == true));
                       
            // From row 4 onward the mask covers the rows above the checked one; with row Height 40
            // and index 5 it is 200 high and top-aligned.
            if(index >= 4)
            {
                mask.Height = saleListModel.Height * index;
                mask.VerticalAlignment = VerticalAlignment.Top;
            }else
            {
                // Otherwise it covers the rows below; with PageSize 8 and index 2 that is 5 rows,
                // bottom-aligned.
                mask.Height = saleListModel.Height * (saleListModel.PageSize -1 - index);
                mask.VerticalAlignment = VerticalAlignment.Bottom;
            }

            mask.Visibility = Visibility.Visible;

            // The two-second wait runs off the UI thread, and the hide is marshalled back through
            // the dispatcher because WPF elements may only be changed on their owning thread.
            return TaskExHelper.Run(() =>
            {
                TaskExHelper.Delay(2000).Wait();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    mask.Visibility = Visibility.Collapsed;
                });
            });
        }

        /// <summary>
        /// 递归查找满足条件的子控件
        /// </summary>
        List<T> FindVisualChild<T>(DependencyObject obj)
            where T : DependencyObject
        {
            try
            {
                // Depth-first search: a matching child is added and its own subtree is still
                // searched, so nested matches are listed after their parent.
                var lst = new List<T>();
                var num = VisualTreeHelper.GetChildrenCount(obj);
                for (var i = 0; i < num; i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        lst.Add((T)child);

                        //加个递归，找所在控件下的子控件
                        var t = FindVisualChild<T>(child);
                        if (t != null)
                        {
                            lst.AddRange(t);
                        }
                    }
                    else
                    {
                        var t = FindVisualChild<T>(child);
                        if (t != null)
                        {
                            lst.AddRange(t);
                        }
                    }
                }
                return lst;
            }
            catch (Exception e)
            {
                // Any exception during the walk yields null rather than a partial list.
                return null;
            }
        }
        // parent必须是可视化对象，childName是parent对象中要查找的字对象名称
        public T FindChild<T>(DependencyObject parent, string childName)
        where T : DependencyObject
        {
            //parent元素为空,返回null
            if (parent == null) return null;

            // Returns the first match in depth-first order, or null when nothing matches.
            T foundChild = null;//需要查找的child

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);//返回visual对象下的子对象数目

            for (int i = 0; i < childrenCount; i++)
            {
                var curChild = VisualTreeHelper.GetChild(parent, i); //返回所查对象的子对象

                // Children of another type are searched inside, and the first hit ends the loop.
                if (!(curChild is T))
                {
                    foundChild = FindChild<T>(curChild, childName);//查找匹配给定类型的第一个子对象

                    if (foundChild == null) continue;
                    break;
                }
                else
                if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = curChild as FrameworkElement;

                    if (frameworkElement != null && frameworkElement.Name == childName)
                    //如果获取的对象名称正确，返回获得的对象
                    {
                        foundChild = (T)curChild;
                        break;
                    }
                    else//否则，继续查找该对象的子对象
                    {
                        // A child of the right type but the wrong name is not returned, but its
                        // descendants are still searched.
                        foundChild = FindChild<T>(curChild, childName);

                        if (foundChild == null) continue;
                        break;
                    }
                }
                else//如果为空，返回查找的类型对象
                {
                    // With a null or empty name, the first child of type T is returned.
                    foundChild = (T)curChild;
                    break;
                }//if

            }//for

            return foundChild;
        }

        private void salelist_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any FrameworkElement sender triggers the publish; the view model's aggregator is
            // used, so nothing happens if the DataContext is another type.
            if (sender is FrameworkElement element)
            {
                var vm = DataContext as ItemBusSheetExViewModel;
                vm?.eventAggregator.GetEvent<HideKeybordEvent>().Publish();
            }
        }
    }
}
