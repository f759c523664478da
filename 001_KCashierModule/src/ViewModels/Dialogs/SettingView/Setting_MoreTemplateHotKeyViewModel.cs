/*
 * Shows the user's saved hotkey templates in a paged dialog, for picking one or, when opened in
 * delete mode, with a delete flow. OnDialogOpened stores the preselected number and the mode.
 * LoadMethod fetches the list from the data service, marks one entry as checked and computes the
 * page count. UpdateListPage then slices AllTempList into MoreTempPageList, and the page command
 * moves between slices. Picking an entry closes with its No; closing by Return reports whether a
 * delete succeeded, which is tracked through TipTxt.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Core.Events;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using Mapster;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class Setting_MoreTemplateHotKeyViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Set from the "isDel" dialog parameter; in this code it only chooses which title TitleTxt
        /// gets.
        /// </summary>
        public bool isDel = false;

        IDialogService dialogService;
        IDataService dataService;
        //所有快捷键
        List<HotKeyInfoModel> AllTempList;

        //当前选中快捷键
        private string SelectNo;

        public event Action<IDialogResult> RequestClose;

        public string Title
        {
            get { return "更多模板"; }
        }

        /// <summary>
        /// Holds only the current page's slice; each page change assigns a whole new collection,
        /// and the setter raises the change so bindings pick it up.
        /// </summary>
        private ObservableCollection<HotKeyInfoModel> moreTempPageList = new ObservableCollection<HotKeyInfoModel>();
        public ObservableCollection<HotKeyInfoModel> MoreTempPageList
        {
            get { return moreTempPageList; }
            set { moreTempPageList = value; OnPropertyChanged("MoreTempPageList"); }
        }

        /// <summary>
        /// Hidden by default; LoadMethod makes it visible only when there are at least two pages.
        /// </summary>
        private System.Windows.Visibility showTempListPage = System.Windows.Visibility.Hidden;
        public System.Windows.Visibility ShowTempListPage
        {
            get { return showTempListPage; }
            set { showTempListPage = value; OnPropertyChanged("ShowTempListPage"); }
        }

        /// <summary>
        /// Set to 1 on each load; UpdateListPage pulls it back to 1 or to TotalPage when a page
        /// command steps past either end.
        /// </summary>
        private int currentPage = 0;
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; OnPropertyChanged("CurrentPage"); }
        }
        private int totalPage;
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// Used both by the page-count formula in LoadMethod and by Skip/Take in UpdateListPage, so
        /// both must see the same value for pages to line up.
        /// </summary>
        private int pageSize = 10;
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private string titleTxt;
        public string TitleTxt
        {
            get { return titleTxt; }
            set { titleTxt = value; base.OnPropertyChanged("TitleTxt"); }
        }

        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; base.OnPropertyChanged("TipTxt"); }
        }


        #region 命令
        /// <summary>
        /// 加载命令
        /// </summary>
        public DelegateCommand LoadCmd { get; set; }

        public DelegateCommand ReturnCmd { get; set; }

        /// <summary>
        /// 模板选择
        /// </summary>
        public DelegateCommand<object> SelectMoreTempCommand { get; set; }

        /// <summary>
        /// 模板页码
        /// </summary>
        public DelegateCommand<object> MoreTempPageCommand { get; set; }

        /// <summary>
        /// 删除
        /// </summary> 
        public DelegateCommand ShowDelCmd { get; set; }
        #endregion

        public Setting_MoreTemplateHotKeyViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            //绑定命令
            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            SelectMoreTempCommand = new DelegateCommand<object>(SelectMoreTemp);
            MoreTempPageCommand = new DelegateCommand<object>(MoreTempPage);
            ShowDelCmd = new DelegateCommand(showDel);
        }

        #region 逻辑
        private void LoadMethod()
        {
            #region 多模板逻辑
            var resutlist = dataService.GetHotkeyList(GlobalClass.User.Token);
            if (resutlist?.Code == K.Model.Responses.CodeType.Success)
            {
                // Only a successful response replaces AllTempList; otherwise the list from an
                // earlier load stays in place, or null on the first load.
                AllTempList = resutlist?.Data?.Data.Adapt<List<HotKeyInfoModel>>();
                if (AllTempList != null && AllTempList.Count > 0)
                {
                    // Prefers the entry whose No matches the "no" passed when the dialog opened;
                    // if none matches, the first entry is checked, which exists because Count > 0
                    // was just tested.
                    var dts = AllTempList.FirstOrDefault(p => p.No == SelectNo);
                    if (dts != null)
                        dts.IsCheck = true;
                    else
                        AllTempList.FirstOrDefault().IsCheck = true;
                }
            }
            // Any server message is shown as a warning whether or not Code reported success.
            if (!string.IsNullOrEmpty(resutlist?.Data?.server_msg))
                SetTopTips(IconTypes.warn, resutlist?.Data.server_msg);
            #endregion

            CurrentPage = 1;
            int count = AllTempList?.Count ?? 0;
            // Ceiling division: with 23 templates and pageSize 10, 23 % 10 = 3 > 0 gives 23 / 10 +
            // 1 = 3 pages; 20 templates give exactly 2.
            TotalPage = count % pageSize > 0 ? count / pageSize + 1 : count / pageSize;//计算总页数
            ShowTempListPage = TotalPage > 1 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            UpdateListPage(CurrentPage);
        }

        private void CloseMethod()
        {
            // A successful delete in this session leaves TipTxt equal to the deleted-success text,
            // so this comparison decides between a null result and an OK result carrying
            // isDelSucces=true for the caller.
            if (TipTxt != Controls.Properties.Lang.tip_deleted_suc)
            {
                RequestClose?.Invoke(null);
                return;
            }
            DialogParameters dpara = new DialogParameters($"isDelSucces={true}");
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dpara));
        }

        public void SetTopTips(IconTypes iconType, string msg)
        {
            // Parameters go in as one '&'-separated key=value string, with the icon type and
            // message inserted as they are.
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }

        /// <summary>
        /// 选中模板
        /// </summary>
        /// <param name="obj"></param>
        private void SelectMoreTemp(object obj)
        {
            if (obj is HotKeyInfoModel)
            {
                HotKeyInfoModel md = obj as HotKeyInfoModel;
                // Clearing every IsCheck first leaves only the chosen entry checked; the dialog
                // then closes at once with its No as "result".
                AllTempList.ForEach(o => o.IsCheck = false);
                md.IsCheck = true;
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={md.No}")));
            }
        }

        /// <summary>
        /// 页码操作
        /// </summary>
        /// <param name="obj"></param>
        protected void MoreTempPage(object obj)
        {
            if (obj is string)
            {
                string objparam = obj as string;
                // Any other string leaves CurrentPage unchanged and just rebuilds that page.
                if (objparam == "up") CurrentPage--;
                else if (objparam == "down") CurrentPage++;
                UpdateListPage(CurrentPage);
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="page"></param>
        private void UpdateListPage(int page)
        {

            // Stepping before page 1 resets CurrentPage and returns without rebuilding, so the
            // list keeps showing page 1.
            if (page < 1)
            {
                CurrentPage = 1;
                return;
            }
            // When TotalPage is 0, page 1 lands here and CurrentPage becomes 0, and an empty result
            // clears MoreTempPageList.
            if (page > TotalPage)
            {
                CurrentPage = TotalPage;
                if (TotalPage == 0) MoreTempPageList = new ObservableCollection<HotKeyInfoModel>();
                return;
            }
            // Example: page 3 with PageSize 10 skips 20 entries and takes up to 10, so 23
            // templates give 3 items on the last page.
            var pageData = AllTempList?.Skip((page - 1) * PageSize).Take(PageSize);
            MoreTempPageList = new ObservableCollection<HotKeyInfoModel>(pageData);

            //更新是否隐藏线
            var indexItem = MoreTempPageList.FirstOrDefault();
            if (indexItem != null) indexItem.IsNotLine = true;
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void showDel()
        {
            //通知
            var result = dataService.DelTemlate(GlobalClass.User.Token, "100", "");

            if (result?.Code == K.Model.Responses.CodeType.Success)
            {
                // The delete-selection dialog opens only after the server call succeeds; its Save
                // result sets the success tip that CloseMethod later checks.
                dialogService.ShowDialog(typeof(Views.Dialogs.SettingView.Setting_DelTemlateView).Name, new DialogParameters($"type=hotkey"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Save)
                    {
                        TipTxt = Controls.Properties.Lang.tip_deleted_suc;
                        dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={TipTxt}"), null);
                    }
                });
                // Reloading resets CurrentPage to 1 and recomputes TotalPage from the fresh server
                // list.
                LoadMethod();
                return;
            }
            // On failure TipTxt takes the server message, or null when there is no result, and it
            // is shown as a warning.
            TipTxt = result?.Message;
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={TipTxt}"), null);
        }

        #endregion

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed() { }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // LoadMethod later uses SelectNo to choose which entry starts checked; the "isDel"
            // flag picks between the more-templates title and the delete prompt.
            SelectNo = parameters.GetValue<string>("no");
            isDel = parameters.GetValue<bool>("isDel");
            if (!isDel) { TitleTxt = Controls.Properties.Lang.label_moretemplates; }
            else { TitleTxt = Controls.Properties.Lang.tip_select_the_shortcut_template_to_delete; }
        }
    }
}
