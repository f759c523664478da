/*
 * Sends raw bytes to a network printer over one TCP connection held in _client. Connect replaces
 * any earlier connection, and WriteRaw sends bytes only while that connection is live. WriteEscPos
 * and Print turn commands or text into bytes and hand them to WriteRaw.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using K.Service.CommandPrint.EscPos;

namespace K.Service.PrintService
{
    /// <summary>
    /// 网口打印机：原始数据经 TCP 发往 Ip:Port
    /// </summary>
    public class NetPrinterService : IPrinterService
    {
        private TcpClient _client;

        /// <summary>
        /// 打印机IP
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; } = 9100;

        public bool Conected => _client != null && _client.Connected;

        /// <summary>
        /// 连接 Ip:Port，失败时 Conected 为 false
        /// </summary>
        public void Connect(string printerName)
        {
            Disconnect();
            var client = new TcpClient();
            try
            {
                // When the connect fails, _client stays null after the Disconnect above, so
                // Conected reads false and only the local client is closed.
                client.Connect(Ip, Port);
                _client = client;
            }
            catch (Exception)
            {
                client.Close();
            }
        }

        public void Disconnect()
        {
            _client?.Close();
            _client = null;
        }

        public void WriteRaw(byte[] data)
        {
            if (!Conected)
            {
                throw new InvalidOperationException("打印机未连接");
            }
            var stream = _client.GetStream();
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        public void WriteEscPos(params EscPosCommand[] commands)
        {
            WriteRaw(commands.SelectMany(x => x.ToBytes()).ToArray());
        }

        public bool Print(string str)
        {
            try
            {
                // A null string prints as empty. Any write failure, including not being connected,
                // becomes a false return rather than an exception.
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
