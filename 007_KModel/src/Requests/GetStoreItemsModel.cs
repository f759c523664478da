/*
 * Request that carries only a token string.
 */
namespace K.Model.Requests
{
    public class getStoreItemsModel
    {
        //token标识
        public string token { get; set; }
    }
}
