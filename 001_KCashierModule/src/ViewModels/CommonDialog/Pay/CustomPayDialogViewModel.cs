/*
 * Handles the amount entry for a custom payment method, for both checkout and member recharge, in
 * pay or refund form. OnNavigatedTo copies the shared BasePayModel into CustomPayDialogModel and
 * may prefill the owed amount. Enter validates through CheckData and serializes either a refund or
 * a pay request to JSON. It then wraps that request with callbacks in a Yes DialogResult and
 * publishes it on one of three events. SetScan marks the input as scanned, and this is sent as
 * is_scan.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Requests;
using Mapster;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class CustomPayDialogViewModel : BasePayViewModel, IScan
    {
        public CustomPayDialogModel CustomPayDialogModel { get; set; }

        public CustomPayDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // On payment failure the handler only raises IsShowTip. The ticket subclass replaces
            // it so that it targets its own model.
            PayFailCallBack = x =>
            {
                CustomPayDialogModel.IsShowTip = true;
            };
        }

        /// <summary>
        /// Fails with a tip text in three cases: empty input, text that double.TryParse rejects,
        /// and a value whose magnitude is below 1e-06. So "0.0000001" counts as zero, while a
        /// negative value such as "-5" passes.
        /// </summary>
        public override bool CheckData()
        {
            if (string.IsNullOrEmpty(CustomPayDialogModel.Input))
            {
                CustomPayDialogModel.TipTxt = Lang.tip_actual_amount_received_cannot_be_empty;
                return false;
            }
            double num = 0;
            if (!double.TryParse(CustomPayDialogModel.Input, out num))
            {
                CustomPayDialogModel.TipTxt = Lang.label_paidinamount_onlynum;
                return false;
            }

            if (Math.Abs(num) < 1e-06)
            {
                CustomPayDialogModel.TipTxt = Lang.tip_actual_amount_received_cannot_be_zero;
                return false;
            }
            return true;
        }
        public override bool Enter(Action action)
        {
            if (!CheckData())
            {
                return false;
            }
            string result;
            // The refund request is used only when IsReturn and HasOrder are both "1". It puts
            // PayNo into code and OrderId into order_id. The pay request instead puts PayNo into
            // operate and the trimmed OrderId into code.
            if (CustomPayDialogModel.IsReturn == "1" && !string.IsNullOrEmpty(CustomPayDialogModel.HasOrder) && CustomPayDialogModel.HasOrder == "1")
            {
                result = JsonConvert.SerializeObject(new RefundPayModel
                {
                    token = GlobalClass.User.Token,
                    operate = "300",
                    code = CustomPayDialogModel.PayNo,
                    amount = CustomPayDialogModel.Input,
                    order_id = CustomPayDialogModel.OrderId,
                    scene = CustomPayDialogModel.Scene,
                    is_scan=IsScan?"1":"0"
                });
            }
            else
            {
                result = JsonConvert.SerializeObject(new PayModel
                {
                    token = GlobalClass.User.Token,
                    operate = CustomPayDialogModel.PayNo,
                    amount = CustomPayDialogModel.Input,
                    scene = CustomPayDialogModel.Scene,
                    code = CustomPayDialogModel.OrderId?.Trim(),
                    is_confirm = Isconfirm,
                    is_scan = IsScan ? "1" : "0"
                });
            }
            // The JSON travels under the key result. The other entries carry the payment method
            // and the success and failure callbacks for the event's subscriber.
            DialogParameters param = new DialogParameters("result=" + result)
            {
                { "PayWay",CustomPayDialogModel.PayWay},
                { "paySuccessCallback",WindowClose},
                { "payFailCallback",PayFailCallBack }
            };


            DialogResult = new DialogResult(ButtonResult.Yes, param);
            // Scene "1" is member pre-recharge, and any other scene is checkout. In both, a return
            // against an order goes to RefundPayInputFinishEvent.
            if (CustomPayDialogModel.Scene == "1")
            {
                //会员预充值
                if (CustomPayDialogModel.IsReturn == "1" && CustomPayDialogModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<Core.Events.RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
                else
                {
                    eventAggregator.GetEvent<Core.Events.RechargePayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }

            }
            else
            {
                //结账
                if (CustomPayDialogModel.IsReturn == "1" && CustomPayDialogModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<Core.Events.RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
                else
                {
                    eventAggregator.GetEvent<Core.Events.PayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
            }
            // Returns false even after publishing. The outcome is reported through the callbacks
            // placed in param.
            return false;
        }
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Adapt builds a new CustomPayDialogModel from the matching properties of the base
            // model. The property change is raised so that bindings pick up the new instance.
            CustomPayDialogModel = BasePayModel.Adapt<CustomPayDialogModel>();
            OnPropertyChanged(nameof(CustomPayDialogModel));

            // An "ower" parameter both records the owed amount and prefills it as the amount
            // received.
            if (navigationContext.Parameters.TryGetValue("ower", out string ower))
            {
                CustomPayDialogModel.OweAmt = ower;
                CustomPayDialogModel.Input = ower;
            }
        }
        /// <summary>
        /// Only ever turns IsScan on; a false argument leaves an earlier true in place.
        /// </summary>
        public void SetScan(bool isScan)
        {
            if (isScan)
            {
                IsScan = true;
            }
        }
    }
}
