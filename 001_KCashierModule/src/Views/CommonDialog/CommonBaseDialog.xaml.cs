/*
 * Hosts a dialog whose content is navigated into a region, and routes keyboard input to the
 * dialog's view model. On load it caches the view model and attaches the view model's region
 * manager to this control. It then builds navigation parameters and navigates to the view model's
 * Target. Finally it stores the navigated view's DataContext on the view model. Preview key
 * presses go to a ScanCodesHelper, which calls ScanSuccess back with keys: Enter, Escape, Left and
 * Right.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.CommonDialog;
using K.Controls.Controls;
using J.Wpf.Regions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.CommonDialog
{
    /// <summary>
    /// CommonDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommonBaseDialog : UserControl
    {
        private CommonBaseDialogViewModel vm;

        private readonly ScanCodesHelper _scanCodeHelper;

        public CommonBaseDialog()
        {
            InitializeComponent();
            // The helper is given ScanSuccess as its callback, so key handling is driven by what
            // the helper reports rather than by the raw key event.
            _scanCodeHelper = new ScanCodesHelper(ScanSuccess);
        }

        private void ScanSuccess(Key key) 
        {
            if (key ==Key.Return)
            {
                // The scan state is handed over only when the navigated content's view model
                // implements IScan. The helper is then reset so the next entry starts fresh; OK
                // runs in either case.
                if (vm?.ControlDataContext is IScan scanVm)
                {
                    scanVm.SetScan(_scanCodeHelper.IsScan());
                    _scanCodeHelper.Reset();
                }
                vm.OKCommand.Execute();
            }
            if (key == Key.Escape)
            {
                vm?.CloseCmd.Execute();
            }
            if (key==Key.Left)
            {
                vm.RadioClickCmd.Execute("left");
            }
            if (key==Key.Right)
            {
                vm.RadioClickCmd.Execute("right");
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            if (DataContext is CommonBaseDialogViewModel vm)
            {
                this.vm = vm;

                RequestNavigate();

                // This runs after navigation, so control.Content is expected to hold the navigated
                // view.
                vm.ControlDataContext = (control.Content as FrameworkElement).DataContext;
            }
        }

        private void RequestNavigate()
        {
            // Drops any region already registered as DialogRegion before this control is attached
            // to the manager, so the name is free for this dialog.
            vm.regionManager.Regions.Remove("DialogRegion");
            RegionManager.SetRegionManager(this, vm.regionManager);

            // Param1 begins the query string. For example, Param1 "id=5", Param2 "a" and Param3
            // "b" give "id=5&param2=a&param3=b".
            var param = new NavigationParameters(
                $"{vm.Param1}&param2={vm.Param2}&param3={vm.Param3}");
            foreach (var item in vm.ParamObject)
            {
                param.Add(item.Key, item.Value);
            }

            // Lets the navigated view close the host dialog by invoking WindowClose with its
            // result.
            param.Add("WindowClose", new Action<J.Wpf.Services.Dialogs.IDialogResult>((dialogResult) =>
            {
                vm.Close(dialogResult);
            }));

            vm.regionManager.RequestNavigate("DialogRegion", vm.Target, param);
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {

            // Every key reaches the helper before child controls handle it. The event is not
            // marked handled, so normal routing continues.
            _scanCodeHelper.AnalysisKey(e.Key);

            base.OnPreviewKeyDown(e);
        }
    }
}
