/*
 * Describes one PLU sale line: a code, a quantity, a pricing unit and several integer price
 * fields, convertible to and from JSON. Every field except BarCode is a value type, so those keys
 * appear in each ToJson result, as zero when unset.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class PluSaleInfo
    {
        /// <summary>
        /// PLU 码
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("barCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BarCode { get; set; }
        
        /// <summary>
        /// 数量
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("sales", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Sales { get; set; }
        
        /// <summary>
        /// 计价方式
        /// 重量获取需要需要用到设备上的电子秤
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("priceUnit", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PriceUnitType PriceUnit { get; set; }
        
        /// <summary>
        /// 标准单价（微单位）
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("price", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Price { get; set; }
        
        /// <summary>
        /// "salePrice" and "amount" are plain ints. This class does not compute either one from
        /// Price or Sales; their values are whatever the code filling the object sets.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("salePrice", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int SalePrice { get; set; }
        
        /// <summary>
        /// An int holds at most 2,147,483,647. A larger JSON number makes FromJson raise an
        /// exception rather than wrap around.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("amount", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Amount { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static PluSaleInfo FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PluSaleInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
}
