/*
 * License query reply: a message, a numeric state and the remaining days as an int.
 */
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 视方License查询
    /// </summary>
    public class ShiFangLicenseQueryDto
    {
        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("state")]
        public int State { get; set; }

        [JsonProperty("remainingDays")]
        public int RemainingDays { get; set; }
    }
}
