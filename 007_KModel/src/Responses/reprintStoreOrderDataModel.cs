/*
 * Wraps the store-order reprint payload as an untyped object, so any print JSON passes through.
 */
namespace K.Model.Responses
{
    public class reprintStoreOrderDataModel
    {
        /// <summary>
        /// 收银机打印的小票
        /// </summary>
        public object prints { get; set; }
    }
}
