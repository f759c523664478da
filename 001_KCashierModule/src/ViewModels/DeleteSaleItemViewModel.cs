/*
 * Handles the delete action of the sale item editing view. The item arrives through
 * ModifySaleItemEvent, which the constructor subscribes to; the token is kept so UnLoadData can
 * unsubscribe. Delete closes the view at once for an inventory row that has no line id. Otherwise
 * it asks the inventory or order service to delete, then refreshes the matching cart and closes
 * the view. A reply that asks for authorization opens the authorization dialog and retries on
 * approval; other failures show a warning tip.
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
    /// 删除商品
    /// </summary>
    public class DeleteSaleItemViewModel : BaseViewModel
    {
        private IDataService dataService;
        private J.Wpf.Services.Dialogs.IDialogService dialogService;
        private SaleItem CurSaleItem;

       

        public DelegateCommand DeleteCommand { get; set; }

        

        /// <summary>
        /// Maps each subscribed event to its token. UnLoadData walks this map to unsubscribe, so
        /// every Subscribe made in the constructor has to be recorded here.
        /// </summary>
        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();

        public DeleteSaleItemViewModel(J.Core.Ioc.IContainerExtension containerExtension)
             : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService= containerExtension.Resolve<J.Wpf.Services.Dialogs.IDialogService>();
            DeleteCommand = new DelegateCommand(Delete);
            

            var subToken = eventAggregator.GetEvent<ModifySaleItemEvent>().Subscribe(o =>
            {
                LoadData(o);
            });
            eventDic.Add(eventAggregator.GetEvent<ModifySaleItemEvent>(), subToken);
            
        }

       

        /// <summary>
        /// Payloads that are not a SaleItem are ignored, and the last item received stays current.
        /// </summary>
        public void LoadData(object obj)
        {

            var data = obj as SaleItem;
            if (data != null)
            {
                CurSaleItem = data;
            }
        }

        

        public void UnLoadData()
        {
            if (eventDic != null)
            {
                foreach (var key in eventDic.Keys)
                {
                    key.Unsubscribe(eventDic[key]);
                }

            }
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        private void Delete()
        {
            // An inventory row whose Line_id is null or empty is handled by just closing the view,
            // without sending any request.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory && CurSaleItem != null && string.IsNullOrEmpty( CurSaleItem.Line_id))
            {
                //直接删除行
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
                return; 
            }
            OperateModel request = new OperateModel();
            request.token = GlobalClass.User.Token;
           
            // This method sends operate "2". The target service depends on the current page:
            // inventory pages use Inventory_GoodsOperate, all others use OrderOperate.
            request.operate = "2";
            var result = GlobalClass.CurPageBusiness == BusinessType.Inventory ? dataService.Inventory_GoodsOperate(request) : dataService.OrderOperate(request);

            // No reply (result null) falls through to the failure tip.
            if (result?.Code == CodeType.Success)
            {
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                {
                    //刷新购物车列表
                    eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                    eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
                }
                else
                {
                    //刷新购物车列表
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
                }
            }
            else if (result?.Code == CodeType.RequestAuthorize)
            {
                if (result.Data != null)
                {
                    // Data is turned back into text and read as a string dictionary. Both
                    // auth_type and auth_name must be present; otherwise no dialog is shown and
                    // the method ends without a tip.
                    Dictionary<string, string> auth_data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (auth_data != null && auth_data.ContainsKey("auth_type") && auth_data.ContainsKey("auth_name"))
                    {
                        string auth_name = auth_data["auth_name"];
                        string auth_type = auth_data["auth_type"];
                        string auth_value = "";

                        // The dialog parameters travel as a query-style string, and auth_value is
                        // always empty here.
                        J.Wpf.Services.Dialogs.IDialogParameters parameters = new J.Wpf.Services.Dialogs.DialogParameters("type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name);
                        dialogService.ShowDialog("AuthorizeDialog", parameters, drs =>
                        {
                            if (drs.Result == J.Wpf.Services.Dialogs.ButtonResult.Yes)
                            {
                                // On approval the whole Delete runs again and re-sends the
                                // request; each further authorization reply opens another dialog.
                                Delete();
                            }
                        });
                        return;
                    }
                }
            }
            else
            {
                dialogService.Show("TipsDialog", new J.Wpf.Services.Dialogs.DialogParameters("icontype=warn&title=&message=" + result?.Message + "&text=" + Lang.bt_understand), null);
            }
        }

    }
}
