using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖拆单退货可退商品详情
    /// </summary>
    public class TakeoutReturnDetailsModel
    {
        /// <summary>
        /// Line id for the return request.
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        ///  订单号
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 用于拆单的退货金额[预留]
        /// </summary>
        public string return_total_amt { get; set; }
        /// <summary>
        /// 用于前端拆单入库通知数量[预留]
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 当前传递商品列表[用于拆单商品回传]
        /// </summary>
        public List<TakeoutGoodsInfoModel> curr_details { get; set; }
        /// <summary>
        /// 可退商品列表
        /// </summary>
        public List<TakeoutGoodsDetailsInfoModel> details { get; set; }
    }

    /// <summary>
    /// Item line sent back for a split return. org_price is the price the client passes in and
    /// price is the return price.
    /// </summary>
    public class TakeoutGoodsInfoModel
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 前端传递可退的商品价格
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// Unit price used for the return.
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 退货数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 商品行id
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 退货总金额
        /// </summary>
        public string total_price { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_id { get; set; }
        /// <summary>
        /// sku编码
        /// </summary>
        public string sku_id { get; set; }
        /// <summary>
        /// 大Pos第三方商品编码
        /// </summary>
        public string third_product_code { get; set; }
    }

    /// <summary>
    /// 外卖商品详情
    /// </summary>
    public class TakeoutGoodsDetailsInfoModel
    {
        /// <summary>
        /// 是否可增加商品数量退,Y=可以，N=不能
        /// </summary>
        public string can_add { get; set; }

        /// <summary>
        /// 是否可减少退货商品数量,Y=可以，N=不能
        /// </summary>
        public string can_reduce { get; set; }

        /// <summary>
        /// 商品条码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Original amount of the line, beside org_price and org_qty.
        /// </summary>
        public string org_amt { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 原始数量
        /// </summary>
        public string org_qty { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public string org_spec_price { get; set; }

        /// <summary>
        /// 退货数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 增减标志，Y表示不用处理，N表示要增加退货量，R表示要减少退货量
        /// </summary>
        public string qty_flag { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 已退数量
        /// </summary>
        public string refund_qty { get; set; }

        /// <summary>
        /// 行ID
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 总价
        /// </summary>
        public string total_price { get; set; }
    }


}
