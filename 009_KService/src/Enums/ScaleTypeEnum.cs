namespace K.Service.Enums
{
    /// <summary>
    /// 电子秤类型
    /// </summary>
    public enum ScaleTypeEnum:short
    {
        /// <summary>
        /// 计重
        /// </summary>
        Pc,
        /// <summary>
        /// 计价
        /// </summary>
        Price,
        /// <summary>
        /// 中科英泰
        /// </summary>
        Wintec,
        /// <summary>
        /// 中科英泰 AnyPos 系列
        /// </summary>
        WintecAnyPos_363
    }
}
