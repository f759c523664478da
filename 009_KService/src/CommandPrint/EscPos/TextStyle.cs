using System;

namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// ESC/POS命令设置 英文 模式设置
    /// </summary>
    [Flags]
    public enum TextStyle : byte {
        NORMAL = 0,
        FontBold= 8,
        /// <summary>
        /// 倍高
        /// </summary>
        DOUBLE_HEIGHT = 16,
        DOUBLE_WIDTH = 32,
        /// <summary>
        /// DOUBLE_WIDTH | DOUBLE_HEIGHT is 32 | 16 = 48; adding FontBold gives 56.
        /// </summary>
        DOUBLE_WIDTH_HEIGHT = DOUBLE_WIDTH | DOUBLE_HEIGHT,
    }

}
