/*
 * Nests the JSON body for activating a device. The outer object wraps activateInfo, which holds
 * the cdKey string and a shopInfo block with the shop name, contact and phone.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由设备激活
    /// </summary>
    public class EvdaRenActiveDto
    {
        [JsonProperty("activateInfo")]
        public EvdaRenActiveInfo ActivateInfo { get; set; }
    }

    public class EvdaRenActiveInfo
    {
        /// <summary>
        /// The key is sent as given, because this class makes no format check.
        /// </summary>
        [JsonProperty("cdKey")]
        public string CdKey { get; set; }

        [JsonProperty("shopInfo")]
        public EvdaRenActiveShopInfo ShopInfo { get; set; }
    }

    public class EvdaRenActiveShopInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("contact")]
        public string Contact { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }
    }
}
