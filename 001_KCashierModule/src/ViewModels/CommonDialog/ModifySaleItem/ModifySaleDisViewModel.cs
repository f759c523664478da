/*
 * Applies a discount rate to a single sale item. OnNavigatedTo takes the item from navigation
 * JSON. LoadMethod keeps the view and calls LoadData, which derives the original price, the
 * current price and a whole-number percent rate. Enter calls Confirm, which blocks items marked as
 * not discountable and an empty rate. It then sends the rate as a fraction with operate "4" and
 * handles success, authorization, continue and failure replies. Each Confirm call that runs to its
 * end, or stops at one of the two checks, queues SetFocus to put the cursor back in the input.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.Core.Common;
using K.Core.Events;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// 单品折扣
    /// </summary>
    public class ModifySaleDisViewModel : CommonViewModel
    {
        /// <summary>
        /// Set by LoadMethod; SetFocus dereferences it, so Confirm needs the view loaded first.
        /// </summary>
        private ModifySaleDisView CurrentView;

        public ModifySaleDisModel DataModel { get; set; }

        public string Title => string.Empty;

        /// <summary>
        /// The Lazy is created inside the getter, so each read yields a new command bound to
        /// LoadMethod.
        /// </summary>
        public DelegateCommand<ModifySaleDisView> LoadCmd => new Lazy<DelegateCommand<ModifySaleDisView>>(() =>
        {
            return new DelegateCommand<ModifySaleDisView>(LoadMethod);
        }).Value;

        public ModifySaleDisViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new ModifySaleDisModel();
        }

        private void LoadMethod(ModifySaleDisView _view)
        {
            CurrentView = _view;
            LoadData();
            //默认焦点
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }

        public override void LoadData()
        {
            // A failed parse leaves the value 0. When Org_Price is zero or unreadable, the current
            // price is used as the original price.
            _ = decimal.TryParse(DataModel.Item.Org_Price, out decimal orgPrice);
            _ = decimal.TryParse(DataModel.Item.Price, out decimal price);
            DataModel.OrgPrice = orgPrice == decimal.Zero ? price : orgPrice;
            DataModel.DisPrice = price;
            if (DataModel.OrgPrice > decimal.Zero)
            {
                // Convert.ToInt32 rounds half to even. Price 15 on original 20 gives 75; price 2.5
                // on 20 gives 12.5, which becomes "12".
                DataModel.DisRate = Convert.ToInt32(price / DataModel.OrgPrice * 100).ToString();
            }
            else
            {
                // A zero or negative original price gives rate "0" instead of dividing by zero.
                DataModel.DisRate = "0";
            }
        }

        public override bool Enter(Action action)
        {
            // The close action is not used; the result comes only from Confirm.
            return Confirm();
        }

        bool Confirm()
        {
            bool requestResult = false;
            // A control_discount of "0" marks an item that may not be discounted; a null
            // control_discount does not block the discount.
            if (DataModel.Item?.control_discount?.Trim() == "0")
            {
                DataModel.IsError = true;
                string msg = string.Format(Controls.Properties.Lang.tip_update_not_discount, DataModel.Item?.Code + "/" + DataModel.Item?.Name);
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_discount_fail}&message={msg}&text={Controls.Properties.Lang.bt_understand}"), null);
                SetFocus();
                return requestResult;
            }
            // Only emptiness is checked here; the DisRate text must be an integer for the
            // conversion below.
            if (string.IsNullOrEmpty(DataModel.DisRate))
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&message={Controls.Properties.Lang.tip_input_discount}&text={Controls.Properties.Lang.bt_understand}"), null);
                SetFocus();
                return requestResult;
            }
            OperateModel request = new OperateModel();
            request.token = GlobalClass.User.Token;
            request.operate = "4";
            // The percent becomes a fraction: "75" becomes 75 / 100f = 0.75 and is sent as "0.75".
            request.code = (Convert.ToInt32(DataModel.DisRate) / 100f).ToString();
            var dataJson = dataService.OrderOperate(request);

            if (dataJson.Code == CodeType.Success)
            {
                requestResult = true;
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else if (dataJson.Code == CodeType.NeedAuth)
            {
                if (dataJson.Data != null)
                {
                    // Data's string form is parsed as a string dictionary. The authorization
                    // dialog opens only when both keys are present; otherwise the method returns
                    // false with no message.
                    var json = JsonConvert.DeserializeObject<Dictionary<string, string>>(dataJson.Data.ToString());
                    if (json != null && json.ContainsKey("auth_type") && json.ContainsKey("auth_name"))
                    {
                        string name = json["auth_name"];
                        string type = json["auth_type"];
                        // The authorizer is shown the fraction that was sent, not the percent the
                        // cashier typed.
                        string value = request.code;
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={name}"), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                // Approval runs Confirm again from the start, with both checks and
                                // a new request.
                                requestResult = Confirm();
                            }
                        });
                    }
                }
            }
            else if (dataJson.Code == CodeType.ContinueOperate)
            {
                //提示
                requestResult = true;
                // ContinueOperate counts as success, and the server message is passed to the cart
                // refresh as "message=" text.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish("message=" + dataJson?.Message);
            }
            else
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&message={dataJson?.Message}&text={Controls.Properties.Lang.bt_understand}"), null);
            }
            // Runs after every reply, so the input regains focus whatever the outcome.
            SetFocus();
            return requestResult;
        }

        private void SetFocus()
        {
            // Queued at ContextIdle, so focus and selection happen after the dispatcher has done
            // its higher-priority work.
            this.CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.CurrentView.txt.Focus();
                this.CurrentView.txt.SelectAll();
            }), DispatcherPriority.ContextIdle, new object[0]);
        }

        public override void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            string s = CommomHelper.ParseParam2(navigationContext);
            if (!string.IsNullOrEmpty(s))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(s);
            }
        }
    }
}
