/*
 * Backs a login-problem dialog that shows a title and two messages taken from its open parameters.
 * It offers two choices: OffLogin closes the dialog with Yes and ReLogin closes it with No. The
 * caller tells the two choices apart only by that button result.
 */
using System;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using K.LoginModule.Models.Dialogs;

namespace K.LoginModule.ViewModels.Dialogs
{
    public class WarningDialogViewModel : BaseViewModel, IDialogAware
    {
        private DelegateCommand offLoginCommand;
        public DelegateCommand OffLoginCommand
        {
            get => offLoginCommand;
            set
            {
                if (Equals(offLoginCommand, value))
                    return;

                offLoginCommand = value;
                OnPropertyChanged(nameof(OffLoginCommand));
            }
        }

        private DelegateCommand reLoginCommand;
        public DelegateCommand ReLoginCommand
        {
            get => reLoginCommand;
            set
            {
                if (Equals(reLoginCommand, value))
                    return;

                reLoginCommand = value;
                OnPropertyChanged(nameof(ReLoginCommand));
            }
        }

        private WarningDialogModel warningDialogModel;
        public WarningDialogModel WarningDialogModel
        {
            get => warningDialogModel;
            set
            {
                if (Equals(warningDialogModel, value))
                    return;

                warningDialogModel = value;
                OnPropertyChanged(nameof(WarningDialogModel));
            }
        }

        public WarningDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // The model is created here because OnDialogOpened writes into it without a null
            // check.
            WarningDialogModel = new WarningDialogModel();

            OffLoginCommand = new DelegateCommand(OffLogin);
            ReLoginCommand = new DelegateCommand(ReLogin);
        }

        /// <summary>
        /// Yes is the result the caller receives for this command. ReLogin returns No instead.
        /// </summary>
        private void OffLogin()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        private void ReLogin()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        public string Title => "登录异常";

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Always true, so the dialog can be closed at any time, including without choosing either
        /// command.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Copies the "title", "message" and "errormessage" parameters into the bound model. These
        /// keys must match the names the caller uses when opening the dialog.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            WarningDialogModel.Title = parameters.GetValue<string>("title");
            WarningDialogModel.Msg = parameters.GetValue<string>("message");
            WarningDialogModel.ErrorMsg = parameters.GetValue<string>("errormessage");
        }
    }
}
