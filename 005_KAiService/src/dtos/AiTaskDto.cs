/*
 * Models the JSON task file listing the products whose images are to be fetched, each with a name,
 * a number and an image address. AiDownLoadHelper reads it, skips entries with no number and saves
 * each image under that number.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    /// <summary>
    /// AI图片下载任务（写入 AIMatchTask\AiImageTask.json）
    /// </summary>
    public class AiTaskDto
    {
        public AiTaskDto()
        {
            // Starts empty so entries can be appended directly.
            this.ProductList = new List<AiTaskItem>();
        }

        [JsonProperty("productList")]
        public List<AiTaskItem> ProductList { get; set; }
    }

    /// <summary>
    /// 下载任务中的商品
    /// </summary>
    public class AiTaskItem
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        [JsonProperty("productName")]
        public string ProductName { get; set; }

        /// <summary>
        /// 商品编号（AiItem.key）
        /// </summary>
        [JsonProperty("productNumber")]
        public string ProductNumber { get; set; }

        /// <summary>
        /// 图片地址（网址或本地路径）
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
