/*
 * Gives dialog content view models their shared defaults. Services are resolved from the
 * container, and in the ICommonFunction implementation Enter returns true, so the frame closes on
 * the first OK. GetDialogResult hands back whatever DialogResult holds, and the frame forwards it
 * only when it is a DialogResult. Subclasses override LoadData, CheckData, Enter and
 * OnNavigatedTo.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using J.Core.Events;
using K.Core.ViewModels;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.CommonDialog
{
    public class CommonViewModel : BaseViewModel, INavigationAware, ICommonFunction
    {
        public IDataService dataService;

        #region DialogService
        public IDialogService dialogService;
        #endregion

        /// <summary>
        /// Null unless a subclass sets it, in which case the frame closes with a null result.
        /// </summary>
        public object DialogResult { get; set; }


        public bool IsScan { get; set; }

        public CommonViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }

        public virtual void LoadData()
        { 
        }

        public virtual bool CheckData()
        {
            return true;
        }

        public virtual object GetDialogResult()
        {
            return DialogResult;
        }

        public virtual bool Enter(Action func)
        {
            return true;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }
    }
}
