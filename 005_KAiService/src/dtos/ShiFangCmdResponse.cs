/*
 * Generic plugin command reply: test IsSuccess first, then read the typed payload from the
 * lowercase data property, or ErrCode and ErrMsg when IsSuccess is false.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 食方插件指令返回
    /// </summary>
    public class ShiFangCmdResponse<T>
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("errCode")]
        public int ErrCode { get; set; }

        [JsonProperty("errMsg")]
        public string ErrMsg { get; set; }

        [JsonProperty("data")]
        public T data { get; set; }
    }
}
