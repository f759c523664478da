/*
 * Runs the whole-order allowance dialog. OnNavigatedTo takes the sale item and the scene from the
 * navigation parameters. LoadData queries the current allowance with operate "100", and LoadMethod
 * keeps the view and resets the tip. Enter validates the input and submits it with operate "200".
 * On success it queries again to show a tip and refreshes the cart; on NeedAuth it opens an
 * authorization dialog and resubmits through Enter if that is approved. Both requests send
 * DataModel.scene, so navigation must set it before they run.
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
using Mapster;
using Newtonsoft.Json;
using System;
using System.Windows.Controls;
using WholeAllowanceModel = K.Model.Requests.WholeAllowanceModel;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    /// <summary>
    /// 整单折让
    /// </summary>
    public class ModifySaleAllowanceViewModel : CommonViewModel
    {
        /// <summary>
        /// Set by LoadMethod; Enter uses it to focus the price box, so the view must be loaded
        /// before Enter runs.
        /// </summary>
        private ModifySaleAllowanceView CurrentView;

        /// <summary>
        /// Holds the inputs, amounts and tip text for this dialog, plus the item and scene that
        /// arrive by navigation.
        /// </summary>
        public ModifySaleAllowanceModel DataModel { get; set; }

        /// <summary>
        /// The Lazy is created inside the getter, so each read of LoadCmd builds a new command that
        /// calls LoadMethod with the view.
        /// </summary>
        public DelegateCommand<ModifySaleAllowanceView> LoadCmd=> new Lazy<DelegateCommand<ModifySaleAllowanceView>>(()=> {
            return new DelegateCommand<ModifySaleAllowanceView>(LoadMethod);
        }).Value;

        public ModifySaleAllowanceViewModel(IContainerExtension containerExtension) : base(containerExtension)
        { 
            DataModel = new ModifySaleAllowanceModel();
        }

        private void LoadMethod(ModifySaleAllowanceView obj)
        {
            CurrentView = obj;
            // Clears any tip left from an earlier attempt each time the view loads.
            DataModel.TipTxt = string.Empty;
            DataModel.CanComfirm = false;
            //默认折让输入焦点
            CurrentView.txtPrice.Focus();
            CurrentView.txtPrice.SelectAll();
        }

        public override void LoadData()
        {
            WholeAllowanceModel request = new WholeAllowanceModel();
            request.token = GlobalClass.User.Token;
            // Operate "100" only reads the current allowance; operate "200" in ComfirmAllowance
            // applies one.
            request.operate = "100";
            request.scene = DataModel.scene;
            var result = dataService.WholeAllowance(request);
            if (result.Code == CodeType.Success)
            {
                // Fills the amount still due and the amount already paid, and prefills Input with
                // any allowance already on the order. On a non-success code the model keeps its
                // old values.
                DataModel.WaitAmt = result.Data?.allowance_info?.sum_amt;
                DataModel.DibsAmt = result.Data?.allowance_info?.sum_paid_amt;
                DataModel.Input = result.Data?.allowance_info?.sum_allowance_amt;
            }
        }

        public override bool CheckData()
        {
            // Only an empty input is rejected here; the number itself is checked by the server's
            // reply.
            if (string.IsNullOrEmpty(DataModel.Input))
            {
                DataModel.TipTxt = Controls.Properties.Lang.tip_entire_single_discount_value_cannot_be_empty;
                return false;
            }

            return true;
        }

        void CheckAllowance()
        {
            DataModel.CanComfirm = true;
        }

        public Action Closeaction { get; set; }

        public override bool Enter(System.Action action)
        {
            //默认折让输入焦点
            CurrentView.txtPrice.Focus();
            CurrentView.txtPrice.SelectAll();
            // Kept so the authorization retry can call Enter again with the same close action.
            Closeaction = action;
            if (!CheckData())
            {
                return false;
            }
            return ComfirmAllowance();
        }

        /// <summary>
        /// 确认整单折让
        /// </summary>
        bool ComfirmAllowance()
        {
            // Becomes true on success, or takes the result of the Enter retry after an approved
            // authorization.
            bool flag = false;
            WholeAllowanceModel request = new WholeAllowanceModel();
            request.token = GlobalClass.User.Token;
            request.operate = "200";
            request.allowance = DataModel.Input;
            request.scene = DataModel.scene;
            var dataJson = dataService.WholeAllowance(request);
            if (dataJson.Code == CodeType.Success)
            {
                flag = true;
                Success();
                // Published only after Success has re-queried, so the cart refresh follows the
                // tip.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else if (dataJson.Code == CodeType.NeedAuth)
            {
                string name = dataJson.Data.auth_name;
                string type = dataJson.Data.auth_type;
                string value = DataModel.Input;
                // The authorizer sees the auth type, the allowance the cashier typed and the auth
                // name, passed as query-style text.
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        // Repeats the whole Enter path, including the empty check and a new
                        // operate "200" request.
                        flag = Enter(Closeaction);
                    }
                });

            }
            else
            {
                // Any other code leaves the dialog open and shows the server message as the tip.
                DataModel.TipTxt = dataJson?.Message;
            }
            return flag;
        }
        private void Success()
        {
            //获取整单折让
            WholeAllowanceModel request = new WholeAllowanceModel();
            request.token = GlobalClass.User.Token;
            request.operate = "100";
            request.scene = DataModel.scene;
            var dataJson = dataService.WholeAllowance(request);
            if (dataJson.Code == CodeType.Success)
            {

                // The tip is published only when the re-queried allowance is non-empty. The
                // server's message is used if it has one; otherwise the localized text is
                // formatted with the allowance amount.
                if (!string.IsNullOrEmpty(dataJson?.Data?.allowance_info?.sum_allowance_amt))
                {
                    string msg = string.Format(Controls.Properties.Lang.tip_full_order_allowance_success, dataJson?.Data?.allowance_info?.sum_allowance_amt);
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData() { IconType = "1", Message = string.IsNullOrEmpty(dataJson.Message) ? msg : dataJson.Message });
                }
            }
        }

        public override void OnNavigatedTo(J.Wpf.Regions.NavigationContext navigationContext)
        {
            //接收参数：商品项数据
            string s = CommomHelper.ParseParam2(navigationContext);
            if (!string.IsNullOrEmpty(s))
            {
                // The item arrives as JSON text and is kept whole on the model.
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(s);
            }
            //接收参数：场景
            if (navigationContext.Parameters.TryGetValue("scene", out string scene))
            {
                // The scene is kept only if the parameter is present; otherwise the earlier value
                // stays.
                DataModel.scene = scene;
            }
        }
    }
}
