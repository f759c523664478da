/*
 * Drives the exchange dialog: it shows the current exchange amount, lets the cashier look up the
 * incoming item and its quantity, and records that item into the exchange order. OnNavigatedTo
 * stores the "qtyStr" parameter in Txt and sets IsFrist when that is empty. ShowExChangeDetail
 * loads sum_amt and, when no incoming item exists yet, seeds InGoodsItem from Txt with quantity
 * "1". QueryGoods, bound to both OKCommand and ChangeQueryPageCommand, replaces InGoodsItem with
 * the first matching goods row and keeps the quantity already entered. ReturnOK sends
 * "item_code#qty" to ExChangeOrderInput and closes on success.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.ExChangeGoods;
using K.Controls.Properties;
using K.Core.Common;
using K.Model.Responses;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Service;
using System.Linq;

namespace K.CashierModule.ViewModels.Dialogs.ExChangeGoods
{
    /// <summary>
    /// 兑换商品：显示兑换单金额，可查询更换换入商品并修改数量，确认后记入兑换单
    /// </summary>
    public class ExchangeGoodsViewModel : BaseViewModel, INavigationAware
    {
        IDataService dataService;
        IDialogService dialogService;

        public ExChangeGoodsModel DataModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand ChangeQueryPageCommand { get; set; }
        public DelegateCommand ShowExChangeDetailCommand { get; set; }
        public DelegateCommand ReturnOKCommand { get; set; }
        public DelegateCommand ShowQueryCommand { get; set; }

        public ExchangeGoodsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            DataModel = new ExChangeGoodsModel();
            CloseCommand = new DelegateCommand(Close);
            OKCommand = new DelegateCommand(QueryGoods);
            ChangeQueryPageCommand = new DelegateCommand(QueryGoods);
            ShowExChangeDetailCommand = new DelegateCommand(ShowExChangeDetail);
            ReturnOKCommand = new DelegateCommand(ReturnOK);
            // This command only leaves quantity editing; it does not run a query.
            ShowQueryCommand = new DelegateCommand(() => { DataModel.IsEditNum = false; });
        }

        /// <summary>
        /// 按兑换码取兑换明细
        /// </summary>
        private void ShowExChangeDetail()
        {
            // 兑换单在打开兑换窗口前已由服务端建立（ExChangeOrder），这里只取当前兑换金额
            var detail = dataService.ExChangeOrderDetail(GlobalClass.User.Token);
            if (detail != null && detail.Code == CodeType.Success)
            {
                // A success response with null Data sets sum_amt to null.
                DataModel.sum_amt = detail.Data?.sum_amt;
            }
            else
            {
                DataModel.TipTxt = detail?.Message;
                DataModel.IsShowTip = true;
            }
            // This step runs whether or not the detail call succeeded. An InGoodsItem from an
            // earlier query is kept; otherwise Txt becomes the item code with quantity "1" and no
            // name or price.
            if (DataModel.InGoodsItem == null)
            {
                DataModel.InGoodsItem = new CashInGoodsInfo { Item_code = DataModel.Txt, Qty = "1" };
            }
            // IsFrist is cleared on both outcomes of the detail call.
            DataModel.IsFrist = false;
        }

        /// <summary>
        /// 查询换入商品，取第一件
        /// </summary>
        private void QueryGoods()
        {
            // An empty query box returns without changing the error text or the current item.
            if (string.IsNullOrEmpty(DataModel.QueryTxt))
            {
                return;
            }
            var result = dataService.ExChangeGoodsList(new ExChangeGoodsListModel { token = GlobalClass.User.Token, scene = "1", code = DataModel.QueryTxt });
            // Only the first matching row is used. Because of null propagation, a missing
            // response, Data or list all fall through to the error branch.
            var item = result?.Data?.list?.FirstOrDefault();
            if (result != null && result.Code == CodeType.Success && item != null)
            {
                DataModel.QueryTxtErr = "";
                // The quantity is carried over from the previous InGoodsItem, so switching items
                // keeps what was entered; it falls back to "1" when there was no item.
                DataModel.InGoodsItem = new CashInGoodsInfo { Item_code = item.item_code, Name = item.name, Item_no = item.item_no, Price = item.price, Qty = DataModel.InGoodsItem?.Qty ?? "1" };
                DataModel.IsShowQuery = false;
                DataModel.IsFrist = false;
                DataModel.EnterEnabled = true;
            }
            else
            {
                // result.Message is read here only when it is non-empty, which implies result is
                // not null; an empty or missing message shows the network timeout text instead.
                DataModel.QueryTxtErr = string.IsNullOrEmpty(result?.Message) ? Lang.tip_request_timed_out_check_network : result.Message;
            }
        }

        /// <summary>
        /// 确认兑换：把换入商品和数量记入兑换单后关闭，收银界面随后刷新购物车
        /// </summary>
        private void ReturnOK()
        {
            if (DataModel.InGoodsItem == null)
            {
                return;
            }
            // The code joins item code and quantity with '#'. For example, item code "A100" with
            // Qty "2" is sent as "A100#2", again with operate "300".
            var input = dataService.ExChangeOrderInput(new ExChangeGoodsQueryModel { token = GlobalClass.User.Token, operate = "300", code = DataModel.InGoodsItem.Item_code + "#" + DataModel.InGoodsItem.Qty });
            if (input != null && input.Code == CodeType.Success)
            {
                // Closing publishes the same "TipsDialog#False" CloseViewEvent that
                // CashGoodsViewModel uses.
                Close();
            }
            else
            {
                DataModel.TipTxt = input?.Message;
                DataModel.IsShowTip = true;
            }
        }

        public void Close()
        {
            eventAggregator.GetEvent<CloseViewEvent>().Publish(string.Format("TipsDialog#{0}", false));
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            DataModel.Txt = navigationContext.Parameters.GetValue<string>("qtyStr");
            // IsFrist is true exactly when no code arrived with the navigation.
            DataModel.IsFrist = string.IsNullOrEmpty(DataModel.Txt);
        }
    }
}
