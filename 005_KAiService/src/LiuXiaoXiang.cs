using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using K.AiService.dtos;
using K.AiService.helpers;
using K.Core.Common;
using K.Core.Tools;
using K.Service;
using K.Model.Requests;
using K.Service.Dtos.Ai;
using K.Service.Exceptions;
using Newtonsoft.Json;


namespace K.AiService
{
    /***
     * 六小象Ai
     */
    public class LiuXiaoXiang : ISession
    {
        /// <summary>
        /// Device type code returned by GetAiType; it identifies this algorithm to the caller.
        /// </summary>
        private const string DeviceType = "8";
        private const string DeviceName = "六小象";
        private readonly IDataService _dataService;
        
        private const string ExeName = "sanqingniaosdk.exe";
        private const string AiName = "liuxiaoxiang";
        private const string ProcessName = "sanqingniaosdk";
        private const string Tenant = "YOUR_VENDOR_CODE";
        private const string TenantKey = "YOUR_VENDOR_KEY";
        /// <summary>
        /// Path of the installed SDK executable, whose version DownloadServer compares against the
        /// server's package version.
        /// </summary>
        private readonly string _exePath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, AiName, "sdk\\bin", ExeName);

        /// <summary>
        /// Zero means no server has been started by this instance yet; StartServer treats zero as a
        /// signal to kill any leftover SDK processes and start fresh.
        /// </summary>
        private int _port = 0;
        /// <summary>
        /// Match id from the latest AutoDetect response; SetFeedBack sends it so the learning
        /// request refers to that recognition.
        /// </summary>
        private string _identityId;
        /// <summary>
        /// Set only after a zip package has been unzipped; ClearServerFile keeps this file and
        /// deletes the other zips beside it.
        /// </summary>
        private string _serverFilePath;
        /// <summary>
        /// Render size reported by the last GetScaleSetting; SaveScaleSetting sends these back, so
        /// they stay 0 until GetScaleSetting has run.
        /// </summary>
        private double renderWidth = 0;
        private double renderHeight = 0;
        private const string UrlPrefix = "rpc";

        /// <summary>
        /// Set true by InitAi after loading match images and reset to false whenever StartServer
        /// launches a new process; AutoDetect returns an empty result while it is false.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// Per-endpoint request timeouts in milliseconds; Post and Get use 5000 for any URL not
        /// listed here.
        /// </summary>
        private readonly Dictionary<string, int> _timeoutDict = new Dictionary<string, int>();

        /// <summary>
        /// Absolute folder used for exported learning data and as the default unzip target of
        /// DownLoad; GetAiType also reports it to the caller.
        /// </summary>
        private string ExportPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AI_exportdata\\LXX");
        private string Extension = "";
        /// <summary>
        /// Task file listing products and icon URLs, written by CreateDownLoadTask and read back by
        /// the image download helper.
        /// </summary>
        private string MatchTaskPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIMatchTask", "AiImageTask.json");

        /// <summary>
        /// Folder where matched product images are downloaded.
        /// </summary>
        private string MatchPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kpos_aipic");

        /// <summary>
        /// Progress text for the UI, raised during install, start, device info and trial.
        /// </summary>
        public event Action<string> OnMessage;

        /// <summary>
        /// The timeout keys must match the exact relative URL passed to Post or Get, because the
        /// lookup happens before the host prefix is added.
        /// </summary>
        public LiuXiaoXiang(LiuXiaoXiangParam param)
        {
            _dataService = param.DataService;
            _timeoutDict.Add("/device/activate", 30000);
            _timeoutDict.Add("/device/get/info", 30000);
            _timeoutDict.Add("/camera/frame", 30000);
            _timeoutDict.Add("/camera/detect/range/get", 30000);
            _timeoutDict.Add("/camera/detect/range/set", 30000);
            _timeoutDict.Add("/learn/data/export", 60000);
            _timeoutDict.Add("/learn/data/import", 60000);
            _timeoutDict.Add("/algo/model/change", 30000);
        }

        /// <summary>
        /// Returns a fixed capability description; nothing in it depends on the running server.
        /// </summary>
        public AiType GetAiType()
        {
            return new AiType()
            {
                Name =DeviceName,
                Type = DeviceType,
                BindMessage = "请输入六小象激活码",
                IsMustBind = true,
                ScaleType = "",
                SupportTrial = true,
                TrialMessage = new List<string>() { $"[六小象]算法支持免激活试用30天!", "一台设备仅支持试用1次!","到期后,如需继续使用,请联系服务商购买激活码!"},
                SupportScaleSetting = false,
                IsShare = false,
                SupportCondiction = false,
                SupportDownload = true,
                SupportUpload = true,
                SupportDelete = true,
                SupportClear = true,
                SupportExport = true,
                SupportImport = true,
                SupportManage = false,
                SupportAiPic = true,
                ExportPath = ExportPath,
                MatchPath = MatchPath,
                Extension = Extension,
                SupportPreLearning = true,
                SupportChangeMode = true,
                ModeList = new List<AiModelDto>()
                {
                    new AiModelDto(){Code = "0",Name = "通用模型"},
                    new AiModelDto(){Code = "1",Name = "零食模型"},
                }
            };
        }

