/*
 * Wraps a camera area setting in a request object; ToJson writes it to JSON and FromJson rebuilds
 * it.
 */
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class SetCameraAreaRequest
    {
        /// <summary>
        /// With CameraAreaInfo null, the request serializes as {}. Otherwise, how the nested object
        /// is written depends on CameraAreaInfo's own attributes.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("cameraAreaInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CameraAreaInfo CameraAreaInfo { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static SetCameraAreaRequest FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SetCameraAreaRequest>(jsonStr, ConverterJSON.Settings);
        }
    }
}
