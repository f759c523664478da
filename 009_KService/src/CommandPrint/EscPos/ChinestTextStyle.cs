using System;

namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// ESC/POS命令之 中文模式 设置
    /// </summary>
    [Flags]
    public enum ChinestTextStyle : byte {
        NORMAL = 0,
        /// <summary>
        /// 加粗
        /// </summary>
        FontBold = 1,
        /// <summary>
        /// 中字体
        /// </summary>
        FontMiddle= 1,
        /// <summary>
        /// 大字体
        /// </summary>
        FontBig= 0x11,
        /// <summary>
        /// 倍高
        /// </summary>
        FontDoubleHeight= 1,

        /// <summary>
        /// Flags combine with OR: DOUBLE_WIDTH_HEIGHT is 4 | 8 = 12.
        /// </summary>
        DOUBLE_HEIGHT = 8,
        DOUBLE_WIDTH = 4,
        DOUBLE_WIDTH_HEIGHT = DOUBLE_WIDTH | DOUBLE_HEIGHT,
    }
}
