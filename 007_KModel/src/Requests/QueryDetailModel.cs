/*
 * Request for one recharge plan's detail by id, with a token.
 */
namespace K.Model.Requests
{
    public class QueryDetailModel
    {
        //充值规则id
        public string id { get; set; }
        //token标识
        public string token { get; set; }
    }
}
