/*
 * Request that edits one line of an exchange or gift order, found by line_id; every value,
 * including the quantity, is a string.
 */
namespace K.Model.Requests
{
    public class ExchangeGiveModel
    {
        //token标识
        public string token { get; set; }

        //业务场景；1.兑换；2.赠送
        public string scene { get; set; }

        //行的标识
        public string line_id { get; set; }

        //操作标识；1.增加一行；2.删除一行；3.改变数量
        public string operate { get; set; }

        //调整后的数量
        public string qty { get; set; }
    }
}
