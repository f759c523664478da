/*
 * Drives the receipt reprint screen, with every request going through the same Reprint call under
 * a different operate code. LoadData fills the order list with operate "300", and query replaces
 * the list using the typed text and card mode with operate "100". print fetches one order with
 * operate "200" and sends it to Print for the receipt and the cook ticket. jump checks the
 * order_query right, may ask for authorization, and then opens OrderInquiryDialog for the typed
 * text. Errors and notices are reported through ReprintModel.Msg rather than thrown.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views.Dialogs.OrderInquiry;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using System;
using System.Windows;
using Application = System.Windows.Application;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 小票重打
    /// </summary>
    public class ReprintViewModel : BaseViewModel, INavigationAware
    {

        // 初始化弹框服务
        private IDialogService dialogService;
        private IDataService dataService;
        public ICardDeviceService cardService;
        #region Prop
        /// <summary>
        /// 小票系统重打模型
        /// </summary>
        public ReprintModel ReprintModel { get; set; }
        #endregion

        #region Command
        /// <summary>
        /// 查询
        /// ReprintView 查询按钮单击命令事件
        /// </summary>
        public DelegateCommand QueryCommand { get; set; }

        /// <summary>
        /// 打印
        /// </summary>
        public DelegateCommand<object> PrintCommand { get; set; }

        /// <summary>
        /// 跳转
        /// </summary>
        public DelegateCommand JumpCommand { get; set; }
        #endregion
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="containerExtension"></param>
        public ReprintViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ReprintModel = new ReprintModel();
            QueryCommand = new DelegateCommand(query);
            PrintCommand = new DelegateCommand<object>(print);
            JumpCommand = new DelegateCommand(jump);
            this.dataService = containerExtension.Resolve<IDataService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();

            //快捷键初始化和修改赋值
            if (string.IsNullOrEmpty(QuickDic[QuickKeyDefined.ReprintView_OrderQuery]))
            {
                QuickDic[QuickKeyDefined.ReprintView_OrderQuery] = "F1";
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.ReprintView_OrderQuery, new QuickKey("F1", 90, "", false));
            }
            //初始化
            if (string.IsNullOrEmpty(QuickDic[QuickKeyDefined.ReprintView_PrintF1]))
            {
                QuickDic[QuickKeyDefined.ReprintView_PrintF1] = "F1";
                QuickKeyManager.Instance.UpdateKeyValue(QuickKeyDefined.ReprintView_PrintF1, new QuickKey("F1", 90, "", false));
            }
        }
        #region Function
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            // Only the token is sent here, while query adds the search text with "100" and print
            // adds an order id with "200".
            var req = new K.Model.Requests.ReprintModel() { token = GlobalClass.User.Token, operate = "300" };
            var result = dataService.Reprint(req);
            if (result.Code == CodeType.Success)
            {
                ReprintModel.MaxDateInfo = result.Data?.reprint_max_days_info;
                // Row counter starting at 1, used only to choose each row's key label.
                int i = 0;
                foreach (var item in result.Data?.orders)
                {
                    i++;
                    ReprintOrder order = new ReprintOrder();
                    order.Row = item.line_id;
                    order.OrderId = item.order_id;
                    order.Date = item.sale_time;
                    order.Amt = item.sum_amt;
                    order.VipNo = item.vip_phone;
                    // Labels cycle in groups of seven: rows 1, 8, 15 and so on show the configured
                    // PrintF1 key, and the other rows get a literal F2 to F7. For example, i = 9
                    // gives 9 % 7 = 2 and " F2", and i = 14 gives 0, which maps to " F7". With
                    // shortcuts off, only the button text remains.
                    if (i % 7 == 1)
                    {
                        order.KeyText = Lang.bt_reprint_ticket + " " + (IsOpenShortKey ? this.QuickDic[QuickKeyDefined.ReprintView_PrintF1] : "");
                    }
                    else
                    {
                        order.KeyText = Lang.bt_reprint_ticket + (IsOpenShortKey ? " F" + (i % 7 == 0 ? 7 : i % 7) : "");
                    }

                    // Rows are appended to whatever the list already holds, whereas query clears
                    // the list first.
                    ReprintModel.ReprintOrders.Add(order);
                }
                // The empty-list notice is set only on a successful reply, and a failed reply
                // shows the server message instead.
                if (ReprintModel.ReprintOrders.Count == 0)
                {
                    ReprintModel.Msg = Lang.tip_no_orders_today;
                }
            }
            else
            {
                ReprintModel.Msg = result?.Message;
            }
        }

        private void query()
        {

            // A blank search does nothing and keeps the current list and message.
            if (string.IsNullOrWhiteSpace(this.ReprintModel.Txt))
            {
                return;
            }
            // Reset before the request so that a JumpOrder state from an earlier search does not
            // carry over to this one.
            this.ReprintModel.IsJump = false;

            var req = new K.Model.Requests.ReprintModel() { token = GlobalClass.User.Token, operate = "100", code = ReprintModel.Txt, card_mode = ReprintModel.CardMode, status = "1" };
            var result = dataService.Reprint(req);
            // The request runs on the calling thread, and only the list and message updates are
            // marshalled to the UI dispatcher; Invoke waits until they finish.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Cleared before the result is checked, so a failed or redirected search leaves an
                // empty list beside its message.
                ReprintModel.ReprintOrders.Clear();
                if (result.Code == CodeType.Success)
                {
                    int i = 0;
                    foreach (var item in result.Data?.orders)
                    {
                        i++;
                        ReprintOrder order = new ReprintOrder();
                        order.Row = item.line_id;
                        order.OrderId = item.order_id;
                        order.Date = item.sale_time;
                        order.Amt = item.sum_amt;
                        order.VipNo = item.vip_phone;
                        if (i % 7 == 1)
                        {
                            order.KeyText = Lang.bt_reprint_ticket + " " + (IsOpenShortKey ? this.QuickDic[QuickKeyDefined.ReprintView_PrintF1] : "");
                        }
                        else
                        {
                            order.KeyText = Lang.bt_reprint_ticket + (IsOpenShortKey ? " F" + (i % 7 == 0 ? 7 : i % 7) : "");
                        }

                        ReprintModel.ReprintOrders.Add(order);
                    }
                }
                else if(result.Code == CodeType.JumpOrder)
                {
                    this.ReprintModel.Msg = result?.Message;
                    this.ReprintModel.IsJump = true;
                }
                else
                {
                    this.ReprintModel.Msg = result?.Message;
                }
            }));
        }

        private void print(object obj)
        {
            // Any parameter that is not a ReprintOrder is ignored, and a failed lookup shows
            // nothing.
            if (obj is ReprintOrder ro)
            {
                var req = new K.Model.Requests.ReprintModel() { token = GlobalClass.User.Token, operate = "200", code = ro.OrderId, status = "1" };
                var result = dataService.Reprint(req);
                if (result.Code == CodeType.Success)
                {
                    var order = result.Data?.order;
                    // A Print instance is resolved for each call; it prints the receipt first and
                    // then the cook ticket taken from the same order.
                    var p = containerExtension.Resolve<Print>();
                    p.Reprint(order);
                    p.PrintCook(order.cook_print);
                    eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog");
                }
            }
        }
        /// <summary>
        /// 跳转到订单查询界面
        /// </summary>
        private void jump()
        {
            // The tips dialog is closed before the rights check, so it closes even when the jump
            // is refused.
            this.eventAggregator.GetEvent<CloseViewEvent>().Publish("TipsDialog");

            // flag is set inside the authorization callback and read right after ShowDialog
            // returns, so an authorizer's Yes counts only if that callback has already run by
            // then.
            var flag = false;
            // Operate "0" means the user lacks the order_query right and needs an authorizer; a
            // failed lookup stops the jump, and any other value lets it go ahead.
            var result = dataService.GetUserPower(GlobalClass.User.Token, "order_query");
            if (result == null || result.Code != CodeType.Success)
            {
                this.ReprintModel.Msg = result?.Message;
                return;
            }
            if (result?.Data?.operate == "0")
            {
                this.dialogService.ShowDialog("AuthorizeDialog",
                                                  new DialogParameters($"type=order_query&value=&name={result?.Data?.auth_name}"),
                                                  drs => { if (drs.Result == ButtonResult.Yes) { flag = true; } });
            }
            else
            {
                flag = true;
            }
            if (flag)
            {
                // The search text goes in as the order id, and the main window is reactivated once
                // the inquiry dialog closes.
                this.dialogService.ShowDialog(nameof(OrderInquiryDialog),
                                                  new DialogParameters($"orderid={ReprintModel.Txt}&fast=true"),
                                                  dr =>
                                                  {
                                                      Application.Current.MainWindow.Activate();
                                                  });
            }
        }
        /// <summary>
        /// 显示底部横向菜单
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Both parameters are optional strings; a missing or unparsable value leaves the
            // current width or margin as it is, and the margin is applied to the left side only.
            if (double.TryParse(navigationContext.Parameters.GetValue<string>("btnwidth"), out double width))
                this.ReprintModel.BtnCloseWidth = width;
            if (double.TryParse(navigationContext.Parameters.GetValue<string>("btnmargin"), out double margin))
                this.ReprintModel.BtnCloseMargin = new Thickness(margin, 0, 0, 0);
        }

        #endregion
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
