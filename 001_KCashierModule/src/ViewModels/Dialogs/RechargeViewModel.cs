/*
 * Runs the member recharge dialog. It loads recharge plans from IDataService, or a deduction list
 * when an order number is passed, and pages them locally. It tracks the chosen plan or custom
 * amount and keeps the member preview and the Enter button in step through UpdateVipInfo.
 * OnDialogOpened stores the member code, order number and jump flags that LoadData then reads, and
 * LoadData stores the view that later methods use for its Dispatcher and controls. Paying opens a
 * payment dialog: success goes to ShowPaySuccess, and failure switches to a result screen where
 * RepeatQuery asks the server again under a 60-second countdown.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core;
using K.Core.Common;
using K.Core.IniConfig;
using K.Core.Models;
using K.Core.ViewModels;
using K.Model.Data;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls.Primitives;
using K.Core.Tools;
using K.Core.Definition;
using System.Windows.Threading;
using K.CashierModule.Models.Dialogs.Vip;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class RechargeViewModel : BaseViewModel, IDialogAware
    {
        private IRegionManager regionManager;
        private IDialogService dialogService;
        private IDataService dataService;
        /// <summary>
        /// Resolved in the constructor; Close calls CloseAfter on it once the close logic has been
        /// dispatched.
        /// </summary>
        public ICardDeviceService cardService;
        private IRegion region;
        /// <summary>
        /// System.Timers.Timer, so Elapsed fires on a pool thread, not on the UI thread; it ticks
        /// once a second to count DataModel.Second down while RepeatQuery waits.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Assigned in LoadData and null until then; most methods reach the UI through its
        /// Dispatcher and its named controls (pagination, rechargeTextbox, givingTextbox,
        /// txtVipQuery, btn_CustomRecharge).
        /// </summary>
        private RechargeView currentView;
        /// <summary>
        /// Set from outside to "up" or "down" before UpDownItemCmd runs; UpDownItemMethod and
        /// PageUpdatedMethod both read it, and UpDownItemMethod resets it to an empty string.
        /// </summary>
        public string hotOperate;

        /// <summary>
        /// The full list mapped from the server; DataModel.PlanList holds only the slice for the
        /// current page.
        /// </summary>
        private List<RechargePlanModel> AllPlanList;

        public event Action<IDialogResult> RequestClose;

        public string Title => Lang.label_member_recharge;

        public RechargeModel DataModel { get; set; }

        /// <summary>
        /// Invoked when the success dialog closes with any result other than OK or Abort, so the
        /// dialog stays open for another recharge.
        /// </summary>
        public Action OnAfterPay;

        /// <summary>
        /// Invoked at the end of every UpdateLeftList call, after the plan list and the
        /// custom-recharge flags have been rebuilt.
        /// </summary>
        public Action OnUpdateLeftList;

        /// <summary>
        /// 加载loading显示状态
        /// </summary>
        private Visibility _showLoadingVis = Visibility.Collapsed;
        /// <summary>
        /// Passed to the payment dialog as upscene; OnDialogOpened overwrites it from the
        /// parameters and falls back to "1" when that value is missing or empty.
        /// </summary>
        private string upscene = "1";
        public Visibility ShowLoadingVis
        {
            get => _showLoadingVis; set { _showLoadingVis = value; OnPropertyChanged(nameof(ShowLoadingVis)); }
        }

        /// <summary>
        /// The timer gets a 1000 ms interval and its handler here, but it is started only by
        /// RepeatQuery.
        /// </summary>
        public RechargeViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            DataModel = new RechargeModel();
            _timer = new Timer();
            _timer.Interval = 1000;
            _timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Each read of these command properties builds a new Lazy and takes its Value at once, so
        /// every access returns a new DelegateCommand instance.
        /// </summary>
        public DelegateCommand UpDownItemCmd =>
            new Lazy<DelegateCommand>(() =>
            {
                return new DelegateCommand(UpDownItemMethod);
            }).Value;

        public DelegateCommand QueryVipCommand =>
            new Lazy<DelegateCommand>(() =>
            {
                return new DelegateCommand(QueryVip);
            }).Value;

        public DelegateCommand ShowQueryVipCommand =>
            new Lazy<DelegateCommand>(() =>
            {
                return new DelegateCommand(ShowQueryVip);
            }).Value;

        public DelegateCommand RepeatQueryCommand =>
            new Lazy<DelegateCommand>(() =>
            {
                return new DelegateCommand(RepeatQuery);
            }).Value;

        /// <summary>
        /// The string parameter is passed to Pay, which forwards it to the payment dialog as
        /// inputCode.
        /// </summary>
        public DelegateCommand<string> PayCommand =>
            new Lazy<DelegateCommand<string>>(() =>
            {
                return new DelegateCommand<string>(Pay);
            }).Value;

        public DelegateCommand<object> DetailCommand =>
            new Lazy<DelegateCommand<object>>(() =>
            {
                return new DelegateCommand<object>(OpenDetail);
            }).Value;

        public DelegateCommand<RechargePlanModel> SelectCommand =>
            new Lazy<DelegateCommand<RechargePlanModel>>(() =>
            {
                return new DelegateCommand<RechargePlanModel>(SelectPlan);
            }).Value;

        /// <summary>
        /// The page number to show arrives in the Info property of the event arguments.
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
        }).Value;

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void Close(bool isSuccess = false)
        {
            // Runs on the view's UI thread and picks one of three paths: deduction mode closes
            // with OK or Abort; list mode closes the same way; otherwise the pending recharge is
            // cancelled on the server first.
            currentView.Dispatcher.Invoke(new Action(() =>
            {
                if (DataModel.IsBackChange)
                {
                    RequestClose?.Invoke(new DialogResult(isSuccess ? ButtonResult.OK : ButtonResult.Abort));
                    return;
                }
                if (DataModel.IsRechargeListOperator)
                {
                    // A full-payment member flow that ends in success closes with OK.
                    if (DataModel.IsVipFullPay && isSuccess)
                    {
                        RequestClose.Invoke(new DialogResult(ButtonResult.OK));
                        return;
                    }
                    RequestClose?.Invoke(new DialogResult(isSuccess ? ButtonResult.OK : ButtonResult.Abort));
                    return;
                }
                // Reached only when IsRechargeListOperator is false, which Pay sets after a failed
                // payment; the dialog closes with a null result only if the server accepts the
                // cancel.
                var cancelResult = dataService.RechargeCancel(GlobalClass.User.Token);
                if (cancelResult.Code == CodeType.Success)
                {
                    RequestClose.Invoke(null);
                    return;
                }
                // When the cancel fails, a warning shows the server's title and message, with its
                // cancel and ok labels joined by '#'; the dialog closes only if the user answers
                // Yes.
                dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=" + cancelResult.Data?.title + "&message=" + cancelResult.Data?.message + "&text=" + cancelResult.Data?.cancel_text + "#" + cancelResult.Data?.ok + "&logo=true"), o =>
                {
                    if (o.Result == ButtonResult.Yes)
                    {
                        RequestClose.Invoke(null);
                    }
                });
            }));
            // Dispatcher.Invoke is synchronous, so this runs after the close logic above has
            // finished on the UI thread.
            cardService?.CloseAfter();
        }

        private void InitModelData()
        {
            // Picks the text size from the primary screen width: a width of 1280 gives 28, a width
            // of 1024 or less gives 20.
            if (SystemParameters.PrimaryScreenWidth > 1024)
            {
                DataModel.TxtFontSize = 28;
            }
            else
            {
                DataModel.TxtFontSize = 20;
            }
        }
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Shows a non-blocking InfoDialog; the message is inserted as-is into the parameter
            // string.
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData(RechargeView view)
        {
            // Keep the view first: the dispatcher call below and every later UI update go through
            // it.
            currentView = view;

            // With shortcuts on, hotkey hints are shown, and the tip is shown only in normal
            // recharge while the custom option is already flagged as shown.
            if (GlobalClass.IsOpenShortKey)//是否开启了快捷键
            {
                if (!DataModel.IsBackChange && DataModel.ShowCustom)
                {
                    DataModel.ShowTip = true;
                }
                DataModel.ShowHotkey = true;
            }
            else
            {
                DataModel.ShowHotkey = false;
            }
            AllPlanList = new List<RechargePlanModel>();
            // The custom giving field is visible only when the config value is exactly "1".
            DataModel.ShowGivingVis = !string.IsNullOrEmpty(GlobalClass.Config.is_recharge_custom_amount) && GlobalClass.Config.is_recharge_custom_amount == "1" ? Visibility.Visible : Visibility.Collapsed;
            Response<RechargeResponsModel> instance = null;
            // IsBackChange comes from OnDialogOpened (an order number was passed); it picks the
            // deduction list for that order instead of the plan list for the member and category.
            if (!DataModel.IsBackChange)
            {
                instance = dataService.GetPlanList(DataModel.VipCode, DataModel.VipCategoryNo);
            }
            else
            {
                instance = dataService.GetDeductList(DataModel.VipCode, DataModel.OrderNo);
            }
             // The service call above ran on the caller's thread; the model resets and list
             // binding are pushed onto the UI thread.
             currentView.Dispatcher.Invoke(new Action(() =>
            {
                DataModel.Vip = new QueryVip();
                DataModel.Title = DataModel.IsBackChange ? Lang.bt_member_backcharging : Lang.label_member_recharge;
                DataModel.ShowVipInfo = Visibility.Hidden;
                DataModel.ShowErrorIcon = Visibility.Hidden;
                DataModel.ShowPlanMsg = Visibility.Visible;
                DataModel.ShowLoading = Visibility.Hidden;
                // True means list-and-pay mode; Pay sets it to false after a failed payment so
                // that Enter re-queries the result instead of paying again.
                DataModel.IsRechargeListOperator = true;
                DataModel.OpGridRowLen = new GridLength(236, GridUnitType.Star);
                DataModel.FailIcon = Application.Current.Resources["FailSmallIcon"].ToString();
                DataModel.ShowInitLoading = Visibility.Hidden;
                // isRefresh is false on first load, so an empty list without a server message
                // shows the hint to check a member first.
                UpdateLeftList(instance, false);
                UpdateVipInfo(instance?.Data?.vip);
            }));

            // When the dialog was opened with a member number and category (IsJump), the member is
            // looked up right away with an exact match.
            if (!string.IsNullOrEmpty(DataModel.VipCode) && DataModel.IsJump)//第三方界面跳转进入的,查询会员
            {

                QueryVip();
            }
            // IsOpenVirtualKeyboard comes from BaseViewModel.
            DataModel.IsShowVirtualKeyboard = IsOpenVirtualKeyboard;
        }

        /// <summary>
        /// 上键选中上一个值
        /// 下键选中下一个值
        /// </summary>
        private void UpDownItemMethod()
        {
            // Up moves to the previous row and selects it; on the first row of a visible
            // pagination past page 1, it presses the previous-page button instead.
            if (hotOperate == "up")
            {
                if (DataModel.CurrentPlanIndex - 1 >= 0)
                {
                    DataModel.CurrentPlanIndex -= 1;
                    if (!string.IsNullOrEmpty(DataModel.CurrentPlan?.Plan_id))
                    {
                        SelectPlan(DataModel.CurrentPlan);
                    }
                }
                else if (DataModel.CurrentPlanIndex == 0 && currentView.pagination.Visibility == Visibility.Visible && currentView.pagination.PageIndex > 1)
                {
                    // The page change reaches PageUpdatedMethod while hotOperate is still "up", so
                    // the new page opens with its last row selected.
                    currentView.pagination.ButtonPrev_OnClick(null, null);
                }
            }
            else if (hotOperate == "down")
            {
                // Down moves while a next row exists on this page; (Count - 1).GetValueOrDefault()
                // gives 0 when PlanList is null. With 5 rows, index 3 goes to 4, and index 4 moves
                // to the next page only if PageIndex is below TotalListPage.
                if (DataModel.CurrentPlanIndex + 1 <= (DataModel.PlanList?.Count - 1).GetValueOrDefault()
                    && currentView.pagination.PageIndex <= DataModel.TotalListPage)
                {
                    DataModel.CurrentPlanIndex += 1;
                    if (!string.IsNullOrEmpty(DataModel.CurrentPlan?.Plan_id))
                    {
                        SelectPlan(DataModel.CurrentPlan);
                    }
                }
                else if (DataModel.CurrentPlanIndex == (DataModel.PlanList?.Count - 1).GetValueOrDefault()
                    && currentView.pagination.Visibility == Visibility.Visible
                    && currentView.pagination.PageIndex < DataModel.TotalListPage)
                {
                    currentView.pagination.ButtonNext_OnClick(null, null);
                }

            }
            // Cleared only here, after the page buttons have been pressed, so a page change raised
            // from them can still see the direction.
            hotOperate = "";
        }


        /// <summary>
        /// 分页选中处理
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // An empty full list leaves the current page as it is.
            if (AllPlanList?.Count <= 0)
            {
                return;
            }
            // Slices one page from the full list: page 3 with PageListSize 6 skips 12 items and
            // takes items 13 to 18.
            DataModel.PlanList = new ObservableCollection<RechargePlanModel>(AllPlanList?.Skip((obj.Info - 1) * DataModel.PageListSize).Take(DataModel.PageListSize));
            if (hotOperate == "up")
            {
                // Coming up from the next page selects the bottom row; PageListSize - 1 is a valid
                // index there because every page before the last one is full.
                DataModel.CurrentPlanIndex = DataModel.PageListSize - 1;
            }
            else if (hotOperate == "down")
            {
                DataModel.CurrentPlanIndex = 0;
            }
            else
            {
                DataModel.CurrentPlanIndex = 0;
            }

            // The row is selected only when it has a plan id, which also refreshes the member
            // preview for that plan.
            if (!string.IsNullOrEmpty(DataModel.CurrentPlan?.Plan_id))
            {
                SelectPlan(DataModel.CurrentPlan);
            }
        }

        /// <summary>
        /// 数据展示方式
        /// </summary>
        /// <param name="result"></param>
        private void UpdateLeftList(Response<RechargeResponsModel> result, bool isRefresh = true)
        {
            // Every rebuild starts again at page 1 of 1 with an empty visible list; the page count
            // is recomputed below when items arrive.
            DataModel.CurrentListPage = 1;
            DataModel.TotalListPage = 1;
            DataModel.PlanList.Clear();
            if (result != null && result.Code == CodeType.Success)
            {
                #region 属性信息
                // The details column is 236* tall when the server asks for details and 0
                // otherwise; each item copies this below.
                if (result.Data != null && result.Data.is_show_details)//IsShowDetails
                {
                    DataModel.ShowDetails = true;
                    DataModel.OpGridRowLen = new GridLength(236, GridUnitType.Star);
                }
                else
                {
                    DataModel.ShowDetails = false;
                    DataModel.OpGridRowLen = new GridLength(0);
                }
                DataModel.TitleList = result.Data?.item_titles;
                if (DataModel.IsBackChange)
                {
                    // In deduction mode each item loses its discount text and is marked as having
                    // a reward.
                    AllPlanList = result.Data?.items.Adapt<List<RechargePlanModel>>();
                    foreach (var item in AllPlanList)
                    {
                        item.Real_Pay_Discount = string.Empty;
                        item.Has_Reward = true;
                    }
                }
                else
                {
                    AllPlanList = result.Data?.items.Adapt<List<RechargePlanModel>>();
                }


                if (AllPlanList?.Count > 0)
                {
                    foreach (var item in AllPlanList)
                    {
                        // The row height and details flag are copied onto each item because the
                        // rows bind to the item, not to DataModel.
                        item.OpGridRowLen = DataModel.OpGridRowLen;
                        item.IsShowDetails = DataModel.ShowDetails;
                    }


                    // Ceiling division for the page count: 13 plans with a page size of 6 give (13
                    // + 5) / 6 = 3 pages.
                    DataModel.TotalListPage = (AllPlanList.Count + DataModel.PageListSize - 1) / DataModel.PageListSize;
                    DataModel.PlanList = new ObservableCollection<RechargePlanModel>(AllPlanList?.Skip((DataModel.CurrentListPage - 1) * DataModel.PageListSize).Take(DataModel.PageListSize));
                    // The first row is selected automatically; with a member loaded, this asks the
                    // server to price that plan.
                    SelectPlan(DataModel.PlanList.FirstOrDefault());
                }
                #endregion

                #region 自定义充值信息
                // The custom amount option is offered only when the server sends "1", and never in
                // deduction mode.
                if (result.Data != null && result.Data.is_show_custom == "1" && DataModel.IsBackChange == false)
                {
                    DataModel.ShowCustom = true;
                }
                else
                {
                    DataModel.ShowCustom = false;
                }
                // The server sends these flags as the string "1"; any other value, including a
                // missing one, maps to false.
                if (result.Data?.recharge_amount_than_zero == "1")
                {
                    DataModel.Recharge_amount_than_zero = true;
                }
                else
                {
                    DataModel.Recharge_amount_than_zero = false;
                }

                if (result.Data?.gift_is_add_recharge_amount == "1")
                {
                    DataModel.Gift_is_add_recharge_amount = true;
                }
                else
                {
                    DataModel.Gift_is_add_recharge_amount = false;
                }

                if (result.Data?.is_custom_tab == "1")
                {
                    DataModel.Is_custom_tab = true;
                }
                else
                {
                    DataModel.Is_custom_tab = false;
                }
                #endregion
            }
            else
            {
                #region 未获取到数据
                if (!string.IsNullOrEmpty(result?.Message))
                {
                    // When the message contains the marker "{***}", only its first non-empty piece
                    // is shown: "None{***}x" shows "None", and "{***}abc" shows "abc".
                    DataModel.DefaultPlanText = result.Message.Contains("{***}") ? result.Message.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : result.Message;
                }
                else
                {
                    DataModel.DefaultPlanText = Lang.tip_no_matching_recharge;
                }

                DataModel.ShowPlanMsg = Visibility.Collapsed;
                #endregion
            }
            #region 未获取到方案
            // Runs both after a failed load and after a successful one with no items; the default
            // text depends on isRefresh when the server gave no message.
            if (DataModel.PlanList?.Count <= 0)
            {
                if (isRefresh)
                {
                    if (!string.IsNullOrEmpty(result?.Message))
                    {
                        DataModel.DefaultPlanText = result.Message.Contains("{***}") ? result.Message.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : result.Message;
                    }
                    else
                    {
                        DataModel.DefaultPlanText = Lang.tip_no_matching_recharge;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(result?.Message))
                    {
                        DataModel.DefaultPlanText = result.Message.Contains("{***}") ? result.Message.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : result.Message;
                    }
                    else
                    {
                        DataModel.DefaultPlanText = Lang.tip_try_to_check_member_to_recharge;
                    }
                }

                DataModel.ShowPlanMsg = Visibility.Collapsed;
            }
            #endregion

            // Shown only when the current page has at least one plan.
            DataModel.ShowRecharges = DataModel.PlanList?.Count > 0;
            OnUpdateLeftList?.Invoke();
        }

        /// <summary>
        /// 进行充值支付
        /// </summary>
        /// <param name="queryText"></param>
        private void Pay(string queryText)
        {
            // In result mode, after a failed payment, Enter re-queries the last payment instead of
            // starting a new one.
            if (!DataModel.IsRechargeListOperator)
            {
                RepeatQuery();
                return;
            }

            // A deduction with Enter enabled goes straight to the refund dialog, with no custom
            // amount checks.
            if (DataModel.IsBackChange && DataModel.EnterEnabled)//反充不执行查询
            {
                ReturnPay();
                return;
            }

            // RechargeType "1" is the custom amount mode; text that does not parse leaves the
            // amount at 0, so it counts as zero or less below.
            if (!string.IsNullOrEmpty(DataModel.RechargeType) && DataModel.RechargeType == "1")
            {
                double.TryParse(DataModel?.RechargeMoney, out double rechargeMoney);
                double.TryParse(DataModel?.GivingMoney, out double givingMoney);
                if (DataModel.Recharge_amount_than_zero)
                {
                    // When the server requires a positive amount, an amount of zero or less is
                    // rejected with an error text and the error border brush, and nothing is sent.
                    if (rechargeMoney <= 0)
                    {
                        DataModel.RechargeMoney_Error = Lang.tip_recharge_amount_must_be_greater_than0;
                        DataModel.RechargeBorderBrush = Application.Current.Resources["CommonErrorBrush"].ToString();
                        return;
                    }
                }
                else if (DataModel.Recharge_amount_than_zero == false)
                {
                    if (rechargeMoney <= 0)
                    {
                        // Without that server rule, an amount of zero or less needs confirmation;
                        // the message shows both amounts with a "-" sign when the deduction radio
                        // is checked and "+" otherwise.
                        ButtonResult drResult = ButtonResult.None;
                        string calculateStr = DataModel.NegativeRadioBtnCheck ? "-" : "+";
                        dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={Lang.tip_member_recharge_balance_and1}{calculateStr}{DataModel.RechargeMoney}{Lang.tip_member_recharge_balance_and2}{calculateStr}{DataModel.GivingMoney}{Lang.tip_member_recharge_balance_and3}&balignment=stretch&alignment=center&savetext={Lang.bt_confirm_recharge}&canceltext={Lang.bt_cancel_recharge}&saveKey=Enter&cancelKey=Esc&reversal=true"), dr =>
                        {
                            drResult = dr.Result;
                        });
                        // drResult stays None unless the callback reports a result; anything other
                        // than Yes cancels the payment and puts focus back in the amount box.
                        if (drResult != ButtonResult.Yes)
                        {
                            // Focus is queued at ContextIdle so it is applied after pending layout
                            // and input work on the dispatcher.
                            currentView.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                currentView.rechargeTextbox.Focus();
                                currentView.rechargeTextbox.SelectAll();
                            }), DispatcherPriority.ContextIdle);
                            return;
                        }
                    }
                }
            }
            // EnterEnabled is set by UpdateVipInfo and VipCodeChanged only when a member and a
            // payable plan or amount are present.
            if (DataModel.EnterEnabled)//点击未选择套餐
            {
                if (DataModel.RechargeType == "1")
                {
                    // A custom recharge first sends the typed amounts to the server so the pending
                    // order matches what is on screen.
                    RequestConfirmCustom();
                }
                logger?.Info("-----------------RechargeViewModel-------/order/pay/info");
                InputModel model = new InputModel();
                model.token = GlobalClass.User.Token;
                model.scene = "1";//会员充值
                ShowLoadingVis = Visibility.Visible;
                // PayInfo runs in the background behind the loading overlay; its result is handled
                // on the UI thread.
                TaskExHelper.Run(() =>
                {
                    var result = dataService.PayInfo(model);
                    currentView.Dispatcher.Invoke(new Action(() =>
                    {
                        ShowLoadingVis = Visibility.Collapsed;
                        if (result.Code == CodeType.Success)
                        {
                            GlobalClass.CouponDesc = result.Data?.coupon_pay_desc;

                            if (this.DataModel.Vip != null && !string.IsNullOrEmpty(this.DataModel.Vip.VipNo))
                            {
                                // The member is reloaded without rebuilding the list or moving
                                // focus; if that fails, the payment dialog is not opened.
                                if (!RefreshVIPInfo(this.DataModel.Vip.VipNo, false, true, false))
                                {
                                    return;
                                }
                            }
                            // Enter stays disabled while the payment dialog is open, and the
                            // failure path turns it back on.
                            DataModel.EnterEnabled = false;
                            dialogService.ShowDialog(nameof(RechargePaymentView), new DialogParameters($"scene=1&upscene={upscene}&negative={DataModel.NegativeRadioBtnCheck}&inputCode={queryText}"), dr =>
                             {
                                 string strJson = dr.Parameters.GetValue<string>("result")?.ReplaceOrRestoreExceptionString();
                                 if (dr.Result == ButtonResult.Yes)
                                 {
                                     ShowPaySuccess(strJson);
                                 }
                                 else
                                 {
                                     // Without a result string, a failed payment only turns Enter
                                     // back on; with one, the dialog switches to result mode.
                                     DataModel.EnterEnabled = true;
                                     if (!string.IsNullOrEmpty(strJson))
                                     {
                                         strJson = strJson.ReplaceOrRestoreExceptionString(false);
                                         var data = JsonConvert.DeserializeObject<Response<PayDataModel>>(strJson);
                                         DataModel.Title = Lang.label_query_vip_charge_result;
                                         // From here on Pay and Close take the result-mode paths,
                                         // and the plan rows collapse their detail rows.
                                         DataModel.IsRechargeListOperator = false;
                                         DataModel.OpGridRowLen = new GridLength(0);
                                         DataModel.PlanList.ForEach(o => { o.OpGridRowLen = new GridLength(0); });
                                         DataModel.ShowErrorIcon = Visibility.Visible;
                                         DataModel.FailIcon = Application.Current.Resources["RechargeFail"].ToString();
                                         // An empty server message is shown as the network-lost
                                         // text.
                                         DataModel.Msg = string.IsNullOrEmpty(data.Message) ? Lang.tip_network_lost : data.Message;
                                         DataModel.EnterBtnText = Lang.bt_query_again;
                                         DataModel.EnterBtnHotkeyText = IsOpenShortKey ? "Enter" : "";
                                         currentView.Focusable = true;
                                     }
                                 }
                             });
                        }
                        else
                        {
                            SetTopTips(IconTypes.fail, result?.Message);
                        }
                    }));
                }, null);
            }
        }

        /// <summary>
        /// 失败之后从新查询
        /// </summary>
        private void RepeatQuery()
        {
            // Only in result mode; a second call while the spinner is visible is ignored.
            if (!DataModel.IsRechargeListOperator)
            {
                if (DataModel.ShowLoading == Visibility.Visible)
                {
                    return;
                }
                DataModel.ShowErrorIcon = Visibility.Hidden;
                DataModel.ShowLoading = Visibility.Visible;
                DataModel.Msg = "";
                // Starts the 60-second countdown that Timer_Elapsed decrements.
                DataModel.Second = 60;
                _timer.Start();

                // Waits one second, asks the server for the recharge result, then stops the
                // countdown before updating the UI.
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(1000).Wait();
                    var result = dataService.RechargeQuery(GlobalClass.User.Token);
                    _timer.Stop();
                    currentView.Dispatcher.Invoke(new Action(() =>
                    {
                        DataModel.ShowLoading = Visibility.Hidden;
                        currentView.Focusable = true;
                        if (result.Code == CodeType.Success)
                        {
                            // The successful response is serialized to JSON for the success
                            // dialog, with isPrint set to true.
                            string strJson = JsonConvert.SerializeObject(result).ReplaceOrRestoreExceptionString();
                            ShowPaySuccess(strJson, true);
                        }
                        else
                        {
                            // On failure the error icon and server message stay up, so Enter can
                            // trigger another query.
                            DataModel.ShowErrorIcon = Visibility.Visible;
                            DataModel.Msg = result.Message;
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// 执行退款流程
        /// </summary>
        private void ReturnPay()
        {
            logger.Info("进入反充退款流程");
            // The refund dialog gets scene=1; only a Yes result leads to the success dialog,
            // without the print flag, and any other result leaves the screen as it was.
            dialogService.ShowDialog(nameof(RefundPayView), new DialogParameters($"scene=1"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    string strJson = dr.Parameters.GetValue<string>("result")?.ReplaceOrRestoreExceptionString();
                    ShowPaySuccess(strJson, false);
                }
            });
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a pool thread; after 60 ticks it shows the network-lost text and hides the
            // spinner, but the pending query keeps going and its result still updates the screen.
            DataModel.Second--;
            if (DataModel.Second <= 0)
            {
                _timer.Stop();
                DataModel.Msg = Lang.tip_network_lost;
                if (DataModel.ShowLoading == Visibility.Visible)
                {
                    DataModel.ShowLoading = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 显示支付成功信息
        /// </summary>
        /// <param name="value"></param>
        private void ShowPaySuccess(string value, bool isPrint = false)
        {
            // The member and amounts are cleared before the dialog opens; UpdateVipInfo(null)
            // disables Enter and resets its label.
            DataModel.ShowInitLoading = Visibility.Visible;
            DataModel.EnterEnabled = false;
            DataModel.VipCode = "";
            DataModel.Vip = new QueryVip();
            DataModel.RechargeMoney = null;
            DataModel.GivingMoney = null;
            UpdateVipInfo(null);
            // Abort closes this dialog as failed and OK closes it as successful; any other result
            // keeps it open and calls OnAfterPay.
            dialogService.ShowDialog(nameof(RechargeSuccessView), new DialogParameters($"result={value}&isprint={isPrint}&showtimer={DataModel.IsJump}&isbackchange={DataModel.IsBackChange}&isVipFullPay={DataModel.IsVipFullPay}"), drr =>
            {
                if (drr.Result == ButtonResult.Abort)
                {
                    Close(false);
                }
                else if (drr.Result == ButtonResult.OK)
                {
                    Close(true);
                }
                else
                {
                    OnAfterPay?.Invoke();
                }
            });
        }

        #region 查询会员信息
        private void QueryVip()
        {
            // Nothing is queried for an empty code.
            if (string.IsNullOrEmpty(DataModel.VipCode))
            {
                return;
            }

            // Operator "3" with card-string handling turns the raw card text into a code and then
            // searches as operator "1".
            if (DataModel.QueryOperator == "3" && IniCardConfig.NeedHandleCardString())
            {
                DataModel.VipCode = IniCardConfig.HandleCardString(DataModel.VipCode);
                DataModel.QueryOperator = "1";
            }

            // The loading overlay is shown only for manual searches, not for jump-in lookups.
            if (!DataModel.IsJump)
            {
                ShowLoadingVis = Visibility.Visible;
            }
            // Scene "3"; jump-in lookups ask for an exact match ("1"), manual ones do not ("0").
            QueryVipMModel model = new QueryVipMModel()
            {
                code = DataModel.VipCode,
                token = GlobalClass.User.Token,
                scene = "3",
                operate = DataModel.QueryOperator,
                is_exact = DataModel.IsJump ? "1" : "0"
            };
            // Operator "2" sends the IC card balance so the server can compare it with its own
            // record.
            if (DataModel?.QueryOperator == "2")
            {   //IC卡必须将IC卡余额传给系统进行比较
                if (!string.IsNullOrWhiteSpace(DataModel?.IC_amount))
                {
                    model.ic_amount = DataModel.IC_amount;
                }
            }

            TaskExHelper.Run(() =>
            {
                var result = dataService.QueryVipM(model);
                currentView.Dispatcher.Invoke(new Action(() =>
                {
                    if (result != null && result.Code == CodeType.Success)
                    {
                        // More than one match opens the member search dialog, which runs the query
                        // itself (isQuery true).
                        if (result?.Data?.total_count > 1)
                        {
                            StartQueryVip(true);
                        }
                        else if (result?.Data?.total_count == 1)
                        {
                            #region IC卡处理
                            // When the server reports a card change, the user is asked; on Yes the
                            // query is repeated with the system balance. Any exception is logged
                            // and the first result is used.
                            try
                            {
                                logger.Info("RechargeViewModel-准备判断是否是IC卡");
                                //IC卡判断如果传入ic_card_info，且has_card_change==1,否则正常处理
                                if (result?.Data?.ic_card_info?.has_card_change == "1")
                                {
                                    if (ShowICCardMsg(result?.Data?.ic_card_info?.notify_msg))
                                    {
                                        logger.Info("RechargeViewModel-会员是IC卡，二次调用vip/list接口，传入IC卡金额");
                                        model.ic_amount = result?.Data?.ic_card_info?.ic_sys_money;
                                        result = dataService.QueryVipM(model);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Info($"RechargeViewModel-获取ic_card_info参数发生错误：" + ex.Message);
                            }
                            #endregion
                            // The result may come from the repeated IC query, so it is checked
                            // again before a member is taken from it.
                            if (result?.Code != CodeType.Success || !(result.Data?.vips?.Count > 0))
                            {
                                QueryVipError(result?.Message);
                                DataModel.Vip = new QueryVip();
                            }
                            else
                            {
                                // Loads the single member and rebuilds the plan list; focus goes
                                // to the member box unless the custom tab is active.
                                RefreshVIPInfo(result.Data.vips[0]?.vip_no, refreshList: true, _setVipFocus: !DataModel.Is_custom_tab);
                            }
                        }
                        else
                        {
                            // Zero matches are handled like a failed query: an error message and
                            // an empty member.
                            QueryVipError(result?.Message);
                            DataModel.Vip = new QueryVip();
                        }
                    }
                    else
                    {
                        QueryVipError(result?.Message);
                        DataModel.Vip = new QueryVip();
                    }
                    // Reached on every path, so the overlay never stays up after a query.
                    ShowLoadingVis = Visibility.Collapsed;
                }));
            }, null);
        }

        private bool ShowICCardMsg(string msg)
        {
            // True only when the callback reports Yes; any other answer or an exception (logged)
            // returns false.
            var result = false;
            try
            {
                // Shows the prompt on the UI thread; from QueryVip this call is already on that
                // thread.
                currentView.Dispatcher.Invoke(new Action(() =>
                {
                    dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={msg}&balignment=stretch&alignment=center&savetext={Lang.bt_yes}&canceltext={Lang.bt_no}"), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            result = true;
                        }
                    });
                }));
            }
            catch (Exception ex)
            {
                logger.Info($"IC卡余额提示发生错误：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 刷新会员数据
        /// </summary>
        public bool RefreshVIPInfo(string vip_no, bool refreshList = false, bool _setVipFocus = true, bool isCustomRecharge = false)
        {
            // Runs RechargeVIP synchronously on the calling thread and returns true only on
            // success; the list is rebuilt only when refreshList is set.
            var result = false;
            RechargeRefreshModel rechargeRefreshModel = new RechargeRefreshModel();
            rechargeRefreshModel.token = GlobalClass.User.Token;
            rechargeRefreshModel.vip_no = vip_no;
            Response<RechargeResponsModel> data = dataService.RechargeVIP(rechargeRefreshModel);
            if (data != null && data.Code == CodeType.Success)
            {
                if (refreshList)
                {
                    UpdateLeftList(data, true);
                }
                UpdateVipInfo(data?.Data?.vip);
                result = true;
            }
            else
            {
                QueryVipError(data.Message);
            }
            // Focus goes to the member box when _setVipFocus is set, otherwise to the amount box
            // for custom recharge; with neither, focus stays where it is.
            if (_setVipFocus)
            {
                currentView.txtVipQuery.Focus();
                currentView.txtVipQuery.SelectAll();
            }
            else if (isCustomRecharge)
            {
                currentView.rechargeTextbox.Focus();
                currentView.rechargeTextbox.SelectAll();
            }

            return result;
        }

        public void QueryVipError(string msg)
        {
            // Hides the member panel and the plan message and shows the error with a default text;
            // UpdateVipInfo(null) then disables Enter.
            DataModel.ShowVipInfo = Visibility.Hidden;
            DataModel.ShowErrorIcon = Visibility.Visible;
            DataModel.ShowPlanMsg = Visibility.Collapsed;
            DataModel.Msg = string.IsNullOrEmpty(msg) ? Lang.tip_no_member_information_found : msg;
            UpdateVipInfo(null);
        }

        /// <summary>
        /// 自定义充值确认
        /// </summary>
        public void RechargeCustomConfirm()
        {

            // A deduction (negative radio) needs the "vip_deduct" permission: operate "1" confirms
            // at once, and otherwise an authorization dialog must return Yes.
            if (DataModel.NegativeRadioBtnCheck)
            {
                //INI 增加  :权限检测【反充】
                var UserPower = dataService.GetUserPower(GlobalClass.User.Token, "vip_deduct");
                if (UserPower != null && UserPower.Code == CodeType.Success)
                {
                    //非强制授权(不需要授权)
                    if (UserPower?.Data?.operate == "1")
                    {
                        RequestConfirmCustom();
                    }
                    else
                    {
                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=vip_deduct&name=" + UserPower?.Data?.auth_name), drs =>
                        {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                RequestConfirmCustom();
                            }
                            else
                            {
                                // A refused authorization unchecks the deduction, so the amounts
                                // are not confirmed as a deduction.
                                DataModel.NegativeRadioBtnCheck = false;
                            }
                        });
                    }
                    // The permission branch ends here, so the final confirm below runs only for a
                    // plain recharge or after the permission check itself failed.
                    return;
                }
                else
                {
                    // When the permission call fails, the deduction is unchecked and a warning is
                    // shown, and the amounts are then confirmed as a normal recharge.
                    DataModel.NegativeRadioBtnCheck = false;
                    DataModel.EnterBtnText = Lang.bt_go_to_recharge;
                    SetTopTips(IconTypes.warn, UserPower?.Message);
                }
            }
            RequestConfirmCustom();
        }
        public void RequestConfirmCustom()
        {
            // Only non-empty amounts are sent, and is_deduction only when the deduction option is
            // on screen.
            RechargeRefreshModel rechargeRefreshModel = new RechargeRefreshModel();
            rechargeRefreshModel.token = GlobalClass.User.Token;
            if (!string.IsNullOrEmpty(DataModel?.RechargeMoney))
            {
                rechargeRefreshModel.recharge_amount = DataModel?.RechargeMoney;
            }
            if (!string.IsNullOrEmpty(DataModel?.GivingMoney))
            {
                rechargeRefreshModel.gift_amount = DataModel?.GivingMoney;
            }
            if (DataModel?.ShowNegativeRadioBtn ?? false)
            {
                rechargeRefreshModel.is_deduction = (DataModel?.NegativeRadioBtnCheck ?? false) ? "1" : "0";
            }
            // Success refreshes the preview with the server's totals; for an invalid recharge or
            // gift amount, focus moves to that box before the error is shown.
            var data = dataService.RechargeConfirmCustom(rechargeRefreshModel);
            if (data != null && data.Code == CodeType.Success)
            {
                UpdateVipInfo(data?.Data?.vip);
            }
            else
            {
                if (data != null && data.Code == CodeType.RechargeAmountInvalid)
                {
                    currentView.rechargeTextbox.Focus();
                    currentView.rechargeTextbox.SelectAll();
                }
                else if (data != null && data.Code == CodeType.GiftAmountInvalid)
                {
                    currentView.givingTextbox.Focus();
                    currentView.givingTextbox.SelectAll();
                }
                QueryVipError(data.Message);
            }
        }


        private void ShowQueryVip()
        {
            // Opens the member search dialog without running the query.
            StartQueryVip(false);
        }

        //查询会员
        private void StartQueryVip(bool isQuery = false)
        {
            // The custom tab state is read before the dialog opens; it decides where focus goes
            // afterwards.
            bool isCustomRecharge = currentView?.btn_CustomRecharge.IsChecked != null && currentView.btn_CustomRecharge.IsChecked.Value ? true : false;
            dialogService.ShowDialog(nameof(QueryVIPSmallView), new DialogParameters($"title={Lang.label_member_search}&type={K.CashierModule.Models.Dialogs.Vip.ShowPageType.VipRecharge}&querytext={DataModel.VipCode}&isquery={isQuery}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    // The chosen member number comes from the returned "jsonvip" JSON, and the
                    // search text replaces VipCode.
                    string VipNo = JsonConvert.DeserializeObject<QueryVip>(dr.Parameters.GetValue<string>("jsonvip")?.ReplaceOrRestoreExceptionString(false))?.VipNo;
                    DataModel.VipCode = dr.Parameters.GetValue<string>("queryTxt");
                    if (isCustomRecharge)
                    {
                        // In custom mode focus goes to the amount box; otherwise it returns to the
                        // member box.
                        RefreshVIPInfo(VipNo, refreshList: true, _setVipFocus: false, isCustomRecharge: isCustomRecharge);
                    }
                    else
                    {
                        RefreshVIPInfo(VipNo, refreshList: true, _setVipFocus: true, isCustomRecharge: false);
                    }
                }
                else
                {
                    // On cancel, focus goes back to the box the user was in.
                    if (!isCustomRecharge)
                    {
                        currentView.txtVipQuery.Focus();
                        currentView.txtVipQuery.SelectAll();
                    }
                    else
                    {
                        currentView.rechargeTextbox.Focus();
                        currentView.rechargeTextbox.SelectAll();
                    }
                }
            });
        }

        /// <summary>
        /// 选中套餐
        /// </summary>
        /// <param name="data"></param>
        public void SelectPlan(RechargePlanModel data)
        {
            // Stores the plan and its name, then asks the server to price it, but only for a
            // loaded member in normal recharge mode.
            DataModel.CurrentPlan = data;
            DataModel.SelectPlanName = data.Plan_Name;
            DataModel.ShowPlanMsg = Visibility.Visible;
            if (DataModel.Vip != null && !string.IsNullOrEmpty(DataModel.Vip.VipNo))
            {
                if (!DataModel.IsBackChange)
                {
                    RechargeRefreshModel rechargeRefreshModel = new RechargeRefreshModel();
                    rechargeRefreshModel.token = GlobalClass.User.Token;
                    // An empty page sends an empty plan id.
                    rechargeRefreshModel.plan_id = DataModel.PlanList?.Count <= 0 ? "" : data?.Plan_id;
                    Response<RechargeResponsModel> responseData = dataService.RechargePlan(rechargeRefreshModel);
                    if (responseData != null && responseData.Code == CodeType.Success)
                    {
                        // The response carries the member preview with the plan applied, including
                        // sum_amt for the Enter button.
                        UpdateVipInfo(responseData?.Data?.vip);
                    }
                    else
                    {
                        QueryVipError(responseData.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 切换充值方式
        /// </summary>
        public void SwitchRechargeType(string type)
        {
            // "plan" and "custom" tell the server which mode is active; any other type leaves
            // result null.
            Response<RechargeResponsModel> result = null;
            RechargeRefreshModel rechargeRefreshModel = new RechargeRefreshModel();
            rechargeRefreshModel.token = GlobalClass.User.Token;
            if (type == "plan")
            {
                result = dataService.RechargeSwitchPlan(rechargeRefreshModel);
            }
            else if (type == "custom")
            {
                result = dataService.RechargeSwitchCustom(rechargeRefreshModel);
            }

            //绑定数据
            if (result != null && result.Code == CodeType.Success)
            {
                UpdateVipInfo(result?.Data?.vip);
            }
            else
            {
                QueryVipError(result.Message);
            }

            //区分 type==plan时候 页面是否还存在【反充，但是方案不存在的情况】
            DataModel.NegativeRadioBtnCheck = false;
            if (type == "custom")
            {
                DataModel.ShowNegativeRadioBtn = !string.IsNullOrWhiteSpace(result?.Data?.is_deduction_enable) ? (result?.Data?.is_deduction_enable == "1") : false;
            }
        }

        /// <summary>
        /// 详情
        /// </summary>
        /// <param name="obj"></param>
        private void OpenDetail(object obj)
        {
            // Hides the tip and opens plan details: normal mode selects the plan first and uses
            // scene 0, deduction mode uses scene 1 without selecting.
            DataModel.ShowTip = false;
            if (obj is RechargePlanModel data)
            {
                if (DataModel.IsBackChange == false)
                {
                    SelectPlan(data);
                    dialogService.ShowDialog(nameof(PlanDetailsView), new DialogParameters($"PlanID=" + data.Plan_id + $"&scene=0"), null);
                }
                else
                {
                    //反充
                    dialogService.ShowDialog(nameof(PlanDetailsView), new DialogParameters($"PlanID=" + data.Plan_id + $"&scene=1"), null);
                }
            }
        }

        private void UpdateVipInfo(RechargeVipInfoModel data)
        {
            // Builds a new member preview from the server data; the *_add values, which show what
            // the recharge adds, go onto DataModel rather than the member object.
            if (data != null)
            {
                var vipInfo = new QueryVip();
                vipInfo.AccountBalance = data.balance;
                DataModel.AccountBalanceAdd = data.balance_add;
                vipInfo.CardNumber = data.card_number;
                vipInfo.CategoryNo = data.category_no;
                vipInfo.CategoryName = data.category_name;
                vipInfo.Integral = data.integral;
                vipInfo.ChangeBalance = data.e_change_balance;
                DataModel.IntegralAdd = data.integral_add;
                vipInfo.Name = data.name;

                vipInfo.RechargeBalance = data.recharge_balance;
                DataModel.RechargeBalanceAdd = data.recharge_balance_add;
                vipInfo.GiftBalance = data.gift_balance;
                vipInfo.ExpirationTime = data.expiration_time;
                DataModel.GiftBalanceAdd = data.gift_balance_add;
                //0元及以下 隐藏赠送余额,负数也不显示赠送余额
                if (!(string.IsNullOrEmpty(data.gift_balance) || (double.TryParse(data.gift_balance, out double Balance) && Balance <= 0)) || !(string.IsNullOrEmpty(data.gift_balance_add) || (double.TryParse(data.gift_balance_add, out double Balance_Add) && Balance_Add <= 0)))
                {
                    DataModel.ShowGiftBalance = Visibility.Visible;
                }
                else
                {
                    DataModel.ShowGiftBalance = Visibility.Collapsed;
                }

                vipInfo.Telephone = data.telephone;
                vipInfo.VipNo = data.vip_no;
                vipInfo.PreferentialStr = data.preferential;
                // A comma list becomes separate entries: "a,b" gives two.
                vipInfo.Preferential = string.IsNullOrEmpty(vipInfo.PreferentialStr) ? new List<string>() : vipInfo.PreferentialStr.Split(',').ToList();
                vipInfo.TotalCouponCountStr = data.coupon_num;
                DataModel.CouponsAdd = data.coupon_num_add;
                DataModel.Vip = vipInfo;

                DataModel.ShowVipInfo = Visibility.Visible;
                DataModel.ShowErrorIcon = Visibility.Hidden;
                //如果选择了方案的并且有方案才显示
                if (DataModel.RechargeType == "0")
                {
                    if (DataModel.PlanList?.Count > 0)
                    {
                        DataModel.ShowPlanMsg = Visibility.Visible;
                    }
                    else
                    {
                        DataModel.ShowPlanMsg = Visibility.Collapsed;
                    }
                }
                else if (DataModel.RechargeType == "1")
                {
                    if (string.IsNullOrEmpty(DataModel.RechargeMoney) && string.IsNullOrEmpty(DataModel.GivingMoney))
                    {
                        DataModel.ShowPlanMsg = Visibility.Collapsed;
                    }
                    else
                    {
                        DataModel.ShowPlanMsg = Visibility.Visible;
                    }
                    if (DataModel.NegativeRadioBtnCheck)
                    {
                        DataModel.ShowPlanMsg = Visibility.Collapsed;
                    }
                }
                DataModel.Msg = "";

                // Unparsable or empty amounts count as 0 in the checks below.
                double.TryParse(DataModel.RechargeMoney, out double RechargeMOney);
                double.TryParse(DataModel.GivingMoney, out double GivingMoney);
                double.TryParse(DataModel?.CurrentPlan?.Amount, out double planAmount);
                // A plan costing more than 0 enables Enter. With shortcuts on, sum_amt "100" gives
                // hotkey text "100 Enter" and a plain label; with shortcuts off, the label itself
                // starts with "100".
                if (DataModel.CurrentPlan != null && DataModel.RechargeType == "0" && planAmount > 0)
                {
                    DataModel.EnterEnabled = true;
                    DataModel.EnterBtnHotkeyText = IsOpenShortKey ? data.sum_amt + " Enter" : "";
                    if (DataModel.IsBackChange)
                    {
                        DataModel.EnterBtnText = !IsOpenShortKey ? data.sum_amt + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                    }
                    else
                    {
                        DataModel.EnterBtnText = !IsOpenShortKey ? data.sum_amt + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                    }
                }
                else if (DataModel.RechargeType == "1" && (RechargeMOney + GivingMoney > 0))
                {
                    DataModel.EnterEnabled = true;
                    if (DataModel.ShowNegativeRadioBtn && DataModel.NegativeRadioBtnCheck)
                    {
                        DataModel.EnterBtnHotkeyText = IsOpenShortKey ? data.sum_amt + " Enter" : "";
                        DataModel.EnterBtnText = !IsOpenShortKey ? data.sum_amt + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                    }
                    else
                    {
                        DataModel.EnterBtnHotkeyText = IsOpenShortKey ? GlobalClass.CurrencySymbol + DataModel.RechargeMoney + " Enter" : "";
                        DataModel.EnterBtnText = !IsOpenShortKey ? GlobalClass.CurrencySymbol + DataModel.RechargeMoney + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                    }
                }
                else
                {
                    // Anything else leaves Enter disabled; the label reads refund in deduction
                    // mode or with the negative radio checked.
                    DataModel.EnterBtnHotkeyText = IsOpenShortKey ? "Enter" : "";
                    DataModel.EnterBtnText = DataModel.IsBackChange ? Lang.bt_go_to_refund : DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
                    DataModel.EnterEnabled = false;
                }
            }
            else
            {
                // Without member data Enter is disabled, with the same label rule as above.
                DataModel.EnterBtnHotkeyText = IsOpenShortKey ? "Enter" : "";
                DataModel.EnterBtnText = DataModel.IsBackChange ? Lang.bt_go_to_refund : DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
                DataModel.EnterEnabled = false;
            }
        }

        /// <summary>
        /// 展示查询会员界面
        /// </summary>
        public void ShowQueryPage(bool isCustomRecharge = false)
        {
            // Yes loads the chosen member and rebuilds the list without focusing the member box.
            dialogService.ShowDialog(nameof(QueryVIPSmallView), new DialogParameters($"title={Lang.label_member_search}&type={K.CashierModule.Models.Dialogs.Vip.ShowPageType.VipRecharge}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    DataModel.VipCode = dr.Parameters.GetValue<string>("queryTxt");
                    string vip = dr.Parameters.GetValue<string>("jsonvip")?.ReplaceOrRestoreExceptionString(false);
                    QueryVip queryVip = JsonConvert.DeserializeObject<QueryVip>(vip);
                    RefreshVIPInfo(queryVip?.VipNo, refreshList: true, _setVipFocus: false, isCustomRecharge: isCustomRecharge);
                }
                else
                {
                    // Cancel keeps the dialog open in custom mode by setting IsRecharge; in plan
                    // mode it closes the whole dialog through Close(false).
                    if (isCustomRecharge)
                    {
                        DataModel.IsRecharge = true;
                    }
                    else
                    {
                        Close();
                    }
                }
            });
        }

        /// <summary>
        /// 会员号码改变
        /// </summary>
        public void VipCodeChanged()
        {
            // Typing a new code, or having no loaded member, disables Enter until the member is
            // queried again.
            if (!string.IsNullOrEmpty(DataModel.VipCode) || this.DataModel.Vip == null || string.IsNullOrEmpty(DataModel.Vip.VipNo))
            {
                DataModel.EnterBtnHotkeyText = IsOpenShortKey ? "Enter" : "";
                DataModel.EnterBtnText = DataModel.IsBackChange ? Lang.bt_go_to_refund : DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
                DataModel.EnterEnabled = false;
            }
            else
            {
                // With the code cleared and a member loaded, Enter comes back for a selected plan
                // or a positive custom amount, for example the currency symbol plus "50".
                if (DataModel.CurrentPlan != null && DataModel.RechargeType == "0")
                {
                    DataModel.EnterBtnText = DataModel.IsBackChange ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
                    DataModel.EnterEnabled = true;
                }
                else if (DataModel.RechargeType == "1" && !string.IsNullOrEmpty(DataModel.RechargeMoney) && Convert.ToDouble(DataModel.RechargeMoney) > 0)
                {
                    DataModel.EnterEnabled = true;
                    string money = GlobalClass.CurrencySymbol + DataModel.RechargeMoney;
                    DataModel.EnterBtnHotkeyText = IsOpenShortKey ? money + " Enter" : "";
                    if (DataModel.ShowNegativeRadioBtn && DataModel.NegativeRadioBtnCheck)
                    {
                        DataModel.EnterBtnText = !IsOpenShortKey ? money + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                    }
                    else
                    {
                        DataModel.EnterBtnText = !IsOpenShortKey ? money + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                    }
                }
                else
                {
                    DataModel.EnterBtnHotkeyText = IsOpenShortKey ? "Enter" : "";
                    DataModel.EnterBtnText = DataModel.IsBackChange ? Lang.bt_go_to_refund : DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
                    DataModel.EnterEnabled = false;
                }
            }
        }

        public int Input(string code, string way)
        {
            // An empty code is sent as "0".
            if (string.IsNullOrEmpty(code))
            {
                code = "0";
            }
            InputModel model = new InputModel()
            {
                code = code,
                token = GlobalClass.User.Token,
                scene = "6",//首页扫码
                way = way
            };

            // Scene "6"; returns 2 after showing the server message on failure, 1 when Operate is
            // "2", "50.1" or "50.2", and 0 otherwise.
            var result = dataService.OrderInput(model);
            if (result.Code != CodeType.Success)
            {
                ShowMessageParam messageParam = new ShowMessageParam(Lang.label_tips, result.Message, Lang.bt_ok, null, false, true);
                ShowMessage(messageParam);
                return 2;
            }
            else
            {
                if (result.Data.Operate == "2" || result.Data.Operate == "50.1" || result.Data.Operate == "50.2")
                {
                    return 1;
                }
            }
            return 0;
        }  
        #endregion
        public bool CanCloseDialog()
        {
            // The dialog can always be closed.
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Two member keys are read: "vipno" fills VipCode, while "value" together with
            // "categoryno" turns on jump mode and replaces VipCode.
            string vipno = parameters.GetValue<string>("value");
            string categoryno = parameters.GetValue<string>("categoryno");
            DataModel.OrderNo = parameters.GetValue<string>("orderno");
            DataModel.VipCode = parameters.GetValue<string>("vipno");
            // A non-blank order number switches the whole dialog into deduction mode.
            DataModel.IsBackChange = !string.IsNullOrWhiteSpace(DataModel.OrderNo);
            DataModel.IsVipFullPay = parameters.GetValue<bool>("isVipFullPay");
            upscene = parameters.GetValue<string>("upscene");
            if (string.IsNullOrEmpty(upscene))
            {
                upscene = "1";
            }

            // Jump mode needs both a member number and a category; without both, the dialog waits
            // for a manual search.
            if (!string.IsNullOrEmpty(vipno) && !string.IsNullOrEmpty(categoryno))
            {
                DataModel.IsJump = true;
                DataModel.VipCode = vipno;
                DataModel.VipCategoryNo = categoryno;
            }
            else
            {
                DataModel.IsJump = false;
            }
        }
    }
}
