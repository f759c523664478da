/*
 * Runs a tabbed settings dialog. Before the user leaves the current tab or closes the dialog, it
 * asks that tab's view model whether anything changed, and if so it lets the dialog view model's
 * ShowTips decide whether to go on. Each tab's PreviewMouseDown runs the CheckData_* methods for
 * the other tabs and cancels the click when one returns false. It then builds some tab views on
 * their first visit and calls RegistThem. The appearance tab keeps its pending choice in curTheme:
 * SwichTheme sets it, ButtonEx_Click saves it through the view model, CheckData_Theme compares it
 * with the stored "Theme" config value, and RegistThem resets it from that value. Escape and the
 * close button share one path that runs every check before CloseCommand.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.Controls.Controls.Helper;
using K.Controls.Properties;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// SettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingDialog : UserControl
    {
        /// <summary>
        /// 当前主题键值
        /// </summary>
        private string curTheme = string.Empty;

        /// <summary>
        /// Hooks Unloaded so that the dialog view model's UnLoadData runs whenever this control
        /// leaves the visual tree. If the DataContext is not a SettingDialogViewModel at that
        /// moment, nothing is called.
        /// </summary>
        public SettingDialog()
        {
            InitializeComponent();

            // The DataContext is read when Unloaded fires, not when the constructor runs, so a
            // context assigned after construction is still reached.
            this.Unloaded += (o, e) => {
                var ctx = this.DataContext as SettingDialogViewModel;
                if (ctx != null)
                {
                    ctx.UnLoadData();
                }
            };               
        }

        /// <summary>
        /// Enter is swallowed on every tab except the seven listed, so on the delivery, appearance
        /// and price-tag tabs it never reaches child controls. Escape takes the same route as the
        /// close button, including the unsaved-change prompts.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // For example, with tabTheme selected all seven IsSelected values are false, so
                // Handled is set and Enter does nothing.
                if (!tabPosKey.IsSelected && !tabPos.IsSelected && !tabPrint.IsSelected && !tabOther.IsSelected && !tabUnionPay.IsSelected && !tabScaleView.IsSelected && !tabCustomUnionPay.IsSelected)
                {
                    e.Handled = true;
                }
               
            }
            else if (e.Key == Key.Escape)
            {
                // Null sender and args are passed because ButtonUserControl_Click uses neither.
                this.ButtonUserControl_Click(null,null);
            }
        }

        /// <summary>
        /// When hotkey_setting_mode is "2", the POS shortcut tab is hidden. If Funcs is null, the
        /// null-conditional yields null, which does not equal "2", so the tab stays visible.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            //POS快速键设置 -- 界面隐藏按钮
            tabPosKey.Visibility = GlobalClass.Funcs?.hotkey_setting_mode == "2" ?
                                            Visibility.Collapsed : Visibility.Visible;

            // Turning the IME off and taking focus lets key presses reach OnPreviewKeyDown
            // straight away, without the user clicking inside the dialog first.
            InputMethod.SetPreferredImeState(this, InputMethodState.Off);
            this.Focusable = true;
            this.Focus();
        }

        #region 外观设置

        /// <summary>
        /// 初始化主题样式
        /// </summary>
        private void InitTheme(string theme)
        {
            // Maps a stored theme key to its check handler, which calls SwichTheme, so the
            // matching check box and border are highlighted and curTheme is set. An unknown key
            // leaves the current selection and curTheme as they were. The view model's LoadTheme
            // receives this method as a callback.
            switch (theme)
            {
                case "BlackTheme":
                    checkBlack_Click(null, null);
                    break;
                case "WhiteTheme":
                    checkWhite_Click(null, null);
                    break;
                case "NewBlackTheme":
                    checkBlacknew_Click(null, null);
                    break;
                case "NewWhiteTheme":
                    checkWhitenew_Click(null, null);
                    break;
                case "FreshBlackTheme":
                    checkBlackFresh_Click(null, null);
                    break;
                case "FreshWhiteTheme":
                    checkWhiteFresh_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        #endregion 外观设置

        #region 数据更改询问提示

        /// <summary>
        /// 取消订单设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Delivery()
        {
            // Starts as true, so the caller goes on unless a prompt actually runs and ShowTips
            // returns false. The same applies when the DataContext is missing or the delivery tab
            // is not selected.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabDelivery.IsSelected)
                {
                    // The as-casts give null when Content has not been built or is another type,
                    // and in that case no prompt is shown.
                    var content = tabDelivery.Content as DeliveryView;
                    if (content != null)
                    {
                        var viewCtx = content.DataContext as DeliveryViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 取消POS设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_PosQuickKey()
        {
            // Same pattern as the delivery check: it can only prompt while tabPosKey is selected
            // and its view model reports a change. Because the POS key view is created lazily, a
            // tab never visited has null Content and passes.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabPosKey.IsSelected)
                {
                    var posQuickkeyView = tabPosKey.Content as PosQuickKeyView;
                    if (posQuickkeyView != null)
                    {
                        var viewCtx = posQuickkeyView.DataContext as PosQuickKeyViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }
        /// <summary>
        /// 取消POS条码设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Pos()
        {
            // Passes unless the barcode tab is selected and its PosViewModel reports a change.
            // When it does, the ShowTips result becomes the return value.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabPos.IsSelected)
                {
                    var posView = tabPos.Content as PosView;
                    if (posView != null)
                    {
                        var viewCtx = posView.DataContext as PosViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }
        /// <summary>
        /// 取消打印设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Print()
        {
            // The print tab holds a nested TabControl, and only its selected sub-tab is checked,
            // using whichever change test belongs to that sub-tab.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabPrint.IsSelected)
                {
                    var printView = tabPrint.Content as PrintView;
                    if (printView != null)
                    {
                        var viewCtx = printView.DataContext as PrintViewModel;
                        if (viewCtx != null)
                        {
                            var isChanged = false;
                            // The sub-tab is identified by comparing its header text with
                            // localized strings from Lang. Headers are therefore expected to be
                            // exactly those Lang values; any other header falls through and counts
                            // as unchanged.
                            foreach (TabItem titem in printView.tabControl.Items)
                            {
                                if (titem.IsSelected)
                                {
                                    #region 小票

                                    if (titem.Header.ToString() == Lang.bt_ticket)
                                    {
                                        // The receipt and cash-drawer sub-tabs have their own view
                                        // models, reached through named child views. Every other
                                        // sub-tab is checked through PrintViewModel methods.
                                        var printTicketView = printView.smallTicketView.DataContext as SmallTicketSettingViewModel;
                                        if (printTicketView == null)
                                            break;

                                        isChanged = printTicketView.HasChanged();
                                        break;
                                    }

                                    #endregion 小票

                                    #region 驱动打印

                                    if (titem.Header.ToString() == Lang.bt_drive_print)
                                    {
                                        // Driver printing reuses CheckUsbPrint_interval as its
                                        // change test, and its result is taken as "changed".
                                        isChanged = viewCtx.CheckUsbPrint_interval();
                                        break;
                                    }

                                    #endregion 驱动打印

                                    #region 指令打印

                                    if (titem.Header.ToString() == Lang.bt_instruction_print)
                                    {
                                        isChanged = viewCtx.HasChanged_PrintCom();
                                        break;
                                    }

                                    #endregion 指令打印

                                    #region 钱箱

                                    if (titem.Header.ToString() == Lang.bt_cashbox)
                                    {
                                        var tillView = printView.tillView.DataContext as TillViewModel;
                                        if (tillView == null)
                                            break;

                                        isChanged = tillView.HasChanged();
                                        break;
                                    }

                                    #endregion 钱箱

                                    #region （打印设置）

                                    if (titem.Header.ToString() == Lang.bt_print_setting)
                                    {
                                        isChanged = viewCtx.HasChanged_PrintInterval();
                                        break;
                                    }

                                    #endregion （打印设置）

                                    // This break ends the loop after the first selected sub-tab
                                    // whatever its header is, so no later item is examined.
                                    break;
                                }
                            }

                            // ShowTips runs at most once per call, after the loop has picked a
                            // single sub-tab.
                            if (isChanged)
                                isOk = ctx.ShowTips();
                        }
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 取消扫码枪设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Scale()
        {
            // Mirrors CheckData_Print for the scale tab. The selected item of scaleView.tabcontrol
            // picks which of three ScaleViewModel change tests runs, and an unmatched header
            // counts as unchanged.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabScaleView.IsSelected)
                {
                    var scaleView = tabScaleView.Content as ScaleView;
                    if (scaleView != null)
                    {
                        var viewCtx = scaleView.DataContext as ScaleViewModel;
                        if (viewCtx != null)
                        {
                            var isChanged = false;
                            foreach (TabItem titem in scaleView.tabcontrol.Items)
                            {
                                if (titem.IsSelected)
                                {
                                    #region 收银台串口称

                                    if (titem.Header.ToString() == Lang.bt_cash_register_scale)
                                    {
                                        isChanged = viewCtx.HasChanged_Buisness_Pricing();
                                        break;
                                    }

                                    #endregion 收银台串口称

                                    #region 条码称重

                                    if (titem.Header.ToString() == Lang.bt_pricing_scale)
                                    {
                                        isChanged = viewCtx.HasChanged_Save();
                                        break;
                                    }

                                    #endregion 条码称重

                                    #region 条码称售价条码

                                    if (titem.Header.ToString() == Lang.bt_business_settings)
                                    {
                                        isChanged = viewCtx.HasChanged_Buisness();
                                        break;
                                    }

                                    #endregion 条码称售价条码

                                    // Stops at the first selected item even when its header
                                    // matches none of the three Lang strings.
                                    break;
                                }
                            }

                            if (isChanged)
                                isOk = ctx.ShowTips();
                        }
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 取消银联终端参数设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_UnionPay()
        {
            // Passes unless the bank card terminal tab is selected and its view model reports a
            // change.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabUnionPay.IsSelected)
                {
                    var unionPayView = tabUnionPay.Content as UnionPayView;
                    if (unionPayView != null)
                    {
                        var viewCtx = unionPayView.DataContext as UnionPayViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 取消其他设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Other()
        {
            // Passes unless the other-peripherals tab is selected and its view model reports a
            // change. Its view is created the first time that tab is clicked.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabOther.IsSelected)
                {
                    var otherView = tabOther.Content as OtherPeripheralsView;
                    if (otherView != null)
                    {
                        var viewCtx = otherView.DataContext as OtherPeripheralsViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }

        /// <summary>
        /// 取消外观设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_Theme()
        {
            // Unlike the other checks, no view model is asked here. A change means the persisted
            // "Theme" value differs from curTheme, the key SwichTheme last stored for the
            // on-screen selection.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabTheme.IsSelected)
                {
                    // Example: the config holds "BlackTheme" and the user ticks White, so curTheme
                    // is "WhiteTheme"; the two differ and the prompt is shown.
                    var themekey = ConfigHelper.ReadValue("Theme");
                    if (themekey != curTheme)
                        isOk = ctx.ShowTips();
                }
            }
            return isOk;
        }
        /// <summary>
        /// 取消价签设置询问是否保存更改的数据
        /// </summary>
        /// <returns></returns>
        private bool CheckData_PriceTag()
        {
            // Passes unless the price-tag tab is selected and its view model reports a change.
            bool isOk = true;
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (tabPriceTag.IsSelected)
                {
                    var printTagView = tabPriceTag.Content as PrintTagView;
                    if (printTagView != null)
                    {
                        var viewCtx = printTagView.DataContext as PrintTagViewModel;
                        if (viewCtx != null && viewCtx.HasChanged())
                            isOk = ctx.ShowTips();
                    }
                }
            }
            return isOk;
        }
        #endregion 数据更改询问提示



        /// <summary>
        /// Resets the appearance selection to the persisted theme and drops any unsaved pick. Every
        /// tab handler except the appearance tab's calls it after a successful switch, so
        /// CheckData_Theme sees no difference once the user has left that tab.
        /// </summary>
        public void RegistThem()
        {
            var theme = ConfigHelper.ReadValue("Theme");
            // This initial value is always replaced, because the switch below assigns usetheme on
            // every branch.
            Theme usetheme = Theme.Black;
            switch (theme)
            {
                case "BlackTheme":
                    usetheme = Theme.Black;
                    break;
                case "WhiteTheme":
                    usetheme = Theme.White;
                    break;
                case "NewWhiteTheme":
                    usetheme = Theme.WhiteNew;
                    break;
                case "NewBlackTheme":
                    usetheme = Theme.BlackNew;
                    break;
                case "FreshBlackTheme":
                    usetheme = Theme.BlackFresh;
                    break;
                case "FreshWhiteTheme":
                    usetheme = Theme.WhiteFresh;
                    break;
                // A missing or unknown config value falls back to BlackNew, so after this call
                // curTheme is never left empty.
                default:
                    usetheme = Theme.BlackNew;
                    break;
            }
            // SwichTheme only updates the check boxes, borders and curTheme; nothing is written
            // back to the config here.
            SwichTheme(usetheme);
        }

        /// <summary>
        /// Saves the pending appearance choice. On success, the same key is applied again through
        /// InitTheme. On failure, the view model's LoadTheme is given InitTheme so the selection
        /// can be restored from what it loads.
        /// </summary>
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                // curTheme is empty until SwichTheme has run at least once. Saving in that state
                // only shows the save-failed warning and calls neither SaveTheme nor LoadTheme.
                if (!string.IsNullOrEmpty(curTheme))
                {
                    var issave = ctx.SaveTheme(curTheme);
                    if (issave)
                        InitTheme(curTheme);
                    else
                        ctx.LoadTheme(InitTheme);
                }
                else
                    ctx.SetTopTips(IconTypes.warn, Lang.tip_save_fail);

            }
        }

        /// <summary>
        /// Close path, also used by Escape. The nine checks run in order and short-circuit. Only
        /// the check for the selected tab can prompt, and a false ShowTips result cancels the
        /// close.
        /// </summary>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
                    return;

                // The null-conditional skips the call when the view model exposes no CloseCommand,
                // and the dialog then stays open.
                ctx.CloseCommand?.Execute();
            }
        }

        #region 主题切换样式
        /// <summary>
        /// Clicking a theme preview border has the same effect as ticking its check box: both go
        /// through SwichTheme.
        /// </summary>
        private void blackBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.SwichTheme(Theme.Black);
        }

        private void whiteBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.SwichTheme(Theme.White);          
        }

        private void blacknewBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            this.SwichTheme(Theme.BlackNew);
        }

        private void whitenewBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            this.SwichTheme(Theme.WhiteNew);   
        }

        private void blackBorderFresh_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.SwichTheme(Theme.BlackFresh);
        }

        private void whiteBorderFresh_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            this.SwichTheme(Theme.WhiteFresh);
        }
        #endregion

        /// <summary>
        /// Clears all six check boxes and borders first, so exactly one stays marked when a known
        /// theme is passed. The chosen border is then painted with the application resource
        /// InitBtnEnterBackBrush, and curTheme receives the key string that RegistThem and
        /// InitTheme read back.
        /// </summary>
        private void SwichTheme(Theme theme)
        {
            checkWhite.IsChecked = false;
            checkBlack.IsChecked = false;
            checkWhitenew.IsChecked = false;
            checkBlacknew.IsChecked = false;
            checkBlackFresh.IsChecked = false;
            checkWhiteFresh.IsChecked = false;
            whiteBorder.BorderBrush = Brushes.Transparent;
            blackBorder.BorderBrush = Brushes.Transparent;
            whiteBordernew.BorderBrush = Brushes.Transparent;
            blackBordernew.BorderBrush = Brushes.Transparent;
            blackBorderFresh.BorderBrush= Brushes.Transparent;
            whiteBorderFresh.BorderBrush= Brushes.Transparent;
            // The key strings set here must match the cases in InitTheme and RegistThem. If they
            // did not match, a saved key would no longer re-select its check box and would fall
            // back to BlackNew.
            switch (theme)
            {
                case Theme.White:
                    checkWhite.IsChecked = true;
                    // The as-cast gives a null brush if the resource is missing or is not a Brush,
                    // which leaves the border without a brush.
                    whiteBorder.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "WhiteTheme";
                    break;
                case Theme.Black:
                    checkBlack.IsChecked = true;
                    blackBorder.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "BlackTheme";
                    break;
                case Theme.WhiteNew:
                    checkWhitenew.IsChecked = true;
                    whiteBordernew.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "NewWhiteTheme";
                    break;
                case Theme.BlackNew:
                    checkBlacknew.IsChecked = true;
                    blackBordernew.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "NewBlackTheme";
                    break;
                case Theme.BlackFresh:
                    checkBlackFresh.IsChecked = true;
                    blackBorderFresh.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "FreshBlackTheme";
                    break;
                case Theme.WhiteFresh:
                    checkWhiteFresh.IsChecked = true;
                    whiteBorderFresh.BorderBrush = Application.Current.Resources["InitBtnEnterBackBrush"] as Brush;
                    curTheme = "FreshWhiteTheme";
                    break;
                // Unreachable for the six values used in this class. Any other value leaves
                // everything cleared and keeps the previous curTheme.
                default:
                    break;
            }
        }

        /// <summary>
        /// The check-box handlers match the border handlers one for one, and InitTheme also calls
        /// them to apply a stored key.
        /// </summary>
        private void checkBlack_Click(object sender, RoutedEventArgs e)
        {
            this.SwichTheme(Theme.Black);
        }

        private void checkWhite_Click(object sender, RoutedEventArgs e)
        {
            this.SwichTheme(Theme.White);
        }

        private void checkBlacknew_Click(object sender, RoutedEventArgs e)
        {

            this.SwichTheme(Theme.BlackNew);
        }

        private void checkWhitenew_Click(object sender, RoutedEventArgs e)
        {

            this.SwichTheme(Theme.WhiteNew);
        }

        private void checkBlackFresh_Click(object sender, RoutedEventArgs e)
        {
            this.SwichTheme(Theme.BlackFresh);
        }

        private void checkWhiteFresh_Click(object sender, RoutedEventArgs e)
        {
            this.SwichTheme(Theme.WhiteFresh);

        }

        #region 菜单选中

        /// <summary>
        /// Leaving for the delivery tab first runs every other tab's check; CheckData_Delivery is
        /// skipped because that tab is the target. A false result marks the mouse event handled, so
        /// the TabItem is not selected.
        /// </summary>
        private void tabDelivery_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            // The item is selected only when the event source is the TabItem itself. If the click
            // came from a child element, nothing is selected here and the event stays unhandled.
            var temp = e.Source as TabItem;
            if (temp != null)
            {
                temp.IsSelected = true;
            }
            // Called after every successful switch so that an unsaved appearance pick is dropped;
            // CheckData_Theme has already prompted about it by this point.
            this.RegistThem();
        }

        /// <summary>
        /// Omits CheckData_PosQuickKey so that clicking the already selected POS key tab never
        /// prompts about its own edits.
        /// </summary>
        private void tabPosKey_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            // The view is built on the first visit only and then kept. The CheckData method for a
            // tab never opened therefore meets null Content and passes.
            if (tabPosKey.Content == null)
                tabPosKey.Content = new PosQuickKeyView();
            tabPosKey.IsSelected = true;
            this.RegistThem();
        }

        /// <summary>
        /// Omits the print check for the same reason, and builds PrintView on first visit. Its
        /// nested tabs are what CheckData_Print later inspects.
        /// </summary>
        private void tabPrint_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            if (tabPrint.Content == null)
                tabPrint.Content = new PrintView();
            tabPrint.IsSelected = true;
            this.RegistThem();
        }

        /// <summary>
        /// Omits the scale check and builds ScaleView lazily, like the print tab.
        /// </summary>
        private void tabScaleView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            if (tabScaleView.Content == null)
                tabScaleView.Content = new ScaleView();
            tabScaleView.IsSelected = true;
            this.RegistThem();
        }

        /// <summary>
        /// Omits CheckData_Pos. Content is not created here, so whatever tabPos already holds is
        /// what CheckData_Pos inspects.
        /// </summary>
        private void tabPos_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            var temp = e.Source as TabItem;
            if (temp != null)
            {
                temp.IsSelected = true;
            }
            this.RegistThem();
        }
        /// <summary>
        /// Omits CheckData_PriceTag, the check for the tab being entered, and selects through
        /// e.Source like the delivery handler.
        /// </summary>
        private void tabPrintTagView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme())
            {
                e.Handled = true;
                return;
            }
            var temp = e.Source as TabItem;
            if (temp != null)
            {
                temp.IsSelected = true;
            }
            this.RegistThem();
        }
        /// <summary>
        /// Omits CheckData_UnionPay and selects through e.Source.
        /// </summary>
        private void tabUnionPay_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            var temp = e.Source as TabItem;
            if (temp != null)
            {
                temp.IsSelected = true;
            }
            this.RegistThem();
        }

        /// <summary>
        /// Builds OtherPeripheralsView before selecting, so the view exists even when e.Source is
        /// not the TabItem and the selection is left to the default handling.
        /// </summary>
        private void tabOther_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            if (tabOther.Content == null)
                tabOther.Content = new OtherPeripheralsView();
            var temp = e.Source as TabItem;
            if (temp != null)
            {
                temp.IsSelected = true;
            }
            this.RegistThem();
        }

        /// <summary>
        /// Handles nothing at all when the DataContext is not a SettingDialogViewModel. Unlike the
        /// other handlers, it does not call RegistThem; it asks the view model to load the theme
        /// and hands InitTheme over as the callback.
        /// </summary>
        private void tabTheme_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var ctx = this.DataContext as SettingDialogViewModel;
            if (ctx != null)
            {
                if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos()
                    || !CheckData_Print() || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_PriceTag())
                {
                    e.Handled = true;
                    return;
                }
                var tabItem = e.Source as TabItem;
                if (tabItem != null)
                {
                    // LoadTheme runs before the tab is selected, so curTheme and the check boxes
                    // reflect the loaded value by the time the appearance tab shows.
                    ctx.LoadTheme(InitTheme);
                    tabItem.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// Runs all nine checks, because no CheckData method exists for this tab. It builds
        /// CustomPaySettingView on first visit.
        /// </summary>
        private void tabCustomUnionPay_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!CheckData_Delivery() || !CheckData_PosQuickKey() || !CheckData_Pos() || !CheckData_Print()
                    || !CheckData_Scale() || !CheckData_UnionPay() || !CheckData_Other() || !CheckData_Theme() || !CheckData_PriceTag())
            {
                e.Handled = true;
                return;
            }
            if (tabCustomUnionPay.Content == null)
                tabCustomUnionPay.Content = new CustomPaySettingView();
            tabCustomUnionPay.IsSelected = true;
            this.RegistThem();
        }

        #endregion 菜单选中
    }
}
