/*
 * Extends the custom payment dialog with a second box for a card or ticket number, used as a
 * two-step entry. With focus in the amount box, Enter validates the amount and moves focus to the
 * ticket box. Only Enter from the ticket box goes on to pay. When the pay method has a
 * custom_pay_type, dataService.OrderCustomPay first checks the number and may require a payment
 * password. LoadMethod must be given the view before Enter, because the focus logic reads its text
 * boxes.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Views.CommonDialog.Pay;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class CustomTicketPayDialogViewModel : CustomPayDialogViewModel, IScan
    {
        public CustomTicketPayDialogModel CustomTicketPayDialogModel { get; set; }
        /// <summary>
        /// Set by LoadMethod. CheckText and SetError read its txt (amount) and txtticket (number)
        /// boxes.
        /// </summary>
        private CustomTicketPayDialog CurrentView;
        public IRegionManager regionManager;
        public CustomTicketPayDialogViewModel(IContainerExtension containerExtension, IRegionManager regionManager) : base(containerExtension)
        {
            this.regionManager = regionManager;
            // Replaces the base failure handler so the tip shows on CustomTicketPayDialogModel
            // rather than on the inherited model.
            PayFailCallBack = x =>
            {
                CustomTicketPayDialogModel.IsShowTip = true;
            };
        }
        public void LoadMethod(CustomTicketPayDialog view)
        {
            CurrentView = view;
            // English gets font size 24, and any other language gets 32.
            CustomTicketPayDialogModel.FontSize = GlobalClass.Lang == K.Core.Common.Langs.en ? 24 : 32;
        }
        public override bool CheckData()
        {
            if (string.IsNullOrEmpty(CustomTicketPayDialogModel.Input))
            {
                CustomTicketPayDialogModel.TipTxt = Lang.tip_actual_amount_received_cannot_be_empty;
                return false;
            }
            double num = 0;
            if (!double.TryParse(CustomTicketPayDialogModel.Input, out num))
            {
                CustomTicketPayDialogModel.TipTxt = Lang.label_paidinamount_onlynum;
                return false;
            }

            if (Math.Abs(num) < 1e-06)
            {
                CustomTicketPayDialogModel.TipTxt = Lang.tip_actual_amount_received_cannot_be_zero;
                return false;
            }
            // A valid amount publishes isNumber = false on CommonChangeKeyBoraTypeEvent.
            ChangeKeyBoradType(false);
            return true;
        }
        /// <summary>
        /// Returns true only when the ticket box has focus and is either editable or being filled
        /// by a scan. In the amount box, a scanned entry is wiped and a valid typed amount moves
        /// focus to the ticket box; both cases return false.
        /// </summary>
        private bool CheckText()
        {
            bool flag = false;
            if (CurrentView.txt.IsFocused)
            {
                if (IsScan)
                {
                    CurrentView.txt.Text = "";
                }
                else if (CheckData())
                {
                    CurrentView.txtticket.Focus();
                    CurrentView.txtticket.SelectAll();
                }
            }
            else if (CurrentView.txtticket.IsFocused)
            {
                if (CustomTicketPayDialogModel.IsReadOnly && !IsScan)
                {
                    // A read-only ticket box accepts only scanned input, so typed text brings up a
                    // failure tip. This return also skips the IsScan reset below.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={CustomTicketPayDialogModel.TicketNoTbName}必须扫码&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"), null);
                    CurrentView.txtticket.Focus();
                    CurrentView.txtticket.SelectAll();
                    return flag;
                }
                flag = true;
            }
            // Clearing the flag makes the next Enter count as typed unless SetScan runs again.
            IsScan = false;
            return flag;
        }

        public override bool Enter(Action action)
        {
            if (!CheckText())
            {
                return false;
            }
            // Checked again because CheckText validates the amount only when focus was in the
            // amount box.
            if (!CheckData())
            {
                return false;
            }
            string paypwd = string.Empty;
            if (!string.IsNullOrEmpty(CustomTicketPayDialogModel.PayWay.custom_pay_type))
            {
                //卡券需要调取付款
                ButtonResult drResult = ButtonResult.None;
                Response<CustomPayDataModel> result = dataService.OrderCustomPay(CustomTicketPayDialogModel.TicketNo, CustomTicketPayDialogModel.PayWay.custom_pay_type);
                if (result.Code == Model.Responses.CodeType.Success)
                {
                    // The password dialog's callback stores its button in drResult and the
                    // password in paypwd. Any result other than OK stops the payment here.
                    if (result?.Data?.is_need_pwd == "1")
                    {
                        dialogService.ShowDialog(nameof(VipPayPwdView), new DialogParameters($"iscustompay=true&amt={CustomTicketPayDialogModel.Input}"), (IDialogResult drPwd) =>
                        {
                            drResult = drPwd.Result;
                            if (drPwd.Result == ButtonResult.OK)
                            {
                                paypwd = drPwd.Parameters.GetValue<string>("paypwd");
                            }
                        });
                        if (drResult != ButtonResult.OK)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // The "{!}" markers are stripped before the message is shown. Closing the tip
                    // runs SetError to reselect the active box.
                    result.Message = result.Message.Replace("{!}", "");
                    dialogService.ShowDialog("TipsDialog", (new DialogParameters($"icontype=fail&title={K.Controls.Properties.Lang.label_pay_fail}&message={result.Message}&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc")), (x) =>
                    {
                        SetError();
                    });
                    return false;
                }
            }
            string result1;
            if (CustomTicketPayDialogModel.IsReturn == "1" && !string.IsNullOrEmpty(CustomTicketPayDialogModel.HasOrder) && CustomTicketPayDialogModel.HasOrder == "1")
            {
                // Same refund or pay choice as the base class. The ticket number is sent as
                // card_ticket_number in a refund and as code in a payment, and paypwd stays empty
                // when no password was asked for.
                result1 = JsonConvert.SerializeObject(new RefundPayModel
                {
                    token = GlobalClass.User.Token,
                    operate = "300",
                    code = CustomTicketPayDialogModel.PayNo,
                    amount = CustomTicketPayDialogModel.Input,
                    order_id = CustomTicketPayDialogModel.OrderId,
                    scene = CustomTicketPayDialogModel.Scene,
                    card_ticket_number = CustomTicketPayDialogModel.TicketNo,
                });
            }
            else
            {
                result1 = JsonConvert.SerializeObject(new PayModel
                {
                    token = GlobalClass.User.Token,
                    operate = CustomTicketPayDialogModel.PayNo,
                    amount = CustomTicketPayDialogModel.Input,
                    scene = CustomTicketPayDialogModel.Scene,
                    code = CustomTicketPayDialogModel.TicketNo,
                    is_confirm = Isconfirm,
                    password = paypwd,  //支付密码
                });
            }
            // DialogParameters parses its string with & between pairs, as the TipsDialog calls
            // show, so each & inside the JSON becomes ~# before embedding.
            result1 = result1.Replace("&", "~#");

            DialogParameters param = new DialogParameters("result=" + result1)
            {
                { "PayWay",CustomPayDialogModel.PayWay},
                { "paySuccessCallback",WindowClose},
                { "payFailCallback",PayFailCallBack }
            };


            DialogResult = new DialogResult(ButtonResult.Yes, param);

            // Routing and PayWay are read from the inherited CustomPayDialogModel, which was the
            // source of CustomTicketPayDialogModel in OnNavigatedTo.
            if (CustomPayDialogModel.Scene == "1")
            {
                //会员预充值
                if (CustomPayDialogModel.IsReturn == "1" && CustomPayDialogModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
                else
                {
                    eventAggregator.GetEvent<RechargePayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }

            }
            else
            {
                //结账
                if (CustomPayDialogModel.IsReturn == "1" && CustomPayDialogModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
                else
                {
                    eventAggregator.GetEvent<PayInputFinishEvent>().Publish(DialogResult as DialogResult);
                }
            }

            return false;
        }

        private void SetError()
        {
            // Keeps the ticket box selected if it had focus, and otherwise returns to the amount
            // box, so the user can retype after a failure.
            if (CurrentView.txtticket.IsFocused)
            {
                CurrentView.txtticket.Focus();
                CurrentView.txtticket.SelectAll();
            }
            else
            {
                CurrentView.txt.Focus();
                CurrentView.txt.SelectAll();
            }
        }
        public void ChangeKeyBoradType(bool isNumber)
        {
            eventAggregator.GetEvent<CommonChangeKeyBoraTypeEvent>().Publish(isNumber);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // The base call fills CustomPayDialogModel first, and this copy adds the
            // ticket-specific settings on top of it.
            CustomTicketPayDialogModel = CustomPayDialogModel.Adapt<CustomTicketPayDialogModel>();
            if (!string.IsNullOrEmpty(CustomTicketPayDialogModel.PayWay.custom_pay_type))
            {
                //比如团购券需要输入特定的编号
                CustomTicketPayDialogModel.TicketNoTbName = K.Controls.Properties.Lang.label_card_number;
                CustomTicketPayDialogModel.TicketNoTbMarkName = Lang.tip_enter_the_card_number;
                CustomTicketPayDialogModel.IsticketFoucus = true;
            }
            // When is_only_scan is "1" the box becomes read-only, and CheckText then refuses Enter
            // there without a scan.
            if (!string.IsNullOrEmpty(CustomTicketPayDialogModel.PayWay.is_only_scan) && CustomTicketPayDialogModel.PayWay.is_only_scan == "1")
            {
                //只支持扫描
                CustomTicketPayDialogModel.TicketNoTbMarkName = "请扫描二维码";
                CustomTicketPayDialogModel.IsReadOnly = true;
            }
        }
        public void SetScan(bool isScan)
        {
            // Unlike the base version, this can also clear the flag.
            IsScan = isScan;
        }
    }
}
