/*
 * Holds JSON-mapped classes for scale-tray images, scale-tray coordinates and a generic
 * code/message/data response envelope. Newtonsoft JsonProperty attributes bind each property to a
 * fixed lowercase key, so renaming properties does not change the wire format.
 */
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    internal class YuanMangScaleBitMapDto
    {
        [JsonProperty("rawPath")]
        public string RawPath { get; set; }

        [JsonProperty("cropPath")]
        public string CropPath { get; set; }

        [JsonProperty("imgData")]
        public string ImgData { get; set; }
    }
    /// <summary>
    /// T sets the shape of the "data" payload, so a single envelope type serves every response.
    /// </summary>
    public class YuanMangRequestDto<T>
    {
        [JsonProperty("code")]
        public int Code { get; set; }
        /// <summary>
        /// The property is named Msg but serialises as "message".
        /// </summary>
        [JsonProperty("message")]
        public string Msg { get; set; }
        [JsonProperty("data")]
        public T Data { get; set; }
    }
    /// <summary>
    /// These are integer pixel values measured from the tray's top-left corner.
    /// </summary>
    internal class YuanMangScaleSetting
    {

        /// <summary>
        /// 秤盘左上角坐标x
        /// </summary>

        [JsonProperty("x")]
        public int X { get; set; }
        /// <summary>
        /// 秤盘左上角坐标y
        /// </summary>
        [JsonProperty("y")]
        public int Y { get; set; }

        /// <summary>
        /// 秤盘区域宽度
        /// </summary>
        [JsonProperty("width")]
        public int Width { get; set; }
        /// <summary>
        /// 秤盘区域高度
        /// </summary>
        [JsonProperty("height")]
        public int Height { get; set; }
    }
}
