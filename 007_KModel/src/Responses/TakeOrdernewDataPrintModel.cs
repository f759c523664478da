/*
 * Pairs a has_order string flag with a list of order strings; both may be null.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖打印回显
    /// </summary>
    public class TakeOrdernewDataPrintModel
    {
        /// <summary>
        ///  是否允许打印(未打印)
        /// </summary>
        public string has_order { get; set; }

        public List<string> orders { get; set; }
    }
}
