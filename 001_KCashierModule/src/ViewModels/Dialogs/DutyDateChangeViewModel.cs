using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class DutyDateChangeViewModel : K.Core.ViewModels.BaseViewModel, J.Wpf.Services.Dialogs.IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;

        public string Title { get {  return ""; } }

        public event Action<IDialogResult> RequestClose;
       
        public DutyDateChangeModel DutyDateChangeModel
        { get; set; }

        private DutyDateChangeView currentView;
        /// <summary>
        /// 窗体加载
        /// </summary>
        public DelegateCommand<DutyDateChangeView> LoadCmd => new Lazy<DelegateCommand<DutyDateChangeView>>(() =>
        {
            return new DelegateCommand<DutyDateChangeView>(LoadMethod);
        }).Value;
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand EnterCommand => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(Enter);
        }).Value;

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(Close);
        }).Value;
        public DutyDateChangeViewModel(J.Core.Ioc.IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>(); 
            DutyDateChangeModel = new DutyDateChangeModel();
            this.DutyDateChangeModel.RegionHeight = IsOpenVirtualKeyboard ? 326 : 376;
        }
        public void LoadMethod(DutyDateChangeView view)
        {
            currentView = view;
            currentView.txtYear.Focus();
        }
        public void Enter()
        {
            var str = DutyDateChangeModel.Year + "-" + DutyDateChangeModel.Month + "-" + DutyDateChangeModel.Day;
            var result = dataService.ChangeTradeDate(str);
            if (result != null&& result.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.Yes, new DialogParameters($"date={str}"))); 
            }
            else
            {
                dialogService.ShowDialog("TipsDialog",
                        new DialogParameters($"icontype={IconTypes.fail}&title={Lang.tip_trade_date_modification_failed}" +
                        $"&message={result?.Message}"
                        + $"&text={Lang.bt_understand}&EnterKeyText=Enter"
                        ), null);
            }
        }
        public void Close()
        {
            RequestClose?.Invoke(new J.Wpf.Services.Dialogs.DialogResult(J.Wpf.Services.Dialogs.ButtonResult.None));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(J.Wpf.Services.Dialogs.IDialogParameters parameters)
        {
            var dt = parameters.GetValue<string>("date");
            if (!string.IsNullOrEmpty(dt))
            {
                DutyDateChangeModel.DutyDate = dt;
            }
        }
    }
}
