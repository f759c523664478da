// Stand-in for the SAPI COM interop SpeechLib: no speech engine here, so Speak says nothing.
namespace SpeechLib
{
    /// <summary>
    /// 语音对象（SAPI SpVoice）
    /// </summary>
    public interface SpVoice
    {
        int Rate { get; set; }
        int Volume { get; set; }
        SpObjectToken Voice { get; set; }
        ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "");
        int Speak(string Text, int Flags = 0);
    }

    /// <summary>
    /// 一个语音（发音人）
    /// </summary>
    public class SpObjectToken
    {
        public string Id { get; set; }
    }

    /// <summary>
    /// 已安装的语音列表
    /// </summary>
    public interface ISpeechObjectTokens
    {
        int Count { get; }
        SpObjectToken Item(int Index);
    }

    public class SpVoiceClass : SpVoice
    {
        private class Tokens : ISpeechObjectTokens
        {
            public int Count => 1;

            /// <summary>
            /// Index is ignored here, unlike SAPI, which gives the voice at that position.
            /// </summary>
            public SpObjectToken Item(int Index)
            {
                return new SpObjectToken { Id = "stand-in" };
            }
        }

        public int Rate { get; set; }
        public int Volume { get; set; } = 100;
        public SpObjectToken Voice { get; set; }

        /// <summary>
        /// Both attribute filters are ignored, and one token is returned whatever is installed;
        /// SAPI returns the installed voices that match them.
        /// </summary>
        public ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "")
        {
            return new Tokens();
        }

        /// <summary>
        /// 没有语音引擎，不发声，返回 0
        /// </summary>
        public int Speak(string Text, int Flags = 0)
        {
            return 0;
        }
    }
}
