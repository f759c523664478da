namespace K.Core.Definition
{
    /// <summary>
    /// Names of the application's modules. Each value equals its field name, so the value can be
    /// matched against the constant's name as text.
    /// </summary>
    public class ModuleName
    {
        /// <summary>
        /// 系统功能
        /// </summary>
        public const string SystemInitModule = "SystemInitModule";

        /// <summary>
        /// 权限管理功能
        /// </summary>
        public const string LoginModule = "LoginModule";

        /// <summary>
        /// 数据同步功能
        /// </summary>
        public const string DataSyncModule = "DataSyncModule";

        /// <summary>
        /// 门店收银
        /// </summary>
        public const string CashierModule = "CashierModule";

        /// <summary>
        /// 双屏逻辑
        /// </summary>
        public const string DoubleScreenModule = "DoubleScreenModule";
    }
}
