/*
 * Adds a kind code to every QueryItemModel field for grouped queries.
 */
namespace K.Model.Requests
{
    public class QueryKindPreModel : QueryItemModel
    {
        //商品类型:c表示分组 p为PRE下面的三个TAB键
        public string kind { get; set; }
    }
}
