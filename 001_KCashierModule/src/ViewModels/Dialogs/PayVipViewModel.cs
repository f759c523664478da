/*
 * Runs the cashier's member payment dialog. The cashier searches members by text and either picks
 * one from a paged list or goes straight to a single match. The cashier then reviews the payment
 * rows the server computed, edits or removes rows, and submits. QueryVip fetches candidates.
 * ShowDetail loads one member with operate "100" and fills PayVipModel through UpdatePayDetails.
 * VipEnter submits the rows with operate "200" on a background task and handles the outcome on the
 * UI thread. OnDialogOpened must run first, because it sets the scene, quick-pay and return-mode
 * state that these requests read.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Models;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using K.CashierModule.Views.Dialogs;
using System.Windows;
using K.CashierModule.Views;
using System;
using Newtonsoft.Json;
using K.CashierModule.Views.Dialogs.Recharge;
using K.CashierModule.Views.Dialogs.Vip;
using K.Core.Events;
using K.Core.Tools;
using System.Windows.Threading;
using System.Threading.Tasks;
using PayVipModel = K.CashierModule.Models.Dialogs.PayVipModel;
using QueryVipModel = K.CashierModule.Models.Dialogs.QueryVipModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    #region 付款类
    /// <summary>
    /// Dialog view model. The dialog service calls OnDialogOpened and OnDialogClosed and listens to
    /// RequestClose. The close methods below call ClearData before raising RequestClose, so the
    /// quick-pay member number does not carry into the next opening.
    /// </summary>
    public class PayVipViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;

        public IDialogService dialogService;

        /// <summary>
        /// Nullable, but OnDialogClosed calls CloseAfter on it without a null check, so container
        /// resolution is expected to supply an instance.
        /// </summary>
        public ICardDeviceService? cardService;

        private IVoiceService voiceService;

        /// <summary>
        /// While true, the next ShowDetail request carries is_cancel_edit "1" and the coupon event
        /// carries true. ShowDetail clears the flag after handling any response, so it affects only
        /// one load.
        /// </summary>
        public bool is_cancel_edit = false;

        /// <summary>
        /// Set to true after a recharge or a full payment started from the full-pay-failure prompt.
        /// close reports it to the caller as the isrefreshpaylist parameter.
        /// </summary>
        public bool isRefreshPayList = false;

        /// <summary>
        /// While true, ShowDetail skips the recharge tip. The full-pay success path sets it so the
        /// refresh it triggers does not prompt again. Each new full-pay-failure outcome resets it
        /// to false.
        /// </summary>
        public bool IsVipFullPayShowMsg = false;

        /// <summary>
        /// Holds the last non-empty query text that QueryVip sent.
        /// </summary>
        public string LastTimeStr;

        /// <summary>
        /// Set only in OnDialogOpened: true when isReturn is "1" or the global return type is on,
        /// otherwise false.
        /// </summary>
        public bool IsReturn;

        /// <summary>
        /// Scene text taken from the tempscene parameter and forced to "0" in quick pay. It is
        /// logged and passed to the payment password dialog; the query and payment requests use
        /// CurScene instead.
        /// </summary>
        public string scene_str = "";

        /// <summary>
        /// Search-side state: query text and options, the full result list Vips, the visible page
        /// CurrentVips, the selected Vip, paging numbers and the show/hide flags.
        /// </summary>
        public QueryVipModel QueryVipModel { get; set; }

        /// <summary>
        /// Payment-side state: the editable payment rows, the derived totals and the caller's
        /// opening parameters such as VipNo and OweAmt.
        /// </summary>
        public PayVipModel PayVipModel { get; set; }
        /// <summary>
        /// Last payment detail response, stored both by ShowDetail and by every UpdatePayDetails
        /// call, including those from coupon events.
        /// </summary>
        public PayVipResultModel PayVipDetailModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand QueryVipCommand { get; set; }

        public DelegateCommand<object> CommandVipDetail { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand<object> SelectSingleVipCommand { get; set; }
        public DelegateCommand EditCommand { get; set; }

        public DelegateCommand<object> DeleteCommand { get; set; }
        public DelegateCommand<object> EditPayCommand { get; set; }
        public DelegateCommand GoRechargeCmd { get; set; }
        public DelegateCommand OpenModifyPasswordCmd { get; set; }
        public DelegateCommand OpenRenewalCmd { get; set; }
        public DelegateCommand<FunctionEventArgs<int>> PageCmd { get; set; }

        /// <summary>
        /// Maps each subscribed event to its token so UnLoadData can unsubscribe exactly what the
        /// constructor subscribed.
        /// </summary>
        public Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken> eventDic = new Dictionary<J.Core.Events.EventBase, J.Core.Events.SubscriptionToken>();

        /// <summary>
        /// Scene sent with each request. It starts at "1", becomes "0" for quick pay and "4" when
        /// tempscene is "2". ShowDetail and VipEnter send "2" in place of "4"; QueryVip sends the
        /// value unchanged.
        /// </summary>
        public string CurScene = "1";

        /// <summary>
        /// Pay mode passed in by the caller. OnDialogOpened empties it in the global return case,
        /// while SrcVipPayMode keeps the value as received.
        /// </summary>
        public string VipPayMode = "";
        public string SrcVipPayMode = "";
        /// <summary>
        /// Resolves the data, dialog, card and voice services from the container, builds the
        /// commands and subscribes the two coupon events. Each subscription token goes into
        /// eventDic.
        /// </summary>
        public PayVipViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            this.cardService = containerExtension.Resolve<ICardDeviceService>();
            this.voiceService = containerExtension.Resolve<IVoiceService>();

            // Six members per list page. The paging arithmetic in QueryVip, UpDownItem, Page and
            // RefreshPageData all reads this value.
            this.QueryVipModel = new QueryVipModel
            {
                PageSize = 6
            };

            this.PayVipModel = new PayVipModel();

            this.CloseCommand = new DelegateCommand(this.close);

            this.QueryVipCommand = new DelegateCommand(this.QueryVip);

            this.CommandVipDetail = new DelegateCommand<object>(this.ShowDetail);

            this.OKCommand = new DelegateCommand(this.Pay);

            this.EditCommand = new DelegateCommand(this.Edit);

            this.DeleteCommand = new DelegateCommand<object>(this.DeletePay);

            this.EditPayCommand = new DelegateCommand<object>(this.EditPay);

            this.SelectSingleVipCommand = new DelegateCommand<object>(this.SelectSingleVip);

            this.GoRechargeCmd = new DelegateCommand(this.GoRechargeMethod);
            this.OpenModifyPasswordCmd = new DelegateCommand(this.OpenModifyPasswordMethod);
            this.OpenRenewalCmd = new DelegateCommand(this.OpenRenewalMethod);

            this.PageCmd = new DelegateCommand<FunctionEventArgs<int>>(this.Page);

            // Both coupon events route to AfterSelectConpons, which expects a PayVipResultModel
            // payload and ignores any other object.
            var eventSelectCoupon = this.eventAggregator.GetEvent<SelectCouponsEvents>().Subscribe((o) =>
            {
                this.AfterSelectConpons(o);
            });
            // GetEvent is called again to get the dictionary key, so the key is the same event
            // instance that was subscribed to.
            this.eventDic.Add(this.eventAggregator.GetEvent<SelectCouponsEvents>(), eventSelectCoupon);


            // A reset produces the same update as a selection: the payload's payment detail
            // replaces the current rows.
            var eventReset = this.eventAggregator.GetEvent<ResetCouponsEvents>().Subscribe((o) =>
            {
                this.AfterSelectConpons(o);
            });
            this.eventDic.Add(this.eventAggregator.GetEvent<ResetCouponsEvents>(), eventReset);

            // The small-resolution flag is set on every resolution other than 1920x1080.
            this.QueryVipModel.IsSmallResolution = !AutoControl.Is1920x1080();
        }

        /// <summary>
        /// Quick-pay shortcut. It needs OnDialogOpened to have set VipNo and VipQuickPay first.
        /// ShowDetail then loads that member directly, with no search and no swipe validation
        /// message.
        /// </summary>
        public void LoadData()
        {
            //vip快付直接跳过显示查询界面 直接显示第二个界面
            if (!string.IsNullOrEmpty(this.PayVipModel.VipNo) && this.QueryVipModel.VipQuickPay)
            {
                QueryVip queryVip = new QueryVip();
                queryVip.VipNo = this.PayVipModel.VipNo;
                this.ShowDetail(queryVip);
            }
        }
        /// <summary>
        /// 设置键盘事件
        /// </summary>
        public void SetOperQuickKey()
        {

            // Copies the cashier screen's recharge shortcut to this dialog's recharge key. If the
            // cashier has no shortcut, the key defaults to F8. Both keydic and the QuickKeyManager
            // entries must already hold these keys, or the indexers throw.
            this.QueryVipModel.IsAddVIPFlow = false;
            Dictionary<String, String> keydic = this.QuickDic;
            // Both the displayed name in keydic and the manager's name, value and code are copied,
            // so the shown label and the key handling match.
            if (!String.IsNullOrWhiteSpace(keydic[QuickKeyDefined.CashierView_VipRecharge]))
            {
                keydic[QuickKeyDefined.PayVipView_Recharge] = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyName.ToUpper();
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyName = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyName;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyValue = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyValue;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyCode = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyCode;
            }
            else
            {
                // Fallback when the cashier shortcut is blank: F8 with key value 97 and an empty
                // key code.
                keydic[QuickKeyDefined.PayVipView_Recharge] = "F8";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyName = "F8";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyValue = 97;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.PayVipView_Recharge].KeyCode = "";


            }

            // Assigning through the property setter puts the edited dictionary back into QuickDic.
            this.QuickDic = keydic;
        }

        /// <summary>
        /// Releases each subscription made in the constructor. If this is not called, the coupon
        /// events keep reaching this instance after the dialog is gone.
        /// </summary>
        public void UnLoadData()
        {
            if (this.eventDic != null)
            {
                foreach (var my in this.eventDic.Keys)
                {
                    my.Unsubscribe(this.eventDic[my]);
                }
            }
        }

        /// <summary>
        /// Marks one member as selected: it becomes QueryVipModel.Vip, every member in Vips has
        /// Check cleared, and only the chosen one has Check set. A null or non-QueryVip argument
        /// changes nothing.
        /// </summary>
        private void SelectSingleVip(object? obj)
        {
            QueryVip? vip = obj as QueryVip;
            if (vip != null)
            {
                this.QueryVipModel.Vip = vip;
                //清除选择
                QueryVipModel.Vips.ForEach(o =>
                {
                    o.Check = false;
                });
                vip.Check = true;
            }
        }

        /// <summary>
        /// Cancel close. ClearData runs first, so a reopened dialog does not start quick pay with
        /// the old member number.
        /// </summary>
        private void close()
        {
            ClearData();
            // The boolean is sent as text ("True" or "False") under the key isrefreshpaylist.
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel,new DialogParameters($"isrefreshpaylist={isRefreshPayList.ToString()}")));
        }
        private void Edit()
        {
            this.PayVipModel.IsEdit = !this.PayVipModel.IsEdit;
        }

        /// <summary>
        /// Searches members by QueryText. More than one hit shows a paged list. Exactly one hit
        /// goes straight to ShowDetail, after an optional IC card balance re-query. No hits or a
        /// failure set the query message.
        /// </summary>
        public void QueryVip()
        {
            if (string.IsNullOrEmpty(this.QueryVipModel.QueryText))
            {
                return;
            }
            // Recorded only for non-empty queries, because an empty query returns above without
            // touching any state.
            LastTimeStr = this.QueryVipModel.QueryText;
            QueryVipMModel model = new QueryVipMModel();
            model.code = this.QueryVipModel.QueryText;
            model.token = GlobalClass.User.Token;
            model.scene = CurScene;
            model.operate = QueryVipModel.QueryOperator;
            // The IC card amount is sent only when the query operator is "2" and an amount has
            // been entered.
            if (QueryVipModel?.QueryOperator == "2")
            {
                if (!string.IsNullOrWhiteSpace(QueryVipModel?.IC_amount))
                {
                    model.ic_amount = QueryVipModel.IC_amount;
                }
            }
            // The ExactChange option becomes "1" or "0" for the request.
            model.is_exact = QueryVipModel.ExactChange ? "1" : "0";
            var result = this.dataService.QueryVipM(model);
            // Vips is emptied before the result is checked, so a failed or empty search also
            // clears any earlier list.
            this.QueryVipModel.Vips.Clear();

            if (result.Code == CodeType.Success)
            {

                this.QueryVipModel.IsShowModify = GlobalClass.Config?.is_display_change_password == "1";
                this.QueryVipModel.IsShowModify = true;
                // Several matches show only the list. The member's detail appears after a
                // selection opens it.
                if (result.Data.total_count > 1)
                {
                    // 商户打电话过来，搜索出来就只允许显示列表功能，等下选中之后，才能显示会员详细
                    // 如果搜索结果是1 以及 IC卡的结果集，还默认搜出来的一个结果直接推动付款里面
                    this.QueryVipModel.IsShowList = true;
                    this.QueryVipModel.IsShowDetail = false;
                    this.QueryVipModel.IsShowMessage = false;
                    foreach (QueryVipMListModel m in result.Data.vips)
                    {
                        QueryVip vip = this.GetVipByModel(m);
                        vip.Row = m.line_id;
                        vip.Swipe_Manual_Validate_Message = m.swipe_manual_validate_message;
                        this.QueryVipModel.Vips.Add(vip);
                    }
                    this.QueryVipModel.CurrentPage = 1;
                    // Ceiling division. For example, 14 members with PageSize 6 give (14 + 5) / 6
                    // = 3 pages, so the pager is shown. With 6 members there is 1 page and the
                    // pager is hidden.
                    this.QueryVipModel.TotalPage = (this.QueryVipModel.Vips.Count + this.QueryVipModel.PageSize - 1) / this.QueryVipModel.PageSize;
                    this.QueryVipModel.IsShowPage = this.QueryVipModel.TotalPage > 1;
                    // The first page shows the first PageSize members in server order. Nothing is
                    // selected yet.
                    this.QueryVipModel.CurrentVips = new ObservableCollection<QueryVip>(this.QueryVipModel.Vips.Take(this.QueryVipModel.PageSize));
                }
                else if (result.Data.total_count == 1)
                {
                    // Any exception while reading the IC card info or showing its prompt is
                    // logged, and the first response is kept.
                    try
                    {
                        this.logger.Info("PayVipViewModel-准备判断是否是IC卡");
                        // Only when the server reports has_card_change "1" is the cashier asked
                        // whether to use the card's stored amount.
                        if (result.Data?.ic_card_info?.has_card_change == "1")
                        {
                            if (ShowICCardMsg(result.Data.ic_card_info.notify_msg))
                            {
                                this.logger.Info("PayVipViewModel-会员是IC卡，二次调用vip/list接口，传入IC卡金额");
                                // The same request is sent again, now carrying the card's system
                                // amount as ic_amount.
                                model.ic_amount = result.Data.ic_card_info.ic_sys_money;
                                // The second query replaces result. The code below checks the
                                // new response before reading vips[0].
                                result = this.dataService.QueryVipM(model);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.logger.Info($"PayVipViewModel-获取ic_card_info参数发生错误：{ex.Message}");
                    }
                    // Guards the single-match path. It stops here when the response failed or the
                    // vips list is null or empty, which can happen after the re-query.
                    if (result?.Code != CodeType.Success || result.Data?.vips == null || !result.Data.vips.Any())
                    {
                        this.SetQueryMsg(result?.Message);
                        return;
                    }
                    //表示搜索结果只有一个 直接推到付款
                    model.code = result.Data.vips[0].vip_no;
                    // Only the member number, card number and validation message are passed on.
                    // ShowDetail fetches the rest with its own request.
                    QueryVip vipCode = new QueryVip();
                    vipCode.VipNo = result.Data.vips[0].vip_no;
                    vipCode.CardNumber = result.Data.vips[0].card_number;
                    vipCode.Swipe_Manual_Validate_Message = result?.Data?.vips[0].swipe_manual_validate_message;
                    // A non-empty Swipe_Manual_Validate_Message makes ShowDetail show the
                    // phone-number check before anything else.
                    this.ShowDetail(vipCode);
                }
                else
                {

                    // Success with a total count of zero or less: the server message is shown, or
                    // the default "not found" text if that message is empty.
                    this.SetQueryMsg(result.Message);
                }
            }
            else
            {
                // On a failed query the modify-password option is hidden.
                QueryVipModel.IsShowModify = false;

                this.SetQueryMsg(result.Message);
            }
        }

        /// <summary>
        /// Asks a yes/no question about the IC card balance and returns true only for Yes. The flag
        /// is read after Dispatcher.Invoke returns, so Yes counts only if the dialog callback has
        /// run by then.
        /// </summary>
        private bool ShowICCardMsg(string? msg)
        {
            bool yseNo = false;
            try
            {
                // The dialog is marshalled to the UI thread, so this can be called from a
                // background thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.dialogService.ShowDialog(
                    nameof(PosSaveView),
                    new DialogParameters(
                    $"text={Lang.label_tips}" +
                    $"&msg=" + msg +
                    $"&balignment=stretch" +
                    $"&alignment=center" +
                    $"&savetext={Lang.bt_yes}" +
                    $"&canceltext={Lang.bt_no}"), delegate (
                        IDialogResult dr
                    ) {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            yseNo = true;
                        }
                    });
                }));
            }
            catch (Exception ex)
            {
                this.logger.Info($"IC卡余额提示发生错误：{ex.Message}");
            }
            // Also false when the dialog throws, because the exception is logged and the flag
            // stays false.
            return yseNo;
        }

        /// <summary>
        /// 快捷键触发充值
        /// </summary>
        private void GoRechargeMethod()
        {
            this.GoRecharge();
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <returns>true 充值且支付成功</returns>
        private bool GoRecharge()
        {
            // Starts false and becomes true only inside the RechargeView callback after an OK. The
            // result depends on that callback having run before this method returns.
            bool isSuccess = false;
            if (!this.CheckPractice())
            {
                //练习模式不受理充值
                return isSuccess;
            }
            //权限测试
            //充值
            UserPowerModel? userPower = GetUserPowerAuthority("vip_amount");
            // An operate value of "0" means the cashier lacks the right and an authorisation
            // dialog must succeed first. A null permission, after a failed lookup, opens nothing.
            if (userPower == null)
            {
                return isSuccess;
            }
            if (userPower?.operate == "0")
            {

                //表示要调用授权码
                string type = "";
                // Authorisation dialog for the vip_amount right. Recharge opens only after it
                // closes with Yes.
                this.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={"vip_amount"}&value={type}&name={userPower?.auth_name}"),
                    (drs =>
                    {
                        //成功授权
                        if (drs.Result == ButtonResult.Yes)
                        {
                            // Recharge is opened for the selected member and category with
                            // isVipFullPay=true. On OK the member detail is reloaded, so balances
                            // and payment rows reflect the top-up.
                            this.dialogService.ShowDialog(nameof(RechargeView), new DialogParameters($"value={QueryVipModel?.Vip?.VipNo}&categoryno={QueryVipModel?.Vip?.CategoryNo}&isVipFullPay=true"), (re =>
                            {
                                if (re.Result == ButtonResult.OK)
                                {
                                    //充值支付成功
                                    isSuccess = true;
                                    //充值成功，重新拉取下会员数据
                                    this.ShowDetail(new QueryVip { VipNo = QueryVipModel?.Vip?.VipNo });
                                }
                            }));
                        }
                    }));
            }
            else
            {
                this.dialogService.ShowDialog(nameof(RechargeView), new DialogParameters($"value={QueryVipModel?.Vip?.VipNo}&categoryno={QueryVipModel?.Vip?.CategoryNo}&isVipFullPay=true"), (re =>
                {
                    if (re.Result == ButtonResult.OK)
                    {
                        //充值支付成功
                        isSuccess = true;
                        //充值成功，重新拉取下会员数据
                        this.ShowDetail(new QueryVip { VipNo = QueryVipModel?.Vip?.VipNo });
                    }
                }));
            }
            // Callers here are the shortcut, the recharge tip and the full-pay prompt. Only the
            // full-pay prompt uses the return value.
            return isSuccess;
        }
        /// <summary>
        /// Uses the non-modal Show, so the tip does not block the caller. It is also dispatched to
        /// the UI thread.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string? msg)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            }));
        }
        /// <summary>
        /// 获取用户权限
        /// </summary>
        /// <param name="operate_type"></param>
        /// <returns></returns>
        private UserPowerModel? GetUserPowerAuthority(string operate_type)
        {
            // Returns the server's permission model for the given operation type. The operate
            // field of that model decides whether an authorisation dialog is needed.
            UserPowerModel? result = null;
            //权限测试
            var powerResult = this.dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            // On failure the tip is shown and null is returned. Callers treat null as a
            // refusal.
            if (powerResult != null && powerResult.Code == CodeType.Success)
            {
                result = powerResult?.Data;
            }
            else
            {
                this.SetTopTips(IconTypes.fail, powerResult?.Message);
            }
            return result;

        }

        //续期
        private void OpenRenewalMethod()
        {
            if (!this.CheckPractice())
            {
                //练习模式不受理续期
                return;
            }
            // Renewal is offered only for PlusType "1" or "2", which map to type "3" and "4" for
            // the paid-member view. Any other value, or no value, opens nothing.
            string vipLevelType = "";
            if (!string.IsNullOrEmpty(QueryVipModel.PlusType))
            {
                if (QueryVipModel.PlusType == "1")
                {
                    vipLevelType = "3";
                }
                else if (QueryVipModel.PlusType == "2")
                {
                    vipLevelType = "4";
                }

                if (!string.IsNullOrEmpty(vipLevelType))
                {
                    // The paid-member view is opened inside BaseDialog. Only a Yes result reloads
                    // the current member.
                    this.dialogService.ShowDialog("BaseDialog"
                                , new DialogParameters(string.Format("viewname={0}&code={1}&type={2}&&upscene={3}",
                                    nameof(PaidVipView), QueryVipModel?.Vip?.VipNo, vipLevelType, 1))
                                , (drs =>
                                {
                                    //续期或续费操作只会在当前会员页面刷新显示
                                    if (drs.Result == ButtonResult.Yes)
                                    {
                                        this.ShowDetail(QueryVipModel?.Vip);
                                    }
                                }));
                }
            }
        }

        /// <summary>
        /// Opens the payment password dialog for the selected member. It follows the same
        /// permission rule as GoRecharge: practice mode refuses, a failed lookup stops, operate "0"
        /// needs authorisation first.
        /// </summary>
        private void OpenModifyPasswordMethod()
        {
            if (!this.CheckPractice())
            {
                //练习模式不受理修改密码
                return;
            }
            // A null result means the permission lookup failed and a tip was already shown.
            UserPowerModel? userPower = GetUserPowerAuthority("change_vip_password");
            if (userPower == null)
            {
                return;
            }
            if (userPower?.operate == "0")
            {

                //表示要调用授权码
                string type = "";
                this.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={"change_vip_password"}&value={type}&name={userPower?.auth_name}"),
                    (drs =>
                    {
                        //成功授权
                        if (drs.Result == ButtonResult.Yes)
                        {
                            this.dialogService.ShowDialog("BaseDialog"
                                , new DialogParameters(string.Format("viewname={0}&value={1}&haspwd={2}&userid={3}&isshoppingcard={4}",
                                    nameof(ModifyPayPasswordView), QueryVipModel?.Vip?.VipNo, QueryVipModel?.Vip?.IsHasPwd, QueryVipModel?.Vip?.UserId, QueryVipModel?.Vip?.IsShoppingCard))
                                , (re =>
                                {
                                    //修改支付密码或设置支付密码 只会在当前会员页面刷新显示
                                    if (re.Result == ButtonResult.Yes)
                                    {
                                        //重新拉取下会员数据
                                        this.ShowDetail(QueryVipModel?.Vip);
                                        // ShowDetail replaces QueryVipModel.Vip on success. The
                                        // flag is therefore set on whichever member object is
                                        // current after the reload.
                                        QueryVipModel.Vip.IsHasPwd = true;
                                    }
                                }));
                        }
                    }));
            }
            else
            {
                //特权模式
                this.dialogService.ShowDialog("BaseDialog"
                                , new DialogParameters(string.Format("viewname={0}&value={1}&haspwd={2}&userid={3}&isshoppingcard={4}",
                                    nameof(ModifyPayPasswordView), QueryVipModel?.Vip?.VipNo, QueryVipModel?.Vip?.IsHasPwd, QueryVipModel?.Vip?.UserId, QueryVipModel?.Vip?.IsShoppingCard))
                                , (re =>
                                {
                                    //修改支付密码或设置支付密码 只会在当前会员页面刷新显示
                                    if (re.Result == ButtonResult.Yes)
                                    {
                                        //重新拉取下会员数据
                                        this.ShowDetail(QueryVipModel?.Vip);
                                        QueryVipModel.Vip.IsHasPwd = true;
                                    }
                                }));
            }
        }

        /// <summary>
        /// Returns false in practice mode and shows a failure tip. Recharge, renewal and password
        /// changes all call this first.
        /// </summary>
        private bool CheckPractice()
        {
            bool result = true;
            if (ResoucesHelper.IsPracticeModel())
            {
                SetTopTips(IconTypes.fail, Lang.tip_does_not_support_practice);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Shows the server message, or the default "no member information found" text when the
        /// message is null or empty.
        /// </summary>
        public void SetQueryMsg(string msg)
        {
            if (string.IsNullOrEmpty(msg))
            {
                this.QueryVipModel.QueryVipMsg = Lang.tip_no_member_information_found;
            }
            else
            {
                this.QueryVipModel.QueryVipMsg = msg;
            }
        }

        /// <summary>
        /// The OK command always submits with is_verified_password "0". Only the password dialog's
        /// callback submits again with "1".
        /// </summary>
        private void Pay()
        {
            this.VipEnter();
        }
        /// <summary>
        /// Submits the current payment rows for the selected member. The request runs on a
        /// background task. Its response is handled on the UI thread, where the branches close the
        /// dialog, ask for a password, show a failure, or run the full-pay-failure prompt.
        /// </summary>
        private void VipEnter(string isVerifiedPsw = "0")
        {
            // IsShowWait is true while a submission is in flight. A second OK in that time returns
            // here and sends nothing.
            if (this.QueryVipModel.IsShowWait)
            {
                return;
            }
            K.Model.Requests.PayVipModel model = new K.Model.Requests.PayVipModel();
            model.token = GlobalClass.User.Token;
            model.scene = CurScene;
            // Same scene mapping as ShowDetail. Both loading and paying send "2" when the dialog
            // is in scene "4".
            if (CurScene == "4")
            {
                //VIP管理会员支付界面新需求 场景值为2是支付 4是管理使用了2
                model.scene = "2";
            }
            
            model.operate = "200";
            // A member must already be selected. QueryVipModel.Vip is read here without a null
            // check.
            model.vip_no = this.QueryVipModel.Vip.VipNo;
            model.is_verified_password = isVerifiedPsw;
            List<PayDetailModel> pays = new List<PayDetailModel>();

            // Amounts come from PayDetails as they stand, including any edits made with EditPay or
            // rows removed with DeletePay.
            foreach (PayVipPayDetailModel item in this.PayVipModel.PayDetails)
            {
                pays.Add(new PayDetailModel { pay_no = item.PayNo, pay_amt = item.PayAmt });
            }
            PayParamModel param = new PayParamModel();
            param.pays = pays;
            // An empty string is sent under oupon_ids; the member number is repeated inside param.
            param.oupon_ids = "";
            param.vip_no = model.vip_no;
            // The rows and member number are sent as one JSON string in the param field.
            model.param = JsonConvert.SerializeObject(param);

            // Set before the task starts and cleared only inside the UI callback, so the guard
            // above covers the whole round trip.
            this.QueryVipModel.IsShowWait = true;
            Task.Factory.StartNew(() =>
            {
                // Blocking network call, kept off the UI thread by the task.
                Response<PayDataModel> result = this.dataService.PayVipEnter(model);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Cleared before any branch runs, so the nested dialogs and re-submissions
                    // below can pass the guard again.
                    this.QueryVipModel.IsShowWait = false;
                    if (result.Code == CodeType.Success)
                    {
                        //支付成功了哦
                        this.eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                        // The whole response is serialised and handed back as the result parameter
                        // when the dialog closes with Yes.
                        string jsonObj = JsonConvert.SerializeObject(result);
                        // The result value goes into a parameter string that is split on '&'.
                        // Replacing '&' and '%' keeps the JSON in one piece. The receiver gets the
                        // substituted characters and must map them back.
                        jsonObj = jsonObj.Replace("&", "~#").Replace("%", "`#");
                        ClearData();
                        this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={jsonObj}")));
                    }
                    else if (result.Code == CodeType.Auth)
                    {
                        //需要记住密码校验
                        this.logger.Info($"PayVip校验密码场景值：{scene_str}");
                        // The password dialog gets the total amount, the member number and
                        // scene_str. An OK there submits again with the verified flag.
                        this.dialogService.ShowDialog(nameof(VipPayPwdView), new DialogParameters($"amt={this.PayVipModel.TotalAmt}&vipno={this.QueryVipModel.Vip.VipNo}&scene_str={scene_str}"), (dr =>
                        {
                            if (dr.Result == ButtonResult.OK)
                            {
                                // Recursive re-entry is possible because IsShowWait was already
                                // cleared above.
                                this.VipEnter(isVerifiedPsw: "1");
                            }
                        }));
                    }
                    else if (result.Code == CodeType.WeChatRollOut || result.Code == CodeType.VipInactive)
                    {
                        // For these two codes the failure tip closes the whole dialog with Cancel,
                        // whatever button is pressed.
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result.Message + "&text=" + Lang.bt_understand), delegate (IDialogResult dr)
                        {
                            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                        });
                    }
                    else if (result.Code == CodeType.VipFullPayDiscountFail)
                    {
                        // Reset so that a later successful full payment is the only thing that
                        // suppresses the recharge tip.
                        this.IsVipFullPayShowMsg = false;
                        //result.Code为505 会员全额支付失败
                        string? title = string.IsNullOrEmpty(result.Data?.title) ? Lang.label_tips : result.Data?.title;
                        // Each text falls back to a local default when the server's Data field is
                        // empty. For example, an empty Data.Ok gives the "member recharge" label.
                        string? message = string.IsNullOrEmpty(result.Data?.Message) ? result.Message : result.Data?.Message;
                        string? Ok = string.IsNullOrEmpty(result.Data?.Ok) ? Lang.label_member_recharge : result.Data?.Ok;
                        string? Cancel_Text = string.IsNullOrEmpty(result.Data?.Cancel_Text) ? Lang.label_member_payment : result.Data?.Cancel_Text;

                        // Recharge option. It reloads the member again after GoRecharge and marks
                        // the pay list for refresh, whatever the recharge result.
                        Func<bool> funcRecharge = () =>
                        {
                            bool rechargeResult = this.GoRecharge();
                            //充值之后会刷新会员信息
                            this.ShowDetail(new QueryVip { VipNo = QueryVipModel?.Vip?.VipNo });
                            this.isRefreshPayList = true;
                            return rechargeResult;
                        };

                        // Full-pay option. It calls OrderFullPay and, on success, reloads the
                        // member and queues a new submission with the same verified flag.
                        Func<bool> funcPay = () =>
                        {
                            // The request is built from the user token only.
                            FullPayModel request = new FullPayModel(GlobalClass.User.Token);
                            var response = this.dataService.OrderFullPay(request);
                            // Failure shows a tip and returns false. The submission is not
                            // retried.
                            if (response.Code != CodeType.Success)
                            {
                                //会员全额支付失败
                                this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + response?.Message + "&text=" + Lang.bt_understand), null);
                                this.logger?.Info("会员全额支付失败:" + response?.Message + "结束");
                                return false;
                            }
                            else
                            {
                                //会员全额支付成功，调用获取会员信息接口
                                IsVipFullPayShowMsg = true;
                                // IsVipFullPayShowMsg was set just above, so this reload does not
                                // pop the recharge tip.
                                this.ShowDetail(new QueryVip { VipNo = QueryVipModel?.Vip?.VipNo });
                                this.isRefreshPayList = true;
                                //然后在执行以下会员支付
                                //200 支付 100 刷新
                                Application.Current.Dispatcher.BeginInvoke(new Action(() => VipEnter(isVerifiedPsw)), DispatcherPriority.Background);
                                return true;
                            }
                        };

                        //需要显示返回类型的弹层
                        if (!string.IsNullOrEmpty(result.Data?.Ok))
                        {
                            // The server sent an Ok text, so there are two buttons: Ok runs the
                            // recharge function, Cancel runs the full payment.
                            ShowMessageParam showParam = new ShowMessageParam(title, message, Ok, Cancel_Text, null, QuickKey.NewF1(), true, false);
                            showParam.AddFunc(ShowMessageFuncEnum.Ok, funcRecharge);
                            showParam.AddFunc(ShowMessageFuncEnum.Cancel, funcPay);
                            this.ShowMessage(showParam);
                        }
                        else
                        {
                            // No Ok text: a single button labelled with the cancel text runs the
                            // full payment.
                            ShowMessageParam showParam = new ShowMessageParam(title, message, Cancel_Text, QuickKey.NewF1(), true, true);
                            showParam.AddFunc(ShowMessageFuncEnum.Save, funcPay);
                            this.ShowMessage(showParam);
                        }
                    }
                    else
                    {
                        // The "{!}" marker is removed from the server message before it is shown
                        // in the failure tip.
                        result.Message = result.Message.Replace("{!}", "");
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + result.Message + "&text=" + Lang.bt_understand), null);
                    }
                }));
            });
        }

        /// <summary>
        /// Removes one payment row, refreshes HasPayDetail and recomputes TotalAmt from the rows
        /// that remain.
        /// </summary>
        private void DeletePay(object? obj)
        {
            PayVipPayDetailModel? model = obj as PayVipPayDetailModel;
            if (model != null)
            {
                this.PayVipModel.PayDetails.Remove(model);
                this.PayVipModel.HasPayDetail = (this.PayVipModel.PayDetails != null && this.PayVipModel.PayDetails.Count > 0);
                this.UpdatePayDetail();
            }
        }

        /// <summary>
        /// Opens the amount editor for one payment row. A Yes result writes the new amount into the
        /// row and recomputes the total.
        /// </summary>
        private void EditPay(object? obj)
        {
            PayVipPayDetailModel? pay = obj as PayVipPayDetailModel;
            if (pay != null)
            {
                // The prefilled value is the smaller of the order total and the row amount. For
                // example, a total of "80.00" and a row of "100.00" prefill "80.00". Non-numeric
                // text makes Convert.ToDecimal throw.
                string value = Convert.ToDecimal(this.PayVipModel.TotalAmt) > Convert.ToDecimal(pay.PayAmt) ? pay.PayAmt : this.PayVipModel.TotalAmt;
                string balance = pay.SrcPayAmt;
                string balanceDesc = "(可用余额 " + balance + ")";
                // The balance shown and passed is SrcPayAmt, the amount the server first gave for
                // this row. Edits to PayAmt do not change it.
                this.dialogService.Show(nameof(TextKeyInfoDialog), new DialogParameters($"type=amt&title={pay.PayName}&desc={balanceDesc}&txt={value}&balance={balance}"), delegate (IDialogResult dr)
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        // The editor returns the amount as a decimal under "amt". It is stored
                        // back as text without fixed formatting.
                        decimal amt = dr.Parameters.GetValue<decimal>("amt");
                        pay.PayAmt = amt.ToString();
                        this.UpdatePayDetail();
                    }
                });
            }
        }

        /// <summary>
        /// Recomputes TotalAmt as the sum of the row amounts. With no rows it becomes "0.00".
        /// </summary>
        private void UpdatePayDetail()
        {
            if (this.PayVipModel.PayDetails == null || this.PayVipModel.PayDetails.Count <= 0)
            {
                this.PayVipModel.TotalAmt = "0.00";
            }
            else
            {
                decimal sumPayAmt = 0;
                foreach (PayVipPayDetailModel item in this.PayVipModel.PayDetails)
                {
                    sumPayAmt += Convert.ToDecimal(item.PayAmt);
                }
                // Two decimal places. For example, rows "30.5" and "20" give "50.50".
                this.PayVipModel.TotalAmt = sumPayAmt.ToString("f2");
            }
        }

        /// <summary>
        /// Loads one member's payment detail with operate "100". It resets the lists, fills the
        /// member and payment rows on success, then may run the phone check and the recharge tip.
        /// </summary>
        public void ShowDetail(object obj)
        {
            QueryVip? vip = obj as QueryVip;
            if (vip != null)
            {
                // The validation message is taken from the argument before the reload, because the
                // member built from the response does not carry it.
                string? validate = vip?.Swipe_Manual_Validate_Message;
                K.Model.Requests.PayVipModel model = new K.Model.Requests.PayVipModel();
                model.token = GlobalClass.User.Token;
                model.scene = CurScene;
                if (CurScene == "4")
                {
                    //VIP管理会员支付界面新需求 场景值为2是支付 4是管理使用了2
                    model.scene = "2";
                }
                model.operate = "100";
                model.vip_no = vip.VipNo;
                if (is_cancel_edit)
                {
                    //取消编辑，不显示新增按钮
                    model.is_cancel_edit = "1";
                }
                // Synchronous call. The response is then applied through Dispatcher.Invoke, which
                // runs inline when the caller is already on the UI thread.
                var detail = this.dataService.PayVip(model);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Both lists are emptied before the response code is checked, so a failed load
                    // leaves no rows and no list entries.
                    this.PayVipModel.PayDetails.Clear();
                    this.QueryVipModel.Vips.Clear();

                    if (detail.Code == CodeType.Success)
                    {
                        this.QueryVipModel.IsShowModify = GlobalClass.Config?.is_display_change_password == "1";
                        this.QueryVipModel.IsShowModify = true;

                        this.QueryVipModel.PlusType = detail.Data?.vip?.plus_type;
                        if (!string.IsNullOrEmpty(detail.Data?.vip?.plus_type))
                        {
                            this.QueryVipModel.IsShowRenewal = true;
                            //根据自主续费还是系统赎回
                            string showType = detail.Data?.vip?.plus_type == "1" ? Lang.bt_liberal : Lang.label_renew;
                            this.QueryVipModel.PlusName = showType + detail.Data?.vip?.plus_name;
                        }
                        else
                        {
                            this.QueryVipModel.IsShowRenewal = false;
                        }

                        // The member is rebuilt from the response and becomes the only entry in
                        // Vips, replacing the object that was passed in.
                        this.QueryVipModel.Vip = GetVip(detail.Data.vip);
                        this.QueryVipModel.Vips.Add(this.QueryVipModel.Vip);

                        //自动优惠券
                        this.eventAggregator.GetEvent<ShowCouponsEvents>().Publish(new object[] { detail.Data.vip, this.CurScene, this.PayVipModel.RefreshCoupons, this.is_cancel_edit });

                        // The coupon handler publishes its result later through the coupon events,
                        // and AfterSelectConpons then replaces these rows.
                        this.PayVipDetailModel = detail.Data;
                        this.UpdatePayDetails(detail.Data);

                        this.QueryVipModel.IsQueryError = false;
                        this.QueryVipModel.IsShowDetail = true;
                        this.QueryVipModel.IsShowList = false;
                        this.QueryVipModel.IsShowMessage = false;

                        if (!string.IsNullOrEmpty(validate))
                        {
                            //当前会员有短信信息，显示对应的校验
                            //表示是会员过来的需要弹出手机号校验
                            if (!this.ValidateVipNo(validate))
                            {
                                //短信校验不成功 退出付款
                                return;
                            }
                        }

                        // The recharge tip is shown only when the server sent one and no full
                        // payment has just succeeded. Yes starts GoRecharge.
                        if (!string.IsNullOrEmpty(detail.Data.recharge_tip) && !this.IsVipFullPayShowMsg)
                        {
                            this.dialogService.ShowDialog(
                            nameof(PosSaveView),
                            new DialogParameters(
                            $"text={Lang.label_tips}" +
                            $"&msg={detail.Data.recharge_tip}" +
                            $"&balignment=stretch" +
                            $"&alignment=center" +
                            $"&savetext={Lang.bt_ok}" +
                            $"&canceltext={Lang.bt_cancel}"), delegate (
                                IDialogResult dr
                            ) {
                                if (dr.Result == ButtonResult.Yes)
                                {
                                    this.GoRecharge();
                                }
                            });
                        }
                    }
                    else if (detail.Code == CodeType.WeChatRollOut || detail.Code == CodeType.VipInactive)
                    {
                        // This failure closes the whole dialog with Cancel after the warning, like
                        // the same codes in VipEnter.
                        this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.label_pay_fail + "&message=" + detail.Message + "&text=" + Lang.bt_understand), delegate (IDialogResult dr)
                        {
                            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                        });
                    }
                    else
                    {
                        // Other failures keep the dialog open, show the message, clear the payment
                        // detail and set the query error flag.
                        this.PayVipDetailModel = new PayVipResultModel();
                        this.PayVipModel.HasPayDetail = false;
                        this.SetQueryMsg(detail.Message);
                        this.QueryVipModel.IsQueryError = true;

                    }
                    // Runs after every response except the failed phone check, which returns
                    // early; the cancel-edit flag therefore applies to one load at most.
                    this.is_cancel_edit = false;
                }));
            }
        }

        /// <summary>
        /// Asks for the member's phone check using the masked message. Any result other than Yes
        /// closes the whole payment dialog through Close. Like ShowICCardMsg, it returns the flag
        /// after Invoke returns.
        /// </summary>
        private bool ValidateVipNo(string validate)
        {
            bool result = false;
            //校验需要弹窗输入完整的手机号后四位 跟接口返回的对比  正确之后才可以继续支付和后面的操作
            //显示短信提示
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.dialogService.ShowDialog(
                nameof(VipCardNoCheckView),
                new DialogParameters($"maskMsg={validate}&vipno={QueryVipModel?.Vip?.VipNo}&scene={CurScene}"), delegate (IDialogResult dr)
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        result = true;
                    }
                    else
                    {
                        //直接退出 退出整个会员付款界面
                        Close();
                    }
                });
            }));
            // False both when the check was refused and when the callback has not run by this
            // point.
            return result;
        }

        /// <summary>
        /// Rebuilds PayVipModel from a payment detail. Each server pay line becomes an editable
        /// row, and the totals, tip and recharge flag are copied.
        /// </summary>
        private void UpdatePayDetails(PayVipResultModel detail)
        {
            List<PayVipPayDetailModel> pays = new List<PayVipPayDetailModel>();
            if (detail.pays != null && detail.pays.Count > 0)
            {
                foreach (PayResultDetailModel m in detail.pays)
                {
                    string payInfo = m.pay_name;
                    // A count is appended only when it is non-empty and not "0". For example, name
                    // "A" with count "2" shows as "A x 2".
                    if (!string.IsNullOrEmpty(m.count) && m.count != "0")
                    {
                        payInfo = m.pay_name + " x " + m.count;
                    }
                    PayVipPayDetailModel model = new PayVipPayDetailModel
                    {
                        PayNo = m.pay_no,
                        PayName = payInfo,
                        PayAmt = m.pay_amt,
                        SrcPayAmt = m.pay_amt
                    };
                    // Only rows with pay number "45" carry the balance description.
                    if (m.pay_no == "45")
                    {
                        model.PayBalanceDesc = m.pay_balance_desc;
                    }
                    pays.Add(model);
                }
            }
            // A new collection replaces the old one. Any earlier reference to PayDetails no longer
            // sees the rows.
            this.PayVipModel.PayDetails = new ObservableCollection<PayVipPayDetailModel>(pays);
            this.PayVipModel.SumAmt = detail?.sum_amt;
            this.PayVipModel.SpecSumAmt = detail?.spec_sum_amt;
            this.PayVipModel.DisAmt = detail?.discount_sum_amt;
            this.PayVipModel.TotalAmt = detail.total_amt;
            this.PayVipModel.TipText = detail?.disable_reasons;
            // The recharge option is shown only for "1".
            this.PayVipModel.IsShowRecharge = detail.is_show_recharge == "1";
            this.PayVipModel.HasPayDetail = (this.PayVipModel.PayDetails != null && this.PayVipModel.PayDetails.Count > 0);
            // Both HasPayDetail and NoBalance are set to whether any rows exist.
            this.PayVipModel.NoBalance = (this.PayVipModel.PayDetails != null && this.PayVipModel.PayDetails.Count > 0);
            this.PayVipDetailModel = detail;
        }

        /// <summary>
        /// Clears the quick-pay member number and flag, so LoadData does nothing until
        /// OnDialogOpened sets them again.
        /// </summary>
        public void ClearData()
        {
            this.PayVipModel.VipNo = "";
            this.QueryVipModel.VipQuickPay = false;
        }

        /// <summary>
        /// Coupon event handler. It ignores the payload unless it is a payment detail and a member
        /// is selected, then updates the deduction rule text and the payment rows.
        /// </summary>
        private void AfterSelectConpons(object vipDetail)
        {
            PayVipResultModel? detail = vipDetail as PayVipResultModel;
            if (detail != null && this.QueryVipModel.Vip != null)
            {
                // The rule is shown in parentheses, or as an empty string when the server gives
                // none. For example, "x" becomes "(x)".
                this.QueryVipModel.Vip.IntegralDeductionRule = string.IsNullOrEmpty(detail.integral_deduction_rule) ? "" : "(" + detail.integral_deduction_rule + ")";
                UpdatePayDetails(detail);
            }
        }

        /// <summary>
        /// Same update as AfterSelectConpons: the rule text and the payment rows are taken from the
        /// payload.
        /// </summary>
        private void AfterRefPayList(object vipDetail)
        {
            PayVipResultModel? detail = vipDetail as PayVipResultModel;
            if (detail != null && this.QueryVipModel.Vip != null)
            {
                this.QueryVipModel.Vip.IntegralDeductionRule = string.IsNullOrEmpty(detail.integral_deduction_rule) ? "" : "(" + detail.integral_deduction_rule + ")";
                UpdatePayDetails(detail);
            }
        }
        #region IDialogAware 成员

        /// <summary>
        /// The dialog title is the localised member payment label.
        /// </summary>
        public string Title { get { return Lang.label_member_payment; } }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Closing is never blocked.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Calls CloseAfter on the card device service, then clears the quick-pay state.
        /// </summary>
        public void OnDialogClosed()
        {
            this.cardService.CloseAfter();
            ClearData();
        }

        /// <summary>
        /// Closes with no dialog result. It is used when the phone check is refused.
        /// </summary>
        private void Close()
        {
            ClearData();
            this.RequestClose?.Invoke(null);
        }

        /// <summary>
        /// Closes with Yes and the caller's value as the result parameter, the same key the
        /// successful payment uses.
        /// </summary>
        public void EditPay(string value)
        {
            ClearData();
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={value}")));
        }


        /// <summary>
        /// Reads the caller's parameters. The order matters: quick pay sets scene "0" first, then
        /// tempscene "2" overrides CurScene to "4", and return mode is decided last.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            this.PayVipModel.Title = parameters.GetValue<string>("title");
            this.PayVipModel.PayNo = parameters.GetValue<string>("payway");
            this.PayVipModel.OweAmt = parameters.GetValue<string>("ower");
            string vipNo = parameters.GetValue<string>("vipno");
            this.PayVipModel.VipNo = vipNo;
            // Together with vipno, this flag lets LoadData skip the search screen.
            this.QueryVipModel.VipQuickPay = parameters.GetValue<bool>("quickpay");
            this.VipPayMode = parameters.GetValue<string>("vippaymode");
            string tempScene = parameters.GetValue<string>("tempscene");
            scene_str = tempScene;
            this.logger.Info($"PayVip当前页面场景值为：{this.scene_str}");

            // The query operator is replaced only by a non-empty value other than "0"; otherwise
            // the model's own value stays.
            string sance = parameters.GetValue<string>("sance");
            if (!String.IsNullOrEmpty(sance) && sance != "0")
            {
                //场景值为-代表是最原始状态
                this.QueryVipModel.QueryOperator = sance;
            }
            // In quick pay the member number is also put into the query model's Code.
            if (!string.IsNullOrEmpty(this.PayVipModel.VipNo))
            {
                //快付
                this.QueryVipModel.Code = this.PayVipModel.VipNo;
            }

            // Captured before the return-mode branch can empty VipPayMode.
            this.SrcVipPayMode = this.VipPayMode;
            if (this.QueryVipModel.VipQuickPay)
            {
                //如果是快读付款场景值固定为0
                this.scene_str = "0";
                // Quick pay forces both the logged scene text and the request scene to "0".
                this.CurScene = "0";
            }

            // Applied after the quick-pay block, so tempscene "2" wins over quick pay for
            // CurScene, though scene_str stays "0".
            if (!String.IsNullOrEmpty(tempScene) && tempScene == "2")
            {
                CurScene = "4";
            }
            if (string.IsNullOrEmpty(this.scene_str))
            {
                this.logger.Info($"PayVip当前页面场景值异常为空null：{this.scene_str}");
            }
            // Only the exact text "1" selects return mode from the parameter. Otherwise the global
            // return flag decides.
            string isReturn = parameters.GetValue<string>("isReturn");
            if (!string.IsNullOrEmpty(isReturn) && isReturn == "1")
            {
                this.QueryVipModel.CancelText = Lang.bt_cancel_refund;
                this.QueryVipModel.EnterText = Lang.bt_sure_refund;
                this.IsReturn = true;
            }
            else
            {
                // Global return mode also uses the refund button texts. In addition it empties
                // VipPayMode, which the explicit isReturn path leaves unchanged.
                if (GlobalClass.IsReturnType)
                {
                    //退货场景固定退款显示 存储现在是在会员列表退货
                    this.QueryVipModel.CancelText = Lang.bt_cancel_refund;
                    this.QueryVipModel.EnterText = Lang.bt_sure_refund;
                    //固定不走支付 直接走退款流程
                    this.VipPayMode = "";
                    this.IsReturn = true;
                }
                else
                {
                    this.IsReturn = false;
                }

            }
        }
        #endregion
        /// <summary>
        /// Maps the detail response's member into a QueryVip. Empty optional fields become empty
        /// lists, "0" or "", so bindings do not receive null.
        /// </summary>
        private QueryVip GetVip(QueryVipMDetailModel m)
        {
            QueryVip vip = new QueryVip();
            vip.AccountBalance = m.account_balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.EChange = m.e_change;
            vip.ExpirationTime = m.expiration_time;
            vip.GiftBalance = m.gift_balance;
            vip.ShowGiftBalance = string.IsNullOrEmpty(vip.GiftBalance) ? false : true;
            vip.Integral = m.integral;
            vip.Name = m.name;
            // A comma list such as "a,b" becomes two entries. An empty string becomes an empty
            // list, not one empty entry.
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(','));
            vip.PlusPreferential = string.IsNullOrEmpty(m.plus_preferential) ? new List<string>() : new List<string>(m.plus_preferential.Split(','));
            vip.RechargeBalance = m.recharge_balance;
            vip.Telephone = m.telephone;
            vip.TotalConsume = m.total_consume;
            vip.TotalIntegral = m.total_integral;
            vip.VipNo = m.vip_no;
            vip.IntegralRule = m.integral_rule;
            vip.IntegralDeductionRule = string.IsNullOrEmpty(m.integral_deduction_rule) ? "" : "(" + m.integral_deduction_rule + ")";
            vip.IsQuickPay = m.is_quick_pay;
            // A missing pay-password value becomes "0". The has-password flag is true only for
            // "1".
            vip.VipPayPwd = string.IsNullOrEmpty(m.vip_pay_pwd) ? "0" : m.vip_pay_pwd;
            vip.IsHasPwd = m.is_has_pwd == "1";
            vip.UserId = m.user_id;
            vip.IsShoppingCard = m.is_shopping_card;
            // Monthly limit: a value that parses to zero, such as "0" or "0.00", becomes "". Any
            // other text is copied as is, including non-numeric text such as "--". Null or empty
            // also becomes "".
            if (!string.IsNullOrEmpty(m.month_consume_count))
            {
                if (double.TryParse(m.month_consume_count, out double monthConsumeCount) && Math.Abs(monthConsumeCount) <= 0.000001)
                {
                    if (m.month_consume_count != "--")
                    {
                        //当结果是0和接口上一月消费限额为--的情况下，这里应该显示-- 这个应该认为就是无限大
                        vip.MonthLimitSumCount = "";
                    }
                    else
                    {
                        vip.MonthLimitSumCount = m.month_consume_count;
                    }
                }
                else
                {
                    vip.MonthLimitSumCount = m.month_consume_count;
                }
            }
            else
            {
                vip.MonthLimitSumCount = "";
            }
            vip.MonthLimitCurCount = m.month_consume_times;
            // The daily quota follows the same rule as the monthly count. For example, "0" becomes
            // "", while "200" and "--" are kept.
            if (!string.IsNullOrEmpty(m.day_consume_quota))
            {
                if (double.TryParse(m.day_consume_quota, out double day_consume_quota) && Math.Abs(day_consume_quota) <= 0.000001)
                {
                    if (m.day_consume_quota != "--")
                    {
                        //当结果是0和接口上一月消费限额为--的情况下，这里应该显示-- 这个应该认为就是无限大
                        vip.DayLimitSumAmt = "";
                    }
                    else
                    {
                        vip.DayLimitSumAmt = m.day_consume_quota;
                    }
                }
                else
                {
                    vip.DayLimitSumAmt = m.day_consume_quota;
                }
            }
            else
            {
                vip.DayLimitSumAmt = "";
            }
            vip.DayLimitCurAmt = m.day_consume_amt;
            vip.Member_code_pay = m.member_code_pay;
            return vip;
        }

        /// <summary>
        /// Maps one list-search entry. Unlike GetVip, it fills PreferentialStr, using "--" when the
        /// member has no preferential text.
        /// </summary>
        private QueryVip GetVipByModel(QueryVipMListModel m)
        {
            QueryVip vip = new QueryVip();
            vip.AccountBalance = m.balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.EChange = m.e_balance;
            vip.Integral = m.integral;
            vip.Name = m.name;
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(','));
            vip.PreferentialStr = string.IsNullOrEmpty(m.preferential) ? "--" : m.preferential;
            vip.Telephone = m.telephone;
            vip.VipNo = m.vip_no;
            vip.Swipe_Manual_Validate_Message = m.swipe_manual_validate_message;
            return vip;
        }

        /// <summary>
        /// Moves the list selection by keyboard, with wrap-around at both ends. It pages
        /// CurrentVips when the new row falls outside the visible page. Rows are 1-based, and the
        /// skip arithmetic treats Row n as the nth entry of Vips.
        /// </summary>
        public void UpDownItem(string operate)
        {
            // The selected member's Row must be numeric, or int.Parse throws.
            int index = int.Parse(QueryVipModel.Vip.Row);
            switch (operate)
            {
                case "up":
                    //上键
                    index = index <= 1 ? QueryVipModel.Vips.Count : --index;
                    // On wrap, the last PageSize members are shown. For example, a skip of 14 - 6
                    // = 8 shows rows 9 to 14. With fewer members than PageSize the skip is
                    // negative, and Skip then keeps every entry.
                    if (index == QueryVipModel.Vips.Count)
                    {
                        //重置最后一页
                        RefreshPageData(QueryVipModel.Vips.Count - QueryVipModel.PageSize);
                    }
                    else if (index < int.Parse(QueryVipModel.CurrentVips.FirstOrDefault().Row))
                    {
                        // Moving above the page's first row shifts the page so the new row is at
                        // its top. For example, row 7 gives a skip of 6.
                        RefreshPageData(index - 1);
                    }
                    break;
                default:
                    //下键
                    index = index >= QueryVipModel.Vips.Count ? 1 : ++index;
                    if (index == 1)
                    {
                        //重置第一页
                        RefreshPageData(0);
                    }
                    else if (index > int.Parse(QueryVipModel.CurrentVips.LastOrDefault().Row))
                    {
                        // Moving below the page's last row shifts the page so the new row is at
                        // its bottom. For example, row 13 gives a skip of 13 - 6 = 7, which shows
                        // rows 8 to 13.
                        RefreshPageData(index - QueryVipModel.PageSize);
                    }
                    break;
            }
            // Selects by Row text. If no entry has that row, SelectSingleVip receives null and the
            // selection is unchanged.
            this.SelectSingleVip(QueryVipModel.Vips.FirstOrDefault(o => o.Row == index.ToString()));
        }

        /// <summary>
        /// Pager handler. obj.Info is the 1-based page number. The current selection is kept if it
        /// lies on the new page; otherwise the first or last member of the page is selected.
        /// </summary>
        private void Page(FunctionEventArgs<int> obj)
        {
            // For example, page 2 with PageSize 6 skips 6 members and takes the next 6, which are
            // rows 7 to 12.
            List<QueryVip>? currentVips = this.QueryVipModel.Vips?.Skip((obj.Info - 1) * this.QueryVipModel.PageSize).Take(this.QueryVipModel.PageSize).ToList();
            this.QueryVipModel.CurrentVips = new ObservableCollection<QueryVip>(currentVips);
            // With no selected member, or a non-numeric Row, the visibility check is skipped and a
            // new member is always selected.
            bool hasSelectRow = int.TryParse(this.QueryVipModel.Vip?.Row, out int selectRow);
            if (hasSelectRow && selectRow >= int.Parse(this.QueryVipModel.CurrentVips.FirstOrDefault().Row) && selectRow <= int.Parse(this.QueryVipModel.CurrentVips.LastOrDefault().Row))
            {
                return;
            }
            // The pager's previous and current page numbers decide the choice: moving forward
            // selects the top member, anything else selects the bottom member.
            if (this.QueryVipModel.PrePage < this.QueryVipModel.CurrentPage)
            {
                this.SelectSingleVip(this.QueryVipModel.CurrentVips.FirstOrDefault());
            }
            else
            {
                this.SelectSingleVip(this.QueryVipModel.CurrentVips.LastOrDefault());
            }
        }

        /// <summary>
        /// Shows PageSize members starting after skip entries of Vips. It changes only the visible
        /// page, not the selection or CurrentPage.
        /// </summary>
        private void RefreshPageData(int skip)
        {
            var result = this.QueryVipModel.Vips?.Skip(skip).Take(this.QueryVipModel.PageSize);
            this.QueryVipModel.CurrentVips = new ObservableCollection<QueryVip>(result);
        }
    }

}
#endregion
