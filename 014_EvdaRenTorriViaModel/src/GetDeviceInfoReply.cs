/*
 * Models a device information reply, made of a demo flag, a serial, a shop code, activation data
 * and a status, and converts it to and from JSON. Value-typed fields are written on every call,
 * because NullValueHandling.Ignore drops only null values and these can never be null.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetDeviceInfoReply
    {
        /// <summary>
        /// A bool can never be null, so "isDemo" is always written, as false when unset; a reply
        /// with no "isDemo" key also reads back as false.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("isDemo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool IsDemo { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("deviceSn", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DeviceSn { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("shopCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ShopCode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("activateInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ActivateInfo ActivateInfo { get; set; }
        
        /// <summary>
        /// This is an unsigned 64-bit field. A JSON number that is negative or above ulong.MaxValue
        /// makes FromJson raise an exception, while a missing key gives 0, and 0 is still written
        /// out.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("activateExpireDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ulong ActivateExpireDate { get; set; }

        /// <summary>
        /// 返回状态
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }
        
        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static GetDeviceInfoReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetDeviceInfoReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
