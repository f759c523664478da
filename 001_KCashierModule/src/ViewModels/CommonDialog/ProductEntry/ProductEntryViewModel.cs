/*
 * Edits the quantity of a sale line in a dialog. OnNavigatedTo reads the row, open type and weight
 * flag, and deserializes the item. Enter runs CheckData and then Confirm. Confirm rejects empty,
 * controlled or scanned input, then either sends a stock-count goods operation synchronously or
 * starts an item-add request on a background task. ShowResult turns the response into a close, an
 * authorisation prompt that reruns Confirm, or an error tip. Enter always puts focus back in the
 * quantity box afterwards.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.CommonDialog.ProductEntry;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.CommonDialog.ProductEntry
{
    public class ProductEntryViewModel : CommonViewModel, IMultiTitle, IScan
    {
        /// <summary>
        /// Set by LoadMethod. Enter, the weighing branch and focus handling depend on it, so
        /// LoadCmd must run first.
        /// </summary>
        private ProductEntryView CurrentView;
        public ModifySaleItemAddNumberModel DataModel { get; set; }

        public Action Closeaction { get; set; }

        public ProductEntryViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new ModifySaleItemAddNumberModel();
        }
        public DelegateCommand<ProductEntryView> LoadCmd
        {
            get => new Lazy<DelegateCommand<ProductEntryView>>(() =>
            {
                return new DelegateCommand<ProductEntryView>(LoadMethod);
            }).Value;
        }

        private void LoadMethod(ProductEntryView obj)
        {
            CurrentView = obj;
            this.CurrentView.txt.Focus();
            this.CurrentView.txt.SelectAll();
        }

        /// <summary>
        /// Resets both quantities and the unit from the given item, but reads control_qty from
        /// DataModel.Item. When control_qty is "1", only 1 to 5 digits are allowed: "12345" passes
        /// and "12.5" does not. Otherwise a point and up to three decimals are also allowed, such
        /// as "12." or "12.125".
        /// </summary>
        public void LoadData(Models.SaleItem item)
        {
            DataModel.PreNumber = item.Qty;
            DataModel.Number = item.Qty;
            DataModel.Unit = item.Unit;
            // 控制商品数量的输入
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

            // Stock counting always uses the decimal pattern, even when control_qty is "1".
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                DataModel.NumRegexStr = @"^([0-9]{1,5}$)|^([0-9]{1,5}(\.)$)|^([0-9]{1,5}(\.[0-9]{1,3})$)";
            }
        }
        /// <summary>
        /// Each refusal below shows a tip and returns before PreNumber is updated, so the last
        /// accepted quantity is kept.
        /// </summary>
        private void Confirm(bool _isScan = false)
        {
            if (string.IsNullOrEmpty(DataModel.Number))
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&message={Controls.Properties.Lang.label_num_null_inputnumber}&text={Controls.Properties.Lang.bt_understand}"), null);
                return;
            }
            // 控制商品数量的输入
            if (!string.IsNullOrEmpty(DataModel.Item?.control_msg))
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Controls.Properties.Lang.label_qty_error}&message={DataModel.Item?.control_msg}&text={Controls.Properties.Lang.bt_understand}"), null);
                return; ;
            }

            if (_isScan)
            {
                DataModel.IsError = true;
                // Scanned input is never accepted as a quantity; the box is reverted to the
                // previous number.
                DataModel.Number = DataModel.PreNumber;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&message={Controls.Properties.Lang.label_modifynum_no_scan}&text={Controls.Properties.Lang.bt_understand}"), null);
                return;
            }
            // PreNumber is updated before the request is sent, so a later scan revert restores
            // this value even if the request fails.
            DataModel.PreNumber = DataModel.Number;
            OperateModel operateModmel = new OperateModel();
            operateModmel.token = GlobalClass.User.Token;
            operateModmel.operate = "1";
            operateModmel.code = DataModel.Number.ToString();
            Response<object> result = null;
            //盘点报损流程
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                var isNumeric = double.TryParse(DataModel.Number, out var Inventoryamt);
                // A zero count is sent only after the cashier has seen the warning once; the flag
                // makes the second Enter go through, and it is cleared after the request unless
                // authorisation is pending.
                if (isNumeric && Inventoryamt == 0 && !DataModel.IsShowInvenotyZero)
                {
                    DataModel.IsShowInvenotyZero = true;
                    string message = string.Format(Controls.Properties.Lang.tip_inputgoods_modify_inventory, operateModmel.code);
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&message={message}&text={Controls.Properties.Lang.bt_understand}"), null);
                    return;
                }
                // org_code is sent only when the item has no Line_id; otherwise it is an empty
                // string.
                operateModmel.org_code = string.IsNullOrEmpty(DataModel.Item.Line_id) ? DataModel.Item.org_code : "";
                result = dataService.Inventory_GoodsOperate(operateModmel);
                if (result == null || result.Code != CodeType.NeedAuth)
                    DataModel.IsShowInvenotyZero = false;
                ShowResult(result, _isScan);
            }
            else
            {
                logger.Info($"是否需要称重：{DataModel.IsWeight}，称稳定状态：{GlobalClass.WeightStableFlag}，重量：{GlobalClass.Weight}");
                // Weighed items proceed only with a stable scale and a positive weight. For
                // example, IsWeight true, stable, Weight "0.35" proceeds, while Weight "0"
                // publishes ShowLoadingEvent with operate "1" for this window instead.
                if (DataModel.IsWeight == false || (DataModel.IsWeight == true && GlobalClass.WeightStableFlag && !string.IsNullOrEmpty(GlobalClass.Weight) && decimal.Parse(GlobalClass.Weight) > 0))
                {
                    Task task1 = Task.Factory.StartNew(() =>
                    {
                        OperateItemAddModel operateItemAddModel = new OperateItemAddModel();
                        operateItemAddModel.token = GlobalClass.User.Token;
                        // The code joins the item key and quantity with "{#}", so key "A1" with
                        // quantity "2" becomes "A1{#}2". A weight is sent only when one is known.
                        operateItemAddModel.code = DataModel.Item.Key + "{#}" + DataModel.Number;
                        operateItemAddModel.way = "1";
                        if (!string.IsNullOrEmpty(GlobalClass.Weight))
                        {
                            operateItemAddModel.weight = GlobalClass.Weight;
                        }

                        result = dataService.OrderOperateItemAdd(operateItemAddModel);
                    });
                    // Waits up to 100 ms for the request. If it is still running, the loading
                    // indicator is shown. The continuation returns to the UI thread, hides the
                    // indicator and calls ShowResult with the result the task wrote.
                    Task.WaitAll(new Task[] { task1 },100);
                    if (!task1.IsCompleted)
                    {
                        DataModel.ShowLoadingVis = System.Windows.Visibility.Visible;
                    }
                    task1.ContinueWith((taskresult) =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (DataModel.ShowLoadingVis == System.Windows.Visibility.Visible)
                            {
                                DataModel.ShowLoadingVis = System.Windows.Visibility.Collapsed;
                            }
                            ShowResult(result, _isScan);
                        }));
                    });
                }
                else
                {
                    this.eventAggregator.GetEvent<ShowLoadingEvent>().Publish(new ShowLoadingEventArgs()
                    {
                        Operate = "1",
                        Parent = Window.GetWindow(CurrentView)
                    });
                }
            }
        }

        /// <summary>
        /// A null result does nothing. On success, stock counting refreshes both carts before the
        /// Yes result is set and Closeaction runs.
        /// </summary>
        private void ShowResult(Response<object> result, bool _isScan)
        {
            if (result != null)
            {
                if (result.Code == CodeType.Success)
                {
                    if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    {
                        this.eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                        this.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    }
                    DialogResult = new DialogResult(ButtonResult.Yes, null);
                    Closeaction?.Invoke();
                }
                else
                {
                    if (result.Code == CodeType.NeedAuth)
                    {
                        if (result.Data != null)
                        {
                            // Data is turned into text and parsed as a string dictionary. An
                            // authorisation prompt appears only when both auth_type and auth_name
                            // are present; otherwise the error tip below is shown.
                            Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                            if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                            {
                                string auth_name = dic["auth_name"];
                                string auth_type = dic["auth_type"];
                                string auth_value = "";
                                DialogParameters parameters = new DialogParameters($"type={auth_type}&value={auth_value}&name={auth_name}");
                                // The authorisation value starts empty. Yes reruns Confirm with
                                // the same scan flag, and because a NeedAuth reply left
                                // IsShowInvenotyZero set, a zero count is not warned about again.
                                // Any other answer clears that flag and reloads the quantity from
                                // the item.
                                this.dialogService.ShowDialog("AuthorizeDialog", parameters, dr =>
                                {
                                    if (dr.Result == ButtonResult.Yes)
                                    {
                                        Confirm(_isScan);
                                        return;
                                    }
                                    DataModel.IsShowInvenotyZero = false;
                                    LoadData(DataModel.Item);
                                });
                                return;
                            }
                        }
                    }

                    DataModel.IsError = true;
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_qty_error}&message={result?.Message}&text={Controls.Properties.Lang.bt_ok}"), null);
                }
            }
        }

        /// <summary>
        /// Each later check overwrites the message, so the last failing rule is the one shown; a
        /// failed parse leaves amt at zero and so, outside stock counting, also trips the zero check.
        /// </summary>
        public override bool CheckData()
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(DataModel.Number))
            {
                msg = Controls.Properties.Lang.label_num_null;
            }

            if (!double.TryParse(DataModel.Number, out var amt))
            {
                msg = Controls.Properties.Lang.label_num_isnumber;
            }

            // Quantities within 0.000001 of zero count as zero and are rejected, except in stock
            // counting, where Confirm warns before a zero count is sent.
            if (GlobalClass.CurPageBusiness != BusinessType.Inventory && Math.Abs(amt) < 0.000001)
            {
                msg = Controls.Properties.Lang.tip_enter_correct_quantity ?? "";
            }

            if (!string.IsNullOrEmpty(msg))
            {
                DataModel.IsError = true;
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_qty_error}&message={msg}&text={Controls.Properties.Lang.bt_ok}"), null);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Closeaction is stored only when the checks pass, and the method returns false on every
        /// path. Focus is restored at ContextIdle priority, so it runs after higher-priority
        /// dispatcher work already queued.
        /// </summary>
        public override bool Enter(Action func)
        {
            if (CheckData() == true)
            {
                Closeaction = func;
                Confirm(IsScan);
            }

            this.CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.CurrentView.txt.Focus();
                this.CurrentView.txt.SelectAll();
            }), DispatcherPriority.ContextIdle);
            return false;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            string row;
            if (navigationContext.Parameters.TryGetValue<string>("row", out row))
            {
                int temp;
                // A row that does not parse as an integer is ignored, and the previous Row value
                // stays.
                if (int.TryParse(row, out temp))
                {
                    DataModel.Row = temp;
                }
            }

            string type;
            if (navigationContext.Parameters.TryGetValue<string>("type", out type))
            {
                DataModel.OpenType = type;
            }

            bool isWeight;
            if (navigationContext.Parameters.TryGetValue<bool>("isWeight", out isWeight))
            {
                DataModel.IsWeight = isWeight;
            }
            var strItem = CommomHelper.ParseParam2(navigationContext);
            if (!string.IsNullOrEmpty(strItem))
            {
                // The item JSON is passed through ReplaceOrRestoreExceptionString with false
                // before it is deserialized.
                strItem = CommHelper.ReplaceOrRestoreExceptionString(strItem, false);

                DataModel.Item = JsonConvert.DeserializeObject<Models.SaleItem>(strItem);
                if (DataModel.Item != null)
                {
                    // OperateFlag is reset from SrcOperatorFlag. Quantities and the decimal flag
                    // are filled here, but NumRegexStr is set only by LoadData.
                    DataModel.Item.OperateFlag = DataModel.Item.SrcOperatorFlag;
                    DataModel.PreNumber = DataModel.Item.Qty;
                    DataModel.Number = DataModel.Item.Qty;
                    DataModel.Unit = DataModel.Item.Unit;
                    // 控制商品数量的输入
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

        /// <summary>
        /// Left and Right have empty bodies, so these keys do nothing in this dialog.
        /// </summary>
        public void Left()
        {
        }

        public void Right()
        {
        }

        /// <summary>
        /// Stores the flag that Enter passes to Confirm; while it is true, Confirm refuses the
        /// input and reverts the quantity.
        /// </summary>
        public void SetScan(bool isScan)
        {
            IsScan = isScan;
        }
    }
}
