namespace J.Wpf.Services.Dialogs
{
    /// <summary>
    /// 对话框结果
    /// </summary>
    public enum ButtonResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
        /// <summary>
        /// 保存
        /// </summary>
        Save = 8,
        /// <summary>
        /// 返回
        /// </summary>
        Back = 9,
        /// <summary>
        /// 导入订单
        /// </summary>
        ImportOrder = 10,
        /// <summary>
        /// 同 OK
        /// </summary>
        Ok = OK
    }
}
