/*
 * Handles discount entry for one sale line. LoadData derives the original price and a
 * whole-percent rate from the item's price strings, and Confirm sends that rate to the order
 * service as a fraction. A success or SaleDis reply refreshes the cart and closes the
 * ModifySaleItemView pop-up. A need-auth reply opens authorization and retries, and other replies
 * show the server message. FocusAction lets the view take focus back when authorization is not
 * confirmed.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Events;
using K.CashierModule.Models;
using K.Core;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using K.Controls;

namespace K.CashierModule.ViewModels
{
    public class ModifySaleItemDisViewModel : BaseViewModel
    {
        private IDataService dataService;//数据服务
        private IDialogService dialogService;//界面打开关闭服务
        /// <summary>
        /// Invoked when authorization is not confirmed; it may be null.
        /// </summary>
        public Action FocusAction;
        public Action TipsMessage;
        public ModifySaleItemDisModel ModifySaleItemDisModel { get; set; }
        public DelegateCommand ConfirmCommand { get; set; }//确认按钮

        public ModifySaleItemDisViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            ModifySaleItemDisModel = new ModifySaleItemDisModel();
            ConfirmCommand = new DelegateCommand(Confirm);
        }

        /// <summary>
        /// 初始化加载数据
        /// </summary>
        /// <param name="obj"></param>
        public void LoadData(object obj)
        {
            var m = obj as SaleItem;
            if (m != null)
            {
                ModifySaleItemDisModel.Item = m;

                decimal orgprice = 0;
                decimal price = 0;
                // Unparsable price strings leave the value at 0. An original price of 0 falls back
                // to the current price, giving rate "100"; if both are 0 the rate is "0".
                decimal.TryParse(m.OrgPrice, out orgprice);
                decimal.TryParse(m.Price, out price);

                ModifySaleItemDisModel.OrgPrice = orgprice == 0 ? price : orgprice;
                ModifySaleItemDisModel.DisPrice = price;
                if (ModifySaleItemDisModel.OrgPrice <= 0)
                {
                    ModifySaleItemDisModel.DisRate = "0";
                }
                else
                {
                    // Convert.ToInt32 rounds the decimal to the nearest integer, with ties to
                    // even. An original price of 20 and a price of 15 give 0.75 × 100 = "75", and
                    // 12.5 would become "12".
                    ModifySaleItemDisModel.DisRate = Convert.ToInt32((price / ModifySaleItemDisModel.OrgPrice) * 100).ToString();
                }
            }
        }

        private void Confirm()
        {
            // control_discount "0" forbids discounting this line, and the check runs before
            // anything is sent.
            if (ModifySaleItemDisModel.Item?.control_discount?.Trim() == "0")
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=fail&title=折扣失败&message=商品【{ModifySaleItemDisModel.Item?.Code}/{ModifySaleItemDisModel.Item?.Name}】被设置为不允许折扣商品。&text=我知道了"), null);
                return;
            }

            if (string.IsNullOrEmpty(ModifySaleItemDisModel.DisRate))
            {
                dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&message=请输入折扣&text=我知道了"), null);
                return;
            }

            OperateModel m = new OperateModel();
            m.token = GlobalClass.User.Token;
            m.operate = "4";
            // Operation "4" sends the rate as a fraction, e.g. rate "75" becomes 0.75 and the code
            // "0.75".
            m.code = (Convert.ToInt32(ModifySaleItemDisModel.DisRate)/100f).ToString();

            // The order call runs synchronously on the calling thread.
            var result = dataService.OrderOperate(m);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);//刷新订单
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");//关闭当前弹层界面
            }
            else if (result.Code == CodeType.NeedAuth)
            {
                if (result.Data != null)
                {
                    var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                    {
                        var auth_name = dic["auth_name"];
                        var auth_type = dic["auth_type"];
                        // Authorization receives the fraction as its value. On Yes, Confirm runs
                        // again with the current rate; otherwise FocusAction is invoked.
                        var auth_value = m.code;
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={auth_type}&value={auth_value}&name={auth_name}"), (drs) =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                Confirm();
                            }
                            else
                            {
                                FocusAction?.Invoke();
                            }
                        });
                    }
                }
            }
            else if (result.Code == CodeType.SaleDis)
            {
                // SaleDis is handled like success, except the server message is passed along with
                // the cart refresh.
                eventAggregator.GetEvent<RefreshCartEvent>().Publish($"message={result?.Message}");//刷新订单
                eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");//关闭当前弹层界面
            }
            else
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={result?.Message}&text=我知道了"), null);
            }
        }

        /// <summary>
        /// Makes the same decision as the authorization callback in Confirm, but retries on OK
        /// rather than Yes.
        /// </summary>
        private void Dis(IDialogResult drs)
        {
            if (drs.Result == ButtonResult.OK)
            {
                Confirm();
            }
            else
            {
                FocusAction?.Invoke();
            }
        }
    }
}
