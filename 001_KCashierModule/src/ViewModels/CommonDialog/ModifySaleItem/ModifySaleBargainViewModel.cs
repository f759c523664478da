/*
 * Runs the whole-order bargain dialog, built on the shared payment view model. OnNavigatedTo first
 * runs the base navigation. It then maps BasePayModel into ModifySaleBargainModel with Mapster and
 * picks a placeholder for refund or payment mode. LoadMethod focuses the input and calls LoadData,
 * which reads the amount owed with operate "100". Enter submits the typed amount with operate
 * "200". The outcome is a success tip and cart refresh, an authorization round that retries on
 * approval, or a failure dialog. OnNavigatedTo must run before LoadMethod, since LoadData reads
 * the model that navigation creates.
 */
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.Core.Common;
using K.Core.Events;
using K.Model.Requests;
using K.Model.Responses;
using Mapster;
using System;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// 议价
    /// </summary>
    public class ModifySaleBargainViewModel : BasePayViewModel
    {
        /// <summary>
        /// Set only by LoadMethod; it is kept so the view is reachable after loading.
        /// </summary>
        private ModifySaleBargainView CurrentView;

        /// <summary>
        /// Stays null until OnNavigatedTo adapts it from BasePayModel, and every other method reads
        /// it.
        /// </summary>
        public ModifySaleBargainModel ModifySaleBargainModel { get; set; }
        public ModifySaleBargainViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

        }

        public void LoadMethod(ModifySaleBargainView view)
        {
            CurrentView = view;
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
            // Loads the owed amount after the input is focused, so the focus is set even if the
            // request fails.
            LoadData();
        }

        public override void LoadData()
        {
            WholeBargainModel request = new WholeBargainModel();
            request.token = GlobalClass.User.Token;
            request.operate = "100";
            request.scene = ModifySaleBargainModel.Scene;
            var result = dataService.WholeBargain(request);
            if (result.Code == CodeType.Success)
            {
                // OweAmt is the base for every "preferential amount" calculation below; if the
                // query fails it keeps its mapped value.
                ModifySaleBargainModel.OweAmt = result.Data?.bargain_info?.sum_amt;
            }
        }

        public override bool CheckData()
        {
            // An empty input returns false without a tip, unlike the allowance dialog.
            if (string.IsNullOrEmpty(ModifySaleBargainModel.Input))
            {
                return false;
            }
            return true;
        }

        public override bool Enter(System.Action action)
        {
            Closeaction = action;
            if (!CheckData())
            {
                return false;
            }
            return ComfirmAllowance();
        }

        /// <summary>
        /// 确认整单议价
        /// </summary>
        bool ComfirmAllowance()
        {
            // True after a successful submit, or the result of the Enter retry when authorization
            // is approved.
            bool flag = false;
            WholeBargainModel request = new WholeBargainModel();
            request.token = GlobalClass.User.Token;
            request.operate = "200";
            // The bargained amount is sent as the typed text; the server judges whether it is
            // valid.
            request.bargain = ModifySaleBargainModel.Input;
            request.scene = ModifySaleBargainModel.Scene;
            var result = dataService.WholeBargain(request);
            if (result.Code == CodeType.Success)
            {
                flag = true;
                Success();
                // As after an allowance, the cart is refreshed so the screen shows the bargained total.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else if (result.Code == CodeType.NeedAuth)
            {
                string name = result.Data.auth_name;
                string type = result.Data.auth_type;
                string value = ModifySaleBargainModel.Input;
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        // Approval re-enters Enter, so the empty check and the operate "200"
                        // request run again.
                        flag = Enter(Closeaction);
                    }
                    else
                    {
                        // When authorization is refused, the first reply's message is shown and
                        // the difference is recalculated for display.
                        ModifySaleBargainModel.TipTxt = result?.Message;
                        //可优惠金额
                        if (decimal.TryParse(ModifySaleBargainModel.OweAmt, out decimal oweAmt) && decimal.TryParse(ModifySaleBargainModel.Input, out decimal preferentialAmount))
                        {
                            // For example, OweAmt "100.00" and Input "80" give 20.00, shown as
                            // "20.00". If either value fails to parse, PreferentialAmount is left
                            // unchanged.
                            decimal cu = oweAmt - preferentialAmount;
                            ModifySaleBargainModel.PreferentialAmount = cu.ToString();
                        }
                    }
                });

            }
            else
            {
                // The failure dialog is shown with the server message, which is also kept as the
                // tip below it.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.tip_bargaining_failed}&message={result.Message}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                ModifySaleBargainModel.TipTxt = result?.Message;
                //可优惠金额
                if (decimal.TryParse(ModifySaleBargainModel.OweAmt, out decimal oweAmt) && decimal.TryParse(ModifySaleBargainModel.Input, out decimal preferentialAmount))
                {
                    decimal cu = oweAmt - preferentialAmount;
                    ModifySaleBargainModel.PreferentialAmount = cu.ToString();
                }
            }
            return flag;
        }

        private void Success()
        {
            //可优惠金额
            if (decimal.TryParse(ModifySaleBargainModel.OweAmt, out decimal oweAmt) && decimal.TryParse(ModifySaleBargainModel.Input, out decimal preferentialAmount))
            {
                // The tip reports OweAmt minus the typed amount, so a typed 80 against 100 owed
                // reports 20. If either value does not parse, no tip is published.
                decimal cu = oweAmt - preferentialAmount;
                string msg = string.Format(Controls.Properties.Lang.tip_bargaining_of_whole_order_sucess, cu);
                eventAggregator.GetEvent<TipsEvent>().Publish(new TipData() { IconType = "1", Message = msg });
            }
        }

        public override void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // Mapster copies matching properties from the base payment model, which
            // base.OnNavigatedTo must fill first.
            ModifySaleBargainModel = BasePayModel.Adapt<ModifySaleBargainModel>();
            // The placeholder wording depends on whether the cashier is in return mode.
            ModifySaleBargainModel.Placeholder = GlobalClass.IsReturnType ? Controls.Properties.Lang.tip_amount_after_negotiation_with_customer_refund : Controls.Properties.Lang.tip_amount_after_negotiation_with_customer_payment;
        }
    }
}
