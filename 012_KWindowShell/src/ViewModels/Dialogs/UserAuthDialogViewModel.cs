/*
 * Backs the user authorization dialog. It resolves the data service, dialog service and region
 * manager from the container. On open it takes the "posid" parameter into UserAuthDialogModel, and
 * ExitCommand closes the dialog with ButtonResult.Yes.
 */
using System;
using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.WindowShell.Models;
using K.WindowShell.Models.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class UserAuthDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;

        public IDialogService dialogService;

        public IRegionManager regionManager;

        public UserAuthDialogModel UserAuthDialogModel { get; set; }

        public DelegateCommand ExitCommand { get; set; }

        public event Action<IDialogResult> RequestClose;

        public string Title => "授权";

        public UserAuthDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            UserAuthDialogModel = new UserAuthDialogModel();

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();

            ExitCommand = new DelegateCommand(exit);
          
             
        }

        /// <summary>
        /// Exit reports Yes, not No, so callers cannot tell an exit from a confirmed result by
        /// ButtonResult alone.
        /// </summary>
        private void exit()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {

            // Only PosId is refreshed on open; the credentials and tip state keep whatever values
            // they already hold.
            UserAuthDialogModel.PosId = parameters.GetValue<string>("posid");
          
        }

    }
}
