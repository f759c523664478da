/*
 * Runs the refund tender dialog. On load it asks the data service for the refund's amounts and its
 * tender methods, pages them into bound collections, and lets the cashier pick a method. A pick
 * either submits at once, opens a sub-dialog, or runs an external card tool through a helper.
 * Every server step goes through dataService.RefundPay with its own operate code, and RefreshPay
 * copies each reply back into RefundModel. listPayWay and listPayList hold the full lists, while
 * RefundModel.PayWayList and PayList hold only the current page. Pay and DeletePay call the server
 * on a background task and handle the reply on the UI dispatcher, with IsShowWait blocking
 * overlapping work. When the server reports finished, receipts print, the dialog closes with Yes,
 * and a cart refresh event is published.
 */
using Newtonsoft.Json;
using NLog;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RefundPayModel = K.Model.Requests.RefundPayModel;

namespace K.CashierModule.ViewModels.Dialogs;

public class RefundPayViewModel : BaseViewModel, IDialogAware
{
    /// <summary>
    /// Set by LoadMethod. RefreshPay, Edit, RefreshPayWayUI and UpDownItemMethod all dereference
    /// it, so LoadCmd must have run before any server reply is applied.
    /// </summary>
    private RefundPayView CurrentView;

    private IDataService dataService;

    private object intput;

    private IDialogService dialogService;

    private IPrinterService printerService;

    /// <summary>
    /// Public and not assigned in this class. Only the pay_no "80" branch of selectPayWay uses it,
    /// pausing it before the RunUnionPay call and resuming it afterwards.
    /// </summary>
    public ICardDeviceService cardService;

    /// <summary>
    /// Read as "up" or "down" by UpDownItemMethod and PayListPageUpdatedMethod. UpDownItemMethod
    /// clears it to an empty string when it finishes.
    /// </summary>
    public string hotOperate;

    /// <summary>
    /// Server flag from the operate "100" reply. "0" leaves the method list selectable; any other
    /// value locks it and shows the tip. LoadData resets it to "0" before each request.
    /// </summary>
    public string _isRefundDefaultPay;

    /// <summary>
    /// Invoked after the AccountFail branch of Pay opens the query panel, so the view can move
    /// focus there.
    /// </summary>
    public Action SetFocusedAction;

    private bool _showTip;

    private bool _isEditable_List;

    /// <summary>
    /// Full tender method list across all pages. Exactly one entry is normally marked Check, and
    /// Pay sends that entry's pay_no as the code.
    /// </summary>
    public List<PayWay> listPayWay = new List<PayWay>();

    /// <summary>
    /// Full list of tender lines already recorded on the server. RefundModel.PayList holds one page
    /// of it, PagePayListSize rows at a time.
    /// </summary>
    public List<PayList> listPayList = new List<PayList>();

    private string _ShowKey;

    /// <summary>
    /// Comma-joined cart summary built by GetCartInfo and passed to UnionPayHelper.UnionPayFunc. It
    /// stays null if the cart lookup fails or the cart is empty.
    /// </summary>
    private UnionRequestModel GoodsData;

    public bool ShowTip
    {
        get
        {
            return _showTip;
        }
        set
        {
            _showTip = value;
            OnPropertyChanged("ShowTip");
        }
    }

    /// <summary>
    /// Besides storing the flag, the setter swaps the shortcut hint: editable shows the
    /// RefundPayView_Pay key text from QuickDic, locked shows the RefundPayView_Pay_F1 text.
    /// </summary>
    public bool IsEditable_List
    {
        get
        {
            return _isEditable_List;
        }
        set
        {
            _isEditable_List = value;
            if (_isEditable_List)
            {
                ShowKey = base.QuickDic[QuickKeyDefined.RefundPayView_Pay];
            }
            else
            {
                ShowKey = base.QuickDic[QuickKeyDefined.RefundPayView_Pay_F1];
            }
            OnPropertyChanged("IsEditable_List");
        }
    }

    public string ShowKey
    {
        get
        {
            return _ShowKey;
        }
        set
        {
            _ShowKey = value;
            OnPropertyChanged("ShowKey");
        }
    }

    public K.CashierModule.Models.Dialogs.RefundPayModel RefundModel { get; set; }

    /// <summary>
    /// An expression-bodied property runs its body on every read, so each read of these command
    /// properties builds a new Lazy and a new DelegateCommand. A binding that reads once keeps the
    /// first instance.
    /// </summary>
    public DelegateCommand<RefundPayView> LoadCmd => new Lazy<DelegateCommand<RefundPayView>>(() => new DelegateCommand<RefundPayView>(LoadMethod)).Value;

    public DelegateCommand EditCommand => new Lazy<DelegateCommand>(() => new DelegateCommand(Edit)).Value;

    public DelegateCommand CloseCommand => new Lazy<DelegateCommand>(() => new DelegateCommand(Close)).Value;

    public DelegateCommand<object> SelectPayWayCommand => new Lazy<DelegateCommand<object>>(() => new DelegateCommand<object>(selectPayWay)).Value;

    public DelegateCommand<PayList> SelectPayListCmd => new Lazy<DelegateCommand<PayList>>(() => new DelegateCommand<PayList>(SelectPayListMethod)).Value;

    public DelegateCommand PayCommand => new Lazy<DelegateCommand>(() => new DelegateCommand(delegate
    {
        Pay();
    })).Value;

    public DelegateCommand<PayList> DeleteCommand => new Lazy<DelegateCommand<PayList>>(() => new DelegateCommand<PayList>(DeletePay)).Value;

    public DelegateCommand EnterCommand => new Lazy<DelegateCommand>(() => new DelegateCommand(Enter)).Value;

    public DelegateCommand UpDownItemCmd => new Lazy<DelegateCommand>(() => new DelegateCommand(UpDownItemMethod)).Value;

