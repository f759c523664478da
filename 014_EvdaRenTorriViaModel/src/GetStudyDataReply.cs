/*
 * Models a reply carrying study data as a string, a companion MD5 string and a status, with JSON
 * conversion in both directions.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetStudyDataReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("studyData", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StudyData { get; set; }


        /// <summary>
        /// The hash is held as plain text. Nothing in this class computes it or compares it against
        /// StudyData, so any check happens outside this type.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("studyDataMd5", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string StudyDataMd5 { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static GetStudyDataReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetStudyDataReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
