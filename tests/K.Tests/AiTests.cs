using AiEngines;
using J.Core.Ioc;
using K.AiService;
using K.Core.Common;
using K.Core.Tools;
using K.DataService;
using K.Service;
using K.Service.Dtos.Ai;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// AI recognition through K.AiService.Client as the cashier uses it (AddSessions, Connect, SwitchAi, AutoDetect,
    /// SetFeedBack, DeleteOrClearData), against the engine stand-ins: the native sdm-ai-sdk (stubs/sdm-ai-sdk, found
    /// beside K.AiService.dll) and the vendors' local services (stubs/AiEngines, started here on 127.0.0.1).
    /// Each engine "sees" the goods listed in a file: one line "code,score,name".
    /// </summary>
    public class AiTests : IDisposable
    {
        private readonly string _dir;
        private readonly string _goodsFile;

        public AiTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "ai-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            _goodsFile = Path.Combine(_dir, "sdm_ai_goods.txt");
            // the native stand-in reads its files from here
            Environment.SetEnvironmentVariable("SDM_AI_SDK_DIR", _dir);
            GlobalClass.DeviceId = "0123456789ABCDEF0123456789ABCDEF";
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (Exception) { }
        }

        private void SeeGoods(params string[] lines) => File.WriteAllLines(_goodsFile, lines);

        /// <summary>
        /// The client as the program builds it: resolved services from the container, the engine list, one engine
        /// connected and detection switched on.
        /// </summary>
        private static Client Connect(string id)
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<IDataService>(new DataService.DataService());
            var client = new Client(container);
            client.AddSessions(new List<string> { "0", "1", "2", "3", "6", "7" });
            client.Connect(id);
            client.SwitchAi(true);
            return client;
        }

        private static List<string> Seen(Client client)
        {
            var result = client.AutoDetect();
            Assert.True(result.Code == "0", $"AutoDetect: [{result.Code}] {result.Message}");
            return result.Items.Select(x => x.Id).ToList();
        }

        /// <summary>Feedback runs in the background: wait until the engine reports the taught goods.</summary>
        private static List<string> SeenAfter(Client client, Func<List<string>, bool> done)
        {
            var seen = Seen(client);
            for (var i = 0; i < 50 && !done(seen); i++)
            {
                Thread.Sleep(100);
                seen = Seen(client);
            }
            return seen;
        }

        private static EngineListener StartEngine(string id, Goods goods)
        {
            switch (id)
            {
                case "1": return new YuanMangEngine(goods).Start();
                case "2": return new EvdaRenEngine(goods).Start();
                case "3": return new ShiFangEngine(goods).Start();
                case "6": return new AoShiEngine(goods).Start();
                case "7": return new ChangShiEngine(goods).Start();
            }
            throw new ArgumentException(id);
        }

        /// <summary>
        /// BaiLunSi (native SDK): a recognition returns the goods on the tray at or above the confidence floor, and a
        /// correction teaches the engine the right goods.
        /// </summary>
        [Fact]
        public void NativeScaleRecognisesGoodsAboveConfidenceAndLearnsCorrection()
        {
            GlobalClass.LowerConfidence = 10;
            SeeGoods("A1001,95,苹果", "B2002,5,梨");
            var client = Connect("0");

            Assert.Equal(new[] { "A1001" }, Seen(client));

            client.SetFeedBack(new SetFeedBackDto { AICode = "C3003_香蕉", AICodeNew = "C3003_香蕉" });
            Assert.Contains("C3003", SeenAfter(client, s => s.Contains("C3003")));
            Assert.Contains("C3003,100,香蕉", File.ReadAllLines(_goodsFile));
        }

        /// <summary>
        /// BaiLunSi's tray area is kept in device pixels and shown at 0.75 of that: what is saved comes back as drawn.
        /// </summary>
        [Fact]
        public void NativeScaleAreaIsStoredInDevicePixels()
        {
            SeeGoods("A1001,95,苹果");
            var client = Connect("0");

            client.SaveScaleSetting(new ScaleSettingDto { X = 300, Y = 150, Width = 450, Height = 300 });

            Assert.Equal("{\"left\":400,\"top\":200,\"width\":600,\"height\":400}", File.ReadAllText(Path.Combine(_dir, "sdm_ai_calib.txt")));
            var area = client.GetScaleSetting();
            Assert.Equal(new[] { 300, 150, 450, 300 }, new[] { area.X, area.Y, area.Width, area.Height });
        }

        /// <summary>
        /// Each vendor service: recognition returns the goods it holds, a correction is learned, and deleting the
        /// learned goods makes the engine forget it; all through the vendor's own session.
        /// </summary>
        [Theory]
        [InlineData("1")] // 元芒
        [InlineData("2")] // 由由
        [InlineData("3")] // 食方
        [InlineData("6")] // 傲视
        [InlineData("7")] // 畅识
        public void ServiceRecognisesLearnsAndDeletes(string id)
        {
            SeeGoods("A1001,95,苹果");
            using (StartEngine(id, new Goods(_goodsFile)))
            {
                var client = Connect(id);
                Assert.Equal(new[] { "A1001" }, Seen(client));

                client.SetFeedBack(new SetFeedBackDto { AICode = "B2002_梨", AICodeNew = "B2002_梨" });
                Assert.Contains("B2002", SeenAfter(client, s => s.Contains("B2002")));

                var deleted = client.DeleteOrClearData(new DeleteDto { AICode = "B2002", AICodeNew = "B2002", Name = "梨" });
                Assert.True(deleted.Status);
                Assert.Equal(new[] { "A1001" }, Seen(client));
            }
        }

        /// <summary>
        /// An engine that is not there (no native device, no local service): recognition reports Code "2" with the
        /// engine's reason, which the cashier shows, and management calls throw for their dialogs to show.
        /// </summary>
        [Theory]
        [InlineData("0")]
        [InlineData("2")]
        public void EngineDownGivesErrorCodeAndThrowsOnManagement(string id)
        {
            var client = Connect(id);

            var result = client.AutoDetect();

            Assert.Equal("2", result.Code);
            Assert.False(string.IsNullOrEmpty(result.Message));
            Assert.Empty(result.Items);
            Assert.ThrowsAny<Exception>(() => client.GetDeviceInfo());
        }

        /// <summary>
        /// 由由 answers code 2002 for a device without activation: the recognition reports that reason, not goods.
        /// </summary>
        [Fact]
        public void DeviceWithoutActivationReportsIt()
        {
            SeeGoods("A1001,95,苹果");
            using (var engine = new EvdaRenEngine(new Goods(_goodsFile)) { Activated = false })
            {
                engine.Start();
                var client = Connect("2");

                var result = client.AutoDetect();

                Assert.Equal("2", result.Code);
                Assert.Equal("由由返回错误：设备未激活！", result.Message);
                Assert.Empty(result.Items);
            }
        }

        /// <summary>
        /// The client's own rules: detection off answers "-1" without asking the engine; an unknown engine type is
        /// refused and the connected one stays; clearing all needs an engine that supports it.
        /// </summary>
        [Fact]
        public void ClientRulesBeforeTheEngine()
        {
            SeeGoods("A1001,95,苹果");
            using (StartEngine("2", new Goods(_goodsFile)))
            {
                var client = Connect("2");
                client.SwitchAi(false);
                Assert.Equal("-1", client.AutoDetect().Code);
                client.SwitchAi(true);

                var e = Assert.Throws<Exception>(() => client.Connect("9"));
                Assert.Contains("[9]", e.Message);
                Assert.Equal("2", client.CurrentAiType().Type);

                // 由由 deletes single goods but cannot clear everything
                e = Assert.Throws<Exception>(() => client.DeleteOrClearData(new DeleteDto { AICode = "A1001" }));
                Assert.Equal("该算法暂未提供该功能！", e.Message);
                Assert.Equal(new[] { "A1001" }, Seen(client));
            }
        }

        /// <summary>
        /// The voice service launches only when its voice files are there, and reports that through Check and IsLaunch;
        /// a pay name from the server maps onto its prompt.
        /// </summary>
        [Fact]
        public void VoiceLaunchesOnlyWithItsResources()
        {
            var voiceDir = Path.Combine(_dir, "Voice");
            var voice = new VoiceService(voiceDir);

            Assert.False(voice.Check());
            voice.Launch(true);
            Assert.False(voice.IsLaunch());

            Directory.CreateDirectory(voiceDir);
            File.WriteAllBytes(Path.Combine(voiceDir, "PaymentSuccess.wav"), new byte[44]);
            Assert.True(voice.Check());
            voice.Launch(true);
            Assert.True(voice.IsLaunch());
            voice.Launch(false);
            Assert.False(voice.IsLaunch());

            Assert.Equal(VoiceEnum.AlipayPayment, voice.ToEnum("AlipayPayment"));
            Assert.Equal(VoiceEnum.Empty, voice.ToEnum("no such pay"));
        }
    }
}
