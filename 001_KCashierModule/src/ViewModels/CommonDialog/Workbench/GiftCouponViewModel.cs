/*
 * Redeems a gift coupon over two OK presses: the first queries the typed voucher number and fills
 * DataModel with its details, and the second redeems the coupon code that query returned. Both
 * service calls run on Task workers. Enter returns false on every path, so the frame stays open
 * until a successful redemption invokes the frame's CloseFunc. Results reach the frame through
 * aggregator events: a detail event swaps its button text and hides the keyboard, and a tip event
 * reports a failed redemption.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using System;
using System.Threading.Tasks;
using System.Windows;
using GiftCouponModel = K.CashierModule.Models.CommonDialog.Workbench.GiftCouponModel;

namespace K.CashierModule.ViewModels.CommonDialog.Workbench
{
    public class GiftCouponViewModel : CommonViewModel
    {
        public GiftCouponModel DataModel { get; set; }
        public GiftCouponViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new GiftCouponModel();
        }

        public override void LoadData()
        {
            
        }

        #region 检查兑换券信息
        private void CheckExchange()
        {
            DataModel.IsShowLoading = true;
            Task.Factory.StartNew(new Action(() =>
            {
                // Runs off the UI thread, so every DataModel property below is set from this
                // worker.
                Response<K.Model.Responses.GiftCouponModel> result = dataService.WechatGiftCouponQuery(GlobalClass.User.Token, DataModel.VoucherNo, "0");
                DataModel.IsShowLoading = false;
                if (result != null && result.Code == CodeType.Success)
                {
                    DataModel.CouponNo = result?.Data?.coupon_info?.couponCode;
                    // A coupon with a barcode is labelled as a product and named by itemName.
                    // Without a barcode, BarCode shows "--", the type label is the gift voucher
                    // text and couponName is used.
                    DataModel.BarCode = !string.IsNullOrEmpty(result?.Data?.coupon_info?.barcode) ? result?.Data?.coupon_info?.barcode : "--";
                    DataModel.EndTime = result?.Data?.coupon_info?.expireDate;
                    DataModel.VoucherType = string.IsNullOrEmpty(result?.Data?.coupon_info?.barcode) ? Lang.tip_gift_voucher_name : Lang.label_product_name;
                    DataModel.ProductName = !string.IsNullOrEmpty(result?.Data?.coupon_info?.barcode) ? result?.Data?.coupon_info?.itemName : result?.Data?.coupon_info?.couponName;
                    DataModel.ShowDetail = true;

                    //更改弹窗按钮显示
                    if (DataModel.ShowDetail)
                    {
                        eventAggregator.GetEvent<K.Core.Events.CommonShowDetailEvent>().Publish(new K.Core.Events.ShowDetailEntity()
                        {
                            Status = "1",
                            ButtonText = Lang.bt_exchange
                        });
                    }
                }
                else
                {
                    // A null response or an empty message falls back to the network timeout text.
                    // ShowDetail stays false, so the next OK queries again.
                    DataModel.TipTxt = string.IsNullOrEmpty(result?.Message)?Lang.tip_request_timed_out_check_network:result?.Message;
                }
            })).ContinueWith(t =>
            {
                // Runs whether or not the query threw, so the loading indicator is cleared in
                // every case.
                DataModel.IsShowLoading = false;
            });
        }
        #endregion

        #region 点击确定按钮 兑换礼品券
        public override bool Enter(Action action)
        {
            // First press: there are no details yet, so only the voucher is checked and the dialog
            // stays open.
            if (!DataModel.ShowDetail)
            {
                CheckExchange();
                return false;
            }

            Task.Factory.StartNew(new Action(() =>
            {
                // Redeems CouponNo from the query result, not the typed VoucherNo.
                Response<K.Model.Responses.GiftCouponModel> result = dataService.WechatGiftCouponQuery(GlobalClass.User.Token, DataModel.CouponNo, "1");
                if (result != null && result.Code == CodeType.Success)
                {
                    if (!string.IsNullOrEmpty(result?.Data?.item_stock_message))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The callback calls OrderResetItemStockMessage when the tips dialog
                            // closes.
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={result?.Data?.item_stock_message}&text={Lang.bt_understand}&EnterKeyText=Esc"), (dr) =>
                            {
                                dataService.OrderResetItemStockMessage(GlobalClass.User.Token);
                            });
                        });
                    }
                    // action is the frame's CloseFunc; calling it closes the dialog once the
                    // redemption succeeds, with Yes as the callers test.
                    DialogResult = new DialogResult(ButtonResult.Yes);
                    action?.Invoke();
                }
                else
                {
                    // IsNotifySuccess "3" goes to the frame's SetTopTips, which opens the info
                    // dialog. ShowDetail stays true, so the next OK tries the redemption again.
                    var msg = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result?.Message;
                    eventAggregator.GetEvent<K.Core.Events.CommonShowTipMsgEvent>().Publish(new K.Core.Events.TipMsgEntity()
                    {
                        Message = msg,
                        IsNotifySuccess = "3"
                    });
                }
            }));

            // Returning false keeps OK from closing the frame at once; the frame closes only
            // through action after a successful redemption.
            return false;
        }
        #endregion
    }
}
