/*
 * Carries only item_stock_message, the same member name CartDataModel and GiftCouponModel use.
 */
namespace K.Model.Responses
{
    public class ExchangeGiftItemDataModel
    {
        /// <summary>
        /// 退货库存异常提示信息
        /// </summary>
        public string item_stock_message { get; set; }
    }
}
