/*
 * Handles voucher code entry on top of the shared pay view model base. OnNavigatedTo copies
 * BasePayModel into VoucherPayDialogModel, which every other member reads, so navigation has to
 * happen first. Enter works in two steps: while no details are shown it runs CheckExchange, which
 * pre-checks the code on a background task, fills the voucher details and publishes a show-detail
 * event. Once ShowDetail is set, Enter builds the pay request and stores it as DialogResult.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class VoucherPayDialogViewModel : BasePayViewModel
    {
        public VoucherPayDialogModel VoucherPayDialogModel { get; set; }
        public string Amount { get; set; }

        public VoucherPayDialogViewModel(IContainerExtension containerExtension)
          : base(containerExtension)
        {

        }

        #region 重写基类方法
        /// <summary>
        /// In shortcut mode the layout gets a larger top margin.
        /// </summary>
        public override void LoadData()
        {
            if (IsOpenShortKey)
            {
                VoucherPayDialogModel.Margin = new System.Windows.Thickness(30, 98, 30, 0);
            }
        }

        /// <summary>
        /// Empty input only sets the tip. Otherwise the check runs off the UI thread; a success
        /// that carries a coupon_type fills the details, marks the voucher as paper when
        /// coupon_mold is 1, and tells the view to show the details with a use or exchange button
        /// label.
        /// </summary>
        private void CheckExchange()
        {
            if (string.IsNullOrWhiteSpace(VoucherPayDialogModel.Input))
            {
                VoucherPayDialogModel.TipTxt = "券号不能为空";
                return;
            }
            PayModel model = new PayModel();
            model.token = GlobalClass.User.Token;
            model.operate = this.VoucherPayDialogModel.PayNo;
            model.code = this.VoucherPayDialogModel.Input;
            model.scene = this.VoucherPayDialogModel.Scene;
            Task.Factory.StartNew(() =>
            {
                Response<GiftCheckModel> response = dataService.OrderGiftPrePay(model, 5000);
                TaskEx.Delay(100).Wait();
                if (response != null && response.Code == CodeType.Success)
                {
                    if (!string.IsNullOrEmpty(response.Data?.coupon_type))
                    {
                        VoucherPayDialogModel.VoucherType = response.Data?.coupon_type;
                        VoucherPayDialogModel.ProductName = response.Data?.item_name;
                        VoucherPayDialogModel.BarCode = response.Data?.item_code;
                        VoucherPayDialogModel.EndTime = response.Data?.exchange_enddate;
                        VoucherPayDialogModel.Retail_Price = response.Data?.reference_retail_price;
                        VoucherPayDialogModel.Retail_Unit = response.Data?.item_unit;
                        // PayNo is replaced by the server's pay_no, and Enter later puts that
                        // value into the request.
                        VoucherPayDialogModel.PayNo = response.Data?.pay_no;
                        VoucherPayDialogModel.CouponMold = response.Data?.coupon_mold;
                        VoucherPayDialogModel.CouponNo = response.Data?.coupon_no;
                        VoucherPayDialogModel.CouponDeductionMoney = response.Data?.coupon_deduction_money;
                        VoucherPayDialogModel.IsPaper = VoucherPayDialogModel.CouponMold == "1";
                        VoucherPayDialogModel.ShowDetail = true;
                        var buttonText = VoucherPayDialogModel.IsPaper ? Lang.bt_use : Lang.bt_exchange;
                        eventAggregator.GetEvent<CommonShowDetailEvent>().Publish(new ShowDetailEntity { Status = "1", ButtonText = buttonText });
                    }
                    else
                    {
                        // A success without a coupon type is shown like a failure, using the
                        // server message or the timeout text.
                        VoucherPayDialogModel.TipTxt = string.IsNullOrEmpty(response.Message) ? Lang.tip_request_timed_out_check_network : response.Message;
                    }

                }
                else
                {
                    VoucherPayDialogModel.TipTxt = string.IsNullOrEmpty(response?.Message) ? Lang.tip_request_timed_out_check_network : response?.Message;
                }
            });
        }

        /// <summary>
        /// Returns false while it is only checking and true once DialogResult is set. Paper
        /// vouchers pay their deduction money; all other vouchers pay the reference retail price.
        /// </summary>
        public override bool Enter(Action action)
        {
            if (!VoucherPayDialogModel.ShowDetail)
            {
                CheckExchange();
                return false;
            }
            PayModel model = new PayModel();
            model.token = GlobalClass.User.Token;
            model.operate = this.VoucherPayDialogModel.PayNo;
            model.code = this.VoucherPayDialogModel.Input?.Trim();
            model.scene = this.VoucherPayDialogModel.Scene;
            if (VoucherPayDialogModel.IsPaper)
            {
                model.amount = VoucherPayDialogModel.CouponDeductionMoney;
            }
            else
            {
                model.amount = VoucherPayDialogModel.Retail_Price;
            }
            var json = JsonConvert.SerializeObject(model);
            DialogResult = new DialogResult(ButtonResult.Yes, new DialogParameters($"result={json}"));
            return true;
        }


        /// <summary>
        /// Mapster copies the shared base model into this dialog's model, and the property change
        /// is raised so bindings pick up the new instance.
        /// </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            VoucherPayDialogModel = BasePayModel.Adapt<VoucherPayDialogModel>();
            OnPropertyChanged(nameof(VoucherPayDialogModel));
        }
        #endregion
    }
}
