using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Reply to an AI model download query. remaining_time is kept as text and has to be parsed
    /// before use as a duration.
    /// </summary>
    public class AiDownLoadModel
    {
        /// <summary>
        /// 一轮最快同步时间
        /// </summary>
        public string remaining_time { get; set; }

        /// <summary>
        /// 门店列表
        /// </summary>
        public List<AiDownLoad> list { get; set; }
    }

    /// <summary>
    /// One download entry per store and terminal. devices_type is text: 1 barcode scale, 2 AI scan
    /// scale, 3 platform scale.
    /// </summary>
    public class AiDownLoad
    {
        /// <summary>
        /// erp_ai.id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string branch_name { get; set; }

        /// <summary>
        /// pos机号
        /// </summary>
        public string pos_no { get; set; }

        /// <summary>
        /// AI模型下载路径
        /// </summary>
        public string file_path { get; set; }

        /// <summary>
        /// 下载类型
        /// 1条码称
        /// 2 AI扫码秤 
        /// 3 天平台
        /// </summary>
        public string devices_type { get; set; }
    }
}
