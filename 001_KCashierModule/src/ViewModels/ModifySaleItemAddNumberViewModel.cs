/*
 * Drives the quantity-entry dialog for one sale line: OnDialogOpened deserializes the line from a
 * JSON parameter, LoadData picks the allowed input pattern, and Confirm validates the typed number
 * before sending it. On the stock-taking page the number goes synchronously to the inventory goods
 * operation, and a zero must be confirmed twice. Elsewhere it is added to the order on a worker
 * task, with a loading indicator that appears only after a short delay. ShowResult handles the
 * reply, closing the dialog on success and routing authorization requests back into Confirm.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Events;
using K.CashierModule.Models;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels
{
    public class ModifySaleItemAddNumberViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;//数据服务
        private IDialogService dialogService;//界面打开关闭服务

        /// <summary>
        /// Raised to close the dialog: with null from Close, and with an OK result after a
        /// successful save.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public ModifySaleItemAddNumberModel DataModel { get; set; }
        public DelegateCommand CloseCommand { get; set; }//关闭界面按钮
        public DelegateCommand ConfirmCommand { get; set; }//确认按钮

        public string Title => "录入数量";
        public ModifySaleItemAddNumberViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            DataModel = new ModifySaleItemAddNumberModel();
            CloseCommand = new DelegateCommand(Close);
            ConfirmCommand = new DelegateCommand(Confirm);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="item"></param>
        public void LoadData(SaleItem item)
        {
            // Quantity and unit come from the argument, but the decimal rule is read from
            // DataModel.Item, so this relies on OnDialogOpened having set that item first.
            DataModel.Number = item.Qty;
            DataModel.Unit = item.Unit;
            // When control_qty is "1", only one to five digits match, e.g. "12345" but not "2.5".
            // Otherwise up to five digits with a trailing dot or up to three decimals also match,
            // e.g. "2." and "2.125" but not "2.1255".
            if (DataModel.Item?.control_qty?.Trim() == "1")
            {
                DataModel.IsControlDecimal = true;
                DataModel.NumRegexStr = @"^([0-9]{1,5}$)";
            }
            else
            {
                DataModel.IsControlDecimal = false;
                DataModel.NumRegexStr = @"^([0-9]{1,5}$)|^([0-9]{1,5}(\.)$)|^([0-9]{1,5}(\.[0-9]{1,3})$)";
            }

            // The stock-taking page always gets the decimal pattern, overriding the whole-number
            // rule chosen above.
            if (GlobalClass.CurPageBusiness==BusinessType.Inventory)
            {
                DataModel.NumRegexStr = @"^([0-9]{1,5}$)|^([0-9]{1,5}(\.)$)|^([0-9]{1,5}(\.[0-9]{1,3})$)";
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            RequestClose?.Invoke(null);
        }

        private void Confirm()
        {
            // control_qty "0" marks a line whose quantity may not be changed; this is checked
            // before anything the user typed.
            if (DataModel.Item?.control_qty?.Trim() == "0")
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.tip_modifyfail}&message=商品【{DataModel.Item?.Code}/{DataModel.Item?.Name}】被设置为不允许修改数量&text={Lang.bt_understand}"), null);
                return;
            }

            // Any non-empty control_msg blocks the change and is shown as is, in a modal dialog.
            if (!string.IsNullOrEmpty(DataModel.Item?.control_msg))
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_qty_error}&message={DataModel.Item?.control_msg}&text={Lang.bt_understand}"), null);
                return;
            }

            double tp;
            // A failed parse leaves tp at 0, so text that is not a number gets the zero message.
            // An exact 0 passes only when it parses and the page is stock-taking, e.g. "0" there
            // goes on, while "0" on the sales page or "-1" anywhere stops.
            bool parsed = double.TryParse(DataModel.Number, out tp);
            if (tp < 0d || (tp == 0d && !(parsed && GlobalClass.CurPageBusiness == BusinessType.Inventory)))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message=数量不能为0&text={Lang.bt_understand}"), null);
                return;
            }

            // Lines with control_qty "1" refuse any entry containing a dot, so "3.0" is refused
            // although its value is whole.
            if (DataModel.Number.Contains("."))
            {
                if(DataModel.Item?.control_qty?.Trim() == "1")
                {
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={Lang.label_num_no_decimal}&text={Lang.bt_understand}"), null);
                    return;
                }
            }

            if (string.IsNullOrEmpty(DataModel.Number))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={Lang.label_num_null_inputnumber}&text={Lang.bt_understand}"), null);
                return;
            }

            // Operation "1" with the quantity as code is the request used on the stock-taking
            // page; the sales branch builds its own item-add request instead.
            OperateModel m = new OperateModel();
            m.token = GlobalClass.User.Token;
            m.operate = "1";
            m.code = DataModel.Number.ToString();

            Response<object> result = null;
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                double tempDN = -1;
                // On the stock-taking page a zero count passes the check above and is confirmed
                // here with a first-time warning.
                if (double.TryParse(DataModel.Number, out tempDN) && tempDN == 0)
                {
                    // The first zero entry only warns and sets the flag; the next Confirm with
                    // zero goes on to the server.
                    if (!DataModel.IsShowInvenotyZero)
                    {
                        DataModel.IsShowInvenotyZero = true;
                        var m2 = string.Format(Lang.tip_inputgoods_modify_inventory, m.code);
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={m2}&text={Lang.bt_understand}"), null);
                        return;
                    }
                }
                // org_code is sent only for items without a Line_id; items that have one send it
                // empty.
                if (string.IsNullOrEmpty(DataModel.Item.Line_id))
                    m.org_code = DataModel.Item.org_code;
                else
                    m.org_code = "";
                result = dataService.Inventory_GoodsOperate(m);
                // The zero warning flag is reset after each server call unless authorization is
                // pending, so the next zero entry warns again.
                if (result == null || result.Code != CodeType.NeedAuth)
                    DataModel.IsShowInvenotyZero = false;

                ShowResult(result);
            }
            else
            {
                var task1 = Task.Factory.StartNew(() =>
                {
                    OperateItemAddModel itemModel = new OperateItemAddModel();
                    itemModel.token = GlobalClass.User.Token;
                    // Item key and quantity are joined with "{#}", e.g. key "A1" and quantity "2"
                    // give "A1{#}2".
                    itemModel.code = DataModel.Item.Key + "{#}" + DataModel.Number;
                    itemModel.way = "1";
                    result = dataService.OrderOperateItemAdd(itemModel);
                });
                Task.WaitAll(new Task[] { task1 }, 100);//等待任务执行完成,最多等待100毫秒，如果100毫秒还没执行完，就执行一次UI
                // The loading indicator shows only if the request is still running after the wait,
                // so fast replies never flash it.
                if (!task1.IsCompleted)
                {
                    DataModel.ShowLoadingVis = Visibility.Visible;
                }
                // The continuation runs on a pool thread, so the reply is handled through the
                // dispatcher; result is the captured variable the task assigned.
                task1.ContinueWith(taskresult =>
                {//线程完成后，回调
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (DataModel.ShowLoadingVis == Visibility.Visible)
                        {
                            DataModel.ShowLoadingVis = Visibility.Collapsed;
                        }

                        ShowResult(result);
                    });
                });
            }
        }

        private void ShowResult(Response<object> result)
        {
            if (result != null)
            {
                // Only success closes the dialog; on the stock-taking page the sheet and order
                // views are refreshed first.
                if (result.Code == CodeType.Success)
                {
                    if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    {
                        eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);//刷新销售数据
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);//刷新订单
                    }
                    RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                }
                else if (result.Code == CodeType.NeedAuth)
                {

                    // Authorization details arrive in Data as a JSON object read as string pairs.
                    // Both auth_type and auth_name must be present, or nothing is shown.
                    if (result.Data != null)
                    {
                        var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                        if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                        {
                            var auth_name = dic["auth_name"];
                            var auth_type = dic["auth_type"];
                            var auth_value = "";
                            // Authorization gets an empty value. After Yes, Confirm runs again
                            // with the same number; otherwise the zero flag is cleared and
                            // quantity and pattern are reloaded from the stored item.
                            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={auth_type}&value={auth_value}&name={auth_name}"), (drs) =>
                            {
                                if (drs.Result == ButtonResult.Yes)
                                {
                                    Confirm();
                                }
                                else
                                {
                                    DataModel.IsShowInvenotyZero = false;
                                    LoadData(DataModel.Item);
                                }
                            });
                        }
                    }
                }
                else if (result.Code == CodeType.Fail)
                {
                    // Failures show the server message; other reply codes, and a null reply, show
                    // nothing here.
                    dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&message={result.Message}&text={Lang.bt_understand}"), null);
                }
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Row and type are always stored; the item is set only when a non-empty json parameter
            // deserializes to a SaleItem.
            DataModel.Row = parameters.GetValue<int>("row");
            DataModel.OpenType = parameters.GetValue<string>("type");
            var json = parameters.GetValue<string>("json");
            if (!string.IsNullOrEmpty(json))
            {
                json = CommHelper.ReplaceOrRestoreExceptionString(json, false);
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(json);
                if (DataModel.Item != null)
                {
                    // OperateFlag is reset from SrcOperatorFlag on every open, and the regex
                    // pattern is left to LoadData.
                    DataModel.Item.OperateFlag = DataModel.Item.SrcOperatorFlag;

                    DataModel.Number = DataModel.Item.Qty;
                    DataModel.Unit = DataModel.Item.Unit;
                    if (DataModel.Item?.control_qty?.Trim() == "1")
                    {
                        DataModel.IsControlDecimal = true;
                    }
                    else
                    {
                        DataModel.IsControlDecimal = false;
                    }
                }
            }
        }
    }
}
