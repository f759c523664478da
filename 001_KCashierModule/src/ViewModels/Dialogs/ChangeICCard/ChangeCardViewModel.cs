/*
 * Drives a dialog that moves a member's account from an old card to a new card. The old card
 * number is looked up through the data service. The new card number is typed in or read from the
 * card device, and the code then decides whether the device must write the new card before the
 * server is asked to rebind the member. All bound state lives in the ChangeCardModel, and every
 * update made after a background call is sent back through the WPF dispatcher. An old-card lookup
 * has to fill DataModel.Vip before a swap, because ReplaceCard sends its Vip_no as the old number;
 * CompleteCommand resets everything for the next swap.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.IniConfig;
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
using CardVipInfo = K.CashierModule.Models.Dialogs.ChangeICCard.CardVipInfo;

namespace K.CashierModule.ViewModels.Dialogs.ChangeICCard
{
    /// <summary>
    /// 换卡
    /// </summary>
    public class ChangeCardViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Card reader/writer used both to read the new card number and to write it onto the card
        /// before the swap.
        /// </summary>
        private ICardDeviceService cardService;

        /// <summary>
        /// Backend used for the member lookup and the card-replacement request; both calls block,
        /// so they run on worker tasks.
        /// </summary>
        private IDataService dataService;

        /// <summary>
        /// Opens the member picker and the failure tips dialogs.
        /// </summary>
        private IDialogService dialogService;

        /// <summary>
        /// 换卡之前查询卡
        /// </summary>
        public Action<bool> QueryOldCardAfter;

        /// <summary>
        /// Raised by Close with a null result to ask the dialog host to close.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 读卡
        /// </summary>
        public DelegateCommand ReadCommand { get; set; }

        /// <summary>
        /// 换卡
        /// </summary>
        public DelegateCommand ChangeCommand { get; set; }

        /// <summary>
        /// The string argument becomes QueryVip's mode: "0" or none looks up the old card, "1"
        /// looks up the new card as part of a swap, "2" looks up a card just read from the device.
        /// </summary>
        public DelegateCommand<string> QueryVipCommand { get; set; }

        /// <summary>
        /// 完成
        /// </summary>
        public DelegateCommand CompleteCommand { get; set; }

        /// <summary>
        /// Single state object the view binds to; created in the constructor, while its Vip member
        /// is replaced on success and on reset.
        /// </summary>
        private ChangeCardModel dataModel;
        public ChangeCardModel DataModel
        {
            get { return dataModel; }
            set { dataModel = value; }
        }
        #region 构造函数

        /// <summary>
        /// 换卡构造函数
        /// </summary>
        /// <param name="containerExtension"></param>
        public ChangeCardViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new ChangeCardModel();
            CloseCommand = new DelegateCommand(Close);
            QueryVipCommand = new DelegateCommand<string>(QueryVip);
            ReadCommand = new DelegateCommand(Read);
            ChangeCommand = new DelegateCommand(Change);
            CompleteCommand = new DelegateCommand(ClearChangeData);
            // Runs last so the commands and the model already exist when the initial flags are
            // set.
            LoadData();
        }

        #endregion
        /// <summary>
        /// Dialog caption shown by the host, taken from the current language resources.
        /// </summary>
        public string Title
        {
            get
            {
                return Lang.label_change_card;
            }
        }
        /// <summary>
        /// 加载Data
        /// </summary>
        public void LoadData()
        {
            // The read-card button is shown only when the terminal is configured with a card
            // device.
            DataModel.IsShowReadCard = GlobalClass.HasCard;
            DataModel.IsFrist = true;
            DataModel.IconType = IconTypes.warn;
            DataModel.IsComplete = false;
            DataModel.QueryOldCardTxtErr = "";
            DataModel.QueryTxtErr = "";
            // Virtual keyboard visibility follows the base class setting.
            DataModel.IsShowKeyBoard = IsOpenVirtualKeyboard;
            ReSetLang();
        }

        private void ReSetLang()
        {
            // Chinese uses a 32pt font and the Chinese success icon, English a 24pt font and the
            // English icon; any other language leaves both untouched.
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    DataModel.OperSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();
                    DataModel.FontSize32_24 = 32;
                    break;
                case Langs.en:
                    DataModel.OperSuccessIcon = Application.Current.Resources["OperSuccessEnlishIcon"].ToString();
                    DataModel.FontSize32_24 = 24;
                    break;
                default:
                    break;
            }
        }
        #region 读卡
        /// <summary>
        /// 读卡
        /// </summary>
        public void Read()
        {
            try {
                // The reader answers through a callback, so every model change is marshalled onto
                // the UI thread with Dispatcher.Invoke.
                cardService.Read((t) => {
                   Application.Current.Dispatcher.Invoke(() =>
                   {
                       // A null reply, or one without a "result" key, is ignored and leaves the
                       // dialog as it was.
                       if (t == null || !t.ContainsKey("result")) {
                            return;
                        }
                        DataModel.QueryTxt = t["result"];
                       DataModel.QueryTxtErr = t.ContainsKey("message") ? t["message"] : "";
                        // The operator from the card config is sent as operate; a value of "2"
                        // makes QueryVip skip the is_iccard check.
                        DataModel.QueryOperator = IniCardConfig.GetCardOperate();
                        // An empty message means a good read, so the number is looked up in mode
                        // "2"; otherwise the error is shown under the new-card box and
                        // QueryOldCardAfter is told that a new-card query ended.
                        if (string.IsNullOrEmpty(DataModel.QueryTxtErr))
                           {
                               QueryVip("2");
                           }
                           else
                           {
                               ShowMessage(DataModel.QueryTxtErr, "1");
                               QueryOldCardAfter(true);
                           }
                   }, new object[0]);
                });
            }
            catch (Exception) { }
        }

        #endregion

        #region 查询Vip
        /// <summary>
        /// 旧卡查询Vip(1：新卡查询，2：新储值卡未写卡查询)
        /// </summary>
        /// <param name="isNewCardQuery">1:点击查询；2：点击读卡</param>
        private void QueryVip(string isNewCardQuery = "0")
        {
            // Guards against starting a second lookup while one is still running; IsShowWait is
            // cleared only when the reply arrives.
            if (DataModel.IsShowWait)
            {
                return;
            }
            DataModel.QueryOldCardTxtErr = "";
            DataModel.QueryTxtErr = "";
            QueryVipMModel model = new QueryVipMModel();
            model.token = GlobalClass.User.Token;
            model.scene = "9";
            // Mode "0" searches by the old-card text in scene "9"; modes "1" and "2" replace the
            // code with the new-card number and switch to scene "9.1".
            model.code = DataModel.QueryOldCardTxt;
            if (isNewCardQuery == "1" || isNewCardQuery == "2")
            {
                model.code = DataModel.QueryTxt;
                model.operate = DataModel.QueryOperator;
                model.scene = "9.1";
                model.is_exact = "1"; //换卡是精确查询（讨论查出来，校验会员状态的只能输入）
            }
            DataModel.IsShowWait = true;
            // The blocking lookup runs on a worker task, and its result is applied on the UI
            // thread.
            Task.Factory.StartNew(() =>
            {
                var result = dataService.QueryVipM(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DataModel.IsShowWait = false;
                    if (result != null && result.Code == CodeType.Success)
                    {
                        if (isNewCardQuery == "1" || isNewCardQuery == "2")
                        {
                            // For new-card lookups with data and an operate value other than "2",
                            // the reply only decides how the swap proceeds; the member fields are
                            // not copied.
                            if (result.Data != null && model.operate != "2")
                            {
                                if (result.Data.vips.Any())
                                {
                                    // True only when the first match reports is_iccard "1". When
                                    // the list is empty the earlier value is kept.
                                    DataModel.IsWrteCard = result?.Data?.vips[0]?.is_iccard == "1";
                                }
                                // A card that must be written is written right away only in mode
                                // "1"; in mode "2" the flag is just recorded for the next Change
                                // press.
                                if (DataModel.IsWrteCard.GetValueOrDefault())
                                {
                                    if (isNewCardQuery == "1")
                                        ChangeCardFunc();
                                }
                                else
                                {
                                    // When no write is needed (false or still null), the server
                                    // swap is started directly, in both mode "1" and mode "2".
                                    Task.Factory.StartNew(() => { ReplaceCard(); });
                                }
                                // This early return skips QueryOldCardAfter below.
                                return;
                            }
                        }

                        // Reached for old-card lookups, and for new-card lookups whose data is
                        // null or whose operate is "2". Several matches open a picker dialog,
                        // seeded with the old-card text and the scene used.
                        if (result.Data?.total_count > 1)
                        {
                            dialogService.ShowDialog(nameof(QueryVIPSmallView),
                                new DialogParameters($"type={ShowPageType.ChangeCard}&querytext={DataModel.QueryOldCardTxt}&scene={model.scene}&isquery=true"), (t) =>
                                {
                                    if (t.Result == ButtonResult.Yes)
                                    {
                                        string vipno = t.Parameters.GetValue<string>("vipno");
                                        string querytext = t.Parameters.GetValue<string>("queryTxt");
                                        string vipobj = t.Parameters.GetValue<string>("jsonvip");
                                        // The picked member comes back as JSON; it passes through
                                        // CommHelper.ReplaceOrRestoreExceptionString with false
                                        // before being deserialized.
                                        QueryVip vip = JsonConvert.DeserializeObject<QueryVip>(CommHelper.ReplaceOrRestoreExceptionString(vipobj, false));
                                        if (vip != null)
                                        {
                                            DataModel.Vip.Category_name = vip.CategoryName;
                                            DataModel.Vip.Name = vip.Name;
                                            DataModel.Vip.Telephone = vip.Telephone;
                                            DataModel.Vip.Card_number = vip.CardNumber;
                                            DataModel.Vip.Vip_no = vip.VipNo;
                                            DataModel.Vip.Balance = vip.AccountBalance;
                                            DataModel.Vip.Gift_balance = vip.GiftBalance;
                                            DataModel.Vip.Recharge_balance = vip.RechargeBalance;
                                            DataModel.Vip.E_Change = vip.e_balance;
                                            DataModel.Vip.Coupon_num = vip.Coupons.Count().ToString();
                                            DataModel.Vip.Integral = vip.Integral;
                                            DataModel.Vip.Preferential = vip.PreferentialStr;
                                            // The comma-separated list becomes a list of strings,
                                            // e.g. "a,b" gives ["a","b"].
                                            DataModel.Vip.Preferential_ext = new List<string>(vip.Preferential_ext.Split(','));
                                            DataModel.Vip.Expiration_time = vip.ExpirationTime;
                                            // Marks the page as holding a looked-up member.
                                            DataModel.IsFrist = false; //清空换卡页面数据
                                        }
                                    }
                                });
                        }
                        else if (result.Data?.total_count == 1)
                        {
                            // Exactly one match is copied straight into DataModel.Vip without
                            // asking the user.
                            var firstVip = result?.Data?.vips?.FirstOrDefault();
                            if (firstVip != null)
                            {
                                DataModel.Vip.Category_name = firstVip.category_name;
                                DataModel.Vip.Name = firstVip.name;
                                DataModel.Vip.Telephone = firstVip.telephone;
                                DataModel.Vip.Card_number = firstVip.card_number;
                                DataModel.Vip.Vip_no = firstVip.vip_no;
                                DataModel.Vip.Balance = firstVip.balance;
                                DataModel.Vip.Gift_balance = firstVip.gift_amount;
                                DataModel.Vip.Recharge_balance = firstVip.recharge_balance;
                                DataModel.Vip.E_Change = firstVip.e_balance;
                                DataModel.Vip.Coupon_num = firstVip.coupon_num;
                                DataModel.Vip.Integral = firstVip.integral;
                                DataModel.Vip.Preferential = firstVip.preferential;
                                DataModel.Vip.Preferential_ext = new List<string>(firstVip.preferential_ext.Split(','));
                                DataModel.Vip.Expiration_time = firstVip.expiration_time;
                                DataModel.IsFrist = false; //清空换卡页面数据
                            }
                        }
                        else
                        {
                            // No match: the message is routed by mode, and in mode "1" an unknown
                            // new card lets the swap go ahead through ReplaceCard.
                            ShowMessage(result?.Message, isNewCardQuery);
                            Task.Factory.StartNew(() => { if (isNewCardQuery == "1") ReplaceCard(); });
                        }
                    }
                    else
                    {
                        // A failed or null reply only shows the message; no state besides the
                        // error text changes.
                        ShowMessage(result?.Message, isNewCardQuery);
                    }
                    // Told whether the finished lookup was for a new card ("1" or "2") or for the
                    // old card.
                    QueryOldCardAfter(isNewCardQuery == "1" || isNewCardQuery == "2");
                });
            });
        }

        #endregion

        #region 换卡逻辑
        /// <summary>
        /// 换卡
        /// </summary>
        public void Change()
        {
            // Change does nothing until IsBtnUse is set; ClearChangeData clears it again.
            if (!DataModel.IsBtnUse)
            {
                return;
            }

            //是否写卡为空就先查询读卡卡号是否存在
            if (!DataModel.IsWrteCard.HasValue)
            {
                // The first press with an unknown write flag runs lookup "1". That lookup either
                // writes the card or calls ReplaceCard itself, so one press can finish the swap.
                QueryVip("1");
                return;
            }
            //判断是否存在
            if (DataModel.IsWrteCard.Value)
            {
                ChangeCardFunc();
            }
            else
            {
                // The wait overlay is shown before the worker starts; ReplaceCard clears it on the
                // UI thread.
                DataModel.IsShowWait = true;
                Task.Factory.StartNew(() => { ReplaceCard(); });
            }
        }
        /// <summary>
        /// 换卡的写卡
        /// </summary>
        private void ChangeCardFunc()
        {
            string msg = "";
            DataModel.IsShowWriteCardWait = true;
            Task.Factory.StartNew(() =>
            {
                // The device write runs off the UI thread; msg receives any error text from the
                // device.
                var writeFlag= cardService.Write(DataModel.QueryTxt, ref msg);
                Application.Current.Dispatcher.Invoke(()=>{
                    DataModel.IsShowWriteCardWait = false;
                // A failure with a device message shows that message, a success goes on to the
                // server swap, and a failure with no message shows the generic write-failed tip.
                if (!writeFlag && !string.IsNullOrEmpty(msg))
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={msg}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                }
                else
                {
                    if (writeFlag) {
                        // Here ReplaceCard runs inside the dispatcher callback, so its service
                        // call runs on the UI thread, unlike the other call sites, which start it
                        // on a worker task.
                        ReplaceCard();
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={Lang.tip_ic_card_failed_to_write_card}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                    }    
                }
                },new object[0]);
            });
        }

        /// <summary>
        /// 更新会员卡接口
        /// </summary>
        private void ReplaceCard()
        {
            string msg = string.Empty;
            DataModel.IsShowWait = true;
            ReplaceCardModel model = new ReplaceCardModel();
            model.token = GlobalClass.User.Token;
            // The old number comes from the member found by the earlier lookup, and the new number
            // from the new-card box or the device read.
            model.old_vip_no = DataModel.Vip.Vip_no;
            model.new_vip_no = DataModel.QueryTxt;
            // Blocking call; the result is applied on the UI thread below.
            var result = dataService.ReplaceCardVipData(model);
            Application.Current.Dispatcher.Invoke(() =>
            {
                DataModel.IsShowWait = false;
                if (result.Code == CodeType.Success)
                {
                    if (result?.Data != null)
                    {
                        // A fresh CardVipInfo replaces the old-card member, so the page now shows
                        // the member as bound to the new card.
                        DataModel.Vip = new CardVipInfo();
                        DataModel.Vip.Vip_no = result.Data.vip_no;
                        DataModel.Vip.Balance = result.Data.balance;                       
                        DataModel.Vip.Category_no = result.Data.category_no;
                        DataModel.Vip.Category_name = result.Data.category_name;
                        DataModel.Vip.Telephone =  result.Data.telephone;
                        DataModel.Vip.Name = result.Data.name;
                        DataModel.Vip.Card_number = result.Data.card_number;
                        DataModel.Vip.Integral = result.Data.integral;
                        DataModel.Vip.Integral_add = result.Data.integral_add;
                        DataModel.Vip.Recharge_balance = result.Data.recharge_balance;
                        DataModel.Vip.Gift_balance =  result.Data.gift_balance;
                        DataModel.Vip.E_Change = result.Data.e_change;
                        DataModel.Vip.Coupon_num = result.Data.coupon_num;
                        DataModel.Vip.Preferential = result.Data.preferential;
                        DataModel.Vip.Preferential_ext = new List<string>(result.Data.preferential_ext.Split(','));
                        DataModel.Vip.Is_iccard = result.Data.is_iccard;
                    }
                   //更换卡是否已写卡，true:是，false:否
                    if(DataModel.IsWrteCard.GetValueOrDefault()) ReplaceAfterRead();
                    // Switches the page to its finished state whether or not the response carried
                    // data.
                    UpdateUI();
                }
                else
                {
                    // On failure the page stays editable and the server message is shown under the
                    // change-card title.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_change_card}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Enter"), null);
                    msg = string.Empty;
                }
            });
        }
        /// <summary>
        /// 替换卡之后刷新状态
        /// </summary>
        private void ReplaceAfterRead()
        {
            // Reads the freshly written card back and only logs when its number differs from the
            // member number returned by the server; the page state is not changed.
            cardService.Read((t) => {
                if (t != null && t.ContainsKey("result"))
                {
                    if (t["result"] != DataModel.Vip.Vip_no)
                        logger?.Info("读卡号：" + t["result"] + ",写卡号" + DataModel.Vip.Vip_no);
                }
            });           
        }
        /// <summary>
        /// Locks both input boxes, hides the change and read buttons and the keyboard, and turns
        /// the button text into the continue prompt.
        /// </summary>
        public void UpdateUI()
        {
            DataModel.IconType = IconTypes.warn;
            DataModel.IsComplete = true;
            DataModel.IsShowChangeBtn = false;
            DataModel.BtnText = Lang.bt_continue_operation;
            DataModel.IsShowKeyBoard = false;
            DataModel.IsReadOnly_OldCard = true;
            DataModel.IsReadOnly_NewCard = true;
            DataModel.IsEnableRead = false;
            DataModel.IsShowReadCard = false;
        }
        #endregion
        #region 完成
        /// <summary>
        /// 完成
        /// </summary>
        public void ClearChangeData()
        {
            // Bound to CompleteCommand; returns the page to the same state LoadData sets up, but
            // also clears the inputs and the member.
            DataModel.QueryOldCardTxt = "";
            DataModel.QueryTxt = "";
            DataModel.Vip = new CardVipInfo();
            DataModel.IsShowChangeBtn = true;
            DataModel.IsComplete = false;
            if (IsOpenVirtualKeyboard)
            {
                DataModel.IsShowKeyBoard = true;
            }
            DataModel.IsReadOnly_OldCard = false;
            DataModel.IsReadOnly_NewCard = false;
            DataModel.IsEnableRead = true;
            DataModel.BtnText = Lang.tip_enter_old_member_card;
            DataModel.IsFrist = true;
            // Re-enables the base class shortcut keys for the next swap.
            IsOpenShortKey = true;
            DataModel.IsShowReadCard = GlobalClass.HasCard;
            // The change button stays disabled until IsBtnUse is set again.
            DataModel.IsBtnUse = false;
            // Null forces the next Change press to look the new card up again instead of reusing
            // the previous card's write flag.
            DataModel.IsWrteCard = null;
        }
        #endregion
        #region 提示消息
        /// <summary>
        /// 提示消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="isNewCardQuery"></param>
        private void ShowMessage(string message, string isNewCardQuery)
        {
            // Mode "0" and unknown modes write to the old-card error text, and modes "1" and "2"
            // to the new-card error text.
            switch (isNewCardQuery)
            {
                case "0":
                         // Only an old-card lookup falls back to the "no member found" text when
                         // the message is empty.
                         message = string.IsNullOrEmpty(message)? Lang.tip_no_member_information_found:message ;
                    DataModel.QueryOldCardTxtErr = message;
                    break;
                case "1":
                    DataModel.QueryTxtErr = message;
                    break;
                case "2":
                    DataModel.QueryTxtErr = message;
                    break;
                default:
                    DataModel.QueryOldCardTxtErr = message;
                    break;
            }
        }
        #endregion
        #region 实现IDailogAware接口

        /// <summary>
        /// Closes without a dialog result, so callers get null rather than a ButtonResult.
        /// </summary>
        public void Close()
        {
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// The dialog can be closed at any time, even during a lookup or a card write.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        #endregion
    }
}
