/*
 * Carries a single string, url, which is null until set.
 */
namespace K.Model.Responses
{
    public class ErpUrlDataModel
    {
        /// <summary>
        /// ERP地址
        /// </summary>
        public string url { get; set; }
    }
}
