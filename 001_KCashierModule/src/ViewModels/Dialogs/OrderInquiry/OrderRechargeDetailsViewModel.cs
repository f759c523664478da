/*
 * Recharge order detail dialog on OrderDetailsViewModelBase. LoadDetail fills DataModel from
 * GetRechargeDetail, recording vip_no and whether deduction is allowed. RepeatPrint reprints after
 * a permission check, and VipBackChange opens RechargeView for the member and order. When
 * RechargeView closes it passes ButtonResult.OK to Close, the result on which
 * OrderInquiryDialogViewModel.ShowDetail refreshes its list.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;

namespace K.CashierModule.ViewModels.Dialogs.OrderInquiry
{
    /// <summary>
    /// 储值单详情：补打、储值冲减
    /// </summary>
    public class OrderRechargeDetailsViewModel : OrderDetailsViewModelBase
    {
        public override string Title => Lang.label_order_number_membership_time;

        public DelegateCommand RepeatPrintCmd { get; set; }
        public DelegateCommand VipBackChangeCmd { get; set; }

        public OrderRechargeDetailsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            RepeatPrintCmd = new DelegateCommand(RepeatPrint);
            VipBackChangeCmd = new DelegateCommand(VipBackChange);
        }

        protected override void LoadDetail()
        {
            var res = dataService.GetRechargeDetail(GlobalClass.User.Token, DataModel.OrderId);
            if (res != null && res.Code == CodeType.Success && res.Data != null)
            {
                DataModel.Detail = res.Data;
                DataModel.VipNo = res.Data.vip_no;
                // The deduction button follows can_vip_deduct "1", the same flag that controls the
                // deduction button in the order list.
                DataModel.ShowVipChangeBtn = res.Data.can_vip_deduct == "1";
                // Recharge details pass their pays list to SetData, whereas exchange details pass
                // their details list.
                DataModel.SetData(res.Data.pays, res.Data.pay_info);
            }
            else
            {
                ShowError(res?.Message);
            }
        }

        private void RepeatPrint()
        {
            // The permission check runs before the reprint data is requested.
            if (!CheckReprintPower()) return;
            var res = dataService.GetRechargeReprint(GlobalClass.User.Token, DataModel.OrderId);
            if (res != null && res.Code == CodeType.Success) printService.PrintRepeatRecharge(res.Data);
            else ShowError(res?.Message);
        }

        /// <summary>
        /// 储值冲减：以会员号打开储值窗口的冲减
        /// </summary>
        private void VipBackChange()
        {
            // This guard repeats the button flag, so running the command while the button is
            // hidden does nothing.
            if (!DataModel.ShowVipChangeBtn) return;
            // The detail dialog closes with OK whatever RechargeView returns.
            dialogService.ShowDialog(nameof(RechargeView), new DialogParameters($"vipno={DataModel.VipNo}&orderno={DataModel.OrderId}"), dr => Close(ButtonResult.OK));
        }
    }
}
