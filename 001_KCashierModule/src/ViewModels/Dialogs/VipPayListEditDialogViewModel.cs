/*
 * Lets the cashier edit how a member payment is split across payment methods and then submit it.
 * OnDialogOpened reads the member number, scene and a JSON pay result, and RefreshData merges its
 * rows into PayList. Editing a row's amount (Save, operate "400") or deleting a row (Del, operate
 * "500" or zeroing the amount) calls dataService.PayVip and refreshes the list, while Page moves
 * the IsEdit selection to the neighbouring Index. Pay sends every row through PayVipEnter with
 * operate "200" and then closes with the encoded result, opens a password dialog, offers recharge
 * or full payment, or shows a failure tip. In all three request builders, scene "4" is sent to the
 * server as "2".
 */
using System;
using System.Collections.Generic;
using System.Linq;

using J.Core.Commands;
using J.Core.Ioc;
using J.Core.Events;
using J.Wpf.Services.Dialogs;

using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Core.Events;
using K.Core.Common;
using K.Model.Requests;
using K.Core.ViewModels;
using K.Core;
using K.Model.Responses;
using K.Service;
using K.Core.Tools;
using K.Core.Definition;
using K.Core.Models;
using M = K.Controls.Properties;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using PayVipModel = K.Model.Requests.PayVipModel;


namespace K.CashierModule.ViewModels.Dialogs
{
    public class VipPayListEditDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Set only by LoadData when it receives the view; Del calls its Dispatcher and ChoseItem
        /// after a successful server delete, so LoadData must have received the view before then.
        /// </summary>
        private VipPayListEditDialog CurrentDialog { get; set; }

        private IDataService dataService { get; }

        public IDialogService dialogService;

        /// <summary>
        /// Set from the "vipNo" dialog parameter and sent with every PayVip and PayVipEnter
        /// request.
        /// </summary>
        private string vipNo;

        /// <summary>
        /// The raw scene from the caller; each request maps "4" to "2", but the password dialog and
        /// the log receive this unmapped value.
        /// </summary>
        private string scene;

        private string vipPayMode;

        public VipPayListEditDialogModel VipPayListEditDialogModel { get; set; }

        public DelegateCommand DelCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand PayCommand { get; set; }

        public DelegateCommand<string> SaveCommand { get; set; }

        public string Title { get { return ""; } }

        public event Action<IDialogResult> RequestClose;

        public bool isReturn;//是否为退货

        private string vipPayPwd;

        public bool IsLastPayEnter;

        /// <summary>
        /// Set to true by both choices of the insufficient-balance prompt and returned as the
        /// isrefreshpaylist parameter when Cancel closes the dialog.
        /// </summary>
        public bool isRefreshPayList;//是否修改数据
        public List<string> CouponsPayNo = new List<string>() { "45" }; //优惠券支付方式

