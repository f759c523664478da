/*
 * Pairs a cmd number with the code of the item whose learning data is removed.
 */
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 视方AI学习数据删除
    /// </summary>
    public class ShiFangAiDeleteLerningDataDto
    {
        [JsonProperty("cmd")]
        public int cmd { set; get; }

        [JsonProperty("code")]
        public string code { set; get; }
    }
}
