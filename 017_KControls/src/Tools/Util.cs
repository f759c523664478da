using System.Windows.Input;

namespace K.Controls.Tools
{
    /// <summary>
    /// 按键判断
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 是否功能键 F1-F24
        /// </summary>
        public static bool IsFunctionKey(this Key key)
        {
            return key >= Key.F1 && key <= Key.F24;
        }

        /// <summary>
        /// 是否字母或数字键（含小键盘数字）
        /// </summary>
        public static bool IsLetterOrDigit(this Key key)
        {
            return (key >= Key.A && key <= Key.Z)
                || (key >= Key.D0 && key <= Key.D9)
                || (key >= Key.NumPad0 && key <= Key.NumPad9);
        }
    }
}
