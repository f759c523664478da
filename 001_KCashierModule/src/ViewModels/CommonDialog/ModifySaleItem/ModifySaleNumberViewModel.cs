/*
 * Runs the dialog that changes the quantity of one sale or inventory line. OnNavigatedTo reads the
 * line from the navigation parameter. The load command then calls LoadData to seed the quantity
 * and choose an input pattern. Enter validates with CheckData and then calls Confirm, which sends
 * the new quantity. On the inventory page the request runs on the calling thread; on the sale page
 * it runs on a background task and the reply is handled on the UI thread. ShowResult refreshes the
 * matching cart and closes the dialog through Closeaction on success, or opens an authorisation
 * prompt that repeats Confirm.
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
using K.Core.Tools;
using K.Model.Requests;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    public class ModifySaleNumberViewModel : CommonViewModel, IScan
    {
        /// <summary>
        /// Set by LoadMethod. Enter refocuses its txt box, so the load command must run before
        /// Enter.
        /// </summary>
        private ModifySaleNumberView CurrentView;

        public ModifySaleNumberModel DataModel { get; set; }

        /// <summary>
        /// Supplied by Enter and invoked by ShowResult only after a successful request, which is
        /// how this dialog closes.
        /// </summary>
        public Action Closeaction { get; set; }
        public string Title => "";

        public DelegateCommand<ModifySaleNumberView> LoadCmd => new Lazy<DelegateCommand<ModifySaleNumberView>>(() => new DelegateCommand<ModifySaleNumberView>(LoadMethod)).Value;


        public ModifySaleNumberViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            DataModel = new ModifySaleNumberModel();
        }
        /// <summary>
        /// Stores the view, seeds the fields and selects the whole quantity, so typing replaces it.
        /// </summary>
        private void LoadMethod(ModifySaleNumberView _view)
        {
            CurrentView = _view;
            LoadData();
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }

        /// <summary>
        /// Expects DataModel.Item to have been set by OnNavigatedTo. PreNumber and Number both
        /// start at the line's current Qty.
        /// </summary>
        public override void LoadData()
        {
            DataModel.PreNumber = DataModel.Item.Qty;
            DataModel.Number = DataModel.Item.Qty;

            // A control_qty of "1" allows only whole numbers of 1 to 5 digits. Otherwise up to 5
            // integer digits are allowed, with an optional dot and at most 3 decimals, so
            // "12345.678" and "12." match but "123456" and "1.2345" do not.
            if (DataModel.Item?.control_qty?.Trim() == "1")
            {
                DataModel.IsControlDecimal = true;

                DataModel.NumRegexStr = "^([0-9]{1,5}$)";
            }
            else
            {
                DataModel.IsControlDecimal = false;
                DataModel.NumRegexStr = "^([0-9]{1,5}$)|^([0-9]{1,5}(\\.)$)|^([0-9]{1,5}(\\.[0-9]{1,3})$)";
            }

            // The inventory page always uses the decimal pattern and overrides the choice above,
            // while IsControlDecimal keeps the value set above.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                DataModel.NumRegexStr = "^([0-9]{1,5}$)|^([0-9]{1,5}(\\.)$)|^([0-9]{1,5}(\\.[0-9]{1,3})$)";
            }

        }

        public override bool CheckData()
        {
            if (string.IsNullOrEmpty(DataModel.Number))
            {
                DataModel.TipTxt = Lang.label_num_null;
                return false;
            }
            double dnum = 0;
            // Non-numeric text such as "abc" fails here, before the zero check.
            if (!double.TryParse(DataModel.Number, out dnum))
            {
                DataModel.TipTxt = Lang.label_num_isnumber;
                return false;
            }
            // Treats any value within 0.000001 of zero as zero, so "0", "0.0" and "-0" are all
            // rejected here, except on the inventory page where Confirm warns about zero instead.
            if (Math.Abs(dnum) < 0.000001 && GlobalClass.CurPageBusiness != BusinessType.Inventory)
            {
                DataModel.TipTxt = Lang.tip_enter_correct_quantity;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Always returns false; the dialog closes only through Closeaction when the request
        /// succeeds.
        /// </summary>
        public override bool Enter(Action action)
        {
            if (!CheckData())
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={DataModel?.TipTxt}&text={Lang.bt_ok}"), null);
            }
            else
            {
                // Stored before Confirm so that ShowResult, which may run later from the
                // background continuation, can close the dialog.
                Closeaction = action;
                Confirm(IsScan);


            }

            // The refocus is queued at ContextIdle priority, so it runs after the dispatcher's
            // pending higher-priority work. This happens whether validation failed or a request
            // was started.
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
              {
                  CurrentView.txt.Focus();
                  CurrentView.txt.SelectAll();
              }), DispatcherPriority.ContextIdle);

            return false;
        }

        //品项修改数量接口
        public void Confirm(bool _isScan = false)
        {
            // Confirm is also reached from the authorisation callback, so it repeats the empty
            // check instead of relying on CheckData.
            if (string.IsNullOrEmpty(DataModel.Number))
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={Lang.label_num_null_inputnumber}&text={Lang.bt_understand}"), null);
                return;
            }

            // A non-empty control_msg on the line blocks every quantity change and is shown as the
            // error text.
            if (!string.IsNullOrEmpty(DataModel.Item?.control_msg))
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={DataModel.Item?.control_msg}&text={Lang.bt_understand}"), null);
                return;
            }

            // When _isScan is true, no request is sent and Number is rolled back to the last value
            // that was sent or loaded.
            if (_isScan)
            {
                DataModel.Number = DataModel.PreNumber;

                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={Lang.label_modifynum_no_scan}&text={Lang.bt_understand}"), null);
                return;
            }

            // Recorded before sending, so a later scan-mode rollback returns to this value even if
            // the request fails.
            DataModel.PreNumber = DataModel.Number;
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            model.operate = "1";
            model.code = DataModel.Number.ToString();
            model.way = "0";
            Response<object> result = null;
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                #region 库存管理
                //过滤0的情况
                double dnum = -1;
                // The first zero entry only warns and sets the flag. A second Enter with zero
                // passes this check, so "0" warns once and the next "0" is sent.
                if (double.TryParse(DataModel.Number, out dnum) && dnum == 0 && !DataModel.IsShowInvenotyZero)
                {
                    DataModel.IsShowInvenotyZero = true;
                    //操作数量为 0 时需要提示
                    var message = $"{Lang.tip_confirm_whether_the_qty_of_product}{model.code}";
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={message}&text={Lang.bt_understand}"), null);
                    return;
                }

                // org_code is sent only for lines without a Line_id; lines that have one send an
                // empty string.
                model.org_code = string.IsNullOrEmpty(DataModel.Item.Line_id) ? DataModel.Item.org_code : "";

                result = dataService.Inventory_GoodsOperate(model);

                // Cleared after a request unless authorisation is pending, so the next zero entry warns again.
                if (result == null || result.Code != CodeType.Authorize)
                    DataModel.IsShowInvenotyZero = false;

                ShowResult(result, _isScan);

                #endregion
            }
            else
            {
                #region 销售场景

                // result is captured by the lambda and written on the worker thread. The
                // continuation below reads it after the task has finished.
                Task task = Task.Factory.StartNew(() =>
                {
                    result = dataService.OrderOperate(model);
                });

                // Waits at most 100 ms. A faster reply skips the loading indicator; a slower one
                // shows it until the continuation hides it.
                Task.WaitAll(new Task[] { task }, 100);
                if (!task.IsCompleted)
                {
                    DataModel.ShowLoadingVis = Visibility.Visible;
                }
                task.ContinueWith((Task taskresult) =>
                {
                    // Invoke moves handling to the UI thread, where ShowResult updates bound
                    // properties and opens dialogs.
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        if (DataModel.ShowLoadingVis == Visibility.Visible)
                            DataModel.ShowLoadingVis = Visibility.Collapsed;

                        ShowResult(result, _isScan);
                    }));
                });

                #endregion
            }
        }

        /// <summary>
        /// Returns true only on success. Authorisation and error replies return false and leave the
        /// dialog open, and a null result shows nothing.
        /// </summary>
        private bool ShowResult(Response<object> result, bool _isScan)
        {
            if (result != null)
            {

                if (result.Code == CodeType.Success)
                {
                    if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    {
                        eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);

                    }
                    else
                    {
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    }

                    Closeaction?.Invoke();
                    return true;
                }
                else if (result.Code == CodeType.Authorize)
                {
                    if (result.Data != null)
                    {
                        // Data is read as a flat JSON object of strings. An Authorize reply
                        // without auth_type and auth_name shows no message.
                        var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());

                        if (data != null && data.ContainsKey("auth_type") && data.ContainsKey("auth_name"))
                        {
                            string authname = data["auth_name"];
                            string authtype = data["auth_type"];
                            string newnum = "";

                            // The value field is sent empty. Yes retries Confirm with the same
                            // scan flag. Any other answer clears the zero-warning flag, and
                            // LoadData resets Number to the line's Qty.
                            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authtype}&value={newnum}&name={ authname}"), drs =>
                            {

                                if (drs.Result == ButtonResult.Yes)
                                    Confirm(_isScan);
                                else
                                {
                                    DataModel.IsShowInvenotyZero = false;
                                    LoadData();
                                }
                            });

                            return false;
                        }
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_qty_error}&message={result?.Message}&text={Lang.bt_understand}"), null);
                }
            }

            return false;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {

            string parm = CommomHelper.ParseParam2(navigationContext);

            // An empty parameter leaves Item unchanged.
            if (!string.IsNullOrEmpty(parm))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(parm);

                // OperateFlag is overwritten with SrcOperatorFlag as soon as the line is read.
                DataModel.Item.OperateFlag = DataModel.Item.SrcOperatorFlag;
            }
        }

        /// <summary>
        /// Enter passes IsScan to Confirm, so it must be set before Enter for the scan rule to
        /// apply.
        /// </summary>
        public void SetScan(bool isScan)
        {
            IsScan = isScan;
        }
    }
}
