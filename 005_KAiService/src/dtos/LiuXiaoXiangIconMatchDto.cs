using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 图标匹配入参信息
    /// </summary>
    public class LiuXiaoXiangIconMatchDto
    {
        /// <summary>
        /// Starts with an empty list, so callers can Add without a null check and an unfilled
        /// request sends [].
        /// </summary>
        public LiuXiaoXiangIconMatchDto()
        {
            this.SkuList = new List<SkuInfo>();
        }

        /// <summary>
        /// 商品集合
        /// </summary>
        [JsonProperty("skuList")]
        public List<SkuInfo> SkuList { get; set; }
    }

    /// <summary>
    /// 商品信息
    /// </summary>
    public class SkuInfo
    {
        /// <summary>
        /// 编码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
