/*
 * Runs the whole-order discount dialog as three WholeDiscount requests that differ by operate
 * code. LoadData fetches the current figures with "100", CheckDiscount validates the entered
 * discount with "200" on a background task, and ComfirmDiscount applies it with "300". Enter
 * stores the close callback and goes through CheckData, so a normal discount needs two Enters: the
 * first runs the check and sets CanComfirm, and the second applies it. A discount of 100 is
 * applied and the dialog closed right after a successful check. The ischeck flag blocks new checks
 * while one is in flight, and the scene from navigation goes with every request.
 */
using System;
using System.Threading.Tasks;
using K.CashierModule.Models;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.Controls.Properties;
using K.Core.Common;
using J.Core.Events;
using J.Core.Ioc;
using Newtonsoft.Json;
using J.Wpf.Regions;
using System.Windows.Controls;
using K.Core.Events;
using System.Windows;
using K.Model.Responses;
using J.Core.Commands;
using K.Core.Tools;
using K.Model.Requests;
using J.Wpf.Services.Dialogs;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    public class ModifySaleOrderDiscountViewModel : CommonViewModel
    {
        private ModifySaleOrderDiscountView CurrentView;
        /// <summary>
        /// True from the moment a check request starts until its task and UI handling finish.
        /// CheckData returns false while it is set.
        /// </summary>
        private bool ischeck = false;

        public ModifySaleAllowanceModel DataModel { get; set; }

        public DelegateCommand<ModifySaleOrderDiscountView> LoadCmd => new Lazy<DelegateCommand<ModifySaleOrderDiscountView>>(() => new DelegateCommand<ModifySaleOrderDiscountView>(LoadMethod)).Value;


        public ModifySaleOrderDiscountViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            DataModel = new ModifySaleAllowanceModel();
        }
        /// <summary>
        /// CanComfirm is cleared on every load, so a newly opened dialog needs a check before it
        /// can apply.
        /// </summary>
        private void LoadMethod(ModifySaleOrderDiscountView obj)
        {
            CurrentView = obj;
            DataModel.TipTxt = string.Empty;
            DataModel.CanComfirm = false;
            CurrentView.txtAmt.Focus();
            CurrentView.txtAmt.SelectAll();
        }

        /// <summary>
        /// Pre-fills the form. A non-success reply leaves the fields untouched, and an empty
        /// sum_discount_amt shows as "0.00".
        /// </summary>
        public override void LoadData()
        {
            WholeOrderDiscountModel model = new WholeOrderDiscountModel();
            model.token = GlobalClass.User.Token;
            model.operate = "100";
            model.scene = DataModel.scene;
            var result = dataService.WholeDiscount(model);
            if (result != null)
            {
                if (result.Code == CodeType.Success)
                {
                    DataModel.SumDiscountLabel = result?.Data?.promote_name;
                    DataModel.OweAmt = result.Data?.sum_amt;
                    DataModel.SumDiscountAmt = string.IsNullOrEmpty(result.Data?.sum_discount_amt) ? "0.00" : result.Data?.sum_discount_amt; ;
                    DataModel.DiscountAmt = result.Data?.discount;
                }
            }
        }
        /// <summary>
        /// Order matters: a check in flight takes precedence over CanComfirm, and an unchecked
        /// entry starts a check but still returns false.
        /// </summary>
        public override bool CheckData()
        {
            if (ischeck)
            {
                return false;
            }

            if (DataModel.CanComfirm)
            {
                return true;
            }
            else
            {
                CheckDiscount();
                return false;
            }
        }

        private void CheckDiscount()
        {
            // Empty input only sets TipDiscount and sends nothing.
            if (string.IsNullOrEmpty(DataModel.DiscountAmt))
            {
                DataModel.TipDiscount = Lang.tip_entire_discount_value_cannot_be_empty;
            }
            else
            {
                var processResults = false;
                // A discount of exactly 100 asks for confirmation first; the request proceeds only
                // if processResults is true when ShowDialog returns. Any other value, including
                // one that does not parse, proceeds directly.
                if (double.TryParse(DataModel?.DiscountAmt, out double disamt) && disamt == 100)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_cancel_discount}&message={Lang.label_sure_discount}&text={Lang.bt_cancel}#{Lang.bt_ok}"), (o) =>
                    {
                        if (o.Result == ButtonResult.Yes)
                        {
                            processResults = true;
                        }
                    });
                }
                else
                {
                    processResults = true;
                }

                if (!processResults)
                {
                    return;
                }

                // Set before the task starts, so an Enter pressed during the request is rejected
                // by CheckData.
                ischeck = true;

                WholeOrderDiscountModel model = new WholeOrderDiscountModel();
                model.token = GlobalClass.User.Token;
                model.operate = "200";
                model.scene = DataModel.scene;
                model.discount = DataModel.DiscountAmt;
                Task.Factory.StartNew(() =>
                {
                    var result = dataService.WholeDiscount(model, 5000);
                    TaskExHelper.Delay(100).Wait();
                    // Handling runs synchronously on the view's dispatcher, so ischeck is cleared
                    // only after this block has returned.
                    CurrentView.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (result != null)
                        {
                            if (result?.Code == CodeType.Success)
                            {
                                // A success without sum_discount_amt counts as a failure and shows
                                // the server message, or the network tip when there is none.
                                if (!string.IsNullOrEmpty(result.Data?.sum_discount_amt))
                                {
                                    DataModel.CanComfirm = true;
                                    DataModel.SumDiscountAmt = result.Data.sum_discount_amt;
                                    // For 100 the confirm request follows at once, and the dialog
                                    // closes only if that request succeeds.
                                    if (disamt == 100 && ComfirmDiscount())
                                    {
                                        Closeaction?.Invoke();
                                    }

                                    if (!string.IsNullOrEmpty(result?.Data?.min_price_msg))
                                    {
                                        DataModel.TipTxt = result?.Data?.min_price_msg;
                                    }
                                }
                                else
                                {
                                    DataModel.TipTxt = string.IsNullOrEmpty(result.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
                                }
                            }
                            //处理授权问题
                            else if (result?.Code == CodeType.Authorize)
                            {
                                // Yes repeats the check. CheckDiscount does not read ischeck, so
                                // it runs even though this task has not cleared the flag yet.
                                string authname = result.Data.auth_name;
                                string authtype = result.Data.auth_type;
                                string newdisamt = DataModel.DiscountAmt;
                                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authtype}&value={newdisamt}&name={ authname}"), drs =>
                                {
                                    if (drs.Result == ButtonResult.Yes)
                                        CheckDiscount();
                                    else
                                        DataModel.TipTxt = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result?.Message;
                                });
                            }
                            else
                            {
                                DataModel.TipTxt = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result?.Message;
                            }
                        }
                    }));
                }).ContinueWith(t =>
                {
                    // Runs after the task whether or not its work succeeded, so the next Enter can
                    // check or confirm again.
                    ischeck = false;
                });
            }
        }

        public Action Closeaction { get; set; }

        public override bool Enter(Action action)
        {
            // Focus is restored before validation, so it returns to the amount box whatever the
            // outcome.
            CurrentView.txtAmt.Focus();
            CurrentView.txtAmt.SelectAll();

            Closeaction = action;
            if (!CheckData())
            {
                return false;
            }
            return ComfirmDiscount();
        }


        private bool ComfirmDiscount()
        {
            // On failure TipTxt takes the server message, which is null when no reply came back.
            // On success the toast uses the server message if there is one, otherwise the local
            // text formatted with SumDiscountAmt.
            bool isScuccess = false;
            WholeOrderDiscountModel model = new WholeOrderDiscountModel();
            model.token = GlobalClass.User.Token;
            model.operate = "300";
            model.scene = DataModel.scene;
            model.discount = DataModel.DiscountAmt;
            var result = dataService.WholeDiscount(model);
            if (result?.Code == CodeType.Success)
            {
                isScuccess = true;
                if (!string.IsNullOrEmpty(DataModel.SumDiscountAmt))
                {
                    string text = string.Format(Lang.tip_full_order_discount_success, DataModel.SumDiscountAmt);
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData { IconType = "1", Message = (!string.IsNullOrEmpty(result.Message) ? result.Message : text) });
                }

                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else
            {
                DataModel.TipTxt = result?.Message;
            }

            return isScuccess;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {

            string parm = CommomHelper.ParseParam2(navigationContext);

            if (!string.IsNullOrEmpty(parm))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(parm);
            }

            // scene is optional; without it the requests carry whatever DataModel.scene already
            // holds.
            if (navigationContext.Parameters.TryGetValue("scene", out string scene))
            {
                DataModel.scene = scene;
            }
        }
    }
}
