/*
 * Backs a failure dialog. The constructor creates an empty FailDialogModel and an OK command.
 * OnDialogOpened copies the caller's title, message and error text into that model, and OK raises
 * RequestClose with a Yes result for the dialog host.
 */
using K.Core.ViewModels;
using System;
using K.LoginModule.Models.Dialogs;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Extensions;

namespace K.LoginModule.ViewModels.Dialogs
{
    public class FailDialogViewModel : BaseViewModel, IDialogAware
    {
        #region 属性

        private DelegateCommand _okCommand;

        private FailDialogModel _failDialogModel;

        public DelegateCommand OkCommand { get { return _okCommand; } set { if (Equals(_okCommand, value)) { return; } _okCommand = value; OnPropertyChanged(); } }

        public FailDialogModel FailDialogModel { get { return _failDialogModel; } set { if (object.Equals(_failDialogModel, value)) { return; } _failDialogModel = value; OnPropertyChanged(); } }

        #endregion

        public string Title => "失败";


        public FailDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // The model is created here, before the dialog opens, so OnDialogOpened can fill in
            // the existing instance rather than replace it.
            FailDialogModel = new FailDialogModel();
            OkCommand = new DelegateCommand(Ok);
        }

        #region IDialogAware 


        public event Action<IDialogResult> RequestClose;

        private void Ok()
        {
            // Raising RequestClose with ButtonResult.Yes hands that result to whoever subscribed;
            // with no subscriber the call does nothing.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        /// <summary>
        /// 认真是否能关闭窗口
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// 关闭时执行
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// 打开时执行
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The three values are read by exact key, so a caller must pass them as title, message
            // and errormessage.
            FailDialogModel.Title = parameters.GetValue<string>("title");
            FailDialogModel.Content = parameters.GetValue<string>("message");
            FailDialogModel.ErrorMsg = parameters.GetValue<string>("errormessage");
        }
        #endregion
    }
}
