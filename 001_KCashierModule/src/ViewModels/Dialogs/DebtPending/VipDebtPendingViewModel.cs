/*
 * Runs a member on-account payment dialog. It opens with the member number, credit limit and
 * amount owed taken from the dialog parameters. When the view loads it proposes the smaller of the
 * limit and the amount owed as the amount to put on account. The cashier can switch to another
 * member through a search dialog. Confirming sends a pay request on a background task, then
 * returns to the UI thread. There it either closes the dialog with the serialized response or
 * shows a failure dialog and refocuses the amount box.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.DebtPending;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs.DebtPending
{
    /// <summary>
    /// Dialog view model; the dialog host listens to RequestClose, and each close path raises it
    /// exactly once with a Yes or None result.
    /// </summary>
    public class VipDebtPendingViewModel : BaseViewModel, IDialogAware
    {
        #region 字段
        /// <summary>
        ///  数据仓库
        /// </summary>
        private readonly IDataService dataService;
        /// <summary>
        /// 弹窗容器
        /// </summary>
        private readonly IDialogService dialogService;
        // 界面
        VipDebtPendingView CurrentView;
        private string _vipCardNo;
        private string _amountsPayable;
        private string _amountOnAccount;
        /// <summary>
        /// Doubles as a re-entry guard: DebtPendingMethod returns at once while it is true.
        /// </summary>
        private bool _showLoading;
        /// <summary>
        /// Set to true after a failed payment; none of the methods here set it back to false.
        /// </summary>
        private bool isError;
        #endregion
        #region 绑定属性
        /// <summary>
        /// 标题
        /// </summary>
        public  new string Title { get { return "会员挂账"; } }
        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        /// <summary>
        /// 会员号
        /// </summary>
        public string VipCardNo { get { return _vipCardNo;} set{ _vipCardNo = value; OnPropertyChanged(nameof(VipCardNo)); } }
        /// <summary>
        /// 可用信用额度
        /// </summary>
        public string AvailableCreditLimit { get { return _availableCreditLimit;} set { _availableCreditLimit = value; OnPropertyChanged(nameof(AvailableCreditLimit)); } }
        /// <summary>
        /// 应收帐金额
        /// </summary>
        public string AmountsPayable { get { return _amountsPayable;} set{ _amountsPayable= value; OnPropertyChanged(nameof(AmountsPayable)); }  }
        /// <summary>
        /// 挂账金额
        /// </summary>
        public string AmountOnAccount { get { return _amountOnAccount;} set { _amountOnAccount = value; OnPropertyChanged(nameof(AmountOnAccount)); } }
        /// <summary>
        /// 显示等待
        /// </summary>

        public bool ShowLoading { get { return _showLoading;} set{ _showLoading = value; OnPropertyChanged(nameof(ShowLoading)); }  }
        /// <summary>
        /// 挂账失败
        /// </summary>
        public bool IsError { get { return isError;} set{ isError = value; OnPropertyChanged(nameof(IsError)); }  }
        /// <summary>
        ///  加载界面命令
        /// </summary>
        public DelegateCommand<VipDebtPendingView> LoadCmd { get; set; }
        /// <summary>
        ///  返回命令
        /// </summary>
        public DelegateCommand ReturnCmd { get; set; }
        /// <summary>
        /// 确认挂账
        /// </summary>
        public DelegateCommand DebtPendingCmd { get; set; }
        /// <summary>
        /// 切换会员命令
        /// </summary>
        public DelegateCommand ChangeCmd { get; set; }
        #endregion
        /// <summary>
        /// Starts as "0.00" so LoadMethod has a number to compare against until OnDialogOpened or a
        /// member switch replaces it.
        /// </summary>
        private string _availableCreditLimit = "0.00";
        public VipDebtPendingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            // Both services are resolved once here and kept for the dialog's lifetime.
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand<VipDebtPendingView>(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            DebtPendingCmd = new DelegateCommand(DebtPendingMethod);
            ChangeCmd = new DelegateCommand(ChangeMethod);
        }
        /// <summary>
        ///  初始化数据
        /// </summary>
        /// <param name="_view"></param>
        private void LoadMethod(VipDebtPendingView _view)
        {
            CurrentView = _view;
            // Both strings must be non-blank before parsing, so missing dialog parameters leave
            // AmountOnAccount unset instead of computing a proposal.
            if(!string.IsNullOrWhiteSpace(AvailableCreditLimit)&& !string.IsNullOrWhiteSpace(AmountsPayable))
            {
                // The on-account amount cannot exceed what is owed or what credit remains. For
                // example, a limit of "500" and an amount owed of "123.4" give Min 123.4, shown as
                // "123.40".
                AmountOnAccount = Math.Min(Convert.ToDouble(AvailableCreditLimit), Convert.ToDouble(AmountsPayable)).ToString("F2");
            }
            CurrentView.textbox.Focus();
            // Selecting the proposed amount lets the cashier type over it directly.
            CurrentView.textbox.SelectAll();
        }
        /// <summary>
        /// 切换会员
        /// </summary>
        private void ChangeMethod()
        {
            // The search dialog gets a title and a page-type parameter; the callback ignores every
            // result except Yes.
            dialogService.ShowDialog("QueryVIPSmallView", new DialogParameters($"title={Lang.label_member_search}&type={ShowPageType.VipDebtPending}"), (IDialogResult dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    // The "jsonvip" string passes through ReplaceOrRestoreExceptionString(false)
                    // before it is deserialized; if the parameter is missing, the null propagates
                    // through the ?. call.
                    QueryVip queryVip = JsonConvert.DeserializeObject<QueryVip>(dr.Parameters.GetValue<string>("jsonvip")?.ReplaceOrRestoreExceptionString(false));
                    // Only non-blank fields overwrite the current values, so a partial search
                    // result keeps the previous member number or limit.
                    if (!string.IsNullOrWhiteSpace(queryVip?.VipNo))
                    {
                        VipCardNo = queryVip.VipNo;
                    }
                    if(!string.IsNullOrWhiteSpace(queryVip?.AvailableCreditLimit))
                    {
                        AvailableCreditLimit = queryVip.AvailableCreditLimit;
                    }
                }
            });
        }
        /// <summary>
        /// 挂账
        /// </summary>
        public void DebtPendingMethod()
        {
            // A second confirm pressed while a request is in flight is dropped.
            if (ShowLoading)
            {
                return;
            }
            // The request carries the session token, fixed operate and scene codes, the amount
            // exactly as typed, and the member number as the code.
            PayModel model = new PayModel();
            model.token = K.Core.Common.GlobalClass.User.Token;
            model.operate = "90";
            model.amount = AmountOnAccount;
            model.scene = "11";
            model.code = VipCardNo;
            // Set before the task starts so the guard above is already active when the cashier
            // presses confirm again.
            ShowLoading = true;
            TaskExHelper.Run(() =>
            {
                //获取数据仓库
                Response<PayDataModel> result = dataService.OrderPay(model);
                // The reply touches bound properties and the view's text box, so it is handled on
                // the UI dispatcher rather than the worker thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowLoading = false;
                    if (result.Code == CodeType.Success)
                    {
                        // The whole response is serialized, passed through
                        // ReplaceOrRestoreExceptionString(true), and handed back to the opener as
                        // the "result" parameter.
                        string json = JsonConvert.SerializeObject(result).ReplaceOrRestoreExceptionString(true);
                        // The paid data is published so subscribers to RefreshDoubleScreenEvent
                        // can update before the dialog closes.
                        eventAggregator.GetEvent<RefreshDoubleScreenEvent>().Publish(result.Data);
                        RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"result={json}")));
                    }
                    else
                    {
                        // The failure dialog shows the server message, and the dialog stays open
                        // so the amount can be corrected and submitted again.
                        dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Lang.tip_fail_to_settle_accounts}&msg={result.Message}&saveerror=1&isshowcancelbtn=1"));
                        IsError = true;
                        CurrentView.textbox.Focus();
                        CurrentView.textbox.SelectAll();
                    }
                });
            },null);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void CloseMethod()
        {
            // Cancelling reports ButtonResult.None with an empty "result" value.
            RequestClose?.Invoke(new DialogResult(ButtonResult.None, new DialogParameters($"result=")));
        }
        #region IDialogAware
        /// <summary>
        ///  IDialogAware
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {
        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Reads the "vipno", "availablecreditlimit" and "ower" parameters; a missing key can
            // overwrite the "0.00" default of AvailableCreditLimit with null.
            VipCardNo = parameters.GetValue<string>("vipno");
            AvailableCreditLimit = parameters.GetValue<string>("availablecreditlimit");
            AmountsPayable = parameters.GetValue<string>("ower");
        }
        #endregion
    }
}
