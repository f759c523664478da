/*
 * Drives the member lookup dialog used during payment. Typed text, scanner bursts and card-reader
 * reads all end in Query, which runs the view model's query on a worker task and then, on the UI
 * thread, shows a message, one member's detail or a list, depending on how many members were
 * found. UserControl_Loaded must run first: it stores the view model in vm, loads data in the
 * background, subscribes to CommonEvent and registers the quick-key actions. OnPreviewKeyDown
 * feeds every key to ScanCodesHelper, which calls back ScanSucces, and ScanSucces dispatches keys
 * to those actions through QuickKeyManager. The IsShowWait flag blocks most actions while work
 * runs, and RefreshUI recomputes the panel flags from the member count and IsKeyControlChecked.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.IniConfig;
using K.Core.Tools;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    public partial class PayVipView 
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded from the DataContext. The key handlers and quick-key
        /// actions below read it without a null check, so they rely on Loaded having run.
        /// </summary>
        PayVipViewModel vm = null;
        public ScanCodesHelper CodesHelper;
        public PayVipView()
        {
            InitializeComponent();
            // The helper receives every key from OnPreviewKeyDown and passes it back to
            // ScanSucces. Its IsScan and Reset state decide whether the current input counts as a
            // scanner burst.
            CodesHelper = new ScanCodesHelper(ScanSucces);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so the
            // helper and the switch below see the actual key.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            CodesHelper.AnalysisKey(key);
            // While one member's detail is shown, keys also go to the coupon view's quick keys,
            // except during a query. Q and W are marked handled so they stop there.
            if (vm.QueryVipModel.IsShowDetail)
            {
                if (vm?.QueryVipModel.IsShowWait != true)
                {
                    this.couponView.QuickKeyOperator(e);
                }
                if (e.Key == Key.Q || e.Key == Key.W)
                {
                    e.Handled = true;
                }
            }
            // Up, Down and F10 are marked handled here. Up and Down list movement comes from the
            // registered quick-key actions instead.
            switch (key)
            {
                case Key.Up:
                case Key.Down:
                case Key.F10:
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);

        }

        private void ScanSucces(Key key)
        {
            // A scan that ends with Return starts a query with card-string cutting enabled. This
            // is skipped in quick-pay mode, where the member is fixed. The helper is then reset so
            // the next burst is measured from scratch.
            if (CodesHelper.IsScan() && key==Key.Return && !vm.QueryVipModel.VipQuickPay)
            {
                this.Query(true);
                CodesHelper.Reset();
            }
            // Every key the helper reports is also given to QuickKeyManager under this view's
            // type, which runs the actions registered in UserControl_Loaded.
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null);
            switch (key)
            {
                case Key.Back:
                    // Backspace on an empty box clears the helper's collected input, and so does
                    // Return, so a new sequence starts clean.
                    if (string.IsNullOrEmpty(txt.Text))
                    {
                        CodesHelper.Reset();
                    }
                    break;
                case Key.Return:
                    CodesHelper.Reset();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// isCutStr is true only for a completed scan and the Query quick key. In those cases a
        /// configured card-string handler may turn the scanned text into a member code.
        /// </summary>
        private void Query(bool isCutStr=false)
        {
            if (this.DataContext is PayVipViewModel vm)
            {
                // Returns while a load or query is running, so this view issues only one query at
                // a time.
                if (vm.QueryVipModel.IsShowWait) { return; }
                // Logs the keys and key intervals the helper collected, its scan verdict and the
                // box text, so scanner problems can be traced.
                vm.logger.Info("输入数据:"+string.Join(",", CodesHelper.GetResult())+",输入框数据"+txt.Text);
                vm.logger.Info("输入间隔:" + string.Join(",", CodesHelper.GetDurations()));
                vm.logger.Info(string.Format("是否为扫码:{0}", CodesHelper.IsScan()));
                // Empty query text only resets QueryOperator to "0" and starts nothing.
                if (string.IsNullOrEmpty(vm.QueryVipModel.QueryText))
                {
                    vm.QueryVipModel.QueryOperator = "0";
                    return;
                }
                // Scanned text of two or more characters forces operator "3" and clears
                // VipPayMode. Operators "1", "2" and "3" also clear it, and any other operator
                // restores SrcVipPayMode. For example, typed text with operator "0" gets
                // SrcVipPayMode.
                if (CodesHelper.IsScan() && !string.IsNullOrEmpty(txt.Text) && txt.Text.Length>1)
                {
                    vm.VipPayMode = "";
                    vm.QueryVipModel.QueryOperator = "3";
                }
                else if (vm.QueryVipModel.QueryOperator == "1"|| vm.QueryVipModel.QueryOperator == "2" || vm.QueryVipModel.QueryOperator == "3")
                {
                    vm.VipPayMode = "";
                }
                else
                {
                    vm.VipPayMode =vm.SrcVipPayMode;
                }
                // A scan in mode "3" is converted to Code and switched to "1" when the card config
                // asks for it. Otherwise the no-Enter handling rewrites Code and switches to "1"
                // only when NeedStartEnd_NoEnter accepts the text.
                if (isCutStr && vm.QueryVipModel.QueryOperator == "3" && IniCardConfig.NeedHandleCardString()) {
                    vm.QueryVipModel.Code = IniCardConfig.HandleCardString(vm.QueryVipModel.QueryText);
                    vm.QueryVipModel.QueryOperator = "1";
                }
                else if (IniCardConfig.NeedHandleCardString_NoEnter())
                {
                    if (IniCardConfig.NeedStartEnd_NoEnter(vm.QueryVipModel.QueryText))
                    {
                        vm.QueryVipModel.QueryOperator = "1";
                    }
                    vm.QueryVipModel.Code = IniCardConfig.HandleCardString_NoEnter(vm.QueryVipModel.QueryText);
                }
                
                // IsKeyControlChecked lets the result panels show, and IsShowWait blocks other
                // quick keys until the task finishes.
                vm.QueryVipModel.IsShowMessage = false;
                vm.QueryVipModel.IsKeyControlChecked = true;
                vm.QueryVipModel.IsShowWait = true;
                // Focus returns to the box with its text selected, so the next scan or keystroke
                // replaces the old query.
                this.txt.Focus();
                this.txt.SelectAll();
                // QueryVipCommand runs on a worker thread. The panel flags are set through
                // Dispatcher.Invoke because they drive bound UI.
                System.Threading.Tasks.Task.Factory
                    .StartNew(() => {
                        vm.QueryVipCommand.Execute();
                        this.Dispatcher.Invoke(() =>
                        {
                            // All panels are cleared and the operator is reset first, so that at
                            // most one panel is chosen from Vips.Count.
                            vm.QueryVipModel.QueryOperator = "0";
                            vm.QueryVipModel.IsShowWait = false;
                            vm.QueryVipModel.IsShowList = false;
                            vm.QueryVipModel.IsShowDetail = false;
                            vm.QueryVipModel.IsShowMessage = false;
                            switch (vm.QueryVipModel.Vips.Count)
                            {
                                case 0 ://无会员资料
                                    // A message is shown only when the query produced one.
                                    if (!string.IsNullOrEmpty(vm.QueryVipModel.QueryVipMsg)&& vm.QueryVipModel.IsKeyControlChecked)
                                    {
                                        vm.QueryVipModel.IsShowMessage = true;
                                    }
                                    break;
                                case 1:
                                    vm.QueryVipModel.IsShowDetail = true;
                                    break;
                                // With two or more matches the list is shown and its first member
                                // is preselected. For example, three matches show the list with
                                // the first one selected.
                                default:
                                    vm.QueryVipModel.IsShowList = true;
                                    if (vm.QueryVipModel.Vips != null && vm.QueryVipModel.Vips.Count > 0)
                                    {
                                        var vip = vm.QueryVipModel.Vips.FirstOrDefault();
                                        vm.SelectSingleVipCommand.Execute(vip);
                                    }
                                    break;
                            }
                            // Set again because the list selection above may change it.
                            vm.QueryVipModel.IsKeyControlChecked = true;
                        });
                    })
                    .ContinueWith(t =>
                    {
                        // A plain ContinueWith runs even when the task faulted, so the wait flag
                        // is cleared even if the command threw before the dispatcher block ran.
                        vm.QueryVipModel.IsShowWait = false;
                    });
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // The rest of Loaded and every quick-key action read vm, so it is assigned before
            // anything else.
            if (this.DataContext is PayVipViewModel viewModel)
            {
                this.vm = viewModel;
                // Text given before the dialog opens is queried once loading ends, except in quick-pay mode.
                bool queryGivenText = !string.IsNullOrEmpty(viewModel.QueryVipModel.QueryText) && !viewModel.QueryVipModel.VipQuickPay;
                // The wait flag stays on while LoadData runs in the background. The dispatcher
                // block then focuses the box and sets the operator quick keys. In quick-pay mode
                // with a preset member, it shows that member's detail directly.
                viewModel.QueryVipModel.IsShowWait = true;
                TaskExHelper.Run(() => {
                    viewModel.LoadData();
                    this.Dispatcher.Invoke(() => {
                        this.Focusable = true;
                        this.Focus();
                        this.txt.Focus();
                        this.vm?.SetOperQuickKey();
                        if (viewModel.QueryVipModel.Vip != null && viewModel.QueryVipModel.VipQuickPay)
                        {
                            viewModel.QueryVipModel.IsShowDetail = true;
                            viewModel.QueryVipModel.IsShowList = false;
                            viewModel.QueryVipModel.IsShowMessage = false;
                            viewModel.QueryVipModel.IsKeyControlChecked = true;
                            this.Focusable = true;
                            this.Focus();
                        }
                        // The flag is cleared before the given-text query, because Query returns
                        // early while it is set.
                        viewModel.QueryVipModel.IsShowWait = false;
                        if (queryGivenText)
                        {
                            this.Query();
                        }
                    });
                });
            }
            // UpdateEditVipPay receives every CommonEvent payload. The subscription token is kept
            // in the view model's eventDic under the event instance.
            var commonEvent = vm?.eventAggregator.GetEvent<CommonEvent>().Subscribe(UpdateEditVipPay);
            vm.eventDic.Add(vm?.eventAggregator.GetEvent<CommonEvent>(), commonEvent);
            vm.QueryVipModel.ShowReadCard = GlobalClass.HasCard;
            RefreshUI();
            // With continuous reading enabled and no preset text, the card reader starts at once.
            if (GlobalClass.IsContinueReadCard && string.IsNullOrEmpty(vm.QueryVipModel.QueryText)) {
                MonitorCardOperator();
            }
            
            // Outside quick-pay, a stored input string is placed in the box. ExactChange is set
            // after that assignment because txt_TextChanged clears it.
            if (!string.IsNullOrWhiteSpace(GlobalClass.VipInputStr) && vm?.QueryVipModel?.VipQuickPay == false)
            {
                txt.Text = GlobalClass.VipInputStr;
                this.txt.Focus();
                this.txt.SelectAll();
                vm.QueryVipModel.ExactChange = true;
            }
            // Most of these actions do nothing while IsShowWait is set.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Close, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                this.vm?.CloseCommand?.Execute();
            });
            // The Query key moves forward one step at a time. If the panels are inactive or a
            // message is showing, it queries. In the list it opens the selected member. In the
            // detail it confirms through OKCommand, but only when the OK button is enabled.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Query, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                if (!this.vm.QueryVipModel.IsKeyControlChecked || this.vm.QueryVipModel.IsShowMessage)
                {
                        Query(true);
                }
                else if (this.vm.QueryVipModel.IsShowList)
                {
                    SelectVipDetail(vm?.QueryVipModel.Vip);
                }
                else if (this.vm.QueryVipModel.IsShowDetail)
                {
                    if (vm?.QueryVipModel.Vip !=null && this.btnOK.IsEnabled)
                    {
                        vm?.OKCommand.Execute();
                    }
                }
            });
            // Up and Down move the list selection only when the list is showing and no work is
            // running. Afterwards they always return focus and selection to the box.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Up, () => {

                if (this.vm != null && !this.vm.QueryVipModel.IsShowWait
                    && this.vm.QueryVipModel.IsShowList)
                {
                    this.vm.UpDownItem("up");
                }
                this.txt.Focus();
                this.txt.SelectAll();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Down, () => {
                if (this.vm != null && !this.vm.QueryVipModel.IsShowWait
                    && this.vm.QueryVipModel.IsShowList)
                {
                    this.vm.UpDownItem("Down");
                }
                this.txt.Focus();
                this.txt.SelectAll();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_SetFocus, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
            });
            // Edit opens the pay-list editor only when the edit button is offered and the list is
            // not showing.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Edit, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                if (!this.vm.PayVipModel.ShowEditBtn) return;
                if (!this.vm.QueryVipModel.IsShowList)
                {
                    tbedit_MouseDown(null, null);
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Recharge, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                // Recharge works only from a member's detail view.
                if (this.vm.QueryVipModel.IsShowDetail)
                {
                    this.vm?.GoRechargeCmd?.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_ReadCard, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                // ReadCard starts a read only when no member detail is showing.
                if (!this.vm.QueryVipModel.IsShowDetail)
                {
                    btnReadCard_Click(null, null);
                }
            });
            // Modify and Renewal each need their own show flag on QueryVipModel and no visible
            // list.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Modify, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                if (this.vm.QueryVipModel.IsShowModify && !this.vm.QueryVipModel.IsShowList)
                {
                    this.vm.OpenModifyPasswordCmd.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayVipView_Renewal, () => {
                if (this.vm.QueryVipModel.IsShowWait) { return; }
                if (this.vm.QueryVipModel.IsShowRenewal && !this.vm.QueryVipModel.IsShowList)
                {
                    this.vm.OpenRenewalCmd.Execute();
                }
            });
        }
        /// <summary>
        /// 监视卡号信息,实现卡号持续读取
        /// </summary>
        private void MonitorCardOperator()
        {
            // Reads only outside quick-pay and when ShowReadCard is set, which comes from
            // GlobalClass.HasCard. The callback needs a "result" entry, which becomes both Code
            // and QueryText. The operator comes from the card config, and an optional "amount"
            // goes to IC_amount.
            if (vm!=null && !vm.QueryVipModel.VipQuickPay)
            {
                if (vm.QueryVipModel.ShowReadCard)
                {
                    vm.cardService.Read(t =>
                    {
                        // Marshalled to the UI thread because it sets bound properties and calls
                        // Query.
                        this.Dispatcher.Invoke(() =>
                        {
                            if (t !=null && t.ContainsKey("result"))
                            {
                                if (t.ContainsKey("amount") && !string.IsNullOrWhiteSpace(t["amount"]))
                                {
                                    vm.QueryVipModel.IC_amount = t["amount"];
                                }
                                vm.QueryVipModel.Code = t["result"];
                                vm.QueryVipModel.QueryText = t["result"];
                                vm.QueryVipModel.QueryOperator = IniCardConfig.GetCardOperate();
                                var message = t.ContainsKey("message") ? t["message"] : "";
                                // A non-empty reader message is set as the query message and shown
                                // before Query runs.
                                if (!string.IsNullOrEmpty(message))
                                {
                                    vm.SetQueryMsg($"[IC卡通用工具]{message}");
                                    if (!string.IsNullOrEmpty(vm.QueryVipModel.QueryVipMsg))
                                    {
                                        vm.QueryVipModel.IsKeyControlChecked = true;
                                        vm.QueryVipModel.IsShowMessage = true;
                                    }
                                }
                                Query();
                            }
                        });
                    });
                }
            }
        }

        /// <summary>
        /// 选择会员列表项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the list item, and it is passed on as the
            // member to open. Handled stops the click from routing further.
            if (this.DataContext is PayVipViewModel && e.Source is FrameworkElement element)
            {
                    SelectVipDetail(element.DataContext);
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Runs CommandVipDetail on a worker task. On success, when IsQueryError is false, it
        /// switches from the list to the detail. On failure it hides all three panels. The wait
        /// flag is cleared both in the dispatcher block and in the continuation.
        /// </summary>
        private void SelectVipDetail(object obj)
        {
            vm.QueryVipModel.IsShowWait = true;
            var curContext = obj;
            System.Threading.Tasks.Task.Factory
                    .StartNew(() =>
                    {
                        vm.CommandVipDetail.Execute(curContext);
                        this.Dispatcher.Invoke(() => {
                            vm.QueryVipModel.IsShowWait = false;
                            if (!vm.QueryVipModel.IsQueryError)
                            {
                                vm.QueryVipModel.IsShowDetail = true;
                                vm.QueryVipModel.IsShowList = false;
                            }
                            else
                            {
                                vm.QueryVipModel.IsShowMessage = false;
                                vm.QueryVipModel.IsShowDetail = false;
                                vm.QueryVipModel.IsShowList = false;
                            }
                        });
                    })
                    .ContinueWith(t =>
                    {
                        vm.QueryVipModel.IsShowWait = false;
                    });
        }
        private void UpdateEditVipPay(string eventType)
        {
            // Redisplays the current member's detail. RefreshCoupons is off during ShowDetail and
            // back on afterwards, and is_cancel_edit is set before ShowDetail runs.
            if (eventType == EventsType.UpdateVipEidtPay.ToString())
            {               
                vm.PayVipModel.RefreshCoupons = false;
                this.vm.is_cancel_edit = true;
                this.vm.ShowDetail(vm.QueryVipModel.Vip);
                vm.PayVipModel.RefreshCoupons = true;
            }
        }

        /// <summary>
        /// 输入界面 转   编辑界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbedit_MouseDown(object sender, RoutedEventArgs e)
        {
            if (vm?.QueryVipModel is not null)
            {
                if (vm?.QueryVipModel?.Vip is not null)
                {             
                    // The detail model travels as JSON inside a query-style string. The fields are
                    // joined with '&' and '=', and value comes last.
                    string value = Newtonsoft.Json.JsonConvert.SerializeObject(vm.PayVipDetailModel);
                    value = value.Replace("&", "~#");//替换&字符  导致参数解析出来为null的问题
                    string vipNo = vm.QueryVipModel.Vip.VipNo, paramStr = string.Format("vipNo={0}&scene={1}&vippaymode={2}&isreturn={3}&vippaypwd={4}&value={5}",
                                                        vipNo, vm.CurScene, vm.VipPayMode, vm.IsReturn, vm.QueryVipModel.Vip?.VipPayPwd, value);
                    vm.dialogService.ShowDialog(nameof(VipPayListEditDialog), new DialogParameters(paramStr), dr =>
                    {
                        // isRefreshPayList is taken from every dialog result, but the pay list is
                        // updated through EditPay only when the dialog returns Yes.
                        vm.isRefreshPayList = dr.Parameters.GetValue<bool>("isrefreshpaylist");
                        if (dr.Result == ButtonResult.Yes)
                        {

                            var result = dr.Parameters.GetValue<string>("result");
                            //更新成功,更新支付类型
                            vm.EditPay(result);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 读卡器读取会员卡卡号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            MonitorCardOperator();
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            // When a card reader is present, cancel interrupts the card service's operation
            // instead of closing the dialog.
            if (GlobalClass.HasCard)
            {
                vm.cardService.BreakOperate();
            }
            else
            {
                vm?.CloseCommand?.Execute();
            }
        }
        
        /// <summary>
        /// 文本框内容变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit clears ExactChange and the message. If keyboard-control mode was on, it is
            // turned off and RefreshUI hides the result panels.
            if (vm != null)
            {
                vm.QueryVipModel.ExactChange = false;
                if (vm.QueryVipModel?.IsKeyControlChecked == true)
                {
                    vm.QueryVipModel.IsKeyControlChecked = false;
                    RefreshUI();
                }
                vm.QueryVipModel.IsShowMessage = false;
            }
        }

        /// <summary>
        /// 清空文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_ClearText(object sender, RoutedEventArgs e)
        {
            // Setting the text raises txt_TextChanged when it changes, and RefreshUI then
            // recomputes the panels.
            txt.Text = "";
            RefreshUI();
        }

        /// <summary>
        /// 文本框马上点击时,取消键盘操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the box leaves keyboard-control mode, so the result panels hide while
            // the user types.
            if (vm?.QueryVipModel.IsKeyControlChecked == true)
            {
                vm.QueryVipModel.IsKeyControlChecked = false;
                RefreshUI();
            }
        }

        /// <summary>
        /// 键盘键击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void keyControl_Click(object sender, RoutedEventArgs e)
        {
            RefreshUI();
            this.txt.SelectAll();
        }

        /// <summary>
        /// 更新UI界面
        /// </summary>
        private void RefreshUI()
        {
            // The panels follow the member count, gated by IsKeyControlChecked. One member shows
            // the detail only when checked, and several show the list only when checked. For
            // example, three members with the flag off hide both.
            if (this.vm != null)
            {
                if (vm.QueryVipModel.Vips.Count>0)
                {
                    if (vm.QueryVipModel.Vips.Count == 1)
                    {
                        vm.QueryVipModel.IsShowList = false;
                        vm.QueryVipModel.IsShowDetail = vm.QueryVipModel.IsKeyControlChecked;
                    }
                    else
                    {
                        vm.QueryVipModel.IsShowList = vm.QueryVipModel.IsKeyControlChecked;
                        vm.QueryVipModel.IsShowDetail = false;
                    }
                    vm.QueryVipModel.IsShowMessage = false;
                }
                else
                {
                    // With no members, a message shows when there is one and either keyboard
                    // control is on or the virtual keyboard is off.
                    vm.QueryVipModel.IsShowMessage = (!string.IsNullOrEmpty(this.vm.QueryVipModel.QueryVipMsg) && (vm.QueryVipModel.IsKeyControlChecked || !vm.IsOpenVirtualKeyboard));
                    vm.QueryVipModel.IsShowList = false;
                    vm.QueryVipModel.IsShowDetail = false;
                }
            }
            // Trimming and focusing happen even when vm is null. If trimming changes the text,
            // txt_TextChanged runs.
            txt.Text = txt.Text.Trim();
            txt.Focus();
        }
    }
}
