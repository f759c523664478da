/*
 * Holds the data for one date-picker column: its items, a title and the selected position. It
 * notifies bindings when the position changes. SelectedValue is computed from the index, so its
 * change is announced together with SelectedValueIndex.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace K.Controls.Controls.DatePicker
{
    /// <summary>
    /// 一列滚轴的数据
    /// </summary>
    public class TumblerData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="values">各项</param>
        /// <param name="selectedValueIndex">选中位置，-1 为不选</param>
        /// <param name="title">标题</param>
        public TumblerData(List<DataEx> values, int selectedValueIndex, string title)
        {
            // A null list becomes an empty one, so SelectedValue can read Values.Count without a
            // null check.
            Values = values ?? new List<DataEx>();
            Title = title;
            SelectedValueIndex = selectedValueIndex;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 各项
        /// </summary>
        public List<DataEx> Values { get; set; }

        private int selectedValueIndex = -1;

        /// <summary>
        /// 选中位置
        /// </summary>
        public int SelectedValueIndex
        {
            get => selectedValueIndex;
            set
            {
                // Equal values return early, which stops a two-way bound list from echoing the
                // same index back as another pair of notifications.
                if (selectedValueIndex == value)
                {
                    return;
                }
                selectedValueIndex = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedValueIndex)));
                // SelectedValue has no setter of its own, so its change is announced here. With
                // five values, index 2 yields the third item, while -1 or 5 yields null. Values
                // and Title raise no notifications; only the index does.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedValue)));
            }
        }

        /// <summary>
        /// 选中项
        /// </summary>
        public object SelectedValue => selectedValueIndex >= 0 && selectedValueIndex < Values.Count ? Values[selectedValueIndex] : null;
    }
}
