/*
 * Speaks text aloud through the SpeechLib SpVoice COM object, which is held in one lazily created
 * shared instance.
 */
using SpeechLib;
using System;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    /// <summary>
    /// 语音助手
    /// </summary>
    public class SpVoiceHelper
    {
        private static SpVoiceHelper instance;
        private SpVoice voice;

        private SpVoiceHelper()
        {
            try
            {
                // Any failure while creating or configuring the voice is swallowed. That leaves
                // voice null, and later SpeechTxt calls then do nothing.
                voice = new SpVoiceClass();//系统自带语音接口类SpVoiceClass   
                voice.Rate = 1;
                voice.Volume = 70;
                // Rate 1 and volume 70 are on SAPI's -10 to 10 and 0 to 100 scales. The first
                // installed voice is selected.
                voice.Voice = voice.GetVoices().Item(0);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 发音
        /// </summary>
        /// <param name="str"></param>
        public void SpeechTxt(string str)
        {
            // Speech runs on a pool task, so the caller returns before speaking finishes. Errors
            // from Speak are swallowed.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    voice?.Speak(str);
                }
                catch (Exception)
                {
                }
            });
        }

        public static SpVoiceHelper Instance
        {
            get
            {
                try
                {
                    // The instance is created on first access only.
                    if (instance == null)
                    {
                        instance = new SpVoiceHelper();
                    }
                    return instance;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

    }
}
