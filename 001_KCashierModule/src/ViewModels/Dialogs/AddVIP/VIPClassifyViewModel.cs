/*
 * View model for a dialog that lists membership categories from the data service, filters them by
 * name prefix, pages them and returns the one picked. OnDialogOpened stores "scene". LoadCmd then
 * runs LoadData on a background task, which turns each category into a numbered Warehouse row,
 * checks the first row and shows page 1 through PageMethod. QueryMethod rebuilds the rows from the
 * cached CategoriesList without a new request, and UpPage/DownPage step PageIndex and re-slice the
 * rows. CheckCmd closes with OK and JSON for the chosen category and for the whole list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using Newtonsoft.Json;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.ViewModels;
using J.Core.Ioc;
using K.Service;
using K.Model.Responses;

namespace K.CashierModule.ViewModels.Dialogs.AddVIP
{
    public class VIPClassifyViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;

        #region 属性
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand<Warehouse> CheckCmd { get; set; }
        public DelegateCommand QueryCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }
        public DelegateCommand<string> UpPageCommand { get; set; }
        public DelegateCommand DownPageCommand { get; set; }
        private Visibility _showLoadingVis = Visibility.Collapsed;
        public Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set
            {
                _showLoadingVis = value;
                OnPropertyChanged(nameof(ShowLoadingVis));
            }
        }

        /// <summary>
        /// Rows per page. The constructor lowers it to 5 when IsOpenShortKey is set.
        /// </summary>
        public int PageSize { get; set; } = 6;

        private string _seatchCode = string.Empty;

        /// <summary>
        /// Sent with every category request. It starts as "0" and is overwritten by the "scene"
        /// dialog parameter on open.
        /// </summary>
        public string scene = "0";

        public string SeatchCode
        {
            get { return _seatchCode; }
            set
            {
                _seatchCode = value;
                OnPropertyChanged("SeatchCode");
            }
        }
        /// <summary>
        /// Raw categories from the last successful load. It raises no change notification, and
        /// QueryMethod and CheckMethod read from it.
        /// </summary>
        private List<CategoriesInfo> _categoriesList;

        public List<CategoriesInfo> CategoriesList
        {
            get { return _categoriesList; }
            set { _categoriesList = value; }
        }

        private List<Warehouse> _vIPTypeList;

        public List<Warehouse> VIPTypeList
        {
            get { return _vIPTypeList; }
            set
            {
                _vIPTypeList = value;
                OnPropertyChanged(nameof(VIPTypeList));
            }
        }
        private ObservableCollection<Warehouse> vipTypes;

        public ObservableCollection<Warehouse> VipTypes
        {
            get { return vipTypes; }
            set
            {
                vipTypes = value;
                OnPropertyChanged(nameof(VipTypes));
            }
        }

        private bool isShowPage;
        public bool IsShowPage
        {
            get { return isShowPage; }
            set
            {
                isShowPage = value;
                OnPropertyChanged(nameof(IsShowPage));
            }
        }

        /// <summary>
        /// PageIndex is 1-based. TotolPage is the page count worked out from the current rows.
        /// </summary>
        public int PageIndex { get; set; }
        public int TotolPage { get; set; }

        private bool isUpEnabled;
        public bool IsUpEnabled
        {
            get { return isUpEnabled; }
            set
            {
                isUpEnabled = value;
                OnPropertyChanged(nameof(IsUpEnabled));
            }
        }

        private bool isDownEnabled;
        public bool IsDownEnabled
        {
            get { return isDownEnabled; }
            set
            {
                isDownEnabled = value;
                OnPropertyChanged(nameof(IsDownEnabled));
            }
        }
        #endregion
        public event System.Action<IDialogResult> RequestClose;
        public string Title => K.Controls.Properties.Lang.label_membership_cls;

        public VIPClassifyViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadData);
            CheckCmd = new DelegateCommand<Warehouse>(CheckMethod);
            QueryCmd = new DelegateCommand(QueryMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            UpPageCommand = new DelegateCommand<string>(UpPage);
            DownPageCommand = new DelegateCommand(DownPage);

            // With shortcut keys on, one fewer row fits per page. IsOpenShortKey and
            // IsKeyControlChecked come from the base view model.
            PageSize = IsOpenShortKey ? 5 : 6;//按键

            IsKeyControlChecked = !IsOpenShortKey;
        }

        /// <summary>
        /// Same flow as LoadData, but it calls GetVipRegisterInfo and reads the list from
        /// response.Data.categories instead of response.Data.
        /// </summary>
        public void LoadMethod()
        {
            ShowLoadingVis = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                // A new list is assigned before the request, so rows from an earlier load are
                // dropped.
                VIPTypeList = new List<Warehouse>();
                var response = dataService.GetVipRegisterInfo(GlobalClass.User.Token, scene);
                // The spinner is hidden as soon as the call returns, whether it succeeded or not.
                ShowLoadingVis = Visibility.Collapsed;
                if (response != null && response.Code == CodeType.Success)
                {
                    CategoriesList = response?.Data?.categories;
                    if (CategoriesList != null && CategoriesList.Count > 0)
                    {
                        int count = 0;
                        foreach (var item in CategoriesList)
                        {
                            count += 1;
                            VIPTypeList.Add(new Warehouse()
                            {
                                Row = count,
                                Name = item.name_ext,
                                Code = item.no,
                                Check = false
                            });
                        }
                        VIPTypeList.FirstOrDefault().Check = true;
                    }
                    if (VIPTypeList.Count > 0)
                    {
                        PageIndex = 1;
                        // Ceiling division: 13 rows at PageSize 6 give 12/6+1 = 3 pages, and 12
                        // rows give 11/6+1 = 2.
                        TotolPage = (VIPTypeList.Count - 1) / PageSize + 1;
                        PageMethod(PageIndex);
                        IsShowPage = VIPTypeList.Count > PageSize;
                    }
                }
                else
                {
                    SetTopTips(IconTypes.warn, response?.Message);
                }
            });
        }
        public void LoadData()
        {
            ShowLoadingVis = Visibility.Visible;
            // The request runs inside Task.Factory.StartNew, so these property changes are raised
            // from a worker thread. Only SetTopTips hands its work to the dispatcher.
            Task.Factory.StartNew(() =>
            {
                VIPTypeList = new List<Warehouse>();
                var response = dataService.GetVipCategoryInfo(GlobalClass.User.Token, scene);
                ShowLoadingVis = Visibility.Collapsed;
                if (response != null && response.Code == CodeType.Success)
                {
                    CategoriesList = response?.Data;
                    if (CategoriesList != null && CategoriesList.Count > 0)
                    {
                        int count = 0;
                        foreach (var item in CategoriesList)
                        {
                            count += 1;
                            VIPTypeList.Add(new Warehouse()
                            {
                                Row = count,
                                Name = item.name_ext,
                                Code = item.no,
                                Check = false
                            });
                        }
                        // The first row starts checked so there is always a current selection
                        // after loading.
                        VIPTypeList.FirstOrDefault().Check = true;
                    }
                    if (VIPTypeList.Count > 0)
                    {
                        PageIndex = 1;
                        TotolPage = (VIPTypeList.Count - 1) / PageSize + 1;
                        PageMethod(PageIndex);
                        // The pager shows only when the rows need more than one page.
                        IsShowPage = VIPTypeList.Count > PageSize;
                    }
                }
                else
                {
                    // A null response or a non-success code shows the server message, which may be
                    // null, in an InfoDialog.
                    SetTopTips(IconTypes.warn, response?.Message);
                }
            });
        }

        private void SetTopTips(IconTypes iconType, string msg)
        {
            // The dialog is shown through the dispatcher because the callers run on a background
            // task.
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            }), new object[0]);
        }

        private void CheckMethod(Warehouse obj)
        {
            // The clicked row is matched back to its category by display name, so when two
            // categories share a name_ext, the first one is returned.
            string result = JsonConvert.SerializeObject(CategoriesList.FirstOrDefault(p => p.name_ext == obj.Name));
            string listdata = JsonConvert.SerializeObject(CategoriesList);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={result}&listdata={listdata}")));
        }

        private void QueryMethod()
        {
            //搜索框
            ShowLoadingVis = Visibility.Visible;
            // The filter always starts again from CategoriesList, not from the rows currently
            // shown.
            VIPTypeList.Clear();
            VipTypes?.Clear();
            if (CategoriesList != null)
            {
                int count = 0;
                foreach (var item in CategoriesList)
                {
                    // StartsWith(string) compares with the current culture and is case-sensitive,
                    // and an empty SeatchCode matches every category. Row numbers count only the
                    // matches.
                    if (item.name_ext.StartsWith(SeatchCode))
                    {
                        count += 1;
                        VIPTypeList.Add(new Warehouse()
                        {
                            Row = count,
                            Name = item.name_ext,
                            Code = item.no,
                            Check = false
                        });
                    }
                }
            }
            // When nothing matches, the paging state (PageIndex, TotolPage, IsShowPage) is
            // reset to a single empty page.
            if (VIPTypeList.Count > 0)
            {
                VIPTypeList.FirstOrDefault().Check = true;
                PageIndex = 1;
                TotolPage = (VIPTypeList.Count - 1) / PageSize + 1;
                PageMethod(PageIndex);
                IsShowPage = VIPTypeList.Count > PageSize;
            }
            else
            {
                PageIndex = 1;
                TotolPage = 1;
                PageMethod(PageIndex);
                IsShowPage = false;
            }
            ShowLoadingVis = Visibility.Collapsed;
        }

        private void UpPage(string isPage)
        {
            PageIndex--;
            PageMethod(PageIndex);
            // Only the rows on the new page are unchecked, whereas DownPage clears every row in
            // VIPTypeList. An isPage of "1" checks the first row of the new page, and any other
            // value checks the last.
            VipTypes.ToList().ForEach(x => x.Check = false);
            if (isPage == "1")
            {
                VipTypes.FirstOrDefault().Check = true;
            }
            else
            {
                VipTypes.LastOrDefault().Check = true;
            }
        }

        private void DownPage()
        {
            PageIndex++;
            PageMethod(PageIndex);
            VIPTypeList.ForEach(x => x.Check = false);
            VipTypes.FirstOrDefault().Check = true;
        }

        private void PageMethod(int pageIndex)
        {
            // Page n covers rows (n-1)*PageSize up to n*PageSize-1. For example, page 2 at size 6
            // skips 6 rows and takes up to 6, and a short last page simply has fewer.
            var vips = VIPTypeList.Skip((pageIndex - 1) * PageSize).Take(PageSize);
            VipTypes = new ObservableCollection<Warehouse>(vips);
            // Down stays enabled while later pages remain, and Up on any page after the first.
            // With no matches TotolPage is 1, so both are disabled.
            IsDownEnabled = pageIndex < TotolPage ? true : false;
            IsUpEnabled = pageIndex > 1 ? true : false;
        }

        private void CloseMethod()
        {
            RequestClose?.Invoke(null);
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
            // Only "scene" is read here. It must be set before LoadCmd runs for the request to
            // carry it.
            scene = parameters.GetValue<string>("scene");
        }
    }
}
