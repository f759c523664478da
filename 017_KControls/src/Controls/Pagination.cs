/*
 * Shows the page number between previous and next buttons, which page back and forward along with
 * the Left and Right arrow keys. All of these route through GoTo, which clamps the target and
 * writes PageIndex. GoTo then raises the bubbling PageUpdated event and runs PageUpdatedCommand
 * with the same args. Setting PageIndex directly only updates the text. A MaxPageCount of 0 leaves
 * paging with no upper bound and shows only the number; otherwise the text reads "index/max".
 */
using K.Controls.Tools;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.Controls.Controls
{
    /// <summary>
    /// 分页：上一页、页码、下一页；页码变化时发出 PageUpdated 并执行 PageUpdatedCommand
    /// </summary>
    public class Pagination : UserControl
    {
        private readonly TextBlock pageText;

        public static readonly RoutedEvent PageUpdatedEvent =
            EventManager.RegisterRoutedEvent(nameof(PageUpdated), RoutingStrategy.Bubble, typeof(EventHandler<FunctionEventArgs<int>>), typeof(Pagination));

        /// <summary>
        /// 页码变化
        /// </summary>
        public event EventHandler<FunctionEventArgs<int>> PageUpdated
        {
            add => AddHandler(PageUpdatedEvent, value);
            remove => RemoveHandler(PageUpdatedEvent, value);
        }

        /// <summary>
        /// 当前页（从1开始）
        /// </summary>
        public int PageIndex
        {
            get => (int)GetValue(PageIndexProperty);
            set => SetValue(PageIndexProperty, value);
        }

        public static readonly DependencyProperty PageIndexProperty =
            DependencyProperty.Register(nameof(PageIndex), typeof(int), typeof(Pagination), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPageChanged));

        /// <summary>
        /// 总页数，0 为不限（由调用方自己判断是否到末页）
        /// </summary>
        public int MaxPageCount
        {
            get => (int)GetValue(MaxPageCountProperty);
            set => SetValue(MaxPageCountProperty, value);
        }

        public static readonly DependencyProperty MaxPageCountProperty =
            DependencyProperty.Register(nameof(MaxPageCount), typeof(int), typeof(Pagination), new PropertyMetadata(0, OnPageChanged));

        /// <summary>
        /// 页码变化时执行的命令，参数为 FunctionEventArgs&lt;int&gt;（新页码）
        /// </summary>
        public ICommand PageUpdatedCommand
        {
            get => (ICommand)GetValue(PageUpdatedCommandProperty);
            set => SetValue(PageUpdatedCommandProperty, value);
        }

        public static readonly DependencyProperty PageUpdatedCommandProperty =
            DependencyProperty.Register(nameof(PageUpdatedCommand), typeof(ICommand), typeof(Pagination), new PropertyMetadata(null));

        private static void OnPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pagination = (Pagination)d;
            // Page 3 of 10 shows "3/10"; with MaxPageCount 0 it shows "3".
            pagination.pageText.Text = pagination.MaxPageCount > 0 ? $"{pagination.PageIndex}/{pagination.MaxPageCount}" : pagination.PageIndex.ToString();
        }

        public Pagination()
        {
            // Starts as "1" to match the default PageIndex, because the callback runs only when a
            // value changes.
            pageText = new TextBlock { Text = "1", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(10, 0, 10, 0) };
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(KeyInput.KeyButton("<", LeftBtn_Click));
            panel.Children.Add(pageText);
            panel.Children.Add(KeyInput.KeyButton(">", RightBtn_Click));
            Content = panel;
        }

        /// <summary>
        /// 跳到某页
        /// </summary>
        private void GoTo(int page)
        {
            // With a maximum of 5, a request for page 6 gives 5; with 0 it stays 6; a request for
            // page 0 gives 1.
            page = Math.Max(1, MaxPageCount > 0 ? Math.Min(MaxPageCount, page) : page);
            // No event is raised when clamping lands on the current page, for example when next is
            // pressed on the last page.
            if (page == PageIndex)
            {
                return;
            }
            // PageIndex is set before raising the event, so handlers and the command read the new
            // page.
            PageIndex = page;
            var args = new FunctionEventArgs<int>(PageUpdatedEvent, this) { Info = page };
            RaiseEvent(args);
            if (PageUpdatedCommand?.CanExecute(args) == true)
            {
                PageUpdatedCommand.Execute(args);
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void LeftBtn_Click(object sender, RoutedEventArgs e)
        {
            GoTo(PageIndex - 1);
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void RightBtn_Click(object sender, RoutedEventArgs e)
        {
            GoTo(PageIndex + 1);
        }

        /// <summary>
        /// 左右方向键翻页
        /// </summary>
        public void Pagination_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            // With Alt held, the key arrives as Key.System and the real key is in SystemKey, so
            // Alt+arrow also turns the page.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Left)
            {
                LeftBtn_Click(sender, e);
            }
            else if (key == Key.Right)
            {
                RightBtn_Click(sender, e);
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            // Any key-up inside the control, including one from a focused child, can turn the
            // page, and the event is not marked handled.
            Pagination_PreviewKeyUp(this, e);
        }
    }

    /// <summary>
    /// 通用分页
    /// </summary>
    public class CommonPagination : Pagination
    {
        /// <summary>
        /// 上一页
        /// </summary>
        public void ButtonPrev_OnClick(object sender, RoutedEventArgs e)
        {
            // Handler names that pass through to the base previous and next handlers.
            LeftBtn_Click(sender, e);
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void ButtonNext_OnClick(object sender, RoutedEventArgs e)
        {
            RightBtn_Click(sender, e);
        }
    }
}
