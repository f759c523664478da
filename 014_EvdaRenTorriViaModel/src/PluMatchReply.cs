/*
 * Carries a status and a list of per-PLU match results, each a PluMatchInfo, with JSON conversion
 * in both directions.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// PLU 匹配回复
    /// </summary>
    public class PluMatchReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// A null list omits "resultList" and an empty list writes []. A reply without the key
        /// reads back with ResultList null, so code that iterates it has to handle null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("resultList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<PluMatchInfo> ResultList { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static PluMatchReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluMatchReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
