/*
 * ExchangeInfoModel extends ExchangeMsgModel, so besides its exchange figures and authorization
 * fields it inherits Message, Ok, Title, Cancel_Text, Default and the Items list; ExchangeModel
 * stands alone with three string fields.
 */
namespace K.Model.Responses
{
    public class ExchangeInfoModel : ExchangeMsgModel
    {
        /// <summary>
        /// Integral, limit, stock, end date and amount all arrive as strings and need parsing
        /// before comparison.
        /// </summary>
        public string can_exchange_integral { get; set; }
        public string exchange_need_integral { get; set; }
        public string exchange_limit { get; set; }
        public string exchange_stock { get; set; }
        public string exchange_enddate { get; set; }
        public string exchange_need_amt { get; set; }

        /// <summary>
        /// 授权码，主管授权则返回
        /// </summary>
        public string auth_name { get; set; }

        /// <summary>
        /// 授权状态
        /// </summary>
        public string auth_type { get; set; }
    }

    public class ExchangeModel
    {
        /// <summary>
        /// 兑换商品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 兑换商品所需积分
        /// </summary>
        public string item_integral { get; set; }

        /// <summary>
        /// 已兑换商品的数量
        /// </summary>
        public string item_count { get; set; }
    }
}
