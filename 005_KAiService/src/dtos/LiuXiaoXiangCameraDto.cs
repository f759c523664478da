/*
 * Camera settings as JSON: a render size in doubles and a list of integer x/y points. One shape
 * nests the points and a second copy of the size under data, and the other carries the points
 * directly.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace K.AiService.dtos
{
    public class LiuXiaoXiangCameraDto
    {
        [JsonProperty("renderWidth")]
        public Double RenderWidth { get; set; }

        [JsonProperty("renderHeight")]
        public Double RenderHeight { get; set; }

        [JsonProperty("data")]
        public ScaleSetting Data { get; set; }
    }

    public class LiuXiaoXiangCameraSetDto
    {
        [JsonProperty("renderWidth")]
        public Double RenderWidth { get; set; }

        [JsonProperty("renderHeight")]
        public Double RenderHeight { get; set; }

        [JsonProperty("dotList")]
        public List<Point> DotList { get; set; }
    }

    public class ScaleSetting
    {
        [JsonProperty("dotList")]
        public List<Point> DotList { get; set; }

        [JsonProperty("renderWidth")]
        public Double RenderWidth { get; set; }

        [JsonProperty("renderHeight")]
        public Double RenderHeight { get; set; }
    }

    /// <summary>
    /// Coordinates are ints while render sizes are doubles, so a point cannot hold a fractional
    /// position.
    /// </summary>
    public class Point
    {
        [JsonProperty("x")]
        public int X { get; set; }

        [JsonProperty("y")]
        public int Y { get; set; }
    }
}
