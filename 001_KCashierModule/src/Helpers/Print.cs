/*
 * Lays out each kind of receipt as a list of ESC/POS commands by passing its model to a matching
 * PrintTool builder, then sends every list through one Send method that flattens it to bytes and
 * writes it to a printer. SetPrint copies the printer settings into fields in the constructor and
 * again each time it is called, so a changed PrintType, PrintName or PrintCom only takes effect
 * after a call. The cash drawer, customer display and price-tag tool read their own settings or
 * resolved services on each call. Sends run one at a time under a lock, are followed by a pause,
 * and Send catches and logs its own failures.
 */
using J.Core.Ioc;
using K.CashierModule.Helpers.PrintTool;
using K.CashierModule.Models;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Model.Responses;
using K.Service;
using K.Service.CommandPrint.EscPos;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 打印入口（单例）：各类小票排版后发往本机设置的打印机，另管钱箱、客显和价签打印工具
    /// </summary>
    /// <remarks>
    /// 打印机由程序配置决定：PrintType 为 Usb/Drv（本机已安装的打印机，名称 PrintName）、
    /// Com（串口 PrintCom 及其波特率等）、Lpt（并口或 USB-HID 设备路径 PrintCom）、HUI（一体秤自带打印机）、
    /// Net（网口打印机，PrintName 为 "IP:端口"）。
    /// </remarks>
    public class Print
    {
        /// <summary>
        /// Used to resolve the logger and device services, and passed to every builder it creates.
        /// </summary>
        private readonly IContainerExtension containerExtension;
        private readonly ILogger logger;
        /// <summary>
        /// Held for the whole of each Send, so the bytes of two receipts sent from different
        /// threads cannot interleave on one device.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// The three printer settings are cached here by SetPrint and read only by the one-argument
        /// Send.
        /// </summary>
        private string printType;
        private string printName;
        private string printCom;
        /// <summary>
        /// Milliseconds Send sleeps after each successful write, while it still holds the lock.
        /// </summary>
        private int printInterval;

        public Print(IContainerExtension containerExtension)
        {
            this.containerExtension = containerExtension;
            // Every use below goes through ?., so a null logger only means nothing is logged.
            logger = containerExtension.Resolve<ILogger>();
            // Must run before any Send, because the default Send path reads these cached fields.
            SetPrint();
        }

        /// <summary>
        /// 重新读取打印设置
        /// </summary>
        public void SetPrint()
        {
            printType = ConfigHelper.ReadValue("PrintType");
            printName = ConfigHelper.ReadValue("PrintName");
            printCom = ConfigHelper.ReadValue("PrintCom");
            // 两次打印之间的间隔（毫秒），没有或不合法时 150
            if (!int.TryParse(ConfigHelper.ReadValue("PrintInterval"), out printInterval) || printInterval <= 0)
            {
                printInterval = 150;
            }
        }

        #region 小票

        /// <summary>
        /// 零售（收银、充值、缴款）小票
        /// </summary>
        /// <param name="payDataModel">支付结果，prints 为打印模板</param>
        /// <param name="isRecharge">是否充值小票</param>
        /// <param name="isOpenCashBox">打印的同时开钱箱</param>
        /// <param name="isOnlyOpenCashBox">只开钱箱，不打印</param>
        public void PrintRetail(PayDataModel payDataModel, bool isRecharge = false, bool isOpenCashBox = false, bool isOnlyOpenCashBox = false)
        {
            // The drawer opens before anything prints. isOnlyOpenCashBox opens it on its own, even
            // when isOpenCashBox is false.
            if (isOpenCashBox || isOnlyOpenCashBox)
            {
                UsbOpenCashBox();
            }
            // A null model still lets the drawer open above; only the printing is skipped.
            if (isOnlyOpenCashBox || payDataModel == null)
            {
                return;
            }
            var tool = new PrintRetail(containerExtension);
            // isRecharge picks the recharge layout, otherwise the sale layout. Both results go to
            // the configured printer.
            Send(isRecharge ? tool.GetPrintRechargeData(payDataModel) : tool.GetPrintData(payDataModel));
        }

        /// <summary>
        /// 充值小票补打
        /// </summary>
        public void PrintRepeatRecharge(PayDataModel payDataModel)
        {
            if (payDataModel == null)
            {
                return;
            }
            // Uses the same recharge layout as PrintRetail, with true as the second argument for
            // this reprint path.
            Send(new PrintRetail(containerExtension).GetPrintRechargeData(payDataModel, true));
        }

        /// <summary>
        /// 退货退款小票
        /// </summary>
        public void PrintReturnRetail(RefundPayDataModel model, bool isOpenCashBox = false)
        {
            // The drawer opens even when model is null and nothing prints.
            if (isOpenCashBox)
            {
                UsbOpenCashBox();
            }
            if (model == null)
            {
                return;
            }
            Send(new PrintReturnRetail(containerExtension).GetPrintData(model));
        }

        /// <summary>
        /// 银联签购单
        /// </summary>
        public void PrintUnionSignBill(string json)
        {
            Send(new PrintReturnRetail(containerExtension).GetUnionPrintData(json));
        }

        /// <summary>
        /// 银联（统一支付）交易单，内容在支付程序写出的文件里
        /// </summary>
        public void PrintUnionPay(string fileName)
        {
            // The first argument is null; all content is taken from the named file.
            var data = new PrintUnion(containerExtension).GetPrintData(null, fileName);
            // An empty list is never sent, so nothing is written to the port and no interval sleep
            // happens.
            if (data.Count > 0)
            {
                Send(data);
            }
        }

        /// <summary>
        /// 业务单（凭小票退款等）
        /// </summary>
        public void PrintSLTBill(string json)
        {
            Send(new PrintRetail(containerExtension).GetSLTPrintData(json));
        }

        /// <summary>
        /// 厨打单：每张发往其指定的打印机
        /// </summary>
        public void PrintCook(List<CookPrint> cookPrints)
        {
            if (cookPrints == null)
            {
                return;
            }
            foreach (var cook in cookPrints)
            {
                // A null entry or a null bill reaches GetCookData as a null string.
                var data = new PrintRetail(containerExtension).GetCookData(cook?.bill?.ToString());
                // With no print_name, the slip goes to the configured printer. Otherwise
                // print_name is used as an installed printer through the "Usb" path, whatever
                // PrintType is.
                if (string.IsNullOrEmpty(cook?.print_name))
                {
                    Send(data);
                }
                else
                {
                    Send(data, "Usb", cook.print_name);
                }
            }
        }

        /// <summary>
        /// 整单取消单
        /// </summary>
        public void PrintOrderAllCancel(PrintDataModel model)
        {
            if (model?.prints == null)
            {
                return;
            }
            Send(new PrintServerData(containerExtension).GetPrintData(model.prints));
        }

        /// <summary>
        /// 重打小票
        /// </summary>
        public void Reprint(ReprintOrderModel model)
        {
            if (model == null)
            {
                return;
            }
            Send(new PrintRepeat(containerExtension).GetPrintData(model));
        }

        /// <summary>
        /// 外卖单
        /// </summary>
        /// <param name="model">外卖打印模板</param>
        /// <param name="printnum">第几联</param>
        /// <param name="isRepair">补打说明，空为首次打印</param>
        public void PrintTakeOrder(TakePrintTemplateDataModel model, string printnum, string isRepair = "")
        {
            if (model?.layouts == null)
            {
                return;
            }
            Send(new PrintTake(containerExtension).GetPrintData(model, model.printNo, printnum, isRepair));
        }

        /// <summary>
        /// 盘点（销售统计）单
        /// </summary>
        public void PrintInventoryFun(InventoryInfoModel model)
        {
            if (model == null)
            {
                return;
            }
            Send(new PrintInventory(containerExtension).GetPrintData(model));
        }

        /// <summary>
        /// 班结、日结单
        /// </summary>
        public void PrintSettlement(SettlementDataModel model, bool isOpenCashBox = false)
        {
            if (isOpenCashBox)
            {
                UsbOpenCashBox();
            }
            // There is no null check here; the model is passed to the builder as it is.
            Send(new PrintClass(containerExtension).GetPrintData(model));
        }

        /// <summary>
        /// 积分兑换单
        /// </summary>
        public void PrintChangeIntegral(object prints)
        {
            // The template object is handed over as its string form; a null object stays null.
            Send(new PrintRetail(containerExtension).GetChangeIntegralData(prints?.ToString()));
        }

        /// <summary>
        /// 退卡流水单
        /// </summary>
        public void PrintRefundCardOrder(object prints)
        {
            Send(new PrintRetail(containerExtension).GetRefundCardOrderData(prints?.ToString()));
        }

        /// <summary>
        /// 退卡、还款、积分充值单重打
        /// </summary>
        public void ReprintRefundCardOrder(ReprintRefundCardDataModel model)
        {
            if (model == null)
            {
                return;
            }
            Send(new PrintRetail(containerExtension).GetRefundCardOrderPrintData(model));
        }

        /// <summary>
        /// 小票设置里的测试打印
        /// </summary>
        public void BillPrintTest(PayDataModel payDataModel, SmallTicketSettingModel ticketSetting)
        {
            var data = new PrintBillTest(containerExtension).GetPrintData(payDataModel, ticketSetting);
            // Only sent when the builder produced commands.
            if (data.Count > 0)
            {
                Send(data);
            }
        }

        /// <summary>
        /// 打印机设置里的测试页，发往所选的打印机（尚未保存的设置）
        /// </summary>
        public void PrintTest(string name, string type)
        {
            // Does not use the cached fields: the type and name come from the caller, so settings
            // can be tested before they are saved.
            Send(new PrintTest(containerExtension).GetPrintData(name, type), type, name);
        }

        #endregion

        #region 钱箱、客显

        /// <summary>
        /// 开钱箱：BoxPort 为空或 Usb 时经小票打印机，HUI 为一体秤，COMx 为串口，其它（Lpt1..4）为端口；指令取 BoxCommand
        /// </summary>
        public void UsbOpenCashBox()
        {
            // BoxPort is read on every call and never cached by SetPrint, so a change applies at
            // the next drawer open.
            var port = ConfigHelper.ReadValue("BoxPort");
            // The command is built before the port is chosen; the HUI branch does not use it.
            byte[] command = GetBoxCommand();
            try
            {
                if (string.IsNullOrEmpty(port) || port == "Usb")
                {
                    // Goes through the same Send as a receipt: the configured printer, under the
                    // lock and followed by the interval. Send logs its own failures, so they never
                    // reach the catch below.
                    Send(new List<EscPosCommand> { new EscPosRawData(command) });
                }
                else if (port == "HUI")
                {
                    // The scale service opens the drawer itself. If no service is resolved, ?.
                    // makes this do nothing.
                    containerExtension.Resolve<IWeighService>()?.OpenCashDrawer();
                }
                else if (port.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed at 9600 baud, with SerialPort's defaults for the other settings.
                    // Disposing closes the port after the single write.
                    using (var serial = new SerialPort(port, 9600))
                    {
                        serial.Open();
                        serial.Write(command, 0, command.Length);
                    }
                }
                else
                {
                    // Any other value, such as LPT1, is opened as a file path.
                    WritePort(port, command);
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller never sees the failure.
                logger?.Error("开钱箱失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 钱箱指令：BoxCommand 为逗号分隔的十进制字节，没有时 27,112,0,96,96
        /// </summary>
        private byte[] GetBoxCommand()
        {
            var text = ConfigHelper.ReadValue("BoxCommand");
            try
            {
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Each part is trimmed and parsed as a decimal byte, so "27, 112,0" becomes
                    // {27,112,0}. An empty part (as in "27,,112"), a non-number or a value outside
                    // 0–255 throws, and the catch falls back to the default.
                    return text.Split(',').Select(x => Convert.ToByte(x.Trim())).ToArray();
                }
            }
            catch (Exception)
            {
            }
            // The default is returned when the setting is blank or any part fails to parse.
            return new byte[] { 27, 112, 0, 96, 96 };
        }

        /// <summary>
        /// 客显：金额交由客显服务显示
        /// </summary>
        /// <param name="amount">金额</param>
        /// <param name="ext1">其余显示内容（调用方都传空）</param>
        /// <param name="type">显示类型：TOTAL 总计、CHANGE 找零，空为单价</param>
        public void CustomDisplay(string amount, string ext1, string ext2, string ext3, string ext4, string ext5, string type)
        {
            try
            {
                // DeviceHelper is resolved on each call, and all seven values go to it as one
                // anonymous object.
                containerExtension.Resolve<DeviceHelper>()?.Display(new { amount, ext1, ext2, ext3, ext4, ext5, type });
            }
            catch (Exception ex)
            {
                logger?.Error("客显失败:" + ex.Message);
            }
        }

        #endregion

        #region 价签打印工具

        /// <summary>
        /// 检查价签打印工具，可用时返回空串，否则返回提示
        /// </summary>
        /// <param name="type">0 收银中打印，1 设置</param>
        public string ValidPriceTag(string type)
        {
            // Only checks that the executable exists. An empty result means usable, and callers
            // test for that with IsNullOrEmpty.
            if (!File.Exists(GlobalClass.PriceTagExePath))
            {
                return "价签打印工具不存在，请联系系统管理员安装价签打印工具(" + GlobalClass.PriceTagExePath + ")";
            }
            return string.Empty;
        }

        /// <summary>
        /// 准备价签打印工具目录
        /// </summary>
        public void InitPriceTag()
        {
            try
            {
                if (!Directory.Exists(GlobalClass.PriceTagPath))
                {
                    Directory.CreateDirectory(GlobalClass.PriceTagPath);
                }
                if (!File.Exists(GlobalClass.PriceTagExePath))
                {
                    // A missing tool is only logged at Info level here; printing checks for it
                    // again each time.
                    logger?.Info("价签打印工具不存在:" + GlobalClass.PriceTagExePath);
                }
            }
            catch (Exception ex)
            {
                logger?.Error("价签打印工具初始化失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 打开价签打印工具的格式设置：只写入列设置后启动工具
        /// </summary>
        public string OpenStickPrintToolStep(string columnData)
        {
            var msg = ValidPriceTag("1");
            if (!string.IsNullOrEmpty(msg))
            {
                return msg;
            }
            try
            {
                // Column settings are written first, then any leftover data file is deleted, so
                // the tool starts with only the column settings in place.
                File.WriteAllText(GlobalClass.PriceTagColumnDataPath, columnData ?? string.Empty);
                if (File.Exists(GlobalClass.PriceTagDataPath))
                {
                    File.Delete(GlobalClass.PriceTagDataPath);
                }
                StartPriceTagTool();
                return string.Empty;
            }
            catch (Exception ex)
            {
                logger?.Error("打开价签打印工具失败:" + ex.Message);
                // Like ValidPriceTag's result, a non-empty string tells the caller that the call
                // failed.
                return ex.Message;
            }
        }

        /// <summary>
        /// 杯贴打印
        /// </summary>
        public void PrintStick(string txtData, string columnData)
        {
            // Cup stickers and pre-pack tags share one path; they differ only in the data the
            // caller passes.
            PrintPriceTag(txtData, columnData);
        }

        /// <summary>
        /// 预包装价签打印
        /// </summary>
        public void PrintPrePack(string txtData, string columnData)
        {
            PrintPriceTag(txtData, columnData);
        }

        /// <summary>
        /// 写入价签数据与列设置，由价签打印工具读取打印
        /// </summary>
        private void PrintPriceTag(string txtData, string columnData)
        {
            // When the tool is missing, this returns quietly and the caller gets no result.
            if (!string.IsNullOrEmpty(ValidPriceTag("0")))
            {
                logger?.Info("价签打印工具不存在，未打印");
                return;
            }
            try
            {
                // Both files are written before the tool is launched. A null argument writes an
                // empty file.
                File.WriteAllText(GlobalClass.PriceTagDataPath, txtData ?? string.Empty);
                File.WriteAllText(GlobalClass.PriceTagColumnDataPath, columnData ?? string.Empty);
                StartPriceTagTool();
            }
            catch (Exception ex)
            {
                logger?.Error("价签打印失败:" + ex.Message);
            }
        }

        private void StartPriceTagTool()
        {
            // The process is matched by name and by exact path, and the first match is killed
            // before a new one starts. A repeated call therefore replaces that instance instead of
            // adding another.
            var process = FindPosrPriceTagProcess(Path.GetFileNameWithoutExtension(GlobalClass.PriceTagExePath), GlobalClass.PriceTagExePath);
            process?.Kill();
            // The working directory is set to the tool's folder. UseShellExecute false starts the
            // executable directly rather than through the shell.
            Process.Start(new ProcessStartInfo(GlobalClass.PriceTagExePath) { WorkingDirectory = GlobalClass.PriceTagPath, UseShellExecute = false });
        }

        /// <summary>
        /// 找到从 exePath 启动的价签打印工具进程，没有时返回 null
        /// </summary>
        public Process FindPosrPriceTagProcess(string processName, string exePath)
        {
            // Name matching narrows the list first; the path check below skips same-named programs
            // installed elsewhere.
            foreach (var process in Process.GetProcessesByName(processName))
            {
                try
                {
                    // Paths are compared case-insensitively, as Windows file paths are.
                    if (string.Equals(process.MainModule?.FileName, exePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return process;
                    }
                }
                catch (Exception)
                {
                    // 无权读取的进程跳过
                }
            }
            return null;
        }

        #endregion

        #region 发送

        /// <summary>
        /// 发往设置的打印机
        /// </summary>
        private void Send(List<EscPosCommand> commands)
        {
            // For Com and Lpt the target is the port setting PrintCom; for every other type it is
            // PrintName.
            Send(commands, printType, printType == "Com" || printType == "Lpt" ? printCom : printName);
        }

        /// <summary>
        /// 发往指定的打印机；失败只记日志
        /// </summary>
        private void Send(List<EscPosCommand> commands, string type, string name)
        {
            lock (locker)
            {
                try
                {
                    // All commands are flattened into one array, which each branch writes in a
                    // single call.
                    byte[] data = commands.SelectMany(x => x.ToBytes()).ToArray();
                    switch (type)
                    {
                        case "Com":
                            // Failed parses leave 0 or the enum's zero value. Empty settings
                            // therefore end up as 9600 baud, Parity.None, 8 data bits and one stop
                            // bit, because StopBits.None is replaced with One.
                            int.TryParse(ConfigHelper.ReadValue("PrintComBaudRate"), out int baudRate);
                            Enum.TryParse(ConfigHelper.ReadValue("PrintComParity"), out Parity parity);
                            int.TryParse(ConfigHelper.ReadValue("PrintComDataBits"), out int dataBits);
                            Enum.TryParse(ConfigHelper.ReadValue("PrintComStopBits"), out StopBits stopBits);
                            using (var serial = new SerialPort(printCom, baudRate > 0 ? baudRate : 9600, parity, dataBits > 0 ? dataBits : 8, stopBits == StopBits.None ? StopBits.One : stopBits))
                            {
                                serial.Open();
                                serial.Write(data, 0, data.Length);
                            }
                            break;
                        case "Lpt":
                            // The name "comprint" stands for the configured PrintCom path; any
                            // other name is used as the path itself.
                            WritePort(name == "comprint" ? printCom : name, data);
                            break;
                        case "HUI":
                            // The scale's own printer receives the raw bytes. Without a resolved
                            // service, nothing is written.
                            containerExtension.Resolve<IWeighService>()?.Print(data);
                            break;
                        default:
                            // Net：网口打印机，name 为 "IP:端口"（端口缺省 9100）；其它为本机已安装的打印机
                            var printer = containerExtension.Resolve<IPrinterService>(type == "Net" ? "Net" : "Usb");
                            if (type == "Net")
                            {
                                // A name like "host:9101" gives Ip "host" and Port 9101. A name
                                // with no colon or a non-numeric port uses 9100, and a null name
                                // gives an empty Ip.
                                var address = (name ?? "").Split(':');
                                printer.Ip = address[0];
                                printer.Port = address.Length > 1 && int.TryParse(address[1], out int port) ? port : 9100;
                            }
                            // Connect always receives the full name, including for Net.
                            printer.Connect(name);
                            if (!printer.Conected)
                            {
                                logger?.Info("打印机连接失败:" + name);
                                // Returning here skips the interval sleep; the lock is still
                                // released when the block exits.
                                return;
                            }
                            try
                            {
                                printer.WriteRaw(data);
                            }
                            finally
                            {
                                // The printer is disconnected even when WriteRaw throws; that
                                // exception then reaches the outer catch.
                                printer.Disconnect();
                            }
                            break;
                    }
                    // Only reached after a successful write, so failed jobs add no delay.
                    Thread.Sleep(printInterval);
                }
                catch (Exception ex)
                {
                    // Nothing is rethrown, so callers cannot tell that a print failed.
                    logger?.Error($"打印失败({type}:{name}):{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 写入并口（LPT1..4）或设备路径
        /// </summary>
        private void WritePort(string port, byte[] data)
        {
            // FileMode.Open needs the device or file to exist already and never creates one.
            using (var stream = new FileStream(port, FileMode.Open, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
        }

        #endregion
    }
}
