/*
 * Extracts every entry of a ZIP archive into a target folder with SharpZipLib, creating folders as
 * needed. It returns the full paths of the files written, in archive order; folder entries are
 * created but not listed.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace K.AiService.helpers
{
    /// <summary>
    /// 压缩包工具
    /// </summary>
    public static class KmZip
    {
        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFile">压缩包路径</param>
        /// <param name="targetPath">解压目录</param>
        /// <param name="password">解压密码，为空表示无密码</param>
        /// <returns>解压出的文件路径</returns>
        public static List<string> UnZip(string zipFile, string targetPath, string password = "")
        {
            var files = new List<string>();
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            using (var zip = new ZipFile(zipFile))
            {
                // An empty password leaves Password unset, so the entries of an encrypted archive
                // fail when read.
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                var root = Path.GetFullPath(targetPath);
                foreach (ZipEntry entry in zip)
                {
                    // Both slash kinds become the platform separator before joining to the root;
                    // for example, "img/a.jpg" becomes "img\a.jpg" on Windows.
                    var name = entry.Name.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
                    var fullName = Path.GetFullPath(Path.Combine(root, name));
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(fullName);
                        continue;
                    }
                    // Creates parent folders for file entries whose folder has no entry of its own
                    // in the archive.
                    var dir = Path.GetDirectoryName(fullName);
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    using (var input = zip.GetInputStream(entry))
                    using (var output = File.Create(fullName))
                    {
                        input.CopyTo(output);
                    }
                    files.Add(fullName);
                }
            }
            return files;
        }
    }
}
