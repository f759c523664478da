/*
 * Backs a dialog where the user chooses which functions go on a hot menu, with every change kept
 * on the server. LoadCmd runs LoadMethod, then LoadData fetches the category tree with operate 100
 * and UpdateUI rebuilds DataModel.WorkList from it. Each checkbox toggle goes through CheckItem,
 * which sends operate 200 and then fetches the tree again to refresh only the check marks. OldData
 * holds the JSON of the first fetch and CurData the JSON of the latest one, and HasChange compares
 * the two when the dialog closes. Save and close both send operate 300, with operate_type 1 or 0,
 * and raise RequestClose only when the server reports success.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RequestModel = K.Model.Requests.SetHotMenuModel;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// Implements IDialogAware, so the dialog service can open this view model and close it through
    /// RequestClose; the open and close hooks do nothing here.
    /// </summary>
    public class QuickMenuAddOperateViewModel : BaseViewModel, IDialogAware
    {
        public IDialogService dialogService;

        public IDataService dataService;

        /// <summary>
        /// JSON of the menu data from the first successful fetch; HasChange compares against this
        /// baseline.
        /// </summary>
        public string OldData { get; set; }

        /// <summary>
        /// JSON from the latest refresh or CheckItem fetch; it stays null until one of those
        /// succeeds, so a dialog with no toggles never counts as changed.
        /// </summary>
        public string CurData { get; set; }

        /// <summary>
        /// Set from DataModel.CurrentRadio.No after each successful fetch.
        /// </summary>
        public string CurWorkRadioNo { get; set; }

        public string Title => Lang.label_setting;

        public event Action<IDialogResult> RequestClose;

        private QuickMenuAddOperateView CurrentView;

        /// <summary>
        /// These hold the same category numbers that ResultGeometry matches as literal strings.
        /// </summary>
        public string FunsClsName = "FunctionButton";
        public string SpecialClsName = "SpecialBusiness";
        public string SystemClsName = "SystemFunction";
        public string BusinessClsName = "BusinessBill";
        public string VipMangerClsName = "VipManager";
        public string CardChangeClsName = "CardChange";

        public QuickMenuAddOperateViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new MoreDialogModel();

            // Services are resolved from the container once, at construction, and every request
            // made by this dialog reuses them.
            this.dialogService = containerExtension.Resolve<IDialogService>();
            this.dataService = containerExtension.Resolve<IDataService>();
        }

        public MoreDialogModel DataModel { get; set; }

        /// <summary>
        /// 加载更多窗口
        /// </summary>
        public DelegateCommand<QuickMenuAddOperateView> LoadCmd =>
             new Lazy<DelegateCommand<QuickMenuAddOperateView>>(() => new DelegateCommand<QuickMenuAddOperateView>(LoadMethod)).Value;

        /// <summary>
        /// 选择业务能力
        /// </summary>
        public DelegateCommand<WorkModel> SelectWorkRadioCmd =>
           new Lazy<DelegateCommand<WorkModel>>(() => new DelegateCommand<WorkModel>(SelectWorkRadioMethod)).Value;

        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand =>
             new Lazy<DelegateCommand>(() => new DelegateCommand(Save)).Value;

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand =>
             new Lazy<DelegateCommand>(() => new DelegateCommand(close)).Value;

        /// <summary>
        /// 这个窗口能不能关闭
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            // Returning true lets the dialog close whenever RequestClose is raised; the prompt
            // about unsaved changes happens in close, before that point.
            return true;
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// 对话框接收消息
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// 加载方法
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(QuickMenuAddOperateView obj)
        {
            // The view is stored so SelectWorkRadioMethod can reach its rightFuncList and scroll
            // viewer, which means LoadCmd must run before any category is selected.
            this.CurrentView = obj;
            // A fresh collection and an empty WorkModel are set first, so LoadData can read
            // CurrentRadio.No and clear WorkList without null checks.
            DataModel.WorkList = new ObservableCollection<WorkModel>();
            // 初始化 TAB切换
            DataModel.CurrentRadio = new WorkModel();

            // On a primary screen narrower than 1920 pixels the function grid drops to four
            // columns; otherwise ItemColumns keeps the value MoreDialogModel starts with.
            if (SystemParameters.PrimaryScreenWidth < 1920)
            {
                DataModel.ItemColumns = 4;
            }

            LoadData();
        }

        public void LoadData(bool isrefresh = false)
        {
            try
            {
                // Operate 100 asks the hot-menu endpoint for the full category tree, including
                // each item's current check state.
                RequestModel param = new RequestModel()
                {
                    token = GlobalClass.User.Token,
                    operate = "100"
                };

                var dataRes = this.dataService.SettingHotMenuAdd(param);
                if (dataRes != null && dataRes.Code == CodeType.Success)
                {
                    // The first load (isrefresh false) fills the OldData baseline and a refresh
                    // fills CurData, so comparing the two shows whether the server-side selection
                    // moved since the dialog opened.
                    if (!isrefresh)
                    {
                        this.OldData = JsonConvert.SerializeObject(dataRes.Data);
                    }
                    else
                    {
                        this.CurData = JsonConvert.SerializeObject(dataRes.Data);
                    }
                    this.CurWorkRadioNo = DataModel.CurrentRadio.No;

                    DataModel.WorkList.Clear();
                    // can_add arrives as a string, and any value other than "1" disables adding.
                    DataModel.CanAdd = dataRes.Data.can_add == "1" ? true : false;
                    // Save stays disabled after the first load and is enabled after a refresh.
                    DataModel.IsSaveBtnEnabled = isrefresh;
                    this.UpdateUI(dataRes?.Data.list, isrefresh);
                }
                else
                {
                    string message = string.IsNullOrEmpty(dataRes?.Message) ? Lang.tip_request_exception : dataRes.Message;
                    dialogService.Show("InfoDialog",
                            new DialogParameters($"icontype={IconTypes.fail}&message={message}"), null);
                }
            }
            catch (Exception ex)
            {
                // An exception while fetching or building the list is only logged at info level,
                // and the dialog stays open in whatever state it had reached.
                logger?.Info($"更新模板错误，不影响页面操作：{ex.Message}");
            }
        }

        /// <summary>
        /// 更新UI
        /// </summary>
        private void UpdateUI(List<HotKeyClsInfo> clsList, bool isRefresh = false)
        {
            // A null list returns before anything is added, so WorkList stays empty, without even
            // the seven trailing entries, and CurrentRadio is left as it was.
            if (clsList == null)
                return;

            // Index i is used again below as DataModel.WorkList[i]; this lines up only because
            // LoadData cleared WorkList before the loop, so the i-th category added sits at
            // position i.
            for (var i = 0; i < clsList?.Count; i++)
            {
                // Category icons come from ResultGeometry by No, and on small-resolution layouts
                // the icons stack vertically.
                var work = new WorkModel
                {
                    No = clsList[i].No,
                    Name = clsList[i].Name,
                    Hotkey = clsList[i].Hotkey,
                    Is_open = clsList[i].Is_open,

                    BtnGeometry = this.ResultGeometry(clsList[i].No),
                    IconOrientation = base.IsSamllRes ? Orientation.Vertical : Orientation.Horizontal,
                };

                if (clsList[i].Children != null && clsList[i].Children.Count > 0)
                {
                    foreach (var item in clsList[i].Children)
                    {
                        // An item with no key mapped in QuickKeyManager gets no button image.
                        var strTmpKey = this.GetQuickKeyByWorkkey(item.No);

                        var workFun = new ItemFuncInfo
                        {
                            No = item.No,
                            Name = item.Name,
                            Hotkey = item.Hotkey,
                            Is_open = item.Is_open,

                            ShowHotkey = base.IsOpenShortKey,
                            IsCheck = item.is_hot_menu_add_check == "1" ? true : false,
                        };

                        if (!string.IsNullOrEmpty(strTmpKey))
                        {
                            workFun.BtnImage = WorkbenchHelper.GetImage(strTmpKey);
                        }

                        work.Children.Add(workFun);
                    }
                }
                DataModel.WorkList.Add(work);
                // Items whose Is_open is "0" are first added and then removed; ToList copies the
                // matches first, so the removal does not change the collection while it is being
                // enumerated.
                foreach (var closedItem in DataModel.WorkList[i].Children.Where(o => o.Is_open == "0").ToList())
                {
                    DataModel.WorkList[i].Children.Remove(closedItem);
                }
            }

            // On the first load the first real category becomes the selected tab. On a refresh the
            // old selection object is kept, even though it is no longer one of the rebuilt
            // WorkModel instances.
            if (!isRefresh){ 
                DataModel.CurrentRadio = DataModel.WorkList?.FirstOrDefault();
            }

            // Seven entries that carry only No values "1" to "7" are appended after CurrentRadio
            // is chosen, so none of them becomes the default selection; CheckItem iterates over
            // them too.
            DataModel.WorkList.Add(new WorkModel
            {
                No = "1",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "2",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "3",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "4",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "5",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "6",
            });
            DataModel.WorkList.Add(new WorkModel
            {
                No = "7",
            });
        }

        /// <summary>
        /// 菜单设置
        /// </summary>
        /// <param name="type"></param>
        /// <param name="no"></param>
        public void CheckItem(string type, string no)
        {
            // Operate 200, with operate_type and no, applies one change for the item on the
            // server; the dialog's own state is updated only from the fetch that follows.
            RequestModel param = new RequestModel()
            {
                token = GlobalClass.User.Token,
                operate = "200"
            };
            param.operate_type = type;
            param.no = no;
            var dataRes = this.dataService.SettingHotMenuAdd(param);
            if (dataRes.Code == CodeType.Success)
            {
                RequestModel param2 = new RequestModel()
                {
                    token = GlobalClass.User.Token,
                    operate = "100"
                };
                var dataRes2 = this.dataService.SettingHotMenuAdd(param2);
                if (dataRes2 != null && dataRes2.Code == CodeType.Success)
                {
                    this.CurData = JsonConvert.SerializeObject(dataRes2.Data);
                    this.CurWorkRadioNo = DataModel.CurrentRadio.No;

                    DataModel.CanAdd = dataRes2.Data.can_add == "1" ? true : false;
                    // Any successful toggle enables Save, even one that returns the selection to
                    // where it started; HasChange, not this flag, decides whether close shows a
                    // prompt.
                    DataModel.IsSaveBtnEnabled = true;
                    // Only IsCheck is updated on existing items, matched first by category No and
                    // then by item No. The list is not rebuilt, so selection and scroll position
                    // stay, but items the server adds or removes do not show up.
                    if (dataRes2?.Data?.list.Count > 0)
                    {
                        foreach (WorkModel work in DataModel.WorkList)
                        {
                            var tmp = dataRes2.Data.list.FirstOrDefault(x => x.No == work.No);
                            if (tmp != null && tmp.Children != null)
                            {
                                foreach (var item in tmp.Children)
                                {
                                    var tmp2 = work.Children.FirstOrDefault(x => x.No == item.No);

                                    if (tmp2 != null)
                                    {
                                        tmp2.IsCheck = item.is_hot_menu_add_check == "1" ? true : false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    string message = string.IsNullOrEmpty(dataRes2?.Message) ? Lang.tip_request_exception : dataRes2.Message;
                    dialogService.Show("InfoDialog",
                            new DialogParameters($"icontype={IconTypes.fail}&message={message}"), null);
                }
            }
            else
            {
                string message = string.IsNullOrEmpty(dataRes?.Message) ? Lang.tip_request_exception : dataRes.Message;
                dialogService.Show("InfoDialog",
                        new DialogParameters($"icontype={IconTypes.fail}&message={message}"), null);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Operate 300 with operate_type 1; close sends the same operate with operate_type 0.
            RequestModel param = new RequestModel()
            {
                token = GlobalClass.User.Token,
                operate = "300",
                operate_type = "1"
            };

            var dataRes = this.dataService.SettingHotMenuAdd(param);
            // If the server reports failure, the dialog stays open and no message is shown.
            if (dataRes.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
        }

        /// <summary>
        /// 根据No获取快捷键
        /// </summary>
        /// <param name="workNo"></param>
        /// <returns></returns>
        private string GetQuickKeyByWorkkey(string workNo)
        {
            // WorkplaceMap is searched by value, so the first key whose value equals workNo is
            // returned; when nothing matches, FirstOrDefault yields a default pair whose string
            // Key is null.
            return QuickKeyManager.Instance.WorkplaceMap.FirstOrDefault(o => o.Value == workNo).Key;
        }

        private Geometry ResultGeometry(string no)
        {
            Geometry DefaultPath = null;

            // An unrecognised number returns null and leaves the category button without an icon;
            // a missing resource key also yields null from the resource indexer, and the cast
            // passes that null through.
            switch (no)
            {
                case "FunctionButton":
                    DefaultPath = (Geometry)Application.Current.Resources["MoreGeometry"];
                    break;
                case "SpecialBusiness":
                    DefaultPath = (Geometry)Application.Current.Resources["WorksGeometry"];
                    break;
                case "SystemFunction":
                    DefaultPath = (Geometry)Application.Current.Resources["SystemGeometry"];
                    break;
                case "BusinessBill":
                    DefaultPath = (Geometry)Application.Current.Resources["ReceiptGeometry"];
                    break;
                case "VipManager":
                    DefaultPath = (Geometry)Application.Current.Resources["VipGeometry"];
                    break;
                case "CardChange":
                    DefaultPath = (Geometry)Application.Current.Resources["CardGeometry"];
                    break;
            }
            return DefaultPath;
        }

        /// <summary>
        /// 选中业务能力
        /// </summary>
        /// <param name="obj"></param>
        private void SelectWorkRadioMethod(WorkModel obj)
        {
            // 判断是否开启
            if (obj?.Is_open == "1")
            {
                // Only open categories scroll. The container is looked up in the right-hand list,
                // and WPF returns null for an item whose container has not been generated.
                ListBoxItem listBoxItem = CurrentView.rightFuncList.ItemContainerGenerator.ContainerFromItem(obj)
                    as ListBoxItem;
                // 移动值顶部
                this.ScrollViewToVerticalTop(listBoxItem, CurrentView.scroll);
            }
        }

        /// <summary>
        /// 滚动条移到选择的对象
        /// </summary>
        /// <param name="element"></param>
        /// <param name="scrollViewer"></param>
        public void ScrollViewToVerticalTop(FrameworkElement element, ScrollViewer scrollViewer)
        {
            var verticalOffset = scrollViewer.VerticalOffset;
            var point = new Point(0.0, verticalOffset);
            // The point (0, current offset) in the element's coordinates maps to the element's top
            // inside the viewer plus the current offset. For example, an offset of 100 with the
            // element's top 50 pixels below the viewport top gives 150, which scrolls the element
            // to the top.
            var relativePoint = element.TransformToVisual(scrollViewer).Transform(point);
            // Scroll the viewer to this y position.
            scrollViewer.ScrollToVerticalOffset(relativePoint.Y);
        }

        private void close()
        {
            //判断有无修改过
            if (HasChange())
            {
                bool isClose = false;
                // The reminder runs as a modal dialog, and isClose is read right after ShowDialog,
                // so the code depends on the callback having run by then. Yes ("go save") keeps
                // the dialog open so the user can press Save; any other result goes on closing.
                dialogService.ShowDialog(nameof(PosSaveView),
                         new DialogParameters($"text={Lang.label_save_reminder}&msg={Lang.tip_save_reminder_warning}&savetext={Lang.bt_go_save}" +
                             $"&canceltext=" + Lang.bt_do_not_save + "&reversal=1"),
                         (dr) =>
                         {
                             if (dr.Result == ButtonResult.Yes)
                             {
                                 isClose = false;
                             }
                             else
                             {
                                 isClose = true;
                             }
                         });
                if (!isClose)
                {
                    return;
                }
            }

            // Operate 300 with operate_type 0 is sent, and RequestClose is raised with No only
            // when it succeeds, so a failed request keeps the dialog open.
            RequestModel param = new RequestModel()
            {
                token = GlobalClass.User.Token,
                operate = "300",
                operate_type = "0"
            };

            var dataRes = this.dataService.SettingHotMenuAdd(param);
            if (dataRes.Code == CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
        }

        /// <summary>
        /// 数据是否有改变
        /// </summary>
        /// <returns></returns>
        private bool HasChange()
        {
            // Example: after loading with no toggles, CurData is null, so this returns false. If
            // an item is toggled on and then off and the server returns the same data, the two
            // JSON strings are equal and closing skips the prompt.
            return !string.IsNullOrEmpty(CurData) && this.OldData != this.CurData;
        }
    }
}
