/*
 * Holds the print templates the server returns for printing it completes.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 服务端完成打印的打印模板结构
    /// </summary>
    public class PrintTemplateData
    {
        public List<PrintTemplate> print_infos { get; set; }
    }
}
