/*
 * Sends a list of PluInfo entries to be matched; ToJson writes it to JSON and FromJson parses it
 * back.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class PluMatchRequest
    {

        /// <summary>
        /// Each element is serialized with PluInfo's own attributes. A null Name inside one entry
        /// therefore drops only that entry's "name" key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("pluList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<PluInfo> PluList { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static PluMatchRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluMatchRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
