/*
 * Signals that an AI device has not been activated, carrying only a message.
 */
using System;

namespace K.Service.Exceptions
{
    /// <summary>
    /// AI设备未激活
    /// </summary>
    public class DeviceNotActiveException : Exception
    {
        public DeviceNotActiveException(string message) : base(message)
        {
        }
    }
}
