/*
 * Runs the cashier's peripheral devices through three helper processes and a serial barcode
 * scanner. InitDevice stops any running helpers, resets their ini exchange files and the Device
 * folder, and relaunches each helper through ExistService. It then starts a background loop that
 * relaunches any missing helper every three seconds while isAuto is true. Print, CashBox and
 * Display hand work to a helper by writing a numbered JSON file under Device and then storing that
 * number as request in the helper's ini file. Bytes that arrive from the scanner on the serial
 * port are replayed on the UI thread as keystrokes. CloseDevice and CloseAllDevice kill the
 * helpers and release the port and the scale.
 */
using J.Core.Ioc;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Tools;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace K.CashierModule.Helpers
{
    public class DeviceHelper
    {
        /// <summary>
        /// Created by InitDevice only when a scanner port is configured, so it stays null
        /// otherwise.
        /// </summary>
        public SerialPort serialPort;
        public IDataService dataService;
        public IWeighService weighService;
        /// <summary>
        /// Controls the watchdog loop started in InitDevice; CloseDevice clears it and InitDevice
        /// sets it again.
        /// </summary>
        bool isAuto = true;
        /// <summary>
        /// Maps each device key to its helper process name. The key also names that device's ini
        /// file (key plus .ini) and the prefix of its numbered data files.
        /// </summary>
        Dictionary<string, string> ServiceList = new Dictionary<string, string>();
        public DeviceHelper(IContainerExtension containerExtension)
        {

            logger = containerExtension.Resolve<ILogger>();
            dataService = containerExtension.Resolve<IDataService>();
            weighService = containerExtension.Resolve<IWeighService>();
            // ClearDeviceInfo and CloseDevice iterate every entry here, while ExistService accepts
            // only keys present here.
            ServiceList.Add("print", "TelsaTiaP");
            ServiceList.Add("cashbox", "TelsaTiaC");
            ServiceList.Add("display", "TelsaTiaD");
        }

        /// <summary>
        /// Returns an empty string on success, or a message naming the helper that could not be
        /// started. The scanner port is opened afterwards on a background task, so a failure there
        /// does not appear in the return value.
        /// </summary>
        public string InitDevice()
        {
            // Stopping first kills the existing helpers so they are relaunched, and the ini reset
            // below happens while none of them is running.
            CloseDevice();
            ClearDeviceInfo();
            isAuto = true;
            // ExistService returns false only for an unknown key, or when checking or launching
            // the helper throws, for example when its exe is missing from the base directory.
            if (!ExistService("print"))
            {
                return "启动打印服务失败#检测打印服务失败，请联系系统管理员！可能原因：杀毒软件拦截，导致服务程序TelsaTiaP.exe被删除！";
            }
            if (!ExistService("cashbox"))
            {
                return "启动钱箱服务失败#检测钱箱服务失败，请联系系统管理员！可能原因：杀毒软件拦截，导致服务程序TelsaTiaC.exe被删除！";
            }
            if (!ExistService("display"))
            {
                return "启动客显服务失败#检测客显服务失败，请联系系统管理员！可能原因：杀毒软件拦截，导致服务程序TelsaTiaD.exe被删除！";
            }
            // Watchdog: every 3000 ms each helper is checked and relaunched if absent, as long as
            // isAuto stays true.
            Task.Factory.StartNew(() =>
            {
                while (isAuto)
                {
                    ExistService("print");
                    ExistService("cashbox");
                    ExistService("display");

                    Thread.Sleep(3000);
                }
            });

            var port = ConfigHelper.ReadValue("scanPort");
            // A blank value or 无 means no scanner is configured, so no port is opened.
            if (!string.IsNullOrEmpty(port) && port != "无")
            {
                // A failed parse leaves 0 or the enum's zero value, and that value is passed to
                // the SerialPort constructor unchanged.
                int.TryParse(ConfigHelper.ReadValue("scanbaudRate"), out int baudRate);
                Enum.TryParse(ConfigHelper.ReadValue("scanparity"), out Parity parity);
                int.TryParse(ConfigHelper.ReadValue("scandataBits"), out int dataBits);
                Enum.TryParse(ConfigHelper.ReadValue("scanstopBits"), out StopBits stopBits);

                Task.Factory.StartNew(() =>
                {
                    // Any port left from an earlier initialisation is closed before it is
                    // replaced.
                    if (serialPort != null && serialPort.IsOpen)
                    {
                        serialPort.Close();
                    }
                    serialPort = new SerialPort(port, baudRate, parity, dataBits, stopBits);
                    serialPort.DataReceived += SerialPort_DataReceived;
                    serialPort.Open();
                    logger?.Info($"串口扫码枪打开状态:{serialPort.IsOpen}--参数:scanPort:{port}--scanbaudRate:{baudRate}--scanparity:{parity}--scandataBits:{dataBits}--scanstopBits:{stopBits}");
                });
            }
            return "";
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The 100 ms pause lets the rest of a scan arrive, so a single read usually takes the
            // whole code. BytesToRead is captured once, so the buffer size and the read length
            // agree.
            Thread.Sleep(100);
            var n = serialPort.BytesToRead;//先记录下来，避免某种原因，人为的原因，操作很快，缓存不一致
            byte[] buf = new byte[n];//声明一个临时数组存储当前来的串口数据
            serialPort.Read(buf, 0, n);//读取缓冲数据
            //产生的事件不在同一个线程，需要将事件写入主页面线程
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The raw bytes are sent as key codes with no Enter appended, unlike
                    // SendKey(string).
                    SendKey(buf);

                }
                catch (Exception ex)
                {
                    logger?.Info($"异常信息:{ex.Message}---{ex.StackTrace}");
                }

            }));
        }

        /// <summary>
        /// Resets request and answer to 0 in each device's ini file, then empties the Device folder
        /// on a background task. As a result, InitDevice can return before the old data files are
        /// gone.
        /// </summary>
        private void ClearDeviceInfo()
        {
            foreach (var item in ServiceList)
            {
                IniHelper.Write("default", "request", "0", item.Key + ".ini");
                IniHelper.Write("default", "answer", "0", item.Key + ".ini");
            }
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var path = AppDomain.CurrentDomain.BaseDirectory + $"\\Device\\";
                    // The path ends with a separator, so fi.Directory is the Device folder itself.
                    // Every file and subfolder in it is deleted, and errors are only logged.
                    FileInfo fi = new FileInfo(path);
                    //判断目录是否存在 
                    if (!fi.Directory.Exists)
                    {
                        fi.Directory.Create();
                    }
                    else
                    {
                        //获取文件夹及文件数
                        FileSystemInfo[] dir = fi.Directory.GetFileSystemInfos();
                        //遍历文件数
                        foreach (FileSystemInfo i in dir)
                        {
                            //如果发现是文件夹那么递归删除
                            if (i is DirectoryInfo)
                            {
                                DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                                subdir.Delete(true);
                            }
                            else//是文件则直接删除
                            {
                                File.Delete(i.FullName);
                            }
                        }
                        logger?.Info($"清除设备管理文件数量:{dir.Length}");
                    }
                }
                catch (Exception ex)
                {
                    logger?.Info("ClearDeviceInfo方式执行错误:" + ex.Message);
                }


            });
        }
        public void CloseDevice()
        {
            // Kills every process whose name matches a helper, including several instances with
            // the same name.
            foreach (var item in ServiceList)
            {
                var processes = System.Diagnostics.Process.GetProcessesByName(item.Value);
                if (processes != null && processes.Length > 0)
                {
                    foreach (var process in processes)
                    {
                        process.Kill();
                    }
                }


            }
            if (serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
            }
            // The watchdog loop checks this flag before each round.
            isAuto = false;
        }

        /// <summary>
        /// Returns true when the helper for name is running or has just been launched; an unknown
        /// name yields false. After a launch, the device's counter is reloaded from the request
        /// value in its ini file, with -1 when the entry is absent, so the next write continues
        /// numbering from there. For example, request=0 after ClearDeviceInfo makes the next print
        /// file print1.txt.
        /// </summary>
        private bool ExistService(string name)
        {
            try
            {
                if (ServiceList.Keys.Contains(name))
                {
                    var desc = ServiceList[name];
                    var processes = System.Diagnostics.Process.GetProcessesByName(desc);
                    if (processes == null || processes.Length == 0)
                    {
                        System.Diagnostics.Process pro = new System.Diagnostics.Process();
                        string strPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, desc + ".exe");
                        pro.StartInfo.FileName = strPath;
                        pro.StartInfo.CreateNoWindow = true;
                        pro.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                        pro.StartInfo.UseShellExecute = false;
                        pro.Start();
                        var defaultData = "-1";
                        switch (name)
                        {
                            case "print":
                                int.TryParse(IniHelper.Read("default", "request", defaultData, name + ".ini"), out printIndex);
                                long.TryParse(IniHelper.Read("default", "time", defaultData, name + ".ini"), out printTicks);
                                break;
                            case "cashbox":
                                int.TryParse(IniHelper.Read("default", "request", defaultData, name + ".ini"), out cashBoxIndex);
                                long.TryParse(IniHelper.Read("default", "time", defaultData, name + ".ini"), out cashBoxTicks);
                                break;
                            case "display":
                                int.TryParse(IniHelper.Read("default", "request", defaultData, name + ".ini"), out displayIndex);
                                long.TryParse(IniHelper.Read("default", "time", defaultData, name + ".ini"), out displayTicks);
                                break;
                            default:
                                break;
                        }
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + "---" + ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// 已经弃用此方式
        /// </summary>
        public void ExecPip(string type, object data)
        {
            //启动服务程序
            try
            {
                // The type strings are matched case-sensitively and differ from the lowercase keys
                // used by ExistService; any other type is ignored.
                switch (type)
                {
                    case "Print":
                        ExistService("print");
                        Print(data);
                        break;
                    case "CashBox":
                        ExistService("cashbox");
                        CashBox(data);
                        break;
                    case "Display":
                        ExistService("display");
                        Display(data);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message + "---" + ex.StackTrace);
            }

        }
        /// <summary>
        /// Wraps data in a CmdData with Key test, serializes it to JSON, increments printIndex,
        /// writes the JSON to Device\print{n}.txt, and then records n as request in print.ini. For
        /// example, with printIndex at 4 the file is print5.txt and request becomes 5. The ini
        /// entry is written only after the file has been written and closed. Errors are logged, and
        /// an error after the increment leaves the counter advanced.
        /// </summary>
        public void Print(object data)
        {
            try
            {
                var str = JsonConvert.SerializeObject(new CmdData() { Key = "test", Data = data });
                printIndex++;
                //写入文本
                var path = AppDomain.CurrentDomain.BaseDirectory + $"\\Device\\print{printIndex}.txt";
                FileInfo fi = new FileInfo(path);
                //判断目录是否存在 
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
                using (var sw = new System.IO.StreamWriter(path))
                {
                    sw.WriteLine(str);
                    sw.AutoFlush = true;
                }
                logger.Info($"打印序号:{printIndex}---打印数据:{str}");
                IniHelper.Write("default", "request", printIndex.ToString(), "print.ini");
            }
            catch (Exception e)
            {
                logger.Error(e.Message + "---" + e.StackTrace);
            }

        }
        /// <summary>
        /// Same sequence as Print, using cashBoxIndex, cashbox{n}.txt and cashbox.ini.
        /// </summary>
        public void CashBox(object data)
        {
            try
            {
                var str = JsonConvert.SerializeObject(new CmdData() { Key = "test", Data = data });
                cashBoxIndex++;
                //写入文本
                var path = AppDomain.CurrentDomain.BaseDirectory + $"\\Device\\cashbox{cashBoxIndex}.txt";
                FileInfo fi = new FileInfo(path);
                //判断目录是否存在 
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
                using (var sw = new System.IO.StreamWriter(path))
                {
                    sw.WriteLine(str);
                    sw.AutoFlush = true;
                }
                logger.Info($"钱箱序号:{cashBoxIndex}---打印数据:{str}");
                IniHelper.Write("default", "request", cashBoxIndex.ToString(), "cashbox.ini");
            }
            catch (Exception e)
            {
                logger.Error(e.Message + "---" + e.StackTrace);
            }
        }
        /// <summary>
        /// Same sequence as Print, using displayIndex, display{n}.txt and display.ini.
        /// </summary>
        public void Display(object data)
        {

            try
            {
                var str = JsonConvert.SerializeObject(new CmdData() { Key = "test", Data = data });
                displayIndex++;
                //写入文本
                var path = AppDomain.CurrentDomain.BaseDirectory + $"\\Device\\display{displayIndex}.txt";
                FileInfo fi = new FileInfo(path);
                //判断目录是否存在 
                if (!fi.Directory.Exists)
                {
                    fi.Directory.Create();
                }
                using (var sw = new System.IO.StreamWriter(path))
                {
                    sw.WriteLine(str);
                    sw.AutoFlush = true;
                }
                logger.Info($"客显序号:{displayIndex}---数据:{str}");
                IniHelper.Write("default", "request", displayIndex.ToString(), "display.ini");
            }
            catch (Exception e)
            {
                logger.Error(e.Message + "---" + e.StackTrace);
            }
        }
        /// <summary>
        /// Types msg as keystrokes and ends with Enter (13); characters with no matching
        /// KeyValueEnum member are dropped.
        /// </summary>
        public void SendKey(string msg)
        {
            foreach (var item in GetKeyValues(msg))
            {
                InputOneKey((byte)item);
            }
            InputOneKey(13);//回车
        }

        public void SendKey(byte[] buffer)
        {
            foreach (var item in buffer)
            {
                InputOneKey(item);
            }
        }

        /// <summary>
        /// Each byte is sent as a press (flag 0x0000) followed by a release (flag 0x0002), so the
        /// key does not stay down.
        /// </summary>
        public void InputOneKey(byte keyValue)
        {
            Win32API.KeybdEvent(keyValue, 0, 0x0000, 0);
            Win32API.KeybdEvent(keyValue, 0, 0x0002, 0);
        }

        /// <summary>
        /// For each character, the upper-cased character is appended to vbKey and the result is
        /// looked up by name in KeyValueEnum; for a, the lookup is vbKeyA. The member's value is
        /// stored as a boxed byte, which SendKey(string) unboxes.
        /// </summary>
        public ArrayList GetKeyValues(string str)
        {
            ArrayList lst = new ArrayList();
            for (int i = 0; i < str.Length; i++)
            {
                KeyValueEnum A = KeyValueEnum.vbKeyDecimal;
                bool exit = Enum.TryParse("vbKey" + str[i].ToString().ToUpper(), out A);
                if (exit)
                {
                    var value = (byte)Enum.Parse(typeof(KeyValueEnum), "vbKey" + str[i].ToString().ToUpper());
                    lst.Add(value);
                }
            }
            return lst;

        }
        /// <summary>
        /// Also releases the scale, which CloseDevice alone leaves open.
        /// </summary>
        public void CloseAllDevice()
        {
            CloseDevice();
            CloseWeight();
        }

        /// <summary>
        /// 关闭电子秤资源
        /// </summary>
        void CloseWeight()
        {
            weighService?.Close();
        }
        private ILogger logger;
        /// <summary>
        /// Per-device sequence numbers for the data files. The writers increment them, and
        /// ExistService reloads them from the ini files when it launches a helper.
        /// </summary>
        int printIndex = 0;
        /// <summary>
        /// The time values are read from the ini files together with request when a helper is
        /// launched.
        /// </summary>
        long printTicks = 0;
        int cashBoxIndex = 0;
        long cashBoxTicks = 0;
        int displayIndex = 0;
        long displayTicks = 0;
    }
    /// <summary>
    /// Envelope serialized to JSON in every data file; the writers set Key and Data and leave Msg
    /// null.
    /// </summary>
    public class CmdData
    {
        public string Key { get; set; }
        public object Data { get; set; }
        public string Msg { get; set; }
    }
}
