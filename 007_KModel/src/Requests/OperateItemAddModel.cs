/*
 * Request to add an item by barcode, with its entry mode and a weighed weight, all as text.
 */
namespace K.Model.Requests
{
    public class OperateItemAddModel
    {
        //token标识
        public string token { get; set; }

        //条码
        public string code { get; set; }

        //商品录入模式
        public string way { get; set; }

        //称重的重量
        public string weight { get; set; }
    }
}
