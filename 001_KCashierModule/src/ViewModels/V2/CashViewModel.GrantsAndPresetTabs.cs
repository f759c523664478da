/*
 * Supplies cashier-screen helpers for several jobs: building goods summaries from the server cart,
 * member billing and card-opening dialogs, permission checks, app reset, input focus, and the
 * preset-goods tab panel. Most server lookups go through dataService with the logged-in user's
 * token, and failures are reported through SetTopTips or a TipsDialog. The permission helpers
 * return a model or bool that callers use to gate an action. Preset-panel state lives in
 * DataModel. InitPreData sets the display flags and loads the tabs. SelectTabItemMethod and
 * SelectEndTabItemMethod then change the current tab or second-level tab, reset paging to page 1
 * and reload the goods for that pair of tab numbers.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.Views.Dialogs.Vip;
using K.CashierModule.Views.V2;
using K.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Nfc;
using Mapster;
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Contexts;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Threading;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridRow = System.Windows.Controls.DataGridRow;
using Environment = System.Environment;
using IPEndPoint = System.Net.IPEndPoint;
using PrintDataModel = K.Model.Responses.PrintDataModel;
using ResetEvent = K.Core.Events.ResetEvent;
using TabDataModel = K.CashierModule.Models.TabDataModel;
using Task = System.Threading.Tasks.Task;
using Timer = System.Timers.Timer;
using Visibility = System.Windows.Visibility;
namespace K.CashierModule.ViewModels.V2 {
    public partial class CashViewModel : BaseViewModel, INavigationAware {
        /// <summary>
        /// Fetches the cart and flattens it into comma-joined strings, one entry per cart line in
        /// the same order, so entry i of ItemNo matches entry i of ItemName, SaleQty and SalePrice.
        /// Quantities and prices pass through Math.Abs, so a line with Qty -2 and Price -5.5 is
        /// sent as 2 and 5.5. On a failed call or an empty cart, the model is returned with these
        /// fields left unset.
        /// </summary>
        private UnionRequestModel GetUnionPayGoodsInfo() {
            UnionRequestModel model = new UnionRequestModel();
            Response<List<OrderCartListModel>> info1 = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (info1 != null && info1.Code == CodeType.Success && info1 != null) {
                if (info1.Data?.Count > 0) {
                    model.ItemNo = string.Join(",", info1.Data.Select(p => p.Code));
                    model.ItemName = string.Join(",", info1.Data.Select(p => p.Name));
                    model.SaleQty = string.Join(",", info1.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Qty))));
                    model.SalePrice = string.Join(",", info1.Data.Select(p => Math.Abs(Convert.ToDecimal(p.Price))));
                }
            }
            return model;
        }
        /// <summary>
        /// Makes the same cart call but returns one NfcGoodsInfo per cart line, with Qty and Price
        /// copied as they are and no absolute value taken. A failed call or an empty cart gives an
        /// empty list, not null.
        /// </summary>
        private List<NfcGoodsInfo> GetGoodsInfo() {
            List<NfcGoodsInfo> infoList = new List<NfcGoodsInfo>();
            Response<List<OrderCartListModel>> info1 = dataService.GetUnionPayCashInfo(GlobalClass.User.Token);
            if (info1 != null && info1.Code == CodeType.Success && info1 != null) {
                if (info1.Data?.Count > 0) {
                    foreach (OrderCartListModel orderCartListModel in info1?.Data) {
                        infoList.Add(new NfcGoodsInfo() {
                            Title = orderCartListModel.Name,
                            Price = orderCartListModel.Price,
                            OutGoodsId = orderCartListModel.Code,
                            Quantity = orderCartListModel.Qty
                        });
                    }
                }
            }
            return infoList;
        }
        /// <summary>
        /// Acts only when config is_vip_pay_first is "1". The first dialog collects a query text
        /// and an operation. On Yes, these are forwarded as code and operate to QueryVipView, along
        /// with BtnVipWidth formatted to two decimals (300 becomes "300.00").
        /// </summary>
        private void InitVipBilling() {
            logger?.Info("会员开单：" + GlobalClass.Config.is_vip_pay_first);
            if (GlobalClass.Config.is_vip_pay_first == "1") {
                dialogService.ShowDialog(
                    nameof(QueryVIPSmallView),
                    new DialogParameters($"title=" + Lang.label_member_consumption_statement + "&type=" + ShowPageType.VipBilling),
                    dr => {
                        if (dr.Result == ButtonResult.Yes) {
                            string queryTxt = dr.Parameters.GetValue<string>("queryTxt");
                            string operate = dr.Parameters.GetValue<string>("operate");
                            dialogService.ShowDialog(
                                nameof(QueryVipView),
                                new DialogParameters("code=" + queryTxt + "&operate=" + operate + "&btnwidth=" + BtnVipWidth.ToString("F2")),
                                dr1 => { }
                            );
                        }
                        // Runs for every result of the first dialog, including cancel, so the
                        // query input regains focus either way.
                        SetTextFocus();
                    });
            }
        }
        /// <summary>
        /// Asks the server whether the cart can be exchanged for credits. Success returns the
        /// server data. OnNoPower opens AuthorizeDialog, and on Yes the whole check runs again
        /// recursively. Because that result is assigned inside the callback, it is returned only if
        /// the callback runs before this method returns. NotSelectableGoods shows a warning with
        /// the response's items and refreshes the cart. Any other outcome, including a null
        /// response, shows a failure tip. Every path other than success returns null.
        /// </summary>
        private ExchangeInfoModel CheckExchangeItem() {
            ExchangeInfoModel exchangeInfo = null;
            Response<ExchangeInfoModel> info = dataService.GetExchangeInfo(GlobalClass.User.Token);
            if (info != null && info.Code == CodeType.Success) {
                exchangeInfo = info.Data;
            } else if (info != null && info.Code == CodeType.OnNoPower) {
                string funName = Lang.bt_credits_exchange;
                string type = "vip_buy";
                string value = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=" + value + "&name=" + funName), (drs) => {
                    if (drs.Result == ButtonResult.Yes) {
                        exchangeInfo = CheckExchangeItem();
                    }
                });
            } else if (info != null && info.Code == CodeType.NotSelectableGoods) {
                string title = "";
                string itemlist = "";
                if (info.Data != null) {
                    title = info.Data.Title;
                    // Casts Data to ExchangeMsgModel to reach its Items. The list is serialized to
                    // JSON and passed through ReplaceOrRestoreExceptionString before being placed
                    // into the dialog parameter string.
                    itemlist = JsonConvert.SerializeObject(((ExchangeMsgModel)info.Data)?.Items);
                    itemlist = CommHelper.ReplaceOrRestoreExceptionString(itemlist, true);
                }
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=" + IconTypes.warn + "&title=" + title + "&message=" + info.Message + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc&itemlist=" + itemlist));
                RefreshCart();
            } else {
                // Uses the localized fallback text when the response is null or carries no
                // message.
                string tips = string.IsNullOrEmpty(info?.Message) ? Lang.tip_credits_exchange_cannot_support_this_operation : info?.Message;
                dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=" + IconTypes.fail + "&message=" + tips + "&text=" + Lang.bt_understand + "&EnterKeyText=Esc"));
            }
            return exchangeInfo;
        }
        /// <summary>
        /// A PosVipType of "1" selects the Renronia card-opening dialog; any other value uses the
        /// standard one.
        /// </summary>
        private void ShowVipCardPage() {
            if (GlobalClass.PosVipType == "1") {
                dialogService.ShowDialog(nameof(VipCardOpenRenroniaView), new DialogParameters("showdialogtype=" + ShowPageType.VipCardOpenRenronia), dr => { });
            } else {
                dialogService.ShowDialog(nameof(VipCardOpenView), null, dr => { });
            }
        }
        /// <summary>
        /// Looks up whether the current user may perform operate_type. On success it returns the
        /// response data, which can itself be null. On any other code, or a null response, it shows
        /// the server message as a top notice and returns null.
        /// </summary>
        private UserPowerModel GetUserPowerAuthority(string operate_type) {
            UserPowerModel data = null;
            Response<UserPowerModel> reason = dataService.GetUserPower(GlobalClass.User.Token, operate_type);
            if (reason != null && reason.Code == CodeType.Success) {
                data = reason?.Data;
            } else {
                SetTopTips(IconTypes.fail, reason?.Message);
            }
            return data;
        }
        /// <summary>
        /// Returns true straight away when the power lookup succeeds with an operate other than "0".
        /// For "0" the result is true only if AuthorizeDialog's callback reports Yes before this
        /// method returns. A failed lookup gives null data, which counts as refused here;
        /// GetUserPowerAuthority has already shown the failure notice.
        /// </summary>
        private bool CheckFunctionGrant(string name, string type) {
            bool flag = false;
            UserPowerModel data = GetUserPowerAuthority(type);
            if (data?.operate == "0") {
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=&name=" + data?.auth_name), (drs) => {
                    if (drs.Result == ButtonResult.Yes) {
                        flag = true;
                    }
                });
            } else {
                // Non-null data with any operate other than "0" grants permission at once, without
                // a dialog.
                flag = data != null;
            }
            return flag;
        }
        /// <summary>
        /// Posts the InfoDialog to the application dispatcher with BeginInvoke at Render priority.
        /// It can therefore be called from any thread and returns without waiting for the notice to
        /// appear. It uses Show rather than ShowDialog.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg = "") {
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() => {
                dialogService.Show("InfoDialog", new DialogParameters("icontype=" + iconType + "&message=" + msg));
            }), System.Windows.Threading.DispatcherPriority.Render);
        }
        /// <summary>
        /// Runs synchronously on the view's dispatcher. It marks a restart, kills the km_readcard
        /// process, hides the practice window when in practice mode, and clears the practice
        /// setting unless isPractice is true. It then closes devices and publishes ResetEvent with
        /// the user, so subscribers reset before quick keys and member info are refreshed.
        /// isResetApp is set last.
        /// </summary>
        private void Reset(string user = "", bool isPractice = false) {
            CurrentView.Dispatcher.Invoke(() => {
                GlobalClass.IsReStart = true;
                CommHelper.KillProcess("km_readcard");
                if (ResoucesHelper.IsPracticeModel()) {
                    K.Controls.Controls.Helper.PracticeWinHelper.Instance.SetWindowVisible(false);
                }
                if (!isPractice) {
                    ResoucesHelper.SetPracticeVal("False");
                }
                this.containerExtension.Resolve<DeviceHelper>().CloseDevice();
                eventAggregator.GetEvent<ResetEvent>().Publish(user);
                GC.Collect();
                // An empty user turns sale printing back on; a named user leaves EnableSalePrint
                // as it was.
                if (string.IsNullOrEmpty(user)) {
                    GlobalClass.EnableSalePrint = true;               
                }
                UpdateQuickKey();
                UpdateVipInfo();
                isResetApp = true;
            });
        }
        /// <summary>
        /// Returns false in every case.
        /// </summary>
        public bool IsItemQueryMode() {
            return false;
        }
        //设置CurrentView.txtQuery文本框聚焦
        private bool SetTextFocus() {
            bool ret = false;
            // Focuses the view first, then the text box when the key query panel is hidden, or the
            // key control when it is shown. The method returns false in every case.
            CurrentView.Focus();
            if (!DataModel.ShowKeyQuery) {
                CurrentView.txtQuery.Focus();
            } else {
                CurrentView.keycontrol.FocusEx();
            }
            return ret;
        }
        /// <summary>
        /// Clears only the key control, and only while it is shown; txtQuery is left untouched.
        /// </summary>
        private void ClearText() {
            if (DataModel.ShowKeyQuery) {
                CurrentView.keycontrol.FocusAndClear();
            }
        }
        /// <summary>
        /// In practice mode, publishes ChangePracticeEvent. When Is_Show_Practice_Title is "1", it
        /// also shows a warning listing two localized tips, passed as a JSON array in itemlist.
        /// </summary>
        private void ShowPracticeTipModel() {
            if (ResoucesHelper.IsPracticeModel()) {
                eventAggregator.GetEvent<ChangePracticeEvent>().Publish();
                if (GlobalClass.Is_Show_Practice_Title == "1") {
                    List<string> tiplist = new List<string>();
                    tiplist.Add(Lang.tip_do_not_cash_register_only_practice);
                    tiplist.Add(Lang.tip_to_practice);
                    dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=" + IconTypes.warn + "&title=" + Lang.label_only_practice_no_cash_register + "&itemlist=" + JsonConvert.SerializeObject(tiplist) + "&text=" + Lang.label_practice_cash_register + "&EnterKeyText=Esc"),
                    (dr) => {
                    });
                }
            }
        }
        /// <summary>
        /// Pre-pack mode hides fast pay regardless of IsVipFastPay.
        /// </summary>
        private void ShowVipFastPay() {
            if (GlobalClass.IsPrePackType) {
                DataModel.IsShowVipFastPay = Visibility.Collapsed;
                return;
            }
            if (GlobalClass.IsVipFastPay) {
                DataModel.IsShowVipFastPay = Visibility.Visible;
                string VipFastpayX = K.Controls.Controls.Helper.ConfigHelper.ReadValue("VipFastpayX");
                string VipFastpayY = K.Controls.Controls.Helper.ConfigHelper.ReadValue("VipFastpayY");
                // The position is applied only when both config values parse as doubles; otherwise
                // DataModel keeps its previous coordinates.
                if (double.TryParse(VipFastpayX, out double _x) && double.TryParse(VipFastpayY, out double _y)) {
                    DataModel.VipFastpayX = _x;
                    DataModel.VipFastpayY = _y;
                }
            } else {
                DataModel.IsShowVipFastPay = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Picks a button width from the primary screen width. Above 1440 gives 400, exactly 800
        /// gives 250, and anything else gives 300. For example, 1920 gives 400, 1366 gives 300 and
        /// 800 gives 250.
        /// </summary>
        private double ComputeBtnWidthMehtod() {
            double width = 300;
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            if (screenWidth > 1440) {
                width = 400;
            } else if (screenWidth == 800) {
                width = 250;
            } else if (screenWidth <= 1440) {
                width = 300;
            }
            return width;
        }
        /// <summary>
        /// Returns false without a notice when no workplace hotkeys are loaded. Otherwise it maps
        /// _key through WorkplaceMap to a hotkey number and takes the first match across the
        /// groups' Children.
        /// </summary>
        private bool CheckWorkHotkeyMethod(string _key) {
            bool result = false;
            if (GlobalClass.WorkhotkeyListData == null) { return result; }

            string _workKey = QuickKeyManager.Instance.WorkplaceMap[_key];
            HotKeyInfo hotkeyResModel = new HotKeyInfo();
            foreach (var item in GlobalClass.WorkhotkeyListData) {
                hotkeyResModel = item.Children.FirstOrDefault(p => p.No == _workKey);
                if (hotkeyResModel != null) {
                    break;
                }
            }
            // True only when a match was found and its Is_open is "1". Otherwise the notice shows
            // the match's Not_open_msg, which is null when nothing matched.
            if (hotkeyResModel?.Is_open == "1") {
                result = true;
            } else {
                SetTopTips(IconTypes.fail, hotkeyResModel?.Not_open_msg);
            }
            return result;
        }

        private void SetWeek() {
            // Formats the day name in the zh-CN culture so the case labels below match whatever
            // the machine's culture is, then maps it to the localized label.
            string dayOfWeek = DateHelper.Instance().GetDt().ToString("dddd", new CultureInfo("zh-CN"));
            switch (dayOfWeek) {
                case "星期一": {
                        DataModel.CurrentWeek = Lang.label_monday;
                        break;
                    }
                case "星期二": {
                        DataModel.CurrentWeek = Lang.label_tuesday;
                        break;
                    }
                case "星期三": {
                        DataModel.CurrentWeek = Lang.label_wednesday;
                        break;
                    }
                case "星期四": {
                        DataModel.CurrentWeek = Lang.label_thursday;
                        break;
                    }
                case "星期五": {
                        DataModel.CurrentWeek = Lang.label_friday;
                        break;
                    }
                case "星期六": {
                        DataModel.CurrentWeek = Lang.label_saturday;
                        break;
                    }
                case "星期日": {
                        DataModel.CurrentWeek = Lang.label_sunday;
                        break;
                    }
            }
        }
        /// <summary>
        /// Without preset items, this only clears IsSmallResolution. Otherwise the order matters.
        /// The flags come first because JudgePreGoodsRow reads ShowPreImg and ShowEndTabList. Tabs
        /// are loaded before IsSmallResolution, which reads TabList. Second-level tabs come before
        /// goods, which use CurrentEndTabItem.
        /// </summary>
        private void InitPreData() {
            if (!GlobalClass.HasPreItem) {
                DataModel.IsSmallResolution = false;
                return;
            }
            DataModel.ShowPreImg = GlobalClass.Setting.is_show_item_image == "1";
            DataModel.IsSmallFont = GlobalClass.Setting.is_show_small_font == "1";
            DataModel.ShowEndTabList = GlobalClass.Config.is_preset_item_secondary == "1";
            DataModel.ShowPreImg_RowStr = JudgePreGoodsRow();
            CalculatePrePanelWidth();
            RefreshTabListData();
            // True when there are tabs and label_column parses above 3, or when the screen is at
            // most 1440 wide. A 1920 screen with tabs and 4 columns gives true; the same screen
            // with 3 columns gives false.
            DataModel.IsSmallResolution = ((DataModel.TabList?.Count > 0) && int.TryParse(GlobalClass.Config.label_column, out int columnNum) && columnNum > 3) || (SystemParameters.PrimaryScreenWidth <= 1440);
            if (DataModel.ShowEndTabList) {
                RefreshEndTabListData(DataModel.CurrentTabItem?.TabNo);
            }
            DataModel.CurrentPage_PreGoods = 1;
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
        }
        /// <summary>
        /// Returns "2" for images without second-level tabs, "1" for images with them, and "0" when
        /// images are off.
        /// </summary>
        private string JudgePreGoodsRow() {
            string result = "0";
            if (DataModel.ShowPreImg && !DataModel.ShowEndTabList) {
                result = "2";
            } else if (DataModel.ShowPreImg && DataModel.ShowEndTabList) {
                result = "1";
            } else {
                result = "0";
            }
            return result;
        }
        /// <summary>
        /// Acts as a toggle: it opens the preset-goods keyboard while key query is hidden and exits
        /// it otherwise.
        /// </summary>
        private void PreImgClickMethod() {
            if (!DataModel.ShowKeyQuery) {
                ShowPreGoodsKeybard();
            } else {
                ExitPreQueryMethod();
            }
        }
        /// <summary>
        /// Leaves key query mode and clears the all-tab check. For a non-null item, it records the
        /// item's index in TabList, reloads second-level tabs when they are shown, and loads page 1
        /// of the goods. A null item clears both goods lists and hides paging.
        /// </summary>
        private void SelectTabItemMethod(TabDataModel item) {
            if (DataModel.ShowKeyQuery) {
                DataModel.ShowKeyQuery = false;
            }
            DataModel.IsTabAllCheck = false;
            DataModel.CurrentTabItem = item;
            if (DataModel.CurrentTabItem != null) {
                bool AIFlag = DataModel.CurrentTabItem.TabNo == AITabNo;
                DataModel.CurrentTabIndex = DataModel.TabList.IndexOf(DataModel.CurrentTabItem);
                if (DataModel.ShowEndTabList) {
                    RefreshEndTabListData(DataModel.CurrentTabItem?.TabNo);
                }
                DataModel.CurrentPage_PreGoods = 1;
                RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
            } else {
                DataModel.PreGoodsList?.Clear();
                DataModel.PreGoodsAIList?.Clear();
                DataModel.ShowPage = false;
            }
            // Refocuses only when txtQuery lacks focus, so typing already in the box is not
            // disturbed.
            if (!CurrentView.txtQuery.IsFocused) {
                SetTextFocus();
            }
        }
        private void AllTabListSelectMethod(TabDataModel item) {
            DataModel.IsTabAllCheck = false;
            DataModel.CurrentTabItem = item;
            if (DataModel.CurrentTabItem != null) {
                // Scrolls the tab strip so the chosen tab is visible, then reuses
                // SelectTabItemMethod for the data reload.
                CurrentView.tabList?.ScrollIntoView(DataModel.CurrentTabItem);
            }
            SelectTabItemMethod(DataModel.CurrentTabItem);
        }
        private void SelectEndTabItemMethod(TabDataModel item) {
            if (DataModel.ShowKeyQuery) {
                DataModel.ShowKeyQuery = false;
                // Leaving key query mode restores the top-level tab from CurrentTabIndex. This
                // depends on that index still being a valid position in TabList.
                DataModel.CurrentTabItem = DataModel.TabList[DataModel.CurrentTabIndex];
            }
            DataModel.CurrentEndTabItem = item;
            if (DataModel.EndTabList?.Count > 0) {
                // IndexOf gives -1 when the item is null or not in EndTabList.
                DataModel.CurrentEndTabIndex = DataModel.EndTabList.IndexOf(DataModel.CurrentEndTabItem);
            }
            DataModel.CurrentPage_PreGoods = 1;
            RefreshCurrentTabGoodsData(DataModel.CurrentTabItem?.TabNo, DataModel.CurrentEndTabItem?.TabNo);
            if (!CurrentView.txtQuery.IsFocused) {
                SetTextFocus();
            }
        }
    }
}
