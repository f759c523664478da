/*
 * Query box for the goods to exchange in; it does no querying itself. The owner assigns
 * CloseAction, OkAction and ChangeQueryPageAction, and the buttons and the Escape, Enter, PageUp
 * and PageDown keys call them. FocusEx lets the owner put the caret back in the box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.ExchangeGoods
{
    /// <summary>
    /// ExchangeGoodsQueryView.xaml 的交互逻辑：换货时查询换入商品
    /// </summary>
    public partial class ExchangeGoodsQueryView : UserControl
    {
        /// <summary>
        /// 关闭查询
        /// </summary>
        public Action CloseAction;
        /// <summary>
        /// 确定查询
        /// </summary>
        public Action OkAction;
        /// <summary>
        /// 查询结果翻页
        /// </summary>
        public Action ChangeQueryPageAction;

        public ExchangeGoodsQueryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 焦点到查询框，isSelectAll 时全选
        /// </summary>
        public void FocusEx(bool isSelectAll)
        {
            txt.Focus();
            if (isSelectAll)
            {
                // Selecting all lets the next keystroke replace the old query.
                txt.SelectAll();
            }
            else
            {
                // Otherwise the caret goes to the end of the text; a null Text counts as length 0.
                txt.SelectionStart = txt.Text?.Length ?? 0;
            }
        }

        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CloseAction?.Invoke();
                // The key is marked handled even when no action is assigned, so it never reaches
                // other handlers.
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                OkAction?.Invoke();
                e.Handled = true;
            }
            else if (e.Key == Key.PageUp || e.Key == Key.PageDown)
            {
                // PageUp and PageDown call the same action, so the owner cannot tell the direction
                // from this call.
                ChangeQueryPageAction?.Invoke();
                e.Handled = true;
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            CloseAction?.Invoke();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OkAction?.Invoke();
        }
    }
}
