using J.Core.Ioc;
using K.CashierModule.Helpers;
using K.Controls.Controls.Helper;
using K.Model.Responses;
using K.Service;
using K.Service.CommandPrint.EscPos;
using K.Service.PrintService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// What every cashier screen rests on: the scan helper the views feed their keys to, and the Print singleton
    /// that lays out the server's receipt template and sends it to the configured printer.
    /// </summary>
    public class CashierSharedTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "kstub-" + Guid.NewGuid().ToString("N"));

        public CashierSharedTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("KSTUB_DIR", dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        private static readonly Key[] Code = { Key.D6, Key.D9, Key.D0, Key.D1, Key.D2, Key.D3, Key.D4, Key.NumPad5 };

        /// <summary>
        /// A scanner's burst (keys a few milliseconds apart, ended by Return) is taken as a scan and gives back the
        /// code; every key still reaches the view's callback.
        /// </summary>
        [Fact]
        public void ScannerBurstIsAScanAndGivesTheCode()
        {
            int calls = 0;
            var helper = new ScanCodesHelper(k => calls++);
            foreach (var key in Code.Concat(new[] { Key.Return }))
            {
                helper.AnalysisKey(key);
                Thread.Sleep(5);
            }
            Assert.True(helper.IsScan());
            Assert.Equal("69012345", string.Join("", helper.GetKeyCharResult()));
            Assert.Equal(9, calls);

            helper.Reset();
            Assert.Empty(helper.GetResult());
            Assert.Empty(helper.GetDurations());
        }

        /// <summary>
        /// The same keys typed by hand (well apart) are not a scan.
        /// </summary>
        [Fact]
        public void TypedKeysAreNotAScan()
        {
            var helper = new ScanCodesHelper(k => { });
            foreach (var key in Code.Take(5))
            {
                helper.AnalysisKey(key);
                Thread.Sleep(120);
            }
            Assert.False(helper.IsScan());
            Assert.False(helper.IsScanStrictMode());
        }

        /// <summary>
        /// A quick key pressed after typed digits (payment: 20 then Esc or F3) is the last key gathered, so the
        /// view's delayed check finds it; pressed alone (Return, Esc) nothing is gathered and the view runs it at once.
        /// </summary>
        [Fact]
        public void KeyAfterDigitsIsTheLastKeyGathered()
        {
            var helper = new ScanCodesHelper(k => { });
            helper.AnalysisKey(Key.Escape);
            Assert.Empty(helper.GetResult());
            foreach (var key in new[] { Key.D2, Key.D0, Key.F3 })
            {
                helper.AnalysisKey(key);
            }
            Assert.Equal("F3", helper.GetResult().Last());
            Assert.Equal("20", string.Join("", helper.GetKeyCharResult()));
        }

        /// <summary>
        /// Shift held while a scanner types turns its digits into the symbols above them; the helper turns them back.
        /// </summary>
        [Fact]
        public void ShiftedSymbolsTurnBackIntoDigits()
        {
            var helper = new ScanCodesHelper(k => { });
            Assert.Equal("6901234567892", helper.ConvertShiftCode("^()!@#$%^&*(@"));
            Assert.Equal("A1-", helper.ConvertShiftCode("A!-"));
        }

        private Print NewPrint()
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<ILogger>(LogManager.GetLogger("test"));
            container.RegisterSingleton<IPrinterService, UsbPrinterService>("Usb");
            ConfigHelper.WriteValue("PrintType", "Usb");
            ConfigHelper.WriteValue("PrintName", "POS-80C");
            return new Print(container);
        }

        /// <summary>
        /// A small order's receipt, printed through Print to the USB printer named in the settings, holds the store
        /// title, each item line and the total, and ends with a paper cut.
        /// </summary>
        [Fact]
        public void ReceiptForASmallOrderHoldsItsLinesAndTotal()
        {
            var print = NewPrint();

            var prints = JToken.Parse(@"[[{""print_infos"":[{""type"":""text"",""text_value"":""示例门店"",""text_align"":""center""}]},
                {""print_infos"":[{""type"":""line""}]},
                {""print_infos"":[{""type"":""goods"",""text_value"":""[{\""Name\"":\""矿泉水\"",\""Qty\"":\""2\"",\""Price\"":\""2.00\"",\""Amt\"":\""4.00\""},{\""Name\"":\""面包\"",\""Qty\"":\""1\"",\""Price\"":\""6.50\"",\""Amt\"":\""6.50\""}]""}]},
                {""print_infos"":[{""type"":""text"",""text_value"":""合计:"",""weight"":""1""},{""type"":""text"",""text_value"":""10.50"",""text_align"":""right"",""weight"":""1""}]}]]");
            print.PrintRetail(new PayDataModel { mac_no = "01", prints = prints });

            var bytes = File.ReadAllBytes(Path.Combine(dir, "printer.prn"));
            var lines = EscPosPlainString.PrinterEncoding.GetString(bytes).Split('\n').Select(x => x.TrimEnd('\r', ' ')).ToList();
            Assert.Contains(lines, x => x.Contains("示例门店"));
            Assert.Contains(lines, x => x.StartsWith("矿泉水") && x.EndsWith("4.00"));
            Assert.Contains(lines, x => x.StartsWith("面包") && x.EndsWith("6.50"));
            Assert.Contains(lines, x => x.StartsWith("合计:") && x.EndsWith("10.50"));
            Assert.Equal(new byte[] { 0x1D, 0x56, 0x42, 0x00 }, bytes.Skip(bytes.Length - 4));
        }

        /// <summary>
        /// A take-out slip from the order's print template: the header counts the copy and this print (the template's printNo
        /// plus one, marked as a manual reprint), and each layout row's cells share one line by their weights; a text
        /// cell before a divider in its row still prints.
        /// </summary>
        [Fact]
        public void TakeoutSlipCountsThePrintAndSharesEachRowByWeight()
        {
            string Row(params string[] cells) => JsonConvert.SerializeObject(cells.Select(c => c.Split('|'))
                .Select(c => new TaskPrintLayoutContent { componentType = "text", content = c[0], textAlign = c[1], weight = c[2], fontSize = "normal", hideFieldName = "true" }));
            var model = new TakePrintTemplateDataModel { printNum = "1", printNo = "1", layouts = new List<TaskPrintLayout> { new TaskPrintLayout { content = Row("面包|left|50", "x2|center|20", "13.00|right|30") },
                new TaskPrintLayout { content = @"[{""componentType"":""text"",""content"":""备注:少冰"",""hideFieldName"":""true""},{""componentType"":""splitLine""}]" } } };

            NewPrint().PrintTakeOrder(model, "1", "1");

            var bytes = File.ReadAllBytes(Path.Combine(dir, "printer.prn"));
            var lines = EscPosPlainString.PrinterEncoding.GetString(bytes).Split('\n').Select(x => x.TrimEnd('\r', ' ')).ToList();
            Assert.Contains(lines, x => x.Contains("第1联,第2次打印(1)"));
            Assert.Contains(lines, x => x.Contains("面包") && x.IndexOf("x2") > x.IndexOf("面包") && x.EndsWith("13.00"));
            Assert.Equal(lines.FindIndex(x => x.Contains("备注:少冰")) + 1, lines.FindIndex(x => x.StartsWith("-----")));
            Assert.Equal(new byte[] { 0x1D, 0x56, 0x42, 0x00 }, bytes.Skip(bytes.Length - 4));
        }

        /// <summary>
        /// The till's drawer test (sale printing on, no drawer port) sends only the configured drawer command to the
        /// receipt printer: no receipt, no cut.
        /// </summary>
        [Fact]
        public void DrawerOnlyOpeningSendsTheDrawerCommandThroughThePrinter()
        {
            ConfigHelper.WriteValue("BoxPort", "");
            ConfigHelper.WriteValue("BoxCommand", "27,112,0,10,200");
            NewPrint().PrintRetail(null, false, true, true);

            Assert.Equal(new byte[] { 27, 112, 0, 10, 200 }, File.ReadAllBytes(Path.Combine(dir, "printer.prn")));
        }
    }
}
