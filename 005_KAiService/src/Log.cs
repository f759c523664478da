/*
 * Appends timestamped diagnostic entries to a log file that changes each day under the
 * application's Logs\Ai folder. WriteLog is an extension on string, so callers can write
 * source.WriteLog(...) or Log.WriteLog(source, ...).
 */
using System;
using System.IO;
using System.Text;

namespace K.AiService {
    public static class Log {

        /// <summary>
        /// 写入异常日志
        /// </summary>
        /// <param name="errorSource">来源</param>
        /// <param name="e">异常消息</param>
        /// <param name="errorMethod">方法</param>
        public static void WriteLog(this string errorSource, string errorMethod = "", Exception e = null) {
            // The folder is BaseDirectory plus \Logs\Ai. The file name is Ai plus the current date
            // as yyyyMMdd with a .log extension, and it is opened in append mode.
            string logFilePath = AppDomain.CurrentDomain.BaseDirectory + @"\Logs" + @"\Ai";//获得当前执行文件（由本项目生成的exe文件）所在的目录
            // Any failure while creating the folder or writing the entry is swallowed by the empty
            // catch, so logging never throws into the caller.
            try {
                //判断目标路径下是否存在文件夹，如果不存在，则创建文件夹
                DirectoryInfo di = Directory.CreateDirectory(logFilePath);
                if (!di.Exists) {
                    di.Create();
                }
                //在日志文件夹下创建文件，日志文件以Log文件名+年月日命名
                StreamWriter sw = new StreamWriter(string.Format("{0}\\Ai{1:yyyyMMdd}.log", logFilePath, DateTime.Now), true, Encoding.GetEncoding("utf-8"));
                var separate = string.Format("================================{0:yyyy-MM-dd HH:mm:ss:fff}================================", DateTime.Now);
                sw.WriteLine(string.Empty);
                sw.WriteLine(separate);
                sw.WriteLine($"方法:{errorSource} " + errorMethod);
                if (e != null) {
                    // The inner exception's message is appended directly after the outer message,
                    // with no separator.
                    sw.WriteLine("错误消息: " + e.Message + (e.InnerException == null ? "" : e.InnerException.Message));
                    sw.WriteLine("调用堆栈: " + e.StackTrace);
                }
                sw.WriteLine(separate);
                sw.WriteLine(string.Empty);
                sw.Flush();
                sw.Close();
            }
            catch (Exception) {

            }
        }
    }
}
