/*
 * Loads the store's revenue and expenditure items from the data service when this view is
 * navigated to, splits them into pages sized by the primary screen width, and marks one item as
 * selected. OnNavigatedTo passes the incoming StoreCode to LoadData. LoadData fills
 * AllStoreProjectList and sets PageSize, TotalPage and the first page on StoreRevenueModel.
 * PageUpdatedMethod later slices the same list with that PageSize, so it depends on LoadData
 * having run first. Choosing an item through BtnNextCommand navigates ContentRegion to the details
 * view, and a failed request shows a TipsDialog instead.
 */
using J.Core.Commands;
using J.Wpf.Regions;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs.Store;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using Label = K.Controls.Properties.Lang;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 门店营收弹框ViewModel
    /// </summary>
    public class StoreRevenueViewModel : BaseViewModel, INavigationAware
    {
        #region 构造函数
        public IDataService dataService;
        public IDialogService dialogService;
        IRegionManager regionManager;
        /// <summary>
        /// Looked up once in the constructor and reused by Btn_Next for every navigation.
        /// </summary>
        IRegion region;
        /// <summary>
        /// Holds the last StoreCode received in OnNavigatedTo.
        /// </summary>
        private string storecode = "";
        public StoreRevenueViewModel(J.Core.Ioc.IContainerExtension containerExtension, IDialogService dialogService) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            this.dialogService = dialogService;
            // The region is fetched by name here, so "ContentRegion" must already exist when this
            // view model is constructed.
            region = regionManager.Regions["ContentRegion"];
            StoreRevenueModel = new StoreRevenueModel();
            AllStoreProjectList = new List<StoreProjectList>();
        }
        #endregion

        #region Function Method
        /// <summary>
        /// Empties the previous results first, so a reload never appends to old items. The optional
        /// code chooses which item on the first page starts selected.
        /// </summary>
        private void LoadData(string code = "")
        {
            StoreRevenueModel.StoreProject_List.Clear();
            AllStoreProjectList?.Clear();

            // Widths 1920, 1360 and 1440 give 4 rows and any other width gives 3. Page size is
            // derived from this below, so a page holds 8 or 6 cells.
            var sizewidth = SystemParameters.PrimaryScreenWidth;
            if (sizewidth == 1920)
            {
                StoreRevenueModel.RowsCount = 4;
            }
            else if (sizewidth == 1360)
            {
                StoreRevenueModel.RowsCount = 4;
            }
            else if (sizewidth == 1440)
            {
                StoreRevenueModel.RowsCount = 4;
            }
            else
            {
                StoreRevenueModel.RowsCount = 3;
            }

            getStoreItemsModel getStoreItemsModel = new getStoreItemsModel();
            getStoreItemsModel.token = GlobalClass.User.Token;
            var res = dataService.getStoreItems(getStoreItemsModel);
            if (res != null && res.Code == CodeType.Success)
            {
                StoreRevenueModel.MessAgeVis = Visibility.Collapsed;
                for (int i = 0; i < res?.Data.list.Count; i++)
                {
                    var list = new StoreProjectList();
                    list.Code = res?.Data.list[i].code;
                    list.Name = res?.Data.list[i].name;
                    // Items alternate images by 1-based position: index 0 uses the Odd resource,
                    // index 1 the Even one, and so on.
                    list.ImgOddOrEven = (i + 1) % 2 == 0 ? Application.Current.Resources["StoteProjectImgEven"].ToString() : Application.Current.Resources["StoteProjectImgOdd"].ToString();
                    AllStoreProjectList.Add(list);
                }

                var dataCount = AllStoreProjectList.Count;
                // One cell per page is left unused only when the items overflow a single page. For
                // example, with 4 rows and 9 items PageSize is 7, while 8 items give PageSize 8.
                if (dataCount > StoreRevenueModel.RowsCount * 2)
                {
                    StoreRevenueModel.PageSize = StoreRevenueModel.RowsCount * 2 - 1;
                }
                else
                {
                    StoreRevenueModel.PageSize = StoreRevenueModel.RowsCount * 2;
                }

                StoreRevenueModel.CurrentPage = 1;
                // Ceiling division: 9 items with PageSize 7 gives (9 + 6) / 7 = 2 pages, and 8
                // items with PageSize 8 gives 1.
                StoreRevenueModel.TotalPage = (dataCount + StoreRevenueModel.PageSize - 1) / StoreRevenueModel.PageSize;
                StoreRevenueModel.StoreProject_List = AllStoreProjectList?.Skip((StoreRevenueModel.CurrentPage - 1) * StoreRevenueModel.PageSize).Take(StoreRevenueModel.PageSize).ToList();
                // A single page is centred and several pages are left-aligned.
                StoreRevenueModel.ListHorizontalAlignment = StoreRevenueModel.TotalPage > 1 ? HorizontalAlignment.Left : HorizontalAlignment.Center;

                // Only the first page is searched for the preselected code. An empty list leaves
                // nothing selected and shows no message.
                if (StoreRevenueModel.StoreProject_List?.Count > 0)
                {
                    if (!string.IsNullOrEmpty(code))
                    {
                        // If the code is not on the first page, the first item is selected.
                        var selected = StoreRevenueModel.StoreProject_List.FirstOrDefault(x => x.Code == code) ?? StoreRevenueModel.StoreProject_List.First();
                        selected.IsSelectStore = true;
                    }
                    else
                    {
                        StoreRevenueModel.StoreProject_List.First().IsSelectStore = true;
                    }
                    return;
                }
            }
            else
            {
                // This branch also covers a null response, in which case the message is null.
                StoreRevenueModel.Msg = res?.Message;
                StoreRevenueModel.MessAgeVis = Visibility.Visible;
                // Parameters are passed as one query-style string. The null callback means the
                // dialog's result is ignored.
                dialogService.ShowDialog("TipsDialog", new J.Wpf.Services.Dialogs.DialogParameters($"icontype=fail&title={Label.tip_data_loading_failed}&message={res?.Message}&text={Label.label_store_revenue_and_expenditure}"), null);
            }
        }

        /// <summary>
        /// 分页切换事件
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Paging is skipped when there is nothing to show.
            if (AllStoreProjectList?.Count <= 0)
                return;

            // obj.Info is the 1-based page number, so page 2 with PageSize 7 takes items at
            // indexes 7 to 13.
            StoreRevenueModel.StoreProject_List = AllStoreProjectList?.Skip((obj.Info - 1) * StoreRevenueModel.PageSize).Take(StoreRevenueModel.PageSize).ToList();
            StoreRevenueModel.StoreProject_List.First().IsSelectStore = true;
        }

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        private void close()
        {
            // Publishes the close event with the "TipsDialog" name. This does not raise
            // RequestClose; only Close() does that.
            eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>().Publish("TipsDialog");
        }

        /// <summary>
        /// 下一步点击
        /// </summary>
        /// <param name="obj"></param>
        private void Btn_Next(StoreProjectList obj)
        {
            if (obj != null)
            {
                // The details view receives the item's name as titlename and its code as code. A
                // null item does nothing.
                region.RequestNavigate(nameof(StoreRevenueAndExpenditureDetailsView), new NavigationParameters($"titlename={obj.Name}&code={obj.Code}"));
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand =>
             new Lazy<DelegateCommand>(() => new DelegateCommand(close)).Value;

        /// <summary>
        /// 下一步
        /// </summary>
        public DelegateCommand<StoreProjectList> BtnNextCommand =>
             new Lazy<DelegateCommand<StoreProjectList>>(() => new DelegateCommand<StoreProjectList>(Btn_Next)).Value;

        /// <summary>
        /// 页码改变时执行
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd { get => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod)).Value; }

        /// <summary>
        /// 用于窗口关闭
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion

        #region Property
        /// <summary>
        /// Holds the paging state and the visible page that the view binds to.
        /// </summary>
        public StoreRevenueModel StoreRevenueModel { get; set; }

        /// <summary>
        ///  全部营收项目
        /// </summary>
        public List<StoreProjectList> AllStoreProjectList;
        #endregion

        #region 关闭弹窗

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public void Close()
        {
            // Raises the close request with a null result.
            RequestClose?.Invoke(null);
        }
        #endregion

        #region INavigationAware接口方法
        /// <summary>
        /// 导航对象
        /// </summary>
        public string Title => "";

        /// <summary>
        /// 从当前View导航到此View
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The stored code is reset and then replaced by the "StoreCode" navigation parameter
            // before loading.
            storecode = "";
            string code = navigationContext.Parameters.GetValue<string>("StoreCode");
            storecode = code;
            LoadData(storecode);
        }

        /// <summary>
        /// 当导航请求被传入到当前显示的视图来确定当前的视图是否可以处理导航
        /// 否则：无操作-不触发OnNavigatedFrom、OnNavigatedTo方法
        /// </summary>
        /// <param name="navigationContext"></param>
        /// <returns></returns>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always answering false means this instance is never chosen to handle an incoming
            // navigation request.
            return false;
        }

        /// <summary>
        ///  从此View导航到其他View
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        #endregion Iregion

    }
}
