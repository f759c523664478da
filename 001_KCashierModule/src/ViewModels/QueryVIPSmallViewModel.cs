/*
 * Drives a member-lookup dialog. OnDialogOpened stores the opener's title, page type, query text,
 * scene and code type. The view then calls LoadData, which can start a query straight away.
 * QueryVip sends the text to the data service on a worker task and handles the reply on the UI
 * dispatcher. It either closes the dialog with the member serialized to JSON, fills a paged pick
 * list, or sets an error message. VipPage, UpDownVip, Select and SelectOK work the list through
 * the shared DataModel.Vips, CurrentVips and CurrentIndex, and results reach the opener through
 * RequestClose with query-string style DialogParameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using Newtonsoft.Json;
using Application = System.Windows.Application;
using K.Core.Tools;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// Implements IDialogAware so the dialog service passes parameters in through OnDialogOpened
    /// and receives the outcome through RequestClose; CanCloseDialog returns true, so closing is
    /// never vetoed here.
    /// </summary>
    public class QueryVIPSmallViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Within this class only Close uses the card reader, reopening it on a worker task when
        /// ReadAfter reports true.
        /// </summary>
        public ICardDeviceService cardService;
        private IDataService dataService;
        private IDialogService dialogService;

        /// <summary>
        /// The view handed to LoadData; UpDownVip drives its pagination control and Close refocuses
        /// its text box, so LoadData has to run before either of them.
        /// </summary>
        private QueryVIPSmallView CurrentView;

        /// <summary>
        /// Set from outside to "up" or "down" before a keyboard move; VipPage reads it to choose
        /// which row to select on a new page, and UpDownVip resets it to an empty string when it
        /// finishes.
        /// </summary>
        public string hotOperate;

        /// <summary>
        /// Assigned by the view and called directly: QueryVip passes "showlistdata" when a member
        /// list is showing and "err" otherwise, and QueryGiftCoupon passes "err" on failure, so it
        /// must be set before any query completes.
        /// </summary>
        public Action<string> OnQueryTextError;

        /// <summary>
        /// On the gift-verification page, GetType requests an exact match only while this flag is
        /// false and the query text is not empty.
        /// </summary>
        public bool isQueryTxtChanged = false;

        /// <summary>
        /// Scene code sent with each query; OnDialogOpened overwrites it with a non-empty "scene"
        /// parameter, and GetType overwrites it again for the page types it lists, so a passed
        /// scene survives only for other types.
        /// </summary>
        public string Scene = "0";

        /// <summary>
        /// EnterCommand is bound to QueryVip, so pressing enter and the automatic query in LoadData
        /// follow the same path.
        /// </summary>
        public QueryVIPSmallViewModel(IContainerExtension containerExtension) :
            base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            DataModel = new QueryVIPSmallModel();
            CloseCommand = new DelegateCommand(Close);
            EnterCommand = new DelegateCommand(QueryVip);
            PageCommand = new DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>>(VipPage);
            SelectCommand = new DelegateCommand<object>(Select);
            SelectOKCommand = new DelegateCommand(SelectOK);
        }

        /// <summary>
        /// Relies on TitleStr, the query text and _isQuery that OnDialogOpened stores, so it needs
        /// to run after that. It resets the panels to their closed state and queries immediately
        /// only when isquery was passed as true and the text is not blank.
        /// </summary>
        public void LoadData(QueryVIPSmallView _view)
        {
            CurrentView = _view;
            // A null or empty title falls back to the localized member-search label.
            if (TitleStr != null && TitleStr != "")
            {
                DataModel.Title = TitleStr;
            }
            else
            {
                DataModel.Title = K.Controls.Properties.Lang.label_member_search;
            }
            DataModel.IsShowReadCard = GlobalClass.HasCard;
            DataModel.ShowMesg = Visibility.Collapsed;
            DataModel.ShowKeyborder = Visibility.Collapsed;
            DataModel.IsShowVipData = false;
            DataModel.IsShowVirtualKeyboard = IsOpenVirtualKeyboard;
            ReSetLang();

            if (!string.IsNullOrWhiteSpace(DataModel.QueryTxt) && _isQuery)
            {
                QueryVip();
            }


        }

        /// <summary>
        /// Chinese gets font size 32 and English 25; any other language leaves the previous value
        /// untouched.
        /// </summary>
        private void ReSetLang()
        {
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    DataModel.FontSize32_25 = 32;
                    break;
                case Langs.en:
                    DataModel.FontSize32_25 = 25;
                    break;
            }
        }

        #region 方法

        /// <summary>
        /// Order inquiry never queries: it closes at once and hands the text and operator back to
        /// the opener. Otherwise the request is built here, the service call runs on a worker task
        /// and the reply is applied on the UI dispatcher. One match goes through GetVipData,
        /// several through GetVipDatas, and none or a failure shows a message.
        /// </summary>
        private void QueryVip()
        {            
            // When _type does not parse, inputType still holds the enum's default value, and that
            // value is what GetType, GetVipDatas and GetVipData switch on.
            if (Enum.TryParse(_type, out ShowPageType inputType) && inputType == ShowPageType.OrderInquiry)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                    new DialogParameters(
                        $"queryTxt={DataModel.QueryTxt}&operate={DataModel.QueryOperator}")));
                return;
            }
            // This check comes after the order-inquiry branch, so order inquiry closes even with
            // empty text, while every other page simply does nothing.
            if (string.IsNullOrEmpty(DataModel.QueryTxt))
            {
                return;
            }

            QueryVipMModel model = new QueryVipMModel
            {
                code = DataModel.QueryTxt,
                token = GlobalClass.User.Token
            };

            // Every listed page type in GetType assigns its own Scene; any other type keeps the
            // scene OnDialogOpened stored ("0" when none was passed).
            GetType(inputType, model);
            model.scene = Scene;
            model.operate = DataModel?.QueryOperator;
            // Operator "2" sends an IC amount only when one is already set; the IC card branch
            // below can add one after the first reply.
            if(DataModel?.QueryOperator == "2")
            {
                if (!string.IsNullOrWhiteSpace(DataModel?.IC_amount))
                {
                    model.ic_amount = DataModel.IC_amount;
                }
            }
            // Set before the task starts and cleared on the dispatcher when the reply arrives, so
            // the wait indicator covers the whole service call.
            DataModel.IsShowWait = true;
            Task.Factory.StartNew(() =>
            {
                var result = dataService.QueryVipM(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DataModel.IsShowWait = false;

                    // Emptied before each reply is applied, so rows from an earlier search don't
                    // carry over into the new list.
                    DataModel.Vips?.Clear();

                    if (result?.Code == CodeType.Success)
                    {
                        // Quick identify is on only for the exact string "1"; GetVipData uses it
                        // on the billing page to confirm the member through Ok instead of
                        // returning to the opener.
                        DataModel.IsVipQuickIdentify = result?.Data?.vip_quick_identify == "1" ? true : false;
                        // total_count, not the length of vips, picks the branch: 3 goes to
                        // GetVipDatas, 1 maps the first entry, and 0 or a missing count falls
                        // through to the reply message.
                        if (result?.Data?.total_count > 1)
                        {
                            GetVipDatas(inputType, result);
                        }
                        else if (result?.Data?.total_count == 1)
                        {
                            QueryVipMListModel item = result?.Data?.vips[0];
                            DataModel.Vip = GetVipByModel(item);

                            // A refund validate message stops here with the dialog still open. The
                            // member is already in DataModel.Vip, but the operator reset and the
                            // view callback at the end are skipped.
                            if (!string.IsNullOrEmpty(result?.Data?.vips[0]?.vip_refund_card_validate_message))
                            {
                                ShowMessage(result.Data.vips[0].vip_refund_card_validate_message);
                                return;
                            }

                            //验证是否为IC卡
                            try
                            {
                                logger.Info("QueryVIPSmallViewModel-准备判断是否是IC卡");
                                // When the server flags a card change, the operator confirms
                                // through ShowICCardMsg. On yes, the same request is sent again
                                // with the card's system amount in ic_amount, and that second
                                // reply replaces result for the GetVipData call below. Any
                                // exception in this block is only logged, and the flow continues.
                                if (result?.Data?.ic_card_info?.has_card_change == "1")
                                {
                                    if (ShowICCardMsg(result.Data.ic_card_info.notify_msg))
                                    {
                                        logger.Info("QueryVIPSmallViewModel-会员是IC卡，二次调用vip/list接口，传入IC卡金额");
                                        model.ic_amount = result.Data.ic_card_info.ic_sys_money;
                                        result = dataService.QueryVipM(model);
                                        if (result?.Data?.vips?.Count > 0)
                                        {
                                            DataModel.Vip = GetVipByModel(result.Data.vips[0]);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Info($"QueryVIPSmallViewModel-获取ic_card_info参数发生错误：" + ex.Message);
                            }

                            // If the second query returned no response, no Data or no member, the
                            // validate message passed here is null. DataModel.Vip still holds the
                            // member mapped from the first response.
                            GetVipData(inputType, result?.Data?.vips?.FirstOrDefault()?.vip_refund_card_validate_message);
                        }
                        else
                        {
                            ShowMessage(result?.Message);
                        }
                    }
                    else if (result?.Code == CodeType.NO_MEMBER_INFORMATION_FOUND)
                    {
                        // The VipCardOpenRenronia page gets the physical-card re-query tip; every
                        // other page gets the generic not-found tip.
                        string txtMesc = _type == ShowPageType.VipCardOpenRenronia.ToString() ? K.Controls.Properties.Lang.tip_no_entity_card_info_re_query : K.Controls.Properties.Lang.tip_no_member_information_found;
                        ShowMessage(txtMesc ?? "");
                    }
                    else
                    {
                        ShowMessage(result?.Message);
                    }
                    // Reset on every path that reaches here, so the next query starts with the
                    // default operator unless the view sets another.
                    DataModel.QueryOperator = "0"; //切换查询方式回复为默认
                    OnQueryTextError(DataModel.IsShowVipData ? "showlistdata" : "err");
                }
                );
            });
        }

        /// <summary>
        /// 根据弹窗类型，传不同的查询参数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="model"></param>
        private void GetType(ShowPageType type, QueryVipMModel model)
        {
            // Scene codes by page type: recharge 3, VipCardOpenRenronia 5, integral adjust 6,
            // change card 9, refund card 10, debt pending 11, debt repayment 12, gift verification
            // 13 and integral dump 14. The value stays on the instance for later queries.
            switch (type)
            {
                case ShowPageType.VipRecharge:
                    Scene = "3";
                    break;            
                case ShowPageType.RefundCard:
                    Scene = "10";
                    break;
                case ShowPageType.VipDebtPending:
                    Scene = "11";
                    break;
                case ShowPageType.VipDebtRepayment:
                    Scene = "12";
                    break;
                case ShowPageType.IntegralDump:
                    Scene = "14";
                    break;

                case ShowPageType.VipGiftVerificationView:
                    Scene = "13";
                    if (!string.IsNullOrEmpty(DataModel.QueryTxt) && !isQueryTxtChanged)
                    {
                        model.is_exact = "1";
                    }
                    break;
                // Code type defaults to "0" unless OnDialogOpened stored a non-empty code_type,
                // and this page always requests an exact match.
                case ShowPageType.VipCardOpenRenronia:
                    Scene = "5";
                    model.code_type = "0";
                    if (!string.IsNullOrEmpty(DataModel.Code_type))
                    {
                        model.code_type = DataModel.Code_type;
                    }
                    model.is_exact = "1";
                    break;
                case ShowPageType.VipIntegrAdjust:
                    Scene = "6";
                    break;
                case ShowPageType.ChangeCard:
                    Scene = "9";
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 赠品核销[卡券查询]等弹窗没有根据列表取会员数据
        /// </summary>
        /// <param name="type"></param>
        private void GetVipDatas(ShowPageType type, Response<QueryVipMDataModel> result)
        {
            // Only the listed member pages fill the pick list. Gift verification, Numberic and any
            // unlisted type close at once with just the query text and no member data.
            switch (type)
            {
                case ShowPageType.VipGiftVerificationView://赠品核销不需要弹出选择框  赠品核销会员搜索框值单独处理
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"queryTxt={DataModel.QueryTxt}")));
                    break;
                case ShowPageType.QueryVIPSmall: //会员主页
                case ShowPageType.VipUserInformation://会员信息
                case ShowPageType.OrderInquiry://订单查询
                case ShowPageType.VipRecharge://普通会员充值
                case ShowPageType.VipQuickRecharge://快速充值
                case ShowPageType.RefundCard://退卡
                case ShowPageType.VipDebtPending://挂账
                case ShowPageType.VipDebtRepayment://挂账还款
                case ShowPageType.VipCardOpenRenronia: //开通优数
                    ShowVipListData(result.Data.vips);
                    break;
                case ShowPageType.Numberic://其他类型赠品核销
                default:
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"queryTxt={DataModel.QueryTxt}")));
                    break;
            }
        }
        /// <summary>
        /// Serializes DataModel.Vip once and passes it through ReplaceOrRestoreExceptionString with
        /// true, the same step SelectOK applies, so single-match and list-picked members reach the
        /// opener in the same form. What the opener receives depends on the page type.
        /// </summary>
        private void GetVipData(ShowPageType type, string vip_refund_card_validate_message = "")
        {
            var json = JsonConvert.SerializeObject(DataModel.Vip);
            json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
            switch (type)
            {
                case ShowPageType.RefundCard://退卡
                    // The refund card page stays open when there is a validate message; otherwise
                    // it also returns the query operator as is_iccard.
                    if (!string.IsNullOrEmpty(vip_refund_card_validate_message))
                    {
                        ShowMessage(vip_refund_card_validate_message);
                    }
                    else
                    {
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                            new DialogParameters($"queryTxt={DataModel.QueryTxt}&jsonvip={json}&is_iccard={DataModel.QueryOperator}")));
                    }
                    break;
                case ShowPageType.VipDebtPending://挂账
                case ShowPageType.VipDebtRepayment://挂账还款
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                        new DialogParameters($"jsonvip={json}")));
                    break;
                case ShowPageType.VipGiftVerificationView://赠品核销
                    QueryGiftCoupon(DataModel.Vip.VipNo);
                    break;
                case ShowPageType.VipBilling://会员结算
                    // Ok closes the dialog itself on success, which is why this branch returns
                    // without invoking RequestClose.
                    if (DataModel.IsVipQuickIdentify)
                    {
                        Ok();
                        return;
                    }
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                        new DialogParameters($"queryTxt={DataModel.QueryTxt}&operate={DataModel.QueryOperator}")));
                    break;
                case ShowPageType.VipCardOpenRenronia: //开通优数[码/卡号]
                    // The VipCardOpenRenronia page returns the member's card number as queryTxt
                    // rather than the typed text, plus its made-card flag.
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                    new DialogParameters($"queryTxt={DataModel.Vip.CardNumber}&if_made_card={DataModel.Vip.If_made_card}")));
                    break;
                default:
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                        new DialogParameters($"queryTxt={DataModel.QueryTxt}&jsonvip={json}")));
                    break;
            }
        }


        /// <summary>
        /// 检测是否为IC卡
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool ShowICCardMsg(string msg)
        {
            // Shows a yes/no prompt on the dispatcher and returns true only when yes was pressed.
            // The result depends on the callback having run by the time operate is read, which
            // holds when ShowDialog blocks until the prompt closes. A failure to show it is logged
            // and counts as no.
            bool operate = false;

            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    dialogService.ShowDialog(nameof(PosSaveView),
                        new DialogParameters($"text={Lang.label_tips}&msg={msg}&balignment=stretch&alignment=center&savetext={Lang.bt_yes}&canceltext={Lang.bt_no}"),
                        dr =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                operate = true;
                            }
                        });
                });
            }
            catch (Exception ex)
            {
                logger.Info($"IC卡余额提示发生错误：" + ex.Message);
            }
            return operate;
        }

        /// <summary>
        /// 会员列表翻页
        /// </summary>
        /// <param name="obj"></param>
        public void VipPage(K.Controls.Tools.FunctionEventArgs<int> obj)
        {
            // An empty list leaves the current page untouched.
            if (DataModel.Vips?.Count <= 0)
            {
                return;
            }

            // Page n skips (n-1)*PageSize members: with PageSize 5 and 11 members, page 3 skips 10
            // and shows the single remaining one.
            DataModel.CurrentVips = new ObservableCollection<QueryVip>(
                DataModel.Vips?.Skip((obj.Info - 1) * DataModel.PageSize).Take(DataModel.PageSize));

            // Arriving with "up" selects the last row index of the page, so moving up from the top
            // of one page lands on the bottom of the previous; any other value selects the first
            // row.
            if (hotOperate == "up")
            {
                DataModel.CurrentIndex = DataModel.PageSize - 1;
            }
            else if (hotOperate == "down")
            {
                DataModel.CurrentIndex = 0;
            }
            else
            {
                DataModel.CurrentIndex = 0;
            }
            Select(DataModel.CurrentVips[DataModel.CurrentIndex]);
        }

        /// <summary>
        /// 上下键切换选中会员
        /// </summary>
        private void UpDownVip()
        {
            // Moves the selection one row within the visible page. At the top of any page after
            // the first, it triggers the pager's previous button; at the last row before the final
            // page, it triggers the next button. The pager then leads to VipPage, which still
            // needs hotOperate, and hotOperate is cleared only at the end of this method.
            if (hotOperate == "up")
            {
                if (DataModel.CurrentIndex - 1 >= 0)
                {
                    DataModel.CurrentIndex -= 1;
                    Select(DataModel.CurrentVips[DataModel.CurrentIndex]);
                }
                else if (DataModel.CurrentIndex == 0
                    && CurrentView.pagination.Visibility == Visibility.Visible
                    && CurrentView.pagination.PageIndex > 1)
                {
                    CurrentView.pagination.ButtonPrev_OnClick(null, null);
                }
            }
            else if (hotOperate == "down")
            {
                if (DataModel.CurrentIndex + 1 <= DataModel.CurrentVips?.Count - 1
                    && CurrentView.pagination.PageIndex <= DataModel.TotalPage)
                {
                    DataModel.CurrentIndex += 1;
                    Select(DataModel.CurrentVips[DataModel.CurrentIndex]);
                }
                else if (DataModel.CurrentIndex == DataModel.CurrentVips?.Count - 1
                    && CurrentView.pagination.Visibility == Visibility.Visible
                    && CurrentView.pagination.PageIndex < DataModel.TotalPage)
                {
                    CurrentView.pagination.ButtonNext_OnClick(null, null);
                }
            }
            hotOperate = "";
        }

        private void Select(object obj)
        {
            // Clears the check on every member in the full list, not only the visible page, before
            // checking the given one. That lets SelectOK find the single pick with FirstOrDefault,
            // and any argument that isn't a QueryVip, null included, changes nothing.
            if (obj is QueryVip vip)
            {
                if (DataModel.Vips != null)
                {
                    CommHelper.ForEach(DataModel.Vips, o => o.Check = false);
                }
                vip.Check = true;
            }
        }

        private void SelectOK()
        {
            // With nothing checked it does nothing. A refund validate message keeps the dialog
            // open, and gift verification fetches coupons instead of returning the member. Every
            // other page closes with the text, the member as jsonvip, its number and its open-card
            // error message.
            Application.Current.Dispatcher.Invoke(() =>
            {
                QueryVip vip = DataModel.Vips?.FirstOrDefault(o => o.Check);
                if (vip == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(vip.Vip_refund_card_validate_message))
                {
                    ShowMessage(vip.Vip_refund_card_validate_message);
                    return;
                }

                if (_type == ShowPageType.VipGiftVerificationView.ToString())
                {
                    QueryGiftCoupon(vip.VipNo);
                    return;
                }

                var json = JsonConvert.SerializeObject(vip);
                json = CommHelper.ReplaceOrRestoreExceptionString(json, true);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                    new DialogParameters($"queryTxt={DataModel.QueryTxt}&jsonvip={json}&vipno={vip.VipNo}&errMsg={vip.Open_card_error_message}")));
            });
        }

        /// <summary>
        /// 查询会员赠品券
        /// </summary>
        /// <param name="vipNo"></param>
        private void QueryGiftCoupon(string vipNo)
        {
            // Runs synchronously on the calling thread. On success the coupon data is returned as
            // plain JSON, without the transformation applied to members.
            var result = dataService.GiftCouponQuery(GlobalClass.User.Token, vipNo);
            if (result?.Code == CodeType.Success)
            {
                var json = JsonConvert.SerializeObject(result.Data);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Yes,
                    new DialogParameters($"jsondata={json}")));
                return;
            }

            DataModel.Vips?.Clear();
            // Leaving list mode before ShowMessage makes the failure text land in QueryTxtErr
            // rather than the hidden list message.
            DataModel.IsShowVipData = false;
            ShowMessage(result?.Message);
            OnQueryTextError("err");
        }

        /// <summary>
        /// 会员结算快速识别确认
        /// </summary>
        private void Ok()
        {
            // Confirms a quick-identify member on the billing page, and with no member it only
            // shows a warning.
            if (DataModel.Vip == null)
            {
                dialogService.Show("TipsDialog",
                    new DialogParameters($"icontype=warn&title=&message={Lang.tip_select_a_member}&text={Lang.bt_understand}"), null);
                return;
            }

            // A member with a swipe/manual validate message is shown in detail in QueryVipView
            // instead, and this dialog closes when that one does.
            if (!string.IsNullOrEmpty(DataModel.Vip.Swipe_Manual_Validate_Message))
            {
                var json = JsonConvert.SerializeObject(DataModel.Vip);
                dialogService.ShowDialog(nameof(QueryVipView),
                    new DialogParameters($"resultVip={json}&isShowDetail=true"),
                    dr1 =>
                    {
                        Close();
                    });
                return;
            }

            QueryVipMModel model = new QueryVipMModel
            {
                code = DataModel.Vip.VipNo,
                token = GlobalClass.User.Token,
                scene = "0"
            };
            // On success the pay settings are stored on the member and in GlobalClass, the cart is
            // told to refresh and the dialog closes; on failure the message is shown with any
            // "{!}" marker removed.
            var result = dataService.QueryVipMConfirm(model);
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (result?.Code == CodeType.Success)
                {
                    DataModel.Vip.IsQuickPay = result.Data.is_quick_pay;
                    DataModel.Vip.VipPayPwd = result.Data.vip_pay_pwd;
                    DataModel.Vip.VipPayMode = result.Data.vip_pay_mode;
                    GlobalClass.VipPayPwd = result.Data.vip_pay_pwd;
                    eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                    Close();
                    return;
                }

                if (result?.Message?.Contains("{!}") == true)
                {
                    result.Message = result.Message.Replace("{!}", "");
                }
                dialogService.Show("TipsDialog",
                    new DialogParameters($"icontype=warn&title=&message={result?.Message}&text={Lang.bt_understand}"), null);
            });
        }

        private void Close()
        {
            // Acts as a back step while the list is showing: it returns to the text box with its
            // content selected, and closes the dialog only when it was opened with isquery.
            if (DataModel.IsShowVipData)
            {
                DataModel.IsShowVipData = false;
                DataModel.Vips?.Clear();
                CurrentView.txt.Focus();
                CurrentView.txt.SelectAll();
                if (_isQuery)
                {
                    RequestClose?.Invoke(null);
                }
            }
            else
            {
                // Before closing, the card reader is reopened on a worker task whenever ReadAfter
                // reports true; the refund card page closes with Cancel and other pages with a
                // null result.
                Task.Factory.StartNew(() =>
                {
                    if (cardService.ReadAfter())
                    {
                        cardService.Close();
                        cardService.Open();
                    }
                });
                if (_type == ShowPageType.RefundCard.ToString())
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                    return;
                }
                RequestClose?.Invoke(null);
            }
        }

        public void ShowMessage(string message)
        {
            // An empty message falls back to a not-found tip, the physical-card variant when the
            // title equals the physical card query label.
            if (string.IsNullOrEmpty(message))
            {
                string msg = Lang.tip_no_member_information_found;
                if (!string.IsNullOrEmpty(TitleStr))
                {
                    msg = TitleStr == Lang.label_physical_card_query ? Lang.tip_no_entity_card_info_re_query : Lang.tip_no_member_information_found;
                }
                message = msg;
            }

            // The list state decides where the text appears: QueryVipMsg while the list shows,
            // QueryTxtErr otherwise.
            if (DataModel.IsShowVipData)
            {
                DataModel.QueryVipMsg = message;
                return;
            }
            DataModel.QueryTxtErr = message;
        }

        /// <summary>
        /// memo fills both Remark and Memo, and e_balance fills both EChange and e_balance.
        /// Preferential is split on commas, so "a,b" gives two entries, while an empty value gives
        /// an empty list with "--" as display text.
        /// </summary>
        private QueryVip GetVipByModel(QueryVipMListModel m)
        {
            QueryVip vip = new QueryVip
            {
                AccountBalance = m.balance,
                CardNumber = m.card_number,
                CategoryName = m.category_name,
                CategoryNo = m.category_no,
                GiftBalance = m.gift_amount,
                RechargeBalance = m.recharge_balance,
                EChange = m.e_balance,
                e_balance = m.e_balance,
                Integral = m.integral,
                Name = m.name,
                Real_name = m.real_name,
                Birthday = m.birthday,
                Sex = m.sex,
                IdCard = m.id_card,
                Real_id_card = m.real_id_card,
                Remark = m.memo,
                Memo = m.memo,
                Preferential = string.IsNullOrEmpty(m.preferential) ? new List<string>() : new List<string>(m.preferential.Split(',')),
                PreferentialStr = string.IsNullOrEmpty(m.preferential) ? "--" : m.preferential,
                Telephone = m.telephone,
                VipNo = m.vip_no,
                Row = m.line_id,
                Show_modify = m.show_modify,
                AvailableCreditLimit = m.available_credit_limit,
                Coupon_num = m.coupon_num,
                Preferential_ext = m.preferential_ext,
                Swipe_Manual_Validate_Message = m.swipe_manual_validate_message,
                Is_iccard = m.is_iccard,
                If_made_card = m.if_made_card,
                Refund_vip = m.refund_vip,
                Refund_msg = m.refund_msg,
                Refund_e_balance = m.refund_e_balance,
                Refund_recharge_balance = m.refund_recharge_balance,
                UserId = m.user_id,
                ExpirationTime = m.expiration_time
            };
            return vip;
        }

        public void KeyborderOperater(bool showKeyborde)
        {
            // Showing the keyboard hides both the list and the message panel.
            if (showKeyborde)
            {
                DataModel.ShowKeyborder = Visibility.Visible;
                DataModel.ShowKeyboard = true;
                DataModel.ShowMesg = Visibility.Collapsed;
                DataModel.ShowList = Visibility.Collapsed;
                return;
            }

            // On hiding, the list comes back when members are loaded, else the message panel when
            // QueryVipMsg has text; otherwise ShowList keeps its previous value.
            DataModel.ShowKeyborder = Visibility.Collapsed;
            DataModel.ShowKeyboard = false;
            if (DataModel.Vips?.Count > 0)
            {
                DataModel.ShowList = Visibility.Visible;
                DataModel.ShowMesg = Visibility.Collapsed;
            }
            else if (!string.IsNullOrEmpty(DataModel.QueryVipMsg))
            {
                DataModel.ShowList = Visibility.Collapsed;
                DataModel.ShowMesg = Visibility.Visible;
            }
            else
            {
                DataModel.ShowMesg = Visibility.Collapsed;
            }
        }

        public void ShowVipListData(List<QueryVipMListModel> vips)
        {
            // A member whose VipNo is already in Vips is skipped, so a number repeated within one
            // reply appears only once.
            foreach (QueryVipMListModel item in vips)
            {
                QueryVip vip = GetVipByModel(item);
                if (!DataModel.Vips.Any(x => x.VipNo == vip.VipNo))
                {
                    DataModel.Vips.Add(vip);
                }
            }

            DataModel.CurrentPage = 1;
            // Page count rounds up: 11 members with PageSize 5 gives (11+4)/5 = 3 pages, and the
            // pager is shown only when there is more than one.
            DataModel.TotalPage = (DataModel.Vips.Count + DataModel.PageSize - 1) / DataModel.PageSize;
            DataModel.IsPage = DataModel.TotalPage > 1;
            DataModel.CurrentVips = new ObservableCollection<QueryVip>(DataModel.Vips.Take(DataModel.PageSize));
            // The first member is pre-selected so SelectOK has a pick at once, and Code records
            // the text that produced the list.
            Select(DataModel.Vips?.FirstOrDefault());
            DataModel.IsShowVipData = true;
            DataModel.Code = DataModel.QueryTxt;
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Title, type, querytext and the two flags are copied as given; queryMaskTxt, scene
            // and code_type only replace the current values when they are non-empty.
            TitleStr = parameters.GetValue<string>("title");
            _type = parameters.GetValue<string>("type");
            _isShowlistdata = parameters.GetValue<bool>("isshowlistdata");

            string queryMaskTxt = parameters.GetValue<string>("queryMaskTxt");
            if (!string.IsNullOrEmpty(queryMaskTxt))
            {
                DataModel.QueryMaskTxt = queryMaskTxt;
            }

            DataModel.QueryTxt = parameters.GetValue<string>("querytext");
            _isQuery = parameters.GetValue<bool>("isquery");

            string scene = parameters.GetValue<string>("scene");
            if (!string.IsNullOrEmpty(scene))
            {
                Scene = scene;
            }

            string codeType = parameters.GetValue<string>("code_type");
            if (!string.IsNullOrEmpty(codeType))
            {
                DataModel.Code_type = codeType;
            }
        }
        #endregion

        #region 属性

        public string Title => "查询";

        public event Action<IDialogResult> RequestClose;

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand EnterCommand { get; set; }

        public DelegateCommand UpDownVipCommand => new Lazy<DelegateCommand>(() => new DelegateCommand(UpDownVip)).Value;

        public DelegateCommand<K.Controls.Tools.FunctionEventArgs<int>> PageCommand { get; set; }

        public DelegateCommand<object> SelectCommand { get; set; }

        public DelegateCommand SelectOKCommand { get; set; }

        public QueryVIPSmallModel DataModel { get; set; }

        public string TitleStr { get; set; }
        
        /// <summary>
        /// Raw page type string from OnDialogOpened; QueryVip parses it into ShowPageType, while
        /// Close, SelectOK and the not-found branch compare it with enum names.
        /// </summary>
        private string _type { get; set; }
        private bool _isShowlistdata { get; set; }
        /// <summary>
        /// Set from "isquery": LoadData queries immediately only when it is true, and Close from
        /// the list view closes the whole dialog only when it is true.
        /// </summary>
        private bool _isQuery { get; set; }
        #endregion
    }
}
