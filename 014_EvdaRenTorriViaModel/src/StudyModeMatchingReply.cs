/*
 * Returns a status, a 64-bit identify ID and image bytes for a match, with JSON conversion in both
 * directions.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 学识数据匹配结果
    /// 如果没有匹配的PLU数据, 则不返回这个对象, 通过 SdkService.SetIdentifyResult 进行上传
    /// </summary>
    public class StudyModeMatchingReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }
        
        /// <summary>
        /// A long is never null, so "identifyID" is written even when it is zero. Reading a reply
        /// that lacks the key also yields 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("identifyID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long IdentifyID { get; set; }

        /// <summary>
        /// The image bytes travel in JSON as one base64 string, as in GetCameraStreamReply, and a
        /// null array drops the key.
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

        public static StudyModeMatchingReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<StudyModeMatchingReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
