/*
 * Reads a JSON task of products and image addresses and, on a background task, saves one .jpg per
 * product number into a folder. The bytes come from a supplied delegate, a local file copy or a
 * web download. Each saved image is recorded once per product number in GlobalClass.AiMatchImages,
 * after which the callback runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using K.AiService.dtos;
using K.Core.Common;
using K.Core.Definition;
using Newtonsoft.Json;

namespace K.AiService.helpers
{
    /// <summary>
    /// AI匹配图片下载
    /// </summary>
    public static class AiDownLoadHelper
    {
        /// <summary>
        /// 按任务文件下载图片（任务中的地址为网址或本地文件）
        /// </summary>
        /// <param name="taskPath">任务文件</param>
        /// <param name="matchPath">图片保存目录</param>
        /// <param name="reAdaptor">是否重新下载已存在的图片</param>
        /// <param name="callback">完成回调</param>
        public static void DownLoadImages(string taskPath, string matchPath, bool reAdaptor, Action callback)
        {
            DownLoadImages(taskPath, matchPath, null, false, reAdaptor, callback);
        }

        /// <summary>
        /// 按任务文件下载图片，getImage 不为空时由AI服务取图片数据
        /// </summary>
        /// <param name="taskPath">任务文件</param>
        /// <param name="matchPath">图片保存目录</param>
        /// <param name="getImage">取图片数据的方法</param>
        /// <param name="byKey">true 按商品编号取图片，false 按商品名称取图片</param>
        /// <param name="reAdaptor">是否重新下载已存在的图片</param>
        /// <param name="callback">完成回调</param>
        public static void DownLoadImages(string taskPath, string matchPath, Func<string, byte[]> getImage, bool byKey, bool reAdaptor, Action callback)
        {
            // Queues the work and returns at once, so the images exist only when the callback
            // runs, not when this method returns.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var task = ReadTask(taskPath);
                    // A missing file or a JSON null returns from the lambda here, so the callback
                    // at its end is not invoked.
                    if (task == null) return;
                    if (!Directory.Exists(matchPath))
                    {
                        Directory.CreateDirectory(matchPath);
                    }
                    foreach (var item in task.ProductList)
                    {
                        // The number names the file and keys the shared list, so an entry without
                        // one is skipped.
                        if (string.IsNullOrEmpty(item.ProductNumber)) continue;
                        var file = Path.Combine(matchPath, item.ProductNumber + ".jpg");
                        try
                        {
                            // An existing file is kept unless reAdaptor forces a new fetch; a kept
                            // file is still recorded below.
                            if (reAdaptor || !File.Exists(file))
                            {
                                if (getImage != null)
                                {
                                    // byKey chooses whether the delegate gets the product number
                                    // or the product name; a null or empty result skips the
                                    // product without writing a file.
                                    var bytes = getImage(byKey ? item.ProductNumber : item.ProductName);
                                    if (bytes == null || bytes.Length == 0) continue;
                                    File.WriteAllBytes(file, bytes);
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(item.Url)) continue;
                                    // A Url naming an existing local file is copied over the
                                    // target; any other Url is downloaded.
                                    if (File.Exists(item.Url))
                                    {
                                        File.Copy(item.Url, file, true);
                                    }
                                    else
                                    {
                                        using (var webClient = new WebClient())
                                        {
                                            webClient.DownloadFile(item.Url, file);
                                        }
                                    }
                                }
                            }
                            if (!File.Exists(file)) continue;
                            // 同一商品只保留一条
                            var old = GlobalClass.AiMatchImages.FirstOrDefault(x => x.Key == item.ProductNumber);
                            if (old != null)
                            {
                                old.Path = file;
                                old.Url = item.Url;
                                continue;
                            }
                            GlobalClass.AiMatchImages.Add(new AIMatchImage
                            {
                                Key = item.ProductNumber,
                                Name = item.ProductName,
                                Url = item.Url,
                                Path = file
                            });
                        }
                        catch (Exception e)
                        {
                            Log.WriteLog("下载Ai图片失败", item.ProductName, e);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.WriteLog(nameof(AiDownLoadHelper), nameof(DownLoadImages), e);
                }
                // This call sits outside both try blocks, so an exception thrown by the callback
                // faults the task instead of being logged.
                callback?.Invoke();
            });
        }

        /// <summary>
        /// 任务文件中已匹配到图片的商品数
        /// </summary>
        /// <param name="taskPath">任务文件</param>
        /// <returns></returns>
        public static int GetSuccessCount(string taskPath)
        {
            var task = ReadTask(taskPath);
            if (task == null) return 0;
            // Counts entries with a non-empty Url, whether or not an image was saved; returns 0 if
            // the file is missing.
            return task.ProductList.Count(x => !string.IsNullOrEmpty(x.Url));
        }

        /// <summary>
        /// 读取任务文件
        /// </summary>
        private static AiTaskDto ReadTask(string taskPath)
        {
            if (!File.Exists(taskPath)) return null;
            // Without a byte-order mark the text is decoded with Encoding.Default, so whatever
            // writes the file must use that encoding for non-ASCII names to read back intact.
            var json = File.ReadAllText(taskPath, Encoding.Default);
            return JsonConvert.DeserializeObject<AiTaskDto>(json);
        }
    }
}
