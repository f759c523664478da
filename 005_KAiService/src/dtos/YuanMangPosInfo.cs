/*
 * Maps device info as tenant, POS code and serial number strings, under the keys tenant, posCode
 * and snNo.
 */
using System;
using Newtonsoft.Json;
namespace K.AiService.dtos
{
    /// <summary>
    /// 远望AI设备信息
    /// </summary>
    public class YuanMangPosInfo
    {
        [JsonProperty("tenant")]
        public String Tenant { get; set; }

        [JsonProperty("posCode")]
        public String PosCode { get; set; }

        [JsonProperty("snNo")]
        public String SnNo { get; set; }
    }
}
