/*
 * Runs a batch stock-count dialog. When it opens, it records the order number. On load it fetches
 * the count header, then rebuilds the item list from the data service each time a cart-refresh
 * event fires. Most row and order actions call a data-service operation and then publish that
 * refresh event, so the list is reloaded rather than edited in place. Completing the count submits
 * on a background task while a loading flag blocks other actions, prints on success and closes;
 * state "2" turns the dialog into a print-only view. A 200 ms timer feeds clock, scale and online
 * status into the model until Close disposes the subscriptions and the timer.
 */
using J.Core.Commands;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using K.Core.Definition;
using NLog;
using J.Core.Events;
using System.Threading;
using System.Threading.Tasks;
using J.Core.Ioc;
using K.Controls.Controls.Helper;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// Dialog view model bound to a BatchInventoryDetailModel; every user action reads or writes
    /// CashierModel, and ShowLoading and State act as shared gates across the commands.
    /// </summary>
    public class BatchInventoryDetailViewModel : BaseViewModel, IDialogAware
    {
        private int count = 0;

        public IDialogService dialogService;
        private IWeighService weighService;
        public IDataService dataService;
        private IRegionManager regionManager;

        private System.Timers.Timer timer;

        /// <summary>
        /// Holds the tokens of the subscriptions made in the constructor so Dispose can remove
        /// exactly those handlers.
        /// </summary>
        private Dictionary<EventBase, SubscriptionToken> eventDic;
        /// <summary>
        /// Read once from configuration; when it is blank, Tick never copies weight, tare or
        /// stability colour into the model.
        /// </summary>
        private string WeightScaleType = "";
        public BatchInventoryDetailModel CashierModel { get; set; }
        public string Title => "批次盘点明细";

        public event Action<IDialogResult> RequestClose;
        public DelegateCommand<BatchInventoryDetailView> LoadCommand { get; set; }
        public DelegateCommand QueryItemCommand { get; set; }
        public DelegateCommand<string> EnterCommand { get; set; }
        public DelegateCommand UpItemCommand { get; set; }
        public DelegateCommand DownItemCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand DeleOrderCommand { get; set; }
        public DelegateCommand CompleteCommand { get; set; }
        public DelegateCommand LoadingTimeoutCommand { get; set; }
        public DelegateCommand DeleteItemCommand { get; set; }
        private BatchInventoryDetailView CurrentView;
        public System.Action EventGetFocused;

        /// <summary>
        /// Resolves the services, subscribes to three events, wires each command to its handler and
        /// starts the timer. Subscriptions are live from construction, so a refresh event can reach
        /// RefreshCart before LoadData has run.
        /// </summary>
        public BatchInventoryDetailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            logger.Info("加载BatchInventoryDetailViewModel");
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            weighService = containerExtension.Resolve<IWeighService>();
            regionManager = containerExtension.Resolve<IRegionManager>();

            CashierModel = new BatchInventoryDetailModel();

            eventDic = new Dictionary<EventBase, SubscriptionToken>();
            var token = eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Subscribe(x => { RefreshCart(x); });
            eventDic.Add(eventAggregator.GetEvent<RefreshBusSheetCartEvent>(), token);

            token = eventAggregator.GetEvent<ShowItemModifyPageEvent>().Subscribe(x =>
            {
                ShowItemModifyPage(x);
            });
            eventDic.Add(eventAggregator.GetEvent<ShowItemModifyPageEvent>(), token);
            token = eventAggregator.GetEvent<BusTipActionEvent>().Subscribe(o => { RepeatCommite(o); });
            eventDic.Add(eventAggregator.GetEvent<BusTipActionEvent>(), token);

            LoadCommand = new DelegateCommand<BatchInventoryDetailView>(LoadData);
            QueryItemCommand = new DelegateCommand(QueryItem);
            UpItemCommand = new DelegateCommand(upItem);
            DownItemCommand = new DelegateCommand(downItem);
            CloseCommand = new DelegateCommand(() => { Close(); });
            DeleOrderCommand = new DelegateCommand(DeleOrder);
            CompleteCommand = new DelegateCommand(OperatorComplete);
            EnterCommand = new DelegateCommand<string>(Enter);
            LoadingTimeoutCommand = new DelegateCommand(LoadTimeout);
            DeleteItemCommand = new DelegateCommand(DeleteItem);
            WeightScaleType = ConfigHelper.ReadValue("SacleType");

            // Started here, before the dialog is opened or loaded, so ticks can update the model
            // while OrderNo is still unset.
            timer = new System.Timers.Timer(200);
            timer.Elapsed += Tick;
            timer.Enabled = true;
            logger.Info("加载BatchInventoryDetailViewModel完成");
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a worker thread, so all model writes go through
        /// Dispatcher.Invoke to reach the bound UI safely.
        /// </summary>
        private void Tick(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CashierModel.CurrentdateTime = DateHelper.Instance().GetDt().ToString("yyyy-MM-dd HH:mm:ss");

                if (!string.IsNullOrWhiteSpace(WeightScaleType))
                {
                    if (!string.IsNullOrEmpty(GlobalClass.StableBgVal))
                    {
                        // StableBgVal is parsed as a colour string, and a new brush is built on
                        // each tick while the string is non-empty.
                        CashierModel.StableBg = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(GlobalClass.StableBgVal));
                    }
                    CashierModel.Weight = GlobalClass.WeightVal;
                    CashierModel.TareWeight = GlobalClass.TareWeightVal;
                }
            });
            UpdateUI();
        }

        private void UpdateUI()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // With no heartbeat data or an empty status the icon keeps its last value; "1"
                // selects the online icon and any other value selects the offline one.
                if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Online_status))
                {
                    if (GlobalClass.HeartbeatData.Online_status == "1")
                    {
                        CashierModel.OnlineIcon = Application.Current.Resources["OnlineIcon"].ToString();
                    }
                    else
                    {
                        CashierModel.OnlineIcon = Application.Current.Resources["OfflineIcon"].ToString();
                    }
                }
            });
        }

        /// <summary>
        /// Run by LoadCommand with the view, which is kept for QueryItem's size measurements. It
        /// relies on OnDialogOpened having set OrderNo. On success it copies the header fields and
        /// then builds the list through RefreshCart(null); on failure it only shows a tip, with an
        /// empty message when the response itself is null.
        /// </summary>
        private void LoadData(BatchInventoryDetailView obj)
        {
            CurrentView = obj;
            UpdateUI();
            InitWeight();
            var result = dataService.Inventory_GetInfo(GlobalClass.User.Token, (CashierModel.OrderNo));
            if (result != null && result.Code == CodeType.Success)
            {
                CashierModel.Batch_no = result.Data?.batch_no;
                CashierModel.Range_name = result.Data?.range_name;
                CashierModel.Brh_info = result.Data?.brh_info;
                CashierModel.Oper_info = result.Data?.oper_info;
                CashierModel.Pos_no = result.Data?.pos_no;
                CashierModel.Mac_no = result.Data?.mac_no;
                // Defaults to "" so the many State == "2" checks never compare against null.
                CashierModel.State = result.Data?.state ?? "";
                // State "2" marks a finished count. DeleOrder, ShowItemModifyPage, QueryItem and
                // Enter then return early, and OperatorComplete prints instead of submitting.
                if (CashierModel.State == "2")
                {
                    CashierModel.ShowQueryItem = Visibility.Collapsed;
                }
                RefreshCart(null);
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={result?.Message}&text=我知道了"), null);
            }
        }

        /// <summary>
        /// Uses the non-modal Show, so the caller carries on without waiting for the tip to close.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }
        private void InitWeight()
        {
            CashierModel.IsShowWeight = GlobalClass.IsCashierShowWeight;
        }

        /// <summary>
        /// 刷新购物车
        /// </summary>
        private void RefreshCart(object obj)
        {
            // The list is cleared before the fetch, so a failed fetch leaves it empty, and the
            // code below then applies the empty-list text and brushes.
            CashierModel.SaleItemList.Clear();
            // Only the token is sent, so the service identifies the current count from the session
            // rather than from OrderNo.
            var result = dataService.Inventory_GetGoodsList(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                foreach (OrderCartListModel model in result.Data.List)
                {
                    SaleItem item = model.Adapt<SaleItem>();
                    // The original price is shown only when it differs from the selling price. For
                    // example, Org_price "12.00" with Price "10.00" shows "12.00", while both at
                    // "10.00" shows "".
                    item.OrgPrice = model.Org_price == model.Price ? "" : model.Org_price;
                    item.control_price = model.Control_price;
                    item.control_qty = model.Control_qty;
                    item.control_discount = model.Control_discount;
                    CashierModel.SaleItemList.Add(item);
                }

                // Row_current is an index into the list just built; for example "2" checks the
                // third row.
                if (CashierModel.SaleItemList.Count > 0 && !string.IsNullOrEmpty(result.Data.Row_current))
                    CashierModel.SaleItemList[int.Parse(result.Data.Row_current)].IsCheck = true;

                CashierModel.Total_qty = result.Data.Total_qty;
                CashierModel.Total_amount = result.Data.Total_amount??"0.00";
                // The trade date is shown only when the branch's Branch_24hour setting is "1".
                CashierModel.CurrentDate = GlobalClass.Config?.Branch_24hour == "1" ? result.Data.Trade_date : "";
            }

            // The button reads "end count" by default and "print" in state "2". " F5" is appended
            // only when the list has items and shortcut keys are on, so an empty list shows the
            // bare label with the default brushes.
            string btnText = ($"结束盘点");
            if (CashierModel.State == "2")
            {
                btnText = "打印";
            }

            if (CashierModel.SaleItemList != null && CashierModel.SaleItemList.Count > 0)
            {
                CashierModel.EnterBackBrush = Application.Current.Resources["RechargeEnterSelectBackBrush"].ToString();
                CashierModel.EnterForBrush = Application.Current.Resources["RechargeEnterSelectForBrush"].ToString();
                if (IsOpenShortKey)
                    btnText = ($"{btnText} F5");
            }
            else
            {
                CashierModel.EnterBackBrush = Application.Current.Resources["RechargeEnterDefaultBackBrush"].ToString();
                CashierModel.EnterForBrush = Application.Current.Resources["RechargeEnterDefaultForBrush"].ToString();
            }
            CashierModel.BtnText = btnText;

            if (CashierModel.IsQueryEditMode)
            {
                CashierModel.IsQueryEditMode = false;
            }

            // The local State is stamped onto the response so subscribers of the Ex event see it.
            // The event is published even when the fetch failed or returned null.
            if (result != null && result.Data != null)
            {
                result.Data.OrderState = CashierModel.State;
            }
            eventAggregator.GetEvent<RefreshBusSheetCartExEvent>().Publish(result);
        }

        /// <summary>
        /// Ignored while finished or loading, and warns when the list is empty. A user whose
        /// "order_delete" permission has operate "1" only confirms; anyone else must pass the
        /// authorize dialog named by auth_name. In both paths a Yes calls Inventory_AllDelete and
        /// publishes the refresh event, which reaches RefreshCart through the constructor
        /// subscription.
        /// </summary>
        private void DeleOrder()
        {

            if (CashierModel.State == "2" || CashierModel.ShowLoading == Visibility.Visible)
                return;

            if (CashierModel.SaleItemList.Count == 0)
            {
                SetTopTips(IconTypes.warn, "列表无商品，整单取消操作无效");
                return;
            }

            UserPowerModel operate = GetUserPowerAuthority("order_delete");
            if (operate?.operate == "1")
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=整单取消&message=&text=取消#确定&logo=true"), o =>
                {
                    if (o.Result == ButtonResult.Yes)
                    {
                        dataService.Inventory_AllDelete(GlobalClass.User.Token);
                        eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                    }
                });
            }
            else
            {
                string type = "order_delete";
                string value = "";

                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=" + value + "&name=" + operate?.auth_name),
                    drs =>
                    {
                        if (drs.Result == ButtonResult.Yes)
                        {
                            dataService.Inventory_AllDelete(GlobalClass.User.Token);
                            eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                        }
                    });
            }
        }

        /// <summary>
        /// Returns null after showing the service message when the lookup fails. DeleOrder then
        /// sees operate?.operate as not "1" and falls back to the authorize dialog.
        /// </summary>
        private UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            UserPowerModel result = null;
            var authResult = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (authResult != null && authResult.Code == CodeType.Success)
            {
                result = authResult?.Data;
            }
            else
            {
                SetTopTips(IconTypes.warn, authResult?.Message);
            }
            return result;
        }
        /// <summary>
        /// Sends operate "2" with only the token, so the service acts on its current row. On
        /// Unauthenticated, Data carries the required authorization. When that passes, the method
        /// calls itself again, so each further Unauthenticated reply asks for authorization again.
        /// </summary>
        private void DeleteItem()
        {
            OperateModel operateModel = new OperateModel();
            operateModel.token = GlobalClass.User.Token;
            operateModel.operate = "2";
            var result = dataService.Inventory_GoodsOperate(operateModel);
            if (result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                return;
            }
            else if (result.Code == CodeType.Unauthenticated)
            {
                if (result.Data != null)
                {
                    // Data is read as a flat string map and must hold both auth_type and
                    // auth_name; otherwise the method ends without showing anything.
                    var d = JsonConvert.DeserializeObject<Dictionary<string, string>>(result.Data.ToString());
                    if (d != null && d.ContainsKey("auth_type") && d.ContainsKey("auth_name"))
                    {
                        string auth_name = d["auth_name"];
                        string auth_type = d["auth_type"];
                        string auth_value = "";
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + auth_type + "&value=" + auth_value + "&name=" + auth_name),
                        drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                DeleteItem();
                            }
                        });
                        return;
                    }
                }
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + result.Message + "&text=我知道了"), null);
            }
        }

        private void ExecuseGetFocuseAction()
        {
            if (CashierModel.GetFocusedAction != null)
                CashierModel.GetFocusedAction();
        }
        /// <summary>
        /// Runs on the task started by OperatorComplete. After the call it pauses 200 ms, then
        /// switches to the UI thread to hide the loading flag before branching. A non-success
        /// response opens a bus tips dialog tagged with the same event type RepeatCommite checks
        /// for, and closing that dialog calls Close.
        /// </summary>
        private void SubmitInventory()
        {
            var result = dataService.Inventory_Submit(GlobalClass.User.Token);
            TaskEx.Delay(200).Wait();
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CashierModel.ShowLoading = Visibility.Hidden;
                if (result?.Code == CodeType.Success)
                {
                    CommiteSuccess(result);
                }
                else if (result != null)
                {
                    dialogService.ShowDialog("BusTipsDialog", new DialogParameters($"icontype=fail&title={result?.Data?.Title}&message={result?.Data?.Message}&text={result?.Data?.Cancel_Text}#{result?.Data?.Ok}&eventtype={EventsType.InventoryRepeatCommite}&successtips=1"), dr => {
                        Close();
                    });
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=&message=提交盘点返回值为空&text=我知道了"), null);
                }
            }));
        }
        /// <summary>
        /// Ignored while finished or loading. The item is serialized to JSON before Row is
        /// adjusted, so the new row travels only in the separate "row=" parameter. The JSON passes
        /// through CommHelper's replacement because it is embedded in a query-style parameter
        /// string.
        /// </summary>
        private void ShowItemModifyPage(object obj)
        {
            if (CashierModel.State == "2" || CashierModel.ShowLoading == Visibility.Visible)
                return;

            if (obj is InputGoodsDataModel model)
            {
                SaleItem modifyModel = model.item.Adapt<SaleItem>();
                string json = JsonConvert.SerializeObject(modifyModel);
                json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
                // A new item (no Line_id) gets the next row after the highest existing one, and
                // any row of 7 or more wraps to 0. For example, a highest Row of 3 gives 4, and a
                // highest Row of 6 gives 7, which becomes 0.
                if (string.IsNullOrEmpty(modifyModel.Line_id) && CashierModel.SaleItemList != null && CashierModel.SaleItemList.Count > 0)
                {
                    modifyModel.Row = CashierModel.SaleItemList.Max(o => o.Row) + 1;
                }
                int result = 7;
                if (modifyModel.Row >= result)
                    modifyModel.Row = 0;

                dialogService.ShowDialog(nameof(ModifySaleItemView)
                    , new DialogParameters($"row={modifyModel.Row}&json={json}&page=inventory"), dr => { });
            }
        }
        #region 界面切换

        /// <summary>
        /// Needs CurrentView from LoadData. The query dialog gets the item label width and the
        /// button grid width plus 45, each formatted to two decimals. Focus is restored through the
        /// model's GetFocusedAction once the dialog closes.
        /// </summary>
        private void QueryItem()
        {
            if (CashierModel.State == "2" || CashierModel.ShowLoading == Visibility.Visible)
                return;
            string btnwidth = CurrentView.lbitem.ActualWidth.ToString("F2");
            string btnmargin = (CurrentView.btnGrid.ActualWidth + 45).ToString("F2");
            dialogService.ShowDialog(nameof(QueryItemView), new DialogParameters("scene=1&btnwidth=" + btnwidth + "&btnmargin=" + btnmargin), dr =>
            {
                ExecuseGetFocuseAction();
            });

        }

        #endregion

        /// <summary>
        /// Only publishes the scanned or typed text on SheetScanItemCodeEvent; this model does not
        /// handle the code itself.
        /// </summary>
        private void Enter(string str)
        {
            if (CashierModel.State == "2" || CashierModel.ShowLoading == Visibility.Visible)
                return;
            eventAggregator.GetEvent<SheetScanItemCodeEvent>().Publish(str);
        }

        /// <summary>
        /// Clearing the flag re-enables every command that returns early while ShowLoading is
        /// visible.
        /// </summary>
        private void LoadTimeout()
        {
            if (CashierModel.ShowLoading == Visibility.Visible)
            {
                CashierModel.ShowLoading = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Does nothing on an empty list. In state "2" it fetches print data synchronously and
        /// prints only when sale printing is enabled. Otherwise the loading flag is set on the UI
        /// thread before the task starts, so a second press returns at the check above;
        /// SubmitInventory clears it.
        /// </summary>
        private void OperatorComplete()
        {
            if (CashierModel.SaleItemList == null || CashierModel.SaleItemList.Count <= 0)
                return;
            if (CashierModel.State == "2")
            {
                var r = dataService.Inventory_Print(GlobalClass.User.Token);
                if (r != null && r.Code == CodeType.Success)
                {
                    if (GlobalClass.EnableSalePrint)
                    {
                        containerExtension.Resolve<Print>().PrintInventoryFun(r.Data);
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=&message={r?.Message}&text=我知道了"), null);
                }
                return;
            }
            if (CashierModel.ShowLoading == Visibility.Visible)
            {
                return;
            }
            CashierModel.ShowLoading = Visibility.Visible;
            Task.Factory.StartNew(() =>
            {
                SubmitInventory();
            });
        }

        /// <summary>
        /// Printing runs on its own task so the dialog is not held up by the printer.
        /// </summary>
        private void Print(Response<InventoryInfoModel> result)
        {
            Task.Factory.StartNew(() =>
            {
                if (GlobalClass.EnableSalePrint)
                {
                    containerExtension.Resolve<Print>().PrintInventoryFun(result.Data);
                }
            });
        }

        /// <summary>
        /// Runs on the UI thread after SubmitInventory has already hidden the loading flag, which
        /// lets the Close call at the end pass its loading check. SummiteSuccess is set before
        /// closing.
        /// </summary>
        private void CommiteSuccess(Response<InventoryInfoModel> result)
        {
            Print(result);
            string msg = ($"盘点单号：{result.Data?.sheet_no}");
            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype={IconTypes.success}&title=提交成功&message={msg}&text=我知道了&EnterKeyText=Esc"), null);
            CashierModel.SummiteSuccess = true;
            Close();
        }
        /// <summary>
        /// Handles only InventoryRepeatCommite messages, and returns while loading. It resubmits
        /// off the UI thread, then writes the outcome into the same message object instead of
        /// opening its own dialog. It prints on success and does not close the dialog.
        /// </summary>
        private void RepeatCommite(BusTipMsgManager mr)
        {
            if (mr.Type == EventsType.InventoryRepeatCommite)
            {
                if (CashierModel.ShowLoading == Visibility.Visible)
                {
                    return;
                }
                CashierModel.ShowLoading = Visibility.Visible;
                TaskExHelper.Run(() =>
                {
                    var result = dataService.Inventory_Submit(GlobalClass.User.Token);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CashierModel.ShowLoading = Visibility.Hidden;
                        if (result?.Code == CodeType.Success)
                        {
                            mr.Success = true;
                            mr.Data = result;
                            mr.Title = "提交成功";
                            mr.IconType = "success";
                            mr.Message = ($"盘点单号：{result.Data?.sheet_no}");
                            mr.OperatorDesc = "我知道了";
                            mr.ShowSuccessTips = true;
                            Print(result);
                        }
                        else
                        {
                            mr.Success = false;
                            mr.Message = (result?.Message);
                        }
                    }));
                });
            }
        }
        /// <summary>
        /// Asks the service to move to the previous page ("P"); success reloads the list through
        /// the refresh event, and failure shows a top tip.
        /// </summary>
        private void upItem()
        {
            if (CashierModel.ShowLoading == Visibility.Visible)
            {
                return;
            }
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "P";

            var result = dataService.Inventory_RowGoodsJumpPage(model);
            if (result != null && result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
            }
            else
            {
                SetTopTips(IconTypes.warn, result?.Message);
            }
        }

        /// <summary>
        /// Same as upItem with "N" for the next page, but a failure is reported through the model's
        /// inline message fields instead of a tip.
        /// </summary>
        private void downItem()
        {
            if (CashierModel.ShowLoading == Visibility.Visible)
            {
                return;
            }
            OrderRowModel model = new OrderRowModel();
            model.token = GlobalClass.User.Token;
            model.operate = "N";
            var result = dataService.Inventory_RowGoodsJumpPage(model);
            if (result != null && result.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
            }
            else
            {
                CashierModel.Message = result?.Message;
                CashierModel.IsShow = true;
                CashierModel.IconType = IconTypes.warn;
            }
        }

        /// <summary>
        /// Blocked while loading. The dialog closes only when Inventory_Exit succeeds; a failure
        /// shows a tip and leaves the subscriptions and timer running.
        /// </summary>
        private void Close()
        {
            if (CashierModel.ShowLoading == Visibility.Visible)
            {
                return;
            }
            var result = dataService.Inventory_Exit(GlobalClass.User.Token);
            string exitResult = "";
            if (result != null && result.Code == CodeType.Success)
            {
                exitResult = result.Data?.state;
                Dispose();
                // An exit state of "2" on a count that was already finished at load becomes "99".
                // For example, a count opened in state "2" returns result=99, while one submitted
                // in this session (local State not "2") returns result=2.
                if (exitResult == "2" && CashierModel.State == "2")
                {
                    exitResult = "99";
                }
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={exitResult}")));
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=&message={result?.Message}&text=我知道了"), null);
            }
        }

        private void InitGlobalValue()
        {
        }
        /// <summary>
        /// Removes the constructor's own subscriptions by token, clears four event types through
        /// EventHelper, then stops and disposes the timer, which ends Tick and UpdateUI.
        /// </summary>
        private void Dispose()
        {
            if (eventDic != null)
            {
                foreach (var pair in eventDic)
                {
                    pair.Key.Unsubscribe(pair.Value);
                }
            }
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<SheetScanItemCodeEvent>());
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<RefreshBusSheetCartEvent>());
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<RefreshBusSheetCartExEvent>());
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<ShowItemModifyPageEvent>());
            timer.Stop();
            timer.Dispose();
            InitGlobalValue();
        }
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// The incoming "orderno" parameter is what LoadData sends to Inventory_GetInfo, so it must
        /// be set before the view's load command runs.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            CashierModel.OrderNo = parameters.GetValue<string>("orderno");
        }
    }
}
