namespace K.Service.Dtos.Nfc
{
    /// <summary>
    /// 操作类型 pop 弹出 show 显示，  update 更新
    /// </summary>
    public enum OperateType
    {
        /// <summary>
        /// show is declared first, so it is the default value 0.
        /// </summary>
        show,
        pop,
        update,
        hide,
        New,
        ChangeGoods,
        Pay,
        Cancel,
        IncomeAndPayment,
    }
}
