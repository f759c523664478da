/*
 * Exchange order detail dialog built on OrderDetailsViewModelBase. LoadDetail fills DataModel from
 * QueryExChangeOrderInfo for DataModel.OrderId, and the reprint command fetches print data for the
 * same order. Both report service failures through ShowError.
 */
using J.Core.Commands;
using J.Core.Ioc;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using K.Model.Requests;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 兑换单详情：补打
    /// </summary>
    public class OrderExChangeOrderDetailsViewModel : OrderDetailsViewModelBase
    {
        public override string Title => Lang.label_exchange_inquiry;

        public DelegateCommand RepeatExChangeOrderPrintCmd { get; set; }

        public OrderExChangeOrderDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            RepeatExChangeOrderPrintCmd = new DelegateCommand(RepeatPrint);
        }

        protected override void LoadDetail()
        {
            var res = dataService.QueryExChangeOrderInfo(new QueryExChangeOrderInfoModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId });
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                DataModel.Detail = res.Data;
                // The whole response is kept in Detail, while only its details list and pay_info
                // are passed to SetData.
                DataModel.SetData(res.Data.details, res.Data.pay_info);
            }
            else
            {
                ShowError(res?.Message);
            }
        }

        private void RepeatPrint()
        {
            // The permission check runs before any service call, so a refused reprint contacts
            // nothing.
            if (!CheckReprintPower()) return;
            var res = dataService.ReprintExChangeOrder(new ReprintExChangeOrderModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId });
            // The returned prints list goes to PrintRefundCardOrder.
            // OrderInquiryDialogViewModel.Reprint uses the same printer call for exchange and
            // store orders.
            if (res != null && res.Code == CodeType.Success) printService.PrintRefundCardOrder(res.Data?.prints);
            else ShowError(res?.Message);
        }
    }
}
