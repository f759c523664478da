/*
 * Models a reply that pairs a status with raw image bytes, and converts it to and from JSON in the
 * same way as the other reply types here.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetCameraStreamReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes a byte array as one base64 string and reads such a string back
        /// into bytes; a null array leaves the key out.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("imgData", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public byte[] ImgData { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static GetCameraStreamReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetCameraStreamReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
