/*
 * Backs a dialog for arranging quick-menu operations. Every action sends a SetHotMenuModel request
 * to IDataService with the user's token and an operate code, and on failure shows the server
 * message in an InfoDialog. LoadData turns the response into three DataModel collections: goods
 * operations, other operations ending in an add placeholder, and a preview list with children. It
 * also keeps JSON snapshots of the first load and of later reloads. CheckItem, SortList, Reset and
 * AddOperate change state on the server and then reload with isrefresh true. Close compares the
 * snapshots to warn about unsaved changes, and both Close and Save end the dialog through
 * RequestClose.
 */
namespace K.CashierModule.ViewModels
{
    using J.Core.Commands;
    using J.Core.Events;
    using J.Core.Ioc;
    using J.Wpf.Services.Dialogs;
    using K.CashierModule.Models;
    using K.CashierModule.Views;
    using K.Controls.Properties;
    using K.Core.Common;
    using K.Core.Events;
    using K.Core.ViewModels;
    using K.Model.Requests;
    using K.Model.Responses;
    using K.Service;
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Implements IDialogAware so the dialog service can pass operatemode into OnDialogOpened and
    /// close the dialog when RequestClose is raised.
    /// </summary>
    public class QuickMenuViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;
        private IDataService dataService;

        public QuickMenuModel DataModel { get; set; }
        /// <summary>
        /// JSON of the data from the first non-refresh load; HasChange compares later reloads
        /// against this baseline.
        /// </summary>
        public string OldData { get; set; }
        /// <summary>
        /// JSON of the most recent refresh load; it stays null until a load with isrefresh true
        /// succeeds, so HasChange is false before any change.
        /// </summary>
        public string CurData { get; set; }
        /// <summary>
        /// Filled from the dialog's operatemode parameter and sent as req_data by LoadData and
        /// Save, so both see null until OnDialogOpened has run.
        /// </summary>
        public string Operatemode { get; set; }
        public bool OperateStatus { get; set; }

