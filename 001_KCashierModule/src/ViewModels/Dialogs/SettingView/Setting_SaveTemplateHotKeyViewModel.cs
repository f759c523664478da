/*
 * Saves the current hotkey layout as a template, either overwriting the existing one or adding a
 * new one. OnDialogOpened receives the existing template's number and the layout JSON. LoadMethod
 * prefills the name and builds the store-specific title, and TempTypeSwitch toggles between
 * overwrite and new. SaveMethod rewrites the layout's Name and sends it on a background task. Back
 * on the UI thread it either closes with the chosen type and saved name or shows the failure.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Core.Events;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using K.Controls.Properties;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class Setting_SaveTemplateHotKeyViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;

        /// <summary>
        /// Both come from the opening parameters: OldNo prefills the name, and Settingjson is the
        /// layout that SaveMethod renames and submits.
        /// </summary>
        private string OldNo;
        private string Settingjson;//当前快捷键设置

        public event Action<IDialogResult> RequestClose;

        public string Title
        {
            get { return "保存模板"; }
        }

        /// <summary>
        /// 当前保存类型0覆盖，1新增
        /// </summary>        
        private string selectTempType = "1";
        /// <summary>
        /// The setter raises no change notification; SaveMethod sends the value as the request's
        /// operate and returns it as selecttype.
        /// </summary>
        public string SelectTempType
        {
            get { return selectTempType; }
            set { selectTempType = value; }
        }

        /// <summary>
        /// IsShowEdit and IsBtnEdit are set by LoadMethod and TempTypeSwitch; LoadMethod turns the
        /// button on, and overwrite mode turns both off.
        /// </summary>
        private bool _isShowEdit;
        public bool IsShowEdit
        {
            get { return _isShowEdit; }
            set { _isShowEdit = value; OnPropertyChanged("IsShowEdit"); }
        }

        private bool _isBtnEdit;
        public bool IsBtnEdit
        {
            get { return _isBtnEdit; }
            set { _isBtnEdit = value; OnPropertyChanged("IsBtnEdit"); }
        }
        private string _templateName;
        public string TemplateName
        {
            get { return _templateName; }
            set { _templateName = value; OnPropertyChanged("TemplateName"); }
        }
        private string _templateTitle;
        public string TemplateTitle
        {
            get { return _templateTitle; }
            set { _templateTitle = value; OnPropertyChanged("TemplateTitle"); }
        }

        /// <summary>
        /// 显示提交等待
        /// </summary> 
        private bool isSummitWait = false;
        public bool IsSummitWait
        {
            get { return isSummitWait; }
            set { isSummitWait = value; OnPropertyChanged("IsSummitWait"); }
        }

        #region 命令
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand LoadCmd { get; set; }

        public DelegateCommand ReturnCmd { get; set; }

        /// <summary>
        /// 切换保存类型
        /// </summary>
        public DelegateCommand<object> TempTypeSwitchCommand { get; set; }

        /// <summary>
        /// 保存
        /// </summary> 
        public DelegateCommand SaveCmd { get; set; }
        #endregion



        public Setting_SaveTemplateHotKeyViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            //绑定命令
            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            TempTypeSwitchCommand = new DelegateCommand<object>(TempTypeSwitch);
            SaveCmd = new DelegateCommand(SaveMethod);
        }

        #region 逻辑
        private void LoadMethod()
        {
            #region 多模板逻辑
            TemplateName = OldNo;
            #endregion

            // The title is the "Branch" configuration value followed by the localized
            // store-templates label, and it becomes the suffix of the saved name.
            TemplateTitle = Controls.Controls.Helper.ConfigHelper.ReadValue("Branch") + Controls.Properties.Lang.label_storetemplates;


            IsShowEdit = false;
            IsBtnEdit = true;
        }

        private void CloseMethod()
        {
            RequestClose?.Invoke(null);
        }
        /// <summary>
        /// 切换保存类型
        /// </summary>
        /// <param name="obj"></param>
        private void TempTypeSwitch(object obj)
        {
            SelectTempType = (string)obj;
            // Overwrite ("0") restores OldNo as the name, so the existing template's name is kept;
            // any other value only enables the edit button and keeps whatever was typed.
            if (SelectTempType == "0")
            {
                IsShowEdit = false;
                IsBtnEdit = false;
                TemplateName = OldNo;
                return;
            }
            else IsBtnEdit = true;
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveMethod()
        {
            #region 覆盖逻辑 & 仅修改名称
            // TemplateName is null if "oldno" was absent and nothing was typed, and that counts
            // as empty.
            if (string.IsNullOrEmpty(TemplateName?.Trim()))
            {
                dialogService.Show("InfoDialog",
                new DialogParameters($"icontype={IconTypes.warn}&message={K.Controls.Properties.Lang.tip_template_name_cannot_be_empty}"), null);
                return;
            }
            // Only Name changes in the deserialized layout; the rest of the passed-in JSON goes
            // back to the server through the same model.
            var atmptemp = JsonConvert.DeserializeObject<HotKeyFuncsModel>(Settingjson);
            // Example: name "Lunch" with title "MainMenu" gives "Lunch_MainMenu"; the blank check
            // used a trimmed copy, but the untrimmed name is what gets saved.
            atmptemp.Name = TemplateName + "_" + TemplateTitle;
            string Setting = JsonConvert.SerializeObject(atmptemp);
            var model = new HotKeyRequestModel
            {
                token = GlobalClass.User.Token,
                operate = SelectTempType,
                Setting = Setting
            };
            // The server call runs off the UI thread; Dispatcher.Invoke brings the outcome back
            // because closing the dialog and showing messages touch the UI.
            Task.Factory.StartNew(() =>
            {
                var result = dataService.SaveHotkey(model);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    if (result != null && result.Code == CodeType.Success)
                    {
                        // DialogParameters are parsed from one '&'-separated string, so an '&' in
                        // the name becomes "~#" to keep it in one value: "A&B_Main" is passed as
                        // "A~#B_Main".
                        string editdata = (TemplateName + "_" + TemplateTitle).Replace("&", "~#");//&符号特殊处理,以免传值错误

                        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"selecttype=" +
                     SelectTempType + $"&editname={editdata}")));
                    }
                    else
                    {
                        // A null result also lands here, with an empty message.
                        dialogService.ShowDialog(typeof(PosSaveView).Name,
                            new DialogParameters($"text=" + K.Controls.Properties.Lang.tip_save_fail + $"&msg={result?.Message}"), null);
                    }
                });
            });



            #endregion
        }

        #endregion

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed() { }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            OldNo = parameters.GetValue<string>("oldno");
            Settingjson = parameters.GetValue<string>("settingjson");
        }
    }
}