        /// <summary>
        /// 构造
        /// </summary>
        public VipPayListEditDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.VipPayListEditDialogModel = new VipPayListEditDialogModel();

            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            DelCommand = new DelegateCommand(Del);
            CancelCommand = new DelegateCommand(Cancel);
            PayCommand = new DelegateCommand(Pay);
            // Save receives the command's string and passes it to Page, so "up" or "down" chooses
            // which neighbour becomes selected after the save; any other value leaves the
            // selection where it is.
            SaveCommand = new DelegateCommand<string>(Save);
        }

        /// <summary>
        /// 加载传参
        /// </summary>
        public void LoadData(object obj)
        {
            var obj_ = obj as VipPayListEditDialog;
            if (obj_ != null)
            {
                CurrentDialog = obj_;
            }

            // English labels get a row height of 15; for other languages the model keeps its own
            // default.
            if (GlobalClass.Lang == Core.Common.Langs.en)
            {
                this.VipPayListEditDialogModel.RowHeight = 15;
            }
        }

        /// <summary>
        /// 获取数据，刷新信息
        /// </summary>
        private void RefreshData(object obj)
        {
            // Merges instead of rebuilding. Rows whose PayNo the server still returns are updated
            // in place, so they keep their Index and IsEdit flag, and the selection survives a
            // Save.
            if (obj is PayVipResultModel model)
            {
                for (int i = 0; i < model.pays.Count; i++)
                {
                    var payChild = model.pays[i];
                    var payParent = this.VipPayListEditDialogModel.PayList.FirstOrDefault(x => x.PayNo == payChild.pay_no);
                    if (payParent != null)
                    {
                        // int.Parse throws if the server sends a row value that is not an integer.
                        payParent.Row = int.Parse(payChild.row);
                        payParent.PayNo = payChild.pay_no;
                        payParent.PayName = payChild.pay_name;
                        payParent.PayAmt = payChild.pay_amt;
                        // SrcPayAmt is reset to the server amount, so Save can later tell whether
                        // the user changed PayAmt and skip the request if not.
                        payParent.SrcPayAmt = payChild.pay_amt;
                        payParent.PayBalance = payChild.pay_balance;
                        payParent.Disable = payChild.disable;
                        payParent.PayBalanceDesc = payChild.pay_balance_desc;
                        payParent.ErrMsg = "";
                    }
                    else
                    {
                        // A new row gets the largest current Index plus one. For example, if the
                        // indexes are 0, 1 and 2, the new row gets 3; on an empty list it gets 0.
                        var index = (this.VipPayListEditDialogModel.PayList.Count != 0) ? (this.VipPayListEditDialogModel.PayList.Max(o => o.Index) + 1) : 0;

                        this.VipPayListEditDialogModel.PayList.Add(new PayVipPayDetailModel()
                        {
                            Index = index,
                            Row = int.Parse(payChild.row),
                            PayNo = payChild.pay_no,
                            PayName = payChild.pay_name,
                            PayAmt = payChild.pay_amt,
                            SrcPayAmt = payChild.pay_amt,
                            Disable = payChild.disable,
                            PayBalance = payChild.pay_balance,
                            PayBalanceDesc = payChild.pay_balance_desc,
                            ErrMsg = "",
                        });
                    }
                }

                this.VipPayListEditDialogModel.SumAmt = model?.sum_amt;

                this.VipPayListEditDialogModel.SpecSumAmt = model?.spec_sum_amt;

                this.VipPayListEditDialogModel.DisAmt = model?.discount_sum_amt;

                this.VipPayListEditDialogModel.TotalAmt = model?.total_amt;

                // Coupons can be deleted only when can_delete_coupon is exactly "1".
                this.VipPayListEditDialogModel.IsCoupon = model?.can_delete_coupon == "1" ? true : false;

                // Removes only the first row whose PayNo is missing from the server list, then
                // stops; if two methods disappear in one response, one of them stays until the
                // next refresh.
                for (var i = 0; i < this.VipPayListEditDialogModel.PayList.Count; i++)
                {
                    var payParent = this.VipPayListEditDialogModel.PayList[i];
                    if (model.pays.Where(x => x.pay_no == payParent.PayNo).FirstOrDefault() == null)
                    {
                        this.VipPayListEditDialogModel.PayList.RemoveAt(i);

                        var lastPay = this.VipPayListEditDialogModel.PayList.LastOrDefault();
                        if (lastPay != null)
                        {
                            // The last remaining row is marked as selected so that a row is still
                            // in edit after the removal.
                            lastPay.IsEdit = true;
                        }
                        // Indexes are renumbered to 0..n-1 because Page finds neighbours by Index
                        // plus or minus one, and a gap would stop paging at the removed row.
                        for (int j = 0; j < this.VipPayListEditDialogModel.PayList.Count; j++)
                        {
                            this.VipPayListEditDialogModel.PayList[j].Index = j;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike RefreshData, clears and rebuilds the list in server order, so Index equals
        /// position and every IsEdit flag is lost; Del restores the selection afterwards.
        /// </summary>
        private void RefreshDataNew(object obj)
        {
            if (obj is PayVipResultModel model)
            {
                this.VipPayListEditDialogModel.PayList.Clear();
                for (int i = 0; i < model.pays.Count; i++)
                {
                    var payChild = model.pays[i];
                    var payAdd = new PayVipPayDetailModel();
                    payAdd.Index = i;
                    payAdd.Row = int.Parse(payChild.row);
                    payAdd.PayNo = payChild.pay_no;
                    payAdd.PayName = payChild.pay_name;
                    payAdd.PayAmt = payChild.pay_amt;
                    payAdd.SrcPayAmt = payChild.pay_amt;
                    payAdd.PayBalance = payChild.pay_balance;
                    payAdd.Disable = payChild.disable;
                    payAdd.PayBalanceDesc = payChild.pay_balance_desc;
                    payAdd.ErrMsg = "";
                    this.VipPayListEditDialogModel.PayList.Add(payAdd);
                }

                this.VipPayListEditDialogModel.SumAmt = model?.sum_amt;

                this.VipPayListEditDialogModel.SpecSumAmt = model?.spec_sum_amt;

                this.VipPayListEditDialogModel.DisAmt = model?.discount_sum_amt;

                this.VipPayListEditDialogModel.TotalAmt = model?.total_amt;

                this.VipPayListEditDialogModel.IsCoupon = model?.can_delete_coupon == "1" ? true : false;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void Del()
        {
            // Acts on the first row marked IsEdit; nothing happens when no row is selected.
            var selectPay = this.VipPayListEditDialogModel.PayList.FirstOrDefault(x => x.IsEdit == true);
            if (selectPay != null)
            {
                // A row with Disable "1" is removed on the server with operate "500" and its row
                // number. Any other row is treated as deleted by setting its amount to zero and
                // saving it.
                if (!string.IsNullOrEmpty(selectPay.Disable) && selectPay.Disable == "1")
                {
                    var model = new PayVipModel();
                    model.token = GlobalClass.User.Token;
                    model.vip_no = this.vipNo;
                    model.scene = this.scene;
                    if (this.scene == "4") model.scene = "2";
                    model.operate = "500";
                    model.row = selectPay.Row.ToString();
                    var result = dataService.PayVip(model);
                    if (result != null)
                    {
                        if (result.Code == CodeType.Success)
                        {
                            if (this.VipPayListEditDialogModel.PayList.Where(x => x.PayNo == selectPay.PayNo).FirstOrDefault() != null)
                            {
                                // The PayNo is kept before RefreshDataNew replaces every row
                                // object, so the same method can be selected again afterwards.
                                var payNo = selectPay.PayNo;// 待删除的支付方式payno
                                RefreshDataNew(result.Data);
                                //通知弹窗刷新优惠券
                                eventAggregator.GetEvent<ShowCouponsEvents>().Publish(new object[] { result.Data.vip, model.scene, true, false, true });
                                //更新选择的支付方式
                                var isExistPayNo = this.VipPayListEditDialogModel.PayList.Where(x => x.PayNo == payNo).FirstOrDefault();
                                // The deleted method is selected again if the server still returns
                                // it; otherwise the first row is selected; an empty list leaves
                                // nothing selected.
                                if (isExistPayNo != null)
                                {
                                    isExistPayNo.IsEdit = true;
                                }
                                else if (this.VipPayListEditDialogModel.PayList.Count > 0)
                                {
                                    this.VipPayListEditDialogModel.PayList.FirstOrDefault().IsEdit = true;
                                }
                                if (this.VipPayListEditDialogModel.PayList.Count > 0)
                                {
                                    Action action = () =>
                                    {
                                        CurrentDialog.ChoseItem();
                                    };
                                    // Queued at Render priority instead of called directly, so the
                                    // view's ChoseItem runs after the dispatcher has processed the
                                    // rebuilt list.
                                    CurrentDialog.Dispatcher.BeginInvoke(action, DispatcherPriority.Render);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Save("") sends the zero amount with operate "400"; the empty direction makes
                    // Page leave the selection on this row.
                    selectPay.PayAmt = "0";
                    this.Save("");
                }
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void Cancel()
        {
            //关闭
            eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.TopWindowShowCouponsCancelPayBtn.ToString());
            // The close waits 500 ms on a background task and is then raised on the UI thread,
            // which gives the handlers of the event just published time to run first. The result
            // is ButtonResult.No plus the isrefreshpaylist flag.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(500).Wait();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters($"isrefreshpaylist={this.isRefreshPayList}")));
                });
            });
        }

        /// <summary>
        /// 支付
        /// </summary>
        private void Pay()
        {
            PayEnter();
        }

        /// <summary>
        /// isVerifiedPsw is "0" on the first attempt and "1" when it is resubmitted after the
        /// password dialog returns OK.
        /// </summary>
        private void PayEnter(string isVerifiedPsw = "0")
        {
            var model = new PayVipModel();
            model.token = GlobalClass.User.Token;
            model.scene = this.scene;
            if (this.scene == "4") model.scene = "2";
            model.operate = "200";
            model.vip_no = this.vipNo;
            model.is_verified_password = isVerifiedPsw;
            List<PayDetailModel> paylist = new List<PayDetailModel>();

            // Every row is sent with its current amount, including rows set to zero, so the server
            // receives the whole split.
            foreach (var item in VipPayListEditDialogModel.PayList)
            {
                paylist.Add(new PayDetailModel
                {
                    pay_no = item.PayNo,
                    pay_amt = item.PayAmt,
                });
            }
            var tem = new PayParamModel()
            {
                pays = paylist,
                oupon_ids = "",
                vip_no = model.vip_no
            };
            // The pays list travels as a JSON string inside param, with an empty coupon id field
            // and the member number repeated.
            model.param = JsonConvert.SerializeObject(tem);
            var result = this.dataService.PayVipEnter(model);
            // A null response falls through to the failure tip.
            if (result?.Code == CodeType.Success)
            {
                this.eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                var t = JsonConvert.SerializeObject(result);
                // The dialog parameter strings here use "&" to separate pairs, so "&" and "%"
                // inside the JSON are replaced with "~#" and "`#"; the receiver has to reverse
                // both before parsing.
                t = t.Replace("&", "~#").Replace("%", "`#");
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={t}")));
            }
            else if (result?.Code == CodeType.LockVIP)
            {
                logger.Info($"VipPayList校验密码场景值：{this.scene}");
                // A locked member card opens the password dialog asynchronously at Background
                // priority; only an OK result resubmits the payment, and any other result leaves
                // this dialog open.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //吊起锁卡弹窗
                    dialogService.Show(nameof(VipPayPwdView), new DialogParameters($"amt={this.VipPayListEditDialogModel.TotalAmt}&vipno={this.vipNo}&scene_str={this.scene}"), (dr) =>
                    {
                        if (dr.Result == ButtonResult.OK)
                        {
                            PayEnter("1");
                        }
                    });
                }), DispatcherPriority.Background, null);
            }
            else if (result?.Code == CodeType.AccountEnough)
            {
                // Each prompt text comes from the response data and falls back to built-in default
                // labels when the server leaves it empty.
                var title = string.IsNullOrEmpty(result.Data?.title) ? "提示" : result.Data?.title;
                var message = string.IsNullOrEmpty(result.Data?.Message) ? result.Message : result.Data?.Message;
                var Ok = string.IsNullOrEmpty(result.Data?.Ok) ? "会员充值" : result.Data?.Ok;
                var Cancel_Text = string.IsNullOrEmpty(result.Data?.Cancel_Text) ? "会员支付" : result.Data?.Cancel_Text;

                // Recharge path. It marks the list for refresh, runs the authorisation and
                // recharge dialogs, and then closes this dialog through Cancel whatever the
                // recharge outcome was, returning that outcome to the prompt.
                var ok_action = new Func<bool>(() =>
                {
                    //充值
                    this.isRefreshPayList = true;
                    string vipNoNew = result.Data?.vip_no;
                    string vipClsNo = result.Data?.VipClsNo;
                    var success = GoToRecharge(vipNoNew, vipClsNo);

                    this.Cancel();

                    return success;
                });
                // Full-payment path. It requests OrderFullPay, shows a tip if that fails, and then
                // resubmits the payment with the same password flag in either case.
                var cancel_action = new Func<bool>(() =>
                {
                    this.isRefreshPayList = true;

                    //发起全额核销
                    var request_model = new FullPayModel(GlobalClass.User.Token);
                    var response = dataService.OrderFullPay(request_model);
                    if (response?.Code != K.Model.Responses.CodeType.Success)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={M.Lang.label_pay_fail}&message={response?.Message}&text={M.Lang.bt_understand}"));
                        logger?.Info($"会员全额支付失败:{response?.Message}结束");
                    }
                    this.PayEnter(isVerifiedPsw);
                    return true;
                });
                // Two buttons are shown only when the server supplies the recharge label;
                // otherwise a single button runs the full-payment path.
                if (!string.IsNullOrEmpty(result.Data?.Ok))
                {
                    var param = new ShowMessageParam(title, message, Ok, Cancel_Text, null, QuickKey.NewF1(), true, false);
                    param.AddFunc(ShowMessageFuncEnum.Ok, ok_action);
                    param.AddFunc(ShowMessageFuncEnum.Cancel, cancel_action);
                    this.ShowMessage(param);
                }
                else
                {
                    var param = new ShowMessageParam(title, message, Cancel_Text, QuickKey.NewF1(), true, true);
                    param.AddFunc(ShowMessageFuncEnum.Save, cancel_action);
                    this.ShowMessage(param);
                }
            }
            else
            {
                // Strips the "{!}" marker from the server message before it is shown; a null
                // response shows the tip without a message.
                var message = result?.Message?.Replace("{!}", "");
                this.dialogService.Show("TipsDialog", new DialogParameters($"icontype=warn&title={M.Lang.label_pay_fail}&message={message}&text={M.Lang.bt_understand}"));
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save(string str)
        {
            //获取当前
            var paraModel = new PayVipModel();
            // Operate "400" updates the amount of one row, identified by its row number.
            paraModel.token = GlobalClass.User.Token;
            paraModel.vip_no = this.vipNo;
            paraModel.scene = this.scene;
            if (this.scene == "4") paraModel.scene = "2";
            paraModel.operate = "400";
            var selectPay = this.VipPayListEditDialogModel.PayList.FirstOrDefault(x => x.IsEdit == true);
            if (selectPay == null)
                return;
            // The amounts are compared as strings, so an unchanged amount sends no request and
            // only moves the selection and clears the row's error. A value such as "5.0" against
            // "5" still counts as changed.
            if (selectPay.SrcPayAmt == selectPay.PayAmt)
            {
                this.Page(selectPay.Index, str);
                selectPay.ErrMsg = string.Empty;
                return;
            }
            paraModel.row = selectPay.Row.ToString();
            paraModel.amount = selectPay.PayAmt;
            // On success, RefreshData merges the server's recalculated rows, and then Page uses
            // the row's Index as read after the merge.
            var result = dataService.PayVip(paraModel);
            if (result != null)
            {
                if (result.Code == K.Model.Responses.CodeType.Success)
                {
                    this.RefreshData(result.Data);
                    this.Page(selectPay.Index, str);
                    return;
                }
            }
            // On failure the row keeps the amount the user typed and shows the server message; a
            // null response sets ErrMsg to null.
            selectPay.ErrMsg = result?.Message;
        }

        /// <summary>
        /// 分页
        /// </summary>
        /// <param name="index">下标</param>
        /// <param name="str">分页动作 up 上  down 下</param>
        private void Page(int index, string str)
        {
            // Neighbours are found by Index, not by list position. At either end no neighbour
            // exists, so nothing changes; for example, "up" from Index 0 looks for -1 and leaves
            // row 0 selected.
            if (str == "up")
            {
                var selectPayUp = this.VipPayListEditDialogModel.PayList.Where(x => x.Index == (index - 1)).FirstOrDefault();
                if (selectPayUp != null)
                {
                    // All flags are cleared before the neighbour is set, so after a page move
                    // exactly one row is in edit.
                    this.VipPayListEditDialogModel.PayList.ForEach(x => { x.IsEdit = false; });
                    selectPayUp.IsEdit = true;
                }
            }
            else if (str == "down")
            {
                var selectPayDown = this.VipPayListEditDialogModel.PayList.Where(x => x.Index == (index + 1)).FirstOrDefault();
                if (selectPayDown != null)
                {
                    this.VipPayListEditDialogModel.PayList.ForEach(x => { x.IsEdit = false; });
                    selectPayDown.IsEdit = true;
                }
            }
        }

        #region 对话框事件
        /// <summary>
        /// 当对话框关闭时触发。（忽略）
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// 当对话框关闭之后。（忽略）
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// 当对话框打开时。
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Parameter keys differ in case ("vipNo" but "vippaymode"), so callers must match each
            // key exactly as written here.
            this.vipNo = parameters.GetValue<string>("vipNo");

            this.scene = parameters.GetValue<string>("scene");

            this.vipPayMode = parameters.GetValue<string>("vippaymode");

            this.isReturn = parameters.GetValue<bool>("isreturn");

            this.vipPayPwd = parameters.GetValue<string>("vippaypwd");

            // Only "~#" is turned back into "&" before the JSON is parsed; "`#" is left as it is.
            string t = parameters.GetValue<string>("value").Replace("~#", "&");
            var model = JsonConvert.DeserializeObject<PayVipResultModel>(t);
            // PayList starts empty, so this first merge adds every server row with indexes 0..n-1
            // in server order.
            RefreshData(model);
        }

        #endregion
        /// <summary>
        /// 前往充值
        /// </summary>
        /// <returns></returns>
        private bool GoToRecharge(string vipNo, string vipClsNo)
        {
            // Null values become empty strings so that the recharge parameter string does not
            // contain the text of a null.
            vipNo = vipNo ?? "";
            vipClsNo = vipClsNo ?? "";
            bool isRechargeSuccess = false;
            var userPower = GetUserPowerAuthority("vip_amount");
            // operate "0" means authorisation is required. If the power lookup fails (null), the
            // recharge does not proceed.
            bool isAuth = (userPower != null && userPower.operate != "0");//是否免授权操作标志
            // Operate "0" requires an authorisation code dialog. isAuth and isRechargeSuccess are
            // read right after each ShowDialog call returns, so they change only if the callback
            // has run by that point.
            if (userPower?.operate == "0")
            {
                //吊起授权码界面
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=vip_amount&name=" + userPower?.auth_name), drs =>
                {
                    if (drs.Result == ButtonResult.Yes)//确定
                    {
                        //授权成功，设置为true
                        isAuth = true;
                    }
                });
            }
            if (!isAuth)//授权失败，返回
            {
                return false;
            }
            // The recharge dialog is opened in full-pay mode for the member and class returned by
            // the server; only an OK result counts as success.
            dialogService.ShowDialog(nameof(Views.Dialogs.RechargeView), new DialogParameters($"value={vipNo}&categoryno={vipClsNo}&isVipFullPay=true"), re =>
            {
                if (re.Result == ButtonResult.OK)
                {
                    isRechargeSuccess = true;
                }
            });
            return isRechargeSuccess;
        }

        /// <summary>
        /// 获取授权配置
        /// </summary>
        private UserPowerModel GetUserPowerAuthority(string operate_type)
        {
            // Returns null for a null response or any code other than Success; GoToRecharge then
            // treats the user as not authorised.
            UserPowerModel result = null;
            var response = this.dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (response != null && response.Code == CodeType.Success)
            {
                result = response?.Data;
            }
            return result;
        }
    }
}
