/*
 * Operation request for a barcode or for an item chosen by group code and code within the group,
 * plus its entry mode.
 */
namespace K.Model.Requests
{
    public class OperateModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //条码
        public string code { get; set; }

        //组TAB下分组编码
        public string org_code { get; set; }

        //组内品编码
        public string sub_code { get; set; }

        //商品录入模式
        public string way { get; set; }


    }
}
