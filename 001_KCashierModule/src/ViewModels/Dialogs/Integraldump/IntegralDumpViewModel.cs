/*
 * Runs the dialog that turns a member's points into account balance. LoadMethod resets DataModel,
 * fetches the conversion rule text, then opens a member search whose chosen member is parsed from
 * JSON into DataModel.Vip. VerifyMethod sends the points on a background task, then applies the
 * reply on the UI thread, where it updates the member, shows the credited amount and prints.
 * ResumeMethod reruns LoadMethod for another transfer. CurrentView, captured on the first load, is
 * needed by every later step that moves focus.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Integraldump;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.Integraldump;
using K.Model.Responses;
using Mapster;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Integraldump
{
    /// <summary>
    /// 积分转储ViewModel
    /// </summary>
    public class IntegralDumpViewModel : BaseViewModel, IDialogAware
    {
        #region 属性
        public IDialogService dialogService;
        public K.Service.IDataService dataService;
        K.Service.ICardDeviceService cardService;
        Print printService;
        /// <summary>
        /// The view passed in by LoadCmd. ShowQueryPage and VerifyMethod call Focus on its controls
        /// without a null check, so LoadCmd must run before any other command.
        /// </summary>
        IntegralDumpView CurrentView;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return "积分转储";
            }
        }

        /// <summary>
        /// 积分转储数据实体
        /// </summary>
        public IntegraldumpModel DataModel { get; set; }

        /// <summary>
        /// 关闭弹窗事件
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion

        #region 命令
        /// <summary>
        /// 加载
        /// </summary>
        public DelegateCommand<IntegralDumpView> LoadCmd
        {
            get
            {
                // Each read of the property builds a new Lazy and reads it at once, so every get
                // returns a fresh command that wraps LoadMethod. The same pattern is used for the
                // other commands below.
                return new Lazy<DelegateCommand<IntegralDumpView>>(() =>
                {
                    return new DelegateCommand<IntegralDumpView>(LoadMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 退出
        /// </summary>
        public DelegateCommand CloseCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(CloseMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 转储切换
        /// </summary>
        public DelegateCommand ChangeCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ChangeMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 验证转储
        /// </summary>
        public DelegateCommand VerifyCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(VerifyMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 重打印
        /// </summary>
        public DelegateCommand ReprintCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ReprintMethod);
                }).Value;
            }
        }
        /// <summary>
        /// 再次转储
        /// </summary>
        public DelegateCommand ResumeCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(ResumeMethod);
                }).Value;
            }
        }
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public IntegralDumpViewModel(IContainerExtension containerExtension) : base(containerExtension) 
        {
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<K.Service.IDataService>();
            cardService = containerExtension.Resolve<K.Service.ICardDeviceService>();
            printService = containerExtension.Resolve<Print>();
            // The model is created up front so bindings have an object before LoadMethod fills it
            // in.
            DataModel = new IntegraldumpModel();
        }

        #region 命令功能
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(IntegralDumpView obj)
        {
            // Only the first view is kept. Later calls, such as the one from ResumeMethod, pass
            // the same stored view back in.
            if (CurrentView == null)
            {
                CurrentView = obj;
            }
            // These resets clear any earlier member, points and amount, so a repeated load starts
            // from an empty form.
            DataModel.ShowVipInfo = false;
            DataModel.IsComplete = false;
            DataModel.ShowKeyborder = false;

            DataModel.Vip = new QueryVip();
            DataModel.VipNumber = string.Empty;
            DataModel.RolloutIntegral = string.Empty;
            DataModel.TransferinAmount = string.Empty;
            DataModel.DumpRule = string.Empty;
            // This call passes the code "100" with no member number and no points. Its reply is
            // used only for the success check and for the rule text.
            var result = dataService.IntegralToBalance("100", null, null);
            if (result != null && result.Code == CodeType.Success)
            {
                DataModel.DumpRule = result?.Data?.integral_to_balance_rule;
                // The search is opened with isChange false, so cancelling it closes the whole
                // dialog.
                ShowQueryPage(ShowPageType.IntegralDump.ToString(), false);
            }
            else
            {
                // result may be null here.
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={K.Controls.Properties.Lang.label_tips}&msg={result?.Message}&saveerror=1&isshowcancelbtn=1"), null);
                // With no rule the dialog cannot proceed, so it closes right after the error
                // message.
                CloseMethod();
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void CloseMethod()
        {
          
            // A null result is passed to the dialog host.
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 转储切换
        /// </summary>
        private void ChangeMethod()
        {
            // isChange true keeps this dialog open if the search is cancelled. The points and
            // amount from the previous member are cleared after the search is opened.
            ShowQueryPage(ShowPageType.IntegralDump.ToString(),true);
            DataModel.RolloutIntegral = string.Empty;
            DataModel.TransferinAmount = string.Empty; 
        }

        /// <summary>
        /// 验证转储
        /// </summary>
        private void VerifyMethod()
        {
            // Empty points are ignored. A request already in flight (IsShowWait) also blocks a
            // second tap, which prevents a double submission.
            if (string.IsNullOrWhiteSpace(DataModel.RolloutIntegral) || DataModel.IsShowWait)
            {
                return;
            }
            DataModel.IsShowWait = true;
            // The service call runs through TaskExHelper.Run so the UI stays responsive.
            // IsShowWait stays true until the dispatcher callback clears it.
            TaskExHelper.Run(()=> 
            {
                var result = dataService.IntegralToBalance("300", DataModel.Vip?.VipNo, DataModel.RolloutIntegral);
                // View controls and bound properties are touched below, so the reply is applied
                // through the WPF dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DataModel.IsShowWait = false;
                    if (result != null && result.Code == CodeType.Success)
                    {
                        DataModel.Vip.CategoryName = result?.Data?.vip?.category_name;
                        // The preferential field is a comma list split into a List. For example
                        // "a,b" becomes ["a","b"], and null or "" gives an empty list.
                        DataModel.Vip.Preferential = string.IsNullOrEmpty(result?.Data?.vip?.preferential) ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(result?.Data?.vip?.preferential.Split(','));
                        DataModel.Vip.Name = result?.Data?.vip?.category_name;
                        DataModel.Vip.Telephone = result?.Data?.vip?.telephone;
                        DataModel.Vip.CardNumber = result?.Data?.vip?.card_number;
                        DataModel.Vip.AccountBalance = result?.Data?.vip?.account_balance;
                        DataModel.Vip.RechargeBalance = result?.Data?.vip?.recharge_balance;
                        DataModel.Vip.GiftBalance = result?.Data?.vip?.gift_balance;
                        DataModel.Vip.EChange = result?.Data?.vip?.e_change;
                        DataModel.Vip.Integral = result?.Data?.vip?.integral;
                        DataModel.Vip.Coupon_num = result?.Data?.vip?.coupon_num;
                        DataModel.Vip.ExpirationTime = result?.Data?.vip?.expiration_time;
                        DataModel.ShowKeyborder = false;
                        // IsComplete marks a finished transfer. Focus then moves to the complete
                        // button so the next key press acts on it.
                        DataModel.IsComplete = true;
                        if (DataModel.IsError)
                        {
                            DataModel.IsError = false;
                        }
                        CurrentView.btnComplete.Focus();
                        DataModel.TransferinAmount = result?.Data?.amount;
                        DataModel.IntegralAdd = null;
                        DataModel.AccountBalanceAdd = null;
                        // Printing uses the prints payload of the same reply.
                        printService.PrintChangeIntegral(result.Data.prints);
                    }
                    else
                    {
                        // On failure the error flag is set and the server message is shown. The
                        // points box is then refocused and selected so the amount can be retyped
                        // at once.
                        DataModel.IsError = true;
                        dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={K.Controls.Properties.Lang.label_tips}&msg={result?.Message}&saveerror=1&isshowcancelbtn=1"), null);
                        CurrentView.txtIntegral.Focus();
                        CurrentView.txtIntegral.SelectAll();
                    }
                }));
            }, null);
        }

        /// <summary>
        /// 重打印
        /// </summary>
        private void ReprintMethod()
        {
            // This fetches reprint data. It is printed only when the call reports success.
            var result = dataService.ReprintIntegralRecharge();
            if (result.Code == CodeType.Success)
            {
                printService.ReprintRefundCardOrder(result?.Data);
            }
        }

        /// <summary>
        /// 再次转储
        /// </summary>
        private void ResumeMethod()
        {
            // This reruns the full load with the stored view. It clears the model, fetches the
            // rule again and reopens the member search.
            LoadMethod(CurrentView);
        }
        #endregion

        /// <summary>
        /// 显示查询界面
        /// </summary>
        /// <param name="type"></param>
        void ShowQueryPage(string type,bool isChange=false)
        {
            // The callback receives the search result. A Yes result carries "queryTxt", the text
            // that was searched, and "jsonvip", the member as JSON.
            dialogService.ShowDialog(typeof(QueryVIPSmallView).Name, new DialogParameters($"title={ K.Controls.Properties.Lang.label_member_search}&type="+type+ "&isshowlistdata=true"), dr => {
                if (dr.Result == ButtonResult.Yes)
                {
                    DataModel.VipNumber = dr.Parameters.GetValue<string>("queryTxt");
                    UpdateVipInfo(dr.Parameters.GetValue<string>("jsonvip"));
                }
                else
                {
                    // A cancelled search closes the dialog only on the first load. During a member
                    // change it keeps the current member.
                    if (!isChange)
                    {
                        CloseMethod();
                    }
                }
            });
            // Focus goes to the points input after ShowDialog returns. This needs CurrentView to
            // be set.
            CurrentView.txtIntegral.Focus();
            CurrentView.txtIntegral.SelectAll();
        }

        /// <summary>
        /// 更新会员信息
        /// </summary> 
        void UpdateVipInfo(string jsondata)
        {
            // Empty JSON leaves the current member and ShowVipInfo unchanged.
            if (string.IsNullOrEmpty(jsondata))
            {
                return;
            }
            // The JSON passes through CommHelper.ReplaceOrRestoreExceptionString (with false)
            // before it is parsed.
            jsondata = CommHelper.ReplaceOrRestoreExceptionString(jsondata, false);

            QueryVip vipinfo = JsonConvert.DeserializeObject<QueryVip>(jsondata);
            if (vipinfo != null)
            {
                DataModel.ShowVipInfo = true;
                // Adapt maps the parsed member into a new QueryVip. Its Preferential list is then
                // rebuilt from the comma list in Preferential_ext, for example "x,y" becomes
                // ["x","y"].
                DataModel.Vip = vipinfo.Adapt<QueryVip>(); 
                //分割权益字段放在list中
                DataModel.Vip.Preferential = string.IsNullOrEmpty(vipinfo?.Preferential_ext) ? new System.Collections.Generic.List<string>() : new System.Collections.Generic.List<string>(vipinfo?.Preferential_ext.Split(',')); 
            }
            else
            {
                DataModel.ShowVipInfo = false;
            }
        }

        #region 接口
        /// <summary>
        /// The dialog never blocks closing, and the open and close hooks do nothing.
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
