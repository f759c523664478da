/*
 * Holds a skuList of code-and-name items for deleting learned data. The constructor starts the
 * list empty, so a new instance serializes it as [] instead of null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class LiuXiaoXiangDeleteData
    {
        public LiuXiaoXiangDeleteData()
        {
            this.SkuList = new List<DeleteEntity>();
        }


        [JsonProperty("skuList")]
        public List<DeleteEntity> SkuList { get; set; }
    }

    public class DeleteEntity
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
