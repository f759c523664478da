/*
 * Drives a cashier dialog where the operator adds gift or exchange items to the current
 * transaction, with Scene "1" meaning gift and any other value meaning exchange. Opening the
 * dialog sets Scene, builds the group tabs with loadData, then calls refreshData to fetch tab
 * counts and the item page for the checked tab. Each user action (search, add, subtract, set
 * quantity, row select, paging) calls the data service and, on success, calls refreshData so the
 * screen is redrawn from the service's reply. Paging sends only a direction, and the selected row
 * comes back as current_line_id, so page and selection state live on the service side. Close and
 * OK both send a confirm; if a gift is still pending, the dialog switches to the gift scene and
 * reloads instead of closing.
 */
using J.Core.Commands;
using K.Controls.Controls;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class GiveDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// Every read and change goes through this service, always with the logged-in user's token
        /// and the current Scene.
        /// </summary>
        IDataService dataService;
        /// <summary>
        /// Used for the fail popup in SetTopTips, the TipsDialog warnings and the quantity input
        /// dialog.
        /// </summary>
        IDialogService dialogService;

        /// <summary>
        /// Bound state for the view; its Scene value picks titles, button texts and the scene sent
        /// with every request.
        /// </summary>
        public GiveDialogModel GiveDialogModel { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OkCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand<string> OperationItemCommand { get; set; }
        public DelegateCommand<string> RowCommand { get; set; }
        public DelegateCommand UpPageCommand { get; set; }
        public DelegateCommand DownPageCommand { get; set; }
        public DelegateCommand ShowInputCommand { get; set; }

        /// <summary>
        /// Returns an empty string; the visible heading is GiveDialogModel.Title, which loadData
        /// sets.
        /// </summary>
        public string Title => "";
        /// <summary>
        /// Raised only by close and ok, after a successful confirm that reports no pending gift.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public GiveDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            GiveDialogModel = new GiveDialogModel();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            RefreshCommand = new DelegateCommand(refreshData);
            QueryCommand = new DelegateCommand(query);
            RowCommand = new DelegateCommand<string>(row);
            UpPageCommand = new DelegateCommand(upPage);
            DownPageCommand = new DelegateCommand(downPage);
            ShowInputCommand = new DelegateCommand(showInput);

            // Switches the model to the smaller layout whenever AutoControl.Is1920x1080 returns
            // false.
            GiveDialogModel.IsSmallResolution = !AutoControl.Is1920x1080();
        }
        /// <summary>
        /// Rebuilds the tabs from scratch; refreshData's group() only updates counts on tabs that
        /// already exist, so this must run first and again whenever Scene changes.
        /// </summary>
        private void loadData()
        {
            if (GiveDialogModel.Scene == "1")
            {
                GiveDialogModel.Title = Lang.label_commodity_gift;
            }
            else
            {
                GiveDialogModel.Title = Lang.label_commodity_exchange;
            }
            GiveDialogModel.Txt = "";

            GiveDialogModel.TitleGroup.Clear();
            var groupRes = dataService.GiveGroup(GlobalClass.User.Token, GiveDialogModel.Scene);
            if (groupRes != null && groupRes.Code == CodeType.Success)
            {
                foreach (var item in groupRes.Data.list)
                {
                    TitleGroupInfo tgi = new TitleGroupInfo();
                    // line_id goes through int.Parse, so a non-numeric value throws here; count
                    // uses TryParse, so an empty or bad count leaves Qty at its default.
                    tgi.Row = int.Parse(item.line_id);
                    tgi.Id = item.group_id;
                    tgi.Name = item.group_name;
                    if (!string.IsNullOrEmpty(item.count))
                    {
                        int qty;
                        if (int.TryParse(item.count, out qty))
                        {
                            tgi.Qty = qty;
                        }
                    }
                    GiveDialogModel.TitleGroup.Add(tgi);
                }
            }
            // Checking the first tab gives item() a group_id to send; with no groups the id sent
            // is null.
            if (GiveDialogModel.TitleGroup.Count > 0)
            {
                GiveDialogModel.TitleGroup.First().Check = true;
            }
        }
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Dispatcher.Invoke runs the popup on the UI thread even if the caller is on another
            // thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });
        }
        private void close()
        {
            // close sends "1" as the last confirm argument and ok sends "0"; the handling of the
            // reply is otherwise the same in both.
            var res = dataService.ExchangeGiveConfirm(GlobalClass.User.Token, GiveDialogModel.Scene, "1");
            if (res != null && res.Code == CodeType.Success)
            {
                // Each flag is true only when the service returns exactly "1"; any other value or
                // a missing field counts as false.
                var hasGift = res?.Data?.has_gift == "1" ? true : false;
                var isVipQuickPay = res?.Data?.is_quick_pay == "1" ? true : false;
                var member_code_pay = res.Data.member_code_pay == "1" ? true : false;
                if (hasGift)
                {
                    // Setting Scene to "1" before loadData retitles the dialog as a gift, rebuilds
                    // the tabs for that scene, and refreshData then shows gift items; the dialog
                    // stays open.
                    GiveDialogModel.Scene = "1";
                    loadData();
                    refreshData();
                }
                else
                {
                    // The caller receives both payment flags as dialog parameters, for example
                    // "isVipQuickPay=True&member_code_pay=False".
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"isVipQuickPay={isVipQuickPay}&member_code_pay={member_code_pay}")));
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        private void ok()
        {
            var res = dataService.ExchangeGiveConfirm(GlobalClass.User.Token, GiveDialogModel.Scene, "0");
            if (res != null && res.Code == CodeType.Success)
            {
                var hasGift = res?.Data?.has_gift == "1" ? true : false;
                var isVipQuickPay = res?.Data?.is_quick_pay == "1" ? true : false;
                var member_code_pay = res.Data.member_code_pay == "1" ? true : false;
                if (hasGift)
                {
                    GiveDialogModel.Scene = "1";
                    loadData();
                    refreshData();
                }
                else
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters($"isVipQuickPay={isVipQuickPay}&member_code_pay={member_code_pay}")));
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        /// <summary>
        /// Counts come first, then the item page for whichever tab is checked; both read the
        /// current Scene.
        /// </summary>
        public void refreshData()
        {
            group();
            item();
        }
        /// <summary>
        /// Matches reply groups to existing tabs by Id and updates only their Qty; groups not
        /// already shown are ignored and missing ones stay.
        /// </summary>
        private void group()
        {
            var res = dataService.GiveGroup(GlobalClass.User.Token, GiveDialogModel.Scene);
            if (res != null && res.Code == CodeType.Success)
            {
                foreach (var item in res.Data.list)
                {
                    var tgi = GiveDialogModel.TitleGroup.Where(x => x.Id == item.group_id).FirstOrDefault();
                    if (tgi != null)
                    {
                        if (!string.IsNullOrEmpty(item.count))
                        {
                            int qty;
                            if (int.TryParse(item.count, out qty))
                            {
                                tgi.Qty = qty;
                            }
                        }
                    }
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        private void item()
        {
            var model = new GiveListItemModel();
            model.token = GlobalClass.User.Token;
            model.scene = GiveDialogModel.Scene;
            // Sends the checked tab's Id, or null if no tab is checked.
            model.group_id = GiveDialogModel.TitleGroup.Where(x => x.Check).FirstOrDefault()?.Id;
            var result = dataService.GiveListItem(model);
            if (result?.Code == CodeType.Success)
            {
                // The list is cleared only on a successful reply, so a failed request leaves the
                // previous page on screen.
                GiveDialogModel.List.Clear();
                foreach (var item in result?.Data?.item_list)
                {
                    ListInfo info = new ListInfo();
                    info.Row = item.line_id;
                    info.Id = item.item_id;
                    info.Code = item.code;
                    // For example code "1001", name "Cola", unit "bottle" gives "1001
                    // Cola/bottle".
                    info.Name = $"{item.code} {item.name}/{item.unit}";
                    info.ItemType = item.fresh_type;
                    info.OldPrice = item.org_price;
                    info.NewPrice = item.price;
                    info.Qty = item.qty;

                    // double.Parse throws on an empty or non-numeric qty; otherwise IsAdd is true
                    // only for a positive quantity.
                    if (double.Parse(item.qty) > 0)
                    {
                        info.IsAdd = true;
                    }
                    else
                    {
                        info.IsAdd = false;
                    }

                    double qty, maxqty;
                    // Both values must parse, or can_add and can_reduce keep their defaults; qty 2
                    // with max 3 allows both, qty 3 with max 3 allows only reduce, qty 0 allows
                    // only add.
                    if (double.TryParse(item.qty, out qty) && double.TryParse(item.max_qty, out maxqty))
                    {
                        info.can_add = qty < maxqty;
                        info.can_reduce = qty > 0;
                    }
                    // A non-"0" rebate shows as rebate plus the discount label; a "0" rebate shows
                    // the discount amount, but only outside the gift scene, so a gift row with
                    // rebate "0" gets no AmtText.
                    if (!string.IsNullOrEmpty(item.rebate))
                    {
                        if (item.rebate != "0")
                        {
                            info.AmtText = item.rebate + Lang.label_discount;
                        }
                        if (GiveDialogModel.Scene != "1" && item.rebate == "0")
                        {
                            info.AmtText = Lang.label_favorable + item.discount_amt + Lang.label_yuan;
                        }
                    }
                    // The quota text appears only when max_qty parses below 100, so "5" shows a
                    // quota while "120" does not; OrgQty is still set and is later passed to the
                    // input dialog.
                    if (!string.IsNullOrEmpty(item.max_qty) && item.max_qty != "0")
                    {
                        double result1;
                        if (double.TryParse(item.max_qty, out result1) && result1 < 100)
                        {
                            info.QtyText = Lang.label_quota + item.max_qty + Lang.label_pieces_j;
                        }
                        info.OrgQty = item.max_qty;
                    }
                    double result2;
                    // A positive max_qty gives an enabled gift or redeem button; zero, negative or
                    // unparsable values give a disabled already-given or replaced button.
                    if (double.TryParse(item.max_qty, out result2) && result2 > 0)
                    {
                        info.BtnText = !string.IsNullOrEmpty(GiveDialogModel.Scene) && GiveDialogModel.Scene == "1" ? Lang.bt_gift : Lang.bt_redemption;
                        info.BtnEnabled = true;
                    }
                    else
                    {
                        info.BtnText = !string.IsNullOrEmpty(GiveDialogModel.Scene) && GiveDialogModel.Scene == "1" ? Lang.bt_already_given_away : Lang.bt_replaced;
                        info.BtnEnabled = false;
                    }
                    GiveDialogModel.List.Add(info);
                }
                GiveDialogModel.Qty = result?.Data?.total_qty;
                // An empty total amount is shown as "0.00".
                GiveDialogModel.Amt = string.IsNullOrEmpty(result?.Data?.total_amt) ? "0.00" : result?.Data?.total_amt;

                // Both page values use int.Parse, so missing or non-numeric values throw.
                GiveDialogModel.CurPage = int.Parse(result?.Data?.current_page);
                GiveDialogModel.TotalPage = int.Parse(result?.Data?.total_page);
                GiveDialogModel.Msg = result?.Data?.title;

                // The pager appears only with more than one page; with CurPage 1 and TotalPage 3,
                // Up is disabled and Down enabled, and on page 3 it is the reverse.
                if (GiveDialogModel.TotalPage > 1)
                {
                    GiveDialogModel.IsShowPage = true;
                    GiveDialogModel.IsUpEnabled = GiveDialogModel.CurPage > 1;
                    GiveDialogModel.IsDownEnabled = GiveDialogModel.CurPage < GiveDialogModel.TotalPage;
                }
                else
                {
                    GiveDialogModel.IsShowPage = false;
                }
                if (GiveDialogModel.List.Count > 0)
                {
                    // Re-checks the row the service reports as current, so the selection survives
                    // each reload of the list.
                    var detail = GiveDialogModel.List.Where(x => x.Row == result?.Data?.current_line_id).FirstOrDefault();
                    if (detail != null)
                    {
                        detail.Check = true;
                    }
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, result?.Message);
            }
        }
        /// <summary>
        /// Searches with the typed text in Txt; the list is refreshed on both success and failure
        /// so it shows whatever the service applied.
        /// </summary>
        private void query()
        {
            var res = dataService.GiveSearch(GlobalClass.User.Token, GiveDialogModel.Txt, GiveDialogModel.Scene);
            if (res != null && res.Code == CodeType.Success)
            {
                if (!string.IsNullOrEmpty(res?.Data?.item_stock_message))
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.tip_insufficient_inventory + "&message=" + res?.Data?.item_stock_message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
                refreshData();
            }
            else
            {
                var info = Lang.tip_query_failed;
                // The Exceed code changes the dialog title to insufficient inventory; every other
                // failure uses the query-failed title.
                if (res != null && res.Code == CodeType.Exceed)
                {
                    info = Lang.tip_insufficient_inventory;
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + info + "&message=" + res?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                refreshData();
            }
        }
        /// <summary>
        /// The target row is the explicit line if given, otherwise the checked row; if neither
        /// exists, line_id is null.
        /// </summary>
        public void opertaionItem(string str, string line = "")
        {
            var model = new ExchangeGiveModel();
            model.token = GlobalClass.User.Token;
            model.scene = GiveDialogModel.Scene;
            
            if (!string.IsNullOrEmpty(line))
            {
                model.line_id = line;
            }
            else
            {
                model.line_id = GiveDialogModel.List.Where(x => x.Check).FirstOrDefault()?.Row;
            }

            // "Add" and "Sub" map to operate codes 301 and 302; any other string is taken as an
            // absolute quantity with 303, for example "2.500" from showInput.
            switch (str)
            {
                case "Add":
                    model.operate = "301";
                    break;
                case "Sub":
                    model.operate = "302";
                    break;
                default:
                    model.operate = "303";
                    model.qty = str;
                    break;
            }
            var res = dataService.ExchangeGive(model);
            if (res != null && res.Code == CodeType.Success)
            {
                if (!string.IsNullOrEmpty(res?.Data?.item_stock_message))
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.tip_insufficient_inventory + "&message=" + res?.Data?.item_stock_message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
                }
                refreshData();
            }
            else
            {
                // Every failure here is titled insufficient inventory, and unlike query no refresh
                // follows, so the list keeps its previous state.
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.tip_insufficient_inventory + "&message=" + res?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"), null);
            }
        }
        private void row(string row)
        {
            // Selecting a row is reported to the service; the refresh then re-checks it through
            // current_line_id.
            var res = dataService.GiveRow(GlobalClass.User.Token, row, GiveDialogModel.Scene);
            if (res != null && res.Code == CodeType.Success)
            {
                refreshData();
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        private void upPage()
        {
            var model = new ExchangeGivePageModel();
            model.token = GlobalClass.User.Token;
            model.scene = GiveDialogModel.Scene;
            // Only the direction "P" is sent, not a page number; the new page is read back as
            // current_page during refreshData.
            model.operate = "P";
            var res = dataService.ExchangeGivePage(model);
            if (res != null && res.Code == CodeType.Success)
            {
                refreshData();
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        private void downPage()
        {
            var model = new ExchangeGivePageModel();
            model.token = GlobalClass.User.Token;
            model.scene = GiveDialogModel.Scene;
            // "N" moves forward on the same service-side page position.
            model.operate = "N";
            var res = dataService.ExchangeGivePage(model);
            if (res != null && res.Code == CodeType.Success)
            {
                refreshData();
            }
            else
            {
                SetTopTips(IconTypes.fail, res?.Message);
            }
        }
        private void showInput()
        {
            // Nothing happens when no row is checked.
            var check = GiveDialogModel.List.Where(x => x.Check).FirstOrDefault();
            if (check != null)
            {
                string type = "giveqty";
                var orgqty = check.OrgQty;
                var qty = check.Qty;
                var qtyflag = "1";
                // Passes the row's OrgQty and current Qty to the input dialog, with zero for the
                // price and amount fields.
                dialogService.ShowDialog(nameof(InputItemInfoDialog), new DialogParameters($"type={type}&orgqty={orgqty}&qty={qty}&orgprice={0}&price={0}&orgamt={0}&amt={0}&qtyflag={qtyflag}&scene={GiveDialogModel.Scene}"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        // The returned decimal is formatted with three decimals, so 2.5 becomes
                        // "2.500" and 0.25 becomes "0.250", and sent as a set-quantity operation.
                        var backQty = dr.Parameters.GetValue<decimal>(type);
                        opertaionItem(backQty.ToString("#0.000"));
                    }
                });
            }
        }
        public bool CanCloseDialog()
        {
            // Never blocks a close request.
            return true;
        }
        public void OnDialogClosed()
        {

        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Scene must be set before loadData, because the title, the group request and every
            // later call depend on it.
            var type = parameters.GetValue<string>("type");
            GiveDialogModel.Scene = type;

            loadData();
            refreshData();
        }

    }
}
