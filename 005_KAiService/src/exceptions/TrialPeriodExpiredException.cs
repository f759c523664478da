/*
 * Carries only a message; its type marks an expired trial or an inactive device for callers.
 */
using System;

namespace K.AiService.exceptions
{
    /// <summary>
    /// 试用到期或设备未激活
    /// </summary>
    public class TrialPeriodExpiredException : Exception
    {
        public TrialPeriodExpiredException(string message) : base(message)
        {
        }
    }
}
