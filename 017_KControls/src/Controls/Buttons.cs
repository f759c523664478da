using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 通用按钮：文字（Text）加快捷键提示（KeyTxt）
    /// </summary>
    public class ButtonCommon : Button
    {
        /// <summary>
        /// 按钮文字
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(ButtonCommon), new PropertyMetadata(null, OnTextChanged));

        /// <summary>
        /// 快捷键提示
        /// </summary>
        public string KeyTxt
        {
            get => (string)GetValue(KeyTxtProperty);
            set => SetValue(KeyTxtProperty, value);
        }

        public static readonly DependencyProperty KeyTxtProperty =
            DependencyProperty.Register(nameof(KeyTxt), typeof(string), typeof(ButtonCommon), new PropertyMetadata(null, OnTextChanged));

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (ButtonCommon)d;
            button.Content = string.IsNullOrEmpty(button.KeyTxt) ? button.Text : button.Text + " " + button.KeyTxt;
        }
    }

    /// <summary>
    /// 扩展按钮：文字（Text）
    /// </summary>
    public class ButtonEx : Button
    {
        /// <summary>
        /// 按钮文字
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(ButtonEx), new PropertyMetadata(null, (d, e) => ((ButtonEx)d).Content = e.NewValue));
    }

    /// <summary>
    /// 按钮控件
    /// </summary>
    public class ButtonUserControl : Button
    {
    }

    /// <summary>
    /// 会员按钮
    /// </summary>
    public class VipButton : Button
    {
    }

    /// <summary>
    /// 会员按钮（V2）
    /// </summary>
    public class V2VipButton : Button
    {
    }

    /// <summary>
    /// 计时按钮
    /// </summary>
    public class TimerButton : Button
    {
    }

    /// <summary>
    /// 带图标的单选按钮
    /// </summary>
    public class RadioButtonIcon : RadioButton
    {
    }
}
