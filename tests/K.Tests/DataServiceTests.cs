/*
 * Runs the cashier data service against a real possrv process that is started once per test class.
 * The fixture launches the executable on a free loopback port with a fresh temp data folder and
 * calls Init only if the launch succeeds. Every test shares that one Service and server, and most
 * log in with a fixed account and drive order, payment, refund, member, credit, hang, shift and
 * settlement calls in the order the screens use them, checking amounts as the server's formatted
 * strings. Carts and shift counters persist across tests, so tests first clear the cart with
 * OrderDetete or call Shift to start from a known point.
 */
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// Starts the possrv stand-in the way the shell does: UserRun(ServerPath, RunModel) on a free port, then Init.
    /// </summary>
    public class PosServerFixture : IDisposable
    {
        /// <summary>
        /// One instance for the whole class, because xUnit builds one fixture per IClassFixture
        /// class, so server-side carts, shifts and sign-in carry over from test to test.
        /// </summary>
        public readonly K.DataService.DataService Service = new K.DataService.DataService();
        /// <summary>
        /// Chosen once at construction; the push-channel tests also pass it to StartService to
        /// reach the same server.
        /// </summary>
        public readonly int Port = FreePort();
        /// <summary>
        /// A new GUID folder per run gives the server an empty store; Dispose deletes it after the
        /// process is killed.
        /// </summary>
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "possrv-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so the first test can assert that the launch succeeded, and so Dispose can read the
        /// launched process id from Data.
        /// </summary>
        public readonly Response<object> RunResult;

        public PosServerFixture()
        {
            RunResult = Service.UserRun(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "possrv.win32.exe"),
                new RunModel { Port = Port.ToString(), Data_Path = DataPath, Device_Type = "Windows POS" });
            // On a failed launch Init is skipped and the constructor does not throw; the failure
            // then surfaces through RunResult in UserRunStartsTheServerAndTheCashierLogsIn.
            if (RunResult?.Code == CodeType.Success)
            {
                Service.Init();
            }
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused loopback port, and the listener is stopped
        /// at once so the caller can bind it. The push test also uses such a port as one where
        /// nothing listens.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The server is killed only when Data is a JObject carrying "pid". Errors such as an
            // already exited process are swallowed so teardown still reaches the folder delete.
            if (RunResult?.Data is JObject data && data["pid"] != null)
            {
                try { Process.GetProcessById((int)data["pid"]).Kill(); } catch (Exception) { }
            }
            // Runs after the kill so the server no longer holds files open; errors are ignored so
            // teardown never fails a run.
            try { Directory.Delete(DataPath, true); } catch (Exception) { }
        }
    }

    public class DataServiceTests : IClassFixture<PosServerFixture>
    {
        private readonly PosServerFixture server;
        private K.DataService.DataService Service => server.Service;

        public DataServiceTests(PosServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Asserts the login succeeded, so a test fails here rather than later with a null token.
        /// </summary>
        private string Login()
        {
            var result = Service.UserLogin(new LoginModel { Scene = "1", Account = "1001", Password = "123456" });
            Assert.Equal(CodeType.Success, result.Code);
            return result.Data.User.Token;
        }

        /// <summary>
        /// Sells 3 of one barcode at 2.00 for 10.00 cash and returns the order id (change 4.00).
        /// </summary>
        private string Sell(string token)
        {
            // Scanning the barcode (scene 1, way 1) adds one line; operate "1" with code "3" sets
            // its quantity to 3, so the total is 3 × 2.00 = 6.00.
            Assert.Equal(CodeType.Success, Service.OrderInput(new InputModel { token = token, scene = "1", code = "6901234567892", way = "1" }).Code);
            Assert.Equal(CodeType.Success, Service.OrderOperate(new OperateModel { token = token, operate = "1", code = "3", way = "0" }).Code);
            Assert.Equal("6.00", Service.OrderCart(token).Data.Total_amount);

            // Operate "100" only loads the payment state; Dibs_amt is the amount still due.
            var load = Service.OrderPay(new PayModel { token = token, operate = "100", scene = "0" });
            Assert.Equal("6.00", load.Data.Dibs_amt);
            // The tendered 10 goes through OrderInput first, and the Operate it returns is what
            // OrderPay is given; 10 − 6.00 leaves 4.00 change.
            var input = Service.OrderInput(new InputModel { token = token, scene = "2", code = "10", way = "0" });
            var paid = Service.OrderPay(new PayModel { token = token, operate = input.Data.Operate, code = "10", amount = "10", scene = "0" });

            Assert.Equal(CodeType.Success, paid.Code);
            Assert.Equal("1", paid.Data.Finished);
            Assert.Equal("4.00", paid.Data.change_amt);
            return paid.Data.Order_id;
        }

        [Fact]
        public void UserRunStartsTheServerAndTheCashierLogsIn()
        {
            // If RunResult is null, the null-conditional makes this compare Success with null, so
            // the test fails instead of throwing.
            Assert.Equal(CodeType.Success, server.RunResult?.Code);

            var result = Service.UserLogin(new LoginModel { Scene = "1", Account = "1001", Password = "123456" });

            Assert.Equal(CodeType.Success, result.Code);
            Assert.False(string.IsNullOrEmpty(result.Data.User.Token));
            Assert.NotNull(result.Data.Config);
            Assert.Equal("1", Service.GetUserPower(result.Data.User.Token, "order_refund").Data.operate);
        }

        [Fact]
        public void WrongPasswordFailsWithAMessage()
        {
            var result = Service.UserLogin(new LoginModel { Scene = "1", Account = "1001", Password = "wrong" });

            Assert.NotEqual(CodeType.Success, result.Code);
            Assert.False(string.IsNullOrEmpty(result.Message));
        }

        [Fact]
        public void SaleIsPaidInCashAndFoundByQuery()
        {
            var token = Login();
            var orderId = Sell(token);

            // Reprint with status "1" and the order id as code serves as an order lookup, and
            // exactly one order must match.
            var query = Service.Reprint(new ReprintModel { token = token, operate = "100", code = orderId, status = "1" });

            Assert.Equal(CodeType.Success, query.Code);
            var order = Assert.Single(query.Data.orders);
            Assert.Equal("6.00", order.sum_amt);
            // Completing payment empties the cart for this token.
            Assert.Empty(Service.OrderCart(token).Data.List);
        }

        [Fact]
        public void OrderIsRefundedOnceInFull()
        {
            var token = Login();
            var orderId = Sell(token);

            // Operate "500" loads the order for refund, "100" loads the amount due back, and "300"
            // with pay code "05" and the full 6.00 finishes it. A second Return on the same order
            // must fail with a message.
            Assert.Equal(CodeType.Success, Service.Return(new RefundModel { token = token, operate = "500", code = orderId }).Code);
            var load = Service.RefundPay(new RefundPayModel { token = token, operate = "100", scene = "0" });
            Assert.Equal("6.00", load.Data.dibs_amt);
            var refunded = Service.RefundPay(new RefundPayModel { token = token, operate = "300", code = "05", amount = "6.00", scene = "0" });

            Assert.Equal("1", refunded.Data.finished);
            var again = Service.Return(new RefundModel { token = token, operate = "500", code = orderId });
            Assert.NotEqual(CodeType.Success, again.Code);
            Assert.False(string.IsNullOrEmpty(again.Message));
        }

        [Fact]
        public void UnknownBarcodeAndOverpaidCardAreRefused()
        {
            var token = Login();
            // Clears any cart left on this token by an earlier test, since the server is shared.
            Service.OrderDetete(token);

            var unknown = Service.OrderInput(new InputModel { token = token, scene = "1", code = "0000000000000", way = "1" });
            Assert.NotEqual(CodeType.Success, unknown.Code);
            Assert.Contains("0000000000000", unknown.Message);

            Service.OrderInput(new InputModel { token = token, scene = "1", code = "6902345678901", way = "1" });
            // A card amount of 100 exceeds the 4.50 due and is refused; the following load still
            // shows 4.50 due, so the refused payment recorded nothing.
            var overpaid = Service.OrderPay(new PayModel { token = token, operate = "26", amount = "100", scene = "0" });
            Assert.NotEqual(CodeType.Success, overpaid.Code);
            Assert.Equal("4.50", Service.OrderPay(new PayModel { token = token, operate = "100", scene = "0" }).Data.Dibs_amt);
            Service.OrderDetete(token);
        }

        [Fact]
        public void MemberRechargesAndPaysFromTheBalance()
        {
            var token = Login();
            Service.OrderDetete(token);
            var vip = Assert.Single(Service.QueryVipM(new QueryVipMModel { token = token, code = "13800000000", scene = "3" }).Data.vips);
            // Parsed with InvariantCulture because the server formats amounts with a '.' decimal
            // point.
            var before = decimal.Parse(vip.balance, System.Globalization.CultureInfo.InvariantCulture);

            // The recharge takes three steps in order: select the member, set a custom 50, then
            // settle it with OrderPay operate "5" in scene "1".
            Assert.Equal(CodeType.Success, Service.RechargeVIP(new RechargeRefreshModel { token = token, vip_no = vip.vip_no }).Code);
            Assert.Equal(CodeType.Success, Service.RechargeConfirmCustom(new RechargeRefreshModel { token = token, recharge_amount = "50" }).Code);
            Assert.Equal("1", Service.OrderPay(new PayModel { token = token, operate = "5", amount = "50", scene = "1" }).Data.Finished);

            Service.OrderInput(new InputModel { token = token, scene = "1", code = "6904567890123", way = "1" });
            var offer = Service.PayVip(new PayVipModel { token = token, operate = "100", scene = "0", vip_no = vip.vip_no });
            // The offered member payment equals the single item's 6.50 price.
            Assert.Equal("6.50", offer.Data.pays[0].pay_amt);
            var paid = Service.PayVipEnter(new PayVipModel { token = token, operate = "200", scene = "0", vip_no = vip.vip_no, param = "{\"pays\":[{\"pay_no\":\"40\",\"pay_amt\":\"6.50\"}]}" });

            // The payment dialog closes the paid-off bill with Pay("0"), i.e. operate 99
            Assert.Equal("0.00", paid.Data.Dibs_amt);
            Assert.Equal("1", Service.OrderPay(new PayModel { token = token, operate = "99", code = "0.00", amount = "0.00", scene = "0" }).Data.Finished);
            var after = Service.QueryVipMDetail(new QueryVipMModel { token = token, code = vip.vip_no }).Data.balance;
            // The expected balance is the starting one plus the recharge minus the purchase, e.g.
            // 20.00 + 50 − 6.50 = 63.50, formatted with two decimals.
            Assert.Equal((before + 50 - 6.5m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), after);

            Service.OrderInput(new InputModel { token = token, scene = "1", code = "6904567890123", way = "1" });
            // A member payment of 1000 on a 6.50 bill is refused.
            var overdrawn = Service.PayVipEnter(new PayVipModel { token = token, operate = "200", scene = "0", vip_no = vip.vip_no, param = "{\"pays\":[{\"pay_no\":\"40\",\"pay_amt\":\"1000\"}]}" });
            Assert.NotEqual(CodeType.Success, overdrawn.Code);
            Service.OrderDetete(token);
        }

        [Fact]
        public void MemberChosenForTheCartShowsInItAndIsCleared()
        {
            var token = Login();
            Service.OrderDetete(token);

            Assert.Equal(CodeType.Success, Service.QueryVipMConfirm(new QueryVipMModel { token = token, code = "13800000000", scene = "0" }).Code);
            var vip = Service.OrderCart(token).Data.vip;
            Assert.Equal("V0001", vip.vip_no);
            // This member's cart entry carries two display fields.
            Assert.Equal(2, vip.show.Count);

            Assert.Equal(CodeType.Success, Service.VipClear(token).Code);
            var cleared = Service.OrderCart(token).Data.vip;
            // After VipClear the cart still has a vip object, but its number is null and its
            // display list empty.
            Assert.Null(cleared.vip_no);
            Assert.Empty(cleared.show);
        }

        [Fact]
        public void SaleOnCreditBecomesADebtThatARepaymentLowers()
        {
            var token = Login();
            Service.OrderDetete(token);
            // Read fresh on each call, so the checks are relative to whatever debt earlier runs
            // left.
            decimal Debt() => decimal.Parse(Service.QueryVipCredit(token, "V0001").Data.total_amount, System.Globalization.CultureInfo.InvariantCulture);
            var before = Debt();

            // The "{#}2" suffix adds the item with quantity 2, so 2 × 6.50 = 13 goes on credit.
            Service.OrderOperateItemAdd(new OperateItemAddModel { token = token, code = "6904567890123{#}2", way = "1" });
            // Operate "90" in scene "11" charges the whole bill to the member given as code.
            Assert.Equal("1", Service.OrderPay(new PayModel { token = token, operate = "90", scene = "11", code = "V0001", amount = "13" }).Data.Finished);
            Assert.Equal(before + 13, Debt());

            Assert.Equal(CodeType.Success, Service.UpdateVipCredit(token, "V0001", "10").Code);
            // Repaying 10 of the 13 leaves the debt 3 above where it started; a 1000 repayment,
            // more than is owed, is then refused.
            Assert.Equal("1", Service.OrderPay(new PayModel { token = token, operate = "5", amount = "10", scene = "2" }).Data.Finished);
            Assert.Equal(before + 3, Debt());
            Assert.NotEqual(CodeType.Success, Service.UpdateVipCredit(token, "V0001", "1000").Code);
        }

        [Fact]
        public void HeldCartIsTakenBack()
        {
            var token = Login();
            Service.OrderDetete(token);
            Service.OrderInput(new InputModel { token = token, scene = "1", code = "6903456789012", way = "1" });

            // Hanging empties the live cart and lists the held cart under its Hang_Id with its
            // 3.80 total.
            var hang = Service.OrderHang(token);
            Assert.Equal(CodeType.Success, hang.Code);
            Assert.Empty(Service.OrderCart(token).Data.List);
            Assert.Contains(Service.OrderList(token).Data.List, h => h.id == hang.Data.Hang_Id && h.total_amount == "3.80");

            Assert.Equal(CodeType.Success, Service.OrderRestore(new OrderRestoreModel { token = token, id = hang.Data.Hang_Id }).Code);
            Assert.Equal("3.80", Service.OrderCart(token).Data.Total_amount);
            Service.OrderDetete(token);
        }

        [Fact]
        public void ShiftCountsOnlyTheOrdersSinceTheLastShift()
        {
            var token = Login();
            // This first Shift closes out sales made by earlier tests so the next count starts at
            // zero.
            Service.Shift();
            Sell(token);

            var shift = (JObject)Service.Shift().Data;
            Assert.Equal(1, (int)shift["sale_count"]);
            Assert.Equal("6.00", (string)shift["sale_amt"]);
            // A Shift called straight after another counts no sales.
            Assert.Equal(0, (int)((JObject)Service.Shift().Data)["sale_count"]);
        }

        [Fact]
        public void ShiftSettlementShowsThePayWaysPrintsItsSlipAndTheNextStartsFromZero()
        {
            var token = Login();
            Service.Shift();
            Sell(token);
            // With is_print "0" the settlement only reports; with "1" it prints and closes the
            // shift, which is why the last query finds no pay ways.
            var query = new SettlementModel { token = token, operate = "settle_duty", date = "", is_print = "0" };
            var cash = Assert.Single(Service.Settlement(query).Data.duty_settlement.sale.pays);
            Assert.Equal("6.00", cash.pay_amt);

            query.is_print = "1";
            var printed = Service.Settlement(query).Data;

            Assert.Equal("1", printed.open_cash_box);
            // The printed settlement must lay out to more than three print lines.
            Assert.True(new K.CashierModule.Helpers.PrintTool.PrintClass(null).GetPrintData(printed).Count > 3);
            query.is_print = "0";
            Assert.Empty(Service.Settlement(query).Data.duty_settlement.sale.pays);
        }

        [Fact]
        public void SignedOutTokenIsRefused()
        {
            var token = Login();
            // Once UserStop ends the session, the old token is answered with CodeType.Auth.
            Assert.Equal(CodeType.Success, Service.UserStop().Code);

            var result = Service.OrderCart(token);

            Assert.Equal(CodeType.Auth, result.Code);
            Assert.False(string.IsNullOrEmpty(result.Message));
        }

        [Fact]
        public void PushMessageReachesTheCallbackAndAClosedChannelGivesEmpty()
        {
            var messages = new BlockingCollection<string>();
            // The first message on the channel carries cmd "0000"; the wait is bounded at ten
            // seconds so a silent server fails the test rather than hanging it.
            Service.StartService(server.Port, messages.Add);
            try
            {
                Assert.True(messages.TryTake(out var message, 10000));
                Assert.Equal("0000", (string)JObject.Parse(message)["cmd"]);
            }
            finally
            {
                // Stopped in finally so an open channel does not carry over into later tests on
                // the shared service.
                Service.StopService();
            }

            var closed = new BlockingCollection<string>();
            // With nothing listening on the port, the callback receives an empty string.
            Service.StartService(PosServerFixture.FreePort(), closed.Add);
            Assert.True(closed.TryTake(out var empty, 10000));
            Assert.Equal(string.Empty, empty);
        }

        [Fact]
        public void StartingTheChannelAgainEndsTheOneBefore()
        {
            var first = new BlockingCollection<string>();
            var second = new BlockingCollection<string>();
            Service.StartService(server.Port, first.Add);
            try
            {
                Assert.True(first.TryTake(out _, 10000));
                // Drains the first collection until it has been quiet for 500 ms, so the check
                // below sees only messages arriving after the restart.
                while (first.TryTake(out _, 500)) { }
                Service.StartService(server.Port, second.Add);
                Assert.True(second.TryTake(out var message, 10000));
                Assert.Equal("0000", (string)JObject.Parse(message)["cmd"]);
                // A full second with nothing reaching the first callback shows the earlier channel
                // ended when the second started.
                Assert.False(first.TryTake(out _, 1000));
            }
            finally
            {
                Service.StopService();
            }
        }
    }
}
