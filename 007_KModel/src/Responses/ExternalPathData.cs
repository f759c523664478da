/*
 * Newtonsoft.Json attributes bind the JSON keys file_path and version to FilePath and FileVersion,
 * whatever the properties are named.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    public class ExternalPathData
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        [JsonProperty("file_path")]
        public string FilePath { get; set; }

        /// <summary>
        /// 文件版本
        /// </summary>
        [JsonProperty("version")]
        public string FileVersion { get; set; }
    }
}
