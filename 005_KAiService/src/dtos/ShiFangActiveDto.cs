/*
 * Activation command as JSON: a cmd number and, under the key data, the merchant, shop name, POS
 * number and license strings.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 视方设备激活
    /// </summary>
    public class ShiFangActiveDto
    {
        [JsonProperty("cmd")]
        public int cmd { set; get; }

        /// <summary>
        /// The C# name shopInfo differs from the JSON key data, so only the attribute controls the
        /// name on the wire.
        /// </summary>
        [JsonProperty("data")]
        public ShiFangActiveShopInfo shopInfo { set; get; }
    }


    public class ShiFangActiveShopInfo
    {
        [JsonProperty("merchant")]
        public string Merchant { get; set; }

        [JsonProperty("shopName")]
        public string ShopName { get; set; }

        [JsonProperty("posNo")]
        public string PosNo { get; set; }

        [JsonProperty("license")]
        public string License { get; set; }
    }
}
