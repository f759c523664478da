using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Receipt print layout. Titles and Bottoms share one line type, and the print flags come as
    /// strings, not booleans.
    /// </summary>
    public class BillSettingModel
    {
        /// <summary>
        /// 是否打印门店名称
        /// </summary>
        public string Is_print_branch_name { get; set; }

        /// <summary>
        /// 是否打印单号
        /// </summary>
        public string Is_print_order_id { get; set; }

        /// <summary>
        /// 小票底部数据
        /// </summary>
        public System.Collections.Generic.List<BillBottomTitleInfo> Bottoms { get; set; }

        /// <summary>
        /// 小票头部数据
        /// </summary>
        public List<BillBottomTitleInfo> Titles { get; set; }
    }

    /// <summary>
    /// One header or footer line of the receipt. Row and Size are numeric in meaning but kept as
    /// text.
    /// </summary>
    public class BillBottomTitleInfo
    {
        /// <summary>
        /// 小票底部内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 小票底部打印的行数
        /// </summary>
        public string Row { get; set; }

        /// <summary>
        /// 小票字体大小
        /// </summary>
        public string Size { get; set; }
    }
}
