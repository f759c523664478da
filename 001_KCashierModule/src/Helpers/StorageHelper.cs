/*
 * Returns a named folder beside a given file, creating it when it does not exist yet.
 */
using System.IO;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 存储路径
    /// </summary>
    public class StorageHelper
    {
        /// <summary>
        /// 文件所在目录下的子目录（不存在时创建），如升级包旁的解压目录
        /// </summary>
        public static string GetDirectoryName(string file, string name)
        {
            // If the path has no folder part, the result is the bare name, which resolves against
            // the current directory.
            string dir = Path.Combine(Path.GetDirectoryName(file) ?? string.Empty, name);
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
