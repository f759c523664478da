/*
 * Holds the reply and request shapes of one AI recognition service, mapped to JSON keys by
 * Newtonsoft attributes. Replies are a code-and-message status plus results for recognized SKU
 * ids, the device id and activation key, the tray area, matched image paths and an exported
 * feature pack path. The *Param types are the bodies sent to activate, mark, delete learned data,
 * match images, export and import features and pre-learn products.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 傲视返回（code 为 1 或 200 表示成功）
    /// </summary>
    public class AoShiDto
    {
        /// <summary>
        /// Check both success codes from the class comment; a reply without a code key leaves 0,
        /// which counts as failure.
        /// </summary>
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }
    }

    /// <summary>
    /// 傲视识别结果
    /// </summary>
    public class AoShiAiMarkingDto
    {
        /// <summary>
        /// Null when the reply has no skuIds key, so test it before iterating.
        /// </summary>
        [JsonProperty("skuIds")]
        public List<string> SkuIds { get; set; }
    }

    /// <summary>
    /// 傲视设备信息
    /// </summary>
    public class AoShiDeviceInfoDto
    {
        [JsonProperty("deviceInfo")]
        public AoShiDeviceInfo DeviceInfo { get; set; }
    }

    public class AoShiDeviceInfo
    {
        /// <summary>
        /// 设备编号
        /// </summary>
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        /// <summary>
        /// 激活码
        /// </summary>
        [JsonProperty("cdKey")]
        public string CdKey { get; set; }
    }

    /// <summary>
    /// 傲视秤盘区域（读取与设置共用）
    /// </summary>
    public class AoShiCameraAreaDto
    {
        [JsonProperty("x")]
        public int X { get; set; }

        [JsonProperty("y")]
        public int Y { get; set; }

        [JsonProperty("w")]
        public int W { get; set; }

        [JsonProperty("h")]
        public int H { get; set; }
    }

    /// <summary>
    /// 傲视商品图片匹配结果（图片相对路径）
    /// </summary>
    public class AoShiPluMatchDto
    {
        [JsonProperty("data")]
        public List<string> Data { get; set; }
    }

    /// <summary>
    /// 傲视导出学习数据结果
    /// </summary>
    public class AoShiPackFeatureDto
    {
        [JsonProperty("filePath")]
        public string FilePath { get; set; }
    }

    /// <summary>
    /// 激活入参
    /// </summary>
    public class AoShiActiveParam
    {
        [JsonProperty("code")]
        public string Code { get; set; }
    }

    /// <summary>
    /// 标注入参
    /// </summary>
    public class AoShiAiMarkParam
    {
        [JsonProperty("skuId")]
        public string SkuId { get; set; }

        [JsonProperty("productName")]
        public string ProductName { get; set; }
    }

    /// <summary>
    /// 删除学习数据入参（skuId 为 * 表示清空）
    /// </summary>
    public class AoShiAiDeleteParam
    {
        [JsonProperty("skuId")]
        public string SkuId { get; set; }

        [JsonProperty("count")]
        public int Count { get; set; }
    }

    /// <summary>
    /// 商品图片匹配入参
    /// </summary>
    public class AoShiPluMatchParam
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// 导出学习数据入参
    /// </summary>
    public class AoShiPackFeatureParam
    {
        [JsonProperty("packPath")]
        public string PackPath { get; set; }
    }

    /// <summary>
    /// 导入学习数据入参
    /// </summary>
    public class AoShiUnPackFeatureParam
    {
        /// <summary>
        /// The attribute, not the property name, sets the key, so the key stays spelled unpackPath
        /// even though the property is UnPackPath.
        /// </summary>
        [JsonProperty("unpackPath")]
        public string UnPackPath { get; set; }
    }

    /// <summary>
    /// 预学习入参
    /// </summary>
    public class AoShiPreLearningParam
    {
        public AoShiPreLearningParam()
        {
            // Starts empty so products can be added directly. Each entry uses the keys name and
            // sku rather than AiItem's productName and productNumber, so values must be mapped
            // across.
            this.ProductList = new List<AoShiPreLearningProduct>();
        }

        [JsonProperty("productList")]
        public List<AoShiPreLearningProduct> ProductList { get; set; }
    }

    public class AoShiPreLearningProduct
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sku")]
        public string Sku { get; set; }
    }
}
