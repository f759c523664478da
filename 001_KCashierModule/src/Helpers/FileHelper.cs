/*
 * Static file-system helpers for emptying a directory while keeping the directory itself, checking
 * that a file exists and is not empty, and extracting a zip archive into a folder with overwrite.
 * The delete and extract routines catch every exception. Deletion reports nothing, while
 * extraction reports success as a boolean.
 */
using System;
using System.IO;

namespace K.CashierModule.Helpers
{
    public class FileHelper
    {
        /// <summary>
        /// Removes every file and subdirectory inside srcPath but not srcPath itself. Any
        /// exception, including a missing directory, ends the loop silently, so entries handled
        /// before the failure stay deleted and later ones remain.
        /// </summary>
        public static void DelectDir(string srcPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录

                foreach (FileSystemInfo i in fileinfo)
                {
                    if (i is DirectoryInfo)            //判断是否文件夹
                    {
                        DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                        subdir.Delete(true);          //删除子目录和文件
                    }
                    else
                    {
                        File.Delete(i.FullName);      //删除指定文件
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 图片文件存在且不为空
        /// </summary>
        public static bool IsImageExist(string path)
        {
            // A zero-length file is reported as absent, the same as a missing one.
            return File.Exists(path) && new FileInfo(path).Length > 0;
        }

        /// <summary>
        /// 解压 zip 包到目标目录（已有文件覆盖），成功返回 true
        /// </summary>
        public static bool UnCompress(string zipFile, string targetDir)
        {
            try
            {
                Directory.CreateDirectory(targetDir);
                using (var archive = System.IO.Compression.ZipFile.OpenRead(zipFile))
                {
                    foreach (var entry in archive.Entries)
                    {
                        string file = Path.Combine(targetDir, entry.FullName);
                        // An entry with an empty Name is a directory entry, since its FullName
                        // ends in a separator, so only the folder is created.
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            Directory.CreateDirectory(file);
                            continue;
                        }
                        // The parent folder is created first because an archive may list a file
                        // before its directory entry, or without one.
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, file, true);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure returns false, but files extracted before the failure are left in
                // place.
                return false;
            }
        }

    }
}
