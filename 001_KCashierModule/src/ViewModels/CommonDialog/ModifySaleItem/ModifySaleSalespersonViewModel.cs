/*
 * Dialog logic for choosing the salesperson of one sale line. On load it queries the salespeople
 * for the line's code, keeps the full list in SouceSalemanList and shows it one page at a time in
 * SalemanList, preselecting the line's current salesperson number. Enter first resolves the typed
 * number against the full list, and only sends it to the server once that same number was already
 * the current item and the whole text box is selected, so a newly typed number takes a second
 * press. The must-input flag from navigation blocks both an empty Enter and any close of the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.Models.CommonDialog.ModifySaleItem;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views.CommonDialog.ModifySaleItem;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using Saleman = K.CashierModule.Models.Dialogs.Saleman;

namespace K.CashierModule.ViewModels.CommonDialog.ModifySaleItem
{
    /// <summary>
    ///修改销售营业员的弹窗
    /// </summary>
    public class ModifySaleSalespersonViewModel : CommonViewModel, IMultiTitle, ICloseWindow
    {
        /// <summary>
        /// Set from the isMastInputSaleman navigation parameter; when true, Enter rejects an empty
        /// number and CloseBaseWindow refuses every close.
        /// </summary>
        private bool IsMastInputSaleman = false;

        /// <summary>
        /// Assigned only in LoadMethod; LoadData, Enter, the selection handlers and Left/Right all
        /// reach its textbox or pagination, so LoadMethod must have run first.
        /// </summary>
        private ModifySaleSalespersonView CurrentView;

        public ModifySaleSalespersonModel DataModel { get; set; }

        public DelegateCommand<ModifySaleSalespersonView> LoadCmd => new Lazy<DelegateCommand<ModifySaleSalespersonView>>(() =>
        {
            return new DelegateCommand<ModifySaleSalespersonView>(this.LoadMethod);
        }).Value;

        public DelegateCommand SelectItemCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(this.SelectItemMethod);
        }).Value;

        public DelegateCommand TextClickCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(this.TextClickMethod);
        }).Value;

        public DelegateCommand TextChangedCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(this.TextChangedMethod);
        }).Value;

        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(this.PageUpdatedMethod);
        }).Value;

        public ModifySaleSalespersonViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            DataModel = new ModifySaleSalespersonModel();
        }

        /// <summary>
        /// Resets the current item and both lists to fresh empty instances before loading, so
        /// LoadData's Clear and Add calls work on non-null collections.
        /// </summary>
        private void LoadMethod(ModifySaleSalespersonView _view)
        {
            CurrentView = _view;
            DataModel.CurrentItem = new Saleman();
            DataModel.SalemanList = new ObservableCollection<Saleman>();
            DataModel.SouceSalemanList = new List<Saleman>();
            LoadData();
        }

        public override void LoadData()
        {
            // For inventory pages nothing is loaded and the text box is not focused.
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                return;

            DataModel.SalemanList?.Clear();
            DataModel.SouceSalemanList?.Clear();

            // Item comes from OnNavigatedTo; with no item code no query runs and the lists stay
            // empty, but the text box is still focused below.
            if (!string.IsNullOrEmpty(DataModel.Item?.Code))
            {
                DataModel.SearchStr = DataModel.Item?.SalesNo;
                var model = new SalemanModel
                {
                    token = GlobalClass.User.Token,
                    code = DataModel.Item?.Code
                };
                var responseModel = dataService.QuerySaleman(model);
                if (responseModel != null && responseModel.Code == CodeType.Success)
                {
                    foreach (var item in responseModel.Data?.list ?? Enumerable.Empty<K.Model.Responses.Saleman>())
                    {
                        DataModel.SouceSalemanList.Add(new Saleman()
                        {
                            No = item.no,
                            Name = item.name
                        });
                    }
                    // Preselects the entry whose number equals the line's current SalesNo; if none
                    // matches, CurrentItem becomes null.
                    DataModel.CurrentItem = DataModel.SouceSalemanList?.FirstOrDefault(p => p.No == DataModel.SearchStr);
                }

                // When the full list holds more entries than the model's current page size, the
                // page size is set to 8; otherwise the existing size is kept.
                if (DataModel.SouceSalemanList.Count > DataModel.PageSize)
                {
                    DataModel.PageSize = 8;
                }
                DataModel.CurrentPage = 1;
                // Ceiling division: 17 entries at 8 per page gives (17 + 7) / 8 = 3 pages; an
                // empty list gives 0 pages.
                DataModel.TotalPage = (DataModel.SouceSalemanList.Count + DataModel.PageSize - 1) / DataModel.PageSize;

                // Page 1 takes entries 0 to PageSize - 1 of the full list; a new collection is
                // assigned so the binding sees the replaced list.
                var salemanList = DataModel.SouceSalemanList
                    ?.Skip((DataModel.CurrentPage - 1) * DataModel.PageSize)
                    .Take(DataModel.PageSize).ToList();

                DataModel.SalemanList = new ObservableCollection<Saleman>(salemanList);
            }

            // Selecting all the text matters for Enter, which only binds when the whole text is
            // selected.
            CurrentView.textbox.Focus();
            CurrentView.textbox.SelectAll();
        }

        private void TextClickMethod()
        {
            // Without the virtual keyboard a click does nothing; with it, each click flips
            // ShowList and publishes the matching status, "1" when showing and "0" when hiding.
            if (IsOpenVirtualKeyboard)
            {
                if (DataModel.ShowList)
                {
                    DataModel.ShowList = false;
                    eventAggregator.GetEvent<CommonShowDetailEvent>().Publish(new ShowDetailEntity() { Status = "0" });
                }
                else
                {
                    DataModel.ShowList = true;
                    eventAggregator.GetEvent<CommonShowDetailEvent>().Publish(new ShowDetailEntity() { Status = "1" });
                }
            }
        }

        /// <summary>
        /// Any edit clears the tip, but typing a number does not filter the list; only once the
        /// text is empty is the list restored to page 1 of the full set, with the first entry
        /// current.
        /// </summary>
        private void TextChangedMethod()
        {
            DataModel.TipTxt = null;

            if (string.IsNullOrEmpty(DataModel.SearchStr))
            {
                DataModel.CurrentPage = 1;
                DataModel.TotalPage = (DataModel.SouceSalemanList.Count + DataModel.PageSize - 1) / DataModel.PageSize;
                var salemanList = DataModel.SouceSalemanList
                    ?.Skip((DataModel.CurrentPage - 1) * DataModel.PageSize)
                    .Take(DataModel.PageSize).ToList();

                DataModel.SalemanList = new ObservableCollection<Saleman>(salemanList);
                DataModel.CurrentItem = DataModel.SouceSalemanList?.FirstOrDefault();
                CurrentView.textbox.Focus();
            }
        }

        /// <summary>
        /// obj.Info is the 1-based page number: page 3 with size 8 skips 16 entries and shows up to
        /// the next 8.
        /// </summary>
        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            var salemanList = DataModel.SouceSalemanList
                ?.Skip((obj.Info - 1) * DataModel.PageSize)
                .Take(DataModel.PageSize).ToList();

            DataModel.SalemanList = new ObservableCollection<Saleman>(salemanList);
        }

        /// <summary>
        /// Copies the current item's number into the search text and selects all of it, which meets
        /// IsNeedBindSaleman's selection and match conditions, so the next Enter binds this entry.
        /// </summary>
        private void SelectItemMethod()
        {
            DataModel.SearchStr = DataModel.CurrentItem.No;
            CurrentView.textbox.Focus();
            CurrentView.textbox.SelectAll();
        }

        /// <summary>
        /// Narrows the shown list to one entry on a single page: the exact number match, or, when
        /// nothing matches, the first entry of the full list together with the no-salesperson tip,
        /// which then stops IsNeedBindSaleman from saving.
        /// </summary>
        private void SearchMethod()
        {
            DataModel.CurrentPage = 1;
            DataModel.TotalPage = 1;
            DataModel.SalemanList?.Clear();

            var item = DataModel.SouceSalemanList.Where(x => x.No == DataModel.SearchStr).FirstOrDefault();
            if (item != null)
            {
                DataModel.TipTxt = null;
                DataModel.SearchStr = item.No;
            }
            else
            {
                item = DataModel.SouceSalemanList?.FirstOrDefault();
                DataModel.TipTxt = Lang.tip_no_salesperson;
            }
            // CurrentItem then points at this single shown entry.
            DataModel.SalemanList.Add(item);
            DataModel.CurrentItem = DataModel.SalemanList?.FirstOrDefault();
        }

        /// <summary>
        /// Operate "6" sends the typed number as the salesperson for the order. On success the cart
        /// is refreshed. On failure the server message (or, with no reply or message, the network
        /// tip) goes to TipTxt, which keeps the dialog open.
        /// </summary>
        private void SaveMethod()
        {
            var model = new OperateModel()
            {
                token = GlobalClass.User.Token,
                code = DataModel.SearchStr,
                operate = "6"
            };
            var responseModel = dataService.OrderOperate(model);

            if (responseModel != null && responseModel.Code == CodeType.Success)
            {
                // The success tip names number and name only when the number is in the loaded
                // list; otherwise no tip is published, but the cart is still refreshed.
                var tipmessage = string.Empty;

                var list = DataModel.SouceSalemanList;
                var item = list?.Where(x => x.No == DataModel.SearchStr).FirstOrDefault();

                if (item != null && !string.IsNullOrEmpty(item.No))
                {
                    tipmessage = $"{Lang.tip_binding_salesperson_suc1}【{item.No}/{item.Name}】{Lang.tip_binding_salesperson_suc2}";
                }

                if (!string.IsNullOrEmpty(tipmessage))
                {
                    eventAggregator.GetEvent<TipsEvent>().Publish(new TipData() { IconType = "1", Message = tipmessage });
                }

                DataModel.TipTxt = null;
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
            }
            else
            {
                // Enter reads a non-empty TipTxt after this call as failure.
                DataModel.TipTxt = string.IsNullOrEmpty(responseModel?.Message) ? Lang.tip_request_timed_out_check_network : responseModel.Message;
            }
        }

        /// <summary>
        /// Returns false, leaving the text box focused with its text selected, in three cases: an
        /// empty number while input is mandatory, a number that fails the bind check, and a failed
        /// save.
        /// </summary>
        public override bool Enter(Action action)
        {
            bool isSuccess = true;
            // An empty number under the must-input flag resets the list to page 1 and shows the
            // enter-salesperson tip without calling the server.
            if (IsMastInputSaleman && string.IsNullOrEmpty(DataModel.SearchStr))
            {
                DataModel.CurrentPage = 1;
                DataModel.TotalPage = (DataModel.SouceSalemanList.Count + DataModel.PageSize - 1) / DataModel.PageSize;
                var salemanList = DataModel.SouceSalemanList
                    ?.Skip((DataModel.CurrentPage - 1) * DataModel.PageSize)
                    .Take(DataModel.PageSize).ToList();

                DataModel.SalemanList = new ObservableCollection<Saleman>(salemanList);
                DataModel.CurrentItem = DataModel.SouceSalemanList?.FirstOrDefault();
                CurrentView.textbox.Focus();
                CurrentView.textbox.SelectAll();

                DataModel.TipTxt = Lang.tip_enter_salesperson;
                return false;
            }
            else
            {
                isSuccess = true;
                // Captured before SearchMethod replaces CurrentItem. Example: 1002 is current and
                // the user types 1005; the search finds 1005, but the captured 1002 differs, so
                // this Enter fails and reselects the text, and the next Enter, with 1005 captured,
                // saves.
                var currentSalemanNo = DataModel.CurrentItem?.No;
                SearchMethod();
                if (IsNeedBindSaleman(currentSalemanNo))
                {
                    SaveMethod();
                    if (!string.IsNullOrEmpty(DataModel.TipTxt))
                    {
                        isSuccess = false;
                    }
                }
                else
                {
                    // Not binding yet also makes Enter return false.
                    isSuccess = false;
                }
            }

            if (!isSuccess)
            {
                // With the virtual keyboard the list is reopened so the search result is visible.
                if (IsOpenVirtualKeyboard)
                {
                    DataModel.ShowList = true;
                    eventAggregator.GetEvent<CommonShowDetailEvent>().Publish(new ShowDetailEntity() { Status = "1" });
                }
                CurrentView.textbox.Focus();
                CurrentView.textbox.SelectAll();
            }

            return isSuccess;
        }

        /// <summary>
        /// True only when the search found an exact match (no tip), the entire text box content is
        /// selected, and the typed number equals the number that was current before the search.
        /// </summary>
        private bool IsNeedBindSaleman(string currentSalemanNo)
        {
            return string.IsNullOrEmpty(DataModel.TipTxt) && CurrentView.textbox.SelectionLength == CurrentView.textbox.Text.Length && DataModel.SearchStr.Equals(currentSalemanNo);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The sale line arrives as JSON and replaces Item only when a parameter is present;
            // the flag is recomputed on each navigation and is true only for the exact string "1".
            string param = CommomHelper.ParseParam2(navigationContext);
            if (!string.IsNullOrEmpty(param))
            {
                DataModel.Item = JsonConvert.DeserializeObject<SaleItem>(param);
            }

            IsMastInputSaleman = navigationContext.Parameters["isMastInputSaleman"]?.ToString() == "1";
        }

        /// <summary>
        /// Paging keys act only while the pagination control is visible, reusing its button click
        /// handlers with null arguments.
        /// </summary>
        public void Left()
        {
            if (CurrentView.pagination.Visibility == System.Windows.Visibility.Visible)
            {
                CurrentView.pagination.LeftBtn_Click(null, null);
            }
        }

        public void Right()
        {
            if (CurrentView.pagination.Visibility == System.Windows.Visibility.Visible)
            {
                CurrentView.pagination.RightBtn_Click(null, null);
            }
        }

        /// <summary>
        /// While the must-input flag is set, every close attempt shows a warning tips dialog and
        /// returns false, whether or not a salesperson has been saved.
        /// </summary>
        public bool CloseBaseWindow()
        {
            var isSuccess = true;
            if (IsMastInputSaleman)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=录入营业员失败&message=请录入营业员再退出！&text=确定&EnterKeyText=Esc"), null);
                isSuccess = false;
            }
            return isSuccess;
        }
    }
}
