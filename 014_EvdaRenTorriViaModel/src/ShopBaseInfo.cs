/*
 * Holds a shop's name, contact and phone as strings and converts them to and from JSON. All three
 * are reference types, so any unset field is left out of the output.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class ShopBaseInfo
    {
        /// <summary>
        /// 门店名称
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        /// <summary>
        /// 联系人
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("contact", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Contact { get; set; }
        
        /// <summary>
        /// 联系电话
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("phone", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Phone { get; set; }

        /// <summary>
        /// For example, Name "Store" with Contact and Phone null prints {"name":"Store"}; with all
        /// three null it prints {}.
        /// </summary>
        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            // No property is a DateTime, so the date converter has no effect here; the output is
            // shaped only by the attributes.
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static ShopBaseInfo FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ShopBaseInfo>(jsonStr, ConverterJSON.Settings);
        }
    }
}
