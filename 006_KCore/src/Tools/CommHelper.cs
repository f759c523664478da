/*
 * Static helpers used across the program, grouped by region. The string helpers escape
 * parameter-string delimiters, split text, and measure or cut text by display width, where
 * non-ASCII characters count as two columns. The remaining regions manage processes by name, probe
 * for a free TCP port, list serial ports and USB devices, and read machine identity from network
 * adapters and WMI. Nearly every system query catches its exceptions and returns an empty value,
 * an empty list, false or -1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace K.Core.Tools
{
    /// <summary>
    /// 公共方法：字符串、进程、端口、网卡和硬件信息
    /// </summary>
    public static class CommHelper
    {
        /// <summary>
        /// 本地收银服务的进程名
        /// </summary>
        private const string ServerProcessName = "possrv.win32";

        #region 字符串

        /// <summary>
        /// 参数串（a=b&amp;c=d）里会被拆开的字符与替换它们的记号
        /// </summary>
        private static readonly string[][] ExceptionStrings = new string[][]
        {
            new string[] { "&", "{#and#}" },
            new string[] { "=", "{#eq#}" },
        };

        /// <summary>
        /// 放入参数串前替换掉 &amp; 和 =（isRestore 为 true），取出后再换回（isRestore 为 false）
        /// </summary>
        public static string ReplaceOrRestoreExceptionString(this string str, bool isRestore = false)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            foreach (var pair in ExceptionStrings)
            {
                // The pairs are applied in table order in both directions. The tokens contain
                // neither & nor =, so a restore gives back the exact input. Example: "a=1&b" with
                // isRestore true becomes "a{#eq#}1{#and#}b", and false turns it back.
                str = isRestore ? str.Replace(pair[0], pair[1]) : str.Replace(pair[1], pair[0]);
            }
            return str;
        }

        /// <summary>
        /// 按分隔符拆分（分隔串中的每个字符都是分隔符，如 "#`" 把 用户#`密码 拆成 用户、空、密码），保留空项
        /// </summary>
        public static string[] Split(string str, string separator)
        {
            // A null input gives an empty array. The separator must not be null, because
            // ToCharArray is called on it.
            if (str == null)
            {
                return new string[0];
            }
            return str.Split(separator.ToCharArray(), StringSplitOptions.None);
        }

        /// <summary>
        /// 字符串的显示长度：汉字等非 ASCII 字符算 2
        /// </summary>
        public static int StrLen(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            // Every character above 127 counts as 2, including accented Latin letters. Example:
            // "a汉b" gives 1 + 2 + 1 = 4.
            return str.Sum(c => c > 127 ? 2 : 1);
        }

        /// <summary>
        /// 按显示长度截取字符串，fill 为 true 时不足部分用空格补齐
        /// </summary>
        public static string CutString(string str, bool fill, int len)
        {
            var sb = new StringBuilder();
            // cur holds the display width taken so far and never goes above len.
            int cur = 0;
            foreach (var c in str ?? "")
            {
                int w = c > 127 ? 2 : 1;
                // Cutting stops at the first character that does not fit, so a wide character is
                // dropped whole and never split. Example: "ab汉字" with len 5 takes a, b and 汉
                // (width 4); 字 would make 6 and is left out. With fill true, one space is added.
                if (cur + w > len)
                {
                    break;
                }
                sb.Append(c);
                cur += w;
            }
            if (fill && cur < len)
            {
                sb.Append(' ', len - cur);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 对集合的每一项执行操作
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null || action == null)
            {
                return;
            }
            // The items are copied to a list first, so the action can change the source collection
            // without breaking the loop.
            foreach (var item in items.ToList())
            {
                action(item);
            }
        }

        /// <summary>
        /// 生成流水号（年月日时分秒毫秒）
        /// </summary>
        public static string GetFlowNo()
        {
            // The stamp has millisecond resolution, so calls made within the same millisecond
            // return the same number.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        #endregion

        #region 计时

        /// <summary>
        /// One stopwatch is shared by every caller of GetStopwatch. It is also the lock object, so
        /// calls from several threads are serialised.
        /// </summary>
        private static readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// 返回距上次调用经过的毫秒数，并重新开始计时
        /// </summary>
        public static long GetStopwatch()
        {
            lock (stopwatch)
            {
                // The first call finds the stopwatch stopped and returns 0; every later call
                // returns the time since the previous call.
                long ms = stopwatch.IsRunning ? stopwatch.ElapsedMilliseconds : 0;
                stopwatch.Restart();
                return ms;
            }
        }

        /// <summary>
        /// 加载框至少显示的时间（毫秒）
        /// </summary>
        public static int GetLoadingDelayTime()
        {
            return 500;
        }

        #endregion

        #region 进程

        /// <summary>
        /// 结束指定名称的全部进程
        /// </summary>
        public static void KillProcess(string processName)
        {
            try
            {
                // The outer try covers the process query, and the inner try covers each Kill, so
                // one process that has already exited or is denied does not stop the rest.
                foreach (var p in Process.GetProcessesByName(processName))
                {
                    try
                    {
                        p.Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 结束本地收银服务进程
        /// </summary>
        public static void KillServer()
        {
            KillProcess(ServerProcessName);
        }

        /// <summary>
        /// 本地收银服务进程是否在运行
        /// </summary>
        public static bool GetServer()
        {
            try
            {
                // Any instance counts, whatever its number.
                return Process.GetProcessesByName(ServerProcessName).Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region 端口、串口、设备

        /// <summary>
        /// 从 startPort 开始找第一个没有被监听的 TCP 端口，找不到返回 -1
        /// </summary>
        public static int GetFirstAvailablePort(int startPort)
        {
            // Ports that already appear as listeners or as local ends of connections are skipped
            // without a bind attempt. If the query fails, the set stays empty and every port is
            // probed by binding.
            var used = new HashSet<int>();
            try
            {
                var props = IPGlobalProperties.GetIPGlobalProperties();
                foreach (var ep in props.GetActiveTcpListeners())
                {
                    used.Add(ep.Port);
                }
                foreach (var c in props.GetActiveTcpConnections())
                {
                    used.Add(c.LocalEndPoint.Port);
                }
            }
            catch (Exception)
            {
            }
            // The loop goes up to 65535. A startPort above that skips the loop and gives -1.
            for (int port = startPort; port <= IPEndPoint.MaxPort; port++)
            {
                if (used.Contains(port))
                {
                    continue;
                }
                TcpListener listener = null;
                try
                {
                    // The port counts as free when a loopback listener can start on it. The
                    // finally block stops the listener on every path, including the return.
                    listener = new TcpListener(IPAddress.Loopback, port);
                    listener.Start();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    listener?.Stop();
                }
            }
            return -1;
        }

        /// <summary>
        /// 本机串口名列表
        /// </summary>
        public static List<string> GetComList()
        {
            try
            {
                // OrderBy uses the default string comparer, so "COM10" sorts before "COM2".
                return SerialPort.GetPortNames().OrderBy(o => o).ToList();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// 按 VID/PID 查找 USB 设备是否接入
        /// </summary>
        public static bool CheckDeviceExists(string vid, string pid)
        {
            // Both IDs are stripped of any 0x prefix and uppercased to match the DeviceID format.
            // Example: "0x1a2b" becomes "1A2B" and is searched for as "VID_1A2B". A null vid or
            // pid throws here, outside the try.
            vid = vid.Replace("0x", "").Replace("0X", "").ToUpper();
            pid = pid.Replace("0x", "").Replace("0X", "").ToUpper();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT DeviceID FROM Win32_PnPEntity"))
                {
                    foreach (var o in searcher.Get())
                    {
                        var id = o["DeviceID"]?.ToString().ToUpper() ?? "";
                        // Both are substring tests on the same DeviceID, so the two can appear
                        // anywhere in it.
                        if (id.Contains("VID_" + vid) && id.Contains("PID_" + pid))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 图片转字节数组（PNG）
        /// </summary>
        public static byte[] ImageToByteArray(Image image)
        {
            using (var ms = new MemoryStream())
            {
                // The output is always PNG, whatever the source format was. The caller keeps
                // ownership of image.
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        #endregion

        #region 本机信息

        public static string GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 已连接网卡中的第一块：[0] 为 MAC，[1] 为 IPv4 地址
        /// </summary>
        public static string[] GetActiveMacAddress()
        {
            // Slot 0 holds the MAC and slot 1 the IPv4 address. Both stay empty when no connected
            // adapter has an IPv4 address or when the query throws.
            var ret = new string[] { "", "" };
            try
            {
                foreach (var nic in ActiveNics())
                {
                    // Adapters with only IPv6 addresses are skipped, so the MAC and the IP always
                    // come from the same adapter.
                    var ip = nic.GetIPProperties().UnicastAddresses.FirstOrDefault(o => o.Address.AddressFamily == AddressFamily.InterNetwork);
                    if (ip != null)
                    {
                        ret[0] = FormatMac(nic.GetPhysicalAddress());
                        ret[1] = ip.Address.ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// 所有已连接网卡的 MAC
        /// </summary>
        public static List<string> GetActiveMacAddressAll()
        {
            try
            {
                // Adapters with no physical address are dropped, and repeated MACs are kept once,
                // in adapter order.
                return ActiveNics().Select(o => FormatMac(o.GetPhysicalAddress())).Where(o => !string.IsNullOrEmpty(o)).Distinct().ToList();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// 第一块有 MAC 的网卡（不论是否连接）
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                // Unlike ActiveNics, this also includes adapters that are down; only loopback is
                // excluded. The result follows the order the system lists adapters in.
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(o => o.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(o => FormatMac(o.GetPhysicalAddress()))
                    .FirstOrDefault(o => !string.IsNullOrEmpty(o)) ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 本机第一个 IPv4 地址
        /// </summary>
        public static string GetIPAddress()
        {
            try
            {
                // The address comes from resolving the host name, not from the adapter list, so it
                // can differ from slot 1 of GetActiveMacAddress.
                return Dns.GetHostEntry(Dns.GetHostName()).AddressList
                    .FirstOrDefault(o => o.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// CPU 序列号（WMI）
        /// </summary>
        public static string GetCPUSerialNumber()
        {
            return GetWmiValue("Win32_Processor", "ProcessorId");
        }

        /// <summary>
        /// 主板 UUID（WMI）
        /// </summary>
        public static string GetBiosUUID()
        {
            return GetWmiValue("Win32_ComputerSystemProduct", "UUID");
        }

        /// <summary>
        /// 读 WMI 属性，没有值返回空串；WMI 不可用时抛出异常，由调用方记录并改用保存的值
        /// </summary>
        private static string GetWmiValue(string wmiClass, string property)
        {
            // The class and property are built into the WQL text; here they are only passed as
            // constants.
            using (var searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}"))
            {
                foreach (var o in searcher.Get())
                {
                    // When several instances exist, such as several processors, the first
                    // non-empty value is used, with surrounding spaces trimmed.
                    var v = o[property]?.ToString();
                    if (!string.IsNullOrEmpty(v))
                    {
                        return v.Trim();
                    }
                }
            }
            // An empty string means no instance had a value. It is different from the exception
            // thrown when the query itself fails.
            return "";
        }

        /// <summary>
        /// Keeps only adapters that are up and are not loopback. The query is lazy and runs again
        /// on each enumeration.
        /// </summary>
        private static IEnumerable<NetworkInterface> ActiveNics()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(o => o.OperationalStatus == OperationalStatus.Up && o.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        private static string FormatMac(PhysicalAddress address)
        {
            var bytes = address?.GetAddressBytes();
            if (bytes == null || bytes.Length == 0)
            {
                return "";
            }
            // Each byte is written as two uppercase hex digits joined by colons. Example: bytes 0,
            // 26, 43 give "00:1A:2B".
            return string.Join(":", bytes.Select(b => b.ToString("X2")));
        }

        #endregion
    }
}
