/*
 * Dialog for choosing a print template. When it opens, it stores the "no" parameter and loads the
 * template list from the printer settings endpoint (operate "100"). Choosing an entry closes the
 * dialog with Yes and returns that entry's name as the "name" parameter. The return command closes
 * it with Cancel.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// 打印模板选择（Setting_AllTemplateView 对话框的视图模型，注册时与视图同名）：
    /// 列出服务端的小票模板，选中后以 Yes 关闭并带回模板名 name
    /// </summary>
    public class Setting_AllTemplateView : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Resolved once in the constructor; used only when the dialog opens.
        /// </summary>
        private readonly IDataService dataService;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The title is an empty string.
        /// </summary>
        public string Title => "";

        /// <summary>
        /// 当前使用的模板编号（参数 no）
        /// </summary>
        public string CurrentNo { get; set; }

        private ObservableCollection<PrinterSettingInfo> templateList = new ObservableCollection<PrinterSettingInfo>();
        public ObservableCollection<PrinterSettingInfo> TemplateList
        {
            get { return templateList; }
            // Replacing the whole collection raises the notification, so the list refreshes after
            // loading.
            set { templateList = value; OnPropertyChanged("TemplateList"); }
        }

        public DelegateCommand<PrinterSettingInfo> SelectCommand { get; set; }
        public DelegateCommand ReturnCmd { get; set; }

        public Setting_AllTemplateView(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            SelectCommand = new DelegateCommand<PrinterSettingInfo>(Select);
            ReturnCmd = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        private void LoadMethod()
        {
            var result = dataService.Printer(new PrinterModel { token = GlobalClass.User.Token, operate = "100" });
            // When the call fails or settings is null, the list keeps its empty default and no
            // message is shown.
            if (result != null && result.Code == CodeType.Success && result.Data?.settings != null)
            {
                TemplateList = new ObservableCollection<PrinterSettingInfo>(result.Data.settings);
            }
        }

        private void Select(PrinterSettingInfo info)
        {
            // A null selection does nothing and the dialog stays open.
            if (info == null)
            {
                return;
            }
            // The name is put into a query-string parameter as it stands.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"name={info.name}")));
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
            // CurrentNo is stored before the list loads, so it is set when LoadMethod runs.
            CurrentNo = parameters.GetValue<string>("no");
            LoadMethod();
        }
    }
}
