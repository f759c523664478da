/*
 * Models a reply that carries a status, the selected camera and a list of cameras, and converts it
 * to and from JSON text through Newtonsoft.Json. ToString and ToJson write with the library
 * defaults plus a date-format converter. FromJson reads with the shared ConverterJSON.Settings, so
 * the two directions do not use the same settings object.
 */
using System.Collections.Generic;

using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Model
{
    public class GetCameraListReply
    {
        [Newtonsoft.Json.JsonPropertyAttribute("status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PublicReply Status { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("selectedCamera", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CameraInfo SelectedCamera { get; set; }

        /// <summary>
        /// A null list omits the "cameraList" key when written, while an empty list is written as
        /// []; both read back differently, as null and as an empty list.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("cameraList", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<CameraInfo> CameraList { get; set; }

        public override string ToString()
        {
            return this.ToJson();
        }

        public virtual string ToJson()
        {
            var settings = new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
        }

        public static GetCameraListReply FromJson(string jsonStr)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GetCameraListReply>(jsonStr, ConverterJSON.Settings);
        }
    }
}
