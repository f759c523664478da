/*
 * Lists upload records for order sync, one UploadInfoModel per entry, with every field held as a
 * string.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单同步列表返回值
    /// </summary>
    public class OrderQuerySyncListModel
    {
        public List<UploadInfoModel> list { get; set; }
    }

    /// <summary>
    /// 上传信息
    /// </summary>
    public class UploadInfoModel
    {
        public string line_id { get; set; }
        public string sync_time { get; set; }
        public string total_num { get; set; }
        public string count { get; set; }
        /// <summary>
        /// Percent, like count and total_num, is a string, so any arithmetic on it needs parsing
        /// first.
        /// </summary>
        public string percent { get; set; }
        public string message { get; set; }
        public string reason { get; set; }
    }
}
