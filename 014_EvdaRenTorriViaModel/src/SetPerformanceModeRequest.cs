/*
 * Wraps a performance mode value for sending, with JSON conversion in both directions.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class SetPerformanceModeRequest
    {
        /// <summary>
        /// Because an enum is never null, "mode" is always written. An unset request therefore
        /// still sends the enum's zero value.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PerformanceModeType Mode { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static SetPerformanceModeRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SetPerformanceModeRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
