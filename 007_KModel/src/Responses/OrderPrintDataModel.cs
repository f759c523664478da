/*
 * Carries the print text returned for an order as one string.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 打印返回值
    /// </summary>
    public class OrderPrintDataModel
    {
        public string print_text { get; set; }
    }
}
