/*
 * Backs the refund-type chooser, which lists two entries: return by receipt and return by scanned
 * product. Choosing by receipt opens RefundQueryView in the content region, forwarding the value
 * received on navigation, and then calls VipClear. Choosing by product sends an item-return
 * request; on success it refreshes the cart, closes the tips dialog and broadcasts a data refresh,
 * and on failure it shows the server's message.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class RefundTypeViewModel : BaseViewModel, INavigationAware
    {
        private IRegionManager regionManager;
        private IDataService dataService;
        private IDialogService dialogService;
        private IRegion region;

        public RefundTypeModel DataModel { get; set; }

        public string Value { get; set; }

        public DelegateCommand OrderCommand { get; set; }
        public DelegateCommand GoodsCommand { get; set; }

        public RefundTypeViewModel( IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            region = regionManager.Regions["ContentRegion"];

            DataModel = new RefundTypeModel();
            OrderCommand = new DelegateCommand(Order);
            GoodsCommand = new DelegateCommand(Goods);

            // The list is built in the constructor, so it exists before navigation sets Value.
            LoadData();
        }

        public void LoadData()
        {
            var data = new List<ReturnTypeData>();
            // Entry 0 is preselected. Both images are taken from application resources by key and
            // passed on as their ToString text.
            data.Add(new ReturnTypeData { IsSelect = true, Index = 0, Name = Lang.label_return_by_receipt, DefaultImage = Application.Current.Resources["ReturnTicketTitle"].ToString() });
            data.Add(new ReturnTypeData { Index = 1, Name = Lang.label_scanned_product_return, DefaultImage = Application.Current.Resources["ReturnItem"].ToString() });

            DataModel.TypeList = new System.Collections.ObjectModel.ObservableCollection<ReturnTypeData>(data);
        }

        private void Order()
        {
            logger?.Info($"按单退货");
            // Navigation is requested before VipClear, so the query view opens whatever that call
            // returns; only the cart refresh depends on its result.
            region.RequestNavigate(nameof(RefundQueryView), new NavigationParameters($"value={this.Value}"));
            Response<object> r = dataService.VipClear(GlobalClass.User.Token);
            if (r.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
        }

        private void Goods()
        {
            logger?.Info($"按商品退货");
            RefundModel m = new RefundModel();
            m.token = GlobalClass.User.Token;
            m.operate = "100";
            // On success three events go out in order: refresh the cart, close the view named
            // TipsDialog, then broadcast RefreshData.
            Response<object> result = dataService.ReturnItem(m);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog");
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.RefreshData.ToString());
                return;
            }
            else
            {
                // Failure uses Show rather than ShowDialog, with a warn icon, an empty title and
                // the server's message.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
                return;
            }
        }

        #region INavigationAware

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Stored here and passed on as the value parameter when Order navigates to
            // RefundQueryView.
            Value = navigationContext.Parameters.GetValue<string>("value");
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
