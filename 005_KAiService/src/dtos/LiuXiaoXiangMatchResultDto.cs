/*
 * Maps an icon match reply. Its data block holds a download URL prefix and a list that pairs each
 * goods item with its icon strings. The constructors pre-create the data block and the list, so a
 * new instance has no null children.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 图形匹配返回信息
    /// </summary>
    public class LiuXiaoXiangMatchResultDto
    {
        public LiuXiaoXiangMatchResultDto()
        {
            // With default settings, Newtonsoft.Json fills this existing MatchResult in place
            // rather than replacing it. If the reply has no data key, this empty block remains.
            this.Data = new MatchResult();
        }

        /// <summary>
        /// 匹配结果
        /// </summary>

        [JsonProperty("data")]
        public MatchResult Data { get; set; }
    }


    /// <summary>
    /// 匹配结果
    /// </summary>
    public class MatchResult
    {
        public MatchResult()
        {
            // If a reply omits skuIconList, this empty list is kept. If the reply includes it,
            // items are added to this same list.
            this.SkuIconList = new List<SkuIconInfo>();
        }

        /// <summary>
        /// 图标
        /// </summary>
        [JsonProperty("downloadUrlPrefix")]
        public string DownloadUrlPrefix { get; set; }

        /// <summary>
        /// 图标集合
        /// </summary>
        [JsonProperty("skuIconList")]
        public List<SkuIconInfo> SkuIconList { get; set; }
    }

    /// <summary>
    /// 图标信息
    /// </summary>
    public class SkuIconInfo
    {
        /// <summary>
        /// 商品信息
        /// </summary>
        [JsonProperty("sku")]
        public SkuInfo Sku { get; set; }

        /// <summary>
        /// 图标信息
        /// </summary>
        [JsonProperty("iconList")]
        public List<string> IconList { get; set; }
    }

}
