/*
 * Defines the JSON bodies for activating a recognition device, requesting a recognition with a
 * weight, a status and a force flag, reading its result, and sending a learning request. The
 * result's ID is the value to put in IdentifyId of the learning request, which ties the learning
 * back to that recognition.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 六小象设备激活
    /// </summary>
    public class LiuXiaoXiangActiveDto
    {
        /// <summary>
        /// 激活码
        /// </summary>
        [JsonProperty("activateCode")]
        public string ActivateCode { get; set; }
    }

    /// <summary>
    /// 六小象识别入参
    /// </summary>
    public class LiuXiaoXiangAiMatchingDto
    {
        [JsonProperty("weight")]
        public int Weight { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("forceMatching")]
        public bool ForceMatching { get; set; }
    }

    /// <summary>
    /// 六小象识别结果
    /// </summary>
    public class LiuXiaoXiangAiMatchingResultDto
    {
        [JsonProperty("data")]
        public LiuXiaoXiangAiMatchingResult Data { get; set; }
    }

    public class LiuXiaoXiangAiMatchingResult
    {
        /// <summary>
        /// 识别ID，学习时回传
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }

        /// <summary>
        /// Null when the reply has no skuList key, so test it before iterating.
        /// </summary>
        [JsonProperty("skuList")]
        public List<SkuInfo> SkuList { get; set; }
    }

    /// <summary>
    /// 六小象学习入参
    /// </summary>
    public class LiuXiaoXiangAiLearningDto
    {
        [JsonProperty("identifyId")]
        public string IdentifyId { get; set; }

        [JsonProperty("learningMode")]
        public int LearningMode { get; set; }

        [JsonProperty("sku")]
        public AISku Sku { get; set; }

        [JsonProperty("skuSaleInfo")]
        public AILearningSkuSaleInfo SkuSaleInfo { get; set; }
    }
}
