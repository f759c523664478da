/*
 * Builds result objects from native callback arguments. The base keeps the code, message, sub code
 * and raw result text, and the generic form also parses that text as JSON into Data. The
 * start-service types describe the shape of the parsed data.
 */
using Newtonsoft.Json;

namespace K.NfcService.dto
{
    /// <summary>
    /// 动态库回调结果：code 为 0 或 1000 表示成功，result 为 json
    /// </summary>
    public class AliPayNfcResultDto
    {
        public AliPayNfcResultDto(int code, string message, string result, string subCode)
        {
            Code = code;
            Message = message;
            Result = result;
            SubCode = subCode;
        }

        public int Code { get; set; }
        public string Message { get; set; }
        public string SubCode { get; set; }
        public string Result { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays false until the creator assigns it from
        /// Code.
        /// </summary>
        public bool Success { get; set; }
    }

    /// <summary>
    /// 带数据的回调结果，Data 由 result 反序列化而来
    /// </summary>
    public class AliPayNfcResultDto<T> : AliPayNfcResultDto
    {
        public AliPayNfcResultDto(int code, string message, string result, string subCode) : base(code, message, result, subCode)
        {
            // A null or empty result leaves Data at default(T). Any other text must be valid JSON,
            // or JsonConvert throws and no object is created.
            if (!string.IsNullOrEmpty(result))
            {
                Data = JsonConvert.DeserializeObject<T>(result);
            }
        }

        public T Data { get; set; }
    }

    /// <summary>
    /// 启动服务返回
    /// </summary>
    public class AliPayNfcStartServiceDto
    {
        public string TraceId { get; set; }

        public AliPayNfcStartServiceResult Result { get; set; }
    }

    /// <summary>
    /// 启动服务返回的结果：SN 控制盒序列号，ExtInfo 收款信息 json
    /// </summary>
    public class AliPayNfcStartServiceResult
    {
        public string SN { get; set; }

        public string ExtInfo { get; set; }
    }

    /// <summary>
    /// 收款信息：Code 1000 成功，Barcode 付款码，CodeType nfccashier 为碰一碰
    /// </summary>
    public class AliPayNfcStartServiceResultExitInfo
    {
        public int Code { get; set; }
        public string SubCode { get; set; }
        public string Barcode { get; set; }
        public string TradeNo { get; set; }
        public string CodeType { get; set; }
    }
}
