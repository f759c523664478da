/*
 * Loads shift or daily settlement figures from the data service and pages them into sales,
 * member-recharge and extra-income lists for display. OnDialogOpened reads the type from the "msg"
 * parameter and calls LoadData, which queries with is_print "0" and passes one duty record to
 * ShowDuty. For a daily settlement, LoadData also builds the cashier list that SelectOper switches
 * between. ShowDuty rebuilds every list, the payDetails map and all page counts from scratch, so
 * page turns and ShowDetail always work on the state it last left. Print sends the same query with
 * is_print "1", prints the response and closes the dialog on success.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 班结 / 日结弹窗。msg 为 "class" 时是班结，"day" 时是日结（可按收银员查看）；
    /// 销售、会员充值、内部员工三块各自分页，打印即提交结算
    /// </summary>
    public class SettlementDialogViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;

        /// <summary>
        /// 当前收银员的全部支付方式（销售）
        /// </summary>
        private List<PayList> allSalePays = new List<PayList>();

        /// <summary>
        /// 支付方式对应的明细
        /// </summary>
        private readonly Dictionary<PayList, SettlementSalePayDetailModel> payDetails = new Dictionary<PayList, SettlementSalePayDetailModel>();
        #endregion

        #region 属性
        public SettlementDialogModel SettlementDialogModel { get; set; }

        /// <summary>
        /// Set in OnDialogOpened before LoadData runs, so the header text depends on the "msg"
        /// parameter.
        /// </summary>
        public string Title => SettlementDialogModel.Title;

        /// <summary>
        /// 结算日期（yyyy-MM-dd），空为当天
        /// </summary>
        public string EditeDate { get; set; }

        /// <summary>
        /// 自定义的结算日期
        /// </summary>
        public string EditeDateCustom { get; set; }

        /// <summary>
        /// 打开 / 关闭子弹窗时通知界面（true 打开）
        /// </summary>
        public event Action<bool> EventGiftShow;

        /// <summary>
        /// Raised only by Print after a successful submit; no other path closes the dialog from
        /// here.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public DelegateCommand PrintCommand { get; set; }
        public DelegateCommand ReturnCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }
        public DelegateCommand UpPayCommand { get; set; }
        public DelegateCommand DownPayCommand { get; set; }
        /// <summary>
        /// Expects "left" or "right"; any other string is a zero step, which TurnVipPage rejects.
        /// </summary>
        public DelegateCommand<string> VipRechargePayPageRurningCommand { get; set; }
        public DelegateCommand<string> ExInPayPageCommand { get; set; }
        /// <summary>
        /// The parameter is converted to an index into DailySettlement, matching the Index stored
        /// on each Oper.
        /// </summary>
        public DelegateCommand<object> IndexPageCommand { get; set; }
        /// <summary>
        /// Only opens the date panel; the query runs later, when UpateDateEnterCommand calls
        /// UpdateDateEnter.
        /// </summary>
        public DelegateCommand UpateDateCommand { get; set; }
        public DelegateCommand UpateDateEnterCommand { get; set; }
        public DelegateCommand CustomDateCommand { get; set; }
        #endregion

        #region 构造
        /// <summary>
        /// OperList is created once here and afterwards only cleared and refilled, so anything
        /// bound to that collection keeps seeing the same instance across reloads.
        /// </summary>
        public SettlementDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            SettlementDialogModel = new SettlementDialogModel();
            SettlementDialogModel.OperList = new ObservableCollection<Oper>();
            PrintCommand = new DelegateCommand(Print);
            // Collapses the expanded member-recharge list that ShowDuty also resets for each
            // cashier.
            ReturnCommand = new DelegateCommand(() => SettlementDialogModel.IsShowAllVipInfo = false);
            // Hides the date panel without querying, so any date already chosen stays pending
            // until the next load.
            CancelCommand = new DelegateCommand(() => SettlementDialogModel.IsShowDateQKey = false);
            // Up and down move one sales page at a time; TurnSalePage ignores a step past either
            // end.
            UpPayCommand = new DelegateCommand(() => TurnSalePage(-1));
            DownPayCommand = new DelegateCommand(() => TurnSalePage(1));
            VipRechargePayPageRurningCommand = new DelegateCommand<string>(TurnVipPage);
            ExInPayPageCommand = new DelegateCommand<string>(TurnExInPage);
            IndexPageCommand = new DelegateCommand<object>(SelectOper);
            UpateDateCommand = new DelegateCommand(() => SettlementDialogModel.IsShowDateQKey = true);
            UpateDateEnterCommand = new DelegateCommand(UpdateDateEnter);
            CustomDateCommand = new DelegateCommand(CustomDate);
        }
        #endregion

        #region 数据
        /// <summary>
        /// 结算类型对应的操作：班结 settle_duty，日结 settle_daily
        /// </summary>
        private string Operate => SettlementDialogModel.Type == "class" ? "settle_duty" : "settle_daily";

        /// <summary>
        /// 查询结算数据（isPrint 为 "1" 时提交并打印）
        /// </summary>
        private Response<SettlementDataModel> Query(string isPrint)
        {
            // The date is EditeDate when it is set, otherwise EditeDateCustom, which may also be
            // empty.
            return dataService.Settlement(new SettlementModel
            {
                token = GlobalClass.User.Token,
                operate = Operate,
                date = string.IsNullOrEmpty(EditeDate) ? EditeDateCustom : EditeDate,
                is_print = isPrint
            });
        }

        private void LoadData()
        {
            // The wait flag wraps the synchronous call and is cleared before the result is
            // checked, so it never stays on after a failure.
            SettlementDialogModel.IsShowWait = true;
            var result = Query("0");
            SettlementDialogModel.IsShowWait = false;
            // A null response, a non-success code or missing Data all stop here. If there is no
            // message, ShowTip hides the tip rather than showing an empty one, and the previously
            // shown figures stay in place.
            if (result?.Code != CodeType.Success || result.Data == null)
            {
                ShowTip(IconTypes.fail, result?.Message);
                return;
            }
            // DailySettlement is replaced on every load, with an empty list when the response has
            // none, so SelectOper's bounds check always refers to the current data.
            SettlementDialogModel.DailySettlement = new ObservableCollection<SettlementDutyModel>(result.Data.daily_settlement ?? new List<SettlementDutyModel>());
            SettlementDialogModel.OperList.Clear();
            // A shift settlement shows only duty_settlement, and the cashier list stays empty.
            if (SettlementDialogModel.Type == "class")
            {
                ShowDuty(result.Data.duty_settlement);
                return;
            }
            // 日结：每个收银员一项，F1、F2……切换
            for (int i = 0; i < SettlementDialogModel.DailySettlement.Count; i++)
            {
                var duty = SettlementDialogModel.DailySettlement[i];
                // With three cashiers this yields Index 0, 1, 2 and keys F1, F2, F3. Only the
                // first one is checked, which matches the record that ShowDuty displays next.
                SettlementDialogModel.OperList.Add(new Oper { Index = i, No = duty.cashier_no, Name = duty.cashier_name, Key = "F" + (i + 1), Check = i == 0 });
            }
            SettlementDialogModel.IsShowOper = SettlementDialogModel.OperList.Count > 0;
            // Falls back to duty_settlement when the daily list is empty.
            ShowDuty(SettlementDialogModel.DailySettlement.FirstOrDefault() ?? result.Data.duty_settlement);
        }

        /// <summary>
        /// 显示一个收银员（或本班）的结算数据
        /// </summary>
        private void ShowDuty(SettlementDutyModel duty)
        {
            // A null duty is shown as an empty model, and the null-conditional reads below turn it
            // into empty lists.
            SettlementDialogModel.DutySettlement = duty ?? new SettlementDutyModel();
            // Cleared before ToPayList refills it, so details from a previously shown cashier
            // never match the new rows.
            payDetails.Clear();
            // Each section's pays are projected to the same tuple so that one ToPayList serves
            // every section; row numbers restart at 1 in each section.
            allSalePays = ToPayList(duty?.sale?.pays?.Select(p => (p.pay_name, p.pay_amt, p.detail)));
            SettlementDialogModel.PayInLists = new ObservableCollection<PayList>(ToPayList(duty?.sale?.pay_in_pays?.Select(p => (p.pay_name, p.pay_amt, p.detail))));
            SettlementDialogModel.VipList = new ObservableCollection<PayList>(ToPayList(duty?.vip_charge?.pays?.Select(p => (p.pay_name, p.pay_amt, p.detail))));
            SettlementDialogModel.ExList = new ObservableCollection<PayList>(ToPayList(duty?.extra_income?.pays?.Select(p => (p.pay_name, p.pay_amt, p.detail))));

            var vip = duty?.vip_charge;
            SettlementDialogModel.VipRechargeTitle = vip?.title;
            // A count row appears only when its count string is non-empty, and the flags and the
            // info list are built from the same tests.
            SettlementDialogModel.IsShowRechargeNum = !string.IsNullOrEmpty(vip?.recharge_num);
            SettlementDialogModel.IsShowRefundCard = !string.IsNullOrEmpty(vip?.refund_card_num);
            SettlementDialogModel.IsShowCreditNum = !string.IsNullOrEmpty(vip?.credit_num);
            var infos = new ObservableCollection<VipRechargeInfo>();
            if (SettlementDialogModel.IsShowRechargeNum)
                infos.Add(new VipRechargeInfo { TextName = Lang.label_member_recharge, TotalNum = vip.recharge_num, TotalAmt = vip.recharge_amt });
            if (SettlementDialogModel.IsShowRefundCard)
                infos.Add(new VipRechargeInfo { TextName = "退卡", TotalNum = vip.refund_card_num, TotalAmt = vip.refund_card_amt });
            if (SettlementDialogModel.IsShowCreditNum)
                infos.Add(new VipRechargeInfo { TextName = "挂售", TotalNum = vip.credit_num, TotalAmt = vip.credit_amt });
            SettlementDialogModel.ShowVipRechargeList = infos;
            // The show-all option appears only when the list overflows one page; for example, 7
            // entries with a page size of 5 turn it on.
            SettlementDialogModel.ShowVipAll = SettlementDialogModel.VipList.Count > SettlementDialogModel.PageVipRechargeSize;
            SettlementDialogModel.IsShowAllVipInfo = false;

            // Totals are computed before SetSalePage(1), so switching cashier always lands on the
            // first page with a matching page count.
            SettlementDialogModel.TotalSalePage = Pages(allSalePays.Count, SettlementDialogModel.PageSaleSize);
            SettlementDialogModel.ShowSalePage = SettlementDialogModel.TotalSalePage > 1;
            SetSalePage(1);
            SettlementDialogModel.TotalVipRechargePage = Pages(SettlementDialogModel.VipList.Count, SettlementDialogModel.PageVipRechargeSize);
            SettlementDialogModel.ShowVipRechargePage = SettlementDialogModel.TotalVipRechargePage > 1;
            SetVipPage(1);
            SettlementDialogModel.TotalExInPage = Pages(SettlementDialogModel.ExList.Count, SettlementDialogModel.PageExInSize);
            SettlementDialogModel.ShowExInPage = SettlementDialogModel.TotalExInPage > 1;
            SetExInPage(1);
        }

        /// <summary>
        /// A null sequence gives an empty list. Row is the 1-based position within this list. A
        /// detail is registered only when present, so rows without one do nothing in ShowDetail.
        /// </summary>
        private List<PayList> ToPayList(IEnumerable<(string name, string amt, SettlementSalePayDetailModel detail)> pays)
        {
            var list = new List<PayList>();
            foreach (var pay in pays ?? Enumerable.Empty<(string, string, SettlementSalePayDetailModel)>())
            {
                var item = new PayList { Row = (list.Count + 1).ToString(), Pay_name = pay.name, Pay_amt = pay.amt };
                if (pay.detail != null)
                {
                    payDetails[item] = pay.detail;
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Ceiling division with a floor of 1. With 11 items and size 5, (11 + 4) / 5 = 3 pages;
        /// with 0 items the result 0 is raised to 1; a size of 0 or less always gives 1.
        /// </summary>
        private static int Pages(int count, int size)
        {
            return size <= 0 ? 1 : Math.Max(1, (count + size - 1) / size);
        }
        #endregion

        #region 翻页
        /// <summary>
        /// The page is not range-checked here; TurnSalePage and ShowDuty pass only valid pages. For
        /// example, page 2 with size 5 skips 5 items and takes items 6 to 10.
        /// </summary>
        private void SetSalePage(int page)
        {
            SettlementDialogModel.CurSalePage = page;
            SettlementDialogModel.PayLists = new ObservableCollection<PayList>(allSalePays.Skip((page - 1) * SettlementDialogModel.PageSaleSize).Take(SettlementDialogModel.PageSaleSize));
        }

        /// <summary>
        /// Same slicing as SetSalePage, applied to VipList with the member-recharge page size.
        /// </summary>
        private void SetVipPage(int page)
        {
            SettlementDialogModel.CurVipRechargePage = page;
            SettlementDialogModel.VipInList = new ObservableCollection<PayList>(SettlementDialogModel.VipList.Skip((page - 1) * SettlementDialogModel.PageVipRechargeSize).Take(SettlementDialogModel.PageVipRechargeSize));
        }

        /// <summary>
        /// Same slicing, applied to ExList with the extra-income page size.
        /// </summary>
        private void SetExInPage(int page)
        {
            SettlementDialogModel.CurExInPage = page;
            SettlementDialogModel.ExInList = new ObservableCollection<PayList>(SettlementDialogModel.ExList.Skip((page - 1) * SettlementDialogModel.PageExInSize).Take(SettlementDialogModel.PageExInSize));
        }

        /// <summary>
        /// Out-of-range pages are ignored, e.g. a step of -1 from page 1 gives 0 and nothing
        /// changes.
        /// </summary>
        private void TurnSalePage(int step)
        {
            int page = SettlementDialogModel.CurSalePage + step;
            if (page >= 1 && page <= SettlementDialogModel.TotalSalePage)
            {
                SetSalePage(page);
            }
        }

        /// <summary>
        /// "left" is -1 and "right" is +1. The page != current test also drops unknown directions,
        /// which produce a step of 0.
        /// </summary>
        private void TurnVipPage(string direction)
        {
            int page = SettlementDialogModel.CurVipRechargePage + (direction == "left" ? -1 : direction == "right" ? 1 : 0);
            if (page >= 1 && page <= SettlementDialogModel.TotalVipRechargePage && page != SettlementDialogModel.CurVipRechargePage)
            {
                SetVipPage(page);
            }
        }

        private void TurnExInPage(string direction)
        {
            int page = SettlementDialogModel.CurExInPage + (direction == "left" ? -1 : direction == "right" ? 1 : 0);
            if (page >= 1 && page <= SettlementDialogModel.TotalExInPage && page != SettlementDialogModel.CurExInPage)
            {
                SetExInPage(page);
            }
        }
        #endregion

        #region 操作
        /// <summary>
        /// 日结时切换收银员
        /// </summary>
        private void SelectOper(object index)
        {
            // Convert.ToInt32 turns a null parameter into 0, which selects the first cashier.
            int i = Convert.ToInt32(index);
            if (SettlementDialogModel.DailySettlement == null || i < 0 || i >= SettlementDialogModel.DailySettlement.Count)
            {
                return;
            }
            // Checks are set by comparing Index, so exactly the chosen cashier is highlighted.
            foreach (var oper in SettlementDialogModel.OperList)
            {
                oper.Check = oper.Index == i;
            }
            ShowDuty(SettlementDialogModel.DailySettlement[i]);
        }

        /// <summary>
        /// 支付方式明细
        /// </summary>
        public void ShowDetail(object tag)
        {
            // Only PayList objects created by the latest ShowDuty with a non-null detail open the
            // detail view; any other tag is ignored.
            if (tag is PayList pay && payDetails.TryGetValue(pay, out var detail))
            {
                SettlementDialogModel.DetailPayName = pay.Pay_name;
                SettlementDialogModel.DetailSumAmt = detail.sum_amt;
                SettlementDialogModel.DetailTotalAmt = detail.total_amt;
                SettlementDialogModel.ShowDetail = true;
            }
        }

        /// <summary>
        /// 按选择的日期重新查询
        /// </summary>
        private void UpdateDateEnter()
        {
            // Closes the panel and then requeries with whatever EditeDate currently holds.
            SettlementDialogModel.IsShowDateQKey = false;
            LoadData();
        }

        /// <summary>
        /// 自定义日期：选日期弹窗（结算模式，不改营业日期）
        /// </summary>
        private void CustomDate()
        {
            // Tells the view a sub-dialog is opening, then signals false once ShowDialog returns.
            EventGiftShow?.Invoke(true);
            // Starts the picker on today or on the current EditeDate. Dashes are turned into
            // slashes so that both cases use the same yyyy/MM/dd form.
            var from = string.IsNullOrEmpty(EditeDate) ? DateTime.Now.ToString("yyyy/MM/dd") : EditeDate.Replace('-', '/');
            dialogService.ShowDialog("DateSelectView", new DialogParameters($"typeStr=Settlement&title={Lang.label_select_date}&date={from}"), dr =>
            {
                // Only a Yes result with a parseable date changes EditeDate, normalised back to
                // yyyy-MM-dd. No query runs here; the next LoadData or Print uses the new date.
                if (dr?.Result == ButtonResult.Yes && DateTime.TryParse(dr.Parameters?.GetValue<string>("result"), out var date))
                {
                    EditeDate = date.ToString("yyyy-MM-dd");
                }
            });
            EventGiftShow?.Invoke(false);
        }

        /// <summary>
        /// 提交结算并打印应答里的结算单（open_cash_box 为 1 时开钱箱），成功后关闭
        /// </summary>
        private void Print()
        {
            SettlementDialogModel.IsShowWait = true;
            var result = Query("1");
            SettlementDialogModel.IsShowWait = false;
            if (result?.Code == CodeType.Success)
            {
                // The cash box flag is true only when open_cash_box is exactly "1".
                containerExtension.Resolve<Print>().PrintSettlement(result.Data, result.Data?.open_cash_box == "1");
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            else
            {
                ShowTip(IconTypes.fail, result?.Message);
            }
        }

        /// <summary>
        /// Every failure message is routed here; the tip is visible only when the message is
        /// non-empty.
        /// </summary>
        private void ShowTip(IconTypes iconType, string message)
        {
            SettlementDialogModel.IconType = iconType;
            SettlementDialogModel.Message = message;
            SettlementDialogModel.IsShow = !string.IsNullOrEmpty(message);
        }
        #endregion

        #region 弹窗
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Any value other than "class", including a missing one, is treated as a daily
            // settlement by both Operate and Title.
            SettlementDialogModel.Type = parameters.GetValue<string>("msg");
            SettlementDialogModel.Title = SettlementDialogModel.Type == "class" ? Lang.label_duty : Lang.label_daily;
            LoadData();
        }
        #endregion
    }
}
