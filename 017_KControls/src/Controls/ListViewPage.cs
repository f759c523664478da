/*
 * Shows one page of ItemsSource in an inner ItemsControl by handing it a Skip/Take slice copied
 * into a new list. The page is rebuilt whenever ItemsSource, PageSize or CurPage changes, and when
 * a source that raises collection notifications changes. The navigation delegates all route
 * through GoTo, which keeps the target page within 1 to TotalPage. Replacing ItemsSource moves its
 * collection subscription to the new source and returns to page 1.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 分页列表：每页显示 PageSize 条，UpAction/DownAction 翻页，PageIndexAction 跳页
    /// </summary>
    public class ListViewPage : UserControl
    {
        private readonly ItemsControl list;

        public ListViewPage()
        {
            list = new ItemsControl();
            Content = list;
            // These are defaults; callers can replace the delegates, and a replacement skips
            // GoTo's clamping.
            UpAction = () => GoTo(CurPage - 1);
            DownAction = () => GoTo(CurPage + 1);
            PageIndexAction = GoTo;
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public Action UpAction { get; set; }

        /// <summary>
        /// 下一页
        /// </summary>
        public Action DownAction { get; set; }

        /// <summary>
        /// 跳到某页（从1开始）
        /// </summary>
        public Action<int> PageIndexAction { get; set; }

        /// <summary>
        /// 全部数据
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ListViewPage), new PropertyMetadata(null, OnItemsSourceChanged));

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var page = (ListViewPage)d;
            if (e.OldValue is INotifyCollectionChanged oldList)
            {
                // Unsubscribes from the old collection, so changes to it stop refreshing this
                // control.
                oldList.CollectionChanged -= page.Items_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newList)
            {
                newList.CollectionChanged += page.Items_CollectionChanged;
            }
            // If CurPage is already 1, setting it raises no change callback, so Refresh is called
            // here as well.
            page.CurPage = 1;
            page.Refresh();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// 数据模板
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListViewPage), new PropertyMetadata(null, (d, e) => ((ListViewPage)d).list.ItemTemplate = (DataTemplate)e.NewValue));

        /// <summary>
        /// 每页条数
        /// </summary>
        public int PageSize
        {
            get => (int)GetValue(PageSizeProperty);
            set => SetValue(PageSizeProperty, value);
        }

        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register(nameof(PageSize), typeof(int), typeof(ListViewPage), new PropertyMetadata(10, (d, e) => ((ListViewPage)d).Refresh()), v => (int)v > 0);

        /// <summary>
        /// 当前页（从1开始）
        /// </summary>
        public int CurPage
        {
            get => (int)GetValue(CurPageProperty);
            set => SetValue(CurPageProperty, value);
        }

        public static readonly DependencyProperty CurPageProperty =
            DependencyProperty.Register(nameof(CurPage), typeof(int), typeof(ListViewPage), new PropertyMetadata(1, (d, e) => ((ListViewPage)d).Refresh()));

        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get
            {
                // Enumerates the whole source on every read; for example, 23 items with a page
                // size of 10 give (23+9)/10 = 3 pages, and an empty or null source gives 1.
                int count = ItemsSource?.Cast<object>().Count() ?? 0;
                return Math.Max(1, (count + PageSize - 1) / PageSize);
            }
        }

        /// <summary>
        /// 跳页，超出范围时取首页或末页
        /// </summary>
        private void GoTo(int page)
        {
            // With 3 pages, GoTo(5) goes to page 3 and GoTo(0) goes to page 1.
            CurPage = Math.Max(1, Math.Min(TotalPage, page));
        }

        /// <summary>
        /// 显示当前页
        /// </summary>
        private void Refresh()
        {
            if (ItemsSource == null)
            {
                list.ItemsSource = null;
                return;
            }
            if (CurPage > TotalPage)
            {
                // Removals can leave the current page past the end; setting CurPage runs its
                // callback, which calls Refresh again, so this call returns to avoid building the
                // page twice.
                CurPage = TotalPage;
                return;
            }
            // The page is a copied list, so the inner control sees source changes only through the
            // CollectionChanged refresh.
            list.ItemsSource = ItemsSource.Cast<object>().Skip((CurPage - 1) * PageSize).Take(PageSize).ToList();
        }
    }
}
