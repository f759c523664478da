/*
 * Backs a detail dialog for one takeout order: it receives the order as a JSON string in the
 * dialog parameters, shows its goods and refund lines four to a page, and decides which action
 * buttons are visible from the order status. OnDialogOpened stores DataModel, OrderId, PickupState
 * and IsShowRedispatch, and LoadMethod then reads all of them through JudgeOrderStatus, so the
 * dialog must be opened before LoadCmd runs. Each action either asks
 * IDataService.GetTakeoutOrderChange for a status change and reports the result, or opens another
 * named dialog with the order id. Many actions then raise RequestClose to shut this dialog. Server
 * results are split three ways: success closes the dialog, LocalError or code 505 shows a
 * non-blocking InfoDialog, and anything else, including no response, shows a TipsDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views.Dialogs.Take;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System.Windows;
using K.CashierModule.Helpers;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    /// <summary>
    /// Implements IDialogAware, so the dialog service creates it, feeds it parameters through
    /// OnDialogOpened and closes it when RequestClose is raised.
    /// </summary>
    public class OrderDetailViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Resolved once in the constructor; used for the print template and for every order status
        /// change request.
        /// </summary>
        private IDataService dataService;
        /// <summary>
        /// Opens all follow-up dialogs and the InfoDialog and TipsDialog messages.
        /// </summary>
        private IDialogService dialogService;
        /// <summary>
        /// Set only when the "pick_up_state" parameter is non-empty, and read only by the "13" case
        /// of JudgeOrderStatus; when the parameter is missing it stays null, which takes that
        /// case's else branch.
        /// </summary>
        private string PickupState;

        #region 属性

        /// <summary>
        /// Fixed caption of the dialog; it never changes, so it raises no change notification.
        /// </summary>
        public string Title { get { return "明细"; } }

        private DeliveryOrderDetailModel _dataModel=null;
        /// <summary>
        /// Filled by deserializing the "data" parameter; LoadMethod, the paging code and most
        /// commands read it, and stay idle or fall back to defaults while it is null.
        /// </summary>
        public DeliveryOrderDetailModel DataModel
        {
            get { return _dataModel; }
            set { _dataModel = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 订单详情商品列表
        /// </summary>
        private List<GoodsInfoModel> _goodsList = null;
        /// <summary>
        /// Holds only the current page's slice; each page change assigns a new list, so the
        /// setter's notification is what refreshes the bound view.
        /// </summary>
        public List<GoodsInfoModel> GoodsList
        {
            get { return _goodsList; }
            set { _goodsList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 订单详情退款商品列表
        /// </summary>
        private List<GoodsInfoModel> _refundGoodsList = null;
        /// <summary>
        /// Sliced with the same CurrentPage as GoodsList, so on a page past the last refund line it
        /// becomes an empty list rather than keeping the earlier items.
        /// </summary>
        public List<GoodsInfoModel> RefundGoodsList
        {
            get { return _refundGoodsList; }
            set { _refundGoodsList = value; OnPropertyChanged(); }
        }

        private string _orderId;
        /// <summary>
        /// Raises no change notification; it is copied from DataModel.order_id in OnDialogOpened
        /// and sent as the order id with every server call and follow-up dialog.
        /// </summary>
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        string _refundno;
        /// <summary>
        /// Filled from the "refound" dialog parameter when that value is non-empty.
        /// </summary>
        public string _RefundNo
        {
            get { return _refundno; }
            set { _refundno = value; }
        }

        private int _currentPage;
        /// <summary>
        /// Clamps every assignment into the range 1 to TotalPage, so the paging command can step
        /// blindly and never leave that range.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                // With TotalPage 3, stepping up from 3 gives 4, which is clamped back to 3;
                // stepping down from 1 gives 0, which is raised to 1. The check uses TotalPage as
                // it stands at the moment of the assignment.
                if (_currentPage <= 1)
                {
                    _currentPage = 1;
                }
                else if (_currentPage > TotalPage)
                {
                    _currentPage = TotalPage;
                }
                OnPropertyChanged();
            }
        }

        private int _totalPage = 1;
        /// <summary>
        /// Also drives PageVis, so the pager appears only when there is more than one page.
        /// </summary>
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged();
                // For example, 5 goods at 4 per page give TotalPage 2 and a visible pager; 4 goods
                // give 1 and a collapsed pager.
                if (_totalPage > 1)
                {
                    PageVis = Visibility.Visible;
                }
                else
                {
                    PageVis = Visibility.Collapsed;
                }
            }
        }

        private int _pageShowCount = 4;
        /// <summary>
        /// Page size used by every Skip and Take slice and by the page count formula; it raises no
        /// notification, so changing it after LoadMethod does not re-slice the lists.
        /// </summary>
        public int PageShowCount
        {
            get { return _pageShowCount; }
            set { _pageShowCount = value; }
        }

        private Visibility _pageVis;
        /// <summary>
        /// Written only from the TotalPage setter.
        /// </summary>
        public Visibility PageVis
        {
            get { return _pageVis; }
            set { _pageVis = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// 退款原因view显示
        /// </summary>
        private Visibility _isRefundCauseShow;
        /// <summary>
        /// This and the following flags up to IsOnlyPrintShow, sixteen in all, are assigned only in
        /// JudgeOrderStatus, where every branch sets all sixteen so no value survives from an
        /// earlier status.
        /// </summary>
        public Visibility IsRefundCauseShow
        {
            get { return _isRefundCauseShow; }
            set { _isRefundCauseShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 申请历史view显示
        /// </summary>
        private Visibility _isHistoryRefundShow;
        public Visibility IsHistoryRefundShow
        {
            get { return _isHistoryRefundShow; }
            set { _isHistoryRefundShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// view是否显示
        /// </summary>
        private Visibility _isShowRefundList;
        public Visibility IsShowRefundList
        {
            get { return _isShowRefundList; }
            set { _isShowRefundList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 条码退菜是否显示
        /// </summary>
        private Visibility _isAfhalenShow;
        public Visibility IsAfhalenShow
        {
            get { return _isAfhalenShow; }
            set { _isAfhalenShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 部分退款按钮显示
        /// </summary>
        private Visibility _isPartRefundShow;
        public Visibility IsPartRefundShow
        {
            get { return _isPartRefundShow; }
            set { _isPartRefundShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 取消订单按钮显示
        /// </summary>
        private Visibility _isCancelOrderShow;
        public Visibility IsCancelOrderShow
        {
            get { return _isCancelOrderShow; }
            set { _isCancelOrderShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 备货完成按钮显示
        /// </summary>
        private Visibility _isStockupShow;
        public Visibility IsStockupShow
        {
            get { return _isStockupShow; }
            set { _isStockupShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 开始备货按钮显示
        /// </summary>
        private Visibility _isStartStockupShow;
        public Visibility IsStartStockupShow
        {
            get { return _isStartStockupShow; }
            set { _isStartStockupShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 换菜按钮show
        /// </summary>
        private Visibility _isExchangeShow;
        public Visibility IsExchangeShow
        {
            get { return _isExchangeShow; }
            set { _isExchangeShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 转配送按钮显示
        /// </summary>
        private Visibility _isToDistributionShow;
        public Visibility IsToDistributionShow
        {
            get { return _isToDistributionShow; }
            set { _isToDistributionShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 派单按钮show
        /// </summary>
        private Visibility _isSendOrdersShow;
        public Visibility IsSendOrdersShow
        {
            get { return _isSendOrdersShow; }
            set { _isSendOrdersShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 取消配送按钮
        /// </summary>
        private Visibility _iscancelbutionShow;
        public Visibility IsCancebutionShow
        {
            get { return _iscancelbutionShow; }
            set { _iscancelbutionShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 取货按钮
        /// </summary>
        private Visibility _ispickupbutionShow;
        public Visibility IsPickUpbutionShow
        {
            get { return _ispickupbutionShow; }
            set { _ispickupbutionShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 是否已派单状态
        /// </summary>
        private Visibility _isDistributionShow;
        public Visibility IsDistributionShow
        {
            get { return _isDistributionShow; }
            set { _isDistributionShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 确认退款
        /// </summary>
        private Visibility _isRefundShow;
        public Visibility IsRefundShow
        {
            get { return _isRefundShow; }
            set { _isRefundShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 此订单已不支持外卖退款，只支持线下门店退款
        /// </summary>
        private Visibility _isOnlyPrintShow;
        public Visibility IsOnlyPrintShow
        {
            get { return _isOnlyPrintShow; }
            set { _isOnlyPrintShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 配送浮层
        /// </summary>
        private Visibility _deliveryShow;
        /// <summary>
        /// LoadMethod collapses it first and shows it only when both the courier name and the
        /// courier phone are non-empty.
        /// </summary>
        public Visibility DeliveryShow
        {
            get { return _deliveryShow; }
            set { _deliveryShow = value; OnPropertyChanged(); }
        }

        private string _distributionIcon;
        /// <summary>
        /// Image path chosen by DistributionStatus; it is an empty string when no rule matches.
        /// </summary>
        public string DistributionIcon
        {
            get { return _distributionIcon; }
            set { _distributionIcon = value; OnPropertyChanged(); }
        }

        private string _platformIcon;
        /// <summary>
        /// Set in LoadMethod from the order's takeout_platform_id through TakeoutPlatformidHelper.
        /// </summary>
        public string PlatformIcon
        {
            get { return _platformIcon; }
            set { _platformIcon = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 上侧列表
        /// </summary>
        private Visibility _toplistShow;
        /// <summary>
        /// Set in OnDialogOpened: visible only when detail_info.top_list has at least one item,
        /// collapsed when it is empty or null.
        /// </summary>
        public Visibility ToplistShow
        {
            get { return _toplistShow; }
            set { _toplistShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 下侧列表
        /// </summary>
        private Visibility _bottomlistShow;
        /// <summary>
        /// Mirrors ToplistShow but for detail_info.bottom_list.
        /// </summary>
        public Visibility BottomlistShow
        {
            get { return _bottomlistShow; }
            set { _bottomlistShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 下侧
        /// </summary>
        private Visibility _namePhoneShow;
        /// <summary>
        /// Unlike DeliveryShow, this needs only one of receiver name or receiver phone to be shown.
        /// </summary>
        public Visibility NamePhoneShow
        {
            get { return _namePhoneShow; }
            set { _namePhoneShow = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 按钮是否使用灰色背景
        /// </summary>
        private bool _isBtnBackgroundGray = false;
        /// <summary>
        /// Set in LoadMethod to true only for platform id "12", before JudgeOrderStatus reads it to
        /// choose the button colours.
        /// </summary>
        public bool IsBtnBackgroundGray
        {
            get { return _isBtnBackgroundGray; }
            set { _isBtnBackgroundGray = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 按钮背景色
        /// </summary>
        string btnBackground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
        /// <summary>
        /// The field initializer reads the application resource while the view model is being
        /// constructed, so that resource must be reachable through Application.Current by then; the
        /// value is the brush's string form.
        /// </summary>
        public string BtnBackground
        {
            get { return btnBackground; }
            set
            {
                btnBackground = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Same initial lookup as btnBackground; JudgeOrderStatus overwrites both only for statuses
        /// "2", "4", "5" and "11".
        /// </summary>
        string btnForground = System.Windows.Application.Current.Resources["CommonWhiteBrush"].ToString();
        public string BtnForground
        {
            get { return btnForground; }
            set
            {
                btnForground = value;
                OnPropertyChanged();
            }
        }

        //是否要展示再派单和取消配送按钮
        public bool IsShowRedispatch
        {
            get { return isShowRedispatch; }
            set
            {
                isShowRedispatch = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Backing field placed after its property; filled from the "isShowRedispatch" parameter.
        /// For statuses "5" and "11" its value alone decides whether IsToDistributionShow or
        /// IsCancebutionShow ends up visible.
        /// </summary>
        bool isShowRedispatch = false;

        #endregion


        #region 命令
        /// <summary>
        /// 加载界面命令
        /// </summary>
        public DelegateCommand LoadCmd { get; set; }

        /// <summary>
        /// 窗口关闭命令
        /// </summary>
        public DelegateCommand CloseCmd { get; set; }

        /// <summary>
        /// 订单跟踪命令
        /// </summary>
        public DelegateCommand TrackingCmd { get; set; }

        /// <summary>
        /// 页数切换命令
        /// </summary>
        public DelegateCommand<string> PageChangeCmd { get; set; }

        /// <summary>
        /// 打印菜单命令
        /// </summary>
        public DelegateCommand PrintCmd { get; set; }

        /// <summary>
        /// 部分退款命令
        /// </summary>
        public DelegateCommand PartRefundCmd { get; set; }

        /// <summary>
        /// 取消订单命令
        /// </summary>
        public DelegateCommand CancelOrderCmd { get; set; }

        /// <summary>
        /// 退款Yes/No命令
        /// </summary>
        public DelegateCommand<string> RefundCmd { get; set; }

        /// <summary>
        /// 开始备货命令
        /// </summary>
        public DelegateCommand StartStockupCmd { get; set; }

        /// <summary>
        /// 备货完成命令
        /// </summary>
        public DelegateCommand StockupCmd { get; set; }

        /// <summary>
        /// 跳转订单派单弹窗命令
        /// </summary>
        public DelegateCommand SendordersCmd { get; set; }

        /// <summary>
        /// 妥投命令
        /// </summary>
        public DelegateCommand VoteCmd { get; set; }

        /// <summary>
        /// 自提命令
        /// </summary>
        public DelegateCommand TaketheirCmd { get; set; }

        /// <summary>
        /// 取消配送命令
        /// </summary>
        public DelegateCommand TakeCancleCmd { get; set; }

        /// <summary>
        /// 取货单按钮
        /// </summary>
        public DelegateCommand TakePickUpCmd { get; set; }

        /// <summary>
        /// 换菜按钮
        /// </summary>
        public DelegateCommand ExchangeGoodsCmd { get; set; }

        #endregion

        /// <summary>
        /// Resolves the data and dialog services from the container and binds each command to its
        /// private handler; the inherited containerExtension, logger and eventAggregator are used
        /// by the handlers.
        /// </summary>
        public OrderDetailViewModel(IContainerExtension containerExtension) :base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadMethod);
            CloseCmd = new DelegateCommand(CloseMethod);
            TrackingCmd = new DelegateCommand(TrackingMethod);
            PageChangeCmd = new DelegateCommand<string>(PageChangeMethod);
            PrintCmd = new DelegateCommand(PrintMethod);
            PartRefundCmd = new DelegateCommand(PartRefundMethod);
            CancelOrderCmd = new DelegateCommand(CancelOrderMethod);
            RefundCmd = new DelegateCommand<string>(RefundMethod);
            StartStockupCmd = new DelegateCommand(StartStockupMethod);
            StockupCmd = new DelegateCommand(StockupMethod);
            SendordersCmd = new DelegateCommand(SendordersMethod);
            VoteCmd = new DelegateCommand(VoteMethod);
            TaketheirCmd = new DelegateCommand(TaketheirMethod);
            TakeCancleCmd = new DelegateCommand(TakeCancleMethod);
            TakePickUpCmd = new DelegateCommand(TakePickUpMethod);
            ExchangeGoodsCmd = new DelegateCommand(ExchangeGoodsMethod);
        }

        /// <summary>
        /// 加载界面方法
        /// </summary>
        void LoadMethod()
        {
            // Reset before the null check, so without a model, or without full courier details,
            // the delivery overlay stays hidden.
            DeliveryShow = Visibility.Collapsed;
            // DataModel is null when the "data" parameter was empty; then nothing else on the page
            // is prepared.
            if (DataModel != null)
            {
                PlatformIcon = TakeoutPlatformidHelper.GetPlatformIcon(DataModel.takeout_platform_id);

                //配送人信息
                if (!string.IsNullOrEmpty(DataModel.delivery_name) && !string.IsNullOrEmpty(DataModel.delivery_phone))
                {
                    DeliveryShow = Visibility.Visible;
                }
                // Passes delivery type and platform id along with the express code, because
                // DistributionStatus lets those two override the express code.
                DistributionIcon = DistributionStatus(DataModel.express_code, DataModel.delivery_type, DataModel.takeout_platform_id);

                // Must come before JudgeOrderStatus, which reads this flag for the button colours.
                IsBtnBackgroundGray = DataModel.takeout_platform_id == "12";

                JudgeOrderStatus(DataModel.status);
                // Set before TotalPage is recalculated; the setter's lower bound keeps it at 1
                // whatever TotalPage held.
                CurrentPage = 1;
                if (DataModel?.detail_info?.goods_list?.Count > 0)
                {
                    // Page 1 gives Skip(0).Take(4), the first four goods; a list of 3 yields all
                    // 3.
                    GoodsList = DataModel.detail_info.goods_list.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList();
                    // Ceiling division: 9 goods give (9 + 3) / 4 = 3 pages and 8 goods give 11 / 4
                    // = 2. With both lists empty, TotalPage keeps its previous value, 1 on a fresh
                    // instance.
                    TotalPage = (DataModel.detail_info.goods_list.Count + PageShowCount - 1) / PageShowCount;
                }
                if (DataModel?.refund_info?.list?.Count > 0)
                {
                    RefundGoodsList = DataModel.refund_info.list.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList();
                    // This runs after the goods list, so when both lists have items, the page
                    // count is the larger of the refund-based and goods-based values. Both lists
                    // are still sliced with the same CurrentPage.
                    var goodsCount = DataModel.detail_info?.goods_list?.Count ?? 0;
                    // For example, 3 refund lines and 9 goods give Math.Max(6 / 4, 12 / 4) =
                    // Math.Max(1, 3) = 3 pages.
                    TotalPage = Math.Max((DataModel.refund_info.list.Count + PageShowCount - 1) / PageShowCount, (goodsCount + PageShowCount - 1) / PageShowCount);
                }
            }
        }

        /// <summary>
        /// 关闭窗口方法
        /// </summary>
        void CloseMethod()
        {
            // Closes with a null dialog result; the null-conditional call does nothing when no
            // handler is attached.
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 写入页面操作提示信息
        /// </summary>
        /// <param name="iconType">Icon类型</param>
        /// <param name="msg">消息</param>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Shows a non-modal InfoDialog, passing the enum name of the icon type and the message
            // as a query-style parameter string.
            dialogService.Show("InfoDialog", new DialogParameters(string.Format("icontype={0}&message={1}", iconType, msg)), null);
        }


        /// <summary>
        /// 页面切换方法
        /// </summary>
        /// <param name="obj"></param>
        void PageChangeMethod(string obj)
        {
            // Only the exact string "up" goes back a page; any other argument, null included, goes
            // forward, and the CurrentPage setter clamps both moves.
            if (obj == "up")
            {
                CurrentPage--;
            }
            else
            {
                CurrentPage++;
            }

            // Both lists are re-sliced from the full model lists each time, so the displayed items
            // always match the clamped page number.
            if (DataModel.detail_info?.goods_list?.Count > 0)
            {
                GoodsList = DataModel.detail_info.goods_list.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList();
            }

            if (DataModel.refund_info?.list?.Count > 0)
            {
                // With 9 goods and 3 refund lines, page 2 shows goods 5 to 8 while Skip(4) on the
                // refund list yields an empty list.
                RefundGoodsList = DataModel.refund_info.list.Skip((CurrentPage - 1) * PageShowCount).Take(PageShowCount).ToList();
            }
        }

        /// <summary>
        /// 订单跟踪方法
        /// </summary>
        void TrackingMethod()
        {
            // Opens the tracking dialog with the order id, a fixed bk_status of 2 and the platform
            // id; a null model adds an empty platform id, because concatenating null adds nothing.
            dialogService.ShowDialog(nameof(OrderTracking), new DialogParameters("order_id=" + OrderId + "&bk_status=2&TakeOutplatFormid=" + DataModel?.takeout_platform_id), null);
        }

        /// <summary>
        /// 打印方法
        /// </summary>
        void PrintMethod()
        {
            // Fetches the order's print template with the user token, the order id and a fixed
            // "1"; a null response or one whose code is not Success prints nothing.
            var res = dataService.TakePrintTemplate(GlobalClass.User.Token, OrderId,"1");
            if (res != null && res.Code == CodeType.Success)
            {
                logger.Info("当前打印联数:" + res.Data.printNum);
                Print print = containerExtension.Resolve<Print>();
                // A print count of "0", null or empty is replaced by "1", so a successful fetch
                // always prints at least one copy.
                if (res.Data.printNum == "0"|| string.IsNullOrEmpty(res.Data.printNum))
                {
                    res.Data.printNum = "1";
                }
                //判断下打印份数
                var num = Convert.ToInt32(res?.Data.printNum);
                logger.Info("转换后打印联数:" + num);
                // Prints num copies and passes each copy's 1-based number as text; a count of "3"
                // gives calls with "1", "2" and "3". Convert.ToInt32 throws on a non-numeric
                // count.
                for (int i = 0; i < num; i++)
                {
                    print?.PrintTakeOrder(res.Data,(i+1).ToString(), "");
                }
            }
            // Published after every print attempt, whether or not the template was fetched,
            // carrying the order id.
            eventAggregator.GetEvent<PrintCountTakeEvent>().Publish(OrderId);
        }

        /// <summary>
        /// 部分退款方法
        /// </summary>
        void PartRefundMethod()
        {
            // Hands the partial refund over to its own dialog, with the order and platform ids,
            // and closes this one straight away.
            dialogService.Show(nameof(TakeoutPartRefundDialog), new DialogParameters("order_id=" + OrderId+"&platform_id="+ DataModel?.takeout_platform_id), null);
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 取消订单方法
        /// </summary>
        void CancelOrderMethod()
        {
            // Reuses the refund cause dialog with refund_page=cancel, the same dialog the audit
            // path of RefundMethod opens with refund_page=audit.
            dialogService.Show(nameof(RefundCauseDialog), new DialogParameters("order_id=" + OrderId + "&refund_page=cancel"), null);
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 订单退款Yes/No方法
        /// </summary>
        /// <param name="obj"></param>
        void RefundMethod(string obj)
        {
            if (obj == "yes")
            {
                // When the order's refund_type is "2", the request goes to the refund cause dialog
                // in audit mode instead of the server, and nothing is sent from here.
                if (!string.IsNullOrEmpty(DataModel?.refund_type) && DataModel?.refund_type == "2")
                {
                    dialogService.Show(nameof(RefundCauseDialog), new DialogParameters("order_id=" + OrderId + "&refund_page=audit"), null);
                    RequestClose?.Invoke(null);
                    return;
                }
                // Sends status change "6" for the "yes" answer; RefreshTakeEvent is published only
                // once the server reports success.
                var res = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, OrderId, "6");
                // Three-way result handling shared with the other status change methods: success
                // refreshes the list and closes; LocalError or code 505 shows the server message
                // in an InfoDialog and keeps this dialog open; anything else shows a TipsDialog.
                if (res != null && res.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<RefreshTakeEvent>().Publish();
                    RequestClose?.Invoke(null);
                }
                else if ((res != null && res.Code == CodeType.LocalError) || (res != null && res.Code == (CodeType)505))
                {
                    // Here the response is known to be non-null, so its message is passed on as it
                    // is, even when empty.
                    var msg = res?.Message;
                    SetTopTips(IconTypes.warn, msg);
                }
                else
                {
                    // Also reached when res is null, in which case the fixed fallback text is
                    // shown because res?.Message is null.
                    var dialogmessage = string.IsNullOrEmpty(res?.Message)?"订单状态流转失败，请查看后台":res?.Message;
                    // The message is placed directly into the query-style parameter string, with
                    // an empty title and a fixed button caption.
                    var paa = "icontype=warn&title=&message=" + dialogmessage + "&text=我知道了";
                    dialogService.ShowDialog("TipsDialog", new DialogParameters(paa), null);
                }
            }
            else
            {
                //取消退款
                var res = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, OrderId, "7");
                // Any argument other than "yes", null included, takes this branch, which sends
                // status change "7"; its results are handled the same way as in the "yes" branch.
                if (res != null && res.Code == CodeType.Success)
                {
                    eventAggregator.GetEvent<RefreshTakeEvent>().Publish();
                    RequestClose?.Invoke(null);
                }
                else if ((res != null && res.Code == CodeType.LocalError) || (res != null && res.Code == (CodeType)505))
                {
                    var msg = res?.Message;
                    SetTopTips(IconTypes.warn, msg);
                }
                else
                {
                    var dialogmessage = string.IsNullOrEmpty(res?.Message) ? "订单状态流转失败，请查看后台" : res?.Message;
                    var paa = "icontype=warn&title=&message=" + dialogmessage + "&text=我知道了";
                    dialogService.ShowDialog("TipsDialog", new DialogParameters(paa), null);
                }
            }
        }

        /// <summary>
        /// 开始备货方法
        /// </summary>
        void StartStockupMethod()
        {
            // Sends status change "1". On success it only logs the order type and closes: unlike
            // StockupMethod and RefundMethod it publishes no RefreshTakeEvent.
            var res = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, OrderId, "1");
            if (res != null && res.Code == CodeType.Success)
            {
                logger.Info("订单类型:" + DataModel?.order_type);
                RequestClose?.Invoke(null);
            }
            else if ((res != null && res.Code == CodeType.LocalError) || (res != null && res.Code == (CodeType)505))
            {
                var msg = res?.Message;
                SetTopTips(IconTypes.warn, msg);
            }
            else
            {
                var dialogmessage = string.IsNullOrEmpty(res?.Message) ? "订单状态流转失败，请查看后台" : res?.Message;
                var paa = "icontype=warn&title=&message=" + dialogmessage + "&text=我知道了";
                dialogService.ShowDialog("TipsDialog", new DialogParameters(paa), null);
            }
        }

        /// <summary>
        /// 备货完成方法
        /// </summary>
        void StockupMethod()
        {
            // Sends status change "2"; the follow-up on success depends on the order type.
            var res = dataService.GetTakeoutOrderChange(GlobalClass.User.Token, OrderId, "2");
            if (res != null && res.Code == CodeType.Success)
            {
                logger.Info("订单类型:"+DataModel?.order_type);
                // Order type "4" only refreshes the order list; every other type goes straight on
                // to the distribution dialog with operate=3&type=2.
                if (DataModel?.order_type == "4")
                {
                    eventAggregator.GetEvent<RefreshTakeEvent>().Publish();
                }
                else
                {
                    // Opened without blocking, just before RequestClose closes this dialog.
                    dialogService.Show("DistributionDialog", new DialogParameters("order_id=" + OrderId + "&operate=3&type=2"), null);
                }
                RequestClose?.Invoke(null);
            }
            else if ((res != null && res.Code == CodeType.LocalError) || (res != null && res.Code == (CodeType)505))
            {
                var msg = res?.Message;
                SetTopTips(IconTypes.warn, msg);
            }
            else
            {
                var dialogmessage = string.IsNullOrEmpty(res?.Message) ? "订单状态流转失败，请查看后台" : res?.Message;
                var paa = "icontype=warn&title=&message=" + dialogmessage + "&text=我知道了";
                dialogService.ShowDialog("TipsDialog", new DialogParameters(paa), null);
            }
        }

        /// <summary>
        /// 派单按钮方法
        /// </summary>
        void SendordersMethod()
        {
            // Platform "12" orders are refused with a warning and the dialog stays open; the
            // others open the distribution dialog with operate=3&type=3 and then close.
            if (DataModel.takeout_platform_id == "12")
            {
                SetTopTips(IconTypes.warn, "外卖配送单不支持派单");
                return;
            }
            else
            {
                dialogService.Show("DistributionDialog", new DialogParameters("order_id=" + OrderId + "&operate=3&type=3"), null);
            }
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 妥投方法
        /// </summary>
        void VoteMethod()
        {
            // Same platform "12" guard as SendordersMethod; other orders get a "TakeTips"
            // confirmation with operate=4, keyed "orderid" rather than "order_id".
            if (DataModel.takeout_platform_id == "12")
            {
                SetTopTips(IconTypes.warn, "抖音订单暂不支持此操作");
                return;
            }
            else
            {
                dialogService.Show("TakeTips", new DialogParameters("tipStr=是否确认妥投&operate=4&orderid=" + OrderId), null);
            }
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 是否自提方法
        /// </summary>
        void TaketheirMethod()
        {
            // No platform guard here: every order gets the "TakeTips" confirmation with operate=5,
            // and this dialog closes at once.
            dialogService.Show("TakeTips", new DialogParameters("tipStr=是否确认自提&operate=5&orderid=" + OrderId), null);
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 取消配送方法
        /// </summary>
        void TakeCancleMethod()
        {
            // Platform "12" is refused with a warning; other orders get the "TakeTips"
            // confirmation with operate=11.
            if (DataModel.takeout_platform_id == "12")
            {
                SetTopTips(IconTypes.warn, "抖音订单暂不支持此操作");
                return;
            }
            else
            {
                dialogService.Show("TakeTips", new DialogParameters("tipStr=是否取消派单&operate=11&orderid=" + OrderId), null);
            }
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 取货按钮
        /// </summary>
        void TakePickUpMethod()
        {
            // Opens the "TakeTips" confirmation with operate=10 and closes; this matches the
            // pickup button, which is shown only in the "13" case when PickupState is "0".
            dialogService.Show("TakeTips", new DialogParameters("tipStr=是否确认取货&operate=10&orderid=" + OrderId), null);
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 判断订单状态
        /// </summary>
        /// <param name="_status">状态值</param>
        private void JudgeOrderStatus(string _status)
        {
            // Maps the status string to the button and panel flags. It reads IsBtnBackgroundGray,
            // IsShowRedispatch and PickupState, so those must be set before it runs.
            switch (_status)
            {
                case "1": //待备货
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsStockupShow = Visibility.Collapsed;
                    IsPartRefundShow = Visibility.Visible; IsCancelOrderShow = Visibility.Visible;
                    IsStartStockupShow = Visibility.Visible; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
                case "2": //无需派单
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Visible; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    // Platform "12" orders get one grey brush for both background and foreground;
                    // other orders get the main brushes again, undoing any grey left from an
                    // earlier call.
                    if (IsBtnBackgroundGray)
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                    }
                    else
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonWhiteBrush"].ToString();
                    }
                    break;
                case "3": //备货中
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Visible; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
                case "4"://待配送
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Visible; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    if (IsBtnBackgroundGray)
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                    }
                    else
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonWhiteBrush"].ToString();
                    }
                    break;
                case "5": //配送中
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Visible;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed;
                    IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    if (IsBtnBackgroundGray)
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                    }
                    else
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonWhiteBrush"].ToString();
                    }

                    // IsToDistributionShow was set visible just above; this leaves it visible only
                    // when the opener asked for redispatch.
                    if (!IsShowRedispatch)
                    {
                        IsToDistributionShow = Visibility.Collapsed;
                    }
                    break;
                case "6": //申请退款
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Visible; IsShowRefundList = Visibility.Visible;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Visible; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
                case "9": //订单终止
                    IsHistoryRefundShow = Visibility.Visible;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Visible;
                    IsOnlyPrintShow = Visibility.Visible; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
                // "8" falls through into "7", so both statuses share the print-only layout.
                case "8": //部分退款
                case "7": //退款完成
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Visible; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
                // When PickupState is "0", only the pickup button is shown; any other value, null
                // included, shows only the print-only notice.
                case "13":
                    //备货完成
                    if (PickupState == "0")
                    {
                        IsHistoryRefundShow = Visibility.Collapsed;
                        IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                        IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                        IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                        IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                        IsPickUpbutionShow = Visibility.Visible; IsExchangeShow = Visibility.Collapsed;
                    }
                    else
                    {
                        IsHistoryRefundShow = Visibility.Collapsed;
                        IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                        IsOnlyPrintShow = Visibility.Visible; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                        IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                        IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                        IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    }
                    break;
                case "11": //待取货
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Visible;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    if (IsBtnBackgroundGray)
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonMsgBrush"].ToString();
                    }
                    else
                    {
                        BtnBackground = System.Windows.Application.Current.Resources["MainBtnBackBrush"].ToString();
                        BtnForground = System.Windows.Application.Current.Resources["CommonWhiteBrush"].ToString();
                    }

                    // Same pattern as status "5": the cancel delivery button stays visible only
                    // when IsShowRedispatch is true.
                    if (!IsShowRedispatch)
                    {
                        IsCancebutionShow = Visibility.Collapsed;
                    }
                    break;
                // The only status that shows the exchange and stockup-complete buttons, along with
                // partial refund and cancel.
                case "15"://已核销
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Collapsed; IsPartRefundShow = Visibility.Visible; IsCancelOrderShow = Visibility.Visible;
                    IsStockupShow = Visibility.Visible; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Visible;
                    break;
                // Any status not listed, null included, falls back to the print-only layout with
                // every other action hidden.
                default:
                    IsHistoryRefundShow = Visibility.Collapsed;
                    IsRefundCauseShow = Visibility.Collapsed; IsShowRefundList = Visibility.Collapsed;
                    IsOnlyPrintShow = Visibility.Visible; IsPartRefundShow = Visibility.Collapsed; IsCancelOrderShow = Visibility.Collapsed;
                    IsStockupShow = Visibility.Collapsed; IsStartStockupShow = Visibility.Collapsed; IsRefundShow = Visibility.Collapsed; IsToDistributionShow = Visibility.Collapsed;
                    IsSendOrdersShow = Visibility.Collapsed; IsDistributionShow = Visibility.Collapsed; IsAfhalenShow = Visibility.Collapsed; IsCancebutionShow = Visibility.Collapsed;
                    IsPickUpbutionShow = Visibility.Collapsed; IsExchangeShow = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// 换货方法
        /// </summary>
        void ExchangeGoodsMethod()
        {
            // Platform "12" orders are refused with a warning; others open the exchange dialog
            // through ShowDialog, and RequestClose is raised only after that call returns.
            if (DataModel.takeout_platform_id == "12")
            {
                SetTopTips(IconTypes.warn, "抖音订单暂不支持此操作");
                return;
            }
            else
            {
                dialogService.ShowDialog("OrderExchangeGoods", new DialogParameters("order_id=" + OrderId + "&platform_id=" + DataModel?.takeout_platform_id), null);
            }
            RequestClose?.Invoke(null);
        }


        /// <summary>
        /// Returns a pack URI path to a courier image for the detail header, or an empty string
        /// when no rule matches.
        /// </summary>
        private string DistributionStatus(string _express_code, string type, string takeout_platform_id)
        {
            string imageStr = string.Empty;
            // Delivery type "1" gets its own image only together with platform "12"; type "1" on
            // other platforms falls through to the express code switch.
            if (!string.IsNullOrEmpty(type) && type == "1" && takeout_platform_id == "12")
            {
                imageStr = "/TelsaTia.CashierModule;component/Images/song_douyin.png";
            }
            else if (!string.IsNullOrEmpty(type) && type == "3")
            {
                // Type "3" wins over any express code, so a type "3" order never reaches the
                // switch below.
                imageStr = "/TelsaTia.CashierModule;component/Images/song_ziying.png";
            }
            else
            {
                // Matching is exact and case-sensitive; a null or unknown code leaves imageStr
                // empty.
                switch (_express_code)
                {
                    case "DADA":
                        imageStr = "/TelsaTia.CashierModule;component/Images/song_dada.png";
                        break;

                    case "MEITUAN":
                        imageStr = "/TelsaTia.CashierModule;component/Images/song_meituan.png";
                        break;

                    case "FENGNIAO":
                        imageStr = "/TelsaTia.CashierModule;component/Images/song_fengniao.png";
                        break;

                    case "SHUNFENG":
                        imageStr = "/TelsaTia.CashierModule;component/Images/song_shunfeng.png";
                        break;
                    default:
                        break;
                }
            }
            // An empty result leaves DistributionIcon empty and no courier image is shown.
            return imageStr;
        }

        /// <summary>
        /// Raised with a null result by every method that closes the dialog; the dialog service is
        /// the listener.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Always allows closing, so RequestClose and the window's own close are never vetoed.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Nothing to release: the view model holds no subscriptions or timers.
        /// </summary>
        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Called before the view loads; it fills the model and state that LoadMethod and
        /// JudgeOrderStatus read.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            var data = parameters.GetValue<string>("data");
            if (!string.IsNullOrEmpty(data))
            {
                // Replaces DataModel entirely from the JSON string; every view flag below is
                // derived from this new instance.
                DataModel = JsonConvert.DeserializeObject<DeliveryOrderDetailModel>(data);

                // Numbers each item from "0" upward. When top_list is null, comparing i with a
                // null Count is false, so the loop is skipped rather than throwing.
                for (int i = 0; i < DataModel.detail_info.top_list?.Count; i++)
                {
                    DataModel.detail_info.top_list[i].index = i.ToString();
                }

                for (int i = 0; i < DataModel.detail_info.bottom_list?.Count; i++)
                {
                    DataModel.detail_info.bottom_list[i].index = i.ToString();
                }

                // A null list gives a null Count, and a comparison with null is false, so a
                // missing list collapses the panel just as an empty one does.
                if (DataModel.detail_info.top_list?.Count > 0)
                {
                    ToplistShow = Visibility.Visible;
                }
                else
                {
                    ToplistShow = Visibility.Collapsed;
                }

                if (DataModel.detail_info.bottom_list?.Count > 0)
                {
                    BottomlistShow = Visibility.Visible;
                }
                else
                {
                    BottomlistShow = Visibility.Collapsed;
                }

                // Either field is enough: a receiver with only a phone number still shows the name
                // and phone row.
                if (!string.IsNullOrEmpty(DataModel?.receiver_name) || !string.IsNullOrEmpty(DataModel?.receiver_phone))
                {
                    NamePhoneShow = Visibility.Visible;
                }
                else
                {
                    NamePhoneShow = Visibility.Collapsed;
                }

                // Taken from the model rather than from a separate parameter, so without "data"
                // OrderId keeps its earlier value.
                OrderId = DataModel?.order_id;
            }

            // The parameter key is spelled "refound"; an empty value leaves _RefundNo as it was.
            var refound = parameters.GetValue<string>("refound");
            if (!string.IsNullOrEmpty(refound))
            {
                _RefundNo = refound;
            }
            // Only a non-empty value replaces PickupState, so a missing parameter keeps null and
            // the "13" status shows the print-only layout.
            var Pickup = parameters.GetValue<string>("pick_up_state");
            if (!string.IsNullOrEmpty(Pickup))
            {
                PickupState = Pickup;
            }

            // Unlike the string parameters, this is assigned unconditionally with whatever
            // GetValue returns for the key.
            var isShowRedispatch = parameters.GetValue<bool>("isShowRedispatch");
            IsShowRedispatch = isShowRedispatch;
        }
    }
}
