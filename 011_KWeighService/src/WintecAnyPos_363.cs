/*
 * Drives a PC scale through the native WintecAnyPos_363.dll and exposes its exports through the
 * CalculateWeight overrides. Open turns the configured port name into a number, opens the AD port
 * once and records the outcome in IsOpened, which Close checks before releasing the port.
 * GetWeight reads a fixed-layout record into a byte buffer and decodes it into IsStable, WeightOut
 * and TareWeight. Zero, tare and cash-drawer requests forward to the library and log any return
 * code other than 0xF0. Open is the only one of these that rethrows an exception to its caller.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using K.Service.Enums;

namespace K.WeighService
{
    public class WintecAnyPos_363 : CalculateWeight
    {
        /// <summary>
        /// Each import binds one named export of the same library with the StdCall convention and
        /// ANSI string marshalling, so any change to a signature must still match the native export
        /// exactly.
        /// </summary>
        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenADCom(int com, int baudrate);

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "CloseADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseADCom();

        /// <summary>
        /// read_standard writes its record into the array the caller supplies and returns a status
        /// code, which GetWeight keeps in returnValues.
        /// </summary>
        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(byte[] str);

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "BeginPrint", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmapFile", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "send_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenCashDrawerEx", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("WintecAnyPos_363.dll", CharSet = CharSet.Ansi, EntryPoint = "CutPaper", CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper(int i);

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("WintecAnyPos_363", "中科英泰-PC秤-S363", ScaleTypeEnum.WintecAnyPos_363);
        }
        /// <summary>
        /// Holds the most recent read_standard code. It is public and is overwritten on every
        /// GetWeight call.
        /// </summary>
        public int returnValues;
        public WintecAnyPos_363()
        {
            // Gives this model COM2 as its initial port setting in the base parameters, while Open
            // itself matches on PortName.
            InitParam.Com = "COM2";
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                // Skips the native call while the port is already marked open, so repeated Open
                // calls do not open it again.
                if (!IsOpened)
                {
                    int comNumber = 0;
                    // Uppercasing makes the match case-insensitive, so "com3" maps to 3. A null
                    // PortName throws here and leaves through the catch below.
                    var comName = this.PortName.ToUpper();
                    // Only COM1 to COM9 are mapped. Any other name, such as COM10, falls to
                    // default, and OpenADCom is then called with 0.
                    switch (comName)
                    {
                        case "COM1":
                            comNumber = 1;
                            break;
                        case "COM2":
                            comNumber = 2;
                            break;
                        case "COM3":
                            comNumber = 3;
                            break;
                        case "COM4":
                            comNumber = 4;
                            break;
                        case "COM5":
                            comNumber = 5;
                            break;
                        case "COM6":
                            comNumber = 6;
                            break;
                        case "COM7":
                            comNumber = 7;
                            break;
                        case "COM8":
                            comNumber = 8;
                            break;
                        case "COM9":
                            comNumber = 9;
                            break;
                        default:
                            break;
                    }
                    bool state = WintecAnyPos_363.OpenADCom(comNumber, this.BaudRate);

                    // IsOpened follows the native result, so after a failed open the next Open
                    // call tries again.
                    IsOpened = state;

                    Log.WriteLog("\n请求打开端口：" + state, "");
                }
            }
            catch (Exception ex)
            {
                // Open wraps any failure in a new exception that carries the current IsOpened
                // value and rethrows it, so its callers must handle errors.
                throw new Exception("请求打开端口状态：" + IsOpened + "    失败原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            try
            {
                // CloseADCom runs only when this instance marked the port open. If it throws, the
                // failure is logged rather than rethrown, and IsOpened stays true.
                if (IsOpened)
                {
                    WintecAnyPos_363.CloseADCom();
                    IsOpened = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("\n请求关闭端口过程出错。\n错误原因：" + ex.Message, "");
            }
        }

        /// <summary>
        /// 取重
        /// </summary>
        protected override void GetWeight()
        {
            // Fixed 32-byte buffer. The parsing below reads bytes 0 to 15 of it.
            byte[] str = new byte[32];
            var returnStr = string.Empty;
            try
            {
                returnValues = WintecAnyPos_363.read_standard(str);

                if (str.Length >= 18)
                {
                    switch (returnValues)
                    {
                        // Both -1 and 0xF0 are parsed as a successful read. Any other code only
                        // sets the failure text and leaves IsStable, WeightOut and TareWeight at
                        // their previous values.
                        case -1:
                        case 0xF0:
                            returnStr = "成功--";
                            returnStr += "\n State：";
                            // Byte 0 holds flags: bit 0 means stable, bit 1 at zero and bit 2 tare
                            // present. For example, 0x05 sets IsStable true and describes a
                            // non-zero reading with tare. Only bit 0 changes state; bits 1 and 2
                            // feed the text alone.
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

                            // Layout as read here: bytes 1 to 7 hold the net weight text, byte 8 a
                            // separator and bytes 9 to 15 the tare text, each decoded with
                            // Encoding.Default.
                            returnStr += "\n Net_weight：" + Encoding.Default.GetString(str, 1, 7);
                            returnStr += "\n FixSeparator：" + Encoding.Default.GetString(str, 8, 1);
                            returnStr += "\n Tare_weight：" + Encoding.Default.GetString(str, 9, 7);

                            var getWeight = Encoding.Default.GetString(str, 1, 7);
                            // Convert.ToDecimal parses with the current culture. A field of "
                            // 1.250" gives 1.250, while non-numeric bytes throw and are logged
                            // below. WeightOut is set before the tare is parsed, so a bad tare
                            // field still leaves the new net weight in place.
                            WeightOut = Convert.ToDecimal(getWeight);

                            var getTareWeight = Encoding.Default.GetString(str, 9, 7);
                            TareWeight = Convert.ToDecimal(getTareWeight);

                            break;

                        default:
                            returnStr = "失败";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                returnStr = "异常:" + ex.Message;
                // The log line joins the exception message with the raw buffer, decoded up to but
                // not including its last byte.
                var exeMessage = "GetWeightFromScale 返回取重完整数据：" + returnStr + Encoding.Default.GetString(str, 0, str.Length - 1);
                Log.WriteLog("WintecAnyPos", exeMessage);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                int nStatus = WintecAnyPos_363.send_zero();

                // Any code other than 0xF0 is logged as a failed zero, and nothing is rethrown.
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "SendZero ：" + ex);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is handed to the native send_tare unchanged, marshalled as an ANSI string.
                int nStatus = WintecAnyPos_363.send_tare(rbuf);
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos", "SendTare ：" + ex);
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                if (WintecAnyPos_363.OpenCashDrawerEx() != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_363", "OpenCashDrawer 返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_363", "OpenCashDrawer ：" + ex);
            }
        }
    }
}
