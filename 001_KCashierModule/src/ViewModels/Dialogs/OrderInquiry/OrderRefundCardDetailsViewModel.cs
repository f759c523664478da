/*
 * Detail dialog for a refund-card order. When the detail loads, it fetches the refund-card record
 * for DataModel.OrderId and fills the shared detail model with its payments. The reprint command
 * first checks reprint permission, then asks the server for reprint data and passes that data to
 * the print service. The services, error display and permission check are inherited.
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
    /// 退卡单详情：补打
    /// </summary>
    public class OrderRefundCardDetailsViewModel : OrderDetailsViewModelBase
    {
        public override string Title => Lang.label_order_number_membership_time;

        public DelegateCommand RepeatPrintCmd { get; set; }

        public OrderRefundCardDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            RepeatPrintCmd = new DelegateCommand(RepeatPrint);
        }

        protected override void LoadDetail()
        {
            // Detail and payments are filled only when the call succeeds and returns data. A null
            // response, a failure code or empty data goes to ShowError with the server message,
            // which is null when no response came back.
            var res = dataService.GetRefundCardDetail(GlobalClass.User.Token, DataModel.OrderId);
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                DataModel.Detail = res.Data;
                // The payments go in the first argument and null in the second, unlike the retail
                // and store views, which pass their item lines first and pay_info second.
                DataModel.SetData(res.Data.pays, null);
            }
            else
            {
                ShowError(res?.Message);
            }
        }

        private void RepeatPrint()
        {
            // The permission check comes before the server call, so a refused operator sends no
            // reprint request.
            if (!CheckReprintPower()) return;
            var res = dataService.ReprintRefundCardOrder(new ReprintRefundCardOrderModel { token = GlobalClass.User.Token, order_id = DataModel.OrderId, reprint_type = "0" });
            if (res != null && res.Code == CodeType.Success) printService.ReprintRefundCardOrder(res.Data);
            else ShowError(res?.Message);
        }
    }
}
