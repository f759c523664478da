namespace K.Model.Responses
{
    /// <summary>
    /// 外卖订单
    /// </summary>
    public class TakeOrderModel
    {
        /// <summary>
        /// 外卖平台编码
        /// </summary>
        public string takeout_platform_id { get; set; }

        /// <summary>
        /// 预计送达时间
        /// </summary>
        public string estimated_time { get; set; }

        /// <summary>
        /// 订单状态
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 订单状态名称
        /// </summary>
        public string status_name { get; set; }

        /// <summary>
        /// 状态附加信息
        /// </summary>
        public string status_ext_info { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        public string receiver_name { get; set; }

        /// <summary>
        /// 收货人电话
        /// </summary>
        public string receiver_phone { get; set; }

        /// <summary>
        /// 收货地址
        /// </summary>
        public string receiver_address { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }

        /// <summary>
        /// 配送员
        /// </summary>
        public string delivery_name { get; set; }

        /// <summary>
        /// 配送员电话
        /// </summary>
        public string delivery_phone { get; set; }

        /// <summary>
        /// 商品总数
        /// </summary>
        public string goods_total_count { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 是否已打印
        /// </summary>
        public string is_print { get; set; }

        /// <summary>
        /// 实付总金额
        /// </summary>
        public string pay_total_money { get; set; }

        /// <summary>
        /// 订单序号
        /// </summary>
        public string order_index { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        public string order_type { get; set; }

        /// <summary>
        /// 配送方式名称
        /// </summary>
        public string delivery_type_name { get; set; }

        /// <summary>
        /// 是否部分退款
        /// </summary>
        public string is_part_refund { get; set; }

        /// <summary>
        /// 退款类型
        /// </summary>
        public string refund_type { get; set; }

        /// <summary>
        /// 显示的订单号
        /// </summary>
        public string show_order_id { get; set; }

        /// <summary>
        /// 订单时效
        /// </summary>
        public string order_timely { get; set; }

        /// <summary>
        /// 商品总金额
        /// </summary>
        public string item_total_money { get; set; }

        /// <summary>
        /// 打印次数
        /// </summary>
        public string print_number { get; set; }

        /// <summary>
        /// 退款单号
        /// </summary>
        public string refund_no { get; set; }

        /// <summary>
        /// 取货状态
        /// </summary>
        public string pick_up_state { get; set; }

        /// <summary>
        /// 异常信息
        /// </summary>
        public string exception { get; set; }

        /// <summary>
        /// 是否显示重新派单
        /// </summary>
        public string is_show_redispatch { get; set; }
    }
}
