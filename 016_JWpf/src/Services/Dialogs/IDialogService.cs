using System;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框服务
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// 打开非模态对话框
        /// </summary>
        void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback);

        /// <summary>
        /// 打开模态对话框
        /// </summary>
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>
    /// 对话框服务的简写形式
    /// </summary>
    public static class IDialogServiceExtensions
    {
        public static void Show(this IDialogService dialogService, string name)
        {
            dialogService.Show(name, new DialogParameters(), null);
        }

        public static void Show(this IDialogService dialogService, string name, IDialogParameters parameters)
        {
            dialogService.Show(name, parameters, null);
        }

        public static void Show(this IDialogService dialogService, string name, Action<IDialogResult> callback)
        {
            dialogService.Show(name, new DialogParameters(), callback);
        }

        public static void ShowDialog(this IDialogService dialogService, string name)
        {
            dialogService.ShowDialog(name, new DialogParameters(), null);
        }

        public static void ShowDialog(this IDialogService dialogService, string name, IDialogParameters parameters)
        {
            dialogService.ShowDialog(name, parameters, null);
        }

        public static void ShowDialog(this IDialogService dialogService, string name, Action<IDialogResult> callback)
        {
            dialogService.ShowDialog(name, new DialogParameters(), callback);
        }
    }
}
