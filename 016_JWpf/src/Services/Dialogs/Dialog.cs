using System.Windows;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框视图上设置的附加属性：WindowStyle 为其 DialogWindow 的样式（如透明、不激活的提示窗）
    /// </summary>
    public static class Dialog
    {
        public static readonly DependencyProperty WindowStyleProperty =
            DependencyProperty.RegisterAttached("WindowStyle", typeof(Style), typeof(Dialog), new PropertyMetadata(null));

        public static Style GetWindowStyle(DependencyObject obj) => (Style)obj.GetValue(WindowStyleProperty);

        public static void SetWindowStyle(DependencyObject obj, Style value) => obj.SetValue(WindowStyleProperty, value);
    }
}
