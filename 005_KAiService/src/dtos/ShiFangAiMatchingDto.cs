/*
 * Match command with a cmd number, a topK count and an img string. The file also holds small
 * code-and-name and name-and-imageurl shapes.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class ShiFangAiMatchingDto
    {
        [JsonProperty("cmd")]
        public int Cmd { get; set; }

        /// <summary>
        /// No bounds are applied here, so zero or negative values pass through unchanged.
        /// </summary>
        [JsonProperty("topK")]
        public int TopK { get; set; }

        [JsonProperty("img")]
        public string Img { get; set; }
    }

    public class ShiFangAiMatchingPlu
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

    public class ShiFangAiMatchImage
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("imageurl")]
        public string Imageurl { get; set; }
    }
}
