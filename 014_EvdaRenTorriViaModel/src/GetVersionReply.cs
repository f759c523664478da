/*
 * Models a reply that lists several version strings (machine, SDK, identify, matching and camera)
 * together with a status, and converts it to and from JSON.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetVersionReply
    {
        /// <summary>
        /// Each version string is optional in both directions. A null value drops its key when
        /// written, and a missing key leaves the property null after FromJson.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("machineVersion", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MachineVersion { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("sdkVersion", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SdkVersion { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("identifyVersion", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string IdentifyVersion { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("matchingVersion", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string MatchingVersion { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("cameraVersion", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CameraVersion { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            // No property here is a DateTime, so the date converter does not change the output;
            // only the property attributes shape it.
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static GetVersionReply FromJson(string jsonStr)
        {
            // Malformed JSON makes Newtonsoft raise an exception instead of returning null. The
            // literal text null yields a null result, so callers must handle both outcomes.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetVersionReply>(jsonStr, ConverterJSON.Settings);
        }

    }
}
