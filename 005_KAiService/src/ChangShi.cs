/*
 * Drives a separate local HTTP service, started from an executable and reached at UrlPrefix, to
 * implement ISession. Init holds a static lock while it does three things in order. First it makes
 * sure the service package is installed, copying and unzipping it when the backend reports a file
 * path. Then it starts the process and waits for its port. Finally it checks registration and, if
 * that passes, replays image matching from a saved task file. Most other operations reduce to one
 * Get or Post call. These helpers add the prefix, look up a per-path timeout, block on a task and
 * turn service error bodies into exceptions. _isZipSuccess links DownloadServer and StartServer,
 * so an install that failed part way keeps the process from being launched.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Core.Common;
using K.Service;
using K.Service.Dtos;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService
{
    /// <summary>
    /// 畅识
    /// </summary>
    public class ChangShi : ISession
    {
        //设备类型
        private const string DeviceType = "7"; 
        private const string DeviceName = "畅识";
        private const string Extension = "";//参考协议文件扩展名变量定义类型赋值
        private const string UrlPrefix = "http://localhost:17339/";
        private const string AiName = "changshi"; //Ai文件名称 用于下载

        private const string ExeName = "craft_cata_32.exe";

        private const string ProcessName = "craft_cata_32";

        /// <summary>
        /// Static, so every instance in the process shares it, and two Init calls never install or
        /// start the service at the same time.
        /// </summary>
        private static readonly object Lock = new object();

        private readonly IDataService _dataService;
        /// <summary>
        /// The service is unzipped under BaseDirectory/changshi, so the executable's presence here
        /// decides two things. StartServer will not launch without it, and DownloadServer uses it
        /// to tell whether a missing download path is fatal.
        /// </summary>
        private readonly string _exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "changshi", "bin", "craft_cata_32.exe");
        /// <summary>
        /// AIImagesAdaptor writes the product list here as JSON, and LoadAiMatchImages reads it
        /// back on later starts to repeat matching without a new product list.
        /// </summary>
        private readonly string _matchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");
        private readonly string _matchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");
        private readonly string _exportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata", "CS");
        /// <summary>
        /// Holds the same absolute folder as _exportPath. DownLoad uses it as the default unzip
        /// target and ExportLearningData uses it as the folder for the exported file, while
        /// GetAiType reports _exportPath.
        /// </summary>
        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata", "CS");
        /// <summary>
        /// Starts as true so a run that installs nothing does not block StartServer. DownloadServer
        /// sets it to false before copying and back to true only on the paths that finish. When the
        /// copy or unzip throws, it stays false and StartServer refuses to launch for this
        /// instance.
        /// </summary>
        private bool _isZipSuccess = true;

        /// <summary>
        /// Keys are the relative path exactly as passed to Get, Post or Delete, and the lookup runs
        /// before UrlPrefix is added. So "download-match-images" gets 240000 ms, while
        /// "match-images" or an already prefixed URL falls back to 5000 ms.
        /// </summary>
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();

        /// <summary>
        /// 消息通知
        /// </summary>
        public event Action<string> OnMessage;

        /// <summary>
        /// One boundary per instance frames multipart uploads in Post. The GUID makes it unlikely
        /// that the same text appears inside the uploaded file bytes.
        /// </summary>
        private readonly string boundary = $"---{Guid.NewGuid()}";

        /// <summary>
        /// Sent with registration and built into the trial path. The trial timeout key in the
        /// constructor uses the same value, so the 30 s entry matches the path Trial posts to.
        /// </summary>
        private readonly string channelId = "YOUR_CHANNEL_ID";

        //图片匹配回调
        Action AdaptorAfter;

        /// <summary>
        /// Only stores the data service and fills the timeout table. Nothing talks to the service
        /// until Init or another method runs.
        /// </summary>
        public ChangShi(ChangShiParam param)
        {
            _dataService = param.DataService;
            _timeoutDict.Add("register", 30000);
            _timeoutDict.Add("dynamic-mappings/export/metadata", 30000);
            _timeoutDict.Add("dynamic-mappings/import/metadata", 30000);
            _timeoutDict.Add("config/image-crop-window", 30000);
            _timeoutDict.Add("products/~delete", 60000);
            _timeoutDict.Add("download-match-images", 240000);
            _timeoutDict.Add("reset-dynamic-mapping", 60000);
            _timeoutDict.Add($"trials/{channelId}", 30000);
        }

        /// <summary>
        /// 初始化变更
        /// </summary>
        public void Init()
        {
            // The lock is held across the download check, copy, unzip, process start and the port
            // wait of up to 30 s, so a concurrent caller waits for all of it.
            lock (Lock)
            {
                try
                {
                    DownloadServer();
                    InitAi();
                }
                catch (Exception ex)
                {
                    Log.WriteLog("初始化异常", ex.Message);
                    // The error is rethrown after logging, so the caller sees it. If
                    // DownloadServer throws, InitAi is not reached in this call.
                    throw;
                }
            }
        }

        /// <summary>
        /// 加载Ai图片
        /// </summary>
        private void LoadAiMatchImages()
        {
            try
            {
                // Replay runs only when the global picture flag is exactly "1"; any other value
                // skips it without logging.
                if (GlobalClass.IsShowPic == "1")
                {
                    if (File.Exists(_matchTaskPath))
                    {
                        // Clears any callback left by an earlier AIImagesAdaptor call, so the
                        // startup replay runs with no callback and with reAdaptor false.
                        AdaptorAfter = null;
                        AIImagesAdaptorByTask(_matchTaskPath, false);
                    }
                    else
                    {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged and swallowed so that startup continues without
                // pictures.
                Log.WriteLog("加载图片异常", ex.Message);
            }
        }

        public void InitAi()
        {
            OnMessage?.Invoke("启动AI服务...");
            StartServer();
            // Passing false counts trial registrations as registered, so trial devices also get
            // their images reloaded.
            if (CheckRegister(false))
            {
                LoadAiMatchImages();
            }
        }

        private void StartServer()
        {
            // With no executable it returns quietly. The register query that follows in InitAi
            // then fails to connect, and Get throws.
            if (!File.Exists(_exePath))
                return;

            if (!_isZipSuccess)
            {
                Log.WriteLog($"启动服务失败：{_isZipSuccess}", "");
                return;
            }

            // An already running process with this name is reused, not started twice. The port
            // wait below only happens when this call launches the process.
            var processes = System.Diagnostics.Process.GetProcessesByName(ProcessName);
            if (processes.Length == 0)
            {
                var server = System.Diagnostics.Process.Start(_exePath);
                // The register query in InitAi follows at once, so wait (up to 30 s, while the
                // process runs) until the service accepts connections on its port.
                var until = DateTime.Now.AddSeconds(30);
                // The loop stops on the first successful connection, when the process exits, or
                // after 30 s, and none of these throw. If the service is still not listening, the
                // failure surfaces in the register call that follows.
                while (server?.HasExited == false && DateTime.Now < until)
                {
                    try
                    {
                        // The TcpClient constructor connects synchronously and throws
                        // SocketException while nothing listens. The port is read from UrlPrefix,
                        // so it follows any change to that constant.
                        using (new System.Net.Sockets.TcpClient("localhost", new Uri(UrlPrefix).Port))
                            break;
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Registers only when the service reports no non-trial registration. A device on trial can
        /// therefore still be activated with the serial number as its code.
        /// </summary>
        public void InitPos(InitPOSDto dto)
        {
            if (!CheckRegister(true))
            {
                var param = new ChangShiActiveParam()
                {
                    Code = dto.SnNo,
                    ChannelId = channelId
                };

                // When the code is already used, Post turns error code "10005" into the
                // activation-failed message; other service errors come through with the service's
                // message.
                Post<object>("register", param);
            }
        }

        /// <summary>
        /// 激活检查
        /// </summary>
        /// <returns></returns>
        private bool CheckRegister(bool isCheckTrial)
        {
            // If the service is unreachable or returns an error body, Get throws, so this method
            // does not return false in those cases. Example: DeviceId "d1" with Trial true gives
            // false when isCheckTrial is true and true when it is false.
            var result = Get<ChangShiRegisterData>("register");
            if (isCheckTrial)
            {
                return !string.IsNullOrEmpty(result?.DeviceId) && !result.Trial;
            }
            return !string.IsNullOrEmpty(result?.DeviceId);
        }

        /// <summary>
        /// 下载服务
        /// </summary>
        private void DownloadServer()
        {
            OnMessage?.Invoke("正在检测AI服务中...");
            // Asks the backend where the package file for this AI type is. A non-zero Code aborts
            // Init with the backend's message.
            var resExport = _dataService.ExternalPath(new Model.Requests.ExternalPathRequest()
            {
                Category = "ai",
                Type = AiName,
                Token = GlobalClass.User.Token
            });
            if (resExport.Code != 0)
            {
                throw new Exception(resExport.Message);
            }

            // With no path from the backend, an existing executable is enough to continue.
            // Otherwise the user is told the plug-in is still downloading and to retry.
            if (string.IsNullOrEmpty(resExport.Data?.FilePath))
            {
                if (!File.Exists(_exePath))
                    throw new Exception("正在下载Ai插件,请稍候重试");
                return;
            }

            // Marks the install as in progress. Each completed path below sets the flag back to
            // true; an exception leaves it false.
            _isZipSuccess = false;

            var filePath = resExport.Data.FilePath;
            var fileName = Path.GetFileName(filePath);
            Log.WriteLog("服务文件解析完毕", "路径:" + filePath);
            // The package is copied under BaseDirectory/changshi with its own file name, which is
            // the same folder it is unzipped into.
            var target = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, fileName);
            if (!Directory.Exists(Path.GetDirectoryName(target)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(target) ?? string.Empty);
            }
            // A reported path that does not exist on disk is treated as nothing to install.
            if (!File.Exists(filePath))
            {
                Log.WriteLog("2", "路径:" + target);
                _isZipSuccess = true;
                return;
            }
            // A package with the same file name already in the target folder counts as installed.
            // Because the catch below deletes the copy when copying or unzipping fails, its
            // presence means an earlier install finished.
            if (File.Exists(target))
            {
                Log.WriteLog("4", "路径:" + target);
                _isZipSuccess = true;
                return;
            }
            OnMessage?.Invoke("正在安装AI服务...");
            Log.WriteLog("开始拷贝拷贝文件", "源文件：" + filePath + "、目标文件:" + target);
            try
            {
            // File.Copy is called without overwrite. That is only valid because the target's
            // absence was checked just above.
            File.Copy(filePath, target);
            Log.WriteLog("拷贝文件完成", "目标文件:" + target);

            // A package that is not a zip only needs copying, so the flag is restored here.
            if (Path.GetExtension(target) != ".zip")
            {
                _isZipSuccess = true;
                return;
            }
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName);

            Log.WriteLog("解压文件目录:" + path, "");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            #region 结束服务进程，保证可以操作服务关键文件相关信息

            try
            {
                Close();
            }
            catch (Exception exception)
            {
                Log.WriteLog("关闭程序", "Close", exception);
            }
            Log.WriteLog("关闭程序完成", "Close");
            // Every process with the service's name is killed, so the unzip can overwrite the
            // executable and the files it holds open. The next StartServer call then starts a
            // fresh process.
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(ProcessName))
            {
                process.Kill();
                Log.WriteLog("关闭进程:craft_cata_32", "");
            }
            Log.WriteLog("结束进程结束", "");

            #endregion
            Log.WriteLog("开始解压文件", "解压地址:" + path);
            KmZip.UnZip(target, path, "");
            }
            catch
            {
                // A package that was not fully installed is removed so the next install starts over.
                if (File.Exists(target))
                    File.Delete(target);
                // Rethrowing leaves _isZipSuccess false, so this instance will not start the
                // service until a later DownloadServer call completes.
                throw;
            }
            _isZipSuccess = true;
            Log.WriteLog("解压结束", "");
            OnMessage?.Invoke("AI服务安装完成...");

        }

        /// <summary>
        /// 获取Ai类型
        /// </summary>
        /// <returns></returns>
        public AiType GetAiType()
        {
            // Returns fixed capability values that the caller uses to decide which features to
            // offer. For example, SupportManage and SupportPreLearning are false, and the matching
            // AIManage and PreLearning methods throw.
            return new AiType
            {
                //通用变更：
                Name = DeviceName,
                Type = DeviceType,
                BindMessage = "请输入畅识激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string>() { $"[{DeviceName}]算法支持免激活试用30天!", "一台设备仅支持试用1次!", "到期后,如需继续使用,请联系服务商购买激活码!" },
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true,
                SupportClear = true,
                SupportDelete = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = true,
                ExportPath = _exportPath,
                MatchPath = _matchPath,
                Extension = Extension,//参考协议文件扩展名变量定义类型赋值

                //该类型特有变更：
                SupportPreLearning = false,
                SupportScaleSetting = true,
            };
        }

        /// <summary>
        /// Ai图片适配
        /// </summary>
        public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback)
        {
            // The callback is kept in a field because AIImagesAdaptorByTask passes the field, not
            // a parameter, to the download helper. LoadAiMatchImages clears it again.
            AdaptorAfter = callback;

            // The service is asked to fetch its match images before the task is written. This call
            // blocks for up to 240 s through its timeout entry.
            Post<object>("download-match-images");
            var task = new AiTaskDto();
            // Each product becomes a name/key pair in the task, in the same order as aiItems.
            foreach (var item in aiItems)
            {
                var ai = new AiTaskItem
                {
                    ProductName = item.name,
                    ProductNumber = item.key
                };
                task.ProductList.Add(ai);
            }
            var str = JsonConvert.SerializeObject(task);
            var dir = Path.GetDirectoryName(_matchTaskPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // The task file is overwritten on each call and is the one LoadAiMatchImages replays
            // at the next start.
            File.WriteAllText(_matchTaskPath, str, Encoding.Default);
            AIImagesAdaptorByTask(_matchTaskPath, true);
            // Both branches return -1 for both counts, so callers get no success or failure counts
            // from this return value.
            if (callback == null)
            {
                return new AIPicAdaptorDto()
                {
                    SuccessCount = -1,
                    FailCount = -1,
                };
            }
            else
            {
                return new AIPicAdaptorDto()
                {
                    SuccessCount = -1,
                    FailCount = -1,
                };
            }

        }

        /// <summary>
        /// 获取图片byte
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private byte[] GetImage(string name)
        {
            // Returns null on any exception after logging it, so a failed picture becomes a null
            // result for the helper instead of an error.
            byte[] result = null;
            try
            {
                var param = new Dictionary<string, string>()
                {
                    { "name", name }
                };
                // For URLs containing "match-images", Get replaces an HTTP error with an empty
                // body instead of throwing. The name goes into the query string, for example
                // "match-images?name=a+b" for the name "a b".
                result = Get<byte[]>("match-images", param);
            }
            catch (Exception e)
            {
                Log.WriteLog("获取图片异常", e.Message);
            }
            return result;
        }


        /// <summary>
        /// Ai图片根据Task任务适配
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            // GetImage is passed as the per-name fetcher and _matchPath as the folder that
            // receives the pictures. The stored AdaptorAfter callback, null or not, is handed on.
            AiDownLoadHelper.DownLoadImages(path, _matchPath, GetImage, false, reAdaptor, AdaptorAfter);
        }

        public void AIManage()
        {
            throw new Exception("changshi不支持AI管理");
        }

        /// <summary>
        /// AI识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            try
            {
                // Get reads this body straight into the result type without a wrapper. Products
                // with an empty Sku are dropped, and each remaining Sku becomes an item Id.
                var result = Get<ChangShiAiMatchingResultDto>("predict-product-simple");
                var dto = new AutoDetectDataDto
                {
                    Code = "0",
                    Items = result.Products.Where(x => !string.IsNullOrEmpty(x.Sku))?.Select(x => new AutoDetectItem()
                    {
                        Id = x.Sku
                    }).ToList()
                };
                return dto;
            }
            catch (Exception e)
            {
                // Any failure, including a null result or null product list, becomes Code "2" with
                // the exception message instead of an exception.
                Log.WriteLog("AI识别异常", e.Message);
                return new AutoDetectDataDto()
                {
                    Code = "2",
                    Message = e.Message,
                };
            }

        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// 删除或清空数据
        /// </summary>
        /// <param name="dto"></param>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // An empty AICode resets every mapping. Otherwise only the mapping for this code and
            // name is deleted, with Prune false.
            if (string.IsNullOrEmpty(dto.AICode))
            {
                Post<object>("reset-dynamic-mapping");
            }
            else
            {
                var param = new ChangShiDeleteDto()
                {
                    Code = dto.AICode,
                    Name=dto.Name,
                    Prune = false
                };
                Post<object>("delete-dynamic-mapping", param);
            }

            // Status is reported as true whenever Post returns; service errors arrive as
            // exceptions from Post instead.
            return new LearningOperateDto { Status = true };
        }

        /// <summary>
        /// 下载在线学习数据
        /// path 在线学习数据Url 保存地址
        /// targetPath 本地目录保存地址
        /// </summary>
        public string DownLoad(string path, string targetPath,bool isPicture=false)
        {
            //根据配置的导出目录赋值
            if(string.IsNullOrEmpty(targetPath))
            {
                // With no target folder given, the package is unzipped into the export folder.
                targetPath = ExportPath;
            }

            // The result is the first entry of the list UnZip returns, or null when that list is
            // empty.
            var dataList=KmZip.UnZip(path, targetPath, "");
            return dataList.FirstOrDefault();
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            OnMessage?.Invoke("获取AI设备信息...");
            var data = Get<ChangShiRegisterData>("register");
            // Only a null DeviceId counts as not activated here; an empty string passes through to
            // the info list.
            if (data.DeviceId == null)
            {
                throw new Exception("设备未激活");
            }
            var model = new DeviceInfoDto()
            {
                BranchNo = data.Passphrase,
                ShowInfos = new List<AiShowInfo>()
                {
                    new AiShowInfo()
                    {
                        Key = "激活密钥",Value = data.Passphrase
                    },
                    new AiShowInfo()
                    {
                        Key = "设备编号",Value = data.DeviceId
                    },
                    new AiShowInfo()
                    {
                        Key = "该台设备的序列号",Value = data.DeviceSerial
                    }
                }
            };
            return model;
        }

        /// <summary>
        /// 获取秤盘图层
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // Get returns the raw bytes of the camera image without parsing them, and they are
            // sent to the caller as Base64.
            var data = Get<byte[]>("camera-images");
            return new ScaleBitmapDto()
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(data)
            };
        }

        /// <summary>
        /// 获取秤盘设置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            throw new Exception("请调用changshi工具进行秤盘设置");
        }

        /// <summary>
        /// 保存秤盘设置
        /// </summary>
        /// <param name="dto"></param>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            throw new Exception("请调用changshi工具进行秤盘设置");
        }

        /// <summary>
        /// 打开设置秤盘的窗口
        /// </summary>
        public void OpenScaleSetting()
        {
            // Asks the service to open its own crop window, waiting up to 30 s. Whatever the
            // service returns is not used.
            var result = Get<object>("config/image-crop-window");
        }

        public void SetCamera(int cameraIndex)
        {
        }

        /// <summary>
        /// 导入
        /// </summary>
        public LearningOperateDto ImportLearningData(string file)
        {
            try
            {
                // Passing an ImportDto makes Post send a multipart upload. Param "study" becomes
                // the form field name and File is read from disk.
                var import = new ImportDto()
                {
                    Param = "study",
                    File = file
                };
                var result = Post<object>("dynamic-mappings/import/metadata", import);

                return new LearningOperateDto()
                {
                    Status = true
                };
            }
            catch (Exception)
            {
                // Every failure, including an empty file or a service error, is replaced by one
                // generic message, and the original exception is not logged here.
                throw new Exception("畅识导入学习数据失败。");
            }
            
        }

        /// <summary>
        /// 导出
        /// </summary>
        public LearningOperateDto ExportLearningData()
        {
            try
            {
                // The export is read as raw bytes because the path is a byte[] request.
                var data = Get<byte[]>("dynamic-mappings/export/metadata");
                // ExportPath is already absolute, so Path.Combine ignores BaseDirectory and the
                // file lands at ExportPath/study-data, with no extension.
                var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExportPath, "study-data");
                File.WriteAllBytes(path, data);
                return new LearningOperateDto()
                {
                    Status = true,
                    FilePath = path,
                };
            }
            catch (Exception ex)
            {
                // The full exception is logged before the generic rethrow. A missing export folder
                // ends up here, because WriteAllBytes does not create directories.
                Log.WriteLog("畅识导出学习结果异常", $"异常信息:{ex}");
                throw new Exception("畅识导出学习结果失败。");
            }
       

        }

        /// <summary>
        /// 反学习Model处理
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            // Splits the AI code into SKU and product name at the first underscore. "123_Apple"
            // gives Code "123" and ProductName "Apple". "a_b_c" gives "a" and "b", dropping "c".
            // "456" sets both fields to "456". A null or empty code leaves dto unchanged.
            var code = dto.AICode;
            if (!string.IsNullOrEmpty(code))
            {
                if (code.Contains("_"))
                {
                    dto.Code = code.Split('_')[0];
                    dto.ProductName = code.Split('_')[1];
                }
                else
                {
                    dto.Code = code;
                    dto.ProductName = code;
                }
            }

            return dto;
        }
        /// <summary>
        /// 预学习
        /// </summary>
        /// <param name="aiItems"></param>
        public void PreLearning(List<AiItem> aiItems)
        {
            throw new Exception("畅识不支持预学习");
        }

        /// <summary>
        /// 反学习
        /// </summary>
        /// <param name="dto"></param>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Backpropagation is true for every feedback sent from here. SetFeedBack expects Code
            // and ProductName to be filled, for example by ParseSetFeedBackDto.
            var param = new ChangShiAiMarkParam()
            {
                Sku = dto.Code,
                Name = dto.ProductName,
                Backpropagation = true
            };
            // Post treats the error "Feedback uninit prediction task" as a normal empty result, so
            // feedback sent before any prediction returns without an exception.
            Post<object>("prediction-feedback-simple", param);
        }

        /// <summary>
        /// 试用
        /// </summary>
        public void Trial()
        {
            OnMessage?.Invoke("AI试用激活中...");
            // No payload, so Post sends "{}". The path matches the 30 s timeout entry built in the
            // constructor.
            Post<object>($"trials/{channelId}");
        }

        public void UnBindPos(UnBindPosDto dto)
        {
            throw new Exception("畅识算法不支持解绑,请联系经销商解绑");
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <returns></returns>
        private T Delete<T>(string url)
        {
            // The helper runs the request on a task and blocks on it, in the same way as Get and
            // Post. Unlike Post, it reads a successful body directly as T without unwrapping a
            // ChangShiDto.
            T data = default(T);

            int timeOut = 5000;
            if (_timeoutDict.TryGetValue(url, out var value)) timeOut = value;

            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    // The prefix is added inside the task, after the timeout lookup, so timeout
                    // keys must be relative paths.
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }

                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "DELETE";
                    request.Timeout = timeOut;
                    Log.WriteLog("畅识请求地址:" + url, "");
                    var responseStr = string.Empty;
                    try
                    {
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                using (var stream = response.GetResponseStream())
                                {
                                    if (stream != null)
                                    {
                                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                                        {
                                            responseStr = reader.ReadToEnd();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (WebException e)
                    {
                        // A service error body is read as ErrorDto and only its Message is thrown.
                        // With no response at all, for example when the connection is refused, the
                        // original WebException is rethrown.
                        var response = e.Response as HttpWebResponse;
                        if (response != null)
                        {
                            using (var stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                {
                                    using (var reader = new StreamReader(stream))
                                    {
                                        var resultErr = reader.ReadToEnd();
                                        var error = JsonConvert.DeserializeObject<ErrorDto>(resultErr);
                                        throw new Exception(error.Message);
                                    }
                                }

                                throw e;
                            }
                        }

                        Log.WriteLog("An error occurred while sending the request.", "");
                        throw e;
                    }

                    Log.WriteLog("畅识响应参数", responseStr ?? "");
                    var resulst = JsonConvert.DeserializeObject<ChangShiDto<T>>(responseStr);
                    return JsonConvert.DeserializeObject<T>(responseStr);
                }).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }
                        else
                        {
                            throw t.Exception;
                        }
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });

                // Wait throws the continuation's exception wrapped in an AggregateException. The
                // catch below unwraps it, so callers see the original exception.
                task.Wait();//阻塞主线程
                return data;
            }
            catch (Exception exception)
            {
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }
                else
                {
                    throw;
                }
            }


        }

        /// <summary>
        /// Get
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <returns></returns>
        private T Get<T>(string url, Dictionary<string, string> param = null)
        {
            // If the response status is not 200, the body is never read, and T is parsed from an
            // empty string.
            T data = default(T);

            int timeOut = 5000;
            if (_timeoutDict.TryGetValue(url, out var value)) timeOut = value;

            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }

                    // A null parameter set is replaced by an empty one so the query-building loop
                    // can always run.
                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }

                    // Any query already in url is parsed and kept, and parameters with the same
                    // key override it. For example, "x?a=1" with a=2 and b=3 gives "x?a=2&b=3".
                    var uriBuilder = new UriBuilder(url);
                    var query = HttpUtility.ParseQueryString(uriBuilder.Query);

                    // 添加或更新查询参数
                    foreach (var kvp in param)
                    {
                        query[kvp.Key] = kvp.Value;
                    }

                    // 将更新的查询参数合并回 URL
                    uriBuilder.Query = ToQueryString(query);

                    var request = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    Log.WriteLog($@"畅识请求地址:{uriBuilder}", "");
                    var responseStr = string.Empty;
                    try
                    {
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                // For byte[] the raw body is returned from inside the using block
                                // and bypasses JSON. Every other T is read as UTF-8 text and
                                // parsed below.
                                if (typeof(T) == typeof(byte[]))
                                {
                                    using (Stream stream = response.GetResponseStream())
                                    {
                                        if (stream != null)
                                        {
                                            using (var ms = new MemoryStream())
                                            {
                                                stream.CopyTo(ms);
                                                return (T)(object)ms.ToArray();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    using (Stream stream = response.GetResponseStream())
                                    {
                                        if (stream != null)
                                        {
                                            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                                            {
                                                responseStr = reader.ReadToEnd();
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    catch (WebException e)
                    {
                        // For image downloads an HTTP error is not raised here. The empty body
                        // falls through to parsing, which lets GetImage carry on with the next
                        // picture.
                        if (url.Contains("match-images"))
                        {
                            responseStr = "";
                        }
                        else
                        {
                            var response = e.Response as HttpWebResponse;
                            if (response != null)
                            {
                                using (var stream = response.GetResponseStream())
                                {
                                    if (stream != null)
                                    {
                                        using (var reader = new StreamReader(stream))
                                        {
                                            var resultErr = reader.ReadToEnd();
                                            Log.WriteLog("畅识请求异常：" + resultErr, "");
                                            var error = JsonConvert.DeserializeObject<ErrorDto>(resultErr);
                                            // Error bodies from the service are read as ErrorDto.
                                            // Their message is prefixed and thrown, and it reaches
                                            // callers through the unwrapping in the continuation
                                            // and catch.
                                            throw new Exception("畅识请求异常：" + error.Message);
                                        }
                                    }

                                    throw e;
                                }
                            }

                            Log.WriteLog("An error occurred while sending the request.", "");
                            throw e;
                        }
                    }

                    Log.WriteLog("畅识响应参数", responseStr ?? "");
                    var resulst = JsonConvert.DeserializeObject<ChangShiDto<T>>(responseStr);
                    // The body is parsed straight into T, unlike Post, which expects a ChangShiDto
                    // wrapper with a code.
                    return JsonConvert.DeserializeObject<T>(responseStr);
                }).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }
                        else
                        {
                            throw t.Exception;
                        }
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });

                // The continuation rethrows the task's inner exception, and Wait wraps that in an
                // AggregateException. The catch then throws its InnerException, so the caller gets
                // the exception raised inside the request.
                task.Wait();//阻塞主线程
                return data;
            }
            catch (Exception exception)
            {
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }
                else
                {
                    throw;
                }
            }


        }

        /// <summary>
        /// post
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="payload"></param>
        /// <returns></returns>
        private T Post<T>(string url, object payload = null)
        {
            T data = default(T);

            int timeOut = 5000;
            if (_timeoutDict.TryGetValue(url, out var value)) timeOut = value;
            try
            {

                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }
                    // A null payload becomes an empty object, so the JSON body is "{}" rather than
                    // "null".
                    if (payload == null)
                    {
                        payload = new { };
                    }

                    var strPayload = JsonConvert.SerializeObject(payload);
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.Timeout = timeOut;
                    Log.WriteLog("changshi请求地址:" + url, "请求参数:" + strPayload);
                    // An ImportDto switches to a multipart upload of the whole file. An empty file
                    // is rejected before anything is written to the request stream.
                    if (payload is ImportDto import)
                    {
                        request.ContentType = "multipart/form-data; boundary=" + boundary;
                        var studyData = File.ReadAllBytes(import.File);
                        if (studyData.Length > 0)
                        {
                            using (Stream stream= request.GetRequestStream())
                            {
                                // The form field name comes from Param, and the filename is the
                                // path exactly as given. The part ends with a closing boundary
                                // followed by two dashes.
                                string header = $"--{boundary}\r\nContent-Disposition: form-data; name=\"{import.Param}\"; filename=\"{import.File}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                                var headerBytes = Encoding.UTF8.GetBytes(header);
                                stream.Write(headerBytes, 0, headerBytes.Length);

                                // 写入文件内容
                                stream.Write(studyData, 0, studyData.Length);

                                // 写入分隔符
                                var endBoundaryBytes = Encoding.UTF8.GetBytes($"\r\n--{boundary}--\r\n");
                                stream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                            }
                        }
                        else
                        {
                            throw new Exception("请选择有效的学习文件");
                        }
                    }
                    else
                    {
                        request.ContentType = "application/json";
                        // ContentLength is the UTF-8 byte count, which must equal the bytes
                        // written below. Non-ASCII text makes it larger than the string length.
                        request.ContentLength = Encoding.UTF8.GetByteCount(strPayload);

                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(Encoding.UTF8.GetBytes(strPayload), 0, Encoding.UTF8.GetByteCount(strPayload));
                            stream.Close();
                        }
                    }

                    var responseStr = string.Empty;
                    try
                    {
                        using (var response = (HttpWebResponse)request.GetResponse())
                        {
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                if (typeof(T) == typeof(byte[]))
                                {
                                    using (Stream stream = response.GetResponseStream())
                                    {
                                        if (stream != null)
                                        {
                                            using (var ms = new MemoryStream())
                                            {
                                                stream.CopyTo(ms);
                                                return (T)(object)ms.ToArray();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    using (var stream = response.GetResponseStream())
                                    {
                                        if (stream != null)
                                        {
                                            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                                            {
                                                responseStr = reader.ReadToEnd();
                                            }
                                        }
                                    }
                                }

                            }
                            else if (response.StatusCode == HttpStatusCode.NoContent)
                            {
                                //204状态返回空数据
                                Log.WriteLog("changshi响应状态", $"{HttpStatusCode.NoContent}");
                                // A 204 response yields default(T) without reading a body.
                                return default;
                            }
                        }
                    }
                    catch (WebException e)
                    {
                        var response = e.Response as HttpWebResponse;
                        if (response != null)
                        {
                            using (var stream = response.GetResponseStream())
                            {
                                if (stream != null)
                                {
                                    using (var reader = new StreamReader(stream))
                                    {
                                        var resultErr = reader.ReadToEnd();
                                        var errorDto = JsonConvert.DeserializeObject<ErrorDto>(resultErr);
                                        // Two service errors are special. Code "10005" becomes the
                                        // activation-code-used message, and the
                                        // uninitialized-feedback message becomes a normal default
                                        // result. Every other error throws its own message.
                                        if (errorDto.ErrorCode == "10005")
                                        {
                                            throw new Exception("畅识激活失败：激活码已被使用！");
                                        }
                                        else if (errorDto.Message.Equals("Feedback uninit prediction task"))
                                        {
                                            return default;
                                        }
                                        else
                                        {
                                            throw new Exception(errorDto.Message);
                                        }
                                    }
                                }

                                throw e;
                            }
                        }

                        Log.WriteLog("An error occurred while sending the request.", "");
                        throw e;
                    }

                    Log.WriteLog("changshi响应参数", responseStr ?? "");

                    // A literal "null" body means no data. Any other body must be a ChangShiDto
                    // wrapper whose Code is 0, and only its Data is returned.
                    if (responseStr.Equals("null"))
                    {
                        return default;
                    }
                    else
                    {
                        var result = JsonConvert.DeserializeObject<ChangShiDto<T>>(responseStr);
                        if (result.Code != 0)
                        {
                            // For example, Code 3 with Msg "bad" is thrown as "[3]bad".
                            throw new Exception($"[{result.Code}]{result.Msg}");
                        }

                        return result.Data;
                    }
                }).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }
                        else
                        {
                            throw t.Exception;
                        }
                    }
                    if (t.IsCompleted)
                        data = t.Result;
                });

                task.Wait();//阻塞主线程
                return data;
            }
            catch (Exception exception)
            {
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }
                else
                {
                    throw;
                }
            }


        }

        /// <summary>
        /// query拼接
        /// </summary>
        /// <param name="nvc"></param>
        /// <returns></returns>
        private string ToQueryString(NameValueCollection nvc)
        {
            // A key that holds several values produces one pair per value. Keys and values are
            // URL-encoded, so a space becomes "+", and a name "a b" yields "name=a+b".
            var queryParameters = nvc.AllKeys
                .SelectMany(key => nvc.GetValues(key), (key, value) =>
                    HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value));

            return string.Join("&", queryParameters.ToArray());
        }

        /// <summary>
        /// 切换模式
        /// </summary>
        public void ChangeMode(AiModelDto mode)
        {
            // Mode switching is not offered for this type; calling it always throws, as
            // GetModeList below does.
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 获取模式列表
        /// </summary>
        /// <returns></returns>
        public AiModelListDto GetModeList()
        {
            throw new Exception("该算法暂未提供该功能！");
        }
    }
}
