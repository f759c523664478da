/*
 * Runs the checkout payment dialog: it loads the order's pay state from the data service, pages
 * the pay ways and the payments already taken, and routes typed input or a chosen pay way to its
 * flow, such as an order/pay call, a sub-dialog, the bank-card helper or the card-terminal
 * program. Each flow passes its server answer through shared handlers that refresh the lists,
 * settle failure prompts and call PayFinish once Finished is "1". PayFinish prints, speaks and
 * closes the dialog with the result. LoadView must run before anything that touches CurrentView.
 * Shared state lives in PaymentModel, _scene, VipNo, eventDic and the flag fields.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Nfc;
using Mapster;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class PaymentViewModel : BaseViewModel, IDialogAware
    {
        #region ********* Constructor

        /// <summary>
        /// Backend client for every order request in this class (OrderPay, OrderInput, OrderPrePay,
        /// OrderGetPay and the rest). Each call returns its response directly, and it runs off the
        /// UI thread only where the caller starts a task for it.
        /// </summary>
        IDataService dataService = null;
        object intput = null;
        /// <summary>
        /// Public so other code can reach it. CommonShowDialog and CommonShow do nothing while it
        /// is null, and then their callbacks never run.
        /// </summary>
        public IDialogService dialogService = null;
        /// <summary>
        /// Resolved under the registration name "Usb" rather than the default one. Printing in
        /// PayFinish goes through the Print object.
        /// </summary>
        private IPrinterService printerService = null;
        /// <summary>
        /// Voice prompts for loading, failures and finished payments. PayFinish falls back to the
        /// Speech prompt when this service is not launched.
        /// </summary>
        IVoiceService voiceService = null;
        /// <summary>
        /// Card reader that RunUnionPay closes before it starts the card-terminal program and
        /// reopens afterwards.
        /// </summary>
        public ICardDeviceService cardService = null;
        /// <summary>
        /// Tap-to-pay service. CallNfcCustomer starts a customer session on it each time the owed
        /// amount is refreshed while the order is unfinished.
        /// </summary>
        private readonly INfcService _nfcService;
        /// <summary>
        /// Plain success prompt, used by PayFinish only when the voice service is not launched and
        /// speakVoice is true.
        /// </summary>
        Speech speech = null;

        public PaymentViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            logger.Info("加载PaymentViewModel");
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printerService = containerExtension.Resolve<IPrinterService>("Usb");
            _nfcService = containerExtension.Resolve<INfcService>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            speech = containerExtension.Resolve<Speech>();
            cardService = containerExtension.Resolve<ICardDeviceService>();

            // Must exist before SubVipPay or ShowPayFail store subscription tokens; it keeps one
            // token per event.
            eventDic = new Dictionary<EventBase, SubscriptionToken>();
            // Any scanType other than "1", including a missing value, turns the delay on.
            IsScanDelay = ConfigHelper.ReadValue("scanType") != "1";
            // Created once here. LoadData and RefreshPay reset its contents instead of replacing
            // it, so view bindings to it stay valid.
            PaymentModel = new PaymentModel();

        }
        #endregion
        #region ********* Properties 属性

        public string Title { get { return "结算"; } }

        public PaymentModel PaymentModel { get; set; }
        /// <summary>
        /// When positive, LoadData copies it onto each parent PayWay's Width; zero keeps each
        /// item's own width. Child pays never get it.
        /// </summary>
        public double paywayWidth;

        /// <summary>
        /// 已经去会员充值界面了
        /// </summary>
        public bool IsRepayment;
        /// <summary>
        /// 会员不足自动全额支付时,肖查出的会员码
        /// </summary>
        public string _vipFullPayInputCode;

        /// <summary>
        /// Direction for keyboard navigation, "up" or "down", read by UpDownItemMethod and
        /// PayListPageUpdatedMethod. UpDownItemMethod clears it only after pressing a pager button,
        /// so a page change raised during that press still knows which way it moved.
        /// </summary>
        public string hotOperate;

        /// <summary>
        /// Copied from the "quickpay" dialog parameter and forwarded to the pay dialogs as
        /// quickpay; ClearData resets it.
        /// </summary>
        public bool VipQuickPay;

        /// <summary>
        /// Set when the operator declines VoucherPayFailView and the vouchers are dropped with
        /// operate "802". In Pay's "99"/"5" branch, a successful but unfinished result then closes
        /// the dialog instead of refreshing, and every branch there resets the flag.
        /// </summary>
        bool _isVoucherFailDelete;

        #endregion

        #region ********* Command 命令

        /// <summary>
        /// Each read builds a new Lazy and takes its Value at once, so every get of a command
        /// property returns a new DelegateCommand; the Lazy does not cache anything between reads.
        /// The same holds for all the command properties below.
        /// </summary>
        public DelegateCommand<PaymentView> LoadCmd
        {
            get { return new Lazy<DelegateCommand<PaymentView>>(() => { return new DelegateCommand<PaymentView>(LoadMethod); }).Value; }
        }

        public DelegateCommand CloseCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Close); }).Value; }
        }
        public DelegateCommand EditCommand
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(Edit); }).Value; }
        }
        public DelegateCommand<PayList> DeleteCommand
        {
            get { return new Lazy<DelegateCommand<PayList>>(() => { return new DelegateCommand<PayList>(DeletePay); }).Value; }
        }

        /// <summary>
        /// 微信付款码支付-用户输入密码完成
        /// </summary>
        public DelegateCommand UserPaySuccesCmd
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(UserPaySuccesMethod); }).Value; }
        }

        public DelegateCommand<PayList> SelectPayListCmd
        {
            get { return new Lazy<DelegateCommand<PayList>>(() => { return new DelegateCommand<PayList>(SelectPayListMethod); }).Value; }
        }
        public DelegateCommand<string> PayCommand
        {
            get { return new Lazy<DelegateCommand<string>>(() => { return new DelegateCommand<string>(Pay); }).Value; }
        }

        public DelegateCommand UpDownItemCmd
        {
            get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(UpDownItemMethod); }).Value; }
        }

        public DelegateCommand<FunctionEventArgs<int>> PageCmd
        {
            get { return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => { return new DelegateCommand<FunctionEventArgs<int>>(PageMethod); }).Value; }
        }

        public DelegateCommand<FunctionEventArgs<int>> PayListPageUpdatedCmd
        {
            get { return new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => { return new DelegateCommand<FunctionEventArgs<int>>(PayListPageUpdatedMethod); }).Value; }
        }

        public DelegateCommand<DiscountInfo> OrderOperateCommand
        {
            get { return new Lazy<DelegateCommand<DiscountInfo>>(() => { return new DelegateCommand<DiscountInfo>(OrderOperate); }).Value; }
        }

        #endregion

        #region ********* Method 方法
        /// <summary>
        /// Raised with No by Close, with Yes and the serialized result by PayFinish, and with a
        /// bare Yes when a voucher-fail delete leaves the order unfinished.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// The pay ways from the last first load. PaymentModel.PayWayList holds only the current
        /// page slice of them, and VipPay looks up the member pay way here.
        /// </summary>
        public List<PayWay> listPayWay = new List<PayWay>();
        /// <summary>
        /// The payment rows from the last refresh. PaymentModel.PayList is the current page slice
        /// of them.
        /// </summary>
        public List<PayList> listPayList = new List<PayList>();

        /// <summary>
        /// Member number passed to the pay dialogs as vipno. It is set from the dialog parameters,
        /// from QueryVipNewView or from typed input in VipPay, and cleared by ClearData.
        /// </summary>
        public string VipNo = string.Empty;
        /// <summary>
        /// Credit limit of the member looked up for pay way "90", forwarded as
        /// availablecreditlimit.
        /// </summary>
        public string AvailableCreditLimit = string.Empty;
        /// <summary>
        /// Scene sent with every order request; it is "0" unless OnDialogOpened receives another.
        /// It also picks the OrderInput scene ("2" only for "0", otherwise "5") and decides whether
        /// PayFinish publishes CleanInput (for "0" or "1").
        /// </summary>
        string _scene = "0";

        public bool IsScanDelay;

        /// <summary>
        /// Runs when the view loads: it sets language, layout and the waiting text, then measures
        /// the pay-way items. LoadView must have been called first, since RefreshPayWayUI reads
        /// CurrentView.
        /// </summary>
        void LoadMethod(PaymentView obj)
        {
            ReSetLang();
            // Pay ways run horizontally only on a 1920x1080 screen; LoadData uses the same test to
            // choose 5 columns instead of 4.
            PaymentModel.PayWayListOrientation = AutoControl.Is1920x1080() ? Orientation.Horizontal : Orientation.Vertical;
            PaymentModel.LoadStr = Lang.tip_pay_waiting___;
            RefreshPayWayUI();
        }

        /// <summary>
        /// Holds the named controls of the view that last called LoadView; it is null until then.
        /// </summary>
        private PayViewParts CurrentView;
        /// <summary>
        /// Replaces CurrentView, so the last view to call this is the one that later focus, paging
        /// and measuring calls act on.
        /// </summary>
        public void LoadView(UserControl obj)
        {
            CurrentView = new PayViewParts(obj);
        }

        /// <summary>
        /// 收款界面上本类用到的控件：结算收款（PaymentView）与储值收款（RechargePaymentView）里同名
        /// </summary>
        private class PayViewParts
        {
            public readonly ListBox paywaylist;
            public readonly CommonPagination comPagination;
            public readonly TextBoxEx txt;
            public readonly System.Windows.Threading.Dispatcher Dispatcher;

            /// <summary>
            /// FindName returns null for a missing name, which leaves that field null; an element
            /// of a different type makes the cast throw here.
            /// </summary>
            public PayViewParts(UserControl view)
            {
                paywaylist = (ListBox)view.FindName("paywaylist");
                comPagination = (CommonPagination)view.FindName("comPagination");
                txt = (TextBoxEx)view.FindName("txt");
                // Kept so that work started off the UI thread can be marshalled back, as
                // RefreshPayWayUI and PayFinish do.
                Dispatcher = view.Dispatcher;
            }
        }

        /// <summary>
        /// Sizes the pay-way tiles from the first generated container and flags tiles whose label
        /// wraps. It is queued at Render priority, so it runs after pending layout work; a
        /// container that is not generated yet comes back null and its item is skipped.
        /// </summary>
        private void RefreshPayWayUI()
        {
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                ListBoxItem lbi = CurrentView.paywaylist.GetChildObject<ListBoxItem>("");

                if (lbi != null)
                {
                    // 14 is taken off both sizes: for a container 120 by 80, the item size becomes
                    // 106 by 66.
                    PaymentModel.PayWayItemWidth = lbi.ActualWidth - 14;
                    PaymentModel.PayWayItemHeight = lbi.ActualHeight - 14;
                }
                // Indexes PaymentModel.PayWayList with the ListBox index, so both must hold the
                // same page of items.
                for (int i = 0; i < CurrentView.paywaylist.Items.Count; i++)
                {
                    ListBoxItem t = CurrentView.paywaylist.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                    if (t != null)
                    {
                        TextBlock _txt = t.GetChildObject<TextBlock>("txt");
                        if (_txt != null)
                        {
                            // A label taller than 50 turns on the icon for that pay way; nothing
                            // here turns it back off.
                            if (_txt.ActualHeight > 50)
                            {
                                PaymentModel.PayWayList[i].IsShowPayIcon = true;
                            }
                        }
                    }
                }

            }),System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// Resets the dialog, asks the server for the pay state with operate "100" and rebuilds
        /// everything from the answer. With isFirstLoad it also rebuilds the discount bar and the
        /// pay-way pages, and it plays the entry voice when isSpeech is set; OrderPrePay and
        /// PayCalBack reload with isSpeech false. The customer display and the quick keys are
        /// updated whether or not the call succeeds.
        /// </summary>
        public void LoadData(bool isFirstLoad = true, bool isSpeech = true)
        {
            PaymentModel.ShowWait = false;
            PaymentModel.ShowLoadingVis = false;
            PaymentModel.ShowVipPayLoadVis = false;
            PaymentModel.IsShowDefaultPayDesc = true;
            PaymentModel.CurrentPayWayPage = 1;
            PaymentModel.TotalPayWayPage = 1;
            PaymentModel.CurrentPayListPage = 1;
            PaymentModel.TotalPayListPage = 1;

            // These clears run before the request, so with isFirstLoad false the pay-way page and
            // the discount bar stay empty; only the first-load branch fills them again.
            PaymentModel.PayWayList?.Clear();
            PaymentModel.PayList?.Clear();
            PaymentModel.OrderDiscounts.Clear();

            PaymentModel.CurrAmtNotify = "";
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
            IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
            IsTouchMode = GlobalClass.OperateMode == OperateModeEnum.TouchMode;
            PayModel payModel = new PayModel();
            payModel.token = GlobalClass.User.Token;
            payModel.operate = "100";
            payModel.scene = _scene;
            // Bank-card payment joins the request only when UnionPayCode is configured; an empty
            // or missing value sends "0".
            if (String.IsNullOrEmpty(ConfigHelper.ReadValue("UnionPayCode")))
            {
                ///是否参与刷卡请求
                payModel.is_bank_pay = "0";
            }
            else
            {
                payModel.is_bank_pay = "1";
            }
            Response<PayDataModel> result = dataService.OrderPay(payModel);

            if (result?.Code == CodeType.Success)
            {
                // The second screen gets the raw server data before any local state is updated.
                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                // RegexStr limits what the input box accepts. cash_mode "0" allows two decimals,
                // "1" one decimal and "2" whole numbers, and each also accepts "#" followed by
                // digits. For example, "12.34" passes mode "0" but not "1", and "12.5" passes
                // both. An unknown cash_mode keeps the previous RegexStr; an empty one falls back
                // to the two-decimal pattern.
                if (!string.IsNullOrEmpty(result.Data.cash_mode))
                {
                    switch (result.Data.cash_mode)
                    {
                        case "0":
                            PaymentModel.RegexStr = @"^([0-9]{1,}$)|^([0-9]{1,}(\.)$)|^([0-9]{1,}(\.[0-9]{1,2})$)|^([#]{1}$)|([#][0-9]*$)";
                            break;
                        case "1":
                            PaymentModel.RegexStr = @"^([0-9]{1,}$)|^([0-9]{1,}(\.)$)|^([0-9]{1,}(\.[0-9]{1,1})$)|^([#]{1}$)|([#][0-9]*$)";
                            break;
                        case "2":
                            PaymentModel.RegexStr = @"^([0-9]*$)|^([#]{1}$)|^([#][0-9]*$)";
                            break;
                    }

                }
                else
                {
                    PaymentModel.RegexStr = @"^([0-9]{1,}$)|^([0-9]{1,}(\.)$)|^([0-9]{1,}(\.[0-9]{1,2})$)|^([#]{1}$)|^([#][0-9]*$)";
                }
                // OweAmt drives every nothing-left-to-pay check in this class. Input is prefilled
                // from curr_amt and is what Pay sends next.
                PaymentModel.WaitAmt = result.Data.Wait_amt;
                PaymentModel.OweAmt = result.Data.Dibs_amt;
                PaymentModel.Input = result.Data.curr_amt;
                PaymentModel.PayFailMessage = result.Data.pay_fail_message;
                PaymentModel.PayFailQuickkey = result.Data.pay_fail_quick_key;
                PaymentModel.PayFailOperate = result.Data.pay_fail_operate;
                PaymentModel.Order_id = result.Data.Order_id;
                PaymentModel.VoiceType = result.Data.voice_type;
                double oweAmt;
                if (isFirstLoad)
                {
                    listPayWay?.Clear(); ;
                    if (isSpeech)
                    {
                        LoadVoice(PaymentModel.VoiceType);
                    }
                    // With order discounts present, the discount bar is shown and the payment list
                    // pages by 4 rows instead of 5; RefreshPay repeats the same rule.
                    if (result.Data?.order_discounts?.Count > 0)
                    {
                        foreach (var item in result.Data?.order_discounts)
                        {
                            PaymentModel.OrderDiscounts.Add(new DiscountInfo()
                            {
                                DiscountAmt = item.discount_amt,
                                DiscountName = item.discount_name,
                                ShowDiscountName = item.show_discount_name,
                                DiscountNo = item.discount_no,
                                QuickKey = item.quick_key,
                                // An applied discount (a nonzero amount) is cancelled when chosen again.
                                IsCheck = decimal.TryParse(item.discount_amt, out var applied) && applied != 0
                            });
                        }

                        PaymentModel.IsShowOrderOperte = true;
                        PaymentModel.PagePayListSize = 4;
                    }
                    else
                    {
                        PaymentModel.IsShowOrderOperte = false;
                        PaymentModel.PagePayListSize = 5;
                    }
                    // Builds one PayWay per server pay way. Shortcut keys are kept only when
                    // shortcuts are on, the flags are true only for the exact string "1", and
                    // coupon management is forced to "0" in return mode.
                    foreach (PayWayModel item in result.Data.pay_ways)
                    {
                        PayWay payWay = new PayWay
                        {
                            pay_no = item.pay_no,
                            pay_name = item.pay_name,
                            quick_key = GlobalClass.IsOpenShortKey == true ? item.quick_key : "",
                            PayType = PaymentHelper.GetPayTypeByNo(item.pay_no),
                            is_vip = !string.IsNullOrEmpty(item.is_vip) && item.is_vip == "1" ? true : false,
                            IsCustomer = !string.IsNullOrEmpty(item.is_customize) && item.is_customize == "1" ? true : false,
                            IsCardTicketNumber = !string.IsNullOrEmpty(item.is_card_ticket_number) && item.is_card_ticket_number == "1" ? true : false,
                            vip_pay_mode = item.vip_pay_mode,
                            is_coupon = item.is_coupon,
                            is_coupon_manage = GlobalClass.IsReturnType == true ? "0" : item.is_coupon_manage,
                            custom_pay_type = item.custom_pay_type,
                            is_only_scan = item.is_only_scan
                        };
                        if (paywayWidth > 0)
                        {
                            payWay.Width = paywayWidth;
                        }

                        if (item.child_pay != null && item.child_pay.Any())
                        {
                            GetChildPay(item.child_pay, payWay);
                        }

                        listPayWay.Add(payWay);
                        // Each member pay way overwrites the global member-pay password, so when
                        // there are several, the last one in the list wins.
                        if (payWay.is_vip == true)
                        {
                            GlobalClass.VipPayPwd = item.vip_pay_pwd;
                        }
                    }
                    // The page size drops by one once the pay ways overflow a single page. At
                    // 1920x1080, 10 fit on one page, but 12 pay ways page by 9, giving (12 + 9 -
                    // 1) / 9 = 2 pages holding 9 and 3. On other screens 8 fit, and 9 pay ways
                    // page by 7 into 2 pages.
                    if (listPayWay.Count > 0)
                    {
                        if (AutoControl.Is1920x1080())
                        {
                            PaymentModel.PagePayWayColumn = 5;
                            PaymentModel.PagePayWaySize = listPayWay.Count > 10 ? 9 : 10;
                        }
                        else
                        {
                            PaymentModel.PagePayWayColumn = 4;
                            PaymentModel.PagePayWaySize = listPayWay.Count > 8 ? 7 : 8;
                        }

                        PaymentModel.TotalPayWayPage = (listPayWay.Count + PaymentModel.PagePayWaySize - 1) / PaymentModel.PagePayWaySize;
                        PaymentModel.PayWayList = new ObservableCollection<PayWay>(listPayWay?.Skip((PaymentModel.CurrentPayWayPage - 1) * PaymentModel.PagePayWaySize).Take(PaymentModel.PagePayWaySize));
                    }
                }



                // Count >= 0 holds for any list, so only a null List skips RefreshPay, whose loop
                // would otherwise fail to enumerate it.
                if (result.Data.List != null && result.Data.List.Count >= 0)
                {
                    RefreshPay(result.Data);
                }
                // When nothing is left to pay (zero or negative), the order settles at once; Pay
                // then sends operate "99". Pay ignores the call while any wait flag is up.
                if (double.TryParse(PaymentModel.OweAmt, out oweAmt) && oweAmt <= 0)
                {
                    Pay("0");
                }
                // Starts or refreshes a tap-to-pay session for the new owed amount;
                // CallNfcCustomer skips finished orders.
                CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
            }
            else
            {
                PaymentModel.PaidAmt = "0.00";
                // Server messages may carry a "{!}" marker, which is stripped before display here
                // and in the other failure tips.
                string message = result?.Message?.Replace("{!}", "");
                // CommonShow opens the tip without blocking, so LoadData carries on to update the
                // display and the quick keys.
                CommonShow("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                    + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
            // Print is resolved from the container on each call. After a failed load, WaitAmt
            // still holds its earlier value and is shown on the customer display.
            containerExtension.Resolve<Print>().CustomDisplay(PaymentModel.WaitAmt, "", "", "", "", "", "TOTAL");
            UpdateQuickKey();
        }

        /// <summary>
        /// obj.Info is the 1-based page number: page 2 with 9 per page skips 9 and takes the next
        /// 9. Tile sizes are measured again because new containers are generated.
        /// </summary>
        void PageMethod(FunctionEventArgs<int> obj)
        {
            PaymentModel.PayWayList = new ObservableCollection<PayWay>(listPayWay?.Skip((obj.Info - 1) * PaymentModel.PagePayWaySize).Take(PaymentModel.PagePayWaySize));
            RefreshPayWayUI();
        }

        /// <summary>
        /// Moves the highlighted payment row one step for the keyboard. Within a page only the
        /// index changes. On the top row of a page after the first, it presses the pager's previous
        /// button; on the last row before the last page, the next button. PayListPageUpdatedMethod
        /// then places the highlight.
        /// </summary>
        void UpDownItemMethod()
        {
            if (hotOperate == "up")
            {
                if (PaymentModel.SelectPayListIndex - 1 >= 0)
                {
                    PaymentModel.SelectPayListIndex = PaymentModel.SelectPayListIndex - 1;
                    PaymentModel.PayList?.ForEach(p => { p.IsSelect = false; });
                    PaymentModel.PayList[PaymentModel.SelectPayListIndex].IsSelect = true;
                }
                else if (PaymentModel.SelectPayListIndex == 0 && CurrentView.comPagination.Visibility == Visibility.Visible && CurrentView.comPagination.PageIndex > 1)
                {
                    CurrentView.comPagination.ButtonPrev_OnClick(null, null);
                }
            }
            else if (hotOperate == "down")
            {
                // If PayList is null, the lifted comparison is false and nothing moves.
                if ((PaymentModel.SelectPayListIndex + 1) <= (PaymentModel.PayList?.Count - 1) && CurrentView.comPagination.PageIndex <= PaymentModel.TotalPayListPage)
                {
                    PaymentModel.SelectPayListIndex = PaymentModel.SelectPayListIndex + 1;
                    PaymentModel.PayList?.ForEach(p => { p.IsSelect = false; });
                    PaymentModel.PayList[PaymentModel.SelectPayListIndex].IsSelect = true;
                }
                else if (PaymentModel.SelectPayListIndex == (PaymentModel.PayList?.Count - 1) && CurrentView.comPagination.Visibility == Visibility.Visible && CurrentView.comPagination.PageIndex < PaymentModel.TotalPayListPage)
                {
                    CurrentView.comPagination.ButtonNext_OnClick(null, null);
                }
            }
            hotOperate = "";
            // The view binds the list's SelectedItem to SelectPayListItem, so it follows the moved
            // highlight.
            PaymentModel.EditName = PaymentModel.SelectPayListItem.Pay_name;
        }
        /// <summary>
        /// Shows the page the pager asked for and picks its highlighted row. Moving up lands on the
        /// last row, because the earlier page is full: with 4 per page, pressing up on row 0 of
        /// page 2 shows rows 0 to 3 of page 1 and highlights row 3. Moving down and paging with the
        /// mouse land on row 0.
        /// </summary>
        void PayListPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // With no payments there is nothing to page or highlight, and the indexing at the end
            // would throw.
            if (listPayList?.Count <= 0)
            {
                return;
            }
            // Clears the highlight on the outgoing page's rows before the collection is replaced.
            PaymentModel.PayList?.ForEach(p => { p.IsSelect = false; });
            PaymentModel.PayList = new ObservableCollection<PayList>(listPayList?.Skip((obj.Info - 1) * PaymentModel.PagePayListSize).Take(PaymentModel.PagePayListSize));
            if (hotOperate == "up")
            {
                PaymentModel.SelectPayListIndex = PaymentModel.PagePayListSize - 1;
            }
            else if (hotOperate == "down")
            {
                PaymentModel.SelectPayListIndex = 0;
            }
            else
            {
                PaymentModel.SelectPayListIndex = 0;
            }
            PaymentModel.PayList[PaymentModel.SelectPayListIndex].IsSelect = true;
        }
        void SelectPayListMethod(PayList obj)
        {
            // The selected item is set directly; the view's binding moves SelectPayListIndex with it.
            PaymentModel.PayList?.ForEach(p => { p.IsSelect = false; });
            obj.IsSelect = true;
            PaymentModel.SelectPayListItem = obj;
        }
        /// <summary>
        /// 加载语音
        /// </summary>
        /// <param name="voiceType"></param>
        public void LoadVoice(string voiceType)
        {
            try
            {
                // Only "0" and "1" have a prompt. Any other type, an empty one or a voice service
                // that is not launched stays silent, and any exception is logged instead of
                // breaking the load.
                if (voiceService.IsLaunch() && !String.IsNullOrEmpty(voiceType))
                {
                    logger?.Info("准备播放语音文件类型：" + voiceType);

                    switch (voiceType)
                    {
                        case "0":
                            voiceService?.Speaking(VoiceEnum.Fig_gz_030);
                            break;
                        case "1":
                            voiceService?.Speaking(VoiceEnum.FIG_GZ_025);
                            break;
                    }
                }
            }
            catch (Exception Ex)
            {
                logger?.Info("首次进入支付页语音播报提示错误：" + Ex.Message);
            }
        }
        /// <summary>
        /// 添加子支付方式
        /// </summary>
        /// <param name="ChildPaysList">结算接口响应子支付集合</param>
        /// <param name="payway">主支付方式实体</param>
        void GetChildPay(List<PayWayModel> ChildPaysList, PayWay payway)
        {
            // Cleared first, so a pay way built again from a new response keeps no older children.
            // Child pays copy fewer fields than their parent: no width, vip pay mode, custom pay
            // type, card-ticket flag or scan flag.
            payway.ChildPay.Clear();
            foreach (var item in ChildPaysList)
            {
                PayWay ChildPay = new PayWay
                {
                    pay_no = item.pay_no,
                    pay_name = item.pay_name,
                    quick_key = GlobalClass.IsOpenShortKey == true ? item.quick_key : "",
                    PayType = PaymentHelper.GetPayTypeByNo(item.pay_no),
                    is_vip = !string.IsNullOrEmpty(item.is_vip) && item.is_vip == "1" ? true : false,
                    IsCustomer = !string.IsNullOrEmpty(item.is_customize) && item.is_customize == "1" ? true : false,
                    is_coupon = item.is_coupon,
                    is_coupon_manage = GlobalClass.IsReturnType == true ? "0" : item.is_coupon_manage
                };
                payway.ChildPay.Add(ChildPay);
            }
        }

        /// <summary>
        /// Toggles edit mode for the payment list; it is ignored while a payment is waiting.
        /// Entering edit mode with payments present highlights the first row and shows its edit
        /// name; leaving it does not touch the highlight. DeletePay calls this to leave edit mode
        /// before deleting. Focus returns to the input box either way.
        /// </summary>
        void Edit()
        {
            if (PaymentModel.ShowWait)
                return;
            PaymentModel.IsEdit = !PaymentModel.IsEdit;

            if (PaymentModel.IsEdit && PaymentModel.PayList != null && PaymentModel.PayList.Count > 0)
            {
                PaymentModel.PayList?.ForEach(p => { p.IsSelect = false; });
                PaymentModel.SelectPayListIndex = 0;
                PaymentModel.PayList[PaymentModel.SelectPayListIndex].IsSelect = true;
                PaymentModel.EditName = GetModifyEditName(PaymentModel.PayList[0]);
            }
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }

        /// <summary>
        /// Asks the server to leave payment with operate "200" and closes only when the server
        /// agrees; it is blocked while a payment or member wait overlay is shown. On success,
        /// member state is cleared, the cart is refreshed, the dialog closes with No and the AliPay
        /// service event is told to close. On failure a modal tip is shown and the dialog stays
        /// open.
        /// </summary>
        void Close()
        {
            if (PaymentModel.ShowWait || PaymentModel.ShowVipPayLoadVis)
                return;

            PayModel payModel = new PayModel();
            payModel.token = GlobalClass.User.Token;
            payModel.operate = "200";
            payModel.scene = _scene;
            var value = dataService.OrderPay(payModel);
            if (value?.Code == CodeType.Success)
            {
                ClearData();
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                RequestClose?.Invoke(new DialogResult(ButtonResult.No));
                eventAggregator.GetEvent<AliPayServiceOperateEvent>().Publish(AliPayOperateType.Close);
            }
            else
            {
                string message = value?.Message?.Replace("{!}", "");
                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                    + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
        }

        (string target, bool isNeedInput) GetPayWayTarget(PayWay pw)
        {
            // Picks the sub-dialog name for a pay way and whether it needs text input;
            // selectPayWay passes both on as the target and isEnglish parameters. For example, a
            // voucher pay way gives ("VoucherPayDialog", true), a bank pay way other than "50.1"
            // or "50.2" falls back to "CustomPayDialog", and a gift pay way needs input only when
            // is_coupon_manage is "1" or "2".
            string target = "CustomPayDialog";
            bool isNeedInput = false;
            switch (pw.PayType)
            {
                case PayType.Custom:
                    // A custom pay way with both the customer and card-ticket flags, or with any
                    // custom_pay_type, uses the ticket dialog.
                    if ((pw.IsCustomer && pw.IsCardTicketNumber) || !string.IsNullOrEmpty(pw.custom_pay_type))
                    {
                        target = "CustomTicketPayDialog";
                        isNeedInput = false;
                    }
                    break;
                case PayType.Bank:
                    if (pw.pay_no == "50.2" || pw.pay_no == "50.1")
                    {
                        target = "BankPayDialog";
                    }
                    break;
                case PayType.Gift:
                    target = "GfitPayDialog";
                    if (!string.IsNullOrEmpty(pw.is_coupon_manage))
                    {
                        if (pw.is_coupon_manage == "1" || pw.is_coupon_manage == "2")
                        {
                            isNeedInput = true;
                        }
                    }
                    break;
                case PayType.Voucher:
                    target = "VoucherPayDialog";
                    isNeedInput = true;
                    break;
                case PayType.Tiktok:
                    target = "TikTokPayDialog";
                    break;
                case PayType.XDD:
                    target = "XddPayDialog";
                    break;
                case PayType.Multicurrency:
                    target = "MultiCurrencyDialog";
                    break;
                default:
                    target = "CustomPayDialog";
                    break;
            }
            return (target, isNeedInput);
        }

        /// <summary>
        /// Returns the operator's permission for operate_type, or null when the request fails,
        /// which is logged. GoToRecharge treats null as refused.
        /// </summary>
        UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            UserPowerModel userPowerModel = null;

            Response<UserPowerModel> res = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (res is not null && res.Code == CodeType.Success)
            {
                userPowerModel = res?.Data;
            }
            else
            {
                logger?.Info("PaymentViewModel获取用户权限失败：" + res?.Message);

            }
            return userPowerModel;
        }

        /// <summary>
        /// 预支付
        /// </summary>
        /// <param name="pw"></param>
        /// <returns></returns>
        public OrderPrePayModel OrderPrePay(PayWay pw)
        {
            // Sends the pre-pay request for a pay way and returns what selectPayWay needs:
            // IsPrePaySuccess, IsNeedPrePayAgain and the raw response. On success, gift pay ways
            // also store the gift amount. A member credit-limit answer asks the operator to
            // recharge or pay in full. Any other answer shows a failure tip and leaves
            // IsPrePaySuccess false.
            OrderPrePayModel prePayModel = new OrderPrePayModel();
            logger?.Info("预支付:" + pw.pay_name);
            PrePayModel prePayReq = new PrePayModel(GlobalClass.User.Token, pw.pay_no, "1", _scene);
            var resultPrePay = dataService.OrderPrePay(prePayReq);
            prePayModel.PrePayResult = resultPrePay;
            switch (resultPrePay?.Code)
            {
                case CodeType.Success:
                    if (pw.PayType == PayType.Gift)
                    {
                        PaymentModel.GiftAmt = resultPrePay.Data?.amount;
                    }
                    prePayModel.IsPrePaySuccess = true;
                    break;
                case CodeType.VIPPaymentCreditLimit:
                    // Each text falls back to a local default when the server leaves it empty; the
                    // cancel button defaults to the pay way name followed by the payment label.
                    var title = string.IsNullOrEmpty(resultPrePay.Data?.Title) ? Lang.label_tips : resultPrePay.Data?.Title;
                    var message = string.IsNullOrEmpty(resultPrePay.Data?.Message) ? resultPrePay.Message : resultPrePay.Data?.Message;
                    var ok = string.IsNullOrEmpty(resultPrePay.Data?.Ok) ? Lang.label_member_recharge : resultPrePay.Data?.Ok;
                    var cancel_text = string.IsNullOrEmpty(resultPrePay.Data?.CancelText) ? pw.pay_name + " " + Lang.tip_payment : resultPrePay.Data?.CancelText;

                    // Ok button action: opens the member recharge flow, and its result is what the
                    // message box gets back.
                    Func<bool> gotoRecharge = () =>
                    {
                        var vipNo = resultPrePay.Data?.VipNo;
                        return GoToRecharge(vipNo, resultPrePay.Data?.VipClsNo);
                    };

                    // Cancel or Save action: switches the order to full pay. On success the pay
                    // state has changed, so IsNeedPrePayAgain makes selectPayWay pre-pay again; on
                    // failure a tip is shown. It returns true either way.
                    Func<bool> vipFullPay = () =>
                    {
                        FullPayModel fullPayModel = new FullPayModel(GlobalClass.User.Token);
                        var result = dataService.OrderFullPay(fullPayModel);
                        if (result?.Code != CodeType.Success)
                        {
                            CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            logger?.Info("会员全额支付失败:" + resultPrePay?.Message + "结束");
                        }
                        else
                        {
                            prePayModel.IsNeedPrePayAgain = true;
                            prePayModel.IsPrePaySuccess = true;
                        }
                        return true;
                    };

                    // With an Ok text, the box offers recharge and full pay, with F1 as the quick
                    // key; without one, it offers full pay only. A Cancel result stops the
                    // selection with IsPrePaySuccess false.
                    if (!string.IsNullOrEmpty(resultPrePay.Data?.Ok))
                    {
                        var showMessageParam = new ShowMessageParam(title, message, ok, cancelText: cancel_text, null, QuickKey.NewF1());
                        showMessageParam.AddFunc(ShowMessageFuncEnum.Ok, gotoRecharge);
                        showMessageParam.AddFunc(ShowMessageFuncEnum.Cancel, vipFullPay);
                        var showMessageResult = ShowMessage(showMessageParam);

                        if (showMessageResult.Result == ButtonResult.Cancel)
                        {
                            prePayModel.IsPrePaySuccess = false;
                            return prePayModel;
                        }
                    }
                    else
                    {
                        var showMessageParam = new ShowMessageParam(title, message, saveText: cancel_text, QuickKey.NewF1(), true, true);
                        showMessageParam.AddFunc(ShowMessageFuncEnum.Save, vipFullPay);
                        var showMessageResult = ShowMessage(showMessageParam);

                        if (showMessageResult.Result == ButtonResult.Cancel)
                        {
                            prePayModel.IsPrePaySuccess = false;
                            return prePayModel;
                        }
                    }
                    // Reloads the pay state without voice after a recharge or a full pay. After a
                    // recharge, IsPrePaySuccess is still false, so selectPayWay stops here; only a
                    // successful full pay continues.
                    LoadData(true, false);
                    break;
                default:
                    CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                       + resultPrePay?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    logger?.Info("预支付失败:" + resultPrePay?.Message + "结束");
                    break;
            }
            logger?.Info("预支付:" + pw.pay_name + "结束");
            return prePayModel;
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="obj"></param>
        public void selectPayWay(object obj, bool isScan = false)
        {
            // Handles a click on a pay way: pre-pay, special cases by pay number, then the pay
            // dialog and PayAfter on its result. An argument that is not a PayWay, including null
            // from VipPay when no member pay way exists, is ignored. When nothing is owed, it goes
            // straight to Pay("0") instead of a dialog.
            if (obj is not PayWay pw)
                return;
            logger?.Info("PaymentViewModel-选择支付方式:" + pw.pay_name + ",尚欠:" + PaymentModel.OweAmt);
            // Member wait messages stay hidden until ShowPayFail sets this flag again.
            IsRepayment = false;
            var prePayModel = OrderPrePay(pw);


            if (prePayModel.IsPrePaySuccess == false)
            {
                return;
            }
            // The second pre-pay's response replaces the first, so its pay_amt, is_show_pay_amt
            // and pay_list feed the dialog parameters below.
            if (prePayModel.IsNeedPrePayAgain)
            {
                prePayModel = OrderPrePay(pw);

            }
            //银联特殊处理
            if (pw.PayType == PayType.STLPay)
            {
                RunUnionPay(PaymentModel.OweAmt);
                return;
            }
            if (double.TryParse(PaymentModel.OweAmt, out var _owweAmt) && _owweAmt <= 0)
            {
                Pay("0");
            }
            else
            {
                var bt = GetPayWayTarget(pw);
                string target = bt.target;
                bool isNeedInput = bt.isNeedInput;
                // Most pay ways open the generic base dialog, with the real dialog name passed as
                // target. "31" and "100" open their target directly, "90" opens the debt view and
                // member pay ways open the member view, each later rule overriding the earlier
                // ones.
                string dialogName = "CommonBaseDialog";

                if (pw.pay_no == "50.1")
                {
                    // Unless the pre-pay asks to show the pay amount, "50.1" pays the whole owed
                    // amount at once with no code; practice mode refuses it.
                    if (prePayModel?.PrePayResult?.Data?.is_show_pay_amt != "1")
                    {
                        if (ResoucesHelper.IsPracticeModel())
                        {
                           
                            CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                + Lang.tip_does_not_support_practice + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            return;
                        }

                        UnionPay("", PaymentModel.OweAmt, pw.pay_no);
                        return;
                    }
                }
                if (pw.pay_no == "31" || pw.pay_no == "100")
                {
                    dialogName = target;
                }
                if (pw.pay_no == "90")
                {
                    // Only a Yes from the member lookup sets this; closing the lookup any other
                    // way ends the selection. The lookup's JSON "value" supplies the member number
                    // and the credit limit.
                    bool isRetrun = false;
                    if (ResoucesHelper.IsPracticeModel())
                    {
                        
                        CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + Lang.tip_does_not_support_practice + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        return;
                    }
                    dialogService.ShowDialog(nameof(QueryVipNewView), new DialogParameters("scene=11"), (dr) =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            isRetrun = true;
                            QueryVip vipResult = JsonConvert.DeserializeObject<QueryVip>(dr.Parameters.GetValue<string>("value"));
                            VipNo = vipResult?.VipNo;
                            AvailableCreditLimit = vipResult?.AvailableCreditLimit;//信用额度
                            dialogName = "VipDebtPendingView";
                        }
                    });
                    if (!isRetrun)
                        return;
                }
                // A member pay way opens PayVipView, overriding any dialog chosen above.
                if (pw.is_vip)
                {
                    dialogName = "PayVipView";
                }

                // Gift pay ways offer the gift amount from the pre-pay instead of the owed amount.
                string amt = PaymentModel.OweAmt;
                if (pw.PayType == PayType.Gift)
                {
                    amt = PaymentModel.GiftAmt;
                }
                logger.Info("PayMent支付结算页面场景值：" + _scene);
                string isRetrunType = GlobalClass.IsReturnType ? "1" : "0";
                string childPayItems = string.Empty;
                if (pw.ChildPay.Any())
                {
                    //Json传递到单据时导致部分特殊符号丢失
                    childPayItems = JsonConvert.SerializeObject(pw.ChildPay);//Pay的child_pay字段，在获取支付方式列表时就有数据了，直接传过去了，由单据类接收自行处理，不再依赖支付页
                    // Passing true escapes the text; the false form, used on results elsewhere in
                    // this class, reverses it.
                    childPayItems = CommHelper.ReplaceOrRestoreExceptionString(childPayItems, true);
                }
                string payListJson = string.Empty;
                if (prePayModel?.PrePayResult?.Data?.pay_list?.Count > 0)
                {
                    payListJson = JsonConvert.SerializeObject(prePayModel?.PrePayResult?.Data?.pay_list);
                }
                // All values travel in one "&"-separated string, which is why child pays and
                // results are escaped before they travel this way. isEnglish carries isNeedInput,
                // and isReturn and type both carry the return flag.
                DialogParameters parameters = new DialogParameters($"title={pw.pay_name}&payway={pw.pay_no}&ower={amt}&payamt={prePayModel?.PrePayResult?.Data?.pay_amt}&showpayamt={prePayModel?.PrePayResult?.Data?.is_show_pay_amt}&isReturn={isRetrunType}&type={isRetrunType}" +
              $"&vipno={VipNo}&quickpay={VipQuickPay}&vippaymode={pw.vip_pay_mode}&iscouponmanage={pw.is_coupon_manage}&tempscene={_scene}&scene={_scene}&availablecreditlimit={AvailableCreditLimit}&ChildPayItems={childPayItems}&target={target}&isEnglish={isNeedInput}&paylistjson={payListJson}");
                // The PayWay object is added separately because it is not a string; PayInputFinish
                // reads it back under the same name.
                parameters.Add("PayWay", pw);
                IDialogResult iDialogResult = null;
                // CommonShowDialog blocks on the UI thread until the modal dialog closes, and the
                // callback runs before it returns, so iDialogResult is set by the next line.
                CommonShowDialog(dialogName, parameters, (dr) =>
                {
                    iDialogResult = dr;
                });
                // A result without parameters means the dialog returned nothing to process.
                if (iDialogResult.Parameters != null)
                {
                    PayAfter(iDialogResult, pw);
                }
            }
        }

        /// <summary>
        /// Pays a multicurrency entry: the dialog's "result" JSON is sent as it is, with the
        /// current scene. An OverriceDiff answer with a change list opens MultiCurrencyChangeView,
        /// and its result is used only on Yes. OverriceDiff without a change list, or a change view
        /// closed any other way, returns null. Any other answer is returned unchanged.
        /// </summary>
        Response<PayDataModel> MultiCurrencyPay(IDialogResult dr)
        {
            Response<PayDataModel> payResult = null;
            var result = dr.Parameters.GetValue<string>("result");
            PayModel mulitCurrencyModel = JsonConvert.DeserializeObject<PayModel>(result);
            mulitCurrencyModel.scene = _scene;
            var payRes = dataService.OrderPay(mulitCurrencyModel);
            if (payRes?.Code == CodeType.OverriceDiff)
            {
                if (payRes.Data != null)
                {
                    if (payRes.Data?.change_list?.Count > 0)
                    {
                        var changeJson = JsonConvert.SerializeObject(payRes.Data.change_list);
                        dialogService.ShowDialog(nameof(MultiCurrencyChangeView), new DialogParameters($"default_currency_no={payRes.Data?.default_currency_no}&value={changeJson}&scene={_scene}"), (re) =>
                        {
                            if (re.Result != ButtonResult.Yes)
                                return;
                            var changeResult = re.Parameters.GetValue<string>("result");
                            payResult = JsonConvert.DeserializeObject<Response<PayDataModel>>(changeResult);
                        });
                    }
                }
            }
            else
            {
                payResult = payRes;
            }
            return payResult;
        }

        /// <summary>
        /// Sends a voucher payment from the dialog's "result" JSON. The request runs on a task, but
        /// task.Result blocks the caller until it finishes. A ToVipid or Fail answer with data
        /// opens a balance tip built from the message. Its callback marks the result confirmed so
        /// PayAfter shows no second tip, and a No retries with is_confirm "1" and replaces the
        /// result.
        /// </summary>
        Response<PayDataModel> VoucherPay(IDialogResult dr, string payNo, string isconfirm = null)
        {
            var result = dr.Parameters.GetValue<string>("result");
            PayModel model = JsonConvert.DeserializeObject<PayModel>(result);
            // Left on here; PayAfter hides it once the result comes back.
            PaymentModel.ShowLoadingVis = true;
            model.is_confirm = string.Empty;
            var task = Task.Factory.StartNew(() =>
            {
                if (!string.IsNullOrEmpty(isconfirm))
                {
                    model.is_confirm = isconfirm;
                }
                return dataService.OrderPay(model);
            });
            Response<PayDataModel> res = task.Result;
            if (res?.Code == CodeType.ToVipid || res?.Code == CodeType.Fail)
            {
                if (res?.Data == null)
                    return res;

                string[] titleArr = null;
                string resMsg = res?.Message;
                if (resMsg?.Contains("￥") == true)
                {
                    // After the double brackets are removed, the message is cut at "￥" and at
                    // commas: "[[A￥1,B￥2]]" gives A, 1, B, 2. Without a "￥", the configured
                    // currency symbol is used and empty pieces are dropped. The first five pieces
                    // fill the tip, and the third and fifth get a leading comma.
                    titleArr = resMsg?.Replace("[[", "").Replace("]]", "").Split('￥', ',');
                }
                else
                {
                    titleArr = resMsg?.Replace("[[", "").Replace("]]", "").Split(new string[] { K.Core.Common.GlobalClass.CurrencySymbol, "," }, StringSplitOptions.RemoveEmptyEntries);
                }
                string balance = titleArr[0];
                string nowbalance = titleArr[1];
                string benifitbalance = "," + titleArr[2];
                string expiredbalance = titleArr[3];
                string unexpiredbalance = "," + titleArr[4];
                string Cancel_Text = Lang.bt_understand;
                if (res.Code == CodeType.ToVipid)
                {
                    // For ToVipid the tip shows two buttons, given as "Ok#Cancel" text; Fail shows
                    // a single one.
                    Cancel_Text = res?.Data?.Ok + "#" + res?.Data?.Cancel_Text;
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + res?.Data?.title + "&text=" + Cancel_Text + "&isgift=1&msg=" + balance + "&msg2=" + nowbalance + "&msg3=" + benifitbalance
                                   + "&msg4=" + expiredbalance + "&msg5=" + unexpiredbalance), idr =>
                                   {
                                       res.Data.IsConfirmed = true;
                                       if (idr.Result == ButtonResult.No)
                                       {
                                           res = VoucherPay(dr, payNo, "1");
                                       }
                                   });
                return res;
            }
            else
            {
                return res;
            }
        }


        /// <summary>
        /// Default payment path for dialogs without special handling. It sends the dialog's JSON
        /// with is_confirm and handles ToVipid or Fail like VoucherPay, except that the text comes
        /// from Data.Message cut at brackets. For "x[[1]]y", the doubled brackets become single
        /// ones, currency signs are removed, and the split gives x, 1, y. A No in the tip retries
        /// with is_confirm "1".
        /// </summary>
        Response<PayDataModel> CommonPay(string param, string isconfirm = "")
        {
            PayModel model = JsonConvert.DeserializeObject<PayModel>(param);
            model.is_confirm = isconfirm;
            Response<PayDataModel> res = dataService.OrderPay(model);
            if (res?.Code == CodeType.ToVipid || res?.Code == CodeType.Fail)
            {
                if (res?.Data == null)
                    return res;

                var titleArr = res?.Data?.Message?.Replace("[[", "[").Replace("]]", "]").Replace("￥", "").Replace(K.Core.Common.GlobalClass.CurrencySymbol, "").Split('[', ']');
                string balance = titleArr[0];
                string nowbalance = titleArr[1];
                string benifitbalance = titleArr[2];
                string expiredbalance = titleArr[3];
                string unexpiredbalance = titleArr[4];
                string Cancel_Text = Lang.bt_understand;
                if (res.Code == CodeType.ToVipid)
                {
                    Cancel_Text = res?.Data?.Ok + "#" + res?.Data?.Cancel_Text;
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + res?.Data?.title + "&text=" + Cancel_Text + "&isgift=1&msg=" + balance + "&msg2=" + nowbalance + "&msg3=" + benifitbalance
                    + "&msg4=" + expiredbalance + "&msg5=" + unexpiredbalance), idr =>
                    {
                        res.Data.IsConfirmed = true;
                        if (idr.Result == ButtonResult.No)
                        {
                            res = CommonPay(param, "1");
                        }
                    });
                return res;
            }
            else
            {
                return res;
            }
        }

        /// <summary>
        /// 校验支付回掉
        /// </summary>
        /// <param name="assist"></param>
        void XddPayCallBack(string assist, string isVerifiedPwd = "", string operate = "")
        {
            // Opens the non-modal PayWaitDialog for a scanned or member code. It passes the input,
            // the owed amount, assist as the code type and operate as the pay number;
            // isVerifiedPwd is sent twice, also as isWechatPay. The dialog's result goes to
            // PayCallBack.
            CommonShow(typeof(PayWaitDialog).Name, new DialogParameters("input="
               + PaymentModel.Input + "&amt=" + PaymentModel.OweAmt + "&codetype="
               + assist + "&inputview=payment&scene=" + _scene + "&isVerifiedPwd=" + isVerifiedPwd + "&isWechatPay=" + isVerifiedPwd + "&payno=" + operate), (dr) =>
               {
                   PayCallBack(dr, operate);
               });
        }

        /// <summary>
        /// Resets the member state that came from the dialog parameters or from a lookup; it is
        /// called before each close.
        /// </summary>
        void ClearData()
        {
            VipNo = string.Empty;
            AvailableCreditLimit = string.Empty;
            VipQuickPay = false;
        }

        /// <summary>
        /// Ends a finished payment: it refreshes the cart, starts printing on a background task,
        /// speaks the result and closes the dialog with the result JSON. Only the warning tip and
        /// the printing run off the UI thread; voice and closing happen on the calling thread.
        /// </summary>
        void PayFinish(Response<PayDataModel> result, bool speakVoice = false)
        {
            PaymentModel.ShowVipPayLoadVis = false;
            eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            var print = containerExtension.Resolve<Print>();

            // A pay warning is shown from a background task through the view's dispatcher, so
            // closing the dialog does not wait for it.
            TaskExHelper.Run(() =>
            {
                if (!string.IsNullOrWhiteSpace(result?.Data?.pay_warn_message))
                {
                    ShowMessageParam showMessageParam = new ShowMessageParam(Lang.label_payment_failures, result?.Data?.pay_warn_message, Lang.bt_understand, new QuickKey("F5", 94), false, true);
                    CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        base.ShowMessage(showMessageParam);
                    }));
                }
            }, null);

            //线程打印
            Task.Factory.StartNew(() =>
            {
                // 计时器
                System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
                stopwatch.Start();

                // The print task reads result.Data directly; every caller in this class passes a
                // successful result with data.
                if (result.Data.union_pay_print != null)
                {
                    logger?.Info("PaymentViewModel-开始打印银联签单");
                    print.PrintUnionSignBill(result.Data.union_pay_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印银联签单");
                }

                // With open_cash_box "1", the drawer opens: through a retail print with the drawer
                // flag when sale printing is enabled, or on its own otherwise. Without it, a
                // normal retail receipt prints. The remaining prints follow in a fixed order.
                if (result.Data.open_cash_box == "1")
                {
                    logger?.Info("PaymentViewModel-开始开钱箱");
                    //根据后台配置决定打印样式
                    if (GlobalClass.EnableSalePrint)
                        print.PrintRetail(result.Data, false, true);
                    else
                        print.UsbOpenCashBox();
                    logger?.Info("PaymentViewModel-结束开钱箱");
                }
                else
                {
                    logger?.Info("PaymentViewModel-开始打印");
                    print.PrintRetail(result.Data);
                    logger?.Info("PaymentViewModel-结束打印");
                }

                // An empty JSON array, rendered as "[]", counts as nothing to print.
                if (result.Data.business_print != null && Convert.ToString(result.Data.business_print) != "[]")
                {
                    logger?.Info("PaymentViewModel-开始打印商联通凭据");
                    print.PrintSLTBill(result.Data.business_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印商联通凭据");
                }

                if (result.Data.cook_print != null && result.Data.cook_print.Count > 0)
                {
                    logger?.Info("PaymentViewModel-开始厨房");
                    print.PrintCook(result.Data.cook_print);
                    logger?.Info("PaymentViewModel-结束厨房");
                }

                if (result.Data.is_print_stick == "1")
                {
                    logger?.Info("PaymentViewModel-开始杯贴打印");
                    print.PrintStick(result?.Data?.print_stick_txt_data, result?.Data?.print_stick_column_data);
                    logger?.Info("PaymentViewModel-结束杯贴打印");
                }
                // 计时器
                stopwatch.Stop();

                logger?.Info($"打印耗时：{stopwatch.ElapsedMilliseconds}");
            });
            Stopwatch stopwatch1 = new Stopwatch();
            stopwatch1.Start();


            #region 语音
            try
            {
                // The voice service speaks the amount and the pay name from the result; without
                // it, the plain success speech is used only when speakVoice is set.
                if (voiceService.IsLaunch())
                {
                    var data = result.Data;
                    var payName = voiceService.ToEnum(data.voice_pay_name);

                    voiceService?.Speaking(data.voice_pay_amt, payName);
                }
                else if (speakVoice)
                {
                    speech.SpeechPaySuccess();
                }
            }
            catch (Exception exread)
            {
                logger?.Info("语音播放异常");
            }
            stopwatch1.Stop();
            logger?.Info($"语音播报耗时：{stopwatch1.ElapsedMilliseconds}");
            #endregion

            string data1 = JsonConvert.SerializeObject(result);

            // "&" and "%" are escaped as "~#" and "`#" because the result travels as a "result="
            // query string; PayAfter reverses the same pair on results it receives.
            data1 = data1.Replace("&", "~#").Replace("%", "`#");


            stopwatch1.Restart();
            logger?.Info("PaymentViewModel-结束刷新购物车");

            ClearData();

            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + data1)));

            logger?.Info("PaymentViewModel-关闭页面");

            stopwatch1.Stop();
            logger?.Info($"刷新购物车-关闭支付页耗时：{stopwatch1.ElapsedMilliseconds}");

            // Only scenes "0" and "1" publish CleanInput after paying.
            if (_scene == "0" || _scene == "1")
            {
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.CleanInput.ToString());
            }
        }
        /// <summary>
        /// [移动支付]支付校验失败 -> 继续支付或者撤销券处理
        /// </summary>
        /// <param name="result"></param>
        /// <param name="isspeak"></param>
        Response<PayDataModel> PayVoucherFail(Response<PayDataModel> result, bool isspeak = false)
        {
            // Settles a VoucherFail answer with the operator. A Yes in VoucherPayFailView returns
            // the result that dialog produced; any other close drops the failed vouchers with
            // operate "802" and sets _isVoucherFailDelete. With isspeak, the failure voice plays
            // first. Other answers pass through unchanged, and a null result comes back as null.
            if (result == null)
                return result;

            var resultData = result;
            if (result.Code == CodeType.VoucherFail)
            {
                if (isspeak) voiceService?.Speaking(VoiceEnum.FIG_GZ_020);

                // The items JSON is escaped so it survives the query-string parameters, and the
                // dialog's result is restored with the matching false call.
                var items = JsonConvert.SerializeObject(result.Data?.items);
                items = CommHelper.ReplaceOrRestoreExceptionString(items, true);
                CommonShowDialog(nameof(VoucherPayFailView), new DialogParameters($"title={result.Data?.title}&message={result.Message}&eventtype={EventsType.VoucherPayFail}&items={items}&onlineshowpay={result.Data?.online_show_pay}&onlinepayassist={result.Data?.online_pay_assist}&onlinepayamount={result.Data?.online_pay_amount}"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        string _result = dr.Parameters.GetValue<string>("result");
                        _result = CommHelper.ReplaceOrRestoreExceptionString(_result, false);
                        resultData = JsonConvert.DeserializeObject<Response<PayDataModel>>(_result);
                    }
                    else
                    {
                        _isVoucherFailDelete = true;
                        PayModel payModel = new PayModel();
                        payModel.token = GlobalClass.User.Token;
                        payModel.operate = "802";
                        payModel.scene = _scene;
                        var voucherFailResult = dataService.OrderPay(payModel);
                        resultData = voucherFailResult;
                    }
                });
            }
            return resultData;
        }

        /// <summary>
        /// Opens PayTimeoutDialog modally, with PayFailOperate as the pay way, and handles its
        /// result like PayCalBack. Success refreshes the list and may finish; VoucherFail and the
        /// pay-fail codes go through their dialogs; anything else shows a failure tip.
        /// </summary>
        public void UserPaySuccesMethod()
        {

            Response<PayDataModel> result = null;
            CommonShowDialog(nameof(PayTimeoutDialog), new DialogParameters($"inputview=payment&scene={_scene}&payway={PaymentModel.PayFailOperate}"), dr =>
            {
                var _result = dr.Parameters.GetValue<string>("result");
                _result = CommHelper.ReplaceOrRestoreExceptionString(_result, false);
                result = JsonConvert.DeserializeObject<Response<PayDataModel>>(_result);
                if (result?.Code == CodeType.Success)
                {
                    RefreshPay(result.Data);
                    if (result.Data.Finished == "1")
                    {
                        PayFinish(result, true);
                        return;
                    }
                }
                else if (result?.Code == CodeType.VoucherFail)
                {
                    result = PayVoucherFail(result, true);
                    if (result?.Code == CodeType.Success)
                    {
                        RefreshPay(result.Data);
                        if (result.Data.Finished == "1")
                        {
                            PayFinish(result, true);
                            return;
                        }
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
                else if ((result?.Code == CodeType.UpJsm || result?.Code == CodeType.UpXdd || result?.Code == CodeType.SkipCrtCouponNo) && result?.Data != null || (result != null && result.Code == CodeType.CustomPayFail))
                {
                    result = ShowPayFail(result);
                    if (result?.Code == CodeType.Success)
                    {
                        logger.Info("移动支付完成后，开始刷新支付列表");
                        RefreshPay(result.Data);
                        if (result.Data.Finished == "1")
                        {
                            PaymentModel.ShowWait = false;
                            PayFinish(result, false);
                        }
                    }
                    else
                    {
                        string message = result?.Message?.Replace("{!}", "");
                        CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                        + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
            });
        }

        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="isScan"></param>
        void Pay(string isScan)
        {
            // Pays the amount or code in the input box; it is ignored while any wait flag is up.
            // When nothing is owed it sends operate "99" straight away; otherwise OrderInput
            // decides the operate and assist from the input, and the switch below runs the
            // matching flow. isScan is passed to OrderInput as the way.
            if (PaymentModel.ShowWait || PaymentModel.ShowLoadingVis || PaymentModel.IsWaitLoding || PaymentModel.ShowVipPayLoadVis)
                return;

            logger?.Info("开始支付---" + PaymentModel.Input);
            PayModel model = new PayModel();
            model.token = GlobalClass.User.Token;
            string inputText = PaymentModel.Input;
            string assist = "";
            decimal oweAmt;
            if (decimal.TryParse(PaymentModel.OweAmt, out oweAmt) && oweAmt <= 0)
            {
                model.operate = "99";
            }
            else
            {
                // IsWaitLoding blocks re-entry while OrderInput and any prompt it opens are
                // running.
                PaymentModel.IsWaitLoding = true;
                InputDataModel inputData = GetPayWay(isScan);
                // Checked again after GetPayWay, because its full-pay prompt reloads the pay
                // state, which may have paid the order off. In that case the operate becomes "99"
                // even if the input was refused.
                bool isPaidOff = decimal.TryParse(PaymentModel.OweAmt, out oweAmt) && oweAmt <= 0;
                if (inputData?.IsContinuePay != true && !isPaidOff)
                {
                    PaymentModel.IsWaitLoding = false;
                    return;
                }
                // After a full pay, LoadData has overwritten the input with curr_amt, so the
                // original input is put back and sent to OrderInput again.
                if (inputData?.IsNeedCallInput == true)
                {
                    PaymentModel.Input = inputText;
                    inputData = GetPayWay(isScan);
                }
                PaymentModel.IsWaitLoding = false;
                model.operate = inputData?.Operate;
                assist = inputData?.Assist;
                if (isPaidOff)
                {
                    model.operate = "99";
                }
            }
            PaymentModel.ShowWait = false;
            // When GetPayWay returns null, after empty or refused input, there is no operate and
            // nothing is sent.
            if (string.IsNullOrWhiteSpace(model.operate))
                return;

            Response<PayDataModel> result = null;
            switch (model.operate)
            {
                case "2":
                    // With assist "2.10", the typed member code is first checked with
                    // OrderPayBefore on a background task. If member_code_pay is "1", the code
                    // goes to the wait dialog. If the key is present with any other value, the
                    // number is paid as a member through VipPay. Without the key, nothing more
                    // happens.
                    if (assist == "2.10")
                    {
                        string memberCode = PaymentModel.Input;
                        PaymentModel.ShowWait = true;
                        PaymentModel.ShowLoadingVis = true;
                        PaymentModel.LoadStr = Lang.tip_member_identification + "...";
                        Task.Factory.StartNew(() =>
                        {
                            OrderPayBeforeModel beforeModel = new OrderPayBeforeModel();
                            beforeModel.token = GlobalClass.User.Token;
                            beforeModel.code = memberCode;
                            beforeModel.scene = _scene;
                            Response<object> strResult = dataService.OrderPayBefore(beforeModel);
                            // The answer is handled on the UI thread, where the overlay flags are
                            // cleared and the input is restored before any dialog opens.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                PaymentModel.ShowWait = false;
                                PaymentModel.ShowLoadingVis = false;
                                PaymentModel.ShowVipPayLoadVis = false;
                                PaymentModel.LoadStr = Lang.tip_pay_waiting___;
                                PaymentModel.Input = memberCode;
                                if (strResult?.Code == CodeType.Success)
                                {
                                    if (strResult.Data != null)
                                    {
                                        var dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(strResult.Data.ToString());
                                        if (dic != null && dic.ContainsKey("member_code_pay"))
                                        {
                                            if (dic["member_code_pay"] != "1")
                                            {
                                                VipPay();
                                                return;
                                            }
                                            PaymentModel.ShowWait = true;
                                            PaymentModel.ShowLoadingVis = true;
                                            XddPayCallBack(assist, "", model.operate);
                                            PaymentModel.Input = "";
                                        }
                                    }
                                }
                                else
                                {
                                    CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_query_vipinfo_fail + "&message="
                                        + strResult?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                                    PaymentModel.Input = "";
                                }
                            }));
                        });
                        return;
                    }
                    PaymentModel.ShowWait = true;
                    PaymentModel.ShowLoadingVis = true;
                    XddPayCallBack(assist, "", model.operate);
                    return;
                case "99":
                case "5":
                    // The same input is sent both as code and as amount.
                    model.code = PaymentModel.Input?.Trim();
                    model.amount = PaymentModel.Input;
                    model.scene = _scene;
                    PaymentModel.ShowWait = true;
                    PaymentModel.ShowLoadingVis = true;
                    // The request runs off the UI thread, and its answer is handled back on it in
                    // a fixed chain: VoucherFail first, then the pay-fail codes, then OverPay,
                    // each step taking the previous step's output. For example, a VoucherFail
                    // settled with Yes whose result now reports OverPay still reaches the change
                    // dialog.
                    TaskExHelper.Run(() =>
                    {
                        result = dataService.OrderPay(model);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (PaymentModel.ShowVipPayLoadVis)
                            {
                                PaymentModel.ShowVipPayLoadVis = false;
                            }
                            if (result?.Code == CodeType.VoucherFail)
                            {
                                result = PayVoucherFail(result);
                            }
                            if ((result?.Code == CodeType.UpJsm || result?.Code == CodeType.UpXdd || result?.Code == CodeType.SkipCrtCouponNo) && result?.Data != null || (result != null && result.Code == CodeType.CustomPayFail))
                            {
                                result = ShowPayFail(result);
                            }
                            if (result?.Code == CodeType.OverPay)
                            {
                                if (result?.Data != null)
                                {
                                    result = ShowEleChangeSave(result.Data);
                                }
                            }
                            PaymentModel.ShowWait = false;
                            PaymentModel.ShowLoadingVis = false;
                            if (PaymentModel.ShowVipPayLoadVis)
                            {
                                PaymentModel.ShowVipPayLoadVis = false;
                            }
                            if (result?.Code == CodeType.Success)
                            {
                                try
                                {
                                    logger.Info("开始刷新支付列表");
                                    eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                                    // After the operator has dropped failed vouchers, an
                                    // unfinished success closes the dialog with a bare Yes instead
                                    // of showing the remaining amount.
                                    if (result.Data.Finished == "0" && _isVoucherFailDelete)
                                    {
                                        _isVoucherFailDelete = false;
                                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                                        ClearData();
                                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
                                        return;
                                    }
                                    RefreshPay(result.Data);
                                    if (result.Data.Finished == "1")
                                    {
                                        PaymentModel.ShowWait = false;
                                        PayFinish(result);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger.Error("结算异常:" + ex.Message);
                                }
                                finally
                                {
                                    _isVoucherFailDelete = false;
                                }
                            }
                            else if (result != null && result.Code == CodeType.PayUploadFail)
                            {
                                _isVoucherFailDelete = false;
                                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message="
                                    + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            }
                            else
                            {
                                _isVoucherFailDelete = false;
                                string message = result?.Message?.Replace("{!}", "");
                                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                    + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            }
                            CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
                        }));
                    }, null);
                    return;
                // Operate "3" acts only with assist "3.1", paying with the typed number as a
                // member; any other assist does nothing.
                case "3":
                    if (!string.IsNullOrEmpty(assist) && assist == "3.1")
                    {
                        VipPay();
                        return;
                    }
                    break;
                case "50":
                    logger?.Info("无需处理：50");
                    return;
                // "50.1" pays the typed code through the bank-card helper, "50.2" sends it through
                // the wait dialog like a scanned code, and "80" starts the card-terminal program
                // for the owed amount.
                case "50.1":
                    UnionPay(PaymentModel.Input, PaymentModel.OweAmt, model.operate);
                    return;
                case "50.2":
                    PaymentModel.ShowWait = true;
                    PaymentModel.ShowLoadingVis = true;
                    CommonShow(typeof(PayWaitDialog).Name, new DialogParameters("input=" + PaymentModel.Input + "&amt=" + PaymentModel.OweAmt + "&codetype="
                        + assist + "&inputview=payment&scene=" + _scene + "&payno=" + model.operate), (dr) =>
                        {
                            PayCallBack(dr);
                        });
                    return;
                case "80":
                    RunUnionPay(PaymentModel.OweAmt);
                    break;
            }
        }

        /// <summary>
        /// A No from the wait dialog clears the stored failure hint and its quick key before the
        /// result is handled; the overlays are hidden in every case.
        /// </summary>
        void PayCallBack(IDialogResult dr, string operate = "")
        {
            if (dr.Result == ButtonResult.No)
            {
                PaymentModel.PayFailMessage = "";
                PaymentModel.PayFailQuickkey = "";
            }
            PaymentModel.ShowLoadingVis = false;
            PaymentModel.ShowWait = false;
            PaymentModel.ShowVipPayLoadVis = false;
            string value = dr.Parameters.GetValue<string>("result");
            PayCalBack(value, operate);
        }

        /// <summary>
        /// Handles a payment result JSON from a wait or timeout dialog. It restores escaped
        /// characters, stops on an empty value, and branches on the code: success refreshes and may
        /// finish, Auth asks for the member password, VipFullPayDiscountFail reloads, VoucherFail
        /// and the pay-fail codes go through their dialogs, and anything else speaks and shows a
        /// failure. The tap-to-pay session is refreshed at the end unless a finished payment
        /// returned first.
        /// </summary>
        void PayCalBack(string value, string operate = "")
        {
            value = CommHelper.ReplaceOrRestoreExceptionString(value, false);
            if (string.IsNullOrEmpty(value))
                return;

            Response<PayDataModel> result = JsonConvert.DeserializeObject<Response<PayDataModel>>(value);
            // Kept for UserPaySuccesMethod, which reopens the timeout dialog with this pay way.
            PaymentModel.PayFailOperate = result?.Data?.pay_fail_operate;
            if (result?.Code == CodeType.Success)
            {
                RefreshPay(result.Data);
                if (result.Data.Finished == "1")
                {
                    PayFinish(result, true);
                    return;
                }
            }
            else if (result != null && result.Code == CodeType.Auth)
            {
                logger.Info("结算页面微信付款码识别会员,会员资产密码效验");
                // The amount to verify comes from the result when it is given, and from the amount
                // due otherwise.
                string amt = result.Data?.amount ?? PaymentModel.WaitAmt;
                dialogService.ShowDialog(nameof(VipPayPwdView), new DialogParameters("amt=" + amt + "&vipno=" + result.Data.vip_no + "&scene_str=0"), drPwd =>
                {
                    // OK resubmits with assist "2.2" and isVerifiedPwd "1" behind the wait
                    // overlay; any other close resubmits with "2" and no overlay.
                    if (drPwd.Result == ButtonResult.OK)
                    {
                        PaymentModel.ShowWait = true;
                        PaymentModel.ShowLoadingVis = true;
                        XddPayCallBack("2.2", "1", operate);
                        return;
                    }
                    XddPayCallBack("2.2", "2", operate);
                });
            }
            else if (result != null && result.Code == CodeType.VipFullPayDiscountFail)
            {
                result.Message = result.Message?.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_tips + "&message="
                    + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                LoadData(true, false);
            }
            else if (result?.Code == CodeType.VoucherFail)
            {
                result = PayVoucherFail(result, true);
                if (result?.Code == CodeType.Success)
                {
                    RefreshPay(result.Data);
                    if (result.Data.Finished == "1")
                    {
                        PayFinish(result, true);
                        return;
                    }
                }
                else if ((result?.Code == CodeType.UpJsm || result?.Code == CodeType.UpXdd || result?.Code == CodeType.SkipCrtCouponNo) && result?.Data != null || (result != null && result.Code == CodeType.CustomPayFail))
                {
                    result = ShowPayFail(result);
                    if (result?.Code == CodeType.Success)
                    {
                        logger.Info("移动支付完成后，开始刷新支付列表");
                        RefreshPay(result.Data);
                        if (result.Data.Finished == "1")
                        {
                            PaymentModel.ShowWait = false;
                            PayFinish(result, false);
                        }
                    }
                    else
                    {
                        string message = result?.Message?.Replace("{!}", "");
                        CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                        + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
            }
            else if ((result?.Code == CodeType.UpJsm || result?.Code == CodeType.UpXdd || result?.Code == CodeType.SkipCrtCouponNo) && result?.Data != null || (result != null && result.Code == CodeType.CustomPayFail))
            {
                result = ShowPayFail(result);
                if (result?.Code == CodeType.Success)
                {
                    logger.Info("移动支付完成后，开始刷新支付列表");
                    RefreshPay(result.Data);
                    if (result.Data.Finished == "1")
                    {
                        PaymentModel.ShowWait = false;
                        PayFinish(result, false);
                    }
                }
                else
                {
                    string message = result?.Message?.Replace("{!}", "");
                    CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                        + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
            }
            else
            {
                if (result != null && result.Code == CodeType.OrderCancel)
                {
                    PaymentModel.PayFailMessage = "";
                    PaymentModel.PayFailQuickkey = "";
                }
                voiceService?.Speaking(VoiceEnum.FIG_GZ_020);

                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                    + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                // On a ServerError business code, the payment list is fetched again with
                // OrderGetPay and shown, or that call's own failure tip appears.
                if (result != null && result.business_code == CodeType.ServerError)
                {
                    var resPayList = dataService.OrderGetPay(GlobalClass.User.Token, _scene);
                    if (resPayList?.Code == CodeType.Success)
                    {
                        RefreshPay(resPayList.Data);
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + resPayList?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
            }
            CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
        }

        /// <summary>
        /// 会员号进行支付
        /// </summary>
        void VipPay()
        {
            // Treats the input as a member number and selects the first member pay way; with none,
            // selectPayWay receives null and does nothing. isScan is true here.
            VipNo = PaymentModel.Input;
            var pw = listPayWay.FirstOrDefault(o => o.is_vip);
            selectPayWay(pw, true);
        }

        /// <summary>
        /// Builds the cart lines for the bank-card helper as parallel comma-joined strings.
        /// Quantities and prices are made positive, so lines with quantities -1 and 2 give "1,2". A
        /// failed or empty response leaves CartGoodsData as the previous call set it.
        /// </summary>
        void GetCartInfo()
        {
            var cartRes = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (cartRes is not null && cartRes.Code == CodeType.Success && cartRes is not null)
            {
                if (cartRes.Data?.Count > 0)
                {
                    var itemno_c = string.Join(",", cartRes.Data.Select(p => p.Code));
                    var itemname_c = string.Join(",", cartRes.Data.Select(p => p.Name));
                    var itemcount_c = string.Join(",", cartRes.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Qty))));
                    var price_c = string.Join(",", cartRes.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Price))));
                    CartGoodsData = new UnionRequestModel() { ItemNo = itemno_c, ItemName = itemname_c, SaleQty = itemcount_c, SalePrice = price_c };
                }
            }
        }
        /// <summary>
        /// Filled by GetCartInfo and passed to UnionPayHelper.UnionPayFunc.
        /// </summary>
        UnionRequestModel CartGoodsData;
        string payFailOperate;
        /// <summary>
        /// 银联支付
        /// </summary>
        void UnionPay(string code, string amt, string operate, Action<IDialogResult> paySuccessCallback = null)
        {
            // Pays through the bank-card helper. It pre-pays with OrderGiftPrePay and runs
            // UnionPayFunc with the amount and code; if the device succeeds, it records the
            // payment with OrderPay, sending the helper's flow and pay numbers. The answer gets
            // the same pay-fail, VoucherFail and OverPay handling as Pay. Practice mode refuses at
            // once. A device failure is shown and reported to the server on a background task. An
            // exception is shown and re-enables the dialog.
            if (ResoucesHelper.IsPracticeModel())
            {
                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                            + Lang.tip_does_not_support_practice + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                return;
            }
            GetCartInfo();

            Stopwatch stopwatch = new();
            Stopwatch applicStopwatch = new();
            applicStopwatch.Start();
            try
            {
                stopwatch.Start();
                PayModel pm = new PayModel();
                pm.token = GlobalClass.User.Token;
                pm.operate = operate;
                var resultPrePay = dataService.OrderGiftPrePay(pm);
                if (resultPrePay is not null && resultPrePay.Code == CodeType.Success)
                {
                    logger?.Info("开始银联快捷支付");
                    string sys_ref = "123";
                    string retrunType = "A";
                    // Return mode sends "B" to the helper and a sale sends "A".
                    if (GlobalClass.IsReturnType)
                    {
                        retrunType = "B";
                    }
                    else
                    {
                        retrunType = "A";
                    }
                    // The dialog stays disabled while the helper runs, and is enabled again when
                    // the helper returns or throws.
                    PaymentModel.IsEnable = false;

                    stopwatch.Stop();
                    logger?.Info($"OrderGiftPrePay执行耗时：{stopwatch.ElapsedMilliseconds}");
                    stopwatch.Restart();
                    var result = UnionPayHelper.UnionPayFunc(retrunType, amt, sys_ref, code, CartGoodsData);
                    stopwatch.Stop();
                    logger?.Info($"UnionPayHelper.UnionPayFunc执行耗时：{stopwatch.ElapsedMilliseconds}");

                    logger?.Info("[银联工具]支付返回结果：" + JsonConvert.SerializeObject(result));
                    PaymentModel.IsEnable = true;
                    // Status 1 is the helper's success. The bank-card receipt prints first when
                    // that printing is enabled and the helper returned a print name.
                    if (result.Status == 1)
                    {
                        stopwatch.Restart();
                        if (!string.IsNullOrEmpty(result?.PrintName) && GlobalClass.IsPrintUnionPay)
                        {
                            containerExtension.Resolve<Print>().PrintUnionPay(result.PrintName);
                        }
                        PayModel model = new PayModel();
                        model.token = GlobalClass.User.Token;
                        model.operate = operate;
                        model.amount = result.Amt;
                        model.code = code?.Trim();
                        model.scene = _scene;
                        model.pay_local_order = "123456789";
                        model.pay_order = result.FlowNo;
                        model.pay_no = result.PayNo;
                        var ret = dataService.OrderPay(model);
                        if ((ret is not null && ret.Code == CodeType.UpJsm || ret is not null && ret.Code == CodeType.UpXdd || ret is not null && ret.Code == CodeType.SkipCrtCouponNo) && ret?.Data != null || (ret is not null && ret?.Code == CodeType.CustomPayFail))
                        {
                            ret = ShowPayFail(ret);
                        }
                        else if (ret is not null && ret.Code == CodeType.VoucherFail)
                        {
                            ret = PayVoucherFail(ret);
                        }

                        stopwatch.Stop();
                        logger?.Info($"银联支付 ------ order/pay 执行耗时：{stopwatch.ElapsedMilliseconds}");


                        if (ret is not null && ret.Code == CodeType.OverPay)
                        {
                            if (ret?.Data != null)
                            {
                                stopwatch.Restart();
                                ret = ShowEleChangeSave(ret.Data);
                                stopwatch.Stop();
                                logger?.Info($"银联支付 ------ ShowEleChangeSave 执行耗时：{stopwatch.ElapsedMilliseconds}");
                            }
                        }

                        if (ret is not null && ret.Code == CodeType.Success)
                        {
                            logger?.Info("移动支付完成");
                            // The pay dialog's success callback runs, with null, before the
                            // refresh.
                            paySuccessCallback?.Invoke(null);
                            stopwatch.Restart();
                            RefreshPay(ret.Data);
                            eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(ret.Data);
                            if (ret.Data.Finished == "1")
                            {
                                PayFinish(ret, false);
                            }
                            stopwatch.Stop();
                            logger?.Info($"移动支付 ------ 刷新双屏，支付完成方法PayFinish执行耗时：{stopwatch.ElapsedMilliseconds}");
                        }
                        else
                        {
                            voiceService?.Speaking(VoiceEnum.FIG_GZ_020);
                            if ((ret is not null && ret.Code == CodeType.PayUploadFail))
                            {
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + " &message="
                                 + ret.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            }
                            else
                            {
                                logger?.Info("银联快捷支付失败:" + ret?.Message);
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                 + ret?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                            }
                        }
                        CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);

                    }
                    else
                    {
                        logger?.Info("银联快捷支付失败:" + result.Msg);
                        voiceService?.Speaking(VoiceEnum.FIG_GZ_020);
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=[银联工具]"
                             + result.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        // The server is told about the failed device flow without waiting for the
                        // reply.
                        Task.Factory.StartNew(() =>
                        {
                            dataService.UnionPayFail(result.FlowNo, _scene);
                        });
                    }
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                           + resultPrePay?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
            }
            catch (Exception ex)
            {
                PaymentModel.IsEnable = true;
                logger?.Info("银联快捷支付报错：" + ex.Message);
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                     + ex.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
            finally
            {
                applicStopwatch.Stop();
                logger?.Info($"移动支付总耗时：{applicStopwatch.ElapsedMilliseconds}");
            }
        }

        /// <summary>
        /// 运行银联支付程序
        /// </summary>
        void RunUnionPay(string amt)
        {
            // Runs the card-terminal program for the owed amount and records its card, balance and
            // point data with operate "80". The card reader is closed on its own task before the
            // run, and reopened in finally after it, each only when the device reports it should
            // be; neither task is awaited. An amount that cannot be parsed is sent as 0. A result
            // carrying Msg means failure, which is shown unless IsCanExit is set. Exceptions are
            // only logged.
            try
            {
                Task.Factory.StartNew(() =>
                {
                    if (cardService.OpenAfter())
                    {
                        cardService.Close();
                    }
                });
                double dAmt = 0;
                double.TryParse(amt, out dAmt);
                var cart = RunUnionPayHelper.RunUnionPay(dAmt, dAmt, "08", GlobalClass.User.Branch_Code, GlobalClass.User.Pos_Id, GlobalClass.User.User_Code, PaymentModel.Order_id, "", "A");

                logger?.Info("商联通支付程序返回数据：" + JsonConvert.SerializeObject(cart));
                if (cart is not null)
                {
                    if (!string.IsNullOrEmpty(cart.Msg))
                    {
                        if (!cart.IsCanExit)
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=[商联通]"
                                + cart?.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }

                        return;
                    }
                    PayModel model = new PayModel();
                    model.token = GlobalClass.User.Token;
                    model.operate = "80";
                    model.card_no = cart.cardId.Trim();
                    model.amount = cart.payAmt.ToString();
                    model.balance = cart.Balance.ToString();
                    model.issuer_merchant = cart.IssuerMerchant.Trim();
                    model.flow_no = cart.FlowId.Trim();
                    model.current_integral = cart.CurrentIntegral.ToString();
                    model.total_integral = cart.TotalIntegral.ToString();
                    model.scene = _scene;
                    var ret = dataService.OrderPay(model);
                    if ((ret is not null && ret.Code == CodeType.UpJsm || ret is not null && ret.Code == CodeType.UpXdd || ret is not null && ret.Code == CodeType.SkipCrtCouponNo) && ret?.Data != null || (ret is not null && ret?.Code == CodeType.CustomPayFail))
                    {
                        ret = ShowPayFail(ret);
                    }
                    else if (ret is not null && ret.Code == CodeType.VoucherFail)
                    {
                        ret = PayVoucherFail(ret, true);
                    }
                    if (ret is not null && ret.Code == CodeType.OverPay)
                    {
                        if (ret?.Data != null)
                        {
                            ret = ShowEleChangeSave(ret.Data);
                        }
                    }

                    if (ret is not null && ret.Code == CodeType.Success)
                    {
                        logger?.Info("order/pay支付完成");
                        RefreshPay(ret.Data);
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(ret.Data);
                        if (ret.Data.Finished == "1")
                        {
                            PayFinish(ret, false);
                        }
                    }
                    else
                    {
                        if (ret is not null && ret.Code == CodeType.PayUploadFail)
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message="
                                + ret?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }
                        else
                        {
                            logger?.Info("商联通支付失败:" + ret?.Message);
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                + ret?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }
                    }

                    CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);

                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=[商联通]"
                     + cart?.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
            }
            catch (Exception ex)
            {
                logger?.Info("商联通支付报错：" + ex.Message);
            }
            finally
            {
                Task.Factory.StartNew(() =>
                {
                    if (cardService.CloseAfter())
                    {
                        cardService.Open();
                    }
                });
            }
        }


        /// <summary>
        /// Shows VipPayFailView for a pay-fail code and returns what it settles to: the dialog's
        /// own result on Yes, otherwise the server's answer to operate "801". The event type sent
        /// to the view follows the code: UpXdd, UpJsm and CustomPayFail each have one, and others
        /// send none. IsRepayment is true while the view is open, so member wait messages can show.
        /// </summary>
        Response<PayDataModel> ShowPayFail(Response<PayDataModel> result)
        {
            Response<PayDataModel> resultData = null;
            string eventType = "";
            string cancelCon = "";
            if (GlobalClass.IsReturnType)
            {
                cancelCon = Lang.label_refunds;
            }
            else
            {
                cancelCon = "支付";
            }
            switch (result.Code)
            {
                case CodeType.UpXdd:
                    eventType = EventsType.CancelCompleted.ToString();
                    break;
                case CodeType.UpJsm:
                    eventType = EventsType.RepaymentVip.ToString();
                    break;
                default:
                    if (result.Code == CodeType.CustomPayFail)
                    {
                        eventType = EventsType.CashCategoryCancelCompleted.ToString();
                    }
                    break;
            }

            string isReturn = GlobalClass.IsReturnType ? "1" : "0";
            IsRepayment = true;
            logger?.Info("----------0002支付失败，取消支付页面会员支付消息推送订阅事件");
            // Except for CustomPayFail, the member-pay push subscription is dropped while the
            // dialog is open and replaced afterwards. The replacement handler shows messages
            // without checking IsRepayment, unlike the one from SubVipPay.
            if (result.Code != CodeType.CustomPayFail)
            {
                UnsubscribeByEvent(eventAggregator.GetEvent<PollVipPayEvent>());
            }
            CommonShowDialog(nameof(VipPayFailView), new DialogParameters("title=" + result.Data?.title + "&message=" + result.Message +
                "&amt=" + result.Data?.amount + "&ispay=true&eventtype=" + eventType + "&con=" + cancelCon + "&isreturn=" + isReturn
                + "&curscene=" + _scene + "&cancel_text=" + result.Data?.Cancel_Text + "&ok=" + result.Data?.Ok + "&pay_title=" + result?.Data?.pay_title), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        // Only "~#" is restored here, not "`#".
                        var _result = dr.Parameters.GetValue<string>("result").Replace("~#", "&");
                        resultData = JsonConvert.DeserializeObject<Response<PayDataModel>>(_result);
                    }
                    else
                    {
                        PaymentModel.ShowVipPayLoadVis = false;
                        PayModel payModel = new PayModel();
                        payModel.token = GlobalClass.User.Token;
                        payModel.operate = "801";
                        payModel.scene = _scene;
                        var nextPayResult = dataService.OrderPay(payModel);
                        resultData = nextPayResult;
                    }
                });
            IsRepayment = false;
            var token = eventAggregator.GetEvent<PollVipPayEvent>().Subscribe(o =>
            {
                logger?.Info("----------0002支付失败，重新订阅支付页面会员支付消息推送订阅事件");
                ShowVipMessage(o);
            });
            if (!eventDic.ContainsKey(eventAggregator.GetEvent<PollVipPayEvent>()))
            {
                eventDic.Add(eventAggregator.GetEvent<PollVipPayEvent>(), token);
            }
            else
            {
                eventDic[eventAggregator.GetEvent<PollVipPayEvent>()] = token;
            }
            return resultData;
        }


        /// <summary>
        /// Opens ElectricChangeSaveView for an overpayment, with the serialized pay data. Yes
        /// yields the dialog's result with "~#" restored. A result that cannot be parsed is logged
        /// and yields null, as does any other close.
        /// </summary>
        Response<PayDataModel> ShowEleChangeSave(PayDataModel model)
        {
            Response<PayDataModel> resultData = null;
            var str = JsonConvert.SerializeObject(model);
            CommonShowDialog(nameof(ElectricChangeSaveView), new DialogParameters("data=" + str + "&scene=" + _scene), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    var result = dr.Parameters.GetValue<string>("result");
                    try
                    {
                        result = result.Replace("~#", "&");
                        resultData = JsonConvert.DeserializeObject<Response<PayDataModel>>(result);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("电子零钱返回数据异常:" + result + "-------" + ex.Message);
                    }
                }
            });
            return resultData;
        }
        /// <summary>
        /// 删除已支付金额
        /// </summary>
        /// <param name="pay"></param>
        void DeletePay(PayList pay)
        {
            // Deletes a payment row, only in edit mode and only when no payment is waiting. The
            // row's Row value is sent as the code with operate "300", and Edit is called first to
            // leave edit mode. The request runs on a task and the answer is handled on the UI
            // thread: success refreshes the list, the second screen and tap-to-pay, and failure
            // shows a non-modal warning.
            if (PaymentModel.ShowWait || !PaymentModel.IsEdit)
                return;
            if (pay is not null)
            {
                PayModel model = new PayModel();
                model.token = GlobalClass.User.Token;
                model.operate = "300";
                model.code = pay.Row?.Trim();
                model.scene = _scene;
                PaymentModel.ShowLoadingVis = true;
                Edit();


                Task.Factory.StartNew(() =>
                {
                    Response<PayDataModel> result = dataService.OrderPay(model);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PaymentModel.ShowLoadingVis = false;
                        if (result?.Code == CodeType.Success)
                        {
                            eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                            var curIndex = PaymentModel.CurrentPayListPage;
                            RefreshPay(result.Data);
                            CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
                        }
                        else
                        {
                            string message = result?.Message?.Replace("{!}", "");
                            CommonShow("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.label_pay_fail + "&message="
    + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// Sends the input to OrderInput to learn which pay operate it means; empty input shows a
        /// tip and returns null. A VipFullPayDiscountFail answer first asks to recharge or pay in
        /// full, then reloads the pay state, and the choice sets IsContinuePay and IsNeedCallInput
        /// on the returned data. For example, a completed recharge sets IsContinuePay false so Pay
        /// stops, while a full pay sets both true so Pay sends the input again.
        /// </summary>
        InputDataModel GetPayWay(string isScan)
        {
            InputModel inputModel;
            if (string.IsNullOrWhiteSpace(PaymentModel.Input))
            {
                string message = string.Empty;
                if (GlobalClass.IsReturnType)
                {
                    message = Lang.tip_enter_the_payment_amount;
                }
                else
                {
                    message = Lang.tip_enter_the_payment_amount;
                }
                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                    + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                return null;
            }
            else
            {
                inputModel = new InputModel();
                inputModel.token = GlobalClass.User.Token;
                // Scene "2" is used for scene "0", and "5" for every other scene.
                inputModel.scene = "2";
                if (_scene != "0")
                {
                    inputModel.scene = "5";
                }
                inputModel.code = PaymentModel.Input;
                inputModel.way = isScan;
            }
            var result = dataService.OrderInput(inputModel);
            bool isNeedInput = false;
            bool isContinuePay = true;
            if (result is not null && result.Code == CodeType.VipFullPayDiscountFail)
            {
                var title = string.IsNullOrEmpty(result.Data?.title) ? Lang.label_tips : result.Data?.title;
                var message = string.IsNullOrEmpty(result.Data?.message) ? result.Message : result.Data?.message;
                var ok = string.IsNullOrEmpty(result.Data?.ok) ? Lang.label_member_recharge : result.Data?.ok;
                var cancel_text = string.IsNullOrEmpty(result.Data?.CancelText) ? "现金支付" : result.Data?.CancelText;

                Func<bool> gotoRecharge = () =>
                {

                    var vipNo = result.Data?.VipNo;
                    var isRecharged = GoToRecharge(vipNo, result.Data?.VipClsNo);
                    isContinuePay = !isRecharged;
                    return isRecharged;
                };

                Func<bool> vipFullPay = () =>
                {
                    var fullPayMode = new FullPayModel(GlobalClass.User.Token);
                    var vipFullPayRes = dataService.OrderFullPay(fullPayMode);
                    if (vipFullPayRes?.Code != CodeType.Success)
                    {
                        CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                        + vipFullPayRes?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                        logger?.Info("会员全额支付失败:" + result?.Message + "结束");
                    }
                    isNeedInput = true;
                    isContinuePay = true;

                    return true;
                };
                if (!string.IsNullOrEmpty(result.Data?.ok))
                {
                    var showMessageParam = new ShowMessageParam(title, message, ok, cancelText: cancel_text, null, QuickKey.NewF1());
                    showMessageParam.AddFunc(ShowMessageFuncEnum.Ok, gotoRecharge);
                    showMessageParam.AddFunc(ShowMessageFuncEnum.Cancel, vipFullPay);
                    var showMessageResult = ShowMessage(showMessageParam);
                    if (showMessageResult.Result == ButtonResult.Cancel)
                    {
                        isContinuePay = false;
                    }
                }
                else
                {
                    var showMessageParam = new ShowMessageParam(title, message, saveText: cancel_text, QuickKey.NewF1(), true, true);
                    showMessageParam.AddFunc(ShowMessageFuncEnum.Save, vipFullPay);
                    var showMessageResult = ShowMessage(showMessageParam);
                    if (showMessageResult.Result == ButtonResult.Cancel)
                    {
                        isContinuePay = false;
                    }
                }
                // LoadData runs here with its default arguments, so it also rebuilds the pay ways
                // and plays the entry voice.
                LoadData();
            }
            InputDataModel inputData = GetOrderInputResult(result, inputModel);
            if (inputData is not null)
            {
                inputData.IsNeedCallInput = isNeedInput;
                inputData.IsContinuePay = isContinuePay;
            }
            return inputData;
        }

        /// <summary>
        /// Turns an OrderInput answer into input data, or returns null after showing why not.
        /// BuyGoodsMsg shows a non-modal tip. PracticeFail asks whether to keep the practice
        /// reminder, sends the choice through OrderInputPracticePrompt ("0" for No, "1" otherwise)
        /// and handles that answer by calling itself. VipFullPayDiscountFail keeps only the
        /// operate.
        /// </summary>
        InputDataModel GetOrderInputResult(Response<InputDataModel> result, InputModel inputModel = null)
        {
            // A null result falls through to the final else branch and shows the failure tip.
            if (result is not null && result.Code == CodeType.Success)
            {
                return result?.Data;
            }
            else if (result is not null && result.Code == CodeType.BuyGoodsMsg)
            {
                this.dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=" + result?.Data?.title + "&message="
                        + result?.Data?.message + "&text=" + result?.Data?.ok + "&EnterKeyText=Esc"), null);
            }
            else if (result is not null && result.Code == CodeType.PracticeFail)
            {
                ButtonResult drResult = ButtonResult.Yes;
                this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.label_tips + "&message="
                        + result.Message + "&text=" + Lang.bt_no_more_reminders + "#" + Lang.bt_keep_reminding), (drp) =>
                        {
                            drResult = drp.Result;
                        });
                InputPracticePromptModel pm = new InputPracticePromptModel();
                pm.token = GlobalClass.User.Token;
                pm.scene = inputModel?.scene;
                pm.code = inputModel?.code;
                pm.way = inputModel?.way;
                //不训练 
                if (drResult == ButtonResult.No)
                {
                    pm.operate = "0";
                }
                else
                {
                    pm.operate = "1";
                }
                var finalRes = dataService.OrderInputPracticePrompt(pm);
                // The recursive call gets no inputModel, so a second PracticeFail would send a
                // null scene, code and way.
                return GetOrderInputResult(finalRes);

            }
            else if (result is not null && result.Code == CodeType.VipFullPayDiscountFail)
            {
                InputDataModel dr = new InputDataModel();
                dr.Operate = result?.Data?.Operate;
                return dr;
            }
            else
            {
                string message = result?.Message?.Replace("{!}", "");
                CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                                + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
            return null;
        }

        /// <summary>
        /// Loads a pay-state answer into the dialog: amounts, the finished flag and the failure
        /// hint, then the payment rows, paged from page 1 with the first row highlighted, and
        /// finally focus back in the input box. Discounts are rebuilt only when asked, as
        /// RefreshPayData does. model.List must not be null, since the loop enumerates it.
        /// </summary>
        void RefreshPay(PayDataModel model, bool isrefreshOrderDiscount = false)
        {
            PaymentModel.IsEdit = false;
            PaymentModel.WaitAmt = model.Wait_amt;
            PaymentModel.IsFinished = model.Finished == "1";
            PaymentModel.OweAmt = model.Dibs_amt;
            PaymentModel.Input = model.curr_amt;
            PaymentModel.PayFailMessage = model.pay_fail_message;
            PaymentModel.PayFailQuickkey = model.pay_fail_quick_key;
            PaymentModel.PayList.Clear();
            PaymentModel.TotalPayListPage = 1;

            listPayList.Clear();
            if (isrefreshOrderDiscount)
            {
                PaymentModel.OrderDiscounts.Clear();
                if (model?.order_discounts?.Count > 0)
                {
                    foreach (var item in model?.order_discounts)
                    {
                        PaymentModel.OrderDiscounts.Add(new DiscountInfo()
                        {
                            DiscountAmt = item.discount_amt,
                            DiscountName = item.discount_name,
                            ShowDiscountName = item.show_discount_name,
                            DiscountNo = item.discount_no,
                            QuickKey = item.quick_key,
                            // An applied discount (a nonzero amount) is cancelled when chosen again.
                            IsCheck = decimal.TryParse(item.discount_amt, out var applied) && applied != 0
                        });
                    }

                    PaymentModel.IsShowOrderOperte = true;
                    PaymentModel.PagePayListSize = 4;
                }
                else
                {
                    PaymentModel.IsShowOrderOperte = false;
                    PaymentModel.PagePayListSize = 5;
                }
            }
            foreach (var item in model?.List)
            {
                // Mapster copies the matching members onto a PayList; a non-empty Pay_name_ext is
                // also shown as ShareAmt.
                var pl = item.Adapt<PayList>();
                if (!string.IsNullOrEmpty(item.Pay_name_ext))
                {
                    pl.ShareAmt = item.Pay_name_ext;
                }
                listPayList.Add(pl);
            }
            PaymentModel.PaidAmt = model?.paid_amt;

            PaymentModel.CurrentPayListPage = 1;
            if (listPayList?.Count > 0)
            {
                // Ceiling division: 9 rows at 4 per page gives (9 + 3) / 4 = 3 pages.
                PaymentModel.TotalPayListPage = (listPayList.Count + PaymentModel.PagePayListSize - 1) / PaymentModel.PagePayListSize;
                PaymentModel.PayList = new ObservableCollection<PayList>(listPayList?.Skip((PaymentModel.CurrentPayListPage - 1) * PaymentModel.PagePayListSize).Take(PaymentModel.PagePayListSize));
                var payItem = PaymentModel.PayList?.FirstOrDefault();
                if (payItem is not null)
                {
                    payItem.IsSelect = true;
                    PaymentModel.SelectPayListItem = payItem;
                }
            }
            SetDefaultPayDesc();
            PaymentModel.CurrAmtNotify = model.curr_amt_notify;
            // Needs CurrentView, so RefreshPay can run only after LoadView.
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }

        /// <summary>
        /// 设置支付列表默认提示界面是否显示
        /// </summary>
        void SetDefaultPayDesc()
        {
            if (PaymentModel.PayList is null || PaymentModel.PayList.Count <= 0)
            {
                PaymentModel.IsShowDefaultPayDesc = true;
            }
            else
            {
                PaymentModel.IsShowDefaultPayDesc = false;
            }
        }

        /// <summary>
        /// Prefers the extension text, wrapped in parentheses unless it already starts with one:
        /// "abc" becomes "(abc)" and "(abc)" stays as it is. With no extension, the pay name is
        /// used.
        /// </summary>
        string GetModifyEditName(PayList pl)
        {
            string modifyEditName = pl.Pay_name;
            if (!string.IsNullOrEmpty(pl.Pay_name_ext))
            {
                modifyEditName = pl.Pay_name_ext.StartsWith("(") ? pl.Pay_name_ext : "(" + pl.Pay_name_ext + ")";
            }
            return modifyEditName;
        }

        /// <summary>
        /// The dialog can close at any time; blocking is done by the methods that raise
        /// RequestClose.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Takes the member number, the quick-pay flag and the scene from the opener; a missing or
        /// empty scene means "0". A full-pay code is kept only when inputSrc is exactly
        /// "vipFullPay"; otherwise any earlier one is cleared.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            VipNo = parameters.GetValue<string>("vipno");
            VipQuickPay = parameters.GetValue<bool>("quickpay");
            string scene = parameters.GetValue<string>("scene");
            if (!string.IsNullOrEmpty(scene))
            {
                _scene = scene;
            }
            else
            {
                _scene = "0";
            }
            PaymentModel.IsEnable = true;
            //是否是会员不足时切换全额支付跳转的支付结算
            string inputSrc = parameters.GetValue<string>("inputSrc");//voipFullPay
            string _inputCode = parameters.GetValue<string>("inputCode");
            if (inputSrc == "vipFullPay" && !string.IsNullOrEmpty(_inputCode))
            {
                _vipFullPayInputCode = _inputCode;
            }
            else
            {
                _vipFullPayInputCode = "";
            }
        }

        /// <summary>
        /// Shows a modal dialog on the UI thread and blocks the caller, even a background thread,
        /// until it closes; the callback has run by the time this returns. Null parameters use the
        /// overload without parameters. With no dialog service, nothing is shown and the callback
        /// never runs.
        /// </summary>
        private void CommonShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            if (dialogService == null)
                return;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (parameters == null)
                {
                    J.Wpf.Services.Dialogs.IDialogServiceExtensions.ShowDialog(dialogService, name, callback);
                }
                else
                {
                    dialogService.ShowDialog(name, parameters, callback);
                }
            }));
        }
        /// <summary>
        /// Shorthand for a modal dialog without parameters.
        /// </summary>
        private void CommonShowDialog(string name, Action<IDialogResult> callback)
        {
            CommonShowDialog(name, null, callback);
        }

        /// <summary>
        /// Non-modal counterpart: Show returns at once, and the callback runs when the dialog
        /// closes later.
        /// </summary>
        private void CommonShow(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            if (dialogService == null)
                return;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                dialogService.Show(name, parameters, callback);
            }));
        }
        /// <summary>
        /// Fills the member-pay wait overlay from a pushed JSON message and shows it. An error text
        /// keeps only what comes before "{***}", so "a{***}b" shows "a". ShowLoadingVis is turned
        /// off as the member overlay is turned on.
        /// </summary>
        private void ShowVipMessage(object o)
        {
            if (o != null)
            {
                WaitMsg waitMsg = JsonConvert.DeserializeObject<WaitMsg>(o?.ToString());
                if (!string.IsNullOrEmpty(waitMsg?.err_msg))
                {
                    PaymentModel.Err_msg = waitMsg.err_msg.Contains("{***}") ? waitMsg.err_msg.Split(new string[] { "{***}" }, StringSplitOptions.RemoveEmptyEntries)[0] : waitMsg.err_msg;
                }
                else
                {
                    PaymentModel.Err_msg = string.Empty;
                }
                PaymentModel.VipPayWaitTitle = waitMsg?.title;
                PaymentModel.Content = waitMsg?.content;
                PaymentModel.ShowLoadingVis = false;

                if (!PaymentModel.ShowVipPayLoadVis)
                {
                    PaymentModel.ShowVipPayLoadVis = true;
                }
                logger?.Info("会员支付等待推送消息---标题：" + PaymentModel.VipPayWaitTitle + ",内容信息:" + PaymentModel.Content + ",失败信息:" + PaymentModel.Err_msg);
            }
        }


        /// <summary>
        /// One subscription token per event, so UnSubscribeEvent can undo them all.
        /// UnsubscribeByEvent reads it by key, so the event must have been stored.
        /// </summary>
        Dictionary<EventBase, SubscriptionToken> eventDic;

        /// <summary>
        /// 订阅事件统一在此实现
        /// </summary>
        public void SubVipPay()
        {
            #region 会员消息推送接收订阅
            // Subscribes two events and records their tokens. Member-pay pushes are shown only
            // while IsRepayment is true; PayInputFinishEvent routes finished pay dialogs into
            // PayAfter. Calling this again stores the new tokens over the old ones without
            // unsubscribing the old handlers. Errors are only logged.
            try
            {
                var token_t = eventAggregator.GetEvent<PollVipPayEvent>().Subscribe(o =>
                {
                    if (IsRepayment)
                    {
                        ShowVipMessage(o);
                    }
                });
                if (!eventDic.ContainsKey(eventAggregator.GetEvent<PollVipPayEvent>()))
                {
                    eventDic.Add(eventAggregator.GetEvent<PollVipPayEvent>(), token_t);
                }
                else
                {
                    eventDic[eventAggregator.GetEvent<PollVipPayEvent>()] = token_t;
                }

                var token_p = eventAggregator.GetEvent<PayInputFinishEvent>().Subscribe(PayInputFinish);

                if (!eventDic.ContainsKey(eventAggregator.GetEvent<PayInputFinishEvent>()))
                {
                    eventDic.Add(eventAggregator.GetEvent<PayInputFinishEvent>(), token_p);
                }
                else
                {
                    eventDic[eventAggregator.GetEvent<PayInputFinishEvent>()] = token_p;
                }
            }
            catch (Exception ex)
            {
                logger.Info("订阅支付事件错误：" + ex.Message);
            }

            #endregion
        }

        /// <summary>
        /// A payment dialog's finish event: the finishing dialog passes the payment method and
        /// optional success and failure callbacks in its parameters. The result is then handled the
        /// same way as in selectPayWay.
        /// </summary>
        protected void PayInputFinish(DialogResult o)
        {
            // The "PayWay" key matches the name selectPayWay uses when it adds the object, so the
            // same PayWay comes back here.
            PayWay pw = o.Parameters.GetValue<PayWay>(nameof(PayWay));
            Action<IDialogResult> paySuccessCallback = o.Parameters.GetValue<Action<IDialogResult>>("paySuccessCallback");
            Action<object> payFailCallback = o.Parameters.GetValue<Action<object>>("payFailCallback");
            PayAfter(o, pw, paySuccessCallback, payFailCallback);
        }

        /// <summary>
        /// 统一取消订阅事件
        /// </summary>
        public void UnSubscribeEvent()
        {
            // Drops every stored subscription, then asks EventHelper to drop any left on the
            // member-pay event. The dictionary keeps its entries.
            if (eventDic is not null)
            {
                foreach (var ev in eventDic.Keys)
                {
                    ev.Unsubscribe(eventDic[ev]);
                }
            }
            EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<PollVipPayEvent>());

        }

        /// <summary>
        /// The dictionary indexer throws if e was never stored in eventDic, so SubVipPay must have
        /// run first.
        /// </summary>
        public void UnsubscribeByEvent(EventBase e)
        {
            e.Unsubscribe(eventDic[e]);
        }



        /// <summary>
        /// Opens the member recharge for vipNo after checking the "vip_amount" permission, and
        /// returns true only when the recharge ends with OK. A permission that needs authorization
        /// opens AuthorizeDialog first, and only its Yes lets the recharge start. On OK, the
        /// full-pay view is closed through CloseViewEvent, the stored full-pay code is cleared and
        /// the member pay view opens with quick pay.
        /// </summary>
        bool GoToRecharge(string vipNo, string vipClsNo)
        {

            bool isRechargeSuccess = false;
            vipNo = vipNo ?? "";
            vipClsNo = vipClsNo ?? "";
            var authUser = GetUserPowerAuthority("vip_amount");
            // Only an operate of "0" needs authorization. A null permission response, after a
            // failed lookup, counts as refused.
            bool isAuth = authUser != null && authUser.operate != "0";
            if (authUser?.operate == "0")
            {
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=vip_amount&name=" + authUser?.auth_name), (drs) =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        isAuth = true;
                    }
                });
            }
            if (!isAuth)
            {
                return false;
            }
            ButtonResult drResult = ButtonResult.None;
            dialogService.ShowDialog("RechargeView", new DialogParameters($"value=" + vipNo + "&categoryno=" + vipClsNo + "&isVipFullPay=true"), re =>
            {
                drResult = re.Result;
                if (re.Result == ButtonResult.OK)
                {
                    isRechargeSuccess = true;
                    eventAggregator.GetEvent<CloseViewEvent>().Publish("VipFullPay");
                    _vipFullPayInputCode = "";
                    dialogService.ShowDialog(nameof(PayVipView), new DialogParameters($"vipno=" + vipNo + "&quickpay=true"), br =>
                    {
                    });
                }
            });

            return isRechargeSuccess;
        }
        /// <summary>
        /// 会员自动转全额移动支付
        /// </summary>
        public void VipFullMobilePay()
        {
            // Pays the code handed over by a member full-pay switch, once. Anything from "{#}" on
            // is dropped, so "abc{#}x" sends "abc". Pay runs at Background priority, after pending
            // UI work, and the stored code is cleared before that, so a second call does nothing.
            if (!string.IsNullOrEmpty(_vipFullPayInputCode))
            {
                if (_vipFullPayInputCode.Contains("{#}"))
                {
                    string[] codes = CommHelper.Split(_vipFullPayInputCode, "{#}");
                    _vipFullPayInputCode = codes[0];
                }
                PaymentModel.Input = _vipFullPayInputCode;
                _vipFullPayInputCode = "";
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Pay("0");
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }


        /// <summary>
        /// Handles what a pay dialog returned, by pay number. "40" and "90" read an escaped result
        /// JSON; "45" and "31" go through VoucherPay, "100" through MultiCurrencyPay, "50.1"
        /// through the bank-card helper, "50.2" and "2" through PayCallBack, and others through
        /// CommonPay. A None result is ignored. The answer then refreshes the lists, finishes,
        /// settles a member payment with nothing owed, or shows a failure.
        /// </summary>
        void PayAfter(IDialogResult dr, PayWay pw, Action<IDialogResult> paySuccessCallback = null, Action<object> payFailCallback = null)
        {
            if (dr.Result == ButtonResult.None)
            {
                return;
            }
            Response<PayDataModel> res = null;
            var result = dr.Parameters.GetValue<string>("result");
            switch (pw.pay_no)
            {
                case "40":
                    if (result != null)
                    {
                        result = result?.Replace("~#", "&").Replace("`#", "%");
                        res = JsonConvert.DeserializeObject<Response<PayDataModel>>(result);
                    }
                    // For "40", a parsed result is handled below. Without one, the dialog may ask
                    // for a full reload; otherwise only tap-to-pay is refreshed.
                    if (res is not null)
                    {
                        break;
                    }
                    if (dr.Parameters.GetValue<bool>("isrefreshpaylist"))
                    {
                        LoadData();
                        return;
                    }
                    CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
                    return;
                case "45":
                case "31":
                    res = VoucherPay(dr, pw.pay_no);
                    break;
                case "50.1":
                    // Here the dialog's result is the request rather than an answer; its code and
                    // amount go to UnionPay together with the success callback.
                    result = result?.Replace("~#", "&").Replace("`#", "%");
                    var req = JsonConvert.DeserializeObject<PayModel>(result);
                    UnionPay(req.code, req.amount, pw.pay_no, paySuccessCallback);
                    return;
                case "50.2":
                case "2":
                    PayCallBack(dr, pw.pay_no);
                    return;
                case "90":
                    result = dr.Parameters.GetValue<string>("result");
                    if (result != null)
                    {
                        result = result?.Replace("~#", "&").Replace("`#", "%");
                        res = JsonConvert.DeserializeObject<Response<PayDataModel>>(result);
                    }
                    break;
                case "100":
                    res = MultiCurrencyPay(dr);
                    break;
                default:
                    res = CommonPay(result);
                    break;
            }
            if (PaymentModel.ShowLoadingVis || PaymentModel.ShowVipPayLoadVis)
            {
                PaymentModel.ShowLoadingVis = false;
                PaymentModel.ShowVipPayLoadVis = false;
            }
            // res is null when MultiCurrencyPay got no confirmed change; then only tap-to-pay is
            // updated, at the end.
            if (res?.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(res.Data);
                paySuccessCallback?.Invoke(null);
                RefreshPay(res.Data);
                // A member payment that leaves nothing owed settles the order with Pay("0") before
                // the finish check.
                if (res?.Data is not null && pw.is_vip && decimal.TryParse(res?.Data?.Dibs_amt, out var _owweAmt) && _owweAmt <= 0)
                {
                    Pay("0");
                    return;
                }
                else if (res?.Data is not null && res.Data.Finished == "1")
                {
                    PayFinish(res);
                    return;
                }
                else if (res?.Data?.member_code_pay == "1")
                {
                    dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text=" + Lang.label_payment_reminder + "&closeIcon=0&msg=" + Lang.tip_member_one_yard_pay + "&savetext=" + Lang.bt_sure_payment + "&canceltext=" + Lang.bt_cancel + "&alignment=center&reversal=1"), drm =>
                    {
                        if (drm.Result == ButtonResult.Yes)
                        {
                            PaymentModel.Input = "";
                            PaymentModel.ShowWait = true;
                            PaymentModel.ShowLoadingVis = true;
                            XddPayCallBack("2.10", "", pw.pay_no);
                        }
                    });
                }

            }
            else if (res is not null)
            {
                // On failure, the dialog's fail callback runs and focus returns to the input box
                // before any tip.
                payFailCallback?.Invoke(null);
                CurrentView.txt.Focus();
                CurrentView.txt.SelectAll();
                if (res.Code == CodeType.PayUploadFail)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message="
                        + res?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
                else if (res.Code == CodeType.UpXdd || res.Code == CodeType.SkipCrtCouponNo || res.Code == CodeType.UpJsm || res.Code == CodeType.CustomPayFail)
                {
                    res = ShowPayFail(res);

                    if (res?.Code == CodeType.Success)
                    {
                        paySuccessCallback?.Invoke(null);
                        logger.Info("移动支付完成后，开始刷新支付列表");
                        RefreshPay(res.Data);
                        if (res.Data.Finished == "1")
                        {
                            PaymentModel.ShowWait = false;
                            PayFinish(res);
                        }
                    }
                    else
                    {
                        string title_name = res?.Data == null || string.IsNullOrEmpty(res?.Data?.title) ? Lang.label_pay_fail : res.Data.title;
                        string message = res?.Message?.Replace("{!}", "");
                        CommonShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + title_name + "&message="
                            + message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
                else
                {
                    // IsConfirmed means VoucherPay or CommonPay already showed a balance tip, so
                    // no second tip is shown.
                    if (res.Data?.IsConfirmed != true)
                    {
                        string title_name = res?.Data == null || string.IsNullOrEmpty(res?.Data?.title) ? Lang.label_pay_fail : res.Data.title;
                        res.Message = res.Message?.Replace("{!}", "");
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + title_name + "&message="
                            + res.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                    }
                }
            }

            CallNfcCustomer(PaymentModel.OweAmt, PaymentModel.Order_id);
        }

        /// <summary>
        /// Starts a tap-to-pay customer session for the owed amount on a background task. It does
        /// nothing when the order is finished, the amount is empty or the NFC service is not open.
        /// Each session gets a fresh GUID as its trade number, and failures are only logged.
        /// </summary>
        private void CallNfcCustomer(string amount, string orderId)
        {
            if (PaymentModel.IsFinished)
                return;

            Task.Factory.StartNew(() =>
            {
                if (string.IsNullOrEmpty(amount) || !_nfcService.IsOpen())
                {
                    return;
                }
                try
                {
                    var goodsInfoList = GetGoodsInfo();
                    NfcStartServiceParam param = new NfcStartServiceParam
                    {
                        Amount = amount,
                        TradeNo = Guid.NewGuid().ToString(),
                        OperateType = K.Service.Dtos.Nfc.OperateType.IncomeAndPayment,
                        Goods = goodsInfoList,
                        OrderID = orderId
                    };

                    _nfcService.StartCustomerService(param);
                }
                catch (Exception ex)
                {
                    logger.Info("碰一碰支付失败:" + ex.Message);
                }
            });
        }

        /// <summary>
        /// Uses the same cart request as GetCartInfo, but copies name, price, code and quantity as
        /// they come, without making them positive. A failed or empty response gives an empty list.
        /// </summary>
        private List<NfcGoodsInfo> GetGoodsInfo()
        {
            var goodsInfoList = new List<NfcGoodsInfo>();

            var cartGoodsRes = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (cartGoodsRes is not null && cartGoodsRes.Code == CodeType.Success && cartGoodsRes is not null)
            {
                if (cartGoodsRes.Data?.Count > 0)
                {
                    foreach (var cartGoods in cartGoodsRes?.Data)
                    {
                        goodsInfoList.Add(new NfcGoodsInfo
                        {
                            Title = cartGoods.Name,
                            Price = cartGoods.Price,
                            OutGoodsId = cartGoods.Code,
                            Quantity = cartGoods.Qty
                        });
                    }
                }
            }

            return goodsInfoList;
        }

        /// <summary>
        /// Applies or cancels an order-wide discount chosen in the discount bar. Only
        /// OrderAllowance, OrderDiscount and OrderBargain are handled; other numbers return at
        /// once. A checked discount asks for confirmation and cancels with "200". An unchecked one
        /// is applied with "100", then WorkFunctionEvent is published for it with scene "1".
        /// Success reloads the pay state with discounts.
        /// </summary>
        void OrderOperate(DiscountInfo info)
        {
            WorkBenchEnum workBenchEnum;
            string tipText = string.Empty;
            string shortTitle = string.Empty;
            switch (info.DiscountNo)
            {
                case "OrderAllowance":
                    logger?.Info("结算-整单折让");
                    workBenchEnum = WorkBenchEnum.WholeDiscount;
                    tipText = Lang.label_whole_single_discount;//"整单折让";
                    shortTitle = Lang.tip_allowances;
                    break;
                case "OrderDiscount":
                    logger?.Info("结算-整单折扣");
                    workBenchEnum = WorkBenchEnum.OrderDiscount;
                    tipText = Lang.label_full_order_discount;//"整单折扣";
                    shortTitle = Lang.tip_discount;
                    break;
                case "OrderBargain":
                    logger?.Info("结算-整单议价");
                    workBenchEnum = WorkBenchEnum.OrderBargain;
                    tipText = Lang.tip_bargaining_of_whole_order;
                    shortTitle = Lang.tip_bargain;
                    break;
                default:
                    return;
            }

            if (info.IsCheck)
            {
                //显示确认取消
                string content = string.Format(Lang.tip_confirm_cancel_amount, tipText, info.DiscountAmt);
                // The buttons are given as "Cancel#OK" text; only Yes from the tip sends the
                // cancel request.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.bt_cancel_s}{tipText}&message={content}&text={Lang.bt_cancel}#{Lang.bt_ok}"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        var response = dataService.OrderDiscount(info.DiscountNo, "200");
                        if (response?.Code == CodeType.Success)
                        {
                            RefreshPayData();
                        }
                        else
                        {
                            string message = response?.Message?.Replace("{!}", "");
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={shortTitle}{Lang.tip_fail}&message={message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                        }
                    }
                });
            }
            else
            {
                var response = dataService.OrderDiscount(info.DiscountNo, "100");
                if (response?.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<WorkFunctionEvent>().Publish(new WorkInfo
                    {
                        WorkBenchEnum = workBenchEnum,
                        Scene = "1"
                    });
                    RefreshPayData();
                }
                else
                {
                    string message = response?.Message?.Replace("{!}", "");
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={shortTitle}{Lang.tip_fail}&message={message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                }
            }
        }

        /// <summary>
        /// Fetches the current pay state and refreshes with the discount bar rebuilt. A failure
        /// shows a tip and keeps the lists as they were.
        /// </summary>
        void RefreshPayData()
        {
            var res = dataService.OrderGetPay(GlobalClass.User.Token, _scene);
            if (res is not null && res.Code == CodeType.Success)
            {
                RefreshPay(res.Data, true);
            }
            else
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message="
                 + res?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
        }
        #endregion

    }

}
