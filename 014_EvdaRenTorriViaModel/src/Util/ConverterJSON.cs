using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EvdaRen.TorriVia.Util
{
    /// <summary>
    /// 读取设备回复时共用的 JSON 设置：日期按 "yyyy-MM-dd HH:mm:ss"，与各类 ToJson 写出的格式一致。
    /// </summary>
    public static class ConverterJSON
    {
        /// <summary>
        /// Ignore leaves a member at its initial value when the JSON value is null.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" } }
        };
    }
}
