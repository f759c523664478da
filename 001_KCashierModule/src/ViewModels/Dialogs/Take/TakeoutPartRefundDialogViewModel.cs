/*
 * Drives a partial-refund dialog for a takeout order. OnDialogOpened stores the order and platform
 * ids, and LoadMethod then fetches the returnable lines, normalises each row, selects the first
 * one and computes a page count at seven rows per page. Quantity changes go through
 * AddOrSubItemQty, which sends the row to ReturnGoodsDetails with an operation code and rebuilds
 * DetailsList, CurrGoodsList and the totals from the response via GetReturnDetailData. Query does
 * a similar rebuild from a search. Refunding opens RefundCauseDialog and closes this dialog only
 * when that returns Yes, while closing clears the return details through the data service first.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.CashierModule.Models.Take;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class TakeoutPartRefundDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;

        public string Title => "请选择配送方式";
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Set only by LoadMethod and Query; GetReturnDetailData updates the lists and totals
        /// without touching it.
        /// </summary>
        private TakeoutReturnDetailsModel _dataModel;
        public TakeoutReturnDetailsModel DataModel
        {
            get { return _dataModel; }
            set
            {
                _dataModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Rows the user can adjust; each row carries Check for selection, add/sub icon paths, and
        /// last_qty, a copy of qty as received.
        /// </summary>
        private ObservableCollection<TakeoutDetailsModel> _detailsList;
        public ObservableCollection<TakeoutDetailsModel> DetailsList
        {
            get { return _detailsList; }
            set
            {
                _detailsList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Lines currently in the return (curr_details), rebuilt from every successful response.
        /// </summary>
        private ObservableCollection<TakeoutGoodsInfoModel> _currGoodsList;
        public ObservableCollection<TakeoutGoodsInfoModel> CurrGoodsList
        {
            get { return _currGoodsList; }
            set
            {
                _currGoodsList = value;
                OnPropertyChanged();
            }
        }

        private string _orderId;
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }
       
        private string _platformId;

        public string PlatformId
        {
            get { return _platformId; }
            set { _platformId = value; }
        }
        /// <summary>
        /// The setter clamps into 1..TotalPage using whatever TotalPage holds at that moment: with
        /// TotalPage 3, setting 5 stores 3 and setting 0 stores 1.
        /// </summary>
        private int _currentPage;
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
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

        /// <summary>
        /// Starts at 1; the setter also switches PageVis, showing the pager only when there are two
        /// or more pages.
        /// </summary>
        private int _totalPage = 1;
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged();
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

        private Visibility _pageVis;
        public Visibility PageVis
        {
            get { return _pageVis; }
            set
            {
                _pageVis = value;
                OnPropertyChanged();
            }
        }

        private string _seatchStr;
        public string SeatchStr
        {
            get { return _seatchStr; }
            set
            {
                _seatchStr = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// ReturnTotalAmt and TotalQty are copied as strings from the response after each
        /// successful load, search or quantity change.
        /// </summary>
        private string _returnTotalAmt;
        public string ReturnTotalAmt
        {
            get { return _returnTotalAmt; }
            set
            {
                _returnTotalAmt = value;
                OnPropertyChanged();
            }
        }

        private string _totalQty;
        public string TotalQty
        {
            get { return _totalQty; }
            set
            {
                _totalQty = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Icon paths are read from application resources when the instance is created, so
        /// Application.Current and these keys must exist then; ToString turns each resource into
        /// the path string given to rows. The white pair is for the selected row and the plain pair
        /// for the others. The gray pair is used wherever can_add or can_reduce isn't "1".
        /// </summary>
        string addImg = Application.Current.Resources["TakeItemAdd"].ToString();

        string addGrayImg = Application.Current.Resources["TakeItemAddGray"].ToString();

        string subImg = Application.Current.Resources["TakeItemSub"].ToString();

        string subGrayImg = Application.Current.Resources["TakeItemSubGray"].ToString();

        string addImg_white = Application.Current.Resources["TakeItemAdd_White"].ToString();

        string subImg_white = Application.Current.Resources["TakeItemSub_White"].ToString();

        public DelegateCommand CloseCmd { get; set; }
        public DelegateCommand RefundCmd { get; set; }

        public DelegateCommand<string> QueryCommand { get; set; }
        public DelegateCommand<string> DetailsSelectChangeCmd { get; set; }
        public DelegateCommand<string> PageChangeCmd { get; set; }
        public DelegateCommand<string> Inventory_PageChangeCmd { get; set; }

        public TakeoutPartRefundDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            CloseCmd = new DelegateCommand(CloseMethod);
            QueryCommand = new DelegateCommand<string>(Query);
            DetailsSelectChangeCmd = new DelegateCommand<string>(DetailsSelectChangeMethod);
            PageChangeCmd = new DelegateCommand<string>(PageChangeMethod);
            Inventory_PageChangeCmd = new DelegateCommand<string>(Inventory_PageChangeMethod);
            RefundCmd = new DelegateCommand(RefundCmdMethod);
        }

        /// <summary>
        /// Needs OrderId from OnDialogOpened. On success it replaces DataModel and both lists, and
        /// resets CurrentPage to 1 before TotalPage is recalculated. On failure DataModel is
        /// cleared and a warning dialog shows the response message or a fixed fallback.
        /// </summary>
        public void LoadMethod()
        {
            var result = dataService.ReturnGoodsDetails(GlobalClass.User.Token, OrderId);

            if (result != null && result.Code == CodeType.Success)
            {
                DataModel = result.Data;
                CurrentPage = 1;
                // 退货的商品信息
                DetailsList = DataModel?.details?.Adapt<ObservableCollection<TakeoutDetailsModel>>();
                // DetailsList is null when the response has no details, and the foreach then
                // skips it; the same holds in Query and GetReturnDetailData.
                foreach (var item in DetailsList ?? new ObservableCollection<TakeoutDetailsModel>())
                {
                    // Rows where price and org_price parse to the same decimal lose org_price, so
                    // only a differing original price is kept. Text that fails to parse counts as
                    // 0, so "12.0" against "12" clears it, and two unparsable values clear it too.
                    decimal.TryParse(item.price, out decimal price);
                    decimal.TryParse(item.org_price, out decimal org);
                    if (price == org)
                    {
                        item.org_price = "";
                    }
                    // An empty qty becomes "0" before last_qty copies it, so last_qty never starts
                    // empty.
                    if (string.IsNullOrEmpty(item.qty))
                    {
                        item.qty = "0";
                    }
                    item.Check = false;
                    item.ItemAddImg = item.can_add == "1" ? addImg : addGrayImg;
                    item.ItemSubImg = item.can_reduce == "1" ? subImg : subGrayImg;
                    item.last_qty = item.qty;
                }
                // 1.当前的商品信息(退单中的)
                CurrGoodsList = DataModel?.curr_details?.Adapt<ObservableCollection<TakeoutGoodsInfoModel>>();
                // The first row starts selected and gets the white icons, matching the selection
                // styling in AddOrSubItemQty and Query.
                if (DetailsList != null && DetailsList.Count > 0)
                {
                    var checkInfo = DetailsList.FirstOrDefault();
                    checkInfo.Check = true;
                    checkInfo.ItemAddImg = checkInfo.can_add == "1" ? addImg_white : addGrayImg;
                    checkInfo.ItemSubImg = checkInfo.can_reduce == "1" ? subImg_white : subGrayImg;
                }
                if (DataModel.details != null && DataModel.details.Count > 0)
                {
                    // Ceiling division at seven rows per page: 15 details give (15 + 6) / 7 = 3
                    // pages, and 7 details give 1.
                    TotalPage = (DataModel.details.Count + 7 - 1) / 7;
                }
                TotalQty = DataModel?.total_qty;
                ReturnTotalAmt = DataModel?.return_total_amt;
            }
            else
            {
                DataModel = null;
                var message = string.IsNullOrEmpty(result?.Message) ? "退货详情获取失败，请查看后台" : result?.Message;

                string activeDialog = "TipsDialog";
                IDialogParameters param = new DialogParameters("icontype=warn&title=&message=" + message + "&text=我知道了");
                dialogService.ShowDialog(activeDialog, param, null);
            }
        }

        /// <summary>
        /// Calls ClearReturnGoodsDetails for the current user token before closing with a null
        /// result; the refund path in RefundCmdMethod closes without this call.
        /// </summary>
        private void CloseMethod()
        {
            dataService.ClearReturnGoodsDetails(GlobalClass.User.Token);
            RequestClose?.Invoke(null);
        }

        private void DetailsSelectChangeMethod(string obj)
        {
        }

        private void PageChangeMethod(string obj)
        {
        }

        private void Inventory_PageChangeMethod(string obj)
        {
        }

        /// <summary>
        /// Passes the order id, platform id and refund_page=part to RefundCauseDialog. This dialog
        /// closes only when that one returns Yes; otherwise the user stays here to keep editing.
        /// </summary>
        private void RefundCmdMethod()
        {
            dialogService.ShowDialog("RefundCauseDialog", new DialogParameters("order_id=" + OrderId + "&refund_page=part"+"&platform_id="+ PlatformId), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    RequestClose?.Invoke(null);
                }
            }
            );
        }

        /// <summary>
        /// 添加/减少商品数量
        /// isSelectItem: 是否设置选中状态
        /// </summary>
        public bool AddOrSubItemQty(object obj, string type = null, bool isSelectItem = true)
        {
            // b stays true when obj isn't a TakeoutDetailsModel, so such a call reports success
            // without contacting the service.
            bool b = true;
            string method = "";
            if (obj is TakeoutDetailsModel good)
            {
                // "+" maps to "301", "-" to "302", and any other type, including the default null,
                // to "303"; the row's line_id, item_id and current qty are sent with it.
                switch (type)
                {
                    case "+":
                        method = "301";
                        break;

                    case "-":
                        method = "302";
                        break;

                    default:
                        method = "303";
                        break;
                }

                var result = dataService.ReturnGoodsDetails(GlobalClass.User.Token, OrderId, method, good.line_id, good.item_id, good.qty);
                // GetReturnDetailData replaces DetailsList with new row objects, so good is no
                // longer in the list and the row to select is found again by line_id.
                GetReturnDetailData(result); /* 获取退货详情 */

                // With isSelectItem false, GetReturnDetailData leaves Check untouched on the new
                // rows, so no row is explicitly selected.
                if (DetailsList != null && DetailsList.Count > 0 && isSelectItem)
                {
                    DetailsList.ForEach(o => o.Check = false);
                    var checkInfo = DetailsList.FirstOrDefault(o => o.line_id == good.line_id);
                    if (checkInfo != null)
                    {
                        checkInfo.Check = true;
                        checkInfo.ItemAddImg = checkInfo.can_add == "1" ? addImg_white : addGrayImg;
                        checkInfo.ItemSubImg = checkInfo.can_reduce == "1" ? subImg_white : subGrayImg;
                    }
                }
                // A null result counts as a failure, as in GetReturnDetailData.
                b = result != null && result.Code == CodeType.Success;
            }
            return b;
        }

        /// <summary>
        /// Opens InfoDialog through Show rather than ShowDialog, with no title or button text, only
        /// the icon type and message.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            IDialogParameters param = new DialogParameters($"icontype={iconType}&message={msg}");
            dialogService.Show("InfoDialog", param, null);
        }

        /// <summary>
        /// Searches the order's return lines with str as the search text. On success it rebuilds
        /// the rows like LoadMethod but reselects by the response's line_id instead of the first
        /// row, and it leaves CurrentPage and TotalPage unchanged. TakeoutOrderNotExist gives an
        /// InfoDialog, and any other failure gives a TipsDialog whose message may be empty.
        /// </summary>
        private void Query(string str)
        {
            var result = dataService.SearchReturnGoodsDetails(GlobalClass.User.Token, OrderId, str);

            if (result != null && result.Code == CodeType.Success)
            {
                DataModel = result.Data;
                // 退货的商品信息
                DetailsList = DataModel?.details?.Adapt<ObservableCollection<TakeoutDetailsModel>>();
                foreach (var item in DetailsList ?? new ObservableCollection<TakeoutDetailsModel>())
                {
                    decimal.TryParse(item.price, out decimal price);
                    decimal.TryParse(item.org_price, out decimal org);
                    if (price == org)
                    {
                        item.org_price = "";
                    }
                    if (string.IsNullOrEmpty(item.qty))
                    {
                        item.qty = "0";
                    }
                    item.Check = false;
                    item.ItemAddImg = item.can_add == "1" ? addImg : addGrayImg;
                    item.ItemSubImg = item.can_reduce == "1" ? subImg : subGrayImg;
                    item.last_qty = item.qty;
                }
                // 1.当前的商品信息(退单中的)
                CurrGoodsList = DataModel?.curr_details?.Adapt<ObservableCollection<TakeoutGoodsInfoModel>>();
                // When line_id is empty, no row ends up selected, since the loop above cleared
                // every Check; a line_id with no matching row also leaves none selected.
                if (DetailsList != null && DetailsList.Count > 0 && !string.IsNullOrEmpty(DataModel.line_id))
                {
                    DetailsList.FirstOrDefault().Check = false;
                    var checkInfo = DetailsList.FirstOrDefault(o => o.line_id == DataModel.line_id);
                    if (checkInfo != null)
                    {
                        checkInfo.Check = true;
                        checkInfo.ItemAddImg = checkInfo.can_add == "1" ? addImg_white : addGrayImg;
                        checkInfo.ItemSubImg = checkInfo.can_reduce == "1" ? subImg_white : subGrayImg;
                    }
                }
                TotalQty = DataModel?.total_qty;
                ReturnTotalAmt = DataModel?.return_total_amt;

            }
            else if (result != null && result.Code == CodeType.TakeoutOrderNotExist)
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
            else
            {
                var param = new DialogParameters("icontype=warn&title=&message=" + result?.Message + "&text=我知道了");
                dialogService.ShowDialog("TipsDialog", param, null);
            }
        }

        /// <summary>
        /// Rebuilds the lists and totals from a quantity-change response without touching
        /// DataModel, CurrentPage, TotalPage, qty or Check. A failure, including a null response,
        /// shows InfoDialog with the response message.
        /// </summary>
        private void GetReturnDetailData(Response<TakeoutReturnDetailsModel> result)
        {
            if (result != null && result.Code == CodeType.Success)
            {
                // 退货的商品信息
                DetailsList = result.Data?.details?.Adapt<ObservableCollection<TakeoutDetailsModel>>();

                // These locals read the same resource keys as the fields, again at call time.
                string addImg = Application.Current.Resources["TakeItemAdd"].ToString();
                string addGrayImg = Application.Current.Resources["TakeItemAddGray"].ToString();
                string subImg = Application.Current.Resources["TakeItemSub"].ToString();
                string subGrayImg = Application.Current.Resources["TakeItemSubGray"].ToString();
                foreach (var item in DetailsList ?? new ObservableCollection<TakeoutDetailsModel>())
                {
                    decimal.TryParse(item.price, out decimal price);
                    decimal.TryParse(item.org_price, out decimal org);
                    if (price == org)
                    {
                        item.org_price = "";
                    }
                    item.ItemAddImg = item.can_add == "1" ? addImg : addGrayImg;
                    item.ItemSubImg = item.can_reduce == "1" ? subImg : subGrayImg;

                    item.last_qty = item.qty;
                }
                // 1.当前的商品信息(退单中的)
                CurrGoodsList = result.Data?.curr_details?.Adapt<ObservableCollection<TakeoutGoodsInfoModel>>();
                // A null CurrGoodsList is skipped; only price and org_price are normalised
                // for these rows.
                foreach (var item in CurrGoodsList ?? new ObservableCollection<TakeoutGoodsInfoModel>())
                {
                    decimal.TryParse(item.org_price, out decimal price);
                    decimal.TryParse(item.price, out decimal org);
                    if (price == org)
                    {
                        item.org_price = "";
                    }
                }
                TotalQty = result.Data?.total_qty;
                ReturnTotalAmt = result.Data?.return_total_amt;
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// Only stores the ids; loading the rows is LoadMethod's job, and it reads the OrderId set
        /// here.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            OrderId = parameters.GetValue<string>("order_id");
            PlatformId = parameters.GetValue<string>("platform_id");
        }
    }
}
