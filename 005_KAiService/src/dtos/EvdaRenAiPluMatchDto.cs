/*
 * JSON input for a plu match request, as a list of code-and-name items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由匹配入参
    /// </summary>
    public class EvdaRenAiPluMatchDto
    {
        public EvdaRenAiPluMatchDto()
        {
            // Because the list starts empty, callers can Add at once, and it serializes as []
            // instead of null.
            this.PluList = new List<AiPlu>();
        }

        [JsonProperty("pluList")]
        public List<AiPlu> PluList { get; set; }
    }

    public class AiPlu
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
