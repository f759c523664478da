/*
 * Contract for a printer reached by Ip and Port or by a printer name, which takes raw bytes,
 * EscPosCommand sequences or a string.
 */
using K.Service.CommandPrint.EscPos;
using System.Drawing.Imaging;

namespace K.Service
{
    public interface IPrinterService
    {
        /// <summary>
        /// 打印机IP
        /// </summary>
        string Ip { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        int Port { get; set; }
        /// <summary>
        /// Callers can only read this; the contract gives no setter.
        /// </summary>
        bool Conected { get; }
        /// <summary>
        /// 发送原始数据
        /// </summary>
        /// <param name="data"></param>
        void WriteRaw(byte[] data);

        /// <summary>
        /// With params, a call with no commands passes an empty array.
        /// </summary>
        void WriteEscPos(params EscPosCommand[] commands);
        void Connect(string printerName);
        void Disconnect();

        /// <summary>
        /// Unlike the write methods, this returns a bool.
        /// </summary>
        bool Print(string str);
    }

}
