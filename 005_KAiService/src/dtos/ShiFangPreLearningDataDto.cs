/*
 * Pre-learning command: a cmd number, a reset flag and a data list of name-and-code items. The
 * constructor creates the list empty, so it serializes as [] when nothing is added.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class ShiFangPreLearningDataDto
    {
        public ShiFangPreLearningDataDto()
        {
            this.Data = new List<PreLearningData>();
        }

        [JsonProperty("cmd")]
        public int Cmd { get; set; }

        [JsonProperty("reset")]
        public bool Reset { get; set; }

        [JsonProperty("data")]
        public List<PreLearningData> Data { get; set; }
    }

    public class PreLearningData
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
