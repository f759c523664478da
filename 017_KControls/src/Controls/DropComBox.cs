/*
 * Extends ComboBox with a two-way string ComValue that mirrors the selected item's text. A
 * selection writes ComValue and then raises SelectValueChanged. Writing ComValue from code selects
 * the first item with the same text, which raises SelectionChanged in turn. ComWidth feeds
 * MinWidth.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 下拉选择：ComValue 为选中项文字，选中变化时发出 SelectValueChanged
    /// </summary>
    public class DropComBox : ComboBox
    {
        public DropComBox()
        {
            SelectionChanged += (s, e) =>
            {
                // The resulting ComValue change reaches OnComValueChanged, whose text comparison
                // now matches, so the round trip stops there.
                ComValue = SelectedItem?.ToString();
                SelectValueChanged?.Invoke(SelectedItem);
            };
        }

        /// <summary>
        /// 选中变化
        /// </summary>
        public event Action<object> SelectValueChanged;

        /// <summary>
        /// 下拉显示的行数
        /// </summary>
        public int ShowSize
        {
            get => (int)GetValue(ShowSizeProperty);
            set => SetValue(ShowSizeProperty, value);
        }

        public static readonly DependencyProperty ShowSizeProperty =
            DependencyProperty.Register(nameof(ShowSize), typeof(int), typeof(DropComBox), new PropertyMetadata(1));

        /// <summary>
        /// 下拉框宽度
        /// </summary>
        public double ComWidth
        {
            get => (double)GetValue(ComWidthProperty);
            set => SetValue(ComWidthProperty, value);
        }

        /// <summary>
        /// NaN, the default, maps to MinWidth 0; setting ComWidth to 120 sets MinWidth to 120.
        /// </summary>
        public static readonly DependencyProperty ComWidthProperty =
            DependencyProperty.Register(nameof(ComWidth), typeof(double), typeof(DropComBox), new PropertyMetadata(double.NaN, (d, e) => ((DropComBox)d).MinWidth = double.IsNaN((double)e.NewValue) ? 0 : (double)e.NewValue));

        /// <summary>
        /// 选中项文字，设置时选中文字相同的项
        /// </summary>
        public string ComValue
        {
            get => (string)GetValue(ComValueProperty);
            set => SetValue(ComValueProperty, value);
        }

        public static readonly DependencyProperty ComValueProperty =
            DependencyProperty.Register(nameof(ComValue), typeof(string), typeof(DropComBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComValueChanged));

        private static void OnComValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DropComBox)d;
            var value = e.NewValue as string;
            // Skipping the lookup when the text already matches avoids reselecting the same item.
            // Items are compared by ToString. When no item matches, SelectedItem becomes null and
            // any previous selection clears, and the resulting SelectionChanged sets ComValue to
            // null.
            if (box.SelectedItem?.ToString() != value)
            {
                box.SelectedItem = box.Items.Cast<object>().FirstOrDefault(x => x?.ToString() == value);
            }
        }
    }
}
