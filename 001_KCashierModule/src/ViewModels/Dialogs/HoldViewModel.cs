/*
 * Drives a dialog that lists held orders and restores one of them. LoadCmd stores the view and
 * fetches the whole list once. GetHold and GetHoldDetail keep the full lists in the _Pagination
 * properties and expose only the current page in ListHold and ListHoldDetail, which the paging
 * handlers recompute from a 1-based page number. Keyboard navigation goes through the public
 * hotOperate field: the caller sets it to "up" or "down" before UpDownItemCmd, and
 * OrderPageUpdatedMethod reads it to pick the row on a newly shown page. Restore runs the server
 * call off the UI thread, guarded by ShowLoadingVis, and closes the dialog with the restored data.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Tools;
using K.Core.Common;
using J.Core.Ioc;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class HoldViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// Set by LoadMethod; UpDownItemMethod reads its paginationOrder control, so it stays null
        /// until LoadCmd has run.
        /// </summary>
        private HoldView CurrentView;
        /// <summary>
        /// Direction for the next UpDownItemCmd: "up", "down" or empty. UpDownItemMethod clears it
        /// when it finishes, so one setting covers one key press.
        /// </summary>
        public string hotOperate;

        /// <summary>
        /// Each read of these properties builds a new Lazy and a new command, so every get returns
        /// a fresh command instance.
        /// </summary>
        public DelegateCommand<HoldView> LoadCmd => new Lazy<DelegateCommand<HoldView>>(() =>
        {
            return new DelegateCommand<HoldView>(LoadMethod);
        }).Value;

        public DelegateCommand SelectItemCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(SelectItemMethod);
        }).Value;

        public DelegateCommand RestoreCommand => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(Restore);
        }).Value;

        public DelegateCommand UpDownItemCmd => new Lazy<DelegateCommand>(() =>
        {
            return new DelegateCommand(UpDownItemMethod);
        }).Value;

        public DelegateCommand<FunctionEventArgs<int>> OrderPageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(OrderPageUpdatedMethod);
        }).Value;

        public DelegateCommand<FunctionEventArgs<int>> PageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() =>
        {
            return new DelegateCommand<FunctionEventArgs<int>>(PageUpdatedMethod);
        }).Value;

        public HoldModel HoldModel { get; set; }

        public HoldViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            HoldModel = new HoldModel();
        }

        private void LoadMethod(HoldView obj)
        {
            CurrentView = obj;
            // GetHold calls the server on the current thread and then fills page one.
            GetHold();
        }

        private void SelectItemMethod()
        {
            GetHoldDetail();
        }

        private void PageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            HoldModel.ListHoldDetail = new System.Collections.ObjectModel.ObservableCollection<HoldDetail>(HoldModel.ListHoldDetail_Pagination?.Skip((obj.Info - 1) * HoldModel.PageSize).Take(HoldModel.PageSize));
        }

        private void UpDownItemMethod()
        {
            // Moving up stays on the current page while the index is above 0. At row 0 it asks a
            // visible pager for the previous page, and ButtonPrev_OnClick is called before
            // hotOperate is cleared, so a page change it raises sees "up" in
            // OrderPageUpdatedMethod.
            if (hotOperate == "up")
            {
                if (HoldModel.ListHoldIndex - 1 >= 0)
                {
                    HoldModel.ListHoldIndex--;
                    HoldModel.ListHoldItem = HoldModel.ListHold[HoldModel.ListHoldIndex];
                }
                else
                {
                    if (HoldModel.ListHoldIndex == 0)
                    {
                        if (CurrentView.paginationOrder.Visibility == Visibility.Visible)
                        {
                            if (CurrentView.paginationOrder.PageIndex > 1)
                            {
                                CurrentView.paginationOrder.ButtonPrev_OnClick(null, null);
                            }
                        }
                    }
                }
            }
            else if (hotOperate == "down")
            {
                // If ListHold is null, Count - 1 is null and the comparison is false; the else
                // branch then runs, and its equality test is also false, so nothing moves.
                if (HoldModel.ListHoldIndex + 1 <= HoldModel.ListHold?.Count - 1 && CurrentView.paginationOrder.PageIndex <= HoldModel.TotalPage_Order)
                {
                    HoldModel.ListHoldIndex++;
                    HoldModel.ListHoldItem = HoldModel.ListHold[HoldModel.ListHoldIndex];
                }
                else
                {
                    // At the last row of the page, with a visible pager and more pages left, the
                    // next-page handler runs; e.g. on page 2 of 3 this moves to page 3.
                    if (HoldModel.ListHoldIndex == HoldModel.ListHold?.Count - 1)
                    {
                        if (CurrentView.paginationOrder.Visibility == Visibility.Visible)
                        {
                            if (CurrentView.paginationOrder.PageIndex < HoldModel.TotalPage_Order)
                            {
                                CurrentView.paginationOrder.ButtonNext_OnClick(null, null);
                            }
                        }
                    }
                }
            }
            // Cleared after any page change triggered above, so later paging from the pager itself
            // falls into the final branch of OrderPageUpdatedMethod.
            hotOperate = "";
        }

        /// <summary>
        /// 整单分页
        /// </summary>
        /// <param name="obj"></param>
        private void OrderPageUpdatedMethod(FunctionEventArgs<int> obj)
        {
            // Returns when the full order list is empty, leaving the current page as it is.
            if (HoldModel?.ListHold_Pagination?.Count <= 0)
            {
                return;
            }
            // Same 1-based slice as PageUpdatedMethod, but sized by PageSize_Order.
            HoldModel.ListHold = new System.Collections.ObjectModel.ObservableCollection<Hold>(HoldModel.ListHold_Pagination?.Skip((obj.Info - 1) * HoldModel.PageSize_Order).Take(HoldModel.PageSize_Order));
            if (hotOperate == "up")
            {
                // Arriving from the first row of the next page, the selection lands on the last
                // row. PageSize_Order - 1 matches that row because every page before the last is
                // full.
                HoldModel.ListHoldIndex = HoldModel.PageSize_Order - 1;
            }
            else if (hotOperate == "down")
            {
                HoldModel.ListHoldIndex = 0;
            }
            else
            {
                // Any other value, such as the empty string after a pager click, starts at the top
                // row, as "down" does.
                HoldModel.ListHoldIndex = 0;
            }
        }

        private void Restore()
        {
            // ShowLoadingVis also acts as a busy flag, so a second restore while one is pending is
            // ignored; GetHoldDetail checks it too.
            if (HoldModel.ShowLoadingVis)
            {
                return;
            }
            // Nothing happens unless a selected order has a non-blank id.
            if (!string.IsNullOrWhiteSpace(HoldModel.ListHoldItem?.id))
            {
                var model = new OrderRestoreModel();
                model.token = GlobalClass.User.Token;
                model.id = HoldModel.ListHoldItem.id;

                // Set on the UI thread before the task starts; the UI thread clears it once the
                // result is back.
                HoldModel.ShowLoadingVis = true;
                // OrderRestore blocks, so it runs on a task, and every change to HoldModel
                // afterwards goes back through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var result = dataService.OrderRestore(model);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            HoldModel.ShowLoadingVis = false;

                            // On success the cart is told to refresh before the dialog closes with
                            // result.Data as its value parameter. On failure the dialog stays open
                            // and shows the server message.
                            if (result.Code == CodeType.Success)
                            {
                                eventAggregator.GetEvent<Core.Events.RefreshCartEvent>().Publish(null);
                                Close(result.Data);
                            }
                            else
                            {
                                dialogService.Show("TipsDialog", new DialogParameters($"icontype={IconTypes.warn}&title={""}&message={result.Message}&text={Controls.Properties.Lang.bt_understand}"), null);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged and only the busy flag is reset; no message is
                        // shown and the dialog stays open.
                        LogManager.GetCurrentClassLogger().Error(ex);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            HoldModel.ShowLoadingVis = false;
                        });
                    }
                });
            }
        }

        public void GetHold()
        {
            // The list request runs on the caller's thread and only the model updates are
            // marshalled. A failed result leaves the previous lists unchanged.
            var result = dataService.OrderList(GlobalClass.User.Token);
            if (result.Code == CodeType.Success)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //整单分页
                    HoldModel.ListHold_Pagination = result.Data.List.Adapt<System.Collections.ObjectModel.ObservableCollection<Hold>>();
                    if (HoldModel.ListHold_Pagination?.Count > 0)
                    {
                        // Flags the final order of the whole list, not of the current page.
                        HoldModel.ListHold_Pagination.Last().IsLast = true;
                    }
                    HoldModel.CurrentPage_Order = 1;
                    // Ceiling division: 11 orders with PageSize_Order 5 gives (11 + 4) / 5 = 3
                    // pages, and an empty list gives 0.
                    HoldModel.TotalPage_Order = (HoldModel.ListHold_Pagination.Count + HoldModel.PageSize_Order - 1) / HoldModel.PageSize_Order;
                    HoldModel.ListHold = new System.Collections.ObjectModel.ObservableCollection<Hold>(HoldModel.ListHold_Pagination?.Skip((HoldModel.CurrentPage_Order - 1) * HoldModel.PageSize_Order).Take(HoldModel.PageSize_Order));
                    // Selects the first order on page one, or null when there are none.
                    HoldModel.ListHoldItem = HoldModel?.ListHold?.FirstOrDefault();
                });
            }
        }

        private void GetHoldDetail()
        {
            // Skipped when nothing is selected or while a restore is pending.
            if (string.IsNullOrEmpty(HoldModel.ListHoldItem?.id) || HoldModel.ShowLoadingVis)
            {
                return;
            }

            var model = new OrderDetailModel();
            model.token = GlobalClass.User.Token;
            model.id = HoldModel.ListHoldItem.id;


            var result = dataService.OrderDetail(model);
            if (result.Code == CodeType.Success)
            {
                HoldModel.ListHoldDetail_Pagination = result.Data.list.Adapt<System.Collections.ObjectModel.ObservableCollection<HoldDetail>>();
                // Up to 8 lines use one page of 8, and more lines use pages of 7; e.g. 9 lines
                // give (9 + 6) / 7 = 2 pages, while 8 lines give 1.
                HoldModel.PageSize = HoldModel.ListHoldDetail_Pagination?.Count > 8 ? 7 : 8;
                HoldModel.CurrentPage = 1;
                HoldModel.TotalPage = (HoldModel.ListHoldDetail_Pagination.Count + HoldModel.PageSize - 1) / HoldModel.PageSize;
                HoldModel.ListHoldDetail = new System.Collections.ObjectModel.ObservableCollection<HoldDetail>(HoldModel.ListHoldDetail_Pagination?.Skip((HoldModel.CurrentPage - 1) * HoldModel.PageSize).Take(HoldModel.PageSize));
            }
        }

        #region IDialogAware

        public event Action<IDialogResult> RequestClose;

        public void Close()
        {
            // Invokes RequestClose without a null check, so the dialog host must have subscribed.
            // The null result carries no button and no value.
            RequestClose(null);
        }

        public void Close(object obj)
        {
            // The object is formatted into the parameter string, so the receiver gets its text
            // form under the key value.
            RequestClose(new DialogResult(ButtonResult.Yes, new DialogParameters($"value={obj}")));
        }

        public string Title => "取单";

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Both layout parameters are optional; missing or non-numeric text leaves the model's
            // own values in place.
            if (double.TryParse(parameters.GetValue<string>("btnwidth"), out var width))
            {
                HoldModel.BtnCloseWidth = width;
            }

            if (double.TryParse(parameters.GetValue<string>("btnmargin"), out var margin))
            {
                // The margin number is applied to the left side only.
                HoldModel.BtnCloseMargin = new Thickness(margin, 0, 0, 0);
            }
        }
        #endregion
    }
}
