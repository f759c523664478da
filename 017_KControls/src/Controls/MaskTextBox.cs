/*
 * An inner TextBox sits above a red tip line that stays collapsed until IsShowTip is set. Txt is
 * bound two-way to the inner box's text, so each keystroke updates Txt, and setting Txt updates
 * the box. IsEdit switches read-only off and on, and enabling it focuses the box and selects all
 * its text. TextChangeAction runs only while the box is editable, so Txt values set while it is
 * read-only do not reach it. Clicks on the box and on the tip go to the caller's delegates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 带提示的输入框：输入框（Txt）下方可显示提示（IsShowTip）；IsEdit 为否时只读
    /// </summary>
    public class MaskTextBox : UserControl
    {
        private readonly TextBox txt;
        private readonly TextBlock tip;

        /// <summary>
        /// 文字变化，参数为新文字
        /// </summary>
        public Action<string> TextChangeAction { get; set; }

        /// <summary>
        /// 点击输入框
        /// </summary>
        public Action MouseDownAction { get; set; }

        /// <summary>
        /// 点击提示
        /// </summary>
        public Action MsgAction { get; set; }

        /// <summary>
        /// 输入的文字
        /// </summary>
        public string Txt
        {
            get => (string)GetValue(TxtProperty);
            set => SetValue(TxtProperty, value);
        }

        public static readonly DependencyProperty TxtProperty =
            DependencyProperty.Register(nameof(Txt), typeof(string), typeof(MaskTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 是否可编辑（可编辑时取得焦点并全选）
        /// </summary>
        public bool IsEdit
        {
            get => (bool)GetValue(IsEditProperty);
            set => SetValue(IsEditProperty, value);
        }

        public static readonly DependencyProperty IsEditProperty =
            DependencyProperty.Register(nameof(IsEdit), typeof(bool), typeof(MaskTextBox), new PropertyMetadata(false, OnIsEditChanged));

        private static void OnIsEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (MaskTextBox)d;
            box.txt.IsReadOnly = !(bool)e.NewValue;
            if ((bool)e.NewValue)
            {
                // Selects all after taking focus, so the next input replaces the whole value.
                box.txt.Focus();
                box.txt.SelectAll();
            }
        }

        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool IsShowTip
        {
            get => (bool)GetValue(IsShowTipProperty);
            set => SetValue(IsShowTipProperty, value);
        }

        public static readonly DependencyProperty IsShowTipProperty =
            DependencyProperty.Register(nameof(IsShowTip), typeof(bool), typeof(MaskTextBox), new PropertyMetadata(false, (d, e) => ((MaskTextBox)d).tip.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        /// <summary>
        /// 提示文字
        /// </summary>
        public string Msg
        {
            get => (string)GetValue(MsgProperty);
            set => SetValue(MsgProperty, value);
        }

        public static readonly DependencyProperty MsgProperty =
            DependencyProperty.Register(nameof(Msg), typeof(string), typeof(MaskTextBox), new PropertyMetadata(string.Empty, (d, e) => ((MaskTextBox)d).tip.Text = (string)e.NewValue));

        public MaskTextBox()
        {
            // Starts read-only, matching IsEdit's default of false.
            txt = new TextBox { MinHeight = 40, IsReadOnly = true };
            // PropertyChanged pushes each keystroke to Txt instead of waiting for focus to be
            // lost.
            txt.SetBinding(TextBox.TextProperty, new Binding(nameof(Txt)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            txt.TextChanged += (s, e) =>
            {
                if (!txt.IsReadOnly)
                {
                    TextChangeAction?.Invoke(txt.Text);
                }
            };
            // Preview mouse-down fires whether or not the box is read-only, so the callback can
            // run before editing is enabled.
            txt.PreviewMouseDown += (s, e) => MouseDownAction?.Invoke();

            tip = new TextBlock { Foreground = Brushes.Red, Visibility = Visibility.Collapsed };
            tip.MouseLeftButtonUp += (s, e) => MsgAction?.Invoke();

            var panel = new StackPanel();
            panel.Children.Add(txt);
            panel.Children.Add(tip);
            Content = panel;
        }
    }
}
