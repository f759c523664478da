using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 设备信息DTO
    /// </summary>
    public class EvdaRenDeviceInfo
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("deviceSn")]
        public string DeviceSn { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        [JsonProperty("shopCode")]
        public string ShopCode { get; set; }

        /// <summary>
        /// 激活信息
        /// </summary>
        [JsonProperty("activateInfo")]
        public EvdaRenDeviceActivateInfo ActivateInfo { get; set; }

        /// <summary>
        /// 过期日期
        /// </summary>
        [JsonProperty("activateExpireDate")]
        public string ActivateExpireDate { get; set; }
    }

    /// <summary>
    /// 设备激活信息
    /// </summary>
    public class EvdaRenDeviceActivateInfo
    {
        /// <summary>
        /// KEY
        /// </summary>
        [JsonProperty("cdKey")]
        public string CdKey { get; set; }
    }
}
