/*
 * Plays feedback: fixed system sounds for success, failure and alarm. Spoken prompts go through an
 * IVoiceService that is resolved from the container on first use. For the payment message, it
 * falls back to SpVoiceHelper text-to-speech. Failures from the voice service are caught, so a
 * missing or failing service only leaves the call silent.
 */
using J.Core.Ioc;
using K.Controls.Properties;
using K.Core.Tools;
using K.Service;
using System;
using System.Media;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 语音提示（单例，由容器创建）：提示语经语音服务播放，文字经系统语音播报，操作提示音用系统声音
    /// </summary>
    public class Speech
    {
        /// <summary>
        /// The container is kept so the voice service can be resolved on first use rather than in
        /// the constructor.
        /// </summary>
        private readonly IContainerExtension containerExtension;
        private IVoiceService voiceService;

        public Speech(IContainerExtension containerExtension)
        {
            this.containerExtension = containerExtension;
        }

        /// <summary>
        /// 语音服务，第一次用到时从容器取；没有注册时为空
        /// </summary>
        private IVoiceService VoiceService
        {
            get
            {
                // A failed or empty resolve leaves the field null, so the next access asks the
                // container again.
                if (voiceService == null)
                {
                    try
                    {
                        voiceService = containerExtension?.Resolve<IVoiceService>();
                    }
                    catch (Exception)
                    {
                    }
                }
                return voiceService;
            }
        }

        /// <summary>
        /// 播放一个语音服务的提示
        /// </summary>
        private void Speaking(VoiceEnum voice)
        {
            try
            {
                VoiceService?.Speaking(voice);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 操作成功提示音（加购成功等）
        /// </summary>
        public void SpeechSuccess()
        {
            SystemSounds.Asterisk.Play();
        }

        /// <summary>
        /// 操作失败提示音
        /// </summary>
        public void SpeechSound()
        {
            SystemSounds.Hand.Play();
        }

        /// <summary>
        /// 告警提示音（称台负载等）
        /// </summary>
        public void SpeechAlarm()
        {
            SystemSounds.Exclamation.Play();
        }

        /// <summary>
        /// 支付成功：语音服务已启用时播放其提示，否则用系统语音播报
        /// </summary>
        public void SpeechPaySuccess()
        {
            // IsLaunch must return true; a null service or a false result falls back to speaking
            // the localized text.
            if (VoiceService?.IsLaunch() == true)
            {
                Speaking(VoiceEnum.PaymentSuccess);
            }
            else
            {
                SpeechTxt(Lang.tip_pay_suc);
            }
        }

        /// <summary>
        /// 按类型播放提示（外卖推送的 voices）
        /// </summary>
        /// <param name="type">类型</param>
        public void SpeechType(string type)
        {
            if (string.IsNullOrEmpty(type) || VoiceService == null)
            {
                return;
            }
            try
            {
                // ToEnum turns the type text into a prompt; if it throws on an unknown type, the
                // exception is ignored.
                Speaking(VoiceService.ToEnum(type));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 播报文字
        /// </summary>
        /// <param name="txt">文字</param>
        public void SpeechTxt(string txt)
        {
            if (string.IsNullOrEmpty(txt))
            {
                return;
            }
            // Empty text was skipped above; if SpVoiceHelper has no instance, nothing is spoken.
            SpVoiceHelper.Instance?.SpeechTxt(txt);
        }
    }
}
