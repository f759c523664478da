namespace K.Model.Responses
{
    /// <summary>
    /// One stocktake batch row. seq_no and batch_no have the same doc comment but bind to different
    /// JSON keys.
    /// </summary>
    public class BatchListModel
    {
        /// <summary>
        /// 盘点批次序号
        /// </summary>
        public string seq_no { get; set; }
        /// <summary>
        /// 盘点批次序号
        /// </summary>
        public string batch_no { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string brh_name { get; set; }
        /// <summary>
        /// 门店信息
        /// </summary>
        public string brh_info { get; set; }
        /// <summary>
        /// 盘点范围
        /// </summary>
        public string range_name { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public string operate_time { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public string remark { get; set; }
    }
}
