/*
 * Member lookup by a number string, with a token.
 */
namespace K.Model.Requests
{
    public class QueryVipModel
    {
        //包含查询号码参数
        public string number { get; set; }

        //token标识
        public string token { get; set; }
    }
}
