namespace K.Model.Responses
{
    /// <summary>
    /// Every price and flag here is a string, so callers parse them, and an empty or missing value
    /// arrives as null or empty rather than zero.
    /// </summary>
    public class ItemOtherDataModel
    {
        /// <summary>
        /// This field carries no description; its meaning is not defined by this class.
        /// </summary>
        public string assistant { get; set; }
        /// <summary>
        /// 组合码标志：1-成品（可称重码货）2-原料3-半成品
        /// </summary>
        public string bom_type { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 条码类型 3商品；5会员
        /// </summary>
        public string code_type { get; set; }
        /// <summary>
        /// 非商品编码：不能称重的原材料编码
        /// </summary>
        public string fresh_type { get; set; }
        /// <summary>
        /// 品牌名称
        /// </summary>
        public string item_brdname { get; set; }
        /// <summary>
        /// 品牌编号
        /// </summary>
        public string item_brdno { get; set; }
        /// <summary>
        /// 分类名称
        /// </summary>
        public string item_clsname { get; set; }
        /// <summary>
        /// 分类编码
        /// </summary>
        public string item_clsno { get; set; }
        /// <summary>
        /// 部类名称
        /// </summary>
        public string item_dptname { get; set; }
        /// <summary>
        /// 部类编码
        /// </summary>
        public string item_dptno { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public string item_id { get; set; }
        /// <summary>
        /// 部门编号
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string item_supid { get; set; }
        /// <summary>
        /// 供应商编号
        /// </summary>
        public string item_supno { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string item_supname { get; set; }
        /// <summary>
        /// The merchant fields follow the same no, id and name pattern as the supplier fields
        /// above.
        /// </summary>
        public string item_merchantno { get; set; }
        public string item_merchantid { get; set; }
        public string item_merchantname { get; set; }
        /// <summary>
        /// 品名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 标准包装数量
        /// </summary>
        public string package { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string point { get; set; }
        /// <summary>
        /// 价格类型(0非促销，1促销)
        /// </summary>
        public string price_type { get; set; }
        /// <summary>
        /// 允许退货
        /// </summary>
        public string qty_flag { get; set; }
        /// <summary>
        /// 奖励类型
        /// </summary>
        public string reward_type { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        public string sale_price { get; set; }
        /// <summary>
        /// 简称
        /// </summary>
        public string short_name { get; set; }
        /// <summary>
        /// 规格型号
        /// </summary>
        public string spec { get; set; }
        /// <summary>
        /// 状态：（1-正常，9-不允许在POS销售）
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// 商品更新时间标记
        /// </summary>
        public string sync_id { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 单位编码
        /// </summary>
        public string unit_id { get; set; }
        /// <summary>
        /// 一级会员价
        /// </summary>
        public string vip_price1 { get; set; }
        /// <summary>
        /// 二级会员价
        /// </summary>
        public string vip_price2 { get; set; }
        /// <summary>
        /// 三级会员价
        /// </summary>
        public string vip_price3 { get; set; }
        /// <summary>
        /// 四级会员价
        /// </summary>
        public string vip_price4 { get; set; }
        /// <summary>
        /// 五级会员价
        /// </summary>
        public string vip_price5 { get; set; }
        /// <summary>
        /// 六级会员价
        /// </summary>
        public string vip_price6 { get; set; }
        /// <summary>
        /// 促销员编号
        /// </summary>
        public string sale_no { get; set; }
        /// <summary>
        /// 输入促销员操作可用
        /// </summary>
        public string can_input_saleman { get; set; }
    }
}
