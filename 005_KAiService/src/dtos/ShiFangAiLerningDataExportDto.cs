/*
 * Pairs a cmd number with an output directory string for exporting learning data.
 */
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    public class ShiFangAiLerningDataExportDto
    {
        [JsonProperty("cmd")]
        public int cmd { set; get; }

        [JsonProperty("outputDir")]
        public string outputDir { set; get; }
    }
}
