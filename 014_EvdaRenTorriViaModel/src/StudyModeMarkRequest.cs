/*
 * Combines a PLU sale line, a list of identify IDs, a list of image strings and a PLU into one
 * upload request, convertible to and from JSON.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 上传PLU学习图片请求
    /// </summary>
    public class StudyModeMarkRequest
    {
        [Newtonsoft.Json.JsonPropertyAttribute("pluSaleInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PluSaleInfo PluSaleInfo { get; set; }
        
        /// <summary>
        /// Nothing in this class ties the number of IDs to the number of ImgList entries. The
        /// elements are 64-bit longs, and a JSON number outside that range makes FromJson raise an
        /// exception.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("identifyIDList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<long> IdentifyIDList { get; set; }

        /// <summary>
        /// 对应外部识别的图片列表
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("imgList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<string> ImgList { get; set; }
        
        /// <summary>
        /// PluSaleInfo and Plu are nested objects, each dropped when null. A request with only
        /// IdentifyIDList set therefore writes just that one key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("plu", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PluInfo Plu { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static StudyModeMarkRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<StudyModeMarkRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
