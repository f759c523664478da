/*
 * Adds a sequence to an ObservableCollection one item at a time, in the sequence's order, so each
 * item raises its own change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace J.Wpf.Extensions
{
    /// <summary>
    /// 绑定集合的扩展
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// 依次加入多项
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
