using K.Core.Common;
using K.Model.Responses;
using K.NfcService;
using K.Service;
using K.Service.Dtos.Nfc;
using K.Service.CommandPrint.EscPos;
using K.Service.Dtos.Weight;
using K.Service.PrintService;
using Km_CardLibrary.KmCardAll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// The device services over the native stand-ins (stubs/, built beside the test output). The stand-ins keep their
    /// files (weight on the scale, card in the reader, bytes at the printer) in the folder named by KSTUB_DIR.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "kstub-" + Guid.NewGuid().ToString("N"));

        public DeviceTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("KSTUB_DIR", dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        private static ScaleInitParam Port(string com) =>
            new ScaleInitParam { Com = com, BaudRate = "9600", DataBits = "8", Parity = "1", StopBits = "0" };

        /// <summary>
        /// The cashier opens the configured scale type, reads the load every second and tares it: after the tare the
        /// net reading is zero and the load shows as tare.
        /// </summary>
        [Fact]
        public void ScaleReadsTheLoadAndTareMovesItToTare()
        {
            File.WriteAllText(Path.Combine(dir, "scale_weight.txt"), "1.250");
            IWeighService weigh = new K.WeighService.WeighService();
            Assert.Contains(weigh.GetDeviceTypes(), x => x.ScaleNo == "WintecAnyPos_363");
            Assert.Equal("COM2", weigh.GetDeviceDefArgs("WintecAnyPos_363").Com);

            Assert.Equal("", weigh.Open("WintecAnyPos_363", Port("COM2")));
            var before = weigh.ReadWeight();
            weigh.SendTare("");
            var after = weigh.ReadWeight();
            weigh.SendTare("0");
            weigh.Close();

            Assert.True(before.IsStable);
            Assert.Equal(1.25m, before.Weight);
            Assert.Equal(0m, before.TareWeight);
            Assert.Equal(0m, after.Weight);
            Assert.Equal(1.25m, after.TareWeight);
            Assert.Null(weigh.ReadWeight());
        }

        /// <summary>
        /// A failed open returns the text the cashier shows as a warning, and leaves no scale to read.
        /// </summary>
        [Theory]
        [InlineData("NoSuchScale", "COM2", "NoSuchScale")]
        [InlineData("WintecAnyPos_363", null, "请求打开端口状态")]
        [InlineData("WintecAnyPos_363", "COM12", "COM12")]
        public void FailedScaleOpenReportsItsError(string deviceType, string com, string expected)
        {
            IWeighService weigh = new K.WeighService.WeighService();
            var error = weigh.Open(deviceType, Port(com));
            Assert.Contains(expected, error);
            Assert.Null(weigh.ReadWeight());
        }

        private static Dictionary<string, string> ReadCard(ICardDeviceService card)
        {
            Dictionary<string, string> result = null;
            using (var done = new ManualResetEventSlim())
            {
                card.Read(t => { result = t; done.Set(); });
                Assert.True(done.Wait(10000));
            }
            return result;
        }

        private static ICardDeviceService OpenCardReader(string cardType)
        {
            ICardDeviceService card = new KmCardDeviceService();
            card.Init(new Dictionary<string, string> { { "CscSup", cardType }, { "CscCom", "usb" } });
            card.Open();
            return card;
        }

        /// <summary>
        /// The reader set up at login (CscSup / CscCom) reads the member card it holds; a card number written to it
        /// reads back.
        /// </summary>
        [Fact]
        public void CardReaderReadsTheCardItHoldsAndWritesANewNumber()
        {
            File.WriteAllText(Path.Combine(dir, "ic_card.txt"), "8800123");
            var card = OpenCardReader(KmCardMHrdu100.CardType);
            Assert.Equal("", card.OpenErrorMsg);

            Assert.Equal("8800123", ReadCard(card)["result"]);

            string msg = null;
            Assert.True(card.Write("6600999", ref msg), msg);
            Assert.Equal("6600999", ReadCard(card)["result"]);
            card.Close();
        }

        /// <summary>
        /// Read errors come back as "message" beside an empty "result", as the dialogs expect: no card in the reader,
        /// or a reader type no library handles.
        /// </summary>
        [Fact]
        public void CardReadErrorsComeBackAsMessage()
        {
            var card = OpenCardReader(KmCardMHrdu100.CardType);
            var noCard = ReadCard(card);
            Assert.Equal("", noCard["result"]);
            Assert.Equal("请插卡后再执行此操作！", noCard["message"]);

            var unknown = OpenCardReader("NoSuchReader");
            Assert.Contains("NoSuchReader", unknown.OpenErrorMsg);
            Assert.Equal(unknown.OpenErrorMsg, ReadCard(unknown)["message"]);
        }

        /// <summary>
        /// The "Usb" printer sends the ESC/POS commands' bytes, in order, to the printer named in Connect.
        /// </summary>
        [Fact]
        public void UsbPrinterSendsEscPosBytesToTheNamedPrinter()
        {
            IPrinterService printer = new UsbPrinterService();
            printer.Connect("POS-80C");
            Assert.True(printer.Conected);
            printer.WriteEscPos(new EscPosInitialize(), new EscPosSetLineAlignment(LineAlignment.MIDDLE),
                new EscPosPlainString("合计 12.50"), new EscPosLineFeed());
            printer.Disconnect();

            var expected = new byte[] { 0x1B, 0x40, 0x1B, 0x61, 0x01 }
                .Concat(new byte[] { 0xBA, 0xCF, 0xBC, 0xC6 }).Concat(System.Text.Encoding.ASCII.GetBytes(" 12.50"))
                .Concat(new byte[] { 0x0A });
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(dir, "printer.prn")));
            Assert.False(printer.Print("x"));
        }

        /// <summary>
        /// The network printer sends to Ip:Port; a printer that is not there leaves it unconnected.
        /// </summary>
        [Fact]
        public void NetworkPrinterSendsToIpAndPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            IPrinterService printer = new NetPrinterService { Ip = "127.0.0.1", Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            printer.Connect("");
            Assert.True(printer.Print("ok\n"));
            printer.Disconnect();
            using (var client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream()))
            {
                Assert.Equal("ok", reader.ReadLine());
            }
            listener.Stop();

            printer.Connect("");
            Assert.False(printer.Conected);
        }

        /// <summary>
        /// A receipt printer set as "Net" with PrintName "IP:port" (the printer settings' network tab) gets the receipt
        /// through Print over TCP.
        /// </summary>
        [Fact]
        public void ReceiptGoesToTheNetworkPrinterInTheSettings()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var container = new J.Core.Ioc.UnityContainerExtension();
            container.RegisterInstance<NLog.ILogger>(NLog.LogManager.GetLogger("test"));
            container.RegisterSingleton<IPrinterService, NetPrinterService>("Net");
            K.Controls.Controls.Helper.ConfigHelper.WriteValue("PrintType", "Net");
            K.Controls.Controls.Helper.ConfigHelper.WriteValue("PrintName", "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);

            new K.CashierModule.Helpers.Print(container).PrintRetail(new PayDataModel
            {
                prints = Newtonsoft.Json.Linq.JToken.Parse(@"[{""print_infos"":[{""type"":""text"",""text_value"":""示例门店""}]}]")
            });

            using (var client = listener.AcceptTcpClient())
            using (var bytes = new MemoryStream())
            {
                client.GetStream().CopyTo(bytes);
                Assert.Contains("示例门店", EscPosPlainString.PrinterEncoding.GetString(bytes.ToArray()));
            }
            listener.Stop();
        }

        /// <summary>
        /// Two-ended lines (a file of "label value" lines printed by the union-pay slip) put the label left and the
        /// value right across the line width, counting a Chinese character as two columns.
        /// </summary>
        [Fact]
        public void BothAlignmentSpreadsLabelAndValueAcrossTheLine()
        {
            var bytes = new EscPosPlainString("金额 12.50\r\nEND", 16, PlainStringAlignment.Both).ToBytes();
            var text = EscPosPlainString.PrinterEncoding.GetString(bytes);
            Assert.Equal("金额       12.50\r\nEND", text);
        }

        /// <summary>
        /// The data service as the NFC session uses it: only ExternalPath (where the driver package is) answers.
        /// </summary>
        private class NfcDataService : RealProxy
        {
            private readonly string driverFile;

            public NfcDataService(string driverFile) : base(typeof(IDataService)) { this.driverFile = driverFile; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != nameof(IDataService.ExternalPath))
                {
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                }
                var reply = new Response<ExternalPathData> { Code = CodeType.Success, Data = new ExternalPathData { FilePath = driverFile } };
                return new ReturnMessage(reply, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The cashier's start of NFC pay: open, connect the Alipay box, init (driver fetched, service started), ask the
        /// box's SN, then a cashier request comes back with the customer's payment code.
        /// </summary>
        [Fact]
        public void NfcServiceStartsAndTakesAPayment()
        {
            var driver = Path.Combine(dir, "bpaas_api.dll");
            File.WriteAllText(driver, "driver");
            GlobalClass.User = new UserModel { Token = "token" };
            INfcService nfc = new K.NfcService.NfcService(NLog.LogManager.CreateNullLogger(),
                (IDataService)new NfcDataService(driver).GetTransparentProxy());

            nfc.Open(true);
            nfc.Connect(nameof(AliPay));
            nfc.Init();
            string sn = null;
            nfc.SetSN(x => sn = x);
            var paid = nfc.StartService(new NfcStartServiceParam { Amount = "12.50", TradeNo = "T0001" });

            Assert.True(nfc.IsOpen());
            Assert.Equal("KSTUB-NFC-0001", sn);
            Assert.Equal("286000000000000001", paid.Barcode);
            Assert.True(paid.IsNfc);
            Assert.Contains("12.50", File.ReadAllText(Path.Combine(dir, "nfc_service.txt")));

            nfc.Connect("NoSuchBox");
            Assert.Equal("控制盒未连接", Assert.Throws<Exception>(() => nfc.Init()).Message);
        }
    }
}
