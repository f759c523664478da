using J.Core.Ioc;
using J.Wpf.Ioc;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框服务：按注册名创建视图（配上视图模型），放入主窗口所属的 DialogWindow 打开；
    /// 视图模型触发 RequestClose 时关闭窗口并把结果交给回调
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IContainerExtension _containerExtension;

        public DialogService(IContainerExtension containerExtension)
        {
            _containerExtension = containerExtension;
        }

        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            ShowDialogInternal(name, parameters, callback, false);
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            ShowDialogInternal(name, parameters, callback, true);
        }

        private void ShowDialogInternal(string name, IDialogParameters parameters, Action<IDialogResult> callback, bool isModal)
        {
            // 窗口只能在界面线程上创建：工作线程的调用交给界面线程（同步：模态时等它关闭，出错抛回调用方）
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action(() => ShowDialogInternal(name, parameters, callback, isModal)));
                return;
            }
            if (parameters == null)
            {
                parameters = new DialogParameters();
            }
            if (ViewModelLocator.GetViewType(name) == null)
            {
                throw new InvalidOperationException($"No dialog is registered under the name '{name}'.");
            }

            var content = _containerExtension.Resolve<object>(name);
            ViewModelLocator.AutoWireViewModel(content, _containerExtension);
            var viewModel = (content as FrameworkElement)?.DataContext as IDialogAware;
            if (viewModel == null)
            {
                throw new InvalidOperationException($"The view model of the dialog '{name}' must implement IDialogAware.");
            }

            var window = new DialogWindow();
            var owner = Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
            }
            ConfigureEvents(window, viewModel, callback);
            window.Content = content;
            window.DataContext = viewModel;
            viewModel.OnDialogOpened(parameters);

            if (isModal)
            {
                window.ShowDialog();
            }
            else
            {
                window.Show();
            }
        }

        private static void ConfigureEvents(DialogWindow window, IDialogAware viewModel, Action<IDialogResult> callback)
        {
            Action<IDialogResult> requestCloseHandler = result =>
            {
                window.Result = result;
                if (window.IsLoaded)
                {
                    window.Close();
                }
                else
                {
                    // 打开前（OnDialogOpened 中）请求关闭：窗口显示后再关
                    window.Dispatcher.BeginInvoke(new Action(window.Close), DispatcherPriority.Loaded);
                }
            };

            CancelEventHandler closingHandler = (s, e) =>
            {
                if (!viewModel.CanCloseDialog())
                {
                    e.Cancel = true;
                }
            };

            viewModel.RequestClose += requestCloseHandler;
            window.Closing += closingHandler;
            EventHandler closedHandler = null;
            closedHandler = (s, e) =>
            {
                window.Closed -= closedHandler;
                window.Closing -= closingHandler;
                viewModel.RequestClose -= requestCloseHandler;

                viewModel.OnDialogClosed();

                if (window.Result == null)
                {
                    window.Result = new DialogResult();
                }
                callback?.Invoke(window.Result);

                window.DataContext = null;
                window.Content = null;
            };
            window.Closed += closedHandler;
        }
    }
}
