/*
 * Lets the user choose a delivery provider for a takeout order and submits that choice.
 * OnDialogOpened stores the order id and operate code from its parameters and fills the aggregate,
 * merchant and platform provider lists from the takeout config. Select sends the order id, operate
 * code and the chosen provider's id and deliveryType in one order-change call. On success it
 * publishes RefreshTakeEvent and closes with Yes; on failure it shows a tip and leaves the dialog
 * open.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    /// <summary>
    /// 外卖呼叫配送：选择聚合配送、商家自配送或平台配送
    /// </summary>
    public class DistributionDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// orderId and operate are set only in OnDialogOpened, so Select relies on that having run
        /// first.
        /// </summary>
        private string orderId;
        private string operate;

        public event Action<IDialogResult> RequestClose;

        public string Title => "选择配送";

        /// <summary>
        /// 聚合配送
        /// </summary>
        public ObservableCollection<DeliversModel> AggregateDelivers { get; set; } = new ObservableCollection<DeliversModel>();
        /// <summary>
        /// 商家自配送
        /// </summary>
        public ObservableCollection<DeliversModel> OwnerDelivers { get; set; } = new ObservableCollection<DeliversModel>();
        /// <summary>
        /// 平台配送
        /// </summary>
        public ObservableCollection<DeliversModel> PlatformDelivers { get; set; } = new ObservableCollection<DeliversModel>();

        public DelegateCommand<DeliversModel> SelectCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public DistributionDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            SelectCommand = new DelegateCommand<DeliversModel>(Select);
            // Closing this way passes a null result, which the opener receives instead of Yes.
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(null));
        }

        /// <summary>
        /// 按选中的配送方式派单
        /// </summary>
        private void Select(DeliversModel deliver)
        {
            // A null selection does nothing.
            if (deliver == null) return;
            var result = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, orderId, operate, deliver.id, deliver.deliveryType);
            if (result != null && result.Code == CodeType.Success)
            {
                // TakeOrderDialogViewModel subscribes to this event and reloads its channel counts
                // and order list.
                eventAggregator.GetEvent<RefreshTakeEvent>().Publish();
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else
            {
                // Falls back to a fixed text when there is no response or its message is empty.
                string msg = string.IsNullOrEmpty(result?.Message) ? "订单状态流转失败，请查看后台" : result?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), null);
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
            orderId = parameters.GetValue<string>("order_id");
            operate = parameters.GetValue<string>("operate");
            var config = dataService.GetTakeoutConfig(GlobalClass.User.Token);
            if (config != null && config.Code == CodeType.Success && config.Data != null)
            {
                // The collections are replaced rather than refilled, and the properties have plain
                // setters, so the explicit OnPropertyChanged calls below are what update the view.
                // If the config call fails, the lists keep their empty initial instances.
                AggregateDelivers = new ObservableCollection<DeliversModel>(config.Data.aggregate_delivers ?? new System.Collections.Generic.List<DeliversModel>());
                OwnerDelivers = new ObservableCollection<DeliversModel>(config.Data.owner_delivers ?? new System.Collections.Generic.List<DeliversModel>());
                PlatformDelivers = new ObservableCollection<DeliversModel>(config.Data.platform_delivers ?? new System.Collections.Generic.List<DeliversModel>());
                OnPropertyChanged(nameof(AggregateDelivers));
                OnPropertyChanged(nameof(OwnerDelivers));
                OnPropertyChanged(nameof(PlatformDelivers));
            }
        }
    }
}
