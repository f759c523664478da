/*
 * Reply envelope with a code, a msg, an optional status block and a typed data payload. Valid
 * turns any non-success reply into an exception.
 */
using System;
using Newtonsoft.Json;
using K.Service.Exceptions;

namespace K.AiService.dtos
{
    public class EvdaRenRequestDto<T>
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("status")]
        public EvdaRenRequestStatusDto Status { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }

        /// <summary>
        /// 判断是否有效的请求
        /// </summary>
        public void Valid()
        {
            // When a status block is present, it alone decides, and the top-level code is ignored.
            // For example, status code "1" passes even if code is "2002".
            if (Status != null)
            {
                if(Status.Code!="1")
                {
                    throw new Exception("[" + this.Status.Code + "]" + this.Status.Msg);
                }
            }
            else
            {
                // With no status block, the top-level code decides. "1" passes, "2002" raises
                // DeviceNotActiveException, and anything else, including null, raises a plain
                // Exception with the code and msg.
                switch (this.Code)
                {
                    case "1":
                        break;
                    case "2002":
                        throw new DeviceNotActiveException("由由返回错误：设备未激活！");
                    default:
                        throw new Exception("由由返回错误：[" + this.Code + "]" + this.Msg);
                }
            }
            
        }
    }

    public class EvdaRenRequestStatusDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }
    }
}
