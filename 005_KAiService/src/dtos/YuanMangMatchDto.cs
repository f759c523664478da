/*
 * Carries a single path string under the JSON key path.
 */
using System;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    internal class YuanMangMatchDto
    {
        [JsonProperty("path")]
        public String Path { get; set; }
    }
}
