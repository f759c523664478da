using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Member exchange list.
    /// </summary>
    public class ExChangeGoodsListDataModel
    {
        /// <summary>
        /// 会员兑换列表
        /// </summary>
        public List<ExChangeGoodsListInfoModel> list { get; set; }
    }

    /// <summary>
    /// Exchangeable item. price holds points, not money. sale_status 0 buyable, 1 not buyable, 2
    /// bookable, 3 bookable but over the limit.
    /// </summary>
    public class ExChangeGoodsListInfoModel
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string row { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 商品类型
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 商品类型编码
        /// </summary>
        public string item_cls_no { get; set; }

        /// <summary>
        /// 商品类型名称
        /// </summary>
        public string item_cls_name { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string item_spec { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 可兑换积分
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 可购买状态，0-可购买，1-不可购买，2-可预约，3-可预约超出上限
        /// </summary>
        public string sale_status { get; set; }

        /// <summary>
        /// 不可购买原因
        /// </summary>
        public string sale_msg { get; set; }
    }
}
