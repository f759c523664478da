/*
 * Drives a PC scale through WintecAnyPos_373.dll. Open maps the port name to a number, opens the
 * AD port once and tracks the result in IsOpened, which Close relies on. GetWeight reads the
 * status-and-weights record through read_standard and fills IsStable, WeightOut and TareWeight
 * from it. Zero, tare and cash-drawer calls forward to the library and log any code other than
 * 0xF0, swallowing exceptions. This class declares no constructor, so it keeps whatever port
 * setting the base class starts with.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using K.Service.Enums;

namespace K.WeighService
{
    public class WintecAnyPos_737 : CalculateWeight
    {
        /// <summary>
        /// Every import here targets WintecAnyPos_373.dll with StdCall and ANSI marshalling. Each
        /// signature must match the native export of that name.
        /// </summary>
        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenADCom(int com, int baudrate);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "CloseADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseADCom();

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(byte[] str);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "BeginPrint", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmapFile", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "send_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "clear_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int clear_tare(string rbuf);

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenCashDrawerEx", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("WintecAnyPos_373.dll", CharSet = CharSet.Ansi, EntryPoint = "CutPaper", CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper(int i);

        /// <summary>
        /// Returns this class's name and display text together with the ScaleTypeEnum value
        /// WintecAnyPos_363.
        /// </summary>
        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("WintecAnyPos_737", "中科英泰-PC秤-S373", ScaleTypeEnum.WintecAnyPos_363);
        }
        /// <summary>
        /// Code from the last read_standard call. GetWeight stores it before any parsing, so even a
        /// failure code is visible here afterwards.
        /// </summary>
        public int returnValues;

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            try
            {
                // Prevents a second OpenADCom while this instance already reports the port as
                // open.
                if (!IsOpened)
                {
                    int comNumber = 0;
                    var comName = this.PortName.ToUpper();
                    // The name is uppercased first, so "com2" maps to 2. Names outside COM1 to
                    // COM9, for example "COM12", leave comNumber at 0 and that value is passed to
                    // the library.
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
                    
                    bool state = WintecAnyPos_737.OpenADCom(comNumber, this.BaudRate);

                    // A false result keeps IsOpened false, so a later Open attempts the native
                    // call again.
                    IsOpened = state;

                    Log.WriteLog("\n请求打开端口：" + state, "");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null PortName failing at ToUpper, is rethrown as a
                // new exception with the open state in its message.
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
                // Native close runs only when the port is marked open. Errors are written to the
                // log, and if CloseADCom throws, IsOpened is left true.
                if (IsOpened)
                {
                    WintecAnyPos_737.CloseADCom();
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
            // read_standard writes into this 32-byte buffer; bytes 0 to 15 are interpreted below.
            byte[] str = new byte[32];
            var returnStr = string.Empty;
            try
            {
                returnValues = WintecAnyPos_737.read_standard(str);

                if (str.Length >= 18)
                {
                    switch (returnValues)
                    {
                        // A return of -1 is parsed the same way as 0xF0. Every other code just
                        // records the failure text and leaves the previous weight, tare and
                        // stability untouched.
                        case -1:
                        case 0xF0:
                            returnStr = "成功--";
                            returnStr += "\n State：";
                            // Flag bits in byte 0: 1 means stable, 2 at zero and 4 tare present.
                            // For example, 0x03 gives IsStable true, at zero, without tare. Only
                            // the stable bit updates a property.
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

                            // Bytes 1 to 7 are the net weight text, byte 8 is a separator and
                            // bytes 9 to 15 are the tare text, all decoded with Encoding.Default.
                            returnStr += "\n Net_weight：" + Encoding.Default.GetString(str, 1, 7);
                            returnStr += "\n FixSeparator：" + Encoding.Default.GetString(str, 8, 1);
                            returnStr += "\n Tare_weight：" + Encoding.Default.GetString(str, 9, 7);

                            var getWeight = Encoding.Default.GetString(str, 1, 7);
                            // The seven characters are parsed with the current culture, so "
                            // 12.340" yields 12.340. Text that cannot be parsed throws into the
                            // catch after earlier assignments have already happened, so a bad tare
                            // still leaves WeightOut updated.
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
                // Logs the exception message followed by the raw buffer decoded without its final
                // byte.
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
                int nStatus = WintecAnyPos_737.send_zero();

                // 0xF0 is treated as success, and any other code is only logged.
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
                // The caller's rbuf string is passed unchanged to send_tare.
                int nStatus = WintecAnyPos_737.send_tare(rbuf);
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
                // Same convention as the zero and tare calls: anything other than 0xF0 is logged
                // as a drawer failure.
                if (WintecAnyPos_737.OpenCashDrawerEx() != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_737", "OpenCashDrawer 返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_737", "OpenCashDrawer ：" + ex);
            }
        }
    }
}
