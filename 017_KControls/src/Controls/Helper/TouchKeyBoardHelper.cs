/*
 * Starts the Windows touch keyboard, or the on-screen keyboard when the touch keyboard's program
 * file is absent, and closes both. Both methods swallow errors, so a failed start or close gives
 * the caller no signal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 系统触摸键盘的打开与关闭
    /// </summary>
    public static class TouchKeyBoardHelper
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CLOSE = 0xF060;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// 触摸键盘程序
        /// </summary>
        private static string TabTipPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"microsoft shared\ink\TabTip.exe");

        /// <summary>
        /// 打开触摸键盘
        /// </summary>
        public static void OpenKeyBoardFun()
        {
            try
            {
                // The touch keyboard is used only if its program file exists under Common Program
                // Files; otherwise osk.exe is started.
                if (File.Exists(TabTipPath))
                {
                    Process.Start(TabTipPath);
                }
                else
                {
                    Process.Start("osk.exe");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 关闭触摸键盘
        /// </summary>
        public static void CloseKeyBoardFun()
        {
            try
            {
                // The keyboard window is found by its class name. PostMessage queues a close
                // system command and returns without waiting.
                var hwnd = FindWindow("IPTip_Main_Window", null);
                if (hwnd != IntPtr.Zero)
                {
                    PostMessage(hwnd, WM_SYSCOMMAND, SC_CLOSE, 0);
                }
                // Every osk process is killed. An exception on one ends the loop, and any
                // remaining processes stay open.
                foreach (var process in Process.GetProcessesByName("osk"))
                {
                    process.Kill();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
