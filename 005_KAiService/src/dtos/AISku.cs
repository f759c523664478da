/*
 * JSON shapes, bound by Newtonsoft.Json attributes, for a goods item's code and name and for its
 * sale figures.
 */
using Newtonsoft.Json;

//返回 数据的 类

namespace K.AiService.dtos
{
    public class AISku
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class AILearningSkuSaleInfo
    {
        [JsonProperty("sales")]
        public int Sales { get; set; }


        /// <summary>
        /// PriceUnit is a plain int, and this class puts no limit on which values it may take.
        /// </summary>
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
