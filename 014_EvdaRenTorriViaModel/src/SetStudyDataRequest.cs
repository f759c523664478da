/*
 * Bundles a mode, a study data string and its MD5 string into one request that converts to and
 * from JSON. Its shape mirrors GetStudyDataReply, with a mode in place of the status.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    /// <summary>
    /// 上传Plu学习数据, 包括上传至云端, 上传至设备
    /// </summary>
    public class SetStudyDataRequest
    {
        /// <summary>
        /// SetStudyModeType
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public SetStudyModeType Mode { get; set; }
        
        /// <summary>
        /// 学习数据
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("studyData", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StudyData { get; set; }
        
        /// <summary>
        /// 学习数据的MD5校验码
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("studyDataMd5", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StudyDataMd5 { get; set; }

        /// <summary>
        /// ToString always shows "mode", even when unset, but shows each of the two strings only
        /// when it is non-null.
        /// </summary>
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
        /// A missing "mode" key reads back as the enum's zero value, while missing string keys read
        /// back as null.
        /// </summary>
        public static SetStudyDataRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SetStudyDataRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
