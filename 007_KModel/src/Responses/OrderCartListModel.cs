namespace K.Model.Responses
{
    /// <summary>
    /// 下单返回值商品列表Item
    /// </summary>
    public class OrderCartListModel
    {
        /// <summary>
        /// 所在列表行号
        /// </summary>
        public string Row { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 当前价
        /// </summary>
        public string Price { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public string Org_price { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string Amt { get; set; }
        /// <summary>
        /// 原始金额
        /// </summary>
        public string Org_Amt { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string Qty { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string Promote_amt { get; set; }
        /// <summary>
        /// 促销员工名称
        /// </summary>
        public string Sales_name { get; set; }
        /// <summary>
        /// 允许改价
        /// </summary>
        public string Control_price { get; set; }
        /// <summary>
        /// 允许改数量
        /// </summary>
        public string Control_qty { get; set; }
        /// <summary>
        /// 控价提示信息
        /// </summary>
        public string Control_msg { get; set; }
        /// <summary>
        /// 整单折扣率
        /// </summary>
        public string Control_discount { get; set; }
        /// <summary>
        /// 操作类型  1新增2修改3删除
        /// </summary>
        public string Operate_flag { get; set; }
        /// <summary>
        /// 单个商品的促销员工（当且仅当接口LO_ERPData_SearchOrderItemSalesMan传参传值了该参数可用）
        /// </summary>
        public string Sales_no { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 原商品编码
        /// </summary>
        public string org_code { get; set; }
        /// <summary>
        /// 客显价格
        /// </summary>
        public string customer_display_price { get; set; }
        /// <summary>
        /// 客显单位
        /// </summary>
        public string customer_display_unit { get; set; }
        /// <summary>
        /// 客显原价
        /// </summary>
        public string customer_display_org_price { get; set; }
        /// <summary>
        /// 当Operate_flag=3，为删除行情下传的键值1原整行数据 2 buffer
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 动画展示价 (ERP特有)
        /// </summary>
        public string animation_price { get; set; }
    }
}