        /// <summary>
        /// The order matters: the package must be installed before the process is started, and old
        /// zips are removed only after a successful install and start. Any failure is logged and
        /// rethrown to the caller.
        /// </summary>
        public void Init()
        {

            try
            {
                DownloadServer();
                InitAi();
                ClearServerFile();
            }
            catch (Exception e)
            {
                Log.WriteLog("初始化异常", "Init", e);
                throw;
            }
        }

        /// <summary>
        /// 下载服务端并启动
        /// </summary>
        private void DownloadServer()
        {
            // Flow: fetch the package location, skip the install if the installed version is up to
            // date, copy the package, and if it is a zip, kill running SDK processes and unzip it
            // under the sdk folder.
            OnMessage?.Invoke("正在检测AI服务中...");

            var response = _dataService.ExternalPath(new ExternalPathRequest()
            {
                Category = "ai",
                Type = AiName,
                Token = GlobalClass.User.Token
            });
            // A non-zero response code aborts Init with the service's own message.
            if ((int) response.Code != 0)
            {
                throw new Exception(response.Message);
            }

            // An empty path means the package is not yet available locally, so the user is asked
            // to retry later.
            if (string.IsNullOrEmpty(response.Data?.FilePath))
            {
                throw new Exception("正在下载Ai插件,请稍候重试");
            }

            // With a server version present, reinstall happens only when IsVersionBiggerThan
            // reports the server version above the one read from the installed executable;
            // otherwise the method returns and the existing install is kept.
            if (!string.IsNullOrEmpty(response.Data?.FileVersion))
            {
                var version = AIHelper.GetAIVersion(_exePath);
                var isBigger = AIHelper.IsVersionBiggerThan(response.Data.FileVersion, version);
                if (!isBigger)
                {
                    Log.WriteLog("服务器版本不高于当前版本，不需要重新安装", "");
                    return;
                }
            }

            var filePath = response.Data.FilePath;
            var fileName = Path.GetFileName(filePath);

            
            Log.WriteLog("服务文件解析完毕", "路径:" + filePath);


            // The package is copied into the AI folder under its original file name; that folder
            // is created if missing.
            var destinationPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, fileName);
            if (!Directory.Exists(Path.GetDirectoryName(destinationPath)))
            {
                    Directory.CreateDirectory(Path.GetDirectoryName(destinationPath)??string.Empty);
            }

            if (!File.Exists(filePath))
            {
                //说明本地的文件已经被删除(安装包方式安装)
                return;
            }

            // When the server gives no version, an existing copy with the same file name and an
            // installed executable are treated as already installed, so the package is not unzipped twice.
            if (File.Exists(destinationPath) && string.IsNullOrEmpty(response.Data.FileVersion) && File.Exists(_exePath))
            {
                return;
            }

            OnMessage?.Invoke("正在安装AI服务...");

            // The copy overwrites any earlier copy of the same name.
            File.Copy(filePath, destinationPath, true);

            Log.WriteLog("拷贝文件完成", "目标文件:" + destinationPath);

            // A package that is not a zip is only copied; it is not unpacked and _serverFilePath
            // stays unset.
            if (Path.GetExtension(destinationPath) != ".zip")
                return;

