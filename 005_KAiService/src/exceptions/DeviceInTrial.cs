/*
 * Carries only a message; its type lets callers catch the trial state separately.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 设备处于待试用状态
    /// </summary>
    public class DeviceInTrial : Exception
    {
        public DeviceInTrial(string message) : base(message)
        {
        }
    }
}
