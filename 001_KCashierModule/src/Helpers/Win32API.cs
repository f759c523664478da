using System.Runtime.InteropServices;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 模拟键盘输入（user32）
    /// </summary>
    public static class Win32API
    {
        /// <summary>
        /// 发送一次按键事件：dwFlags 0 按下，2 抬起
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void KeybdEvent(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
