/*
 * Runs a whole-order discount dialog through three calls to IDataService.WholeDiscount that differ
 * by operate: "100" on open loads the current discount and totals, "200" checks the entered value,
 * and "300" submits it. OnDialogOpened stores the scene and loads. CheckData then runs its request
 * on a worker task and posts the result to the UI thread, enabling Summit only after a successful
 * check that returns sum_discount_amt. A NeedAuth answer opens AuthorizeDialog and re-runs the
 * check when it is approved. Errors go to DataModel.ErrorText with StepStatusChanged, or to an
 * InfoDialog; a successful submit closes with OK and publishes RefreshCartEvent.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class WholeOrderDiscountViewModel : BaseViewModel, IDialogAware
    {
        #region 属性定义
        private readonly IDataService dataService;
        private readonly IDialogService dialogService;
        public DelegateCommand CheckCommond { get; set; }
        public DelegateCommand SummitCommand { get; set; }
        public DelegateCommand TextClearCommond { get; set; }
        
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 页面控件Model
        /// </summary>
        public WholeDiscountModel DataModel { get; set; }
        /// <summary>
        /// 宽度变更通知
        /// </summary>
        public Action StepStatusChanged { get; set; }

        /// <summary>
        /// 校验请求后UI等待
        /// </summary>
        public Action  CheckAction { get; set; }
        #endregion
        public WholeOrderDiscountViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            //初始化model
            DataModel = new WholeDiscountModel();
            //初始化各事件
            this.CheckCommond = new DelegateCommand(CheckData);
            this.SummitCommand = new DelegateCommand(Summit);
            // Clears only the entered discount value; ErrorText and ShowSummit keep their current
            // values.
            this.TextClearCommond = new DelegateCommand(() => DataModel.DiscountAmt = "");
            this.CloseCommand = new DelegateCommand(Close);
        }
        #region Top提示用语
        /// <summary>
        /// Hides the base SetTopTips. It shows a non-modal InfoDialog, with the icon and message
        /// packed into a query-style parameter string.
        /// </summary>
        private new void SetTopTips(IconTypes iconType, string msg)
        {
            this.dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"));
        }
        #endregion
        #region 数据加载
        /// <summary>
        /// (控制整单折扣)查询功能
        /// </summary>
        public void LoadData()
        {
            // Runs synchronously on the caller's thread. DataModel.scene must already be set,
            // which OnDialogOpened does before calling this.
            WholeOrderDiscountModel model = new WholeOrderDiscountModel
            {
                token = GlobalClass.User.Token,
                operate = "100",
                scene = DataModel.scene
            };
            var result = dataService.WholeDiscount(model, 0);
            // A null result leaves the model untouched and shows no message.
            if (result != null)
            {
                if (result.Code == CodeType.Success)
                {
                    DataModel.SumDiscountLabel = result?.Data?.promote_name;
                    DataModel.OweAmt = result.Data?.sum_amt;
                    // An empty or missing total is shown as "0.00".
                    DataModel.SumDiscountAmt = string.IsNullOrEmpty(result.Data?.sum_discount_amt) ? "0.00" : result.Data?.sum_discount_amt;
                    DataModel.DiscountAmt = result.Data?.discount;
                }
                else
                {
                    this.SetTopTips(IconTypes.fail, result?.Message);
                }
            }
        }
        #endregion
        #region 校验
        /// <summary>
        /// 请求校验接口
        /// </summary>
        public void CheckData()
        {
            // Only empty input is rejected before any request; whitespace passes and is sent as it
            // is.
            if (string.IsNullOrEmpty(DataModel.DiscountAmt))
            {
                DataModel.ErrorText = "整单折扣值不能为空";
                StepStatusChanged?.Invoke();
                return;
            }
            WholeOrderDiscountModel model = new WholeOrderDiscountModel();
            model.token = GlobalClass.User.Token;
            model.operate = "200";
            model.discount = DataModel.DiscountAmt;
            model.scene = DataModel.scene;
            CheckAction?.Invoke();
            // The request runs on a worker task so the UI thread stays free while it waits; every
            // model change below is sent back through the Dispatcher.
            Task.Factory.StartNew(()=> {
                var result = dataService.WholeDiscount(model, 5000);
                TaskEx.Delay(100).Wait();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Success with a sum_discount_amt enables submitting. Success without it is
                    // treated as an error, with the fallback timeout text used when Message is
                    // empty.
                    if (result?.Code == CodeType.Success)
                    {
                        if (!string.IsNullOrEmpty(result.Data?.sum_discount_amt))
                        {
                            DataModel.SumDiscountAmt = result.Data.sum_discount_amt;
                            DataModel.ShowSummit = true;
                            StepStatusChanged?.Invoke();
                            // A min_price_msg is shown as a warning in addition to enabling
                            // submit, not instead of it.
                            if (!string.IsNullOrEmpty(result?.Data?.min_price_msg))
                            {
                                this.SetTopTips(IconTypes.warn, result?.Data?.min_price_msg);
                            }
                        }
                        else
                        {
                            DataModel.ErrorText = string.IsNullOrEmpty(result.Message) ? "请求超时，请稍后再试" : result.Message;
                            StepStatusChanged?.Invoke();
                        }
                    } 
                    else if (result?.Code == CodeType.NeedAuth)
                    {
                        // Reads Data without a null check on a NeedAuth answer. The authorisation
                        // dialog gets the type, the entered value and the name. On Yes the whole
                        // check runs again with the current DiscountAmt, so approval leads to a
                        // fresh "200" request.
                        var authName = result.Data.auth_name;
                        var authType = result.Data.auth_type;
                        var value = DataModel.DiscountAmt;
                            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={authType}&value={value}&name={authName}"), (drs) => {
                            if (drs.Result == ButtonResult.Yes)
                            {
                                CheckData();
                            }
                            else
                            {
                                DataModel.ErrorText = string.IsNullOrEmpty(result?.Message) ? "请求超时，请稍后再试" : result?.Message;
                                StepStatusChanged?.Invoke();
                            }
                        });
                    }
                    else
                    {
                        // Also covers a null result; its Message is then null, so the fallback
                        // text is shown.
                        DataModel.ErrorText = string.IsNullOrEmpty(result?.Message) ? "请求超时，请稍后再试" : result?.Message;
                        StepStatusChanged?.Invoke();
                    }
                });
            });
        }
        #endregion
        #region 修改价格功能
        /// <summary>
        /// 请求提交接口
        /// </summary>
        bool isOperator;
        public void Summit()
        {
            if (isOperator) { return; }
            isOperator = true;
            var model = new WholeOrderDiscountModel
            {
                token = GlobalClass.User.Token,
                operate = "300",
                discount = DataModel.DiscountAmt,
                scene = DataModel.scene
            };
            // Synchronous call on the caller's thread. The flag is cleared before the result is
            // examined, so a failed submit can be tried again.
            var result = dataService.WholeDiscount(model, 0);
            isOperator = false;
            if (result?.Code == CodeType.Success)
            {
                // The close request is raised before the cart refresh event is published.
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                //购物车刷新
                eventAggregator.GetEvent<RefreshCartEvent>().Publish();
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        #endregion
        #region 状态判定及其他功能
        /// <summary>
        /// 关闭应答 CloseCommond
        /// </summary>
        private void Close()
        {
            // Closing through the command reports No, while a successful Summit reports OK.
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }
       
        #endregion
        #region IDialogAware 成员
        public string Title => "自定义支付";

        public event Action<IDialogResult> RequestClose;

        public virtual bool CanCloseDialog()
        {
            return true;
        }

        public virtual void OnDialogClosed()
        {

        }

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
            // Only relabels the amount caption for a return. The scene has to be stored before
            // LoadData, because the query sends it.
            if (GlobalClass.IsReturnType)
            {
                DataModel.NeedPayName = "应退金额";
            }
            DataModel.scene = parameters.GetValue<string>("scene");
            LoadData();
        }
        #endregion
    }
}
