/*
 * Reply envelope with a code, a msg and typed data. Valid throws unless code is "1".
 */
using System;
using Newtonsoft.Json;
using K.Service;
using K.Service.Exceptions;

namespace K.AiService.dtos
{
    public class LiuXiaoXiangRequestDto<T>
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("data")]
        public T Data { get; set; }

        public void Valid()
        {
            // Only "1500" maps to DeviceNotActiveException. "1501", "1504" and all other codes
            // raise plain Exceptions, and the default case joins code and msg, so code "9" with
            // msg "x" gives "[9]x".
            switch (this.Code)
            {
                case "1":
                    break;
                case "1500":
                   throw new DeviceNotActiveException("设备未激活！");
                case "1501":
                    throw new Exception("设备激活状态已过期！");
                case "1504":
                   throw new Exception("设备禁止重复试用！");
                default:
                   throw new Exception("[" + this.Code + "]" + this.Msg);
            }
        }
    }
}
