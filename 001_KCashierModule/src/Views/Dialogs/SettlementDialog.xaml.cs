/*
 * Code-behind for a settlement dialog. It passes keyboard, mouse and quick-key input to commands
 * on the SettlementDialogViewModel taken from its DataContext. On load it caches that view model
 * and sizes the payment tiles from the primary screen's aspect ratio. It also registers the same
 * date actions (today, yesterday, the day before, custom, confirm, close) both as callbacks on the
 * embedded date page sdskeyPage and in QuickKeyManager, so either source runs the same code. Each
 * key press goes first to QuickKeyManager and is then matched against the operator list to switch
 * pages. The date helpers highlight one of four date buttons and write the chosen day into
 * EditeDate as yyyy-MM-dd.
 */
using K.CashierModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.Controls.Controls;
using K.Core.Definition;
using System.Linq;
using K.CashierModule.Views.Dialogs.Settlement;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// SettlementDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettlementDialog : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded, and only when the DataContext is a
        /// SettlementDialogViewModel; until then it is null, which is why most handlers check it or
        /// use null-conditional calls.
        /// </summary>
        private SettlementDialogViewModel vm;

        public SettlementDialog()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Auto-repeat events are skipped, so holding a key down runs its quick key and its
            // page switch only once.
            if (e.IsRepeat)
            {
                return;
            }

            // Quick keys are looked up by view type: normally this dialog's type, but the date
            // page's type while IsShowDateQKey is set, so the SettlementDateSelectKeyView_*
            // bindings registered on load take over from the SettlementDialog_* ones.
            Type window_type = this.GetType();
            if (null != vm && vm.SettlementDialogModel.IsShowDateQKey)
            {
                window_type = sdskeyPage.GetType();
            }
            // The key is passed as its integer enum value.
            QuickKeyManager.Instance.Exec(window_type, Convert.ToInt32(e.Key), null);

            // Each operator's Key string is compared with the key name ignoring case; for example,
            // an entry with Key "f1" matches Key.F1, whose ToString is "F1". The first match
            // switches to that operator's page, marks the event handled and ends the loop.
            foreach (var item in vm.SettlementDialogModel.OperList)
            {
                if (item.Key.ToUpper() == e.Key.ToString().ToUpper())
                {
                    this.vm?.IndexPageCommand?.Execute(item.Index);
                    // After the page switch, opertb is shown when the selected duty settlement has
                    // no cashier name and collapsed otherwise; the mouse handler for operbd
                    // applies the same rule.
                    if (string.IsNullOrEmpty(vm.SettlementDialogModel.DutySettlement.cashier_name))
                        this.opertb.Visibility = Visibility.Visible;
                    else
                        this.opertb.Visibility = Visibility.Collapsed;
                    e.Handled = true;
                    break;
                }
            }

            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            // This local shadows the field, and the field is assigned only when the cast succeeds;
            // if the DataContext is null or another type, none of this block runs, including the
            // quick-key registration.
            var vm = this.DataContext as SettlementDialogViewModel;
            if (null != vm)
            {
                this.vm = vm;
                // The control has to be focusable and focused for OnPreviewKeyDown to receive key
                // strokes.
                this.Focusable = true;
                this.Focus();

                // A settlement of Type "class" shows the operator border operbd; any other type
                // shows opertb instead.
                if (vm.SettlementDialogModel.Type == "class")
                    this.operbd.Visibility = Visibility.Visible;
                else
                    this.opertb.Visibility = Visibility.Visible;

                // Worked cases: 1920x1080 gives 1.777…, inside the first range, so tiles are
                // 200x96. 1024x768 gives 1.333…, so they are 130x96. 1280x800 gives exactly 1.6,
                // so they are 175x96. Any other ratio falls back to 130x96.
                double wid = SystemParameters.PrimaryScreenWidth;
                double hei = SystemParameters.PrimaryScreenHeight;
                // 获取屏幕宽高比
                double ratio = wid / hei;
                // 根据宽高比调整收款方式的宽高，确保宽高比始终接近2/1
                if (ratio > 1.77 && ratio < 1.79)
                {//16:9
                    vm.SettlementDialogModel.PayWidth = 200;
                    vm.SettlementDialogModel.PayHeight = 96;
                }
                else if (ratio > 1.33 && ratio < 1.35)
                {//4:3
                    vm.SettlementDialogModel.PayWidth = 130;
                    vm.SettlementDialogModel.PayHeight = 96;
                }
                else if (ratio == 1.6)
                {
                    vm.SettlementDialogModel.PayWidth = 175;
                    vm.SettlementDialogModel.PayHeight = 96;
                }
                else
                {
                    vm.SettlementDialogModel.PayWidth = 130;
                    vm.SettlementDialogModel.PayHeight = 96;
                }

                // canbd is placed three tiles to the right, counting a 20-pixel gap per tile; with
                // 200-wide tiles that is (200+20)*3 = 660.
                this.canbd.SetValue(Canvas.LeftProperty, (vm.SettlementDialogModel.PayWidth + 20) * 3);

                // Vm_EventGiftOk switches this control's focusability whenever the view model
                // raises EventGiftShow.
                vm.EventGiftShow += Vm_EventGiftOk;
                // The date page's own button callbacks and the SettlementDateSelectKeyView_* quick
                // keys below call the same methods, so a mouse or keyboard choice gives the same
                // result. Closing runs CancelCommand and then resets the selection to today.
                sdskeyPage.CloseAction += () =>
                {
                    this.vm.CancelCommand.Execute();
                    TodayBtn();
                };

                sdskeyPage.BtnEnterAction += () =>
                {
                    this.vm?.UpateDateEnterCommand.Execute();

                };
                sdskeyPage.TodayAction += () =>
                {
                    TodayBtn();
                };
                sdskeyPage.YesterdayAction += () =>
                {
                    YesterdayBtn();
                };
                sdskeyPage.BeforedayAction += () =>
                {
                    BeforedayBtn();
                };
                sdskeyPage.CustomDateAction += () =>
                {
                    CustomDateBtn();
                };

                //设置快捷方式
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_Close, () =>
                {
                    Window.GetWindow(this)?.Close();
                });
                // The print key prints only while IsShowAllVipInfo is false; while it is true, the
                // same key runs ReturnCommand instead.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_Print, () =>
                {
                    if (false == vm.SettlementDialogModel.IsShowAllVipInfo)
                        this.vm?.PrintCommand.Execute();
                    else
                        this.vm?.ReturnCommand.Execute();
                });
                // Each paging key runs both the payment paging command and the VIP recharge
                // page-turn command, passing the matching "left" or "right" direction.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_UpPage, () =>
                {
                    this.vm?.UpPayCommand.Execute();
                    this.vm?.VipRechargePayPageRurningCommand.Execute("left");
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_DownPage, () =>
                {
                    this.vm?.DownPayCommand.Execute();
                    this.vm?.VipRechargePayPageRurningCommand.Execute("right");
                });
                // Opening date editing also resets the highlight and EditeDate to today, so the
                // date page always starts on the current day.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_UpdateDate, () =>
                {
                    this.vm?.UpateDateCommand.Execute();
                    this.TodayBtn();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Close, () =>
                {
                    this.vm.CancelCommand.Execute();
                    this.TodayBtn();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Enter, () =>
                {
                    this.vm?.UpateDateEnterCommand.Execute();

                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Today, () =>
                {
                    TodayBtn();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Yesterday, () =>
                {
                    YesterdayBtn();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Beforeday, () =>
                {
                    BeforedayBtn();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDateSelectKeyView_Custom, () =>
                {
                    CustomDateBtn();
                });
                //会员储值按[X]返回交易汇总界面，再按[X]关闭该界面
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.SettlementDialog_Return, () =>
                {
                    //当vm.SettlementDialogModel.IsShowAllVipInfo为True的时候不能操作，防止显示出结算界面
                    if (false == vm.SettlementDialogModel.ShowVipAll)
                        vm.SettlementDialogModel.IsShowAllVipInfo = true;
                });
            }
        }

        /// <summary>
        /// When the gift view is reported shown, the dialog stops being focusable. When it is
        /// hidden, the dialog becomes focusable again and retakes focus, so key handling in
        /// OnPreviewKeyDown resumes.
        /// </summary>
        private void Vm_EventGiftOk(bool isShow)
        {
            if (isShow)
            {
                Focusable = false;
            }
            else
            {
                Focusable = true;
                Focus();
            }
        }

        /// <summary>
        /// 今天
        /// </summary>
        private void TodayBtn()
        {
            // Highlights and focuses the Today button, then stores the local current date; the
            // day-offset helpers below follow the same pattern.
            ChangeBackground("1");
            vm.EditeDate = DateTime.Now.ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// 昨天
        /// </summary>
        private void YesterdayBtn()
        {
            ChangeBackground("2");
            // AddDays works on local time and handles month and year boundaries, so the first of a
            // month yields the last day of the previous month.
            vm.EditeDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// 前天
        /// </summary>
        private void BeforedayBtn()
        {
            ChangeBackground("3");
            vm.EditeDate = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// 自定义按钮
        /// </summary>
        private void CustomDateBtn()
        {
            // Highlights the custom button and runs CustomDateCommand. It then moves the current
            // EditeDate into EditeDateCustom and clears EditeDate, so the custom value is kept
            // apart from the preset days.
            ChangeBackground("4");
            this.vm?.CustomDateCommand.Execute();
            vm.EditeDateCustom = vm.EditeDate;
            vm.EditeDate = "";
            // The highlight then returns to the Today button, and focus goes back to the dialog so
            // that quick keys keep reaching it.
            ChangeBackground("1");
            // Focus() returns false when focus could not be taken, and in that case it is tried
            // once more.
            if (!this.Focus())
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Codes "1" to "4" stand for today, yesterday, the day before and custom. Each code
        /// focuses its button and paints it with MainBtnBackBrush and CommonWhiteBrush, and paints
        /// the other three with the neutral brushes from application resources. Any other code
        /// leaves every button unchanged.
        /// </summary>
        private void ChangeBackground(string btntype)
        {
            switch (btntype)
            {
                case "1":
                    sdskeyPage.btnToday.Focus();
                    sdskeyPage.btnToday.Background = (SolidColorBrush)Application.Current.Resources["MainBtnBackBrush"];
                    sdskeyPage.btnYesterday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnBeforeday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnCustomDate.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnToday.Foreground = (SolidColorBrush)Application.Current.Resources["CommonWhiteBrush"];
                    sdskeyPage.btnYesterday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnBeforeday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnCustomDate.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    break;
                case "2":
                    sdskeyPage.btnYesterday.Focus();
                    sdskeyPage.btnYesterday.Background = (SolidColorBrush)Application.Current.Resources["MainBtnBackBrush"];
                    sdskeyPage.btnToday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnBeforeday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnCustomDate.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnToday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnYesterday.Foreground = (SolidColorBrush)Application.Current.Resources["CommonWhiteBrush"];
                    sdskeyPage.btnBeforeday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnCustomDate.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    break;
                case "3":
                    sdskeyPage.btnBeforeday.Focus();
                    sdskeyPage.btnBeforeday.Background = (SolidColorBrush)Application.Current.Resources["MainBtnBackBrush"];
                    sdskeyPage.btnToday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnYesterday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnCustomDate.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnToday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnYesterday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnBeforeday.Foreground = (SolidColorBrush)Application.Current.Resources["CommonWhiteBrush"];
                    sdskeyPage.btnCustomDate.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    break;
                case "4":
                    sdskeyPage.btnCustomDate.Focus();
                    sdskeyPage.btnCustomDate.Background = (SolidColorBrush)Application.Current.Resources["MainBtnBackBrush"];
                    sdskeyPage.btnToday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnYesterday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnBeforeday.Background = (SolidColorBrush)Application.Current.Resources["FFFFFF15_E9E9ED_Brush"];
                    sdskeyPage.btnToday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnYesterday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnBeforeday.Foreground = (SolidColorBrush)Application.Current.Resources["FFFFFF80_31353C_Brush"];
                    sdskeyPage.btnCustomDate.Foreground = (SolidColorBrush)Application.Current.Resources["CommonWhiteBrush"];
                    break;
                default:
                    return;
            }
        }

        private void TextBlock_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Turns off the view model's detail flag; nothing happens until the view model is set.
        /// </summary>
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            if (null != vm)
            {
                vm.SettlementDialogModel.ShowDetail = false;
            }
        }

        private void closebtn_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// The clicked element's Tag, set in XAML, tells ShowDetail which detail to open.
        /// </summary>
        private void bdDetail_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null != vm)
                vm.ShowDetail((sender as FrameworkElement).Tag);
        }

        /// <summary>
        /// Uses e.Source, the element that raised the click, rather than sender; a tag of "left"
        /// pages the payment list back, "right" pages it forward, and any other tag does nothing.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = e.Source as FrameworkElement;
            if (null != element)
            {
                if (element.Tag.ToString() == "left")
                {
                    this.vm?.UpPayCommand.Execute();
                }
                else if(element.Tag.ToString() == "right")
                {
                    this.vm?.DownPayCommand.Execute();
                }
            }
        }

        /// <summary>
        /// The tag string is handed unchanged to the VIP recharge page-turn command, or null when
        /// the element has no tag.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = e.Source as FrameworkElement;
            if (null != element)
            {
                this.vm?.VipRechargePayPageRurningCommand.Execute(element?.Tag?.ToString());
            }
        }

        /// <summary>
        /// Clicking this border closes the whole host window, the same as the close button and the
        /// close quick key.
        /// </summary>
        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// Clears Check on every operator and then checks the clicked one, so exactly one operator
        /// stays selected. It then does the same page switch and opertb visibility update as the
        /// keyboard path in OnPreviewKeyDown.
        /// </summary>
        private void operbd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (null != element)
            {
                var oper = element.DataContext as Models.Dialogs.Oper;
                if (null != oper)
                {
                    foreach (var item in vm.SettlementDialogModel.OperList)
                    {
                        item.Check = false;
                    }
                    oper.Check = true;
                    this.vm?.IndexPageCommand?.Execute(oper.Index);
                    if (string.IsNullOrEmpty(vm.SettlementDialogModel.DutySettlement.cashier_name))
                        this.opertb.Visibility = Visibility.Visible;
                    else
                        this.opertb.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The sender's Tag chooses the direction passed to ExInPayPageCommand.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp_ExIn(object sender, MouseButtonEventArgs e)
        {
            this.vm?.ExInPayPageCommand.Execute((sender as FrameworkElement).Tag.ToString());
        }

        /// <summary>
        /// After date editing opens, focus moves to sdskeyPage so that the next key presses reach
        /// the date page.
        /// </summary>
        private void btnUpdateDate_Click(object sender, RoutedEventArgs e)
        {
            if (null != vm)
            {
                this.vm?.UpateDateCommand.Execute();
                this.sdskeyPage.Focus();

            }
        }

        /// <summary>
        /// Switches the view to the full VIP information display.
        /// </summary>
        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm.SettlementDialogModel.IsShowAllVipInfo = true;
        }

        /// <summary>
        /// Runs the same ReturnCommand that the print quick key uses while the VIP information view
        /// is showing.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            vm.ReturnCommand.Execute();
        }
    }
}
