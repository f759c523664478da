/*
 * Maps the JSON of another recognition device to C# types through the snake_case and lowercase
 * keys in the Newtonsoft attributes. It covers device identity and version strings, the calibrated
 * recognition rectangle, a tray image as Base64 text, a recognized item with its score, a feedback
 * id and name, and an exported file name.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 佰伦斯设备信息
    /// </summary>
    public class BaiLunSiDeviceInfoDto
    {
        [JsonProperty("sn_code")]
        public string SnCode { get; set; }

        [JsonProperty("branch_no")]
        public string BranchNo { get; set; }

        [JsonProperty("branch_name")]
        public string BranchName { get; set; }

        [JsonProperty("firmware_version")]
        public string FirmwareVersion { get; set; }

        [JsonProperty("sdk_version")]
        public string SdkVersion { get; set; }

        [JsonProperty("engine_version")]
        public string EngineVersion { get; set; }

        [JsonProperty("sync_version")]
        public string SyncVersion { get; set; }

        [JsonProperty("device_type")]
        public string DeviceType { get; set; }
    }

    /// <summary>
    /// 佰伦斯识别区域（设备像素）
    /// </summary>
    public class BaiLunSiGetCalibDataDto
    {
        [JsonProperty("left")]
        public int Left { get; set; }

        [JsonProperty("top")]
        public int Top { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }
    }

    /// <summary>
    /// 佰伦斯秤盘图片（Base64）
    /// </summary>
    public class BaiLunSiGetImageDto
    {
        /// <summary>
        /// Decode with Convert.FromBase64String to get the image bytes; the value is null when the
        /// reply has no image key.
        /// </summary>
        [JsonProperty("image")]
        public string Image { get; set; }
    }

    /// <summary>
    /// 佰伦斯识别结果
    /// </summary>
    public class BaiLunSiGetResultDataDto
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("score")]
        public double Score { get; set; }
    }

    /// <summary>
    /// 佰伦斯识别反馈
    /// </summary>
    public class BaiLunSiFeedBackDto
    {
        /// <summary>
        /// Uses the same id and name keys as a recognition result, so a result's Id and Name can be
        /// copied straight in.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// 佰伦斯导出结果
    /// </summary>
    public class BaiLunSiExportDto
    {
        [JsonProperty("filename")]
        public string Filename { get; set; }
    }
}
