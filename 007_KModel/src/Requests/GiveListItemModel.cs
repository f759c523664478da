/*
 * Request for the gift item list of a scene and an optional product group.
 */
namespace K.Model.Requests
{
    public class GiveListItemModel
    {
        //token标识
        public string token { get; set; }

        //业务场景：1.兑换；2.赠送
        public string scene { get; set; }

        //商品组标识，只有在兑换赠送活动时才送
        public string group_id { get; set; }
    }
}
