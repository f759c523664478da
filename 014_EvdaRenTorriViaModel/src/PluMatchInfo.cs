/*
 * Pairs a PLU status record with a list of icon strings, forming one entry of a match reply, and
 * converts it to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class PluMatchInfo
    {
        /// <summary>
        /// This is a nested object. When it is null the key is omitted; on read, a JSON null is
        /// skipped, so the property keeps its default of null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("pluStatusInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PluStatusInfo PluStatusInfo { get; set; }
        
        /// <summary>
        /// 包含 PLU 此 Code 的图标列表
        /// 当 iconList = null ，需要做开启 “免Code智能识别” 操作
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("iconList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<string> IconList { get; set; }

        /// <summary>
        /// ToString delegates to the virtual ToJson, so overriding ToJson in a subclass also
        /// changes what ToString prints.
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

        public static PluMatchInfo FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluMatchInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
}
