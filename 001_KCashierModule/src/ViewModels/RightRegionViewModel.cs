/*
 * Backs a dialog that only holds the name of the view to show, read from the "navigation"
 * parameter when the dialog opens. The title is fixed, closing is always allowed, and nothing in
 * this class raises RequestClose.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using System;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 右边模块
    /// </summary>
    public class RightRegionViewModel : BaseViewModel, IDialogAware
    {
        private string viewName = "";
        /// <summary>
        /// 界面名称
        /// </summary>
        public string ViewName
        {
            get { return viewName; }
            // Raises the change notification on every set, even when the value is the same.
            set { viewName = value; OnPropertyChanged(nameof(ViewName)); }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public RightRegionViewModel(IContainerExtension containerExtension)
            :base(containerExtension)
        {
            containerExtension.Resolve<IRegionManager>();
        }

        public string Title => $"提示";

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
            ViewName = parameters.GetValue<string>("navigation");
        }
    }
}
