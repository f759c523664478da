/*
 * Shows one vertical list for each entry of the DataContext's DateTimeTumblers collection, with
 * the lists side by side. Each list shows the Name of every DataEx in its TumblerData's Values.
 * Each list's selected index is bound two-way to its TumblerData's SelectedValueIndex, so picking
 * an item updates the data and setting the index from code moves the list. Every selection change,
 * whichever side starts it, scrolls the selected item into view and raises ChangeAction. Releasing
 * the left button over an item raises ClickItemAction with that item's text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace K.Controls.Controls.DatePicker
{
    /// <summary>
    /// 年月日滚轴选择：每列绑定 DataContext 的 DateTimeTumblers 中的一项
    /// </summary>
    public class DatePickerControl : UserControl
    {
        /// <summary>
        /// This is the control's only content; its item template creates one ListBox for each
        /// TumblerData.
        /// </summary>
        private readonly ItemsControl tumblers;

        /// <summary>
        /// 选中变化
        /// </summary>
        public event Action ChangeAction;

        /// <summary>
        /// 点击某项，参数为该项文字
        /// </summary>
        public event Action<string> ClickItemAction;

        /// <summary>
        /// 类型（Settlement 为结算日期）
        /// </summary>
        public string typeStr { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public List<DataEx> months { get; set; } = new List<DataEx>();

        /// <summary>
        /// 日
        /// </summary>
        public List<DataEx> days { get; set; } = new List<DataEx>();

        public DatePickerControl()
        {
            var factory = new FrameworkElementFactory(typeof(ListBox));
            factory.SetValue(FrameworkElement.HeightProperty, 240d);
            factory.SetValue(FrameworkElement.MinWidthProperty, 100d);
            factory.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            factory.SetValue(ItemsControl.DisplayMemberPathProperty, nameof(DataEx.Name));
            // These bindings resolve against each generated list's DataContext, which is the
            // TumblerData the ItemsControl created the list for.
            factory.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(TumblerData.Values)));
            factory.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(TumblerData.SelectedValueIndex)) { Mode = BindingMode.TwoWay });
            // The handlers are attached through the factory, so every generated ListBox gets them,
            // and sender is that ListBox.
            factory.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(List_SelectionChanged));
            factory.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(List_MouseUp));

            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            tumblers = new ItemsControl
            {
                ItemTemplate = new DataTemplate { VisualTree = factory },
                ItemsPanel = new ItemsPanelTemplate(panel)
            };
            // The binding uses only the property name, so the DataContext must expose a
            // DateTimeTumblers collection; without one no lists appear.
            tumblers.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("DateTimeTumblers"));
            Content = tumblers;
        }

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ListBox list && list.SelectedItem != null)
            {
                list.ScrollIntoView(list.SelectedItem);
            }
            ChangeAction?.Invoke();
        }

        private void List_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // An element inside a clicked item inherits that item's DataEx. A release over empty
            // list space carries the TumblerData instead, so no callback fires.
            if ((e.OriginalSource as FrameworkElement)?.DataContext is DataEx item)
            {
                ClickItemAction?.Invoke(item.Name);
            }
        }
    }
}
