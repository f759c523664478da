/*
 * Request naming a printer by id, with a token.
 */
namespace K.Model.Requests
{
    public class PrinterApplyModel
    {
        //token标识
        public string token { get; set; }

        //打印机id
        public string id { get; set; }
    }
}
