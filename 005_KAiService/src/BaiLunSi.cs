/*
 * Wraps a native scale-camera recognition SDK behind the ISession interface, calling its exported
 * functions through P/Invoke. Most wrappers follow one pattern: allocate StringBuilder buffers for
 * the response and error text, call the native function, throw with the error text when the return
 * code is negative, then deserialize the JSON response and map it onto the application's DTOs.
 * Init launches a helper proxy executable, and InitPos activates the device for a shop before
 * starting a background configuration sync. Calibration rectangles are scaled by ImgScale when
 * read and divided by it when saved. Learning data is exported by downloading the file the SDK
 * names and imported by handing a local path back to the SDK.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Core.Common;
using K.Model.Responses;
using K.Service.Dtos.Ai;
using Newtonsoft.Json;
using AiItem = K.Model.Responses.AiItem;

namespace K.AiService
{
    /// <summary>
    /// Each native entry point above is declared with ANSI strings and stdcall, and the public
    /// methods below are thin adapters that translate its JSON text to and from the shared DTO
    /// types.
    /// </summary>
    internal class BaiLunSi : ISession
    {
        #region 佰伦斯SDK
        /// <summary>
        /// 获取设备校准信息
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_calib", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetCalib(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 设置校准信息
        /// </summary>
        /// <param name="calibInfo">校准信息数据指针</param>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "set_calib", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int SetCalib(string calibInfo, StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 获取实时秤盘图片
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_image", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetImage(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceInfo">设备信息数据指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_device_info", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetDeviceInfo(StringBuilder deviceInfo, StringBuilder error);

        /// <summary>
        /// 激活设备
        /// </summary>
        /// <param name="shopId">门店ID</param>
        /// <param name="responseData">响应数据</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "active_device", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int ActiveDevice(string shopId,StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 重置设备
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "reset_device", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int ResetDevice(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 获取识别结果
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "get_result", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetResult(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 商品识别反馈（可用于新商品自学习或识别结果纠正）
        /// </summary>
        /// <param name="feedBackData">反馈数据指针</param>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "result_feedback", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int ResultFeedback(string feedBackData, StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 手动同步配置表的数据
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "manual_sync", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int ManualSync(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 导出模型数据文件
        /// </summary>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "backup", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int Backup(StringBuilder responseData, StringBuilder error);

        /// <summary>
        /// 导入模型数据文件
        /// </summary>
        /// <param name="filePath">模型数据文件路径</param>
        /// <param name="responseData">请求响应结果指针</param>
        /// <param name="error">错误信息数据指针</param>
        /// <returns>0 表示成功，-1 或其他负整数表示失败</returns>
        [DllImport("sdm-ai-sdk.dll", EntryPoint = "restore", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int Restore(string filePath, StringBuilder responseData, StringBuilder error);
        #endregion

        public event Action<string> OnMessage;

        #region  定义标识常量
        /// <summary>
        /// Resolved against the application base directory in InitAi; if no file exists at that
        /// location, nothing is launched.
        /// </summary>
        private const string ExePath = @"privoxy\sdm-ai-proxy.exe";
        private const string DeviceType = "0";
        private const string DeviceName = "佰伦斯";
        /// <summary>
        /// InitAi looks up running processes by this name to decide whether the executable still
        /// needs to be started.
        /// </summary>
        private const string ProcessName = "privoxy";
        /// <summary>
        /// Converts between device pixel coordinates and the coordinates shown to the user. For
        /// example, a device Left of 400 is reported as 300, and saving 300 sends 400 back.
        /// </summary>
        private const double ImgScale = 0.75;

        /// <summary>
        /// The same folder is reported through GetAiType, receives exported files, and is the
        /// default unzip target in DownLoad.
        /// </summary>
        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata\\BLS");
        private string Extension = ".evo";
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");
        #endregion

        #region 实现接口
        /// <summary>
        /// The capability flags here match the methods below: export and import are implemented,
        /// while trial, download, delete and image adaptation throw or do nothing.
        /// </summary>
        public AiType GetAiType()
        {
            return new AiType
            {
                Type = DeviceType,
                Name = DeviceName,
                BindMessage = "请输入佰伦斯门店编号",
                IsMustBind = false,
                ScaleType = "bailunsi",
                SupportTrial = false,
                IsShare = true,
                SupportCondiction = true,
                SupportDownload = false,
                SupportUpload = false,
                SupportClear = false,
                SupportDelete = false,
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = false,
                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension,
                SupportPreLearning = false
            };
        }

        public void Init()
        {
            InitAi();
        }

        /// <summary>
        /// Returns silently when the proxy executable is missing, so later SDK calls run without
        /// the proxy and report their own errors.
        /// </summary>
        public void InitAi()
        {
            var exeFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExePath);

            if (!File.Exists(exeFile)) return; // 检测程序是否存在

            // Starts the executable only if no process with ProcessName is running, so repeated
            // Init calls do not start duplicates.
            if (Process.GetProcessesByName(ProcessName).Length == 0)
                Process.Start(exeFile);
        }

        public void SetCamera(int cameraIndex)
        {

        }

        public void InitPos(InitPOSDto dto)
        {
            // The StringBuilder capacities set the buffer sizes the native call receives. Here
            // that is 1024 characters for the response and 512 for the error.
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var ret = ActiveDevice(dto.ShopId, responseData, error);

            if (ret < 0)
            {
                var errorMessage = error.ToString();
                // An already-activated device counts as success. The method returns early here, so
                // no background sync is started on this path.
                if (errorMessage.Contains("设备已经激活"))
                {
                    return;
                }
                // Only this exact error text is replaced with a friendlier message. Any other
                // error is thrown unchanged.
                if(errorMessage== "门店id格式错误")
                {
                    errorMessage = "门店编码错误";
                }
                throw new Exception(errorMessage);
            }
            // The sync runs on a thread-pool task that is not awaited, so InitPos returns before
            // it finishes. SyncData logs its own failures because nothing observes this task.
            Task.Factory.StartNew(SyncData);
        }

        /// <summary>
        /// 获取当前设备的信息
        /// </summary>
        /// <returns></returns>
        public DeviceInfoDto GetDeviceInfo()
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // Overload resolution picks the two-argument native GetDeviceInfo, not this
            // parameterless public method.
            var ret = GetDeviceInfo(responseData, error);
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
            var deviceInfo = JsonConvert.DeserializeObject<BaiLunSiDeviceInfoDto>(responseData.ToString());
            var dto = new DeviceInfoDto
            {
                BranchNo = deviceInfo.BranchNo,
                BranchName = deviceInfo.BranchName,
                EngineVersion = deviceInfo.EngineVersion,
                FirmwareVersion = deviceInfo.FirmwareVersion,
                SdkVersion = deviceInfo.SdkVersion,
                SnCode = deviceInfo.SnCode,
                SyncVersion = deviceInfo.SyncVersion,
                DeviceType = deviceInfo.DeviceType
            };
            // Label/value pairs for display, listed in the order they should appear. The values
            // are copied from the same deserialized device info.
            dto.ShowInfos = new List<AiShowInfo>
            {
                new AiShowInfo {Key ="AI设备序列号", Value=deviceInfo.SnCode},
                new AiShowInfo {Key ="门店编号", Value=deviceInfo.BranchNo},
                new AiShowInfo {Key ="门店名称", Value = deviceInfo.BranchName},
                new AiShowInfo {Key ="硬件版本号", Value =deviceInfo.FirmwareVersion},
                new AiShowInfo {Key ="SDK版本号", Value = deviceInfo.SdkVersion},
                new AiShowInfo {Key ="模型版本号", Value = deviceInfo.EngineVersion},
                new AiShowInfo {Key ="配置表版本号", Value=deviceInfo.SyncVersion},
                new AiShowInfo {Key ="秤型号", Value = deviceInfo.DeviceType},
            };

            return dto;
        }
        /// <summary>
        /// 获取设备镜头的检测范围
        /// </summary>
        /// <returns></returns>
        public ScaleSettingDto GetScaleSetting()
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var ret = GetCalib(responseData, error);
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }

            // The device reports its detection rectangle as JSON with Left, Top, Width and Height
            // in device pixels.
            var result = JsonConvert.DeserializeObject<BaiLunSiGetCalibDataDto>(responseData.ToString());

            // Convert.ToInt32 rounds halves to the nearest even number. For example, a Left of 402
            // gives 301.5, which becomes 302, and a Width of 401 gives 300.75, which becomes 301.
            return new ScaleSettingDto
            {
                X = Convert.ToInt32(result.Left * ImgScale),
                Y = Convert.ToInt32(result.Top * ImgScale),
                Width = Convert.ToInt32(result.Width * ImgScale),
                Height = Convert.ToInt32(result.Height * ImgScale),
            };
        }

        /// <summary>
        /// 获取实时秤盘图片
        /// </summary>
        /// <returns></returns>
        public ScaleBitmapDto GetScaleBitmap()
        {
            // The response carries a base64 image, so the buffer is far larger than for the other
            // calls (400000 characters, with 10240 for the error).
            var responseData = new StringBuilder(400000);
            var error = new StringBuilder(10240);
            var ret = GetImage(responseData, error);
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
            var result = JsonConvert.DeserializeObject<BaiLunSiGetImageDto>(responseData.ToString());
            // Code is set to "0" because failures have already thrown above.
            return new ScaleBitmapDto
            {
                Code = "0",
                ImageBase64 = result.Image
            };
        }

        /// <summary>
        /// 保存设备镜头的检测范围
        /// </summary>
        /// <param name="dto">检测范围</param>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // This reverses the scaling in GetScaleSetting, but the rounding means a round trip
            // can drift. For example, 402 reads as 302, and 302 / 0.75 = 402.67 saves as 403.
            var calib = new BaiLunSiGetCalibDataDto
            {
                Left = Convert.ToInt32(dto.X / ImgScale),
                Top = Convert.ToInt32(dto.Y / ImgScale),
                Width = Convert.ToInt32(dto.Width / ImgScale),
                Height = Convert.ToInt32(dto.Height / ImgScale)
            };
            var json = JsonConvert.SerializeObject(calib);
            var ret = SetCalib(json, responseData, error);
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
        }

        /// <summary>
        /// 识别商品
        /// </summary>
        /// <returns></returns>
        public AutoDetectDataDto AutoDetect()
        {
            Log.WriteLog($"开始识别商品", "");
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var ret = GetResult(responseData, error);
            // The raw return code and response are logged before the failure check, so both appear
            // in the log even when the call fails.
            Log.WriteLog($"识别码{ret}", "");
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
            Log.WriteLog($"识别结果:{responseData}", "");
            // A JSON body of null deserializes to null, so it is replaced with an empty list and
            // the filter below still runs.
            var result = JsonConvert.DeserializeObject<List<BaiLunSiGetResultDataDto>>(responseData.ToString()) ?? new List<BaiLunSiGetResultDataDto>();

            Log.WriteLog($"开始识别商品时全局置信度：{GlobalClass.LowerConfidence}", "");
            var dto = new AutoDetectDataDto()
            {
                Code = "0",
                Items = result.Where(x=> x.Score>= GlobalClass.LowerConfidence).Select(x=>new AutoDetectItem
                {
                    Id = x.Id,
                    Score = x.Score
                }).ToList()
            };

            return dto;
        }

        /// <summary>
        /// 解析学习时传入的码
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            // The same instance is modified and returned. A null or empty AICode leaves Code and
            // ProductName as they were.
            var aiCode = dto.AICode;
            //判断是否带下划线
            if (!string.IsNullOrEmpty(aiCode))
            {
                if (aiCode.Contains("_"))
                {
                    // Only the first two underscore-separated parts are used. For example,
                    // "123_Apple" gives Code "123" and ProductName "Apple", while "123_Red_Apple"
                    // gives ProductName "Red".
                    dto.Code = aiCode.Split('_')[0];
                    dto.ProductName = aiCode.Split('_')[1];
                }
                else
                {
                    // Without an underscore, the whole code also serves as the product name sent
                    // in feedback.
                    dto.Code = aiCode;
                    dto.ProductName = aiCode;
                }
            }
            return dto;
        }

        /// <summary>
        /// 商品反馈
        /// </summary>
        /// <param name="dto"></param>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            Log.WriteLog($"开始学习商品", "");
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // An empty Code makes the method return without calling the SDK and without signalling
            // failure to the caller.
            if (string.IsNullOrEmpty(dto.Code)) return;//佰伦斯当前没有建立商品与厂家编码一一对应的关系，无法获取厂家编码

            // The feedback JSON carries the product code as Id and the display name as Name. This
            // is the data the SDK learns from or uses to correct a result.
            var calibInfo = new BaiLunSiFeedBackDto()
            {
                Id = dto.Code,
                Name = dto.ProductName
            };
            var json = JsonConvert.SerializeObject(calibInfo);
            var ret = ResultFeedback(json, responseData, error);
            Log.WriteLog($"学习参数{json}", "");
            // Logged after the call so the return code and response can be traced alongside the
            // parameters logged just above.
            Log.WriteLog($"学习结果{ret} {responseData}", "");

            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
        }

        /// <summary>
        /// 解绑
        /// </summary>
        /// <param name="dto"></param>
        public void UnBindPos(UnBindPosDto dto)
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // The dto is not used. The whole device is reset, which undoes the activation done in
            // InitPos.
            var ret = ResetDevice(responseData, error);
            if (ret < 0)
            {
                throw new Exception(error.ToString());
            }
        }

        /// <summary>
        /// 同步数据
        /// </summary>
        private void SyncData()
        {
            // The catch covers both the native failure thrown below and any other exception,
            // because this method runs on an unobserved background task started by InitPos.
            try
            {
                var responseData = new StringBuilder(1024);
                var error = new StringBuilder(512);

                var ret = ManualSync(responseData, error);
                if (ret < 0)
                {
                    throw new Exception(error.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(DeviceName, "SyncData", ex);
            }
        }


        #region 不支持的功能
        /// <summary>
        /// 试用
        /// </summary>
        public void Trial()
        {
            throw new Exception("佰伦斯不支持试用");
        }

        /// <summary>
        /// 原生秤盘设置
        /// </summary>
        public void OpenScaleSetting()
        {
            throw new Exception("佰伦斯不支持原生秤盘设置");
        }

        /// <summary>
        /// 清空/删除学习数据
        /// </summary>
        /// <param name="dto"></param>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 导出学习数据
        /// </summary>
        /// <returns></returns>
        public LearningOperateDto ExportLearningData()
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            var result = Backup(responseData, error);
            // The Backup response names the file to fetch. Its Filename value is used directly as
            // the download address.
            var model = JsonConvert.DeserializeObject<BaiLunSiExportDto>(responseData.ToString());
            if (result < 0)
            {
                throw new Exception(error.ToString());
            }
            var fileName = model.Filename;
            // The local copy keeps only the last path segment of that name and is placed under
            // ExportPath.
            var localFilename = Path.Combine(ExportPath, Path.GetFileName(fileName));
            //创建目录
            if (!Directory.Exists(ExportPath))
            {
                Directory.CreateDirectory(ExportPath);
            }
            try
            {
                // Any download error is logged with its details and then replaced by a generic
                // message for the caller.
                using (var webClient = new WebClient())
                {
                    webClient.DownloadFile(fileName, localFilename);
                }
                return new LearningOperateDto
                {
                    Status = true,
                    FilePath = localFilename
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog(DeviceName, "ExportLearningData", ex);
                throw new Exception("导出文件失败。");
            }
        }

        /// <summary>
        /// 导入学习数据
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public LearningOperateDto ImportLearningData(string file)
        {
            var responseData = new StringBuilder(1024);
            var error = new StringBuilder(512);
            // The path is checked locally before it is passed to Restore, so a missing file is
            // reported without calling the SDK.
            if (!File.Exists(file))
            {
                throw new Exception("缺少可导入的文件");
            }
            // Restore receives the local file path as a string and loads the model data from that
            // file.
            var result = Restore(file, responseData, error);
            if (result < 0)
            {
                throw new Exception(error.ToString());
            }
            return new LearningOperateDto
            {
                Status = true,
            };
        }

        /// <summary>
        /// AI管理
        /// </summary>
        public void AIManage()
        {
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 适配图片
        /// </summary>
        /// <param name="aiItems"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public AIPicAdaptorDto AIImagesAdaptor(List<AiItem> aiItems, Action callback)
        {
            // Image adaptation is not available for this device, so callers get an explicit
            // message pointing them to another algorithm.
            throw new Exception("该算法尚未开放图片能力，请更换其它算法，比如元芒、食方！");
        }

        /// <summary>
        /// Intentionally does nothing, because image adaptation is not supported for this device.
        /// </summary>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {

        }

        /// <summary>
        /// Does nothing, matching SupportPreLearning being false in GetAiType.
        /// </summary>
        public void PreLearning(List<AiItem> aiItems)
        {

        }

        #endregion
        public void Close()
        {

        }

        public string DownLoad(string path, string targetPath, bool isPicture = false)
        {
            // An empty target folder falls back to ExportPath, the folder exported files are saved
            // to.
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = ExportPath;
            }
            // The archive is extracted without a password. The first entry KmZip.UnZip returns is
            // passed back, or null if it returns none.
            var files = KmZip.UnZip(path, targetPath, "");
            return files.FirstOrDefault();
        }
        #endregion

        #region 模式
        /// <summary>
        /// 模式切換
        /// </summary>
        /// <param name="mode"></param>
        public void ChangeMode(AiModelDto mode)
        {
            // Mode switching is not offered by this device, so any call fails with a clear
            // message.
            throw new Exception("该算法暂未提供该功能！");
        }

        /// <summary>
        /// 模式列表
        /// </summary>
        public AiModelListDto GetModeList()
        {
            // No mode list exists for this device, so the call fails the same way ChangeMode does.
            throw new Exception("该算法暂未提供该功能！");
        }

        #endregion
    }
}
