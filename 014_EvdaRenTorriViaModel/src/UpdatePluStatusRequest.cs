/*
 * Sends a list of PLU status records to update, converting it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class UpdatePluStatusRequest
    {
        /// <summary>
        /// PLU 状态信息集合
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("pluStatusList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<PluStatusInfo> PluStatusList { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        /// <summary>
        /// The elements are read as PluStatusInfo objects with the same shared settings. Any entry
        /// missing "isSale" or "isLock" therefore reads back with that flag set to false.
        /// </summary>
        public static UpdatePluStatusRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UpdatePluStatusRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
