/*
 * Runs the member card-opening dialog: it reads a card number, collects or looks up member
 * details, and sends the open-card request. LoadData opens a card-number query dialog. A Yes
 * answer stores the number and whether the card must be written, then ShowPageData resets the
 * entry fields and loads member categories in the background. QueryVip looks up an existing member
 * by phone, or by user id after a failed open, and fills VipCardOpenModel. Ok optionally writes
 * the card, sends the request on a worker thread and handles the reply back on the UI thread. The
 * view is told what happened through the QueryMsg callback, with "complete", "showData" or "err".
 * The shared state is VipCardOpenModel together with the IsOldVip, IsAnonymous, Code and
 * IsCloseing fields.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views.Dialogs.Vip;
using K.Controls.Controls;
using K.Core.ViewModels;
using K.Core.Views;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using K.Core.Common;
using K.Core.Tools;
using Newtonsoft.Json;
using K.CashierModule.Models.Dialogs;
using System.Windows.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    // <summary>
    // 会员开卡
    // </summary>
    public class VipCardOpenRenroniaViewModel : BaseViewModel, IDialogAware
    {
        public string Scene = "5";
        /// <summary>
        /// Holds the user_id from an open-card reply with code QueryData. QueryVip("1") sends it as
        /// code_type "2", and it is cleared again after any successful query.
        /// </summary>
        public string Code = string.Empty;
        /// <summary>
        /// 是否匿名开卡
        /// </summary>
        public bool IsAnonymous = true;

        private ICardDeviceService cardService;
        private IDataService dataService;
        public IDialogService dialogService;
        /// <summary>
        /// Callback set from outside. It is invoked with "complete" after a successful open,
        /// "showData" after a successful lookup, and "err" when a message dialog closes.
        /// </summary>
        public Action<string> QueryMsg;

        /// <summary>
        /// Set by LoadMethod. It gives QueryVip its loading-overlay owner window and gives
        /// SelectVipType the name box to focus, so both need LoadCmd to have run first.
        /// </summary>
        private VipCardOpenRenroniaView CurrentView;
        /// <summary>
        /// Set by Close and cleared by LoadMethod. While it is true, QueryVip returns before
        /// sending any request.
        /// </summary>
        public bool IsCloseing;
        public string Title => "会员开卡";
        public VipCardOpenModel VipCardOpenModel { get; set; }
        /// <summary>
        /// 0：会员开卡;1:开卡数据确认
        /// </summary>
        public string ShowDialogType { get; set; } = ShowPageType.VipCardOpenRenronia.ToString();
        /// <summary>
        /// Declared with new, so it hides the base class event. This is the event the dialog
        /// contract exposes, and Close raises it with a null result.
        /// </summary>
        public new event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Each read of the property builds a new Lazy and takes its Value at once, so every read
        /// returns a newly created command bound to LoadMethod.
        /// </summary>
        public DelegateCommand<VipCardOpenRenroniaView> LoadCmd
        {
            get
            {
                return new Lazy<DelegateCommand<VipCardOpenRenroniaView>>(() =>
                {
                    return new DelegateCommand<VipCardOpenRenroniaView>(LoadMethod);
                }).Value;
            }
        }
        /// <summary>
        /// Becomes true when QueryVip binds an existing member. SelectVipType then uses an empty
        /// scene and replaces VIPTypeList with the list the classify dialog returns.
        /// </summary>
        public bool IsOldVip = false;

        public DelegateCommand SelectBirthdayCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(SelectBirthdayMethod);
                }).Value;
            }
        }

        public DelegateCommand<string> GenderSwitchCmd
        {
            get
            {
                return new Lazy<DelegateCommand<string>>(() =>
                {
                    return new DelegateCommand<string>(GenderSwitchMethod);
                }).Value;
            }
        }
        public DelegateCommand LoadDataCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand<string> QueryVipCommand { get; set; }
        public DelegateCommand ChangeCommand { get; set; }
        public DelegateCommand ShowSystemKeyCommand { get; set; }
        public DelegateCommand SelectTypeCommand { get; set; }
        /// <summary>
        /// 开卡完成
        /// </summary>
        public DelegateCommand CompleteCommand { get; set; }

        /// <summary>
        /// Resolves the card, data and dialog services and wires the commands. Nothing is shown
        /// until LoadDataCommand runs.
        /// </summary>
        public VipCardOpenRenroniaViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            VipCardOpenModel = new VipCardOpenModel();
            LoadDataCommand = new DelegateCommand(LoadData);
            CloseCommand = new DelegateCommand(Close);
            OkCommand = new DelegateCommand(Ok);
            ShowSystemKeyCommand = new DelegateCommand(ShowSystemKey);
            QueryVipCommand = new DelegateCommand<string>(QueryVip);
            ChangeCommand = new DelegateCommand(Change);
            CompleteCommand = new DelegateCommand(ClearChangeData);
            SelectTypeCommand = new DelegateCommand(SelectVipType);
        }
        /// <summary>
        /// 视图加载取得当前视图
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(VipCardOpenRenroniaView obj)
        {
            CurrentView = obj;
            IsCloseing = false;
            // Picks the success icon resource for zh or en. Any other language leaves
            // OperSuccessIcon as it was.
            switch (GlobalClass.Lang)
            {
                case Core.Common.Langs.zh:
                    VipCardOpenModel.OperSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();
                    break;
                case Core.Common.Langs.en:
                    VipCardOpenModel.OperSuccessIcon = Application.Current.Resources["OperSuccessEnlishIcon"].ToString();
                    break;
            }
        }
        /// <summary>
        /// 关闭操作
        /// </summary>
        public void Close()
        {
            // Set before the keyboard closes and the event is raised, so a QueryVip triggered
            // during closing finds the flag and returns.
            IsCloseing = true;
            TouchKeyBoardHelper.CloseKeyBoardFun();
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 选择生日日期
        /// </summary>
        private void SelectBirthdayMethod()
        {
            //生日
            dialogService.ShowDialog(nameof(Views.Dialogs.AddVIP.DateSelectView), new DialogParameters("date=" + VipCardOpenModel.VIPBirthday), (dr) =>
            {
                // The current birthday goes in as "date". Only a Yes result replaces it, with the
                // "result" value.
                if (dr.Result == ButtonResult.Yes)
                {
                    VipCardOpenModel.VIPBirthday = dr.Parameters.GetValue<string>("result");
                }
            });
        }

        /// <summary>
        /// 性别切换
        /// </summary>
        /// <param name="obj"></param>
        private void GenderSwitchMethod(string obj)
        {
            // Sets only the flag for the chosen value, "1" for IsCheckM and anything else for
            // IsCheckG. BindModel, by contrast, sets both flags.
            VipCardOpenModel.VIPGender = obj;
            if (obj == "1")
            {
                VipCardOpenModel.IsCheckM = true;
            }
            else
            {
                VipCardOpenModel.IsCheckG = true;
            }
        }

        /// <summary>
        /// 开卡确认
        /// </summary>
        public void Ok()
        {
            // vip_no comes from VipInfo.user_id, which QueryVip fills only for an existing member.
            // Spaces are stripped from the phone, so "138 0000 0000" becomes "13800000000".
            var model = new VipOpenCardModel()
            {
                token = GlobalClass.User.Token,
                vip_no = VipCardOpenModel.VipInfo.user_id,
                password = VipCardOpenModel.AddVip.Psw,
                confirm_password = VipCardOpenModel.AddVip.ConfirmPsw,
                mobile = VipCardOpenModel.AddVip.PhoneConvert?.Replace(" ", ""),
                vip_name = VipCardOpenModel.AddVip.VipName,
                category_no = VipCardOpenModel.AddVip.VipClass,
            };
            // Birthday is sent only when it is set, with slashes turned into dashes: "1990/05/01"
            // becomes "1990-05-01".
            if (!string.IsNullOrEmpty(VipCardOpenModel.VIPBirthday))
            {
                model.birthday = VipCardOpenModel.VIPBirthday?.Replace("/", "-");
            }
            model.sex = VipCardOpenModel.VIPGender;

            // A non-empty VipClass overrides category_no with the number of SelectVIPType, or of
            // the listed category whose "no name" text VipClass holds when none was picked.
            if (!string.IsNullOrEmpty(VipCardOpenModel.AddVip.VipClass))
            {
                model.category_no = (VipCardOpenModel.SelectVIPType ?? VipCardOpenModel.VIPTypeList?.FirstOrDefault(c => c.name_ext == VipCardOpenModel.AddVip.VipClass))?.no;
            }

            // The card number is the queryTxt value returned by the card-number query dialog.
            model.card_number = VipCardOpenModel.AddVip.CardNo;

            // When the query dialog returned if_made_card "1", the number is written to the card
            // before the server is called. A failed write shows the service message and stops
            // without sending the request.
            if (VipCardOpenModel.IsWrteCard)
            {
                string msg = string.Empty;
                if (!WriteCard(ref msg))
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_open_member_card + "&message=" + msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Enter"), null);
                    return;
                }
            }

            // The loading overlay sits on the main window and is closed first thing inside the
            // dispatcher callback, whatever the outcome.
            ShowLoadingView.ShowLoading(Application.Current.MainWindow, Lang.tip_vip_member_open_card___);

            // The request runs on a pool thread. The reply is handled through Dispatcher.Invoke
            // because it updates the bound model and opens dialogs.
            Task.Factory.StartNew(() =>
            {
                var result = dataService.VipOpenCard(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoadingView.CloseCloading();
                    // 200：说明会员卡号不存在，调用写卡接口数据
                    if (result?.Code == CodeType.Success)
                    {
                        OpenCardSuccess(result);
                    }
                    else if (result?.Code == CodeType.CardNotExist)
                    {
                        // 开卡成功后后台说要提示V卡操作密码填写用的
                        OpenCardSuccess(result);
                        // CardNotExist is also treated as opened. It then opens the pay-password
                        // view for the returned vip_no and user_id with haspwd=false.
                        dialogService.ShowDialog("BaseDialog", new DialogParameters("viewname=" + nameof(Views.Dialogs.ModifyPayPasswordView) + "&value=" + result?.Data?.vip_no
                            + "&haspwd=false" + "&userid=" + result?.Data?.user_id), (re) => { });
                    }
                    else
                    {
                        //显示会员信息并提示开卡失败
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_open_member_card + "&message=" + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Enter"), null);
                        // After a failed open, a card written earlier in this method is
                        // overwritten with a single space.
                        if (VipCardOpenModel.IsWrteCard)
                        {
                            string msg = string.Empty;
                            cardService.Write(" ", ref msg);
                        }
                        // QueryData stores the returned user_id in Code and queries again by that
                        // id. QueryVip still returns early if AddVip.Phone is empty.
                        if (result?.Code == CodeType.QueryData)
                        {
                            Code = result?.Data?.user_id;//卡号终端不返回
                            QueryVip("1");
                        }
                    }

                });
            });
        }
        /// <summary>
        /// Copies the reply into both AddVip and VipInfo, marks the dialog complete, turns focus
        /// off and widens the card-number field to 470 (ClearChangeData puts it back to 310). Then
        /// it tells the view "complete".
        /// </summary>
        private void OpenCardSuccess(K.Model.Responses.Response<K.Model.Responses.CardVipModel> result)
        {
            VipCardOpenModel.IsComplete = true;
            VipCardOpenModel.IsFocusable = false;
            VipCardOpenModel.AddVip.VipName = result?.Data?.name;
            VipCardOpenModel.AddVip.Phone = result?.Data?.telephone;
            VipCardOpenModel.AddVip.VipClass = result?.Data?.category_name;
            VipCardOpenModel.VipInfo.VipLevel = result?.Data?.category_name;
            // An empty preferential_ext clears the benefits list. Otherwise it is split on commas,
            // so "a,b" becomes ["a","b"].
            if (string.IsNullOrEmpty(result?.Data?.preferential_ext))
            {
                VipCardOpenModel.VipInfo.VipPowers.Clear();

            }
            else
            {
                VipCardOpenModel.VipInfo.VipPowers = new List<string>(result?.Data?.preferential_ext.Split(','));

            }
            VipCardOpenModel.VipInfo.VipName = result?.Data?.name;
            VipCardOpenModel.VipInfo.Phone = result?.Data?.telephone;
            VipCardOpenModel.VipInfo.CardNo = result?.Data?.card_number;
            VipCardOpenModel.VipInfo.VipNo = result?.Data?.vip_no;
            VipCardOpenModel.VipInfo.AccountBalance = result?.Data?.balance;

            VipCardOpenModel.VipInfo.GiftBalance = result?.Data?.gift_balance;
            //现金账户
            VipCardOpenModel.VipInfo.RechargeBalance = result?.Data?.recharge_balance;
            //e账户
            VipCardOpenModel.VipInfo.EBalance = result?.Data?.e_change;

            VipCardOpenModel.VipInfo.CouponCount = result?.Data?.coupon_num;
            VipCardOpenModel.VipInfo.Integral = result?.Data?.integral;
            VipCardOpenModel.CardNoWidth = 470;

            QueryMsg?.Invoke("complete");
        }


        /// <summary>
        /// 数据初始化
        /// </summary>
        public void LoadData()
        {
            // Only opens the card-number query page. Everything after that depends on the result
            // of that dialog.
            ShowQueryPage(ShowPageType.VipCardOpenRenronia.ToString());
        }

        /// <summary>
        /// 显示读卡提示页面
        /// </summary>
        /// <param name="type">0:会员开卡;1:开卡数据确认</param>
        /// <returns></returns>
        private void ShowQueryPage(string type, bool isChange = false)
        {
            // The dialog returns queryTxt and if_made_card. Any non-Yes result closes this dialog,
            // except when called from Change, which keeps the current data.
            dialogService.ShowDialog(nameof(Views.QueryVIPSmallView), new DialogParameters("title=" + Lang.label_physical_card_query + "&type=" + type + "&queryMaskTxt=" + Lang.tip_physical_card_number), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    //保存输入的卡号
                    VipCardOpenModel.AddVip.CardNo = dr.Parameters.GetValue<string>("queryTxt");

                    //用于确定写卡的状态
                    string if_made_card = dr.Parameters.GetValue<string>("if_made_card");
                    VipCardOpenModel.IsWrteCard = if_made_card == "1";
                    // The entry page is reset only when ShowDialogType is VipCardOpenRenronia.
                    // With any other value, only the card number and write flag are stored.
                    if (ShowDialogType == ShowPageType.VipCardOpenRenronia.ToString())
                    {
                        //显示会员开卡的数据录入页面
                        ShowPageData();
                    }
                }
                else
                {
                    if (!isChange)
                    {
                        Close();
                    }
                }
            });
        }
        /// <summary>
        /// 输入会员卡号信息后显示会员开卡数据录入页面
        /// </summary>
        private void ShowPageData()
        {
            // Puts the page into anonymous-open mode: all entry fields blank, read-card shown only
            // if GlobalClass.HasCard, and IsOldVip cleared.
            VipCardOpenModel.Title = Lang.label_open_member_card;
            VipCardOpenModel.ShowKeyboard = IsOpenVirtualKeyboard;
            VipCardOpenModel.IsShowReadCard = GlobalClass.HasCard;
            VipCardOpenModel.IsComplete = false;
            VipCardOpenModel.IsFocusable = true;
            VipCardOpenModel.RightMsg = Lang.label_anonymous_member_opens_card;
            VipCardOpenModel.RightMsg1 = Lang.tip_no_need_to_enter_the_membership;
            VipCardOpenModel.IsFrist = false;
            VipCardOpenModel.ShowTxtMsg = true;
            VipCardOpenModel.AddVip.Phone = "";
            VipCardOpenModel.AddVip.VipClass = "";
            VipCardOpenModel.AddVip.VipName = "";
            VipCardOpenModel.AddVip.Psw = "";
            VipCardOpenModel.AddVip.ConfirmPsw = "";
            VipCardOpenModel.VIPBirthday = "";
            VipCardOpenModel.VIPGender = "";
            IsOldVip = false;
            // The list is emptied first and then filled from a pool thread with scene "2". It
            // stays empty if that call fails, and Ok and QueryVip read whatever it holds at that
            // moment.
            VipCardOpenModel.VIPTypeList = new List<CategoriesInfo>();
            Task.Factory.StartNew(() =>
            {
                var result = dataService.GetVipCategoryInfo(GlobalClass.User.Token, "2");
                if (result != null && result.Code == CodeType.Success)
                {
                    VipCardOpenModel.VIPTypeList = result?.Data;
                }
            });
        }
        /// <summary>
        /// 显示会员信息
        /// </summary>
        /// <param name="jsondata"></param>
        private void ShowVipInfo(string jsondata)
        {
            // Empty JSON does nothing. Otherwise the text goes through CommHelper with false
            // before deserializing, and a null result binds nothing.
            if (string.IsNullOrEmpty(jsondata))
            {
                return;
            }
            jsondata = CommHelper.ReplaceOrRestoreExceptionString(jsondata, false);
            QueryVip vip = JsonConvert.DeserializeObject<QueryVip>(jsondata);
            if (vip != null)
            {
                BindModel(vip);
            }
        }
        /// <summary>
        /// 绑定界面模型
        /// </summary>
        /// <param name="vip"></param>
        private void BindModel(QueryVip vip)
        {
            // The class text is built as number, space, name; category "01" named "Gold" gives "01
            // Gold".
            VipCardOpenModel.AddVip.VipClass = vip.CategoryNo + " " + vip.CategoryName;
            VipCardOpenModel.VipInfo.VipLevel = vip.CategoryName;
            if (string.IsNullOrEmpty(vip.Preferential_ext))
            {
                VipCardOpenModel.VipInfo.VipPowers.Clear();

            }
            else
            {
                VipCardOpenModel.VipInfo.VipPowers = new List<string>(vip.Preferential_ext.Split(','));

            }
            VipCardOpenModel.VipInfo.VipName = vip.Name;
            VipCardOpenModel.VipInfo.Phone = vip.Telephone;
            VipCardOpenModel.VipInfo.CardNo = vip.CardNumber;
            VipCardOpenModel.VipInfo.VipNo = vip.VipNo;
            VipCardOpenModel.VipInfo.AccountBalance = vip.AccountBalance;
            VipCardOpenModel.VipInfo.GiftBalance = vip.GiftBalance;
            //现金账户
            VipCardOpenModel.VipInfo.RechargeBalance = vip.RechargeBalance;
            //e账户
            VipCardOpenModel.VipInfo.EBalance = vip.e_balance;
            VipCardOpenModel.VipInfo.CouponCount = vip.Coupon_num;
            VipCardOpenModel.VipInfo.Integral = vip.Integral;
            VipCardOpenModel.VipInfo.user_id = vip.UserId;
            VipCardOpenModel.AddVip.Psw = "";
            VipCardOpenModel.AddVip.ConfirmPsw = "";
            VipCardOpenModel.AddVip.Phone = vip.Telephone;
            VipCardOpenModel.AddVip.VipName = vip.Name;
            VipCardOpenModel.VIPBirthday = vip.Birthday;
            // Sex "1" checks M and anything else, empty included, checks G. Both flags are set, so
            // exactly one stays checked.
            if (vip.Sex == "1")
            {
                VipCardOpenModel.IsCheckM = true;
                VipCardOpenModel.IsCheckG = false;
            }
            else
            {
                VipCardOpenModel.IsCheckM = false;
                VipCardOpenModel.IsCheckG = true;
            }
            // An existing member's password fields become read-only and the entry hint text is
            // hidden.
            VipCardOpenModel.IsReadOnlyPwd = true;
            VipCardOpenModel.ShowTxtMsg = false;
        }
        /// <summary>
        /// 查询会员
        /// </summary>
        public void QueryVip(string isNewQuery = "0")
        {
            // No query is made for an empty phone, "--", or while closing. This also blocks the
            // by-id query started from Ok.
            if (string.IsNullOrEmpty(VipCardOpenModel.AddVip.Phone) || VipCardOpenModel.AddVip.Phone == "--" || IsCloseing)
            {
                return;
            }
            //清除上次查询的会员数据
            VipCardOpenModel.AddVip.VipClass = "";
            VipCardOpenModel.AddVip.VipName = "";
            VipCardOpenModel.AddVip.Psw = "";
            VipCardOpenModel.AddVip.ConfirmPsw = "";
            VipCardOpenModel.QueryTxtErr = "";
            // Reset before the lookup, so a failed or zero-match query leaves SelectVipType in
            // new-member mode.
            IsOldVip = false;
            //查询服务器会员信息
            var tel = VipCardOpenModel.AddVip.Phone.Replace(" ", "");
            //查询
            QueryVipMModel model = new QueryVipMModel()
            {
                token = GlobalClass.User.Token,
                scene = "5",
                code = tel,
                code_type = "1"
            };
            // "1" switches the search from phone (code_type "1") to the stored Code (code_type
            // "2"). For example, a QueryData reply in Ok sets Code, and the search then runs by
            // that user_id.
            if (isNewQuery == "1")
            {
                model.code = Code;
                model.code_type = "2";
            }
            // Both paths ask for an exact match.
            model.is_exact = "1";

            // The overlay owner is the window holding CurrentView, so LoadCmd must have run.
            ShowLoadingView.ShowLoading(Window.GetWindow(CurrentView), Lang.tip_vip_searching___);

            Task.Factory.StartNew(() =>
            {
                var result = dataService.QueryVipM(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoadingView.CloseCloading();
                    if (result?.Code == CodeType.Success)
                    {
                        // Clearing Code here means a later QueryVip("1") cannot resend an id from
                        // an earlier lookup.
                        if (!string.IsNullOrEmpty(Code))
                        {
                            Code = string.Empty;
                        }
                        // More than one match opens a chooser, which receives the phone text, the
                        // scene and the code type used here.
                        if (result.Data.total_count > 1)
                        {
                            //弹出有多个会员信息的界面让选择
                            dialogService.ShowDialog(nameof(Views.Dialogs.QueryVipNewView), new DialogParameters("code=" + tel + "&scene=" + model.scene + "&code_type=" + model.code_type + "&isquery=true"), (dr) =>
                            {
                                if (dr.Result == ButtonResult.Yes)
                                {
                                    dr.Parameters.GetValue<string>("vipno");
                                    dr.Parameters.GetValue<string>("code");
                                    var json = dr.Parameters.GetValue<string>("value");
                                    var msg = dr.Parameters.GetValue<string>("errMsg");
                                    // An empty errMsg binds the chosen member's JSON and marks
                                    // them as existing. Any other text goes to ShowMessage
                                    // instead.
                                    if (string.IsNullOrEmpty(msg))
                                    {
                                        // The category list is reloaded with an empty scene only
                                        // when it holds at most one entry. A null list compares as
                                        // false here, so it is not reloaded.
                                        if (VipCardOpenModel.VIPTypeList?.Count <= 1)
                                        {
                                            var works = dataService.GetVipCategoryInfo(GlobalClass.User.Token, "");
                                            if (works != null && works.Code == CodeType.Success)
                                            {
                                                VipCardOpenModel.VIPTypeList = works?.Data;
                                            }
                                        }
                                        ShowVipInfo(json);
                                        IsAnonymous = false;
                                        IsOldVip = true;
                                    }
                                    else
                                    {
                                        ShowMessage(msg);
                                    }
                                }
                            }
                            );
                        }
                        else if (result.Data.total_count == 1)
                        {
                            // A single match is bound straight from vips[0], setting the same
                            // fields BindModel sets from the JSON type.
                            var vip = result.Data.vips[0];

                            VipCardOpenModel.AddVip.VipClass = vip.category_no + " " + vip.category_name;
                            if (VipCardOpenModel.VIPTypeList?.Count <= 1)
                            {
                                var works = dataService.GetVipCategoryInfo(GlobalClass.User.Token, "");
                                if (works != null && works.Code == CodeType.Success)
                                {
                                    VipCardOpenModel.VIPTypeList = works?.Data;
                                }
                            }
                            VipCardOpenModel.VipInfo.VipLevel = vip.category_name;
                            if (string.IsNullOrEmpty(vip.preferential_ext))
                            {
                                VipCardOpenModel.VipInfo.VipPowers.Clear();

                            }
                            else
                            {
                                VipCardOpenModel.VipInfo.VipPowers = new List<string>(vip.preferential_ext.Split(','));

                            }
                            VipCardOpenModel.VipInfo.VipName = vip.name;
                            VipCardOpenModel.VipInfo.Phone = vip.telephone;
                            VipCardOpenModel.VipInfo.CardNo = vip.card_number;
                            VipCardOpenModel.VipInfo.VipNo = vip.vip_no;
                            VipCardOpenModel.VipInfo.AccountBalance = vip.balance;
                            VipCardOpenModel.VipInfo.GiftBalance = vip.gift_amount;
                            VipCardOpenModel.VipInfo.RechargeBalance = vip.recharge_balance;
                            VipCardOpenModel.VipInfo.EBalance = vip.e_balance;
                            VipCardOpenModel.VipInfo.CouponCount = vip.coupon_num;
                            VipCardOpenModel.VipInfo.Integral = vip.integral;
                            VipCardOpenModel.VipInfo.user_id = vip.user_id;
                            VipCardOpenModel.VIPBirthday = vip.birthday;
                            if (vip.sex == "1")
                            {
                                VipCardOpenModel.IsCheckM = true;
                                VipCardOpenModel.IsCheckG = false;
                            }
                            else
                            {
                                VipCardOpenModel.IsCheckM = false;
                                VipCardOpenModel.IsCheckG = true;
                            }
                            // Moves the query text into TxtInput, clears it and hides the query
                            // panel.
                            VipCardOpenModel.TxtInput = VipCardOpenModel.QueryTxt;//急需这个进行切换
                            VipCardOpenModel.QueryTxt = "";
                            VipCardOpenModel.IsShowQuery = false;
                            VipCardOpenModel.AddVip.Psw = "";
                            VipCardOpenModel.AddVip.ConfirmPsw = "";
                            VipCardOpenModel.AddVip.Phone = vip.telephone;
                            VipCardOpenModel.AddVip.VipName = vip.name;
                            VipCardOpenModel.IsReadOnlyPwd = true;
                            VipCardOpenModel.ShowTxtMsg = false;
                            // Marks the member as existing, which changes the category scene in
                            // SelectVipType.
                            IsAnonymous = false;
                            IsOldVip = true;
                        }
                        else
                        {
                            //新的开卡
                            VipCardOpenModel.IsOldVipCardOpen = false;
                            VipCardOpenModel.RightMsg = Lang.label_new_member_opens_card;
                            VipCardOpenModel.RightMsg1 = Lang.label_register_member_information_and_open_a_card;
                            VipCardOpenModel.ShowTxtMsg = true;
                            VipCardOpenModel.VipInfo = new VipInfo();
                            VipCardOpenModel.AddVip.VipClass = VipCardOpenModel.VIPTypeList?.FirstOrDefault()?.name_ext;
                            IsAnonymous = false;
                        }
                        // Sent after any of the three success branches.
                        QueryMsg.Invoke("showData");
                    }
                    else
                    {
                        // A failed reply goes to ShowMessage, which substitutes the not-found text
                        // for an empty message.
                        ShowMessage(result?.Message);
                    }
                });
            });
        }


        /// <summary>
        /// 切换卡
        /// </summary>
        public void Change()
        {
            // Reopens the card-number query with isChange true, so cancelling keeps this dialog
            // and its data.
            ShowQueryPage(ShowPageType.VipCardOpenRenronia.ToString(), true);
        }
        /// <summary>
        /// Used after a completed open. It replaces VipInfo and AddVip, restores width 310 and
        /// IsFrist, then asks for a card again; cancelling that query closes the dialog.
        /// </summary>
        public void ClearChangeData()
        {
            VipCardOpenModel.VipInfo = new VipInfo();
            VipCardOpenModel.AddVip = new AddVipInfo();
            VipCardOpenModel.IsComplete = false;
            VipCardOpenModel.IsFocusable = true;
            VipCardOpenModel.AddVip.CardNo = "";
            VipCardOpenModel.IsFrist = true;
            VipCardOpenModel.CardNoWidth = 310;

            ShowQueryPage(ShowPageType.VipCardOpenRenronia.ToString());
        }
        /// <summary>
        /// 打开系统软键盘
        /// </summary>
        public void ShowSystemKey()
        {
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }
        /// <summary>
        /// 写卡
        /// </summary>
        /// <returns></returns>
        public bool WriteCard(ref string msg)
        {
            // Writes AddVip.CardNo. The result and msg come from the card service.
            return cardService.Write(VipCardOpenModel.AddVip.CardNo, ref msg);
        }

        /// <summary>
        /// 选择会员类型
        /// </summary>
        private void SelectVipType()
        {
            // Scene "2" is used for a new member and empty for an existing one, the same values
            // used by ShowPageData and by the reload in QueryVip.
            string scene = "2";
            if (IsOldVip)
            {
                scene = string.Empty;
            }
            // The current SelectVIPType number is passed in and is empty when none is chosen. This
            // dialog applies its answer on OK, where the other dialogs here use Yes.
            dialogService.ShowDialog(nameof(Views.Dialogs.AddVIP.VIPClassifyView), new DialogParameters("code=" + VipCardOpenModel.SelectVIPType?.no + "&scene=" + scene), (dr) =>
            {
                if (dr.Result == ButtonResult.OK)
                {
                    // The chosen category becomes SelectVIPType, which Ok prefers for category_no.
                    // VipClass shows its name_ext.
                    VipCardOpenModel.SelectVIPType = JsonConvert.DeserializeObject<CategoriesInfo>(dr.Parameters.GetValue<string>("result"));
                    VipCardOpenModel.AddVip.VipClass = VipCardOpenModel.SelectVIPType.name_ext;
                    if (IsOldVip)
                    {
                        //在选择会员类型返回来切换下类型数据
                        VipCardOpenModel.VIPTypeList = JsonConvert.DeserializeObject<List<CategoriesInfo>>(dr.Parameters.GetValue<string>("listdata"));
                    }
                    // After a choice, focus moves to the name box with its text selected.
                    CurrentView.txtname.Focus();
                    CurrentView.txtname.SelectAll();
                }
            });
        }

        /// <summary>
        /// 错误信息显示
        /// </summary>
        public void ShowMessage(string message)
        {
            // An empty message becomes the not-found text. Newlines are removed for the inline
            // QueryTxtErr, while the dialog shows the full text and reports "err" when it closes.
            if (string.IsNullOrEmpty(message))
            {
                message = Lang.tip_no_member_information_found;
            }
            VipCardOpenModel.QueryTxtErr = message.Replace("\n", "");
            dialogService.ShowDialog(nameof(Views.PosSaveView), new DialogParameters("text=" + Lang.label_tips + "&msg=" + message + "&alignment=center" + "&saveerror=1" + "&isshowcancelbtn=1"), (dr) =>
            {
                QueryMsg.Invoke("err");
            });
        }

        /// <summary>
        /// 打开窗口
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // ShowDialogType comes from the caller; only the VipCardOpenRenronia value leads on to
            // the entry page after a card number is read.
            ShowDialogType = parameters.GetValue<string>("showdialogtype");
        }
        /// <summary>
        /// The dialog can always be closed. OnDialogClosed below does nothing.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }
    }
}
