/*
 * Posts a JSON string as UTF-8 and returns the reply body read as UTF-8, or an empty string when
 * there is no response stream.
 */
using System.IO;
using System.Net;
using System.Text;

namespace K.AiService.helpers
{
    /// <summary>
    /// 食方插件的HTTP请求
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// 发送JSON请求并返回响应内容
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="json">请求参数</param>
        /// <param name="timeOut">超时时间（毫秒）</param>
        /// <returns></returns>
        public static string Post(string url, string json, int timeOut)
        {
            // A null json sends an empty body. ContentLength counts bytes, not characters: two
            // Chinese characters are 6 bytes in UTF-8, not 2.
            var bytes = Encoding.UTF8.GetBytes(json ?? "");
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            // Applies in milliseconds to GetRequestStream and GetResponse; a timeout or an error
            // status throws WebException, which nothing here catches.
            request.Timeout = timeOut;
            request.ContentLength = bytes.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var respStream = response.GetResponseStream())
            {
                if (respStream == null) return string.Empty;
                using (var reader = new StreamReader(respStream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
