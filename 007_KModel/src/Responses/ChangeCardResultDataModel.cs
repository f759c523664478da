namespace K.Model.Responses
{
    /// <summary>
    /// Card swap result: the new card number, its balance, and the operator and supervisor who did
    /// the swap. The amounts are strings.
    /// </summary>
    public class ChangeCardResultDataModel
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public string OperType { get; set; }

        /// <summary>
        /// 标记客户端类型
        /// </summary>
        public string CscType { get; set; }

        /// <summary>
        /// 批发、零售，为选填参数：PF-批发、LS-零售
        /// </summary>
        public string PDChek { get; set; }

        /// <summary>
        /// erp自定义版本
        /// </summary>
        public string ErpVersion { get; set; }

        /// <summary>
        /// 执行结果
        /// </summary>
        public string RetCode { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回换卡新卡号
        /// </summary>
        public string ChangeCardNo { get; set; }

        /// <summary>
        /// 返回换卡新卡余额
        /// </summary>
        public string ChangeCardAmt { get; set; }

        /// <summary>
        /// 返回换卡余额标志
        /// </summary>
        public string ChangeAmtFlag { get; set; }

        /// <summary>
        /// 返回操作员编号
        /// </summary>
        public string ChangeCscCom { get; set; }

        /// <summary>
        /// 返回操作员姓名
        /// </summary>
        public string ChangePosName { get; set; }

        /// <summary>
        /// 返回主管编号
        /// </summary>
        public string ChangeCscSup { get; set; }
    }
}
