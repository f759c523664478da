/*
 * Handles the give-away action of the sale item editing view. The item arrives through
 * ModifySaleItemEvent, which the constructor subscribes to and records in eventDic with its token.
 * OKMethod closes the view at once for an inventory row without a line id. Otherwise it sends
 * operate "5" to the order service, then refreshes the cart and closes the view on success. An
 * authorization reply opens the authorization dialog and reruns OKMethod on approval; other
 * failures show a warning tip.
 */
using J.Core.Commands;
using J.Core.Events;
using K.CashierModule.Models;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Service;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 赠送商品
    /// </summary>
    public class GiveSaleItemViewModel : BaseViewModel
    {

        private IDataService dataService;
        private J.Wpf.Services.Dialogs.IDialogService dialogService;
        private SaleItem CurSaleItem;

        /// <summary>
        /// 确认赠送
        /// </summary>
        public DelegateCommand OKCmd { get; set; }

        public GiveSaleItemViewModel(J.Core.Ioc.IContainerExtension containerExtension)
             : base(containerExtension)
        { 

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<J.Wpf.Services.Dialogs.IDialogService>();
            OKCmd = new DelegateCommand(OKMethod);

            var subToken = eventAggregator.GetEvent<ModifySaleItemEvent>().Subscribe(o =>
            {
                LoadMethod(o);
            });
            // eventDic is declared below the constructor, but field initializers run before the
            // constructor body, so the dictionary already exists when Add is called here.
            eventDic.Add(eventAggregator.GetEvent<ModifySaleItemEvent>(), subToken);

        }

        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();


        /// <summary>
        /// Payloads that are not a SaleItem are ignored, and the previous item stays current.
        /// </summary>
        public void LoadMethod(object obj)
        { 
            var data = obj as SaleItem;
            if (data != null)
            {
                CurSaleItem = data;
            }
        }
        /// <summary>
        /// 确认赠送商品
        /// </summary>
        private void OKMethod()
        {
            // An inventory row whose Line_id is null or empty just closes the view, and nothing is
            // sent.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory && CurSaleItem != null && string.IsNullOrEmpty(CurSaleItem.Line_id))
            {
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
                return;
            }
            OperateModel request = new OperateModel();
            request.token = GlobalClass.User.Token; 
            request.operate = "5";
            // The request always goes to OrderOperate, whatever page is current.
            var result = dataService.OrderOperate(request);
            if (result != null && result.Code == CodeType.Success)
            {
               
                //刷新购物车列表
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
              
            }
            else if (result != null && result.Code == CodeType.RequestAuthorize)
            {
                if (result.Data != null)
                {
                    // Both auth_type and auth_name must be in Data; otherwise the method ends
                    // without showing any dialog.
                    Dictionary<string, string> auth_data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (auth_data != null && auth_data.ContainsKey("auth_type") && auth_data.ContainsKey("auth_name"))
                    {
                        string auth_name = auth_data["auth_name"];
                        string auth_type = auth_data["auth_type"];
                        string auth_value = "";

                        J.Wpf.Services.Dialogs.IDialogParameters parameters = new J.Wpf.Services.Dialogs.DialogParameters("type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name);
                        dialogService.ShowDialog("AuthorizeDialog", parameters, drs =>
                        {
                            if (drs.Result == J.Wpf.Services.Dialogs.ButtonResult.Yes)
                            {
                                // Approval reruns the whole method, which sends the request again.
                                OKMethod();
                            }
                        });
                        return;
                    }
                }
            }
            else
            { 
                // A null reply also ends up here, and the tip then shows an empty message.
                dialogService.Show("TipsDialog", new J.Wpf.Services.Dialogs.DialogParameters("icontype=warn&title=赠送失败&message=" + result?.Message + "&text=我知道了"), null);
            }
        }
    }
}
