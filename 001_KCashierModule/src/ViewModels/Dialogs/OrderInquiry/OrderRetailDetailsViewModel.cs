/*
 * Detail dialog for a retail order with three actions: return goods, reprint the receipt and
 * reprint the gift coupon. LoadDetail fills the shared detail model from the order-detail query.
 * It also sets CanRefund, which gates the return action. The return action opens the refund query
 * dialog for the same order. Both reprint actions send the order id with operate "200" and status
 * "1", then hand the server's data to the print service.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using K.Model.Requests;
using System.Linq;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 零售单详情：退货、补打小票、补打礼品券
    /// </summary>
    public class OrderRetailDetailsViewModel : OrderDetailsViewModelBase
    {
        public override string Title => Lang.label_order_number_time;

        public DelegateCommand ReturnGoodsCmd { get; set; }
        public DelegateCommand RepeatPrintCmd { get; set; }
        public DelegateCommand RepeatPrintGiftCouponCmd { get; set; }

        public OrderRetailDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ReturnGoodsCmd = new DelegateCommand(ReturnGoods);
            RepeatPrintCmd = new DelegateCommand(RepeatPrint);
            RepeatPrintGiftCouponCmd = new DelegateCommand(RepeatPrintGiftCoupon);
        }

        protected override void LoadDetail()
        {
            var res = dataService.QueryOrderDetail(new QueryOrderDetailModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId });
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                DataModel.Detail = res.Data;
                // Only the exact string "1" enables returns; any other value, including null,
                // leaves CanRefund false.
                DataModel.CanRefund = res.Data.can_refund == "1";
                DataModel.SetData(res.Data.goods, res.Data.pay_info);
            }
            else
            {
                ShowError(res?.Message);
            }
        }

        /// <summary>
        /// 退货：按订单号打开退货查询，完成后关闭详情
        /// </summary>
        private void ReturnGoods()
        {
            // When the order is not refundable the command does nothing, and no message is shown.
            if (!DataModel.CanRefund) return;
            // Opens RefundQueryView inside the generic BaseDialog, passing the order id as a
            // query-string parameter. Whatever result the refund dialog returns, the callback
            // closes this detail dialog with OK.
            dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(RefundQueryView)}&orderid={DataModel.OrderId}"), dr => Close(ButtonResult.OK));
        }

        private void RepeatPrint()
        {
            if (!CheckReprintPower()) return;
            var res = dataService.Reprint(new ReprintModel { token = GlobalClass.User.Token, code = DataModel.OrderId, operate = "200", status = "1" });
            // Only the order part of the response is printed; a null Data passes null to the
            // printer.
            if (res != null && res.Code == CodeType.Success) printService.Reprint(res.Data?.order);
            else ShowError(res?.Message);
        }

        private void RepeatPrintGiftCoupon()
        {
            // Sends the same request fields as the receipt reprint, but to the gift-coupon
            // endpoint.
            var res = dataService.ReprintGiftCoupon(new ReprintModel { token = GlobalClass.User.Token, code = DataModel.OrderId, operate = "200", status = "1" });
            // The response's prints list goes to PrintRefundCardOrder, the same print call the
            // store reprint uses.
            if (res != null && res.Code == CodeType.Success) printService.PrintRefundCardOrder(res.Data?.prints);
            else ShowError(res?.Message);
        }
    }
}
