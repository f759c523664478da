using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 带边框的文本框，可作密码框（IsPassword，真实内容在 PasswordText）
    /// </summary>
    public class BorderTextBox : TextBox
    {
        private readonly PasswordMask mask;

        public BorderTextBox()
        {
            mask = new PasswordMask(this);
        }

        /// <summary>
        /// 是否密码框
        /// </summary>
        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public static readonly DependencyProperty IsPasswordProperty =
            DependencyProperty.Register(nameof(IsPassword), typeof(bool), typeof(BorderTextBox), new PropertyMetadata(false, OnIsPasswordChanged));

        private static void OnIsPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (BorderTextBox)d;
            if ((bool)e.NewValue)
            {
                box.mask.SetPassword(box.Text);
            }
            else
            {
                box.Text = box.mask.Password;
            }
        }

        /// <summary>
        /// 真实内容（密码框时为密码，否则同 Text）
        /// </summary>
        public string PasswordText
        {
            get => IsPassword ? mask.Password : Text;
            set
            {
                if (IsPassword)
                {
                    mask.SetPassword(value);
                }
                else
                {
                    Text = value;
                }
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (IsPassword)
            {
                if (mask.Updating)
                {
                    return;
                }
                mask.OnTextChanged(e);
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// 修改前的文本（附加属性）
        /// </summary>
        public static readonly DependencyProperty PreTextProperty =
            DependencyProperty.RegisterAttached("PreText", typeof(string), typeof(BorderTextBox), new PropertyMetadata(string.Empty));

        public static string GetPreText(DependencyObject obj)
        {
            return (string)obj.GetValue(PreTextProperty);
        }

        public static void SetPreText(DependencyObject obj, string value)
        {
            obj.SetValue(PreTextProperty, value);
        }
    }
}
