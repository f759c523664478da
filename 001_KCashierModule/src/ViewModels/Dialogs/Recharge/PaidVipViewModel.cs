/*
 * Drives the cashier dialog for opening or renewing a paid membership. It loads the plans and
 * member details from the data service, lets the operator pick a plan by click, arrow keys or a
 * detail dialog, and runs payment. The dialog has two modes, held in
 * DataModel.IsRechargeListOperator: a plan-list mode, where selection and payment work, and a
 * query mode entered after a failed payment result, where the Enter button re-queries the recharge
 * instead. OnNavigatedTo stores the member code and recharge type that loading reads, so it should
 * run before LoadCommand. Loading and re-querying call the server on a worker task and apply
 * results on the UI dispatcher, while plan selection and payment call it synchronously.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Extensions;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Recharge;
using K.Core.Common;
using K.Core.Tools;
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
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs.Recharge
{
    /// <summary>
    /// 充值开通付费会员
    /// </summary>
    public class PaidVipViewModel : BaseViewModel, INavigationAware
    {
        private IDialogService dialogService;
        private IDataService dataService;
        /// <summary>
        /// Card device whose CloseAfter is called each time the dialog closes through Close.
        /// </summary>
        public ICardDeviceService cardService;
        /// <summary>
        /// Payment scene passed to the payment dialog; it defaults to "1" and OnNavigatedTo
        /// replaces it with the "upscene" navigation parameter when one is given.
        /// </summary>
        private string upscene = "1";

        public PaidVipModel DataModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand<object> LoadCommand { get; set; }
        public DelegateCommand ShowQueryVipCommand { get; set; }
        public DelegateCommand<object> SelectCommand { get; set; }
        public DelegateCommand<object> PageTurningCommand { get; set; }
        public DelegateCommand<object> ShowDetailCommand { get; set; }
        public DelegateCommand PayCommand { get; set; }

        /// <summary>
        /// Resolves the services and wires every command to its handler. DataModel is created
        /// before InitModelData because that method writes into it.
        /// </summary>
        public PaidVipViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            CloseCommand = new DelegateCommand(CloseWindow);
            LoadCommand = new DelegateCommand<object>(LoadData);
            ShowQueryVipCommand = new DelegateCommand(ShowQueryVip);
            SelectCommand = new DelegateCommand<object>(SelectItem);
            PageTurningCommand = new DelegateCommand<object>(PageTurning);
            ShowDetailCommand = new DelegateCommand<object>(ShowDetail);
            PayCommand = new DelegateCommand(Pay);
            DataModel = new PaidVipModel();
            InitModelData();
        }

        /// <summary>
        /// Close command handler; it passes false so the close event carries "TipsDialog#False"
        /// rather than the refresh flag.
        /// </summary>
        private void CloseWindow()
        {
            Close(false);
        }

        /// <summary>
        /// Runs on the UI dispatcher. In plan-list mode it closes at once. Otherwise it first asks
        /// the server to cancel the recharge and closes only if that succeeds or if the operator
        /// answers No in the warning dialog. The warning dialog is built from the response's title,
        /// message and button texts.
        /// </summary>
        private void Close(bool isRefresh = true)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (DataModel.IsRechargeListOperator)
                {
                    // The published string carries the refresh flag after '#', so the default true
                    // gives "TipsDialog#True".
                    eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>().Publish("TipsDialog#" + isRefresh);
                    return;
                }
                var response = this.dataService.RechargeCancel(GlobalClass.User.Token);
                if (response?.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>().Publish("TipsDialog#" + isRefresh);
                    return;
                }
                // Button texts are joined with '#' as cancel_text#ok; a null response leaves every
                // field empty.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=" + response?.Data?.title + "&message=" + response?.Data?.message + "&text=" + response?.Data?.cancel_text + "#" + response?.Data?.ok + "&logo=true"), o =>
                {
                    if (o.Result == ButtonResult.No)
                    {
                        eventAggregator.GetEvent<K.Core.Events.CloseViewEvent>().Publish("TipsDialog#" + isRefresh);
                    }
                });
            }));
            // Runs after the dispatcher block has returned, whichever branch it took, including
            // the branch that left the warning dialog open.
            cardService?.CloseAfter();
        }

        /// <summary>
        /// 页面模型初始化
        /// </summary>
        private void InitModelData()
        {
            // Screens wider than 1024 pixels get font size 30 and quick-select top 20; narrower
            // ones get 22 and 25.
            if (SystemParameters.PrimaryScreenWidth > 1024)
            {
                DataModel.TxtFontSize = 30;
                DataModel.QuickSelectCanvasTop = 20;
            }
            else
            {
                DataModel.TxtFontSize = 22;
                DataModel.QuickSelectCanvasTop = 25;
            }
        }
        /// <summary>
        /// 加载付费会员方案
        /// </summary>
        PaidVipView mainView;
        /// <summary>
        /// The command parameter is expected to be the PaidVipView; it is kept in mainView so
        /// UpdateListUI can bind the plan list to it. Before the request starts, member info,
        /// messages and icons are cleared and the loading indicator is shown. IsListError stays
        /// true until the plan list comes back successfully.
        /// </summary>
        private void LoadData(object obj)
        {
            mainView = obj as PaidVipView;
            PaidQueryModel query = new PaidQueryModel();
            query.token = GlobalClass.User.Token;
            query.recharge_type = DataModel.RechargeType;
            query.vip_no = DataModel.VipCode;
            DataModel.Vip = new QueryVip();
            DataModel.Msg = "";
            DataModel.ShowVipInfo = Visibility.Hidden;
            DataModel.ShowErrorIcon = Visibility.Hidden;
            DataModel.ShowPlanMsg = Visibility.Hidden;
            DataModel.ShowLoading = Visibility.Visible;
            DataModel.IsListError = true;
            // The plan request runs off the UI thread, and every change to DataModel after it is
            // marshalled back through the dispatcher.
            Task.Factory.StartNew(() =>
            {
                var response = dataService.GetPaidList(query);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DataModel.ShowLoading = Visibility.Hidden;
                    if (response?.Code == CodeType.Success)
                    {
                        DataModel.IsListError = false;
                        HandleData(response.Data);
                        // The plan the server marked as selected (is_select "1") supplies the
                        // initial plan name.
                        var model = DataModel.PaidTypeList?.FirstOrDefault(o => o.Check);
                        if (model != null)
                        {
                            DataModel.SelectPlanName = model.Plan_name;
                        }
                        UpdateVipInfo(response.Data);
                        // The button shows the response's total amount description with no error,
                        // which also enables it.
                        SetBtnText(response.Data.sum_amt_desc, false);
                    }
                    else
                    {
                        // Only the text before the first "{***}" marker is shown; for example
                        // "Plan closed{***}code 7" displays "Plan closed". Messages without the
                        // marker are shown whole.
                        DataModel.Msg = response?.Message?.Contains("{***}") == true ? response.Message.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : response?.Message;
                    }
                    // Runs on both success and failure, so the view's list is rebound either way.
                    UpdateListUI();
                }));
            });
        }
        /// <summary>
        /// Sets ItemsSource directly on the view's listpage control. It does nothing when
        /// LoadCommand was not given a PaidVipView.
        /// </summary>
        private void UpdateListUI()
        {
            if (mainView==null)
            {
                return;
            }
            mainView.listpage.ItemsSource = DataModel.PaidTypeList;
        }
        /// <summary>
        /// Turns each server plan into a PlusDataInfoModel and appends it to PaidTypeList; a null
        /// result adds nothing. The plan's Check flag, and the Check flag on each of its benefits
        /// and gifts, is true only when is_select is "1".
        /// </summary>
        private void HandleData(PaidQueryResultModel data)
        {
            if (data == null) return;
            foreach (var item in data.plus_items)
            {
                var model = new PlusDataInfoModel
                {
                    Row = item.row,
                    Name = item.name,
                    Plan_id = item.plan_id,
                    Plan_name = item.plan_name,
                    Price = item.price,
                    Org_price = item.org_price,
                    Check = item.is_select == "1",
                    Sum_amt_desc = item.sum_amt_desc,
                    Is_disable = item.is_disable
                };
                model.Benefits.Clear();
                if (item.benefits != null)
                {
                    // Benefits are capped at four entries plus "..." before being wrapped for
                    // display.
                    var list = CutList(item.benefits, 4).Select(o => new NameCheck { Name = o, Check = item.is_select == "1" }).ToList();
                    model.Benefits.AddRange(list);
                }
                model.Gifts.Clear();
                if (item.gifts != null)
                {
                    var list = CutList(item.gifts, 4).Select(o => new NameCheck { Name = o, Check = item.is_select == "1" }).ToList();
                    model.Gifts.AddRange(list);
                }
                DataModel.PaidTypeList.Add(model);
            }
            // Marks the final entry with IsLast; an empty list is left untouched.
            if (DataModel.PaidTypeList.Count > 0)
                DataModel.PaidTypeList[DataModel.PaidTypeList.Count - 1].IsLast = true;
        }
        /// <summary>
        /// 限制每条显示最大数量，超出部分以"..."表示
        /// </summary>
        /// <param name="srcList"></param>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        private List<string> CutList(List<string> srcList, int maxCount)
        {
            // When the list is within the limit, the same list instance is returned. Otherwise a
            // new list holds the first maxCount items plus "...", so 6 items with maxCount 4
            // become 5 entries.
            var resultList = srcList;
            if (srcList.Count > maxCount)
            {
                resultList = srcList.Take(maxCount).ToList();
                resultList.Add("...");
            }
            return resultList;
        }
        /// <summary>
        /// 选择列表的某一个方案
        /// </summary>
        /// <param name="obj"></param>
        private void SelectItem(object obj)
        {
            if (!DataModel.IsRechargeListOperator)
            {
                return;
            }
            if (obj is PlusDataInfoModel m)
            {
                DataModel.PaidTypeList.ForEach(o => { o.Check = false; });
                m.Check = true;
                foreach (var grade in DataModel.PaidTypeList)
                {
                    if (grade.Benefits != null)
                    {
                        if (grade.Plan_id == m.Plan_id)
                        {
                            grade.Benefits.ForEach(o => { o.Check = true; });
                        }
                        else
                        {
                            grade.Benefits.ForEach(o => { o.Check = false; });
                        }
                    }
                    if (grade.Gifts != null)
                    {
                        if (grade.Plan_id == m.Plan_id)
                        {
                            grade.Gifts.ForEach(o => { o.Check = true; });
                        }
                        else
                        {
                            grade.Gifts.ForEach(o => { o.Check = false; });
                        }
                    }
                }
                DataModel.SelectPlanName = m.Plan_name;
                bool planFailed = false;
                if (DataModel.Vip != null && !string.IsNullOrEmpty(DataModel.Vip.VipNo))
                {
                    SelectPlan();
                    // SelectPlan leaves EnterEnabled false only when the server rejected the plan,
                    // so this reads back its outcome.
                    planFailed = !DataModel.EnterEnabled;
                }
                SetBtnDisabled(m.Is_disable == "1" || planFailed);
            }
        }
        /// <summary>
        /// Copies the member returned by the server into a fresh QueryVip and stores the "_add"
        /// increments directly on DataModel. A null result or null vip leaves the current member
        /// unchanged.
        /// </summary>
        private void UpdateVipInfo(PaidQueryResultModel result)
        {
            var model = result?.vip;
            if (model != null)
            {
                QueryVip vip = new QueryVip();
                vip.AccountBalance = model.balance;
                DataModel.AccountBalanceAdd = model.balance_add;
                vip.CardNumber = model.card_number;
                vip.CategoryNo = model.category_no;
                vip.CategoryName = model.category_name;
                vip.Integral = model.integral;
                DataModel.IntegralAdd = model.integral_add;
                vip.Name = model.name;
                vip.RechargeBalance = model.recharge_balance;
                vip.Plus_expired_time_desc = model.plus_expired_time_desc;
                DataModel.RechargeBalanceAdd = model.recharge_balance_add;
                vip.GiftBalance = model.gift_balance;
                DataModel.GiftBalanceAdd = model.gift_balance_add;
                // The gift balance row is hidden only when both the balance and its increment are
                // empty or parse to zero or less. For example, "0" with "" hides it, while "0"
                // with "5" shows it. A non-empty value that is not a number keeps it visible.
                if ((string.IsNullOrEmpty(model.gift_balance) || (double.TryParse(model.gift_balance, out double giftBalance) && giftBalance <= 0))
                    && (string.IsNullOrEmpty(model.gift_balance_add) || (double.TryParse(model.gift_balance_add, out double addBalance) && addBalance <= 0)))
                {
                    DataModel.ShowGiftBalance = Visibility.Collapsed;
                }
                else
                {
                    DataModel.ShowGiftBalance = Visibility.Visible;
                }

                vip.Telephone = model.telephone;
                vip.VipNo = model.vip_no;
                vip.PreferentialStr = model.preferential;
                // Preferential strings are comma-separated; an empty string gives an empty list,
                // not a list with one empty entry.
                vip.Preferential = string.IsNullOrEmpty(vip.PreferentialStr) ? new List<string>() : vip.PreferentialStr.Split(',').ToList();
                vip.PlusPreferential = string.IsNullOrEmpty(model.plus_preferential) ? new List<string>() : model.plus_preferential.Split(',').ToList();
                vip.TotalCouponCountStr = model.coupon_num;
                DataModel.CouponsAdd = model.coupon_num_add;
                DataModel.Vip = vip;
            }
        }
        /// <summary>
        /// 设置按钮文字
        /// </summary>
        /// <param name="preText"></param>
        /// <param name="isError"></param>
        private void SetBtnText(string preText, bool isError)
        {
            if (!isError)
            {
                var btname = Controls.Properties.Lang.bt_open_immediately;
                if (DataModel.RechargeType == "4")
                {
                    btname = Controls.Properties.Lang.bt_immediate_renewal;
                }
                DataModel.EnterBtnText = GlobalClass.CurrencySymbol + preText + " " + btname;
                SetBtnDisabled(false);
            }
            else
            {
                SetBtnDisabled(true);
            }
        }
        /// <summary>
        /// 设置底部区域
        /// </summary>
        /// <param name="isDisabled"></param>
        private void SetBtnDisabled(bool isDisabled)
        {
            if (isDisabled)
            {
                DataModel.EnterEnabled = false;
                DataModel.EnterBackBrush = Application.Current.Resources["BlockSecondBackBrush"].ToString();
                DataModel.EnterForBrush = Application.Current.Resources["CommonDescBrush"].ToString();
            }
            else
            {
                DataModel.EnterEnabled = true;
                DataModel.EnterBackBrush = Application.Current.Resources["MainBtnBackBrush"].ToString();
                DataModel.EnterForBrush = Application.Current.Resources["CommonWhiteBrush"].ToString();
            }
        }

        /// <summary>
        /// 显示输入卡号
        /// </summary>
        private void ShowQueryVip()
        {
            if (DataModel.IsRechargeListOperator)
            {
                StartQueryVip(false);
            }
        }

        /// <summary>
        /// 开始查询会员
        /// </summary>
        /// <param name="isQuery"></param>
        private void StartQueryVip(bool isQuery = false)
        {
            dialogService.ShowDialog(nameof(QueryVipNewView), new DialogParameters($"code={DataModel.VipCode}&scene=3&isquery={isQuery}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    dr.Parameters.GetValue<string>("vipno");
                    var code = dr.Parameters.GetValue<string>("code");
                    DataModel.VipCode = code;
                }
            });
        }

        /// <summary>
        /// 选择方案
        /// </summary>
        public void SelectPlan()
        {
            RechargeRefreshModel model = new RechargeRefreshModel();
            var planInfo = DataModel.PaidTypeList?.FirstOrDefault(o => o.Check);
            model.token = GlobalClass.User.Token;
            model.plan_id = planInfo?.Plan_id;
            var response = dataService.PaidPlan(model);
            if (response?.Code == CodeType.Success)
            {
                UpdateVipInfo(response.Data);
                SetBtnText(planInfo?.Sum_amt_desc, false);
            }
            else
            {
                SetBtnText(planInfo?.Sum_amt_desc, true);
            }
        }
        /// <summary>
        /// 确认支付
        /// </summary>
        private void Pay()
        {
            if (!DataModel.IsRechargeListOperator)
            {
                RepeatQuery();
                return;
            }
            if (DataModel.EnterEnabled)
            {
                InputModel requestPayInfo = new InputModel();
                requestPayInfo.token = GlobalClass.User.Token;
                requestPayInfo.scene = "1";
                logger?.Info("-----------------PaidVipViewModel-------/order/pay/info");
                var response = dataService.PayInfo(requestPayInfo);
                if (response?.Code == CodeType.Success)
                {
                    // Stored globally so the payment dialog can display the coupon description.
                    GlobalClass.CouponDesc = response.Data?.coupon_pay_desc;
                    // The upscene value from navigation becomes this dialog's scene parameter.
                    dialogService.ShowDialog(nameof(RechargePaymentView), new DialogParameters("scene=" + upscene), dr =>
                    {
                        var result = dr.Parameters.GetValue<string>("result");
                        if (dr.Result == ButtonResult.Yes)
                        {

                            ShowPaySuccess(result);
                        }
                        else
                        {
                            DataModel.EnterEnabled = true;
                            // A non-empty result is treated as a serialized failed pay response.
                            // The dialog then switches to query mode with the fail icon and a
                            // "query again" button, so the next Pay call goes to RepeatQuery. An
                            // empty result only re-enables the button.
                            if (!string.IsNullOrEmpty(result))
                            {
                                // Called with false before deserializing; strings this class
                                // builds itself use true.
                                result = CommHelper.ReplaceOrRestoreExceptionString(result, false);
                                Response<PayDataModel> res = JsonConvert.DeserializeObject<Response<PayDataModel>>(result);
                                DataModel.Title = Controls.Properties.Lang.tip_member_query; // "查询会员";
                                DataModel.IsRechargeListOperator = false;
                                DataModel.ShowErrorIcon = Visibility.Visible;
                                DataModel.FailIcon = Application.Current.Resources["RechargeFail"].ToString();
                                DataModel.Msg = string.IsNullOrEmpty(res.Message) ? Controls.Properties.Lang.tip_network_lost : res.Message; // "收银台网络连接中断,但收银台已收款成功，请查询会员信息";
                                DataModel.EnterBtnText = Controls.Properties.Lang.bt_query_again; // "再次查询";
                                DataModel.EnterBackBrush = Application.Current.Resources["RechargeEnterSelectBackBrush"].ToString();
                                DataModel.EnterForBrush = Application.Current.Resources["RechargeEnterSelectForBrush"].ToString();
                            }
                        }
                    });
                }
                else if (response?.Code == CodeType.Cash)
                {
                    // Settles with a zero amount and an empty code under operate "99" and scene
                    // "1", with no payment dialog shown.
                    PayModel requestPay = new PayModel();
                    requestPay.token = GlobalClass.User.Token;
                    requestPay.operate = "99";
                    requestPay.scene = "1";
                    requestPay.amount = "0";
                    requestPay.code = "";
                    var cashResult = dataService.OrderPay(requestPay);
                    if (cashResult?.Code == CodeType.Success)
                    {
                        // Only a finished order ("1") opens the success dialog, with printing on;
                        // any other Finished value does nothing further.
                        if (cashResult.Data.Finished == "1")
                        {
                            var result = JsonConvert.SerializeObject(cashResult);
                            // Serialized and then passed through the helper with true, the same
                            // way RepeatQuery builds its success result.
                            result = CommHelper.ReplaceOrRestoreExceptionString(result, true);
                            ShowPaySuccess(result, true);
                        }
                    }
                    else if (cashResult != null && cashResult.Code == CodeType.Timeout)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_order_saving_fail}&message={cashResult?.Message}&text={Controls.Properties.Lang.bt_understand}" + "&EnterKeyText=Esc"), null);
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={cashResult?.Data?.title}&EnterKeyText=Esc&message={cashResult?.Message}&text={Controls.Properties.Lang.bt_understand}"), null);
                    }
                }
                else
                {
                    dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={response?.Message}"), null);
                }
            }
        }

        /// <summary>
        /// 重新查询
        /// </summary>
        private void RepeatQuery()
        {
            if (!DataModel.IsRechargeListOperator)
            {
                if (DataModel.ShowLoading == Visibility.Visible)
                {
                    return;
                }
                DataModel.ShowErrorIcon = Visibility.Hidden;
                DataModel.ShowLoading = Visibility.Visible;
                DataModel.Msg = "";
                // Resets the countdown value to 5 seconds before each query.
                DataModel.Second = 5;
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(1000).Wait();
                    var res = dataService.RechargeQuery(GlobalClass.User.Token);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataModel.ShowLoading = Visibility.Hidden;
                        // A successful query opens the success dialog, as the cash path does.
                        if (res?.Code == CodeType.Success)
                        {
                            var result = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(res), true);
                            ShowPaySuccess(result, true);
                        }
                        else
                        {
                            // A failed query keeps the dialog in query mode and shows the server
                            // message, which is empty when there is no response.
                            DataModel.ShowErrorIcon = Visibility.Visible;
                            DataModel.Msg = res?.Message;
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// 显示支付成功
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isPrint"></param>
        private void ShowPaySuccess(string value, bool isPrint = false)
        {
            DataModel.ShowInitLoading = Visibility.Visible;
            DataModel.EnterEnabled = false;
            DataModel.VipCode = "";
            DataModel.Vip = new QueryVip();
            DataModel.RechargeMoney = null;
            DataModel.GivingMoney = null;
            UpdateVipInfo(null);
            dialogService.ShowDialog(nameof(PaidVipSuccessView), new DialogParameters($"result={value}&isprint={isPrint}&showtimer={DataModel.IsJump}&type={DataModel.RechargeType}"), drr =>
            {
                if (drr.Result == ButtonResult.No)
                {
                    Close();
                }
                else if (drr.Result == ButtonResult.OK)
                {
                    Close();
                }
            });
        }

        /// <summary>
        /// 上下键切换选择方案
        /// </summary>
        /// <param name="obj"></param>
        private void PageTurning(object obj)
        {
            var planInfo = DataModel.PaidTypeList?.FirstOrDefault(o => o.Check);
            string turn = obj as string;
            if (turn != null && planInfo != null)
            {
                if (int.TryParse(planInfo.Row, out int curRow))
                {
                    bool isChange = false;
                    if (turn == "up")
                    {
                        if (curRow > 1)
                        {
                            curRow--;
                            isChange = true;
                        }
                    }
                    else if (turn == "down")
                    {
                        // The bound uses the list count, which assumes rows are numbered 1 to
                        // Count.
                        if (curRow < DataModel.PaidTypeList.Count)
                        {
                            curRow++;
                            isChange = true;
                        }
                    }
                    if (isChange)
                    {
                        var plusInfo = DataModel.PaidTypeList?.FirstOrDefault(o => o.Row == curRow.ToString());
                        if (plusInfo != null)
                        {
                            // Going through SelectItem keeps the server confirmation and the
                            // button state in step with keyboard navigation.
                            SelectItem(DataModel.PaidTypeList?.FirstOrDefault(o => o.Row == curRow.ToString()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 显示更多权益
        /// </summary>
        /// <param name="obj"></param>
        private void ShowDetail(object obj)
        {
            if (DataModel.IsRechargeListOperator)
            {
                if (obj is PlusDataInfoModel model)
                {
                    SelectItem(model);
                    dialogService.ShowDialog(nameof(PaidVipDetailView), new DialogParameters($"id=" + model.Plan_id + "&type=" + DataModel.RechargeType), dr =>
                    {
                        if (dr != null)
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                Pay();
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Returning false means this instance is never offered as the navigation target to reuse.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Reads the member code, recharge type and payment scene from navigation. IsJump is true
        /// when a code was supplied. The recharge type defaults to "3" (open) and the scene to "1".
        /// Only types "3" and "4" set a title.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            DataModel.VipCode = navigationContext.Parameters.GetValue<string>("code");
            DataModel.IsJump = !string.IsNullOrEmpty(DataModel.VipCode);
            DataModel.RechargeType = navigationContext.Parameters.GetValue<string>("type");
            upscene = navigationContext.Parameters.GetValue<string>("upscene");
            if (string.IsNullOrEmpty(upscene))
            {
                upscene = "1";
            }
            if (string.IsNullOrEmpty(DataModel.RechargeType))
            {
                DataModel.RechargeType = "3";
            }
            if (DataModel.RechargeType == "3")
            {
                DataModel.Title = Controls.Properties.Lang.label_open_a_paid_membership;
            }
            else if (DataModel.RechargeType == "4")
            {
                DataModel.Title = Controls.Properties.Lang.label_paid_membership_renewal;
            }
        }

        /// <summary>
        /// Handles a payment dialog result the same way as the callback inside Pay: Yes opens the
        /// success dialog, and a non-empty result otherwise switches the dialog into query mode.
        /// </summary>
        private void PayDialog_ConfirmCall(IDialogResult dr)
        {
            var result = dr.Parameters.GetValue<string>("result");
            if (dr.Result == ButtonResult.Yes)
            {

                ShowPaySuccess(result);
            }
            else
            {
                DataModel.EnterEnabled = true;
                // As in Pay, an empty result only re-enables the button, while a non-empty one is
                // deserialized to show its message.
                if (!string.IsNullOrEmpty(result))
                {
                    result = CommHelper.ReplaceOrRestoreExceptionString(result, false);
                    Response<PayDataModel> res = JsonConvert.DeserializeObject<Response<PayDataModel>>(result);
                    DataModel.Title = Controls.Properties.Lang.tip_member_query; // "查询会员";
                    DataModel.IsRechargeListOperator = false;
                    DataModel.ShowErrorIcon = Visibility.Visible;
                    DataModel.FailIcon = Application.Current.Resources["RechargeFail"].ToString();
                    DataModel.Msg = string.IsNullOrEmpty(res.Message) ? Controls.Properties.Lang.tip_network_lost : res.Message; // "收银台网络连接中断,但收银台已收款成功，请查询会员信息";
                    DataModel.EnterBtnText = Controls.Properties.Lang.bt_query_again; // "再次查询";
                    DataModel.EnterBackBrush = Application.Current.Resources["RechargeEnterSelectBackBrush"].ToString();
                    DataModel.EnterForBrush = Application.Current.Resources["RechargeEnterSelectForBrush"].ToString();
                }
            }
        }
    }
}
