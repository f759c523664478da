/*
 * Request resuming a card refund reprint for an order, with a reprint type code.
 */
namespace K.Model.Requests
{
    //继续完成退卡打印
    public class ReprintRefundCardOrderModel
    {
        public string token { get; set; }

        //单据主键
        public string order_id { get; set; }

        //reprint_type：结账单退卡时续传入1
        public string reprint_type { get; set; }
    }
}
