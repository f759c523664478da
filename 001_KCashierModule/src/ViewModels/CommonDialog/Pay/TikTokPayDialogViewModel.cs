/*
 * Drives a dialog that redeems a voucher code through one of several child pay ways.
 * OnDialogOpened reads the parameters, deserializes the child pay ways and selects the first one,
 * and SelectPayWayMethod resets the entry state whenever the selection changes. Pay works in two
 * steps: while no details are shown it runs CheckTikTok, which pre-checks the code on a background
 * task and fills the detail fields; a later Pay validates the quantity with CheckData and
 * publishes the request as an event. The model's ShowDetail flag is the shared state that switches
 * Pay between checking and paying. LoadMethod must have stored the view before a check succeeds,
 * since the continuation focuses controls on it.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using K.Core.Tools;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class TikTokPayDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        private TikTokPayDialog CurrentView;
        public TikTokPayDialogModel TikTokPayDialogModel { get; set; }

        public event Action<IDialogResult> RequestClose;
        public string Amount { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Each read of this property builds a new Lazy and so a new DelegateCommand instance; the
        /// command argument is either a direction string or a PayWay.
        /// </summary>
        public DelegateCommand<object> SelectPayWayCmd => new Lazy<DelegateCommand<object>>(() =>
       {
           return new DelegateCommand<object>(SelectPayWayMethod);
       }).Value;

        public TikTokPayDialogViewModel(IContainerExtension containerExtension,
            IDialogService dialogService, IDataService dataService) : base(containerExtension)
        {
            this.dataService = dataService;
            this.dialogService = dialogService;
            TikTokPayDialogModel = new TikTokPayDialogModel();
        }

        /// <summary>
        /// Stores the view and selects the whole code box, so new input replaces the old text.
        /// </summary>
        public void LoadMethod(TikTokPayDialog obj)
        {
            CurrentView = obj;
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }
        /// <summary>
        /// Empty or whitespace input only sets the tip. Otherwise the pre-pay check runs off the UI
        /// thread with a 5000 timeout argument, and its outcome is written into the model.
        /// </summary>
        public void CheckTikTok()
        {
            if (string.IsNullOrWhiteSpace(TikTokPayDialogModel.Input))
            {
                TikTokPayDialogModel.TipTxt = Lang.tip_Voucher_cannot_be_empty;
                return;
            }
            PayModel model = new PayModel();
            model.token = GlobalClass.User.Token;
            // operate carries the pay_no of the selected child pay way, which SelectPayWayMethod
            // sets.
            model.operate = this.TikTokPayDialogModel.PayNo;
            model.code = this.TikTokPayDialogModel.Input;
            model.scene = this.TikTokPayDialogModel.Scene;
            Task.Factory.StartNew(() =>
            {
                Response<GiftCheckModel> response = dataService.OrderGiftPrePay(model, 5000);
                TaskEx.Delay(100).Wait();
                if (response != null && response.Code == CodeType.Success)
                {
                    // A disabled code shows the server's reason, or the timeout text when the
                    // reason is empty. ShowDetail stays false, so the next Pay checks again.
                    if (response.Data?.is_disable == "1")
                    {
                        TikTokPayDialogModel.TipTxt = string.IsNullOrEmpty(response.Data?.disable_reason) ? Lang.tip_request_timed_out_check_network : response.Data?.disable_reason;
                        return;
                    }
                    else
                    {
                        // On success the tip is cleared, the details are shown and the quantity
                        // defaults to 1. Amount keeps the per-unit amount that CheckData
                        // multiplies by the quantity.
                        TikTokPayDialogModel.TipTxt = "";
                        TikTokPayDialogModel.ShowDetail = true;
                        TikTokPayDialogModel.Name = response.Data?.name;
                        TikTokPayDialogModel.Discount = response.Data?.amount;
                        TikTokPayDialogModel.EndTime = response.Data?.expire_date;
                        TikTokPayDialogModel.Qty = response.Data?.qty;
                        TikTokPayDialogModel.CurQty = "1";
                        Amount = response.Data?.amount;
                        // This code runs on a worker thread, so focus moves to the quantity box
                        // through the view's dispatcher.
                        CurrentView.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                        {
                            CurrentView.txtNum.Focus();
                            CurrentView.txtNum.SelectAll();
                        }));
                    }
                }
                else
                {
                    // A null response or a non-success code shows the timeout text when no message
                    // is given.
                    TikTokPayDialogModel.TipTxt = string.IsNullOrEmpty(response?.Message) ? Lang.tip_request_timed_out_check_network : response?.Message;
                }
            });
        }
        /// <summary>
        /// Returns false and sets a tip when the quantity is not a positive number or is larger
        /// than Qty. It also recomputes Discount as Amount times the quantity, rounded to two
        /// places. For example, Amount 9.9 and quantity 3 give 29.7; if Discount still holds 9.9,
        /// it is replaced and false is returned, so the user sees the new total and presses again
        /// to pay.
        /// </summary>
        public bool CheckData()
        {
            bool result = true;
            var total = double.Parse(this.TikTokPayDialogModel.Qty);
            if (double.TryParse(TikTokPayDialogModel.CurQty, out var checkQty) && checkQty > 0)
            {
                if (checkQty > total)
                {
                    TikTokPayDialogModel.TipTxt = $"{Lang.tip_at_best_it_can_be_written_off1}{total}{Lang.tip_at_best_it_can_be_written_off2}";
                    result = false;
                }
            }
            else
            {
                TikTokPayDialogModel.TipTxt = Lang.tip_written_off_qty_must_number_greater_than0;
                result = false;
            }
            if (double.TryParse(Amount, out var oldDiscounts) && double.TryParse(TikTokPayDialogModel.CurQty, out checkQty))
            {
                var amount = double.Parse(this.TikTokPayDialogModel.Discount);
                var checkAmount = Math.Round(oldDiscounts * checkQty, 2);
                // The small tolerance stops floating-point rounding from counting as a changed
                // total.
                if (Math.Abs(amount - checkAmount) > 0.000001)
                {
                    TikTokPayDialogModel.Discount = checkAmount.ToString();
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Without details, the first call only runs the check. Later calls validate the data and
        /// then publish the request.
        /// </summary>
        public void Pay()
        {
            if (!TikTokPayDialogModel.ShowDetail)
            {
                CheckTikTok();
                return;
            }
            if (!CheckData()) return;
            PayModel model = new PayModel();
            model.token = GlobalClass.User.Token;
            model.operate = this.TikTokPayDialogModel.PayNo;
            model.code = this.TikTokPayDialogModel.Input?.Trim();
            model.scene = this.TikTokPayDialogModel.Scene;
            model.amount = this.TikTokPayDialogModel.Discount;
            model.qty = this.TikTokPayDialogModel.CurQty;
            // The request travels as JSON in a result parameter, together with the PayWay object
            // and a callback that closes this dialog.
            var json = JsonConvert.SerializeObject(model);
            var parameters = new DialogParameters($"result={json}");
            parameters.Add("PayWay", TikTokPayDialogModel.PayWay);
            parameters.Add("paySuccessCallback", new Action<IDialogResult>((o) =>
            {
                RequestClose?.Invoke(null);
            }));
            DialogResult dialogResult = new DialogResult(ButtonResult.Yes, parameters);
            // Scene 1 goes to the recharge listener; every other scene goes to the ordinary
            // payment listener.
            if (TikTokPayDialogModel.Scene == "1")
            {
                eventAggregator.GetEvent<RechargePayInputFinishEvent>().Publish(dialogResult);
            }
            else
            {
                eventAggregator.GetEvent<PayInputFinishEvent>().Publish(dialogResult);
            }
        }
        /// <summary>
        /// Takes either a direction string, which moves from the checked item, or a PayWay, which
        /// is selected directly. It unchecks all items, checks the chosen one and sets the labels.
        /// It also clears the input and ShowDetail, so a new code has to be checked again.
        /// </summary>
        private void SelectPayWayMethod(object obj)
        {
            PayWay payWay = null;
            string direction = obj as string;
            if (direction != null)
            {
                payWay = GetNext(direction);
            }
            PayWay payWayObj = obj as PayWay;
            if (payWayObj != null)
            {
                payWay = payWayObj;
            }
            TikTokPayDialogModel.ListChildPayItem.ForEach(x => x.Check = false);
            payWay.Check = true;

            TikTokPayDialogModel.PayName = payWay.pay_name;
            TikTokPayDialogModel.SubName = "";
            // The two tab pay types show the pay name as a sub-name; every other type appends a
            // number label to the pay name.
            if (payWay.PayType == PayType.MeituanTab || payWay.PayType == PayType.MeituanDZTab)
            {
                TikTokPayDialogModel.SubName = payWay.pay_name;
            }
            else
            {
                TikTokPayDialogModel.PayName = payWay.pay_name + Lang.label_no;
            }
            TikTokPayDialogModel.PayNo = payWay.pay_no;
            TikTokPayDialogModel.Input = "";
            TikTokPayDialogModel.ShowDetail = false;

            this.CurrentView?.txt.Focus();
        }

        /// <summary>
        /// Moves one step from the checked item and clamps at the ends of the list. For example,
        /// with 3 items, down from index 2 stays at 2 and up from 0 stays at 0. With no checked
        /// item, IndexOf gives -1, so both directions land on 0.
        /// </summary>
        private PayWay GetNext(string direction)
        {
            var payWay = this.TikTokPayDialogModel.ListChildPayItem.Where(x => x.Check).FirstOrDefault();

            int index = TikTokPayDialogModel.ListChildPayItem.IndexOf(payWay);
            switch (direction)
            {
                case "up":
                    index--;
                    if (index >= 0) index = index;
                    else index = 0;
                    break;
                case "down":
                    index++;
                    if (index > TikTokPayDialogModel.ListChildPayItem.Count - 1) index = TikTokPayDialogModel.ListChildPayItem.Count - 1;
                    else index = index;
                    break;
            }
            return TikTokPayDialogModel.ListChildPayItem[index];
        }

        #region IDialogAware
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// ChildPayItems is a JSON list of PayWay. When it has items, their icons and short names
        /// are set and the first item is selected; that selection sets PayNo from the item and
        /// replaces the payway value read above.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            Title = parameters.GetValue<string>("title");
            TikTokPayDialogModel.PayNo = parameters.GetValue<string>("payway");
            TikTokPayDialogModel.Scene = parameters.GetValue<string>("scene");
            TikTokPayDialogModel.OrderId = parameters.GetValue<string>("orderid");
            if (parameters.TryGetValue("PayWay", out PayWay payWay))
            {
                TikTokPayDialogModel.PayWay = payWay;
            }
            var itemOpts = parameters.GetValue<string>("ChildPayItems");
            if (!string.IsNullOrEmpty(itemOpts))
            {
                TikTokPayDialogModel.ListChildPayItem = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PayWay>>(itemOpts);
                if (TikTokPayDialogModel.ListChildPayItem?.Count > 0)
                {
                    RecalcIcon();
                    var first = TikTokPayDialogModel.ListChildPayItem.First();
                    SelectPayWayMethod(first);
                }
            }
        }
        /// <summary>
        /// Gives every item the default icon pair and uses its own pay name as the short name. The
        /// two tab types then get their own icons, a visible icon and the shared label as the short
        /// name.
        /// </summary>
        private void RecalcIcon()
        {
            foreach (var childPayWay in TikTokPayDialogModel.ListChildPayItem)
            {
                childPayWay.MeituanPayIcon = "/TelsaTia.CashierModule;component/Images/meituancanyin.png";
                childPayWay.MeituanPayIconGray = "/TelsaTia.CashierModule;component/Images/meituancanyingray.png";
                childPayWay.cutPayName = childPayWay.pay_name;
                if (childPayWay.PayType == PayType.MeituanTab)
                {
                    childPayWay.MeituanPayIcon = "/TelsaTia.CashierModule;component/Images/meituancanyin.png";
                    childPayWay.MeituanPayIconGray = "/TelsaTia.CashierModule;component/Images/meituancanyingray.png";
                    childPayWay.IsShowPayIcon = true;
                    childPayWay.cutPayName = Lang.label_meituan;
                }
                else if (childPayWay.PayType == PayType.MeituanDZTab)
                {
                    childPayWay.MeituanPayIcon = "/TelsaTia.CashierModule;component/Images/meituandaozong.png";
                    childPayWay.MeituanPayIconGray = "/TelsaTia.CashierModule;component/Images/meituandaozonggray.png";
                    childPayWay.IsShowPayIcon = true;
                    childPayWay.cutPayName = Lang.label_meituan;
                }
            }
        }
        #endregion
    }
}
