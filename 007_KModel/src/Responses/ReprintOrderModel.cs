using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Full order for reprinting a receipt, with its items, payments and exchange sub-orders.
    /// </summary>
    public class ReprintOrderModel
    {
        /// <summary>
        /// 订单号 
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 操作人编号 
        /// </summary>
        public string oper_no { get; set; }
        /// <summary>
        /// 操作人名称 
        /// </summary>
        public string oper_name { get; set; }
        /// <summary>
        /// 门店编号 
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 门店名称 
        /// </summary>
        public string brh_name { get; set; }
        /// <summary>
        /// 收银机编号
        /// </summary>
        public string mac_no { get; set; }
        /// <summary>
        /// 单据日期
        /// </summary>
        public string create_time { get; set; }
        /// <summary>
        /// 销售日期
        /// </summary>
        public string sale_time { get; set; }
        /// <summary>
        /// 商品总数量 
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 未收款金额
        /// </summary>
        public string wait_amt { get; set; }
        /// <summary>
        /// 已收款总额
        /// </summary>
        public string paid_amt { get; set; }
        /// <summary>
        /// 被抹零的金额
        /// </summary>
        public string dibs_amt { get; set; }
        /// <summary>
        /// 整单优惠
        /// </summary>
        public string prom_amt { get; set; }
        /// <summary>
        /// 业务场景
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 订单详情
        /// </summary>
        public List<ReprintOrderItemModel> item { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public List<ReprintOrderPayModel> list { get; set; }
        /// <summary>
        /// 换货子单
        /// </summary>
        public List<ExchangeModel> exchange_items { get; set; }
        /// <summary>
        /// 支付方账户 
        /// </summary>
        public string pay_remote_order { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string company_name { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 总积分
        /// </summary>
        public string sum_point { get; set; }
        /// <summary>
        /// 当前积分
        /// </summary>
        public string current_integral { get; set; }
        /// <summary>
        /// Change given in the current currency.
        /// </summary>
        public string curr_change { get; set; }
        /// <summary>
        /// 不同货币下的电子储余
        /// </summary>
        public string change_balance { get; set; }
        /// <summary>
        /// 小票底部描述信息
        /// </summary>
        public BillSettingModel Bill_setting { get; set; }
        /// <summary>
        /// 是否整单打包  1 打包  0 不打包
        /// </summary>
        public string is_wrap { get; set; }
        /// <summary>
        /// 第三方需要打印的小票
        /// </summary>
        public object prints { get; set; }
        /// <summary>
        /// Kitchen print entries for the order.
        /// </summary>
        public List<CookPrint> cook_print { get; set; }
    }
}
