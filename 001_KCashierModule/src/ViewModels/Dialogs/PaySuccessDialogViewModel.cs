/*
 * Shows a payment-success dialog that closes itself almost as soon as it opens, returning Yes.
 * OnDialogOpened calls LoadData, which waits about 10 ms on a worker task and then raises
 * RequestClose through the UI dispatcher. The Enter command closes the dialog at once instead,
 * then republishes the entered text as a ScanCodeEvent with a fixed suffix appended.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Events;
using System;
using System.Threading.Tasks;
using System.Windows;
using K.Core.ViewModels;
using K.Core.Common;
using K.Model.Responses;
using K.Model.Requests;
using Newtonsoft.Json;
using K.Core.Tools;

namespace K.CashierModule.ViewModels.Dialogs
{
        public class PaySuccessDialogViewModel : BaseViewModel, IDialogAware
        {
                private string inputTxt;
                public string InputTxt
                {
                        get { return inputTxt; }
                        set { inputTxt = value; OnPropertyChanged("InputTxt"); }
                }
                /// <summary>
                /// 回车按钮事件
                /// </summary>
                public DelegateCommand<string> EnterCommand { get; set; }

                public PaySuccessDialogViewModel(IContainerExtension containerExtension)
                        : base(containerExtension)
                {
                        EnterCommand = new DelegateCommand<string>(enter);
                }

                public event Action<IDialogResult> RequestClose;

                public string Title => "支付成功";


                void LoadData()
                {
                        // The wait runs on a background task, so OnDialogOpened returns and the
                        // dialog can appear before it closes. The close is marshalled back with
                        // Application.Current.Dispatcher.Invoke because RequestClose handlers work
                        // with WPF objects owned by the UI thread.
                        Task.Factory.StartNew(() =>
                        {
                                TaskEx.Delay(10).Wait();
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                                }));
                        });
                }

                /// <summary>
                /// 回车键
                /// </summary>
                /// <param name="str"></param>
                private void enter(string str)
                {
                        // The dialog asks to close before the event is published, so ScanCodeEvent
                        // subscribers run after closure was requested. A null str yields just the
                        // suffix, because C# string concatenation treats null as empty.
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                        eventAggregator.GetEvent<ScanCodeEvent>().Publish(str + "#`1");
                }


                /// <summary>
                /// 是否可以关闭
                /// </summary>
                /// <returns></returns>
                public bool CanCloseDialog()
                {
                        // Always allows closing, so neither the timed close nor the Enter close
                        // can be vetoed.
                        return true;
                }

                /// <summary>
                /// 关闭时触发
                /// </summary>
                public void OnDialogClosed()
                {
                }

                /// <summary>
                /// 打开时触发
                /// </summary>
                /// <param name="parameters"></param>
                public void OnDialogOpened(IDialogParameters parameters)
                {
                        LoadData();
                }
        }
}
