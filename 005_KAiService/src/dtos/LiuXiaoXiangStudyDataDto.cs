/*
 * Holds learning data bytes together with header-style keys (X-SQN-Mode, Content-Type,
 * Content-Length, Content-MD5), all typed as strings.
 */
using System;
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 学习
    /// </summary>
    public class LiuXiaoXiangStudyDataDto
    {
        [JsonProperty("X-SQN-Mode")]
        public String Mode { get; set; }

        [JsonProperty("Content-Type")]
        public String Type { get; set; }

        [JsonProperty("Content-Length")]
        public String Length { get; set; }

        [JsonProperty("Content-MD5")]
        public String ContentMD5 { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes a byte array as a base64 string and reads it back the same way.
        /// </summary>
        [JsonProperty("datas")]
        public Byte[] Datas { get; set; }
      
    }
}
