/*
 * Request to look up exchange or gift goods by scene and product code.
 */
namespace K.Model.Requests
{
    public class ExChangeGoodsListModel
    {
        public string token { get; set; }
        //请求业务场景，1.查询兑换商品，2.查询赠送商品
        public string scene { get; set; }
        //商品代码
        public string code { get; set; }
    }
}
