/*
 * Provides the shared base for pay dialogs. The constructor creates an empty BasePayModel and
 * assigns the inherited dataService and dialogService from the container. OnNavigatedTo copies the
 * pay way, pay number, scene, order id, return flag, has-order flag and WindowClose callback from
 * navigation parameters when present. Subclasses call it first and then read BasePayModel.
 * Closeaction and PayFailCallBack are held here for subclasses to set and invoke.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs;
using K.Service;
using System;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class BasePayViewModel : CommonViewModel
    {
        public BasePayModel BasePayModel { get; set; }

        public string Isconfirm { get; set; }
        public Action Closeaction { get; set; }

        public Action<object> PayFailCallBack { get; set; }
        public Action<IDialogResult> WindowClose { get; set; }
        public BasePayViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            BasePayModel = new BasePayModel();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
        }

        public override void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            PayWay payWay;
            // "PayWay" (a PayWay value) and "payway" (a string stored as PayNo) are separate keys;
            // both may be present.
            if (navigationContext.Parameters.TryGetValue<PayWay>("PayWay", out payWay))
            {
                BasePayModel.PayWay = payWay;
            }

            string payNo;
            if (navigationContext.Parameters.TryGetValue<string>("payway", out payNo))
            {
                BasePayModel.PayNo = payNo;
            }

            string scene;
            if (navigationContext.Parameters.TryGetValue<string>("scene", out scene))
            {
                BasePayModel.Scene = scene;
            }

            string orderId;
            if (navigationContext.Parameters.TryGetValue<string>("orderid", out orderId))
            {
                BasePayModel.OrderId = orderId;
            }

            string isReturn;
            if (navigationContext.Parameters.TryGetValue<string>("isReturn", out isReturn))
            {
                BasePayModel.IsReturn = isReturn;
                // Only "1" switches the two amount captions to the refund labels. Any other value
                // keeps the model's default captions while still storing IsReturn.
                if (isReturn == "1")
                {
                    BasePayModel.NeedPayName = Controls.Properties.Lang.label_refundable_amount;
                    BasePayModel.ActualPayName = Controls.Properties.Lang.label_actual_refunded_amount;
                }
            }

            string hasOrder;
            if (navigationContext.Parameters.TryGetValue<string>("hasorder", out hasOrder))
            {
                BasePayModel.HasOrder = hasOrder;
            }

            Action<IDialogResult> action;
            if (navigationContext.Parameters.TryGetValue<Action<IDialogResult>>("WindowClose", out action))
            {
                WindowClose = action;
            }
        }
    }
}
