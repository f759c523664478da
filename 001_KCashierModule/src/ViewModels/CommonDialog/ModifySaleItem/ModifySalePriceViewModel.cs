/*
 * Runs the reprice dialog for one sale line, where the user edits either the unit price or the
 * line amount. Left and Right switch ShowPrice, which decides which field gets focus and which
 * request Enter sends. OnNavigatedTo reads the line from the navigation parameter. CheckData
 * blocks lines whose control_price is "0" and rejects empty fields. Enter then calls OrderOperate
 * and handles success, authorisation, a price-rule failure or any other error.
 */
using System;
using System.Collections.Generic;
using K.CashierModule.Models;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.Controls.Properties;
using K.Core.Common;
using J.Core.Events;
using J.Core.Ioc;
using Newtonsoft.Json;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using System.Windows.Controls;
using K.Core.Events;
using System.Windows;
using K.Model.Responses;
using J.Core.Commands;
using K.Model.Requests;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    public class ModifySalePriceViewModel : CommonViewModel, IMultiTitle
    {
        /// <summary>
        /// Set by the load command. SetFocus, Left and Right use it, so the view must be loaded
        /// first.
        /// </summary>
        private ModifySalePriceView CurrentView;

        public ModifySalePriceModel DataModel { get; set; }
        public DelegateCommand<ModifySalePriceView> LoadCmd => new Lazy<DelegateCommand<ModifySalePriceView>>(() => new DelegateCommand<ModifySalePriceView>(LoadMethod)).Value;


        public ModifySalePriceViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            DataModel = new ModifySalePriceModel();
        }

        private void LoadMethod(ModifySalePriceView obj)
        {
            CurrentView = obj;
        }

        /// <summary>
        /// Returns focus to whichever field is being edited, so after an error dialog the user can
        /// retype at once.
        /// </summary>
        private void SetFocus()
        {
            if (DataModel.ShowPrice)
            {
                CurrentView.txtPrice.Focus();
                CurrentView.txtPrice.SelectAll();
            }
            else
            {
                CurrentView.txtAmt.Focus();
                CurrentView.txtAmt.SelectAll();
            }
        }

        public override bool CheckData()
        {
            // A control_price of "0" forbids repricing; the message names the line as Code/Name.
            if (DataModel.Item?.control_price.Trim() == "0")
            {
                DataModel.IsError = true;
                string message = string.Format(Lang.tip_update_not_price, DataModel.Item?.Code + "/" + DataModel.Item?.Name);
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_failure_to_reprice}&message={message}&text={Lang.bt_ok}"), null);
                SetFocus();
                return false;
            }
            else if (string.IsNullOrEmpty(DataModel.OriPrice))
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_failure_to_reprice}&message={Lang.tip_entered_data_is_invalid}&text={Lang.bt_ok}"), null);
                SetFocus();
                return false;
            }
            else if (string.IsNullOrEmpty(DataModel.OriAmt))
            {
                // An empty amount sets IsError_Amt rather than IsError, so the view can mark the
                // amount field.
                DataModel.IsError_Amt = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_failure_to_reprice}&message={Lang.tip_entered_data_is_invalid}&text={Lang.bt_ok}"), null);
                SetFocus();
                return false;
            }

            return true;
        }
        public override bool Enter(Action action)
        {
            bool isSuccess = false;

            if (!CheckData())
            {
                return false;
            }

            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            string price = "";
            // Operate "9" sends the amount as code and the price as sub_code, and operate "3"
            // swaps them. price holds the value shown in the authorisation prompt.
            if (!DataModel.ShowPrice)
            {
                model.operate = "9";
                model.code = DataModel.Item.Amt.ToString();
                model.sub_code = DataModel.Item.Price.ToString();
                price = DataModel.Item.Amt.ToString();
            }
            else
            {
                model.operate = "3";
                model.code = DataModel.Item.Price.ToString();
                model.sub_code = DataModel.Item.Amt.ToString();
                price = DataModel.Item.Price.ToString();
            }
            // The request runs on the calling thread, so the dialog waits for the reply.
            Response<object> result = dataService.OrderOperate(model);

            if (result.Code == CodeType.Success)
            {
                isSuccess = true;
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            //处理授权问题
            else if (result.Code == CodeType.Authorize)
            {
                if (result.Data != null)
                {
                    // Data is read as a flat string dictionary. An Authorize reply missing
                    // auth_type or auth_name shows nothing and returns false.
                    var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());

                    if (data != null && data.ContainsKey("auth_type") && data.ContainsKey("auth_name"))
                    {
                        string authname = data["auth_name"];
                        string authtype = data["auth_type"];
                        string newprice = price;
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authtype}&value={newprice}&name={ authname}"), drs =>
                        {
                            // Yes repeats Enter from the start, including CheckData, and assigns
                            // its result to isSuccess.
                            if (drs.Result == ButtonResult.Yes)
                                isSuccess = Enter(action);
                        });
                    }
                }
            }
            else if (result.Code == CodeType.ChangePriceFail)
            {
                if (result.Data != null)
                {
                    // light_text is passed through ischangprice and changpricevalue instead of
                    // message. A reply without it shows nothing.
                    var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());

                    if (data != null && data.ContainsKey("light_text"))
                    {
                        DataModel.IsError = true;
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_failure_to_reprice}&text={Lang.bt_ok}&ischangprice=1&changpricevalue={data["light_text"]}"), null);
                        SetFocus();
                    }
                }
            }
            else
            {
                // Both branches use the same title; they differ only in which error flag is set.
                string title = string.Empty;
                if (DataModel.ShowPrice)
                {
                    title = Lang.label_failure_to_reprice;
                    DataModel.IsError = true;
                }
                else
                {
                    title = Lang.label_failure_to_reprice;
                    DataModel.IsError_Amt = true;
                }

                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={title}&message={result.Message}&text={Lang.bt_ok}"), null);

                SetFocus();
            }
            return isSuccess;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {

            string parm = CommomHelper.ParseParam2(navigationContext);

            if (!string.IsNullOrEmpty(parm))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(parm);
                // Every minus sign is removed, so "-12.50" becomes "12.50".
                DataModel.OriPrice = DataModel.Item.Org_Price.Replace("-", "");
                DataModel.OriAmt = DataModel.Item.Org_Amt.Replace("-", "");
            }
        }

        public void Left()
        {
            // Selects price editing; the focus change is queued on the dispatcher at Render
            // priority instead of being made directly.
            DataModel.ShowPrice = true;
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                CurrentView.txtPrice.Focus();
                CurrentView.txtPrice.SelectAll();
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        public void Right()
        {
            // Selects amount editing, the mirror of Left, and focuses txtAmt the same way.
            DataModel.ShowPrice = false;
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                CurrentView.txtAmt.Focus();
                CurrentView.txtAmt.SelectAll();
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
    }
}
