/*
 * Pre-payment request built only through constructors, since there is no parameterless one; the
 * shorter overloads leave way at "1" or scene at null.
 */
namespace K.Model.Requests
{
    public class PrePayModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string way { get; set; }
        public string scene { get; set; }
        /// <summary>
        /// Sets way to "1" when the caller gives none, and leaves scene null.
        /// </summary>
        public PrePayModel(string token, string operate)
        {
            this.token = token;
            this.operate = operate;
            this.way = "1";
        }
        public PrePayModel(string token, string operate, string way)
        {
            this.token = token;
            this.operate = operate;
            this.way = way;
        }
        /// <summary>
        /// Only this overload sets scene; the other two leave it null.
        /// </summary>
        public PrePayModel(string token, string operate, string way, string scene)
        {
            this.token = token;
            this.operate = operate;
            this.way = way;
            this.scene = scene;
        }
    }
}
