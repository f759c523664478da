/*
 * Holds one store house number and name pair as plain strings.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 切换库存
    /// </summary>
    public class HouseDataModel
    {

        public string store_house_no { get; set; }
        public string store_house_name { get; set; }
    }
}
