/*
 * Maps the JSON result of a plu match. Each resultList entry pairs a pluStatusInfo block with a
 * list of icon strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由AI标注匹配结果
    /// </summary>
    public class EvdaRenAiPluMatchResultDto
    {
        [JsonProperty("resultList")]
        public List<AiResult> ResultList { get; set; }
    }

    public class AiResult
    {
        [JsonProperty("pluStatusInfo")]
        public PluStatusInfo PluStatusInfo { get; set; }

        [JsonProperty("iconList")]
        public List<String> IconList { get; set; }
    }

    public class PluStatusInfo
    {
        /// <summary>
        /// This reuses AiPlu from the match input, so the code and name keys match those of the
        /// request.
        /// </summary>
        [JsonProperty("plu")]
        public AiPlu Plu { get; set; }

        [JsonProperty("isSale")]
        public Boolean IsSale { get; set; }

        [JsonProperty("isLock")]
        public Boolean IsLock { get; set; }

        /// <summary>
        /// Price, image URL, tare weight and expand are typed as strings, so callers must parse any
        /// numbers themselves.
        /// </summary>
        [JsonProperty("price")]
        public String Price { get; set; }

        [JsonProperty("imageUrl")]
        public String ImageUrl { get; set; }

        [JsonProperty("tareWeight")]
        public String TareWeight { get; set; }

        [JsonProperty("expand")]
        public String Expand { get; set; }
    }
}
