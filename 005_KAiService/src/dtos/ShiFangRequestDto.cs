/*
 * Generic reply envelope with cmd, status, message, requestId, file, img and typed data. It has no
 * Valid method, so callers must check status themselves.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class ShiFangRequestDto<T>
    {
        [JsonProperty("cmd")]
        public int Cmd { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("requestId")]
        public string RequestID { get; set; }

        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("img")]
        public string Img { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }
    }
}
