using System;

namespace K.Model.Responses
{
    /// <summary>
    /// Card operation result. CscType 1 means cashier and 2 means supervisor; RetCode holds the
    /// result as text, and PDChek is PF wholesale or LS retail.
    /// </summary>
    public class CardResultDataModel
    {
        /// <summary>
        /// 最低操作权限
        /// 1-收银，2-主管
        /// </summary>
        public String CscType { get; set; }
        /// <summary>
        /// erp自定义版本
        /// </summary>
        public String ErpVersion { get; set; }
        /// <summary>
        /// 输入报文
        /// </summary>
        public String InputString { get; set; }
        /// <summary>
        /// 返回消息
        /// </summary>
        public String Message { get; set; }
        /// <summary>
        /// 操作类型
        /// </summary>
        public String OperType { get; set; }
        /// <summary>
        /// 返回报文
        /// </summary>
        public String OutputString { get; set; }
        /// <summary>
        /// 批发、零售，为选填参数：PF-批发、LS-零售
        /// </summary>
        public String PDChek { get; set; }
        /// <summary>
        /// 售货方式,为选填参数：‘PF’--批发,‘LS’--零售
        /// </summary>
        public String PDKey { get; set; }
        /// <summary>
        /// 执行结果
        /// </summary>
        public String RetCode { get; set; }
        /// <summary>
        /// 是否需要输入单据
        /// </summary>
        public String CheckKeyFlag { get; set; }
    }
}
