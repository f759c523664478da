/*
 * POS info in which activated, license and store number are all strings, whereas ShiFangInitDto
 * reads activated as an int.
 */
using System;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 视方POS信息
    /// </summary>
    public class ShiFangPosInfo
    {
        [JsonProperty("activated")]
        public String Activated { get; set; }

        [JsonProperty("license")]
        public String License { get; set; }

        [JsonProperty("storeNo")]
        public String StoreNo { get; set; }
    }
}
