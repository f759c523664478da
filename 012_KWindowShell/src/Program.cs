using K.WindowShell.Views;
using System;

namespace K.WindowShell
{
    /// <summary>
    /// 程序入口：先显示启动画面，再运行应用；启动画面由 ShellView 加载完成后关闭
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 启动画面
        /// </summary>
        public static PreLoading preLoading;

        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            preLoading = new PreLoading();
            preLoading.Show();
            app.Run();
        }
    }
}
