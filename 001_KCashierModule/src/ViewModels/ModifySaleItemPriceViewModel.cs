/*
 * Lets a cashier change either the unit price or the line amount of one cart item and sends the
 * change to the order service. LoadData copies the item's values into the bound model and clears
 * ChangeName. When ChangeName equals "Amt", Confirm sends operate code 9; otherwise it sends code
 * 3. Confirm checks the input locally and then calls OrderOperate. On success it refreshes the
 * cart and closes the modify view; when approval is required, it re-runs itself after the
 * authorization dialog returns Yes.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using K.Core.Events;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// Holds the edit state for one item at a time; SaleItemPriceModel is replaced only in the
    /// constructor and refilled by LoadData.
    /// </summary>
    public class ModifySaleItemPriceViewModel : BaseViewModel
    {
        IDataService dataService;
        IDialogService dialogService;
        /// <summary>
        /// Only the exact value "Amt" switches Confirm to amount mode; null, empty or any other
        /// value means price mode.
        /// </summary>
        public string ChangeName;//传过来改什么参数
        #region 属性
        /// <summary>
        /// 商品改价数据
        /// </summary>
        public ModifySaleItemPriceModel SaleItemPriceModel { get; set; }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public DelegateCommand ConfirmCommand { get; set; }
       
        #endregion
        public ModifySaleItemPriceViewModel(IContainerExtension containerExtension) 
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            SaleItemPriceModel = new ModifySaleItemPriceModel();
            ConfirmCommand = new DelegateCommand(Confirm);
        }
        /// <summary>
        /// Call before each Confirm; clearing ChangeName keeps amount mode from carrying over from
        /// a previously edited item.
        /// </summary>
        public void LoadData(SaleItem item)
        {
            ChangeName = string.Empty;
            SaleItemPriceModel.Item = item;
            SaleItemPriceModel.Qty = Convert.ToDecimal( item.Qty);
            SaleItemPriceModel.Price = item.Price;
            SaleItemPriceModel.Amt= item.Amt;
        }
        private void Confirm()
        {
            // A control_price of "0", ignoring surrounding spaces, blocks any change; a null Item
            // makes the comparison false, so checking continues.
            if (SaleItemPriceModel.Item?.control_price.Trim() == "0")
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=改价失败&message=商品【{SaleItemPriceModel.Item?.Code}/{SaleItemPriceModel.Item?.Name}】被设置为不允许修改价格&text=我知道了"), null);
                return;
            }

            // Price and Amt are strings, and only emptiness is checked here, not whether they are
            // valid numbers.
            if (string.IsNullOrEmpty(SaleItemPriceModel.Price))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message=价格不能为空，请输入价格&text=我知道了"), null);
                return;
            }

            if (string.IsNullOrEmpty(SaleItemPriceModel.Amt))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message=金额不能为空，请输入金额&text=我知道了"), null);
                return;
            }

            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            string msgStr = "";
            // In amount mode, code carries the new amount and sub_code carries the price; price
            // mode swaps them. msgStr keeps the edited value so the authorization dialog can show
            // it.
            if (!string.IsNullOrEmpty(ChangeName) && ChangeName=="Amt")
            {
                model.operate = "9"; /*金额改价*/
                model.code = SaleItemPriceModel.Amt.ToString();
                model.sub_code = SaleItemPriceModel.Price.ToString();
                msgStr = SaleItemPriceModel.Amt.ToString();
            }
            else
            {
                model.operate = "3"; /*价格改价*/
                model.code = SaleItemPriceModel.Price.ToString();
                model.sub_code = SaleItemPriceModel.Amt.ToString();
                msgStr = SaleItemPriceModel.Price.ToString();
            }
            
            var ret = dataService.OrderOperate(model);
            if (ret.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
            }
            else if (ret.Code == CodeType.ModifyApprove)
            {
                // The approval payload is read as a flat JSON object of strings; if auth_type or
                // auth_name is missing, the method ends silently and the view stays open.
                if (ret.Data != null)
                {
                    var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(ret.Data.ToString());
                    if(dic != null)
                    {
                        if (dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                        {
                            var name = dic["auth_name"];
                            var type = dic["auth_type"];
                            var value = msgStr;
                            // On Yes the same request is sent again through Confirm; any other
                            // result leaves the view open with its values unchanged.
                            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={name}"), (drs) =>
                            {
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    this.Confirm();
                                }
                            });
                            return;
                        }
                    }
                }
            }
            else if (ret.Code == CodeType.SpecialDiscount)
            {
                if (ret.Data != null)
                {
                    var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(ret.Data.ToString());
                    if (dic != null)
                    {
                        // light_text is passed to the failure tip as the price-change value;
                        // without it, nothing is shown.
                        if (dic.ContainsKey("light_text"))
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=改价失败&text=我知道了&ischangprice=1&changpricevalue={dic["light_text"]}"), null);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Any other result code shows the server's Message text in a warning, and the view
                // stays open.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&message=" + ret.Message + "&text=我知道了"), null);
            }
        }
    }
}
