/*
 * Request holding only a token, which the constructor requires because no parameterless
 * constructor exists.
 */
namespace K.Model.Requests
{
    public class FullPayModel
    {
        public string token { get; set; }
        public FullPayModel(string token)
        {
            this.token = token;
        }
    }
}
