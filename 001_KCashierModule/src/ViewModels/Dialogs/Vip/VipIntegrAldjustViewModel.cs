/*
 * View model for a dialog that adds or removes a member's integral points. When the dialog opens,
 * it resets the form, syncs the add or reduce selection, and then queues the member query dialog.
 * A member chosen there arrives as JSON and becomes a new VipInfo. Ok sends the signed change
 * through the data service on a background task and applies the reply on the UI thread. On success
 * it keeps the request for Reprint and prints the receipt lines the server returns. Close hides
 * the touch keyboard before raising RequestClose.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Vip
{
    /// <summary>
    /// 积分增减：查询会员后按增加/减少调整积分并打印凭据
    /// </summary>
    public class VipIntegrAldjustViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        private Print printService;

        public event Action<IDialogResult> RequestClose;

        public string Title => Lang.label_integral_increase_or_decrease;

        public VipIntegrAldjustModel VipIntegrAldjustModel { get; set; }

        /// <summary>
        /// Starts as true, and LoadData sets it back to true each time the dialog opens, so every
        /// session begins in add mode.
        /// </summary>
        private bool isAdd = true;
        /// <summary>
        /// 增加（否则减少）
        /// </summary>
        public bool IsAdd
        {
            get { return isAdd; }
            set { isAdd = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 上一次调整的请求，重打时使用
        /// </summary>
        private VipChangeIntegralModel lastModel;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand ShowQueryCommand { get; set; }
        public DelegateCommand ReprintCommand { get; set; }
        public DelegateCommand ShowSystemKeyCmd { get; set; }

        public VipIntegrAldjustViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printService = containerExtension.Resolve<Print>();
            VipIntegrAldjustModel = new VipIntegrAldjustModel();
            CloseCommand = new DelegateCommand(Close);
            OkCommand = new DelegateCommand(Ok);
            // Passes true, so cancelling a query started from this command keeps the dialog open.
            // Only the first query, queued by OnDialogOpened, passes false.
            ShowQueryCommand = new DelegateCommand(() => ShowQueryVip(true));
            ReprintCommand = new DelegateCommand(Reprint);
            // Opens the touch keyboard on demand. Close is the place that hides it again.
            ShowSystemKeyCmd = new DelegateCommand(() => TouchKeyBoardHelper.OpenKeyBoardFun());
        }

        public void LoadData()
        {
            VipIntegrAldjustModel.Title = Lang.label_integral_increase_or_decrease;
            VipIntegrAldjustModel.IsShowVirtualKeyboard = IsOpenVirtualKeyboard;
            VipIntegrAldjustModel.IsShowReadCard = GlobalClass.HasCard;
            VipIntegrAldjustModel.IsComplete = false;
            // IsFrist stays true until UpdateVipInfo loads a member and sets it to false.
            VipIntegrAldjustModel.IsFrist = true;
            VipIntegrAldjustModel.QueryTxt = "";
            VipIntegrAldjustModel.QueryTxtErr = "";
            VipIntegrAldjustModel.InputIntegral = "";
            VipIntegrAldjustModel.InputIntegral_Error = "";
            VipIntegrAldjustModel.InputRemarks = "";
            VipIntegrAldjustModel.InputRemarks_Error = "";
            // A fresh VipInfo drops any member left from an earlier session, so Ok has nothing to
            // send until a new member is chosen.
            VipIntegrAldjustModel.VipInfo = new VipInfo();
            IsAdd = true;
        }

        /// <summary>
        /// 增加/减少切换
        /// </summary>
        public void CheckRadioButton()
        {
            // 操作类型：0 增加，1 减少
            VipIntegrAldjustModel.SelectType = IsAdd ? "0" : "1";
            VipIntegrAldjustModel.IntegralStr = IsAdd ? Lang.label_add_integral : Lang.label_integral_increase_or_decrease;
        }

        /// <summary>
        /// 打开会员查询；first 为 false 时取消查询即关闭本窗口
        /// </summary>
        public void ShowQueryVip(bool isChange)
        {
            // IsShowQuery is true only while the query dialog is up. The callback clears it
            // whatever the result.
            VipIntegrAldjustModel.IsShowQuery = true;
            dialogService.ShowDialog(typeof(QueryVIPSmallView).Name, new DialogParameters($"title={Lang.label_member_search}&type={ShowPageType.VipIntegrAdjust}&isshowlistdata=true"), dr =>
            {
                VipIntegrAldjustModel.IsShowQuery = false;
                // Only a Yes result carries the query text and the member JSON. Any other result
                // leaves the current member untouched.
                if (dr.Result == ButtonResult.Yes)
                {
                    VipIntegrAldjustModel.TxtInput = dr.Parameters.GetValue<string>("queryTxt");
                    UpdateVipInfo(dr.Parameters.GetValue<string>("jsonvip"));
                }
                else if (!isChange)
                {
                    // The first query runs with isChange false. Cancelling it closes this whole
                    // dialog, because there is no member whose points could be adjusted.
                    Close();
                }
            });
        }

        private void UpdateVipInfo(string jsondata)
        {
            // Null or empty JSON keeps the member that is already shown.
            if (string.IsNullOrEmpty(jsondata))
            {
                return;
            }
            // The text goes through CommHelper.ReplaceOrRestoreExceptionString with false before
            // Newtonsoft turns it into QueryVip. A null object keeps the current member.
            QueryVip vip = JsonConvert.DeserializeObject<QueryVip>(CommHelper.ReplaceOrRestoreExceptionString(jsondata, false));
            if (vip == null)
            {
                return;
            }
            var info = new VipInfo();
            info.VipNo = vip.VipNo;
            info.VipLevel = vip.CategoryName;
            // Preferential_ext is split on commas, so "A,B" becomes ["A","B"]. A null or empty
            // value gives an empty list.
            info.VipPowers = string.IsNullOrEmpty(vip.Preferential_ext) ? new List<string>() : new List<string>(vip.Preferential_ext.Split(','));
            info.VipName = vip.Name;
            info.Phone = vip.Telephone;
            info.CardNo = vip.CardNumber;
            info.ExpirationDate = vip.ExpirationTime;
            info.AccountBalance = vip.AccountBalance;
            info.RechargeBalance = vip.RechargeBalance;
            info.GiftBalance = vip.GiftBalance;
            info.EBalance = vip.EChange;
            info.Integral = vip.Integral;
            info.CouponCount = vip.Coupon_num;
            info.user_id = vip.UserId;
            // The whole VipInfo is replaced instead of edited field by field. IsFrist set to false
            // records that a member is now loaded.
            VipIntegrAldjustModel.VipInfo = info;
            VipIntegrAldjustModel.IsFrist = false;
        }

        /// <summary>
        /// 确定调整积分（ChangeIntegral 由界面校验时写入，带 +/- 号）
        /// </summary>
        private void Ok()
        {
            var info = VipIntegrAldjustModel.VipInfo;
            // A member number and a non-empty ChangeIntegral are both required; without them
            // nothing is sent.
            if (info == null || string.IsNullOrEmpty(info.VipNo) || string.IsNullOrEmpty(info.ChangeIntegral))
            {
                return;
            }
            var model = new VipChangeIntegralModel
            {
                token = GlobalClass.User.Token,
                vip_no = info.VipNo,
                user_id = GlobalClass.User.user_id,
                type = info.ChangeIntegral.StartsWith("-") ? "1" : "0",
                integral = info.ChangeIntegral.TrimStart('+', '-'),
                memo = VipIntegrAldjustModel.InputRemarks
            };
            // The request runs on a pool thread so the UI does not block. Its result is applied
            // through Dispatcher.Invoke because the model is bound to the view.
            Task.Factory.StartNew(() =>
            {
                var result = dataService.VipChangeIntegral(model);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (result != null && result.Code == CodeType.Success)
                    {
                        // The request is kept only after a successful change, so Reprint always
                        // resends the last change that succeeded.
                        lastModel = model;
                        // The balance shown comes from the response. If the response has no value,
                        // the old figure stays.
                        info.Integral = result.Data?.vip?.integral ?? info.Integral;
                        VipIntegrAldjustModel.IsComplete = true;
                        printService.PrintChangeIntegral(result.Data?.prints);
                    }
                    else
                    {
                        // A null result or an empty message shows the network timeout tip under
                        // the integral input.
                        VipIntegrAldjustModel.InputIntegral_Error = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
                    }
                });
            });
        }

        /// <summary>
        /// 重打积分调整凭据
        /// </summary>
        private void Reprint()
        {
            // Reprint does nothing until one adjustment in this dialog has succeeded.
            if (lastModel == null)
            {
                return;
            }
            // Unlike Ok, this call runs synchronously on the UI thread. Receipt lines are printed
            // only for a successful response.
            var result = dataService.VipIntegralReprint(lastModel);
            if (result != null && result.Code == CodeType.Success)
            {
                printService.PrintChangeIntegral(result.Data?.prints);
            }
        }

        public void Close()
        {
            TouchKeyBoardHelper.CloseKeyBoardFun();
            // The dialog result is null, so callers get no ButtonResult when this dialog closes.
            RequestClose?.Invoke(null);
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
            LoadData();
            // Runs after LoadData, so SelectType and IntegralStr match the IsAdd value that was
            // just reset to true.
            CheckRadioButton();
            // 窗口显示后再打开会员查询
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowQueryVip(false)));
        }
    }
}
