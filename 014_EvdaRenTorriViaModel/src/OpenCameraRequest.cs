/*
 * Wraps the camera to open in a request object that can be written to JSON or rebuilt from it.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class OpenCameraRequest
    {
        /// <summary>
        /// This is the only property, so when SelectedCamera is null the whole request serializes
        /// as an empty object, {}.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("selectedCamera", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CameraInfo SelectedCamera { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static OpenCameraRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<OpenCameraRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
