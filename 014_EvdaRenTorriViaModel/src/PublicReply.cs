/*
 * Holds the message and code returned with a reply and is embedded as the "status" object in the
 * reply types shown here. It converts to and from JSON like them.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class PublicReply
    {
        /// <summary>
        /// 回复错误消息
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("msg", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Msg { get; set; }
        
        /// <summary>
        /// 回复错误码
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("code", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public ReplyCodeType Code { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        /// <summary>
        /// A status read without a "code" key leaves Code at the enum's zero value. That result
        /// cannot be told apart from an explicit zero code.
        /// </summary>
        public static PublicReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PublicReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
