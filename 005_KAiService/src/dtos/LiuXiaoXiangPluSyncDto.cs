/*
 * Goods list for a device sync, as code-and-name items under skuList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 设备同步
    /// </summary>
    public class LiuXiaoXiangPluSyncDto
    {
        [JsonProperty("skuList")]
        public List<SkuInfo> SkuList { get; set; }
    }
}
