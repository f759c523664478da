/*
 * Drives a dialog for opening a member card. The operator first looks up an existing member by a
 * typed code or a code read from a card, then enters password, phone and name to open the card,
 * optionally writing the card number to a physical card first. OnDialogOpened calls LoadData to
 * reset the bound model. A card read or the query command passes QueryTxt to queryVip; a single
 * match fills VipInfo and AddVip and hides the query panel, and ok then sends VipInfo.VipNo from
 * that lookup. Service calls run on a background task, and their results are applied on the UI
 * dispatcher while a loading overlay is shown.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.IniConfig;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    /// <summary>
    /// Implements IDialogAware, so the dialog service calls OnDialogOpened on each open and closes
    /// the dialog when RequestClose is raised.
    /// </summary>
    public class VipCardOpenViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Card reader/writer device. It reads a code for lookup, writes the card number before
        /// opening, and is overwritten with a blank after a failed open.
        /// </summary>
        private ICardDeviceService cardService;
        private IDataService dataService;
        /// <summary>
        /// Used only to show failure tips with a "TipsDialog" parameter string.
        /// </summary>
        public IDialogService dialogService;

        /// <summary>
        /// Resolves the services from the container and binds each view command to a private
        /// handler; the model instance created here is reused across every open of the dialog.
        /// </summary>
        public VipCardOpenViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            cardService = containerExtension.Resolve<ICardDeviceService>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            VipCardOpenModel = new VipCardOpenModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            ShowQueryCommand = new DelegateCommand(showQuery);
            ReadCommand = new DelegateCommand(read);
            QueryVipCommand = new DelegateCommand(queryVip);
            ShowSystemKeyCmd = new DelegateCommand(showSystemKey);
        }

        /// <summary>
        /// Raised with null by close, so the dialog closes without a result.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public VipCardOpenModel VipCardOpenModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand ShowQueryCommand { get; set; }
        public DelegateCommand ReadCommand { get; set; }
        public DelegateCommand QueryVipCommand { get; set; }
        public DelegateCommand ShowSystemKeyCmd { get; set; }

        /// <summary>
        /// Called with false once a card read delivers a result. read invokes it without a null
        /// check, so the view must assign it before reading a card.
        /// </summary>
        public Action<bool> QueryMsg;
        /// <summary>
        /// String-tagged callback to the view: "complete" after a card is opened, "txtintegrl"
        /// after exactly one member is found.
        /// </summary>
        public Action<string> CallAction;

        /// <summary>
        /// Left empty; the visible title is set on the model in LoadData.
        /// </summary>
        public string Title => "";

        /// <summary>
        /// Runs on every open so that values from a previous use of this same view model do not
        /// show. The dialog starts on the query step, not complete and marked as first use.
        /// </summary>
        public void LoadData()
        {
            ReSetLang();
            VipCardOpenModel.Title = Controls.Properties.Lang.label_open_member_card;
            VipCardOpenModel.ShowKeyboard = IsOpenVirtualKeyboard;
            // The read-card button is shown only when GlobalClass.HasCard is set.
            VipCardOpenModel.IsShowReadCard = GlobalClass.HasCard;
            VipCardOpenModel.IsComplete = false;
            VipCardOpenModel.IsShowQuery = true;
            VipCardOpenModel.IsFrist = true;
            VipCardOpenModel.AddVip.CardNo = "";
            VipCardOpenModel.AddVip.VipClass = "";
            VipCardOpenModel.VipInfo.VipLevel = "";
            VipCardOpenModel.VipInfo.VipPowers.Clear();
            VipCardOpenModel.VipInfo.VipName = "";
            VipCardOpenModel.VipInfo.Phone = "";
            VipCardOpenModel.VipInfo.CardNo = "";
            VipCardOpenModel.VipInfo.AccountBalance = "";
            VipCardOpenModel.VipInfo.GiftBalance = "";
            VipCardOpenModel.VipInfo.RechargeBalance = "";
            VipCardOpenModel.VipInfo.CouponCount = "";
            VipCardOpenModel.VipInfo.Integral = "";
            VipCardOpenModel.TxtInput = "";
            VipCardOpenModel.QueryTxt = "";
            VipCardOpenModel.AddVip.Psw = "";
            VipCardOpenModel.AddVip.ConfirmPsw = "";
            VipCardOpenModel.AddVip.Phone = "";
            VipCardOpenModel.AddVip.VipName = "";
        }

        /// <summary>
        /// Chooses the success icon resource and a 40 or 30 font size for the current language; for
        /// any other Langs value, the previous values stay.
        /// </summary>
        private void ReSetLang()
        {
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    VipCardOpenModel.OperSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();
                    VipCardOpenModel.FontSize40_30 = 40;
                    break;
                case Langs.en:
                    VipCardOpenModel.OperSuccessIcon = Application.Current.Resources["OperSuccessEnlishIcon"].ToString();
                    VipCardOpenModel.FontSize40_30 = 30;
                    break;
            }
        }

        /// <summary>
        /// Closes the on-screen keyboard first so it does not stay open after the dialog is gone.
        /// </summary>
        private void close()
        {
            TouchKeyBoardHelper.CloseKeyBoardFun();
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// The request is built from the current model before any card write. vip_no comes from the
        /// last successful queryVip, and spaces are stripped from the phone, e.g. "12 34 56"
        /// becomes "123456".
        /// </summary>
        private void ok()
        {
            var model = new VipOpenCardModel
            {
                token = GlobalClass.User.Token,
                vip_no = VipCardOpenModel.VipInfo.VipNo,
                password = VipCardOpenModel.AddVip.Psw,
                confirm_password = VipCardOpenModel.AddVip.ConfirmPsw,
                mobile = VipCardOpenModel.AddVip.Phone?.Replace(" ", ""),
                vip_name = VipCardOpenModel.AddVip.VipName
            };

            // If the found member is flagged as an IC card, the card number is written first. If
            // the write fails, the tip shows the device message and no request is sent.
            if (VipCardOpenModel.IsWrteCard)
            {
                string msg = string.Empty;
                if (!writeCard(ref msg))
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_open_member_card}&message={msg}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Enter"));
                    return;
                }
            }

            ShowLoadingView.ShowLoading(Application.Current.MainWindow, "正在请求中...");
            // The service call runs on a worker task. Handling of the result is marshalled to the
            // UI thread because it changes bound properties and opens dialogs.
            Task.Factory.StartNew(() => {
                Response<CardVipModel> result = dataService.VipOpenCard(model);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoadingView.CloseCloading();
                    // A null result takes the failure branch, and the tip shows an empty message.
                    if (result?.Code == CodeType.Success)
                    {
                        VipCardOpenModel.IsComplete = true;
                        // On success, the entered name and phone are copied into VipInfo so the
                        // completion view shows them.
                        VipCardOpenModel.VipInfo.VipName = VipCardOpenModel.AddVip.VipName;
                        VipCardOpenModel.VipInfo.Phone = VipCardOpenModel.AddVip.Phone?.Replace(" ", "");
                        CallAction?.Invoke("complete");
                    }
                    else
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Controls.Properties.Lang.label_open_member_card}&message={result?.Message}&text={Controls.Properties.Lang.bt_understand}&EnterKeyText=Enter"));
                        
                        //擦卡
                        string msg = string.Empty;
                        // Writes a single space to the card to overwrite any number written
                        // earlier; this runs whether or not a write took place in this call.
                        cardService.Write(" ",ref msg);
                    }
                });
            });
        }

        /// <summary>
        /// Switches the view back to the query step without clearing the member already shown.
        /// </summary>
        private void showQuery()
        {
            VipCardOpenModel.IsShowQuery = true;
        }

        private void read()
        {
            try
            {
                // The device callback gets a key/value dictionary and is marshalled to the UI
                // dispatcher before the model is touched; a null dictionary or one without
                // "result" is ignored.
                cardService.Read((t) => { Application.Current.Dispatcher.Invoke(() =>
                {
                    if (t != null)
                    {
                        if (t.ContainsKey("result"))
                        {
                            VipCardOpenModel.QueryTxt = t["result"];
                            // If the "message" key is missing, it counts as no device error.
                            string msg = t.ContainsKey("message") ? t["message"] : "";
                            VipCardOpenModel.QueryOperator = IniCardConfig.GetCardOperate();
                            if (!string.IsNullOrEmpty(msg))
                            {
                                // A non-empty device message is shown as the query error.
                                VipCardOpenModel.QueryTxtErr = msg;
                            }

                            QueryMsg(false);

                            // The lookup starts automatically only when no error text is present.
                            if (string.IsNullOrWhiteSpace(VipCardOpenModel.QueryTxtErr))
                            {
                                queryVip();
                            }
                        }
                    }
                 }); });
            }
            catch (Exception) { }
            
        }

        /// <summary>
        /// Writes the card number from the last lookup; returns the device's success flag and
        /// passes back its error text through msg.
        /// </summary>
        private bool writeCard(ref string msg)
        {
            return cardService.Write(VipCardOpenModel.AddVip.CardNo, ref msg);
        }

        private void queryVip()
        {
            // scene "5" and is_exact "1" are fixed. operate is the card-operation setting stored
            // by read, or "0" after a previous query reset it.
            var model = new QueryVipMModel
            {
                token = GlobalClass.User.Token,
                scene = "5",
                code = VipCardOpenModel.QueryTxt,
                operate = VipCardOpenModel.QueryOperator,
                is_exact = "1"
            };

            ShowLoadingView.ShowLoading(Application.Current.MainWindow, "正在请求中...");
            
            Task.Factory.StartNew(()=> {
                Response<QueryVipMDataModel> result = dataService.QueryVipM(model);

                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoadingView.CloseCloading();
                    if (result?.Code == CodeType.Success)
                    {
                        // More than one match shows a re-enter error and leaves the model
                        // unchanged.
                        if (result.Data.total_count > 1)
                        {
                            VipCardOpenModel.QueryTxtErr = Controls.Properties.Lang.tip_multiple_members_found_re_enter;
                        }
                        else if (result.Data.total_count == 1)
                        {
                            var vip = result.Data.vips[0];
                            VipCardOpenModel.AddVip.CardNo = vip.card_number;
                            VipCardOpenModel.AddVip.VipClass = vip.category_name;
                            VipCardOpenModel.VipInfo.VipLevel = vip.category_name;

                            // preferential_ext is comma separated, e.g. "a,b" gives two
                            // privileges; an empty value clears the list.
                            if (string.IsNullOrEmpty(vip.preferential_ext))
                                VipCardOpenModel.VipInfo.VipPowers.Clear();
                            else
                                VipCardOpenModel.VipInfo.VipPowers = new List<string>(vip.preferential_ext.Split(','));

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
                            // Moves the searched code into TxtInput, clears the query box and
                            // hides the query panel to show the open form with blank password,
                            // phone and name fields.
                            VipCardOpenModel.TxtInput = VipCardOpenModel.QueryTxt;
                            VipCardOpenModel.QueryTxt = "";
                            VipCardOpenModel.IsShowQuery = false;
                            // True only when is_iccard is exactly "1"; this decides whether ok
                            // writes the card.
                            VipCardOpenModel.IsWrteCard = vip.is_iccard == "1";
                            VipCardOpenModel.AddVip.Psw = "";
                            VipCardOpenModel.AddVip.ConfirmPsw = "";
                            VipCardOpenModel.AddVip.Phone = "";
                            VipCardOpenModel.AddVip.VipName = "";
                            CallAction?.Invoke("txtintegrl");
                        }
                        else
                        {
                            // Zero matches shows the server message, or default not-found text if
                            // the server message is empty.
                            if (string.IsNullOrEmpty(result?.Message))
                                result.Message = Controls.Properties.Lang.tip_no_member_information_found;
                            VipCardOpenModel.QueryTxtErr = result.Message;
                        }
                    }
                    else
                    {
                        // A failed or null response is reported the same way as no match.
                        VipCardOpenModel.QueryTxtErr = string.IsNullOrEmpty(result?.Message)
                            ? Controls.Properties.Lang.tip_no_member_information_found
                            : result.Message;
                    }
                    // Reset after every outcome, so a later manual query sends "0" unless a card
                    // read sets the operator again.
                    VipCardOpenModel.QueryOperator = "0";
                    VipCardOpenModel.IsShowWait = false;
                });
          });
        }

        private void showSystemKey()
        {
            TouchKeyBoardHelper.OpenKeyBoardFun();
        }

        /// <summary>
        /// Closing is never refused.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            
        }

        /// <summary>
        /// Parameters are ignored; each open only resets the model.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LoadData();
        }
    }
}
