/*
 * Carries learning data as a string, plus strings keyed studyDataMd5 and timestamp.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由AI学习
    /// </summary>
    public class EvdaRenStudyDataDto
    {
        [JsonProperty("studyData")]
        public string StudyData { get; set; }

        [JsonProperty("studyDataMd5")]
        public string StudyDataMd5 { get; set; }

        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }
    }
}
