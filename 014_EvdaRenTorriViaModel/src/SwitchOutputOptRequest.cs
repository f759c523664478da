/*
 * Carries a single on/off flag in a request that converts to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 设备是否支持拾取标签打印（目前支持New3DC-PRO）
    /// </summary>
    public class SwitchOutputOptRequest
    {

        /// <summary>
        /// A bool cannot be null, so ToJson always emits either {"open":true} or {"open":false}.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("open", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool Open { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static SwitchOutputOptRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SwitchOutputOptRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
