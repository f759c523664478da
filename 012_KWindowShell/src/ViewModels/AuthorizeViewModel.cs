/*
 * Collects a title and a message from dialog or navigation parameters into an AuthorizeModel. It
 * closes the dialog through RequestClose, with Yes from AuthCommand or No from CloseCommand.
 * Nothing is raised until a dialog host subscribes to RequestClose.
 */
using System;

namespace K.WindowShell.ViewModels
{
    public class AuthorizeViewModel : K.Core.ViewModels.BaseViewModel, J.Wpf.Services.Dialogs.IDialogAware
    {
        public K.WindowShell.Models.AuthorizeModel AuthorizeModel { get; set; }
        public J.Core.Commands.DelegateCommand? CloseCommand { get; set; }
        public J.Core.Commands.DelegateCommand? AuthCommand { get; set; }

        public string Title => "授权";

        public AuthorizeViewModel(J.Core.Ioc.IContainerExtension containerExtension) : base(containerExtension)
        {
            AuthorizeModel = new K.WindowShell.Models.AuthorizeModel();

            CloseCommand = new J.Core.Commands.DelegateCommand(Close);
            AuthCommand = new J.Core.Commands.DelegateCommand(Auth);
        }

        public event Action<J.Wpf.Services.Dialogs.IDialogResult> RequestClose;

        private void Close()
        {
            RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.No));
        }

        private void Auth()
        {
            RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.Yes));
        }


        /// <summary>
        /// Fills the same two model fields as OnDialogOpened, reading the title and message keys
        /// from the navigation parameters instead.
        /// </summary>
        public void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            AuthorizeModel.Title = navigationContext.Parameters.GetValue<string>("title");
            AuthorizeModel.Msg = navigationContext.Parameters.GetValue<string>("message");


        }

        /// <summary>
        /// Returning true lets the host close the dialog at any point, including when neither
        /// command has run.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(J.Wpf.Services.Dialogs.IDialogParameters parameters)
        {
            AuthorizeModel.Title = parameters.GetValue<string>("title");
            AuthorizeModel.Msg = parameters.GetValue<string>("message");
        }
    }
}
