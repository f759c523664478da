/*
 * Edits the list of replacement goods for one item of an order being exchanged, then submits the
 * exchange. OnDialogOpened reads order_id, and from the JSON "exchageItem" parameter a whole
 * OrderExchageDetailModel that replaces the empty one made in the constructor. LoadData then uses
 * that OrderId and ItemId to fetch the allowed total price range. QuerryItem searches by SearchStr
 * and merges hits into ExchangeDetails: directly for zero or one hit, and through the
 * "OrderExchangeSearch" dialog for more. Exchange checks TotalPrice against the fetched range,
 * posts the exchange, and closes with Yes, returning the rows as JSON.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs.Take;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class OrderExchangeDetailViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        public OrderExchageDetailModel OrderExchageDetailModel { get; set; }
        private int currentPage = 1;
        public int CurrentPage
        {
            get
            {
                return this.currentPage;
            }
            set
            {
                this.currentPage = value;
                base.OnPropertyChanged("CurrentPage");
            }
        }
        private int _totalPage = 1;
        /// <summary>
        /// Pages hold eight rows here (see QuerryItem and OnDialogOpened); PageVis follows
        /// TotalPage and is visible only above one page.
        /// </summary>
        public int TotalPage
        {
            get
            {
                return _totalPage;
            }
            set
            {
                _totalPage = value;
                OnPropertyChanged("TotalPage");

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

        private Visibility _pageVis = Visibility.Collapsed;
        public Visibility PageVis
        {
            get
            {
                return _pageVis;
            }
            set
            {
                _pageVis = value;
                OnPropertyChanged("PageVis");
            }
        }
        private string searchStr;
        public string SearchStr
        {
            get
            {
                return searchStr;
            }
            set
            {
                searchStr = value;
                OnPropertyChanged("SearchStr");
            }
        }
        private string OrderId { get; set; }
        private string ItemId { get; set; }
        private string ItemQty { get; set; }
        private string PlatformId { get; set; }

        public DelegateCommand QuerryItemCommand { get; set; }
        public DelegateCommand ExchangeCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public OrderExchangeDetailViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            QuerryItemCommand = new DelegateCommand(QuerryItem);
            ExchangeCommand = new DelegateCommand(Exchange);
            CloseCommand = new DelegateCommand(Close);
            OrderExchageDetailModel = new OrderExchageDetailModel();
        }

        /// <summary>
        /// Runs only when the model carries an ItemId, so it has to follow OnDialogOpened. On
        /// success, MinTotalPrice and MaxTotalPrice become the bounds that Exchange checks. On
        /// failure they keep whatever the opening JSON supplied.
        /// </summary>
        public void LoadData()
        {
            if (!string.IsNullOrEmpty(OrderExchageDetailModel?.ItemId))
            {
                Response<TakeExchangeAmtScope> result = dataService.TakeOrderChangeItemAmtScope(OrderId, OrderExchageDetailModel.ItemId);
                if (result.Code == CodeType.Success)
                {
                    OrderExchageDetailModel.MinTotalPrice = result.Data.min_total_price;
                    OrderExchageDetailModel.MaxTotalPrice = result.Data.max_total_price;
                }
                else
                {
                    // The service message is shown in a confirm dialog whose Yes case does
                    // nothing, so either button just dismisses it.
                    dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text=换货提醒&msg={result?.Message}&balignment=stretch&alignment=center&savetext=确定&canceltext=取消&fontsize=32"), dr =>
                    {
                        switch (dr.Result)
                        {
                            case ButtonResult.Yes:

                                break;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Shows a non-blocking banner through the "InfoDialog" dialog with no close callback.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            var dt = new DialogParameters($"icontype={iconType}&message={msg}");
            dialogService.Show("InfoDialog", dt, null);

        }
        private void QuerryItem()
        {
            Response<TakeSearchGoods> result = dataService.TakeOrderSearchItem(SearchStr);
            if (result.Code == CodeType.Success)
            {
                //最多查询到一个商品的时候，直接加入清单
                if (result.Data.item_list.Count <= 1)
                {
                    // With at most one hit this loop runs once or not at all; zero hits change
                    // nothing except the TotalPage recomputed below.
                    foreach (var item in result.Data.item_list)
                    {
                        // Rows are merged by ItemId: if item A already has Qty 2 and the search
                        // returns A with qty 1, that row becomes Qty 3 and no row is added.
                        var selectItem = this.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(x => x.ItemId == item.item_id);
                        if (selectItem != null)
                        {
                            selectItem.Qty += item.qty;
                        }
                        else
                        {
                            // A new row's Index is the row count before adding, so rows are
                            // numbered 0, 1, 2 in insertion order rather than by the service
                            // line_id.
                            selectItem = new OrderGoodsEntry()
                            {
                                Index = this.OrderExchageDetailModel.ExchangeDetails.Count.ToString(),
                                ItemId = item.item_id,
                                Name = item.item_name,
                                UpcCode = item.upc_code,
                                SkuName = item.sku_Name,
                                SkuId = item.sku_id,
                                Price = item.price,
                                Qty = item.qty,
                            };

                            this.OrderExchageDetailModel.ExchangeDetails.Add(
                            selectItem
                            );
                        }
                        //全部设置为未选
                        this.OrderExchageDetailModel.ExchangeDetails.ForEach(x => { x.Check = false; });

                        // Unchecking all rows first leaves the merged or added row as the single
                        // checked one.
                        selectItem.Check = true;
                    }
                }
                else
                {
                    // With several hits the user picks one in the "OrderExchangeSearch" dialog.
                    // Only a Yes result is used; its "searchItem" JSON row is merged with the same
                    // ItemId rule and Index numbering as the direct path.
                    dialogService.ShowDialog("OrderExchangeSearch", new DialogParameters($"searchStr="+SearchStr), dr =>
                    {
                        if (dr.Result == ButtonResult.Yes)
                        {
                            var resultData = dr.Parameters.GetValue<string>("searchItem");
                            OrderGoodsEntry searchItem = JsonConvert.DeserializeObject<OrderGoodsEntry>(resultData);
                            var selectItem = this.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(x => x.ItemId == searchItem.ItemId);
                            if (selectItem != null)
                            {
                                selectItem.Qty += searchItem.Qty;
                            }
                            else
                            {
                                selectItem = new OrderGoodsEntry()
                                {
                                    Index = this.OrderExchageDetailModel.ExchangeDetails.Count.ToString(),
                                    ItemId = searchItem.ItemId,
                                    Name = searchItem.Name,
                                    UpcCode = searchItem.UpcCode,
                                    SkuName = searchItem.SkuName,
                                    SkuId = searchItem.SkuId,
                                    Price = searchItem.Price,
                                    Qty = searchItem.Qty,
                                };

                                this.OrderExchageDetailModel.ExchangeDetails.Add(
                                selectItem
                                );
                            }
                            //全部设置为未选
                            this.OrderExchageDetailModel.ExchangeDetails.ForEach(x => { x.Check = false; });

                            selectItem.Check = true;
                        }
                    });

                }
                // Eight rows per page: 9 rows give 8/8+1 = 2 pages and 8 rows give 1. An empty
                // list gives 1, since -1/8 truncates to 0.
                TotalPage = (this.OrderExchageDetailModel.ExchangeDetails.Count-1)/8+1;
            }
            else
            {
                // A failed search leaves the current rows and page count unchanged.
                SetTopTips(IconTypes.warn, result?.Message);
            }

        }

        private void Exchange()
        {
            // The three totals are held as strings on the model and parsed here. The bounds are
            // inclusive: with a range of 10 to 50, a total of 50 passes, while 60 shows the
            // warning and returns before any request is sent.
            var totalPrice = double.Parse(this.OrderExchageDetailModel.TotalPrice);
            var minTotalPrice= double.Parse(this.OrderExchageDetailModel.MinTotalPrice);
            var maxTotalPrice= double.Parse(this.OrderExchageDetailModel.MaxTotalPrice);

            if (totalPrice < minTotalPrice || totalPrice > maxTotalPrice)
            {
                SetTopTips(IconTypes.warn, $"（可换货总价为{this.OrderExchageDetailModel.MinTotalPrice}-{this.OrderExchageDetailModel.MaxTotalPrice}元之间）");
                return;
            }

            // The payload has one outer entry for the order item being exchanged, carrying its own
            // quantity. Every row of ExchangeDetails is nested under it as a replacement, in list
            // order.
            List<ExchageList> exchageList = new List<ExchageList>
            {
                new ExchageList
                {
                    item_id = this.OrderExchageDetailModel.ItemId,
                    qty = this.OrderExchageDetailModel.Qty
                }
            };


            foreach (var item in OrderExchageDetailModel.ExchangeDetails)
            {
                exchageList[0].change_item_list.Add(new ExchageItem
                {
                    item_id = item.ItemId,
                    qty = item.Qty.ToString(),
                    sku_id = item.SkuId,
                    upc_code = item.UpcCode,
                });
            }

            // The whole request is serialized to JSON and sent as one string to
            // TakeOrderChangeItem.
            var obj = new ExchageData
            {
                order_id = this.OrderId,
                item_list = exchageList
            };
            var pd = JsonConvert.SerializeObject(obj);
            Response<object> result = dataService.TakeOrderChangeItem(pd);
            if (result.Code == CodeType.Success)
            {
                // On success the caller receives the rows as a JSON array, or an empty string when
                // there are none, together with the exchanged item's ItemId.
                string resultData = OrderExchageDetailModel.ExchangeDetails.Count == 0 ? "" : JsonConvert.SerializeObject(OrderExchageDetailModel.ExchangeDetails);
                var closeParameters = new DialogParameters();
                closeParameters.Add("exchangeDetails", resultData);
                closeParameters.Add("itemId", OrderExchageDetailModel.ItemId);
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, closeParameters));
            }
            else
            {
                // As in LoadData, a failure is only reported; the dialog stays open with its rows
                // intact so the user can adjust them and submit again.
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text=换货提醒&msg={result?.Message}&balignment=stretch&alignment=center&savetext=确定&canceltext=取消&fontsize=32"), dr =>
                {
                    switch (dr.Result)
                    {
                        case ButtonResult.Yes:

                            break;
                    }
                });
            }
        }

        private void Close()
        {
            // Unlike the success path, this close event carries null rather than a DialogResult.
            this.RequestClose?.Invoke(null);
        }

        public string Title
        {
            get { return "换货清单"; }

        }

        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        /// <summary>
        /// OrderId and PlatformId come from the parameters. When "exchageItem" is empty, the model
        /// created in the constructor stays in place.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            OrderId = parameters.GetValue<string>("order_id");
            PlatformId = parameters.GetValue<string>("platform_id");
            string Searchdata = parameters.GetValue<string>("exchageItem");

            if (!string.IsNullOrEmpty(Searchdata))
            {
                OrderExchageDetailModel = JsonConvert.DeserializeObject<OrderExchageDetailModel>(Searchdata);
                // After deserializing, the first row is checked by default, and the page count
                // uses the same eight-row formula as QuerryItem.
                if (OrderExchageDetailModel?.ExchangeDetails.Count > 0)
                {
                    OrderExchageDetailModel.ExchangeDetails.ForEach(x => { x.Check = false; });//全部设置为未选
                    if (OrderExchageDetailModel.ExchangeDetails.FirstOrDefault() != null)
                        OrderExchageDetailModel.ExchangeDetails.FirstOrDefault().Check = true;//默认第一条选中
                    TotalPage = (this.OrderExchageDetailModel.ExchangeDetails.Count - 1) / 8 + 1;
                }

            }

        }
    }
}
