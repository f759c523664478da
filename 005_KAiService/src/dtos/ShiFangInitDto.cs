/*
 * Maps init state and derives a three-way number from the activated flag and the license text.
 */
using System;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// 视方AI初始化
    /// </summary>
    public class ShiFangInitDto
    {
        [JsonProperty("activated")]
        public int Activated { get; set; }

        [JsonProperty("license")]
        public string License { get; set; }

        [JsonProperty("storeNo")]
        public string StoreNo { get; set; }

        public int GetActiveState()
        {
            // Activated 0 gives 0. Activated 1 gives 1 when License starts with "TRIL", otherwise
            // 2, and any other Activated value gives 2. For example, Activated 1 with License
            // "TRIL-5" gives 1.
            if (Activated == 0) return 0;
            else if (Activated == 1 && License.StartsWith("TRIL")) return 1;
            else if (Activated == 1 && !License.StartsWith("TRIL")) return 2;
            else return 2;
        }
    }
}
