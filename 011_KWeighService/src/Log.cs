using System;
using System.IO;
using System.Text;

namespace K.WeighService
{
    public static class Log
    {
        /// <summary>
        /// 写入电子秤日志
        /// </summary>
        /// <param name="errorSource">来源</param>
        /// <param name="errorMethod">内容</param>
        public static void WriteLog(string errorSource, string errorMethod = "")
        {
            string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "Weigh");
            try
            {
                Directory.CreateDirectory(logFilePath);
                //日志文件以Weigh+年月日命名
                using (StreamWriter sw = new StreamWriter(Path.Combine(logFilePath, string.Format("Weigh{0:yyyyMMdd}.log", DateTime.Now)), true, Encoding.UTF8))
                {
                    sw.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss:fff} {1} {2}", DateTime.Now, errorSource, errorMethod));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
