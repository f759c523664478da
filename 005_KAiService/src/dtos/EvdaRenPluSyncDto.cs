/*
 * Body for syncing goods for learning: a list of entries, a demo flag and a mode number. Each
 * entry holds a code-and-name plu plus the sale, lock, price, price unit, image, tare and expand
 * values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 由由学习
    /// </summary>
    public class EvdaRenPluSyncDto
    {
        /// <summary>
        /// The JSON key is plusList, not the pluList used elsewhere, so renaming the attribute
        /// changes the wire format.
        /// </summary>
        [JsonProperty("plusList")]
        public List<EvdaRenPluList> PluList { get; set; }

        [JsonProperty("isDemo")]
        public bool IsDemo { get; set; }

        [JsonProperty("mode")]
        public int Mode { get; set; }
    }

    public class EvdaRenPluList
    {
        [JsonProperty("plu")]
        public EvdaRenPlu Plu { get; set; }

        [JsonProperty("isSale")]
        public bool IsSale { get; set; }

        [JsonProperty("isLock")]
        public bool IsLock { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("priceUnit")]
        public int PriceUnit { get; set; }

        [JsonProperty("imageUrl")]
        public String ImageUrl { get; set; }

        [JsonProperty("tareWeight")]
        public string TareWeight { get; set; }

        [JsonProperty("expand")]
        public string Expand { get; set; }
    }

    public class EvdaRenPlu
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
