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
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// AI recognition through K.AiService.Client as the cashier uses it (AddSessions, Connect, SwitchAi, AutoDetect,
    /// InitPos, Trial), against the engine stand-ins: the native sdm-ai-sdk (stubs/sdm-ai-sdk, found beside
    /// K.AiService.dll) and the vendors' local services (stubs/AiEngines, started here on 127.0.0.1). No licence is
    /// behind any stand-in: each engine reports itself not activated and refuses every activation and trial.
    /// </summary>
    public class AiTests : IDisposable
    {
        private readonly string _dir;

        public AiTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "ai-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            GlobalClass.DeviceId = "0123456789ABCDEF0123456789ABCDEF";
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch (Exception) { }
        }

        /// <summary>
        /// The client as the program builds it: resolved services from the container, the engine list, one engine
        /// connected and detection switched on. A step handler given here is added before Connect.
        /// </summary>
        private static Client Connect(string id, Action<string> onStep = null)
        {
            var container = new UnityContainerExtension();
            container.RegisterInstance<IDataService>(new DataService.DataService());
            var client = new Client(container);
            client.OnStepChanged += onStep;
            client.AddSessions(new List<string> { "0", "1", "2", "3", "6", "7", "8" });
            client.Connect(id);
            client.SwitchAi(true);
            return client;
        }

        private static EngineListener StartEngine(string id)
        {
            switch (id)
            {
                case "1": return new YuanMangEngine().Start();
                case "2": return new EvdaRenEngine().Start();
                case "3": return new ShiFangEngine().Start();
                case "6": return new AoShiEngine().Start();
                case "7": return new ChangShiEngine().Start();
            }
            return null; // 佰伦斯: the native SDK beside K.AiService.dll
        }

        /// <summary>
        /// The licence check of each engine holds: recognition stops with the session's own not-activated (or
        /// trial-over) result, an activation code or shop is refused, and so is the trial.
        /// </summary>
        [Theory]
        [InlineData("0", "设备未激活", "设备激活失败", "佰伦斯不支持试用")] // 佰伦斯
        [InlineData("1", "元芒算法试用到期！\r\n如需继续使用，请联系软件服务商购买激活码！", "激活码无效", "元芒算法试用到期！\r\n如需继续使用，请联系软件服务商购买激活码！")] // 元芒
        [InlineData("2", "由由返回错误：设备未激活！", "由由返回错误：[3003]激活码无效", "由由不支持试用")] // 由由
        [InlineData("3", "食方返回错误：[1]设备未激活", "食方返回错误：[2]激活码无效", "食方返回错误：[3]试用已到期")] // 食方
        [InlineData("6", "[2002]设备未激活", "[2003]激活码无效", "[2002]设备未激活")] // 傲视
        [InlineData("7", "畅识请求异常：设备未激活", "激活码无效", "试用已到期")] // 畅识
        public void LicenceCheckRefusesRecognitionActivationAndTrial(string id, string detect, string activate, string trial)
        {
            using (StartEngine(id))
            {
                var client = Connect(id);

                var result = client.AutoDetect();
                Assert.Equal("2", result.Code);
                Assert.Equal(detect, result.Message);
                Assert.Empty(result.Items);

                var e = Assert.ThrowsAny<Exception>(() => client.InitPos(new InitPOSDto { SnNo = "ANY-CODE", ShopId = "1001" }));
                Assert.Equal(activate, e.Message);
                e = Assert.ThrowsAny<Exception>(() => client.Trial());
                Assert.Equal(trial, e.Message);
            }
        }

        /// <summary>
        /// An engine that is not there (no local service): recognition reports Code "2" with the reason, which the
        /// cashier shows, and management calls throw for their dialogs to show.
        /// </summary>
        [Fact]
        public void EngineDownGivesErrorCodeAndThrowsOnManagement()
        {
            var client = Connect("2");

            var result = client.AutoDetect();

            Assert.Equal("2", result.Code);
            Assert.False(string.IsNullOrEmpty(result.Message));
            Assert.Empty(result.Items);
            Assert.ThrowsAny<Exception>(() => client.GetDeviceInfo());
        }

        /// <summary>
        /// A step handler added after Connect still gets the engine's step messages.
        /// </summary>
        [Fact]
        public void StepHandlerAddedAfterConnectGetsMessages()
        {
            var steps = new List<string>();
            var client = Connect("2");
            client.OnStepChanged += steps.Add;

            client.AutoDetect();

            Assert.Contains("初始化AI服务...", steps);
        }

        /// <summary>
        /// 由由's study-mode matching reply carries the matched item's image as base64, as its camera frame reply does.
        /// </summary>
        [Fact]
        public void StudyModeMatchingReplyKeepsItsImage()
        {
            var reply = EvdaRen.TorriVia.Model.StudyModeMatchingReply.FromJson("{\"identifyID\":7,\"imgData\":\"AQID\"}");

            Assert.Equal(7, reply.IdentifyID);
            Assert.Contains("\"imgData\":\"AQID\"", reply.ToJson());
        }

        /// <summary>
        /// The client's own rules: detection off answers "-1" without asking the engine; an unknown engine type is
        /// refused and the connected one stays; clearing all needs an engine that supports it.
        /// </summary>
        [Fact]
        public void ClientRulesBeforeTheEngine()
        {
            using (StartEngine("2"))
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
