/*
 * Lets the cashier pick a currency from a paged list and enter a paid amount. It then publishes
 * the payment request through the event aggregator instead of closing itself. OnDialogOpened
 * deserializes the currency list and order flags from the dialog parameters, and LoadMethod shows
 * the first page. The arrow-key handler and PageUpdatedMethod share hotOperate to move the
 * selection across page boundaries. OKMethod picks a refund or payment request and one of three
 * events by Scene, IsReturn and HasOrder, passing RequestClose along so the subscriber can close
 * the dialog.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.CommonDialog.Pay;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.CommonDialog.Pay;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RefundPayModel = K.Model.Requests.RefundPayModel;

namespace K.CashierModule.ViewModels.CommonDialog.Pay
{
    public class MultiCurrencyDialogViewModel : BaseViewModel, IDialogAware
    {

        /// <summary>
        /// The data and dialog services are injected here. The source list starts empty until
        /// OnDialogOpened replaces it.
        /// </summary>
        public MultiCurrencyDialogViewModel(IContainerExtension containerExtension, IDialogService dialogService, Service.IDataService dataService) : base(containerExtension)
        {
            this.dataService = dataService;
            this.dialogService = dialogService;
            DataModel = new MultiCurrencyDialogModel();
            SouceListCurrency = new ObservableCollection<CurrencyModel>();
        }
        public Service.IDataService dataService;
        public IDialogService dialogService;

        /// <summary>
        /// 当前View
        /// </summary>
        MultiCurrencyDialog CurrentView;
        /// <summary>
        /// 数据模型
        /// </summary>
        public MultiCurrencyDialogModel DataModel { get; set; }


        /// <summary>
        /// 页面加载命令
        /// </summary>
        public DelegateCommand<MultiCurrencyDialog> LoadCmd =>
                new Lazy<DelegateCommand<MultiCurrencyDialog>>
                (() =>
                {
                    return new DelegateCommand<MultiCurrencyDialog>(LoadMethod);
                }).Value;

        /// <summary>
        /// 关闭操作命令
        /// </summary>
        public DelegateCommand CloseCmd =>
                       new Lazy<DelegateCommand>
                       (() =>
                       {
                           return new DelegateCommand(CloseMethod);
                       }).Value;

        /// <summary>
        /// 输入值改变
        /// </summary>
        public DelegateCommand TextChangedCmd =>
                       new Lazy<DelegateCommand>
                       (() =>
                       {
                           return new DelegateCommand(TextChangedMethod);
                       }).Value;

        /// <summary>
        /// 点击确认
        /// </summary>
        public DelegateCommand OKCmd =>
                       new Lazy<DelegateCommand>
                       (() =>
                       {
                           return new DelegateCommand(OKMethod);
                       }).Value;

        /// <summary>
        /// 上下方向键上下选择
        /// </summary>
        public DelegateCommand UpDownGoodsItemCmd =>
                       new Lazy<DelegateCommand>
                       (() =>
                       {
                           return new DelegateCommand(UpDownGoodsItemMethod);
                       }).Value;

        /// <summary>
        /// 点击列表选择项
        /// </summary>
        public DelegateCommand<CurrencyModel> SelectItemCmd =>
                      new Lazy<DelegateCommand<CurrencyModel>>
                      (() =>
                      {
                          return new DelegateCommand<CurrencyModel>(SelectItemMethod);
                      }).Value;

        /// <summary>
        /// 页码发生变化
        /// </summary>
        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd =>
                     new Lazy<DelegateCommand<FunctionEventArgs<int>>>
                     (() =>
                     {
                         return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
                     }).Value;

        #region 当前页面数据变化

        /// <summary>
        /// 当前页面数据变化
        /// </summary>
        /// <param name="obj"></param>
        private void LoadMethod(MultiCurrencyDialog obj)
        {
            //获取当前页面
            CurrentView = obj;

            // Resets paging to the first page. With no currencies the page list stays unset and
            // TotalPage stays 1.
            DataModel.CurrentIndex = 0;
            DataModel.CurrentPage = 1;
            DataModel.TotalPage = 1;
            if (SouceListCurrency?.Count > 0)
            {
                DataModel.CurrentItem = SouceListCurrency?.FirstOrDefault();
                DataModel.ListCurrency = new ObservableCollection<CurrencyModel>(SouceListCurrency?.Skip((DataModel.CurrentPage - 1) * DataModel.PageSize).Take(DataModel.PageSize).ToList());
                // Ceiling division: 23 currencies with PageSize 10 give (23 + 9) / 10 = 3 pages.
                DataModel.TotalPage = (SouceListCurrency.Count + DataModel.PageSize - 1) / DataModel.PageSize;
            }
        }
        #endregion

        #region 关闭操作

        /// <summary>
        /// 关闭操作
        /// </summary>
        private void CloseMethod()
        {
            // Cancel closes with No, and no event is published.
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }
        #endregion

        #region 输入值变化
        /// <summary>
        /// 输入值变化
        /// </summary>
        private void TextChangedMethod()
        {
            // Any edit clears the previous error. Enter is enabled only while PaidAmount is
            // non-empty, and OKMethod checks the same flag.
            if (!string.IsNullOrEmpty(DataModel.TipTxt))
            {
                DataModel.TipTxt = null;
            }

            if (!string.IsNullOrEmpty(DataModel?.PaidAmount))
            {
                DataModel.IsEnterEnabled = true;
            }
            else
            {
                DataModel.IsEnterEnabled = false;
            }
        }
        #endregion

        #region 列表被选中
        private void SelectItemMethod(CurrencyModel item)
        {
            DataModel.CurrentItem = item;
        }

        /// <summary>
        /// Set from outside to "up" or "down" before UpDownGoodsItemCmd runs. PageUpdatedMethod
        /// also reads it to decide where the cursor lands after a page change.
        /// </summary>
        public string hotOperate;

        /// <summary>
        /// 热键
        /// </summary>
        private void UpDownGoodsItemMethod()
        {
            if (hotOperate == "up")
            {
                // Moving up from the first row turns to the previous page only when the pager is
                // visible and not on page 1.
                if (DataModel.CurrentIndex - 1 >= 0)
                {
                    DataModel.CurrentIndex -= 1;
                }
                else if (DataModel.CurrentIndex == 0 && CurrentView.pagination.Visibility == Visibility.Visible && CurrentView.pagination.PageIndex > 1)
                {
                    CurrentView.pagination.LeftBtn_Click(null, null);
                }
            }
            else if (hotOperate == "down")
            {

                // Example with PageSize 10: CurrentIndex 9 gives index 10, past the last row 9.
                // The next branch then turns the page if the pager shows more pages. If
                // ListCurrency is null, both comparisons are false and nothing moves.
                var index = DataModel.CurrentIndex + 1;

                if (index <= DataModel.ListCurrency?.Count() - 1 && CurrentView.pagination.PageIndex <= DataModel.TotalPage)
                {
                    DataModel.CurrentIndex += 1;
                }
                else if (DataModel.CurrentIndex == DataModel.ListCurrency?.Count() - 1 && CurrentView.pagination.Visibility == Visibility.Visible && CurrentView.pagination.PageIndex < DataModel.TotalPage)
                {
                    CurrentView.pagination.RightBtn_Click(null, null);
                }
            }
            // Cleared after each key, so a later page change not driven by a key puts the cursor
            // on row 0.
            hotOperate = "";
        }
        #endregion

        #region 页码发生变化
        /// <summary>
        /// 页码发生变化
        /// </summary>
        /// <param name="obj"></param>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // An empty source list leaves the current page untouched.
            if (SouceListCurrency?.Count <= 0)
            {
                return;
            }

            // obj.Info is the new 1-based page number. Page 3 with PageSize 10 skips 20 entries
            // and takes up to 10.
            DataModel.ListCurrency = new ObservableCollection<CurrencyModel>(SouceListCurrency?.Skip((obj.Info - 1) * DataModel.PageSize).Take(DataModel.PageSize).ToList());

            if (hotOperate == "up")
            {
                // Arriving by the up key selects the bottom row of the new page.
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
        }
        #endregion

        #region 点击确定
        /// <summary>
        /// 点击确定  对话框结果通过事件传出 在支付模块订阅
        /// </summary>
        private void OKMethod()
        {
            // Stops the request while PaidAmount is empty.
            if (!DataModel.IsEnterEnabled)
            {
                return;
            }

            string result = string.Empty;
            // A return against an existing order builds a refund with operate "300" and the
            // currency number as code. Otherwise a payment request uses the currency number as
            // operate.
            if (DataModel.IsReturn == "1" && !string.IsNullOrEmpty(DataModel.HasOrder) && DataModel.HasOrder == "1")
            {
                result = JsonConvert.SerializeObject(new RefundPayModel
                {
                    token = GlobalClass.User.Token,
                    operate = "300",
                    code = DataModel.CurrentItem?.currency_no,
                    amount = DataModel.PaidAmount,
                    order_id = DataModel.OrderId,
                    scene = DataModel.Scene
                });
            }
            else
            {
                result = JsonConvert.SerializeObject(new PayModel
                {
                    token = GlobalClass.User.Token,
                    operate = DataModel.CurrentItem?.currency_no,
                    amount = DataModel.PaidAmount
                });
            }

            // Besides the serialized request, the parameters carry the PayWay from OnDialogOpened
            // and this dialog's RequestClose delegate. The subscriber can use that delegate to
            // close the dialog once payment succeeds.
            DialogResult dialogResult = new DialogResult(ButtonResult.OK,
                              new DialogParameters($"result={result}")
                              { { "PayWay", DataModel.PayWay }, { "paySuccessCallback", this.RequestClose } });
            // In scene "1", returns with an order go to the refund event and everything else to
            // the recharge event. In other scenes, returns with an order go to the refund event
            // and everything else to the pay input event.
            if (DataModel.Scene == "1")
            {
                if (DataModel.IsReturn == "1" && DataModel.HasOrder == "1")
                {
                    //退货充值
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(dialogResult);
                }
                else
                {
                    //充值
                    eventAggregator.GetEvent<RechargePayInputFinishEvent>().Publish(dialogResult);
                }
            }
            else
            {
                //退货
                if (DataModel.IsReturn == "1" && DataModel.HasOrder == "1")
                {
                    eventAggregator.GetEvent<RefundPayInputFinishEvent>().Publish(dialogResult);
                }
                else
                {
                    eventAggregator.GetEvent<PayInputFinishEvent>().Publish(dialogResult);
                }
            }

            // 自动聚焦文本  
            CurrentView.textbox.Focus();

            // 全选文本  
            CurrentView.textbox.SelectAll();
        }
        #endregion

        #region 实现接口
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// The full currency list. ListCurrency holds only the current page cut from it.
        /// </summary>
        ObservableCollection<CurrencyModel> SouceListCurrency;

        public string Title => Lang.label_multi_currency;

        public void OnDialogOpened(IDialogParameters parameters)
        {

            // paylistjson is a JSON array of CurrencyModel. LoadMethod pages this list, so rows
            // appear only if it is filled before the view loads.
            var paylistjson = parameters.GetValue<string>("paylistjson");
            SouceListCurrency = JsonConvert.DeserializeObject<ObservableCollection<CurrencyModel>>(paylistjson);
            DataModel.IsReturn = parameters.GetValue<string>("isReturn");
            DataModel.HasOrder = parameters.GetValue<string>("hasorder");
            DataModel.Scene = parameters.GetValue<string>("scene");
            DataModel.OrderId = parameters.GetValue<string>("orderid");
            // PayWay is read as a typed value, not a string, and is passed on unchanged in the OK
            // result.
            DataModel.PayWay = parameters.GetValue<PayWay>("PayWay");
        }

        public event Action<IDialogResult> RequestClose;
        #endregion
    }
}
