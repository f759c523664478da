/*
 * Drives a dialog for changing one cart line: it sizes and places its tab strip and row marker,
 * chooses the first tab from the model's OpenType, and enables tabs by business type and
 * salesperson state. Loaded takes the view model from DataContext and stores it in vm, which every
 * later handler and quick-key action uses. loadAction registers quick-key actions that OnKeyDown
 * later runs through QuickKeyManager. The delete and give actions send an OperateModel through the
 * view model's data service, publish a cart refresh on success, and on an authorization reply open
 * AuthorizeDialog and rerun themselves when it returns Yes.
 */
using J.Core.Events;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// 功能描述    : 修改单品界面
    /// </summary>
    public partial class ModifySaleItemView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded when DataContext is a ModifySaleItemViewModel; it stays
        /// null until then.
        /// </summary>
        private ModifySaleItemViewModel vm;
        private IEventAggregator eventAggregator;
        public ModifySaleItemView()
        {
            InitializeComponent();

            // Unloaded calls UnLoadData only when Loaded has already stored a view model, so a
            // view never loaded skips it.
            this.Unloaded += (o, e) =>
            {
                if (vm != null)
                {
                    vm.UnLoadData();
                }
            };
        }

        /// <summary>
        /// QuickKeyManager looks up an action by this view's type and the integer key code; when it
        /// reports a match the key is marked handled, and the base handler still runs afterwards.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
                e.Handled = true;

            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Looks up the tab template's HeaderPanel part and zeroes its margin; if the template
            // has no part by that name the step is skipped.
            K.Controls.Controls.AutoControl.Apply(this.grid);
            var header = tab.Template.FindName("HeaderPanel", tab) as FrameworkElement;
            if (header != null)
                header.Margin = new Thickness(0, 0, 0, 0);

            if (DataContext is ModifySaleItemViewModel)
            {
                vm = (ModifySaleItemViewModel)DataContext;
                vm.IsOpenShortKey = K.Core.Common.GlobalClass.IsOpenShortKey;
                vm.IsOpenVirtualKeyboard= K.Core.Common.GlobalClass.IsOpenVirtualKeyboard;
                // Starts the marker height at one seventh of the panel height; CalcRow just below
                // replaces it with the configured row height.
                var itemHeight = (double)sp.ActualHeight / 7;
                bd.Height = itemHeight;
                CalcRow();

                // Before layout the tab has no height yet, so resizing is skipped. With
                // ActualHeight 700 and seven items, (700 - 240) / 5 = 92: tabnumber and
                // tabExchange get 132, tabdelete and tabsale 112, and the other three 92.
                if(tab.ActualHeight > 0)
                {
                    var tabitemHeight = ((double)tab.ActualHeight - 120-60-60) / (tab.Items.Count- 2);
                    tabnumber.Height = tabitemHeight + 40;
                    tabdelete.Height = tabitemHeight + 20;
                    tabupdateprice.Height = tabitemHeight;
                    tabdis.Height = tabitemHeight;
                    tabgive.Height = tabitemHeight;
                    tabsale.Height = tabitemHeight+20;
                    tabExchange.Height = tabitemHeight + 40;
                }

                // The image panel is shown only when the line has a non-empty SalesNo.
                if (string.IsNullOrEmpty(vm.ModifySaleItemModel.Item.SalesNo))
                {
                    spimage.Visibility = Visibility.Collapsed;
                }
                else
                {
                    spimage.Visibility = Visibility.Visible;
                }

                // OpenType decides which tab is selected first; both "p" and "a" select the price
                // tab, "y" also builds the salesperson view at once, and any other value leaves
                // the selection as it is.
                switch (vm.ModifySaleItemModel.OpenType)
                {
                    case "q":
                        tabnumber.IsSelected = true;
                        break;
                    case "i":
                        tabdelete.IsSelected = true;
                        break;
                    case "g":
                        tabgive.IsSelected = true;
                        break;
                    case "p":
                        tabupdateprice.IsSelected = true;
                        break;
                    case "o":
                        tabdis.IsSelected = true;
                        break;
                    case "y":
                        tabsale.IsSelected = true;
                        ShowSaleView();
                        break;
                    case "d":
                        tabExchange.IsSelected = true;
                        break;
                    case "a":
                        tabupdateprice.IsSelected = true;
                        break;
                    default:
                        break;
                }
            }

            // Decides which tabs are enabled. Inventory pages disable five tabs and do not touch
            // quantity and delete. A required but unbound salesperson disables all seven.
            // Otherwise all seven are enabled. The pre-pack check after this disables give,
            // salesperson and exchange in every case.
            if (K.Core.Common.GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                tabupdateprice.IsEnabled = false;
                tabdis.IsEnabled = false;
                tabsale.IsEnabled = false;
                tabExchange.IsEnabled = false;
                tabgive.IsEnabled = false;
            }
            else if (vm.ModifySaleItemModel.IsMastInputSaleman && !vm.ModifySaleItemModel.IsBindSala)
            {
                tabnumber.IsEnabled = false;
                tabupdateprice.IsEnabled = false;
                tabdelete.IsEnabled = false;
                tabdis.IsEnabled = false;
                tabsale.IsEnabled = false;
                tabExchange.IsEnabled = false;
                tabgive.IsEnabled = false;
            }
            else
            {
                tabnumber.IsEnabled = true;
                tabupdateprice.IsEnabled = true;
                tabdis.IsEnabled = true;
                tabsale.IsEnabled = true;
                tabExchange.IsEnabled = true;
                tabgive.IsEnabled = true;
                tabdelete.IsEnabled = true;
            }

            if (GlobalClass.IsPrePackType)
            {
                tabgive.IsEnabled = false;
                tabsale.IsEnabled = false;
                tabExchange.IsEnabled = false;
            }

            loadAction();
            // Runs last so that the width sums read ActualWidth values measured during layout.
            UpdateControls();
        }

        private void UpdateControls()
        {
            // Each background is as wide as the sum of the elements it sits behind; the discount
            // background adds 3 extra units.
            orgback.Width = currencyOrgprice.ActualWidth + orgprice.ActualWidth;
            disback.Width = bdOperateFlag.ActualWidth + youhui.ActualWidth + promoteamt.ActualWidth + 3;
            spQtyUnit.Width = qty.ActualWidth + unit.ActualWidth;
        }

        /// <summary>
        /// Each quick-key action applies the same gates as its tab: it returns when the tab is
        /// disabled, the page is Inventory, or IsDisableBtn is set. Exchange-type lines get the
        /// exchange tip instead of the action.
        /// </summary>
        private void loadAction()
        {
            // Passes null sender and args, so the close action goes through the same salesperson
            // check as the close button.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_Close, () => { ButtonUserControl_Click(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_UpdateNumber, () => {
                if (!tabnumber.IsEnabled)
                    return;
                if (IsExchangeItem())
                {
                    vm?.ShowExchangeTips("");
                    return;
                }
                tabnumber.IsSelected = true; });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_DelItem, () => {
                if (!tabdelete.IsEnabled)
                    return;
                Delete(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_GiveItem, () => {
                if (!tabgive.IsEnabled)
                    return;
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    return;
                if (vm?.ModifySaleItemModel?.IsDisableBtn == true)
                    return;
                if (!IsExchangeItem())
                    Give();
                else
                {
                    vm?.ShowExchangeTips("");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_UpdatePrice, () => { if (!tabupdateprice.IsEnabled)
                    return;
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    return;
                if (vm?.ModifySaleItemModel?.IsDisableBtn == true)
                    return;
                if (!IsExchangeItem())
                    tabupdateprice.IsSelected = true;
                else
                {
                    vm?.ShowExchangeTips("");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_Dis, () => {
                if (!tabdis.IsEnabled)
                    return;
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    return;
                if (vm?.ModifySaleItemModel?.IsDisableBtn == true)
                    return;
                if (!IsExchangeItem())
                    tabdis.IsSelected = true;
                else
                {
                    vm?.ShowExchangeTips("");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_SaleMan, () => {
                if (!tabsale.IsEnabled)
                    return;
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    return;
                if (vm?.ModifySaleItemModel?.IsDisableBtn == true)
                    return;
                if (!IsExchangeItem())
                    tabsale.IsSelected = true;
                else
                {
                    vm?.ShowExchangeTips("");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifySaleItemView_Exchange, () => { 
                if (!tabExchange.IsEnabled)
                    return;

                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    return;
                if (vm?.ModifySaleItemModel?.IsDisableBtn == true)
                    return;
                // Selects the exchange tab only when it is not already selected and the view
                // model's CheckExchangeItem agrees.
                if (!tabExchange.IsSelected && vm.CheckExchangeItem())
                {
                    tabExchange.IsSelected = true;
                }
            });
        }

        /// <summary>
        /// Moves the marker bd over the selected cart row. With panel height 660 and Item_rows
        /// "10", itemHeight = 600 / 10 = 60; for Row 3, y = 240 and Top = 180, which is Row times
        /// itemHeight. int.Parse throws if Item_rows is not numeric.
        /// </summary>
        private void CalcRow()
        {
            if (DataContext is ModifySaleItemViewModel)
            {
                ModifySaleItemViewModel vm = (ModifySaleItemViewModel)DataContext;
                int rowsTotal = int.Parse(GlobalClass.Config.Item_rows);

                var itemHeight = (double)(sp.ActualHeight  - 60) / rowsTotal;
                var y = itemHeight * (vm.ModifySaleItemModel.Row+1);
                bd.Margin = new Thickness() { Top = y - itemHeight, Right = -20 };
                bd.Height = itemHeight;
            }
        }

        /// <summary>
        /// Yields false when vm is null, because the lifted comparison of null with Exchange is
        /// false.
        /// </summary>
        private bool IsExchangeItem()
        {
            return vm?.ModifySaleItemModel.Item.SaleOperatorType == EnumSaleOperatorType.Exchange;
        }

        /// <summary>
        /// Closing is blocked while a required salesperson is not yet bound; CheckSalaman then
        /// shows the tip in the salesperson view.
        /// </summary>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckSalaman())
                return;
            vm.Close();
        }

        /// <summary>
        /// Marks the mouse-up handled when the salesperson check fails, when the line is an
        /// exchange item, or when the quantity tab is already selected.
        /// </summary>
        private void tabItemQty_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }

            vm.logger.Info("*************触发改数量 事件*************");
            if (IsExchangeItem())
            {
                vm?.ShowExchangeTips("");
                e.Handled = true;
            }

            if (tabnumber.IsSelected == true)
                e.Handled = true;
        }

        /// <summary>
        /// Puts a new ModifySaleItemOperView into the salesperson tab with 60-unit top and bottom
        /// margins. When a salesperson is required it publishes MustCheckSaleEvent so that view can
        /// ask for one.
        /// </summary>
        private void ShowSaleView()
        {
            vm.logger.Info("*************快捷键触发营业员事件*************");

            if (IsExchangeItem())
            {
                vm?.ShowExchangeTips("");
                return;
            }
            var ss = new ModifySaleItemOperView();
            ss.Margin = new Thickness(0, 60, 0, 60);
            tabsale.Content = ss;

            if (vm.ModifySaleItemModel.IsMastInputSaleman)
                vm.eventAggregator.GetEvent<MustCheckSaleEvent>().Publish();
        }
        /// <summary>
        /// Skips the salesperson check, because this tab is where a salesperson gets bound. A fresh
        /// ModifySaleItemOperView is created only when the tab is not yet selected. The null checks
        /// on e allow the handler to be called without mouse arguments.
        /// </summary>
        private void tabSaler_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           
            vm.logger.Info("*************触发营业员 事件*************");
            if (IsExchangeItem())
            {
                vm?.ShowExchangeTips("");
                if (e != null)
                    e.Handled = true;
                return;
            }
            if (!tabsale.IsSelected)
            {
                var ss = new ModifySaleItemOperView();
                ss.Margin = new Thickness(0, 60, 0, 60);
                tabsale.Content = ss;
            }else if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// The click reaches the exchange tab only when it is not already selected and
        /// CheckExchangeItem returns true; in every other case it is marked handled.
        /// </summary>
        private void tabExchange_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }

            vm.logger.Info("*************触发积分兑换 事件*************");
            if (tabExchange.IsSelected)
            {
                e.Handled = true;
                return;
            }
            if (vm.CheckExchangeItem())
                tabExchange.IsSelected = true;
            else
                e.Handled = true;
        }

        private void tabupdateprice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }

            vm.logger.Info("*************触发改价 事件*************");
            if (IsExchangeItem())
            {
                vm?.ShowExchangeTips("");
                e.Handled = true;
            }

            if (tabupdateprice.IsSelected == true)
                e.Handled = true;
        }

        private void tabdis_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }

            vm.logger.Info("*************触发折扣 事件*************");
            if (IsExchangeItem())
            {
                vm?.ShowExchangeTips("");
                e.Handled = true;
            }

            if (tabdis.IsSelected == true)
                e.Handled = true;
        }

        /// <summary>
        /// Always marks the click handled and only shows the exchange tip; it does not call Give.
        /// </summary>
        private void tabItemGive_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            vm.logger.Info("*************触发赠送 事件*************");
            if (IsExchangeItem())
                vm?.ShowExchangeTips("");
        }
        /// <summary>
        /// After the salesperson check the click is always handled and deletion runs immediately,
        /// without selecting the tab.
        /// </summary>
        private void tabdelete_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }
            e.Handled = true;
            Delete();
        }

        /// <summary>
        /// Lines opened for inventory modification only close the dialog. Otherwise operate "2" and
        /// the user token go to the inventory or the order service, depending on the current
        /// business page.
        /// </summary>
        private void Delete()
        {
            if (vm.ModifySaleItemModel.IsInventoryModify)
            {
                vm.Close();
                return;
            }
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            model.operate = "2";
            Response<object> ret;
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                ret = vm.dataService.Inventory_GoodsOperate(model);
            else
                ret = vm.dataService.OrderOperate(model);
            // On success the refresh event matches the page, a bus sheet cart or the sales cart,
            // and then the dialog closes.
            if (ret.Code == CodeType.Success)
            {
                if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
                    vm.eventAggregator.GetEvent<RefreshBusSheetCartEvent>().Publish(null);
                else
                    vm.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                vm.Close();
            }
            else if (ret.Code == CodeType.OtherFail)
            {
                // OtherFail may carry JSON with auth_type and auth_name. When both keys are
                // present, this dialog closes, AuthorizeDialog opens with an empty value, and a
                // Yes result calls Delete again, which resends the request. An OtherFail reply
                // without those keys does nothing further, so the dialog stays open.
                if (ret.Data != null)
                {
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(ret.Data.ToString());
                    if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                    {
                        var name = dic["auth_name"];
                        var type = dic["auth_type"];
                        var value = "";
                        vm.Close();
                        vm.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=" + value + "&name=" + name), drs => { if (drs.Result == ButtonResult.Yes) Delete(); });

                        return;
                    }
                }
            }
            else
                vm.dialogService.Show("TipsDialog", new DialogParameters("icontype=warn&title=&message=" + ret.Message + "&text=我知道了"), null);
        }

        private void tabgive_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!CheckSalaman())
            {
                e.Handled = true;
                return;
            }
            e.Handled = true; 
            Give();
        }

        /// <summary>
        /// On an Inventory page it only closes. Otherwise it sends operate "5" through OrderOperate
        /// and, on success, refreshes the sales cart and closes.
        /// </summary>
        private void Give()
        {
            if (GlobalClass.CurPageBusiness == BusinessType.Inventory)
            {
                vm.Close();
                return;
            }
            OperateModel model = new OperateModel();
            model.token = GlobalClass.User.Token;
            model.operate = "5";
            var ret = vm.dataService.OrderOperate(model);
            if (ret.Code == CodeType.Success)
            {
                vm.eventAggregator.GetEvent<RefreshCartEvent>().Publish(null);
                vm.Close();
            }
            else if (ret.Code == CodeType.OtherFail)
            {
                // Like Delete, an authorization reply opens AuthorizeDialog and a Yes result calls
                // Give again; here the dialog is not closed before that request.
                if (ret.Data != null)
                {
                    Dictionary<string, string> dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(ret.Data.ToString());
                    if (dic != null && dic.ContainsKey("auth_type") && dic.ContainsKey("auth_name"))
                    {
                        var name = dic["auth_name"];
                        var type = dic["auth_type"];
                        var value = "";
                        vm.dialogService.ShowDialog("AuthorizeDialog", new DialogParameters("type=" + type + "&value=" + value + "&name=" + name), drs => { if (drs.Result == ButtonResult.Yes) Give(); });

                        return;
                    }
                }
            }
            else
            {
                // Shows a failure tip titled with the give-failure text and the service message,
                // then closes the dialog.
                vm.dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=赠送失败&message=" + ret.Message + "&text=我知道了"), null);
                vm.Close();
                vm.Close();
            }
        }
        /// <summary>
        /// Returns false only when a salesperson is required and none is bound; every tab click and
        /// the close action rely on this gate.
        /// </summary>
        private bool CheckSalaman()
        {
            if (vm.ModifySaleItemModel.IsMastInputSaleman && !vm.ModifySaleItemModel.IsBindSala)
            {
                ShowErrorTip();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only has an effect when the salesperson tab already holds a ModifySaleItemOperView; it
        /// shows that view's mask tip with a prompt to enter a salesperson before leaving.
        /// </summary>
        private void ShowErrorTip(bool isEnter = false)
        {
            var item = tabsale.Content as ModifySaleItemOperView;
            if (item != null)
            {
                item.masktb.IsShowTip = true;
                item.focusTip.Text = "请录入营业员再退出!";
                item.focusTip.Visibility = Visibility.Visible;
            }
        }

        private void tabdelete_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
