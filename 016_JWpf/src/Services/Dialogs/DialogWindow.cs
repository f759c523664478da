using System.Windows;
using System.Windows.Data;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框所在窗口，标题取自视图模型的 Title
    /// </summary>
    public class DialogWindow : Window
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(TitleProperty, new Binding(nameof(IDialogAware.Title)));
        }

        /// <summary>
        /// 关闭结果
        /// </summary>
        public IDialogResult Result { get; set; }
    }
}
