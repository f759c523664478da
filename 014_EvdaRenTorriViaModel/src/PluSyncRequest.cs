/*
 * Sends a set of PLU status records together with a demo flag, with JSON conversion in both
 * directions.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class PluSyncRequest
    {
        /// <summary>
        /// PLU 集合
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("pluList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<PluStatusInfo> PluList { get; set; }

        /// <summary>
        /// 是否是演示模式的PLU集合
        /// 设备有两种账号，正式又沙盒，沙盒设备需盯此参数
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("isDemo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsDemo { get; set; }

        /// <summary>
        /// With PluList null and IsDemo false, ToString yields {"isDemo":false}: the list key is
        /// dropped, but the bool is always present.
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

        public static PluSyncRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluSyncRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
