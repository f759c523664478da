/*
 * Extracts a zip archive into a folder with SharpZipLib's FastZip, overwriting files that already
 * exist and applying a password only when one is given.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace K.Core.Tools
{
    /// <summary>
    /// zip 压缩包处理
    /// </summary>
    public static class ZipHelper
    {
        /// <summary>
        /// 解压到目标目录，同名文件覆盖；password 为空表示没有密码
        /// </summary>
        public static void UnZip(string zipFile, string targetDir, string password)
        {
            var fastZip = new FastZip();
            if (!string.IsNullOrEmpty(password))
            {
                fastZip.Password = password;
            }
            // The null filters extract every entry, and the final true restores each entry's
            // stored timestamp.
            fastZip.ExtractZip(zipFile, targetDir, FastZip.Overwrite.Always, null, null, null, true);
        }
    }
}
