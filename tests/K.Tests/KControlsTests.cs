/*
 * Tests two K.Controls helpers against real resources. KControlsTests writes and reads appSettings
 * through ConfigHelper. It then reopens the file at ConfigHelper.exeConfigFilePath with
 * ConfigurationManager to show that each write reached disk; each test uses a fresh GUID key so
 * runs do not collide in the persistent file. WeightHelperTests drives WeightHelper with a fake
 * IAiService and a real EventAggregator. AddWeight records a reading with a stable flag,
 * HandleAiWeight decides whether to run AutoDetect, and the outcomes are collected from
 * AiResultEvent and AiWeightStableEvent.
 */
using J.Core.Events;
using K.Controls.Controls.Helper;
using K.Core.Events;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Xunit;

namespace K.Tests
{
    /// <summary>
    /// K.Controls: ConfigHelper over the program's settings file (the running program's exe.config).
    /// </summary>
    public class KControlsTests
    {
        /// <summary>
        /// Reads a key straight from the file, not through ConfigHelper.
        /// </summary>
        private static string ReadFromFile(string key)
        {
            // Opening the mapped file directly bypasses ConfigHelper, so a match proves the value
            // is in the file itself.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = ConfigHelper.exeConfigFilePath };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            // Through ?., a missing key yields null here, whereas ConfigHelper.ReadValue gives an
            // empty string.
            return config.AppSettings.Settings[key]?.Value;
        }

        [Fact]
        public void WriteValue_IsReadBackAndLandsInTheSettingsFile()
        {
            // A GUID suffix makes the key unique, since the settings file keeps keys from earlier
            // runs.
            var key = "KControlsTest_" + Guid.NewGuid().ToString("N");

            ConfigHelper.WriteValue(key, "20001");

            Assert.Equal("20001", ConfigHelper.ReadValue(key));
            Assert.True(File.Exists(ConfigHelper.exeConfigFilePath));
            Assert.Equal("20001", ReadFromFile(key));
        }

        [Fact]
        public void WriteValue_OnAnExistingKey_ReplacesTheValue()
        {
            var key = "KControlsTest_" + Guid.NewGuid().ToString("N");
            ConfigHelper.WriteValue(key, "zh");

            // The second write to the same key wins when the key is read back.
            ConfigHelper.WriteValue(key, "en");

            Assert.Equal("en", ConfigHelper.ReadValue(key));
        }

