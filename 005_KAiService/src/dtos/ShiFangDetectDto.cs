/*
 * Maps a detection hit. The JSON key code fills ProductCode, and confidence arrives as a string.
 */
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 视方识别商品
    /// </summary>
    public class ShiFangDetectDto
    {
        [JsonProperty("code")]
        public string ProductCode { get; set; }

        [JsonProperty("confidence")]
        public string Confidence { get; set; }
    }
}
