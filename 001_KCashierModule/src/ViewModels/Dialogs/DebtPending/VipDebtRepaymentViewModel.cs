/*
 * Runs a dialog that collects repayment on a member's outstanding credit. On load it sets a
 * language-dependent font size, then opens a member search dialog; a chosen member number starts
 * RefreshOrder, which queries the member's credit orders on a background task, keeps them all in
 * AllDataList and shows one page in DataModel.PaybackOrderList. PageUpdatedMethod re-slices that
 * list for whichever page the pager reports. RepaymentMethod submits the entered amount, and a Yes
 * in the follow-up payment dialog closes this dialog. CurrentView is set only by LoadMethod and is
 * used by RefreshOrder and ShowErrorDialog, so the load command must run first.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.DebtPending;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.DebtPending;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels.Dialogs.DebtPending
{
    /// <summary>
    /// 挂账-回款
    /// </summary>
    public class VipDebtRepaymentViewModel: BaseViewModel, IDialogAware
    {
        public string Title => "挂账回款";

        public event Action<IDialogResult> RequestClose;

        private readonly IDataService dataService;                      //api服务
        private readonly IDialogService dialogService;                  //弹窗服务
        /// <summary>
        /// Null until LoadMethod runs; RefreshOrder and ShowErrorDialog read its textbox without
        /// checking.
        /// </summary>
        private VipDebtRepaymentView CurrentView;                       //当前窗口
        /// <summary>
        /// 数据模型
        /// </summary>
        public DebtRepaymentModel DataModel { get; set; }
        /// <summary>
        /// 所有订单
        /// </summary>
        private List<PaybackOrderModel> AllDataList { get; set; }
        /// <summary>
        /// 加载事件命令
        /// </summary>
        public DelegateCommand<VipDebtRepaymentView> LoadCmd => new Lazy<DelegateCommand<VipDebtRepaymentView>>(() =>
        {
            return new DelegateCommand<VipDebtRepaymentView>(LoadMethod);
        }).Value;
        /// <summary>
        /// 分页更新事件命令
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
        }).Value;
        /// <summary>
        /// 返回事件命令
        /// </summary>
        public DelegateCommand ReturnCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(CloseMethod);
        }).Value;
        /// <summary>
        /// 修改查询条件事件命令
        /// </summary>
        public DelegateCommand<string> ChangeCmd => new Lazy<DelegateCommand<string>>(() =>
        {
            return new DelegateCommand<string>(ChangeMethod);
        }).Value;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="containerExtension">容器拓展实例</param>
        public VipDebtRepaymentViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            DataModel = new DebtRepaymentModel();
            // Starts with an empty collection so the bound list and the Clear call in RefreshOrder
            // have something to work on before any query.
            DataModel.PaybackOrderList = new ObservableCollection<PaybackOrderModel>();

            // Holds every order of the current member; the visible list is only ever a page-sized
            // slice of it.
            AllDataList = new List<PaybackOrderModel>();
        }

        /// <summary>
        /// 加载方法
        /// </summary>
        /// <param name="_view">当前窗口</param>
        private void LoadMethod(VipDebtRepaymentView _view)
        {
            CurrentView = _view;
            
            ReSetLang();

            // Deferred to ContextIdle so the view finishes loading before the search dialog opens.
            // The argument "1" marks this first search, where cancelling closes the whole dialog.
            CurrentView.Dispatcher.BeginInvoke(new Action(() =>
            {
                ChangeMethod("1");
                CurrentView.textbox.Focus();
                CurrentView.textbox.SelectAll();
            }), DispatcherPriority.ContextIdle);

        }

        private void ReSetLang()
        {
            // Any language other than zh or en leaves the font size at its previous value.
            switch (GlobalClass.Lang)
            {
                case Langs.zh:
                    DataModel.FontSize32_28 = 32;
                    break;
                case Langs.en:
                    DataModel.FontSize32_28 = 28;
                    break;
                default:
                    break;
            }
        }

        #region 分页逻辑

        /// <summary>
        /// 分页更新方法
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Page numbers are 1-based: with Info 3 and PageSize 10, it skips 20 orders and takes
            // the next 10, or fewer on the last page.
            DataModel.PaybackOrderList = new ObservableCollection<PaybackOrderModel>( AllDataList?
            .Skip((obj.Info - 1) * DataModel.PageSize)
            .Take(DataModel.PageSize));
        }
        #endregion

        
        /// <summary>
        /// 刷新订单
        /// </summary>
        private void RefreshOrder()
        {
            // With no member selected, the previous orders and totals stay as they are.
            if (string.IsNullOrWhiteSpace(DataModel.VipCardNo))
            {
                return;
            }
            // Clears the old member's rows and paging before the query starts, so stale data is
            // not shown while loading.
            AllDataList?.Clear();
            DataModel.CurPage = 1;
            DataModel.TotalPage = 1;
            DataModel.PaybackOrderList?.Clear();

            // The service call runs off the UI thread. The results are applied inside
            // Dispatcher.Invoke because DataModel and CurrentView are bound to the UI.
            TaskExHelper.Run(() =>
            {
                DataModel.ShowLoading = true;
                var result = dataService.QueryVipCredit(GlobalClass.User.Token, DataModel.VipCardNo);
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    DataModel.ShowLoading = false;

                    if (result.Code == CodeType.Success)
                    {
                        // If orders is null, the lifted comparison yields false, so IsNotData is
                        // false and OrderNumber is null.
                        DataModel.IsNotData = result?.Data?.orders?.Count <= 0;
                        DataModel.OrderNumber = result?.Data?.orders?.Count.ToString();
                        DataModel.TotalOutstanding = result?.Data?.total_amount;
                        // Replaces the searched number with the number the server returns.
                        DataModel.VipCardNo = result?.Data?.vip_no;

                        // A null order list makes the loop condition false, so no rows are added.
                        // Index is a 1-based running number across all pages, not within a page.
                        for (int i = 0; i < result?.Data?.orders?.Count; ++i)
                        {
                            AllDataList.Add(new PaybackOrderModel
                            {
                                Index = (i + 1).ToString(),
                                Date = result.Data.orders[i].sale_date,
                                SmallTicketNo = result.Data.orders[i].sheet_no,
                                AccountsReceivable = result.Data.orders[i].sub_amount,
                                AccountsReceived = result.Data.orders[i].received_amount,
                                AccountsOutstanding = result.Data.orders[i].dibs_amount,
                            });
                        }
                        // Ceiling division: 23 orders with PageSize 10 gives (23 + 9) / 10 = 3
                        // pages, and zero orders gives 0.
                        DataModel.TotalPage = (AllDataList.Count + DataModel.PageSize - 1) / DataModel.PageSize;
                        // CurPage was reset to 1 above, so this always shows the first page of the
                        // new member.
                        DataModel.PaybackOrderList = new ObservableCollection<PaybackOrderModel>(AllDataList
                            .Skip((DataModel.CurPage - 1) * DataModel.PageSize)
                            .Take(DataModel.PageSize));

                        // Prefills the repayment with the amount the server returns, then focuses
                        // and selects the textbox so the cashier can type over it.
                        DataModel.RepaymentAmount = result?.Data?.amount;
                        CurrentView.textbox.Focus();
                        CurrentView.textbox.SelectAll();
                    }
                    else
                    {
                        // On failure the list stays empty from the reset above, and the error
                        // dialog also flags the amount textbox.
                        DataModel.IsNotData = true;
                        ShowErrorDialog(result.Message);
                    }
                });

            });
        }

        /// <summary>
        /// 修改查询条件方法
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeMethod(string obj)
        {
            // Opens the member search dialog. Its parameters are passed in query-string form,
            // giving a title and the page type that this search serves.
            dialogService.ShowDialog(nameof(QueryVIPSmallView), new DialogParameters($"title={Controls.Properties.Lang.label_member_search}&type={ShowPageType.VipDebtRepayment}"), dr =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    var jsonVip = dr.Parameters.GetValue<string>("jsonvip");
                    // The returned JSON is passed through
                    // CommHelper.ReplaceOrRestoreExceptionString with false before it is
                    // deserialized into the selected member.
                    var currentVip = JsonConvert.DeserializeObject<QueryVip>(jsonVip == null ? null : CommHelper.ReplaceOrRestoreExceptionString(jsonVip, false));
                    // A result without a member number leaves the current member and orders
                    // unchanged.
                    if (!string.IsNullOrWhiteSpace(currentVip?.VipNo))
                    {
                        DataModel.VipCardNo = currentVip.VipNo;
                        RefreshOrder();
                    }
                }
                else 
                {
                    // Only the initial search from LoadMethod closes the dialog when cancelled; a
                    // cancelled search started through ChangeCmd keeps the current member.
                    if(obj == "1")
                    {
                        CloseMethod();
                    }
                }
            });
        }

        /// <summary>
        /// 回款方法
        /// </summary>
        public void RepaymentMethod()
        {
            // Sends nothing unless both a member number and an amount are present. The amount goes
            // to the service as the string the user entered.
            if (string.IsNullOrWhiteSpace(DataModel?.VipCardNo) || string.IsNullOrWhiteSpace(DataModel?.RepaymentAmount))
            {
                return;
            }
            // Unlike RefreshOrder, this call runs synchronously on the caller's thread.
            var result = dataService.UpdateVipCredit(GlobalClass.User.Token,DataModel.VipCardNo,DataModel.RepaymentAmount);
            if (result.Code == CodeType.Success)
            {
                // A successful update opens the payment dialog with scene=2; this dialog closes
                // only if that one returns Yes.
                dialogService.ShowDialog(nameof(PaymentView), new DialogParameters("scene=2"), dr =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        CloseMethod();
                    }
                });
            }
            else
            {
                ShowErrorDialog(result.Message);
            }
        }

        /// <summary>
        /// 弹出错误
        /// </summary>
        /// <param name="msg"></param>
        private void ShowErrorDialog(string msg)
        {
            // Shows the message in the save-error dialog without waiting for a result, then marks
            // the amount textbox as erroneous and selects its text for re-entry.
            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text={Controls.Properties.Lang.tip_error_in_payment_collection}&msg={msg}&saveerror=1&isshowcancelbtn=1"), null);

            CurrentView.textbox.IsError = true;
            CurrentView.textbox.Focus();
            CurrentView.textbox.SelectAll();
        }

        /// <summary>
        /// 关闭方法
        /// </summary>
        private void CloseMethod()
        {
            // Both the return command and a completed repayment close with ButtonResult.No and no
            // parameters.
            RequestClose?.Invoke(new DialogResult(ButtonResult.No, null));
        }

        /// <summary>
        /// Closing is never blocked.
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
    }
}
