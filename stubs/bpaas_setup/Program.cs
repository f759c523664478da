// Stand-in for the Alipay NFC control box's installer: the plug-in package possrv serves (ExternalPath nfc/alipay) holds it with
// the box library (bpaas_api.dll, the stubs/bpaas_api stand-in); AliPay.DownloadServer unpacks the package and runs it.
using System;
using System.IO;

namespace BpaasSetup
{
    internal static class Program
    {
        /// <summary>
        /// 安装控制盒库：Windows 装到 C:\opt\ant-abcp（AliPay 从那里加载），其他系统装到程序目录（解压目录的上一级，K.NfcService.dll.config 映射到那里）
        /// </summary>
        private static int Main()
        {
            var here = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            var source = Path.Combine(here, "bpaas_api.dll");
            if (!File.Exists(source)) return 1;
            var target = Environment.OSVersion.Platform == PlatformID.Win32NT ? @"C:\opt\ant-abcp" : Path.GetDirectoryName(here);
            Directory.CreateDirectory(target);
            var file = Path.Combine(target, "bpaas_api.dll");
            // 先删后拷：已加载的旧库文件不被改写
            File.Delete(file);
            File.Copy(source, file);
            return 0;
        }
    }
}
