/*
 * Lists the goods that can be picked up for a code received through navigation, and records the
 * chosen one into the exchange order. OnNavigatedTo stores the "qtyStr" and "prePageQueryCode"
 * parameters and then calls LoadGoods, which rebuilds DataModel.Items from ExChangeGoodsList and
 * preselects the first row. SelectCommand moves the highlight and mirrors the clicked row into
 * DataModel.Item, which CashGoods sends to ExChangeOrderInput by its key. On success the dialog
 * closes through CloseViewEvent, on failure the service message is shown, and ReturnCommand
 * navigates ContentRegion back to the goods query page with the earlier query code.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.CashierModule.Models.Dialogs.ExChangeGoods;
using K.CashierModule.Views.Dialogs.ExchangeGoods;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.CashierModule.ViewModels.Dialogs.ExChangeGoods
{
    /// <summary>
    /// 包裹提货：按提货码列出可提的商品，确认后记入兑换单；可返回商品查询
    /// </summary>
    public class CashGoodsViewModel : BaseViewModel, INavigationAware
    {
        IDataService dataService;
        IRegionManager regionManager;
        /// <summary>
        /// 返回查询时带回的查询码
        /// </summary>
        private string prePageQueryCode;

        public CashGoodsModel DataModel { get; set; }

        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand ReturnCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand<object> SelectCommand { get; set; }

        public CashGoodsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            DataModel = new CashGoodsModel();
            OkCommand = new DelegateCommand(CashGoods);
            // prePageQueryCode is interpolated into the navigation query text, so a null code is
            // sent as an empty value.
            ReturnCommand = new DelegateCommand(() => regionManager.Regions["ContentRegion"].RequestNavigate(nameof(QueryGoodsItemView), new NavigationParameters($"prePageQueryCode={prePageQueryCode}")));
            // The view model does not close itself; it publishes CloseViewEvent with the text
            // "TipsDialog#False", since a bool formats as "False". CashGoods reuses this command
            // on success.
            CloseCommand = new DelegateCommand(() => eventAggregator.GetEvent<CloseViewEvent>().Publish(string.Format("TipsDialog#{0}", false)));
            SelectCommand = new DelegateCommand<object>(o =>
            {
                // Any parameter that is not a CashGoodsItemInfo, including null, is ignored.
                if (o is CashGoodsItemInfo item)
                {
                    // Every row is cleared first so only the clicked row stays highlighted;
                    // DataModel.Item is the row that CashGoods later confirms.
                    foreach (var goods in DataModel.Items) goods.IsSelect = false;
                    item.IsSelect = true;
                    DataModel.Item = item;
                }
            });
        }

        /// <summary>
        /// 按提货码取可提商品
        /// </summary>
        private void LoadGoods()
        {
            DataModel.Title = Lang.label_exchange_inquiry;
            // Txt holds the code taken from the "qtyStr" parameter, so OnNavigatedTo must set it
            // before this call.
            var result = dataService.ExChangeGoodsList(new ExChangeGoodsListModel { token = GlobalClass.User.Token, scene = "1", code = DataModel.Txt });
            // The list is replaced before the result is checked, so a failed call shows an empty
            // list rather than rows from an earlier lookup.
            DataModel.Items = new ObservableCollection<CashGoodsItemInfo>();
            if (result != null && result.Code == CodeType.Success && result.Data?.list != null)
            {
                foreach (var item in result.Data.list)
                {
                    // sale_status arrives as text; only "1" maps to true, and any other value,
                    // including null, maps to false.
                    DataModel.Items.Add(new CashGoodsItemInfo { row = item.row, item_code = item.item_code, name = item.name, item_no = item.item_no, key = item.key, price = item.price, unit = item.unit, sale_status = item.sale_status == "1", sale_msg = item.sale_msg });
                }
                // Preselecting the first row lets OK work without a click. An empty list leaves
                // Item null, and CashGoods then returns without doing anything.
                DataModel.Item = DataModel.Items.FirstOrDefault();
                if (DataModel.Item != null) DataModel.Item.IsSelect = true;
            }
            else
            {
                // A null response leaves Msg null.
                DataModel.Msg = result?.Message;
            }
        }

        /// <summary>
        /// 确认提货：把选中的商品记入兑换单后关闭，收银界面随后刷新购物车
        /// </summary>
        private void CashGoods()
        {
            if (DataModel.Item == null) return;
            // The selected row's key is sent as the code, not its item_code, together with operate
            // "300", which is the same operate value that ExchangeGoodsViewModel.ReturnOK sends.
            var input = dataService.ExChangeOrderInput(new ExChangeGoodsQueryModel { token = GlobalClass.User.Token, operate = "300", code = DataModel.Item.key });
            if (input != null && input.Code == CodeType.Success)
            {
                // Success goes through CloseCommand, so both close paths publish the same event.
                CloseCommand.Execute();
            }
            else
            {
                DataModel.Msg = input?.Message;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The "qtyStr" value is used as the lookup code. It must be stored in Txt before
            // LoadGoods runs, because LoadGoods reads it from there.
            DataModel.Txt = navigationContext.Parameters.GetValue<string>("qtyStr");
            prePageQueryCode = navigationContext.Parameters.GetValue<string>("prePageQueryCode");
            LoadGoods();
        }
    }
}
