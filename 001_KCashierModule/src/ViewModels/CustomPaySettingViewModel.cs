/*
 * Loads and saves the cashier's custom payment settings. Each payment entry from the service
 * becomes a tab model with its list of parameter rows, and only the checked tab is sent back on
 * save. LoadData requests operate "100" and fills DataModel, then checks the first entry and shows
 * its rows; CheckCustomPay swaps the shown rows when the user checks another tab. ChoseFile and
 * AnimationShowTipTxt act on the shown rows, and Save serializes the checked entry through
 * GetShowData and posts it with operate "200". Results reach the settings page through
 * SettingMessageEvent.
 */
using J.Core.Commands;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class CustomPaySettingViewModel : BaseViewModel
    {
        /// <summary>
        /// 服务
        /// </summary>
        private IDataService dataService;
        private J.Wpf.Services.Dialogs.IDialogService dialogService;

        /// <summary>
        /// 原始数据
        /// </summary>
        public UnionPayArgsData OldData { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        public CustomPaySettingModel DataModel { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }
        /// <summary>
        /// 选择文件
        /// </summary>
        public DelegateCommand ChoseFileCommand { get; set; }

        /// <summary>
        /// 动画显示提示
        /// </summary>
        public DelegateCommand<object> AnimationShowTipTxtCmd { get; set; }
        /// <summary>
        /// 切换相应标签
        /// </summary>
        public DelegateCommand CheckCustomPayCommand { get; set; }
        public CustomPaySettingViewModel(J.Core.Ioc.IContainerExtension containerExtension, J.Wpf.Services.Dialogs.IDialogService dialogService)
              : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            DataModel = new CustomPaySettingModel();

            SaveCommand = new DelegateCommand(Save);
            ChoseFileCommand = new DelegateCommand(ChoseFile);
            AnimationShowTipTxtCmd = new DelegateCommand<object>(AnimationShowTipTxt);
            CheckCustomPayCommand = new DelegateCommand(CheckCustomPay);
        }

        /// <summary>
        /// Rebuilds DataModel from the server on every call. Both lists are cleared first, so
        /// repeated loads do not append duplicates, and a null, failed or empty reply leaves them
        /// empty.
        /// </summary>
        public void LoadData()
        {
            IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;

            DataModel.CustomPayArg.Clear();
            DataModel.CustomPayTabInfoList.Clear();
            UnionPaySettingModel request = new UnionPaySettingModel();
            // LoadData sends operate "100" and Save sends "200" to the same CustomPaySetting call;
            // only the code and the payload tell them apart.
            request.operate = "100";
            request.token = GlobalClass.User.Token;

            //提交数据
            var obj = dataService.CustomPaySetting(request);

            if (obj == null)
            {
                return;
            }

            if (obj.Code == CodeType.Success)
            {
                if (obj?.Data != null)
                {
                    // Only the exact string "1" turns a flag on, and any other value, including
                    // null, reads as false. The same rule is used for is_file_path and is_optional
                    // below.
                    DataModel.Local_only = obj.Data.local_only == "1" ? true : false;
                    if (obj.Data?.pay_args.Count > 0)
                    {
                        foreach (UnionPayArgsData pay_arg in obj.Data?.pay_args)
                        {
                            // Row is 1-based by position: the first entry gets Row 1 because
                            // CustomPayArg is still empty at that point, the second gets Row 2,
                            // and so on.
                            DataBaseModel dataModel = new DataBaseModel
                            {
                                Code = pay_arg.no,
                                Name = pay_arg.name,
                                Row = DataModel.CustomPayArg.Count + 1,
                            };
                            foreach (UnionPayData model in pay_arg.data)
                            {
                                // is_no_encrypt and show_tip are copied unchanged, while the "1"
                                // flags become booleans; GetShowData applies the reverse mapping
                                // on save.
                                dataModel.UnionPayArg.Add(new UnionPayArg
                                {
                                    Key = model.key,
                                    Value = model.value,
                                    Name = model.name,
                                    IsFilePath = model.is_file_path == "1" ? true : false,
                                    ToolKey = model.tool_key,
                                    Is_no_encrypt = model.is_no_encrypt,
                                    IsOptional = model.is_optional == "1" ? true : false,
                                    ShowTip = model.show_tip
                                });
                            }

                            DataModel.CustomPayArg.Add(dataModel);
                        }

                        // The loop above added one model per entry, so the list is not empty here.
                        // Checking the first entry and pointing CustomPayTabInfoList at its rows
                        // makes the first tab selected and shown after each load.
                        DataModel.CustomPayArg.FirstOrDefault().Check = true;
                        DataModel.CustomPayTabInfoList = DataModel.CustomPayArg.FirstOrDefault().UnionPayArg;
                    }
                }
            }
        }
        /// <summary>
        /// Sends only the checked entry: GetShowData builds it, it travels as a JSON string in
        /// req_data, and local_only goes as "1" or "0".
        /// </summary>
        public void Save()
        {
            //初始化请求参数
            UnionPaySettingModel request = new UnionPaySettingModel();
            request.operate = "200";
            request.token = GlobalClass.User.Token;
            request.local_only = DataModel.Local_only ? "1" : "0";

            var showData = GetShowData();
            string json = JsonConvert.SerializeObject(showData);
            request.req_data = json;
            //提交数据
            var obj = dataService.CustomPaySetting(request);
            if (obj != null && obj.Code == CodeType.Success)
            {
                // OldData is replaced only after the server accepts the data, so it holds the last
                // saved state.
                OldData = showData;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_suc);
            }
            else
            {
                // A null reply, or a reply without a message, falls back to the generic failure
                // text.
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(obj?.Message ?? Lang.tip_save_fail);
            }
        }
        /// <summary>
        /// Converts the checked tab back into the shape LoadData reads, turning the booleans back
        /// into "1" or "0". A flag that came in as any value other than "1" therefore goes back as
        /// "0". When no entry is checked, it returns a new object with no, name and data left
        /// unset.
        /// </summary>
        private UnionPayArgsData GetShowData()
        {
            UnionPayArgsData unionPayArgs = new UnionPayArgsData();
            var unionPay = DataModel.CustomPayArg.FirstOrDefault(f => f.Check);
            if (unionPay != null)
            {
                var model = DataModel.CustomPayArg.FirstOrDefault(f => f.Check);
                unionPayArgs.no = model.Code;
                unionPayArgs.name = model.Name;
                unionPayArgs.data = new List<UnionPayData>();
                foreach (var item in model.UnionPayArg)
                {
                    UnionPayData unionPayData = new UnionPayData()
                    {
                        key = item.Key,
                        value = item.Value,
                        name = item.Name,
                        is_file_path = item.IsFilePath ? "1" : "0",
                        tool_key = item.ToolKey,
                        is_no_encrypt = item.Is_no_encrypt,
                        is_optional = item.IsOptional ? "1" : "0",
                        show_tip = item.ShowTip

                    };
                    unionPayArgs.data.Add(unionPayData);
                }

            }
            return unionPayArgs;
        }
        /// <summary>
        /// 文件选择
        /// </summary>
        private void ChoseFile()
        {
            // The chosen path goes into Value of the checked row in the shown tab; if no row is
            // checked, the choice is dropped. RestoreDirectory puts the process's current
            // directory back after the dialog closes.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var obj = DataModel.CustomPayTabInfoList.FirstOrDefault(x => x.Check);
                if (obj != null)
                {
                    obj.Value = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// The command parameter must be a UnionPayArg; any other value is ignored, and otherwise
        /// the row's IsShowTip flag is set.
        /// </summary>
        private void AnimationShowTipTxt(object obj)
        {
            var txt = (obj as UnionPayArg);
            if (txt != null)
            {
                txt.IsShowTip = true;
            }
        }

        private void CheckCustomPay()
        {
            // Runs after a tab's Check flag changes. If no entry is checked, or the list is null,
            // the shown rows become null.
            DataModel.CustomPayTabInfoList = DataModel.CustomPayArg?.FirstOrDefault(f => f.Check)?.UnionPayArg;
        }
    }
}
