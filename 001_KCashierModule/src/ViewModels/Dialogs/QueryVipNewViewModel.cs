/*
 * Looks up members by the entered text, lists the matches and hands the chosen one back to whoever
 * opened the dialog. OnDialogOpened sets Scene, Code, IsQuery and Code_type on the shared
 * QueryVipModel, and QueryVip and Ok read them later. QueryVip calls the data service, then on the
 * UI dispatcher rebuilds the bound Vips list through ShowVips, which checks the first entry. A
 * single match can lead to an IC card prompt and a second lookup, then goes straight to Ok. Ok
 * serializes the checked member, or for scene "11" a detail record from GetDetail, and raises
 * RequestClose with a Yes result.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QueryVipModel = K.CashierModule.Models.Dialogs.QueryVipModel;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class QueryVipNewViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Besides being resolved in the constructor, this is used only in OnDialogClosed.
        /// </summary>
        public ICardDeviceService cardService;
        /// <summary>
        /// Holds the query inputs, the member list and the visibility flags that every method here
        /// reads or writes.
        /// </summary>
        public QueryVipModel QueryVipModel { get; set; }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 会员单查询
        /// </summary>
        public DelegateCommand QueryVipCommand { get; set; }
        /// <summary>
        /// 会员单详情
        /// </summary>
        public DelegateCommand<object> VipDetailCommand { get; set; }

        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 选中
        /// </summary>
        public DelegateCommand<object> SelectCommand { get; set; }

        /// <summary>
        /// 流水查询
        /// </summary>
        public DelegateCommand QueryStockCommand { get; set; }

        public string Title => Lang.label_member_search;

        /// <summary>
        /// QueryVipModel is created here, so the methods below can use it without a null check
        /// unless the public setter replaces it.
        /// </summary>
        public QueryVipNewViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            this.dataService = containerExtension.Resolve<IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            QueryVipModel = new QueryVipModel();
            CloseCommand = new DelegateCommand(Close);
            QueryVipCommand = new DelegateCommand(QueryVip);
            OKCommand = new DelegateCommand(Ok);
            SelectCommand = new DelegateCommand<object>(Select);
        }

        public void QueryVip()
        {
            // Empty query text sends no request and leaves the current list and message untouched.
            if (string.IsNullOrEmpty(QueryVipModel.QueryText))
                return;
            QueryVipMModel model = new QueryVipMModel();
            model.code = QueryVipModel.QueryText;
            model.token = GlobalClass.User.Token;
            model.scene = QueryVipModel.Scene;
            model.operate = QueryVipModel.QueryOperator;
            // Only scene "5" sends the code type and sets is_exact to "1".
            if (QueryVipModel.Scene == "5")
            {
                model.code_type = QueryVipModel.Code_type;
                model.is_exact = "1";
            }
            // A manually entered IC amount is sent only when the operator is "2" and the amount is
            // not blank.
            if (QueryVipModel?.QueryOperator == "2" && !string.IsNullOrWhiteSpace(QueryVipModel?.IC_amount))
            {
                model.ic_amount = QueryVipModel.IC_amount;
            }
            // The service call runs on the calling thread; only the list updates below are
            // marshalled to the UI dispatcher.
            Response<QueryVipMDataModel> result = dataService.QueryVipM(model);
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The list is cleared before the result is checked, so a failed lookup leaves an
                // empty list alongside the message set by SetQueryMsg.
                QueryVipModel.Vips.Clear();
                if (result.Code == CodeType.Success)
                {
                    if (result.Data.vips != null && result.Data.vips.Count > 0)
                    {
                        ShowVips(result.Data.vips);
                        // When the de-duplicated list holds exactly one member, the dialog
                        // confirms it at once through Ok. With more members, the user checks one
                        // through SelectCommand and then confirms with OKCommand.
                        if (QueryVipModel.Vips.Count == 1)
                        {
                            try
                            {
                                logger.Info("QueryVipNewViewModel-准备判断是否是IC卡");
                                // The null-conditional chain treats missing ic_card_info as no
                                // card change, so no prompt is shown.
                                if (result.Data?.ic_card_info?.has_card_change == "1")
                                {
                                    // The second lookup runs only if the user answered Yes in the
                                    // prompt.
                                    if (ShowICCardMsg(result.Data.ic_card_info.notify_msg))
                                    {
                                        logger.Info("QueryVipNewViewModel-会员是IC卡，二次调用vip/list接口，传入IC卡金额");
                                        model.ic_amount = result.Data.ic_card_info.ic_sys_money;
                                        // The second lookup reuses the same request with ic_amount
                                        // set to the card's ic_sys_money; when it succeeds, the list
                                        // and the selection are rebuilt from its response.
                                        result = dataService.QueryVipM(model);
                                        // If the second lookup fails or returns no members, the
                                        // list from the first lookup stays and still gets
                                        // confirmed below.
                                        if (result.Code == CodeType.Success && result.Data?.vips != null && result.Data.vips.Count > 0)
                                        {
                                            QueryVipModel.Vips.Clear();
                                            ShowVips(result.Data.vips);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) 
                            { 
                                logger.Info("QueryVipNewViewModel-获取ic_card_info参数发生错误："+ex.Message);
                            }
                            // After a second lookup that returned several members, the first one
                            // is checked and confirmed here without the user choosing.
                            Ok();
                        }
                    }
                    else
                        SetQueryMsg(result.Message); 
                }
                else
                    SetQueryMsg(result.Message); 
            });

        }

        /// <summary>
        /// Shows a yes/no prompt and returns true only when its callback saw ButtonResult.Yes; any
        /// other answer, or an exception while showing it, gives false.
        /// </summary>
        private bool ShowICCardMsg(string msg)
        {
            bool res = false;
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.label_tips}&msg={msg}&balignment=stretch&alignment=center&savetext={Lang.bt_yes}&canceltext={Lang.bt_no}"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        res = true;
                    }
                });
                });
            }
            catch(Exception ex)
            {
                logger.Info("IC卡余额提示发生错误："+ex.Message);
            }
            return res;
        }

        /// <summary>
        /// 虚拟键盘操作
        /// </summary>
        public void KeyborderOperater(bool showKeyborde)
        {
            // Opening the keyboard hides both the list and the message, and shows the keyboard
            // only when the base class flag IsOpenVirtualKeyboard is set.
            if (showKeyborde)//虚拟键盘打开
            {
                if (IsOpenVirtualKeyboard)
                    QueryVipModel.ShowKeyborder = true;
                QueryVipModel.ShowMesg = Visibility.Hidden;
                QueryVipModel.ShowList = Visibility.Hidden;
            }
            else
            {
                QueryVipModel.ShowKeyborder = false;
                // On close, a non-empty list takes precedence over any message.
                if (QueryVipModel.Vips != null && QueryVipModel.Vips.Count > 0)
                {
                    QueryVipModel.ShowList = Visibility.Visible;
                    QueryVipModel.ShowMesg = Visibility.Hidden;

                }
                else
                {
                    if (!string.IsNullOrEmpty(QueryVipModel.QueryVipMsg))
                    {
                        QueryVipModel.ShowList = Visibility.Hidden;
                        QueryVipModel.ShowMesg = Visibility.Visible;
                    }
                    else
                    {
                        // With no list and no message, ShowList keeps whatever value it had.
                        QueryVipModel.ShowMesg = Visibility.Hidden;
                    }

                }
            }
        }

        public void SetQueryMsg(string msg)
        {
            // A null or empty message is replaced by the default "no member found" text, so the
            // message area is never blank after a failure.
            QueryVipModel.QueryVipMsg = string.IsNullOrEmpty(msg) ? Lang.tip_no_member_information_found : msg;
        }

        private void Ok()
        {
            // Invoke on the dispatcher lets Ok be called both from the command and from inside
            // QueryVip's dispatcher block.
            Application.Current.Dispatcher.Invoke(() =>
            {
                string value = string.Empty;
                var check = QueryVipModel.Vips.FirstOrDefault(o => o.Check);
                // With no member checked, Ok does nothing and the dialog stays open.
                if (check != null)
                {
                    // In scene "10", a refund validation message is shown instead of closing.
                    // Because "10" is not in the list below, Ok never closes the dialog for that
                    // scene.
                    if (QueryVipModel.Scene == "10" && !string.IsNullOrEmpty(check.Vip_refund_card_validate_message))
                    {
                        SetQueryMsg(check.Vip_refund_card_validate_message);
                        return;
                    }
                    if (QueryVipModel.Scene == "3" || QueryVipModel.Scene == "6" || QueryVipModel.Scene == "9" || QueryVipModel.Scene == "11" || QueryVipModel.Scene == "5")
                    {
                        if (QueryVipModel.Scene == "11")
                        {
                            // Scene "11" returns a freshly fetched detail record rather than the
                            // list entry. A blank VipNo means the fetch failed, and GetDetail has
                            // already set the message.
                            var res = GetDetail(check?.VipNo);
                            if (string.IsNullOrWhiteSpace(res?.VipNo))
                            {
                                logger.Info("GetDetail数据为空");
                                return;
                            }
                            value = JsonConvert.SerializeObject(res);
                        }
                        else
                        {
                            value = JsonConvert.SerializeObject(check);
                        }
                        // The JSON is passed through CommHelper.ReplaceOrRestoreExceptionString
                        // with true before it goes into the '&'-separated parameter string. The
                        // caller reads that string as code, vipno, value and errMsg.
                        value = CommHelper.ReplaceOrRestoreExceptionString(value, true);
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"code={QueryVipModel.QueryText}&vipno={check.VipNo}&value={value}&errMsg={check.Open_card_error_message}")));
                    }
                }
            });
        }


        /// <summary>
        /// Reuses the token and the current scene, and sends the member number as the code. On
        /// failure it returns an empty QueryVip rather than null, which is why Ok tests VipNo.
        /// </summary>
        private QueryVip GetDetail(string vipNo)
        {
            QueryVip vip = new QueryVip();
            QueryVipMModel model = new QueryVipMModel();
            model.code = vipNo;
            model.token = GlobalClass.User.Token;
            model.scene = QueryVipModel.Scene;
            Response<QueryVipMDetailModel> result = dataService.QueryVipMDetail(model);
            if (result.Code == CodeType.Success)
            {
                vip = GetVip(result.Data);
            }
            else
            {
                SetQueryMsg(result.Message);
            }
            return vip;
        }

        /// <summary>
        /// Keeps a single selection by unchecking every entry before checking the given one. A null
        /// argument, or one that is not a QueryVip, changes nothing; this covers ShowVips calling
        /// it on an empty list.
        /// </summary>
        private void Select(object obj)
        {
            QueryVip vip = obj as QueryVip;
            if (vip != null)
            {
                QueryVipModel.Vips.ForEach(o => { o.Check = false; });
                vip.Check = true;
            }
        }

        /// <summary>
        /// Maps the detail response, which also carries expiration and lifetime totals. A
        /// preferential value of "a,b" becomes the list ["a","b"] with display text "a,b", and an
        /// empty value becomes an empty list with display text "--".
        /// </summary>
        private QueryVip GetVip(QueryVipMDetailModel m)
        {
            QueryVip vip = new QueryVip();
            vip.AccountBalance = m.account_balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.AvailableCreditLimit = m.available_credit_limit;
            vip.EChange = m.e_change;
            vip.ExpirationTime = m.expiration_time;
            vip.GiftBalance = m.gift_balance;
            vip.Integral = m.integral;
            vip.Name = m.name;
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(','));
            vip.PreferentialStr = string.IsNullOrEmpty(m.preferential)?"--":m.preferential;
            vip.RechargeBalance = m.recharge_balance;
            vip.Telephone = m.telephone;
            vip.TotalConsume = m.total_consume;
            vip.TotalIntegral = m.total_integral;
            vip.VipNo = m.vip_no;
            vip.UserId = m.user_id;
            vip.IsQuickPay = m.is_quick_pay;
            return vip;
        }

        /// <summary>
        /// Lists the members a lookup found and checks the first one.
        /// </summary>
        private void ShowVips(List<QueryVipMListModel> vips)
        {
            // A member whose VipNo already appears in Vips is skipped, so the first occurrence
            // wins.
            foreach (var m in vips)
            {
                QueryVip vip = GetVipByModel(m);
                if (!QueryVipModel.Vips.Any(x => x.VipNo == vip.VipNo))
                {
                    QueryVipModel.Vips.Add(vip);
                }
            }
            // The first entry is checked so that Ok has a selection without any user action.
            Select(QueryVipModel.Vips.FirstOrDefault());
        }

        /// <summary>
        /// Maps a list row, which differs from the detail mapping. AccountBalance comes from
        /// balance, and e_balance fills both EChange and e_balance. The row id, coupon count and
        /// open-card messages are kept for Ok.
        /// </summary>
        private QueryVip GetVipByModel(QueryVipMListModel m)
        {
            QueryVip vip = new QueryVip();
            vip.AccountBalance = m.balance;
            vip.CardNumber = m.card_number;
            vip.CategoryName = m.category_name;
            vip.CategoryNo = m.category_no;
            vip.AvailableCreditLimit = m.available_credit_limit;
            vip.EChange = m.e_balance;
            vip.GiftBalance = m.gift_amount;
            vip.RechargeBalance = m.recharge_balance;
            vip.Integral = m.integral;
            vip.Coupon_num = m.coupon_num;
            vip.e_balance = m.e_balance;
            vip.Name = m.name;
            vip.Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() :new List<string>(m.preferential.Split(','));
            vip.PreferentialStr = string.IsNullOrEmpty(m.preferential) ? "--" : m.preferential;
            vip.Telephone = m.telephone;
            vip.VipNo = m.vip_no;

            vip.Row = m.line_id;
            vip.UserId = m.user_id;
            //开卡字段
            vip.Preferential_ext = m.preferential_ext;
            vip.Vip_refund_card_validate_message=  m.vip_refund_card_validate_message;
            vip.Open_card_error_message=  m.open_card_error_message;
            return vip;
        }

        /// <summary>
        /// 对话框打开的方法
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Scene, code and code type overwrite existing values only when non-empty, while
            // IsQuery is assigned from the parameters every time.
            string scene = parameters.GetValue<string>("scene");
            if (!string.IsNullOrEmpty(scene))
                QueryVipModel.Scene = scene;
            string code = parameters.GetValue<string>("code");
            if (!string.IsNullOrEmpty(code))
                QueryVipModel.Code = code;
            QueryVipModel.IsQuery = parameters.GetValue<bool>("isquery");
            string code_type = parameters.GetValue<string>("code_type");
            if (!string.IsNullOrEmpty(code_type))
                QueryVipModel.Code_type = code_type;
        }
        /// <summary>
        /// 对话框请求关闭事件
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public event Action CouponsSourceChanged;

        /// <summary>
        ///  能否关闭当前Dialog
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog() =>true;

        /// <summary>
        /// 关闭Dialog之后
        /// </summary>
        public void OnDialogClosed()
        {
            // Runs after every close, whether it came from Ok or from Close.
            cardService.CloseAfter();
        }

        private void Close()
        {
            // A null result, unlike Ok's Yes result, tells the caller that no member was chosen.
            RequestClose?.Invoke(null);
        }

    }
}
