/*
 * Detail dialog for a store order, with actions to return the order and reprint it. LoadDetail
 * queries the store order and stores its detail lines and payments in the shared model. It derives
 * CanRefund from can_refund. The return action reuses the refund query dialog, keyed by the order
 * id. The reprint action checks permission, then prints the prints list the server returns.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using K.Model.Requests;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 门店单详情：退单、补打
    /// </summary>
    public class OrderStoreDetailsViewModel : OrderDetailsViewModelBase
    {
        public override string Title => Lang.label_order_number_time;

        public DelegateCommand ReturnStoreCmd { get; set; }
        public DelegateCommand RepeatStorePrintCmd { get; set; }

        public OrderStoreDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ReturnStoreCmd = new DelegateCommand(ReturnStore);
            RepeatStorePrintCmd = new DelegateCommand(RepeatStorePrint);
        }

        protected override void LoadDetail()
        {
            var res = dataService.QueryStoreInfo(new QueryStoreInfoModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId });
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                DataModel.Detail = res.Data;
                // CanRefund is true only for the exact string "1".
                DataModel.CanRefund = res.Data.can_refund == "1";
                DataModel.SetData(res.Data.details, res.Data.pay_info);
            }
            else
            {
                ShowError(res?.Message);
            }
        }

        private void ReturnStore()
        {
            // A non-refundable order makes the command silently do nothing.
            if (!DataModel.CanRefund) return;
            // The refund dialog opens inside BaseDialog; whatever result it returns, this detail
            // dialog then closes with OK.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(RefundQueryView)}&orderid={DataModel.OrderId}"), dr => Close(ButtonResult.OK));
        }

        private void RepeatStorePrint()
        {
            if (!CheckReprintPower()) return;
            // The request carries only the token and the order id; on success, Data?.prints is
            // printed, and that is null when Data is null.
            var res = dataService.ReprintStoreOrder(new reprintStoreOrderModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId });
            if (res != null && res.Code == CodeType.Success) printService.PrintRefundCardOrder(res.Data?.prints);
            else ShowError(res?.Message);
        }
    }
}
