using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace K.WindowShell.ViewModels.Dialogs
{
    /// <summary>
    /// 升级包下载进度框：打开即下载参数 url 到程序目录 Download 下，
    /// 成功以 Yes 关闭并带回文件路径 path，失败为 No，取消为 Cancel
    /// </summary>
    public class DownProcessDialogViewModel : BaseViewModel, IDialogAware
    {
        private WebClient client;

        private int progress;
        public int Progress
        {
            get { return progress; }
            set { progress = value; OnPropertyChanged(nameof(Progress)); }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged(nameof(Message)); }
        }

        public DelegateCommand CancelCommand { get; set; }

        public string Title => "下载";

        public event Action<IDialogResult> RequestClose;

        public DownProcessDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            CancelCommand = new DelegateCommand(Cancel);
        }

        private void Cancel()
        {
            if (client != null && client.IsBusy)
            {
                client.CancelAsync();
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
            }
        }

        private void Completed(string path, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
            }
            else if (e.Error != null)
            {
                logger.Info("下载失败:" + e.Error.Message);
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
            else
            {
                var parameters = new DialogParameters();
                parameters.Add("path", path);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, parameters));
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            client?.Dispose();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            try
            {
                var uri = new Uri(parameters.GetValue<string>("url"));
                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download");
                Directory.CreateDirectory(dir);
                var path = Path.Combine(dir, Path.GetFileName(uri.LocalPath));
                Message = uri.ToString();
                client = new WebClient();
                client.DownloadProgressChanged += (s, e) => Progress = e.ProgressPercentage;
                client.DownloadFileCompleted += (s, e) => Completed(path, e);
                client.DownloadFileAsync(uri, path);
            }
            catch (Exception ex)
            {
                logger.Info("下载失败:" + ex.Message);
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }
    }
}