    public DelegateCommand<FunctionEventArgs<int>> PageCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(PageMethod)).Value;

    public DelegateCommand<FunctionEventArgs<int>> PayListPageUpdatedCmd => new Lazy<DelegateCommand<FunctionEventArgs<int>>>(() => new DelegateCommand<FunctionEventArgs<int>>(PayListPageUpdatedMethod)).Value;

    public string Title => "结算";

    /// <summary>
    /// Raised with No by Close after the server accepts operate "200". Raised with Yes and a
    /// "result" parameter by PayFinish and by the finished branch of PayAfter.
    /// </summary>
    public event Action<IDialogResult> RequestClose;

    public RefundPayViewModel(IContainerExtension containerExtension)
        : base(containerExtension)
    {
        logger.Info("加载退款界面");
        dataService = containerExtension.Resolve<IDataService>();
        dialogService = containerExtension.Resolve<IDialogService>();
        // The printer service is resolved under the named registration "Usb"; receipt printing
        // below goes through a resolved Print instead.
        printerService = containerExtension.Resolve<IPrinterService>("Usb");
        RefundModel = new K.CashierModule.Models.Dialogs.RefundPayModel();
        // Subscriptions that EventHelper recorded for this event are dropped first, and the new
        // token is recorded with AddEvents afterwards. This keeps a single handler per dialog
        // instance when the dialog is reopened.
        EventHelper.Instance.UnsubscribeByEvent(eventAggregator.GetEvent<RefundPayInputFinishEvent>());
        // A finished input dialog elsewhere publishes this event. The handler pulls the PayWay and
        // an optional success callback from its parameters and runs the same PayAfter path used
        // after an in-place sub-dialog.
        SubscriptionToken token = eventAggregator.GetEvent<RefundPayInputFinishEvent>().Subscribe(delegate (DialogResult o)
        {
            PayWay parameters = o.Parameters.GetValue<PayWay>("PayWay");
            Action<IDialogResult> paySuccessCallback = o.Parameters.GetValue<Action<IDialogResult>>("paySuccessCallback");
            PayAfter(o, parameters, paySuccessCallback);
        });
        EventHelper.Instance.AddEvents(eventAggregator.GetEvent<RefundPayInputFinishEvent>(), token);
    }

    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="obj"></param>
    private void LoadMethod(RefundPayView obj)
    {
        // Resets both full lists and both bound collections before LoadData fills them. This means
        // a reload never keeps rows from an earlier load. Orientation is horizontal only on a
        // 1920x1080 screen.
        CurrentView = obj;
        listPayWay = new List<PayWay>();
        listPayList = new List<PayList>();
        RefundModel.PayWayListOrientation = ((!AutoControl.Is1920x1080()) ? Orientation.Vertical : Orientation.Horizontal);
        RefundModel.PayWayList = new ObservableCollection<PayWay>();
        RefundModel.PayList = new ObservableCollection<PayList>();
        LoadData();
        RefreshPayWayUI();
    }

    /// <summary>
    /// 刷新支付方式
    /// </summary>
    private void RefreshPayWayUI()
    {
        // Queued at Render priority so the ListBox has generated and measured its item containers
        // before their sizes are read. Run synchronously here, the containers would not exist yet.
        CurrentView.Dispatcher.BeginInvoke((Action)delegate
        {
            ListBoxItem childObject = ControlsSearchHelper.GetChildObject<ListBoxItem>(CurrentView?.paywaylist);
            if (childObject != null)
            {
                // Every tile takes the size of the first generated container less 14 on each axis.
                // If no container exists yet, the previous sizes remain.
                RefundModel.PayWayItemWidth = childObject.ActualWidth - 14.0;
                RefundModel.PayWayItemHeight = childObject.ActualHeight - 14.0;
            }
            for (int i = 0; i < CurrentView?.paywaylist?.Items?.Count; i++)
            {
                // Containers that were never generated (for example virtualized ones) return null
                // and are skipped. Index i matches PayWayList because that collection is the
                // ListBox's item source.
                ListBoxItem listBoxItem = CurrentView.paywaylist.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                if (listBoxItem == null)
                {
                    continue;
                }
                TextBlock childObject2 = ControlsSearchHelper.GetChildObject<TextBlock>(listBoxItem, "txt");
                // A "txt" block taller than 50 device-independent units turns on the icon flag for
                // the tile at the same index.
                if (childObject2 != null && childObject2.ActualHeight > 50.0)
                {
                    RefundModel.PayWayList[i].IsShowPayIcon = true;
                }
            }
        }, DispatcherPriority.Render, new object[0]);
    }

    /// <summary>
    /// 数据
    /// </summary>
    public void LoadData()
    {
        // Touch mode comes from the global operate mode at every load, not only at construction.
        base.IsTouchMode = GlobalClass.OperateMode == OperateModeEnum.TouchMode;
        _isRefundDefaultPay = "0";
        RefundModel.PayListBackBrush = Application.Current.Resources["RefundPayWayBackBrush"].ToString();
        RefundModel.CurrentPayWayPage = 1;
        RefundPayModel model = new RefundPayModel();
        model.token = GlobalClass.User.Token;
        model.scene = RefundModel.Scene;
        // Operate "100" fetches the refund state: amounts, tender method list and lines already
        // recorded. It uses the Scene and IsCustom values that OnDialogOpened stored.
        model.operate = "100";
        model.is_custom = RefundModel.IsCustom;
        Response<RefundPayDataModel> dataResult = dataService.RefundPay(model);
        if (dataResult.Code == CodeType.Success)
        {
            _isRefundDefaultPay = dataResult?.Data?.is_refund_default_pay;
            // A null Data or a null flag also reaches the else branch, locking the list and
            // showing the tip.
            if (_isRefundDefaultPay == "0")
            {
                IsEditable_List = true;
            }
            else
            {
                IsEditable_List = false;
                ShowTip = true;
            }
            RefundModel.WaitAmt = dataResult.Data?.wait_amt;
            RefundModel.OweAmt = dataResult.Data?.dibs_amt;
            RefundModel.Input = dataResult.Data?.curr_amt;
            RefundModel.PaidAmt = dataResult.Data?.paid_amt;
            // A success reply without data or without a method list yields no tender methods.
            listPayWay.Clear();
            // IsCustomer is true for methods flagged customizable and also for pay_no "50" and
            // "60". When shortcuts are off, quick_key is blanked, which also gives CutPayWayName
            // the full name width.
            foreach (PayWayModel item in dataResult.Data?.pay_ways ?? Enumerable.Empty<PayWayModel>())
            {
                PayWay payway = new PayWay
                {
                    pay_no = item.pay_no,
                    pay_name = item.pay_name,
                    quick_key = (GlobalClass.IsOpenShortKey ? item.quick_key : ""),
                    IsCustomer = (item.is_customize == "1" || item.pay_no == "50" || item.pay_no == "60"),
                    IsCardTicketNumber = (!string.IsNullOrEmpty(item.is_card_ticket_number) && item.is_card_ticket_number == "1"),
                    is_vip = (item.is_vip == "1"),
                    PayType = getIconByNo(item.pay_no),
                    custom_pay_type = item.custom_pay_type,
                    is_only_scan = item.is_only_scan
                };
                listPayWay.Add(payway);
            }
            // Page size depends on screen and count. On 1920x1080 there are 5 columns and 10 per
            // page, or 9 once there are more than 10 methods; otherwise 4 columns and 8, or 7
            // above 8. Example: 12 methods on 1920x1080 gives size 9, (12+9-1)/9 = 2 pages, so the
            // pager shows.
            if (listPayWay.Count > 0)
            {
                if (AutoControl.Is1920x1080())
                {
                    RefundModel.PagePayWayColumn = 5;
                    RefundModel.PagePayWaySize = ((listPayWay.Count > 10) ? 9 : 10);
                }
                else
                {
                    RefundModel.PagePayWayColumn = 4;
                    RefundModel.PagePayWaySize = ((listPayWay.Count > 8) ? 7 : 8);
                }
                // Ceiling division. For example, 9 methods at size 7 gives (9+6)/7 = 2 pages, and
                // 8 methods at size 8 gives (8+7)/8 = 1 page.
                RefundModel.TotalPayWayPage = (listPayWay.Count + RefundModel.PagePayWaySize - 1) / RefundModel.PagePayWaySize;
                RefundModel.IsShowPayWayPage = RefundModel.TotalPayWayPage > 1;
                // Slices the first page, because CurrentPayWayPage was set to 1 above.
                RefundModel.PayWayList = new ObservableCollection<PayWay>(listPayWay?.Skip((RefundModel.CurrentPayWayPage - 1) * RefundModel.PagePayWaySize).Take(RefundModel.PagePayWaySize));
                // The first method starts checked, so a Pay without an explicit pick uses it.
                listPayWay[0].Check = true;
            }
            // RefreshPay dereferences the reply's line list, so it runs only when Data exists.
            // Without Data and without bound lines, the detail grid is Hidden (keeping its layout
            // space) and selection is unlocked.
            if (dataResult.Data != null)
            {
                RefreshPay(dataResult.Data);
            }
            else if (RefundModel.PayList == null || RefundModel.PayList.Count <= 0)
            {
                RefundModel.IsShowGridPayDetail = Visibility.Hidden;
                IsEditable_List = true;
                ShowTip = false;
            }
            // Runs after the list is built, so every method gets a cutPayName based on its final
            // quick_key.
            CutPayWayName();
        }
        else
        {
            // Server messages can carry a "{!}" marker, which is removed before the tip is shown.
            dataResult.Message = dataResult.Message.Replace("{!}", "");
            dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + dataResult.Message + "&text=" + Lang.bt_understand));
        }
        // Runs whether or not the refund data loaded, so GoodsData reflects the cart at every
        // load.
        GetCartInfo();
    }

    /// <summary>
    /// 页码
    /// </summary>
    /// <param name="obj"></param>
    private void PageMethod(FunctionEventArgs<int> obj)
    {
        // obj.Info is the 1-based page number. Page 2 at size 9 skips 9 and takes the next 9.
        // RefreshPayWayUI then re-measures the new tiles.
        RefundModel.PayWayList = new ObservableCollection<PayWay>(listPayWay?.Skip((obj.Info - 1) * RefundModel.PagePayWaySize).Take(RefundModel.PagePayWaySize));
        RefreshPayWayUI();
    }

    /// <summary>
    /// 上下切换支付项
    /// </summary>
    private void UpDownItemMethod()
    {
        // "up" moves the selection one row up within the page. On the page's first row, with the
        // pager visible and past page 1, it presses the pager's previous button, whose page change
        // runs PayListPageUpdatedMethod.
        if (hotOperate == "up")
        {
            if (RefundModel.SelectPayListIndex - 1 >= 0)
            {
                RefundModel.SelectPayListIndex--;
                RefundModel.PayList?.ForEach(delegate (PayList p)
                {
                    p.IsSelect = false;
                });
                RefundModel.PayList[RefundModel.SelectPayListIndex].IsSelect = true;
            }
            else if (RefundModel.SelectPayListIndex == 0 && (CurrentView.comPagination.Visibility == Visibility.Visible) && CurrentView.comPagination.PageIndex > 1)
            {
                CurrentView.comPagination.ButtonPrev_OnClick(null, null);
            }
        }
        else if (hotOperate == "down")
        {
            // With a null PayList the count falls back to -1, so the bound is -2 and neither down
            // branch runs. At the page's last row, with more pages left, the pager's next button
            // is pressed instead.
            if (RefundModel.SelectPayListIndex + 1 <= (RefundModel.PayList?.Count ?? (-1)) - 1 && CurrentView.comPagination.PageIndex <= RefundModel.TotalPayListPage)
            {
                RefundModel.SelectPayListIndex++;
                RefundModel.PayList?.ForEach(delegate (PayList p)
                {
                    p.IsSelect = false;
                });
                RefundModel.PayList[RefundModel.SelectPayListIndex].IsSelect = true;
            }
            else if (RefundModel.SelectPayListIndex == (RefundModel.PayList?.Count ?? (-1)) - 1 && (CurrentView.comPagination.Visibility == Visibility.Visible) && CurrentView.comPagination.PageIndex < RefundModel.TotalPayListPage)
            {
                CurrentView.comPagination.ButtonNext_OnClick(null, null);
            }
        }
        hotOperate = "";
        // The edit box name is refreshed from SelectPayListItem after every key, whichever branch
        // ran.
        RefundModel.EditName = RefundModel.SelectPayListItem.Pay_name;
    }

    /// <summary>
    /// 页切换
    /// </summary>
    /// <param name="obj"></param>
    private void PayListPageUpdatedMethod(FunctionEventArgs<int> obj)
    {
        // An empty full list leaves the page untouched.
        if (listPayList?.Count <= 0)
        {
            return;
        }
        RefundModel.PayList?.ForEach(delegate (PayList p)
        {
            p.IsSelect = false;
        });
        // obj.Info is the 1-based page chosen in the pager. Page 3 with size 5 shows rows 11 to 15
        // of listPayList.
        RefundModel.PayList = new ObservableCollection<PayList>(listPayList?.Skip((obj.Info - 1) * RefundModel.PagePayListSize).Take(RefundModel.PagePayListSize));
        if (hotOperate == "up")
        {
            // Arriving by "up" from the next page selects the last slot, index PagePayListSize - 1
            // (4 for a size of 5). Other arrivals select the first row.
            RefundModel.SelectPayListIndex = RefundModel.PagePayListSize - 1;
        }
        else if (hotOperate == "down")
        {
            RefundModel.SelectPayListIndex = 0;
        }
        else
        {
            RefundModel.SelectPayListIndex = 0;
        }
        RefundModel.PayList[RefundModel.SelectPayListIndex].IsSelect = true;
    }

    private void SelectPayListMethod(PayList obj)
    {
        // Keeps a single selected row: every row on the page is cleared before the clicked one is
        // marked and stored.
        RefundModel.PayList?.ForEach(delegate (PayList p)
        {
            p.IsSelect = false;
        });
        obj.IsSelect = true;
        RefundModel.SelectPayListItem = obj;
    }

    private void GetCartInfo()
    {
        Response<List<OrderCartListModel>> response = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
        // Gives up quietly on a null reply, a failure code, or an empty cart, leaving GoodsData as
        // it was.
        if (response == null || response.Code != CodeType.Success || response == null || !(response.Data?.Count > 0))
        {
            return;
        }
        // Builds four comma-joined strings, one per field, in the same order, so position n in
        // each describes the same cart row. Quantity and price are made positive with Math.Abs, so
        // a quantity of "-2" is sent as "2".
        string skucode = string.Join(",", response.Data.Select((OrderCartListModel p) => p.Code));
        string skuname = string.Join(",", response.Data.Select((OrderCartListModel p) => p.Name));
        string saleqty = string.Join(",", response.Data.Select((OrderCartListModel p) => Math.Abs(Convert.ToDecimal(p.Qty))));
        string tmpprice = string.Join(",", response.Data.Select((OrderCartListModel p) => Math.Abs(Convert.ToDecimal(p.Price))));
        GoodsData = new UnionRequestModel
        {
            ItemNo = skucode,
            ItemName = skuname,
            SaleQty = saleqty,
            SalePrice = tmpprice
        };
    }

    private void CutPayWayName()
    {
        if (listPayWay == null)
        {
            return;
        }
        // Each name gets a width budget of 22 units, minus the shortcut key's length. A "F3" key
        // leaves 20 units.
        int totalLen = 22;
        listPayWay.ForEach(delegate (PayWay x)
        {
            int num = (string.IsNullOrEmpty(x.quick_key) ? 0 : x.quick_key.Length);
            string cutStr4 = GetCutStr(x.pay_name, totalLen - num);
            x.cutPayName = cutStr4;
        });
    }

    /// <summary>
    /// Width counts characters in U+4E00 to U+9FBB as 2 units and all others as 1. Over budget, the
    /// last cutLen characters are replaced with that many dots. For example, 23 Latin letters
    /// against 22 become 20 letters plus "...". Only one cut is made, and the width is not measured
    /// again.
    /// </summary>
    private string GetCutStr(string text, int maxLen, int cutLen = 3)
    {
        char[] array = text.ToCharArray();
        int num = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] >= '\u4E00' && array[i] <= '\u9FBB')
            {
                num += 2;
            }
            else
            {
                num++;
            }
        }
        string result = text;
        if (num > maxLen)
        {
            result = text.Substring(0, text.Length - cutLen) + ".".PadRight(cutLen, '.');
        }
        return result;
    }

    /// <summary>
    /// 编辑
    /// </summary>
    private void Edit()
    {
        // Ignored while a payment is in flight. Each call toggles edit mode.
        if (!RefundModel.IsShowWait)
        {
            RefundModel.IsEdit = !RefundModel.IsEdit;
            // On entering edit mode, every line's IsEdit marker is cleared, the first row of the
            // page is selected, and its name goes into the edit box.
            if (RefundModel.IsEdit && RefundModel.PayList != null && RefundModel.PayList.Count > 0)
            {
                listPayList.ForEach(delegate (PayList x)
                {
                    x.IsEdit = false;
                });
                RefundModel.SelectPayListIndex = 0;
                RefundModel.PayList[RefundModel.SelectPayListIndex].IsSelect = true;
                RefundModel.EditName = GetModifyEditName(RefundModel.PayList[0]);
            }
            // The amount box gets focus with its text selected, whether edit mode turned on or
            // off.
            CurrentView.txt.Focus();
            CurrentView.txt.SelectAll();
        }
    }

    private string GetModifyEditName(PayList pl)
    {
        string EditName = pl.Pay_name;
        if (!string.IsNullOrEmpty(pl.Pay_name_ext))
        {
            // A non-empty extension replaces the name. It is wrapped in parentheses unless it
            // already starts with "(", so "abc" becomes "(abc)".
            EditName = (pl.Pay_name_ext.StartsWith("(") ? pl.Pay_name_ext : ("(" + pl.Pay_name_ext + ")"));
        }
        return EditName;
    }

    private void Close()
    {
        // Closing is refused while a payment is in flight. The server must accept operate "200"
        // before the dialog closes with No; a CashError shows a blocking failure dialog, and other
        // failures a warning tip.
        if (!RefundModel.IsShowWait)
        {
            ShowTip = false;
            RefundPayModel model = new RefundPayModel();
            model.token = GlobalClass.User.Token;
            model.operate = "200";
            model.scene = RefundModel.Scene;
            Response<RefundPayDataModel> response = dataService.RefundPay(model);
            if (response.Code == CodeType.Success)
            {
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.No));
            }
            else if (response != null && response.Code == CodeType.CashError)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + response?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
            }
            else
            {
                response.Message = response.Message.Replace("{!}", "");
                dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + response.Message + "&text=" + Lang.bt_understand));
            }
        }
    }

    /// <summary>
    /// 获取界面
    /// </summary>
    /// <param name="pw"></param>
    /// <returns></returns>
    private (string ResourceName, bool isUsingRequestBodyAsParameter) GetPayWayDialogName(PayWay pw)
    {
        // Returns the inner dialog for a method plus a flag that selectPayWay passes on as the
        // "isEnglish" parameter. Anything not matched below falls back to CustomPayDialog with the
        // flag false.
        string dialogName = "CustomPayDialog";
        bool isUsingRequestBodyAsParameter = false;
        switch (pw.PayType)
        {
            case PayType.Custom:
                // Only a custom method that is both customizable and ticket-numbered gets the
                // ticket dialog and the flag.
                if (pw.IsCustomer && pw.IsCardTicketNumber)
                {
                    dialogName = "CustomTicketPayDialog";
                    isUsingRequestBodyAsParameter = true;
                }
                break;
            case PayType.Bank:
                if (pw.pay_no == "50.2")
                {
                    dialogName = ((!(pw.pay_no == "50.2")) ? "CustomPayDialog" : "BankPayDialog");
                    isUsingRequestBodyAsParameter = true;
                }
                break;
            case PayType.Gift:
                {
                    dialogName = "GfitPayDialog";
                    // The gift dialog always applies. The flag is set only when is_coupon_manage
                    // is "1" or "2".
                    if (!string.IsNullOrEmpty(pw.is_coupon_manage) && (pw.is_coupon_manage == "1" || pw.is_coupon_manage == "2"))
                {
                        isUsingRequestBodyAsParameter = true;
                    }
                    break;
                }
            case PayType.Multicurrency:
                dialogName = "MultiCurrencyDialog";
                break;
            default:
                dialogName = "CustomPayDialog";
                break;
        }
        return (ResourceName: dialogName, isUsingRequestBodyAsParameter: isUsingRequestBodyAsParameter);
    }

    /// <summary>
    /// 选择支付方式
    /// </summary>
    /// <param name="obj"></param>
    private void selectPayWay(object obj)
    {
        // While the list is locked a click only re-raises ShowTip: it is cleared, then set again
        // when the default-pay flag is not "0".
        if (!IsEditable_List)
        {
            ShowTip = false;
            if (_isRefundDefaultPay != "0")
            {
                ShowTip = true;
            }
        }
        else
        {
            // Ignored while a payment is in flight or when the clicked item is not a PayWay.
            if (RefundModel.IsShowWait || !(obj is PayWay payWay))
            {
                return;
            }
            logger?.Info("选择支付方式:" + payWay.pay_name + ",尚欠:" + RefundModel.OweAmt);
            // If nothing is owed (OweAmt parses to 0 or less, for example "0.00"), the click goes
            // straight to Pay without the pre-check. An unparseable OweAmt falls through to the
            // pre-check.
            if (double.TryParse(RefundModel.OweAmt, out var d) && d <= 0.0)
            {
                Pay();
                return;
            }
            // PreUnionPay validates the method first, and its failure stops here with a blocking
            // dialog. Its order_id, amount and pay_list feed the branches below.
            Response<PreUnionPayDataModel> predataResult = dataService.PreUnionPay(GlobalClass.User.Token, payWay.pay_no, RefundModel.Scene, "1");
            if (predataResult?.Code != CodeType.Success)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + predataResult?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                return;
            }
            if (payWay.pay_no == "50.1")
            {
                // pay_no "50.1" runs the external card tool only when GlobalClass.UnionPayType is
                // set and not "0"; otherwise the click has no further effect.
                if (!string.IsNullOrEmpty(GlobalClass.UnionPayType) && GlobalClass.UnionPayType != "0")
                {
                    string orderid = predataResult?.Data?.order_id;
                    string amount = predataResult?.Data?.amount;
                    try
                    {
                        // The screen is disabled around the blocking UnionPayFunc call. The catch
                        // block re-enables it if the call throws.
                        RefundModel.IsEnable = false;
                        UnionPayResult resultpay = UnionPayHelper.UnionPayFunc("B", amount, "", orderid, GoodsData);
                        logger?.Info("[银联工具]支付返回结果：" + JsonConvert.SerializeObject(resultpay));
                        RefundModel.IsEnable = true;
                        // Status 1 is success. The amount the tool actually settled replaces
                        // Input, this method becomes the only checked one, and Pay sends the
                        // pre-check order id as order_id and the tool's flow number as
                        // refund_order_id.
                        if (resultpay.Status == 1)
                        {
                            if (!string.IsNullOrEmpty(resultpay?.PrintName) && GlobalClass.IsPrintUnionPay)
                            {
                                containerExtension.Resolve<Print>().PrintUnionPay(resultpay.PrintName);
                            }
                            RefundModel.Input = resultpay.Amt;
                            listPayWay.ForEach(delegate (PayWay x)
                            {
                                x.Check = false;
                            });
                            payWay.Check = true;
                            Pay(orderid, resultpay.FlowNo);
                        }
                        else
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=[银联工具]" + resultpay.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                            // A failed card step is reported to the server on a background task,
                            // so the UI does not wait for that call.
                            Task.Factory.StartNew(delegate
                            {
                                dataService.UnionPayFail(resultpay.FlowNo, RefundModel.Scene);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        RefundModel.IsEnable = true;
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + ex.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                    }
                }
            }
            else if ((payWay.IsCustomer && string.IsNullOrEmpty(payWay.custom_pay_type)) || payWay.is_vip || payWay.pay_no == "70" || payWay.pay_no == "100")
            {
                var (text, isUsingRequestBodyAsParameter) = GetPayWayDialogName(payWay);
                string dialogName = "CommonBaseDialog";
                if (payWay.pay_no == "100")
                {
                    dialogName = text;
                }
                if (payWay.is_vip)
                {
                    dialogName = typeof(PayVipView).Name;
                }
                string paylistjson = string.Empty;
                if (predataResult?.Data?.pay_list?.Count > 0)
                {
                    paylistjson = JsonConvert.SerializeObject(predataResult?.Data?.pay_list);
                }
                // The owed amount, scene and return markers go in as query-style parameters. The
                // PayWay object is added separately because it is not text.
                DialogParameters parameters = new DialogParameters($"title={payWay.pay_name}&payway={payWay.pay_no}&ower={RefundModel.OweAmt}&isReturn=1&hasorder=1&scene={RefundModel.Scene}&target={text}&isEnglish={isUsingRequestBodyAsParameter}&paylistjson={paylistjson}");
                parameters.Add("PayWay", payWay);
                IDialogResult dialogResult = null;
                // ShowDialog is modal, so the callback has stored the result by the time the next
                // line reads it.
                dialogService.ShowDialog(dialogName, parameters, delegate (IDialogResult dr)
                {
                    dialogResult = dr;
                });
                if (dialogResult.Parameters != null)
                {
                    PayAfter(dialogResult, payWay);
                }
            }
            else
            {
                // The current Input is kept so it can be restored if the card step below exits
                // without paying.
                string money = RefundModel.Input;
                listPayWay.ForEach(delegate (PayWay x)
                {
                    x.Check = false;
                });
                payWay.Check = true;
                RefundPayModel model = new RefundPayModel();
                model.token = GlobalClass.User.Token;
                // Operate "600" with the method's pay_no asks the server for that method's amount
                // and whether to pay at once. The returned org_pay_amt replaces Input.
                model.operate = "600";
                model.code = payWay.pay_no;
                model.scene = RefundModel.Scene;
                Response<RefundPayDataModel> response = dataService.RefundPay(model);
                if (response.Code == CodeType.Success)
                {
                    RefundModel.Input = response.Data?.pay_way_info?.org_pay_amt;
                    CurrentView.txt.Focus();
                    CurrentView.txt.SelectAll();
                    // is_pay "1" submits immediately; any other value leaves the focused amount
                    // box for the cashier to adjust before paying.
                    if (response?.Data?.pay_way_info?.is_pay == "1")
                    {
                        if (payWay.pay_no == "80")
                        {
                            try
                            {
                                // Before the card program runs, the card service is closed on a
                                // background task when OpenAfter reports true. The finally block
                                // reopens it when CloseAfter reports true.
                                Task.Factory.StartNew(delegate
                                {
                                    if (cardService.OpenAfter())
                                    {
                                        cardService.Close();
                                    }
                                });
                                RefundModel.IsEnable = false;
                                string orderid = response?.Data?.pay_way_info?.order_id;
                                string returnOrderId = response?.Data?.pay_way_info?.return_order_id;
                                // RunUnionPay is passed the branch, POS and user codes with the
                                // order and return-order ids that operate "600" returned.
                                RunUnionPayResult payResult = RunUnionPayHelper.RunUnionPay(0, 0, "03", GlobalClass.User.Branch_Code, GlobalClass.User.Pos_Id, GlobalClass.User.User_Code, orderid, returnOrderId);
                                logger?.Info("商联通支付程序返回数据：" + JsonConvert.SerializeObject(payResult));
                                RefundModel.IsEnable = true;
                                // An empty Msg means success. Pay then receives the whole result,
                                // whose card fields and payAmt override the amount that Pay would
                                // otherwise send.
                                if (payResult != null && string.IsNullOrEmpty(payResult.Msg))
                                {
                                    RefundModel.Input = payResult.payAmt.ToString().Trim();
                                    listPayWay.ForEach(delegate (PayWay x)
                                    {
                                        x.Check = false;
                                    });
                                    payWay.Check = true;
                                    Pay("", "", "", payResult);
                                }
                                else if (payResult == null || payResult?.IsCanExit != true)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=[商联通]" + payResult.Msg + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                                }
                                else if (payResult?.IsCanExit == true)
                                {
                                    RefundModel.Input = money;
                                    AfterSelectPay();
                                }
                            }
                            catch (Exception ex2)
                            {
                                RefundModel.IsEnable = true;
                                logger?.Info("商联通支付报错：" + ex2.Message);
                                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_pay_fail + "&message=" + ex2.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                            }
                            finally
                            {
                                Task.Factory.StartNew(delegate
                                {
                                    if (cardService.CloseAfter())
                                    {
                                        cardService.Open();
                                    }
                                });
                            }
                        }
                        else
                        {
                            Pay();
                        }
                    }
                }
                else
                {
                    dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + response.Message + "&text=" + Lang.bt_understand));
                }
            }
        }
    }

    /// <summary>
    /// 通用支付
    /// </summary>
    /// <param name="dr"></param>
    /// <param name="isconfirm"></param>
    /// <returns></returns>
    private Response<RefundPayDataModel> CommonReturnPay(IDialogResult dr, string isconfirm = "")
    {
        // The sub-dialog returns a complete request as JSON under "result", which is deserialized
        // and sent unchanged; its scene comes from the sub-dialog's own parameters.
        Response<RefundPayDataModel> payResult = null;
        RefundPayModel model = JsonConvert.DeserializeObject<RefundPayModel>(dr.Parameters.GetValue<string>("result"));
        payResult = dataService.RefundPay(model);
        return payResult;
    }

    /// <summary>
    /// 多币种支付
    /// </summary>
    /// <param name="dr"></param>
    /// <returns></returns>
    private Response<RefundPayDataModel> MultiCurrencyPay(IDialogResult dr)
    {
        Response<RefundPayDataModel> payResult = null;
        RefundPayModel model = JsonConvert.DeserializeObject<RefundPayModel>(dr.Parameters.GetValue<string>("result"));
        // The scene is overwritten with the dialog's own before sending.
        model.scene = RefundModel.Scene;
        Response<RefundPayDataModel> dataResult = dataService.RefundPay(model);
        // UseNeedConfirm with a change list opens MultiCurrencyChangeView modally. Only a Yes
        // there yields a response, taken from its "result" JSON. Any other outcome returns null,
        // which PayAfter handles as nothing to apply.
        if (dataResult.Code == CodeType.UseNeedConfirm)
        {
            if (dataResult.Data != null && dataResult.Data.change_list?.Count > 0)
            {
                string change_list_str = JsonConvert.SerializeObject(dataResult.Data.change_list);
                dialogService.ShowDialog(typeof(MultiCurrencyChangeView).Name, new DialogParameters("default_currency_no=" + dataResult.Data?.default_currency_no + "&value=" + change_list_str + "&scene=" + RefundModel.Scene), delegate (IDialogResult re)
                {
                    if (re.Result == ButtonResult.Yes)
                    {
                        string result = re.Parameters.GetValue<string>("result");
                        payResult = JsonConvert.DeserializeObject<Response<RefundPayDataModel>>(result);
                    }
                });
            }
        }
        else
        {
            payResult = dataResult;
        }
        return payResult;
    }

    /// <summary>
    /// 选择支付方式完成后
    /// </summary>
    private void AfterSelectPay()
    {
        // Resets the method page number to 1 and the checked method to the first entry, so the
        // next Pay uses it unless another is picked.
        RefundModel.CurrentPayWayPage = 1;
        listPayWay.ForEach(delegate (PayWay x)
        {
            x.Check = false;
        });
        listPayWay[0].Check = true;
    }

    /// <summary>
    /// 支付
    /// </summary>
    /// <param name="oldorderid"></param>
    /// <param name="neworder"></param>
    /// <param name="operate"></param>
    /// <param name="isUnionPay"></param>
    /// <param name="runUnionPayResult"></param>
    private void Pay(string oldorderid = "", string neworder = "", string operate = "", RunUnionPayResult runUnionPayResult = null, bool? isUnionPay = null)
    {
        // The parameters are order_id, refund_order_id and operate override, a card program result
        // whose fields take over the card data, and isUnionPay. That flag lets the nested call
        // after a card refund send code "05" when no method is checked.
        ShowTip = false;
        // IsShowWait guards against a second refund while one is in flight; every path of the
        // dispatcher callback except PayFinish resets it, and the card-refund path leaves that to
        // its nested Pay.
        if (RefundModel.IsShowWait)
        {
            return;
        }
        logger?.Info("开始退款---" + RefundModel.Input);
        RefundModel.IsShowWait = true;
        Task.Factory.StartNew(delegate
        {
            RefundPayModel model = new RefundPayModel();
            model.token = GlobalClass.User.Token;
            model.scene = RefundModel.Scene;
            // Operate "102" resends the order and line ids from the query panel (see Enter and the
            // AccountFail branch) instead of a tender method.
            if (operate == "102")
            {
                model.operate = "102";
                model.order_id = RefundModel.OrderID;
                model.line_id = RefundModel.LineID;
            }
            else
            {
                model.operate = "300";
                // The checked method's pay_no becomes the code. With none checked, "05" is sent
                // only when nothing is owed or isUnionPay is true. An unparseable OweAmt parses as
                // 0 and so also picks "05".
                string pay_no = listPayWay.Where((PayWay x) => x.Check).FirstOrDefault()?.pay_no;
                if (!string.IsNullOrEmpty(pay_no))
                {
                    model.code = pay_no;
                }
                else
                {
                    double.TryParse(RefundModel.OweAmt, out var value);
                    if (value <= 0.0 || isUnionPay == true)
                    {
                        model.code = "05";
                    }
                }
                // The amount is whatever Input holds when the task runs. The next block replaces
                // it with the card program's payAmt when a card result is present.
                model.amount = RefundModel.Input;
                model.refund_order_id = neworder;
                model.order_id = oldorderid;
            }
            if (runUnionPayResult != null)
            {
                model.card_no = runUnionPayResult.cardId.Trim();
                model.amount = runUnionPayResult.payAmt.ToString();
                model.balance = runUnionPayResult.Balance.ToString();
                model.issuer_merchant = runUnionPayResult.IssuerMerchant.Trim();
                model.flow_no = runUnionPayResult.FlowId.Trim();
                model.org_flow_no = runUnionPayResult.RefundOrgFlowId.Trim();
                model.current_integral = runUnionPayResult.CurrentIntegral.ToString();
                model.total_integral = runUnionPayResult.TotalIntegral.ToString();
            }
            Response<RefundPayDataModel> result = dataService.RefundPay(model);
            // Invoke runs the result handling synchronously on the UI thread, so dialogs and bound
            // collections are touched only there.
            Application.Current.Dispatcher.Invoke(delegate
            {
                // A balance or paid error that carries data goes through ShowPayFail, whose dialog
                // outcome replaces the reply before the checks below.
                if (result?.Code == CodeType.BanlanceError || result?.Code == CodeType.PaidError)
                {
                    if (result?.Data != null)
                    {
                        result = ShowPayFail(result);
                    }
                }
                // On success the lines and amounts refresh. A finished reply hands off to
                // PayFinish, which closes the dialog, and returns before the reset at the end.
                if (result.Code == CodeType.Success)
                {
                    RefreshPay(result.Data);
                    if (result.Data?.finished == "1")
                    {
                        PayFinish(result);
                        return;
                    }
                }
                else if (result != null && result.Code == CodeType.CashError)
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                }
                else if (result.Code == CodeType.UnionPay)
                {
                    // CodeType.UnionPay means the server wants a card refund first; this blocks
                    // the UI thread while the terminal runs.
                    UnionPayResult unionpayresult = UnionPayHelper.UnionPayFunc("B", result.Data?.amount, "", result.Data?.pay_remote_order, GoodsData);
                    logger?.Info("[银联工具]支付返回结果：" + JsonConvert.SerializeObject(unionpayresult));
                    if (unionpayresult.Status == 1)
                    {
                        if (!string.IsNullOrEmpty(unionpayresult?.PrintName) && GlobalClass.IsPrintUnionPay)
                        {
                            containerExtension.Resolve<Print>().PrintUnionPay(unionpayresult.PrintName);
                        }
                        RefundPayModel model2 = new RefundPayModel();
                        model2.token = GlobalClass.User.Token;
                        // After the card step succeeds, operate "101" with code "50" records it
                        // using the server's remote order id and the tool's flow number. On
                        // success, IsShowWait is cleared so the nested Pay is not rejected, and
                        // that call submits the rest.
                        model2.operate = "101";
                        model2.amount = result.Data?.amount;
                        model2.code = "50";
                        model2.order_id = result.Data?.pay_remote_order;
                        model2.refund_order_id = unionpayresult.FlowNo;
                        model2.scene = RefundModel.Scene;
                        Response<RefundPayDataModel> dataResult2 = dataService.RefundPay(model2);
                        if (dataResult2.Code == CodeType.Success)
                        {
                            RefundModel.IsShowWait = false;
                            Pay(isUnionPay: true);
                            return;
                        }
                        else if (result != null && result.Code == CodeType.CashError)
                        {
                            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + result?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
                        }
                        else
                        {
                            dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.tip_refund_fail + "&message=" + dataResult2.Message + "&text=" + Lang.bt_understand));
                        }
                    }
                    else
                    {
                        dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.tip_refund_fail + "&message=" + unionpayresult.Msg + "&text=" + Lang.bt_understand));
                        // The failed card step is reported to the server in the background, as in
                        // selectPayWay.
                        Task.Factory.StartNew(delegate
                        {
                            dataService.UnionPayFail(unionpayresult.FlowNo, RefundModel.Scene);
                        });
                    }
                }
                else if (result?.Code == CodeType.AccountFail)
                {
                    RefundPayModel model3 = new RefundPayModel();
                    model3.token = GlobalClass.User.Token;
                    // For AccountFail the tender lines are reloaded with operate "900". The query
                    // panel then opens with OrderID cleared and LineID kept from the failed reply,
                    // ready for Enter to resend them as operate "102".
                    model3.operate = "900";
                    model3.scene = RefundModel.Scene;
                    Response<RefundPayDataModel> response = dataService.RefundPay(model3);
                    if (response.Code == CodeType.Success)
                    {
                        RefreshPay(response.Data);
                        IsEditable_List = true;
                        ShowTip = false;
                    }
                    RefundModel.IsShowQuery = true;
                    RefundModel.OrderID = "";
                    RefundModel.LineID = result.Data.line_id;
                    SetFocusedAction?.Invoke();
                }
                else
                {
                    // Any other failure shows a dialog. An exception thrown while showing it is
                    // logged, so the wait flag is still reset below.
                    try
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.tip_refund_fail + "&message=" + result?.Message + "&text=" + Lang.bt_understand));
                    }
                    catch (Exception ex)
                    {
                        logger?.Info("退货支付异常：" + ex.Message);
                    }
                }
                // Every path that does not finish or hand off to the nested Pay ends here: method
                // selection is reset and the wait flag is released.
                AfterSelectPay();
                RefundModel.IsShowWait = false;
            });
        });
    }

    /// <summary>
    /// 支付完成
    /// </summary>
    /// <param name="result"></param>
    private void PayFinish(Response<RefundPayDataModel> result)
    {
        ShowTip = false;
        Print print = containerExtension.Resolve<Print>();
        // A sign bill is printed first when the reply carries one.
        if (result.Data.union_pay_print != null)
        {
            logger?.Info("ReturnPayViewModel-打印银联签单");
            print.PrintUnionSignBill(result.Data.union_pay_print.ToString());
        }
        // open_cash_box "1" prints the return receipt with the extra flag when sale printing is
        // on; otherwise it only opens the drawer. Without that flag, the receipt is printed
        // normally.
        if (result.Data.open_cash_box == "1")
        {
            if (GlobalClass.EnableSalePrint)
            {
                print.PrintReturnRetail(result.Data, true);
            }
            else
            {
                print.UsbOpenCashBox();
            }
        }
        else
        {
            print.PrintReturnRetail(result.Data);
        }
        // The business voucher is printed only when present and not the empty JSON array "[]".
        if (result.Data.business_print != null && Convert.ToString(result.Data.business_print) != "[]")
        {
            logger?.Info("ReturnPayViewModel-开始打印商联通凭据");
            print.PrintSLTBill(result.Data.business_print.ToString());
            logger?.Info("ReturnPayViewModel-结束打印商联通凭据");
        }
        // The whole reply is serialized and passed through the helper before going into a
        // query-style "result=" parameter, where raw separators would split it.
        string returndata = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(result), true);
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + returndata)));
        // After closing, the cart is told to refresh and a ReturnPaySuccess notice is published
        // for other listeners.
        eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
        eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.ReturnPaySuccess.ToString());
    }

    /// <summary>
    /// 订单异常
    /// </summary>
    /// <param name="result"></param>
    private Response<RefundPayDataModel> ShowPayFail(Response<RefundPayDataModel> result)
    {
        Response<RefundPayDataModel> resultData = null;
        string eventtype = "";
        string conMsg = "";
        // The code chooses which event name the fail view receives. The wording depends on
        // GlobalClass.IsReturnType.
        if (result.Code == CodeType.PaidError)
        {
            eventtype = EventsType.RefreshPayWayPaidView.ToString();
        }
        else if (result.Code == CodeType.BanlanceError)
        {
            eventtype = EventsType.ShowPayBalancePannel.ToString();
        }
        if (GlobalClass.IsReturnType)
        {
            conMsg = Lang.label_refunds;
        }
        else
        {
            conMsg = Lang.tip_payment;
        }
        // The fail view is modal. Yes yields the response it returns in "result", converted back
        // by the helper first. Any other choice sends operate "801" and takes that reply. The
        // caller replaces its own reply with this one.
        dialogService.ShowDialog(typeof(VipPayFailView).Name, new DialogParameters("title=" + Lang.tip_refund_fail + "&message=" + result.Message + "&amt=" + result.Data?.amount + "&ispay=true&eventtype=" + eventtype + "&con=" + conMsg + "&isreturn=1"), delegate (IDialogResult dr)
        {
            if (dr.Result == ButtonResult.Yes)
            {
                Response<RefundPayDataModel> response = JsonConvert.DeserializeObject<Response<RefundPayDataModel>>(CommHelper.ReplaceOrRestoreExceptionString(dr.Parameters.GetValue<string>("result"), isRestore: false));
                resultData = response;
            }
            else
            {
                RefundPayModel model = new RefundPayModel();
                model.token = GlobalClass.User.Token;
                model.operate = "801";
                model.scene = RefundModel.Scene;
                Response<RefundPayDataModel> response2 = dataService.RefundPay(model);
                resultData = response2;
            }
        });
        return resultData;
    }

    /// <summary>
    /// 删除支付
    /// </summary>
    /// <param name="pay"></param>
    private void DeletePay(PayList pay)
    {
        // Ignored while a payment is in flight or without a row.
        if (RefundModel.IsShowWait || pay == null)
        {
            return;
        }
        RefundPayModel model = new RefundPayModel();
        model.token = GlobalClass.User.Token;
        model.operate = "500";
        // Operate "500" with the row number removes that one line. The row shows a spinner until
        // the reply arrives, and Edit toggles edit mode at once.
        model.code = pay.Row;
        model.scene = RefundModel.Scene;
        pay.ShowLoading = true;
        Edit();
        Task.Factory.StartNew(delegate
        {
            Response<RefundPayDataModel> result = dataService.RefundPay(model);
            Application.Current.Dispatcher.Invoke(delegate
            {
                pay.ShowLoading = false;
                if (result.Code == CodeType.Success)
                {
                    // RefreshPay resets the line page to 1, so the page number is saved first. It
                    // is restored when more than one page remains; PayListPage clamps a page
                    // number that is now past the end.
                    int currentPayListPage = RefundModel.CurrentPayListPage;
                    RefreshPay(result.Data);
                    if (RefundModel.TotalPayListPage > 1 && currentPayListPage > 1)
                    {
                        RefundModel.CurrentPayListPage = currentPayListPage;
                        PayListPage(RefundModel.CurrentPayListPage);
                    }
                }
                else
                {
                    result.Message = result.Message.Replace("{!}", "");
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=" + Lang.tip_operate_fail + "&message=" + result.Message + "&text=" + Lang.bt_understand));
                }
            });
        });
    }

    /// <summary>
    /// 清除支付
    /// </summary>
    public void ClearPay()
    {
        // Ignored while a payment is in flight, and only sent when lines exist. Unlike DeletePay,
        // it waits on the calling thread.
        if (RefundModel.IsShowWait)
        {
            return;
        }
        if (RefundModel.PayList != null && RefundModel.PayList.Count > 0)
        {
            RefundPayModel model = new RefundPayModel();
            model.token = GlobalClass.User.Token;
            // Same operate "500" as DeletePay but without a row code. Success unlocks the method
            // list.
            model.operate = "500";
            model.scene = RefundModel.Scene;
            Response<RefundPayDataModel> response = dataService.RefundPay(model);
            if (response.Code == CodeType.Success)
            {
                RefreshPay(response.Data);
                IsEditable_List = true;
                ShowTip = false;
            }
            else
            {
                response.Message = response.Message.Replace("{!}", "");
                dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + response.Message + "&text=" + Lang.bt_understand));
            }
        }
    }

    /// <summary>
    /// 刷新支付列表和待收
    /// </summary>
    /// <param name="model"></param>
    private void RefreshPay(RefundPayDataModel model)
    {
        // Callers pass reply Data. model.list is read without a null check, and
        // RefundModel.PayList must exist because it is cleared.
        RefundModel.IsEdit = false;
        RefundModel.OweAmt = model?.dibs_amt;
        RefundModel.Input = model?.curr_amt;
        RefundModel.flow_no = model?.flow_no;
        RefundModel.PayList.Clear();
        listPayList.Clear();
        // The full line list is rebuilt from the reply. ShareAmt takes pay_name_ext, the same
        // field GetModifyEditName reads as Pay_name_ext.
        foreach (RefundPayBillPayModel item in model.list)
        {
            PayList pl = new PayList
            {
                Pay_name = item.pay_name,
                Pay_amt = item.pay_amt,
                ShareAmt = item.pay_name_ext,
                Row = item.row,
                Pay_currency_info = item.pay_currency_info
            };
            listPayList.Add(pl);
        }
        RefundModel.PaidAmt = model?.paid_amt;
        RefundModel.CurrentPayListPage = 1;
        if (listPayList?.Count > 0)
        {
            // Ceiling division. For example, 12 lines at a page size of 5 give (12+4)/5 = 3 pages,
            // and the pager shows because 12 > 5.
            RefundModel.TotalPayListPage = (listPayList.Count + RefundModel.PagePayListSize - 1) / RefundModel.PagePayListSize;
            RefundModel.PayList = new ObservableCollection<PayList>(listPayList?.Skip((RefundModel.CurrentPayListPage - 1) * RefundModel.PagePayListSize).Take(RefundModel.PagePayListSize));
            // The first row of page 1 is selected and stored as SelectPayListItem.
            PayList payList = RefundModel.PayList?.FirstOrDefault();
            if (payList != null)
            {
                payList.IsSelect = true;
                RefundModel.SelectPayListItem = payList;
            }
        }
        RefundModel.IsShowPayListPage = listPayList?.Count > RefundModel.PagePayListSize;
        SetDefaultPayDesc();
        // Focus returns to the amount box with its text selected, ready for the next amount.
        CurrentView.txt.Focus();
        CurrentView.txt.SelectAll();
    }

    private void SetDefaultPayDesc()
    {
        if (RefundModel.PayList == null || RefundModel.PayList.Count <= 0)
        {
            // Collapsed frees the grid's space, unlike the Hidden that LoadData uses when data is
            // missing.
            RefundModel.IsShowGridPayDetail = Visibility.Collapsed;
        }
        else
        {
            RefundModel.IsShowGridPayDetail = Visibility.Visible;
        }
    }

    /// <summary>
    /// 确认
    /// </summary>
    private void Enter()
    {
        // Closes the query panel and resends the stored order and line ids through Pay as operate
        // "102".
        RefundModel.IsShowQuery = false;
        Pay("", "", "102");
    }

    /// <summary>
    /// 更改支付对象上下页
    /// </summary>
    /// <param name="tag"></param>
    private void StartPayListPage(string tag)
    {
        switch (tag)
        {
            case "uppage":
                // "uppage" and "downpage" step one page, staying within 1 and TotalPayListPage.
                if (RefundModel.CurrentPayListPage > 1)
                {
                    RefundModel.CurrentPayListPage--;
                    PayListPage(RefundModel.CurrentPayListPage);
                }
                break;
            case "downpage":
                if (RefundModel.CurrentPayListPage < RefundModel.TotalPayListPage)
                {
                    RefundModel.CurrentPayListPage++;
                    PayListPage(RefundModel.CurrentPayListPage);
                }
                break;
            case "up":
                {
                    // "up" and "down" move the IsEdit marker to the line whose Row is one less or
                    // one more, matched as text. The page is computed as Row / 5 + 1 with a fixed
                    // 5; for example, row "7" gives page 2. Nothing moves if no line is marked or
                    // no neighbour exists.
                    PayList item2 = listPayList.Where((PayList x) => x.IsEdit).FirstOrDefault();
                    if (item2 == null)
                    {
                        break;
                    }
                    int result2 = 0;
                    int.TryParse(item2.Row, out result2);
                    PayList item3 = listPayList.Where((PayList x) => x.Row == (result2 - 1).ToString()).FirstOrDefault();
                    if (item3 != null)
                    {
                        item2.IsEdit = false;
                        item3.IsEdit = true;
                        RefundModel.EditName = item3.Pay_name;
                        int.TryParse(item3.Row, out result2);
                        if (result2 > 0)
                        {
                            int page2 = result2 / 5;
                            RefundModel.CurrentPayListPage = page2 + 1;
                            PayListPage(RefundModel.CurrentPayListPage);
                        }
                    }
                    break;
                }
            case "down":
            {
                PayList item = listPayList.Where((PayList x) => x.IsEdit).FirstOrDefault();
                if (item != null)
                {
                    int result = 0;
                    int.TryParse(item.Row, out result);
                    PayList item4 = listPayList.Where((PayList x) => x.Row == (result + 1).ToString()).FirstOrDefault();
                    if (item4 != null)
                    {
                        item.IsEdit = false;
                        item4.IsEdit = true;
                        RefundModel.EditName = item4.Pay_name;
                        int.TryParse(item4.Row, out result);
                        if (result > 0)
                        {
                            int page = result / 5;
                            RefundModel.CurrentPayListPage = page + 1;
                            PayListPage(RefundModel.CurrentPayListPage);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 支付对象分页
    /// </summary>
    /// <param name="page"></param>
    private void PayListPage(int page)
    {
        // A page outside 1 to TotalPayListPage only clamps CurrentPayListPage and returns without
        // changing the bound rows.
        if (page < 1)
        {
            RefundModel.CurrentPayListPage = 1;
            return;
        }
        if (page > RefundModel.TotalPayListPage)
        {
            RefundModel.CurrentPayListPage = RefundModel.TotalPayListPage;
            return;
        }
        IEnumerable<PayList> obj = listPayList?.Skip((page - 1) * RefundModel.PagePayListSize).Take(RefundModel.PagePayListSize);
        RefundModel.PayList = new ObservableCollection<PayList>(obj);
    }

    private PayType getIconByNo(string no)
    {
        // Maps pay_no to a PayType, which chooses the icon and, in GetPayWayDialogName, the
        // dialog. Both "50" and "50.1" map to Bank; any code not listed is Custom.
        return no switch
        {
            "05" => PayType.RMB,
            "40" => PayType.VIP,
            "20" => PayType.XDD,
            "21" => PayType.ZFB,
            "26" => PayType.WX,
            "24" => PayType.CNY,
            "25" => PayType.CUP,
            "50" => PayType.Bank,
            "50.1" => PayType.Bank,
            "60" => PayType.Gift,
            "70" => PayType.Check,
            "32" => PayType.VipM,
            "100" => PayType.Multicurrency,
            _ => PayType.Custom,
        };
    }

    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
    }

    /// <summary>
    /// Called with the dialog's parameters. A missing or blank scene becomes "0"; is_custom is
    /// stored as given and can be null.
    /// </summary>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        RefundModel.IsCustom = parameters.GetValue<string>("is_custom");
        RefundModel.Scene = parameters.GetValue<string>("scene");
        if (string.IsNullOrWhiteSpace(RefundModel.Scene))
        {
            RefundModel.Scene = "0";
        }
    }

    private void PayAfter(IDialogResult dr, PayWay pw, Action<IDialogResult> paySuccessCallback = null)
    {
        // A None result means the sub-dialog was dismissed, so nothing is sent.
        if (dr.Result == ButtonResult.None)
        {
            return;
        }
        Response<RefundPayDataModel> response = null;
        switch (pw.pay_no)
        {
            case "40":
            {
                // The VIP dialog returns a full response instead of a request. In it "~#" stands
                // for "&" and "`#" for "%", and these are restored before deserializing.
                string result = dr.Parameters.GetValue<string>("result");
                if (result != null)
                {
                    result = result.Replace("~#", "&").Replace("`#", "%");
                    response = JsonConvert.DeserializeObject<Response<RefundPayDataModel>>(result);
                }
                break;
            }
            case "100":
                response = MultiCurrencyPay(dr);
                break;
            default:
                response = CommonReturnPay(dr);
                break;
        }
        // A null response (declined confirmation or no result) changes nothing. The whole dialog
        // reloads only if the sub-dialog asked for it with isrefreshpaylist.
        if (response == null)
        {
            if (dr.Parameters.GetValue<bool>("isrefreshpaylist"))
            {
                LoadData();
            }
            return;
        }
        else if (response.Code == CodeType.Success)
        {
            if (paySuccessCallback != null)
            {
                // The callback from RefundPayInputFinishEvent is told of success with a null
                // argument before the list refreshes.
                paySuccessCallback(null);
            }
            RefreshPay(response.Data);
            decimal num = default(decimal);
            // A VIP payment that leaves nothing owed (dibs_amt "0.00" parses to 0) submits the
            // refund at once through Pay.
            if (pw.is_vip && decimal.TryParse(response.Data.dibs_amt, out num) && num <= decimal.Zero)
            {
                Pay();
                return;
            }
            // A finished reply prints and closes like PayFinish. There is no sign bill or business
            // voucher, and no ReturnPaySuccess notice is published.
            if (response.Data?.finished == "1")
            {
                ShowTip = false;
                Print print = containerExtension.Resolve<Print>();
                if (response.Data.open_cash_box == "1")
                {
                    if (GlobalClass.EnableSalePrint)
                    {
                        print.PrintReturnRetail(response.Data, true);
                    }
                    else
                    {
                        print.UsbOpenCashBox();
                    }
                }
                else
                {
                    print.PrintReturnRetail(response.Data);
                }
                string returndata = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(response), true);
                this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=" + returndata)));
                eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                return;
            }
        }
        else if (response != null && response.Code == CodeType.CashError)
        {
            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.label_order_saving_fail + "&message=" + response?.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
        }
        else if (response.Code == CodeType.ToPayPage || response.Code == CodeType.PaidError || response.Code == CodeType.BanlanceError)
        {
            // These codes go through ShowPayFail. Its reply is applied on success, and completes
            // through PayFinish when finished; otherwise its title, or the default failure title,
            // heads the error dialog.
            response = ShowPayFail(response);
            if (response != null && response.Code == CodeType.Success)
            {
                logger.Info("移动支付完成后，开始刷新支付列表");
                RefreshPay(response.Data);
                if (response.Data.finished == "1")
                {
                    PayFinish(response);
                }
            }
            else
            {
                string failTitle = ((response.Data == null || string.IsNullOrEmpty(response.Data.title)) ? Lang.label_pay_fail : response.Data.title);
                response.Message = response?.Message?.Replace("{!}", "");
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + failTitle + "&message=" + response.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
            }
        }
        else
        {
            string failTitle2 = ((response.Data == null || string.IsNullOrEmpty(response.Data.title)) ? Lang.label_pay_fail : response.Data.title);
            dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=fail&title=" + failTitle2 + "&message=" + response.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
        }
        // Reached after an unfinished success and after every error branch, so method selection is
        // reset for the next tender.
        AfterSelectPay();
    }
}
