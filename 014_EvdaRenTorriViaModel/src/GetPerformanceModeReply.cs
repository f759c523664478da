/*
 * Models a reply holding a status and a performance mode value, written to JSON by ToJson and
 * parsed back by FromJson.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetPerformanceModeReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }
        
        /// <summary>
        /// An enum property is never null, so "mode" is always written; if the key is absent on
        /// read, the property holds the enum's zero value.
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

        public static GetPerformanceModeReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetPerformanceModeReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
