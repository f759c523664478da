/*
 * Backs the order tracking dialog. OnDialogOpened reads the order id, a background flag and a
 * takeout platform id from the dialog parameters, and LoadCmd then fetches the order's delivery
 * nodes with the current user's token. A successful load sets DataModel and marks every node
 * except the last to show its connecting line. It shows the courier panel only when both rider
 * name and phone are present, and it picks a delivery icon from the delivery type, platform id and
 * express code. Failures are reported through an info or tips dialog, and DataModel keeps its
 * previous value.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows.Media;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class OrderTrackingViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;

        /// <summary>
        /// 消息返回
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public string Title => "订单追踪";

        private OrderNodeModel _dataModel;

        public OrderNodeModel DataModel
        {
            get { return _dataModel; }
            set
            {
                _dataModel = value;
                OnPropertyChanged("DataModel");
            }
        }

        private string _orderId;

        /// <summary>
        /// A plain property without change notification, filled from the dialog parameters.
        /// </summary>
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        private bool _bkVis;

        /// <summary>
        /// This property is not bindable itself. Setting it swaps PageBk between a semi-transparent
        /// black brush and a transparent one, and only PageBk raises change notification.
        /// </summary>
        public bool BkVis
        {
            get { return _bkVis; }
            set
            {
                _bkVis = value;
                if (_bkVis)
                {
                    this.PageBk = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#60000000"));
                }
                else
                {
                    this.PageBk = Brushes.Transparent;
                }
            }
        }

        private Brush _pageBk;
        /// <summary>
        /// 页面背景(默认为透明背景)
        /// </summary>
        public Brush PageBk
        {
            get { return _pageBk; }
            set
            {
                _pageBk = value;
                OnPropertyChanged("PageBk");
            }
        }

        private System.Windows.Visibility _courierVis;

        public System.Windows.Visibility CourierVis
        {
            get { return _courierVis; }
            set
            {
                _courierVis = value;
                OnPropertyChanged("CourierVis");
            }
        }

        private string _distributionIcon;
        /// <summary>
        /// 配送方icon
        /// </summary>
        public string DistributionIcon
        {
            get { return _distributionIcon; }
            set { _distributionIcon = value; OnPropertyChanged("DistributionIcon"); }
        }

        /// <summary>
        /// Compared with "12" in DistributionStatus; it raises no change notification.
        /// </summary>
        public string TakeOutplatFormid { get; set; }

        public DelegateCommand LoadCmd { get; set; }

        public DelegateCommand CloseCmd { get; set; }


        public OrderTrackingViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
        }

        /// <summary>
        /// 数据加载
        /// </summary>
        private void LoadMethod()
        {
            // Hidden first, so a reload without rider data does not leave the panel from an
            // earlier load visible.
            CourierVis = System.Windows.Visibility.Collapsed;
            var result = dataService.GetOrderNode(GlobalClass.User.Token, this.OrderId);
            if (result != null && result.Code == CodeType.Success)
            {
                this.DataModel = result.Data;

                #region// 节点显示状态
                if (this.DataModel.nodes != null && this.DataModel.nodes.Count > 0)
                {
                    foreach (var item in this.DataModel.nodes)
                    {
                        // Every node first gets its line. The last one is then switched off, so a
                        // single node shows no line at all.
                        item.linevis = true;
                    }
                    this.DataModel.nodes[this.DataModel.nodes.Count - 1].linevis = false;
                }
                #endregion

                #region 骑手/配送员信息
                // Both the name and the phone must be non-empty; if either is missing, the panel
                // stays collapsed.
                if (!string.IsNullOrEmpty(this.DataModel.rider_name) && !string.IsNullOrEmpty(this.DataModel.rider_phone))
                {
                    CourierVis = System.Windows.Visibility.Visible;
                }
                #endregion

                #region 加载配送方icon
                // Recomputed on every successful load; when no rule matches, an empty string is
                // stored.
                DistributionIcon = DistributionStatus(this.DataModel.express_code, this.DataModel.delivery_type, TakeOutplatFormid);
                #endregion
            }
            else if (result != null && result.Code == CodeType.RenroniaFail || result != null && result.Code == CodeType.TakeoutFail)
            {
                // && binds tighter than ||, so this branch takes a non-null result with either
                // fail code. These results get a non-modal info dialog, while every other failure
                // gets a modal tips dialog.
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.fail}&message={result?.Message}"), null);
            }
            else
            {
                // A null result or an empty message falls back to a fixed text.
                string msg = string.IsNullOrEmpty(result?.Message) ? "加载数据失败，请查看后台" : result?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + msg + "&text=我知道了"), null);
            }
        }

        /// <summary>
        /// Rules are checked in order: delivery type "1" together with platform id "12", then type
        /// "3" on any platform, then the express code. For example, type "2" with express code
        /// "SHUNFENG" gives the shunfeng image, and an unknown or null code gives an empty string.
        /// </summary>
        private string DistributionStatus(string _express_code, string type, string takeout_platform_id)
        {
            string _distributionIcon = string.Empty;
            if (!string.IsNullOrEmpty(type) && type == "1" && takeout_platform_id == "12")  // 抖音自有配送
            {
                _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_douyin.png";
            }
            else if (!string.IsNullOrEmpty(type) && type == "3") // 门店配送
            {
                _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_ziying.png";
            }
            else
            {
                switch (_express_code)
                {
                    case "DADA":
                        _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_dada.png"; break;
                    case "MEITUAN":
                        _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_meituan.png"; break;
                    case "FENGNIAO":
                        _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_fengniao.png"; break;
                    case "SHUNFENG":
                        _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_shunfeng.png"; break;
                    case "MAIYATIAN":
                        _distributionIcon = "/TelsaTia.CashierModule;component/Images/song_maiyatian.png"; break;
                    default:
                        break;
                }
            }
            return _distributionIcon;
        }

        private void CloseMethod()
        {
            this.RequestClose?.Invoke(null);
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Left empty, so closing from outside raises no RequestClose, unlike CloseMethod.
        /// </summary>
        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            this.OrderId = parameters.GetValue<string>("order_id");

            // Only the exact string "1" turns the dimmed background on; a missing value gives the
            // transparent one.
            this.BkVis = parameters.GetValue<string>("bk_status") == "1" ? true : false;
            this.TakeOutplatFormid = parameters.GetValue<string>("TakeOutplatFormid");
        }
    }
}
