/*
 * Defines the shapes exchanged with a further recognition service: a reply envelope whose Data
 * type is chosen per call, an error body, registration data, and bodies for activation,
 * recognition, feedback, deletion and file import. ImportDto has no JSON attributes because it is
 * sent as multipart form fields rather than serialized.
 */
using System.Collections.Generic;
using K.Service;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 畅识AI入参
    /// </summary>
    public class ChangShiParam
    {
        /// <summary>
        /// 数据服务
        /// </summary>
        public IDataService DataService { get; set; }
    }

    /// <summary>
    /// 畅识返回
    /// </summary>
    public class ChangShiDto<T>
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        /// <summary>
        /// Holds default(T), which is null for a class type, when the reply has no data key; for
        /// example, ChangShiDto&lt;ChangShiAiMatchingResultDto&gt; carries the products list in
        /// Data.
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }
    }

    /// <summary>
    /// 畅识错误返回（HTTP 错误状态时的内容）
    /// </summary>
    public class ErrorDto
    {
        /// <summary>
        /// ErrorCode is a string while the envelope's Code is an int, so the two come from
        /// different bodies and are not interchangeable.
        /// </summary>
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// 畅识注册信息
    /// </summary>
    public class ChangShiRegisterData
    {
        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("deviceSerial")]
        public string DeviceSerial { get; set; }

        [JsonProperty("passphrase")]
        public string Passphrase { get; set; }

        [JsonProperty("trial")]
        public bool Trial { get; set; }
    }

    /// <summary>
    /// 畅识激活入参
    /// </summary>
    public class ChangShiActiveParam
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("channelId")]
        public string ChannelId { get; set; }
    }

    /// <summary>
    /// 畅识识别结果
    /// </summary>
    public class ChangShiAiMatchingResultDto
    {
        public ChangShiAiMatchingResultDto()
        {
            // Starts empty so a reply without a products key iterates as zero items.
            this.Products = new List<ChangShiProduct>();
        }

        [JsonProperty("products")]
        public List<ChangShiProduct> Products { get; set; }
    }

    public class ChangShiProduct
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// 畅识识别反馈
    /// </summary>
    public class ChangShiAiMarkParam
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("backpropagation")]
        public bool Backpropagation { get; set; }
    }

    /// <summary>
    /// 畅识删除学习数据
    /// </summary>
    public class ChangShiDeleteDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("prune")]
        public bool Prune { get; set; }
    }

    /// <summary>
    /// 导入文件（以 multipart 表单发送）
    /// </summary>
    public class ImportDto
    {
        /// <summary>
        /// 表单字段名
        /// </summary>
        public string Param { get; set; }

        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string File { get; set; }
    }
}
