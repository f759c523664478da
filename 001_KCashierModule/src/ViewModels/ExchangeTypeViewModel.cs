/*
 * Offers the two exchange options, goods or cash, as a selectable list. The constructor resolves
 * the services and the "ContentRegion" region, then builds the list immediately with the goods
 * entry selected. Choosing goods navigates that region to the exchange goods view. Choosing cash
 * only logs and publishes a tip-style message on RefreshCartEvent.
 */
using J.Core.Commands;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs.ExchangeGoods;
using K.Controls.Properties;
using K.Core.ViewModels;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 兑换类型弹窗
    /// </summary>
    public class ExchangeTypeViewModel :BaseViewModel,INavigationAware
    {
        private IRegionManager regionManager;
        private IDataService dataService;
        private IDialogService dialogService;
        private IRegion region;
        public ExchangeTypeModel DataModel { get; set; }
        public DelegateCommand CashCommand { get; set; }
        public DelegateCommand GoodsCommand { get; set; }
        public event Action<IDialogResult> RequestClose;
        public ExchangeTypeViewModel(J.Core.Ioc.IContainerExtension containerExtension)
              : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();
            // The region is looked up once here, and Goods navigates this same region later.
            region = regionManager.Regions["ContentRegion"];
            DataModel = new ExchangeTypeModel();
            GoodsCommand = new DelegateCommand(Goods);
            CashCommand = new DelegateCommand(Cash);
            LoadData();
        }

        void LoadData()
        {
            // Index 0 is the goods option and starts selected; index 1 is cash. Each image value
            // is the ToString text of a resource entry, one for the unselected look and one for
            // the selected look.
            var list = new List<ExchangeTypeData>();
            list.Add(new ExchangeTypeData()
            {
                IsSelect = true,
                Index = 0,
                Name = Lang.label_exchange_good,
                DefaultImage = Application.Current.Resources["ExChangeGoodsTitletGray"].ToString(),
                SelectImage = Application.Current.Resources["ExChangeGoodsTitle"].ToString()
            });
            list.Add(new ExchangeTypeData()
            {
                Index = 1,
                Name = Lang.label_exchange_for_cash,
                DefaultImage = Application.Current.Resources["CashsMItemGray"].ToString(),
                SelectImage = Application.Current.Resources["CashsMItem"].ToString()
            });
            DataModel.TypeList = new ObservableCollection<ExchangeTypeData>(list);
        }
        /// <summary>
        /// 换货
        /// </summary>
        private void Goods()
        {
            logger?.Info("-------------------   兑换商品");
            // Navigates to the view by its type name and passes an empty parameter set.
            region.RequestNavigate(typeof(ExchangeGoodsView).Name, new NavigationParameters());
        }
        /// <summary>
        /// 换现金
        /// </summary>
        private void Cash()
        {
            // The published string uses the same format as the TipsDialog parameters used
            // elsewhere and carries the function-pending text.
            logger?.Info("兑换现金");
            //暂无需求
            eventAggregator.GetEvent<Core.Events.RefreshCartEvent>().Publish("icontype=warn&title=&message=" + Lang.tip_function_edit);
        }
        public void Close()
        {
            // Raises RequestClose with a null result; nothing in this class supplies a dialog
            // result.
            RequestClose?.Invoke(null);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            
        }

        /// <summary>
        /// Always returns false, so this instance never reports itself as the target of a
        /// navigation request; OnNavigatedTo and OnNavigatedFrom do nothing.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
           
        }
    }
}
