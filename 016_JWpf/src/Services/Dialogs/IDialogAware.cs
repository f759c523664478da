using System;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框视图模型
    /// </summary>
    public interface IDialogAware
    {
        /// <summary>
        /// 窗口标题
        /// </summary>
        string Title { get; }

        /// <summary>
        /// 触发后关闭对话框，结果交给打开时的回调
        /// </summary>
        event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 能否关闭
        /// </summary>
        bool CanCloseDialog();

        /// <summary>
        /// 关闭后调用
        /// </summary>
        void OnDialogClosed();

        /// <summary>
        /// 打开时调用，传入打开参数
        /// </summary>
        void OnDialogOpened(IDialogParameters parameters);
    }
}
