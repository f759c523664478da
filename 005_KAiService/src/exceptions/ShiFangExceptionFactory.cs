using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 食方插件错误转异常
    /// </summary>
    public class ShiFangExceptionFactory
    {
        /// <summary>
        /// 根据插件返回的错误码创建异常
        /// </summary>
        /// <param name="errCode">错误码</param>
        /// <param name="errMsg">错误信息</param>
        /// <returns></returns>
        public Exception CreateException(int errCode, string errMsg)
        {
            return new Exception($"食方返回错误：[{errCode}]{errMsg}");
        }
    }
}
