/*
 * Request to add an item by barcode with its kind, operation code and item_clsno, all as strings.
 */
namespace K.Model.Requests
{
    public class PreItemAddModel
    {
        //token标识
        public string token { get; set; }

        //条码
        public string code { get; set; }

        //商品类型
        public string kind { get; set; }

        //操作代码
        public string operate { get; set; }

        //商品编码
        public string item_clsno { get; set; }
    }
}
