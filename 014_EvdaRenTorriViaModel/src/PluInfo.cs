/*
 * Holds a PLU code and name and converts them to and from JSON. It is nested inside the match,
 * removal and status types shown here.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// PLU 信息
    /// </summary>
    public class PluInfo
    {
        /// <summary>
        /// PLU Code
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("code", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        /// <summary>
        /// PLU 名称
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// ToString returns the JSON form. For example, an instance with Code "A1" and Name null
        /// prints as {"code":"A1"}, because the null name is dropped.
        /// </summary>
        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static PluInfo FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
}
