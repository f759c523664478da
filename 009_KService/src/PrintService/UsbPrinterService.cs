/*
 * Prints to a locally installed printer through the Windows spooler. Connect opens a printer
 * handle by name and keeps it in _printer. WriteRaw wraps each byte buffer in its own spooler
 * document and page of RAW data, and Disconnect releases the handle. WriteEscPos and Print only
 * build bytes and pass them to WriteRaw, so every call becomes a separate print job.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using K.Service.CommandPrint.EscPos;

namespace K.Service.PrintService
{
    /// <summary>
    /// USB（本机已安装）打印机：原始数据经打印后台以 RAW 方式发往 Connect 给出的打印机
    /// </summary>
    public class UsbPrinterService : IPrinterService
    {
        #region winspool

        /// <summary>
        /// The sequential ANSI layout matches the DOC_INFO_1A structure that StartDocPrinterA reads
        /// at level 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DOCINFOA di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        #endregion

        /// <summary>
        /// IntPtr.Zero means no open printer, and Conected depends only on this value.
        /// </summary>
        private IntPtr _printer = IntPtr.Zero;

        /// <summary>
        /// 打印机IP（USB 打印机不用）
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 端口（USB 打印机不用）
        /// </summary>
        public int Port { get; set; }

        public bool Conected => _printer != IntPtr.Zero;

        /// <summary>
        /// 打开打印机，失败时 Conected 为 false
        /// </summary>
        public void Connect(string printerName)
        {
            Disconnect();
            // An empty name leaves the service disconnected without calling the spooler at all.
            if (string.IsNullOrEmpty(printerName))
            {
                return;
            }
            // A failed open may leave the out handle undefined, so it is reset to zero to keep
            // Conected false.
            if (!OpenPrinter(printerName, out IntPtr printer, IntPtr.Zero))
            {
                printer = IntPtr.Zero;
            }
            _printer = printer;
        }

        public void Disconnect()
        {
            if (_printer != IntPtr.Zero)
            {
                ClosePrinter(_printer);
                _printer = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 一次写入作为一个打印文档
        /// </summary>
        public void WriteRaw(byte[] data)
        {
            if (!Conected)
            {
                throw new InvalidOperationException("打印机未连接");
            }
            // The RAW data type tells the spooler to pass the bytes to the printer without
            // rendering, which ESC/POS output needs.
            var di = new DOCINFOA { pDocName = "Receipt", pDataType = "RAW" };
            // StartDocPrinter returns a job identifier, and zero means failure. No document was
            // started in that case, so EndDocPrinter is not reached on this path.
            if (StartDocPrinter(_printer, 1, di) == 0)
            {
                throw new InvalidOperationException("打印机开始打印失败");
            }
            try
            {
                StartPagePrinter(_printer);
                var ok = WritePrinter(_printer, data, data.Length, out int written);
                // The page is ended before the written count is checked, so a short write still
                // closes the page before the exception is thrown.
                EndPagePrinter(_printer);
                if (!ok || written != data.Length)
                {
                    throw new InvalidOperationException("打印数据写入失败");
                }
            }
            finally
            {
                // Ending the document in finally closes the job even when the write fails, which
                // leaves the handle usable for the next call.
                EndDocPrinter(_printer);
            }
        }

        public void WriteEscPos(params EscPosCommand[] commands)
        {
            WriteRaw(commands.SelectMany(x => x.ToBytes()).ToArray());
        }

        public bool Print(string str)
        {
            try
            {
                WriteRaw(EscPosPlainString.PrinterEncoding.GetBytes(str ?? ""));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
