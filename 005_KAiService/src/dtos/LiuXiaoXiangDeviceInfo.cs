using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 设备信息-返回
    /// </summary>
    public class LiuXiaoXiangDeviceInfo
    {
        /// <summary>
        /// 设备信息
        /// </summary>
        [JsonProperty("data")]
        public LiuXiaoXiangDeviceData Data { get; set; }
    }

    /// <summary>
    /// 设备信息
    /// </summary>
    public class LiuXiaoXiangDeviceData
    {

        /// <summary>
        /// 设备详细信息
        /// </summary>
        [JsonProperty("deviceInfo")]
        public DeviceInfo DeviceInfo { get; set; }
    }


    /// <summary>
    /// 设备详细信息
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// 设备序列号
        /// </summary>
        [JsonProperty("deviceSN")]
        public string DeviceSn { get; set; }

        /// <summary>
        /// 激活信息
        /// </summary>
        [JsonProperty("activateInfo")]
        public DeviceActivateInfo ActivateInfo { get; set; }

        /// <summary>
        /// 门店信息
        /// </summary>
        [JsonProperty("shop")]
        public ShopInfo ShopInfo { get; set; }

    }

    /// <summary>
    /// 激活信息
    /// </summary>
    public class DeviceActivateInfo
    {
        /// <summary>
        /// KEY
        /// </summary>
        [JsonProperty("activateCode")]
        public string CdKey { get; set; }

        /// <summary>
        /// 激活过期日期
        /// </summary>
        [JsonProperty("activateExpireTime")]
        public string ActivateExpireDate { get; set; }

        /// <summary>
        /// KEY类型
        /// </summary>
        [JsonProperty("activateCodeType")]
        public int ActivateCodeType { get; set; }
    }

    /// <summary>
    /// 门店信息
    /// </summary>
    public class ShopInfo
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }

}
