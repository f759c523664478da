/*
 * Request for one goods entry line in purchasing, purchase returns or distribution receiving.
 * Besides the scene and line, it says how the item was entered, whether to add a price management
 * order, the purchase price, the salesperson and whether to parse item data, all as strings.
 */
namespace K.Model.Requests
{
    public class InputModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //业务场景 0.进货；1.进货退货；2.配送入库；3.配送入库出库
        public string scene { get; set; }

        //行号
        public string code { get; set; }

        //录入方式 1.扫描；9.录入
        public string way { get; set; }

        //是否新增商品价格管理单
        public string is_add_item_price { get; set; }

        //进价
        public string in_price { get; set; }

        //业务员
        public string in_saleman { get; set; }

        //是否商品资料解析
        public string is_analyze { get; set; }
    }
}
