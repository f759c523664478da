/*
 * Offers settlement date choices as buttons that only forward clicks to public Action fields the
 * owner assigns, so an unassigned action makes its button do nothing. The close image, Esc and
 * Close buttons all invoke CloseAction, and Loaded shrinks the before-day button font for Chinese.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Common;

namespace K.CashierModule.Views.Dialogs.Settlement
{
    /// <summary>
    /// SettlementDateSelectKeyView.xaml 的交互逻辑
    /// </summary>
    public partial class SettlementDateSelectKeyView : UserControl
    {
        /// <summary>
        /// Each callback is invoked with a null check, so the owner may leave any of them unset.
        /// </summary>
        public Action BtnEnterAction;
		public Action CloseAction;
        public Action TodayAction;
        public Action YesterdayAction;
        public Action BeforedayAction;
        public Action CustomDateAction;
        public double FontSize_36_28;
        public double FontSize_36_20;

        public SettlementDateSelectKeyView()
        {
            InitializeComponent();
        }
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CloseAction?.Invoke();
        }
        /// <summary>
        /// Public entry point that lets the owner move keyboard focus onto this control.
        /// </summary>
        public void FocusEx()
        {
            Focus();
        }
        private void btnEsc_Click(object sender, RoutedEventArgs e)
        {
            CloseAction?.Invoke();
        }
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            BtnEnterAction?.Invoke();
        }
        private void btnToday_Click(object sender, RoutedEventArgs e)
        {
            TodayAction?.Invoke();
        }

        private void btnYesterday_Click(object sender, RoutedEventArgs e)
        {
            YesterdayAction?.Invoke();
        }

        private void btnBeforeday_Click(object sender, RoutedEventArgs e)
        {
            BeforedayAction?.Invoke();
        }

        private void btnCustomDate_Click(object sender, RoutedEventArgs e)
        {
            CustomDateAction?.Invoke();
        }
		
		 private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            CloseAction?.Invoke();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Chinese gets 22 and every other language 36, on the before-day button only.
            btnBeforeday.FontSize = GlobalClass.Lang == Langs.zh ? 22 : 36;
        }
    }
}
