/*
 * View model for the union pay settings page. LoadData calls UnionPaySetting with operate "100"
 * and turns each returned type into a DataBaseModel that holds its parameter rows. It then selects
 * the saved type, or the first type, and fills in any saved values. Query swaps the current type
 * through a list dialog, and ChoseFile writes a file path into the checked row. Save sends only
 * the current type's rows with operate "200". oldData holds the JSON of GetShowData from the last
 * load or save, and HasChanged compares it with the current state.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 银联参数设置（设置弹窗的银联页）：operate "100" 读取，"200" 保存当前银联类型的参数
    /// </summary>
    public class UnionPayViewModel : BaseViewModel
    {
        /// <summary>
        /// 服务
        /// </summary>
        private IDataService dataService;
        private IDialogService dialogService;

        /// <summary>
        /// 可选的银联类型
        /// </summary>
        private List<DataBaseModel> unionPayArgs = new List<DataBaseModel>();

        /// <summary>
        /// 上次读取或保存的数据
        /// </summary>
        private string oldData;

        /// <summary>
        /// 数据源
        /// </summary>
        public UnionPayModel DataModel { get; set; }

        /// <summary>
        /// After a load this always points at an entry of unionPayArgs. Edits made to its rows
        /// therefore survive switching to another type and back within the session.
        /// </summary>
        private DataBaseModel currentUnionArg;

        /// <summary>
        /// 当前银联类型及其参数
        /// </summary>
        public DataBaseModel CurrentUnionArg
        {
            get { return currentUnionArg; }
            set { currentUnionArg = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 选择银联类型
        /// </summary>
        public DelegateCommand ShowQuery { get; set; }

        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand { get; set; }

        /// <summary>
        /// 选择文件
        /// </summary>
        public DelegateCommand ChoseFileCommand { get; set; }

        public UnionPayViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new UnionPayModel();
            // An empty DataBaseModel lets GetShowData and the bindings work before any load
            // succeeds.
            CurrentUnionArg = new DataBaseModel();
            ShowQuery = new DelegateCommand(Query);
            SaveCommand = new DelegateCommand(Save);
            ChoseFileCommand = new DelegateCommand(ChoseFile);
        }

        /// <summary>
        /// 读取银联设置
        /// </summary>
        public void LoadData(bool isSave)
        {
            IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
            UnionPaySettingModel request = new UnionPaySettingModel();
            request.operate = "100";
            request.token = GlobalClass.User.Token;
            var obj = dataService.UnionPaySetting(request);
            // A failed or empty response returns before anything changes, including oldData. If
            // the first load fails, oldData stays null and HasChanged returns true.
            if (obj?.Code != CodeType.Success || obj.Data == null)
            {
                return;
            }
            DataModel.IsNew = obj.Data.is_new;
            // The list is rebuilt on every load. Earlier objects, and any unsaved edits in them,
            // are dropped.
            unionPayArgs.Clear();
            foreach (UnionPayArgsData pay_arg in obj.Data.union_pay_args ?? new List<UnionPayArgsData>())
            {
                DataBaseModel dataModel = new DataBaseModel
                {
                    Code = pay_arg.no,
                    Name = pay_arg.name,
                    Row = unionPayArgs.Count + 1,
                };
                foreach (UnionPayData model in pay_arg.data ?? new List<UnionPayData>())
                {
                    dataModel.UnionPayArg.Add(ToArg(model));
                }
                unionPayArgs.Add(dataModel);
            }
            // 当前设置的银联类型，参数取已保存的值
            var setting = obj.Data.setting;
            // Matches the saved type number against the list, falling back to the first type. For
            // example, a saved no of "03" that is not in the list selects the first type and keeps
            // its default rows.
            var current = unionPayArgs.FirstOrDefault(o => o.Code == setting?.no) ?? unionPayArgs.FirstOrDefault();
            if (current != null)
            {
                // Saved rows replace the type's default rows only when the codes match and the
                // saved list is non-empty. The row set then follows the saved data.
                if (current.Code == setting?.no && setting.union_pay_data?.Count > 0)
                {
                    current.UnionPayArg = new ObservableCollection<UnionPayArg>(setting.union_pay_data.Select(ToArg));
                }
                current.Check = true;
                CurrentUnionArg = current;
                DataModel.SelectCode = current.Code;
                // Txt joins code and name with no separator, so "01" and "X" become "01X".
                DataModel.Txt = current.Code + current.Name;
            }
            // Snapshot of what Save would send now, taken after the saved values are applied.
            oldData = JsonConvert.SerializeObject(GetShowData());
        }

        /// <summary>
        /// A "1" in is_file_path or is_optional becomes true, and any other value, null included,
        /// becomes false. All other fields are copied unchanged.
        /// </summary>
        private static UnionPayArg ToArg(UnionPayData model)
        {
            return new UnionPayArg
            {
                Key = model.key,
                Value = model.value,
                Name = model.name,
                IsFilePath = model.is_file_path == "1",
                ToolKey = model.tool_key,
                Is_no_encrypt = model.is_no_encrypt,
                IsOptional = model.is_optional == "1",
                ShowTip = model.show_tip
            };
        }

        /// <summary>
        /// 是否有未保存的修改
        /// </summary>
        public bool HasChanged()
        {
            return oldData != JsonConvert.SerializeObject(GetShowData());
        }

        /// <summary>
        /// 弹出银联类型列表选择
        /// </summary>
        private void Query()
        {
            // 只传列表需要的编码、名称和行号（图标等界面资源不序列化）
            string opentypes = JsonConvert.SerializeObject(unionPayArgs.Select(o => new { o.Code, o.Name, o.Row }));
            // The list dialog gets the current code, the JSON list of types and the IsNew flag as
            // parameters.
            dialogService.ShowDialog(nameof(UnionPayListView), new DialogParameters($"code={DataModel.SelectCode}&opentypes={opentypes}&isnew={DataModel.IsNew}"), dr =>
            {
                // Only an OK result switches the type. The returned object is used only for its
                // Code, and a code not found in the list changes nothing.
                if (dr?.Result == ButtonResult.OK)
                {
                    var select = JsonConvert.DeserializeObject<DataBaseModel>(dr.Parameters.GetValue<string>("result"));
                    var current = unionPayArgs.FirstOrDefault(o => o.Code == select?.Code);
                    if (current != null)
                    {
                        CurrentUnionArg = current;
                        DataModel.SelectCode = current.Code;
                        DataModel.Txt = current.Code + current.Name;
                    }
                }
            });
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            UnionPaySettingModel request = new UnionPaySettingModel();
            request.operate = "200";
            request.token = GlobalClass.User.Token;
            // Only the current type and its rows are sent, never the whole list.
            var showData = GetShowData();
            string json = JsonConvert.SerializeObject(showData);
            request.req_data = json;
            var obj = dataService.UnionPaySetting(request);
            if (obj != null && obj.Code == CodeType.Success)
            {
                // oldData is set to the exact JSON that was sent, so HasChanged is false right
                // after a successful save.
                oldData = json;
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(Lang.tip_save_suc);
            }
            else
            {
                // Reports the server message, or the generic save failure text when there is no
                // response.
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(obj?.Message ?? Lang.tip_save_fail);
            }
        }

        /// <summary>
        /// 当前银联类型及参数
        /// </summary>
        private UnionPayArgsData GetShowData()
        {
            UnionPayArgsData unionPayArgsData = new UnionPayArgsData();
            // With no current type, no and name are null and the row list is empty.
            unionPayArgsData.no = CurrentUnionArg?.Code;
            unionPayArgsData.name = CurrentUnionArg?.Name;
            unionPayArgsData.data = new List<UnionPayData>();
            foreach (var item in CurrentUnionArg?.UnionPayArg ?? new ObservableCollection<UnionPayArg>())
            {
                unionPayArgsData.data.Add(new UnionPayData()
                {
                    key = item.Key,
                    value = item.Value,
                    name = item.Name,
                    is_file_path = item.IsFilePath ? "1" : "0",
                    tool_key = item.ToolKey,
                    is_no_encrypt = item.Is_no_encrypt,
                    is_optional = item.IsOptional ? "1" : "0",
                    show_tip = item.ShowTip
                });
            }
            return unionPayArgsData;
        }

        /// <summary>
        /// 文件选择
        /// </summary>
        private void ChoseFile()
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The path goes into the first row whose Check is true. If no row is checked, the
                // chosen path is discarded.
                var obj = CurrentUnionArg?.UnionPayArg.FirstOrDefault(x => x.Check);
                if (obj != null)
                {
                    obj.Value = dialog.FileName;
                }
            }
        }
    }
}
