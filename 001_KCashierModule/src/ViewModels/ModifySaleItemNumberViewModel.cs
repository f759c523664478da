/*
 * Edits the quantity of a sale-cart line or an inventory-sheet line. LoadData stores the item,
 * keeps its quantity as PreNumber and picks an input regex from control_qty and the current
 * business type. Confirm runs a chain of checks; each failed check shows a tips dialog and stops.
 * For inventory it then sends Inventory_GoodsOperate synchronously. Otherwise it runs OrderOperate
 * or OrderOperateItemAdd on a background task, shows a loading indicator if the call takes longer
 * than 100 ms, and hands the response to ShowResult on the UI thread. When manager authorisation
 * is needed, ShowResult opens an authorisation dialog and reruns Confirm if it is granted.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ModifySaleItemNumberViewModel : BaseViewModel
    {
        #region 属性值
        /// <summary>
        /// Collapsed until a sale-side request is still running after the 100 ms wait in Confirm.
        /// </summary>
        private Visibility _showLoadingVis = Visibility.Collapsed;

        public Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set
            {
                _showLoadingVis = value;
                this.OnPropertyChanged("ShowLoadingVis");
            }
        }
        private IDataService dataService;
        IDialogService dialogService = null;

        public ModifySaleItemNumberModel NumberModel { get; set; }



        #endregion


        #region 命令
        public DelegateCommand<bool?> ConfirmCommand { get; set; }


        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public ModifySaleItemNumberViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            this.NumberModel = new ModifySaleItemNumberModel();

            // 命令注册
            ConfirmCommand = new DelegateCommand<bool?>(Confirm);

        }
        #endregion

        #region 加载数据

        /// <summary>
        /// PreNumber records the last accepted quantity; Confirm restores it when a scan arrives.
        /// </summary>
        public void LoadData(SaleItem item)
        {
            NumberModel.Item = item;
            NumberModel.Number = item.Qty;
            NumberModel.Unit = item.Unit;
            NumberModel.PreNumber = item.Qty;
            // control_qty "1" means whole numbers only: 1 to 5 digits. Any other value also allows
            // a trailing dot or up to 3 decimals, so "12." and "12345.678" match but "123456" does
            // not.
            if (NumberModel.Item?.control_qty?.Trim() == "1")
            {
                NumberModel.IsControlDecimal = true;
                NumberModel.NumRegexStr = "^([0-9]{1,5}$)";
            }
            else
            {
                NumberModel.IsControlDecimal = false;
                NumberModel.NumRegexStr = "^([0-9]{1,5}$)|^([0-9]{1,5}(\\.)$)|^([0-9]{1,5}(\\.[0-9]{1,3})$)";
            }
            // Inventory always gets the decimal pattern, whatever control_qty says, while
            // IsControlDecimal keeps the value set above.
            if (GlobalClass.CurPageBusiness == Core.Common.BusinessType.Inventory)
            {
                NumberModel.NumRegexStr = "^([0-9]{1,5}$)|^([0-9]{1,5}(\\.)$)|^([0-9]{1,5}(\\.[0-9]{1,3})$)";
            }
        }




        #endregion

        #region 确认
        /// <summary>
        /// isScan is true when the input came from a scanner rather than the keypad.
        /// </summary>
        private void Confirm(bool? isScan)
        {
            // control_qty "0" forbids changing the quantity at all; this tip opens with Show,
            // unlike the modal control_msg tip below.
            if(NumberModel.Item?.control_qty?.Trim() == "0")
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={Controls.Properties.Lang.tip_modifyfail}&message=商品【{NumberModel.Item?.Code}/{NumberModel.Item?.Name}】被设置为不允许修改数量&text={Controls.Properties.Lang.bt_understand}"), null);
                return;
            }
            if (!String.IsNullOrEmpty(NumberModel?.Item?.control_msg))
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Controls.Properties.Lang.label_qty_error}&message={NumberModel?.Item?.control_msg}&text={Controls.Properties.Lang.bt_understand}"), null);
                return;
            }
            // A dot is rejected only for control_qty "1", even in inventory, where the input regex
            // lets decimals through.
            if (NumberModel.Number.Contains("."))
            {
                if (NumberModel.Item?.control_qty?.Trim() == "1")
                {
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={Controls.Properties.Lang.label_num_no_decimal}&text={Controls.Properties.Lang.bt_understand}"), null);
                    return;
                }
            }

            if (string.IsNullOrEmpty(NumberModel.Number))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={Controls.Properties.Lang.label_num_null_inputnumber}&text={Controls.Properties.Lang.bt_understand}"), null);
                return;
            }

            // A scanned value is rejected and the field is rolled back to the last accepted
            // quantity.
            if(isScan== true)
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message=修改数量不支持扫码&text={Controls.Properties.Lang.bt_understand}"), null);
                NumberModel.Number = NumberModel.PreNumber;
                return;
            }
            // PreNumber moves to the new value before the request, so it becomes the rollback
            // point even if the server rejects it.
            NumberModel.PreNumber = NumberModel.Number;
            var request = new OperateModel();
            request.token = GlobalClass.User.Token;
            request.operate = "1";
            request.code = NumberModel.Number.ToString();
            request.way = "0";


            Response<object> response = null;

            if (GlobalClass.CurPageBusiness == Core.Common.BusinessType.Inventory)
            {
                // The first zero warns and returns with the flag set; confirming zero again goes
                // through to the server.
                double num = -1;
                if (double.TryParse(NumberModel.Number, out num))
                {
                    if (num == 0 && !NumberModel.IsShowInvenotyZero)
                    {
                        NumberModel.IsShowInvenotyZero = true;
                        string message = string.Format(Controls.Properties.Lang.tip_inputgoods_modify_inventory, request.code);
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={message}&text={Controls.Properties.Lang.bt_understand}"), null);
                        return;
                    }
                }

                // org_code is sent only when the line has no Line_id.
                request.org_code = string.IsNullOrEmpty(NumberModel.Item.Line_id) ? NumberModel.Item.org_code : "";
                response = dataService.Inventory_GoodsOperate(request);
                // The flag is cleared after a submit unless manager authorisation is pending, so the next zero warns again.
                if (response == null || response.Code != CodeType.ManagerAuthFail)
                    NumberModel.IsShowInvenotyZero = false;
                // On the inventory path ShowResult runs directly on the calling thread.
                ShowResult(response, isScan);
            }
            else
            {
                // The lambda writes to the captured response. With IsDisableBtn, the item is
                // re-added with code Key + "{#}" + quantity, for example "A1{#}2", instead of
                // having its quantity changed.
                Task t_one = Task.Factory.StartNew(() =>
                {
                    if(NumberModel.IsDisableBtn == false)
                    {
                        response = dataService.OrderOperate(request);
                    }
                    else
                    {
                        var item_request = new OperateItemAddModel();
                        item_request.token = GlobalClass.User.Token;
                        item_request.code = NumberModel.Item.Key + "{#}" + NumberModel.Number;
                        item_request.way = "1";
                        response = dataService.OrderOperateItemAdd(item_request);
                    }
                });
                // Blocks the caller for at most 100 ms; a faster reply never shows the loading
                // indicator.
                Task.WaitAll(new Task[] { t_one }, 100);
                if (!t_one.IsCompleted)
                {
                    ShowLoadingVis = Visibility.Visible;
                }
                // The continuation runs off the UI thread, so it uses the dispatcher before
                // touching bound properties or opening dialogs.
                t_one.ContinueWith((taskresult) =>
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (ShowLoadingVis == Visibility.Visible)
                        {
                            ShowLoadingVis = Visibility.Collapsed;
                        }
                        ShowResult(response, isScan);
                    }));
                });
            }
        }

        /// <summary>
        /// A null response does nothing.
        /// </summary>
        private void ShowResult(Response<object> response, bool? isScan)
        {
            if (response != null)
            {
                if (response.Code == CodeType.Success)  //成功
                {
                    // Inventory refreshes the sheet cart. Sales refresh the cart only when not in
                    // IsDisableBtn mode. Both close the modify view.
                    if (GlobalClass.CurPageBusiness == Core.Common.BusinessType.Inventory)
                    {
                        eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                    }
                    else
                    {
                        if(NumberModel.IsDisableBtn == false)
                        {
                            eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        }
                    }
                    eventAggregator.GetEvent<CloseViewEvent>().Publish("ModifySaleItemView");
                }
                else if (response.Code == CodeType.ManagerAuthFail)
                {
                    //授权
                    if (response.Data != null)
                    {
                        // Data is turned back into JSON text and read as a string map. Both
                        // auth_type and auth_name must be present, or no dialog opens.
                        Dictionary<string, string> dicData = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Data.ToString());
                        if (dicData != null && dicData.ContainsKey("auth_type") && dicData.ContainsKey("auth_name"))
                        {
                            string auth_name = dicData["auth_name"];
                            string auth_type = dicData["auth_type"];
                            string auth_value = "";
                            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={auth_type}&value={auth_value}&name={auth_name}"), (drs) =>
                            {
                                // Yes reruns Confirm with the same isScan and submits again. In
                                // inventory the zero flag was kept on ManagerAuthFail, so an
                                // authorised zero is not warned twice. Any other answer clears the
                                // flag and reloads from Item, which puts Number back to the item's
                                // quantity.
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    Confirm(isScan);
                                }
                                else
                                {
                                    NumberModel.IsShowInvenotyZero = false;
                                    LoadData(NumberModel.Item);
                                }
                            });
                        }
                    }

                }
                else
                {
                    // Any other code is shown as a quantity error with the server message.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=数量错误&message={response?.Message}&text=确定"), null);
                }
            }
        }

        #endregion
    }
}
