/*
 * Backs the order exchange dialog. LoadData fetches the order's exchangeable lines through
 * IDataService.TakeOrderChangeItemList and maps each line, with its replacement entries, into
 * OrderExchangeGoodsModel.ExchangeGoods. OnDialogOpened must run first, because LoadData reads the
 * order id it stores. ExchageCommand sends the checked line as JSON to the OrderExchangeDetail
 * dialog and, on a Yes result, writes the returned replacement entries back onto the matching
 * line. Paging state comes from the line count at ten lines per page, and GetFocusedAction lets
 * the view restore focus after the detail dialog.
 */
using K.CashierModule.Models.Dialogs.Take;
using K.CashierModule.Views;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class OrderExchangeGoodsViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;

        private string OrderId { get; set; }

        private string PlatformId { get; set; }

        public OrderExchangeGoodsModel OrderExchangeGoodsModel { get; set; }

        /// <summary>
        /// Set by the view and called after every detail dialog callback, whatever its result; a
        /// null value is skipped.
        /// </summary>
        public Action GetFocusedAction;

        private int currentPage = 1;
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                base.OnPropertyChanged("CurrentPage");
            }
        }
        private int _totalPage = 1;

        /// <summary>
        /// Setting it also drives PageVis, so the pager shows only for more than one page.
        /// </summary>
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                base.OnPropertyChanged("TotalPage");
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
                base.OnPropertyChanged("PageVis");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ExchageCommand { get; set; }

        public OrderExchangeGoodsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            this.CloseCommand = new DelegateCommand(Close);
            this.ExchageCommand = new DelegateCommand(ExchageGoods);
        }

        private void ExchageGoods()
        {
            // Only the first checked line is sent, and with no checked line the command does
            // nothing.
            var exGoods = this.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault(x => x.Check);

            if (exGoods != null)
            {
                string gService = Newtonsoft.Json.JsonConvert.SerializeObject(exGoods);

                // The serialized item is passed as a named parameter, so an '&' or '=' in it stays
                // intact.
                var content = new DialogParameters();
                content.Add("exchageItem", gService);
                content.Add("order_id", OrderId);
                content.Add("platform_id", PlatformId);
                dialogService.ShowDialog("OrderExchangeDetail", content, callback =>
                {
                    // Any result other than Yes leaves the lines unchanged.
                    if (callback.Result == J.Wpf.Services.Dialogs.ButtonResult.Yes)
                    {
                        string itemId = callback.Parameters.GetValue<string>("itemId");

                        string details = callback.Parameters.GetValue<string>("exchangeDetails");
                        // An empty or missing details string also changes nothing. Otherwise the
                        // line is found by the itemId the detail dialog returns, not by the item
                        // that was sent.
                        if (!string.IsNullOrEmpty(details))
                        {
                            var result = this.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault(x => x.ItemId == itemId);
                            if (result != null)
                            {
                                result.ExchangeDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<OrderGoodsEntry>>(details);
                                // Once the replacements are stored, IsVisBtn is set to false for
                                // that line.
                                result.IsVisBtn = false;
                            }
                        }
                    }

                    GetFocusedAction?.Invoke();
                });
            }
        }

        private void Close()
        {
            // Raises RequestClose with a null result, so the opener gets no button result.
            this.RequestClose?.Invoke(null);
        }

        internal void LoadData()
        {
            // A new model is built on every call, so lines from an earlier load are dropped even
            // before the Clear below.
            this.OrderExchangeGoodsModel = new OrderExchangeGoodsModel();

            // A null response goes to the else branch, where result?.Message yields null.
            var result = dataService.TakeOrderChangeItemList(OrderId);
            if (result?.Code == K.Model.Responses.CodeType.Success)
            {
                this.OrderExchangeGoodsModel.ExchangeGoods.Clear();

                foreach (var item in result.Data.item_list)
                {
                    // Each field is copied from the response, with line_id becoming Index; the
                    // change_item_list entries below are mapped the same way.
                    ExchangeGoods exGoods = new ExchangeGoods
                    {
                        Index = item.line_id,
                        ItemId = item.item_id,
                        Name = item.item_name,
                        UpcCode = item.upc_code,
                        SkuName = item.sku_Name,
                        SkuId = item.sku_id,
                        Price = item.price,
                        Qty = item.qty
                    };

                    foreach (var detail in item.change_item_list)
                    {
                        exGoods.ExchangeDetails.Add(new OrderGoodsEntry
                        {
                            Index = detail.line_id,
                            ItemId = detail.item_id,
                            Name = detail.item_name,
                            UpcCode = detail.upc_code,
                            SkuName = detail.sku_Name,
                            SkuId = detail.sku_id,
                            Price = detail.price,
                            Qty = detail.qty
                        });
                    }

                    this.OrderExchangeGoodsModel.ExchangeGoods.Add(exGoods);
                }

                if (this.OrderExchangeGoodsModel.ExchangeGoods.Count > 0)
                {
                    // The first line is preselected so that ExchageCommand has a line to send.
                    this.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault().Check = true;
                    // This rounds up at ten lines per page. For example, 25 lines give 24 / 10 + 1
                    // = 3 pages, and 10 lines give 0 + 1 = 1, which collapses the pager. With no
                    // lines, TotalPage keeps its previous value.
                    this.TotalPage = (this.OrderExchangeGoodsModel.ExchangeGoods.Count - 1) / 10 + 1;
                }
            }
            else
            {
                // On failure a confirm dialog shows the server message. Answering Yes closes this
                // dialog; any other answer leaves it open with an empty list.
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters($"text=换货提醒&msg={result?.Message}&balignment=stretch&alignment=center&savetext=确定&canceltext=取消&fontsize=32"), dr =>
                {
                    if (dr.Result == J.Wpf.Services.Dialogs.ButtonResult.Yes)
                    {
                        this.Close();
                    }
                });
            }
        }

        public string Title => "换货";

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            // Closing raises RequestClose again, this time with a No result.
            this.RequestClose?.Invoke(new DialogResult(J.Wpf.Services.Dialogs.ButtonResult.No));
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Stores the ids that LoadData and ExchageGoods pass on; neither value is checked
            // here.
            this.OrderId = parameters.GetValue<string>("order_id");
            this.PlatformId = parameters.GetValue<string>("platform_id");
        }
    }
}
