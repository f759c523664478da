// Stand-in for the device service programs TelsaTiaP, TelsaTiaC and TelsaTiaD (receipt printer, cash drawer, customer display) that the cashier's DeviceHelper starts and watches: no device here, so each request file is taken and dropped.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TelsaTiaDevice
{
    internal static class Program
    {
        private static void Main()
        {
            // 进程名的末字母区分服务：P 打印、C 钱箱、D 客显；请求文件为 Device\<key><序号>.txt
            var name = Process.GetCurrentProcess().ProcessName;
            string key = name.EndsWith("C") ? "cashbox" : name.EndsWith("D") ? "display" : "print";
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Device");
            while (true)
            {
                try
                {
                    if (Directory.Exists(dir))
                    {
                        foreach (var file in Directory.GetFiles(dir, key + "*.txt"))
                        {
                            File.Delete(file);
                        }
                    }
                }
                catch (Exception)
                {
                    // 文件正被收银程序写入时下一轮再取
                }
                Thread.Sleep(500);
            }
        }
    }
}
