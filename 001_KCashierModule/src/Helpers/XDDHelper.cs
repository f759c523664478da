/*
 * Wraps a native payment control DLL and an encryption helper API so the cashier can check,
 * configure and query the payment control. AntiPlug runs the startup check in a fixed order: hash
 * the encryption DLL and compare the hash to a stored MD5, encrypt the minimum version with
 * GetEncString3, pass that to the control's version export, decrypt the reply with GetDecString2,
 * then compare versions. Strings sent to the control are encrypted with GetEncString3, and strings
 * read back are decrypted through the encryption API's DecString2. Several wrappers log their
 * failures to a daily file under Logs\XDD and turn them into false or an empty string, while
 * GetMD5HashFromFile rethrows.
 */
using K.Core.Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace K.CashierModule.Helpers
{
    public class XddHelper
    {
        /// <summary>
        /// AntiPlug compares this digest case-insensitively against the lowercase hex digest that
        /// GetMD5HashFromFile produces.
        /// </summary>
        private static readonly string km_endMd5 = "e1407c6ae215fefab80759a82ece77a9";

        /// <summary>
        /// Used twice: as the plaintext that is encrypted and sent to the version export, and as
        /// the lower bound in Version.Parse. It must therefore stay a valid dotted version string.
        /// </summary>
        private static readonly string xddMinVersion = "2.7.2.1";//享钱控件最低版本2.7.2.1

        #region XDDPayControl.dll API

        /// <summary>
        /// 获取控件版本
        /// </summary>
        /// <param name="strIn"></param>
        /// <param name="nSize"></param>
        /// <param name="szOut"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetXddCtrlVersion_e", ExactSpelling = false)]
        public static extern int GetXddCtrlVersion_e([In] string strIn, [In] int nSize, [Out] IntPtr szOut);

        /// <summary>
        /// 获取记录的支付方式
        /// </summary>
        /// <param name="pOutBuf"></param>
        /// <param name="pnOutSize"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern long GetERPPayWay(ref IntPtr pOutBuf, ref ulong pnOutSize);

        /// <summary>
        /// 获取支付方式扩展
        /// </summary>
        /// <param name="pOutBuf"></param>
        /// <param name="pnOutSize"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern long GetERPPayWayEx(ref IntPtr pOutBuf, ref ulong pnOutSize);

        /// <summary>
        /// 释放内存
        /// </summary>
        /// <param name="sz"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern int FreeString(IntPtr sz);

        /// <summary>
        /// 初始化erp信息
        /// </summary>
        /// <param name="szJsInfo"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern int InitErpInfo_e(string szJsInfo);

        /// <summary>
        /// 设置窗口焦点
        /// </summary>
        /// <param name="intprt"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern long SetWndFocus_f(IntPtr intprt);

        /// <summary>
        /// 设置代理
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern int setProxy(string ip, int port, string user, string pass);


        /// <summary>
        /// 获取终端信息
        /// </summary>
        /// <param name="pOut"></param>
        /// <param name="pnOutSize"></param>
        /// <returns></returns>
        [DllImport("XDDPayControl")]
        public static extern int GetTerminalInfo(out IntPtr pOut, out int pnOutSize);

        #endregion

        #region 享钱

        /// <summary>
        /// Encrypts str with GetEncString3 before passing it to the control's init export; success
        /// means the export returned 0. Any exception, such as a missing DLL or entry point, is
        /// logged and reported as false.
        /// </summary>
        public static bool InitErpInfoEx_e(string str)
        {
            try
            {
                return InitErpInfo_e(GetEncString3(str)) == 0;
            }
            catch (Exception ex)
            {
                WriteLog("享钱控件错误方法：InitErpInfoEx_e，错误信息" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 校验享钱控件
        /// </summary>
        /// <param name="km_encfile">km_enc.dll路径</param>
        /// <param name="errmsg"></param>
        /// <returns></returns>
        public static bool AntiPlug(string km_encfile, ref string errmsg)
        {
            //核验km_enc.dll文件是否被修改
            var endMd5 = GetMD5HashFromFile(km_encfile);
            // The digest comes from GetMD5HashFromFile, which rethrows on an unreadable or missing
            // file. Such a file makes AntiPlug throw instead of returning false with a message.
            if (!endMd5.Equals(km_endMd5, StringComparison.CurrentCultureIgnoreCase))
            {
                errmsg = "km_enc.dll被修改，系统无法运行！！！";
                return false;
            }

            // The version export takes an encrypted string, so the minimum version is encrypted
            // first. An empty result means the encryption call failed or threw.
            var encstring = GetEncString3(xddMinVersion); //加密字符串，使用的时候拼上
            if (string.IsNullOrEmpty(encstring))
            {
                errmsg = "km_enc.dll加密错误，导致系统无法运行1！！！";
                return false;
            }

            // Empty here means the export returned a nonzero code or threw; the message treats
            // both cases as a control too old for this call.
            var versionstring = GetXddCtrlVersion(encstring);//加密后的字符串
            if (string.IsNullOrEmpty(versionstring))
            {
                errmsg = $"享钱文件XddPayControl版本过低，请更新到【{xddMinVersion}】以上的版本！";
                return false;
            }

            var currentversion = GetDecString2(versionstring);
            if (string.IsNullOrEmpty(currentversion))
            {
                errmsg = "km_enc.dll无法解密XDDPayControl的版本号，导致系统无法运行！";
                return false;
            }

            if (Version.Parse(currentversion) < Version.Parse(xddMinVersion))
            {
                errmsg = $"享钱文件XddPayControl版本【{currentversion}】过低，请更新到【{xddMinVersion}】以上的版本！";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 设置代理
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        public static int SetProxy(string IP, int Port)
        {
            // User and password are always sent empty, so only a proxy without credentials can be
            // set this way; the native return code is passed back unchanged.
            return setProxy(IP, Port, "", "");
        }

        /// <summary>
        /// 获取XDDPayControl
        /// </summary>
        /// <param name="encstring"></param>
        /// <returns></returns>
        private static string GetXddCtrlVersion(string encstring)
        {
            try
            {
                // A 128-byte unmanaged buffer receives the ANSI version text, and the same size is
                // passed as nSize so the export knows the limit.
                IntPtr szOut = Marshal.AllocHGlobal(128);
                // Only a 0 return counts as success. Any other code, or an exception such as a
                // missing export, yields an empty string.
                if (GetXddCtrlVersion_e(encstring, 128, szOut) == 0)
                {
                    return Marshal.PtrToStringAnsi(szOut);
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return string.Empty;
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the file be hashed even while another process has it
                // open for writing.
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                string str = "";
                for (int i = 0; i < retVal.Length; i++)
                {
                    // ToString("x") drops leading zeros, so PadLeft restores two digits per byte.
                    // For example, byte 0x0A gives "a" and then "0a", so MD5's 16 bytes become a
                    // 32-character lowercase string.
                    str += retVal[i].ToString("x").PadLeft(2, '0');
                }
                return str.ToString();
            }
            catch (Exception ex)
            {
                XddHelper.WriteLog("享钱控件错误方法：GetMD5HashFromFile，请求参数：" + fileName + "，错误信息" + ex.Message);
                // Unlike the other wrappers, this method logs and then throws a new Exception that
                // carries only the original message.
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        public static string GetEncString3(string encString)
        {
            var ret = "";

            try
            {
                IntPtr szOut = IntPtr.Zero;
                uint mOutZise = 0;

                // The API returns an output buffer and its size. The size goes unused because the
                // result is read as a null-terminated ANSI string.
                kmEncHelpApi.EncString3(encString, out szOut, out mOutZise);

                ret = Marshal.PtrToStringAnsi(szOut);

                // The buffer goes back to the same API's FreeMemory once it has been copied into a
                // managed string.
                kmEncHelpApi.FreeMemory(szOut);
            }
            catch (Exception ex)
            {
                // On failure, whatever ret holds is logged and returned; it is empty if the
                // failure came before the copy, and callers test for empty.
                XddHelper.WriteLog("享钱控件错误方法：GetEncString3，请求参数：" + encString + "，返回信息：" + ret + " ，错误信息" + ex.Message);
                return ret;
            }

            return ret;
        }

        public static string GetDecString2(string decString)
        {
            string str = "";

            // A null input returns "" without calling the native API, which AntiPlug treats as a
            // failed decryption.
            if (decString == null)
            {
                return str;
            }

            try
            {
                IntPtr szOut = IntPtr.Zero;
                uint mOutZise = 0;
                kmEncHelpApi.DecString2(decString, out szOut, out mOutZise);
                str = Marshal.PtrToStringAnsi(szOut);
                kmEncHelpApi.FreeMemory(szOut);
            }
            catch (Exception ex)
            {
                WriteLog("享钱控件错误方法：GetDecString2，请求参数：" + decString + "，返回信息：" + str + " ，错误信息" + ex.Message);
                return str;
            }

            return str;
        }

        /// <summary>
        /// 判断授信支付通道是否开启
        /// </summary>
        /// <returns>true开启,false关闭</returns>
        public static bool IshitTheTarget()
        {
            IntPtr pOutBuf = IntPtr.Zero;
            ulong pnOutSize = 0;
            // The return code is ignored; a nonzero size is the only sign of success, after which
            // the buffer holds encrypted JSON.
            GetERPPayWayEx(ref pOutBuf, ref pnOutSize);
            if (pnOutSize != 0)
            {
                string str = Marshal.PtrToStringAnsi(pOutBuf);
                // The control's buffer is freed right after it is copied and before decryption, so
                // pOutBuf is not read again.
                FreeString(pOutBuf);
                var info = JsonConvert.DeserializeObject<ErpPayWayInfo>(GetDecString2(str));
                if (info != null && info.data != null)
                {
                    // A missing data or switch object gives false, and only the exact string "1"
                    // counts as open; "0", null or " 1" all give false. Invalid JSON throws out of
                    // this method, because nothing here catches it.
                    return info.data.erpSwitchDTO?.amountDl == "1";
                }
            }
            return false;
        }

        /// <summary>
        /// 获取享钱信息:psam卡相关信息
        /// </summary>
        /// <returns>返回享钱信息,失败则返回""</returns>
        public static string GetXddInfo()
        {

            IntPtr pOut;
            int pOutsize;

            // 0 means success. Any other code returns the empty string without reading pOut.
            int rst = GetTerminalInfo(out pOut, out pOutsize);

            string rstStr = "";

            if (rst == 0)
            {
                try
                {
                    string str = Marshal.PtrToStringAnsi(pOut);
                    IntPtr szOut = IntPtr.Zero;
                    uint mOutZise = 0;
                    // The terminal info arrives encrypted and is decrypted here with the same API
                    // call that GetDecString2 uses, but failures are logged under this method's
                    // name.
                    kmEncHelpApi.DecString2(str, out szOut, out mOutZise);
                    rstStr = Marshal.PtrToStringAnsi(szOut);
                    kmEncHelpApi.FreeMemory(szOut);
                    return rstStr;
                }
                catch (Exception ex)
                {
                    WriteLog("享钱控件错误方法：GetXddInfo，错误信息" + ex.Message);
                    return rstStr;
                }
            }
            else

            {
                return rstStr;
            }
        }

        #endregion

        #region 公用方法
        /// <summary>
        /// Checks whether code is in the shared GlobalClass.AliPayDataModel collection and removes
        /// the match when found, so a second call with the same code returns false.
        /// </summary>
        public static bool IsNfcPay(string code)
        {
            bool b = false;
            var s = GlobalClass.AliPayDataModel.FirstOrDefault(x => x == code);
            if (s != null)
            {
                b = true;
                GlobalClass.AliPayDataModel.Remove(s);
            }
            return b;
        }
        #endregion

        #region 写日志

        /// <summary>
        /// Appends a block framed by timestamped separator lines to Logs\XDD\XDDyyyyMMdd.log under
        /// the application base directory. Every caller in this class passes only the message, so
        /// the method line stays blank and no exception details are written. Any I/O failure inside
        /// the try is swallowed, so logging does not throw to the caller.
        /// </summary>
        public static void WriteLog(string errorSource, string errorMethod = "", Exception e = null)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory + @"\Logs\XDD";
            try
            {

                // CreateDirectory builds the whole folder tree if it is missing and does nothing
                // if it already exists.
                DirectoryInfo info = Directory.CreateDirectory(path);
                if (!info.Exists)
                {
                    info.Create();
                }
                // Append mode keeps all entries from one day in the same file, and the date in the
                // name starts a new file each day.
                StreamWriter writer = new StreamWriter(path + @"\XDD" + DateTime.Now.ToString("yyyyMMdd") + ".log", true, System.Text.Encoding.GetEncoding("utf-8"));
                string split = string.Format("================================{0}================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                writer.WriteLine(string.Empty);
                writer.WriteLine(split);
                writer.WriteLine("错 误 源: {0}", errorSource);
                writer.WriteLine("错误方法: {0}", errorMethod);
                if (e != null)
                {
                    // Only the first inner exception's message is added, directly after the outer
                    // message with no separator.
                    writer.WriteLine("错误消息: {0}", e.Message + (e.InnerException == null ? "" : e.InnerException.Message));
                    writer.WriteLine("调用堆栈: {0}", e.StackTrace);
                }
                writer.WriteLine(split);
                writer.WriteLine(string.Empty);
                writer.Flush();
                writer.Close();
            }
            catch (Exception) { }
        }
        #endregion
    }

    /// <summary>
    /// 享钱功能开关信息
    /// </summary>
    public class ErpPayWayInfo
    {
        public string code { get; set; }
        public string msg { get; set; }
        /// <summary>
        /// Null when the decrypted JSON has no data object; IshitTheTarget then returns false.
        /// </summary>
        public ErpPayWayData data { get; set; }
        public string resultCode { get; set; }
        public bool success { get; set; }
    }

    /// <summary>
    /// 享钱功能开关信息
    /// </summary>
    public class ErpPayWayData
    {
        /// <summary>
        /// 是否为优先支付 0否 1是
        /// </summary>
        public string hitTheTarget { get; set; }
        /// <summary>
        /// 是否受限制的授信支付 1开启 0关闭
        /// </summary>
        public string limitOnOff { get; set; }
        /// <summary>
        /// 享钱开关对象
        /// </summary>
        public erpSwitch erpSwitchDTO { get; set; }
        /// <summary>
        /// 是否限制的支付方式列表
        /// </summary>
        public System.Collections.Generic.List<paymentModeControls> paymentModeControlsDTOList { get; set; }
    }
    /// <summary>
    /// 享钱功能开关对象
    /// </summary>
    public class erpSwitch
    {
        /// <summary>
        /// 授信支付通道开关状态 1开启 0关闭
        /// </summary>
        public string amountDl { get; set; }
        /// <summary>
        /// 实时查询开关状态 1开启 0关闭
        /// </summary>
        public string lookRealAmount { get; set; }
        /// <summary>
        /// 禁支支付方式开关状态 1开启 0关闭
        /// </summary>
        public string payModelLimit { get; set; }
        /// <summary>
        /// 强制焦点状态 1开启 0关闭
        /// </summary>
        public string stickFocus { get; set; }
    }
    /// <summary>
    /// 支付方式
    /// </summary>
    public class paymentModeControls
    {
        /// <summary>
        /// 违规标识 1 表示违规
        /// </summary>
        public string illegalVisual { get; set; }
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string paymentCode { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string paymentName { get; set; }
    }
}
