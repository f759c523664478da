/*
 * Drives a scale through WintecScale.dll, covering weighing, zero, tare, cash drawer and receipt
 * printing. Open and Close are empty, so reads go straight to the library without port state.
 * GetWeight polls read_standard, parses only when it returns 0xF0, and after a 255 skips one call.
 * Print decodes a UTF-8 JSON list of print items and sends their text lines to the printer. Unless
 * something throws first, it finishes with a paper cut and a printer close, and IsSupportPrint
 * returns true to advertise that support.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using K.Service.Enums;
using Newtonsoft.Json;

namespace K.WeighService
{
    /// <summary>
    /// 中科英泰称类
    /// </summary>
    public class WintecScale : CalculateWeight
    {
        /// <summary>
        /// Static, so one value is shared by every WintecScale instance.
        /// </summary>
        public static bool IsPickScale = true; //判断分拣称重模块 true分拣称 false复核称

        /// <summary>
        /// Calling conventions differ per export in this library: read_standard, PrintText,
        /// BeginPrint and CutPaper use Cdecl, and the rest use StdCall. Each declaration must match
        /// its native export.
        /// </summary>
        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int read_standard(byte[] str);

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenPrinter", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "ClosePrinterEx", CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "BeginPrint", CallingConvention = CallingConvention.Cdecl)]
        public static extern int BeginPrint(int PrintType);

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmap", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmapFile", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);



        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "send_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenCashDrawerEx", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("WintecScale.dll", CharSet = CharSet.Ansi, EntryPoint = "CutPaper", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CutPaper(int i);

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("WintecScale", "中科英泰-WINTEC", ScaleTypeEnum.Wintec, true);
        }
        /// <summary>
        /// Last read_standard code. Because it persists between calls, it feeds the 255 guard at
        /// the start of GetWeight.
        /// </summary>
        public int returnValues;

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
        }
        /// <summary>
        /// 取重
        /// </summary>
        protected override void GetWeight()
        {
            byte[] str = new byte[32];
            var returnStr = string.Empty;
            try
            {
                // When a read returns 255, this guard skips the next read and clears the code, so
                // readings resume on the following cycle.
                if (returnValues == 255)
                {
                    returnValues = 0;
                    return;
                }
                returnValues = WintecScale.read_standard(str);
                if (str.Length >= 18)
                {
                    // Only 0xF0 counts as a successful read here; -1 is treated as a failure.
                    if (returnValues == 0xF0)
                    {
                        returnStr = "成功--";
                        returnStr += "\n State：";
                        // Byte 0 flags: bit 0 means stable, bit 1 at zero and bit 2 tare present.
                        // For example, 0x07 gives IsStable true, at zero, with tare. Only bit 0
                        // changes state.
                        byte Status = str[0];

                        if ((Status & (1)) == 1)
                        {
                            IsStable = true;
                            returnStr += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            returnStr += "动态";
                        }

                        if ((Status & (2)) == 2)
                        {
                            returnStr += "零位";
                        }
                        else
                        {
                            returnStr += "非零位";
                        }

                        if ((Status & 4) == 4)
                        {
                            returnStr += "有皮重";
                        }
                        else
                        {
                            returnStr += "无皮重";
                        }

                        // Record layout as parsed: bytes 1 to 7 hold net weight text, byte 8 a
                        // separator and bytes 9 to 15 tare text, decoded with Encoding.Default.
                        returnStr += "\n Net_weight：" + Encoding.Default.GetString(str, 1, 7);
                        returnStr += "\n FixSeparator：" + Encoding.Default.GetString(str, 8, 1);
                        returnStr += "\n Tare_weight：" + Encoding.Default.GetString(str, 9, 7);

                        var getWeight = Encoding.Default.GetString(str, 1, 7);
                        // Parsed with the current culture, so "  0.500" becomes 0.500. A parse
                        // failure jumps to the catch, and if only the tare is bad, WeightOut has
                        // already been replaced.
                        WeightOut = Convert.ToDecimal(getWeight);

                        var getTareWeight = Encoding.Default.GetString(str, 9, 7);
                        TareWeight = Convert.ToDecimal(getTareWeight);

                    }
                    else
                    {
                        returnStr = "失败";
                    }
                }
            }
            catch (Exception ex)
            {
                returnStr = "异常:" + ex.Message;
                // Logs the exception text plus the raw buffer, decoded without its last byte.
                var exeMessage = "GetWeightFromScale 返回取重完整数据：" + returnStr + Encoding.Default.GetString(str, 0, str.Length - 1);
                Log.WriteLog("WintecScale", exeMessage);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                int nStatus = WintecScale.send_zero();

                // Return codes other than 0xF0 are logged as a failed zero, and the caller is not
                // told.
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecScale", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "SendZero ：" + ex);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf goes to the native send_tare unchanged, as an ANSI string.
                int nStatus = WintecScale.send_tare(rbuf);
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecScale", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "SendTare ：" + ex);
            }
        }

        public override bool IsSupportPrint()
        {
            return true;
        }

        /// <summary>
        /// Print has no try block, so a JSON error or native fault propagates to the caller and
        /// skips CutPaper and ClosePrinterEx.
        /// </summary>
        public override void Print(byte[] buffer)
        {
            // A failed OpenPrinter is only logged, and printing still proceeds.
            if (OpenPrinter() != 0xF0)
            {
                Log.WriteLog("OpenPrinter失败", "");
            }

            // The buffer is read as UTF-8 text. If it decodes to an empty string, no text is sent
            // and the method goes straight to cutting and closing.
            var str = Encoding.UTF8.GetString(buffer);
            if (!string.IsNullOrEmpty(str))
            {
                // The fixed sequence is BeginPrint(0), a spacer, a line break, BeginPrint(0)
                // again, then the item lines and finally BeginPrint with the font value. Changes
                // to output must keep this order.
                BeginPrint(0);
                PrintText("  ", 20);
                PrintText("\n\r", 30);
                BeginPrint(0);
                const int PrintFont = 8;
                var Data = JsonConvert.DeserializeObject<List<PrintPosData>>(str);

                if (Data != null)
                {
                    foreach (var varItem in Data)
                    {
                        // Bitmap items print no content but still receive the line break below.
                        // For example, three items including one bitmap print two text lines and
                        // three breaks.
                        if (!varItem.isBmp)
                        {
                            PrintText(varItem.content, PrintFont);
                        }

                        PrintText(" \r\n", PrintFont);
                    }
                }

                BeginPrint(PrintFont);
            }
            // Runs whether or not any text was printed.
            CutPaper(1);
            ClosePrinterEx();
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                // The drawer call follows the same 0xF0 success check, and failures are logged
                // only.
                if (WintecScale.OpenCashDrawerEx() != 0xF0)
                {
                    Log.WriteLog("WintecScale", "OpenCashDrawer 返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecScale", "OpenCashDrawer ：" + ex);
            }
        }
    }
}
