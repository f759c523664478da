/*
 * Reads a PC scale through WintecAnyPos_T_L_L_15.dll, whose ReadWeight export returns the reading
 * as text rather than filling a caller's buffer. Open and Close are empty, so this class neither
 * opens nor tracks a port before GetWeight runs. GetWeight accepts only a reply of at least 18
 * bytes that contains "WGT:". It reads the first character of the part before the first 'P' as a
 * status code and the rest as the weight, and never sets TareWeight. Zero, tare and cash-drawer
 * calls forward to the library and log unexpected return codes.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using K.Service.Enums;

namespace K.WeighService
{
    public class WintecAnyPos_T_L_L_15_T_L_L_15 : CalculateWeight
    {
        /// <summary>
        /// The native export is ReadWeight, bound here under the managed name ReadWeights, and its
        /// string result is marshalled as ANSI.
        /// </summary>
        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "ReadWeight", CallingConvention = CallingConvention.StdCall)]
        public static extern string ReadWeights();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenPrinter", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintText", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(string str, int FontSize);

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "ClosePrinterEx", CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "BeginPrint", CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "PrintBitmap", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "SendZero", CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Zero();

        /// <summary>
        /// The native tare call takes no arguments, so SendTare below has no way to pass its rbuf
        /// on.
        /// </summary>
        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "SendTare", CallingConvention = CallingConvention.StdCall)]
        public static extern int Send_Tare();

        [DllImport("WintecAnyPos_T_L_L_15.dll", CharSet = CharSet.Ansi, EntryPoint = "OpenCashBox", CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashBox();

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("WintecAnyPos_T_L_L_15_T_L_L_15", "台衡_T_L_L-15/L-10B-PC秤", ScaleTypeEnum.WintecAnyPos_363);
        }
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
            var strs = string.Empty;
            try
            {
                // A null reply makes GetBytes below throw. The catch then logs with str still
                // holding the zeroed 32-byte buffer.
                strs = WintecAnyPos_T_L_L_15_T_L_L_15.ReadWeights();
                
                str = Encoding.Default.GetBytes(strs);

                // Replies shorter than 18 bytes or without "WGT:" are ignored silently and leave
                // every property unchanged. For example, "WGT:5001.250P0.200" passes the check;
                // once the prefix is removed and the text is split on 'P', the first part is
                // "5001.250".
                if (str.Length >= 18 && strs.Contains("WGT:"))
                {
                    strs = strs.Replace("WGT:", "");
                    var resultWeight = strs.Split('P');
                    returnStr = "成功--";
                    if (resultWeight.Length > 0)
                    {
                        //状态
                        returnStr += "\n State：";
                        // First-character codes: 1, 3 and 5 mean stable, 3 means at zero, and 4
                        // and 5 mean tare present. An empty first part throws here and is logged.
                        // In the example, 5 gives stable, non-zero, with tare.
                        if (resultWeight[0].Substring(0, 1) == "1" || resultWeight[0].Substring(0, 1) == "3" || resultWeight[0].Substring(0, 1) == "5")
                        {
                            IsStable = true;
                            returnStr += "稳定";
                        }
                        else
                        {
                            IsStable = false;
                            returnStr += "动态";
                        }

                        if (resultWeight[0].Substring(0, 1) == "3")
                        {
                            returnStr += "零位";
                        }
                        else
                        {
                            returnStr += "非零位";
                        }

                        if (resultWeight[0].Substring(0, 1) == "5" || resultWeight[0].Substring(0, 1) == "4")
                        {
                            returnStr += "有皮重";
                        }
                        else
                        {
                            returnStr += "无皮重";
                        }

                        //重量
                        var getWeight = resultWeight[0].Substring(1);
                        // Everything after the status character is parsed with the current
                        // culture, so "5001.250" yields 1.250. Only WeightOut is updated from the
                        // reading.
                        WeightOut = Convert.ToDecimal(getWeight);
                    }
                }
            }
            catch (Exception ex)
            {
                returnStr = "异常:" + ex.Message;
                var exeMessage = "GetWeightFromScale 返回取重完整数据：" + returnStr + Encoding.Default.GetString(str, 0, str.Length - 1);
                Log.WriteLog("WintecAnyPos_T_L_L_15", exeMessage);
            }
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            try
            {
                int nStatus = WintecAnyPos_T_L_L_15_T_L_L_15.Send_Zero();

                // 0xF0 is the success code for zeroing; other values are logged.
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendZero ：" + ex);
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is not used, because the native call has no parameter to take it.
                int nStatus = WintecAnyPos_T_L_L_15_T_L_L_15.Send_Tare();
                if (nStatus != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "SendTare ：" + ex);
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public override void OpenCashDrawer()
        {
            try
            {
                // The cash-box result is checked against 0x01 rather than 0xF0, matching what this
                // library's OpenCashBox is expected to return.
                if (WintecAnyPos_T_L_L_15_T_L_L_15.OpenCashBox() != 0x01)
                {
                    Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer 返回钱箱状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("WintecAnyPos_T_L_L_15_T_L_L_15", "OpenCashDrawer ：" + ex);
            }
        }
    }
}
