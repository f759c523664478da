/*
 * Runs the order inquiry dialog, which lists orders in retail, recharge, sync and store modes and
 * turns keyboard, scanner, mouse and card-reader input into calls on OrderInquiryDialogViewModel
 * commands. Keys pass through OnPreviewKeyDown into ScanCodeHelperEx, which calls back ScanSucces
 * with either a complete scan or a single key. ScanSucces either runs a scan query or hands the
 * key to QuickKeyManager, buffering up to two digits as a code. UserControl_Loaded must run first,
 * because it captures the view model from DataContext and registers every quick-key action. Row
 * selection is sent to RowCommand as "position&Index" or as "Up"/"Down", and CurrentIndex tracks
 * the position for keyboard paging.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs.OrderInquiry;
using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
using K.Controls;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Core.IniConfig;
using K.Core.Tools;
using K.Model;
using K.Service;

namespace K.CashierModule.Views.Dialogs.OrderInquiry
{
    public partial class OrderInquiryDialog : UserControl
    {
        /// <summary>
        /// Stays null until UserControl_Loaded finds an OrderInquiryDialogViewModel in DataContext,
        /// which is why most handlers use vm?.
        /// </summary>
        private OrderInquiryDialogViewModel vm;
        public ScanCodeHelperEx CodeHelper;
        /// <summary>
        /// Keeps the ScanSucces delegate that was handed to CodeHelper in the constructor.
        /// </summary>
        private ScanCodeHelperEx.ScanSuccesEventHandler handler;

        /// <summary>
        /// 当前行
        /// </summary>
        private int CurrentIndex;

        /// <summary>
        /// 记录扫描枪输入记录的字符串
        /// </summary>
        private string codeValue = "";

        /// <summary>
        /// Number of digits currently held in codeValue; ScanSucces clears both once it reaches 2.
        /// </summary>
        private int InputCount;

        public OrderInquiryDialog()
        {
            this.InitializeComponent();
            // The Unloaded handler has an empty body.
            this.Unloaded += OrderInquiryDialog_Unloaded;

            // ScanSucces is the callback CodeHelper invokes from AnalysisKey with the decoded text
            // and the key.
            handler = ScanSucces;
            CodeHelper = new ScanCodeHelperEx(handler);


        }

        private void OrderInquiryDialog_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Auto-repeat events from a held key are dropped, so holding a key does not fire a
            // quick key or a scan character again and again.
            if (e.IsRepeat)
            {
                return;
            }

            if (Convert.ToInt32(e.Key) == 156)
            {
                Convert.ToInt32(e.SystemKey);
            }

            // In WPF, F10 and Alt combinations arrive as Key.System with the real key in
            // SystemKey, so key1 is the key actually pressed. Only AnalysisKey and the F10 test
            // use key1; the F8 and Back tests compare e.Key.
            Key key1 = e.Key == Key.System ? e.SystemKey : e.Key;
            if (e.Key == Key.F8)
            {
                // F8 opens the query box; when a keyword already exists, its text is selected so
                // the next typing replaces it.
                vm?.ShowQueryCommand.Execute();
                if (!string.IsNullOrEmpty(vm?.OrderInquiryDialogModel.Keyword))
                {
                    txt.SelectAll();
                }
            }
            else if (e.Key == Key.Back)
            {
                // Backspace clears the whole keyword and refreshes the list only when a keyword is
                // set, and the key is then not passed to the scanner helper.
                if (!string.IsNullOrEmpty(vm?.OrderInquiryDialogModel.Keyword))
                {
                    this.clear_Click(null, null);
                }
            }
            else
            {
                CodeHelper.AnalysisKey(key1);
            }


            // Marking F10 handled stops WPF from moving focus to a menu, so F10 stays free for
            // quick keys.
            if (key1 == Key.F10)
            {
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        private void ScanSucces(string barcode, Key key)
        {
            this.vm.logger.Info("输入码为：" + barcode);

            // Text that contains the name of Key.Return and is longer than 6 characters is treated
            // as a finished scan. The query uses tbScane.Text rather than barcode, and in sync
            // mode a scan does nothing.
            if (barcode.Contains(Key.Return.ToString()) && barcode.Length > 6)
            {
                if (this.rbsync.IsChecked.Value == false)
                {
                    this.vm.OrderInquiryDialogModel.Keyword = this.tbScane.Text;
                    this.vm.ScaneQueryQueryCommand.Execute();
                    if (!string.IsNullOrEmpty(vm?.OrderInquiryDialogModel.Keyword))
                    {
                        txt.SelectAll();
                    }
                    // Empties the scan box and returns focus to it so the next scan starts fresh.
                    this.tbScane.Text = "";
                    this.SetTextFocuse();
                    return;
                }


            }
            else
            {
                // Any key not bound to a quick key by its own code may be part of a two-digit
                // quick code.
                if (!QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null))
                {
                    this.tbScane.Text = "";
                    int K = Convert.ToInt32(key);
                    // Accepts NumPad keys and, in WPF's Key enumeration, 34 through 43 (D0 to D9).
                    // The last character of the key name is the digit, e.g. NumPad7 gives "7".
                    if (key.ToString().Contains("NumPad") || (K >= 34 && K <= 43))
                    {
                        string tkey = key.ToString().Substring(key.ToString().Length - 1, 1);
                        int keynum;
                        if (int.TryParse(tkey, out keynum))
                        {
                            codeValue += tkey;
                            InputCount++;
                        }
                        else
                        {
                            codeValue = "";
                            InputCount = 0;
                        }

                        //判断是否是快捷处理
                        if (QuickKeyManager.Instance.Exec(this.GetType(), 0, codeValue))
                        {
                            codeValue = "";
                            InputCount = 0;
                        }

                        // Caps codes at two digits. NumPad1 then NumPad2 makes "12"; if "12" has
                        // no match, the buffer resets so a third digit starts a new code.
                        if (InputCount == 2)
                        {
                            codeValue = "";
                            InputCount = 0;
                        }


                        return;
                    }
                }
                else
                {
                    this.tbScane.Text = "";
                }

                // Any other key, whether a quick key ran or not, drops a half-typed digit code.
                codeValue = "";
                InputCount = 0;
            }

        }

        private void SetTextFocuse()
        {
            this.tbScane.Focus();
        }

        /// <summary>
        /// OnLoad
        /// 加载附加属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The rest of setup runs only with the expected view model. SetControlWidthBy still
            // runs without it.
            if (this.DataContext is OrderInquiryDialogViewModel)
            {
                vm = this.DataContext as OrderInquiryDialogViewModel;

                AutoControl.Apply(grid);

                this.Focusable = true;
                this.Focus();

                this.SetTextFocuse();

                // The time column starts hidden each time the dialog loads.
                vm.OrderInquiryDialogModel.IsShowTimeColumn = Visibility.Collapsed;

                // Keyboard navigation starts at the first row of the list.
                this.CurrentIndex = 0;


                /**************快捷按键设置****************/
                //退出
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Close, delegate
                {
                    vm?.CloseCmd.Execute();
                });

                //账目切换
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Change, delegate
                {
                    // Sync mode unchecks every date entry (see titleRadioButtonIcon_Click), so
                    // there is nothing to cycle from.
                    if (this.rbsync.IsChecked.Value)
                    {
                        return;
                    }

                    var model = this.vm.OrderInquiryDialogModel.DateList.Where(x => x.Check).FirstOrDefault()
                        ;

                    if (model != null)
                    {
                        // Moves the check to the entry whose Row is one higher, wrapping to the
                        // first entry. With rows 0, 1, 2 and row 2 checked, row 3 is not found and
                        // row 0 becomes checked.
                        var index = model.Row + 1;

                        var newmodel = this.vm.OrderInquiryDialogModel.DateList.Where(x => x.Row == index).FirstOrDefault();

                        if (newmodel == null)
                        {
                            newmodel = this.vm.OrderInquiryDialogModel.DateList.FirstOrDefault();
                        }

                        model.Check = false;
                        newmodel.Check = true;

                        // Refreshes the list so it shows orders for the newly checked date entry.
                        vm?.RefreshOrderCommand.Execute();
                    }
                    this.SetTextFocuse();
                });

                //零售账目切换
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Reatil, delegate
                {
                    // Setting IsChecked in code does not raise Click, so the mode-switch handler
                    // is called directly to clear state and refresh.
                    this.rbretail.IsChecked = true;
                    this.titleRadioButtonIcon_Click(null, null);

                });

                //充值账目切换
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Cz, delegate
                {
                    this.rbcz.IsChecked = true;
                    this.titleRadioButtonIcon_Click(null, null);

                });
                //同步账目切换
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Sync, delegate
                {
                    this.rbsync.IsChecked = true;
                    this.titleRadioButtonIcon_Click(null, null);

                });
                //门店账目切换
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Store, delegate
                {
                    this.rbstore.IsChecked = true;
                    this.titleRadioButtonIcon_Click(null, null);

                });

                //向上选择账目
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Up, delegate
                {
                    if (vm?.OrderInquiryDialogModel?.OrderList?.Count > 0)
                    {
                        var rowStrParam = string.Empty;
                        // Moving above row 0 sends "Up" instead of a row. On page 1 the index
                        // stays 0; otherwise it becomes vm.pagecount - 1, the last row position
                        // for the page RowCommand loads.
                        CurrentIndex = CurrentIndex - 1;
                        if (CurrentIndex < 0)
                        {
                            if (vm.OrderInquiryDialogModel.CurPage == 1)
                            {
                                CurrentIndex = 0;
                            }
                            else
                            {
                                CurrentIndex = vm.pagecount - 1;
                            }

                            rowStrParam = "Up";
                        }
                        else
                        {
                            // Within the page, the parameter is "position&Index", e.g. "3&"
                            // followed by the Index of the fourth order.
                            rowStrParam = CurrentIndex.ToString();
                            rowStrParam = rowStrParam + "&";
                            rowStrParam = rowStrParam + vm.OrderInquiryDialogModel.OrderList[CurrentIndex].Index;
                        }
                        vm.RowCommand.Execute(rowStrParam);
                    }
                });

                //向下选择账目
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Down, delegate
                {
                    if (vm?.OrderInquiryDialogModel?.OrderList?.Count > 0)
                    {
                        var rowStrParam = string.Empty;
                        CurrentIndex = CurrentIndex + 1;
                        // Past the last row, "Down" is sent. On the last page the index stays on
                        // the last row; otherwise it returns to 0 for the next page. With 10 rows
                        // and CurrentIndex at 9, pressing Down gives 10, which is greater than 9.
                        if (CurrentIndex > vm.OrderInquiryDialogModel?.OrderList?.Count - 1)
                        {
                            if (vm.OrderInquiryDialogModel.CurPage == vm.OrderInquiryDialogModel.TotalPage)
                            {
                                CurrentIndex = vm.OrderInquiryDialogModel.OrderList.Count - 1;
                            }
                            else
                            {
                                CurrentIndex = 0;
                            }

                            rowStrParam = "Down";
                        }
                        else
                        {
                            rowStrParam = CurrentIndex.ToString();
                            rowStrParam = rowStrParam + "&";
                            rowStrParam = rowStrParam + vm.OrderInquiryDialogModel.OrderList[CurrentIndex].Index;
                        }
                        vm.RowCommand.Execute(rowStrParam);
                    }

                });

                //零售账目详情
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Detail, delegate
                {
                    // Acts on the checked order. With no order checked, only focus moves.
                    var info = this.vm.OrderInquiryDialogModel.OrderList.Where(x => x.Check).FirstOrDefault();
                    if (info != null)
                    {
                        this.vm.ShowDetailCommand.Execute(info.OperCheck);
                    }

                    this.SetTextFocuse();
                });
                //零售账目补打小票
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Reprint, delegate
                {
                    // When the Reprint and SyncRecord quick keys share the same value in QuickDic,
                    // the key shows sync records in sync mode and does not reprint.
                    if (this.vm.QuickDic[QuickKeyDefined.OrderInquiryDialog_Reprint] == this.vm.QuickDic[QuickKeyDefined.OrderInquiryDialog_SyncRecord])
                    {
                        if (this.rbsync.IsChecked.Value)
                        {
                            vm?.SyncRecordCommand.Execute();
                            return;
                        }
                    }
                    var info = this.vm.OrderInquiryDialogModel.OrderList.Where(x => x.Check).FirstOrDefault();
                    if (info != null)
                    {
                        // Orders whose type name contains "门店退款" are reprinted even when their
                        // print operation is hidden. Other orders are reprinted only when
                        // OperPrintVis is Visible.
                        if (info.OrderTypeName.Contains("门店退款"))
                        {
                            vm.ReprintCommand.Execute(info.OperPrint);
                            return;
                        }

                        if (info.OperPrintVis == Visibility.Visible)
                        {
                            vm.ReprintCommand.Execute(info.OperPrint);
                        }
                    }
                });

                //零售账目退单
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_Return, delegate
                {
                    var info = this.vm.OrderInquiryDialogModel.OrderList.Where(x => x.Check).FirstOrDefault();

                    if (info != null )
                    {
                        // A refund is sent only when the order's return operation is visible, so
                        // the key cannot refund an order that the row would not offer it for.
                        if (info.OperReturnVis == Visibility.Visible)
                        {
                            vm.RefundCommand.Execute(info.OperReturn);
                        }
                    }
                });

                //充值账目开始冻结
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_StartSync, delegate
                {
                    // One key does two things. In recharge mode it runs VIPBackChargeCmd with
                    // OperCheck on a visible row; in sync mode it starts a sync. Other modes do
                    // nothing.
                    if (this.rbcz.IsChecked.Value)
                    {
                        var info = this.vm.OrderInquiryDialogModel.OrderList.Where(x => x.Check).FirstOrDefault();

                        if (info != null)
                        {
                            if (info != null)
                            {
                                if (info.OperBackChangeVis == Visibility.Visible)
                                {
                                    vm?.VIPBackChargeCmd.Execute(info.OperCheck);
                                    return;
                                }
                            }
                        }

                    }
                    else if (this.rbsync.IsChecked.Value)
                    {
                        vm?.StartSyncCommand.Execute();
                    }
                });
                //同步账目同步记录
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_SyncRecord, delegate
                {
                    if (this.rbsync.IsChecked.Value)
                    {
                        vm?.SyncRecordCommand.Execute();
                    }
                });

                //充值账目冻结充值
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_BackCharge, delegate
                {
                    // Same mode split as StartSync, but the recharge branch passes OperBackChange
                    // instead of OperCheck.
                    if (this.rbcz.IsChecked.Value)
                    {
                        var info = this.vm.OrderInquiryDialogModel.OrderList.Where(x => x.Check).FirstOrDefault();

                        if (info != null)
                        {
                            if (info != null)
                            {
                                if (info.OperBackChangeVis == Visibility.Visible)
                                {
                                    vm?.VIPBackChargeCmd.Execute(info.OperBackChange);
                                    return;
                                }
                            }
                        }

                    }
                    else if (this.rbsync.IsChecked.Value)
                    {
                        vm?.StartSyncCommand.Execute();
                    }
                });


                //读卡
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderInquiryDialog_ReadCard, () =>
                {
                    // Reuses the button handler, so the ShowReadCard check and on-screen messages
                    // apply to the quick key as well.
                    this.btnReadCard_Click(null, null);
                });


                // First load of the order list, after all quick keys are registered.
                vm?.RefreshOrderCommand.Execute();

                //执行持续读卡
                if (GlobalClass.IsContinueReadCard)
                {
                    // Continuous reading starts without messages (showMsg false), so background
                    // reads do not show the tool's message.
                    this.ReadCard(false);
                }

                // Starts from the device flag; titleRadioButtonIcon_Click later hides the button
                // in sync mode.
                vm.OrderInquiryDialogModel.ShowReadCard = GlobalClass.HasCard;

            }

            //根据屏幕大小调整控件大小
            SetControlWidthBy();


        }

        /// <summary>
        /// 根据屏幕设置控件宽度偏移量
        /// </summary>
        private void SetControlWidthBy()
        {
            double width = SystemParameters.PrimaryScreenWidth;
            // Screens narrower than 1366 pixels get the smaller query box, font and read-card
            // button; all others get the larger set.
            if (width < 1366)
            {
                //640、768需要调整的offset
                txt.MinWidth = 390;
                txt.FontSize = 20;

                btnReadCard.Width = 100;
                btnReadCard.FontSize = 20;
                return;
            }

            txt.MinWidth = 460;
            txt.FontSize = 24;


            btnReadCard.Width =150;
            btnReadCard.FontSize = 28;


        }

        /// <summary>
        /// 是否显示读卡按钮
        /// </summary>
        private void SetReadCardVisible(bool canShow)
        {
            // Whatever is assigned here is replaced below; the final value is HasCard && canShow.
            vm.OrderInquiryDialogModel.ShowReadCard = GlobalClass.HasCard;

            if (GlobalClass.HasCard)
            {
                vm.OrderInquiryDialogModel.ShowReadCard = canShow;
            }
            else
            {
                vm.OrderInquiryDialogModel.ShowReadCard = false;
            }
        }

        private void titleRadioButtonIcon_Click(object sender, RoutedEventArgs e)
        {
            // Entering sync mode saves the Id of the checked date entry in OldDayId, unchecks all
            // entries and clears the query text. Leaving sync mode restores that entry.
            if (this.rbsync.IsChecked.Value)
            {
                this.txt.Text = "";
                //同步账目
                //缓存之前选中的账目时间 顺序
                var item = this.vm.OrderInquiryDialogModel.DateList.Where(p => p.Check == true).FirstOrDefault();
                if (item != null)
                {
                    this.vm.OrderInquiryDialogModel.OldDayId = item.Id;
                }

                this.vm.OrderInquiryDialogModel.DateList.ForEach(x =>
                {
                    x.Check = false;
                });

                SetReadCardVisible(false);

            }
            else
            {
                // Restores the check only when an Id was saved. OldDayId is cleared on a match, so
                // a second switch between non-sync modes restores nothing.
                if (!string.IsNullOrEmpty(this.vm.OrderInquiryDialogModel.OldDayId))
                {
                    for (int i = 0; i < this.vm.OrderInquiryDialogModel.DateList?.Count; i++)
                    {
                        if (this.vm.OrderInquiryDialogModel.DateList[i].Id == this.vm.OrderInquiryDialogModel.OldDayId)
                        {
                            this.vm.OrderInquiryDialogModel.DateList[i].Check = true;
                            this.vm.OrderInquiryDialogModel.OldDayId = string.Empty;
                            break;
                        }
                    }
                }

                SetReadCardVisible(true);


            }

            // Recharge mode uses the membership-time column header; every other mode uses the
            // order-time header.
            if (this.rbcz.IsChecked.Value)
            {
                this.vm.OrderInquiryDialogModel.OrderVipTimeHerder = Lang.label_order_number_membership_time;
            }
            else
            {
                this.vm.OrderInquiryDialogModel.OrderVipTimeHerder = Lang.label_order_number_time;
            }
            // Runs after the date checks and header are set, so the refresh queries with the new
            // mode's selection before refreshState updates the view model's state.
            this.vm?.RefreshOrderCommand.Execute();
            this.vm?.refreshState();
            this.SetTextFocuse();
        }

        private void UpdateOper()
        {

        }

        private void txtsp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on the query box's own buttons (clear) must not open the query.
            if (e.OriginalSource is Button)
            {
                return;
            }
            vm?.ShowQueryCommand.Execute();
            // Select the existing keyword text and focus the scan box, as F8 does.
            if (!string.IsNullOrEmpty(vm?.OrderInquiryDialogModel.Keyword))
            {
                txt.SelectAll();
                this.SetTextFocuse();
            }
            this.Focus();
        }

        private void SheachFocus()
        {
        }

        private void clear_Click(object sender, RoutedEventArgs e)
        {
            // Clears both the bound Keyword and the box text, then reloads the unfiltered list.
            this.txt.Text = "";
            vm.OrderInquiryDialogModel.Keyword = "";
            vm?.RefreshOrderCommand.Execute();
            this.SetTextFocuse();
        }

        /// <summary>
        /// 关闭查询窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            //如果有读卡器断开读卡
            if (GlobalClass.HasCard)
            {
                vm.cardService?.BreakOperate();
            }
            else
            {
                vm?.CloseCmd.Execute();
            }

        }

        private void RadioButtonIcon_Click(object sender, RoutedEventArgs e)
        {
            vm?.RefreshOrderCommand.Execute();
            this.SetTextFocuse();
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            vm?.logger.Debug("btn_Click");
            // The button's Tag holds the operation, and its DataContext holds the row it sits in.
            var btn = sender as FrameworkElement;

            if (btn != null)
            {
                var oper = btn.Tag as OrderInquiryOper;
                if (oper != null)
                {
                    var orderInfo = btn.DataContext as OrderInquiryInfo;
                    if (orderInfo != null)
                    {
                        // Clicking an operation on a row that is not the checked one first checks
                        // that row and sends "position&Index" to RowCommand, so the operation runs
                        // against a selected row.
                        if (this.vm?.OrderInquiryDialogModel.OrderList.Where(o => o.Check == true).FirstOrDefault()?.Index != orderInfo?.Index)
                        {
                            orderInfo.Check = true;
                            var strParameter = "0";
                            strParameter = this.vm?.OrderInquiryDialogModel.OrderList?.IndexOf(orderInfo).ToString();
                            strParameter = strParameter + "&" + orderInfo.Index;
                            vm?.RowCommand?.Execute(strParameter);
                        }

                        // Operation ids map to commands: 99 detail, 98 reprint, 97 refund, 96 VIP
                        // back-charge. Any other id only selects the row.
                        switch (oper.Id)
                        {
                            case "99":
                                vm?.ShowDetailCommand.Execute(oper);
                                break;
                            case "98":
                                vm?.ReprintCommand.Execute(oper);
                                break;
                            case "97":
                                vm?.RefundCommand.Execute(oper);
                                break;
                            case "96":
                                vm?.VIPBackChargeCmd.Execute(oper);
                                break;
                        }
                    }
                }
            }
            this.Focus();
            this.SetTextFocuse();
        }

        private void DataGridRow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm?.logger.Debug("DataGridRow_MouseLeftButtonUp");
            var grid = sender as FrameworkElement;
            if (grid != null)
            {
                var orderInfo = grid.DataContext as OrderInquiryInfo;
                if (orderInfo != null)
                {
                    var strParameter = "0";
                    // Storing the clicked position lets keyboard Up/Down continue from this row.
                    // IndexOf returns -1 if the item is not in OrderList.
                    CurrentIndex = this.vm.OrderInquiryDialogModel.OrderList.IndexOf(orderInfo);
                    strParameter = CurrentIndex.ToString();

                    strParameter = strParameter + "&" + orderInfo.Index;
                    vm?.RowCommand?.Execute(strParameter);
                    this.Focus();
                    this.SetTextFocuse();
                }
            }
        }


        private void upSync_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the quick key, the button starts a sync without checking the mode.
            this.vm.StartSyncCommand.Execute();
            this.SetTextFocuse();
        }

        private void syncRecord_Click(object sender, RoutedEventArgs e)
        {
            vm?.SyncRecordCommand.Execute();
            this.SetTextFocuse();

        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            // Ignored while the read-card button is hidden, e.g. in sync mode or without a card
            // device.
            if (this.vm.OrderInquiryDialogModel.ShowReadCard)
            {
                this.ReadCard(true);
            }
        }


        /// <summary>
        /// 立即读卡
        /// </summary>
        /// <param name="showMsg">是否显示提示信息</param>
        private void ReadCard(bool showMsg = false)
        {
            try
            {
                // cardService.Read reports through a callback, and the UI work inside it is
                // marshalled with Dispatcher.Invoke so bound properties change on the UI thread.
                vm.cardService.Read((t) =>
                {
                    //多线程调用UI操作
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Only a dictionary with a "result" key is used. That value becomes the
                        // search keyword, and the card mode comes from IniCardConfig.
                        if (t != null && t.ContainsKey("result"))
                        {
                            vm.OrderInquiryDialogModel.Keyword = t["result"];
                            vm.OrderInquiryDialogModel.CardMode = IniCardConfig.GetCardOperate();
                          
                            //有数据且显示提示
                            var msg = t.ContainsKey("message") ? t["message"] : "";
                            // A message is shown only when one is returned and the read came from
                            // the button; continuous reads pass false.
                            if (!string.IsNullOrEmpty(msg) && showMsg)
                            {
                                vm.OrderInquiryDialogModel.IsShowMsg = true;
                                vm.OrderInquiryDialogModel.Msg = "[IC卡通用工具]" + msg;
                                
                            }
                            
                            
                            //读卡完成就执行查询店账目
                            if (!string.IsNullOrEmpty(vm.OrderInquiryDialogModel.Keyword))
                            {
                                // An empty card result fills Keyword but does not trigger a query.
                                vm.RefreshOrderCommand.Execute();
                            }
                        }
                    }));
                });
            }
            catch (Exception)
            {

            }
        }

        private void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same handling as DataGridRow_MouseLeftButtonUp, for clicks on list items: record the
            // position, send "position&Index" to RowCommand and return focus to the scan box.
            vm?.logger.Debug("DataGridRow_MouseLeftButtonUp");
            var grid = sender as FrameworkElement;
            if (grid != null)
            {
                var orderInfo = grid.DataContext as OrderInquiryInfo;
                if (orderInfo != null)
                {
                    var strParameter = "0";
                    CurrentIndex = this.vm.OrderInquiryDialogModel.OrderList.IndexOf(orderInfo);
                    strParameter = CurrentIndex.ToString();

                    strParameter = strParameter + "&" + orderInfo.Index;
                    vm?.RowCommand?.Execute(strParameter);
                    this.Focus();
                    this.SetTextFocuse();
                }
            }
        }
    }
}
