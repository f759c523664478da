using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 盘点数据
    /// </summary>
    public class InventoryInfoModel : CommonMsgModel
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string seq_no { get; set; }
        /// <summary>
        /// 盘点单订单号
        /// </summary>
        public string order_no { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string batch_no { get; set; }
        /// <summary>
        /// 盘点单号
        /// </summary>
        public string sheet_no { get; set; }
        /// <summary>
        /// 盘点机构编号
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 盘点机构名称
        /// </summary>
        public string brh_name { get; set; }
        /// <summary>
        /// 盘点机构信息
        /// </summary>
        public string brh_info { get; set; }
        /// <summary>
        /// 分区名称
        /// </summary>
        public string range_name { get; set; }
        /// <summary>
        /// 盘点本地暂存时间
        /// </summary>
        public string save_time { get; set; }
        /// <summary>
        /// 盘点单上传时间
        /// </summary>
        public string upload_time { get; set; }
        /// <summary>
        /// 盘点人工号
        /// </summary>
        public string oper_no { get; set; }
        /// <summary>
        /// 盘点人名称
        /// </summary>
        public string oper_name { get; set; }
        /// <summary>
        /// 盘点人信息
        /// </summary>
        public string oper_info { get; set; }
        /// <summary>
        /// 机具号
        /// </summary>
        public string mac_no { get; set; }
        /// <summary>
        /// 上传状态
        /// 0=正常，3=上传中，8=已撤销盘点，9=POS端已上传至智能POS服务器，上传失败：10（严重失败，视为盘点数据异常） 99=已上传至ERP系统
        /// </summary>
        public string state { get; set; }
        /// <summary>
        /// 盘点单上传失败原因
        /// </summary>
        public string fail_msg { get; set; }
        /// <summary>
        /// 打印盘点单次数
        /// </summary>
        public string print_count { get; set; }
        /// <summary>
        /// 盘点单打印时间
        /// </summary>
        public string print_time { get; set; }
        /// <summary>
        /// 盘点单收银机号
        /// </summary>
        public string pos_no { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public string total_amount { get; set; }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<GoodsInfo> list { get; set; }
        /// <summary>
        /// 快捷打印数据
        /// </summary>
        public object prints { get; set; }
    }

    /// <summary>
    /// 商品信息
    /// </summary>
    public class GoodsInfo
    {
        /// <summary>
        /// 商品行号
        /// </summary>
        public string seq_no { get; set; }
        /// <summary>
        /// 商品金额
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 原商品编码
        /// </summary>
        public string org_code { get; set; }
        /// <summary>
        /// 控数量
        /// </summary>
        public string control_qty { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 商品价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 促销价
        /// </summary>
        public string promote_amt { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string unit { get; set; }
    }
}
