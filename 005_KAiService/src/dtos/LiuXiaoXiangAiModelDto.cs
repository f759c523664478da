/*
 * Maps a JSON reply whose data block holds a list of models and a single model, each with a code
 * and name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    public class LiuXiaoXiangAiModelDto
    {
        [JsonProperty("data")]
        public LiuXiaoXiangAiModelData Data { get; set; }
    }

    public class LiuXiaoXiangAiModelData
    {
        [JsonProperty("modelList")]
        public List<AIModel> ModelList { get; set; }

        /// <summary>
        /// Nothing here links model to any entry of modelList.
        /// </summary>
        [JsonProperty("model")]
        public AIModel Model { get; set; }
    }

    public class AIModel
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
