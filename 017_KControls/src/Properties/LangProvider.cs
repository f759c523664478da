using System.Globalization;

namespace K.Controls.Properties
{
    /// <summary>
    /// 语言提供：设置 Culture 后 Lang 的文字随之切换
    /// </summary>
    public class LangProvider
    {
        /// <summary>
        /// 当前语言
        /// </summary>
        public static CultureInfo Culture
        {
            get => Lang.Culture;
            set => Lang.Culture = value;
        }
    }
}
