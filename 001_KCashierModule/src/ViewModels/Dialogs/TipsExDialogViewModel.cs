using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.ViewModels;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// Simple notice dialog; the "navigation" parameter names the view it shows.
    /// </summary>
    public class TipsExDialogViewModel : BaseViewModel, IDialogAware
    {
        public TipsExModel TipsModel { get; set; }

        public TipsExDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TipsModel = new TipsExModel();
            // The region manager is resolved here, but the result is not kept.
            containerExtension.Resolve<IRegionManager>();
        }

        public string Title => "提示";
        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            TipsModel.ViewName = parameters.GetValue<string>("navigation");

        }



    }
}