            var unZipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, "sdk");
            if (!Directory.Exists(unZipPath))
            {
                Directory.CreateDirectory(unZipPath);
                    
            }

            Log.WriteLog("开始解压文件","解压地址:" + unZipPath);
            //开始解压之前先停止运行
            foreach (var p in Process.GetProcessesByName(ProcessName))
                p.Kill();
            Log.WriteLog("结束进程结束");

            // The package unzips into the sdk folder, which contains the bin folder the executable
            // path points to.
            KmZip.UnZip(destinationPath, unZipPath);

            Log.WriteLog("解压结束");

            // Recording the path enables ClearServerFile to delete older zips on this run.
            _serverFilePath = destinationPath;
            
            OnMessage?.Invoke("AI服务安装完成...");
        }


        /// <summary>
        /// The server is started or reused on every call. The match images are reloaded only when
        /// the init flag is false, which is the case after StartServer launches a new process or
        /// before the first load.
        /// </summary>
        public void InitAi()
        {

            OnMessage?.Invoke("启动AI服务...");

            StartServer();

            Log.WriteLog("服务启动成功");
           

            // A server that was already running leaves the flag true, so the image reload is
            // skipped.
            if (_isInit)
                return;
            
            OnMessage?.Invoke("初始化AI服务...");
            
          
            _isInit = true;

            LoadAiMatchImages();
        }

        /// <summary>
        /// Failures are logged and swallowed, so a failed switch leaves the current model without
        /// notifying the caller.
        /// </summary>
        public void ChangeMode(AiModelDto mode)
        {
            try
            {
                OnMessage?.Invoke("正在切换AI模型...");
                var result = Post<object>("/algo/model/change", new {model = mode.Code});
            }
            catch (Exception e)
            {
                Log.WriteLog("切换模式异常", e.Message);
            }
        }
        
        /// <summary>
        /// Maps the SDK's current model and model list into the app's DTOs; a missing Data object
        /// would throw here.
        /// </summary>
        public AiModelListDto GetModeList()
        {
            var result = Post<LiuXiaoXiangAiModelDto>("/algo/model/enum");
            return new AiModelListDto()
            {
                CurrentModel = new AiModelDto()
                {
                    Code = result.Data.Model.Code,
                    Name = result.Data.Model.Name
                },
                List = result.Data.ModelList.Select(x => new AiModelDto { Code = x.Code, Name = x.Name }).ToList()
            };
        }

        /// <summary>
        /// Reloads images from the saved task file at startup, but only when picture display is
        /// enabled.
        /// </summary>
        private void LoadAiMatchImages()
        {
            try
            {
                if (GlobalClass.IsShowPic == "1")
                {
                    if (File.Exists(MatchTaskPath))
                    {
                        // Clearing the callback means a startup reload does not fire the
                        // completion action left over from an earlier AIImagesAdaptor call.
                        this.AdaptorAfter = null;
                        AIImagesAdaptorByTask(MatchTaskPath);
                    }
                    else
                    {
                        Log.WriteLog("缺少任务文件，需要先点击Ai图片匹配。", "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("加载图片异常", ex.Message);
            }

        }


        /// <summary>
        /// 启动服务
        /// </summary>
        private void StartServer()
        {
            // Two cases: on the first start (port 0) every existing SDK process is killed and a
            // new one is launched. On later calls an existing process is reused with the current
            // port, and a new one is launched only if none is running.
            Process[] existsProcess = Process.GetProcessesByName(ProcessName);
            //如果端口为0，需要杀掉之前进程并重启
            if (_port == 0)
            {
                foreach (var p in existsProcess)
                    p.Kill();
            }
            else
            {
                if (existsProcess.Length > 0)
                {
                    return;
                }
            }
            
            //exe地址
            var exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, "sdk\\bin", ExeName);
            // If the executable is missing, the method returns without starting anything and the
            // port is left unchanged.
            if (File.Exists(exePath) == false) return;
            
            // A new port is chosen for each launch, so an existing process keeps its own port only
            // as long as this instance reuses it.
            _port = GetPort();
            
            //启动参数
            var arguments = $"-port {_port} -vc {Tenant} -vk {TenantKey}";
            // The vendor key is masked in the logged arguments.
            Log.WriteLog("启动参数",exePath + " " +arguments.Replace(TenantKey, "***"));
                
            //创建进程信息
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = exePath,
                Arguments = arguments,
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AiName, "sdk\\bin"),
            };
            // Sets the SDK's language environment to Simplified Chinese.
            startInfo.EnvironmentVariables.Add("GO_I18N_CODE", "zh-cn");

            
                //启动进程
                var process = new Process();
                process.StartInfo = startInfo;
                process.EnableRaisingEvents = true;
                process.Start();
                // Resetting the flag makes InitAi reload the match images after each new launch.
                _isInit = false;
        }
        /// <summary>
        /// Deletes every other .zip in the package folder, keeping only the one just installed. It
        /// does nothing when no zip was unzipped on this run, because File.Exists returns false for
        /// a null path.
        /// </summary>
        private void ClearServerFile()
        {
            if (!File.Exists(_serverFilePath)) return;
            var folderPath = Path.GetDirectoryName(_serverFilePath);
            if (!Directory.Exists(folderPath)) return;
            var fileArray = Directory.GetFiles(folderPath);
            foreach (var path in fileArray)
            {
                if (path != _serverFilePath && path.EndsWith(".zip"))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// 获取可用端口
        /// </summary>
        /// <returns></returns>
        private int GetPort()
        {
            // Asks CommHelper for the first available port, passing 36000 as the starting value.
            return CommHelper.GetFirstAvailablePort(36000);
        }


        public void Close()
        {

        }

        public void SetCamera(int cameraIndex)
        {

        }

        /// <summary>
        /// Activation sends the device serial number as the activation code; errors from Post
        /// propagate to the caller.
        /// </summary>
        public void InitPos(InitPOSDto dto)
        {
            //激活六小象设备
            var payload = new LiuXiaoXiangActiveDto()
            {
                //激活码,就是Sn码
                ActivateCode = dto.SnNo
            };
            Post<object>("/device/activate", payload);
            
        }
        /// <summary>
        /// Get returns the frame as raw bytes, which are then Base64-encoded for the caller.
        /// </summary>
        public ScaleBitmapDto GetScaleBitmap()
        {
            var bytes= Get<byte[]>("/camera/frame", null);
            return new ScaleBitmapDto()
            {
                Code = "0",
                ImageBase64 = Convert.ToBase64String(bytes)
            };
        }

        public ScaleSettingDto GetScaleSetting()
        {
             // Asks the SDK for the detection area scaled to fit within a 640 by 480 render size.
             var infoDto = new Dictionary<string, double>()
                {
                    {"maxRenderWidth", 640},
                    {"maxRenderHeight", 480},
                };
                var info =Post<LiuXiaoXiangCameraDto>("/camera/detect/range/get", infoDto);
                // Fewer than four corner points is treated as an invalid detection area.
                if (info.Data?.DotList?.Count < 4)
                {
                    throw new Exception("8获取秤盘坐标错误，请联系AI厂家");
                }
                // Stored for SaveScaleSetting, which must send coordinates in the same render
                // space.
                renderHeight = info.Data.RenderHeight;
                renderWidth = info.Data.RenderWidth;
                return new ScaleSettingDto()
                {
                    Points = info.Data?.DotList.Select(x => new System.Drawing.Point(x.X, x.Y)).ToArray(),
                    RenderHeight = info.Data.RenderHeight,
                    RenderWidth = info.Data.RenderWidth,
                };
        }

        /// <summary>
        /// Requires at least four points with non-negative coordinates; only the first four are
        /// sent, and any extra points are ignored.
        /// </summary>
        public void SaveScaleSetting(ScaleSettingDto dto)
        {
            if (dto?.Points?.Length < 4)
            {
                throw new Exception("坐标异常");
            }
            if (dto.Points.Any(x => x.X < 0 || x.Y < 0))
            {
                throw new Exception("坐标数据必须大于0");
            }
           
            // Uses the render size saved by the last GetScaleSetting, so that call should come
            // first.
            Post<object>("/camera/detect/range/set", new LiuXiaoXiangCameraSetDto()
            {
                RenderWidth = renderWidth,
                RenderHeight = renderHeight,
                DotList = new List<Point>()
                {
                    new Point()
                    {
                        X = dto.Points[0].X,
                        Y = dto.Points[0].Y,
                    },
                    new Point()
                    {
                        X = dto.Points[1].X,
                        Y = dto.Points[1].Y,
                    },
                    new Point()
                    {
                        X = dto.Points[2].X,
                        Y = dto.Points[2].Y,
                    },
                    new Point()
                    {
                        X = dto.Points[3].X,
                        Y = dto.Points[3].Y
                    }
                }
            });
        }

        /// <summary>
        /// Forces a match with weight 0 and status 0, and returns only SKU codes as detected item
        /// ids.
        /// </summary>
        public AutoDetectDataDto AutoDetect()
        {
            // Before InitAi has completed, an empty result is returned without calling the SDK.
            if (!_isInit)
                return new AutoDetectDataDto();
            var dto = new LiuXiaoXiangAiMatchingDto()
            {
                Weight = 0,
                Status = 0,
                ForceMatching = true,
            };
            var info = Post<LiuXiaoXiangAiMatchingResultDto>("/ai/unsafe/matching", dto);

            var result = new AutoDetectDataDto()
            {
                Code = "0",
                Items = info.Data.SkuList.Select(x => new AutoDetectItem()
                {
                    Id = x.Code
                }).ToList(),
            };
            // Saved so the next SetFeedBack can refer to this match.
            _identityId = info.Data.ID;
            return result;
        }
        
        /// <summary>
        /// Splits an AI code of the form code_name: "123_Apple" gives Code "123" and ProductName
        /// "Apple", and "a_b_c" gives "a" and "b". A code without an underscore fills both fields.
        /// An empty code leaves the DTO unchanged.
        /// </summary>
        public SetFeedBackDto ParseSetFeedBackDto(SetFeedBackDto dto)
        {
            string aiCode = dto.AICode;
            if (!string.IsNullOrEmpty(aiCode))
            {
                if (aiCode.Contains("_"))
                {
                    dto.Code = aiCode.Split('_')[0];
                    dto.ProductName = aiCode.Split('_')[1];
                }
                else
                {
                    dto.Code = aiCode;
                    dto.ProductName = aiCode;
                }
            }

            return dto;
        }

        /// <summary>
        /// Teaches the SDK the chosen SKU for the last AutoDetect match, using learning mode 2. The
        /// product code is also sent as the barcode, and all price and sales fields are zero.
        /// </summary>
        public void SetFeedBack(SetFeedBackDto dto)
        {
            //进行学习
            var learnPayload = new LiuXiaoXiangAiLearningDto()
            {
                IdentifyId = _identityId,
                LearningMode = 2,
                Sku = new AISku()
                {
                    Code = dto.Code,
                    Name = dto.ProductName
                }

            };
            learnPayload.SkuSaleInfo = new AILearningSkuSaleInfo
            {
                Amount = 0,
                Price = 0,
                Sales = 0,
                PriceUnit = 0,
                SalePrice = 0,
                Barcode = dto.Code,
            };
            Post<object>("/ai/learning", learnPayload);


        }
       
        /// <summary>
        /// Unbinding is not supported for this algorithm and always throws.
        /// </summary>
        public void UnBindPos(UnBindPosDto dto)
        {
            throw new Exception("六小象算法不支持解绑,请联系经销商解绑");
        }

        /// <summary>
        /// Both BranchNo and SnCode are filled from the activation CD key; missing nested fields
        /// become null rather than throwing.
        /// </summary>
        public DeviceInfoDto GetDeviceInfo()
        {
            OnMessage?.Invoke("获取AI设备信息...");
            
            var info = Post<LiuXiaoXiangDeviceInfo>("/device/get/info");
            if (info == null) return null;

            var infoDto = new DeviceInfoDto()
            {
                Tenant = Tenant,
                BranchNo =  info.Data?.DeviceInfo?.ActivateInfo?.CdKey,
                SnCode = info.Data?.DeviceInfo?.ActivateInfo?.CdKey,
                ShowInfos = new List<AiShowInfo>()
                {
                    new AiShowInfo("设备Sn",info.Data?.DeviceInfo?.DeviceSn),
                    new AiShowInfo("门店编码",info.Data?.DeviceInfo?.ShopInfo?.Code),
                }
            };
            return infoDto;
        }



        /// <summary>
        /// The free trial starts only when the device-info call fails with
        /// DeviceNotActiveException. If the device is already active, nothing more happens, and any
        /// other exception propagates to the caller.
        /// </summary>
        public void Trial()
        {
            OnMessage?.Invoke("AI试用激活中...");
            try
            {
                var info = Post<LiuXiaoXiangDeviceInfo>("/device/get/info");
            }
            catch (DeviceNotActiveException)
            {
                //已未激活状态查询设备信息
                //调用激活接口，开始免费试用
                Post<object>("/device/free/trial");
            }
        }

        /// <summary>
        /// Always throws, because there is no native scale setting dialog for this algorithm.
        /// </summary>
        public void OpenScaleSetting()
        {
            throw new Exception("六小象不支持原生秤盘设置");
        }
        

        /// <summary>
        /// An empty AI code clears all learning data; otherwise only the given SKU's features are
        /// deleted.
        /// </summary>
        public LearningOperateDto DeleteOrClearData(DeleteDto dto)
        {
            
            if (string.IsNullOrEmpty(dto.AICode))
            {
                return this.ClearData();
            }
            else
            {
                return this.DeletePluData(dto);
            }
        }

        /// <summary>
        /// 清空学习数据
        /// </summary>
        /// <returns></returns>
        private LearningOperateDto ClearData()
        {
            // The success status is returned after the request completes; any failure throws from
            // Post instead.
            Post<object>("/learn/data/clear");
            return new LearningOperateDto() {Status = true};
        }


        /// <summary>
        /// 删除学习保存的品类
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        private LearningOperateDto DeletePluData(DeleteDto dto)
        {
           
            // Sends a single-entry SKU list built from the DTO's code and name.
            var deleteDto = new LiuXiaoXiangDeleteData()
            {
                SkuList = new List<DeleteEntity>()
                {
                    new DeleteEntity()
                    {
                        Code = dto.AICode,
                        Name = dto.Name
                    }
                }
            };
            Post<object>("/sku/feat/clear", deleteDto);
            return new LearningOperateDto() {Status = true};
        }

        /// <summary>
        /// Wraps any failure in an exception that carries the original message, after logging the
        /// full exception.
        /// </summary>
        public LearningOperateDto ExportLearningData()
        {
            try
            {
                // Export mode 0 is used; ImportLearningData sends the data back with mode "1".
                var infoDto = new Dictionary<string, int> {{"mode", 0}};
                var info = Post<LiuXiaoXiangStudyDataDto>("/learn/data/export", infoDto);
                // ExportPath is already absolute, so Path.Combine returns ExportPath/study-data
                // and the base directory is ignored.
                var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExportPath,
                    "study-data");
                // The whole response envelope is serialized, which is the same shape
                // ImportLearningData deserializes.
                File.WriteAllText(filePath, JsonConvert.SerializeObject(info));
                return new LearningOperateDto() {Status = true, FilePath = filePath};
            }
            catch (Exception e)
            {
                Log.WriteLog("六小象导出学习结果异常", $"异常信息:{e}");
                throw new Exception("六小象导出学习结果失败：" + e.Message + "。");
            }
        }

        /// <summary>
        /// Reads a file written by ExportLearningData, switches its mode to "1" and posts it to the
        /// import endpoint.
        /// </summary>
        public LearningOperateDto ImportLearningData(string file)
        {
            try
            {
                var data = File.ReadAllText(file);
                var dto = JsonConvert.DeserializeObject<LiuXiaoXiangStudyDataDto>(data);
                //考虑兼容的清空
                dto.Mode = "1";
                // The import data is sent as the request body.
                Post<object>("/learn/data/import", dto);
                return new LearningOperateDto() { Status = true };
            }
            catch
            {
                // Any failure (read, parse or request) is replaced by a single generic message.
                throw new Exception("六小象导入学习数据失败。");
            }
        }

        public void AIManage()
        {
            throw new Exception("该算法暂未提供该功能！");
        }


        /// <summary>
        /// Stores the callback for the background download, fetches icon matches for all items,
        /// writes the task file, starts the download, and reports how many items have an entry
        /// counted as a success in the task file.
        /// </summary>
        public AIPicAdaptorDto AIImagesAdaptor(List<Model.Responses.AiItem> aiItems, Action callback)
        {
            AdaptorAfter = callback;
            LiuXiaoXiangMatchResultDto retDto = GetMatchResultDto(aiItems);
            //调用下载任务
            CreateDownLoadTask(aiItems, retDto);

            // The task file is written before CreateDownLoadTask returns, so this count reads this
            // run's task file.
            int successCount = AiDownLoadHelper.GetSuccessCount(MatchTaskPath);
            AIPicAdaptorDto rstDto = new AIPicAdaptorDto
            {
                SuccessCount = successCount,
                FailCount = aiItems.Count - successCount
            };
            return rstDto;
        }

        /// <summary>
        /// Queries icon matches page by page and merges the SKU icon lists into one result.
        /// </summary>
        LiuXiaoXiangMatchResultDto GetMatchResultDto(List<Model.Responses.AiItem> aiItems)
        {
            LiuXiaoXiangMatchResultDto rstDto = new LiuXiaoXiangMatchResultDto();
            // Page count is the ceiling of Count / PicPerCount: with 25 items and 10 per page,
            // 24/10+1 gives 3 pages of 10, 10 and 5. With 0 items it gives 1, so one request is
            // sent with an empty list.
            var count = (aiItems.Count - 1) / GlobalClass.PicPerCount + 1;
            for (int i = 0; i < count; i++)
            {
                var payload = new LiuXiaoXiangIconMatchDto();
                //分页取数据
                var alist = aiItems.Skip(GlobalClass.PicPerCount * i).Take(GlobalClass.PicPerCount);
                
                foreach (var item in alist)
                {
                    payload.SkuList.Add(new SkuInfo()
                    {
                        Code = item.key,
                        Name = item.name,
                    });
                }
                // Each page's response must contain Data, because its icon list is merged directly
                // into the combined result.
                LiuXiaoXiangMatchResultDto resultDto = Post<LiuXiaoXiangMatchResultDto>("/sku/data/icon/match", payload);
                // The download URL prefix is overwritten on every page, so the last page's prefix
                // is the one used for all icons.
                rstDto.Data.SkuIconList.AddRange(resultDto.Data.SkuIconList);
                //更新图片url
                rstDto.Data.DownloadUrlPrefix = resultDto.Data.DownloadUrlPrefix;
            }
            return rstDto;
        }

        /// <summary>
        /// Builds one task item per product in input order; only products with a matching SKU code
        /// get a download URL.
        /// </summary>
        void CreateDownLoadTask(List<Model.Responses.AiItem> aiItems, LiuXiaoXiangMatchResultDto rstDto)
        {
            // The task file is written first; the download runs on a background thread. Errors are
            // only logged, so the caller never sees a failed download.
            try
            {
                    AiTaskDto aiTaskDto = new AiTaskDto();
                    foreach (var item in aiItems)
                    {
                        AiTaskItem taskItem = new AiTaskItem
                        {
                            ProductName = item.name,
                            ProductNumber = item.key
                        };
                        var skuIcon = rstDto.Data.SkuIconList.FirstOrDefault(x => x.Sku.Code == item.key);
                        if (skuIcon != null)
                        {
                            // Only the first icon is used; the URL is the prefix, a slash, then
                            // the icon name.
                            taskItem.Url = rstDto.Data.DownloadUrlPrefix + "/" + skuIcon.IconList?.FirstOrDefault();
                        }
                        aiTaskDto.ProductList.Add(taskItem);
                    }
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(aiTaskDto);
                    string folderPath = Path.GetDirectoryName(MatchTaskPath);
                    if (!Directory.Exists(folderPath))
                        Directory.CreateDirectory(folderPath);
                    // Written with the system default encoding, and overwrites the previous task
                    // file.
                    File.WriteAllText(MatchTaskPath, json, Encoding.Default);
            }
            catch (Exception ex)
            {
                Log.WriteLog("六小象下载Ai图片失败", $"失败原因:{ex.Message}");
                return;
            }
            // Runs with reAdaptor set to true, and AdaptorAfter is passed to the helper for this
            // run.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    AIImagesAdaptorByTask(MatchTaskPath, true);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("六小象下载Ai图片失败", $"失败原因:{ex.Message}");
                }
            });
        }

        /// <summary>
        /// Downloads the images listed in the task file into MatchPath, forwarding the stored
        /// completion callback.
        /// </summary>
        public void AIImagesAdaptorByTask(string path, bool reAdaptor = false)
        {
            AiDownLoadHelper.DownLoadImages(path, MatchPath, reAdaptor, this.AdaptorAfter);
        }
        /// <summary>
        /// Completion callback set by AIImagesAdaptor and cleared by LoadAiMatchImages.
        /// </summary>
        Action AdaptorAfter;

        /// <summary>
        /// Enables an advanced SDK setting, then sends the icon match requests for every item page
        /// by page; the match result itself is not kept.
        /// </summary>
        public void PreLearning(List<Model.Responses.AiItem> aiItems)
        {
            AdvancedConfigSet();
            GetMatchResultDto(aiItems);
        }

        void AdvancedConfigSet()
        {
            // Sends command 102 with the value true to the advanced config endpoint.
            var payload = new { command = 102, val = true };
            Post<object>("/advanced/config/set", payload);
        }

        /// <summary>
        /// Unzips the given file into targetPath, or into ExportPath when no target is given, and
        /// returns the first extracted path, or null when nothing is extracted.
        /// </summary>
        public string DownLoad(string path, string targetPath, bool isPicture = false)
        {
            //解压zip文件
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = ExportPath;
            }
            var fileList = KmZip.UnZip(path, targetPath);
            return fileList.FirstOrDefault();
        }
        /// <summary>
        /// Serializes the payload as JSON and POSTs it to the local SDK on a worker task, then
        /// waits. The body is deserialized twice: first as the LiuXiaoXiangRequestDto envelope,
        /// whose Valid() check runs before anything is returned, then as T itself. T is therefore
        /// the full response type, with its payload under Data.
        /// </summary>
        T Post<T>(string url, object payload = null, object header = null )
        {
            var timeOut = 5000;
            // The timeout key is the relative URL as passed in, such as "/device/activate".
            if (_timeoutDict.ContainsKey(url)) timeOut = _timeoutDict[url];
            var data = default(T);
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    // Relative URLs get the host, port and rpc prefix; a URL that already carries
                    // the prefix is used as is.
                    var combineUrl = $"http://localhost:{_port}/{UrlPrefix}";
                    if (!url.StartsWith(combineUrl))
                    {
                        url = combineUrl + url;
                    }

                    // A null payload is serialized as the JSON literal null.
                    var jsonObj = JsonConvert.SerializeObject(payload);
                    var jsonBytes = Encoding.UTF8.GetBytes(jsonObj);
                    var request = WebRequest.Create(url);
                    request.Method = "POST";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    using (var requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(jsonBytes, 0, jsonBytes.Length);
                    }
                    Log.WriteLog("六小象请求地址:" + url, "");
                    Log.WriteLog("六小象请求参数", jsonObj);
                    string response = string.Empty;
                    // A non-200 status leaves the response string empty, and that empty string is
                    // what gets deserialized and validated.
                    using (var webResponse = request.GetResponse() as HttpWebResponse)
                    {
                        if (webResponse.StatusCode == HttpStatusCode.OK)
                        {
                            using (var responseStream = webResponse.GetResponseStream())
                            {
                                if (responseStream != null)
                                {
                                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                                    {
                                        response = reader.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }
                    Log.WriteLog("六小象响应参数", response ?? "");

                    // Any exception from Valid() leaves this task faulted and reaches the caller
                    // unwrapped, which is how Trial can catch DeviceNotActiveException.
                    var dto = JsonConvert.DeserializeObject<LiuXiaoXiangRequestDto<T>>(response);
                    dto.Valid();

                    return JsonConvert.DeserializeObject<T>(response);
                }).ContinueWith(t =>
                {
                    // The continuation rethrows the worker's inner exception. Wait then wraps it
                    // in an AggregateException, and the catch below unwraps it again.
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                            throw t.Exception.InnerException;
                        throw t.Exception;
                    }
                    if (t.IsCompleted) data = t.Result;
                });
                // Blocks the calling thread until the request and its continuation finish or fail.
                task.Wait();
                return data;
            }
            catch (Exception ex)
            {
                // Logs the innermost useful exception and rethrows it, so callers see the request
                // or validation exception rather than an AggregateException.
                var realException = ex.InnerException ?? ex;
                Log.WriteLog("六小象响应异常:" + url, $"响应异常信息:{realException}");
                throw realException;
            }
        }

        /// <summary>
        /// GET counterpart of Post that appends param as query-string values. When T is byte[], the
        /// raw body is returned without logging or validation; any other type goes through the same
        /// envelope check and JSON deserialization as Post.
        /// </summary>
        T Get<T>(string url, Dictionary<string, string> param)
        {
            T data;
            var timeOut = 5000;
            if (_timeoutDict.ContainsKey(url)) timeOut = _timeoutDict[url];
            data = default(T);
            try
            {
                var task = Task.Factory.StartNew(() =>
                {
                    var combineUrl = $"http://localhost:{_port}/{UrlPrefix}";
                    if (!url.StartsWith(combineUrl))
                    {
                        url = combineUrl + url;
                    }

                    // A null parameter set becomes empty, so the URL is sent with only its own
                    // query.
                    if (param == null)
                    {
                        param = new Dictionary<string, string>();
                    }
                    // 创建一个 UriBuilder 实例并传入基础 URL
                    var uriBuilder = new UriBuilder(url);

                    // 解析现有的查询参数
                    var query = System.Web.HttpUtility.ParseQueryString(uriBuilder.Query);

                    // 添加或更新查询参数
                    foreach (var pair in param)
                    {
                        // A key given in param replaces the same key already present in the URL's
                        // query.
                        query[pair.Key] = pair.Value;
                    }

                    // 将更新后的查询参数重新编码并设置回 UriBuilder 实例中
                    uriBuilder.Query = query.ToString();
                    // The final URL carries the merged query, which is re-encoded by the parsed
                    // query collection.
                    var request = WebRequest.Create(uriBuilder.ToString()) as HttpWebRequest;
                    request.Method = "GET";
                    request.ContentType = "application/json";
                    request.Timeout = timeOut;
                    
                    Log.WriteLog("六小象请求地址:" + url, "");
                    string response = string.Empty;
                    using (var webResponse = request.GetResponse() as HttpWebResponse)
                    {
                        if (webResponse.StatusCode == HttpStatusCode.OK)
                        {
                            //图片数据
                            if (typeof(T)==typeof(byte[]))
                            {
                                //将流对象转变为字节数组
                                using (var responseStream = webResponse.GetResponseStream())
                                {
                                    // For byte[] the whole body is copied into memory and returned
                                    // directly from the worker task.
                                    if (responseStream != null)
                                    {
                                        using (MemoryStream ms = new MemoryStream())
                                        {
                                            responseStream.CopyTo(ms);
                                            return (T) (object) ms.ToArray();
                                        }
                                    }
                                }
                            }
                            
                            //字符串数据
                            using (var responseStream = webResponse.GetResponseStream())
                            {
                                if (responseStream != null)
                                {
                                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                                    {
                                        response = reader.ReadToEnd();
                                    }
                                }
                            }
                            
                        }
                    }
                    Log.WriteLog("六小象响应参数", response ?? "");

                    // String responses are validated and deserialized the same way as in Post.
                    var dto = JsonConvert.DeserializeObject<LiuXiaoXiangRequestDto<T>>(response);
                    dto.Valid();

                    return JsonConvert.DeserializeObject<T>(response);
                }).ContinueWith(t =>
                {
                    if (t.IsFaulted && t.Exception != null)
                    {
                        if (t.Exception.InnerException != null)
                            throw t.Exception.InnerException;
                        throw t.Exception;
                    }

                    if (t.IsCompleted) data = t.Result;
                });
                task.Wait();
                return data;
            }
            catch (Exception ex)
            {
                // Exceptions are unwrapped the same way as in Post before being logged and
                // rethrown.
                var realException = ex.InnerException ?? ex;
                Log.WriteLog("六小象响应异常:" + url, $"响应异常信息:{realException}");
                throw realException;
            }
        }
    }
}
