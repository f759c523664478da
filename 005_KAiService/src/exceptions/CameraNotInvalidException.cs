/*
 * Carries only a message; its type lets callers catch camera failures separately.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 摄像头不可用（打开失败或被占用）
    /// </summary>
    public class CameraNotInvalidException : Exception
    {
        public CameraNotInvalidException(string message) : base(message)
        {
        }
    }
}
