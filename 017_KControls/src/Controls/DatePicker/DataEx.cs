namespace K.Controls.Controls.DatePicker
{
    /// <summary>
    /// 滚轴中的一项
    /// </summary>
    public class DataEx
    {
        /// <summary>
        /// 在滚轴中的位置
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 显示的文字，如 2024年、03月
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否可选
        /// </summary>
        public bool IsVisual { get; set; } = true;

        public override string ToString()
        {
            return Name;
        }
    }
}