        [Fact]
        public void ReadValue_OfAMissingKey_IsEmpty()
        {
            // A missing key reads as string.Empty, not null.
            Assert.Equal(string.Empty, ConfigHelper.ReadValue("KControlsTest_missing_" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void CopyConfigFile_BacksUpTheSettingsFile_AndRefusesAMissingSource()
        {
            var key = "KControlsTest_" + Guid.NewGuid().ToString("N");
            ConfigHelper.WriteValue(key, "1");
            var dir = Path.Combine(Path.GetTempPath(), "kcontrols-" + Guid.NewGuid().ToString("N"));
            // The Backup subfolder does not exist yet, so a true result shows that CopyConfigFile
            // creates the missing directories.
            var backup = Path.Combine(dir, "Backup", "app.config");
            try
            {
                Assert.True(ConfigHelper.CopyConfigFile(ConfigHelper.exeConfigFilePath, backup));
                // The fresh key appears in the copy, so the copy reflects the file's current
                // contents.
                Assert.Contains(key, File.ReadAllText(backup));

                // A missing source returns false instead of throwing, and no target file is
                // written.
                Assert.False(ConfigHelper.CopyConfigFile(Path.Combine(dir, "none.config"), Path.Combine(dir, "copy.config")));
                Assert.False(File.Exists(Path.Combine(dir, "copy.config")));
            }
            finally
            {
                if (Directory.Exists(dir))
                {
                    // A recursive delete also removes the Backup folder that the copy created.
                    Directory.Delete(dir, true);
                }
            }
        }
    }

    /// <summary>
    /// K.Controls: WeightHelper, which starts one AI recognition when the scale settles on a new weight.
    /// </summary>
    public class WeightHelperTests
    {
        /// <summary>
        /// AI service that counts recognitions and answers with fixed goods.
        /// </summary>
        private class CountingAiService : IAiService
        {
            /// <summary>
            /// Counts AutoDetect calls, including the ones that throw.
            /// </summary>
            public int Detections;
            /// <summary>
            /// IsAiPending reports this value, so a test can set it to act as a recognition already
            /// in progress.
            /// </summary>
            public bool Pending;
            /// <summary>
            /// When set, AutoDetect counts the call and then throws. This checks that WeightHelper
            /// releases the pending flag after a failure.
            /// </summary>
            public bool Fail;
            /// <summary>
            /// Records every SetAiPending argument in order, so a test can see the flag set and
            /// then released.
            /// </summary>
            public List<bool> PendingSets = new List<bool>();

            /// <summary>
            /// Handlers can be attached, but they are discarded and never fire.
            /// </summary>
            public event Action<string> OnStepChanged { add { } remove { } }
            public bool IsOpenAi() => true;
            public void SetAiPending(bool isPending) { Pending = isPending; PendingSets.Add(isPending); }
            public bool IsAiPending() => Pending;
            public AutoDetectDataDto AutoDetect()
            {
                Detections++;
                if (Fail) throw new InvalidOperationException("engine down");
                // Fixed answer: code "0" with item ids A01 and A02, which the tests expect in the
                // published AiResultData.
                return new AutoDetectDataDto { Code = "0", Items = new List<AutoDetectItem> { new AutoDetectItem { Id = "A01" }, new AutoDetectItem { Id = "A02" } } };
            }
            public void AddSessions(List<string> ids) { }
            public List<AiType> GetAiTypes() => null;
            public void SwitchAi(bool isOpenAi) { }
            public void Connect(string type) { }
            public void Init() { }
            public void SetCamera(int cameraIndex) { }
            public void InitPos(InitPOSDto dto) { }
            public ScaleBitmapDto GetScaleBitmap() => null;
            public ScaleSettingDto GetScaleSetting() => null;
            public void SaveScaleSetting(ScaleSettingDto dto) { }
            public void SetFeedBack(SetFeedBackDto dto) { }
            public void UnBindPos(UnBindPosDto dto) { }
            public DeviceInfoDto GetDeviceInfo() => null;
            public string GetScaleType() => null;
            public AiType CurrentAiType() => null;
            public void Trial() { }
            public void OpenScaleSetting() { }
            public LearningOperateDto DeleteOrClearData(DeleteDto dto) => null;
            public LearningOperateDto ExportLearningData() => null;
            public LearningOperateDto ImportLearningData(string file) => null;
            public void AiManage() { }
            public string DownLoadCopyAndZip(string path, string targetPath = "", bool isPicture = false) => null;
            public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback) => null;
            public void PreLearning(List<AiItem> aiItems) { }
            public void Close() { }
            public void SwitchAiAmountShow(bool isShow) { }
            public bool IsAiAmountShow() => false;
            public void ChangeMode(AiModelDto mode) { }
            public AiModelListDto GetModeList() => null;
        }

        /// <summary>
        /// xUnit creates a new instance of the class per test, so each test gets its own fake,
        /// aggregator and lists.
        /// </summary>
        private readonly CountingAiService ai = new CountingAiService();
        private readonly EventAggregator events = new EventAggregator();
        private readonly List<AiResultData> results = new List<AiResultData>();
        private readonly List<decimal> stableWeights = new List<decimal>();
        private readonly WeightHelper helper;

        public WeightHelperTests()
        {
            // Collects everything WeightHelper publishes, so tests can assert on it.
            events.GetEvent<AiResultEvent>().Subscribe(results.Add);
            events.GetEvent<AiWeightStableEvent>().Subscribe(x => stableWeights.Add(x.Weight));
            // The third constructor argument is null, and these tests run without it.
            helper = new WeightHelper(ai, events, null);
        }

        [Fact]
        public void ASettledNewWeight_IsRecognisedOnce_AndItsGoodsPublished()
        {
            helper.AddWeight(0.512m, true);
            // The second call sees the same settled weight and starts no new recognition, so
            // Detections stays at 1.
            helper.HandleAiWeight();
            helper.HandleAiWeight();

            Assert.Equal(1, ai.Detections);
            var result = Assert.Single(results);
            Assert.Equal("0", result.Code);
            Assert.Equal(new[] { "A01", "A02" }, result.Items);
            Assert.Equal(0.512m, result.Weight);
            // The stable-weight event carries the settled weight once.
            Assert.Equal(new[] { 0.512m }, stableWeights);
            Assert.False(ai.Pending);
        }

        [Fact]
        public void MovingWeight_OrARecognitionInProgress_StartsNone()
        {
            // A reading that is not stable makes HandleAiWeight skip recognition.
            helper.AddWeight(0.3m, false);
            helper.HandleAiWeight();
            Assert.Equal(0, ai.Detections);

            // With a recognition marked as running, even a settled weight starts none.
            ai.Pending = true;
            helper.AddWeight(0.3m, true);
            helper.HandleAiWeight();
            Assert.Equal(0, ai.Detections);
            Assert.Empty(results);
        }

        [Fact]
        public void GoodsTakenOff_ClearTheResult_AndAFailedRecognitionReleasesThePendingFlag()
        {
            ai.Fail = true;
            helper.AddWeight(1.2m, true);
            helper.HandleAiWeight();
            Assert.Equal(1, ai.Detections);
            Assert.Empty(results);
            // The flag is set to true before AutoDetect and to false after it throws, so later
            // weights are not blocked.
            Assert.Equal(new[] { true, false }, ai.PendingSets);

            // A settled zero weight publishes a result with code "0" and no items, which clears
            // the previous goods.
            helper.AddWeight(0m, true);
            helper.HandleAiWeight();
            var cleared = Assert.Single(results);
            Assert.Equal("0", cleared.Code);
            Assert.Empty(cleared.Items);
        }
    }
}
