/*
 * Input for marking a recognition result. It carries the identifyID returned by a match, a
 * markType number, the chosen plu item as a code and name, and that item's sale figures.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由AI标注入参
    /// </summary>
    public class EvdaRenAiMarkDto
    {
        [JsonProperty("identifyID")]
        public string IdentifyId { get; set; }

        [JsonProperty("markType")]
        public int MarkType { get; set; }

        /// <summary>
        /// EvdaRenAiMatchingPlu is declared with the matching DTOs, so a change to that type alters
        /// both the match reply and this payload.
        /// </summary>
        [JsonProperty("plu")]
        public EvdaRenAiMatchingPlu Plu { get; set; }

        [JsonProperty("pluSaleInfo")]
        public EvdaRenAiMarkPluSaleInfo PluSaleInfo { get; set; }
    }

    public class EvdaRenAiMarkPluSaleInfo
    {
        [JsonProperty("sales")]
        public int Sales { get; set; }


        [JsonProperty("priceUnit")]
        public int PriceUnit { get; set; }


        [JsonProperty("price")]
        public int Price { get; set; }


        [JsonProperty("salePrice")]
        public int SalePrice { get; set; }


        [JsonProperty("amount")]
        public int Amount { get; set; }


        [JsonProperty("barcode")]
        public string Barcode { get; set; }
    }
}
