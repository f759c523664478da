using System;
using System.IO;

namespace K.CashierModule.Helpers
{
    public class FileHelper
    {
        /// <summary>
        /// Empties srcPath but keeps the folder itself. Any failure, including a missing path, is
        /// swallowed, so a partial delete gives no signal to the caller.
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
                        // Recursive delete removes the subfolder with all it contains.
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

    }
}
