/*
 * Shows a success message received as the "msg" dialog parameter. The dialog closes either from
 * the close command or when the bound timer reports that it has ended with true. Both ways raise
 * RequestClose with a null result, so callers get no button result.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class ModifyPayPasswordSuccessVIewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;

        public string Title
        {
            get
            {
                return "支付密码修改成功";
            }
        }

        public event Action<IDialogResult> RequestClose;

        private string _tipMessage;

        public string TipMessage
        {
            get
            {
                return _tipMessage;
            }
            set
            {
                _tipMessage = value;
                OnPropertyChanged(nameof(TipMessage));
            }
        }

        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<bool>> TimerEndCmd { get; set; }

        public ModifyPayPasswordSuccessVIewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            CloseCmd = new DelegateCommand(CloseMethod);
            TimerEndCmd = new DelegateCommand<FunctionEventArgs<bool>>(TimerEndMethod);
        }

        private void CloseMethod()
        {
            this.RequestClose?.Invoke(null);
        }

        private void TimerEndMethod(FunctionEventArgs<bool> obj)
        {
            // A false Info leaves the dialog open.
            if (obj.Info == true)
            {
                this.RequestClose?.Invoke(null);
            }
        }

        /// <summary>
        /// 是否可以关闭对话框
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// 对话框关闭时执行
        /// </summary>
        public void OnDialogClosed()
        {
            
        }

        /// <summary>
        /// 对话框打开时执行
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The setter raises property change so the bound view shows the new text.
            TipMessage = parameters.GetValue<string>("msg");
        }
    }
}
