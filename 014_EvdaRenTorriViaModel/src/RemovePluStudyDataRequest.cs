/*
 * Lists the PLUs whose study data is to be removed, and converts that list to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 删除PLU学习识别数据(注：不能删除已下载到本地的数据。)
    /// </summary>
    public class RemovePluStudyDataRequest
    {
        /// <summary>
        /// The element type is the same as in PluMatchRequest. A null list gives {} while an empty
        /// list gives {"pluList":[]}, which are two different payloads.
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

        public static RemovePluStudyDataRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RemovePluStudyDataRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
