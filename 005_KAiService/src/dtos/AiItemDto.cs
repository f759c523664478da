/*
 * Models a product list sent as JSON. Each entry pairs a product name with a product number under
 * the camelCase keys set by the Newtonsoft attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 元芒商品清单（批量匹配图片、预学习）
    /// </summary>
    public class AiItemDto
    {
        public AiItemDto()
        {
            // Starts empty, so items can be added at once, and a body without a productList key
            // still gives a usable list.
            this.ProductList = new List<AiItem>();
        }

        [JsonProperty("productList")]
        public List<AiItem> ProductList { get; set; }
    }

    /// <summary>
    /// 清单中的商品
    /// </summary>
    public class AiItem
    {
        [JsonProperty("productName")]
        public string ProductName { get; set; }

        [JsonProperty("productNumber")]
        public string ProductNumber { get; set; }
    }
}
