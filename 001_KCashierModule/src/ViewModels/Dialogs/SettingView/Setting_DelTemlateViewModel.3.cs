using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using K.Core.Models;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// Dialog view model that lists the server's hotkey or print templates ten per page and deletes
    /// the ticked ones after a confirmation. The mode comes from the "type" dialog parameter.
    /// </summary>
    public class Setting_DelTemlateViewModel : BaseViewModel, IDialogAware
    {

        /// <summary>
        /// Holds every loaded template across all pages. Page lists hold these same instances, so a
        /// tick on one page survives paging and is counted by the delete step.
        /// </summary>
        List<TemlateInfo> AllTempList = new List<TemlateInfo>();

        public string Title => "";

        public Visibility ShowTempListPage
        {
            get
            { return showTempListPage; }
            set
            {
                showTempListPage = value;
                OnPropertyChanged("ShowTempListPage");
            }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        public int TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }

        public string TitleTxt
        {
            get { return titleTxt; }
            set
            {
                titleTxt = value;
                OnPropertyChanged("TitleTxt");
            }
        }

        public bool IsEnabledDel
        {
            get { return isEnabledDel; }
            set
            {
                isEnabledDel = value;
                OnPropertyChanged("IsEnabledDel");
            }
        }

        public ObservableCollection<TemlateInfo> MoreTempPageList
        {
            get { return moreTempPageList; }
            set
            {
                moreTempPageList = value;
                OnPropertyChanged("MoreTempPageList");
            }
        }

        public event Action<IDialogResult> RequestClose;
        public DelegateCommand LoadCmd
        {
            get;
            set;
        }
        public DelegateCommand ReturnCmd
        {
            get;
            set;
        }


        public DelegateCommand<object> SelectMoreTempCommand
        {
            get;
            set;
        }

        public DelegateCommand<object> MoreTempPageCommand
        {
            get;
            set;
        }


        public DelegateCommand ShowDelCmd
        {
            get;
            set;
        }


        private string type;

        private IDialogService dialogService;

        private IDataService dataService;

        private Visibility showTempListPage = Visibility.Hidden;

        private int pageSize = 10;

        private int currentPage;

        private int totalPage;

        private string titleTxt;

        private bool isEnabledDel;


        private ObservableCollection<TemlateInfo> moreTempPageList = new ObservableCollection<TemlateInfo>();

        public Setting_DelTemlateViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();

            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            SelectMoreTempCommand = new DelegateCommand<object>(SelectMoreTemp);
            MoreTempPageCommand = new DelegateCommand<object>(MoreTempPage);
            ShowDelCmd = new DelegateCommand(showDel);
        }

        /// <summary>
        /// Fills AllTempList from the server for the current type. A null or failed response adds
        /// nothing. Any type other than "hotkey" or "print" also leaves the title unset.
        /// </summary>
        private void LoadMethod()
        {
            if(type == "hotkey")
            {
                TitleTxt = Lang.tip_select_the_shortcut_template_to_delete;
                var res = dataService.GetDelList(GlobalClass.User.Token);
                if (res != null && res.Code == CodeType.Success)
                {
                    foreach (var item in res.Data)
                    {
                        TemlateInfo info = new TemlateInfo();
                        info.No = item.no;
                        info.Name = item.name;
                        AllTempList.Add(info);
                    }
                }
            }
            else if(type == "print")
            {
                TitleTxt = Lang.tip_select_the_print_template_delete;
                var res = dataService.GetDelPrintList(GlobalClass.User.Token);
                if (res != null && res.Code == CodeType.Success)
                {
                    foreach (var item in res.Data)
                    {
                        TemlateInfo info = new TemlateInfo();
                        info.No = item.id;
                        info.Name = item.name;
                        AllTempList.Add(info);
                    }
                }
            }

            CurrentPage = 1;
            // This is ceiling division. For example, 23 items with PageSize 10 give 2 with
            // remainder 3, so 3 pages; 20 items give exactly 2; 0 items give 0.
            TotalPage = AllTempList.Count % PageSize > 0 ? AllTempList.Count / PageSize + 1 : AllTempList.Count / PageSize;
            // The pager controls are shown only when there is more than one page.
            ShowTempListPage = TotalPage > 1 ? Visibility.Visible : Visibility.Hidden;
            // With no items TotalPage is 0, so UpdateListPage sets CurrentPage to 0 and leaves the
            // page list empty.
            UpdateListPage(CurrentPage);
        }

        private void CloseMethod()
        {
            // A null result closes the dialog without reporting any deletion.
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// Toggles one row, then recomputes whether Delete is enabled. Arguments that are not a
        /// TemlateInfo are ignored.
        /// </summary>
        private void SelectMoreTemp(object obj)
        {
            var temp = obj as TemlateInfo;
            if (temp != null)
            {
                temp.IsCheck = !temp.IsCheck;
                // Counts ticks across all pages, not only the visible one.
                var list = AllTempList.Where(x => x.IsCheck).ToList();
                if (list != null && list.Count > 0)
                {
                    IsEnabledDel = true;
                }
                else
                {
                    IsEnabledDel = false;
                }
            }
        }


        /// <summary>
        /// Expects "up" or "down". Any other string just redraws the current page.
        /// </summary>
        protected void MoreTempPage(object obj)
        {
            if (obj is string ob)
            {
                if (ob == "up")
                {
                    CurrentPage--;
                }
                else if (ob == "down")
                {
                    CurrentPage++;
                }
                UpdateListPage(CurrentPage);
            }
        }

        /// <summary>
        /// An out-of-range page is clamped into CurrentPage and the method returns without
        /// redrawing. For example, pressing "up" on page 1 sets 0, which is reset to 1 and the
        /// shown rows stay the same.
        /// </summary>
        private void UpdateListPage(int page)
        {
            if (page < 1)
            {
                CurrentPage = 1;
                return;
            }

            if (page > TotalPage)
            {
                CurrentPage = TotalPage;
                return;
            }

            var tempList = AllTempList?.Skip((page - 1) * PageSize).Take(PageSize);
            // Assigning a new collection raises the property change, so the bound list redraws.
            MoreTempPageList = new ObservableCollection<TemlateInfo>(tempList);

            // Only the first row of each page gets IsNotLine. Nothing here sets it back to false.
            var temp = MoreTempPageList.FirstOrDefault();
            if (temp != null)
            {
                temp.IsNotLine = true;
            }
        }


        /// <summary>
        /// Builds the list of ticked template numbers, asks for confirmation, then deletes on a
        /// background task.
        /// </summary>
        private void showDel()
        {
            if(!IsEnabledDel)
            {
                return;
            }
            List<TemlateInfo> list = AllTempList.Where(x => x.IsCheck).ToList();

            string selectno = "";

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // Joins the numbers with commas. For example, "3" and "7" give "3,7," and the
                    // next step trims this to "3,7".
                    selectno += item.No + ",";
                }

                if (!string.IsNullOrEmpty(selectno))
                {
                    selectno = selectno.Remove(selectno.Length - 1, 1);
                }

                // The callback below acts only when the user presses the save button.
                dialogService.ShowDialog(typeof(Views.PosSaveView).Name, new DialogParameters($"text=" + Lang.label_delete_reminder
                    + "&msg=" + Lang.tip_sure_delete_selected_template
                    + "&savetext=" + Lang.bt_ok
                    + "&canceltext=" + Lang.bt_cancel
                    + "&alignment=center" + "&icontype=2"), dr =>
                    {
                        if(dr.Result == ButtonResult.Yes)
                        {
                            // Starts as a failure, so any type other than "hotkey" or "print"
                            // reports the request-exception message.
                            var result = new Response<object>() { Code = CodeType.SeriousError, Message = Lang.tip_request_exception };
                            ShowLoadingView.ShowLoading(Application.Current.MainWindow, "正在请求中...");
                            // The server call runs off the UI thread so the loading overlay can
                            // display.
                            Task.Factory.StartNew(() =>
                            {
                                if (type == "hotkey")
                                {
                                    result = dataService.DelTemlate(GlobalClass.User.Token, "200", selectno);
                                }
                                else if (type == "print")
                                {
                                    result = dataService.DelPrintTemlate(GlobalClass.User.Token, "200", selectno);
                                }

                                // Closing the overlay and raising dialogs must happen back on the
                                // UI thread.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    ShowLoadingView.CloseCloading();

                                    if (result?.Code == CodeType.Success)
                                    {
                                        // Hands the comma-joined numbers back to the caller under
                                        // "result".
                                        RequestClose?.Invoke(new DialogResult(ButtonResult.Save, new DialogParameters($"result={selectno}")));
                                    }
                                    else
                                    {
                                        dialogService.Show("InfoDialog",new DialogParameters($"icontype={IconTypes.fail}&message={result?.Message}"),null);
                                    }
                                });
                            });
                        }
                    });
            }
            else
            {
                // Reached only when IsEnabledDel is true but no row is ticked.
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.fail}&message={Lang.tip_select_the_print_template_delete}"),null);
            }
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
            // The type must be stored before LoadMethod, which branches on it.
            type = parameters.GetValue<string>("type");
            LoadMethod();
        }
    }
}
