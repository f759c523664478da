/*
 * Request to delete or refetch a printer name, chosen by type, for a device id and kind.
 */
namespace K.Model.Requests
{
    public class PrinterNameModel
    {
        //token标识
        public string token { get; set; }

        //删除的标识2 重新获取名称
        public string type { get; set; }

        //打印机类型
        public string kind { get; set; }

        //打印机设备id
        public string id { get; set; }
    }
}
