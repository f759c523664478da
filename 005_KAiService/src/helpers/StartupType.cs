/*
 * Enumerates two auto-start methods: Task and Register.
 */
namespace K.AiService.helpers
{
    #region 设置自启动
    /// <summary>
    /// 设置自启动方式
    /// </summary>
    public enum StartupType
    {
        Task,
        Register
    }
    #endregion
}
