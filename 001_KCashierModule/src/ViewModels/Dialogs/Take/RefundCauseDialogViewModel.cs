/*
 * Backs the refund reason dialog for three flows, chosen by the "refund_page" parameter: "cancel",
 * "part" and "audit". OnDialogOpened stores the order, page and platform ids and sets two panel
 * visibilities. LoadCmd then receives the view, fetches the takeout config, and builds one radio
 * button per reason into the view's RefundPanel with the first one preselected. RadioChangeCmd and
 * RefundChangeCmd track the chosen reason and the refund type, and ConfirmCmd sends the matching
 * order-change or partial-refund request. A success publishes RefreshTakeEvent and closes with
 * Yes; a failure shows an info or tips dialog and keeps the dialog open.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.CashierModule.Views.Dialogs.Take;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class RefundCauseDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;

        public string Title => "请选择退款原因";

        /// <summary>
        /// 消息返回
        /// </summary>
        public event Action<IDialogResult> RequestClose;


        /// <summary>
        /// Held so that LoadMethod can rebuild the radio buttons directly in the view's
        /// RefundPanel.
        /// </summary>
        private RefundCauseDialog _currentDialog;
        /// <summary>
        /// 窗体
        /// </summary>
        public RefundCauseDialog CurrentDialog
        {
            get { return _currentDialog; }
            set { _currentDialog = value; }
        }

        /// <summary>
        /// Holds the reasons from the last successful load. Only the generic failure branch sets it
        /// to null; the fail-code branch keeps the previous list.
        /// </summary>
        private List<DeliversModel> _dataModel;

        public List<DeliversModel> DataModel
        {
            get { return _dataModel; }
            set
            {
                _dataModel = value;
                OnPropertyChanged("DataModel");
            }
        }

        private string _orderId;

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        private string _refundPage;

        public string RefundPage
        {
            get { return _refundPage; }
            set { _refundPage = value; }
        }

        private string _platformId;


        public string PlatformId
        {
            get { return _platformId; }
            set { _platformId = value; }
        }

        private Visibility _isCancelOrderVis;

        public Visibility IsCancelOrderVis
        {
            get { return _isCancelOrderVis; }
            set
            {
                _isCancelOrderVis = value;
                OnPropertyChanged("IsCancelOrderVis");
            }
        }

        private Visibility _isRefundAuditVis;

        public Visibility IsRefundAuditVis
        {
            get { return _isRefundAuditVis; }
            set
            {
                _isRefundAuditVis = value;
                OnPropertyChanged("IsRefundAuditVis");
            }
        }

        /// <summary>
        /// 当前ID
        /// </summary>
        private string _currentId;
        /// <summary>
        /// Id of the selected reason. The "cancel" flow sends it in the express_code position.
        /// </summary>
        public string CurrentId
        {
            get { return _currentId; }
            set { _currentId = value; OnPropertyChanged("CurrentId"); }
        }

        /// <summary>
        /// The selected reason. The "part" flow sends its name, or null when no reason is selected.
        /// </summary>
        private DeliversModel _currentData;
        /// <summary>
        /// 当前数据
        /// </summary>
        public DeliversModel CurrentData
        {
            get { return _currentData; }
            set { _currentData = value; }
        }

        private bool? _isRefundGoods = true;
        /// <summary>
        /// 是否退货
        /// </summary>
        public bool? IsRefundGoods
        {
            get => _isRefundGoods;
            set
            {
                _isRefundGoods = value;
                if (IsRefundGoods == true)
                {
                    RefundType = "1";
                }
                else if (IsRefundGoods == false)
                {
                    RefundType = "2";
                }
                else
                {
                    RefundType = "1";
                }
            }
        }

        private string _refundType;

        /// <summary>
        /// 退货类型 退款：1  退货： 2，换货 ：3
        /// </summary>
        public string RefundType
        {
            get { return _refundType; }
            set { _refundType = value; }
        }


        public DelegateCommand<RefundCauseDialog> LoadCmd { get; set; }


        public DelegateCommand CloseCmd { get; set; }

        public DelegateCommand<DeliversModel> RadioChangeCmd { get; set; }

        public DelegateCommand<string> RefundChangeCmd { get; set; }

        public DelegateCommand ConfirmCmd { get; set; }

        public RefundCauseDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand<RefundCauseDialog>(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
            RadioChangeCmd = new DelegateCommand<DeliversModel>(RadioChangeMethod);
            RefundChangeCmd = new DelegateCommand<string>(RefundChangeMethod);
            ConfirmCmd = new DelegateCommand(ConfirmMethod);
        }

        private void LoadMethod(RefundCauseDialog obj)
        {
            // Only the first radio button is created checked, because the flag is cleared after
            // each add.
            bool bCheck = true;

            this.CurrentDialog = obj;
            // Every load resets the selection and refund type and empties the panel before adding
            // the new buttons.
            CurrentData = null;
            CurrentId = null;
            this.IsRefundGoods = true;
            this.CurrentDialog.RefundPanel.Children.Clear();

            var result = dataService.GetTakeoutConfig(GlobalClass.User.Token);
            if (result != null && result.Code == CodeType.Success)
            {
                this.DataModel = result.Data.reasons;
                foreach (var item in DataModel)
                {
                    // Each button runs RadioChangeCmd with its own reason as the parameter, and
                    // its style is looked up from the application resources.
                    this.CurrentDialog.RefundPanel.Children.Add(new RadioButton()
                    {
                        Content = item.name,
                        IsChecked = bCheck ? true : false,
                        Style = (Style)Application.Current.Resources["borderBtnRadio"],
                        Command = this.RadioChangeCmd,
                        CommandParameter = item,
                    });
                    bCheck = false;
                }

                // Matches the preselected first button. With zero reasons, both selection values
                // stay null.
                if (DataModel?.Count > 0)
                {
                    CurrentData = DataModel[0];
                    CurrentId = DataModel[0].id;
                }
            }
            else if ((result != null && result.Code == CodeType.RenroniaFail || result != null && result.Code == CodeType.TakeoutFail))
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
            else
            {
                DataModel = null;
                string msg = string.IsNullOrEmpty(result?.Message) ? "加载数据失败，请查看后台" : result?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), null);
            }
        }


        private void SetTopTips(IconTypes iconType, string msg)
        {
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }

        private void CloseMethod()
        {
            this.RequestClose?.Invoke(null);
        }

        private void RefundChangeMethod(string obj)
        {
            // Any parameter other than exactly "Yes" means false, which gives RefundType "2".
            if (obj == "Yes")
            {
                IsRefundGoods = true;
            }
            else
            {
                IsRefundGoods = false;
            }
        }

        private void RadioChangeMethod(DeliversModel obj)
        {
            CurrentData = obj;
            // obj is the reason bound as CommandParameter in LoadMethod.
            CurrentId = obj.id;
        }

        private void ConfirmMethod()
        {
            // An unknown or missing RefundPage makes Confirm do nothing.
            switch (RefundPage)
            {
                case "cancel":
                    // Sends operate "8" with no refund type, and passes the selected reason id as
                    // the express_code argument.
                    RrequestOrderStatus("8", null, CurrentId);
                    break;
                case "part":
                    RrequestPartRefund();
                    break;
                case "audit":
                    // Sends operate "9" with the refund type from the Yes/No choice and no express
                    // code.
                    RrequestOrderStatus("9", RefundType);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 审核通过或者拒绝  取消订单
        /// </summary>
        private void RrequestOrderStatus(string operate, string refund_type = null, string express_code = null)
        {
            // Passes the order id, operation, express code and refund type, with null as the fifth
            // argument.
            var result = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, this.OrderId,
                           operate, express_code, null, refund_type);
            if (result != null && result.Code == CodeType.Success)
            {
                // 刷新退款数量
                eventAggregator.GetEvent<RefreshTakeEvent>().Publish();

                // The refresh event is published first, and the opener then receives
                // ButtonResult.Yes, which happens only on success.
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else if ((result != null && result.Code == CodeType.RenroniaFail || result != null && result.Code == CodeType.TakeoutFail))
            {
                // && binds tighter than ||, so either fail code on a non-null result lands here as
                // a non-modal info popup. The dialog stays open so the user can confirm again.
                SetTopTips(IconTypes.fail, result?.Message);
            }
            else
            {
                // A null result or an empty message falls back to a fixed text.
                string msg = string.IsNullOrEmpty(result?.Message) ? "订单状态流转失败，请查看后台" : result?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), null);
            }
        }

        /// <summary>
        /// 部分退款请求
        /// </summary>
        private void RrequestPartRefund()
        {
            logger.Info("外卖平台id:" + PlatformId);
            // Sends the selected reason's name rather than its id, together with RefundType and
            // the platform id logged above.
            var result = dataService.RefundPart(GlobalClass.User.Token, this.OrderId, CurrentData?.name, RefundType, PlatformId);
            if (result != null && result.Code == CodeType.Success)
            {
                // 刷新退款数量
                eventAggregator.GetEvent<RefreshTakeEvent>().Publish();

                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
            }
            else if ((result != null && result.Code == CodeType.RenroniaFail || result != null && result.Code == CodeType.TakeoutFail))
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
            else
            {
                string msg = string.IsNullOrEmpty(result?.Message) ? "请求部分退款失败，请查看后台" : result?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), null);
            }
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
            // ConfirmCmd reads these values later, so they must be set before the user confirms.
            this.OrderId = parameters.GetValue<string>("order_id");
            this.RefundPage = parameters.GetValue<string>("refund_page");
            this.PlatformId = parameters.GetValue<string>("platform_id");

            // Decides which panels show: "cancel" hides IsCancelOrderVis, "audit" hides
            // IsRefundAuditVis, and "part" shows both. Any other page leaves both at
            // default(Visibility), which is Visible.
            switch (this.RefundPage)
            {
                case "cancel":
                    this.IsCancelOrderVis = System.Windows.Visibility.Collapsed;
                    this.IsRefundAuditVis = System.Windows.Visibility.Visible;
                    break;
                case "part":
                    this.IsCancelOrderVis = System.Windows.Visibility.Visible;
                    this.IsRefundAuditVis = System.Windows.Visibility.Visible;
                    break;
                case "audit":
                    this.IsCancelOrderVis = System.Windows.Visibility.Visible;
                    this.IsRefundAuditVis = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
    }
}
