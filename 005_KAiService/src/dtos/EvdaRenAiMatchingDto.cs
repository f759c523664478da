using System.Collections.Generic;
using Newtonsoft.Json;


namespace K.AiService.dtos
{
    /// <summary>
    /// 由由AI匹配
    /// </summary>
    public class EvdaRenAiMatchingDto
    {
        /// <summary>
        /// Match request parameters. Integer flags are sent as the device expects them.
        /// </summary>
        [JsonProperty("maxNum")]
        public int MaxNum { get; set; }

        [JsonProperty("weight")]
        public int Weight { get; set; }

        [JsonProperty("stable")]
        public int Stable { get; set; }

        [JsonProperty("matchType")]
        public int MatchType { get; set; }

        [JsonProperty("mode")]
        public int Mode { get; set; }

        [JsonProperty("batchID")]
        public string BatchId { get; set; }
    }

    /// <summary>
    /// 匹配请求结果
    /// </summary>
    public class EvdaRenAiMatchingResultDto
    {
        /// <summary>
        /// Echoes the request that produced the result.
        /// </summary>
        [JsonProperty("aiMatchingRequest")]
        public EvdaRenAiMatchingRequestDto AiMatchingRequest { get; set; }

        /// <summary>
        /// Index of the match. IdentifyId is later passed to EvdaRenAiMarkDto when marking.
        /// </summary>
        [JsonProperty("matchIndex")]
        public int MatchIndex { get; set; }

        [JsonProperty("identifyID")]
        public string IdentifyId { get; set; }

        [JsonProperty("pluList")]
        public List<EvdaRenAiMatchingPlu> PluList { get; set; }
    }


    /// <summary>
    /// Same fields as EvdaRenAiMatchingDto, kept as a separate type for the echoed request.
    /// </summary>
    public class EvdaRenAiMatchingRequestDto
    {
        [JsonProperty("maxNum")]
        public int MaxNum { get; set; }

        [JsonProperty("weight")]
        public int Weight { get; set; }

        [JsonProperty("stable")]
        public int Stable { get; set; }

        [JsonProperty("matchType")]
        public int MatchType { get; set; }

        [JsonProperty("mode")]
        public int Mode { get; set; }

        [JsonProperty("batchID")]
        public string BatchId { get; set; }
    }


    /// <summary>
    /// Code and name of a candidate product.
    /// </summary>
    public class EvdaRenAiMatchingPlu
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
