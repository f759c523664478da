/*
 * Code-behind for an authorization dialog with two modes, chosen by
 * AuthorizeDialogModel.IsAuthorityCard: a server and port entry, or a card entry fed by a scanner,
 * a card reader or typing. Keys reach OnPreviewKeyDown first. In card mode they go to tbScane and
 * CodesHelper, whose callback ScanSucces copies a finished scan into cardNumber and submits
 * through btn_Click. Each submit path builds a card number string, runs the view model's
 * AuthCommand, then calls ShowErrMsg. Most handlers depend on vm, which this_Loaded caches.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Core.Common;
using K.WindowShell.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// AuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AuthorizeDialog : UserControl
    {
        /// <summary>
        /// Cached from DataContext in this_Loaded and null until the control has loaded.
        /// </summary>
        AuthorizeDialogViewModel vm;
        /// <summary>
        /// Built with ScanSucces as its callback. OnPreviewKeyDown feeds it keys in card mode, and
        /// the submit paths ask it through IsScan whether the input came from a scan.
        /// </summary>
        public CashierModule.Helpers.ScanCodesHelper CodesHelper;
        public AuthorizeDialog()
        {
            InitializeComponent();
            CodesHelper = new CashierModule.Helpers.ScanCodesHelper(ScanSucces);
        }

        /// <summary>
        /// A Return that ends a scan copies tbScane into both the shown text and PasswordStr of
        /// cardNumber and submits. It then clears tbScane and resets the helper so the next scan
        /// starts empty. A Backspace on an empty tbScane, or a Return that did not end a scan, only
        /// resets the helper.
        /// </summary>
        private void ScanSucces(Key key)
        {
            if (CodesHelper.IsScan() && key == Key.Return)
            {
                vm.logger.Info("cardNumber输入码长度：" + (cardNumber.Text?.Length ?? 0));
                vm.logger.Info("tbScane输入码长度：" + (tbScane.Text?.Length ?? 0));
                cardNumber.Text = tbScane.Text;
                cardNumber.PasswordStr = tbScane.Text;
                btn_Click(null, null);

                tbScane.Text = ""; tbScane.Focus();
                CodesHelper.Reset();
            }
            else if (key == Key.Back && string.IsNullOrEmpty(tbScane.Text))
            {
                CodesHelper.Reset();
            }
            else if (key == Key.Return)
            {
                CodesHelper.Reset();
            }
        }

        /// <summary>
        /// Enables btn only when the box the current mode needs is non-blank: server in the
        /// two-field mode, cardNumber in card mode. For example, a server box holding only spaces
        /// keeps btn disabled.
        /// </summary>
        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            // vm is set in this_Loaded, so text changes raised while the XAML is first filled
            // would otherwise reach a null vm.
            if (!this.IsLoaded)
                return;

            if (!this.vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                if (string.IsNullOrWhiteSpace(server.Text))
                {
                    this.btn.IsEnabled = false;
                }
                else
                {
                    this.btn.IsEnabled = true;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(cardNumber.Text))
                {
                    this.btn.IsEnabled = false;
                }
                else
                {
                    this.btn.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Shared submit path for the button, ScanSucces and the Return key; the last two pass null
        /// arguments.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is AuthorizeDialogViewModel vm)
            {
                string cardNo = string.Empty;
                if (!vm.AuthorizeDialogModel.IsAuthorityCard)
                {
                    // In the two-field mode only the port value goes to AuthCommand. Selecting it
                    // lets the next entry replace it.
                    cardNo = this.port.PasswordStr;
                    this.port.SelectAll();
                }
                else
                {
                    // HandleCardString transforms the number only when CodesHelper reports a scan,
                    // the card config asks for it and the swipe switch is "1". Otherwise
                    // PasswordStr is passed unchanged.
                    if (CodesHelper.IsScan() && Core.IniConfig.IniCardConfig.NeedHandleCardString() && GlobalClass.Config?.pos_auth_swipe_card_switch == "1")
                    {
                        cardNo = Core.IniConfig.IniCardConfig.HandleCardString(this.cardNumber.PasswordStr);
                    }
                    else
                    {
                        cardNo = this.cardNumber.PasswordStr;
                    }
                    this.cardNumber.SelectAll();

                }

                vm.AuthCommand.Execute(cardNo);
                ShowErrMsg();
            }
        }

        /// <summary>
        /// Caches vm, reads the swipe switch from config, focuses the first input of the mode,
        /// sizes the dialog and sets the initial border brushes.
        /// </summary>
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if (this.DataContext is AuthorizeDialogViewModel vm)
            {
                this.vm = vm;
                this.Focusable = true;
                this.Focus();
                vm.AuthorizeDialogModel.IsSwipeCard = GlobalClass.Config?.pos_auth_swipe_card_switch == "1";
                if (!vm.AuthorizeDialogModel.IsAuthorityCard)
                {
                    this.server.Focus();

                    if (vm?.IsOpenVirtualKeyboard == true)
                        vm.AuthorizeDialogModel.ShowBtn = false;
                    else
                        vm.AuthorizeDialogModel.ShowBtn = true;

                    // The two-field dialog is 326 high while the virtual keyboard is open and 376
                    // otherwise.
                    vm.AuthorizeDialogModel.BdHeight = vm.IsOpenVirtualKeyboard ? 326 : 376;
                }
                else
                {
                    this.tbScane.Focus();
                    // ShowReadCard changes only when swiping is switched on, and then follows
                    // GlobalClass.HasCard.
                    if (vm.AuthorizeDialogModel.IsSwipeCard)
                        this.vm.AuthorizeDialogModel.ShowReadCard = GlobalClass.HasCard ? true : false;

                    // The card box is 542 wide when the read-card button shows and 714 when it
                    // does not.
                    vm.AuthorizeDialogModel.TxtCardNumberWidth = this.vm.AuthorizeDialogModel.ShowReadCard ? 542 : 714;
                    vm.AuthorizeDialogModel.ShowBtn = true;
                    vm.AuthorizeDialogModel.BdHeight =  376;
                }
                this.ChangeTextBoderBrush();
            }

        }
        /// <summary>
        /// In card mode, F1 reads a card when the reader button shows and Escape closes. Every
        /// other key, F1 included, refocuses tbScane and goes to CodesHelper. In the two-field
        /// mode, Tab swaps between server and port, F1 and F5 jump to them, Escape closes, and
        /// Return moves on or submits.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                // Alt combinations arrive as Key.System, so the F1 and Escape checks use
                // SystemKey. AnalysisKey below still receives e.Key.
                var key = e.Key == Key.System ? e.SystemKey : e.Key;

                if (key == Key.F1 && vm.AuthorizeDialogModel.IsSwipeCard && vm.AuthorizeDialogModel.ShowReadCard)
                {
                    ReadCard();
                }
                if (key == Key.Escape)
                {
                    if (this.DataContext is AuthorizeDialogViewModel vm)
                    {
                        vm.CloseCommand?.Execute();
                    }
                    e.Handled = true;
                }
                else
                {
                    this.tbScane.Focus();
                    CodesHelper.AnalysisKey(e.Key);
                }
                vm.AuthorizeDialogModel.ShowBtn = true;
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Tab:
                        if (server.IsFocused)
                        {
                            this.port.Focus();
                            this.port.SelectAll();
                        }
                        else if (port.IsFocused)
                        {
                            this.server.Focus();
                            this.server.SelectAll();
                        }

                        e.Handled = true;
                        break;
                    case Key.Escape:
                        if (this.DataContext is AuthorizeDialogViewModel vm)
                        {
                            vm.CloseCommand?.Execute();
                        }
                        e.Handled = true;
                        break;
                    case Key.F1:
                        this.server.Focus();
                        this.server.SelectAll();
                        e.Handled = true;
                        break;
                    case Key.F5:
                        this.port.Focus();
                        this.port.SelectAll();
                        e.Handled = true;
                        break;

                    // On server, Return submits if port already holds a value and otherwise moves
                    // to port. On port, or on cardNumber while btn is enabled, it submits.
                    case Key.Return:
                        if (server.IsFocused)
                        {
                            if (!string.IsNullOrWhiteSpace(port.PasswordStr))
                            {
                                btn_Click(null, null);
                            }
                            else
                            {
                                this.port.Focus();
                                this.port.SelectAll();
                            }
                        }
                        else if (port.IsFocused || (cardNumber.IsFocused && btn.IsEnabled))
                        {
                            btn_Click(null, null);
                        }
                        e.Handled = true;
                        break;
                }
                // Focus may have moved, so the border brushes are refreshed. ShowBtn stays false
                // while the virtual keyboard is open.
                this.ChangeTextBoderBrush();
                if (vm?.IsOpenVirtualKeyboard == true)
                    vm.AuthorizeDialogModel.ShowBtn = false;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// While nothing is selected, this puts cardNumber back to masked input with the normal
        /// brushes, undoing the style that ShowErrMsg applies.
        /// </summary>
        private void cardNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(cardNumber.SelectedText))
            {
                cardNumber.IsPasswordBox = true;
                cardNumber.SelectionBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#85FFFFFF"));
                cardNumber.Foreground = Application.Current.Resources["LoginTbForBrush"] as Brush;
                cardNumber.BorderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"] as Brush;
            }
        }

        /// <summary>
        /// The card service's callback runs through Dispatcher.Invoke because it touches controls.
        /// Results without a "result" key are ignored. A non-empty "message" becomes a tip prefixed
        /// with [IC卡通用工具] and stops before AuthCommand. Otherwise the number is submitted like
        /// btn_Click, except that the HandleCardString check skips IsScan. Exceptions thrown by the
        /// Read call are caught and dropped.
        /// </summary>
        private void ReadCard()
        {
            try
            {
                vm.cardService.Read(t =>
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        if (t != null && t.ContainsKey("result"))
                        {
                            cardNumber.Text = t["result"];
                            string errMsg = t.ContainsKey("message") ? t["message"] : "";
                            if (!string.IsNullOrEmpty(errMsg))
                            {
                                vm.AuthorizeDialogModel.TipTxt = "[IC卡通用工具]" + errMsg;
                                vm.AuthorizeDialogModel.ShowTip = true;
                                this.ShowErrMsg();
                                this.cardNumber.Focus();
                                this.cardNumber.SelectAll();
                                return;
                            }

                            string cardNo = string.Empty;
                            if (Core.IniConfig.IniCardConfig.NeedHandleCardString() && GlobalClass.Config?.pos_auth_swipe_card_switch == "1")
                            {
                                cardNo = Core.IniConfig.IniCardConfig.HandleCardString(cardNumber.PasswordStr);
                            }
                            else
                            {
                                cardNo = cardNumber.PasswordStr;
                            }

                            vm.AuthCommand.Execute(cardNo);
                            this.ShowErrMsg();
                        }

                    });
                });
            }
            catch (Exception)
            {
            }
        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            this.ReadCard();
        }
        /// <summary>
        /// Acts only in card mode with a tip showing. It unmasks cardNumber so the rejected number
        /// is visible, colours it with CommonErrorBrush, and selects it so the next scan or
        /// keystroke replaces it.
        /// </summary>
        public void ShowErrMsg()
        {
            if (this.vm.AuthorizeDialogModel.ShowTip && this.vm.AuthorizeDialogModel.IsAuthorityCard)
            {
                cardNumber.IsPasswordBox = false;
                cardNumber.Text = cardNumber.PasswordStr;
                cardNumber.SelectionBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#40FF2E47"));
                cardNumber.Foreground = Application.Current.Resources["CommonErrorBrush"] as Brush;
                cardNumber.BorderBrush = Application.Current.Resources["CommonErrorBrush"] as Brush;
                cardNumber.Focus();
                cardNumber.SelectAll();
            }
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// If GlobalClass.HasCard is true, this only calls cardService.BreakOperate and leaves the
        /// window open; otherwise it closes the hosting Window. It does nothing when DataContext is
        /// not an AuthorizeDialogViewModel.
        /// </summary>
        private void Close()
        {
            if (this.DataContext is AuthorizeDialogViewModel vm)
            {
                if (GlobalClass.HasCard)
                {
                    this.vm?.logger?.Info($"如果有设置卡，走esc中断操作，反之正常关闭");
                    this.vm.cardService.BreakOperate();
                    return;
                }
                var window = Window.GetWindow(this);
                this.vm?.logger?.Info($"当前窗体是：{window}");
                window.Close();
            }
        }
        /// <summary>
        /// The focused box's border gets s1 when that resource exists and is non-empty, else s2,
        /// and the other border gets s2. Focus on tbScane highlights PwdBoderBrush, as port does.
        /// If none of the three has focus, both brushes keep their values.
        /// </summary>
        public void ChangeTextBoderBrush()
        {
            if(this.vm != null)
            {
                var s1 = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"]?.ToString();
                var s2 = Application.Current.Resources["LoginBoderBrush"].ToString();

                if (this.server.IsFocused)
                {
                    this.vm.AuthorizeDialogModel.NameBoderBrush = !string.IsNullOrEmpty(s1) ? s1 : s2;
                    this.vm.AuthorizeDialogModel.PwdBoderBrush = s2;
                }
                else if (this.port.IsFocused)
                {
                    this.vm.AuthorizeDialogModel.PwdBoderBrush = !string.IsNullOrEmpty(s1) ? s1 : s2;
                    this.vm.AuthorizeDialogModel.NameBoderBrush = s2;
                }
                else if (this.tbScane.IsFocused)
                {
                    this.vm.AuthorizeDialogModel.PwdBoderBrush = !string.IsNullOrEmpty(s1) ? s1 : s2;
                    this.vm.AuthorizeDialogModel.NameBoderBrush = s2;
                }
            }
         
        }
        /// <summary>
        /// Applies the same brush rule to PwdBoderBrush alone as port loses or gains focus.
        /// </summary>
        private void port_LostFocus(object sender, RoutedEventArgs e)
        {
            var s2 = Application.Current.Resources["LoginBoderBrush"].ToString();
            this.vm.AuthorizeDialogModel.PwdBoderBrush = s2;
        }

        private void port_GotFocus(object sender, RoutedEventArgs e)
        {
            var s1 = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"]?.ToString();
            var s2 = Application.Current.Resources["LoginBoderBrush"].ToString();
            vm.AuthorizeDialogModel.PwdBoderBrush = !string.IsNullOrEmpty(s1) ? s1 : s2;
        }
    }
}
