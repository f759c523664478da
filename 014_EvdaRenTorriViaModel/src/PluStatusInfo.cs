/*
 * Records one PLU together with sale and lock flags and an image URL, and converts it to and from
 * JSON. It is used as a list element in the sync and status-update requests and inside match
 * results.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// PLU 状态信息
    /// </summary>
    public class PluStatusInfo
    {
        /// <summary>
        /// PLU 信息
        /// </summary>
        [Newtonsoft.Json.JsonProperty("plu", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PluInfo Plu { get; set; }

        /// <summary>
        /// PLU 是否在售
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isSale", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsSale { get; set; }

        /// <summary>
        /// PLU 是否被锁定，被锁定就不参与到算法中进行计算
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isLock", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsLock { get; set; }

        /// <summary>
        /// 将此参数返回，方便客户端做 PLU 图像展示
        /// </summary>
        [Newtonsoft.Json.JsonProperty("imageUrl", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ImageUrl { get; set; }

        /// <summary>
        /// For example, Plu null, IsSale true, IsLock false and ImageUrl null give
        /// {"isSale":true,"isLock":false}. The two bools are always written, and the null reference
        /// fields are dropped.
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

        public static PluStatusInfo FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluStatusInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
}
