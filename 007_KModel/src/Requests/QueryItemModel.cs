/*
 * Item query by barcode and category, with a stock filter code; QueryKindPreModel inherits these
 * fields and adds a kind.
 */
namespace K.Model.Requests
{
    public class QueryItemModel
    {
        //条码
        public string code { get; set; }

        //token标识
        public string token { get; set; }

        //商品类别编号
        public string item_clsno { get; set; }

        //是否过滤没有库存不能下单零售的商品 3:过滤
        public string is_auto_stock { get; set; }
    }
}
