/*
 * A selectable key-value pair: IsSelect raises change notification, while Key and Value are plain
 * auto-properties whose changes bound views do not see.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    /// <summary>
    /// kv对
    /// </summary>
    public class KeyValue : BaseModel
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool isSelect;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                OnPropertyChanged(nameof(IsSelect));
            }
        }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
