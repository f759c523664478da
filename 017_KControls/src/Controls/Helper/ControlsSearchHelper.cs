/*
 * Extension methods that walk the WPF visual tree down and up to find elements by type and an
 * optional Name. A DataGrid cell lookup is built on the downward search. Downward searches are
 * depth first and test each child before its descendants, so the first match in tree order wins.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 可视树查找
    /// </summary>
    public static class ControlsSearchHelper
    {
        /// <summary>
        /// 查找第一个指定类型（及名称）的子元素，名称为空时只按类型
        /// </summary>
        public static T GetChildObject<T>(this DependencyObject obj, string name = null) where T : FrameworkElement
        {
            if (obj == null)
            {
                return null;
            }
            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                // Each child is tested before the search descends into it, so a match deep inside
                // the first child wins over a direct match in the second child.
                if (child is T t && (string.IsNullOrEmpty(name) || t.Name == name))
                {
                    return t;
                }
                var found = GetChildObject<T>(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找所有指定类型的子元素
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject obj) where T : DependencyObject
        {
            if (obj == null)
            {
                yield break;
            }
            int count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                // Results are produced lazily as the caller enumerates, and each element is
                // yielded before its descendants.
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T t)
                {
                    yield return t;
                }
                foreach (var item in FindVisualChildren<T>(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// 取 DataGrid 指定行、列的单元格（行未生成时先滚动到该行）
        /// </summary>
        public static System.Windows.Controls.DataGridCell GetCell(this System.Windows.Controls.DataGrid grid, int row, int column)
        {
            // A null grid or an out-of-range row returns null before any container lookup.
            if (grid == null || row < 0 || row >= grid.Items.Count)
            {
                return null;
            }
            var rowContainer = grid.ItemContainerGenerator.ContainerFromIndex(row) as System.Windows.Controls.DataGridRow;
            // With virtualization, rows off screen have no container, so the grid is scrolled to
            // the row to generate one and the lookup is repeated. If the container is still
            // missing, GetChildObject receives null and the method returns null.
            if (rowContainer == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[row]);
                rowContainer = grid.ItemContainerGenerator.ContainerFromIndex(row) as System.Windows.Controls.DataGridRow;
            }
            // A row's cells live in its DataGridCellsPresenter, and column is the index among that
            // presenter's generated cells.
            var presenter = rowContainer.GetChildObject<System.Windows.Controls.Primitives.DataGridCellsPresenter>();
            return presenter?.ItemContainerGenerator.ContainerFromIndex(column) as System.Windows.Controls.DataGridCell;
        }

        /// <summary>
        /// 查找指定类型（及名称）的父元素，名称为空时只按类型
        /// </summary>
        public static T GetParentObject<T>(this DependencyObject obj, string name = null) where T : FrameworkElement
        {
            // The search starts at the parent, so unlike FindVisualParent it never returns obj
            // itself.
            var parent = obj == null ? null : VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T t && (string.IsNullOrEmpty(name) || t.Name == name))
                {
                    return t;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// 查找指定类型的父元素（含自身）
        /// </summary>
        public static T FindVisualParent<T>(this DependencyObject obj) where T : DependencyObject
        {
            while (obj != null)
            {
                if (obj is T t)
                {
                    return t;
                }
                // Visual and Visual3D nodes move to their visual parent. Other nodes, such as
                // content elements inside text, move to their logical parent, because
                // VisualTreeHelper.GetParent throws for non-visual objects.
                obj = obj is Visual || obj is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(obj) : LogicalTreeHelper.GetParent(obj);
            }
            return null;
        }
    }
}
