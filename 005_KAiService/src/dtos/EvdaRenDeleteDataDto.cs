/*
 * Input for deleting learned data, as a pluList of code-and-name items. The constructor pre-fills
 * the list with an empty one.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由删除学习数据入参
    /// </summary>
    public class EvdaRenDeleteDataDto
    {
        public EvdaRenDeleteDataDto()
        {
            this.PluList = new List<EvdaRenDeleteData>();
        }

        /// <summary>
        /// When a body without pluList is deserialized, the constructor's empty list stays in
        /// place, because only keys present in the JSON are assigned.
        /// </summary>
        [JsonProperty("pluList")]
        public List<EvdaRenDeleteData> PluList { get; set; }
    }


    /// <summary>
    /// 商品信息
    /// </summary>
    public class EvdaRenDeleteData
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
