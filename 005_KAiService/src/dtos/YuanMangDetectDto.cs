/*
 * Internal mapping of a detection result to a product code and a session id string.
 */
using System;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    internal class YuanMangDetectDto
    {
        [JsonProperty("productcode")]
        public string ProductCode { get; set; }

        [JsonProperty("sessionId")]
        public String SessionId { get; set; }
    }
}
