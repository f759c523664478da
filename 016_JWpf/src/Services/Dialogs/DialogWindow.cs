using System.Windows;
using System.Windows.Data;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框所在窗口，标题取自视图模型的 Title；不带系统标题栏，对话框只由自己的按钮关闭
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStyle = WindowStyle.None;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(TitleProperty, new Binding(nameof(IDialogAware.Title)));
        }

        /// <summary>
        /// 视图带 Dialog.WindowStyle 时用作本窗口的样式（显示前放入，透明、不激活在此时才能设）
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (newContent is DependencyObject view && Dialog.GetWindowStyle(view) is Style style)
            {
                Style = style;
            }
        }

        /// <summary>
        /// 关闭结果
        /// </summary>
        public IDialogResult Result { get; set; }
    }
}
