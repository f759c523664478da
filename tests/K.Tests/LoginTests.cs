/*
 * Walks the first-run setup and login sequence against PosServerFixture's service, then the
 * automatic login that follows a reset. The setup test pings, prefills, registers and logs in, and
 * it stores results through ConfigHelper under the keys the later steps read. Because of this,
 * PosId and the server keys must be written before UserLogin and About read them. Both tests
 * snapshot the keys they touch and write them back in finally, since the settings file persists
 * across tests. The reset test runs LoginModule.OnInitialized against a recording RegionManager to
 * capture where it navigates and with what parameters.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Controls.Controls.Helper;
using K.Model.Requests;
using K.Model.Responses;
using NLog;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// First-run setup (K.SystemInitModule) and login (K.LoginModule) against the possrv stand-in: the requests are built
    /// from the same fields and settings keys as SetServerViewModel, SetMerchantViewModel/SetMerchantView, ShellView and
    /// DataSyncViewModel use them.
    /// </summary>
    public class LoginTests : IClassFixture<PosServerFixture>
    {
        /// <summary>
        /// Every key the setup test writes. Their values are saved first and restored afterwards,
        /// so the file ends as it started.
        /// </summary>
        private static readonly string[] Keys = { "PosId", "ServerAddress", "ServerType", "ServerPort", "ShopAdmin", "Branch", "Company", "WarehouseNo", "ErpNo", "IsProxy" };

        /// <summary>
        /// IClassFixture gives every test in the class the same fixture instance.
        /// </summary>
        private readonly PosServerFixture server;

        public LoginTests(PosServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SetupSavesThePosIdThatTheShellChecksAndItsSettingsLogIn()
        {
            var service = server.Service;
            var saved = new Dictionary<string, string>();
            foreach (var key in Keys)
            {
                saved[key] = ConfigHelper.ReadValue(key);
            }
            try
            {
                // An empty PosId is the state that makes the shell start setup.
                ConfigHelper.WriteValue("PosId", "");
                // ShellView: no PosId means the setup module loads
                Assert.True(string.IsNullOrEmpty(ConfigHelper.ReadValue("PosId")));

                // SetServerViewModel.DownAsync: the erp server is pinged as "http://host:port"; here it is a listener of the test's own
                var erp = new TcpListener(IPAddress.Loopback, 0);
                erp.Start();
                // Port 0 asked the OS for a free port, and the real number is read from
                // LocalEndpoint after Start.
                string address = "http://127.0.0.1", port = ((IPEndPoint)erp.LocalEndpoint).Port.ToString();
                var ping = service.Ping(new PingModel { server_type = "2", server_name = address + ":" + port }, 5000);
                // The ping succeeded only because the listener was open while Ping ran.
                erp.Stop();
                Assert.Equal(CodeType.Success, ping.Code);

                // SetMerchantViewModel.LoadData: the store and terminal are filled in from GetRegisterModel
                var prefill = service.GetRegisterModel("2", 1000);
                Assert.Equal(CodeType.Success, prefill.Code);
                Assert.False(string.IsNullOrEmpty(prefill.Data.brh_no));

                // SetMerchantView.btn_Click: register, then save what the later steps read
                var model = new RegisterModel { Server_Type = "2", Server_Name = address + ":" + port, Branch_Code = prefill.Data.brh_no, Pos_Code = prefill.Data.pos_code, shop_admin_id = "" };
                // Registration must succeed before anything is saved. Its Pos_Code becomes the
                // PosId that the shell checks.
                var register = service.Register(model);
                Assert.Equal(CodeType.Success, register.Code);
                // These are written under the keys the login model is built from below.
                // WarehouseNo is stored empty and IsProxy as "0".
                ConfigHelper.WriteValue("PosId", register.Data.Pos_Code);
                ConfigHelper.WriteValue("ServerAddress", model.Server_Name);
                ConfigHelper.WriteValue("ServerType", model.Server_Type);
                ConfigHelper.WriteValue("ServerPort", port);
                ConfigHelper.WriteValue("ShopAdmin", model.shop_admin_id);
                ConfigHelper.WriteValue("Branch", model.Branch_Code);
                ConfigHelper.WriteValue("IsProxy", "0");
                ConfigHelper.WriteValue("WarehouseNo", "");
                ConfigHelper.WriteValue("ErpNo", register.Data.erp_no);

                // ShellView: with a PosId the login module loads
                Assert.Equal(prefill.Data.pos_code, ConfigHelper.ReadValue("PosId"));

                // DataSyncViewModel.Login: the login model is built from the saved settings and the typed account
                var login = service.UserLogin(new LoginModel
                {
                    Scene = "1",
                    Account = "1001",
                    Password = "123456",
                    Server_Type = ConfigHelper.ReadValue("ServerType"),
                    Server_Name = ConfigHelper.ReadValue("ServerAddress"),
                    Company_Code = ConfigHelper.ReadValue("Company"),
                    shop_admin_id = ConfigHelper.ReadValue("ShopAdmin"),
                    Branch_Code = ConfigHelper.ReadValue("Branch"),
                    Pos_Code = ConfigHelper.ReadValue("PosId"),
                    store_house_no = ConfigHelper.ReadValue("WarehouseNo"),
                    is_proxy = ConfigHelper.ReadValue("IsProxy"),
                    erp_no = ConfigHelper.ReadValue("ErpNo"),
                });
                // Success with a non-empty token shows the saved settings were enough to log in.
                Assert.Equal(CodeType.Success, login.Code);
                Assert.False(string.IsNullOrEmpty(login.Data.User.Token));

                // LoginViewModel.GetPosMessage / ReinitializeViewMdoel: About names the registered terminal
                var about = service.About(new HouseListModel { scene = "1", pos_code = ConfigHelper.ReadValue("PosId"), branch_no = ConfigHelper.ReadValue("Branch") });
                Assert.Equal(CodeType.Success, about.Code);
                // About reports the registered terminal code as mac_no.
                Assert.Equal(register.Data.Pos_Code, about.Data.mac_no);
            }
            finally
            {
                foreach (var item in saved)
                {
                    // Restores every key, empty values included, even when an assert has failed.
                    ConfigHelper.WriteValue(item.Key, item.Value);
                }
            }
        }

        #region 重置后的自动登录

        /// <summary>
        /// 只记下导航的区域（LoginModule 只用 Regions["MainViewRegion"].RequestNavigate）
        /// </summary>
        private class Region : IRegion, IRegionCollection
        {
            /// <summary>
            /// Each RequestNavigate call is appended with its source and parameters, so navigations
            /// can be read in call order.
            /// </summary>
            public readonly List<(string Source, NavigationParameters Parameters)> Navigations = new List<(string, NavigationParameters)>();
            public string Name => "MainViewRegion";
            public IViewsCollection Views => null;
            public IViewsCollection ActiveViews => null;
            public IRegionManager RegionManager { get; set; }
            /// <summary>
            /// The indexer answers only MainViewRegion and returns null for any other name.
            /// </summary>
            public IRegion this[string regionName] => regionName == Name ? this : null;
            public void Add(object view) { }
            public void Remove(object view) { }
            public void RemoveAll() { }
            public void Activate(object view) { }
            public void Deactivate(object view) { }
            /// <summary>
            /// The overload without parameters records null parameters.
            /// </summary>
            public void RequestNavigate(string source) => RequestNavigate(source, null);
            public void RequestNavigate(string source, NavigationParameters navigationParameters) => Navigations.Add((source, navigationParameters));
            public void Add(IRegion region) { }
            public bool Remove(string regionName) => false;
            public bool ContainsRegionWithName(string regionName) => regionName == Name;
            /// <summary>
            /// Enumerating the collection yields this single region.
            /// </summary>
            public IEnumerator<IRegion> GetEnumerator() { yield return this; }
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        private class RegionManager : IRegionManager
        {
            /// <summary>
            /// One region serves every name: both RequestNavigate overloads ignore regionName and
            /// go to Main.
            /// </summary>
            public readonly Region Main = new Region();
            public IRegionCollection Regions => Main;
            public void RequestNavigate(string regionName, string source) => Main.RequestNavigate(source);
            public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters) => Main.RequestNavigate(source, navigationParameters);
        }

        [Theory]
        [InlineData("123456")]
        [InlineData("12&pwd=34")]
        public void UserAndPasswordSavedByTheShellsResetReachLoginViewOnce(string password)
        {
            // The current User and Pwd values are kept so finally can restore them.
            var saved = new[] { "User", "Pwd" }.ToDictionary(k => k, ConfigHelper.ReadValue);
            try
            {
                // ShellView.Reset: the cashier's "1001#`" and password are kept as User and Pwd
                var arr = K.Core.Tools.CommHelper.Split("1001#`" + password, "#`");
                // Index 2 holds the password, because splitting on each of '#' and '`' leaves an
                // empty element at index 1.
                ConfigHelper.WriteValue("User", arr[0]);
                ConfigHelper.WriteValue("Pwd", arr[2]);

                var regions = new RegionManager();
                var container = new UnityContainerExtension();
                // The container is registered fully before OnInitialized, which receives it as its
                // provider.
                container.RegisterInstance<ILogger>(LogManager.CreateNullLogger());
                container.RegisterSingleton<IEventAggregator, EventAggregator>();
                container.RegisterInstance<IRegionManager>(regions);

                // This is the first start after the reset: LoginModule navigates to LoginView with
                // user and pwd taken from the saved settings.
                new K.LoginModule.LoginModule().OnInitialized(container);
                // the next start (no reset) passes nothing
                new K.LoginModule.LoginModule().OnInitialized(container);

                // Both starts navigate to LoginView. The second start carries empty values, so the
                // saved pair reaches the login view only once.
                Assert.Equal(new[] { "LoginView", "LoginView" }, regions.Main.Navigations.Select(n => n.Source));
                var first = regions.Main.Navigations[0].Parameters;
                Assert.Equal("1001", first.GetValue<string>("user"));
                // The password comes back whole, including any & and = characters.
                Assert.Equal(password, first.GetValue<string>("pwd"));
                var second = regions.Main.Navigations[1].Parameters;
                Assert.True(string.IsNullOrEmpty(second.GetValue<string>("user")));
                Assert.True(string.IsNullOrEmpty(second.GetValue<string>("pwd")));
            }
            finally
            {
                foreach (var item in saved)
                {
                    ConfigHelper.WriteValue(item.Key, item.Value);
                }
            }
        }

        #endregion
    }
}
