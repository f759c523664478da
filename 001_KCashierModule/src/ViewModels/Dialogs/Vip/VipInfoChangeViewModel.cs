/*
 * Runs the member card refund dialog. LoadData sets layout values and opens the member query
 * dialog through ShowQueryPage. The query result's member JSON is copied into DataModel.Vip by
 * ShowVipInfo, and ShowPageData then prepares the refund inputs and button. Ok sends the refund
 * request on a background task and applies the returned balances on the UI thread. It then
 * switches to the result layout with UpdateUI, prints the receipt and resets the IC card.
 * ClearChangeData returns to the empty state and reopens the query, so one dialog can serve
 * several refunds in a row.
 */
using System;
using System.Threading.Tasks;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.Controls;
using K.Controls.Controls;
using K.Controls.Properties;
using J.Core.Commands;
using K.Core.Common;
using J.Core.Ioc;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using J.Wpf.Services.Dialogs;
using System.Windows;
using Newtonsoft.Json;
using CardVipInfo = K.CashierModule.Models.Dialogs.ChangeICCard.CardVipInfo;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    /// <summary>
    /// 会员退卡界面
    /// </summary>
    public class VipInfoChangeViewModel : BaseViewModel, IDialogAware
    {

        #region Property

        /// <summary>
        /// Fixed dialog title required by IDialogAware.
        /// </summary>
        public string Title
        {
            get
            {
                return "退卡";
            }
        }

        /// <summary>
        /// 是否显示查询页面
        /// </summary>
        public bool isShowQueryPage { get; set; } = true;

        /// <summary>
        /// 展示的页面类型
        /// 【迁卡-MigrationCard、充值-Recharge、退卡-RefundCard】
        /// </summary>
        public string ShowDialogType { get; set; } = ShowPageType.RefundCard.ToString();

        /// <summary>
        /// Becomes "10" once ShowPageData prepares the refund page.
        /// </summary>
        string _scene = "0";
        /// <summary>
        /// Sum of recharge balance and e-change, computed in ShowPageData and used as the upper
        /// bound in CheckTotalAmt.
        /// </summary>
        public decimal TotalAmt = 0;
        /// <summary>
        /// 1:IC卡标识
        /// </summary>
        string is_iccard = string.Empty;

        /// <summary>
        /// Default query dialog texts; ShowQueryPage replaces both with the physical card texts
        /// when PosVipType is "1", and they are never restored afterwards.
        /// </summary>
        string _titleStr = Lang.label_member_search;
        string _queryMaskTxt = Lang.tip_member_search;

        #endregion

        #region Services

        /// <summary>
        /// Resolved once in the constructor and shared by every command handler.
        /// </summary>
        ICardDeviceService cardService;
        IDataService dataService;
        IDialogService dialogService;
        #endregion

        #region CommandAction

        /// <summary>
        /// Raised with a null result by Close, which is how the dialog host is asked to close this
        /// dialog.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #endregion

        #region Method

        /// <summary>
        /// Command properties bound by the view; the constructor assigns each one its handler.
        /// </summary>
        public DelegateCommand LoadDataCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ChangeCommand { get; set; }
        public DelegateCommand RefundCardCommand { get; set; }
        public DelegateCommand CompleteCommand { get; set; }
        public DelegateCommand ReprintCommand { get; set; }
        #endregion

        #region Model

        /// <summary>
        /// 退卡DataModel
        /// </summary>
        public VipInfoChangeModel DataModel { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// 入口服务
        /// </summary>
        public VipInfoChangeViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            // RefundCardCommand runs Ok, CompleteCommand runs ClearChangeData, and ChangeCommand
            // runs Change, so the button names differ from the handlers they invoke.
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new VipInfoChangeModel();
            LoadDataCommand = new DelegateCommand(LoadData);
            CloseCommand = new DelegateCommand(Close);
            ChangeCommand = new DelegateCommand(Change);
            RefundCardCommand = new DelegateCommand(Ok);
            CompleteCommand = new DelegateCommand(ClearChangeData);
            ReprintCommand = new DelegateCommand(RePrint);
        }
        #endregion

        #region OperateEvents

        /// <summary>
        /// 初始化。
        /// </summary>
        private void LoadData()
        {
            // Uses a 16-pixel top margin on 1920x1080 screens and 12 pixels otherwise.
            if (!AutoControl.Is1920x1080())
            {
                DataModel.VipMargin = new Thickness(0, 12, 0, 0);
            }
            else
            {
                DataModel.VipMargin = new Thickness(0, 16, 0, 0);
            }
            // Only zh and en set the success icon; any other language leaves OperSuccessIcon at
            // its previous value.
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    DataModel.OperSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();
                    break;
                case Langs.en:
                    DataModel.OperSuccessIcon = Application.Current.Resources["OperSuccessEnlishIcon"].ToString();
                    break;
            }
            // isShowQueryPage comes from OnDialogOpened; when it is false the dialog opens without
            // the query step.
            if (isShowQueryPage)
            {
                //退卡，默认显示退卡查询页面
                ShowQueryPage(ShowPageType.RefundCard.ToString());
            }
        }

        /// <summary>
        /// 换卡，IC卡读取
        /// </summary>
        private void Change()
        {
            // Passes isChange true, so cancelling this query keeps the current page instead of
            // closing the whole dialog.
            ShowQueryPage(ShowPageType.RefundCard.ToString(), true);
        }

        /// <summary>
        /// 点击OK回车。
        /// </summary>
        public void Ok()
        {
            string msg = string.Empty;
            // The wait indicator is shown before the request and cleared on the UI thread once the
            // response arrives.
            DataModel.IsShowWait = true;
            if (ShowDialogType == ShowPageType.RefundCard.ToString())
            {
                CheckTotalAmt();
                // balance comes from the first amount input and e_change from the second;
                // is_refund_vip is "1" only when the unbind toggle is checked.
                var model = new RefundCardVIPModel
                {
                    token = GlobalClass.User.Token,
                    vip_no = DataModel.Vip.Vip_no,
                    balance = DataModel.DataTxtInput,//充值余额
                    e_change = DataModel.QueryTxtInput,
                    is_refund_vip = DataModel.RefundCardVipBtnCheck ? "1" : "0",
                };

                // The service call runs on a thread-pool task, and all DataModel changes are
                // marshalled back through Dispatcher.Invoke because the model is bound to the
                // view.
                Task.Factory.StartNew(() =>
                {
                    var result = dataService.RefundCardVipData(model);
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DataModel.IsShowWait = false;
                        if (result != null && result.Code == CodeType.Success)
                        {
                            // Each org_ value replaces the displayed balance only when it is
                            // non-empty; otherwise the previous value stays on screen.
                            DataModel.Vip.Balance = !string.IsNullOrEmpty(result?.Data?.org_account_balance) ? result?.Data?.org_account_balance : DataModel.Vip.Balance;
                            DataModel.Vip.E_Change = !string.IsNullOrEmpty(result?.Data?.org_e_change_balance) ? result?.Data?.org_e_change_balance : DataModel.Vip.E_Change;
                            DataModel.Vip.Gift_balance = !string.IsNullOrEmpty(result?.Data?.org_gift_balance) ? result?.Data?.org_gift_balance : DataModel.Vip.Gift_balance;
                            DataModel.Vip.Recharge_balance = !string.IsNullOrEmpty(result?.Data?.org_recharge_balance) ? result?.Data?.org_recharge_balance : DataModel.Vip.Recharge_balance;
                            DataModel.Vip.Integral = !string.IsNullOrEmpty(result?.Data?.org_integral) ? result?.Data?.org_integral : DataModel.Vip.Integral;

                            // In physical-card mode with the unbind toggle shown but unchecked,
                            // the inputs are zeroed only when Refund_vip is "2". In physical-card
                            // mode otherwise, the inputs are refilled from the updated balances,
                            // with an empty E_Change shown as "0.00".
                            if (GlobalClass.PosVipType == "1" && DataModel.IsShowRefundCardVipBtn && !DataModel.RefundCardVipBtnCheck)
                            {
                                //服务器端限制退绑定的会员充值余额全退
                                if (DataModel.Vip.Refund_vip == "2")
                                {
                                    DataModel.DataTxtInput = "0.00";
                                    DataModel.QueryTxtInput = "0.00";
                                }

                            }
                            else if (GlobalClass.PosVipType == "1")
                            {
                                DataModel.DataTxtInput = DataModel.Vip.Recharge_balance;
                                DataModel.QueryTxtInput = string.IsNullOrEmpty(DataModel.Vip.E_Change) ? "0.00" : DataModel.Vip.E_Change;
                            }
                            // Switches to the result layout before printing and resetting the
                            // card, so the screen updates even if those later steps take time.
                            UpdateUI();
                            //当小票信息不为空时，打印
                            if (!string.IsNullOrEmpty(result.Data.prints.ToString()) && Convert.ToString(result.Data.prints) != "[]")
                            {
                                containerExtension.Resolve<Print>().PrintRefundCardOrder(result.Data.prints);
                            }

                            // 清除IC卡数据
                            if (is_iccard == "2" || DataModel.Vip.Is_iccard == "1")
                            {
                                cardService.RestCard();
                            }

                            // 清除数据失败，管理员权限提示
                            if (!string.IsNullOrEmpty(msg))
                            {
                                logger?.Info("ERP退卡成功，IC卡清除数据失败");
                            }
                        }
                        else
                        {
                            // On failure the server message is shown in a TipsDialog; a null
                            // result leaves the message empty.
                            dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_card}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"));
                        }
                    }));
                });
            }
        }

        /// <summary>
        /// 清除换卡数据
        /// </summary>
        public void ClearChangeData()
        {
            // Restores the pre-query state: a blank member, the change button visible, the unbind
            // toggle hidden and empty inputs. It then reopens the query for the next refund.
            DataModel.Vip = new CardVipInfo();
            DataModel.IsComplete = false;
            DataModel.IsShowChangeBtn = true;
            DataModel.IsShowRefundCardVipBtn = false;
            DataModel.TipMsg = "";
            DataModel.DataTxtInput = "";
            DataModel.QueryTxtInput = "";
            DataModel.TxtInput = "";
            DataModel.BtnText = Lang.label_return_card;
            // Puts back the inactive button colours that ShowPageData replaced with the active
            // ones.
            DataModel.EnterBackBrush = Application.Current.Resources["BlockSecondBackBrush"].ToString();
            DataModel.EnterForBrush = Application.Current.Resources["CommonDescBrush"].ToString();
            ShowQueryPage(ShowPageType.RefundCard.ToString());
        }

        /// <summary>
        /// 小票重打
        /// </summary>
        private void RePrint()
        {
            // Only the refund page type reprints; any other ShowDialogType does nothing.
            if (ShowDialogType == ShowPageType.RefundCard.ToString())
            {
                // An empty order_id with reprint_type "1" is sent, and the call runs synchronously
                // on the calling thread.
                var model = new ReprintRefundCardOrderModel
                {
                    token = GlobalClass.User.Token,
                    order_id = "",
                    reprint_type = "1",
                };
                var result = dataService.ReprintRefundCardOrder(model);
                if (result != null && result.Code == CodeType.Success)
                {
                    containerExtension.Resolve<Print>().ReprintRefundCardOrder(result.Data);
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_return_card}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"));
                }
            }
        }

        /// <summary>
        /// 展示查询页面
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isChange">是否是换卡</param>
        void ShowQueryPage(string type, bool isChange = false)
        {
            if (GlobalClass.PosVipType == "1")
            {
                _titleStr = Lang.label_physical_card_query;
                _queryMaskTxt = Lang.tip_physical_card_number;
            }
            // Opens QueryVIPSmallView with its title, type and mask text, plus isshowlistdata
            // true; the callback runs when that dialog closes.
            dialogService.ShowDialog(typeof(QueryVIPSmallView).Name, new DialogParameters($"title={_titleStr}&type={type}&queryMaskTxt={_queryMaskTxt}&isshowlistdata=true"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    //保存查询输入的数据
                    var queryTxt = dr.Parameters.GetValue<string>("queryTxt");
                    var rawJsonVip = dr.Parameters.GetValue<string>("jsonvip");
                    // The raw member JSON passes through
                    // CommHelper.ReplaceOrRestoreExceptionString with false before it is parsed; a
                    // missing value stays null.
                    var jsonvip = rawJsonVip == null ? null : CommHelper.ReplaceOrRestoreExceptionString(rawJsonVip, false);
                    // Stored for Ok, which resets the IC card when this is "2".
                    is_iccard = dr.Parameters.GetValue<string>("is_iccard");
                    // Fills DataModel.Vip before ShowPageData runs, because ShowPageData reads the
                    // refund flags and balances from it.
                    ShowVipInfo(jsonvip);
                    DataModel.TxtInput = queryTxt;
                    if (ShowDialogType == ShowPageType.RefundCard.ToString())
                    {
                        ShowPageData();
                    }
                }
                else
                {
                    //换卡选择关闭窗口请求点击取消按钮
                    if (!isChange)
                    {
                        Close();
                    }
                }
            });
        }

        /// <summary>
        /// 展示退值界面所需数据
        /// </summary>
        void ShowPageData()
        {
            _scene = "10";
            DataModel.Title = Lang.label_return_card;
            DataModel.TextStr = Lang.label_card_return_details;

            // IsOpenVirtualKeyboard decides whether the on-screen keyboard is shown.
            if (IsOpenVirtualKeyboard)
            {
                DataModel.IsShowKeyBoard = true;
            }

            DataModel.IsInputChinaText = false;
            DataModel.RegexStr = "";
            // In physical-card mode, an empty or "0" Refund_vip hides the unbind toggle. A value
            // of "2" shows it checked and enabled, and any other value shows it unchecked and
            // disabled. The keyboard is hidden, the server's Refund_msg is shown, and Chinese text
            // input is allowed.
            if (GlobalClass.PosVipType == "1")
            {
                //验证退充值，条件
                //1未绑定，可以选择退卡
                //2绑定的，只退偿还金
                if (string.IsNullOrEmpty(DataModel.Vip.Refund_vip) || DataModel.Vip.Refund_vip == "0")
                {
                    DataModel.IsShowRefundCardVipBtn = false;
                }
                else
                {
                    DataModel.IsShowRefundCardVipBtn = true;
                    if (DataModel.Vip.Refund_vip == "2")
                    {
                        DataModel.IsEnableRefunVip = true;
                        DataModel.RefundCardVipBtnCheck = true;
                    }
                    else
                    {
                        DataModel.IsEnableRefunVip = false;
                        DataModel.RefundCardVipBtnCheck = false;
                    }
                }
                DataModel.IsShowKeyBoard = false;
                DataModel.TipMsg = DataModel.Vip.Refund_msg;
                DataModel.IsInputChinaText = true;
            }
            else
            {
                if (IsOpenVirtualKeyboard)
                {
                    DataModel.IsShowKeyBoard = true;
                }
            }
            // When both refund fields hold the literal "不可退", the button offers a card-only refund
            // and the inputs display those strings. RegexStr stays empty, so no amount pattern is
            // applied.
            if (GlobalClass.PosVipType == "1" && DataModel.Vip.Refund_e_balance == "不可退"
                 && DataModel.Vip.Refund_recharge_balance == "不可退")
            {
                DataModel.BtnText = Lang.bt_return_only_card + " ";
                DataModel.DataTxtInput = DataModel.Vip.Refund_recharge_balance;
                DataModel.QueryTxtInput = DataModel.Vip.Refund_e_balance;
            }
            else
            {
                // Accepts 0 or up to five digits without a leading zero, optionally followed by a
                // dot or up to two decimals. For example, "12345.67" and "5." pass, while "012"
                // and "123456" fail.
                DataModel.RegexStr = @"^([1-9]\d{0,4}|0)([.]?|(\.\d{1,2})?)$";
                DataModel.DataTxtInput = DataModel.Vip.Recharge_balance;
                DataModel.QueryTxtInput = string.IsNullOrEmpty(DataModel.Vip.E_Change) ? "0" : DataModel.Vip.E_Change;
                // Unparsable balances count as 0. For example, "50.00" plus "12.5" gives TotalAmt
                // 62.50, and the button reads the currency symbol, then "62.50", then the refund
                // label.
                _ = decimal.TryParse(DataModel.Vip.Recharge_balance, out decimal rechargeNum);
                _ = decimal.TryParse(DataModel.Vip.E_Change, out decimal exchange);
                TotalAmt = rechargeNum + exchange;
                DataModel.BtnText = GlobalClass.CurrencySymbol + TotalAmt.ToString() + " " + Lang.label_return_card + " ";
            }

            DataModel.EnterBackBrush = Application.Current.Resources["MainBtnBackBrush"].ToString();
            DataModel.EnterForBrush = Application.Current.Resources["CommonWhiteBrush"].ToString();
            // Shortcut key labels are looked up in QuickDic, which is inherited from the base view
            // model.
            DataModel.Quickey1 = QuickDic["VipInfoChangeView_RechargeBalance"];
            DataModel.Quickey2 = QuickDic["VipInfoChangeView_EChange"];

            // IsEnableRead briefly holds the config flag and is then inverted. A value of "1"
            // makes the amounts read-only and hides both shortcut keys; any other value leaves
            // them editable with the shortcuts shown.
            DataModel.IsEnableRead = GlobalClass.Config.is_not_edit_vip_refund_card == "1";
            if (DataModel.IsEnableRead)
            {
                DataModel.IsEnableRead = false;
                DataModel.IsShowQuickey1 = false;
                DataModel.IsShowQuickey2 = false;
            }
            else
            {
                DataModel.IsEnableRead = true;
                DataModel.IsShowQuickey1 = true;
                DataModel.IsShowQuickey2 = true;
            }
        }

        /// <summary>
        /// 展示会员相关信息
        /// </summary>
        /// <param name="jsondata"></param>
        void ShowVipInfo(string jsondata)
        {
            // Null or empty JSON leaves DataModel.Vip unchanged, so the previous member's values
            // remain.
            if (string.IsNullOrEmpty(jsondata))
            {
                return;
            }
            var memberInfoModel = JsonConvert.DeserializeObject<QueryVip>(jsondata);

            if (memberInfoModel != null)
            {
                DataModel.Vip.Category_name = memberInfoModel.CategoryName;
                DataModel.Vip.Name = memberInfoModel.Name;
                DataModel.Vip.Telephone = memberInfoModel.Telephone;
                DataModel.Vip.Card_number = memberInfoModel.CardNumber;
                DataModel.Vip.Vip_no = memberInfoModel.VipNo;
                // Every "--" in the four balance strings becomes "0.00", so a placeholder "--"
                // displays as "0.00".
                DataModel.Vip.Balance = memberInfoModel.AccountBalance.Replace("--", "0.00");
                DataModel.Vip.Gift_balance = memberInfoModel.GiftBalance.Replace("--", "0.00");
                DataModel.Vip.Recharge_balance = memberInfoModel.RechargeBalance.Replace("--", "0.00");
                DataModel.Vip.E_Change = memberInfoModel.EChange.Replace("--", "0.00");
                DataModel.Vip.Refund_recharge_balance = memberInfoModel.Refund_recharge_balance;
                DataModel.Vip.Refund_e_balance = memberInfoModel.Refund_e_balance;
                DataModel.Vip.Coupon_num = memberInfoModel.Coupon_num;
                DataModel.Vip.Integral = memberInfoModel.Integral;
                DataModel.Vip.Preferential = memberInfoModel.PreferentialStr;
                // Splits the comma-separated extra preferentials into a list; a null value gives
                // an empty list.
                DataModel.Vip.Preferential_ext = new System.Collections.Generic.List<string>(memberInfoModel.Preferential_ext?.Split(',') ?? new string[0]);
                DataModel.Vip.Is_iccard = memberInfoModel.Is_iccard;
                DataModel.Vip.Refund_vip = memberInfoModel.Refund_vip;
                DataModel.Vip.Refund_msg = memberInfoModel.Refund_msg;
                DataModel.Vip.Expiration_time = memberInfoModel.ExpirationTime;
                // Clears IsFrist once a member has been loaded.
                DataModel.IsFrist = false;
            }
        }

        /// <summary>
        /// Returns true when recharge balance plus e-change, read from DataModel.Vip and not from
        /// the inputs, lies between 0 and TotalAmt. With unchanged balances of 50.00 and 12.5, the
        /// sum 62.50 equals TotalAmt and the result is true.
        /// </summary>
        private bool CheckTotalAmt()
        {
            var flag = true;
            _ = decimal.TryParse(DataModel.Vip.Recharge_balance, out decimal rechargeNum);
            _ = decimal.TryParse(DataModel.Vip.E_Change, out decimal exchange);
            if (rechargeNum + exchange > TotalAmt || rechargeNum + exchange < 0)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 退卡完成后更改UI界面，描绘成结果布局
        /// </summary>
        public void UpdateUI()
        {
            // Locks every input and shortcut and hides the keyboard and change button, so the
            // result can't be edited until ClearChangeData runs.
            DataModel.IsComplete = true;
            DataModel.IsShowChangeBtn = false;
            DataModel.BtnText = Lang.bt_continue_operation;
            DataModel.IsShowKeyBoard = false;
            DataModel.IsEnableRead = false;
            DataModel.IsShowQuickey1 = false;
            DataModel.IsShowQuickey2 = false;
            DataModel.IsInputChinaText = false;
            DataModel.IsEnableRefunVip = false;
            DataModel.TipMsg = "";
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Passes a null dialog result, so callers see no ButtonResult.
            RequestClose?.Invoke(null);
        }



        /// <summary>
        /// Closing is never blocked, even while a refund request is running.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Overwrites the field defaults (true and RefundCard) with the caller's values, so
        /// LoadData and Ok see those values only if this runs first.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            isShowQueryPage = parameters.GetValue<bool>("isshowquerypage");
            ShowDialogType = parameters.GetValue<string>("showdialogtype");
        }

        #endregion
    }
}
