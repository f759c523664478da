/*
 * Installs, starts and talks to a local AI recognition service for a scale or POS device over
 * HTTP. Init runs DownloadServer first, which fetches the package location from the data service,
 * copies and unzips it, and sets _isZipSuccess. StartServer needs that flag before it launches the
 * executable, and InitAi then sends /init once and reads device info. Every later operation goes
 * through Get (parameters in the query string) or Post (a JSON body). Both apply a per-endpoint
 * timeout from _timeoutDict, run the request on a task, check the JSON envelope's code and rethrow
 * the original exception rather than its wrapper.
 */
using K.AiService.dtos;
using K.AiService.exceptions;
using K.Core.Common;
using K.Core.Extensions;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Collections.Specialized;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService
{
    /// <summary>
    /// Session implementation that maps the ISession operations onto the service's HTTP endpoints.
    /// It keeps a little per-instance state: whether init ran, whether the camera is open, whether
    /// the package install succeeded, and the image-adaptor callback.
    /// </summary>
    internal class AoShi : ISession
    {
        #region 属性
        private const string DeviceType = "6";
        private const string DeviceName = "傲视";
        /// <summary>
        /// Base address that Get and Post prepend to relative endpoint paths such as "/init",
        /// unless the url already starts with it.
        /// </summary>
        private const string UrlPrefix = "http://localhost:47000/grpc";
        /// <summary>
        /// Passed to ReCamera when recognition reports a camera fault.
        /// </summary>
        private const int CameraIndex = 0;
        /// <summary>
        /// Set only after a successful /camera/open. AutoDetect clears it on a camera exception so
        /// that ReCamera sends the open request again.
        /// </summary>
        private bool _isSetCameraId = false;
        /// <summary>
        /// Set once /init has returned without error. Later InitAi calls still run StartServer but
        /// skip /init and the device-info check.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        ///     AI算法文件名称
        /// </summary>
        private const string AiName = "aoshi";
        private const string ExeName = "OSAI_Service_gRPC.exe";
        /// <summary>
        /// The ".exe" suffix is stripped before each Process.GetProcessesByName call, because that
        /// API matches on the name without an extension.
        /// </summary>
        private const string ProcessName = "OSAI_Service_gRPC.exe";
        private const string Extension = "";
        private readonly IDataService _dataService;
        /// <summary>
        /// Export folder used by ExportLearningData and as the default target of DownLoad.
        /// </summary>
        private readonly string _exportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata\\AS");
        /// <summary>
        /// Task JSON written by AIImagesAdaptor and read back by the download helper.
        /// LoadAiMatchImages only reloads images when this file exists.
        /// </summary>
        private readonly string _matchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");
        private readonly string _matchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");
        /// <summary>
        /// Lies inside the "bin" folder that DownloadServer extracts the zip package into, so it
        /// exists only after a successful install.
        /// </summary>
        private readonly string _exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "aoshi", "bin", "OSAI_Service_gRPC.exe");
        /// <summary>
        /// Timeouts in milliseconds, keyed by the relative path exactly as passed to Get or Post,
        /// before the prefix is added. Endpoints not listed get 5000 ms, so "/init" may take 240000
        /// ms (4 minutes) while "/ai/matching" times out after 5 seconds.
        /// </summary>
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();
        /// <summary>
        /// AI算法下载文件是否成功
        /// </summary>
        private bool _isZipSuccess = false;
        /// <summary>
        /// Callback handed to the image download helper. AIImagesAdaptor sets it from its caller,
        /// and LoadAiMatchImages clears it so the startup reload runs without any callback.
        /// </summary>
        private Action? AdaptorAfter;
        /// <summary>
        /// Progress text raised during install, start-up and init, so the UI can show which step is
        /// running.
        /// </summary>
        public event Action<string>? OnMessage;
        #endregion
        #region 构造函数
        public AoShi(AoShiParam param)
        {
            _dataService = param.DataService;
            _timeoutDict.Add("/init", 240000);
            _timeoutDict.Add("/activate", 60000);
            _timeoutDict.Add("/ai/trialpermission", 60000);
            _timeoutDict.Add("/camera/open", 30000);
            _timeoutDict.Add("/exportData", 100000);
            _timeoutDict.Add("/importData", 100000);
            _timeoutDict.Add("/ai/marking", 3000);
            _timeoutDict.Add("/ai/mark", 3000);
            _timeoutDict.Add("/batchMatchImages", 100000);
        }
        #endregion
        /// <summary>
        /// Static, so Init on any instance of this class waits for any other instance's Init to
        /// finish.
        /// </summary>
        private static readonly object Lock = new object();
        #region 获取AI类型
        /// <summary>
        ///     获取Ai类型
        /// </summary>
        /// <returns></returns>
        public AiType GetAiType()
        {
            // Capability descriptor the host uses to decide which features to offer. The export
            // and match paths are the same fields this class writes to.
            return new AiType
            {
                Name = DeviceName,
                Type = DeviceType,
                BindMessage = "请输入傲视激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string> {
                    "[傲视]算法支持免激活试用15天!",
                    "一台设备仅支持试用1次!",
                    "到期后,如需继续使用,请联系服务商购买激活码!",
                },
                IsShare = false,//多种控制方式  
                SupportCondiction = false,//三种监控方式
                SupportDownload = true,//支持下载
                SupportUpload = true,//支持上传
                SupportClear = true,//支持清空
                SupportDelete = true,//删除商品
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = true,
                ExportPath = _exportPath,
                MatchPath = _matchPath,
                Extension = Extension,
                SupportPreLearning = true,
            };
        }
        #endregion
        #region 算法初始化操作
        /// <summary>
        /// Order matters: install or verify the package, start and initialise the service, then
        /// reload the matched images. Any failure is logged and rethrown with "throw;" so the
        /// caller sees the original exception.
        /// </summary>
        public void Init()
        {
            lock (Lock)
            {
                try
                {
                    // Must precede InitAi, because StartServer launches the executable only when
                    // DownloadServer has set _isZipSuccess to true.
                    DownloadServer();
                    InitAi();
                    // Swallows its own exceptions, so a failed image reload never fails Init.
                    LoadAiMatchImages();
                }
                catch (Exception e)
                {
                    "初始化异常".WriteLog(e.Message);
                    throw;
                }
            }
        }
        /// <summary>
        /// 加载图片
        /// </summary>
        private void LoadAiMatchImages()
        {
            try
            {
                // Images are reloaded only when the global show-picture flag is exactly "1"; any
                // other value skips them silently.
                if (GlobalClass.IsShowPic == "1")
                {
                    if (File.Exists(_matchTaskPath))
                    {
                        AdaptorAfter = null;
                        // reAdaptor is false here, unlike the call in AIImagesAdaptor.
                        AIImagesAdaptorByTask(_matchTaskPath, false);
                    }
                    else
                    {
                        "缺少任务文件，需要先点击Ai图片匹配。".WriteLog();
                    }
                }
            }
            catch (Exception e)
            {
                "加载图片异常".WriteLog(e.Message);
            }
        }
        public void InitAi()
        {
            OnMessage?.Invoke("启动AI服务...");
            //// 启动服务
            StartServer();
            // StartServer runs before this check, so a repeated InitAi can relaunch a process that
            // has exited without sending /init again.
            if (_isInit)
            {
                return;
            }
            OnMessage?.Invoke("初始化AI服务...");
            // A null param sends no query string. The typed result is ignored; only the envelope
            // code check in Get matters.
            Get<object>("/init", null);
            // Set before device info is read, so an exception from GetDeviceInfo other than the
            // two trial cases still leaves the service marked as initialised.
            _isInit = true;
            // Get maps envelope code 2007 to DeviceInTrial, which triggers a trial-permission
            // request. Code 2002 maps to TrialPeriodExpiredException, which is swallowed so that
            // Init still completes.
            try
            {
                GetDeviceInfo();
            }
            catch (DeviceInTrial)
            {
                Trial();
            }
            catch (TrialPeriodExpiredException)
            {
                
            }
        }
        /// <summary>
        /// Opens the camera at most once per session flag. Get turns the anonymous object into the
        /// query "cameraId=0".
        /// </summary>
        public void SetCamera(int cameraIndex)
        {
            if (_isSetCameraId)
            {
                return;
            }
            var cameraIdParam = new
            {
                cameraId = 0
            };
            Get<object>("/camera/open", cameraIdParam);
            // Set only after Get returns, so a failed open leaves the flag false and the next call
            // tries again.
            _isSetCameraId = true;
        }
        public void ReCamera(int cameraIndex)
        {
            // Same request as SetCamera, but run on the thread pool. The caller returns at once
            // and neither waits for the open nor sees any exception from it.
            Task.Factory.StartNew(() =>
            {
                if (_isSetCameraId)
                {
                    return;
                }
                var cameraIdParam = new
                {
                    cameraId = 0
                };
                Get<object>("/camera/open", cameraIdParam);
                _isSetCameraId = true;
            });
        }
        /// <summary>
        /// 激活
        /// </summary>
        public void InitPos(InitPOSDto dto)
        {
            // The activation code comes from the DTO's SnNo and is sent as a query parameter, with
            // a 60000 ms timeout.
            var param = new AoShiActiveParam
            {
                Code = dto.SnNo
            };
            Get<object>("/activate", param);
        }


        /// <summary>
        ///     获取料位照片
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // With T as byte[], Get returns the raw response body and skips the JSON envelope
            // check. A body that cannot be read gives null, and Convert.ToBase64String then
            // throws.
            var buffer = Get<byte[]>("/camera/stream", null);
            return new ScaleBitmapDto
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(buffer)
            };
        }
        /// <summary>
        ///     获取秤盘设置
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            // Converts the service's short field names to the scale-setting DTO: W becomes Width
            // and H becomes Height.
            var settingDto = Get<AoShiCameraAreaDto>("/camera/area", null);
            return new ScaleSettingDto
            {
                X = settingDto.X,
                Height = settingDto.H,
                Width = settingDto.W,
                Y = settingDto.Y,
            };
        }
        /// <summary>
        ///     设置秤盘
        /// </summary>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            // Offsets at or below zero are clamped, so X = -5 is sent as 0. A width or height of
            // exactly zero is rejected before any request is made.
            if (dto.X <= 0)
                dto.X = 0;
            if (dto.Y <= 0)
                dto.Y = 0;
            if (dto.Width == 0 || dto.Height == 0)
                throw new Exception("宽度或者高度必须大于0");
            var ai = new AoShiCameraAreaDto
            {
                X = dto.X,
                H = dto.Height,
                W = dto.Width,
                Y = dto.Y,
            };
            Get<object>("/camera/setarea", ai);
        }
        /// <summary>
        ///     AI自动识别
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            try
            {
                // "/ai/matching" is not in the timeout table, so it gets the 5000 ms default.
                AoShiAiMarkingDto ret = Get<AoShiAiMarkingDto>("/ai/matching", null);

                // A null id list returns a DTO with default values, not Code "0".
                if (ret.SkuIds == null)
                {
                    return new AutoDetectDataDto();
                }
                var ss = new AutoDetectDataDto
                {
                    Code = "0",
                    // 数据赋值  
                    Items = ret.SkuIds
                    .Where(x => !string.IsNullOrEmpty(x))
                        ?.Select(x => new AutoDetectItem
                        {
                            Id = x,
                            Score = 1,
                        })
                        .ToList()
                };
                return ss;
            }
            catch (CameraNotInvalidException e)
            {
                // Clearing the flag lets ReCamera actually send /camera/open again. The reopen
                // runs in the background while Code "2" is returned at once.
                _isSetCameraId = false;
                Log.WriteLog("摄像头识别异常", e.Message);
                ReCamera(CameraIndex);
                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = e.Message
                };

            }
            catch (Exception e)
            {
                // Any other failure, including envelope errors from Get, is logged and returned as
                // Code "2" with the message instead of being thrown.
                Log.WriteLog("AI识别异常", e.Message);
                return new AutoDetectDataDto
                {
                    Code = "2",
                    Message = e.Message
                };
            }
        }

        /// <summary>
        /// 示教剔除
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <returns>
        /// SetFeedBackDto
        /// </returns>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            // Splits AICode at the first underscore-delimited segments. "123_Apple" gives Code
            // "123" and ProductName "Apple", and "1_2_3" gives Code "1" and ProductName "2".
            // Without an underscore both fields take the whole string, and a null or empty AICode
            // leaves the DTO unchanged.
            string aICode = dto.AICode;
            if (!String.IsNullOrEmpty(aICode))
            {
                if (aICode.Contains("_"))
                {
                    dto.Code = aICode.Split('_')[0];
                    dto.ProductName = aICode.Split('_')[1];
                }
                else
                {
                    dto.Code = aICode;
                    dto.ProductName = aICode;
                }
            }
            return dto;
        }
        /// <summary>
        ///     自动识别反馈
        /// </summary>
        /// <returns></returns>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            // Sends the SKU and product name as query parameters, with a 3000 ms timeout.
            var ai = new AoShiAiMarkParam
            {
                SkuId = dto.Code,
                ProductName = dto.ProductName,
            };
            Get<object>("/ai/mark", ai);
        }
        /// <summary>
        /// 分析解绑
        /// </summary>
        /// <returns></returns>
        public void UnBindPos(UnBindPosDto dto)
        {
            Get<object>("/unbind", null);
        }
        /// <summary>
        ///     获取POS机信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            OnMessage?.Invoke("获取AI设备信息...");
            // CdKey fills both SnCode and BranchNo as well as the second shown entry. A missing
            // DeviceInfo object in the response makes this throw.
            var ret = Get<AoShiDeviceInfoDto>("/deviceinfo", null);
            var ss = new DeviceInfoDto
            {
                PosCode = ret.DeviceInfo.DeviceId,
                SnCode = ret.DeviceInfo.CdKey,
                BranchNo = ret.DeviceInfo.CdKey,
                ShowInfos =
                        new List<AiShowInfo>
                        {
                        new AiShowInfo {Key = "设备编号", Value = ret.DeviceInfo.DeviceId},
                        new AiShowInfo {Key = "激活密钥", Value = ret.DeviceInfo.CdKey},
                        }
            };
            return ss;
        }
        public void Close()
        {
            // Also called by DownloadServer before it kills the process and overwrites its files.
            Get<object>("/uninit", null);
        }

        /// <summary>
        /// 试用
        /// </summary>
        public void Trial()
        {
            OnMessage?.Invoke("AI试用激活中...");
            Get<object>("/ai/trialpermission", null);
        }

        /// <summary>
        /// 打开原生秤盘设置
        /// </summary>
        public void OpenScaleSetting()
        {
            throw new Exception("傲视不支持原生秤盘设置");
        }
        /// <summary>
        /// 下载服务
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void DownloadServer()
        {
            // The data service reports where the current package is. The outcome is either an
            // early return (nothing to install, or already installed), a copy of a non-zip file,
            // or a copy plus extraction into the "bin" folder. Every successful path sets
            // _isZipSuccess.
            OnMessage?.Invoke("正在检测AI服务中...");
            var response = _dataService.ExternalPath(new ExternalPathRequest
            {
                Category = "ai",
                Type = AiName,
                Token = GlobalClass.User.Token!
            });
            // A non-success response throws, and Init logs and rethrows it.
            if (response.Code != K.Model.Responses.CodeType.Success)
            {
                throw new Exception(response.Message);
            }

            // No package path means there is nothing new to install. The executable must already
            // be on disk; otherwise the user is told to retry later.
            if (string.IsNullOrEmpty(response.Data?.FilePath))
            {
                if (!File.Exists(_exePath))
                    throw new Exception("正在下载Ai插件,请稍候重试");
                _isZipSuccess = true;
                return;
            }
            _isZipSuccess = false;
            // The data service is dereferenced here without a null check because the check above
            // has already confirmed FilePath.
            var srcPath = response.Data.FilePath;
            var fileName = Path.GetFileName(srcPath);
            Log.WriteLog("服务文件解析完毕", $"路径:{srcPath}");
            var targetPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, fileName);

            if (!Directory.Exists(Path.GetDirectoryName(targetPath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath) ?? string.Empty);
            }
            // A missing source file is treated as success, so StartServer will still launch
            // whatever executable is present.
            if (!File.Exists(srcPath))
            {
                Log.WriteLog("2", $"路径:{targetPath}");
                _isZipSuccess = true;
                return;
            }

            // A package file with the same name already copied into the folder counts as
            // installed, so extraction is skipped.
            if (File.Exists(targetPath))
            {
                Log.WriteLog("4", $"路径:{targetPath}");
                _isZipSuccess = true;
                return;
            }
            OnMessage?.Invoke("正在安装AI服务...");
            Log.WriteLog("开始拷贝拷贝文件", $"源文件：{srcPath}、目标文件:{targetPath}");
            try
            {
            // Copied without overwrite; the existence check above ensures the target does not
            // exist yet.
            File.Copy(srcPath, targetPath);
            Log.WriteLog("拷贝文件完成", $"目标文件:{targetPath}");
            var fileExtension = Path.GetExtension(targetPath);
            // Non-zip packages need no extraction and count as installed once copied.
            if (fileExtension != ".zip")
            {
                _isZipSuccess = true;
                return;
            }
            //解压文件到指定文件夹
            var aiFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, "bin");
            $"解压文件目录:{aiFolderPath}".WriteLog();
      
            if (!Directory.Exists(aiFolderPath))
            {
                Directory.CreateDirectory(aiFolderPath);
            }
            try
            {
                // Best effort: the service may not be running yet, so a failed /uninit is only
                // logged.
                Close();
            }
            catch (Exception ex)
            {
                $"关闭程序".WriteLog("Close", ex);
            }
            
            "关闭程序完成".WriteLog("Close");
            // Running copies are killed so extraction can overwrite files the process holds open.
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ProcessName)))
            {
                process.Kill();
                $"关闭进程:OSAI_Service_gRPC.exe".WriteLog();
            }
            "结束进程结束".WriteLog();
            $"开始解压文件".WriteLog("解压地址:"+aiFolderPath);
             // Any exception from the copy, the kill or the extraction falls into the catch below,
             // which removes the copied package and rethrows. _isZipSuccess then stays false.
             helpers.KmZip.UnZip(targetPath, aiFolderPath);
            }
            catch
            {
                // A package that was not fully installed is removed so the next install starts over.
                if (File.Exists(targetPath))
                    File.Delete(targetPath);
                throw;
            }
            // Reached only after the extraction has finished without error.
            _isZipSuccess = true;
            $"解压结束".WriteLog();
            OnMessage?.Invoke("AI服务安装完成...");
        }
        /// <summary>
        /// 启动服务
        /// </summary>
        private void StartServer()
        {
            // Launches the executable only if it exists, the install succeeded and no process with
            // that name is running. A missing executable does nothing and logs nothing.
            if (File.Exists(_exePath))
                if (_isZipSuccess)
                {
                    var aoshiProcess = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(ProcessName));
                    if (aoshiProcess.Length == 0)
                        Process.Start(_exePath);
                }
                else
                {
                    $"启动服务失败：{_isZipSuccess}".WriteLog();
                }
        }
        /// <summary>
        ///     算法模式
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <returns>
        ///     LearningOperateDto
        /// </returns>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            // An empty AICode clears all trained data; otherwise only that SKU is deleted.
            if (string.IsNullOrEmpty(dto.AICode))
            {
                return ClearTrainedData();//清空商品
            }
            else
            {
                return SetNoRecommend(dto.AICode);
            }
        }

        /// <summary>
        ///     设置不推荐
        /// </summary>
        /// <param name="code">The dto.</param>
        /// <returns>
        /// </returns>
        private LearningOperateDto SetNoRecommend(string code)
        {
            // Deletes a single SKU, sending Count as 0 alongside it.
            var ai = new AoShiAiDeleteParam
            {
                SkuId = code,
                Count = 0
            };
            Get<object>("/ai/delete", ai);
            return new LearningOperateDto
            {
                Status = true
            };
        }
        /// <summary>
        ///     清空数据
        /// </summary>
        /// <returns></returns>
        private LearningOperateDto ClearTrainedData()
        {
            // The clear-all request sends the literal SkuId "*" to the same delete endpoint.
            var ai = new AoShiAiDeleteParam
            {
                SkuId = "*",
            };
            Get<object>("/ai/delete", ai);
            return new LearningOperateDto
            {
                Status = true
            };
        }

        /// <summary>
        ///     导出学习数据
        /// </summary>
        /// <returns>
        /// </returns>
        public LearningOperateDto ExportLearningData()
        {
            // The folder is created before the request because the service is asked to write the
            // package there. Any failure is replaced by a generic export error, so the original
            // message is lost to the caller.
            try
            {
                if (!Directory.Exists(_exportPath))
                    Directory.CreateDirectory(_exportPath);
                var param = new AoShiPackFeatureParam
                {
                    PackPath = _exportPath,
                };
                // The service reports where it wrote the package, and that path is returned to the
                // caller.
                var ret = Get<AoShiPackFeatureDto>("/pack/feature", param);
                return new LearningOperateDto
                {
                    Status = true,
                    FilePath = ret.FilePath
                };
            }
            catch (Exception)
            {
                throw new Exception("导出文件失败！");
            }
        }
        /// <summary>
        ///     导入数据
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file)
        {
            // Passes the caller's file path straight to the service. There is no existence check
            // here.
            var param = new AoShiUnPackFeatureParam
            {
                UnPackPath = file,
            };
            Get<object>("/unpack/feature", param);
            return new LearningOperateDto
            {
                Status = true,
            };

        }


        /// <summary>
        ///     AI管理
        /// </summary>
        public void AIManage()
        {
            throw new Exception("aoshi不支持AI管理");
        }

        /// <summary>
        /// 匹配图片
        /// </summary>
        /// <param name="aiItems">The ai items.</param>
        /// <returns>
        /// </returns>
        public AIPicAdaptorDto? AIImagesAdaptor(List<AiItem> aiItems, Action? callback)
        {
            // Stores the callback for the download helper, then asks the service for a matching
            // image per product name. A failed lookup is swallowed and that product is left out of
            // the task. A product with no image is kept without a Url, and a match uses the first
            // returned relative path under the "bin" folder.
            AdaptorAfter = callback;
            var taskDto = new AiTaskDto();
            foreach (var aiItem in aiItems)
            {
                var param = new AoShiPluMatchParam
                {
                    Name = aiItem.name,
                };
                try
                {
                    var imgResult = Get<AoShiPluMatchDto>("/plu/match", param);
                    var item = new AiTaskItem
                    {
                        ProductName = aiItem.name,
                        ProductNumber = aiItem.key
                    };
                    if (imgResult.Data.Count > 0)
                        item.Url = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, "bin", imgResult.Data.First());
                    taskDto.ProductList.Add(item);
                }
                catch (Exception)
                {
                }
            }

            // The task JSON is written, the helper downloads the images, and the success count is
            // read back from the same file. With 10 items and 7 successes, FailCount is 3, which
            // includes items whose lookup failed.
            var ss = JsonConvert.SerializeObject(taskDto);
            var path = Path.GetDirectoryName(_matchTaskPath);
            // Returns null without writing the task or downloading anything.
            if (path.IsNullOrEmpty())
                return null;
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so readers of this file must use the same encoding.
            File.WriteAllText(_matchTaskPath, ss, Encoding.Default);
            AIImagesAdaptorByTask(_matchTaskPath, true);
            var successCount = helpers.AiDownLoadHelper.GetSuccessCount(_matchTaskPath);
            return new AIPicAdaptorDto
            {
                SuccessCount = successCount,
                FailCount = aiItems.Count - successCount
            };
        }

        /// <summary>
        /// 下载AI匹配图片（官网）
        /// </summary>
        /// <param name="path">The path.</param>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            //Ai图片下载任务
            helpers.AiDownLoadHelper.DownLoadImages(_matchTaskPath, _matchPath, reAdaptor, AdaptorAfter);
        }

        /// <summary>
        /// 预学习
        /// </summary>
        /// <param name="aiItems">The ai items.</param>
        public void PreLearning(List<AiItem> aiItems)
        {
            // Each item's name and key become one product entry. The whole list is sent as a
            // single JSON body with the 5000 ms default timeout.
            var param = new AoShiPreLearningParam();
            foreach (var aiItem in aiItems)
            {
                param.ProductList.Add(new AoShiPreLearningProduct
                {
                    Name = aiItem.name,
                    Sku = aiItem.key
                });
            }
            Post<Object>("/ai/prelearn", param);
        }

        #region 请求辅助处理
        /// <summary>
        /// 解析属性
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static Dictionary<string, string> ConvertToDictionary(object obj)
        {
            // Reads the public properties via reflection. The key is the JsonProperty name if one
            // is set, otherwise the property name, and the value is its ToString(). For example,
            // new { cameraId = 0 } becomes cameraId = "0". Null-valued properties are left out,
            // and two properties mapping to the same key make Dictionary.Add throw.
            var dictionary = new Dictionary<string, string>();

            if (obj == null)
            {
                return dictionary;
            }

            // A null obj has returned an empty dictionary above, so a GET sends only the query
            // already in the url.
            var properties = obj.GetType().GetProperties();

            foreach (var property in properties)
            {
                string name = property.Name;

                // 获取属性的 JsonPropertyAttribute 特性
                var jsonPropertyName = GetJsonPropertyName(property);

                if (!string.IsNullOrEmpty(jsonPropertyName))
                {
                    name = jsonPropertyName;
                }

                if (property.GetValue(obj, null) != null)
                    dictionary.Add(name, property.GetValue(obj, null).ToString());
            }

            return dictionary;
        }

        /// <summary>
        /// 获取JSON属性
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        private static string GetJsonPropertyName(PropertyInfo property)
        {
            // 获取 JsonPropertyAttribute 特性
            var jsonPropertyAttribute = property.GetCustomAttributes(typeof(JsonPropertyAttribute), false)
                .OfType<JsonPropertyAttribute>()
                .FirstOrDefault();

            // Null when the attribute is absent, so the caller keeps the C# property name.
            return jsonPropertyAttribute?.PropertyName;
        }

        private static string ToQueryString(NameValueCollection nvc)
        {
            // Emits one pair per value, so a key with several values repeats. Keys and values are
            // URL-encoded, so a = "1" and b = "x y" give "a=1&b=x+y".
            var keys = nvc.AllKeys.SelectMany(key => nvc.GetValues(key), (key, value) => $"{HttpUtility.UrlEncode(key)}={HttpUtility.UrlEncode(value)}").ToArray();
            return string.Join("&", keys);
        }
        /// <summary>
        /// 傲视接口调用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        private T Get<T>(string url, object param)
        {
            // The timeout is looked up with the relative path before the prefix is added, so a
            // caller that passes a full url gets the 5000 ms default.
            var timeOut = 5000;
            if (_timeoutDict.TryGetValue(url, out var time))
                timeOut = time;
            var data = default(T);
            try
            {
                // The request runs on a task, and the method blocks on a continuation. The
                // continuation's exception is unwrapped in the catch below.
                var task = Task.Factory.StartNew(() =>
                {
                    // Reassigns the captured url, so the prefixed form is what goes into the
                    // request.
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }
                    UriBuilder uriBuilder = new UriBuilder(url);

                    // 使用 HttpUtility.ParseQueryString 解析原有的查询字符串
                    NameValueCollection queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);

                    // 添加新的参数

                    Dictionary<string, string> dict = ConvertToDictionary(param);


                    // 将参数添加到 NameValueCollection 中
                    foreach (var kvp in dict)
                    {
                        // The indexer replaces any existing query value with the same key, so
                        // parameters override what the url already carried.
                        queryParams[kvp.Key] = kvp.Value;
                    }
                    uriBuilder.Query = ToQueryString(queryParams);

                    var webRequest = (HttpWebRequest)WebRequest.Create(uriBuilder.ToString());
                    webRequest.Method = "GET";
                    // HttpWebRequest.Timeout is in milliseconds and covers waiting for the
                    // response.
                    webRequest.Timeout = timeOut;

                    ($"傲视请求地址:{uriBuilder}").WriteLog();

                    var response = string.Empty;
                    // HttpWebRequest throws WebException for error status codes, so the OK check
                    // only separates 200 from other success codes. Those leave the response empty.
                    using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        if (webResponse.StatusCode == HttpStatusCode.OK)
                        {
                            // Raw-bytes mode returns before the envelope check. If the stream is
                            // null, control falls through to the text path.
                            if (typeof(T) == typeof(byte[]))
                            {
                                // Handle raw data
                                using (var dataStream = webResponse.GetResponseStream())
                                {
                                    if (dataStream != null)
                                    {

                                        using (var memoryStream = new MemoryStream())
                                        {
                                            dataStream.CopyTo(memoryStream);
                                            return (T)(object)memoryStream.ToArray();
                                        }

                                    }
                                }
                            }
                            using (var dataStream = webResponse.GetResponseStream())
                            {
                                if (dataStream != null)
                                {
                                    using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                                    {
                                        response = reader.ReadToEnd();

                                    }
                                }
                            }
                        }
                    }
                    "傲视响应参数".WriteLog(response ?? "");
                    // Envelope codes 1 and 200 mean success. 2002 raises
                    // TrialPeriodExpiredException, 2007 raises DeviceInTrial with the service
                    // message, and any other code raises an Exception such as "[500]msg". An empty
                    // response deserialises to null and skips the check.
                    var aoShiDto = JsonConvert.DeserializeObject<AoShiDto>(response);
                    if (aoShiDto != null)
                    {
                        var ret = aoShiDto;
                        if (ret.Code is not (1 or 200))
                        {
                            if (aoShiDto.Code == 2002)
                            {
                                throw new TrialPeriodExpiredException($"[{ret.Code}]设备未激活");
                            }
                            if (aoShiDto.Code == 2007)
                                throw new DeviceInTrial(ret.Msg);
                            throw new Exception($"[{ret.Code}]{ret.Msg}");
                        }

                    }

                    // The same top-level JSON is deserialised again as T, so T's properties must
                    // sit beside the envelope fields rather than inside them.
                    return JsonConvert.DeserializeObject<T>(response);
                });
                // Rethrows the request's own exception from the continuation, so that Wait's
                // AggregateException holds it as InnerException.
                var continuation = task.ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }
                        throw t.Exception;
                    }

                    // Reached only when the request did not fault, so the result is copied out for
                    // the method to return.
                    if (t.IsCompleted)
                        data = t.Result;
                });
                continuation.Wait();
                return data;
            }
            catch (Exception e)
            {
                // Unwrapping here means callers such as InitAi can catch DeviceInTrial or
                // TrialPeriodExpiredException directly instead of an AggregateException.
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        /// <summary>
        /// Same timeout, task and unwrapping scheme as Get, but the payload is sent as a JSON body
        /// and the response uses a different envelope: Code 0 means success, and its Data is
        /// returned.
        /// </summary>
        private T Post<T>(string url, object? payload)
        {
            var timeOut = 5000;
            if (_timeoutDict.TryGetValue(url, out var time))
                timeOut = time;
            var data = default(T);
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    if (!url.StartsWith(UrlPrefix))
                    {
                        url = UrlPrefix + url;
                    }
                    // A null payload is sent as the empty JSON object "{}".
                    if (payload == null)
                    {
                        payload = new object();
                    }
                    var jsonString = JsonConvert.SerializeObject(payload);
                    var webRequest = (HttpWebRequest)WebRequest.Create(url);
                    webRequest.Method = "POST";
                    webRequest.ContentType = "application/json";
                    webRequest.Timeout = timeOut;
                    // The length is counted in UTF-8 bytes, not characters; a Chinese character,
                    // for example, takes 3 bytes. This must match the bytes written below.
                    webRequest.ContentLength = Encoding.UTF8.GetByteCount(jsonString);
                    ("aoshi请求地址:" + url).WriteLog("请求参数:" + jsonString);
                    using (var dataStream = webRequest.GetRequestStream())
                    {
                        dataStream.Write(Encoding.UTF8.GetBytes(jsonString), 0, Encoding.UTF8.GetByteCount(jsonString));
                        dataStream.Close();
                    }

                    var response = string.Empty;
                    using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        if (webResponse.StatusCode == HttpStatusCode.OK)
                        {
                            using (var dataStream = webResponse.GetResponseStream())
                            {
                                if (dataStream != null)
                                {
                                    using (var reader = new StreamReader(dataStream, Encoding.UTF8))
                                    {
                                        response = reader.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }
                    "aoshi响应参数".WriteLog(response ?? "");
                    // Deserialised into a generic wrapper whose Data holds T. A null rsp, as from
                    // an empty response, throws a NullReferenceException here.
                    var rsp = JsonConvert.DeserializeObject<YuanMangRequestDto<T>>(response);
                    if (rsp.Code != 0)
                    {
                        throw new Exception($"[{rsp.Code}]{rsp.Msg}");
                    }

                    return rsp.Data;
                });
                var continuation = task.ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                        {
                            throw t.Exception.InnerException;
                        }
                        throw t.Exception;
                    }

                    if (t.IsCompleted)
                        data = t.Result;
                });
                continuation.Wait();
                return data;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                throw;
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="path"></param>
        /// <param name="targetPath"></param>
        /// <param name="isPicture"></param>
        /// <returns></returns>
        public string? DownLoad(string path, string? targetPath, bool isPicture = false)
        {
            // A null or empty target falls back to the export folder.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = _exportPath;
            }
            // Picture packages are unzipped into the target, and the first extracted name is
            // returned, or null when nothing was extracted.
            if (isPicture)
            {
                var fileNames = helpers.KmZip.UnZip(path, targetPath);
                return fileNames.FirstOrDefault();
            }

            var fileName = Path.GetFileName(path);

            var targetFilePath = Path.Combine(targetPath, fileName);
            $"傲视复制文件：开始从：{path}复制到{targetPath}".WriteLog();
            try
            {
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }
                // Every existing zip in the target folder is deleted before copying, so only the
                // newest package remains. The copy then overwrites any file with the same name.
                var files = Directory.GetFiles(targetPath, "*.zip");
                foreach (var file in files)
                {
                    File.Delete(file);
                    ("傲视清空zip文件：" + file).WriteLog();
                }
                File.Copy(path, Path.Combine(targetPath, fileName), true);
                $"傲视复制文件：开始结束".WriteLog();
            }
            catch (Exception e)
            {
                "傲视ai下载异常：".WriteLog(e.Message);
            }
            // The computed path is returned even when the copy failed, because errors above are
            // only logged.
            return targetFilePath;
        }

        /// <summary>
        /// Mode switching is not supported; the call always throws.
        /// </summary>
        public void ChangeMode(AiModelDto mode)
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// Always throws, like ChangeMode.
        /// </summary>
        public AiModelListDto GetModeList()
        {
            throw new Exception("该算法暂未提供该功能！");
        }
        #endregion
    }
    #endregion
}
