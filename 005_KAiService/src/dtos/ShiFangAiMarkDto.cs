/*
 * Mark command: a cmd number, a requestId string and, under the key data, the code and name of the
 * chosen item.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 视方AI商品标注
    /// </summary>
    public class ShiFangAiMarkDto
    {

        [JsonProperty("cmd")]
        public int Cmd { get; set; }

        [JsonProperty("requestId")]
        public string RequestId { get; set; }

        [JsonProperty("data")]
        public ShiFangAiMatchingPlu Plu { set; get; }
    }
}
