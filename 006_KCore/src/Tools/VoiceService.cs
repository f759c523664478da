/*
 * Plays voice prompts from wav files named after VoiceEnum members in a voice folder and has
 * SpVoiceHelper read out amounts. Launch turns output on only when the folder holds at least one
 * wav file. Each Speaking call runs on its own task and returns at once. Play takes a shared lock,
 * so prompts play one at a time, and missing files or playback errors are skipped without notice.
 */
using K.Service;
using System;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    /// <summary>
    /// 语音播报服务：提示语播放 Voice 目录下以 VoiceEnum 命名的 wav 文件，金额由 SpVoiceHelper 朗读
    /// </summary>
    public class VoiceService : IVoiceService
    {
        /// <summary>
        /// 语音资源目录
        /// </summary>
        private readonly string _voicePath;

        /// <summary>
        /// 播放锁，保证提示语依次播放
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// This stays false until Launch succeeds, and while it is false both Speaking overloads do
        /// nothing.
        /// </summary>
        private bool _isLaunch;

        public VoiceService() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Voice"))
        {
        }

        /// <summary>
        /// 指定语音资源目录
        /// </summary>
        /// <param name="voicePath">语音资源目录</param>
        public VoiceService(string voicePath)
        {
            _voicePath = voicePath;
        }

        /// <summary>
        /// 支付方式名称转语音类型，无法识别时为 Empty
        /// </summary>
        public VoiceEnum ToEnum(string type)
        {
            // Case is ignored. There is no IsDefined check, so a numeric string parses to that
            // number even when no member has it.
            if (!string.IsNullOrWhiteSpace(type) && Enum.TryParse(type.Trim(), true, out VoiceEnum voice))
                return voice;
            return VoiceEnum.Empty;
        }

        /// <summary>
        /// 启用语音，语音资源不存在时不启用
        /// </summary>
        /// <param name="isLaunch">是否启用</param>
        public void Launch(bool isLaunch)
        {
            // Check runs only when isLaunch is true, and only at this moment; files removed later
            // are handled by the existence test in Play.
            _isLaunch = isLaunch && Check();
        }

        /// <summary>
        /// 检查语音资源是否存在
        /// </summary>
        public bool Check()
        {
            return Directory.Exists(_voicePath) && Directory.EnumerateFiles(_voicePath, "*.wav").Any();
        }

        public bool IsLaunch()
        {
            return _isLaunch;
        }

        /// <summary>
        /// 播放提示语
        /// </summary>
        public void Speaking(VoiceEnum voice)
        {
            if (!_isLaunch || voice == VoiceEnum.Empty) return;
            // Fire-and-forget: the task is not awaited, and the lock in Play is what keeps
            // overlapping calls from sounding together.
            Task.Factory.StartNew(() => Play(voice));
        }

        /// <summary>
        /// 播放支付方式提示语后朗读金额
        /// </summary>
        /// <param name="amount">金额</param>
        /// <param name="paymentMethods">支付方式</param>
        public void Speaking(string amount, VoiceEnum paymentMethods)
        {
            if (!_isLaunch) return;
            Task.Factory.StartNew(() =>
            {
                // Empty is not filtered here, so it plays only if a matching wav file exists.
                Play(paymentMethods);
                // The amount is spoken after the prompt finishes, since Play blocks. A null
                // Instance skips the speech, and the speech does not take _lock.
                if (!string.IsNullOrWhiteSpace(amount))
                    SpVoiceHelper.Instance?.SpeechTxt($"{amount}元");
            });
        }

        /// <summary>
        /// 同步播放一个提示语文件，文件不存在或无法播放时跳过
        /// </summary>
        private void Play(VoiceEnum voice)
        {
            // The file name is the member name plus ".wav"; a member named X maps to X.wav in
            // _voicePath.
            var file = Path.Combine(_voicePath, voice + ".wav");
            // A missing file returns before the lock, so it never waits behind another prompt.
            if (!File.Exists(file)) return;
            lock (_lock)
            {
                try
                {
                    using (var player = new SoundPlayer(file))
                    {
                        // PlaySync holds the lock until the sound ends, and that is what makes
                        // other prompts wait.
                        player.PlaySync();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
