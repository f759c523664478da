/*
 * Backs a yes/no save prompt dialog. EnterCmd always closes the dialog with Yes. CloseCmd closes
 * with Yes only when it gets a non-empty parameter and reversal is true, and otherwise with No.
 * Opening reads no parameters, and closing is always allowed.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Windows.Media.Media3D;

namespace K.CashierModule.ViewModels
{
    public  class TakeOrderNewViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        /// <summary>
        /// Never set in this class, so it stays false unless set from outside, and CloseCmd then
        /// always yields No.
        /// </summary>
        public bool reversal;
        public TakeOrderNewViewModel(J.Core.Ioc.IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService) : base(containerExtension)
        {
            this.dataService = dataService;
            CloseCmd = new DelegateCommand<string>(CloseMethod);
            EnterCmd = new DelegateCommand(SaveMethod);
        }

        private void SaveMethod()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        private void CloseMethod(string pars)
        {
            // Both conditions are needed: the parameter "x" with reversal false still yields No.
            if (!string.IsNullOrEmpty(pars) && reversal)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }
        public string Title { get { return "保存提示"; } }

        public event Action<IDialogResult> RequestClose;
        public DelegateCommand<string> CloseCmd { get; set; }
        public DelegateCommand EnterCmd { get; set; }

        public bool CanCloseDialog()
        {
            // The dialog may always be closed.
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
