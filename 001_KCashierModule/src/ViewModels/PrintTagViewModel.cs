/*
 * View model for the price tag print settings. LoadData fetches the settings with operate "100",
 * maps the "1"/"0" flags to booleans on PriceTagModel and snapshots three of them into the Old
 * properties; HasChanged compares the model against that snapshot. Save posts the settings as JSON
 * with operate "200" and refreshes the snapshot on success. Step checks the print tool through
 * Print and either starts its initialisation in the background or fetches column data with operate
 * "500" and hands it to the tool. Outcomes go to a message dialog or to SettingMessageEvent.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Models;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace K.CashierModule.ViewModels
{
    public class PrintTagViewModel : BaseViewModel
    {
        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Resolved from the container in the constructor and shared by Step and InitPriceTagTool.
        /// </summary>
        private Print print;
        /// <summary>
        /// 价签打印
        /// </summary>
        public PrintTagModel PriceTagModel { get; set; }
        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 分步设置
        /// </summary>
        public DelegateCommand StepCommand { get; set; }

        public PrintTagViewModel(IContainerExtension containerExtension,
            IDialogService dialogService) : base(containerExtension)
        {
            PriceTagModel = new PrintTagModel();
            dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = dialogService;
            SaveCommand = new DelegateCommand(Save);
            StepCommand = new DelegateCommand(Step);

            print = containerExtension.Resolve<Print>();
        }

        /// <summary>
        /// On a null or failed response the model and the snapshot are left as they were.
        /// </summary>
        public void LoadData()
        {
            var model = new SetPriceTagModel();
            model.token = GlobalClass.User.Token;
            model.operate = "100";
            Response<SetPriceTagDataModel> res = dataService.SetPriceTag(model);
            if (res != null && res.Code == CodeType.Success)
            {
                // Only the exact string "1" gives true; "0", null or any other text gives false.
                PriceTagModel.IsPrintPrePackage = res?.Data?.is_print_pre_package == "1";
                PriceTagModel.PluIdentCode = res?.Data?.plu_ident_code;
                PriceTagModel.IsPrintStick = res?.Data?.is_print_stick == "1";
                // A missing list becomes an empty collection, so bindings never receive null.
                PriceTagModel.PrePackageData = res?.Data?.pre_package_data != null
                    ? new System.Collections.ObjectModel.ObservableCollection<PrePackageData>(res.Data.pre_package_data)
                    : new System.Collections.ObjectModel.ObservableCollection<PrePackageData>();
                // A null pre_package_type is stored as an empty string.
                PriceTagModel.PrePackageType = ((res != null) ? ((res.Data?.pre_package_type != null) ? res?.Data?.pre_package_type : "") : "");
                OldIsPrintPrePackage = PriceTagModel.IsPrintPrePackage;
                OldPrePackageType = PriceTagModel.PrePackageType;
                OldIsPrintStick = PriceTagModel.IsPrintStick;
            }
        }

        /// <summary>
        /// Until LoadData or Save succeeds, these keep their defaults of false and null.
        /// </summary>
        public bool OldIsPrintPrePackage { get; set; }
        public string OldPrePackageType { get; set; }
        public bool OldIsPrintStick { get; set; }

        /// <summary>
        /// Only three fields are compared, so edits to PluIdentCode or PrePackageData alone return
        /// false. Example: IsPrintStick loaded as false and then ticked gives true.
        /// </summary>
        public bool HasChanged()
        {
            bool hasChanged = false;
            if (OldIsPrintPrePackage != PriceTagModel.IsPrintPrePackage)
            {
                hasChanged = true;
            }
            else if (OldPrePackageType != PriceTagModel.PrePackageType)
            {
                hasChanged = true;
            }
            else if (OldIsPrintStick != PriceTagModel.IsPrintStick)
            {
                hasChanged = true;
            }
            return hasChanged;
        }

        public void Step()
        {
            // A non-empty message means the check failed and the tool cannot be opened yet.
            var msg = print.ValidPriceTag("1");
            if (!String.IsNullOrEmpty(msg))
            {
                ShowMessageParam showMessage = new ShowMessageParam(Lang.label_tips, msg, Lang.bt_ok, null, false, true);
                base.ShowMessage(showMessage);

                try
                {
                    // The initialisation runs on a thread-pool task so the dialog is not held up.
                    // The catch covers only starting the task, not exceptions thrown inside
                    // InitPriceTag.
                    new Task(InitPriceTagTool).Start();
                }
                catch (Exception xe)
                {
                    logger.Error("打开价签打印工具设置检测工具不存在：下载失败：" + xe.Message);
                }

                // Returns without contacting the server, so the user must run Step again after
                // initialisation.
                return;
            }

            var model = new ChangePriceTagModel();
            model.token = GlobalClass.User.Token;
            model.operate = "500";
            Response<ChangePriceTagDataModel> res = dataService.ChangePriceTag(model);
            if (res != null && res.Code == CodeType.Success)
            {
                // A non-empty result from the tool is shown to the user; an empty one means
                // nothing is reported.
                msg = print.OpenStickPrintToolStep(res.Data.print_stick_column_data);
                if (!String.IsNullOrEmpty(msg))
                {
                    ShowMessageParam showMessage = new ShowMessageParam(Lang.label_tips, msg, Lang.bt_ok, null, false, true);
                    base.ShowMessage(showMessage);
                }
            }
            else
            {
                // If res is null, res?.Message adds nothing, so only the fixed failure text is
                // published.
                eventAggregator.GetEvent<SettingMessageEvent>().Publish($"{Lang.tip_prince_tab_print_tool_set_fail}{res?.Message}");
            }
        }

        public void Save()
        {
            var model = new SetPriceTagModel();
            model.token = GlobalClass.User.Token;
            model.operate = "200";
            // The flags are written back as "1"/"0", mirroring the parsing in LoadData;
            // PrePackageData is not sent.
            string jsonStr = JsonConvert.SerializeObject(new SetPriceTagDataModel()
            {
                is_print_pre_package = PriceTagModel.IsPrintPrePackage ? "1" : "0",
                plu_ident_code = PriceTagModel.PluIdentCode,
                pre_package_type = PriceTagModel.PrePackageType,
                is_print_stick = PriceTagModel.IsPrintStick ? "1" : "0",
            });
            model.req_data = jsonStr;
            Response<SetPriceTagDataModel> res = dataService.SetPriceTag(model);
            if (res != null && res.Code == CodeType.Success)
            {
                // Moving the snapshot to the saved values makes HasChanged return false until the
                // next edit.
                this.OldIsPrintPrePackage = PriceTagModel.IsPrintPrePackage;
                this.OldPrePackageType = PriceTagModel.PrePackageType;
                this.OldIsPrintStick = PriceTagModel.IsPrintStick;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_suc);
            }
            else
            {
                // The dialog is given QuickKey.NewEnter(), and its body is res?.Message, which is
                // null when no response came back.
                ShowMessageParam showMessage = new ShowMessageParam(Lang.tip_save_fail, res?.Message, Lang.bt_ok, QuickKey.NewEnter(), false, true);
                base.ShowMessage(showMessage);
            }
        }

        private void InitPriceTagTool()
        {
            print.InitPriceTag();
        }
    }
}
