/*
 * Runs the member search dialog at the cashier. The typed or scanned text goes to the data
 * service, and the reply decides whether the dialog shows a paged list, one member's detail, or a
 * message. A member is confirmed through Ok. Ok first checks card validation and the recharge
 * prompt, then calls the confirm service, stores the pay settings, publishes a cart refresh and
 * closes the dialog. Recharge, renewal, password and profile edits open further dialogs, each
 * guarded by practice mode and a per-operation permission lookup. Shared state lives on
 * QueryVipModel: QueryVip and ShowDetail rebuild its Vip, Vips and CurrentVips, and the paging and
 * selection methods read them. OnDialogOpened reads the caller's parameters into the mode, scene
 * and operator values that later requests use.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs.AddVIP;
using K.CashierModule.Views.Dialogs.Recharge;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using QueryVipModel = K.CashierModule.Models.Dialogs.QueryVipModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    /// <summary>
    /// 会员窗体
    /// </summary>
    public class QueryVipViewModel : K.Core.ViewModels.BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 数据服务
        /// </summary>
        public IDataService dataService;
        /// <summary>
        /// Used for every dialog this view model opens, both modal ShowDialog calls and non-modal
        /// Show calls for tips.
        /// </summary>
        IDialogService dialogService;
        /// <summary>
        /// 读卡器
        /// </summary>
        public ICardDeviceService cardService;

        /// <summary>
        /// 是否返回
        /// </summary>
        public bool isReturn;
        /// <summary>
        /// 功能类型
        /// </summary>
        public string FuncType { get; set; }

        /// <summary>
        /// 手工验证二维码时，需要将上一次输入的值，存储起来。
        /// </summary>
        public string LastTimeStr;
        /// <summary>
        /// 是否显示详情
        /// </summary>
        public bool isShowDetail;
        /// <summary>
        /// 刷新按钮样式
        /// </summary>
        public Action RefreshButtonStyle;
        /// <summary>
        /// 会员类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 会员领取传入的问题姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 是否功能菜单进入会员查询窗口
        /// </summary>
        private string _isFunQuery { get; set; }

        /// <summary>
        /// 是否已经校验显示过积分付账号验证
        /// </summary>
        public bool IsValidate { get; set; }

        /// <summary>
        /// QueryVip模型
        /// </summary>
        public QueryVipModel QueryVipModel { get; set; }

        /// <summary>
        /// QueryVip优惠券列表
        /// </summary>
        private List<CouponsModel> AllCoupons;

        #region 按钮绑定
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand QueryVipCommand { get; set; }
        /// <summary>
        /// 修改
        /// </summary>
        public DelegateCommand<object> CommandVipDetail { get; set; }
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 新增vip
        /// </summary>
        public DelegateCommand AddVipCommand { get; set; }
        /// <summary>
        /// 选择
        /// </summary>
        public DelegateCommand<object> SelectCommand { get; set; }
        /// <summary>
        /// 选择VIP
        /// </summary>
        public DelegateCommand<object> SelectSingleVipCommand { get; set; }
        /// <summary>
        /// 库存
        /// </summary>
        public DelegateCommand QueryStockCommand { get; set; }
        /// <summary>
        /// 是否已显示充值提示
        /// </summary>
        private bool isShowRecharge = false;
        /// <summary>
        /// Opens the recharge dialog for the current member, after the practice and permission
        /// checks in GoRechargeMethod.
        /// </summary>
        public DelegateCommand GoRechargeCmd { get; set; }
        /// <summary>
        /// Opens the pay-password dialog for the current member through OpenModifyPasswordMethod.
        /// </summary>
        public DelegateCommand OpenModifyPasswordCmd { get; set; }
        /// <summary>
        /// 续费
        /// </summary>
        public DelegateCommand OpenRenewalCmd { get; set; }
        /// <summary>
        /// Closes this dialog and opens the add-member dialog, with the query text as the phone
        /// when it looks like one.
        /// </summary>
        public DelegateCommand QueryAddVipCmd { get; set; }
        /// <summary>
        /// 修改会员
        /// </summary>
        public DelegateCommand ModifyVipCmd { get; set; }

        /// <summary>
        /// 会员列表分页
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageCmd { get; set; }
        /// <summary>
        /// 优惠券列表
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> CouponsPageCmd { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// Resolves the three services from the container, creates an empty model and coupon list,
        /// and binds each command to its handler. Nothing is queried here; the first request waits
        /// for QueryVip.
        /// </summary>
        public QueryVipViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();

            QueryVipModel = new QueryVipModel();
            AllCoupons = new List<CouponsModel>();

            CloseCommand = new DelegateCommand(close);
            QueryVipCommand = new DelegateCommand(QueryVip);
            CommandVipDetail = new DelegateCommand<object>(ShowDetail);
            OKCommand = new DelegateCommand(Ok);
            SelectCommand = new DelegateCommand<object>(Select);
            SelectSingleVipCommand = new DelegateCommand<object>(SelectSingleVip);
            GoRechargeCmd = new DelegateCommand(GoRechargeMethod);
            OpenModifyPasswordCmd = new DelegateCommand(OpenModifyPasswordMethod);
            OpenRenewalCmd = new DelegateCommand(OpenRenewalMethod);
            AddVipCommand = new DelegateCommand(AddVip);
            QueryAddVipCmd = new DelegateCommand(QueryAddVip);
            ModifyVipCmd = new DelegateCommand(ModifyVip);
            PageCmd = new DelegateCommand<FunctionEventArgs<int>>(Page);
            CouponsPageCmd = new DelegateCommand<FunctionEventArgs<int>>(PageMethod);
            // Any screen other than 1920x1080 switches the model to its small-resolution layout.
            QueryVipModel.IsSmallResolution = !AutoControl.Is1920x1080();
        }
        #endregion

        #region 提示文字_弹框提示
        /// <summary>
        /// 设置顶部提示语
        /// </summary>
        /// <param name="iconType"></param>
        /// <param name="msg"></param>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Invoke runs the tip on the UI thread, so callers on other threads can use this
            // method too.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Builds the parameter string the InfoDialog expects, for example
                // "icontype=warn&message=..."; the message is inserted as given.
                string para = string.Format("icontype={0}&message={1}", iconType, msg);
                dialogService.Show("InfoDialog", new DialogParameters(para), null);
            }));
        }
        #endregion

        #region 演示模式
        /// <summary>
        /// 验证演示模式
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="showTips"></param>
        /// <returns></returns>
        private bool CheckPractice(string msg = "", bool showTips = true)
        {
            // Returns true outside practice mode. In practice mode it returns false, and when
            // showTips is set it shows msg, or the default "not supported" text when msg is blank.
            bool flag = true;  //默认通过
            if (ResoucesHelper.IsPracticeModel())
            {
                if (showTips)
                {
                    SetTopTips(IconTypes.warn, !string.IsNullOrWhiteSpace(msg) ? msg : K.Controls.Properties.Lang.tip_does_not_support_practice);
                }
                flag = false;
            }

            return flag;
        }
        #endregion
        #region 去充值
        /// <summary>
        /// 去充值
        /// </summary>
        private void GoRechargeMethod()
        {
            // Practice mode blocks recharge and shows the default tip.
            if (!CheckPractice())
            {
                return;
            }
            //权限
            var operatePower = GetUserPowerAuthority("vip_amount");
            // Permission "0" means the cashier needs authorization from someone else first. A
            // failed lookup that returns null opens nothing. Any other value opens the recharge
            // dialog directly.
            if (operatePower == null)
            {
                return;
            }
            // The authorized and direct branches open the same RechargeView with the member number
            // and category, and handle the result the same way.
            if (operatePower?.operate == "0")
            {
                string authMsg = "";
                // authMsg is always empty here, so the AuthorizeDialog gets an empty value with
                // the operation type and the authorizer name from the permission reply.
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=vip_amount&value={authMsg}&name={operatePower?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        //充值
                        dialogService.ShowDialog(typeof(Views.Dialogs.RechargeView).Name, new DialogParameters($"value={QueryVipModel?.Vip?.VipNo}&categoryno={QueryVipModel?.Vip?.CategoryNo}"), re =>
                        {
                            if (re.Result != ButtonResult.OK)
                            {
                                return;
                            }

                            // After a successful recharge the member number becomes the query
                            // text, so QueryVip runs again for the same member. ShowDetail then
                            // reloads the balances, coupons and recharge flag from the server.
                            QueryVipModel.QueryText = QueryVipModel?.Vip?.VipNo;
                            QueryVip();
                            ShowDetail(new Models.Dialogs.QueryVip
                            {
                                VipNo = QueryVipModel?.Vip?.VipNo
                            });
                        });
                    }
                });
            }
            else
            {
                // Any non-null permission other than "0" opens recharge without authorization.
                dialogService.ShowDialog(typeof(Views.Dialogs.RechargeView).Name, new DialogParameters($"value={QueryVipModel?.Vip?.VipNo}&categoryno={QueryVipModel?.Vip?.CategoryNo}"), re =>
                {
                    if (re.Result != ButtonResult.OK)
                    {
                        return;
                    }

                    QueryVipModel.QueryText = QueryVipModel?.Vip?.VipNo;
                    QueryVip();
                    ShowDetail(new Models.Dialogs.QueryVip
                    {
                        VipNo = QueryVipModel?.Vip?.VipNo
                    });
                });
            }
            // Set once the recharge flow has been started, whatever its outcome. The early returns
            // for practice mode and a failed permission call leave it unchanged.
            isReturn = true;
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        private UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            //权限
            UserPowerModel operate = null;
            // The lookup runs with the logged-in user's token; the operation type is one of
            // "vip_amount", "change_vip_password" or "vip_modify" in this class.
            var response = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            // A failed permission call shows the server message and returns null, which callers
            // treat as a refusal.
            if (response != null && response.Code == CodeType.Success)
            {
                operate = response?.Data;
            }
            else
            {
                SetTopTips(IconTypes.warn, response?.Message);
            }
            return operate;
        }
        #endregion
        #region 续费
        /// <summary>
        /// 续费
        /// </summary>
        private void OpenRenewalMethod()
        {
            if (!CheckPractice())
            {
                return;
            }
            // Local name that hides the type field within this method; it carries the renewal
            // dialog type.
            string type = "";
            // PlusType comes from the last detail reply. "1" maps to dialog type "3" and "2" to
            // "4"; any other value, or none, leaves type empty and nothing opens.
            if (!string.IsNullOrEmpty(QueryVipModel.PlusType))
            {
                if (QueryVipModel.PlusType == "1")
                {
                    //自由续费
                    type = "3";
                }
                else if (QueryVipModel.PlusType == "2")
                {
                    //续费
                    type = "4";
                }

            }
            if (!string.IsNullOrEmpty(type))
            {
                // The renewal view is hosted inside the generic BaseDialog, and viewname selects
                // PaidVipView. code carries the member number.
                var parameters = new DialogParameters($"viewname={typeof(Views.Dialogs.Recharge.PaidVipView).Name}&code={QueryVipModel?.Vip?.VipNo}&type={type}");
                dialogService.ShowDialog("BaseDialog", parameters, dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        ShowDetail(new Models.Dialogs.QueryVip
                        {
                            VipNo = QueryVipModel?.Vip?.VipNo
                        });
                    }

                });
            }
        }
        #endregion
        #region 修改密码
        /// <summary>
        /// 修改密码
        /// </summary>
        private void OpenModifyPasswordMethod()
        {
            // Same gate order as recharge: practice mode, then the "change_vip_password"
            // permission, then optional authorization.
            if (!CheckPractice())
            {
                return;
            }

            // A null permission means the lookup failed and GetUserPowerAuthority already showed
            // the message.
            var operatePower = GetUserPowerAuthority("change_vip_password");
            if (operatePower == null)
            {
                return;
            }
            if (operatePower?.operate == "0")
            {
                string authMsg = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=change_vip_password&value={authMsg}&name={operatePower?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.Dialogs.ModifyPayPasswordView).Name}&value={QueryVipModel?.Vip?.VipNo}&haspwd={QueryVipModel?.Vip?.IsHasPwd}&userid={QueryVipModel?.Vip?.UserId}&isshoppingcard={QueryVipModel?.Vip?.IsShoppingCard}"), re =>
                        {
                            // On success only the local IsHasPwd flag is updated, without a
                            // re-query, so later password dialogs pass haspwd=True. This assumes
                            // Vip is still set.
                            if (re.Result == ButtonResult.Yes)
                            {
                                QueryVipModel.Vip.IsHasPwd = true;
                            }
                        });
                    }
                });
            }
            else
            {
                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(Views.Dialogs.ModifyPayPasswordView).Name}&value={QueryVipModel?.Vip?.VipNo}&haspwd={QueryVipModel?.Vip?.IsHasPwd}&userid={QueryVipModel?.Vip?.UserId}&isshoppingcard={QueryVipModel?.Vip?.IsShoppingCard}"), re =>
                {
                    if (re.Result == ButtonResult.Yes)
                    {
                        QueryVipModel.Vip.IsHasPwd = true;
                    }
                });
            }
        }
        #endregion
        #region 关闭
        /// <summary>
        /// 关闭
        /// </summary>
        private void close()
        {
            // Command handler that forwards to the IDialogAware Close, which raises RequestClose
            // with no result.
            Close();
        }
        #endregion
        #region 查询
        /// <summary>
        /// 查询
        /// </summary>
        public void QueryVip()
        {
            // Empty query text does nothing: the list, detail and message stay as they were, and
            // no refresh event is published.
            if (string.IsNullOrEmpty(QueryVipModel.QueryText))
            {
                return;
            }


            // Clears the head-office icon and add-member flow flags from the previous query before
            // the new reply sets them again.
            QueryVipModel.IsShowStoreIcon = false;
            QueryVipModel.IsAddVIPFlow = false;
            //查询后，存储这次输入的值，以便手工验证二维码时，恢复上一次输入的值
            LastTimeStr = QueryVipModel.QueryText;

            // The same request object is reused further down. It may be resent with ic_amount, and
            // its code is then replaced by the matched member number for the detail call.
            QueryVipMModel request = new QueryVipMModel();
            request.code = QueryVipModel.QueryText;
            request.token = GlobalClass.User.Token;
            // Scene "2" marks a query opened from the function menu and "0" a cashier query. A
            // Sence of "2.1" passed in at open time overrides both.
            request.scene = QueryVipModel.IsQueryFuncMode ? "2" : "0";
            if (QueryVipModel.Sence == "2.1")
            {
                request.scene = QueryVipModel.Sence;
            }
            // QueryOperator is set in OnDialogOpened from the "sance" or "operate" parameter; an
            // IC amount is only sent when the operator is "2".
            request.operate = QueryVipModel.QueryOperator;

            if (QueryVipModel?.QueryOperator == "2")
            {
                if (!string.IsNullOrWhiteSpace(QueryVipModel?.IC_amount))
                {
                    request.ic_amount = QueryVipModel.IC_amount;
                }
            }
            // The query call blocks; its reply decides among list, single detail, add-member flow
            // or message.
            var response = dataService.QueryVipM(request);

            // Cleared before the reply is read, so a failed query also leaves the list empty.
            QueryVipModel.Vips.Clear();
            if (response.Code == CodeType.Success)
            {
                // Both assignments run, so IsShowModify ends true after any successful query.
                QueryVipModel.IsShowModify = GlobalClass.Config?.is_display_change_password == "1";
                QueryVipModel.IsShowModify = true;

                // vip_quick_identify "1" lets a single match be confirmed right away through Ok;
                // see below.
                string vipQuickIdentify = response.Data?.vip_quick_identify;
                QueryVipModel.IsVipQuickIdentify = vipQuickIdentify == "1";

                // More than one match shows the list. For example, 12 matches with PageSize 5 give
                // TotalPage (12 + 5 - 1) / 5 = 3, and the paging control is shown.
                if (response.Data.total_count > 1)
                {
                    QueryVipModel.IsShowList = true;
                    QueryVipModel.IsShowDetail = false;
                    QueryVipModel.IsShowMessage = false;


                    foreach (var vip in response.Data.vips)
                    {
                        var vipModel = GetVipByModel(vip);
                        // Row keeps the server's line_id as a string. The paging and up/down
                        // methods parse it as the member's 1-based position.
                        vipModel.Row = vip.line_id;
                        vipModel.Remark = vip.memo;
                        vipModel.Memo = vip.memo;
                        // In the modify-member mode, set by type "vip_modify" and a non-empty
                        // name, list rows hide their detail button.
                        if (type == "vip_modify" && !string.IsNullOrEmpty(name))
                        {
                            vipModel.IsShowDetailBtn = false;
                        }
                        QueryVipModel.Vips.Add(vipModel);
                    }


                    // A new list always starts on page 1 with the first PageSize members visible.
                    QueryVipModel.CurrentPage = 1;

                    QueryVipModel.TotalPage = (QueryVipModel.Vips.Count + QueryVipModel.PageSize - 1) / QueryVipModel.PageSize;

                    QueryVipModel.IsShowPage = QueryVipModel.TotalPage > 1;

                    QueryVipModel.CurrentVips = new ObservableCollection<Models.Dialogs.QueryVip>(QueryVipModel.Vips.Take(QueryVipModel.PageSize));


                }
                else if (response.Data.total_count == 1)
                {
                    // Exactly one match: the detail view is shown and the member's full record is
                    // fetched below.
                    QueryVipModel.IsShowList = false;
                    QueryVipModel.IsShowDetail = true;

                    //判断是否是IC卡
                    try
                    {
                        logger.Info("QueryVipViewModel-准备判断是否是IC卡");
                        // has_card_change "1" means the card-reader balance differs from the
                        // system balance. If the operator accepts, the query is repeated with
                        // ic_sys_money as ic_amount, and the second response, when it succeeds,
                        // replaces the first for the detail lookup below.
                        bool isICCard = response.Data?.ic_card_info?.has_card_change == "1";//是否是IC卡
                        if (isICCard)
                        {
                            // The IC card prompt is modal on the UI thread and returns true only
                            // if the operator chose Yes.
                            bool flag = ShowICCardMsg(response.Data.ic_card_info.notify_msg);//IC卡提示弹窗
                            if (flag)
                            {//用户点了确定
                                logger.Info("QueryVipViewModel-会员是IC卡，二次调用vip/list接口，传入IC卡金额");
                                // Resent with the same code, scene and operator plus ic_sys_money
                                // as ic_amount. If the second call fails or returns no members,
                                // the first reply is kept.
                                request.ic_amount = response.Data.ic_card_info.ic_sys_money;
                                // Any exception in the IC branch is caught and logged only, and
                                // the flow continues with the first reply.
                                var icResponse = dataService.QueryVipM(request);
                                if (icResponse != null && icResponse.Code == CodeType.Success && icResponse.Data?.vips != null && icResponse.Data.vips.Any())
                                {
                                    response = icResponse;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Info("QueryVipViewModel-获取ic_card_info参数发生错误：" + ex.Message);
                    }
                    // The detail call uses the matched member number rather than the typed text,
                    // with the scene, operator and any ic_amount still on the request.
                    request.code = response.Data.vips[0].vip_no;
                    //获取会员详情
                    var model = dataService.QueryVipMDetail(request);
                    if (model != null && model.Code == CodeType.Success)
                    {

                        // PlusType is kept on the model so OpenRenewalMethod can pick the renewal
                        // dialog type later.
                        QueryVipModel.PlusType = model.Data?.plus_type;


                        // query_hq_vip_flag "1" shows the head-office icon and pops its message as
                        // a top tip.
                        QueryVipModel.IsShowStoreIcon = model.Data?.query_hq_vip_flag == "1";
                        QueryVipModel.ShowStoreIconMsg = model.Data?.query_hq_vip_msg;
                        if (QueryVipModel.IsShowStoreIcon)
                        {
                            SetTopTips(IconTypes.warn, QueryVipModel.ShowStoreIconMsg);
                        }
                        // A plus_type gives the renewal button a label that joins the localized
                        // "liberal" text (for "1") or "renew" text (any other value) with
                        // plus_name.
                        if (!string.IsNullOrEmpty(model.Data?.plus_type))
                        {
                            QueryVipModel.IsShowRenewal = true;

                            string type = model.Data?.plus_type == "1" ? K.Controls.Properties.Lang.bt_liberal : K.Controls.Properties.Lang.label_renew;
                            QueryVipModel.PlusName = type + model.Data?.plus_name;
                        }
                        else
                        {
                            QueryVipModel.IsShowRenewal = false;
                        }



                        // GetVip builds the member from the detail reply. It also replaces
                        // AllCoupons with this member's coupons when the reply carries any.
                        QueryVipModel.Vip = GetVip(model.Data);
                        // GetVip does not read the manual validation message, so it is copied from
                        // the list entry of the reply.
                        QueryVipModel.Vip.Swipe_Manual_Validate_Message = response?.Data?.vips[0].swipe_manual_validate_message;
                        // Vips was cleared above, so in this branch it ends holding just this
                        // member.
                        if (!QueryVipModel.Vips.Any(x => x.VipNo == QueryVipModel.Vip.VipNo))
                        {
                            QueryVipModel.Vips.Add(QueryVipModel.Vip);
                        }
                        // With quick identify on and outside function-menu mode, the single match
                        // is confirmed at once. Ok may close the dialog, but this method still
                        // runs on to the coupon and display steps.
                        if (!string.IsNullOrEmpty(vipQuickIdentify) && vipQuickIdentify == "1" && !QueryVipModel.IsQueryFuncMode)
                        {
                            Ok();
                        }
                        else if (vipQuickIdentify != "1" && !string.IsNullOrEmpty(QueryVipModel.Vip.Swipe_Manual_Validate_Message))
                        {
                            //弹框
                            bool flag = ValidateVipNo(QueryVipModel.Vip.Swipe_Manual_Validate_Message);

                            // A declined card check returns before the display refresh and the
                            // CommonEvent publish; ValidateVipNo has already closed the dialog in
                            // that case.
                            if (!flag)
                                return;
                            // Marks the card as already checked, so the next Ok does not ask
                            // again.
                            IsValidate = true;
                        }

                        // In modify-member mode the edit dialog opens straight away for the found
                        // member.
                        if (type == "vip_modify" && !string.IsNullOrEmpty(name))
                        {
                            ModifyVip();
                        }
                        if (QueryVipModel.Vip.Coupons.Count > 0)
                        {
                            // Coupon pages are rounded up. For example, 9 coupons with
                            // CouponsPageSize 4 give (9 + 4 - 1) / 4 = 3 pages.
                            QueryVipModel.TotalCouponsPage = (QueryVipModel.Vip.Coupons.Count + QueryVipModel.CouponsPageSize - 1) / QueryVipModel.CouponsPageSize;

                            QueryVipModel.IsShowCouponsPage = QueryVipModel.TotalCouponsPage > 1;
                            // Page 0 still shows the first page: Skip gets a negative count, which
                            // LINQ treats as skipping nothing, and Take then keeps the first
                            // CouponsPageSize coupons.
                            PageMethod(new FunctionEventArgs<int>(0));
                        }
                        else
                        {
                            QueryVipModel.Coupons = new ObservableCollection<CouponsModel>();

                            QueryVipModel.TotalCouponsPage = 0;
                        }
                        // Sets the detail view again after the coupon steps; ModifyVip or Ok above
                        // may have opened other dialogs meanwhile.
                        QueryVipModel.IsShowList = false;
                        QueryVipModel.IsShowDetail = true;
                        QueryVipModel.IsShowMessage = false;

                        RefreshButtonStyle?.Invoke();
                    }
                    else
                    {
                        SetQueryMsg(response.Message);
                    }
                }
                else
                {
                    SetQueryMsg(response.Message);
                }
            }
            else if (response.Code == CodeType.Special)
            {
                // CodeType.Special marks a query that found no member but may start the add-member
                // flow, so that flag is raised alongside the message.
                QueryVipModel.IsAddVIPFlow = true;

                SetQueryMsg(response.Message);
            }
            else
            {
                // Any other failure hides the modify entry and shows the server message, or the
                // default "not found" text.
                QueryVipModel.IsShowModify = false;

                SetQueryMsg(response.Message);
            }


            // Notifies listeners through CommonEvent with an empty payload on the UI thread, then
            // lets the view restyle its buttons.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                eventAggregator.GetEvent<CommonEvent>().Publish("");
            }));

            RefreshButtonStyle?.Invoke();

        }
        #endregion
        #region IC卡提示弹窗
        /// <summary>
        /// IC卡提示弹窗
        /// </summary>
        private bool ShowICCardMsg(string msg)
        {
            // The closure sets flag from the dialog callback. flag is read after Invoke returns,
            // so only a choice made before then counts.
            bool flag = false;//模拟界面线程调用弹窗
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // PosSaveView is given localized title and button texts; Yes means accept the
                    // IC card balance change.
                    string parameter = "text=" + K.Controls.Properties.Lang.label_tips + "&msg=" + msg + "&balignment=stretch&alignment=center&savetext=" + K.Controls.Properties.Lang.bt_yes + "&canceltext=" + K.Controls.Properties.Lang.bt_no;
                    dialogService.ShowDialog(typeof(K.CashierModule.Views.PosSaveView).Name, new DialogParameters(parameter),
                   (dr) =>
                   {
                       if (dr.Result == ButtonResult.Yes)
                       {
                           flag = true;
                       }
                   });
                }));
                // Errors while showing the prompt are logged and count as No.
                return flag;
            }
            catch (Exception ex)
            {
                logger.Info("IC卡余额提示发生错误：" + ex.Message);
            }

            return flag;
        }
        #endregion

        #region 设置查询提示语
        /// <summary>
        /// 设置查询提示语
        /// </summary>
        /// <param name="msg"></param>
        public void SetQueryMsg(string msg)
        {
            // Null or empty server messages are replaced by the localized "no member information
            // found" text.
            if (string.IsNullOrEmpty(msg))
            {
                QueryVipModel.QueryVipMsg = K.Controls.Properties.Lang.tip_no_member_information_found;
            }
            else
            {

                QueryVipModel.QueryVipMsg = msg;
            }
        }
        #endregion

        #region 设置快捷键的值
        /// <summary>
        /// 设置快捷键的值
        /// </summary>
        public void SetOperQuickKey()
        {
            // Resets the add-member flow flag, then copies the cashier's member shortcuts into
            // this dialog's three keys.
            QueryVipModel.IsAddVIPFlow = false;
            // dic is the same dictionary object as QuickDic, so the writes below change it in
            // place. The cashier keys must exist, or the indexer throws KeyNotFoundException.
            Dictionary<string, string> dic = QuickDic;
            // When the cashier's register shortcut is set, this dialog's add key takes its name,
            // value and code, and the name is shown in uppercase.
            if (!string.IsNullOrWhiteSpace(dic[QuickKeyDefined.CashierView_VipRegister]))
            {
                dic[QuickKeyDefined.QueryVipView_AddVIP] = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRegister].KeyName.ToUpper();
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyName = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRegister].KeyName;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyValue = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRegister].KeyValue;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyCode = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRegister].KeyCode;
            }
            else
            {
                // With no cashier shortcut set, the add key falls back to F5 with a fixed key
                // value and an empty code; recharge and modify below fall back the same way to F8
                // and F3.
                dic[QuickKeyDefined.QueryVipView_AddVIP] = "F5";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyName = "F5";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyValue = 94;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_AddVIP].KeyCode = "";
            }

            if (!string.IsNullOrWhiteSpace(dic[QuickKeyDefined.CashierView_VipRecharge]))
            {
                dic[QuickKeyDefined.QueryVipView_Recharge] = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyName.ToUpper();
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyName = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyName;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyValue = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyValue;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyCode = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipRecharge].KeyCode;
            }
            else
            {
                dic[QuickKeyDefined.QueryVipView_Recharge] = "F8";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyName = "F8";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyValue = 97;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_Recharge].KeyCode = "";
            }

            if (!string.IsNullOrWhiteSpace(dic[QuickKeyDefined.CashierView_VipModify]))
            {
                dic[QuickKeyDefined.QueryVipView_ModifyVIP] = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipModify].KeyName.ToUpper();
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyName = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipModify].KeyName;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyValue = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipModify].KeyValue;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyCode = QuickKeyManager.Instance.KeyDic[QuickKeyDefined.CashierView_VipModify].KeyCode;
            }
            else
            {
                dic[QuickKeyDefined.QueryVipView_ModifyVIP] = "F3";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyName = "F3";
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyValue = 92;
                QuickKeyManager.Instance.KeyDic[QuickKeyDefined.QueryVipView_ModifyVIP].KeyCode = "";
            }

            // Reassigns the property with the same dictionary after the edits.
            QuickDic = dic;
        }
        #endregion

        #region 开卡会员 
        /// <summary>
        /// Opens the add-member dialog in "query add" mode, usually after a search found no one.
        /// </summary>
        private void QueryAddVip()
        {

            // Practice mode is checked without the top tip; a TipsDialog with an acknowledge
            // button is shown instead.
            if (!CheckPractice("", false))
            {
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={K.Controls.Properties.Lang.tip_does_not_support_practice}&text={K.Controls.Properties.Lang.bt_understand}"), null);
                return;
            }



            string phone = string.Empty;
            // This dialog closes before the add dialog opens, so the add dialog does not report
            // back here.
            Close();
            // Only an 11-character, all-digit query is passed as phone. For example "12345678901"
            // is passed and "1234567890A" gives an empty phone.
            if (Regex.IsMatch(QueryVipModel.QueryText, @"^[0-9]*$") && QueryVipModel.QueryText.Length == 11)
            {
                phone = QueryVipModel.QueryText;
            }
            dialogService.ShowDialog(typeof(K.CashierModule.Views.Dialogs.AddVIP.AddVIPView).Name, new DialogParameters("isqueryadd=1&phone=" + phone), null);
        }
        #endregion
        #region 新增按钮

        /// <summary>
        /// 打开新增会员弹窗
        /// </summary>
        private void AddVip()
        {
            // Closes this dialog and publishes AddVipIngEvent with true for a listener outside
            // this class to start adding a member; no dialog is opened here.
            Close();
            eventAggregator.GetEvent<AddVipIngEvent>().Publish(true);
        }
        #endregion

        #region 会员修改并刷新数据
        /// <summary>
        /// Opens the member edit dialog. In modify-member mode, type "vip_modify" with a non-empty
        /// name from the caller, it skips the practice and permission checks.
        /// </summary>
        private void ModifyVip()
        {

            if (type == "vip_modify" && !string.IsNullOrEmpty(name))
            {
                ShowModifyPage();
                return;
            }

            if (!CheckPractice())
            {
                return;
            }

            // Unlike recharge, only "1" opens directly and "0" asks for authorization; a null or
            // any other value does nothing.
            var operatePower = GetUserPowerAuthority("vip_modify");
            if (operatePower?.operate == "0")
            {

                string authMsg = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=vip_modify&value={authMsg}&name={operatePower?.auth_name}"), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        ShowModifyPage();
                    }
                });
            }
            else if (operatePower?.operate == "1")
            {
                ShowModifyPage();
            }
        }
        /// <summary>
        /// Runs on the UI thread and opens AddVIPView in modify mode for the current Vip. Vip must
        /// be set, since its number and user id are read without null checks.
        /// </summary>
        private void ShowModifyPage()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                string phone = string.Empty;
                if (Regex.IsMatch(QueryVipModel.QueryText, @"^[0-9]*$") && QueryVipModel.QueryText.Length == 11)
                {
                    phone = QueryVipModel.QueryText;
                }
                string result = QueryVipModel.Vip.VipNo;
                string userId = QueryVipModel.Vip.UserId;
                string scene = QueryVipModel.IsQueryFuncMode ? "2" : "0";
                string _type = "vip_modify";
                // Passes the function-menu flag, phone, type, localized title, member number, user
                // id and scene, where "2" means function menu and "0" cashier.
                dialogService.ShowDialog(typeof(K.CashierModule.Views.Dialogs.AddVIP.AddVIPView).Name, new DialogParameters("isModifyVip=true&isFunQuery=" + _isFunQuery + "&phone=" + phone + "&type=" + _type + "&name=" + K.Controls.Properties.Lang.label_modify_member_information + "&result=" + result + "&userId=" + userId + "&modifyQueryScene=" + scene), (dr) =>
                {
                    if (dr.Result == ButtonResult.Save)
                    {
                        // Clearing name ends modify-member mode, so the QueryVip and ShowDetail
                        // below do not reopen the editor.
                        name = "";
                        // The edit dialog returns the saved member's code, which becomes the new
                        // query text.
                        QueryVipModel.QueryText = dr.Parameters.GetValue<string>("code");
                    }
                    else
                    {
                        // On cancel the query text goes back to the member number. In
                        // modify-member mode the whole search dialog closes instead of reloading.
                        QueryVipModel.QueryText = QueryVipModel?.Vip?.VipNo;

                        if (!string.IsNullOrEmpty(type) && type == "vip_modify" && !string.IsNullOrEmpty(name))
                        {
                            Close();
                            return;
                        }
                    }

                    // Both the save and normal-cancel paths re-run the query and reload the detail
                    // for the current member.
                    isReturn = true;
                    QueryVip();
                    ShowDetail(new Models.Dialogs.QueryVip
                    {
                        VipNo = QueryVipModel?.Vip?.VipNo
                    });

                });
            }));
        }
        #endregion


        #region 确定
        /// <summary>
        /// Confirms QueryVipModel.Vip. A pending card check or an unseen recharge prompt is handled
        /// first and may end the call early; otherwise the confirm service decides.
        /// </summary>
        private void Ok()
        {
            // Set before any checks, so it is true even if confirmation stops early.
            QueryVipModel.IsKeyControlChecked = true;

            if (QueryVipModel.Vip != null)
            {
                // A member with a manual validation message needs the card check once. IsValidate
                // true means QueryVip already did it.
                var validate = QueryVipModel.Vip.Swipe_Manual_Validate_Message;
                //未验证时，校验vip卡号。
                if (!string.IsNullOrEmpty(validate) && !IsValidate)
                {
                    // Loads the full detail first, so a member chosen from the list shows complete
                    // data behind the check.
                    ShowDetail(QueryVipModel.Vip);//查询关联卡号成功后， 返回的卡号的会员信息完善
                    bool flag = ValidateVipNo(validate);
                    if (!flag)
                        return;
                    // Resets after a passed check, so the next member selected is checked again.
                    IsValidate = false;
                }

                #region 会员确认时的提示语判断
                // The first confirm of a member that should recharge only shows the detail.
                // ShowDetail then raises the recharge prompt, and isShowRecharge lets a second Ok
                // pass. isShowRecharge is never reset in this class.
                if (QueryVipModel.Vip.Is_Recharge == "1" && !isShowRecharge)
                {
                    //弹框
                    ShowDetail(QueryVipModel.Vip);
                    return;
                }
                #endregion
                QueryVipMModel request = new QueryVipMModel();
                request.code = QueryVipModel.Vip.VipNo;
                request.token = GlobalClass.User.Token;
                // Confirmation always uses scene "0", whatever scene the query used.
                request.scene = "0";

                // Called before the dispatcher hop; only the handling of the reply runs on the UI
                // thread.
                var response = dataService.QueryVipMConfirm(request);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (response.Code == CodeType.Success)
                    {
                        // Copies the pay mode, quick-pay flag and pay password from the reply onto
                        // the member. The password is also stored in GlobalClass.VipPayPwd for use
                        // outside this dialog.
                        QueryVipModel.Vip.IsQuickPay = response.Data.is_quick_pay;
                        QueryVipModel.Vip.VipPayPwd = response.Data.vip_pay_pwd;
                        QueryVipModel.Vip.VipPayMode = response.Data.vip_pay_mode;

                        //会员支付密码
                        GlobalClass.VipPayPwd = response.Data.vip_pay_pwd;


                        // Asks the cart to refresh with the confirmed member, then closes the
                        // search dialog.
                        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                        Close();
                    }
                    else
                    {
                        // Any "{!}" markers are removed from the failure message before it is
                        // shown.
                        bool? containsAny = response.Message?.Contains("{!}");
                        if (containsAny == true)
                        {
                            response.Message = response.Message.Replace("{!}", "");
                        }
                        dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={response.Message}&text={K.Controls.Properties.Lang.bt_understand}"), null);
                    }
                }));
            }
            else
            {
                // With no member selected, only a tip asks the operator to choose one.
                dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title=&message={K.Controls.Properties.Lang.tip_select_a_member}&text={K.Controls.Properties.Lang.bt_understand}"), null);
            }
        }

        /// <summary>
        /// 会员卡验证
        /// </summary>
        private bool ValidateVipNo(string validate)
        {
            // The result is captured from the dialog callback; it stays false unless Yes was
            // chosen before Invoke returned.
            bool result = false;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The check dialog gets the masked hint from the server, the member number and
                // scene "0".
                dialogService.ShowDialog(typeof(Views.Dialogs.Vip.VipCardNoCheckView).Name, new DialogParameters("maskMsg=" + validate + "&vipno=" + QueryVipModel?.Vip?.VipNo + "&scene=0"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        result = true;
                    }
                    else
                    {
                        // Declining the card check closes the whole search dialog as well as
                        // returning false.
                        Close();
                    }
                });
            }));
            return result;
        }
        #endregion

        #region 显示详情
        /// <summary>
        /// Reloads one member's full record by number and shows it as the detail view. It takes
        /// object because the view passes the command parameter, and anything that is not a
        /// QueryVip is ignored.
        /// </summary>
        private void ShowDetail(object obj)
        {
            if (obj is Models.Dialogs.QueryVip model)
            {
                // The head-office icon is cleared first and only shown again if this reply sets
                // query_hq_vip_flag.
                QueryVipModel.IsShowStoreIcon = false;

                QueryVipMModel request = new QueryVipMModel();
                request.code = model.VipNo;
                request.token = GlobalClass.User.Token;
                request.scene = QueryVipModel.IsQueryFuncMode ? "2" : "0";
                // Operate "0" is always used for the detail call, unlike QueryVip, which passes
                // the stored operator.
                request.operate = "0";
                var response = dataService.QueryVipMDetail(request);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // On failure nothing is shown, the previous Vip stays, and the steps after
                    // this block still run.
                    if (response.Code == CodeType.Success)
                    {
                        QueryVipModel.IsShowStoreIcon = response.Data?.query_hq_vip_flag == "1";
                        QueryVipModel.ShowStoreIconMsg = response.Data?.query_hq_vip_msg;
                        if (QueryVipModel.IsShowStoreIcon)
                        {
                            SetTopTips(IconTypes.warn, QueryVipModel.ShowStoreIconMsg);
                        }
                        QueryVipModel.PlusType = response.Data?.plus_type;
                        if (!string.IsNullOrEmpty(response.Data?.plus_type))
                        {
                            QueryVipModel.IsShowRenewal = true;
                            string type = response.Data?.plus_type == "1" ? K.Controls.Properties.Lang.bt_liberal : K.Controls.Properties.Lang.label_renew;
                            QueryVipModel.PlusName = type + response.Data?.plus_name;
                        }
                        else
                        {
                            QueryVipModel.IsShowRenewal = false;
                        }
                        // Vips is reduced to the reloaded member, so the list view afterwards
                        // holds only this member.
                        QueryVipModel.Vips.Clear();
                        QueryVipModel.Vip = GetVip(response.Data);
                        QueryVipModel.Vips.Add(QueryVipModel.Vip);

                        if (QueryVipModel.Vip.Coupons.Count > 0)
                        {
                            QueryVipModel.TotalCouponsPage = (QueryVipModel.Vip.Coupons.Count + QueryVipModel.CouponsPageSize - 1) / QueryVipModel.CouponsPageSize;

                            QueryVipModel.IsShowCouponsPage = QueryVipModel.TotalCouponsPage > 1;
                            PageMethod(new FunctionEventArgs<int>(0));
                        }
                        else
                        {
                            QueryVipModel.Coupons = new ObservableCollection<CouponsModel>();

                            QueryVipModel.TotalCouponsPage = 0;
                        }

                        QueryVipModel.IsShowList = false;
                        QueryVipModel.IsShowDetail = true;
                        QueryVipModel.IsShowMessage = false;

                    }
                    // In modify-member mode the edit dialog opens, and the recharge prompt and
                    // event publish are skipped.
                    if (type == "vip_modify" && !string.IsNullOrEmpty(name))
                    {
                        ModifyVip();
                        return;
                    }
                    // Every successful detail load of a member marked for recharge shows the
                    // prompt again, even after isShowRecharge is set.
                    if (QueryVipModel.Vip.Is_Recharge == "1")
                    {
                        ShowRechargeMsg();
                    }
                    // Publishes CommonEvent with an empty payload and restyles the buttons, as
                    // QueryVip does.
                    eventAggregator.GetEvent<CommonEvent>().Publish("");
                    RefreshButtonStyle?.Invoke();
                }));
            }
        }
        #endregion

        #region 选择vip
        /// <summary>
        /// Choosing a list row makes it the current member and confirms it at once through Ok.
        /// </summary>
        private void Select(object obj)
        {

            if (obj is Models.Dialogs.QueryVip vip)
            {
                QueryVipModel.Vip = vip;

                Ok();
            }
        }
        /// <summary>
        /// Highlights one member without confirming. The Check flag is cleared on every member in
        /// Vips, so exactly one row is checked.
        /// </summary>
        private void SelectSingleVip(object obj)
        {
            if (obj is Models.Dialogs.QueryVip vip)
            {
                QueryVipModel.Vip = vip;

                // Clears the highlight on all members before checking the chosen one.
                QueryVipModel.Vips.ForEach(o => o.Check = false);

                vip.Check = true;

            }
        }
        #endregion


        /// <summary>
        /// 充值提示
        /// </summary>
        public void ShowRechargeMsg()
        {
            // Shown only for members whose is_recharge is "1".
            if (QueryVipModel.Vip.Is_Recharge == "1")
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The prompt shows the server's recharge message with localized "go to
                    // recharge" and "not now" buttons.
                    string parameter = "text=" + K.Controls.Properties.Lang.label_tips + "&msg=" + QueryVipModel.Vip.Recharge_Message + "&balignment=stretch&alignment=center&savetext=" + K.Controls.Properties.Lang.bt_go_to_recharge + "&canceltext=" + K.Controls.Properties.Lang.bt_not_recharge;
                    dialogService.ShowDialog(typeof(K.CashierModule.Views.PosSaveView).Name, new DialogParameters(parameter),
                   (dr) =>
                   {
                       // Set on any answer, so the next Ok stops prompting and confirms.
                       isShowRecharge = true;

                       // Yes runs the full recharge flow, including its practice and permission
                       // checks.
                       if (dr.Result == ButtonResult.Yes)
                       {
                           GoRechargeMethod();
                       }
                   });
                }));
            }
        }

        #region implement IDialogAware

        /// <summary>
        /// Dialog title shown by the dialog service; the text is localized.
        /// </summary>
        public string Title => K.Controls.Properties.Lang.label_member_search;

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The dialog can always be closed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }
        /// <summary>
        /// Calls CloseAfter on the card reader service when the dialog goes away.
        /// </summary>
        public void OnDialogClosed()
        {
            cardService.CloseAfter();
        }
        /// <summary>
        /// Raises RequestClose with a null result, so the opener gets no button result from this
        /// dialog.
        /// </summary>
        private void Close()
        {
            RequestClose?.Invoke(null);
        }
        /// <summary>
        /// Reads the opener's parameters into mode flags and query settings. Missing keys leave
        /// most model values unchanged, but type and name are always overwritten.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            string isFunQuery = parameters.GetValue<string>("isfunc");
            _isFunQuery = isFunQuery;
            // "isfunc" set to "1" means opened from the function menu: the enter button is hidden,
            // the close button moves, and queries use scene "2".
            if (!string.IsNullOrEmpty(isFunQuery) && isFunQuery == "1")
            {
                QueryVipModel.IsShowEnter = false;
                QueryVipModel.CloseShowPostion = 6;
                QueryVipModel.IsQueryFuncMode = true;
            }
            // Stored from the "functype" parameter; nothing in this class reads it.
            FuncType = parameters.GetValue<string>("functype");
            QueryVipModel.BtnCloseWidth = GlobalClass.BtnVipWidth;
            string isWorkbanch = parameters.GetValue<string>("isworkbench");
            if (!string.IsNullOrEmpty(isWorkbanch) && isWorkbanch == "1")
            {
                QueryVipModel.IsWorkbench = true;
                QueryVipModel.BtnCloseWidth = GlobalClass.BtnHoldWidth;
                // In workbench mode the close button uses the hold width and is shifted left by
                // one member-button width plus two hold widths.
                QueryVipModel.BtnCloseMargin = new Thickness(GlobalClass.BtnVipWidth + GlobalClass.BtnHoldWidth + GlobalClass.BtnHoldWidth, 0, 0, 0);
            }
            // "sance" sets the query operator unless it is empty or "0"; a non-empty "operate"
            // below overrides it.
            string operateStr = parameters.GetValue<string>("sance");
            if (!string.IsNullOrEmpty(operateStr) && operateStr != "0")
            {
                QueryVipModel.QueryOperator = operateStr;
            }

            // "sence" overrides the query scene unless it is empty or "0"; QueryVip only uses the
            // value "2.1".
            string sence = parameters.GetValue<string>("sence");
            if (!string.IsNullOrEmpty(sence) && sence != "0")
            {
                QueryVipModel.Sence = sence;
            }

            // Stored on the model only; QueryVip uses QueryText, not Code.
            string code = parameters.GetValue<string>("code");
            if (!string.IsNullOrEmpty(code))
            {
                QueryVipModel.Code = code;
            }
            // type "vip_modify" together with a non-empty name turns on modify-member mode for the
            // rest of this dialog's life, until a save clears name.
            type = parameters.GetValue<string>("type");
            name = parameters.GetValue<string>("name");
            QueryVipModel.IsVipQuickIdentify = false;
            // With isShowDetail set, a member passed as JSON in "resultVip" becomes the current
            // member without a server call.
            isShowDetail = parameters.GetValue<bool>("isShowDetail");
            if (isShowDetail)
            {
                string resultVipStr = parameters.GetValue<string>("resultVip");
                if (!string.IsNullOrEmpty(resultVipStr))
                {
                    QueryVipModel.Vip = JsonConvert.DeserializeObject<Models.Dialogs.QueryVip>(resultVipStr);
                }
            }
            string operate = parameters.GetValue<string>("operate");
            if (!string.IsNullOrEmpty(operate))
            {
                QueryVipModel.QueryOperator = operate;
            }
        }
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private Models.Dialogs.QueryVip GetVip(QueryVipMDetailModel m)
        {
            // Builds a display member from a detail reply. Missing strings stay null, and the
            // comma lists become empty lists.
            Models.Dialogs.QueryVip vip = new Models.Dialogs.QueryVip();
            vip.AccountBalance = m.account_balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.EChange = m.e_change;
            vip.ExpirationTime = m.expiration_time;
            vip.GiftBalance = m.gift_balance;
            // The gift balance line is shown only when the server sent a gift balance.
            vip.ShowGiftBalance = !string.IsNullOrEmpty(vip.GiftBalance);
            vip.Integral = m.integral;
            vip.Name = m.name;
            vip.Real_name = m.real_name;
            vip.Birthday = m.birthday;
            vip.Sex = m.sex;
            vip.IdCard = m.id_card;
            vip.AvailableCreditLimit = m.available_credit_limit;
            vip.Real_id_card = m.real_id_card;
            vip.Remark = m.memo;
            vip.Memo = m.memo;
            // preferential is a comma-separated list, for example "a,b" gives two entries; an
            // empty or null string gives an empty list.
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(','));
            vip.PlusPreferential = string.IsNullOrEmpty(m.plus_preferential) ? new List<string>() : new List<string>(m.plus_preferential.Split(','));
            vip.RechargeBalance = m.recharge_balance;
            vip.Telephone = m.telephone;
            vip.TotalConsume = m.total_consume;
            vip.TotalIntegral = m.total_integral;
            vip.VipNo = m.vip_no;
            vip.IsQuickPay = m.is_quick_pay;
            // Only "1" counts as having a pay password; any other value or null is false.
            vip.IsHasPwd = m.is_has_pwd == "1";
            vip.UserId = m.user_id;
            vip.IsShoppingCard = m.is_shopping_card;
            //30天限
            vip.MonthLimitSumCount = ((!string.IsNullOrEmpty(m.month_consume_count) &&
                            !(double.TryParse(m.month_consume_count, out double m_yhjje) && Math.Abs(m_yhjje) <= 0.000001)) ||
                            (m.month_consume_count == "--")) ? m.month_consume_count : "";
            // The 30-day count of uses is copied as sent.
            vip.MonthLimitCurCount = m.month_consume_times;
            //单日限
            vip.DayLimitSumAmt = ((!string.IsNullOrEmpty(m.day_consume_quota) &&
                            !(double.TryParse(m.day_consume_quota, out double day_yhjje) && Math.Abs(day_yhjje) <= 0.000001)) ||
                            (m.day_consume_quota == "--")) ? m.day_consume_quota : "";
            vip.DayLimitCurAmt = m.day_consume_amt;

            // Coupons are converted only when the reply has a list. AllCoupons is then replaced by
            // the new list, and the collection and total count are built from it.
            if (m.coupons != null)
            {
                AllCoupons = new List<CouponsModel>();

                for (int i = 0; i < m.coupons.Count; i++)
                {
                    CouponModel model = m.coupons[i];
                    CouponsModel couponsModel = new CouponsModel();
                    // Each coupon is copied with its index in the reply list.
                    couponsModel.CopyData(model, i, true, true);
                    AllCoupons.Add(couponsModel);
                }
                vip.Coupons = new AsyncObervableCollection<CouponsModel>(AllCoupons);


                vip.TotalCouponCount = AllCoupons.Count;

            }
            // A server reason for the missing coupons replaces the member's empty-coupon text only
            // when it is non-empty.
            if (!string.IsNullOrEmpty(m.coupons_error_msg))
            {
                vip.NoCouponsMsg = m.coupons_error_msg;
            }

            vip.Member_code_pay = m.member_code_pay;
            vip.Show_modify = m.show_modify;
            vip.Is_Recharge = m.is_recharge;
            vip.Recharge_Message = m.recharge_message;

            return vip;
        }
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        private Models.Dialogs.QueryVip GetVipByModel(QueryVipMListModel m)
        {
            // Builds a list row from a list reply. It carries fewer fields than GetVip: no
            // coupons, limits or pay settings, but it includes the manual validation message.
            Models.Dialogs.QueryVip vip = new Models.Dialogs.QueryVip();
            vip.AccountBalance = m.balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.EChange = m.e_balance;
            vip.Integral = m.integral;
            vip.Name = m.name;
            vip.Real_name = m.real_name;
            vip.Birthday = m.birthday;
            vip.Sex = m.sex;
            vip.IdCard = m.id_card;
            vip.Real_id_card = m.real_id_card;
            vip.Remark = m.memo;
            vip.Memo = m.memo;
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(','));
            // Rows without preferential text show "--".
            vip.PreferentialStr = string.IsNullOrEmpty(m.preferential) ? "--" : m.preferential;
            vip.Telephone = m.telephone;
            vip.VipNo = m.vip_no;
            vip.Show_modify = m.show_modify;
            vip.Swipe_Manual_Validate_Message = m.swipe_manual_validate_message;
            vip.Is_Recharge = m.is_recharge;
            vip.Recharge_Message = m.recharge_message;

            return vip;
        }

        #endregion

        /// <summary>
        /// 带入可选用的关联码的上下键选择
        /// </summary>
        /// <param name="operate"></param>
        public void UpDownItem(string operate)
        {
            // Steps the selection one row up or down and wraps at both ends. Row must parse as an
            // int and the current member must come from the list, or int.Parse throws.
            int index = int.Parse(QueryVipModel.Vip.Row);
            if (operate == "up")
            {
                // Up from row 1 wraps to the last row. For example, with 12 members and PageSize 5
                // the window skips 12 - 5 = 7 and shows rows 8 to 12.
                index = index <= 1 ? QueryVipModel.Vips.Count : --index;
                if (index == QueryVipModel.Vips.Count)
                {
                    RefreshPageData(QueryVipModel.Vips.Count - QueryVipModel.PageSize);
                }
                else if (index < int.Parse(QueryVipModel.CurrentVips.FirstOrDefault().Row))
                {
                    // Moving above the first visible row slides the window so that it starts at
                    // the new row: skip index - 1.
                    RefreshPageData(index - 1);
                }
            }
            else
            {
                // Down from the last row wraps to row 1 and shows the window from the start.
                index = index >= QueryVipModel.Vips.Count ? 1 : ++index;
                if (index == 1)
                {
                    RefreshPageData(0);
                }
                else if (index > int.Parse(QueryVipModel.CurrentVips.LastOrDefault().Row))
                {
                    // Moving below the last visible row slides the window so that it ends at the
                    // new row. For example, going from row 5 to 6 with PageSize 5 skips 1 and
                    // shows rows 2 to 6.
                    RefreshPageData(index - QueryVipModel.PageSize);
                }

            }

            // Selects the member whose Row matches the new index; no match passes null, which
            // SelectSingleVip ignores.
            SelectSingleVip(QueryVipModel.Vips.FirstOrDefault(o => o.Row == index.ToString()));
        }



        /// <summary>
        /// Shows list page obj.Info, which is 1-based. Page 2 with PageSize 5 skips 5 and shows the
        /// next 5 members.
        /// </summary>
        private void Page(FunctionEventArgs<int> obj)
        {
            var vips = QueryVipModel.Vips?.Skip((obj.Info - 1) * QueryVipModel.PageSize).Take(QueryVipModel.PageSize).ToList();

            QueryVipModel.CurrentVips = new ObservableCollection<Models.Dialogs.QueryVip>(vips);

            // Row holds the 1-based line_id as a string. A selected member with no numeric Row
            // counts as 0, so it is never on the page. Only list results from GetVipByModel get one.
            int.TryParse(QueryVipModel.Vip?.Row, out int num);
            // If the selected member is on the new page, the selection is kept.
            if (num >= int.Parse(QueryVipModel.CurrentVips.FirstOrDefault().Row) && num <= int.Parse(QueryVipModel.CurrentVips.LastOrDefault().Row))
            {
                return;
            }

            // Otherwise paging forward selects the page's first row and paging back its last,
            // going by the model's PrePage and CurrentPage.
            if (QueryVipModel.PrePage < QueryVipModel.CurrentPage)
            {
                SelectSingleVip(QueryVipModel.CurrentVips.FirstOrDefault());
            }
            else
            {
                SelectSingleVip(QueryVipModel.CurrentVips.LastOrDefault());
            }

        }

        /// <summary>
        /// Shows PageSize members starting after skip. Unlike Page, the window need not line up
        /// with page boundaries.
        /// </summary>
        private void RefreshPageData(int skip)
        {
            var sumPageData = QueryVipModel.Vips.Skip(skip).Take(QueryVipModel.PageSize);

            QueryVipModel.CurrentVips = new ObservableCollection<Models.Dialogs.QueryVip>(sumPageData);
        }

        /// <summary>
        /// Shows one coupon page of the current member. A page number of 0 or 1 gives the first
        /// CouponsPageSize coupons.
        /// </summary>
        private void PageMethod(FunctionEventArgs<int> obj)
        {
            var vips = QueryVipModel.Vip.Coupons?.Skip((obj.Info - 1) * QueryVipModel.CouponsPageSize).Take(QueryVipModel.CouponsPageSize).ToList();
            QueryVipModel.Coupons = new ObservableCollection<CouponsModel>(vips);
        }
    }
}
