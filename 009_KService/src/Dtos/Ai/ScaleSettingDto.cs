namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 秤盘区域设置
    /// </summary>
    public class ScaleSettingDto
    {
        /// <summary>
        /// 起始X坐标
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// 起始Y坐标
        /// </summary>
        public int Y { get; set; }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 高度
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 区域四个顶点
        /// </summary>
        public System.Drawing.Point[] Points { get; set; }
        /// <summary>
        /// 显示宽度
        /// </summary>
        public double RenderWidth { get; set; }
        /// <summary>
        /// 显示高度
        /// </summary>
        public double RenderHeight { get; set; }
    }
}