        public DelegateCommand CloseCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Close); }).Value; }
        }

        public DelegateCommand SaveCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Save); }).Value; }
        }

        public DelegateCommand ResetCommond
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Reset); }).Value; }
        }

        /// <summary>
        /// Resolves the data and dialog services from the container and starts with an empty
        /// QuickMenuModel, which LoadData later clears and refills.
        /// </summary>
        public QuickMenuViewModel(IContainerExtension containerExtension)
           : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new QuickMenuModel();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData(bool isrefresh = false)
        {
            // Sends operate code 100 with Operatemode as req_data; isrefresh decides which
            // snapshot receives the result and whether Save is enabled.
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "100"
            };
            param.req_data = Operatemode;

            var list = dataService.SetHotMenu(param);
            if (list != null && list.Code == CodeType.Success)
            {
                // The first load fills OldData and later reloads fill only CurData, so OldData
                // keeps the state the dialog opened with.
                if (!isrefresh)
                    OldData = JsonConvert.SerializeObject(list.Data);
                else
                    CurData = JsonConvert.SerializeObject(list.Data);

                // Clearing and refilling happen under a lock on DataModel, so two LoadData calls
                // that both take this lock cannot interleave their rebuilds.
                lock (DataModel)
                {
                    DataModel.GoodsOperate.Clear();
                    DataModel.OtherOperate.Clear();
                    DataModel.OperatePreview.Clear();
                    // Flags are true only for the exact string "1"; any other value, including
                    // null, gives false, and the same rule applies to every is_ field below.
                    DataModel.CanAdd = list.Data.can_add == "1";
                    // Save is enabled only by a reload that follows a server-side change, never by
                    // the first load.
                    DataModel.IsSaveBtnEnabled = isrefresh;

                    // If list or hot_menu_list is missing, both operation collections stay empty
                    // apart from the add placeholder appended at the end.
                    if (list.Data?.list?.hot_menu_list != null)
                    {
                        if (list.Data.list.hot_menu_list.item_operate.Count > 0)
                        {
                            foreach (var item in list.Data.list.hot_menu_list.item_operate)
                            {
                                DataModel.GoodsOperate.Add(new QuickMenuInfoModel
                                {
                                    No = item.no,
                                    Name = item.name,
                                    HotKey = item.hotkey,
                                    IsCheck = item.is_check == "1",
                                    IsShowMore = item.is_more == "1",
                                    IsEnabled = item.is_enable == "1",
                                    IsOpen = item.is_open == "1",
                                    NotOpenMsg = item.not_open_msg
                                });
                            }
                        }

                        if (list.Data.list.hot_menu_list.other_operate.Count > 0)
                        {
                            foreach (var item in list.Data.list.hot_menu_list.other_operate)
                            {
                                // A number already present is only logged; the item is still
                                // added, so OtherOperate can hold duplicates.
                                if (DataModel.OtherOperate.Any(x => x.No == item.no))
                                {
                                    logger.Info("No:" + item.no);
                                }

                                DataModel.OtherOperate.Add(new QuickMenuInfoModel
                                {
                                    No = item.no,
                                    Name = item.name,
                                    HotKey = item.hotkey,
                                    IsCheck = item.is_check == "1",
                                    IsShowMore = item.is_more == "1",
                                    IsEnabled = item.is_enable == "1",
                                    IsOpen = item.is_open == "1",
                                    NotOpenMsg = item.not_open_msg
                                });
                            }
                        }
                    }
                    // Preview entries are rebuilt independently of the two operation lists, each
                    // carrying its own flags.
                    if (list.Data?.list?.hot_menu_preview !=null && list.Data.list.hot_menu_preview.Count > 0)
                    {
                        foreach (var item in list.Data.list.hot_menu_preview)
                        {
                            var temp = new QuickMenuPreviewModel()
                            {
                                No = item.no,
                                Name = item.name,
                                HotKey = item.hotkey,
                                IsCheck = item.is_check == "1",
                                IsShowMore = item.is_more == "1",
                                IsEnabled = item.is_enable == "1",
                                IsOpen = item.is_open == "1",
                                NotOpenMsg = item.not_open_msg
                            };

                            // Children are copied as plain QuickMenuInfoModel entries, so nesting
                            // stops at one level.
                            if (item.children!=null && item.children.Count>0)
                            {
                                foreach (var i in item.children)
                                {
                                    temp.Children.Add(new QuickMenuInfoModel
                                    {
                                        No = i.no,
                                        Name = i.name,
                                        HotKey = i.hotkey,
                                        IsCheck = i.is_check == "1",
                                        IsShowMore = i.is_more == "1",
                                        IsEnabled = i.is_enable == "1",
                                        IsOpen = i.is_open == "1",
                                        NotOpenMsg = i.not_open_msg
                                    });
                                }
                            }

                            DataModel.OperatePreview.Add(temp);
                        }
                    }
                    // The IsAdd placeholder is always the last entry of OtherOperate, and SortList
                    // leaves it out when sending the order.
                    DataModel.OtherOperate.Add(new QuickMenuInfoModel() { IsAdd = true });
                }
            }
            else
            {
                // An empty server message is replaced by the generic request-exception text before
                // the failure dialog is shown.
                var message = list?.Message == string.Empty ? Lang.tip_request_exception : list?.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// 设置操作的快捷状态
        /// </summary>
        /// <param name="type">快捷键类型：1-常规；2-扩展</param>
        /// <param name="no">快捷键</param>
        public void CheckItem(string type, string no)
        {
            // Sends operate code 200 with the type, which is 1 or 2 per the parameter note, and
            // the item number.
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "200"
            };
            param.operate_type = type;
            param.no = no;

            var list = dataService.SetHotMenu(param);
            if (list.Code == CodeType.Success)
            {
                // BeginInvoke queues the reload on the UI dispatcher at ContextIdle, so it runs
                // after the current input handling instead of inside this call.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { LoadData(true); }), DispatcherPriority.ContextIdle, new object[] { });
            }
            else
            {
                var message = list.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// ( 用于设置将操作加入/移出预览列表 )
        /// </summary>
        /// <param name="type">排序类型：0-不选中；1-选中</param>
        public void SortList(string type)
        {
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "300"
            };
            param.operate_type = type;

            string no = string.Empty;
            // Type "0" sends the current order of GoodsOperate and any other type sends
            // OtherOperate. For example, other items "a" and "b" plus the placeholder give
            // req_data ["a","b"].
            if (type == "0")
            {
                no = JsonConvert.SerializeObject(DataModel.GoodsOperate.Select(x => x.No));
            }
            else
            {
                no = JsonConvert.SerializeObject(DataModel.OtherOperate.Where(x => !x.IsAdd).Select(x => x.No));
            }

            param.req_data = no;
            var list = dataService.SetHotMenu(param);
            if (list.Code == CodeType.Success)
            {
                // Queued at Render priority, so the reload runs ahead of lower-priority idle work
                // such as the ContextIdle reload in CheckItem.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { LoadData(true); }), DispatcherPriority.Render, new object[] { });
            }
            else
            {
                var message = list.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Only a reload that produced a different snapshot triggers the save prompt; closing
            // right after opening skips it.
            if (HasChange())
            {
                var isClose = false;
                // Yes means the user chose to go back and save, so the dialog stays open; any
                // other result discards the changes. isClose is read after ShowDialog returns, so
                // only a callback that has run by then can allow closing.
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_save_reminder}&msg={Lang.tip_save_reminder_warning}&savetext={Lang.bt_go_save}&canceltext={Lang.bt_do_not_save}&reversal=1"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes) //继续保存执行保存后复原
                    {
                        isClose = false;
                    }
                    else//不保存直接复原
                    {
                        isClose = true;
                    }
                });

                if (!isClose)
                {
                    return;
                }
            }

            // Sends the same operate 400 with operate_type 0 that Reset uses. The dialog closes
            // with No only if this succeeds; otherwise it stays open and shows the error.
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "400"
            };
            param.operate_type = "0";

            var list = dataService.SetHotMenu(param);
            if (list.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
            else
            {
                var message = list.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Uses operate_type 1 together with Operatemode. On success it requests close with Yes
            // and then publishes RefreshCartEvent with a null payload.
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "400"
            };
            param.operate_type = "1";
            param.req_data = Operatemode;

            var list = dataService.SetHotMenu(param);
            if (list.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else
            {
                var message = list.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// 复原
        /// </summary>
        public void Reset()
        {
            // Reloads as a refresh, so CurData becomes the reset state while OldData still holds
            // the opening state for HasChange.
            var param = new SetHotMenuModel()
            {
                token = GlobalClass.User.Token,
                operate = "400"
            };
            param.operate_type = "0";

            var list = dataService.SetHotMenu(param);
            if (list.Code == CodeType.Success)
            {
                LoadData(true);
            }
            else
            {
                var message = list.Message;
                dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.fail, message)), null);
            }
        }

        /// <summary>
        /// 添加操作
        /// </summary>
        public void AddOperate()
        {
            // Only a Yes result reloads the lists and shows the success message; any other result
            // leaves everything as it was.
            dialogService.ShowDialog("QuickMenuAddOperateView", dr =>
            {
                if (dr.Result == ButtonResult.Yes)//提示操作已添加
                {
                    LoadData(true);
                    dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", IconTypes.success, Lang.tip_save_suc)), null);

                }
            });
        }

        /// <summary>
        /// 是否有改变(保存前改变不是原始值，要是保存前原始值不为空)
        /// </summary>
        /// <returns></returns>
        private bool HasChange()
        {
            // True only after a refresh load whose JSON differs from the first load. For example,
            // OldData "{A}" and CurData "{B}" give true, while a CurData that is null or empty
            // gives false.
            return !string.IsNullOrEmpty(CurData) && OldData != CurData;
        }

        public string Title { get { return ""; } }
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// Closing is never vetoed here; the unsaved-change prompt happens in Close before
        /// RequestClose is raised.
        /// </summary>
        public bool CanCloseDialog() { return true; }
        public void OnDialogClosed() {}
        public void OnDialogOpened(IDialogParameters parameters) {
            // Reads the operatemode parameter that LoadData and Save send to the server.
            Operatemode = parameters.GetValue<string>("operatemode");
        }
    }
}
