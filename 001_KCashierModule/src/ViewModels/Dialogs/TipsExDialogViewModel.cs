/*
 * Carries the name of a view to show inside a prompt dialog. OnDialogOpened copies the
 * "navigation" parameter into TipsModel.ViewName, and regionManager is exposed publicly for the
 * dialog's view. Nothing in this class raises RequestClose.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.ViewModels;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class TipsExDialogViewModel : BaseViewModel, IDialogAware
    {
        public TipsExModel TipsModel { get; set; }

        /// <summary>
        /// 弹窗内 TipsExRegion 区域所用的区域管理器
        /// </summary>
        public IRegionManager regionManager;

        public TipsExDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            TipsModel = new TipsExModel();
            // The view hosts the "navigation" view in TipsExRegion through this region manager.
            regionManager = containerExtension.Resolve<IRegionManager>();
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
            // This is the only parameter read; other keys are ignored.
            TipsModel.ViewName = parameters.GetValue<string>("navigation");

        }



    }
}
