/*
 * Pairs a cmd number with a file string that names the learning data to import.
 */
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 视方AI学习数据导入
    /// </summary>
    public class ShiFangAiLerningDataImportDto
    {
        [JsonProperty("cmd")]
        public int cmd { set; get; }

        [JsonProperty("file")]
        public string file { set; get; }
    }
}
