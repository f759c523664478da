/*
 * Reads and writes string values under SOFTWARE\subKey in the chosen registry hive. Reads return
 * an empty string when the key or value is missing, and writes create the key when it does not
 * exist. No exceptions are caught, so access errors reach the caller.
 */
using Microsoft.Win32;

namespace K.Core.Tools
{
    /// <summary>
    /// 读写 SOFTWARE 下的注册表值
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// 注册表根键
        /// </summary>
        public enum KeyType
        {
            /// <summary>
            /// HKEY_CURRENT_USER
            /// </summary>
            HKCU,
            /// <summary>
            /// HKEY_LOCAL_MACHINE
            /// </summary>
            HKLM
        }

        private static RegistryKey GetRoot(KeyType keyType)
        {
            // Any value other than HKLM maps to HKEY_CURRENT_USER.
            return keyType == KeyType.HKLM ? Registry.LocalMachine : Registry.CurrentUser;
        }

        /// <summary>
        /// 读 SOFTWARE\subKey 下的值，不存在时返回空串
        /// </summary>
        public string GetValue(KeyType keyType, string subKey, string name)
        {
            // The key is opened read-only and is null when it is missing. The using block disposes
            // it either way.
            using (var key = GetRoot(keyType).OpenSubKey(@"SOFTWARE\" + subKey, false))
            {
                // A non-string value, such as a DWORD, comes back as its ToString text.
                return key?.GetValue(name)?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// 写 SOFTWARE\subKey 下的值，键不存在时建立
        /// </summary>
        public void SetValue(KeyType keyType, string subKey, string name, string value)
        {
            // CreateSubKey opens an existing key for writing or creates it. Under HKLM this
            // usually needs elevated rights; otherwise it throws.
            using (var key = GetRoot(keyType).CreateSubKey(@"SOFTWARE\" + subKey))
            {
                // A null value is stored as an empty string.
                key.SetValue(name, value ?? string.Empty);
            }
        }
    }
}
