/*
 * Shows the goods that match a search string so that one line can be picked and handed back to
 * whoever opened the dialog. OnDialogOpened stores the "searchStr" parameter in SearchStr, and
 * LoadData (through QuerryItem) has to run after that because the query reads SearchStr.
 * QuerryItem refills OrderExchageSearchModel.ExchangeDetails from dataService.TakeOrderSearchItem,
 * resets paging to ten rows per page and checks the first row. Ok serializes the first checked row
 * to JSON under "searchItem" and closes with Yes; with no checked row, or through Close, the
 * dialog closes with No.
 */
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Linq;
using System.Windows;
using J.Core.Ioc;
using K.CashierModule.Models.Dialogs.Take;
using Newtonsoft.Json;
using J.Core.Commands;

namespace K.CashierModule.ViewModels.Dialogs.Take
{
    public class OrderExchageSearchViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        private string OrderId { get; set; }
        private string PlatformId { get; set; }

        private string Key { get; set; }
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
               
                // Paging controls show only when there is more than one page, and within this
                // class setting TotalPage is the only thing that changes PageVis.
                if(_totalPage > 1)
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

        public OrderExchageSearchModel OrderExchageSearchModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand QuerryItemCommand { get; set; }

        public OrderExchageSearchViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            this.CloseCommand = new DelegateCommand(this.Close);
            this.OkCommand = new DelegateCommand(Ok);
            this.QuerryItemCommand = new DelegateCommand(this.QuerryItem);
            OrderExchageSearchModel = new OrderExchageSearchModel();
        }

        internal void LoadData()
        {
            QuerryItem();
        }

        private void Ok()
        {
            // Only the first checked row is returned. QuerryItem checks the first row of every
            // fresh non-empty result, so confirming without touching the list returns that row.
            // The row goes out as JSON because the parameter is read back as a string.
            OrderGoodsEntry item = this.OrderExchageSearchModel.ExchangeDetails.FirstOrDefault(x => x.Check);
            if (item != null)
            {
                string resultData = JsonConvert.SerializeObject(item);
                DialogParameters parameters = new DialogParameters();
                parameters.Add("searchItem", resultData);
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, parameters));
            }
            else
            {
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }

        }

        private void QuerryItem()
        {
            Response<TakeSearchGoods> result = dataService.TakeOrderSearchItem(SearchStr);
            if (result.Code == CodeType.Success)
            {
                // The list is cleared before refilling, so a repeated search replaces the rows
                // instead of appending to them. The service's line_id becomes the row Index
                // unchanged.
                OrderExchageSearchModel.ExchangeDetails.Clear();
                foreach (var item in result.Data.item_list)
                {
                    OrderExchageSearchModel.ExchangeDetails.Add(new OrderGoodsEntry()
                    {
                        Index = item.line_id,
                        ItemId = item.item_id,
                        Name = item.item_name,
                        UpcCode = item.upc_code,
                        SkuName = item.sku_Name,
                        SkuId = item.sku_id,
                        Price = item.price,
                        Qty = item.qty
                    });
                }
                // Ten rows per page with integer division: 25 rows give 24/10+1 = 3 pages and 10
                // rows give 1. An empty list gives -1/10+1 = 1 because C# division truncates
                // toward zero, so paging stays hidden.
                TotalPage = (OrderExchageSearchModel.ExchangeDetails.Count - 1) / 10 + 1;
                CurrentPage = 1;

                // Every row is unchecked first, so only the default first row ends up selected.
                OrderExchageSearchModel.ExchangeDetails.ForEach(x => { x.Check = false; });//全部设置为未选

                if (OrderExchageSearchModel.ExchangeDetails.FirstOrDefault() != null)
                    OrderExchageSearchModel.ExchangeDetails.FirstOrDefault().Check = true;//默认第一条选中
            }
            else
            {
                // A failed search leaves the current rows and page count as they were and only
                // shows a warning with the service message.
                this.dialogService.Show("InfoDialog", new DialogParameters($"icontype={IconTypes.warn}&message={result?.Message}"), null);
            }
        }

        private void Close()
        {
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.No));
        }

        public string Title
        {
            get { return ""; }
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

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Only stores the search text; the query itself runs when LoadData or
            // QuerryItemCommand is invoked.
            this.SearchStr = parameters.GetValue<string>("searchStr");
        }


    }
}
